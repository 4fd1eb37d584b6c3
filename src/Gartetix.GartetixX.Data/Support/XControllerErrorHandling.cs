using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using System.Windows.Forms;

namespace Gartetix.GartetixX.Data;

public static class XControllerErrorHandling
{
    /// <summary>
    /// True when the print engine status is OK; otherwise fills the message and the buttons for the user and returns false.
    /// The settings tab is left as it is (no tab is tied to an engine status).
    /// </summary>
    public static bool CheckForPrintEngineStatus(CurrentUserEnvironment aEnvironment, Status_PrintEngine aStatus, PrintType aPrintType, ReportCollectionSetting aSetting,
        PrintEntity aPrintEntity, Entities aContext, ref MessageBoxButtons aButtons, ref string aReturnMessage, ref ReportCollectionTab aTab)
    {
        if (aStatus == Status_PrintEngine.OK)
        {
            return true;
        }

        aButtons = MessageBoxButtons.OK;
        aReturnMessage = $"{ProLocalization.resMan.GetString("PrintFailed", aSetting?.CultureInfoForPrinting)} ({aStatus})";
        aEnvironment?.Log(ErrorLogLevel.Warning, nameof(XControllerErrorHandling) + ".CheckForPrintEngineStatus", $"Print engine status {aStatus} (print type {aPrintType}, entity {aPrintEntity}).");
        return false;
    }
}

/*
 * Runs the open-items report query on a thread-pool thread and publishes the result through a
 * shared static field instead of a return value. The method is async void, so callers cannot await
 * it and must read GetAllOpenItemsForReport_AsyncReturnvalue once it has been set.
 */
using DevExpress.XtraEditors;

using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Interfaces;
using Gartetix.GartetixX.Licence;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Tools;


using Word = Microsoft.Office.Interop.Word;

using XRT = Gartetix.GartetixX.Log.GartetixXrunTimeLogging;

namespace Gartetix.GartetixX.Printing;

public static partial class PrintingStaticMethods
{
    public static async void GetAllOpenItemsForReport_Async(CurrentUserEnvironment aEnvironment, int aReportId, int aReportCollectionId, DateTime? aQualifyingDate, OpenItemsForReport_OrderType aOrderType, Entities aContext, bool aUseMessageProgress, bool aIncludeInProgress = true, bool aIncludePermanentInfo = true, bool aIncludeResubmission = true, bool aIncludeDeferred = true, bool aIncludeSubItems = true, bool aIncludeInvolved = false, bool aIfDateIsNullGetAllItems = true)
    {
        // The field is cleared first, so a reader sees null instead of a stale list until the
        // background run assigns its result.
        GetAllOpenItemsForReport_AsyncReturnvalue = null;

        // Every argument is passed unchanged to the synchronous GetAllOpenItemsForReport.
        GetAllOpenItemsForReport_AsyncReturnvalue = await Task.Run(() => GetAllOpenItemsForReport(aEnvironment, aReportId, aReportCollectionId, aQualifyingDate, aOrderType, aContext, aUseMessageProgress, aIncludeInProgress, aIncludePermanentInfo, aIncludeResubmission, aIncludeDeferred, aIncludeSubItems, aIncludeInvolved, aIfDateIsNullGetAllItems));

        // The progress display is hidden only when the caller asked for it, and only after the
        // result has been stored.
        if (aUseMessageProgress)
        {
            MessageProgress.Hide();
        };
    }

}

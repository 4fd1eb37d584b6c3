/*
 * Appends one audit line per call to WorkLog.txt in the roaming application data folder, under a
 * lock shared by the whole process. Each line holds the time, the operating system user, the
 * module, the method, the entity id, OK or FAILED, and the text, all separated by tabs. A failed
 * write goes to the error log through the environment and is never thrown.
 */
using Gartetix.GartetixX.Data;

namespace Gartetix.GartetixX.Log;

public enum WorkLogModule
{
    Printing
}

public enum WorkLogMethod
{
    PrintToFile
}

/// <summary>
/// The audit log of user actions ("who printed what"): one readable line per action in GartetixX\WorkLog.txt
/// in the user's application data folder.
/// </summary>
public class WorkLogger
{
    private static readonly object _lock = new object();

    public static WorkLogger Instance { get; } = new WorkLogger();

    public static string LogFilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GartetixX", "WorkLog.txt");

    public void Log(CurrentUserEnvironment aEnvironment, Entities aContext, WorkLogModule aModule, WorkLogMethod aMethod, string aText, int? aEntityId, bool aSuccess)
    {
        // A null entity id is written as "-", and aSuccess false as "FAILED". The free text comes
        // last, so tabs inside it cannot shift the earlier columns.
        string lLine = string.Join("\t", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), Environment.UserName, aModule, aMethod,
            aEntityId?.ToString() ?? "-", aSuccess ? "OK" : "FAILED", aText) + Environment.NewLine;
        try
        {
            lock (_lock)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                File.AppendAllText(LogFilePath, lLine);
            }
        }
        catch (Exception ex)
        {
            // Without an environment, a failed write passes silently.
            aEnvironment?.Log(ErrorLogLevel.Error, this, "Could not write the work log.", ex);
        }
    }
}

/*
 * Appends one tab-separated line per call to ErrorLog.txt in the roaming application data folder.
 * A static lock keeps writes from one process apart, and any write failure is swallowed. The
 * second Log overload turns a message level and the exception message into the text. ErrorCode
 * builds a numbered prefix from an ErrorCodes value.
 */
using Gartetix.GartetixX.Log;

using System.Text;

namespace Gartetix.GartetixX;

/// <summary>
/// Writes the error log of the application to GartetixX\ErrorLog.txt in the user's application data folder.
/// </summary>
public class ErrorLogger
{
    private static readonly object _lock = new object();

    public static ErrorLogger StaticLogger { get; } = new ErrorLogger();

    public static string LogFilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GartetixX", "ErrorLog.txt");

    public void Log(ErrorLogLevel aLevel, object aSource, string aMessage, Exception aException = null)
    {
        var lText = new StringBuilder();
        // A string source is written as it is, any other object as its type's full name, and null
        // as nothing. The exception is appended through its ToString, so its stack trace can span
        // several lines.
        lText.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")).Append('\t').Append(aLevel).Append('\t')
            .Append(aSource is string ? aSource : aSource?.GetType().FullName).Append('\t').Append(aMessage);
        if (aException != null)
        {
            lText.Append('\t').Append(aException);
        }

        try
        {
            lock (_lock)
            {
                // Creating the folder on every call does nothing harmful when it already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                File.AppendAllText(LogFilePath, lText.AppendLine().ToString());
            }
        }
        catch (Exception)
        {
            // logging must never throw
        }
    }

    public void Log(ErrorLogLevel aLevel, ErrorLogLevel aMessageLevel, object aSource, Exception aException)
    {
        // For example, level Warning with the exception message "Timeout" gives the text "Warning:
        // Timeout". A null exception gives "Warning: ".
        Log(aLevel, aSource, aMessageLevel + ": " + aException?.Message, aException);
    }

    public static string ErrorCode(ErrorCodes aCode)
    {
        // D4 pads the number; for example, FileNotFound (1) gives "[E0001 FileNotFound] ".
        return $"[E{(int)aCode:D4} {aCode}] ";
    }

    public static string ErrorCode(string aMessage, ErrorCodes aCode)
    {
        return ErrorCode(aCode) + aMessage;
    }
}

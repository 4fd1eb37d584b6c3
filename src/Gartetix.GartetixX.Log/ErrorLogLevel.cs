/*
 * Severity levels for log lines. Info, Warn and ERROR have the same values as Information, Warning
 * and Error.
 */
namespace Gartetix.GartetixX.Log;

public enum ErrorLogLevel
{
    Trace,
    Debug,
    Content,
    Simple,
    Information,
    Info = Information,
    Warning,
    Warn = Warning,
    Exclamation,
    Error,
    ERROR = Error,
    DatabaseRelevant,
    DATABASE_ERROR,
    ERROR_MESSAGE_NONBLOCKING_COMPANY,
    Exception,
    Critical,
    Fatal,
    Ignore
}

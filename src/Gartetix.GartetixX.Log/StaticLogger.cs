namespace Gartetix.GartetixX.Log.ErrorLogger;

/// <summary>
/// Short form of <see cref="Gartetix.GartetixX.ErrorLogger.StaticLogger"/> for files that import this namespace.
/// </summary>
public static class StaticLogger
{
    public static void Log(ErrorLogLevel aLevel, object aSource, string aMessage, Exception aException = null)
    {
        global::Gartetix.GartetixX.ErrorLogger.StaticLogger.Log(aLevel, aSource, aMessage, aException);
    }
}

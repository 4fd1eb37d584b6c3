using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Data;

/// <summary>
/// The context of the logged-in user that the main application hands to the printing module; it carries the logger.
/// </summary>
public class CurrentUserEnvironment
{
    public float UserProtocollViewZoomFactor { get; set; } = 1f;

    public void Log(ErrorLogLevel aLevel, object aSource, string aMessage, Exception aException = null)
    {
        ErrorLogger.StaticLogger.Log(aLevel, aSource, aMessage, aException);
    }

    public void Log(ErrorLogLevel aLevel, ErrorLogLevel aMessageLevel, object aSource, Exception aException)
    {
        ErrorLogger.StaticLogger.Log(aLevel, aMessageLevel, aSource, aException);
    }
}

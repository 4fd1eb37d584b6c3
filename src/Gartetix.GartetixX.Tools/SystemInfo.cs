namespace Gartetix.GartetixX.Tools;

public static class SystemInfo
{
    /// <summary>
    /// True when Microsoft Word is installed, i.e. its COM class "Word.Application" is registered (Windows only).
    /// </summary>
    public static bool CheckForMSWord()
    {
        try
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && Type.GetTypeFromProgID("Word.Application") != null;
        }
        catch (Exception)
        {
            return false;
        }
    }
}

namespace Gartetix.GartetixX.Data;

/// <summary>
/// Rights and options of the logged-in user; the main application sets them.
/// </summary>
public static class RightsManager
{
    public static CurrentUserEnvironment UserEnvironment { get; set; } = new CurrentUserEnvironment();

    public static GartetixApplicationFamily CurrentApplicationFamily { get; set; } = GartetixApplicationFamily.Gartetix;

    public static bool AutomaticallyOpenCreatedFile { get; set; }

    public static bool IsWebRemoteUser { get; set; }

    public static bool OnlyAllowStoreDocument { get; set; }

    public static string WebRemoteDownloadPath { get; set; }

    public static float UserProtocollViewZoomFactor { get; set; } = 1f;
}

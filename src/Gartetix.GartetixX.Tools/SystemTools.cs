namespace Gartetix.GartetixX.Tools;

public static class SystemTools
{
    /// <summary>
    /// Word's preferred view is not changed by this build (no registry access): returns "0", meaning nothing was changed.
    /// </summary>
    public static string CheckAndSetMSWord_PreferredView(string aWordVersion)
    {
        return "0";
    }

    /// <summary>
    /// Restores a view set by CheckAndSetMSWord_PreferredView; as that never changes anything, this does nothing and returns "0".
    /// </summary>
    public static string SetMSWord_PreferredView(string aView, string aWordVersion)
    {
        return "0";
    }
}

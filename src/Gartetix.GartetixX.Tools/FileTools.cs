namespace Gartetix.GartetixX.Tools;

public static class FileTools
{
    private static int _counter;

    public static string TempRoot => Path.Combine(Path.GetTempPath(), "GartetixX");

    /// <summary>
    /// A new file path (extension .tmp, so that Word's SaveAs2 keeps the name) in a new temp folder of its own: the caller writes the file,
    /// and may delete its folder afterwards.
    /// </summary>
    public static string CreateGartetixXTempFolder(string prefix)
    {
        return Path.Combine(CreateUniqueFolder(prefix), prefix + ".tmp");
    }

    /// <summary>
    /// Without extension: a new, existing temp folder. With extension: a new file path with that extension in a new temp folder of
    /// its own (deleting that folder afterwards is safe). removePrevious deletes this prefix's temp folders left over from earlier days.
    /// </summary>
    public static string CreateGartetixXTempFolder(string prefix, bool removePrevious, string extension = null)
    {
        if (removePrevious)
        {
            RemoveLeftovers(prefix);
        }

        string lFolder = CreateUniqueFolder(prefix);
        return string.IsNullOrEmpty(extension) ? lFolder : Path.Combine(lFolder, prefix + "." + extension.TrimStart('.'));
    }

    private static string CreateUniqueFolder(string aPrefix)
    {
        string lFolder = Path.Combine(TempRoot, $"{aPrefix}_{DateTime.Now:yyyyMMdd_HHmmss}_{Interlocked.Increment(ref _counter)}_{Guid.NewGuid().ToString("N").Substring(0, 8)}");
        Directory.CreateDirectory(lFolder);
        return lFolder;
    }

    private static void RemoveLeftovers(string aPrefix)
    {
        if (!Directory.Exists(TempRoot))
        {
            return;
        }

        foreach (string lFolder in Directory.GetDirectories(TempRoot, aPrefix + "_*"))
        {
            try
            {
                if (Directory.GetLastWriteTime(lFolder) < DateTime.Now.AddDays(-1))
                {
                    Directory.Delete(lFolder, true);
                }
            }
            catch (Exception)
            {
                // a folder still in use stays
            }
        }
    }
}

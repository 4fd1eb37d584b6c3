namespace Gartetix.GartetixX.LicenceX;

/// <summary>
/// The licence file data of the installation; the main application sets it (null: no licence file).
/// </summary>
public static class LicenceStaticTools
{
    public static LicenceXFile sLicenceXFile { get; set; }
}

public class LicenceXFile
{
    public string LicenceNumber { get; set; }

    public string Company { get; set; }
}

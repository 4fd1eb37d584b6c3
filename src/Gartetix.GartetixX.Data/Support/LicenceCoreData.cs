using Gartetix.GartetixX.Localization;
using System.Globalization;

namespace Gartetix.GartetixX.Data;

/// <summary>
/// The licence data that the main application hands to the printing module. This module creates no licence and checks none;
/// it only prints the licence line.
/// </summary>
public class LicenceCoreData
{
    public LicenceCoreData()
    {
    }

    public LicenceCoreData(string aLicenceNumber, string aLicensee)
    {
        LicenceNumber = aLicenceNumber;
        Licensee = aLicensee;
    }

    public string LicenceNumber { get; set; }

    public string Licensee { get; set; }

    /// <summary>
    /// The licence line every print must carry: "GARTETIX X Licence: licensee (number)", or "… Unlicensed copy" without licence data.
    /// </summary>
    public string GetMandatoryLicenceString(CultureInfo aCulture, bool aWithLicenceNumber)
    {
        string lPrefix = "GARTETIX X " + ProLocalization.resMan.GetString("ReportCollectionManagerContentCommonLicense", aCulture) + ": ";
        if (string.IsNullOrWhiteSpace(Licensee) && string.IsNullOrWhiteSpace(LicenceNumber))
        {
            return lPrefix + ProLocalization.resMan.GetString("UnlicensedCopy", aCulture);
        }

        return lPrefix + Licensee + (aWithLicenceNumber && !string.IsNullOrWhiteSpace(LicenceNumber) ? $" ({LicenceNumber})" : string.Empty);
    }
}

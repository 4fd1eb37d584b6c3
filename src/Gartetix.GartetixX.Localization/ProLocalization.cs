using System.Globalization;
using System.Resources;

namespace Gartetix.GartetixX.Localization;

/// <summary>
/// The texts of the application (ProLocalization.resx, neutral culture English) and its error texts (ProLocalizationError.resx).
/// </summary>
public static class ProLocalization
{
    public static readonly ResourceManager resMan = new ResourceManager(typeof(ProLocalization));

    public static readonly ResourceManager resManError = new ResourceManager(typeof(ProLocalizationError));

    /// <summary>
    /// The English name of a country given by its ISO code (e.g. "DE" → "Germany"); an unknown code is returned as it is.
    /// </summary>
    public static string GetCountryNameByCode(string aCode)
    {
        try
        {
            return new RegionInfo(aCode.Trim()).EnglishName;
        }
        catch (Exception)
        {
            return aCode;
        }
    }
}

namespace Gartetix.GartetixX.Tools;

public static class DpiTools
{
    /// <summary>
    /// The resolution of the reports: 254 dots per inch, i.e. units of a tenth of a millimetre.
    /// </summary>
    public const float UniversalDpi = 254f;

    public static float ConvertMillimeterToPixel(double aMillimeter)
    {
        return (float)(aMillimeter * UniversalDpi / 25.4);
    }
}

// Stand-in for the fonts DevExpress brings along (not available here): PDFsharp gets every font family from Debian's DejaVu TTF files.
using PdfSharp.Fonts;

namespace DevExpress.Pdf;

public class DejaVuFontResolver : IFontResolver
{
    private const string FontFolder = "/usr/share/fonts/truetype/dejavu";
    private static readonly object _lock = new object();
    private static bool _registered;

    public static void Register()
    {
        lock (_lock)
        {
            if (!_registered && GlobalFontSettings.FontResolver == null)
            {
                GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            }

            _registered = true;
        }
    }

    public FontResolverInfo ResolveTypeface(string aFamilyName, bool aBold, bool aItalic)
    {
        var lFamily = (aFamilyName ?? string.Empty).ToLowerInvariant();
        var lBase = lFamily.Contains("mono") || lFamily.Contains("courier") || lFamily.Contains("consolas") ? "DejaVuSansMono"
            : lFamily.Contains("serif") && !lFamily.Contains("sans") || lFamily.Contains("times") || lFamily.Contains("georgia") ? "DejaVuSerif"
            : "DejaVuSans";
        var lItalic = lBase == "DejaVuSerif" ? "Italic" : "Oblique";
        var lSuffix = aBold && aItalic ? "-Bold" + lItalic : aBold ? "-Bold" : aItalic ? "-" + lItalic : string.Empty;

        return new FontResolverInfo(lBase + lSuffix);
    }

    public byte[] GetFont(string aFaceName)
    {
        return File.ReadAllBytes(Path.Combine(FontFolder, aFaceName + ".ttf"));
    }
}

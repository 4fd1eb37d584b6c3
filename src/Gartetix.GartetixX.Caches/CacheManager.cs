/*
 * Hands out shared Font objects from a thread-safe dictionary. Each distinct combination of name,
 * point size, style and character set is created on its first request, and later requests get the
 * same instance back.
 */
using System.Collections.Concurrent;
using System.Drawing;

namespace Gartetix.GartetixX.Caches;

/// <summary>
/// Caches the fonts of the reports; a handed out font is shared and never disposed.
/// </summary>
public static class CacheManager
{
    private static readonly ConcurrentDictionary<string, Font> _fontCache = new ConcurrentDictionary<string, Font>();

    public static Font CheckFontCache(string aFontName, float aSize, bool aBold = false, bool aItalic = false, bool aUnderline = false, bool aStrikeout = false, int aGdiCharSet = 1)
    {
        // Regular is 0, so a flag that is not set adds nothing. For example, bold plus underline
        // gives Bold | Underline.
        var lStyle = (aBold ? FontStyle.Bold : FontStyle.Regular) | (aItalic ? FontStyle.Italic : FontStyle.Regular)
            | (aUnderline ? FontStyle.Underline : FontStyle.Regular) | (aStrikeout ? FontStyle.Strikeout : FontStyle.Regular);
        // The style enters the key as one combined value, so equal flag sets end up in one entry.
        return _fontCache.GetOrAdd($"{aFontName}|{aSize}|{lStyle}|{aGdiCharSet}", _ => new Font(aFontName, aSize, lStyle, GraphicsUnit.Point, (byte)aGdiCharSet));
    }
}

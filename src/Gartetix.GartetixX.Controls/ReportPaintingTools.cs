/*
 * Paints the small list icons in memory and keeps each one in a Lazy, so an icon is drawn on the
 * first read of its property and every later read returns that same Image. Each Lazy holds a
 * painting action for Draw. Draw creates a 32 by 32 bitmap, turns antialiasing on, clears the
 * bitmap to transparent, runs the action and returns the bitmap.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Gartetix.GartetixX.Controls;

/// <summary>
/// Small icons of the participant and involved lists, drawn on first use (32 x 32 pixels, transparent background).
/// </summary>
public static class ReportPaintingTools
{
    /// <summary>
    /// Every coordinate below assumes this 32 pixel square, and the shapes are centred on the point
    /// 16,16.
    /// </summary>
    private const int Size = 32;

    /// <summary>
    /// The Lazy constructor that takes a factory is thread-safe by default, so two threads reading
    /// an icon for the first time still get one bitmap. This circle starts at 8,8 and is 16 wide,
    /// which leaves 8 pixels on each side.
    /// </summary>
    private static readonly Lazy<Image> _bulletCircleFilled = new Lazy<Image>(() => Draw(g => g.FillEllipse(Brushes.Black, 8, 8, 16, 16)));
    private static readonly Lazy<Image> _bulletCircleEmpty = new Lazy<Image>(() => Draw(g => g.DrawEllipse(new Pen(Color.Black, 2), 8, 8, 16, 16)));
    /// <summary>
    /// The check runs down from 5,17 to 13,25 and then up to 27,7, drawn with a 4 pixel pen.
    /// </summary>
    private static readonly Lazy<Image> _check = new Lazy<Image>(() => Draw(g => g.DrawLines(new Pen(Color.Black, 4), new[] { new Point(5, 17), new Point(13, 25), new Point(27, 7) })));
    private static readonly Lazy<Image> _asterisk = new Lazy<Image>(() => Draw(g =>
    {
        var lPen = new Pen(Color.Black, 4);
        // This is a vertical stroke. The two diagonals cross it at 16,16, the midpoint of 6,10 to
        // 26,22.
        g.DrawLine(lPen, 16, 4, 16, 28);
        g.DrawLine(lPen, 6, 10, 26, 22);
        g.DrawLine(lPen, 6, 22, 26, 10);
    }));
    private static readonly Lazy<Image> _arrow = new Lazy<Image>(() => Draw(g =>
    {
        // The shaft spans x 4 to 18 and y 13 to 19, centred on y 16. It runs 2 pixels into the
        // triangle, whose base stands at x 16, so no gap shows.
        g.FillRectangle(Brushes.Black, 4, 13, 14, 6);
        g.FillPolygon(Brushes.Black, new[] { new Point(16, 5), new Point(28, 16), new Point(16, 27) });
    }));

    public static Image gIcon_SmallBulletCircleFilled => _bulletCircleFilled.Value;

    public static Image gIcon_SmallBulletCircleEmpty => _bulletCircleEmpty.Value;

    public static Image gIcon_IsResponsibleCheck => _check.Value;

    public static Image gIcon_IsResponsibleAsterisk => _asterisk.Value;

    public static Image gIcon_IsResponsibleArrow => _arrow.Value;

    private static Image Draw(Action<Graphics> aPaint)
    {
        var lBitmap = new Bitmap(Size, Size);
        // Only the Graphics object is disposed. The bitmap is returned and then held by its Lazy
        // for the rest of the process.
        using (Graphics lGraphics = Graphics.FromImage(lBitmap))
        {
            lGraphics.SmoothingMode = SmoothingMode.AntiAlias;
            // The clear makes the background transparent, so the icon can lie over any row colour.
            lGraphics.Clear(Color.Transparent);
            aPaint(lGraphics);
        }

        return lBitmap;
    }
}

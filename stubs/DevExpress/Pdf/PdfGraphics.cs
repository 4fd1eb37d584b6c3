// Stand-in for DevExpress.Pdf (not available here): records drawing and puts it on a page through PDFsharp.
using PdfSharp.Drawing;

using System.Drawing;

namespace DevExpress.Pdf;

public class PdfGraphics : IDisposable
{
    private readonly List<Action<XGraphics>> _operations = new List<Action<XGraphics>>();

    public SizeF MeasureString(string aText, Font aFont, PdfStringFormat aFormat, double aDpiX, double aDpiY)
    {
        DejaVuFontResolver.Register();
        using (var lDocument = new PdfSharp.Pdf.PdfDocument())
        using (var lGraphics = XGraphics.FromPdfPage(lDocument.AddPage()))
        {
            var lSize = lGraphics.MeasureString(aText, ToXFont(aFont));
            return new SizeF((float)(lSize.Width * aDpiX / 72), (float)(lSize.Height * aDpiY / 72));
        }
    }

    public void FillRectangle(Brush aBrush, RectangleF aRectangle)
    {
        var lBrush = ToXBrush(aBrush);
        _operations.Add(g => g.DrawRectangle(lBrush, aRectangle.X, aRectangle.Y, aRectangle.Width, aRectangle.Height));
    }

    public bool DrawString(string aText, Font aFont, Brush aBrush, float aX, float aY)
    {
        var lBrush = ToXBrush(aBrush);
        _operations.Add(g => g.DrawString(aText, ToXFont(aFont), lBrush, new XPoint(aX, aY), XStringFormats.TopLeft));
        return true;
    }

    public bool RotateTransform(float aAngle)
    {
        _operations.Add(g => g.RotateTransform(aAngle));
        return true;
    }

    public bool TranslateTransform(float aDx, float aDy)
    {
        _operations.Add(g => g.TranslateTransform(aDx, aDy));
        return true;
    }

    public bool AddToPageForeground(PdfPage aPage, double aDpiX, double aDpiY)
    {
        DejaVuFontResolver.Register();
        using (var lGraphics = XGraphics.FromPdfPage(aPage.Page, XGraphicsPdfPageOptions.Append))
        {
            lGraphics.ScaleTransform(72 / aDpiX, 72 / aDpiY);
            foreach (var lOperation in _operations)
            {
                lOperation(lGraphics);
            }
        }

        return true;
    }

    public void Dispose()
    {
        _operations.Clear();
    }

    private static XFont ToXFont(Font aFont)
    {
        // Underline and Strikeout are dropped here, so text drawn through this stub has neither,
        // while DevExpress draws both font styles.
        var lStyle = (aFont.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (aFont.Italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
        return new XFont(aFont.Name, aFont.SizeInPoints, lStyle);
    }

    private static XBrush ToXBrush(Brush aBrush)
    {
        return new XSolidBrush(XColor.FromArgb((aBrush as SolidBrush)?.Color.ToArgb() ?? Color.Black.ToArgb()));
    }
}

public class PdfStringFormat
{
    public static PdfStringFormat GenericDefault => new PdfStringFormat();
}

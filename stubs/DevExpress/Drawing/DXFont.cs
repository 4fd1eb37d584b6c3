// Stand-in for DevExpress.Drawing (not available here): plain working behaviour for this module's calls.
using System.Drawing;

namespace DevExpress.Drawing;

[Flags]
public enum DXFontStyle
{
    Regular = 0,
    Bold = 1,
    Italic = 2,
    Underline = 4,
    Strikeout = 8
}

public enum DXGraphicsUnit
{
    World,
    Display,
    Pixel,
    Point,
    Inch,
    Document,
    Millimeter
}

public class DXFontAdditionalProperty
{
    public DXFontAdditionalProperty(string aName, object aValue)
    {
        Name = aName;
        Value = aValue;
    }

    public string Name { get; }
    public object Value { get; }
}

public class DXFont
{
    internal static DXFont Default => new DXFont("Times New Roman", 9.75F);

    public DXFont(string aName, float aSize) : this(aName, aSize, DXFontStyle.Regular) { }

    public DXFont(string aName, float aSize, DXFontStyle aStyle) : this(aName, aSize, aStyle, DXGraphicsUnit.Point) { }

    /// <summary>
    /// aProperties is ignored in this stub, so any properties passed here are lost, whereas
    /// DevExpress keeps them with the font.
    /// </summary>
    public DXFont(string aName, float aSize, DXFontStyle aStyle, DXGraphicsUnit aUnit, params DXFontAdditionalProperty[] aProperties)
    {
        Name = aName;
        Size = aSize;
        Style = aStyle;
        Unit = aUnit;
    }

    public DXFont(DXFont aPrototype, DXFontStyle aStyle) : this(aPrototype.Name, aPrototype.Size, aStyle, aPrototype.Unit) { }

    public string Name { get; }
    public float Size { get; }
    public DXFontStyle Style { get; }
    public DXGraphicsUnit Unit { get; }
    public float SizeInPoints => Unit switch
    {
        DXGraphicsUnit.Pixel or DXGraphicsUnit.Display => Size * 72F / 96F,
        DXGraphicsUnit.Inch => Size * 72F,
        DXGraphicsUnit.Document => Size * 72F / 300F,
        DXGraphicsUnit.Millimeter => Size * 72F / 25.4F,
        _ => Size
    };
    public bool Bold => (Style & DXFontStyle.Bold) != 0;
    public bool Italic => (Style & DXFontStyle.Italic) != 0;
    public bool Underline => (Style & DXFontStyle.Underline) != 0;
    public bool Strikeout => (Style & DXFontStyle.Strikeout) != 0;

    public DXFont Clone() => new DXFont(Name, Size, Style, Unit);

    public static implicit operator Font(DXFont aFont) => aFont == null ? null : new Font(aFont.Name, aFont.Size, (FontStyle)aFont.Style, (GraphicsUnit)aFont.Unit);

    public static implicit operator DXFont(Font aFont) => aFont == null ? null : new DXFont(aFont.OriginalFontName ?? aFont.Name, aFont.Size, (DXFontStyle)aFont.Style, (DXGraphicsUnit)aFont.Unit);
}

public class DXMargins
{
    public DXMargins(float aLeft, float aRight, float aTop, float aBottom)
    {
        Left = aLeft;
        Right = aRight;
        Top = aTop;
        Bottom = aBottom;
    }

    public float Left { get; set; }
    public float Right { get; set; }
    public float Top { get; set; }
    public float Bottom { get; set; }

    public static implicit operator DXMargins(System.Drawing.Printing.Margins aMargins) => aMargins == null ? null : new DXMargins(aMargins.Left, aMargins.Right, aMargins.Top, aMargins.Bottom);
}

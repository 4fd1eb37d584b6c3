// Stand-in for DevExpress XtraReports (not available here): plain working behaviour for this module's calls.
using System.ComponentModel;
using System.Drawing;
using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI;

public delegate void BeforePrintEventHandler(object sender, CancelEventArgs e);

public class XRControl : Component
{
    internal readonly List<XRControl> _children = new();
    internal XRControl _parent;
    private DXFont _font;
    private float _dpi = float.NaN;
    private string _text = string.Empty;
    private float _x, _y, _w = 100F, _h = 25F;

    public XRControl()
    {
        Controls = new XRControlCollection(this);
    }

    public event BeforePrintEventHandler BeforePrint;

    public string Name { get; set; }
    public object Tag { get; set; }
    public virtual string Text { get => _text; set => _text = value ?? string.Empty; }
    public DXFont Font { get => _font ?? _parent?.Font ?? DXFont.Default; set => _font = value; }
    internal bool HasOwnFont => _font != null;
    public Color ForeColor { get; set; } = Color.Empty;
    public Color BackColor { get; set; } = Color.Empty;
    public Color BorderColor { get; set; } = Color.Black;
    public float BorderWidth { get; set; } = 1F;
    public BorderSide Borders { get; set; }
    public PaddingInfo Padding { get; set; }
    public TextAlignment TextAlignment { get; set; } = TextAlignment.TopLeft;
    public string TextFormatString { get; set; }
    public float Dpi { get => float.IsNaN(_dpi) ? _parent?.Dpi ?? 100F : _dpi; set => _dpi = value; }
    public bool Visible { get; set; } = true;
    public bool CanGrow { get; set; } = true;
    public bool CanShrink { get; set; }
    public bool KeepTogether { get; set; }
    public bool WordWrap { get; set; } = true;
    public string Bookmark { get; set; }
    public XRControl BookmarkParent { get; set; }
    public HorizontalAnchorStyles AnchorHorizontal { get; set; }
    public VerticalAnchorStyles AnchorVertical { get; set; }
    public XRControlCollection Controls { get; }
    public XRControlStyles Styles { get; } = new();
    public StylePriority StylePriority { get; } = new();
    public ExpressionBindingCollection ExpressionBindings { get; } = new();
    public XRBindingCollection DataBindings { get; } = new();

    public virtual float HeightF { get => _h; set => _h = value; }
    public virtual float WidthF { get => _w; set => _w = value; }
    public PointF LocationF { get => new PointF(_x, _y); set { _x = value.X; _y = value.Y; } }
    public PointFloat LocationFloat { get => new PointFloat(_x, _y); set { _x = value.X; _y = value.Y; } }
    public SizeF SizeF { get => new SizeF(WidthF, HeightF); set { WidthF = value.Width; HeightF = value.Height; } }
    public RectangleF BoundsF { get => new RectangleF(LocationF, SizeF); set { LocationF = value.Location; SizeF = value.Size; } }
    public float BottomF => _y + HeightF;
    public float RightF => _x + WidthF;
    public Point Location { get => Point.Round(LocationF); set => LocationF = value; }
    public Size Size { get => Size.Round(SizeF); set => SizeF = value; }
    public Rectangle Bounds { get => Rectangle.Round(BoundsF); set => BoundsF = value; }
    public int Width { get => (int)Math.Round(WidthF); set => WidthF = value; }
    public int Height { get => (int)Math.Round(HeightF); set => HeightF = value; }

    public Band Band
    {
        get
        {
            for (var lControl = this; lControl != null; lControl = lControl._parent)
            {
                if (lControl is Band lBand && lBand is not XtraReport)
                {
                    return lBand;
                }
            }
            return null;
        }
    }

    public XtraReportBase Report
    {
        get
        {
            for (var lControl = this; lControl != null; lControl = lControl._parent)
            {
                if (lControl is XtraReportBase lReport)
                {
                    return lReport;
                }
            }
            return null;
        }
    }

    internal XtraReport RootReport
    {
        get
        {
            XtraReport lResult = null;
            for (var lControl = this; lControl != null; lControl = lControl._parent)
            {
                lResult = lControl as XtraReport ?? lResult;
            }
            return lResult;
        }
    }

    /// <summary>
    /// In this stub the flag switches a search of nested controls on or off, and names always match
    /// case-sensitively. In DevExpress the second argument of FindControl is ignoreCase, and the
    /// search always covers nested controls.
    /// </summary>
    public XRControl FindControl(string name, bool recursive)
    {
        foreach (var lChild in _children)
        {
            if (string.Equals(lChild.Name, name, StringComparison.Ordinal))
            {
                return lChild;
            }
        }
        if (recursive)
        {
            foreach (var lChild in _children)
            {
                var lFound = lChild.FindControl(name, true);
                if (lFound != null)
                {
                    return lFound;
                }
            }
        }
        return null;
    }

    public void SendToBack()
    {
        if (_parent != null && _parent._children.Remove(this))
        {
            _parent._children.Insert(0, this);
        }
    }

    internal bool RaiseBeforePrint()
    {
        var lArgs = new CancelEventArgs();
        BeforePrint?.Invoke(this, lArgs);
        return !lArgs.Cancel;
    }
}

// Stand-in for DevExpress XtraReports (not available here): plain working behaviour for this module's calls.
using System.ComponentModel;
using System.Drawing;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;

namespace DevExpress.XtraReports
{
    /// <summary>
    /// Declares no members here, unlike the DevExpress IReport, which carries the report's document
    /// and printing members.
    /// </summary>
    public interface IReport : IComponent { }
}

namespace DevExpress.XtraReports.UI
{
    public enum BandKind
    {
        None,
        TopMargin,
        ReportHeader,
        PageHeader,
        GroupHeader,
        Detail,
        DetailReport,
        GroupFooter,
        ReportFooter,
        PageFooter,
        BottomMargin
    }

    public enum ReportUnit
    {
        HundredthsOfAnInch,
        TenthsOfAMillimeter,
        Pixels
    }

    public enum PageBreak
    {
        None,
        BeforeBand,
        AfterBand,
        BeforeBandExceptFirstEntry,
        AfterBandExceptLastEntry
    }

    public enum MultiColumnMode
    {
        None,
        UseColumnCount,
        UseColumnWidth
    }

    [Flags]
    public enum HorizontalAnchorStyles
    {
        None = 0,
        Left = 1,
        Right = 2,
        Both = 3
    }

    [Flags]
    public enum VerticalAnchorStyles
    {
        None = 0,
        Top = 1,
        Bottom = 2,
        Both = 3
    }

    /// <summary>
    /// Keeps only mode and column width, while the DevExpress class also has ColumnCount and
    /// ColumnSpacing.
    /// </summary>
    public class MultiColumn
    {
        public float ColumnWidth { get; set; }
        public MultiColumnMode Mode { get; set; }
    }

    public class StylePriority
    {
        public bool UseBackColor { get; set; } = true;
        public bool UseBorderColor { get; set; } = true;
        public bool UseBorderWidth { get; set; } = true;
        public bool UseBorders { get; set; } = true;
        public bool UseFont { get; set; } = true;
        public bool UseForeColor { get; set; } = true;
        public bool UsePadding { get; set; } = true;
        public bool UseTextAlignment { get; set; } = true;
    }

    public class XRControlStyles
    {
        public XRControlStyle Style { get; set; }
    }

    public class XRControlStyle : Component
    {
        private DXFont _font;

        public string Name { get; set; }
        public DXFont Font { get => _font ?? DXFont.Default; set => _font = value; }
        internal bool HasFont => _font != null;
        public Color ForeColor { get; set; } = Color.Empty;
        public Color BackColor { get; set; } = Color.Empty;
        public PaddingInfo Padding { get; set; }
        internal bool HasPadding => Padding.Left != 0 || Padding.Right != 0 || Padding.Top != 0 || Padding.Bottom != 0;
        public TextAlignment TextAlignment { get => _align ?? TextAlignment.TopLeft; set => _align = value; }
        internal TextAlignment? _align;
    }

    public class ExpressionBinding
    {
        public ExpressionBinding(string aEventName, string aPropertyName, string aExpression)
        {
            EventName = aEventName;
            PropertyName = aPropertyName;
            Expression = aExpression;
        }

        public string EventName { get; set; }
        public string PropertyName { get; set; }
        public string Expression { get; set; }
    }

    public class XRBinding
    {
        public XRBinding(string aPropertyName, object aDataSource, string aDataMember)
        {
            PropertyName = aPropertyName;
            DataSource = aDataSource;
            DataMember = aDataMember;
        }

        public string PropertyName { get; set; }
        public object DataSource { get; set; }
        public string DataMember { get; set; }
    }

    /// <summary>
    /// Holds only image settings, while the DevExpress watermark also has text, transparency and
    /// tiling settings.
    /// </summary>
    public class XRWatermark : IDisposable
    {
        public Image Image { get; set; }
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleCenter;
        public ImageSource ImageSource { get; set; }

        public void Dispose() { }
    }

    public class XRLabelEditOptions
    {
        public bool Enabled { get; set; }
    }

    public class XRTableOfContentsTitle
    {
        public DXFont Font { get; set; } = DXFont.Default;
        public float Height { get; set; }
        public PaddingInfo Padding { get; set; }
        public string Text { get; set; } = "Table of Contents";
    }

    public class XRTableOfContentsLevel
    {
        public float Height { get; set; }
        public PaddingInfo Padding { get; set; }
    }
}

// Stand-in for DevExpress XtraReports (not available here): plain working behaviour for this module's calls.
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;

namespace DevExpress.XtraReports.UI;

/// <summary>
/// BeginInit and EndInit on the table do nothing in this stub, so row heights and cell widths are
/// worked out again on every read. In DevExpress they bracket a batch of changes, and the table's
/// layout is updated once at EndInit.
/// </summary>
public class XRLabel : XRControl
{
    public bool Multiline { get; set; }
    public StringTrimming TextTrimming { get; set; }
    public XRLabelEditOptions EditOptions { get; } = new();
    public string[] Lines { get => Text.Replace("\r\n", "\n").Split('\n'); set => Text = string.Join(Environment.NewLine, value ?? new string[0]); }
}

public class XRTableCell : XRLabel
{
    private float _width = float.NaN;

    public double Weight { get; set; } = 1D;

    public override float WidthF
    {
        get
        {
            if (!float.IsNaN(_width) || _parent is not XRTableRow lRow || lRow._parent is not XRTable lTable)
            {
                return float.IsNaN(_width) ? 100F : _width;
            }
            // cells with a set width keep it, the others share the rest of the table width by weight
            var lFree = lRow.Cells.Where(c => float.IsNaN(c._width)).ToList();
            var lSum = lFree.Sum(c => c.Weight);
            var lRest = lTable.WidthF - lRow.Cells.Where(c => !float.IsNaN(c._width)).Sum(c => c._width);
            return lSum <= 0 ? 0F : Math.Max(0F, (float)(lRest * Weight / lSum));
        }
        set => _width = value;
    }
}

public class XRPageInfo : XRLabel
{
    public string Format { get; set; }
}

public class XRPanel : XRControl { }

public class XRLine : XRControl
{
    public float LineWidth { get; set; } = 1F;
}

public class XRPageBreak : XRControl { }

public class XRTableOfContents : XRControl
{
    public XRTableOfContentsTitle LevelTitle { get; } = new();
    public XRTableOfContentsLevel LevelDefault { get; } = new();
}

public class XRTable : XRControl, ISupportInitialize, System.Collections.IEnumerable
{
    public XRTable()
    {
        Rows = new XRTableRowCollection(this);
    }

    public XRTableRowCollection Rows { get; }

    public System.Collections.IEnumerator GetEnumerator() => Rows.GetEnumerator();

    public void AdjustSize()
    {
        if (Rows.Count > 0)
        {
            HeightF = Rows.Sum(r => r.HeightF);
        }
    }

    public void BeginInit() { }

    public void EndInit() { }
}

public class XRTableRow : XRControl
{
    private float _height = float.NaN;

    public XRTableRow()
    {
        Cells = new XRTableCellCollection(this);
    }

    public XRTableCellCollection Cells { get; }
    public double Weight { get; set; } = 1D;

    public override float HeightF
    {
        get
        {
            if (!float.IsNaN(_height) || _parent is not XRTable lTable)
            {
                return float.IsNaN(_height) ? 25F : _height;
            }
            var lSum = lTable.Rows.Sum(r => r.Weight);
            return lSum <= 0 ? 0F : (float)(lTable.HeightF * Weight / lSum);
        }
        set => _height = value;
    }
}

public class XRRichText : XRControl, ISupportInitialize
{
    private string _rtf = string.Empty;

    public string Rtf { get => _rtf; set => _rtf = value ?? string.Empty; }
    public string SerializableRtfString { get => Rtf; set => Rtf = value; }
    public string Html { set => Rtf = RtfCodec.FromHtml(value); }
    public override string Text { get => RtfCodec.ToPlainText(Rtf); set => Rtf = RtfCodec.FromPlainText(value); }

    public void BeginInit() { }

    public void EndInit() { }
}

public class XRPictureBox : XRControl
{
    public Image Image { get; set; }
    public string ImageUrl { get; set; }
    public ImageSizeMode Sizing { get; set; }
    public ImageAlignment ImageAlignment { get; set; }
}

public class XRSubreport : XRControl
{
    public XtraReport ReportSource { get; set; }
}

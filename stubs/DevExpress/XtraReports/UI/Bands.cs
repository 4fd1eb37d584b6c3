// Stand-in for DevExpress XtraReports (not available here): plain working behaviour for this module's calls.
namespace DevExpress.XtraReports.UI;

public abstract class Band : XRControl
{
    internal abstract BandKind Kind { get; }
    public bool Expanded { get; set; } = true;
    public PageBreak PageBreak { get; set; }
    public bool KeepTogetherWithDetailReports { get; set; }
    /// <summary>
    /// MultiColumn is stored but ReportEngine never reads it, so detail prints in one column,
    /// unlike DevExpress, which can print several.
    /// </summary>
    public MultiColumn MultiColumn { get; } = new();
}

public class DetailBand : Band
{
    internal override BandKind Kind => BandKind.Detail;
}

public class TopMarginBand : Band
{
    internal override BandKind Kind => BandKind.TopMargin;
}

public class BottomMarginBand : Band
{
    internal override BandKind Kind => BandKind.BottomMargin;
}

public class PageHeaderBand : Band
{
    internal override BandKind Kind => BandKind.PageHeader;
}

public class PageFooterBand : Band
{
    internal override BandKind Kind => BandKind.PageFooter;
}

public class ReportHeaderBand : Band
{
    internal override BandKind Kind => BandKind.ReportHeader;
}

public class ReportFooterBand : Band
{
    internal override BandKind Kind => BandKind.ReportFooter;
}

public abstract class XtraReportBase : Band
{
    internal List<object> _rows;
    internal int _rowIndex = -1;

    protected XtraReportBase()
    {
        Bands = new BandCollection(this);
    }

    public BandCollection Bands { get; }
    public object DataSource { get; set; }
    public string DataMember { get; set; }

    public object GetCurrentRow()
    {
        if (_rows != null)
        {
            return _rowIndex >= 0 && _rowIndex < _rows.Count ? _rows[_rowIndex] : null;
        }
        return ReportData.Rows(this).FirstOrDefault();
    }

    public object GetNextRow() => _rows != null && _rowIndex + 1 < _rows.Count ? _rows[_rowIndex + 1] : GetCurrentRow();

    public object GetCurrentColumnValue(string columnName) => ReportData.Value(GetCurrentRow(), columnName);
}

public class DetailReportBand : XtraReportBase
{
    internal override BandKind Kind => BandKind.DetailReport;
    public int Level { get; set; }
}

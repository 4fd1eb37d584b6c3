// Stand-in for DevExpress XtraReports (not available here): plain working behaviour for this module's calls.
using System.ComponentModel;
using System.Drawing.Printing;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI;

public class XtraReport : XtraReportBase, IReport, ISupportInitialize
{
    private PaperKind _paperKind = PaperKind.Letter;
    private ReportUnit _reportUnit;
    internal PrintedDocument _document;

    public XtraReport()
    {
        Dpi = 100F;
    }

    internal override BandKind Kind => BandKind.None;
    public XtraReport MasterReport { get; set; }
    public int PageWidth { get; set; } = 850;
    public int PageHeight { get; set; } = 1100;
    public DXMargins Margins { get; set; } = new DXMargins(100, 100, 100, 100);
    public float SnapGridSize { get; set; }
    public string Version { get; set; }
    public string DataSourceSchema { get; set; }
    public bool ShowPreviewMarginLines { get; set; } = true;
    public XRControlStyleSheet StyleSheet { get; } = new();
    public ComponentStorage ComponentStorage { get; } = new();
    public PrintingSystemBase PrintingSystem { get; } = new();
    public ExportOptions ExportOptions { get; } = new();
    public XRWatermark Watermark { get; } = new();
    public bool DrawWatermark { get; set; }

    public PaperKind PaperKind
    {
        get => _paperKind;
        set
        {
            _paperKind = value;
            var lSize = value switch
            {
                PaperKind.A4 => (210F, 297F),
                PaperKind.A3 => (297F, 420F),
                PaperKind.A5 => (148F, 210F),
                PaperKind.Letter => (215.9F, 279.4F),
                PaperKind.Legal => (215.9F, 355.6F),
                _ => (0F, 0F)
            };
            if (lSize.Item1 > 0)
            {
                PageWidth = (int)Math.Round(lSize.Item1 / 25.4F * Dpi);
                PageHeight = (int)Math.Round(lSize.Item2 / 25.4F * Dpi);
            }
        }
    }

    public ReportUnit ReportUnit
    {
        get => _reportUnit;
        set
        {
            _reportUnit = value;
            Dpi = value switch { ReportUnit.TenthsOfAMillimeter => 254F, ReportUnit.Pixels => 96F, _ => 100F };
        }
    }

    public void BeginInit() { }

    public void EndInit() { }

    public void CreateDocument()
    {
        _document = ReportEngine.Run(this);
    }

    public void LoadLayoutFromXml(Stream stream) => LoadLayoutFromXml(stream, true);

    public void LoadLayoutFromXml(Stream stream, bool throwOnError) => LayoutXml.Load(this, stream, throwOnError);

    /// <summary>
    /// Each export method ignores its options argument: PDF takes its document options from
    /// ExportOptions.Pdf, and the other formats use none. DevExpress applies the options it is
    /// given.
    /// </summary>
    public void ExportToPdf(string path, PdfExportOptions options) => Export(path, (d, s) => DocumentExport.Pdf(d, s, ExportOptions.Pdf.DocumentOptions));

    public void ExportToRtf(string path, RtfExportOptions options) => Export(path, DocumentExport.Rtf);

    public void ExportToXlsx(string path, XlsxExportOptions options) => Export(path, DocumentExport.Xlsx);

    public void ExportToHtml(string path, HtmlExportOptions options) => Export(path, DocumentExport.Html);

    internal PrintedDocument Document
    {
        get
        {
            if (_document == null)
            {
                CreateDocument();
            }
            return _document;
        }
    }

    private void Export(string aPath, Action<PrintedDocument, Stream> aWrite)
    {
        var lDocument = Document;
        using var lStream = File.Create(aPath);
        aWrite(lDocument, lStream);
    }
}

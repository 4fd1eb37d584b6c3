// Stand-in for DevExpress XtraReports (not available here): plain working behaviour for this module's calls.
using DevExpress.XtraPrinting;

namespace DevExpress.XtraReports.UI;

public class ReportPrintTool : PrintTool
{
    /// <summary>
    /// The stub ignores forceDocumentCreation, which in DevExpress makes the tool create the report
    /// document at once.
    /// </summary>
    public ReportPrintTool(IReport report, bool forceDocumentCreation) : base(() => ((XtraReport)report).Document) { }
}

// Stand-in for DevExpress XtraRichEdit (not available here): plain working behaviour for this module's calls.
namespace DevExpress.XtraRichEdit.Export;

public class PlainTextDocumentExporterOptions
{
    public bool ExportBulletsAndNumbering { get; set; } = true;
}

// Stand-in for DevExpress XtraPrinting (not available here): plain working behaviour for this module's calls.
using System.Windows.Forms;
using DevExpress.XtraBars.Ribbon;

namespace DevExpress.XtraPrinting;

public class PrintTool : IDisposable
{
    private readonly Func<PrintedDocument> _document;
    private RibbonForm _form;

    internal PrintTool(Func<PrintedDocument> aDocument)
    {
        _document = aDocument;
    }

    public Form PreviewForm => Form;
    public Form PreviewRibbonForm => Form;

    private RibbonForm Form
    {
        get
        {
            if (_form == null || _form.IsDisposed)
            {
                _form = new RibbonForm { Text = "Preview", Width = 800, Height = 900, StartPosition = FormStartPosition.CenterScreen };
                _form.Controls.Add(new TextBox { Name = "Pages", Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill });
            }
            return _form;
        }
    }

    /// <summary>
    /// Shows only the texts of each page, row by row and tab-separated, in a read-only text box,
    /// unlike the DevExpress ribbon preview, which shows the rendered pages.
    /// </summary>
    public void ShowRibbonPreviewDialog()
    {
        var lForm = Form;
        var lText = new System.Text.StringBuilder();
        var lDocument = _document();
        for (var i = 0; i < lDocument.Pages.Count; i++)
        {
            lText.Append("----- ").Append(i + 1).Append(" / ").Append(lDocument.Pages.Count).Append(" -----\r\n");
            foreach (var lLine in lDocument.Pages[i].Lines())
            {
                lText.Append(lLine).Append("\r\n");
            }
        }
        lForm.Controls[0].Text = lText.ToString();
        lForm.ShowDialog();
    }

    public void Dispose()
    {
        _form?.Dispose();
    }
}

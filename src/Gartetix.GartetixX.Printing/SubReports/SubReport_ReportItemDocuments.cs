/*
 * Lists the non-deleted documents of the report item that the master report is printing, as labels
 * built at runtime inside one panel. The constructor stores the environment, content-column start
 * and optional setting. PrepareSubReport must run before printing, because it fixes the page width
 * and the font that every label later uses. On each master row, BeforePrint clears the panel and
 * reads the current ReportItem. It cancels when there is nothing to list; otherwise it stacks a
 * caption and one label per document and sizes the panel to fit.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Printing;

/// <summary>
/// The list of the documents attached to the report item the master report is printing: a caption in the left
/// column, one line per document (code and name) from the content column on.
/// </summary>
public class SubReport_ReportItemDocuments : XtraReport
{
    #region Fields

    /// <summary>
    /// X position where the document lines start. It is used only when it lies in [1, page width);
    /// any other value gives 0 and the stacked layout, with the caption above the list.
    /// </summary>
    private float _tableContentStart;
    /// <summary>
    /// Starts at the designer page width (1760 tenths of a millimeter, 176 mm). It is replaced only
    /// by a positive template ContentWidth.
    /// </summary>
    private float _reportPageContentWidth = 1760F;
    /// <summary>
    /// Set in PrepareSubReport and assigned to every label in BeforePrint, so PrepareSubReport has
    /// to be called before the first print.
    /// </summary>
    private Font _font;
    private ReportCollectionSetting _setting;
    private TemplateReportItemChain _templateReportItemChain;
    private CurrentUserEnvironment _environment;

    private IContainer components = null;
    private DetailBand Detail;
    private TopMarginBand TopMargin;
    private BottomMarginBand BottomMargin;
    private XRPanel xrPanel_ReportItemDocuments;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// aSetting may be null: the caption is then left out and the font name falls back to Arial.
    /// </summary>
    public SubReport_ReportItemDocuments(CurrentUserEnvironment aEnvironment, float aTableContentStart, ReportCollectionSetting aSetting = null)
    {
        InitializeComponent();

        Name = "xrSubReport_Documents";
        _environment = aEnvironment;
        _tableContentStart = aTableContentStart;
        _setting = aSetting;
    }

    #endregion Constructors

    #region Methods

    public bool PrepareSubReport(TemplateReportItemChain aTemplateReportItemChain, out Status_PrintEngine aStatus)
    {
        aStatus = Status_PrintEngine.OK;
        _templateReportItemChain = aTemplateReportItemChain;

        // With no chain, or a ContentWidth of 0 or less, the width stays at its current value
        // (1760, or the width from an earlier call).
        if (_templateReportItemChain != null && _templateReportItemChain.ContentWidth > 0)
        {
            _reportPageContentWidth = _templateReportItemChain.ContentWidth;
        }
        // The cast truncates, so a content width of 1759.9 gives a page width of 1759.
        PageWidth = (int)_reportPageContentWidth;
        xrPanel_ReportItemDocuments.WidthF = _reportPageContentWidth;

        // The font name is chosen in this order: a non-default template's font, then the setting's
        // font, then Arial. The size is always 8.
        string lFontName = _setting != null && !string.IsNullOrWhiteSpace(_setting.Font_TextAndHeader_FontName) ? _setting.Font_TextAndHeader_FontName : "Arial";
        if (_templateReportItemChain != null && !_templateReportItemChain.DefaultTemplate && !string.IsNullOrWhiteSpace(_templateReportItemChain.DefaultFontName))
        {
            lFontName = _templateReportItemChain.DefaultFontName;
        }
        _font = CacheManager.CheckFontCache(lFontName, 8f, false, false, false, false, 1);

        return true;
    }

    private void SubReport_ReportItemDocuments_BeforePrint(object sender, CancelEventArgs e)
    {
        // BeforePrint runs once per master row, so the labels of the previous report item must be
        // removed before new ones are added.
        xrPanel_ReportItemDocuments.Controls.Clear();

        try
        {
            // If there is no master report, or its row is not a ReportItem, the list becomes null
            // and the subreport is cancelled below.
            var lReportItem = MasterReport?.GetCurrentRow() as ReportItem;
            // Documents marked deleted are skipped; SortingNumber decides the order and Code
            // breaks ties.
            var lDocuments = lReportItem?.ReportItemDocuments?
                .Where(s => !s.IsDeleted)
                .OrderBy(s => s.SortingNumber)
                .ThenBy(s => s.Code)
                .ToList();

            // Cancelling for an empty list prints nothing for this item, not even the caption.
            if (lDocuments == null || !lDocuments.Any())
            {
                e.Cancel = true;
                return;
            }

            // Example: a start of 400 on a 1760 width stays 400, the side-by-side layout. A start
            // of 0.5 or of 2000 becomes 0, the stacked layout.
            float lContentStart = _tableContentStart >= 1F && _tableContentStart < _reportPageContentWidth ? _tableContentStart : 0F;
            float lPositionY = 0F;

            string lCaption = _setting == null ? null : ProLocalization.resMan.GetString("xrLabelReportItem_Documents", _setting.CultureInfoForPrinting);
            if (!string.IsNullOrWhiteSpace(lCaption))
            {
                // In the side-by-side layout the caption fills the left column 0..start,
                // right-aligned, and the documents begin at y 0 beside it. In the stacked layout
                // it spans the full width, left-aligned, and the documents start at its bottom.
                // Height 0 gives a one-line height.
                XRLabel lCaptionLabel = XRControlsGenerator.CreateXRLabel(lCaption, lContentStart > 0 ? TextAlignment.TopRight : TextAlignment.TopLeft, 0F, 0F, lContentStart > 0 ? lContentStart : _reportPageContentWidth, new PaddingInfo(5, 5, 0, 0, 254F), 0F, "");
                lCaptionLabel.Name = "xrLabelReportItem_Documents";
                lCaptionLabel.Font = _font;
                xrPanel_ReportItemDocuments.Controls.Add(lCaptionLabel);
                lPositionY = lContentStart > 0 ? 0F : lCaptionLabel.BottomF;
            }

            for (int i = 0; i < lDocuments.Count; i++)
            {
                // Each label starts at the bottom of the previous one, using its initial one-line
                // height.
                XRLabel lLabel = XRControlsGenerator.CreateXRLabel(GetDocumentText(lDocuments[i]), TextAlignment.TopLeft, lContentStart, lPositionY, _reportPageContentWidth - lContentStart, new PaddingInfo(5, 5, 0, 0, 254F), 0F, "");
                // Rows are numbered from 1 with three digits, for example the 12th label ends in
                // "#012".
                lLabel.Name = "xrLabelReportItem_Document#" + (i + 1).ToString("D3");
                lLabel.Font = _font;
                xrPanel_ReportItemDocuments.Controls.Add(lLabel);
                lPositionY = lLabel.BottomF;
            }

            // The panel ends at the last label's bottom. For example, with three one-line
            // documents of height h in the side-by-side layout, its height is 3h.
            xrPanel_ReportItemDocuments.HeightF = lPositionY;
            Detail.HeightF = 0;
            HeightF = 0;
        }
        catch (Exception)
        {
            // Only a fixed message is logged; the rethrow passes the original exception on to the
            // print engine.
            _environment.Log(ErrorLogLevel.Error, this, "Error while printing the documents of a report item.");
            throw;
        }
    }

    /// <summary>
    /// Code and name are joined by one space, and blank parts are dropped. With no customized name,
    /// the file name of the full path is used. Example: code "A-01" with path "C:\x\plan.pdf" gives
    /// "A-01 plan.pdf". When both are blank, the result is an empty string.
    /// </summary>
    private static string GetDocumentText(ReportItemDocument aDocument)
    {
        string lName = aDocument.DocumentNameCustomized;
        if (string.IsNullOrWhiteSpace(lName) && !string.IsNullOrWhiteSpace(aDocument.DocumentFullPath))
        {
            lName = Path.GetFileName(aDocument.DocumentFullPath);
        }
        return string.Join(" ", new[] { aDocument.Code, lName }.Where(s => !string.IsNullOrWhiteSpace(s)));
    }

    /// <summary>
    /// References to the setting and the chain are dropped on every call; the components are
    /// disposed only when disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        _setting = null;
        _templateReportItemChain = null;
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion Methods

    #region Designer generated code

    private void InitializeComponent()
    {
        this.Detail = new DetailBand();
        this.xrPanel_ReportItemDocuments = new XRPanel();
        this.TopMargin = new TopMarginBand();
        this.BottomMargin = new BottomMarginBand();
        ((ISupportInitialize)(this)).BeginInit();
        //
        // Detail
        //
        this.Detail.Controls.AddRange(new XRControl[] {
        this.xrPanel_ReportItemDocuments});
        this.Detail.Dpi = 254F;
        this.Detail.HeightF = 58.42F;
        this.Detail.Name = "Detail";
        this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
        this.Detail.TextAlignment = TextAlignment.TopLeft;
        //
        // xrPanel_ReportItemDocuments
        //
        this.xrPanel_ReportItemDocuments.Dpi = 254F;
        this.xrPanel_ReportItemDocuments.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
        this.xrPanel_ReportItemDocuments.Name = "xrPanel_ReportItemDocuments";
        this.xrPanel_ReportItemDocuments.SizeF = new SizeF(1760F, 58.42F);
        //
        // TopMargin
        //
        this.TopMargin.Dpi = 254F;
        this.TopMargin.HeightF = 0F;
        this.TopMargin.Name = "TopMargin";
        this.TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
        this.TopMargin.TextAlignment = TextAlignment.TopLeft;
        //
        // BottomMargin
        //
        this.BottomMargin.Dpi = 254F;
        this.BottomMargin.HeightF = 0F;
        this.BottomMargin.Name = "BottomMargin";
        this.BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
        this.BottomMargin.TextAlignment = TextAlignment.TopLeft;
        //
        // SubReport_ReportItemDocuments
        //
        this.Bands.AddRange(new Band[] {
        this.Detail,
        this.TopMargin,
        this.BottomMargin});
        this.Dpi = 254F;
        this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
        this.PageHeight = 100;
        this.PageWidth = 1760;
        this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
        this.ReportUnit = ReportUnit.TenthsOfAMillimeter;
        this.SnapGridSize = 25F;
        this.Version = "18.2";
        this.BeforePrint += new BeforePrintEventHandler(this.SubReport_ReportItemDocuments_BeforePrint);
        ((ISupportInitialize)(this)).EndInit();
    }

    #endregion Designer generated code
}

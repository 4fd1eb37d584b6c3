/*
 * Prints a caption and a rich-text block for the report item the master report is printing,
 * showing either its internal comment or its free text, as chosen by the element name.
 * PrepareSubReport has to run after construction and before printing. It names the two controls,
 * loads the localized caption, applies one font and places the controls side by side or stacked.
 * BeforePrint then runs per master row: it reads the matching text, cancels when the text is blank
 * outside protocol view, and hands the text to SetContent. SetContent loads it directly or
 * converts it through the shared RichEditDocumentServer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Printing;

/// <summary>
/// A caption and a rich text of the report item the master report is printing: its free text
/// (element name xrSubreport_ReportItemRtfFreeText) or its internal comment (xrSubreport_ReportItemRtfComment).
/// </summary>
public class SubReport_ReportItemLabelAndRtfElement : XtraReport
{
    #region Fields

    private float _reportPageContentWidth;
    private float _tableContentStart;
    private string _elementName;
    /// <summary>
    /// True only when the element name equals the comment name exactly; any other name prints the
    /// free text.
    /// </summary>
    private bool _isComment;
    private bool _printLabel;
    /// <summary>
    /// When true, blank content is still printed, as empty text, instead of cancelling the
    /// subreport.
    /// </summary>
    private bool _prepareForProtocollView;
    private ReportCollectionSetting _setting;
    private TemplateReportItemChain _templateReportItemChain;
    /// <summary>
    /// Passed in by the caller and reused for every row, its content is overwritten each time.
    /// Dispose only drops the reference.
    /// </summary>
    private RichEditDocumentServer _docServer;
    private CurrentUserEnvironment _environment;

    private IContainer components = null;
    private DetailBand Detail;
    private TopMarginBand TopMargin;
    private BottomMarginBand BottomMargin;
    private XRLabel xrLabel_ElementLabel;
    private XRRichText xrRichText_ElementRtf;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// The element name also becomes the report's Name.
    /// </summary>
    public SubReport_ReportItemLabelAndRtfElement(CurrentUserEnvironment aEnvironment, RichEditDocumentServer aDocServer, float aReportPageContentWidth, float aTableContentStart, string aElementName, ReportCollectionSetting aSetting = null, bool aPrepareForProtocollView = false)
    {
        InitializeComponent();

        _environment = aEnvironment;
        _docServer = aDocServer;
        _reportPageContentWidth = aReportPageContentWidth;
        _tableContentStart = aTableContentStart;
        _elementName = aElementName;
        _isComment = aElementName == ClassReportItemContentSubReportName.xrSubreport_ReportItemRtfComment.ToString();
        _setting = aSetting;
        _prepareForProtocollView = aPrepareForProtocollView;
        Name = aElementName;
    }

    #endregion Constructors

    #region Methods

    /// <param name="aPrintLabel">Print the caption (current content); historic entries print the text only.</param>
    public bool PrepareSubReport(TemplateReportItemChain aTemplateReportItemChain, bool aPrintLabel, out Status_PrintEngine aStatus)
    {
        aStatus = Status_PrintEngine.OK;
        _templateReportItemChain = aTemplateReportItemChain;
        _printLabel = aPrintLabel;

        // Both control names are derived from the kind of text, for example
        // "xrLabelReportItem_RtfComment". The label name also serves as the resource key, and a
        // missing resource gives an empty caption.
        string lSuffix = _isComment ? "RtfComment" : "RtfFreeText";
        xrLabel_ElementLabel.Name = "xrLabelReportItem_" + lSuffix;
        xrRichText_ElementRtf.Name = "xrRichTextReportItem_" + lSuffix;
        xrLabel_ElementLabel.Text = _setting == null ? string.Empty : ProLocalization.resMan.GetString(xrLabel_ElementLabel.Name, _setting.CultureInfoForPrinting) ?? string.Empty;

        Font lFont = GetFont();
        xrLabel_ElementLabel.Font = lFont;
        xrRichText_ElementRtf.Font = lFont;

        // Kept at least 1, so a content width of 0 gives a page width of 1.
        PageWidth = (int)Math.Max(_reportPageContentWidth, 1F);
        // In the side-by-side layout, with a start of 338.67 and a width of 1760, the caption
        // covers 0..338.67 and the text gets 1421.33 (the designer layout). Otherwise the caption
        // spans the full width and the text sits below it, at the caption's height (58.42 by the
        // designer).
        if (_tableContentStart >= 1F && _tableContentStart < _reportPageContentWidth)
        {
            xrLabel_ElementLabel.LocationF = new PointF(0F, 0F);
            xrLabel_ElementLabel.WidthF = _tableContentStart;
            xrRichText_ElementRtf.LocationF = new PointF(_tableContentStart, 0F);
            xrRichText_ElementRtf.WidthF = _reportPageContentWidth - _tableContentStart;
        }
        else
        {
            // Only the stacked layout changes the alignment; the side-by-side caption keeps the
            // designer's TopRight.
            xrLabel_ElementLabel.TextAlignment = TextAlignment.TopLeft;
            xrLabel_ElementLabel.LocationF = new PointF(0F, 0F);
            xrLabel_ElementLabel.WidthF = _reportPageContentWidth;
            xrRichText_ElementRtf.LocationF = new PointF(0F, xrLabel_ElementLabel.HeightF);
            xrRichText_ElementRtf.WidthF = _reportPageContentWidth;
        }

        // The caption is removed when it is not wanted or has no text. The stacked text moves up
        // to y 0, while side-by-side text keeps its column and leaves the left column blank. The
        // removal lasts for this instance, since later calls do not add the label back.
        if (!_printLabel || string.IsNullOrWhiteSpace(xrLabel_ElementLabel.Text))
        {
            Detail.Controls.Remove(xrLabel_ElementLabel);
            if (xrRichText_ElementRtf.LocationF.X < 1F)
            {
                xrRichText_ElementRtf.LocationF = new PointF(0F, 0F);
            }
        }

        return true;
    }

    /// <summary>
    /// The font name is chosen in this order: a non-default template's font, then the setting's
    /// font, then Arial. The size comes from the setting when positive, otherwise 9.
    /// </summary>
    private Font GetFont()
    {
        string lFontName = "Arial";
        if (_templateReportItemChain != null && !_templateReportItemChain.DefaultTemplate && !string.IsNullOrWhiteSpace(_templateReportItemChain.DefaultFontName))
        {
            lFontName = _templateReportItemChain.DefaultFontName;
        }
        else if (_setting != null && !string.IsNullOrWhiteSpace(_setting.Font_TextAndHeader_FontName))
        {
            lFontName = _setting.Font_TextAndHeader_FontName;
        }

        float lSize = _setting != null && _setting.Font_TextAndHeader_Size > 0 ? _setting.Font_TextAndHeader_Size : 9F;
        return CacheManager.CheckFontCache(lFontName, lSize, false, false, false, false, 1);
    }

    private void SubReport_ReportItemLabelAndRtfElement_BeforePrint(object sender, CancelEventArgs e)
    {
        try
        {
            var lReportItem = MasterReport?.GetCurrentRow() as ReportItem;
            // A missing ReportItem row gives null content.
            string lContent = lReportItem == null ? null : _isComment ? lReportItem.ReportItemComment : lReportItem.ReportItemFreeText;

            if (string.IsNullOrWhiteSpace(lContent) && !_prepareForProtocollView)
            {
                e.Cancel = true;
                return;
            }

            // Null becomes empty because SetContent calls TrimStart on its argument.
            SetContent(lContent ?? string.Empty);
            Detail.HeightF = 0;
            HeightF = 0;
        }
        catch (Exception)
        {
            _environment.Log(ErrorLogLevel.Error, this, "Error while printing " + _elementName);
            throw;
        }
    }

    private void SetContent(string aContent)
    {
        // The RTF check ignores leading whitespace and is ordinal and case-sensitive: "  {\rtf1"
        // counts as RTF, "{\RTF1" does not.
        bool lIsRtf = aContent.TrimStart().StartsWith(@"{\rtf", StringComparison.Ordinal);
        // Without a document server, RTF goes to Rtf and plain text goes to Text, where it is
        // shown in the control's font.
        if (_docServer == null)
        {
            if (lIsRtf)
            {
                xrRichText_ElementRtf.Rtf = aContent;
            }
            else
            {
                xrRichText_ElementRtf.Text = aContent;
            }
            return;
        }

        if (lIsRtf)
        {
            _docServer.RtfText = aContent;
        }
        else
        {
            // Plain text is loaded first and the default character properties are set afterwards,
            // so the generated RTF carries the control's font name and size.
            var lFont = xrRichText_ElementRtf.Font;
            _docServer.Text = aContent;
            _docServer.Document.DefaultCharacterProperties.FontName = lFont.Name;
            _docServer.Document.DefaultCharacterProperties.FontSize = lFont.Size;
        }
        xrRichText_ElementRtf.Rtf = _docServer.RtfText;
    }

    /// <summary>
    /// The document server is only dereferenced, not disposed, because the caller supplies it.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        _setting = null;
        _templateReportItemChain = null;
        _docServer = null;
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion Methods

    #region Designer generated code

    /// <summary>
    /// The designer caption (338.67) and text (1421.33) add up to the 1760 page width. The text
    /// control can grow and shrink with its content.
    /// </summary>
    private void InitializeComponent()
    {
        this.Detail = new DetailBand();
        this.xrLabel_ElementLabel = new XRLabel();
        this.xrRichText_ElementRtf = new XRRichText();
        this.TopMargin = new TopMarginBand();
        this.BottomMargin = new BottomMarginBand();
        ((ISupportInitialize)(this.xrRichText_ElementRtf)).BeginInit();
        ((ISupportInitialize)(this)).BeginInit();
        //
        // Detail
        //
        this.Detail.Controls.AddRange(new XRControl[] {
        this.xrLabel_ElementLabel,
        this.xrRichText_ElementRtf});
        this.Detail.Dpi = 254F;
        this.Detail.HeightF = 58.42F;
        this.Detail.Name = "Detail";
        this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
        this.Detail.TextAlignment = TextAlignment.TopLeft;
        //
        // xrLabel_ElementLabel
        //
        this.xrLabel_ElementLabel.Dpi = 254F;
        this.xrLabel_ElementLabel.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
        this.xrLabel_ElementLabel.Multiline = true;
        this.xrLabel_ElementLabel.Name = "xrLabel_ElementLabel";
        this.xrLabel_ElementLabel.Padding = new PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_ElementLabel.SizeF = new SizeF(338.67F, 58.42F);
        this.xrLabel_ElementLabel.TextAlignment = TextAlignment.TopRight;
        //
        // xrRichText_ElementRtf
        //
        this.xrRichText_ElementRtf.CanGrow = true;
        this.xrRichText_ElementRtf.CanShrink = true;
        this.xrRichText_ElementRtf.Dpi = 254F;
        this.xrRichText_ElementRtf.LocationFloat = new DevExpress.Utils.PointFloat(338.67F, 0F);
        this.xrRichText_ElementRtf.Name = "xrRichText_ElementRtf";
        this.xrRichText_ElementRtf.Padding = new PaddingInfo(5, 5, 0, 0, 254F);
        this.xrRichText_ElementRtf.SizeF = new SizeF(1421.33F, 58.42F);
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
        // SubReport_ReportItemLabelAndRtfElement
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
        this.BeforePrint += new BeforePrintEventHandler(this.SubReport_ReportItemLabelAndRtfElement_BeforePrint);
        ((ISupportInitialize)(this.xrRichText_ElementRtf)).EndInit();
        ((ISupportInitialize)(this)).EndInit();
    }

    #endregion Designer generated code
}

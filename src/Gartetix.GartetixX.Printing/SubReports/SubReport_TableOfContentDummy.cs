/*
 * Reserves space for a table of contents with a title in the report header and one blank,
 * fixed-height detail row per index. The constructor stores the indices, fonts and setting.
 * PrepareSubReport sizes the controls, resolves the fonts, picks the localized title and makes the
 * index array the data source. While each detail row prints, the single row label is renamed to
 * that row's index and its text is emptied.
 */
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;

namespace Gartetix.GartetixX.Printing;

/// <summary>
/// Reserves the room of a table of contents (items, images or documents): a title and one empty row per index,
/// each row named by its index ("ToCPlaceholderRow_n") so that it can be filled or replaced once the pages are known.
/// </summary>
public class SubReport_TableOfContentDummy : XtraReport
{
    #region Fields

    private string[] _indices;
    private float _pageWidth;
    private ToCType _tocType;
    private Font _titleFont;
    private Font _contentFont;
    private ReportCollectionSetting _setting;
    private CurrentUserEnvironment _environment;

    private IContainer components = null;
    private DetailBand Detail;
    private TopMarginBand TopMargin;
    private BottomMarginBand BottomMargin;
    private ReportHeaderBand ReportHeader;
    private XRLabel xrLabel_ToCTitle;
    private XRLabel xrLabel_ToCPlaceholderRow;

    #endregion Fields

    #region Constructors

    public SubReport_TableOfContentDummy(CurrentUserEnvironment aEnvironment, string[] aIndices, float aPageWidth, float aDpi, ToCType aToCType, Font aTitleFont, Font aContentFont, ReportCollectionSetting aSetting)
    {
        InitializeComponent();

        Name = "xrSubreportTableOfContent_" + aToCType.ToString();
        _environment = aEnvironment;
        // A null array becomes empty, which leaves no detail rows and only the title.
        _indices = aIndices ?? new string[0];
        _pageWidth = aPageWidth;
        _tocType = aToCType;
        _titleFont = aTitleFont;
        _contentFont = aContentFont;
        _setting = aSetting;
        // The caller's Dpi replaces the designer's 254, which InitializeComponent set just before.
        Dpi = aDpi;
    }

    #endregion Constructors

    #region Methods

    public bool PrepareSubReport(out Status_PrintEngine aStatus)
    {
        aStatus = Status_PrintEngine.Success;

        // These fallbacks matter only when the caller passed no title or content font: the ToC
        // font name or Arial, and the ToC size when positive or 6.
        string lFontName = _setting != null && !string.IsNullOrWhiteSpace(_setting.Font_ToC_FontName) ? _setting.Font_ToC_FontName : "Arial";
        float lFontSize = _setting != null && _setting.Font_ToC_Size > 0 ? _setting.Font_ToC_Size : 6F;

        PageWidth = (int)_pageWidth;
        xrLabel_ToCTitle.WidthF = _pageWidth;
        xrLabel_ToCTitle.Font = _titleFont ?? CacheManager.CheckFontCache(lFontName, lFontSize, true, false, false, false, 1);
        xrLabel_ToCPlaceholderRow.WidthF = _pageWidth;
        xrLabel_ToCPlaceholderRow.Font = _contentFont ?? CacheManager.CheckFontCache(lFontName, lFontSize, false, false, false, false, 1);

        // Images use "Figure" and documents use "PrintAttachementsToItem"; every other type, items
        // included, uses "ReportItems".
        string lTitleKey = _tocType switch
        {
            ToCType.ToCImages => "Figure",
            ToCType.ToCDocuments => "PrintAttachementsToItem",
            _ => "ReportItems"
        };
        xrLabel_ToCTitle.Text = _setting == null ? string.Empty : ProLocalization.resMan.GetString(lTitleKey, _setting.CultureInfoForPrinting) ?? string.Empty;

        // One detail row per placeholder index.
        DataSource = _indices;

        return true;
    }

    private void xrLabel_ToCPlaceholderRow_BeforePrint(object sender, CancelEventArgs e)
    {
        // The same label is renamed on every row, so each printed row carries its own index as its
        // name. A row that is not a string gives an empty name.
        xrLabel_ToCPlaceholderRow.Name = GetCurrentRow() as string ?? string.Empty;
        xrLabel_ToCPlaceholderRow.Text = string.Empty;
    }

    /// <summary>
    /// Indices, fonts and setting are dropped on every call; the components are disposed only when
    /// disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        _indices = null;
        _titleFont = null;
        _contentFont = null;
        _setting = null;
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion Methods

    #region Designer generated code

    /// <summary>
    /// A row height of 40 with CanGrow off gives every placeholder the same height, and the title
    /// prints once, in the report header.
    /// </summary>
    private void InitializeComponent()
    {
        this.Detail = new DetailBand();
        this.xrLabel_ToCPlaceholderRow = new XRLabel();
        this.TopMargin = new TopMarginBand();
        this.BottomMargin = new BottomMarginBand();
        this.ReportHeader = new ReportHeaderBand();
        this.xrLabel_ToCTitle = new XRLabel();
        ((ISupportInitialize)(this)).BeginInit();
        //
        // Detail
        //
        this.Detail.Controls.AddRange(new XRControl[] {
        this.xrLabel_ToCPlaceholderRow});
        this.Detail.Dpi = 254F;
        this.Detail.HeightF = 40F;
        this.Detail.Name = "Detail";
        this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
        this.Detail.TextAlignment = TextAlignment.TopLeft;
        //
        // xrLabel_ToCPlaceholderRow
        //
        this.xrLabel_ToCPlaceholderRow.CanGrow = false;
        this.xrLabel_ToCPlaceholderRow.Dpi = 254F;
        this.xrLabel_ToCPlaceholderRow.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
        this.xrLabel_ToCPlaceholderRow.Name = "xrLabel_ToCPlaceholderRow";
        this.xrLabel_ToCPlaceholderRow.Padding = new PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_ToCPlaceholderRow.SizeF = new SizeF(1760F, 40F);
        this.xrLabel_ToCPlaceholderRow.BeforePrint += new BeforePrintEventHandler(this.xrLabel_ToCPlaceholderRow_BeforePrint);
        //
        // ReportHeader
        //
        this.ReportHeader.Controls.AddRange(new XRControl[] {
        this.xrLabel_ToCTitle});
        this.ReportHeader.Dpi = 254F;
        this.ReportHeader.HeightF = 58.42F;
        this.ReportHeader.Name = "ReportHeader";
        //
        // xrLabel_ToCTitle
        //
        this.xrLabel_ToCTitle.Dpi = 254F;
        this.xrLabel_ToCTitle.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
        this.xrLabel_ToCTitle.Name = "xrLabel_ToCTitle";
        this.xrLabel_ToCTitle.Padding = new PaddingInfo(5, 5, 0, 0, 254F);
        this.xrLabel_ToCTitle.SizeF = new SizeF(1760F, 58.42F);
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
        // SubReport_TableOfContentDummy
        //
        this.Bands.AddRange(new Band[] {
        this.Detail,
        this.TopMargin,
        this.BottomMargin,
        this.ReportHeader});
        this.Dpi = 254F;
        this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
        this.PageHeight = 100;
        this.PageWidth = 1760;
        this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
        this.ReportUnit = ReportUnit.TenthsOfAMillimeter;
        this.SnapGridSize = 25F;
        this.Version = "18.2";
        ((ISupportInitialize)(this)).EndInit();
    }

    #endregion Designer generated code
}

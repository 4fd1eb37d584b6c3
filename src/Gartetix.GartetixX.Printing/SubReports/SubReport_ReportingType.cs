/*
 * Prints one section heading label at the given content width. There is no data binding or
 * BeforePrint handler, so everything is set in PrepareSubReport, which must run before printing.
 * The look comes from the chapter style passed in. Without one it comes from the setting's font in
 * bold 12 pt, and otherwise the designer's bold Arial on light gray is kept.
 */
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;

namespace Gartetix.GartetixX.Printing;

/// <summary>
/// Section title of a reporting print ("report items", "tasks"), printed in the style of the first chapter level.
/// </summary>
public class SubReport_ReportingType : XtraReport
{
    #region Fields

    private string _typeName;
    private float _contentWidth;
    /// <summary>
    /// When set, it decides the heading's font and both colors.
    /// </summary>
    private XRControlStyle _chapterStyle;
    private ReportCollectionSetting _setting;

    private IContainer components = null;
    private DetailBand Detail;
    private TopMarginBand TopMargin;
    private BottomMarginBand BottomMargin;
    private XRLabel xrLabel_ReportingType;

    #endregion Fields

    #region Constructors

    public SubReport_ReportingType(string aTypeName, float aContentWidth, XRControlStyle aChapterStyle, ReportCollectionSetting aSetting)
    {
        InitializeComponent();

        Name = "xrSubreport_ReportingType";
        _typeName = aTypeName;
        _contentWidth = aContentWidth;
        _chapterStyle = aChapterStyle;
        _setting = aSetting;
    }

    #endregion Constructors

    #region Methods

    public bool PrepareSubReport(out Status_PrintEngine aStatus)
    {
        aStatus = Status_PrintEngine.Ok;

        // The cast truncates the width; the label width keeps the exact float.
        PageWidth = (int)_contentWidth;
        xrLabel_ReportingType.Text = _typeName ?? string.Empty;
        xrLabel_ReportingType.WidthF = _contentWidth;

        // The chapter style replaces font, fore color and back color. The setting fallback changes
        // only the font, so the designer's LightGray background remains.
        if (_chapterStyle != null)
        {
            xrLabel_ReportingType.Font = _chapterStyle.Font;
            xrLabel_ReportingType.ForeColor = _chapterStyle.ForeColor;
            xrLabel_ReportingType.BackColor = _chapterStyle.BackColor;
        }
        else if (_setting != null && !string.IsNullOrWhiteSpace(_setting.Font_TextAndHeader_FontName))
        {
            xrLabel_ReportingType.Font = new DevExpress.Drawing.DXFont(_setting.Font_TextAndHeader_FontName, 12F, DevExpress.Drawing.DXFontStyle.Bold);
        }

        return true;
    }

    /// <summary>
    /// References are dropped on every call; the components are disposed only when disposing is
    /// true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        _chapterStyle = null;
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
    /// The label sits 15 down inside an 88.42-high detail band, with padding 5 on every side.
    /// </summary>
    private void InitializeComponent()
    {
        this.Detail = new DetailBand();
        this.TopMargin = new TopMarginBand();
        this.BottomMargin = new BottomMarginBand();
        this.xrLabel_ReportingType = new XRLabel();
        ((ISupportInitialize)(this)).BeginInit();
        //
        // Detail
        //
        this.Detail.Controls.AddRange(new XRControl[] {
        this.xrLabel_ReportingType});
        this.Detail.Dpi = 254F;
        this.Detail.HeightF = 88.42F;
        this.Detail.Name = "Detail";
        this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
        this.Detail.TextAlignment = TextAlignment.TopLeft;
        //
        // xrLabel_ReportingType
        //
        this.xrLabel_ReportingType.Dpi = 254F;
        this.xrLabel_ReportingType.Font = new DevExpress.Drawing.DXFont("Arial", 12F, DevExpress.Drawing.DXFontStyle.Bold);
        this.xrLabel_ReportingType.BackColor = Color.LightGray;
        this.xrLabel_ReportingType.LocationFloat = new DevExpress.Utils.PointFloat(0F, 15F);
        this.xrLabel_ReportingType.Multiline = true;
        this.xrLabel_ReportingType.Name = "xrLabel_ReportingType";
        this.xrLabel_ReportingType.Padding = new PaddingInfo(5, 5, 5, 5, 254F);
        this.xrLabel_ReportingType.SizeF = new SizeF(1760F, 58.42F);
        this.xrLabel_ReportingType.TextAlignment = TextAlignment.MiddleLeft;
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
        // SubReport_ReportingType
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
        this.Version = "21.2";
        ((ISupportInitialize)(this)).EndInit();
    }

    #endregion Designer generated code
}

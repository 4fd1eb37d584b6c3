/*
 * Prints the comments of the task item in the master report's current row as a stack of labels
 * inside one panel. PrepareSubReport, called before printing, sizes the report and panel to the
 * content width and builds the font from the settings. The BeforePrint handler then rebuilds the
 * labels for each row, or cancels the subreport when the row has no comment with text. Dispose
 * releases the font that PrepareSubReport created.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Printing.TaskTemplates;

/// <summary>
/// The comments of the task item the master report is printing: one line per comment with date, author and text.
/// </summary>
public class SubReport_TaskComments : XtraReport
{
    #region Fields

    /// <summary>
    /// Width in the report's unit, tenths of a millimetre.
    /// </summary>
    private float _reportContentWidth;
    private ReportCollectionSetting _setting;
    /// <summary>
    /// Created by PrepareSubReport only when the settings name a font, and disposed in Dispose;
    /// while it is null the labels keep the generator's font.
    /// </summary>
    private Font _defaultFont;
    private CurrentUserEnvironment _environment;

    private IContainer components = null;
    private DetailBand Detail;
    private TopMarginBand TopMargin;
    private BottomMarginBand BottomMargin;
    private XRPanel xrPanel_TaskItemComments;

    #endregion Fields

    #region Constructors

    public SubReport_TaskComments(CurrentUserEnvironment aEnvironment, float aReportContentWidth, ReportCollectionSetting aSetting = null)
    {
        InitializeComponent();

        Name = "xrSubreport_TaskComments";
        _environment = aEnvironment;
        _reportContentWidth = aReportContentWidth;
        _setting = aSetting;
    }

    #endregion Constructors

    #region Methods

    public bool PrepareSubReport(out Status_PrintEngine aStatus)
    {
        aStatus = Status_PrintEngine.Ok;

        WidthF = _reportContentWidth;
        xrPanel_TaskItemComments.WidthF = _reportContentWidth;
        if (_setting != null && !string.IsNullOrWhiteSpace(_setting.Font_TextAndHeader_FontName))
        {
            // A font size of zero or less falls back to 9 points.
            _defaultFont = new Font(_setting.Font_TextAndHeader_FontName, _setting.Font_TextAndHeader_Size > 0 ? _setting.Font_TextAndHeader_Size : 9F);
        }

        return true;
    }

    private void SubReport_TaskComments_BeforePrint(object sender, CancelEventArgs e)
    {
        // The handler runs for each master row, so the previous row's labels are cleared first.
        xrPanel_TaskItemComments.Controls.Clear();

        try
        {
            var lTaskItem = MasterReport?.GetCurrentRow() as TaskItem;
            // Blank comments are dropped and the rest are sorted oldest first.
            var lComments = lTaskItem?.TaskItemComments?
                .Where(s => !string.IsNullOrWhiteSpace(s.Comment))
                .OrderBy(s => s.CreatedOn)
                .ToList();

            if (lComments == null || !lComments.Any())
            {
                // Cancelling leaves the subreport out for a task item without comments, so that
                // item gets no comment block.
                e.Cancel = true;
                return;
            }

            float lPositionY = 0F;
            for (int i = 0; i < lComments.Count; i++)
            {
                // The header is the short date in the print culture followed by the author. When
                // both are missing the trimmed header is empty and the comment stands alone;
                // otherwise the label reads date, author, colon, comment.
                var lCommentText = string.Format(_setting?.CultureInfoForPrinting, "{0:d} {1}", lComments[i].CreatedOn, lComments[i].CreatedBy).Trim();
                lCommentText = string.IsNullOrEmpty(lCommentText) ? lComments[i].Comment : lCommentText + ": " + lComments[i].Comment;

                XRLabel lLabel = XRControlsGenerator.CreateXRLabel(lCommentText, TextAlignment.TopLeft, 0F, lPositionY, _reportContentWidth, new PaddingInfo(5, 5, 0, 0, 254F), 0F, "");
                // Label names are numbered with three digits, starting at 001, in print order.
                lLabel.Name = "xrLabel_TaskItemComment#" + (i + 1).ToString("D3");
                if (_defaultFont != null)
                {
                    lLabel.Font = _defaultFont;
                }
                xrPanel_TaskItemComments.Controls.Add(lLabel);
                // Each label starts where the previous one ends, and the last bottom becomes the
                // panel height.
                lPositionY = lLabel.BottomF;
            }

            xrPanel_TaskItemComments.HeightF = lPositionY;
            Detail.HeightF = 0;
            HeightF = 0;
        }
        catch (Exception)
        {
            // The failure is logged as fatal with this subreport as the source and then rethrown,
            // so the print itself still fails.
            _environment.Log(ErrorLogLevel.Fatal, this, "SubReport_TaskComments_BeforePrint");
            throw;
        }
    }

    protected override void Dispose(bool disposing)
    {
        _setting = null;
        // The font is owned here because PrepareSubReport created it.
        _defaultFont?.Dispose();
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #endregion Methods

    #region Designer generated code

    /// <summary>
    /// Designer layout in tenths of a millimetre at Dpi 254, so the page width of 1760 is 176 mm
    /// and all margins are zero. The panel and the Detail band start at 58.42 high, and the
    /// BeforePrint handler is attached here.
    /// </summary>
    private void InitializeComponent()
    {
        this.Detail = new DetailBand();
        this.xrPanel_TaskItemComments = new XRPanel();
        this.TopMargin = new TopMarginBand();
        this.BottomMargin = new BottomMarginBand();
        ((ISupportInitialize)(this)).BeginInit();
        //
        // Detail
        //
        this.Detail.Controls.AddRange(new XRControl[] {
        this.xrPanel_TaskItemComments});
        this.Detail.Dpi = 254F;
        this.Detail.HeightF = 58.42F;
        this.Detail.Name = "Detail";
        this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
        this.Detail.TextAlignment = TextAlignment.TopLeft;
        //
        // xrPanel_TaskItemComments
        //
        this.xrPanel_TaskItemComments.Dpi = 254F;
        this.xrPanel_TaskItemComments.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
        this.xrPanel_TaskItemComments.Name = "xrPanel_TaskItemComments";
        this.xrPanel_TaskItemComments.SizeF = new SizeF(1760F, 58.42F);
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
        // SubReport_TaskComments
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
        this.Version = "19.2";
        this.BeforePrint += new BeforePrintEventHandler(this.SubReport_TaskComments_BeforePrint);
        ((ISupportInitialize)(this)).EndInit();
    }

    #endregion Designer generated code
}

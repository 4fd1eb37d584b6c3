namespace Gartetix.GartetixX.Printing
{
    partial class SubReport_PageHeader
    {
        private System.ComponentModel.IContainer components = null;

        #region Designer generated code

        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.xrPanelHeaderTop = new DevExpress.XtraReports.UI.XRPanel();
            this.xrPageInfoHeader = new DevExpress.XtraReports.UI.XRPageInfo();
            this.xrPanelHeaderBottom = new DevExpress.XtraReports.UI.XRPanel();
            this.xrLinePageHeader = new DevExpress.XtraReports.UI.XRLine();
            this.xrTableHeaderContent = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell_Left1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell_Right1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell_Left2 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell_Right2 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrLabelTitle = new DevExpress.XtraReports.UI.XRLabel();
            this.xrSubreportHeaderImage = new DevExpress.XtraReports.UI.XRSubreport();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableHeaderContent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 0F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 0F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 0F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPanelHeaderTop,
            this.xrPanelHeaderBottom,
            this.xrSubreportHeaderImage});
            this.PageHeader.Dpi = 254F;
            this.PageHeader.HeightF = 336.2326F;
            this.PageHeader.Name = "PageHeader";
            this.PageHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.PageHeader.StylePriority.UsePadding = false;
            // 
            // xrPanelHeaderTop
            // 
            this.xrPanelHeaderTop.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPageInfoHeader});
            this.xrPanelHeaderTop.Dpi = 254F;
            this.xrPanelHeaderTop.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrPanelHeaderTop.Name = "xrPanelHeaderTop";
            this.xrPanelHeaderTop.SizeF = new System.Drawing.SizeF(1760F, 60.85417F);
            // 
            // xrPageInfoHeader
            // 
            this.xrPageInfoHeader.Dpi = 254F;
            this.xrPageInfoHeader.LocationFloat = new DevExpress.Utils.PointFloat(0.001291911F, 0F);
            this.xrPageInfoHeader.Name = "xrPageInfoHeader";
            this.xrPageInfoHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrPageInfoHeader.SizeF = new System.Drawing.SizeF(1759.999F, 58.42001F);
            this.xrPageInfoHeader.StylePriority.UseTextAlignment = false;
            this.xrPageInfoHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.xrPageInfoHeader.TextFormatString = "Page: {0} / {1}";
            // 
            // xrPanelHeaderBottom
            // 
            this.xrPanelHeaderBottom.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLinePageHeader,
            this.xrTableHeaderContent,
            this.xrLabelTitle});
            this.xrPanelHeaderBottom.Dpi = 254F;
            this.xrPanelHeaderBottom.LocationFloat = new DevExpress.Utils.PointFloat(0.0014534F, 119.2742F);
            this.xrPanelHeaderBottom.Name = "xrPanelHeaderBottom";
            this.xrPanelHeaderBottom.SizeF = new System.Drawing.SizeF(1759.999F, 216.9584F);
            // 
            // xrLinePageHeader
            // 
            this.xrLinePageHeader.BorderWidth = 1F;
            this.xrLinePageHeader.Dpi = 254F;
            this.xrLinePageHeader.LineWidth = 2F;
            this.xrLinePageHeader.LocationFloat = new DevExpress.Utils.PointFloat(0F, 158.5384F);
            this.xrLinePageHeader.Name = "xrLinePageHeader";
            this.xrLinePageHeader.SizeF = new System.Drawing.SizeF(1759.999F, 58.42F);
            this.xrLinePageHeader.StylePriority.UseBorderWidth = false;
            // 
            // xrTableHeaderContent
            // 
            this.xrTableHeaderContent.BorderWidth = 0F;
            this.xrTableHeaderContent.Dpi = 254F;
            this.xrTableHeaderContent.LocationFloat = new DevExpress.Utils.PointFloat(0F, 58.42F);
            this.xrTableHeaderContent.Name = "xrTableHeaderContent";
            this.xrTableHeaderContent.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow1,
            this.xrTableRow2});
            this.xrTableHeaderContent.SizeF = new System.Drawing.SizeF(1759.999F, 97.89586F);
            this.xrTableHeaderContent.StylePriority.UseBorderWidth = false;
            // 
            // xrTableRow1
            // 
            this.xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell_Left1,
            this.xrTableCell_Right1});
            this.xrTableRow1.Dpi = 254F;
            this.xrTableRow1.Name = "xrTableRow1";
            this.xrTableRow1.Weight = 1D;
            // 
            // xrTableCell_Left1
            // 
            this.xrTableCell_Left1.CanShrink = true;
            this.xrTableCell_Left1.Dpi = 254F;
            this.xrTableCell_Left1.Name = "xrTableCell_Left1";
            this.xrTableCell_Left1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrTableCell_Left1.StylePriority.UseTextAlignment = false;
            this.xrTableCell_Left1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.xrTableCell_Left1.Weight = 2D;
            // 
            // xrTableCell_Right1
            // 
            this.xrTableCell_Right1.CanShrink = true;
            this.xrTableCell_Right1.Dpi = 254F;
            this.xrTableCell_Right1.Name = "xrTableCell_Right1";
            this.xrTableCell_Right1.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrTableCell_Right1.StylePriority.UseTextAlignment = false;
            this.xrTableCell_Right1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.xrTableCell_Right1.Weight = 1D;
            // 
            // xrTableRow2
            // 
            this.xrTableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell_Left2,
            this.xrTableCell_Right2});
            this.xrTableRow2.Dpi = 254F;
            this.xrTableRow2.Name = "xrTableRow2";
            this.xrTableRow2.Weight = 1D;
            // 
            // xrTableCell_Left2
            // 
            this.xrTableCell_Left2.CanShrink = true;
            this.xrTableCell_Left2.Dpi = 254F;
            this.xrTableCell_Left2.Name = "xrTableCell_Left2";
            this.xrTableCell_Left2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrTableCell_Left2.StylePriority.UsePadding = false;
            this.xrTableCell_Left2.StylePriority.UseTextAlignment = false;
            this.xrTableCell_Left2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.xrTableCell_Left2.Weight = 2D;
            // 
            // xrTableCell_Right2
            // 
            this.xrTableCell_Right2.CanShrink = true;
            this.xrTableCell_Right2.Dpi = 254F;
            this.xrTableCell_Right2.Name = "xrTableCell_Right2";
            this.xrTableCell_Right2.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrTableCell_Right2.StylePriority.UsePadding = false;
            this.xrTableCell_Right2.StylePriority.UseTextAlignment = false;
            this.xrTableCell_Right2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            this.xrTableCell_Right2.Weight = 1D;
            // 
            // xrLabelTitle
            // 
            this.xrLabelTitle.BorderColor = System.Drawing.Color.Empty;
            this.xrLabelTitle.Dpi = 254F;
            this.xrLabelTitle.Font = new DevExpress.Drawing.DXFont("Arial", 14F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabelTitle.LocationFloat = new DevExpress.Utils.PointFloat(0F, 4.577637E-05F);
            this.xrLabelTitle.Multiline = true;
            this.xrLabelTitle.Name = "xrLabelTitle";
            this.xrLabelTitle.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelTitle.SizeF = new System.Drawing.SizeF(1759.998F, 58.41998F);
            this.xrLabelTitle.StylePriority.UseBorderColor = false;
            this.xrLabelTitle.StylePriority.UseFont = false;
            this.xrLabelTitle.Text = "Title";
            // 
            // xrSubreportHeaderImage
            // 
            this.xrSubreportHeaderImage.Dpi = 254F;
            this.xrSubreportHeaderImage.LocationFloat = new DevExpress.Utils.PointFloat(0.0004844666F, 60.85417F);
            this.xrSubreportHeaderImage.Name = "xrSubreport_HeaderImage";
            this.xrSubreportHeaderImage.SizeF = new System.Drawing.SizeF(1760F, 58.42F);
            // 
            // SubReport_PageHeader
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.PageHeader});
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
            this.PageHeight = 100;
            this.PageWidth = 1760;
            this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.2";
            this.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.SubReport_PageHeader_BeforePrint);
            ((System.ComponentModel.ISupportInitialize)(this.xrTableHeaderContent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.XRTable xrTableHeaderContent;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell_Left1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell_Right1;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell_Left2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell_Right2;
        private DevExpress.XtraReports.UI.XRLine xrLinePageHeader;
        private DevExpress.XtraReports.UI.XRLabel xrLabelTitle;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportHeaderImage;
        private DevExpress.XtraReports.UI.XRPanel xrPanelHeaderBottom;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfoHeader;
        private DevExpress.XtraReports.UI.XRPanel xrPanelHeaderTop;
    }
}

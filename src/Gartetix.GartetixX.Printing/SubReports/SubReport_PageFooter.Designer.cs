namespace Gartetix.GartetixX.Printing
{
    public partial class SubReport_PageFooter: DevExpress.XtraReports.UI.XtraReport
    {
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRTable xrTableFooter;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRowBottom;
        private DevExpress.XtraReports.UI.XRTableCell xrTableFooterCellLeft;
        private DevExpress.XtraReports.UI.XRTableCell xrTableFooterCellMiddle;
        private DevExpress.XtraReports.UI.XRTableCell xrTableFooterCellRight;
        private DevExpress.XtraReports.UI.XRLine xrLineBottomFooter;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        private DevExpress.XtraReports.UI.XRLine xrLineTopFooter;
        public DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfoFooter;
        private DevExpress.XtraReports.UI.XRPanel xrPanelFooterTop;
        private DevExpress.XtraReports.UI.XRPanel xrPanelFooterBottom;
        private DevExpress.XtraReports.UI.XRLabel xrLabelProjectAuthor;

        #region Code, dass vom Designer generiert wurde

        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            Detail = new DevExpress.XtraReports.UI.DetailBand();
            xrTableFooter = new DevExpress.XtraReports.UI.XRTable();
            xrTableRowBottom = new DevExpress.XtraReports.UI.XRTableRow();
            xrTableFooterCellLeft = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableFooterCellMiddle = new DevExpress.XtraReports.UI.XRTableCell();
            xrTableFooterCellRight = new DevExpress.XtraReports.UI.XRTableCell();
            xrPageInfoFooter = new DevExpress.XtraReports.UI.XRPageInfo();
            xrLineBottomFooter = new DevExpress.XtraReports.UI.XRLine();
            TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            xrPanelFooterTop = new DevExpress.XtraReports.UI.XRPanel();
            xrLabelProjectAuthor = new DevExpress.XtraReports.UI.XRLabel();
            xrLineTopFooter = new DevExpress.XtraReports.UI.XRLine();
            ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            xrPanelFooterBottom = new DevExpress.XtraReports.UI.XRPanel();
            ((System.ComponentModel.ISupportInitialize)xrTableFooter).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this).BeginInit();
            Detail.Dpi = 254F;
            Detail.HeightF = 0F;
            Detail.Name = "Detail";
            Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            Detail.StylePriority.UseTextAlignment = false;
            Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomCenter;
            xrTableFooter.Dpi = 254F;
            xrTableFooter.LocationFloat = new DevExpress.Utils.PointFloat(0F, 5.291667F);
            xrTableFooter.Name = "xrTableFooter";
            xrTableFooter.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] { xrTableRowBottom });
            xrTableFooter.SizeF = new System.Drawing.SizeF(1760F, 13.22917F);
            xrTableRowBottom.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] { xrTableFooterCellLeft, xrTableFooterCellMiddle, xrTableFooterCellRight });
            xrTableRowBottom.Dpi = 254F;
            xrTableRowBottom.Name = "xrTableRowBottom";
            xrTableRowBottom.Weight = 1D;
            xrTableFooterCellLeft.CanShrink = true;
            xrTableFooterCellLeft.Dpi = 254F;
            xrTableFooterCellLeft.Name = "xrTableFooterCellLeft";
            xrTableFooterCellLeft.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            xrTableFooterCellLeft.StylePriority.UsePadding = false;
            xrTableFooterCellLeft.StylePriority.UseTextAlignment = false;
            xrTableFooterCellLeft.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            xrTableFooterCellLeft.Weight = 1D;
            xrTableFooterCellMiddle.BorderWidth = 0F;
            xrTableFooterCellMiddle.CanShrink = true;
            xrTableFooterCellMiddle.Dpi = 254F;
            xrTableFooterCellMiddle.Name = "xrTableFooterCellMiddle";
            xrTableFooterCellMiddle.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            xrTableFooterCellMiddle.StylePriority.UseBorderWidth = false;
            xrTableFooterCellMiddle.StylePriority.UsePadding = false;
            xrTableFooterCellMiddle.StylePriority.UseTextAlignment = false;
            xrTableFooterCellMiddle.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            xrTableFooterCellMiddle.Weight = 1D;
            xrTableFooterCellRight.CanShrink = true;
            xrTableFooterCellRight.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrPageInfoFooter });
            xrTableFooterCellRight.Dpi = 254F;
            xrTableFooterCellRight.Name = "xrTableFooterCellRight";
            xrTableFooterCellRight.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            xrTableFooterCellRight.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            xrTableFooterCellRight.Weight = 1.0000004103203781D;
            xrPageInfoFooter.Dpi = 254F;
            xrPageInfoFooter.LocationFloat = new DevExpress.Utils.PointFloat(338.6666F, 0F);
            xrPageInfoFooter.Name = "xrPageInfoFooter";
            xrPageInfoFooter.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            xrPageInfoFooter.SizeF = new System.Drawing.SizeF(248F, 13.22917F);
            xrPageInfoFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleRight;
            xrPageInfoFooter.TextFormatString = "Page: {0} / {1}";
            xrLineBottomFooter.BorderWidth = 0F;
            xrLineBottomFooter.Dpi = 254F;
            xrLineBottomFooter.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLineBottomFooter.Name = "xrLineBottomFooter";
            xrLineBottomFooter.SizeF = new System.Drawing.SizeF(1760F, 5.291667F);
            xrLineBottomFooter.StylePriority.UseBorderWidth = false;
            TopMargin.Dpi = 254F;
            TopMargin.HeightF = 0F;
            TopMargin.Name = "TopMargin";
            TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            TopMargin.StylePriority.UseTextAlignment = false;
            TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomCenter;
            BottomMargin.Dpi = 254F;
            BottomMargin.HeightF = 0F;
            BottomMargin.Name = "BottomMargin";
            BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            BottomMargin.StylePriority.UseTextAlignment = false;
            BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomCenter;
            ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrPanelFooterTop });
            ReportHeader.Dpi = 254F;
            ReportHeader.HeightF = 12.04166F;
            ReportHeader.Name = "ReportHeader";
            xrPanelFooterTop.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrLabelProjectAuthor, xrLineTopFooter });
            xrPanelFooterTop.Dpi = 254F;
            xrPanelFooterTop.LocationFloat = new DevExpress.Utils.PointFloat(0.0001614888F, 0F);
            xrPanelFooterTop.Name = "xrPanelFooterTop";
            xrPanelFooterTop.SizeF = new System.Drawing.SizeF(1760F, 12.04166F);
            xrLabelProjectAuthor.Dpi = 254F;
            xrLabelProjectAuthor.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrLabelProjectAuthor.Multiline = true;
            xrLabelProjectAuthor.Name = "xrLabelProjectAuthor";
            xrLabelProjectAuthor.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            xrLabelProjectAuthor.SizeF = new System.Drawing.SizeF(1760F, 5.291667F);
            xrLabelProjectAuthor.StylePriority.UseTextAlignment = false;
            xrLabelProjectAuthor.Text = "Project Author";
            xrLabelProjectAuthor.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomRight;
            xrLineTopFooter.BorderWidth = 0F;
            xrLineTopFooter.Dpi = 254F;
            xrLineTopFooter.LocationFloat = new DevExpress.Utils.PointFloat(0F, 5.291667F);
            xrLineTopFooter.Name = "xrLineTopFooter";
            xrLineTopFooter.SizeF = new System.Drawing.SizeF(1760F, 5.291664F);
            xrLineTopFooter.StylePriority.UseBorderWidth = false;
            ReportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrPanelFooterBottom });
            ReportFooter.Dpi = 254F;
            ReportFooter.HeightF = 19.97916F;
            ReportFooter.Name = "ReportFooter";
            ReportFooter.StylePriority.UseTextAlignment = false;
            ReportFooter.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomCenter;
            xrPanelFooterBottom.CanShrink = true;
            xrPanelFooterBottom.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] { xrTableFooter, xrLineBottomFooter });
            xrPanelFooterBottom.Dpi = 254F;
            xrPanelFooterBottom.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            xrPanelFooterBottom.Name = "xrPanelFooterBottom";
            xrPanelFooterBottom.SizeF = new System.Drawing.SizeF(1760F, 19.97916F);
            Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail, TopMargin, BottomMargin, ReportHeader, ReportFooter });
            Dpi = 254F;
            Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
            PageHeight = 265;
            PageWidth = 1760;
            PaperKind = System.Drawing.Printing.PaperKind.Custom;
            ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            SnapGridSize = 25F;
            TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomCenter;
            Version = "18.2";
            ((System.ComponentModel.ISupportInitialize)xrTableFooter).EndInit();
            ((System.ComponentModel.ISupportInitialize)this).EndInit();
        }
        #endregion
        #endregion
    }
}

/*
 * Builds the reporting header block of a printed report as a DevExpress sub-report, showing the
 * project's long name, a "Reporting" caption, date, project number, creator and any filter lines.
 * The constructor takes the page content width, DPI, project and settings, and PrepareSubReport
 * must then run before the report is rendered to put real text into the placeholder labels and
 * stretch them to that width. Captions come from the localization resources. A failure while
 * preparing is logged and returned to the caller as false with a print-engine status.
 */
#region Using Directives

using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraReports.UI;

using Gartetix.GartetixX;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Utils;
using Gartetix.GartetixX.Localization;

#endregion Using Directives

namespace Gartetix.GartetixX.Printing
{
    public class SubReport_ReportingHeader : DevExpress.XtraReports.UI.XtraReport
    {
        private Project     _project        = null;
        private ReportCollectionSetting _setting = null;
        private float       _reportPageContentWidth = 0;
        private string[]    _filterText     = null;

        /// <summary>
        /// PageWidth and Dpi are set after InitializeComponent because the designer code assigns
        /// 2100 and 254; set earlier, they would be overwritten. Convert.ToInt32 rounds the width,
        /// so 2055.021 becomes 2055.
        /// </summary>
        public SubReport_ReportingHeader(string[] aFilterText, float aReportPageContentWidth, float aDpiSetting, Project aProject, ReportCollectionSetting aSetting)
        {
            InitializeComponent();

            _project = aProject;
            _setting = aSetting;
            _reportPageContentWidth = aReportPageContentWidth;
            _filterText = aFilterText;
            PageWidth = Convert.ToInt32(_reportPageContentWidth);
            Dpi = aDpiSetting;
        }

        #region Public Methods

        /// <summary>
        /// Returns true with aStatus left at Undefined on success; any exception is logged at Info
        /// level, and the method sets PrePrintroblemWithReportingHeader and returns false. Fields
        /// set before the exception keep their new values.
        /// </summary>
        public bool PrepareSubReport(Entities aContext, out Status_PrintEngine aStatus)
        {
            aStatus = Status_PrintEngine.Undefined;
            try
            {
                xrLabelProjectLong.WidthF               = _reportPageContentWidth;
                xrLabelProjectLong.Text                 = _project.ProjectLong;

                xrLabelReporting.WidthF                 = _reportPageContentWidth;
                xrLabelReporting.Text                   = ProLocalization.resMan.GetString("ReportingShort");

                xrTableCellDateLabel.Text               = ProLocalization.resMan.GetString("Date") + ":";

                string dateString = string.Empty;
                // A missing setting or a blank format falls back to the current culture's short
                // date, for example DateTime.Now.ToShortDateString().
                if (_setting != null && !string.IsNullOrWhiteSpace(_setting.DateFormatForColumns_Formatted))
                {
                    dateString = DateTime.Now.ToString(_setting.DateFormatForColumns_Formatted);
                }
                else
                {
                    dateString = DateTime.Now.ToShortDateString();
                }
                xrTableCellDateValue.Text               = dateString;

                ProjectShortLabel.Text                  = ProLocalization.resMan.GetString("ProjectNumberShort") + ":";
                ProjectShortValue.Text                  = _project.ProjectShort;

                // Without a creator name both cells are blanked, so the designer placeholders
                // "CreatedByLabel" and "CreatedByValue" never print.
                if (!string.IsNullOrWhiteSpace(_setting?.CreatorName))
                {
                    CreatedByLabel.Text                  = ProLocalization.resMan.GetString("CreatedBy") + ":";
                    CreatedByValue.Text                  = _setting.CreatorName;
                }
                else
                {
                    CreatedByLabel.Text                  = CreatedByValue.Text = string.Empty;
                }

                // Filter lines are joined with newlines into one multiline label, so { "A", "B" }
                // prints as two lines. With no lines, both filter labels are taken out of Detail
                // so their placeholder text does not appear. The Contains checks keep the removal
                // harmless if the labels are already gone.
                if (_filterText.Any())
                {
                    xrLabelFilterSettingLabel.WidthF        = _reportPageContentWidth;
                    xrLabelFilterSettingLabel.Text          = ProLocalization.resMan.GetString("FilterSettings") + ":";
                    xrLabelFilterText.WidthF                = _reportPageContentWidth;
                    xrLabelFilterText.Text                  = string.Join("\n", _filterText);
                }
                else
                {
                    if (Detail.Controls.Contains(xrLabelFilterSettingLabel))
                        Detail.Controls.Remove(xrLabelFilterSettingLabel);
                    if (Detail.Controls.Contains(xrLabelFilterText))
                        Detail.Controls.Remove(xrLabelFilterText);
                }

                // AdjustSize runs with zero padding first, and the width is assigned afterward so
                // the table still spans the full content width.
                xrTableHeaderContent.Padding = 0;
                xrTableHeaderContent.AdjustSize();
                xrTableHeaderContent.WidthF             = _reportPageContentWidth;

                // If "Start items on cover" has been picked, remove any pageBreaks from the cover-page.
                if (_setting?.Reporting_StartItemsOnCover == true)
                {
                    // Hiding the page break lets cover items follow the header on the same page.
                    xrPageBreakReporting.Visible = false;
                }

            }
            catch (Exception ex)
            {
                ErrorLogger.StaticLogger.Log(ErrorLogLevel.Info, this, "Error while Preparing ReportingHeader. ", ex);
                aStatus = Status_PrintEngine.PrePrintroblemWithReportingHeader;
                return false;
            }
            return true;
        }

        #endregion Public Methods

        #region Private Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout stacks the Detail controls from the top: project long name at 0,
        /// reporting caption at 69, table at 198.4, filter caption at 314.9, filter text at 373.3
        /// and the page break at 431.7. PrepareSubReport replaces the widths and placeholder texts
        /// set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrPageBreakReporting = new DevExpress.XtraReports.UI.XRPageBreak();
            this.xrLabelFilterText = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelFilterSettingLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.xrTableHeaderContent = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCellDateLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellDateValue = new DevExpress.XtraReports.UI.XRTableCell();
            this.ProjectShortLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.ProjectShortValue = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.CreatedByLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.CreatedByValue = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellEmptyLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCellEmptyValue = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrLabelReporting = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLabelProjectLong = new DevExpress.XtraReports.UI.XRLabel();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this.xrTableHeaderContent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPageBreakReporting,
            this.xrLabelFilterText,
            this.xrLabelFilterSettingLabel,
            this.xrTableHeaderContent,
            this.xrLabelReporting,
            this.xrLabelProjectLong});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 436.774F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrPageBreakReporting
            // 
            this.xrPageBreakReporting.Dpi = 254F;
            this.xrPageBreakReporting.LocationFloat = new DevExpress.Utils.PointFloat(0F, 431.694F);
            this.xrPageBreakReporting.Name = "xrPageBreakReporting";
            // 
            // xrLabelFilterText
            // 
            this.xrLabelFilterText.Dpi = 254F;
            this.xrLabelFilterText.Font = new DevExpress.Drawing.DXFont("Arial", 9F, DevExpress.Drawing.DXFontStyle.Italic);
            this.xrLabelFilterText.LocationFloat = new DevExpress.Utils.PointFloat(0F, 373.274F);
            this.xrLabelFilterText.Multiline = true;
            this.xrLabelFilterText.Name = "xrLabelFilterText";
            this.xrLabelFilterText.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelFilterText.SizeF = new System.Drawing.SizeF(2055.021F, 58.41995F);
            this.xrLabelFilterText.StylePriority.UseFont = false;
            this.xrLabelFilterText.Text = "FilterText";
            // 
            // xrLabelFilterSettingLabel
            // 
            this.xrLabelFilterSettingLabel.Dpi = 254F;
            this.xrLabelFilterSettingLabel.Font = new DevExpress.Drawing.DXFont("Arial", 9F, DevExpress.Drawing.DXFontStyle.Italic);
            this.xrLabelFilterSettingLabel.LocationFloat = new DevExpress.Utils.PointFloat(0F, 314.854F);
            this.xrLabelFilterSettingLabel.Multiline = true;
            this.xrLabelFilterSettingLabel.Name = "xrLabelFilterSettingLabel";
            this.xrLabelFilterSettingLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelFilterSettingLabel.SizeF = new System.Drawing.SizeF(2055.021F, 58.41995F);
            this.xrLabelFilterSettingLabel.StylePriority.UseFont = false;
            this.xrLabelFilterSettingLabel.Text = "FilterSettingLabel";
            // 
            // xrTableHeaderContent
            // 
            this.xrTableHeaderContent.Dpi = 254F;
            this.xrTableHeaderContent.Font = new DevExpress.Drawing.DXFont("Arial", 10F);
            this.xrTableHeaderContent.LocationFloat = new DevExpress.Utils.PointFloat(0F, 198.4375F);
            this.xrTableHeaderContent.Name = "xrTableHeaderContent";
            this.xrTableHeaderContent.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow1,
            this.xrTableRow2});
            this.xrTableHeaderContent.SizeF = new System.Drawing.SizeF(2055.021F, 116.4167F);
            this.xrTableHeaderContent.StylePriority.UseFont = false;
            // 
            // xrTableRow1
            // 
            this.xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCellDateLabel,
            this.xrTableCellDateValue,
            this.ProjectShortLabel,
            this.ProjectShortValue});
            this.xrTableRow1.Dpi = 254F;
            this.xrTableRow1.Name = "xrTableRow1";
            this.xrTableRow1.Weight = 1D;
            // 
            // xrTableCellDateLabel
            // 
            this.xrTableCellDateLabel.Dpi = 254F;
            this.xrTableCellDateLabel.Multiline = true;
            this.xrTableCellDateLabel.Name = "xrTableCellDateLabel";
            this.xrTableCellDateLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrTableCellDateLabel.Text = "DateLabel";
            this.xrTableCellDateLabel.Weight = 0.56785881491268394D;
            // 
            // xrTableCellDateValue
            // 
            this.xrTableCellDateValue.Dpi = 254F;
            this.xrTableCellDateValue.Multiline = true;
            this.xrTableCellDateValue.Name = "xrTableCellDateValue";
            this.xrTableCellDateValue.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrTableCellDateValue.Text = "DateValue";
            this.xrTableCellDateValue.Weight = 1.7703764792049634D;
            // 
            // ProjectShortLabel
            // 
            this.ProjectShortLabel.Dpi = 254F;
            this.ProjectShortLabel.Multiline = true;
            this.ProjectShortLabel.Name = "ProjectShortLabel";
            this.ProjectShortLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.ProjectShortLabel.Text = "ProjectShortLabel";
            this.ProjectShortLabel.Weight = 0.5676235423368566D;
            // 
            // ProjectShortValue
            // 
            this.ProjectShortValue.Dpi = 254F;
            this.ProjectShortValue.Multiline = true;
            this.ProjectShortValue.Name = "ProjectShortValue";
            this.ProjectShortValue.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.ProjectShortValue.StylePriority.UsePadding = false;
            this.ProjectShortValue.StylePriority.UseTextAlignment = false;
            this.ProjectShortValue.Text = "ProjectShortValue";
            this.ProjectShortValue.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.ProjectShortValue.Weight = 1.0941411635454963D;
            // 
            // xrTableRow2
            // 
            this.xrTableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.CreatedByLabel,
            this.CreatedByValue,
            this.xrTableCellEmptyLabel,
            this.xrTableCellEmptyValue});
            this.xrTableRow2.Dpi = 254F;
            this.xrTableRow2.Name = "xrTableRow2";
            this.xrTableRow2.Weight = 1D;
            // 
            // CreatedByLabel
            // 
            this.CreatedByLabel.Dpi = 254F;
            this.CreatedByLabel.Multiline = true;
            this.CreatedByLabel.Name = "CreatedByLabel";
            this.CreatedByLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.CreatedByLabel.StylePriority.UsePadding = false;
            this.CreatedByLabel.Text = "CreatedByLabel";
            this.CreatedByLabel.Weight = 0.56752940458409931D;
            // 
            // CreatedByValue
            // 
            this.CreatedByValue.Dpi = 254F;
            this.CreatedByValue.Multiline = true;
            this.CreatedByValue.Name = "CreatedByValue";
            this.CreatedByValue.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.CreatedByValue.StylePriority.UsePadding = false;
            this.CreatedByValue.Text = "CreatedByValue";
            this.CreatedByValue.Weight = 1.7707058895335481D;
            // 
            // xrTableCellEmptyLabel
            // 
            this.xrTableCellEmptyLabel.Dpi = 254F;
            this.xrTableCellEmptyLabel.Multiline = true;
            this.xrTableCellEmptyLabel.Name = "xrTableCellEmptyLabel";
            this.xrTableCellEmptyLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrTableCellEmptyLabel.StylePriority.UsePadding = false;
            this.xrTableCellEmptyLabel.Weight = 0.5676235423368566D;
            // 
            // xrTableCellEmptyValue
            // 
            this.xrTableCellEmptyValue.Dpi = 254F;
            this.xrTableCellEmptyValue.Multiline = true;
            this.xrTableCellEmptyValue.Name = "xrTableCellEmptyValue";
            this.xrTableCellEmptyValue.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrTableCellEmptyValue.StylePriority.UsePadding = false;
            this.xrTableCellEmptyValue.StylePriority.UseTextAlignment = false;
            this.xrTableCellEmptyValue.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            this.xrTableCellEmptyValue.Weight = 1.0941411635454963D;
            // 
            // xrLabelReporting
            // 
            this.xrLabelReporting.Dpi = 254F;
            this.xrLabelReporting.Font = new DevExpress.Drawing.DXFont("Arial", 14F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabelReporting.LocationFloat = new DevExpress.Utils.PointFloat(0F, 69.00334F);
            this.xrLabelReporting.Multiline = true;
            this.xrLabelReporting.Name = "xrLabelReporting";
            this.xrLabelReporting.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelReporting.SizeF = new System.Drawing.SizeF(2055.021F, 69.00334F);
            this.xrLabelReporting.StylePriority.UseFont = false;
            this.xrLabelReporting.Text = "Reporting";
            // 
            // xrLabelProjectLong
            // 
            this.xrLabelProjectLong.Dpi = 254F;
            this.xrLabelProjectLong.Font = new DevExpress.Drawing.DXFont("Arial", 14F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabelProjectLong.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLabelProjectLong.Multiline = true;
            this.xrLabelProjectLong.Name = "xrLabelProjectLong";
            this.xrLabelProjectLong.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabelProjectLong.SizeF = new System.Drawing.SizeF(2055.021F, 69.00334F);
            this.xrLabelProjectLong.StylePriority.UseFont = false;
            this.xrLabelProjectLong.Text = "ProjectLong";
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
            this.BottomMargin.HeightF = 2.434364F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // SubReport_ReportingHeader
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 2F);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.2";
            ((System.ComponentModel.ISupportInitialize)(this.xrTableHeaderContent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion Private Methods

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRLabel xrLabelFilterText;
        private DevExpress.XtraReports.UI.XRLabel xrLabelFilterSettingLabel;
        private DevExpress.XtraReports.UI.XRTable xrTableHeaderContent;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellDateLabel;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellDateValue;
        private DevExpress.XtraReports.UI.XRTableCell ProjectShortLabel;
        private DevExpress.XtraReports.UI.XRTableCell ProjectShortValue;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
        private DevExpress.XtraReports.UI.XRTableCell CreatedByLabel;
        private DevExpress.XtraReports.UI.XRTableCell CreatedByValue;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellEmptyLabel;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCellEmptyValue;
        private DevExpress.XtraReports.UI.XRLabel xrLabelReporting;
        private DevExpress.XtraReports.UI.XRLabel xrLabelProjectLong;
        /// <summary>
        /// Ends the header's Detail band. PrepareSubReport hides it when items start on the cover.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPageBreak xrPageBreakReporting;

        #endregion Component Designer generated code
    }
}

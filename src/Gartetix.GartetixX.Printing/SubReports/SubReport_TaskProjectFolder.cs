/*
 * Prints one block per project: a top line, a heading label bound to ProjectComplete, a bottom
 * line and a nested SubReport_TaskItem. The constructor only stores the projects, width, style and
 * settings. PrepareSubReport must run before printing, because it sorts the projects and styles
 * the heading. It also creates the nested subreport with this report as its MasterReport, may add
 * a page break, and finally installs the projects as DataSource.
 */
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Gartetix.GartetixX.Printing
{
    public class SubReport_TaskProjectFolder : XtraReport
    {
        #region Fields

        /// <summary>
        /// Projects to print; PrepareSubReport replaces it with a sequence ordered by ProjectShort.
        /// </summary>
        private IEnumerable<Project> _projectDataSource = null;

        private float _contentWidth = 0.0f;
        private ReportCollectionSetting _setting = null;

        /// <summary>
        /// Source of the heading's font and colours; it must be non-null when PrepareSubReport
        /// finds the heading label.
        /// </summary>
        private XRControlStyle _style = null;

        /// <summary>
        /// One page break per instance; the Contains check below keeps it from being added to the
        /// detail band twice.
        /// </summary>
        private XRPageBreak _pageBreak = new XRPageBreak();

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.XRLabel xrLabel_TaskProjectComplete;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSource_Project;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportTaskItems;
        private DevExpress.XtraReports.UI.XRLine xrLine_TaskProjectBottom;
        private DevExpress.XtraReports.UI.XRLine xrLine_TaskProjectTop;
        #endregion Fields

        #region Properties

        private CurrentUserEnvironment _environment = null;

        #endregion Properties

        #region Constructors

        /*
        *	construktor
        *
        **/
        public SubReport_TaskProjectFolder(CurrentUserEnvironment aEnvironment, IEnumerable<Project> aProjectDataSource, float aReportPageContentWidth, XRControlStyle aStyle, ReportCollectionSetting aSetting = null)
        {
            InitializeComponent();

            Name = "xrSubreport_TaskProjectFolder";
            _environment = aEnvironment;

            _projectDataSource = aProjectDataSource;

            _contentWidth = aReportPageContentWidth;

            _style = aStyle;

            _setting = aSetting;
        }

        #endregion Constructors

        #region Methods

        /*
        *	prepare print subreport, set DataSource etc.
        *
        **/
        public bool PrepareSubReport(out Status_PrintEngine aStatus)
        {
            // May be overwritten by the nested subreport's PrepareSubReport, and the method still
            // returns true.
            aStatus = Status_PrintEngine.Ok;

            try
            {

                if (_projectDataSource != null && _projectDataSource.Any())
                {
                    // OrderBy is deferred, so the sorting runs when the sequence is enumerated by
                    // Count or by the report engine, not here.
                    _projectDataSource = _projectDataSource.OrderBy(s => s.ProjectShort);

                }
            }
            catch (Exception)
            {
                // Logged at Fatal level and rethrown so that the caller sees the failure.
                _environment.Log(ErrorLogLevel.Fatal, this, "Error while sorting Data for ProjectDataSource");
                throw;
            }

            //---
            this.WidthF = _contentWidth;

            //----
            XRLabel xrLabel_TaskProjectComplete = Bands[BandKind.Detail].FindControl("xrLabel_TaskProjectComplete", true) as XRLabel;
            // Looked up by name, searching child controls of the detail band as well; a missing
            // control yields null, and that step is then skipped.
            XRLine xrLine_TaskProjectTop = Bands[BandKind.Detail].FindControl("xrLine_TaskProjectTop", true) as XRLine;
            XRLine xrLine_TaskProjectBottom = Bands[BandKind.Detail].FindControl("xrLine_TaskProjectBottom", true) as XRLine;

            if (xrLabel_TaskProjectComplete != null)
            {
                xrLabel_TaskProjectComplete.Font = _style.Font;
                xrLabel_TaskProjectComplete.ForeColor = _style.ForeColor;
                xrLabel_TaskProjectComplete.BackColor = _style.BackColor;
            }

            if (xrSubreportTaskItems != null)
            {
                //--- subreport for the task items
                var _subReport_TaskItem = new SubReport_TaskItem(_environment, _contentWidth, _setting);
                // The nested task item subreport gets this report as its master and the same
                // content width and settings.
                _subReport_TaskItem.MasterReport = this;
                _subReport_TaskItem.PrepareSubReport(out aStatus);

                xrSubreportTaskItems.ReportSource = _subReport_TaskItem;
            }

            //----
            if (_setting != null && _setting.StartNewPageForEachChapter && _pageBreak != null && !Detail.Controls.Contains(_pageBreak))
            {
                // A null source compares as false here; with more than two projects, the break is
                // added but hidden.
                if(_projectDataSource?.Count() > 2)
                {
                    _pageBreak.Visible = false;
                }

                // Without a chapter title, the break sits at the top of the detail band; otherwise
                // it sits at the band's bottom edge (127.84 units from the designer).
                if (_setting != null && _setting.DoNotPrintChapterTitle)
                {
                    _pageBreak.LocationF = new PointF(0, 0);
                }
                else
                {
                    _pageBreak.LocationF = new PointF(0, Detail.HeightF);
                }
                Detail.Controls.Add(_pageBreak);
            }

            //---
            DataSource = _projectDataSource;

            return true;
        }



        /// <summary>
        /// Wired in InitializeComponent but empty, so printing adds no per-row behaviour here.
        /// </summary>
        private void SubReport_TaskProjectFolder_BeforePrint(object sender, CancelEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout on an A4 page in tenths of a millimetre: top line at 0, heading at 5,
        /// bottom line at 63.42 and the nested subreport at 69.42.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrLine_TaskProjectBottom = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine_TaskProjectTop = new DevExpress.XtraReports.UI.XRLine();
            this.xrSubreportTaskItems = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrLabel_TaskProjectComplete = new DevExpress.XtraReports.UI.XRLabel();
            this.objectDataSource_Project = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource_Project)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            //
            // TopMargin
            //
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 0F;
            this.TopMargin.Name = "TopMargin";
            //
            // BottomMargin
            //
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 0F;
            this.BottomMargin.Name = "BottomMargin";
            //
            // Detail
            //
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrLine_TaskProjectBottom,
            this.xrLine_TaskProjectTop,
            this.xrSubreportTaskItems,
            this.xrLabel_TaskProjectComplete});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 127.84F;
            this.Detail.Name = "Detail";
            //
            // xrLine_TaskProjectBottom
            //
            this.xrLine_TaskProjectBottom.Dpi = 254F;
            this.xrLine_TaskProjectBottom.LineWidth = 2F;
            this.xrLine_TaskProjectBottom.LocationFloat = new DevExpress.Utils.PointFloat(0F, 63.42002F);
            this.xrLine_TaskProjectBottom.Name = "xrLine_TaskProjectBottom";
            this.xrLine_TaskProjectBottom.SizeF = new System.Drawing.SizeF(1760F, 6F);
            //
            // xrLine_TaskProjectTop
            //
            this.xrLine_TaskProjectTop.Dpi = 254F;
            this.xrLine_TaskProjectTop.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrLine_TaskProjectTop.Name = "xrLine_TaskProjectTop";
            this.xrLine_TaskProjectTop.SizeF = new System.Drawing.SizeF(1760F, 5F);
            //
            // xrSubreportTaskItems
            //
            this.xrSubreportTaskItems.Dpi = 254F;
            this.xrSubreportTaskItems.LocationFloat = new DevExpress.Utils.PointFloat(0F, 69.42002F);
            this.xrSubreportTaskItems.Name = "xrSubreportTaskItems";
            this.xrSubreportTaskItems.SizeF = new System.Drawing.SizeF(254F, 58.42F);
            //
            // xrLabel_TaskProjectComplete
            //
            this.xrLabel_TaskProjectComplete.Dpi = 254F;
            this.xrLabel_TaskProjectComplete.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Text", "[ProjectComplete]")});
            this.xrLabel_TaskProjectComplete.Font = new DevExpress.Drawing.DXFont("Arial", 12F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrLabel_TaskProjectComplete.LocationFloat = new DevExpress.Utils.PointFloat(0F, 5.000018F);
            this.xrLabel_TaskProjectComplete.Multiline = true;
            this.xrLabel_TaskProjectComplete.Name = "xrLabel_TaskProjectComplete";
            this.xrLabel_TaskProjectComplete.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 254F);
            this.xrLabel_TaskProjectComplete.SizeF = new System.Drawing.SizeF(1760F, 58.42F);
            this.xrLabel_TaskProjectComplete.StylePriority.UseFont = false;
            this.xrLabel_TaskProjectComplete.Text = "xrLabel_TaskProjectComplete";
            //
            // objectDataSource_Project
            //
            this.objectDataSource_Project.DataSource = typeof(Gartetix.GartetixX.Data.Project);
            this.objectDataSource_Project.Name = "objectDataSource_Project";
            //
            // SubReport_TaskProjectFolder
            //
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.TopMargin,
            this.BottomMargin,
            this.Detail});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSource_Project});
            this.DataSource = this.objectDataSource_Project;
            this.Dpi = 254F;
            this.Font = new DevExpress.Drawing.DXFont("Arial", 9.75F);
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "19.2";
            this.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.SubReport_TaskProjectFolder_BeforePrint);
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSource_Project)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        #endregion Methods
    }
}

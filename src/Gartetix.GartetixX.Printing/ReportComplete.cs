using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Notify;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Font = System.Drawing.Font;
using XtraReport = DevExpress.XtraReports.UI.XtraReport;

namespace Gartetix.GartetixX.Printing
{
    public class ReportComplete
        : XtraReport
    {
        #region private variables

        private float _globalDpiSetting = 254f;
        private int _reportId;
        private readonly List<XRSubreport> _createdSubReports = new List<XRSubreport>();
        private readonly List<XtraReport> _createdXtraReports = new List<XtraReport>();
        private readonly List<XRControl> _createdXrControls = new List<XRControl>();
        private readonly List<Brick> _bricksToDispose = new List<Brick>();
        private bool? _overridePrintFreeTextAndComment;
        private float _pageContentWidth;
        private IEnumerable<TemplateXBase> _templates;
        private ReportCollection _differingCollection;
        private bool _useProgress;
        private PrintType _printType;
        private RichEditDocumentServer _docServer;

        #endregion private variables

        #region public variables

        public bool PrintPdfReportItemDocuments = true;
        public bool PrintPdfAnnotations = true;
        internal XRControl BookmarkControl;
        public Report OriginReport;
        public ReportCollectionSetting Setting;
        public List<ReportItem> ReportItemDataSource;
        public float ContentWidth;
        public float ContentStartLocation;

        #endregion public variables

        #region private/internal properties

        private CurrentUserEnvironment _environment;
        private LicenceCoreData _licence;
        private TemplateHeaderFooter _headerFooterTemplate;

        #endregion private/internal properties

        #region private/internal methods

        public ReportComplete(CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence, IEnumerable<TemplateXBase> aTemplates, int aReportId, List<ReportItem> aReportItemDataSource, ReportCollection aDifferingCollection, bool aUseProgress, PrintType aPrintType, bool? aOverridePrintFreeTextAndComment = null, PaperKind aPaperKind = PaperKind.A4, Margins aPaperMargins = null)
        {
            InitializeComponent();
            this._environment = aEnvironment;
            this._licence = aLicence;
            this._templates = aTemplates;
            this._reportId = aReportId;
            this._differingCollection = aDifferingCollection;
            this._overridePrintFreeTextAndComment = aOverridePrintFreeTextAndComment;
            this.ReportItemDataSource = aReportItemDataSource;
            this._useProgress = aUseProgress;
            this._printType = aPrintType;
            this.PaperKind = aPaperKind;

            if (aPaperMargins == null || aPaperMargins.Left + aPaperMargins.Right >= this.PageWidth || aPaperMargins.Top + aPaperMargins.Bottom >= this.PageHeight)
            {
                this.Margins = new Margins(200, 140, 127, 84);
            }
            else
            {
                this.Margins = new Margins(aPaperMargins.Left, aPaperMargins.Right, aPaperMargins.Top, aPaperMargins.Bottom);
            }

            this._pageContentWidth = this.PageWidth - this.Margins.Left - this.Margins.Right;
            this._environment.Log(ErrorLogLevel.Information, this, "User ReportComplete-Start - ReportID: " + this._reportId.ToString(), null);

            if (this._useProgress)
            {
                MessageProgress.Step();
            }
        }

        private PointFloat GenerateParticipantSubReport(PointFloat aSubReportPoint, out Status_PrintEngine aStatus, out SubReport_Participants aSubReportSource)
        {
            aStatus = Status_PrintEngine.Idle;
            aSubReportSource = null;

            XRSubreport xrSubreport = new XRSubreport();
            this._createdSubReports.Add(xrSubreport);

            if (this._templates.Any(s => s.GetType() == typeof(TemplateParticipant)))
            {
                TemplateParticipant templateParticipant = (TemplateParticipant)this._templates.FirstOrDefault(s => s.GetType() == typeof(TemplateParticipant));

                if (this.OriginReport.ParticipantMailingItems.Any())
                {
                    aSubReportSource = new SubReport_Participants(this._environment, templateParticipant, this.OriginReport.ParticipantMailingItems, this.Setting);
                    this._createdXtraReports.Add(aSubReportSource);

                    aSubReportSource.PrepareSubReport(out aStatus);

                    xrSubreport.ReportSource = aSubReportSource;
                    xrSubreport.LocationFloat = aSubReportPoint;
                    aSubReportPoint.Y += xrSubreport.HeightF;
                    this.Detail.Controls.Add(xrSubreport);
                }
            }

            return aSubReportPoint;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

                if (this._headerFooterTemplate != null && this._headerFooterTemplate.Fields != null)
                {
                    this._headerFooterTemplate.Fields.Dispose();
                }
                if (this.BookmarkControl != null)
                {
                    this.BookmarkControl.Dispose();
                }
                if (this._docServer != null)
                {
                    this._docServer.Dispose();
                }

                if (this._createdSubReports != null)
                {
                    foreach (XRSubreport createdSubreport in this._createdSubReports)
                    {
                        if (createdSubreport.ReportSource != null)
                        {
                            createdSubreport.ReportSource.Dispose();
                        }

                        createdSubreport.Dispose();
                    }
                }

                if (this._createdXtraReports != null)
                {
                    foreach (var createdXtraReport in this._createdXtraReports)
                    {
                        createdXtraReport.Dispose();
                    }
                }

                if (this._createdXrControls != null)
                {
                    foreach (var createdXrControl in this._createdXrControls)
                    {
                        createdXrControl.Dispose();
                    }
                }

                foreach (Brick brick in this._bricksToDispose)
                {
                    if (brick != null)
                    {
                        brick.Dispose();
                    }
                }
            }

            this._templates = null;
            this._differingCollection = null;
            this._environment = null;
            this._licence = null;
            this._docServer = null;
            this.BookmarkControl = null;
            this.OriginReport = null;
            this.Setting = null;

            if (this.ReportItemDataSource != null)
            {
                this.ReportItemDataSource.Clear();
            }
            this.ReportItemDataSource = null;

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.xrTableOfContentsChapters = new DevExpress.XtraReports.UI.XRTableOfContents();
            this.ReportHeader = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            ((ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 0F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = TextAlignment.TopLeft;
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 254F;
            this.TopMargin.HeightF = 75F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.TopMargin.TextAlignment = TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 254F;
            this.BottomMargin.HeightF = 75F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.BottomMargin.TextAlignment = TextAlignment.TopLeft;
            // 
            // xrTableOfContentsChapters
            // 
            this.xrTableOfContentsChapters.Dpi = 254F;
            this.xrTableOfContentsChapters.LevelDefault.Height = 30F;
            this.xrTableOfContentsChapters.LevelDefault.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.xrTableOfContentsChapters.LevelTitle.Font = new DevExpress.Drawing.DXFont("Times New Roman", 9.75F, DevExpress.Drawing.DXFontStyle.Bold);
            this.xrTableOfContentsChapters.LevelTitle.Height = 58.42F;
            this.xrTableOfContentsChapters.LevelTitle.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.xrTableOfContentsChapters.LevelTitle.Text = "Table of Contents";
            this.xrTableOfContentsChapters.LocationFloat = new PointFloat(0F, 0F);
            this.xrTableOfContentsChapters.Name = "xrTableOfContentsChapters";
            this.xrTableOfContentsChapters.Padding = new PaddingInfo(0, 0, 0, 0, 254F);
            this.xrTableOfContentsChapters.StylePriority.UsePadding = false;
            // 
            // ReportHeader
            // 
            this.ReportHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTableOfContentsChapters});
            this.ReportHeader.Dpi = 254F;
            this.ReportHeader.HeightF = 88.42F;
            this.ReportHeader.Name = "ReportHeader";
            // 
            // PageHeader
            // 
            this.PageHeader.Dpi = 254F;
            this.PageHeader.HeightF = 0F;
            this.PageHeader.Name = "PageHeader";
            // 
            // PageFooter
            // 
            this.PageFooter.Dpi = 254F;
            this.PageFooter.Expanded = false;
            this.PageFooter.HeightF = 0F;
            this.PageFooter.Name = "PageFooter";
            // 
            // ReportFooter
            // 
            this.ReportFooter.Dpi = 254F;
            this.ReportFooter.HeightF = 0F;
            this.ReportFooter.Name = "ReportFooter";
            // 
            // ReportComplete
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.ReportHeader,
            this.PageHeader,
            this.PageFooter,
            this.ReportFooter});
            this.Dpi = 254F;
            this.DrawWatermark = true;
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 75F, 75F);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "21.2";
            this.Watermark.ImageAlign = ContentAlignment.MiddleLeft;
            this.Watermark.ImageSource = new DevExpress.XtraPrinting.Drawing.ImageSource("img", "iVBORw0KGgoAAAANSUhEUgAAAB4AAAABCAYAAADJsB7sAAAABGdBTUEAALGPC/xhBQAAAAlwSFlzAAAOwgAADsIBFShKgAAAAA9JREFUGFdjAIL/9McM/wHj6R3ji9sEcAAAAABJRU5ErkJggg==");
            ((ISupportInitialize)(this)).EndInit();
        }

        #endregion private/internal methods

        #region -- generic tasks ----------------------------------------------------------------------------------------

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRTableOfContents xrTableOfContentsChapters;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;

        #endregion -- generic tasks ---------------------------------------------------------------------------------
    }
}

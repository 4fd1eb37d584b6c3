/*
 * Assembles one printable report from a stored report record. The constructor fixes the paper
 * size, the margins and the usable content width. PrepareReport must then be called with an open
 * Entities context: it loads the record and its collection settings and fills the bands with
 * subreports. Each subreport is wrapped in an XRSubreport by CreateSubReportControl. Those placed
 * in the detail band are stacked top to bottom by a shared running point whose Y grows by each
 * wrapper's height. Every subreport built here is recorded in a private list so that Dispose can
 * release it, whether or not it was placed, and progress steps are reported only when the
 * constructor was told to use progress.
 */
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
using System.Data.Entity;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using Font = System.Drawing.Font;
using XtraReport = DevExpress.XtraReports.UI.XtraReport;

namespace Gartetix.GartetixX.Printing
{
    /// <summary>
    /// XtraReport subclass whose bands are created in InitializeComponent and filled at run time by
    /// PrepareReport; after the constructor alone, the only content is the table of contents in the
    /// report header.
    /// </summary>
    public class ReportComplete
        : XtraReport
    {
        #region private variables

        /// <summary>
        /// Resolution given to every XRSubreport created here; 254 dots per inch makes one unit a
        /// tenth of a millimetre, the unit the report itself uses, so widths such as
        /// _pageContentWidth carry over unchanged.
        /// </summary>
        private float _globalDpiSetting = 254f;
        private int _reportId;
        /// <summary>
        /// Wrapper controls made by CreateSubReportControl and GenerateParticipantSubReport;
        /// Dispose releases each one together with its ReportSource.
        /// </summary>
        private readonly List<XRSubreport> _createdSubReports = new List<XRSubreport>();
        /// <summary>
        /// Subreports kept only so Dispose can release them, mainly empty ones that were prepared
        /// but never placed in a band.
        /// </summary>
        private readonly List<XtraReport> _createdXtraReports = new List<XtraReport>();
        private readonly List<XRControl> _createdXrControls = new List<XRControl>();
        private readonly List<Brick> _bricksToDispose = new List<Brick>();
        /// <summary>
        /// When set, replaces both the free-text and the internal-note print flags of the loaded
        /// settings in PrepareReport; null keeps the stored values.
        /// </summary>
        private bool? _overridePrintFreeTextAndComment;
        /// <summary>
        /// Page width minus the left and right margins, computed once in the constructor and used
        /// as the width of every subreport wrapper.
        /// </summary>
        private float _pageContentWidth;
        private IEnumerable<TemplateXBase> _templates;
        /// <summary>
        /// Optional collection whose settings are used instead of those of the report's own
        /// collection; the project is still taken from the report's own collection.
        /// </summary>
        private ReportCollection _differingCollection;
        private bool _useProgress;
        private PrintType _printType;
        /// <summary>
        /// Created in PrepareReport, handed to the chapter subreport and released in Dispose.
        /// </summary>
        private RichEditDocumentServer _docServer;

        #endregion private variables

        #region public variables

        public bool PrintPdfReportItemDocuments = true;
        public bool PrintPdfAnnotations = true;
        internal XRControl BookmarkControl;
        /// <summary>
        /// Report record loaded by id in PrepareReport with its collection, folder and project;
        /// null before that call and again after Dispose.
        /// </summary>
        public Report OriginReport;
        public ReportCollectionSetting Setting;
        public List<ReportItem> ReportItemDataSource;
        /// <summary>
        /// Both values are copied from the item chain template in PrepareReport: its content width
        /// and its second column position.
        /// </summary>
        public float ContentWidth;
        public float ContentStartLocation;

        #endregion public variables

        #region private/internal properties

        private CurrentUserEnvironment _environment;
        private LicenceCoreData _licence;
        private TemplateHeaderFooter _headerFooterTemplate;

        #endregion private/internal properties

        #region public methods

        /// <summary>
        /// Composes the meeting report: page header and footer, then stacked in the detail band the project image, the core data,
        /// the participants, the upper text blocks, the chapters with their item chains and the lower text blocks.
        /// </summary>
        public bool PrepareReport(Entities aContext, out Status_PrintEngine aStatus)
        {
            // Each sub-step below overwrites this status, so after a late failure it holds the
            // status of the last step that ran.
            aStatus = Status_PrintEngine.None;

            // Templates are matched by exact runtime type, so a subclass of a template type is not
            // found, and when several match, the first one wins.
            TemplateReportCoreData lTemplateCoreData = (TemplateReportCoreData)this._templates.FirstOrDefault(s => s.GetType() == typeof(TemplateReportCoreData));
            TemplateChapter lTemplateChapter = (TemplateChapter)this._templates.FirstOrDefault(s => s.GetType() == typeof(TemplateChapter));
            TemplateReportItemChain lTemplateReportItemChain = (TemplateReportItemChain)this._templates.FirstOrDefault(s => s.GetType() == typeof(TemplateReportItemChain));
            // The header/footer template is optional; without it the page footer receives a footer
            // image subreport instead.
            this._headerFooterTemplate = (TemplateHeaderFooter)this._templates.FirstOrDefault(s => s.GetType() == typeof(TemplateHeaderFooter));

            // The three required templates are checked in this order, so only the first missing
            // one is reported.
            if (lTemplateCoreData == null)
            {
                aStatus = Status_PrintEngine.EmptyTemplateReportCoreData;
                return false;
            }
            if (lTemplateChapter == null)
            {
                aStatus = Status_PrintEngine.EmptyTemplateChapter;
                return false;
            }
            if (lTemplateReportItemChain == null)
            {
                aStatus = Status_PrintEngine.EmptyTemplateReportItemChains;
                return false;
            }

            ReportCollection lCollection = null;
            Project lProject = null;
            try
            {
                // Include loads the collection, folder and project together with the report, which
                // the project lookup below relies on.
                this.OriginReport = aContext.Reports.Include(s => s.ReportCollection.Folder.Project).FirstOrDefault(s => s.ReportID == this._reportId);
                if (this.OriginReport == null)
                {
                    aStatus = Status_PrintEngine.No_Reportdata_Available;
                    return false;
                }

                // Example: with a differing collection passed in, its settings drive the layout,
                // while lProject still comes from OriginReport's own collection.
                lCollection = this._differingCollection ?? this.OriginReport.ReportCollection;
                if (lCollection.ReportCollectionSetting == null)
                {
                    // Loads the settings explicitly when the chosen collection arrived without
                    // them, as the differing collection may.
                    aContext.Entry(lCollection).Reference(s => s.ReportCollectionSetting).Load();
                }
                this.Setting = lCollection.ReportCollectionSetting;
                lProject = this.OriginReport.ReportCollection.Folder.Project;

                // Loaded here because GenerateParticipantSubReport and the text block areas read
                // participants and text blocks from OriginReport.
                aContext.Entry(this.OriginReport).Collection(s => s.ParticipantMailingItems).Load();
                aContext.Entry(this.OriginReport).Collection(s => s.ReportTextBlocks).Load();

                // Example: an override of false switches off both free text and internal notes for
                // this run, whatever the settings record holds.
                if (this._overridePrintFreeTextAndComment.HasValue)
                {
                    this.Setting.PrintFreeText_ForReport = this._overridePrintFreeTextAndComment;
                    this.Setting.PrintInternalNote_ForReport = this._overridePrintFreeTextAndComment;
                }

                this.ContentWidth = lTemplateReportItemChain.ContentWidth;
                this.ContentStartLocation = lTemplateReportItemChain.SecondColumnXLocation;

                // An empty list makes the table of contents counts below come out as zero.
                if (this.ReportItemDataSource == null)
                {
                    this.ReportItemDataSource = new List<ReportItem>();
                }
                this._docServer = new RichEditDocumentServer();

                if (this._useProgress)
                {
                    MessageProgress.Step();
                }
            }
            catch (Exception e)
            {
                // Any failure while loading ends the call with SomethingWrongWithCoreData after
                // logging the report id.
                this._environment.Log(ErrorLogLevel.Error, this, "Error while loading the report for ReportComplete - ReportID: " + this._reportId.ToString(), e);
                aStatus = Status_PrintEngine.SomethingWrongWithCoreData;
                return false;
            }

            // Running position in the detail band; each subreport added there starts at its
            // current Y and pushes it down by its own height.
            PointFloat lSubReportPoint = new PointFloat(0, 0);
            try
            {
                // Page header and page footer (licence line, page numbers) with the header/footer template, if any
                SubReport_PageHeader lPageHeader = new SubReport_PageHeader(this._environment, this._licence, this._headerFooterTemplate, this._pageContentWidth, this._globalDpiSetting, this.OriginReport, lCollection, lProject, this._useProgress, this.Setting);
                lPageHeader.PrepareSubReport(aContext, out aStatus);
                this.PageHeader.Controls.Add(this.CreateSubReportControl(lPageHeader, "xrSubReportCoreData_PageHeader"));

                SubReport_PageFooter lPageFooter = new SubReport_PageFooter(this._environment, this._headerFooterTemplate, this._licence, this._pageContentWidth, this._globalDpiSetting, this.OriginReport, lCollection, this.Setting, lProject);
                lPageFooter.PrepareSubReport(aContext, out aStatus);
                // The footer image is built only when no header/footer template was supplied.
                if (this._headerFooterTemplate == null)
                {
                    SubReport_ReportImage lFooterImage = new SubReport_ReportImage(this._environment, this._pageContentWidth, this._globalDpiSetting, lCollection.ReportCollectionID, lProject.ProjectID, HeaderOrFooter.Footer, this.Setting);
                    lFooterImage.PrepareSubReport(aContext, out aStatus);
                    // An empty image subreport is not placed but kept for disposal; a filled one
                    // becomes the detail of the page footer subreport.
                    if (lFooterImage.IsEmpty)
                    {
                        this._createdXtraReports.Add(lFooterImage);
                    }
                    else
                    {
                        lPageFooter.SetDetail(this.CreateSubReportControl(lFooterImage, "xrSubReport_FooterImage"));
                    }
                }
                XRSubreport lPageFooterControl = this.CreateSubReportControl(lPageFooter, "xrSubReport_PageFooter");
                // Offset of 30 units, which is 3 mm at the shared 254 dpi, below the top of the
                // page footer band.
                lPageFooterControl.LocationF = new PointF(0, 30);
                this.PageFooter.Controls.Add(lPageFooterControl);

                // The watermark holds the image set in InitializeComponent, aligned middle left;
                // clearing both Image and ImageSource removes it from every page when no punch
                // holes are wanted.
                if (!this.Setting.PunchHolesOnLeftEdge)
                {
                    this.Watermark.Image = null;
                    this.Watermark.ImageSource = null;
                }
                // Without a chapter list at the start, the table of contents control is taken out
                // and the report header shrinks to zero height so that it leaves no blank space.
                if (!this.Setting.ChapterListAtTheBeginning)
                {
                    this.ReportHeader.Controls.Remove(this.xrTableOfContentsChapters);
                    this.ReportHeader.HeightF = 0;
                }

                if (this._useProgress)
                {
                    MessageProgress.Step();
                }

                // Project image
                SubReport_ReportImage lProjectImage = new SubReport_ReportImage(this._environment, this._pageContentWidth, this._globalDpiSetting, lCollection.ReportCollectionID, lProject.ProjectID, HeaderOrFooter.None, this.Setting);
                lProjectImage.PrepareSubReport(aContext, out aStatus);
                // Same rule as the footer image: an empty subreport is only kept for disposal and
                // does not move the running point.
                if (lProjectImage.IsEmpty)
                {
                    this._createdXtraReports.Add(lProjectImage);
                }
                else
                {
                    this.AddSubReportToDetail(lProjectImage, "xrSubReport_CenterImage", ref lSubReportPoint);
                }

                // Core data
                SubReport_ReportCoreData lCoreData = new SubReport_ReportCoreData(this._environment, lTemplateCoreData, this.OriginReport, this._printType, this.Setting);
                lCoreData.PrepareSubReport(aContext, out aStatus);
                this.AddSubReportToDetail(lCoreData, "xrSubReportCoreData", ref lSubReportPoint);

                // Participants
                lSubReportPoint = this.GenerateParticipantSubReport(lSubReportPoint, out aStatus, out SubReport_Participants _);
                if (this._useProgress)
                {
                    MessageProgress.Step();
                }

                // Upper text blocks, the first with the placeholders for the tables of contents
                Font lToCTitleFont = CacheManager.CheckFontCache(string.IsNullOrWhiteSpace(this.Setting.Font_ToC_FontName) ? "Arial" : this.Setting.Font_ToC_FontName, this.Setting.Font_ToC_Size > 0 ? this.Setting.Font_ToC_Size : 6, true, false, false, false, 1);
                Font lToCContentFont = CacheManager.CheckFontCache(string.IsNullOrWhiteSpace(this.Setting.Font_ToC_FontName) ? "Arial" : this.Setting.Font_ToC_FontName, this.Setting.Font_ToC_Size > 0 ? this.Setting.Font_ToC_Size : 6, false, false, false, false, 1);
                // Counts chains rather than items: A (no root, id 1), B (root 1, id 2) and C (no
                // root, id 3) give the keys 1, 1, 3, so two items.
                int lToCItems = this.ReportItemDataSource.Select(s => s.RootID ?? s.ReportItemID).Distinct().Count();
                // Images and documents flagged as deleted are left out, and an item whose list is
                // null counts as zero.
                int lToCImages = this.ReportItemDataSource.Sum(s => s.ReportItemImages == null ? 0 : s.ReportItemImages.Count(i => !i.IsDeleted));
                int lToCDocuments = this.ReportItemDataSource.Sum(s => s.ReportItemDocuments == null ? 0 : s.ReportItemDocuments.Count(d => !d.IsDeleted));

                // Only the area at the beginning receives the counts and fonts for the tables of
                // contents; the two later areas get zeros and null fonts.
                this.AddTextblockArea(aContext, TextblockPosition.AtBeginning, lToCItems, lToCImages, lToCDocuments, lToCTitleFont, lToCContentFont, ref lSubReportPoint, out aStatus);
                this.AddTextblockArea(aContext, TextblockPosition.BeforeItems, 0, 0, 0, null, null, ref lSubReportPoint, out aStatus);

                // Chapters with their report item chains
                SubReport_Chapters lChapters = new SubReport_Chapters(this._environment, this._docServer, lTemplateChapter, lTemplateReportItemChain, this.ReportItemDataSource, this.OriginReport, this._useProgress, this._pageContentWidth, this._printType, this.Setting);
                lChapters.PrepareSubReport(aContext, out aStatus, true);
                this.AddSubReportToDetail(lChapters, "xrSubreportChapter", ref lSubReportPoint);

                // Lower text blocks
                this.AddTextblockArea(aContext, TextblockPosition.AtTheEnd, 0, 0, 0, null, null, ref lSubReportPoint, out aStatus);
            }
            catch (Exception e)
            {
                // A failure here keeps whatever status the last sub-step set, so the logged status
                // points at where the build stopped.
                this._environment.Log(ErrorLogLevel.Error, this, "Error while preparing ReportComplete - ReportID: " + this._reportId.ToString() + ", Status: " + aStatus.ToString(), e);
                return false;
            }

            return true;
        }

        #endregion public methods

        #region private/internal methods

        /// <summary>
        /// Stores the inputs and sets the paper and margins; nothing is read from the database
        /// until PrepareReport runs.
        /// </summary>
        public ReportComplete(CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence, IEnumerable<TemplateXBase> aTemplates, int aReportId, List<ReportItem> aReportItemDataSource, ReportCollection aDifferingCollection, bool aUseProgress, PrintType aPrintType, bool? aOverridePrintFreeTextAndComment = null, PaperKind aPaperKind = PaperKind.A4, Margins aPaperMargins = null)
        {
            // Must run first: it creates the bands and sets the 254 dpi unit and the page size
            // that the margin check and the width below read.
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

            // Given margins are rejected when they leave no width or height, e.g. left 1000 plus
            // right 1200 on a 2100-wide page. Then defaults of 20 mm left, 14 mm right, 12.7 mm
            // top and 8.4 mm bottom apply.
            if (aPaperMargins == null || aPaperMargins.Left + aPaperMargins.Right >= this.PageWidth || aPaperMargins.Top + aPaperMargins.Bottom >= this.PageHeight)
            {
                this.Margins = new Margins(200, 140, 127, 84);
            }
            else
            {
                // Builds a new Margins from the values, so later changes to the caller's object do
                // not reach the report.
                this.Margins = new Margins(aPaperMargins.Left, aPaperMargins.Right, aPaperMargins.Top, aPaperMargins.Bottom);
            }

            // With A4 and the default margins: 2100 - 200 - 140 = 1760 tenths of a millimetre.
            this._pageContentWidth = this.PageWidth - this.Margins.Left - this.Margins.Right;
            this._environment.Log(ErrorLogLevel.Information, this, "User ReportComplete-Start - ReportID: " + this._reportId.ToString(), null);

            if (this._useProgress)
            {
                MessageProgress.Step();
            }
        }

        /// <summary>
        /// Places the participant subreport only when a participant template exists and the report
        /// has participant entries. Otherwise the point comes back unchanged, the status stays Idle
        /// and the source is null. The point is passed by value, so callers must use the return
        /// value.
        /// </summary>
        private PointFloat GenerateParticipantSubReport(PointFloat aSubReportPoint, out Status_PrintEngine aStatus, out SubReport_Participants aSubReportSource)
        {
            aStatus = Status_PrintEngine.Idle;
            aSubReportSource = null;

            // The wrapper is recorded for disposal before it is known whether it will be used.
            XRSubreport xrSubreport = new XRSubreport();
            this._createdSubReports.Add(xrSubreport);

            if (this._templates.Any(s => s.GetType() == typeof(TemplateParticipant)))
            {
                TemplateParticipant templateParticipant = (TemplateParticipant)this._templates.FirstOrDefault(s => s.GetType() == typeof(TemplateParticipant));

                if (this.OriginReport.ParticipantMailingItems.Any())
                {
                    aSubReportSource = new SubReport_Participants(this._environment, templateParticipant, this.OriginReport.ParticipantMailingItems, this.Setting);
                    this._createdXtraReports.Add(aSubReportSource);

                    // This overload takes no context; the participant entries were loaded earlier
                    // in PrepareReport.
                    aSubReportSource.PrepareSubReport(out aStatus);

                    xrSubreport.ReportSource = aSubReportSource;
                    xrSubreport.LocationFloat = aSubReportPoint;
                    aSubReportPoint.Y += xrSubreport.HeightF;
                    this.Detail.Controls.Add(xrSubreport);
                }
            }

            return aSubReportPoint;
        }

        /// <summary>
        /// Builds the text block area for one position and places it only if it has content; an
        /// empty area is kept just for disposal and leaves the running point where it was.
        /// </summary>
        private void AddTextblockArea(Entities aContext, TextblockPosition aPosition, int aToCItems, int aToCImages, int aToCDocuments, Font aToCTitleFont, Font aToCContentFont, ref PointFloat aSubReportPoint, out Status_PrintEngine aStatus)
        {
            SubReport_TextblockArea lTextblockArea = new SubReport_TextblockArea(this._environment, this.OriginReport, aPosition, this._useProgress, this.Setting, aToCItems, aToCImages, aToCDocuments, aToCTitleFont, aToCContentFont);
            lTextblockArea.PrepareSubReport(aContext, out aStatus);
            if (lTextblockArea.SubReportIsEmpty)
            {
                this._createdXtraReports.Add(lTextblockArea);
            }
            else
            {
                this.AddSubReportToDetail(lTextblockArea, "xrSubreport_TextblockArea", ref aSubReportPoint);
            }
        }

        /// <summary>
        /// Places a wrapped subreport at the running point, then moves the point down by the
        /// wrapper's height so that the next subreport follows directly below.
        /// </summary>
        private void AddSubReportToDetail(XtraReport aReportSource, string aName, ref PointFloat aSubReportPoint)
        {
            XRSubreport lXrSubreport = this.CreateSubReportControl(aReportSource, aName);
            lXrSubreport.LocationFloat = aSubReportPoint;
            aSubReportPoint.Y += lXrSubreport.HeightF;
            this.Detail.Controls.Add(lXrSubreport);

            if (this._useProgress)
            {
                MessageProgress.Step();
            }
        }

        /// <summary>
        /// Wraps a subreport in a control with the shared dpi and the full content width and
        /// records it, so that Dispose frees both the wrapper and its source; the caller still has
        /// to add it to a band.
        /// </summary>
        private XRSubreport CreateSubReportControl(XtraReport aReportSource, string aName)
        {
            XRSubreport lXrSubreport = new XRSubreport();
            lXrSubreport.Name = aName;
            lXrSubreport.Dpi = this._globalDpiSetting;
            lXrSubreport.WidthF = this._pageContentWidth;
            lXrSubreport.ReportSource = aReportSource;
            this._createdSubReports.Add(lXrSubreport);
            return lXrSubreport;
        }

        /// <summary>
        /// When disposing, releases the document server, every recorded wrapper with its source,
        /// the recorded subreports, controls and bricks. The references are dropped in every case
        /// before the base class runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();

                if (this._headerFooterTemplate != null && this._headerFooterTemplate.Fields != null)
                {
                    // The template's field collection is released here as well, so that template
                    // object should not be used again after this report is disposed.
                    this._headerFooterTemplate.Fields.Dispose();
                }
            }

            if (disposing)
            {
                if (this.BookmarkControl != null)
                {
                    this.BookmarkControl.Dispose();
                }
                if (this._docServer != null)
                {
                    this._docServer.Dispose();
                }

                // Each wrapper's ReportSource is disposed before the wrapper itself, which covers
                // every subreport placed through CreateSubReportControl.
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
                // This is the list the caller passed to the constructor, so the caller sees it
                // emptied after disposal.
                this.ReportItemDataSource.Clear();
            }
            this.ReportItemDataSource = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets up the bands at 254 dpi in tenths of a millimetre, a page of 2100 by 2970, a report
        /// header holding the chapter table of contents, and the watermark image.
        /// </summary>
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
        /// <summary>
        /// Removed from the report header in PrepareReport when the settings do not ask for a
        /// chapter list at the beginning.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableOfContents xrTableOfContentsChapters;
        private DevExpress.XtraReports.UI.ReportHeaderBand ReportHeader;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;

        #endregion -- generic tasks ---------------------------------------------------------------------------------
    }
}

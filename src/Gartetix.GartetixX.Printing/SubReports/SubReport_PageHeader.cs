/*
 * Builds a page header as a DevExpress XtraReport sub report, either from a stored XML layout or
 * from the designer layout filled with project, report and status data. The constructor stores its
 * inputs and sizes the page. PrepareSubReport must run next with a database context: it loads the
 * template, or it fills the default header and adds a header image sub report and a status
 * watermark. For the default header, PrepareSubReport removes most controls, and the BeforePrint
 * handler adds them back and restacks them once its call counter passes a page threshold.
 * ResetIterations restarts that sequence, and Dispose releases the added watermark and image sub
 * report.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.Linq;
using System.Xml;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Message;
using Font=System.Drawing.Font;

namespace Gartetix.GartetixX.Printing
{
    public partial class SubReport_PageHeader : XtraReport
    {
        #region Init and Constructor
        /// <summary>
        /// Stored layout to load; when it is null or has blank XML, the designer layout below is
        /// used instead.
        /// </summary>
        private TemplateHeaderFooter _templateHeaderFooter = null;
        private TemplateHeaderFooterFields _templateHeaderFooterFields = null;
        private string _headerText = string.Empty;
        /// <summary>
        /// This default is always overwritten by the constructor. The value is used as the width,
        /// in report units, for the page, the panels, the line, the table and the header image.
        /// </summary>
        private float _reportPageContentWidth = 1070f;
        /// <summary>
        /// Cleared only when PrepareSubReport loads a template. While it stays true, BeforePrint
        /// and ResetIterations do their control juggling; once it is false, both leave the
        /// template's layout alone.
        /// </summary>
        private bool _isDefaultTemplate = true;

        /// <summary>
        /// The image report built by this class, which this class also disposes, as distinct from
        /// the designer's XRSubreport container that shows it.
        /// </summary>
        private SubReport_ReportImage _headerImage = null;
        private XRSubreport _subReportHeaderImage = null;

        private bool _useProgress = false;

        private Report _currentReport = null;

        private ReportCollection _reportCollection = null;
        private ReportCollectionSetting _setting = null;
        private Project _project = null;
        private int _projectId = 0;

        /// <summary>
        /// Counts BeforePrint calls for the default header. Header content is restored only once
        /// this counter exceeds _doNotPrintHeaderUntilPage.
        /// </summary>
        private int _iterationsForHeaderContent = 0;
        /// <summary>
        /// Threshold for the counter above. Any value above zero also makes PrepareSubReport strip
        /// the header content first.
        /// </summary>
        private int _doNotPrintHeaderUntilPage = 0;

        private XRLabel _xrLabelWatermark = null;

        private CurrentUserEnvironment _environment = null;
        private LicenceCoreData _licence = null;

        /// <summary>
        /// When set, and both page values are present, a template's page info shows these fixed
        /// numbers instead of live page placeholders.
        /// </summary>
        private bool _prepareForProtocollView = false;
        private int? _protocollViewCurrentPage = null;
        private int? _protocollViewMaxPage = null;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SubReport_PageHeader"/> class.
        /// </summary>
        public SubReport_PageHeader(CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence, TemplateHeaderFooter aTemplateHeader, float aReportPageContentWidth, float aDpiSetting, Report aCurrentReport, ReportCollection aReportCollection, Project aProject, bool aUseProgress,
                                                ReportCollectionSetting aSetting = null, string aHeaderText = null, int aDoNotPrintHeaderUntilPage = 1,
                                                bool aPrepareForProtocollView = false, int? aProtocollViewCurrentPage = null, int? aProtocollViewMaxPage = null)
        {
            // Must run first so the designer controls exist before the panel names and sizes below
            // are applied to them.
            InitializeComponent();

            _environment = aEnvironment;
            _licence = aLicence;

            _templateHeaderFooter = aTemplateHeader;
            _headerText = aHeaderText;
            _reportPageContentWidth = aReportPageContentWidth;

            _currentReport = aCurrentReport;

            _reportCollection = aReportCollection;
            _project = aProject;
            // aProject is dereferenced here, so the caller must pass a project. A ProjectID of 0
            // is later resolved through the report collection's folder.
            _projectId = aProject.ProjectID;
            _setting = aSetting;

            _useProgress = aUseProgress;

            _doNotPrintHeaderUntilPage = aDoNotPrintHeaderUntilPage;

            _prepareForProtocollView = aPrepareForProtocollView;
            _protocollViewCurrentPage = aProtocollViewCurrentPage;
            _protocollViewMaxPage = aProtocollViewMaxPage;

            // The float width is rounded to an int, e.g. 1759.6 becomes 1760.
            this.PageWidth = Convert.ToInt32(_reportPageContentWidth);

            this.Dpi = aDpiSetting;

            //
            //Name the panels so we can recreate the pageheader by hand,
            //if we do not use an user-template so the pageheader is locked for editing
            //
            xrPanelHeaderTop.Name = "xrPanelHeaderTop";
            // PrepareSubReport and BeforePrint find and move these two panels by reference, so
            // they must keep their identity.
            xrPanelHeaderBottom.Name = "xrPanelHeaderBottom";
        }


        /// <summary>Prepares the sub report.</summary>
        /// <param name="aContext">An entity framework connection instance.</param>
        public bool PrepareSubReport(Entities aContext, out Status_PrintEngine aStatus)
        {
            // Stays Unspecified unless the header image preparation sets it. The return value at
            // the end is derived from it.
            aStatus = Status_PrintEngine.Unspecified;

            #region Template available
            // Template path: the XML is parsed into an XmlDocument, written into a memory stream,
            // and the stream is rewound to position 0 so LoadLayoutFromXml reads it from the
            // start.
            if( _templateHeaderFooter != null && !String.IsNullOrWhiteSpace(_templateHeaderFooter.TemplateXML) )
            {
                using( var stream = new System.IO.MemoryStream() )
                {
                    using( XmlWriter wrt = XmlWriter.Create(stream) )
                    {
                        XmlDocument layout_document = new XmlDocument();
                        layout_document.LoadXml(_templateHeaderFooter.TemplateXML);
                        layout_document.WriteTo(wrt);
                        wrt.Flush();
                        stream.Position = 0;
                        // This replaces the designer bands with the template's bands. Afterwards
                        // the designer fields such as xrLabelTitle may no longer be part of the
                        // report.
                        this.LoadLayoutFromXml(stream, false);
                    }
                }

                //
                //Hide the page footer of the template
                //
                if( Bands[BandKind.PageFooter] != null )
                    Bands[BandKind.PageFooter].Visible = false;

                // Detail here is still the designer field, so this zeroes the height of whatever
                // band that field now refers to.
                this.Detail.HeightF = 0;

                // One field object per print serves as the only data row. Its project, collection,
                // setting, report and licence feed the template's bindings.
                _templateHeaderFooterFields = new TemplateHeaderFooterFields(_project, _reportCollection, _setting, _currentReport, _licence);

                //
                //Assign DataSource and clean layout from unused stuff
                //
                this.DataSource = new List<TemplateHeaderFooterFields>() { _templateHeaderFooterFields };
                // Margin, report header and page footer bands are removed, so only the page header
                // and detail bands of the template can print.
                if( this.Bands[BandKind.TopMargin] != null )
                    this.Bands.Remove(this.Bands[BandKind.TopMargin]);
                if( this.Bands[BandKind.BottomMargin] != null )
                    this.Bands.Remove(this.Bands[BandKind.BottomMargin]);
                if( this.Bands[(BandKind.ReportHeader)] != null )
                    this.Bands.Remove(this.Bands[(BandKind.ReportHeader)]);
                if( Bands[BandKind.PageFooter] != null )
                    this.Bands.Remove(this.Bands[(BandKind.PageFooter)]);

                //
                //Ensure correct formatting of all XR-Controls by adding our suffix.
                //
                if( Bands[BandKind.Detail] != null )
                    PrintingStaticMethods.SetSuffixForXRControls(Bands[BandKind.Detail].Controls, "%!RH!%");

                // With this flag false and the fields object set, the check below takes the
                // template branch, which only adjusts the page info.
                _isDefaultTemplate = false;
            }
            #endregion

            // Default path. It is taken when no template was loaded, either because it is null or
            // because its XML is blank.
            if( _isDefaultTemplate || _templateHeaderFooter == null || _templateHeaderFooterFields == null )
            {
                #region Defaults for SubReport-Header (fall back)

                // The lookup uses the control's Name, "xrSubreport_HeaderImage", which differs
                // from the field name. Renaming it in the designer would leave this null and drop
                // the header image.
                _subReportHeaderImage = Bands[BandKind.PageHeader].FindControl("xrSubreport_HeaderImage", true) as XRSubreport;

                Boolean headerFooterImageAdded = false;

                //
                //Set fallback-title
                //
                #region Title
                if( !String.IsNullOrWhiteSpace(_headerText) )
                {
                    // With no header text, the title label is taken out of the panel, and
                    // BeforePrint also adds it back only when the text is non-blank.
                    this.xrLabelTitle.Text = _headerText;
                }
                else if( xrPanelHeaderBottom.Controls.Contains(xrLabelTitle) )
                {
                    xrPanelHeaderBottom.Controls.Remove(xrLabelTitle);
                }
                #endregion

                //
                //Get project of the collection for Header-Image if necessary
                //
                #region Header Image
                if( _projectId == 0 && _reportCollection != null)
                    _projectId = aContext.Folders.FirstOrDefault(s => s.FolderID == aContext.ReportCollections.FirstOrDefault(r => r.ReportCollectionID == _reportCollection.ReportCollectionID).FolderID).ProjectID;

                // A null setting also counts as a page counter being set, because null compares
                // unequal to NoPageCounter. The page info panel is then removed and the image
                // moves up to the top.
                if( _setting?.PageNumberPosition != PageCounterPositionForReport.NoPageCounter )
                {
                    if( PageHeader.Controls.Contains(xrPanelHeaderTop) )
                    {
                        PageHeader.Controls.Remove(xrPanelHeaderTop);
                        if( _subReportHeaderImage != null )
                        {
                            _subReportHeaderImage.LocationF = new PointF(0, 0);
                        }
                    }
                }

                //
                //Use Header-Image if one is defined for the collection or the project
                //
                if( _reportCollection != null && aContext.ReportCollectionHeaderFooterImages.Any(s => s.ReportCollectionID == _reportCollection.ReportCollectionID && s.ImagePositionIsHeaderOrFooter == HeaderOrFooter.IsHeader)
                    || aContext.ProjectHeaderFooterImages.Any(s => s.ProjectID == _projectId && s.ImagePositionIsHeaderOrFooter == HeaderOrFooter.IsHeader) )
                {
                    headerFooterImageAdded = true;
                }

                if( headerFooterImageAdded && _subReportHeaderImage != null )
                {
                    // The image report gets the same width, DPI and setting as this header. A
                    // collection ID of 0 is passed when there is no collection.
                    _headerImage = new SubReport_ReportImage(_environment, _reportPageContentWidth, Dpi, _reportCollection != null ? _reportCollection.ReportCollectionID : 0, _projectId, HeaderOrFooter.IsHeader, this._setting);
                    // Any status this call sets makes PrepareSubReport return false at the end.
                    _headerImage.PrepareSubReport(aContext, out aStatus);
                    _subReportHeaderImage.ReportSource = _headerImage;
                }
                else if( PageHeader.Controls.Contains(_subReportHeaderImage) )
                {
                    // With no image, the empty sub report container is removed so that it takes no
                    // space.
                    PageHeader.Controls.Remove(_subReportHeaderImage);
                }
                #endregion

                xrPanelHeaderTop.WidthF = _reportPageContentWidth;
                xrPanelHeaderBottom.WidthF = _reportPageContentWidth;

                if( _subReportHeaderImage != null )
                {
                    _subReportHeaderImage.WidthF = _reportPageContentWidth;
                }

                if( xrPanelHeaderBottom.Controls.Contains(xrLinePageHeader) )
                {
                    xrLinePageHeader.WidthF = _reportPageContentWidth;
                }

                // With the default threshold of 1, this runs. Page info, title, table and line are
                // all removed and both panels collapse to height 0, so the first pages print no
                // header content until BeforePrint restores it.
                if( _doNotPrintHeaderUntilPage > 0 )
                {
                    Single allHeights = 0;

                    if( PageHeader.Controls.Contains(xrPanelHeaderTop) )
                    {
                        PageHeader.Controls.Remove(xrPanelHeaderTop);
                        // allHeights is summed over the removed controls, but it is not read later
                        // in this block.
                        allHeights = allHeights + xrPanelHeaderTop.HeightF;

                        //Recreate layout if PageHeaderOptionUntil is used
                        if( _subReportHeaderImage != null )
                        {
                            _subReportHeaderImage.LocationF = new PointF(0, 0);
                        }
                    }
                    if( xrPanelHeaderBottom.Controls.Contains(xrLabelTitle) )
                    {
                        xrPanelHeaderBottom.Controls.Remove(xrLabelTitle);
                        allHeights = allHeights + xrLabelTitle.HeightF;
                    }
                    if( xrPanelHeaderBottom.Controls.Contains(xrTableHeaderContent) )
                    {
                        xrPanelHeaderBottom.Controls.Remove(xrTableHeaderContent);
                        allHeights = allHeights + xrTableHeaderContent.HeightF;
                    }
                    if( xrPanelHeaderBottom.Controls.Contains(xrLinePageHeader) )
                    {
                        xrPanelHeaderBottom.Controls.Remove(xrLinePageHeader);
                        allHeights = allHeights + xrLinePageHeader.HeightF;
                    }

                    this.xrPanelHeaderTop.HeightF = 0;
                    this.xrPanelHeaderBottom.HeightF = 0;
                    xrPanelHeaderBottom.LocationF = new PointF(xrPanelHeaderBottom.LocationF.X, _subReportHeaderImage == null ? 0 : _subReportHeaderImage.LocationF.X + _subReportHeaderImage.HeightF);
                }


                //
                //Progress
                //
                if( _useProgress )
                {
                    // Advances a shared progress indicator by one step per prepared header when
                    // progress reporting is on.
                    MessageProgress.Step();
                }

                // Loads the project with its client and author. The later text reads
                // project.ProjectLong without a null check, so the project must exist.
                Project project = aContext.Projects.Include(s => s.Client).Include(s => s.ProjectAuthor).FirstOrDefault(p => p.ProjectID == this._projectId);

                #region Init Fonts
                // Falls back to Arial when the setting is null or names no cover font. The bold 10
                // pt, regular 8 pt and 6 pt variants come from the font cache.
                var font = string.IsNullOrWhiteSpace(_setting?.Font_Cover_FontName) ? "Arial" : _setting.Font_Cover_FontName;
                var fontBold = CacheManager.CheckFontCache(font, 10, true, false, false, false);
                var font2 = CacheManager.CheckFontCache(font, 8, false, false, false, false);
                var fontPageInfo = CacheManager.CheckFontCache(font, 6, false, false, false, false);
                xrPageInfoHeader.Font = fontPageInfo;
                // The doubled braces survive string.Format as single ones. With a localized word
                // W, the result is "W: {0} / {1}", so the page info still fills in the current
                // page and the total.
                xrPageInfoHeader.TextFormatString = string.Format("{0}: {{0}} / {{1}}", ProLocalization.resMan.GetString("Page", _setting?.CultureInfoForPrinting));
                xrTableCell_Left1.Font = xrTableCell_Right1.Font = fontBold;
                xrTableCell_Left2.Font = xrTableCell_Right2.Font = font2;

                if( _currentReport != null && _currentReport.ReportCollection != null)
                    xrTableCell_Left1.Text = _currentReport.ReportCollection.GlobalReportTitle;
                else
                    xrTableCell_Left1.Text = String.Empty;

                // Builds the localized "number" label followed by the report code, and it stays
                // empty with no current report. The meeting date may be appended below.
                xrTableCell_Right1.Text = _currentReport != null ? string.Format("{0} {1}", ProLocalization.resMan.GetString("Number_Colon", _setting?.CultureInfoForPrinting), _currentReport.ReportCode) : string.Empty;

                if( _currentReport != null && _currentReport.MeetingDate != null)
                {
                    if( _currentReport.MeetingDate != null )
                    {
                        string meetingDate = string.Empty;
                        if( _setting != null && !string.IsNullOrWhiteSpace(_setting.DateFormatForColumns_Formatted) )
                        {
                            // A configured column date format takes precedence. Otherwise the
                            // current culture's short date pattern is used, and the date is
                            // appended after the localized "on".
                            meetingDate += _currentReport.MeetingDate.Value.ToString(_setting.DateFormatForColumns_Formatted);
                        }
                        else
                        {
                            meetingDate += _currentReport.MeetingDate.Value.ToShortDateString();
                        }

                        xrTableCell_Right1.Text += string.Format(" {0} {1}", ProLocalization.resMan.GetString("On", _setting?.CultureInfoForPrinting), meetingDate);
                    }
                }

                // The second row holds the long project name on the left and the short project
                // code on the right, behind the localized project and number labels.
                xrTableCell_Left2.Text = string.Format("{0}: {1}", ProLocalization.resMan.GetString("Project", _setting?.CultureInfoForPrinting), project.ProjectLong);
                xrTableCell_Right2.Text = string.Format("{0}-{1} {2}", ProLocalization.resMan.GetString("Project", _setting?.CultureInfoForPrinting), ProLocalization.resMan.GetString("Number_Colon", _setting?.CultureInfoForPrinting), project.ProjectShort);

                // AdjustSize is applied after the padding is cleared, and only then is the width
                // forced back, so the table always spans the full content width.
                xrTableHeaderContent.Padding = PaddingInfo.Empty;
                xrTableHeaderContent.AdjustSize();
                xrTableHeaderContent.WidthF = _reportPageContentWidth;
                #endregion
                #region Watermark

                // A watermark needs a current report, a setting and a status model. Each status
                // type maps to its own print flag, and unknown types print none.
                if( _currentReport != null && _setting != null && _currentReport.ReportStatusModel != null)
                {
                    var allowWatermark = false;
                    switch( _currentReport.ReportStatusModel.StatusType )
                    {
                        case ReportStatusType.Draft:
                            allowWatermark = _setting.PrintReportStatusLabel_Draft;
                            break;
                        case ReportStatusType.Concept:
                            allowWatermark = _setting.PrintReportStatusLabel_Concept;
                            break;
                        case ReportStatusType.Clearance:
                            allowWatermark = _setting.PrintReportStatusLabel_Clearance;
                            break;
                        case ReportStatusType.WorkingBasis:
                            allowWatermark = _setting.PrintReportStatusLabel_WorkingBasis;
                            break;
                        case ReportStatusType.Rework:
                            allowWatermark = _setting.PrintReportStatusLabel_Rework;
                            break;
                        case ReportStatusType.Sent:
                            allowWatermark = _setting.PrintReportStatusLabel_Sent;
                            break;
                        case ReportStatusType.Revision1:
                            allowWatermark = _setting.PrintReportStatusLabel_Revision1;
                            break;
                        case ReportStatusType.Revision2:
                            allowWatermark = _setting.PrintReportStatusLabel_Revision2;
                            break;
                        case ReportStatusType.ComplementAndAdjustment:
                            allowWatermark = _setting.PrintReportStatusLabel_ComplementAndAdjustment;
                            break;
                        case ReportStatusType.Revision:
                            allowWatermark = _setting.PrintReportStatusLabel_Revision;
                            break;
                        case ReportStatusType.DraftGerman:
                            allowWatermark = _setting.PrintReportStatusLabel_DraftGerman;
                            break;
                        case ReportStatusType.Final:
                            allowWatermark = _setting.PrintReportStatusLabel_Final;
                            break;
                        default:
                            allowWatermark = false;
                            break;
                    }

                    // The name check stops a second watermark label from being added when
                    // PrepareSubReport runs again on the same instance.
                    if( allowWatermark && !(Bands[BandKind.PageHeader].FindControl("xrLabelPageHeader_Watermark", true) is XRLabel) )
                    {
                        string reportStatusText = _currentReport.GetReportStatusLocalizedString(_setting.CultureInfoForPrinting, true);

                        //
                        //Header Status
                        //
                        _xrLabelWatermark = XRControlsGenerator.CreateXRLabel(reportStatusText,
                                                                              TextAlignment.MiddleCenter,
                                                                              0, 0,
                                                                              this.PageWidth,
                                                                              new PaddingInfo(0, 0, 0, 0),
                                                                              0, "");
                        // Uses the same name as the check above, so a later call finds this label.
                        _xrLabelWatermark.Name = "xrLabelPageHeader_Watermark";
                        // Font, foreground colour and background colour come from the report's
                        // status model, and the label spans the full PageWidth.
                        _xrLabelWatermark.Font = CacheManager.CheckFontCache(_currentReport.ReportStatusModel.FontName, _currentReport.ReportStatusModel.FontSize,
                    _currentReport.ReportStatusModel.FontBold, false, false, false);
                        _xrLabelWatermark.ForeColor = _currentReport.ReportStatusModel.FontForeColor;
                        _xrLabelWatermark.BackColor = _currentReport.ReportStatusModel.FontBackColor;
                        PageHeader.Controls.Add(_xrLabelWatermark);
                    }
                }
                #endregion
                #endregion
            }
            else
            {
                // Template path: the page info is looked for first in the page header and then in
                // the detail band, and only an XRPageInfo is changed.
                if( (Bands[BandKind.PageHeader] != null || Bands[BandKind.Detail] != null) )
                {
                    XRControl xrPageInfo = null;
                    if( Bands[BandKind.PageHeader] != null )
                    {
                        xrPageInfo = PrintingStaticMethods.SearchForXRPageInfo(Bands[BandKind.PageHeader].Controls);
                    }
                    if( Bands[BandKind.Detail] != null && xrPageInfo == null )
                    {
                        xrPageInfo = PrintingStaticMethods.SearchForXRPageInfo(Bands[BandKind.Detail].Controls);
                    }
                    if( xrPageInfo != null && xrPageInfo is XRPageInfo )
                    {
                        // In protocol view the numbers are baked in as literal text, e.g. current
                        // 3 and max 7 give "W: 3 / 7", with W the localized word "Page". Otherwise
                        // live placeholders are used, as in the default path.
                        if( _prepareForProtocollView && _protocollViewCurrentPage != null && _protocollViewMaxPage != null )
                        {
                            (xrPageInfo as XRPageInfo).TextFormatString = ProLocalization.resMan.GetString("Page", _setting?.CultureInfoForPrinting) + ": " + _protocollViewCurrentPage + " / " + _protocollViewMaxPage;
                        }
                        else
                        {
                            (xrPageInfo as XRPageInfo).TextFormatString = string.Format("{0}: {{0}} / {{1}}", ProLocalization.resMan.GetString("Page",

_setting?.CultureInfoForPrinting));
                        }
                    }
                }
            }
            #region SuppressHeightAdjustmentDisable

            // Runs for both paths. It zeroes the designer heights of the detail band, of each
            // non-null entry in Controls and of the report itself.
            this.Detail.HeightF = 0;

            for( var i = 0; i < this.Controls.Count; i++ )
            {
                if( Controls[i] != null )
                {
                    Controls[i].HeightF = 0;
                }
            }

            this.HeightF = 0;

            #endregion

            // True only when nothing set a status. A failed header image preparation turns this
            // into false, while the header stays usable.
            if( aStatus != Status_PrintEngine.Unspecified )
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        #region Events


        /// <summary>
        /// Fires before each print of this sub report. Only the default layout is rearranged.
        /// Template layouts get just the band height reset at the end.
        /// </summary>
        private void SubReport_PageHeader_BeforePrint(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if( _isDefaultTemplate )
            {
                // Trace with threshold 1: the counter is 0 on the first call and 1 on the second,
                // so both skip. On the third call it is 2, which exceeds 1, and the content is
                // restored from then on.
                if( _iterationsForHeaderContent > _doNotPrintHeaderUntilPage )
                {
                    Single allHeights = 0;

                    // The page info panel is added back only when no page counter is configured,
                    // which mirrors the removal rule in ResetIterations.
                    if( !PageHeader.Controls.Contains(xrPanelHeaderTop) )
                    {
                        if( _setting?.PageNumberPosition == PageCounterPositionForReport.NoPageCounter )
                        {
                            PageHeader.Controls.Add(xrPanelHeaderTop);
                        }
                    }
                    // Restored controls are stacked from y = 0 in the bottom panel. E.g. a title
                    // of 58.42 and a table of 97.90 place the table at 58.42 and the line at
                    // 156.32.
                    if( !xrPanelHeaderBottom.Controls.Contains(xrLabelTitle) && !String.IsNullOrWhiteSpace(_headerText) )
                    {
                        xrPanelHeaderBottom.Controls.Add(xrLabelTitle);
                        xrLabelTitle.LocationF = new PointF(xrLabelTitle.LocationF.X, allHeights);
                        allHeights = allHeights + xrLabelTitle.HeightF;
                    }

                    // The Contains checks make the re-adding idempotent, so later calls after
                    // restoration do not add duplicates or move controls.
                    if( !xrPanelHeaderBottom.Controls.Contains(xrTableHeaderContent) )
                    {
                        xrPanelHeaderBottom.Controls.Add(xrTableHeaderContent);
                        xrTableHeaderContent.LocationF = new PointF(xrTableHeaderContent.LocationF.X, allHeights);
                        allHeights = allHeights + xrTableHeaderContent.HeightF;
                    }
                    if( !xrPanelHeaderBottom.Controls.Contains(xrLinePageHeader) )
                    {
                        xrPanelHeaderBottom.Controls.Add(xrLinePageHeader);
                        xrLinePageHeader.WidthF = _reportPageContentWidth;
                        xrLinePageHeader.LocationF = new PointF(xrLinePageHeader.LocationF.X, allHeights);
                        allHeights = allHeights + xrLinePageHeader.HeightF;
                    }

                    // The panel height is reset to 0 after the controls are re-added, as in
                    // PrepareSubReport.
                    this.xrPanelHeaderBottom.HeightF = 0;

                    // When the image still shows, the page info panel goes directly below the
                    // image, and the bottom panel goes below the page info panel.
                    if( _subReportHeaderImage != null && PageHeader.Controls.Contains(_subReportHeaderImage) )//else new panel problem with pageNumberPosition

                    {
                        if( PageHeader.Controls.Contains(xrPanelHeaderTop) )
                        {
                            xrPanelHeaderTop.LocationF = new PointF(xrPanelHeaderTop.LocationF.X, _subReportHeaderImage.LocationF.Y + _subReportHeaderImage.HeightF);
                            xrPanelHeaderBottom.LocationF = new PointF(xrPanelHeaderBottom.LocationF.X, xrPanelHeaderTop.LocationF.Y + xrPanelHeaderTop.HeightF);
                        }
                    }
                }

                // Unless the setting says to repeat the header on each page, which a null setting
                // counts as not doing, the header image is dropped once content returns, and the
                // remaining controls are restacked from the top.
                if( _setting?.PrintHeaderRepeatedlyOnEachSide != true && _iterationsForHeaderContent > _doNotPrintHeaderUntilPage && _subReportHeaderImage != null && PageHeader.Controls.Contains(_subReportHeaderImage) )
                {
                    xrPanelHeaderBottom.HeightF = 0;
                    Single allHeights = 0;

                    PageHeader.Controls.Remove(_subReportHeaderImage);
                    // The bottom panel moves to y = 0 first, and it is moved below the page info
                    // panel further down when that panel is present.
                    xrPanelHeaderBottom.LocationF = new PointF(0, allHeights);
                    if( PageHeader.Controls.Contains(xrPanelHeaderTop) )
                    {
                        xrPanelHeaderTop.LocationF = new PointF(0, allHeights);//Page-Info
                        allHeights = allHeights + xrPanelHeaderTop.HeightF;
                    }
                    if( xrPanelHeaderBottom.Controls.Contains(xrLabelTitle) )
                    {
                        xrLabelTitle.LocationF = new PointF(0, allHeights);
                        allHeights = allHeights + xrLabelTitle.HeightF;
                    }
                    if( xrPanelHeaderBottom.Controls.Contains(xrTableHeaderContent) )
                    {
                        xrTableHeaderContent.LocationF = new PointF(0, allHeights);
                        allHeights = allHeights + xrTableHeaderContent.HeightF;
                    }
                    if( xrPanelHeaderBottom.Controls.Contains(xrLinePageHeader) )
                    {
                        xrLinePageHeader.WidthF = _reportPageContentWidth;
                        xrLinePageHeader.LocationF = new PointF(0, allHeights);
                        allHeights = allHeights + xrLinePageHeader.HeightF;
                    }

                    if( PageHeader.Controls.Contains(xrPanelHeaderTop) )
                    {
                        xrPanelHeaderBottom.LocationF = new PointF(xrPanelHeaderBottom.LocationF.X, xrPanelHeaderTop.LocationF.Y + xrPanelHeaderTop.HeightF);
                    }
                    // Only the page header band is zeroed here. The bottom panel height was
                    // already zeroed above.
                    PageHeader.HeightF = 0;
                }
                // Incremented on every BeforePrint of the default layout, restored or not, so each
                // print counts toward the threshold.
                _iterationsForHeaderContent++;
            }

            // For both layouts, the detail band and page header band heights are zeroed again
            // before each print.
            var detailBand = Bands[BandKind.Detail];
            if( detailBand != null )
            {
                detailBand.HeightF = 0;
            }

            var pageHeaderBand = Bands[BandKind.PageHeader];
            if( pageHeaderBand != null )
            {
                pageHeaderBand.HeightF = 0;
            }

        }


        /// <summary>
        /// Starts the default header's sequence again with a new threshold. The content is removed
        /// and the image re-added, much as PrepareSubReport left them, so that the next BeforePrint
        /// calls restore them once the counter passes aNewMaxCount.
        /// </summary>
        public void ResetIterations(Int32 aNewMaxCount)
        {
            if( _isDefaultTemplate )
            {
                _iterationsForHeaderContent = 0;
                _doNotPrintHeaderUntilPage = aNewMaxCount;

                if( _headerImage != null )
                {
                    // The image sub report has its own counter, which is reset together with this
                    // one.
                    _headerImage.ResetIterations();
                }

                // The page info panel is removed only when no page counter is set, because that is
                // the only case in which BeforePrint adds it back.
                if( PageHeader.Controls.Contains(xrPanelHeaderTop) && _setting?.PageNumberPosition == PageCounterPositionForReport.NoPageCounter )
                {
                    PageHeader.Controls.Remove(xrPanelHeaderTop);
                }
                if( xrPanelHeaderBottom.Controls.Contains(xrLabelTitle) )
                {
                    xrPanelHeaderBottom.Controls.Remove(xrLabelTitle);
                }
                if( _subReportHeaderImage != null && !PageHeader.Controls.Contains(_subReportHeaderImage) )
                {
                    PageHeader.Controls.Add(_subReportHeaderImage);//Header-Image
                }
                if( xrPanelHeaderBottom.Controls.Contains(xrTableHeaderContent) )
                {
                    xrPanelHeaderBottom.Controls.Remove(xrTableHeaderContent);
                }
                if( xrPanelHeaderBottom.Controls.Contains(xrLinePageHeader) )
                {
                    xrPanelHeaderBottom.Controls.Remove(xrLinePageHeader);
                }
            }
        }
        #endregion

        #region Cleaning

        /// <summary>
        /// Guards against running the cleanup twice when Dispose is called again.
        /// </summary>
        private Boolean _disposed = false;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if( _disposed )
            {
                return;
            }

            //
            //Clean component and manual elements
            //
            if( disposing && (components != null) )
            {
                // The watermark and the image report are created by this class rather than by the
                // designer. They are disposed only on the disposing path, and only when the
                // components container is also set.
                if( _xrLabelWatermark != null )
                {
                    _xrLabelWatermark.Dispose();
                }
                if( _headerImage != null )
                {
                    _headerImage.Dispose();
                }
                components.Dispose();
            }

            // The base class disposes the bands and the designer controls. The model references
            // are cleared afterwards so this instance no longer holds them.
            base.Dispose(disposing);

            _currentReport = null;
            _reportCollection = null;
            _setting = null;

            _disposed = true;
        }
        #endregion
    }
}

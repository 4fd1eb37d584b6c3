/*
 * Builds a footer sub-report, either from a stored XML layout or from the designer's default
 * layout adjusted to the collection settings. The constructor only stores the inputs and sets page
 * width and Dpi, so PrepareSubReport must be called afterwards with a database context before the
 * report is used. The template path loads the stored layout, removes the unwanted bands, binds one
 * TemplateHeaderFooterFields record and sets the page info format. The default path looks up the
 * project and its author, fills the licence, document-number and page-number texts, then moves the
 * table and lines between the two panels and sizes the cells. SetDetail can later put a sub-report
 * into the Detail band.
 */
using DevExpress.Drawing;
using DevExpress.Pdf;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Drawing;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Localization;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Xml;

namespace Gartetix.GartetixX.Printing
{
    public partial class SubReport_PageFooter: DevExpress.XtraReports.UI.XtraReport
    {

        #region Fields

        private TemplateHeaderFooter _templateHeaderFooter;
        /// <summary>
        /// Built only on the template path, where a one-element list holding it becomes the
        /// DataSource.
        /// </summary>
        private TemplateHeaderFooterFields _templateHeaderFooterFields;
        private Report _originReport;
        private ReportCollection _reportCollection;
        /// <summary>
        /// Default matches the designer's PageWidth of 1760; the constructor overwrites it and
        /// every width set in PrepareSubReport uses this value.
        /// </summary>
        private float _reportPageContentWidth = 1760;
        private ReportCollectionSetting _setting;
        private Project _project;
        private bool _prepareForProtocollView;
        /// <summary>
        /// This field and the next are read only when _prepareForProtocollView is true, in which
        /// case fixed page numbers replace the {0} / {1} placeholders.
        /// </summary>
        private int? _protocollViewCurrentPage;
        private int? _protocollViewMaxPage;
        /// <summary>
        /// The constructor assigns null here when the optional argument is omitted, so later checks
        /// use IsNullOrWhiteSpace rather than comparing with the empty default.
        /// </summary>
        private string _optionalFooterCenterText = string.Empty;
        private string _optionalDocumentNumber = string.Empty;

        private CurrentUserEnvironment _environment;
        private LicenceCoreData _licence;

        /// <summary>
        /// Stays true until a non-blank template XML is loaded, and then selects between the two
        /// preparation branches.
        /// </summary>
        private bool _isDefaultTemplate = true;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Stores the arguments for PrepareSubReport and applies page width and Dpi at once; no
        /// data access happens here.
        /// </summary>
        public SubReport_PageFooter(CurrentUserEnvironment aEnvironment, TemplateHeaderFooter aTemplateHeaderFooter, LicenceCoreData aLicence, float aReportPageContentWidth
            , float aDpiSetting, Report aOriginReport, ReportCollection aReportCollection, ReportCollectionSetting aSetting, Project aProject
            , bool aPrepareForProtocollView = false, int? aProtocollViewCurrentPage = null, int? aProtocollViewMaxPage = null, string aOptionalFooterCenterText = null, string aOptionalDocumentNumber = null)
        {
#pragma warning disable MA0055 // Do not use finalizer
            // Must run before the assignments below, which touch the designer-created controls.
            InitializeComponent();
#pragma warning restore MA0055 // Do not use finalizer

            this._environment = aEnvironment;
            this._licence = aLicence;
            this._templateHeaderFooter = aTemplateHeaderFooter;
            this._reportPageContentWidth = aReportPageContentWidth;
            this._originReport = aOriginReport;
            this._reportCollection = aReportCollection;
            this._setting = aSetting;
            this._project = aProject;
            _optionalDocumentNumber = aOptionalDocumentNumber;

            // Convert.ToInt32 rounds to the nearest integer (midpoints to even), e.g. 1760.4 gives
            // 1760 and 1760.5 gives 1760.
            PageWidth = Convert.ToInt32(_reportPageContentWidth);

            this.Dpi = aDpiSetting;


            this._optionalFooterCenterText = aOptionalFooterCenterText;
            this._prepareForProtocollView = aPrepareForProtocollView;
            this._protocollViewCurrentPage = aProtocollViewCurrentPage;
            this._protocollViewMaxPage = aProtocollViewMaxPage;

            // Names are set again from nameof so they match the field names even if the designer
            // values are edited.
            xrTableFooter.Name = nameof(xrTableFooter);
            xrTableFooterCellLeft.Name = nameof(xrTableFooterCellLeft);
            xrTableFooterCellMiddle.Name = nameof(xrTableFooterCellMiddle);
            xrTableFooterCellRight.Name = nameof(xrTableFooterCellRight);
            xrPageInfoFooter.Name = nameof(xrPageInfoFooter);   //NO DIRECT NAME CHANGE ALLOWED!
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns true when the out status is still Successful. The status is changed only in the
        /// catch block of the default path, which rethrows, so a failure reaches the caller as an
        /// exception with aStatus already set to Error_PrepareFooter.
        /// </summary>
        public bool PrepareSubReport(Entities aContext, out Status_PrintEngine aStatus)
        {
            aStatus = Status_PrintEngine.Successful;

            // The template path is taken only when a template exists and its XML is not blank;
            // anything else falls through to the designer layout.
            if (_templateHeaderFooter != null && !string.IsNullOrWhiteSpace(_templateHeaderFooter.TemplateXML))
            {
                using (var ms = new MemoryStream())
                using (XmlWriter writer = XmlWriter.Create(ms))
                {
                    XmlDocument doc = new XmlDocument();
                    // Malformed XML throws here, outside the try block, so the status stays
                    // Successful while the exception propagates.
                    doc.LoadXml(_templateHeaderFooter.TemplateXML);
                    doc.WriteTo(writer);
                    writer.Flush();

                    ms.Position = 0;    //IMPORTANT! otherwise it will load an empty stream and you will get ConfigurationPanel and empty report

                    // Replaces the designer layout, so from here on Bands holds the bands defined
                    // in the template.
                    LoadLayoutFromXml(ms);
                }

                //Hide Band
                if (Bands[BandKind.PageFooter] != null)
                {
                    // The band is hidden first and then removed further down if it is still
                    // present.
                    Bands[BandKind.PageFooter].Visible = false;
                }

                //Additional Hide Details in Detail-Band
                Detail.HeightF = 0;

                // A single record is bound, so the template's bands print one row of project,
                // collection, setting, report and licence values.
                _templateHeaderFooterFields = new TemplateHeaderFooterFields(_project, _reportCollection, _setting, _originReport, _licence);
                DataSource = new List<TemplateHeaderFooterFields> { _templateHeaderFooterFields };

                // Detail, both margins and the page footer are removed from the loaded layout,
                // leaving the header and footer bands to carry the content.
                if (Bands[BandKind.Detail] != null)
                {
                    _ = Bands.Remove(Bands[BandKind.Detail]);
                }

                if (Bands[BandKind.BottomMargin] != null)
                {
                    _ = Bands.Remove(Bands[BandKind.BottomMargin]);
                }

                if (Bands[BandKind.TopMargin] != null)
                {
                    _ = Bands.Remove(Bands[BandKind.TopMargin]);
                }

                if (Bands[BandKind.PageFooter] != null)
                {
                    _ = Bands.Remove(Bands[BandKind.PageFooter]);
                }

                if (Bands[BandKind.ReportHeader] != null)
                {
                    // Appends the "%!RF!%" suffix to the report header's controls through the
                    // shared helper.
                    PrintingStaticMethods.SetSuffixForXRControls(Bands[BandKind.ReportHeader].Controls, "%!RF!%");
                }

                // Clearing the flag skips the default block, and control moves to the page-info
                // search in the else-if branch.
                _isDefaultTemplate = false;
            }

            if (_isDefaultTemplate)
            {
                #region _isDefaultTemplate
                try
                {
                    #region Get Project, then adjust in _setting!

                    Project lProject = null;

                    // Prefers the project already reachable through the setting's navigation chain
                    // and queries the folder only when some link in that chain is missing.
                    if (_setting != null && _setting.ReportCollection != null && _setting.ReportCollection.Folder != null && _setting.ReportCollection.Folder.Project != null)
                    {
                        lProject = _setting.ReportCollection.Folder.Project;
                    }
                    else
                    {
                        // AsNoTracking leaves the folder and its included project detached from
                        // the context.
                        var lFolder = aContext.Folders.AsNoTracking().Include(s => s.Project).FirstOrDefault(p => p.FolderID == _setting.ReportCollection.FolderID);
                        lProject = lFolder.Project;
                    }

                    if (lProject != null)
                    {
                        // Loads the author only when an ID exists but the navigation property was
                        // not loaded; a failed lookup is logged and the code continues.
                        if (lProject.ProjectAuthorID.HasValue && lProject.ProjectAuthor == null)
                        {
                            lProject.ProjectAuthor = aContext.CompanyProjectData.FirstOrDefault(s => s.CompanyProjectDataID == lProject.ProjectAuthorID.Value);
                            if (lProject.ProjectAuthor == null)
                            {
                                ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, this, $"ProjectAuthor could not be fetched from Database. ID: {lProject.ProjectAuthorID.Value}", null);
                            }
                            // The refreshed entity returned by the helper replaces the navigation
                            // value.
                            lProject.ProjectAuthor = XControllerRefreshEntity.CompanyProjectDataRefreshLayers(lProject.ProjectAuthor, aContext, false, false, true, false, false, false, false, true, false, null);
                        }
                    }

                    #endregion

                    #region Fonts and Styles

                    using Font lDefaultFontFooter = new Font("Arial", 6, FontStyle.Bold, GraphicsUnit.Point);
                    // A 6 pt bold Arial is applied to the author label and all three table cells;
                    // the GDI font is disposed when the try block ends.
                    xrLabelProjectAuthor.Font = (DXFont)lDefaultFontFooter;
                    xrTableFooterCellLeft.Font = xrTableFooterCellMiddle.Font = xrTableFooterCellRight.Font = (DXFont)lDefaultFontFooter;

                    #endregion Fonts and Styles

                    #region Footer-Text

                    // The author label is kept only when company names are printed on each page
                    // and the project has an author ID; otherwise it is removed, which also
                    // changes the layout decision further down.
                    if (_setting.PrintCompanyNameOnEachPage)
                    {
                        if (lProject.ProjectAuthorID.HasValue)
                        {
                            xrLabelProjectAuthor.Text = lProject.ProjectAuthor.CompanyLong;
                        }
                        else
                        {
                            if (xrPanelFooterTop.Controls.Contains(xrLabelProjectAuthor))
                            {
                                _ = xrPanelFooterTop.Controls.Remove(xrLabelProjectAuthor);
                            }
                        }
                    }
                    else
                    {
                        if (xrPanelFooterTop.Controls.Contains(xrLabelProjectAuthor))
                        {
                            _ = xrPanelFooterTop.Controls.Remove(xrLabelProjectAuthor);
                        }
                    }

                    // The left cell always shows the licence text in the printing culture.
                    xrTableFooterCellLeft.Text = _licence.GetMandatoryLicenceString(_setting.CultureInfoForPrinting, true);  //Licence-Text

                    // The panels, lines and table are stretched to the content width passed in,
                    // replacing the designer's 1760.
                    xrPanelFooterTop.WidthF = _reportPageContentWidth;

                    xrLineTopFooter.WidthF = _reportPageContentWidth;

                    xrTableFooter.WidthF = _reportPageContentWidth;

                    xrLineBottomFooter.WidthF = _reportPageContentWidth;

                    // A document number is built when there is an origin report, or when an
                    // explicit number is given for a collection that already has a database ID.
                    if (_originReport != null || (!string.IsNullOrWhiteSpace(_optionalDocumentNumber) && _reportCollection.ReportCollectionID > 0))
                    {
                        Report lReport = _originReport;
                        Agenda lAgenda = null;
                        if (_originReport != null && _originReport.Agendas != null)
                        {
                            // Only an agenda of type Invitation is used for the document number.
                            if (_originReport.Agendas.Any(s => s.InvitationType == AgendaType.Invitation))
                            {
                                lAgenda = _originReport.Agendas.FirstOrDefault(s => s.InvitationType == AgendaType.Invitation);
                            }
                        }

                        ReportCollection lReportCollection = (_originReport != null && _originReport.ReportCollection != null) ? _originReport.ReportCollection : null;

                        // With no origin report, a transient Report is filled from the
                        // collection's existing reports so that a report code and meeting data are
                        // available for the text.
                        if (_originReport == null)
                        {
                            lReportCollection = aContext.ReportCollections.FirstOrDefault(s => s.ReportCollectionID == _reportCollection.ReportCollectionID);
                            lReport = new Report();

                            var lReportCodeIncreased = false;

                            var lReportCodeOfCallForMeeting = 1;

                            var lReportCodeBase = "001";

                            // The include loads each report's follow-up meeting company, which is
                            // copied onto the transient report below.
                            var lReports = aContext.Reports.Include(s => s.FollowUpMeetingCompany).Where(s => s.ReportCollectionID == _reportCollection.ReportCollectionID).ToList();

                            lAgenda = aContext.Agendas.Include(s => s.AgendaCompany).FirstOrDefault(s => s.ReportCollectionID == _reportCollection.ReportCollectionID && s.InvitationType == AgendaType.Invitation);

                            if (lReports.Any())
                            {
                                // String ordering is used, so "10" sorts before "9"; Last picks
                                // the highest code in that ordering.
                                var lPreviousReport = (lReports.OrderBy(s => s.ReportCode)).Last();    //Report - Last! e.g. from (0001, 0002, 0003, 0004_R.2.-FUM) - Last gives 0004_R.2.-FUM
                                lReportCodeBase = lPreviousReport.ReportCode;
                                // A follow-up code on the previous report is used as is and the
                                // counter is not increased.
                                if (!string.IsNullOrWhiteSpace(lPreviousReport.FollowUpMeetingReportCode))
                                {
                                    lReportCodeBase = lPreviousReport.FollowUpMeetingReportCode;
                                    lReport.ReportCode = lPreviousReport.FollowUpMeetingReportCode;
                                }
                                else
                                {
                                    // For code "003" TryParse gives 3 and the counter becomes 4;
                                    // if parsing fails the counter is 0, no increase happens and
                                    // ReportCode stays unset.
                                    if (int.TryParse(lReportCodeBase, out lReportCodeOfCallForMeeting))
                                    {
                                        lReportCodeOfCallForMeeting++;
                                        lReportCodeIncreased = true;
                                    }

                                }
                                // The previous report's follow-up meeting details become this
                                // report's meeting details.
                                lReport.Company = lPreviousReport.FollowUpMeetingCompany;
                                lReport.MeetingDate = lPreviousReport.FollowUpMeetingDate;
                                lReport.MeetingDateTimeFrom = lPreviousReport.FollowUpMeetingDateHourFrom;
                                lReport.MeetingDateTimeTill = lPreviousReport.FollowUpMeetingDateHourTill;
                                lReport.MeetingPlace = lPreviousReport.FollowUpMeetingMeetingPlace;
                                lReport.ReportSubject = lPreviousReport.FollowUpMeetingReportSubject;
                            }

                            if (lReportCodeIncreased)
                            {
                                var lNumberOfDigitsForCallForMeetingCode = 3;
                                if (_setting != null)
                                {
                                    lNumberOfDigitsForCallForMeetingCode = _setting.NumberOfDigitsForReportCode;
                                }
                                // The previous code and the padded new counter are joined by a
                                // space; with "003", counter 4 and 3 digits the result is "003
                                // 004". The padding defaults to 3 digits when there is no setting.
                                lReportCodeBase = $"{lReportCodeBase} {lReportCodeOfCallForMeeting.ToString($"D{lNumberOfDigitsForCallForMeetingCode.ToString()}")}";
                                lReport.ReportCode = lReportCodeBase;
                            }
                        }
                        // An explicit document number wins over the report's own one.
                        var lDocumentNumber = string.IsNullOrWhiteSpace(_optionalDocumentNumber) ? lReport.DocumentNumber : _optionalDocumentNumber;
                        // Predecessor is null when there is no origin report.
                        xrTableFooterCellMiddle.Text = lReport.DocumentNumberInPlainText(lProject, _originReport?.Predecessor, lReportCollection, lAgenda, _setting, lDocumentNumber);
                    }
                    else if (!string.IsNullOrWhiteSpace(_optionalFooterCenterText))
                    {
                        // Used only when no document number could be built; otherwise the middle
                        // cell keeps its designer text.
                        xrTableFooterCellMiddle.Text = _optionalFooterCenterText;
                    }

                    #endregion Footer-Text

                    #region GeneralPageInfo in Footer

                    xrTableFooter.Padding = 0;
                    // The width is assigned again after AdjustSize so the table spans the full
                    // content width whatever AdjustSize did.
                    xrTableFooter.AdjustSize();

                    xrTableFooter.WidthF = _reportPageContentWidth;

                    if (xrTableFooterCellRight.Controls.Contains(xrPageInfoFooter))
                    {
                        // The page info stays in the right cell only when PageNumberPosition is
                        // FirstPage; any other value removes it.
                        if (_setting.PageNumberPosition != PageCounterPositionForReport.FirstPage)
                        {
                            _ = xrTableFooterCellRight.Controls.Remove(xrPageInfoFooter);
                        }
                        else
                        {
                            if (_prepareForProtocollView == true)
                            {
                                // The protocol view writes the given numbers straight into the
                                // format string, so no placeholders are left for the page info to
                                // fill.
                                xrPageInfoFooter.TextFormatString = string.Concat(ProLocalization.resMan.GetString("Page", _setting.CultureInfoForPrinting), ": ", _protocollViewCurrentPage.Value.ToString(), " / ", _protocollViewMaxPage.Value.ToString());
                            }
                            else
                            {
                                // Same layout as the designer default "Page: {0} / {1}", but with
                                // the localized word for Page.
                                xrPageInfoFooter.TextFormatString = string.Concat(ProLocalization.resMan.GetString("Page", _setting.CultureInfoForPrinting), ": {0} / {1}");
                            }
                        }
                    }
                    #endregion GeneralPageInfo in Footer

                    #region Print Promanlicence below Footer

                    // Licence below footer keeps the ReportFooter band, whose bottom panel holds
                    // the table and bottom line, and drops the ReportHeader; the other case moves
                    // the table into the top panel and drops the ReportFooter.
                    if (_setting.ReportCollection.ReportCollectionSetting.PrintLicenceBelowFooter)
                    {
                        if (Bands.Contains(ReportHeader))
                        {
                            _ = Bands.Remove(ReportHeader);
                        }

                        // In both cases the panel that stays in use is given the name
                        // "xrPanelFooter".
                        xrPanelFooterBottom.Name = "xrPanelFooter";
                        xrPanelFooterBottom.WidthF = _reportPageContentWidth;
                    }
                    else
                    {
                        if (ReportHeader != null && Bands.Contains(ReportHeader))
                        {
                            float lYPosition = 0;

                            if (xrPanelFooterTop.Controls.Contains(xrLabelProjectAuthor))
                            {
                                // With no page info in the right cell, the author label moves into
                                // that cell, right-aligned, and the table starts at y 0; otherwise
                                // the table goes below the label.
                                if (_setting.PageNumberPosition != PageCounterPositionForReport.FirstPage && !xrTableFooterCellRight.Controls.Contains(xrPageInfoFooter))
                                {
                                    _ = xrPanelFooterTop.Controls.Remove(xrLabelProjectAuthor);
                                    xrLabelProjectAuthor.LocationF = new PointF(0, lYPosition);
                                    xrLabelProjectAuthor.WidthF = xrTableFooterCellRight.WidthF;
                                    xrLabelProjectAuthor.TextAlignment = TextAlignment.MiddleRight;
                                    _ = xrTableFooterCellRight.Controls.Add(xrLabelProjectAuthor);
                                }
                                else
                                {
                                    // With the designer label height of 5.291667, the table starts
                                    // at 5.29 and the top line at 5.29 + 13.23 = 18.52.
                                    lYPosition += xrLabelProjectAuthor.HeightF;
                                }
                            }
                            xrTableFooter.LocationF = new PointF(0, lYPosition);
                            lYPosition += xrTableFooter.HeightF;
                            xrLineTopFooter.LocationF = new PointF(0, lYPosition);
                            _ = xrPanelFooterTop.Controls.Add(xrTableFooter);
                        }

                        if (Bands.Contains(ReportFooter))
                        {
                            // Its content is now in the top panel, so the footer band would print
                            // an empty bottom panel.
                            _ = Bands.Remove(ReportFooter);
                        }

                        xrPanelFooterTop.Name = "xrPanelFooter";
                    }

                    #endregion Print Promanlicence below Footer

                    #region Remove lines if neccessary

                    // Both lines are hidden, and each panel shrinks by its own line's height
                    // (about 5.29), so no blank strip is left in their place.
                    if (_setting.ReportCollection.ReportCollectionSetting.PrintNoLineBetweenFooterAndGartetixLicence)
                    {
                        xrLineTopFooter.Visible = false;
                        xrPanelFooterTop.HeightF -= xrLineTopFooter.HeightF;
                        xrLineBottomFooter.Visible = false;
                        xrPanelFooterBottom.HeightF -= xrLineBottomFooter.HeightF;
                    }

                    #endregion

                    #region Footer Widths

                    // Measures the middle text in report units, limited to the content width; only
                    // its width is used, to size the middle cell.
                    SizeF lMeasureOriginalPageNumber = PrintingStaticMethods.MeasureStringForPrint(this._environment, xrTableFooterCellMiddle.Text, (Font)xrTableFooterCellMiddle.Font, ReportUnit, (int)_reportPageContentWidth);
                    // "DummyText" is measured only to get a line height for the page info control.
                    SizeF lMeasurePageInfo = PrintingStaticMethods.MeasureStringForPrint(this._environment, "DummyText", (Font)xrPageInfoFooter.Font, ReportUnit, (int)_reportPageContentWidth);

                    var lColWidth = _reportPageContentWidth / 2;

                    // The left cell takes half the width minus half the middle text, so the text
                    // sits centered on the page: with 1760 and a 400-wide text, left is 680 and
                    // the middle spans 680 to 1080, centered at 880.
                    xrTableFooterCellLeft.WidthF = lColWidth - (lMeasureOriginalPageNumber.Width / 2);
                    xrTableFooterCellMiddle.WidthF = lMeasureOriginalPageNumber.Width;

                    xrPageInfoFooter.HeightF = lMeasurePageInfo.Height;

                    // The page info fills the right cell from its top-left corner, so its right
                    // alignment lines up with the cell edge.
                    xrPageInfoFooter.WidthF = xrTableFooterCellRight.WidthF;
                    xrPageInfoFooter.LocationF = new PointF(0, 0);

                    #endregion

                    #region Set ReportHeader and ReportFooter Size to 0

                    // Both heights are zeroed after the content has been placed in the panels.
                    ReportHeader.HeightF = 0;
                    HeightF = 0;

                    #endregion

                    // The page width is applied again after the layout changes above.
                    PageWidth = Convert.ToInt32(_reportPageContentWidth);


                }
                catch (Exception)
                {
                    // A status that already holds an error is kept; otherwise the error is
                    // recorded before logging, and rethrow passes the exception on to the caller.
                    if (aStatus == Status_PrintEngine.Successful)
                    {
                        aStatus = Status_PrintEngine.Error_PrepareFooter;
                    }

                    this._environment.Log(ErrorLogLevel.Error, this, "Error while preparing Footer.", null);
                    throw;
                }
                #endregion
            }
            else if (Bands[BandKind.ReportHeader] != null || Bands[BandKind.ReportFooter] != null)
            {
                //Add current Page Number to PageInfo
                XRControl lPageInfo = null;
                // The report footer is searched first, and the header only when the footer has no
                // page info.
                if (Bands[BandKind.ReportFooter] != null)
                {
                    lPageInfo = PrintingStaticMethods.SearchForXRPageInfo(Bands[BandKind.ReportFooter].Controls);
                }
                if (Bands[BandKind.ReportHeader] != null && lPageInfo == null)
                {
                    lPageInfo = PrintingStaticMethods.SearchForXRPageInfo(Bands[BandKind.ReportHeader].Controls);
                }
                if (lPageInfo != null && lPageInfo is XRPageInfo)
                {
                    // Fixed numbers are used only when protocol view is requested and both page
                    // values are present; otherwise the placeholders stay.
                    if (_prepareForProtocollView == true && _protocollViewCurrentPage.HasValue == true && _protocollViewMaxPage.HasValue == true)
                    {
                        ((XRPageInfo)lPageInfo).TextFormatString = string.Concat(ProLocalization.resMan.GetString("Page", _setting.CultureInfoForPrinting), ": ", _protocollViewCurrentPage.Value.ToString(), " / ", _protocollViewMaxPage.Value.ToString());
                    }
                    else
                    {
                        ((XRPageInfo)lPageInfo).TextFormatString = string.Concat(ProLocalization.resMan.GetString("Page", _setting.CultureInfoForPrinting), ": {0} / {1}");
                    }
                }
            }

            return aStatus == Status_PrintEngine.Successful;
        }

        /// <summary>
        /// A null sub-report is ignored; otherwise any existing Detail content is replaced by the
        /// one sub-report.
        /// </summary>
        public void SetDetail(XRSubreport aSubReport)
        {
            if (aSubReport != null)
            {
                Detail.Controls.Clear();
                Detail.Controls.Add(aSubReport);
            }
        }

        /// <summary>
        /// The origin report and setting references are dropped before the designer components and
        /// the base report are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _originReport = null;
            _setting = null;
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods
    }
}

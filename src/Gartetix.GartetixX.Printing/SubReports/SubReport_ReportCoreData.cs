/*
 * Fills a cover-data subreport from template layout XML. Each label's text is a code that is
 * replaced with a value from the originating report, or is a "||"-separated list of texts from
 * which one language is picked. Labels are then resized, repositioned and hidden according to the
 * template's control dependencies. PrepareSubReport must run first: it loads any missing
 * dependencies, loads the layout, hooks BeforePrint and binds the report as the single data row.
 * The BeforePrint handler does all the filling once and leaves the remaining Empty dependencies in
 * a public list, which Dispose clears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace Gartetix.GartetixX.Printing
{
    /// <summary>
    /// The detail band of the loaded layout must contain only XRLabel controls, because BeforePrint
    /// casts every control in it to XRLabel.
    /// </summary>
    public class SubReport_ReportCoreData : XtraReport
    {
        #region Fields
        private TemplateReportCoreData _template;
        private ReportCollectionSetting _setting;
        private Report _originReport;
        /// <summary>
        /// Labels in the order BeforePrint processed them. ManageDependencies looks up dependees
        /// here by Name, so it can only see labels that are already in the list.
        /// </summary>
        private List<XRLabel> _labels = new List<XRLabel>();
        private bool _prepareForProtocollView;
        /// <summary>
        /// One-shot guard, so the filling and the dependency resolution in BeforePrint happen once
        /// even if the event is raised again.
        /// </summary>
        private bool _subReportIsSet;
        private float _protocollViewScalingFactor;
        private PrintType _printType;
        /// <summary>
        /// Working copy of the template's dependencies. ManageDependencies removes entries from it,
        /// and the copy keeps those removals off the template's own set.
        /// </summary>
        private HashSet<TemplateControlDependency> _dependencies;
        private CurrentUserEnvironment _environment;
        private IContainer components;
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;

        #endregion

        #region Properties
        /// <summary>
        /// Holds the Empty dependencies that still have a real dependee after resolution. It is
        /// filled at the end of BeforePrint and emptied by Dispose, so callers must read it before
        /// disposing.
        /// </summary>
        public List<TemplateControlDependency> DependenciesToRemoveByEmpty = new List<TemplateControlDependency>();
        #endregion

        /// <summary>
        /// aPrintSettings may be null. Then the font falls back to Arial, and every "_setting?.X ==
        /// true" check is false, so the labels guarded by those flags are hidden.
        /// </summary>
        public SubReport_ReportCoreData(CurrentUserEnvironment aEnvironment, TemplateReportCoreData aTemplateReportCoreData, Report aOriginReport, PrintType aPrintType, ReportCollectionSetting aPrintSettings = null, bool aPrepareForProtocollView = false, float aProtocollViewScalingFactor = 1f)
        {
            InitializeComponent();
            _environment = aEnvironment;
            _template = aTemplateReportCoreData;
            _originReport = aOriginReport;
            _setting = aPrintSettings;
            _prepareForProtocollView = aPrepareForProtocollView;
            _protocollViewScalingFactor = aProtocollViewScalingFactor;
            _printType = aPrintType;
        }

        /// <summary>
        /// Must be called before printing. aStatus is always Pass, and the method returns true
        /// whenever it does not throw. Calling it twice hooks BeforePrint twice, but the
        /// _subReportIsSet guard makes the second run return at once.
        /// </summary>
        public bool PrepareSubReport(Entities aContext, out Status_PrintEngine aStatus)
        {
            aStatus = Status_PrintEngine.Pass;

            // Dependencies are queried only when the template has none yet. The query result is
            // copied into a HashSet right away, so aContext is needed only during this call.
            if (_template.TemplateControlDependencies == null || (_template.TemplateControlDependencies != null && !_template.TemplateControlDependencies.Any()))
            {
                _template.TemplateControlDependencies = new HashSet<TemplateControlDependency>(aContext.TemplateControlDependencies.Where(s => s.TemplateReportCoreDataID == _template.TemplateReportCoreDataID));
            }

            try
            {
                // The template XML is parsed and written into a memory stream because
                // LoadLayoutFromXml reads a stream. LoadXml throws on malformed XML, which the
                // catch below logs and rethrows.
                using (MemoryStream lCodeReportMemoryStream = new MemoryStream())
                {
                    using (XmlWriter xmlReportFile = XmlWriter.Create(lCodeReportMemoryStream))
                    {
                        XmlDocument xmlReport = new XmlDocument();
                        xmlReport.LoadXml(_template.TemplateXML);
                        xmlReport.WriteTo(xmlReportFile);
                        // Flush moves the writer's buffered output into the stream, and the
                        // position is reset to 0. Without both steps the layout loader would read
                        // an empty or partial document.
                        xmlReportFile.Flush();
                        lCodeReportMemoryStream.Position = 0;
                        LoadLayoutFromXml(lCodeReportMemoryStream, false);
                    }
                }

                BeforePrint += SubReport_ReportCoreData_BeforePrint;
            }
            catch (Exception)
            {
                _environment.Log(ErrorLogLevel.Error, this, "Error while preparing ReportCoreData", null);
                throw;
            }

            // The originating report becomes the single data row for the subreport's bindings.
            DataSource = new List<Report>() { _originReport };

            return true;
        }

        private void SubReport_ReportCoreData_BeforePrint(object sender, CancelEventArgs e)
        {
            // The first run sets _subReportIsSet, so later raises of the event change nothing.
            if (_subReportIsSet)
                return;

            _dependencies = new HashSet<TemplateControlDependency>(_template.TemplateControlDependencies);

            // Falls back to Arial when no settings are given or the cover font name is blank.
            string lReportCoreDataFont = string.IsNullOrWhiteSpace(_setting?.Font_Cover_FontName) ? "Arial" : _setting.Font_Cover_FontName;

            //set config to controls
            foreach (XRLabel lControl in Bands[BandKind.Detail].Controls)
            {
                // In protocol view only the font size and the Y position are scaled; X is
                // unchanged. With a factor of 0.5, a 10pt label at Y 200 becomes 5pt at Y 100.
                if (_prepareForProtocollView)
                {
                    lControl.Font = new DXFont(lControl.Font.Name, lControl.Font.Size * _protocollViewScalingFactor, lControl.Font.Style);
                    lControl.LocationF = new PointF(lControl.LocationF.X, lControl.LocationF.Y * _protocollViewScalingFactor);
                }

                // Runs after the protocol scaling, so it builds on the already scaled size.
                // Calibri gets 2 points extra: a 10pt label becomes 12pt Calibri, while Arial
                // stays at 10pt.
                if (_template.DefaultTemplate)
                {
                    int lAddFontSize = lReportCoreDataFont == "Calibri" ? 2 : 0;
                    lControl.Font = new DXFont(lReportCoreDataFont, lControl.Font.SizeInPoints + lAddFontSize, lControl.Font.Style, DXGraphicsUnit.Point);
                }

                // When set, an apostrophe is prepended to the text below. Only three date cases
                // set it, and only when printing a meeting.
                bool lIsSpecialLabelWithInverseOrder = false;
                string lCountryCode;
                string lCountryName;

                // The label's design-time text acts as the key. A matching case overwrites it with
                // report data, and null-conditional chains yield null when any link is missing,
                // which hides the label later.
                switch (lControl.Text)
                {
                    case "10101040000":
                        if (_setting?.PrintProjectShortOnCover == true) lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectLong;
                        else lControl.Visible = false;
                        break;

                    case "10101060000":
                        if (_setting?.PrintProjectDescriptionOnCover == true) lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectDescription;
                        else lControl.Visible = false;
                        break;

                    case "10400000000":
                        lControl.Text = _originReport?.ReportCollection?.GlobalReportTitle;
                        break;

                    case "10101050000":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectDescriptionBrief;
                        break;

                    case "10101020000":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectCodeOfClient;
                        break;

                    case "10101030000":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectCodeOfClient;
                        break;

                    case "10301000000":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.Client?.CompanyShort;
                        break;

                    case "10302000000":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.Client?.CompanyLong;
                        break;

                    case "10303000000":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.Client?.CompanyAddress;
                        break;

                    case "10401000000":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectAuthor?.CompanyShort;
                        break;

                    case "10402000000":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectAuthor?.CompanyLong;
                        break;

                    case "10403000000":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectAuthor?.CompanyAddress;
                        break;

                    case "10201020100":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectAuthor?.CompanyShort;
                        break;

                    case "10201020200":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectAuthor?.CompanyLong;
                        break;

                    case "10300000000":
                        lControl.Text = _originReport?.ReportCollection?.CollectionLong;
                        break;

                    case "10100000000":
                        lControl.Text = _originReport?.ReportCollection?.CollectionShort;
                        break;

                    case "20101000000":
                        lControl.Text = _originReport.ReportCode;
                        break;

                    case "20103060000":
                        lControl.Text = _originReport.ReportCreationDateAsShortDateTimeString;
                        if (_printType == PrintType.Meeting) lIsSpecialLabelWithInverseOrder = true;
                        break;

                    case "20103010000":
                        lControl.Text = _originReport.MeetingDateAsShortDateTimeString;
                        if (_printType == PrintType.Meeting) lIsSpecialLabelWithInverseOrder = true;
                        break;

                    case "20103030000":
                        lControl.Text = _originReport.MeetingDateTimeFromAsShortTimeString;
                        break;

                    case "20103040000":
                        lControl.Text = _originReport.MeetingDateTimeTillAsShortTimeString;
                        break;

                    case "20106010000":
                        lControl.Text = _originReport.MeetingPlace;
                        break;

                    case "20106020000":
                        lControl.Text = _originReport.MeetingPlace;
                        break;

                    case "20106020100":
                    case "20106020300":
                        // Both codes print the same company address, or an empty string when the
                        // report has no company.
                        lControl.Text = _originReport.Company != null ? _originReport.Company.CompanyAddress : string.Empty;
                        break;

                    case "20106020200":
                        // Builds "Country-Postal City" and leaves out the parts that are blank.
                        // Country "AT", postal "1010" and city "Wien" give "AT-1010 Wien"; with no
                        // country the result is "1010 Wien". The text stays empty when there is no
                        // company.
                        lControl.Text = string.Empty;

                        string companyCountry = string.Empty;
                        string companyPostalCode = string.Empty;

                        if (_originReport.Company != null)
                        {
                            if (!string.IsNullOrWhiteSpace(_originReport.Company.CompanyCountry))
                            {
                                companyCountry = $"{_originReport.Company.CompanyCountry}-";
                            }

                            if (!string.IsNullOrWhiteSpace(_originReport.Company.CompanyPostalCode))
                            {
                                companyPostalCode = $"{_originReport.Company.CompanyPostalCode} ";
                            }

                            lControl.Text = $"{companyCountry}{companyPostalCode}{_originReport.Company.CompanyCity}";
                        }

                        break;

                    case "20106020400":
                        lControl.Text = _originReport.Company != null ? _originReport.Company.CompanyPostalCode : string.Empty;
                        break;

                    case "20106020500":
                        lControl.Text = _originReport.Company != null ? _originReport.Company.CompanyCity : string.Empty;
                        break;

                    case "20106020600":
                        lControl.Text = _originReport.Company != null ? _originReport.Company.CompanyCountry : string.Empty;
                        break;

                    case "20106020700":
                        lCountryCode = _originReport.Company != null ? _originReport.Company.CompanyCountry : string.Empty;
                        lCountryName = string.Empty;

                        // The country name is looked up only for a non-blank code; otherwise the
                        // label text is empty.
                        if (!string.IsNullOrWhiteSpace(lCountryCode))
                        {
                            lCountryName = ProLocalization.GetCountryNameByCode(lCountryCode);
                        }
                        
                        lControl.Text = lCountryName;
                        break;

                    case "20102000000":
                        lControl.Text = _originReport.ReportSubject;
                        break;

                    case "10101010000":
                        lControl.Text = _originReport?.ReportCollection?.Folder?.Project?.ProjectShort;
                        break;

                    case "20107010000":
                        lControl.Text = _originReport.DocumentNumberInPlainText(null, null, null, null, null, null);
                        break;

                    #region Meeting Leader

                    case "20104020100":
                        lControl.Text = _originReport.MeetingLeader?.EmployeeShort;
                        break;

                    case "20104020200":
                        lControl.Text = _originReport.MeetingLeader?.EmployeeLongName;
                        break;

                    case "20104010100":
                        // Only the employee is null-checked here, so an employee without
                        // CompanyProjectData throws.
                        lControl.Text = _originReport.MeetingLeader?.CompanyProjectData.CompanyShort;
                        break;

                    case "20104010200":
                        lControl.Text = _originReport.MeetingLeader?.CompanyProjectData.CompanyLong;
                        break;

                    #endregion Meeting Leader

                    #region Author

                    case "20105020100":
                        lControl.Text = _originReport.Author?.EmployeeShort;
                        break;

                    case "20105020200":
                        lControl.Text = _originReport.Author?.EmployeeLongName;
                        break;

                    case "20105010100":
                        lControl.Text = _originReport.Author?.CompanyProjectData.CompanyShort;
                        break;

                    case "20105010200":
                        lControl.Text = _originReport.Author?.CompanyProjectData.CompanyLong;
                        break;

                    case "20105020500":
                        lControl.Text = _originReport.AuthorSign;
                        break;

                    case "20107030000":
                        lControl.Text = _originReport.OutgoingMailCode;
                        break;

                    #endregion Author

                    #region Follow Up Meeting

                    case "20201000000":
                        lControl.Text = _originReport.FollowUpMeetingReportSubject;
                        break;

                    case "20202010000":
                        lControl.Text = _originReport.FollowUpMeetingDateAsShortDateTimeString;
                        if (_printType == PrintType.Meeting) lIsSpecialLabelWithInverseOrder = true;
                        break;

                    case "20202020000":
                        lControl.Text = _originReport.FollowUpMeetingDateTimeFromAsShortTimeString;
                        break;

                    case "20202030000":
                        lControl.Text = _originReport.FollowUpMeetingDateTimeTillAsShortTimeString;
                        break;

                    case "20203010000":
                        lControl.Text = _originReport.FollowUpMeetingMeetingPlace;
                        break;

                    case "20203020100":
                    case "20203020200":
                    case "20203020300":
                        lControl.Text = _originReport.FollowUpMeetingCompany != null ? _originReport.FollowUpMeetingCompany.CompanyAddress : string.Empty;
                        break;

                    case "20203020400":
                        lControl.Text = _originReport.FollowUpMeetingCompany != null ? _originReport.FollowUpMeetingCompany.CompanyPostalCode : string.Empty;
                        break;

                    case "20203020500":
                        lControl.Text = _originReport.FollowUpMeetingCompany != null ? _originReport.FollowUpMeetingCompany.CompanyCity : string.Empty;
                        break;

                    case "20203020600":
                        lControl.Text = _originReport.FollowUpMeetingCompany != null ? _originReport.FollowUpMeetingCompany.CompanyCountry : string.Empty;
                        break;

                    case "20203020700":
                        lCountryCode = _originReport.FollowUpMeetingCompany != null ? _originReport.FollowUpMeetingCompany.CompanyCountry : string.Empty;
                        lCountryName = string.Empty;

                        if (!string.IsNullOrWhiteSpace(lCountryCode))
                        {
                            lCountryName = ProLocalization.GetCountryNameByCode(lCountryCode);
                        }

                        lControl.Text = lCountryName;
                        break;

                    #endregion Follow Up Meeting

                    default:
                        // Labels without a code hold alternative texts separated by "||", indexed
                        // by the collection's print language. "Datum || Date" with language 1
                        // gives "Date". An index past the end gives "", which hides the label.
                        // This path needs ReportCollection and its setting to be non-null.
                        int lLanguageOrder = (int)_originReport.ReportCollection.ReportCollectionSetting.PrintLanguage;
                        string[] lLanguages = lControl.Text.Split(new[] { "||" }, StringSplitOptions.None);
                        lControl.Text = lLanguages.Length > lLanguageOrder ? lLanguages[lLanguageOrder].Trim() : "";
                        break;
                }

                // In protocol view, blank labels get a fixed placeholder text instead of being
                // hidden, so they stay visible. The apostrophe prefix applies only when the
                // placeholder did not.
                if (_prepareForProtocollView && string.IsNullOrWhiteSpace(lControl.Text))
                {
                    lControl.Text = @"§!Empty|Empty|Empty!§";
                }
                else if(lIsSpecialLabelWithInverseOrder)
                {
                    lControl.Text = "'" + lControl.Text;
                }


                #region Process dependency for current Control

                // Here only dependencies whose Dependee is "Label#-1" are handled, against the
                // page itself. Dependencies on other labels are left to ManageDependencies.
                var lDependenciesPerLabel = _dependencies.Where(s => s.Dependant == lControl.Name && s.Dependee == "Label#-1");
                TemplateControlDependency lDependency;
                
                // Width rules run first, so the right alignment below uses the adjusted width. The
                // stored widths are scaled by 10 into report units, and MaxWidth must have a
                // value. With MinWidth 20 the floor is 200: a measured width of 150 gives 200, and
                // a measured width of 320 stays 320.
                lDependency = lDependenciesPerLabel.FirstOrDefault(s => s.DependancyType == Gartetix7TemplateControlDependencyType.WidthBecauseOfText);
                if (lDependency != null)
                {
                    var textWidth = PrintingStaticMethods.MeasureStringForPrint(_environment, lControl.Text, (Font)lControl.Font, ReportUnit, (int)lDependency.MaxWidth.Value * 10).Width;
                    var lMinWidth = (int)(lDependency.MinWidth * 10);

                    if (textWidth < lMinWidth)
                        lControl.WidthF = lMinWidth;
                    else
                        lControl.WidthF = textWidth;
                }
                
                lDependency = lDependenciesPerLabel.FirstOrDefault(s => s.DependancyType == Gartetix7TemplateControlDependencyType.VerticalTop);
                if (lDependency != null)
                {
                    lControl.LocationF = new DevExpress.Utils.PointFloat(lControl.LocationF.X, 0);
                    lControl.AnchorVertical = VerticalAnchorStyles.Top;
                }
                
                lDependency = lDependenciesPerLabel.FirstOrDefault(s => s.DependancyType == Gartetix7TemplateControlDependencyType.VerticalDown);
                if (lDependency != null)
                {
                    // Places the label flush with the page bottom: a page height of 2794 and a
                    // label height of 50 give Y 2744.
                    lControl.LocationF = new DevExpress.Utils.PointFloat(lControl.LocationF.X, PageHeight - lControl.HeightF);
                    lControl.AnchorVertical = VerticalAnchorStyles.Bottom;
                }
                
                lDependency = lDependenciesPerLabel.FirstOrDefault(s => s.DependancyType == Gartetix7TemplateControlDependencyType.HorizontalLeft);
                if (lDependency != null)
                {
                    lControl.LocationF = new DevExpress.Utils.PointFloat(0, lControl.LocationF.Y);
                    lControl.AnchorHorizontal = HorizontalAnchorStyles.Left;
                }
                
                // Runs after the left rule, so if both rules exist the label ends up
                // right-aligned. A page width of 1760 and a label width of 300 give X 1460.
                lDependency = lDependenciesPerLabel.FirstOrDefault(s => s.DependancyType == Gartetix7TemplateControlDependencyType.HorizontalRight);
                if (lDependency != null)
                {
                    lControl.LocationF = new DevExpress.Utils.PointFloat(PageWidth - lControl.WidthF, lControl.LocationF.Y);
                    lControl.AnchorHorizontal = HorizontalAnchorStyles.Right;
                }

                _labels.Add(lControl);

                // This is true only after the last detail label has been added, so label-to-label
                // dependencies are resolved once, with every dependee known. Each pass counts the
                // labels that changed, and passes repeat until a full pass changes nothing.
                if (_labels.Count == Bands[BandKind.Detail].Controls.Count)
                {
                    int lManagedDependency = 1;
                    while (lManagedDependency > 0)
                    {
                        lManagedDependency = 0;
                        foreach (XRLabel lLabel in _labels)
                        {
                            lManagedDependency += ManageDependencies(lLabel);
                        }
                    }
                }

                // Runs for each label after its own step. For the last label it runs after the
                // dependency passes, so clearing done there is also reflected.
                if (string.IsNullOrWhiteSpace(lControl.Text))
                {
                    lControl.Visible = false;
                }

                #endregion Process dependency for current Control
            }

            // Only Empty dependencies that were not triggered remain here; the triggered ones were
            // already removed from _dependencies by ManageDependencies.
            DependenciesToRemoveByEmpty.AddRange(_dependencies.Where(s => s.DependancyType == Gartetix7TemplateControlDependencyType.Empty && s.Dependee != "Label#-1"));

            _subReportIsSet = true;
        }

        /// <summary>
        /// Applies the label-to-label dependencies of one label and returns how many changes it
        /// made. A zero result from every label ends the loop in BeforePrint, so a change is
        /// counted only when something really moved or was removed.
        /// </summary>
        private int ManageDependencies(XRLabel aControl)
        {
            int lCounter = 0;

            var lDependencies = _dependencies.Where(s => s.Dependant == aControl.Name && s.Dependee != "Label#-1");

            if (lDependencies.Any())
            {
                DevExpress.Utils.PointFloat lPoint = new DevExpress.Utils.PointFloat(0, 0);

                var lDependency = lDependencies.FirstOrDefault(s => s.DependancyType == Gartetix7TemplateControlDependencyType.HorizontalShiftRightSideByText);
                if (lDependency != null)
                {
                    var lDependee = _labels.FirstOrDefault(s => s.Name == lDependency.Dependee);
                    if (lDependee != null)
                    {
                        int lDistance = 0;
                        if (lDependency.Distance.HasValue)
                            lDistance = (int)(lDependency.Distance.Value * 10);

                        // Puts the label to the right of its dependee at the same Y. For example,
                        // dependee X 100, width 300 and distance 2 give X 100 + 300 + 20 = 420.
                        lPoint = new DevExpress.Utils.PointFloat(lDependee.LocationF.X + lDependee.WidthF + lDistance, lDependee.LocationF.Y);

                        // Counting only a real move lets the repeat loop stop once every position
                        // is stable.
                        if (lPoint.X != aControl.LocationF.X || lPoint.Y != aControl.LocationF.Y)
                        {
                            aControl.LocationF = lPoint;
                            lCounter++;
                        }
                    }
                }

                // Collects the names of the labels this one depends on through Empty rules. Names
                // with no matching label are ignored, and if none match, nothing happens.
                var lNotPrintDependencies = lDependencies.Where(s => s.Dependant == aControl.Name && s.DependancyType == Gartetix7TemplateControlDependencyType.Empty).Select(s => s.Dependee);
                var lDependeeLabels = _labels.Where(s => lNotPrintDependencies.Contains(s.Name));
                // Fires only when every matched dependee has blank text. All of this label's
                // remaining dependencies are then removed, so the rule cannot fire again in a
                // later pass.
                if (lDependeeLabels.Any() && lDependeeLabels.All(s => s == null || (string.IsNullOrWhiteSpace(s.Text) && aControl.Text != null)))
                {
                    _dependencies.RemoveWhere(s => s.Dependant == aControl.Name);
                    // Drops the first expression binding so that data binding cannot refill the
                    // label after it has been cleared.
                    aControl.ExpressionBindings.Remove(aControl.ExpressionBindings.FirstOrDefault());

                    // In protocol view the label keeps its text and visibility; the change is
                    // still counted.
                    if (!_prepareForProtocollView)
                    {
                        aControl.Text = null;
                        aControl.Visible = false;
                    }

                    lCounter++;
                }
            }

            return lCounter;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only clears the working copies and drops the references. The template's own
            // dependency set and the report objects are left as they are.
            _template = null;
            _setting = null;
            _originReport = null;

            if (_labels != null)
            {
                _labels.Clear();
            }

            if (_dependencies != null)
            {
                _dependencies.Clear();
            }

            if (DependenciesToRemoveByEmpty != null)
            {
                DependenciesToRemoveByEmpty.Clear();
            }

            // Designer components are disposed only on explicit disposal, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 5.22917F;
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
            // SubReport_ReportCoreData
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
            this.PageHeight = 2794;
            this.PageWidth = 1760;
            this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.1";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion
    }
}

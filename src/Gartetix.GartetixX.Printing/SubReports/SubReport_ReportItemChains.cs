/*
 * Builds a DevExpress sub-report that prints a list of report items, or, nested inside itself, the
 * child items of one item. PrepareSubReport loads the layout from the template XML and adds
 * style-sheet entries for closed, historic and per-status formatting. It then localizes the
 * page-header texts, nests historic and current content sub-reports plus a child-chain copy of
 * this class, and inserts spacing, separator and background panels. At print time the report's
 * BeforePrint handler picks the rows and restacks the controls by name. The label BeforePrint
 * handlers apply per-row formatting, table-of-contents bookmarks and status styles, and they share
 * snapshots in _xrControlStylesForRestore.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Tools;
using System.ComponentModel;
using DevExpress.Export;
using DevExpress.XtraPrinting;
using System.Linq;
using DevExpress.XtraRichEdit;
using DevExpress.XtraReports.Expressions;

namespace Gartetix.GartetixX.Printing
{
    /// <summary>
    /// One level of report items. A ReportItem instance can host a second instance of type
    /// ReportItemChain that uses the same template and prints the children of the current row. The
    /// nested instance does not create another level, because it removes its own child-chain
    /// sub-report control.
    /// </summary>
    public class SubReport_ReportItemChains : XtraReport
    {
        #region Private Fields

        /// <summary>
        /// Its TemplateXML supplies the layout. Its TemplateReportItem and TemplateInvolved lists
        /// are searched by XRReportReportItemType for the content sub-reports. The same object is
        /// handed unchanged to the nested chain instance.
        /// </summary>
        public TemplateReportItemChain Template;
        /// <summary>
        /// Print settings. PrepareSubReport reads it without a null check when it builds the
        /// closed-item style, so the layout stage needs it non-null even though the constructor
        /// parameter defaults to null.
        /// </summary>
        private ReportCollectionSetting _setting;
        /// <summary>
        /// The report being printed. Its ReportID separates current content from historic content
        /// and marks the elements that SetNewItemHighlight handles. Its PredecessorID feeds
        /// ApplyNewContentStyling.
        /// </summary>
        private Report _originReport;
        /// <summary>
        /// The level this instance renders. ReportItemChain removes the page header, uses the
        /// sub-item fonts and takes its rows from the master row. ReportItem gets the separator
        /// line and may nest a chain.
        /// </summary>
        private XRReportReportItemType _reportItemType;
        /// <summary>
        /// Only forwarded to the nested sub-report constructors.
        /// </summary>
        private bool _useProgress = false;
        /// <summary>
        /// Rows bound as DataSource at the end of PrepareSubReport, after sorting and removal of
        /// deleted rows. It is null for the nested chain instance, which receives its rows in its
        /// BeforePrint handler instead.
        /// </summary>
        private List<ReportItem> _reportItemDataSource;
        /// <summary>
        /// Width of the spacing panel and of the short-text background panel. It is also forwarded
        /// to the nested chain instance.
        /// </summary>
        private float _pageContentWidth = 0;
        /// <summary>
        /// Compared against PrintType.ProtocollWord to decide whether the short-text background
        /// panel is added.
        /// </summary>
        private PrintType _printType;
        /// <summary>
        /// Closed-item look, built in PrepareSubReport from the Font_ClosedItem_* settings and
        /// applied by SetCompletedOrHistoricFormat when a row's status type is Closed.
        /// </summary>
        private XRControlStyle _xrControlStyle_Completed;
        /// <summary>
        /// Historic-content look, built from the Font_ItemHistoryContent_* settings.
        /// SetCompletedOrHistoricFormat applies it to FormerVersionContent rows and to
        /// CurrentContent rows that belong to another report.
        /// </summary>
        private XRControlStyle _xrControlStyle_Historic;
        /// <summary>
        /// Only forwarded to the SubReport_ReportItem content sub-reports.
        /// </summary>
        private RichEditDocumentServer _docServer;

        /// <summary>
        /// Store BookmarkControls traceable by ReportItemID or RootID
        /// </summary>
        internal Dictionary<int, XRControl> BookmarkControls = new Dictionary<int, XRControl>();

        /// <summary>
        /// Maps each page-header label name to its final, possibly localized, text. Dictionary.Add
        /// throws on a duplicate key, so header label names must be unique and PrepareSubReport can
        /// fill this only once per instance.
        /// </summary>
        public Dictionary<string, string> TableRowHeaderTexts = new Dictionary<string, string>();

        /// <summary>
        /// Copied from the current-content sub-report after it is prepared. It stays at (0,0) when
        /// no current-content sub-report is built.
        /// </summary>
        public PointF ContentPointForInvolvedSubReport;

        /// <summary>
        /// Store control-Style traceable by ControlName
        /// </summary>
        private Dictionary<string, XRControlStyle> _xrControlStylesForRestore = new Dictionary<string, XRControlStyle>();

        /// <summary>
        /// An 8-point font in the text-and-header font family, set on every direct child of the
        /// header panel. It stays null when the template has no page header or no header panel.
        /// </summary>
        internal Font HeaderFont;

        /// <summary>
        /// True when the origin report has a predecessor, or when the settings ask for highlighting
        /// even on a first report. It is set for non-empty data in PrepareSubReport, and again in
        /// BeforePrint for chains that have children.
        /// </summary>
        internal bool ApplyNewContentStyling = false;

        /// <summary>
        /// When true, PrepareSubReport skips the nested chain sub-report, lXrLabel_BeforePrint
        /// skips the root creation date, and status labels are not blanked. The value is also
        /// forwarded to nested sub-reports.
        /// </summary>
        bool _prepareForProtocollView;
        /// <summary>
        /// Only forwarded to nested sub-reports.
        /// </summary>
        bool _showEmptyAttributes;

        /// <summary>
        /// Used for logging and passed to the PrintingStaticMethods measuring and bookmark helpers.
        /// </summary>
        CurrentUserEnvironment _environment;

        /// <summary>
        /// Container that owns objectDataSourceReportItem. It is disposed only when Dispose runs
        /// with disposing true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        /// <summary>
        /// Typed to ReportItem by InitializeComponent. PrepareSubReport later replaces it as
        /// DataSource with the row list.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSourceReportItem;
        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Only stores the arguments. No layout is loaded until PrepareSubReport runs.
        /// InitializeComponent runs first, creating the detail and margin bands and hooking the
        /// report's BeforePrint handler.
        /// </summary>
        public SubReport_ReportItemChains(CurrentUserEnvironment aEnvironment, RichEditDocumentServer aDocServer, TemplateReportItemChain aTemplate, List<ReportItem> aReportItemDatasource, XRReportReportItemType aReportItemType, Report aOriginReport, bool aUseProgress, float aPageContentWidth, PrintType aPrintType, ReportCollectionSetting aSetting = null,
            bool aPrepareForProtocollView = false, bool aShowEmptyAttributes = false)
        {
            // Creates the default bands and the object data source, and attaches
            // SubReport_ReportItemChains_BeforePrint.
            InitializeComponent();

            _environment = aEnvironment;
            Template = aTemplate;
            _reportItemDataSource = aReportItemDatasource;
            _originReport = aOriginReport;
            _setting = aSetting;
            _reportItemType = aReportItemType;
            _useProgress = aUseProgress;
            _prepareForProtocollView = aPrepareForProtocollView;
            _showEmptyAttributes = aShowEmptyAttributes;

            _pageContentWidth = aPageContentWidth;
            _printType = aPrintType;

            _docServer = aDocServer;

        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Returns true on success, and aStatus remains None unless a stage fails. Sorting and
        /// layout failures set aStatus, are logged and are rethrown. A failure while building the
        /// status styles returns false instead. Nested PrepareSubReport calls write into the same
        /// out parameter, so the final value comes from the last nested call that ran.
        /// </summary>
        public bool PrepareSubReport(out Gartetix.GartetixX.Data.Status_PrintEngine aStatus)
        {
            // Reset before any stage runs, so a caller sees None when every stage succeeds.
            aStatus = Gartetix.GartetixX.Data.Status_PrintEngine.None;

            #region get Data for ReportItemDataSource

            try
            {
                // For a null or empty list the rows are left as they are, and
                // ApplyNewContentStyling keeps its false default.
                if (_reportItemDataSource != null)
                {
                    if (_reportItemDataSource.Any())
                    {
                        // Both branches drop deleted rows and produce a new list. With
                        // ReportItemValue sorting, rows with SortingNumber 2 and 1 come out as 1
                        // then 2 whatever their ReportCode. Otherwise rows order by ReportCode,
                        // then ReportItemCode.
                        if (_setting.ItemSortingForReport == ItemSortingForReport.ReportItemValue)
                        {
                            this._reportItemDataSource = _reportItemDataSource.Where(s => !s.IsDeleted).OrderBy(s => s.SortingNumber).ThenBy(s => s.ReportCode).ToList();
                        }
                        else
                        {
                            this._reportItemDataSource = _reportItemDataSource.Where(s => !s.IsDeleted).OrderBy(s => s.ReportCode).ThenBy(s => s.ReportItemCode).ToList();
                        }

                        // _originReport is dereferenced here, so it must be set whenever the row
                        // list is non-empty.
                        ApplyNewContentStyling = _originReport.PredecessorID != null || (_setting != null && _setting.HighlightNewContentEvenIfItsTheFirstReport);
                    }
                }
            }
            catch (Exception)
            {
                // The exception object is not passed to the logger. Only the message and
                // CommitReportData reach the caller before the rethrow.
                ErrorLogger.StaticLogger.Log(ErrorLogLevel.Critical, this, "Error while fetching Data for ReportItemDataSource.", null);
                aStatus = Gartetix.GartetixX.Data.Status_PrintEngine.CommitReportData;
                throw;
            }

            #endregion

            #region set Report Item Content

            try
            {
                #region LoadLayoutFromXml

                // Writes TemplateXML through an XmlDocument into a memory stream so
                // LoadLayoutFromXml can read it. Malformed XML makes LoadXml throw, and the outer
                // catch reports CommitReportContentFormatting.
                using (System.IO.MemoryStream lms = new System.IO.MemoryStream())
                {
                    using (System.Xml.XmlWriter lwr = System.Xml.XmlWriter.Create(lms))
                    {
                        System.Xml.XmlDocument ldoc = new System.Xml.XmlDocument();

                        ldoc.LoadXml(Template.TemplateXML);
                        ldoc.WriteTo(lwr);
                        // Flushing pushes the buffered XML into the stream before it is rewound
                        // and read.
                        lwr.Flush();
                        // Rewinds to the start. Without this the loader would begin reading at the
                        // end of the data just written.
                        lms.Position = 0;
                        this.LoadLayoutFromXml(lms, false);
                    }
                }

                #endregion

                #region set XRControlStyles for Report(if Item is IsClosed or IsInHistory)

                // Starts from a new style's default font flags. Each Font_ClosedItem flag can only
                // switch its flag on, never off, so a default that is already bold stays bold.
                _xrControlStyle_Completed = new XRControlStyle();
                _xrControlStyle_Completed.ForeColor = _setting.Font_ClosedItem_ForeColor;

                var lReportItemCompleted_Bold = _xrControlStyle_Completed.Font.Bold;
                var lReportItemCompleted_Italic = _xrControlStyle_Completed.Font.Italic;
                var lReportItemCompleted_Underline = _xrControlStyle_Completed.Font.Underline;

                if (_setting.Font_ClosedItem_Bold || _setting.Font_ClosedItem_Italic || _setting.Font_ClosedItem_Underline)
                {
                    if (!lReportItemCompleted_Bold && _setting.Font_ClosedItem_Bold)
                    {
                        lReportItemCompleted_Bold = true;
                    }
                    if (!lReportItemCompleted_Italic && _setting.Font_ClosedItem_Italic)
                    {
                        lReportItemCompleted_Italic = true;
                    }
                    if (!lReportItemCompleted_Underline && _setting.Font_ClosedItem_Underline)
                    {
                        lReportItemCompleted_Underline = true;
                    }
                }


                // Name comes from the style's default font, size from Font_ClosedItem_Size, and
                // the flags from the merge above. The fixed style name is what the StyleSheet
                // entry is registered under.
                _xrControlStyle_Completed.Font = CacheManager.CheckFontCache(_xrControlStyle_Completed.Font.Name, _setting.Font_ClosedItem_Size, lReportItemCompleted_Bold, lReportItemCompleted_Italic, lReportItemCompleted_Underline, false, 1);
                _xrControlStyle_Completed.Name = "xrControlStyleReportItemCompleted";
                this.StyleSheet.Add(_xrControlStyle_Completed);

                // Same merge as the closed-item style, driven by the Font_ItemHistoryContent
                // settings.
                _xrControlStyle_Historic = new XRControlStyle();
                _xrControlStyle_Historic.ForeColor = _setting.Font_ItemHistoryContent_ForeColor;

                var lReportItemHistoric_Bold = _xrControlStyle_Historic.Font.Bold;
                var lReportItemHistoric_Italic = _xrControlStyle_Historic.Font.Italic;
                var lReportItemHistoric_Underline = _xrControlStyle_Historic.Font.Underline;

                if (_setting.Font_ItemHistoryContent_Bold || _setting.Font_ItemHistoryContent_Italic || _setting.Font_ItemHistoryContent_Underline)
                {
                    if (!lReportItemHistoric_Bold && _setting.Font_ItemHistoryContent_Bold)
                    {
                        lReportItemHistoric_Bold = true;
                    }
                    if (!lReportItemHistoric_Italic && _setting.Font_ItemHistoryContent_Italic)
                    {
                        lReportItemHistoric_Italic = true;
                    }
                    if (!lReportItemHistoric_Underline && _setting.Font_ItemHistoryContent_Underline)
                    {
                        lReportItemHistoric_Underline = true;
                    }
                }

                _xrControlStyle_Historic.Font = CacheManager.CheckFontCache(_xrControlStyle_Historic.Font.Name, _setting.Font_ItemHistoryContent_Size, lReportItemHistoric_Bold, lReportItemHistoric_Italic, lReportItemHistoric_Underline, false, 1);
                _xrControlStyle_Historic.Name = "xrControlStyleReportItemHistoric";
                this.StyleSheet.Add(_xrControlStyle_Historic);

                #endregion

                #region UpdateLabelsInPageHeader

                XRPanel lxrPanelPageHeader_HeaderPanel = null;


                // Only templates with a page-header band get localized header texts. The band is
                // hidden afterwards in every case, and GetAndRemoveItemPageHeaderBand can later
                // detach it.
                if (Bands[BandKind.PageHeader] != null)
                {
                    lxrPanelPageHeader_HeaderPanel = Bands[BandKind.PageHeader].FindControl("xrPanelReportItemPageHeader_HeaderPanel", true) as XRPanel;

                    #region GetReferences
                    if (lxrPanelPageHeader_HeaderPanel != null)
                    {
                        XRLabel lxrLabel_ReportItemPageHeader_LabelVersion = lxrPanelPageHeader_HeaderPanel.FindControl("xrLabelReportItemPageHeader_LabelVersion", true) as XRLabel;
                        XRLabel lxrLabel_ReportItemPageHeader_LabelShort = lxrPanelPageHeader_HeaderPanel.FindControl("xrLabelReportItemPageHeader_LabelShort", true) as XRLabel;
                        XRLabel lxrLabel_ReportItemPageHeader_LabelIsResponsible = lxrPanelPageHeader_HeaderPanel.FindControl("xrLabelReportItemPageHeader_LabelIsResponsible", true) as XRLabel;
                        XRLabel lxrLabel_ReportItemPageHeader_LabelInvolved = lxrPanelPageHeader_HeaderPanel.FindControl("xrLabelReportItemPageHeader_LabelInvolved", true) as XRLabel;
                        XRLabel lxrLabel_ReportItemPageHeader_LabelDueDate = lxrPanelPageHeader_HeaderPanel.FindControl("xrLabelReportItemPageHeader_LabelDueDate", true) as XRLabel;
                        XRLabel lxrLabel_ReportItemPageHeader_LabelAttributeShort = lxrPanelPageHeader_HeaderPanel.FindControl("xrLabelReportItemPageHeader_LabelAttributeShort", true) as XRLabel;
                        XRLabel lxrLabel_ReportItemPageHeader_LabelAttributeLong = lxrPanelPageHeader_HeaderPanel.FindControl("xrLabelReportItemPageHeader_LabelAttributeLong", true) as XRLabel;
                        #endregion

                        // Fixed at 8 points. Only the family comes from
                        // Font_TextAndHeader_FontName.
                        HeaderFont = CacheManager.CheckFontCache(_setting.Font_TextAndHeader_FontName, 8, false, false, false, false, 1);

                        // Covers only the panel's direct children. Labels nested deeper keep their
                        // font and text.
                        foreach (XRControl lLabel in lxrPanelPageHeader_HeaderPanel.Controls)
                        {
                            lLabel.Font = HeaderFont;
                            // A label carrying a localization binding takes its text from the
                            // binding whose PropertyName matches PrintLanguage, with English for
                            // any other language. The chosen binding is then removed from the
                            // label.
                            if (lLabel.ExpressionBindings.Any(s => s.EventName == "expression_Gartetix.GartetixX.Localization"))
                            {
                                ExpressionBinding lProperty = null;
                                switch (_setting.PrintLanguage)
                                {
                                    case PrintLanguage.German: lProperty = lLabel.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_German"); break;
                                    case PrintLanguage.Italian: lProperty = lLabel.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_Italian"); break;
                                    case PrintLanguage.French: lProperty = lLabel.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_French"); break;
                                    default: lProperty = lLabel.ExpressionBindings.FirstOrDefault(s => s.PropertyName == "gartetixX_English"); break;
                                }
                                if (lProperty != null)
                                {
                                    lLabel.Text = lProperty.Expression;
                                    lLabel.ExpressionBindings.Remove(lProperty);
                                }
                                else if (Template.DefaultTemplate)
                                {
                                    lLabel.Text = ProLocalization.resMan.GetString(lLabel.Name, _setting.CultureInfoForPrinting);
                                }
                            }

                            // Records the text after localization, so this map holds what would be
                            // printed in the header.
                            TableRowHeaderTexts.Add(lLabel.Name, lLabel.Text);
                        }
                    }
                    // The header stays in the report but is hidden, and its texts remain available
                    // through TableRowHeaderTexts.
                    Bands[BandKind.PageHeader].Visible = false;
                    #endregion


                }
                #endregion

                #region set Labels for Report Item

                // Any of these can be null if the template lacks the named control. Every later
                // use checks for null first.
                XRLabel lxrLabel_ReportItemChainVersion = Bands[BandKind.Detail].FindControl("xrLabelReportItem_LabelChainVersion", true) as XRLabel;
                XRLabel lxrLabel_ReportItemShort = Bands[BandKind.Detail].FindControl("xrLabelReportItem_LabelShort", true) as XRLabel;
                XRLabel lxrLabel_ReportItemStatus = Bands[BandKind.Detail].FindControl("xrLabelReportItem_LabelStatus", true) as XRLabel;

                // Content sub-reports, the spacing panel and the child chain are set up only when
                // an origin report exists.
                if (_originReport != null)
                {
                    XRSubreport lxrSubReport_ReportItemHistoricContent = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemHistoricContent", true) as XRSubreport;
                    XRSubreport lxrSubReport_ReportItemCurrentContent = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemCurrentContent", true) as XRSubreport;

                    // Captures the layout positions of the historic and current sub-reports. When
                    // ReverseReportItemEntriesSequence is set, the two positions are swapped:
                    // historic at y 100 and current at y 300 become historic at 300 and current at
                    // 100. A missing sub-report contributes (0,0).
                    PointF[] laSubReportPoint = new PointF[2];

                    #region reverse subreportoder
                    laSubReportPoint[0] = lxrSubReport_ReportItemHistoricContent == null ? new PointF() : lxrSubReport_ReportItemHistoricContent.LocationF;
                    laSubReportPoint[1] = lxrSubReport_ReportItemCurrentContent == null ? new PointF() : lxrSubReport_ReportItemCurrentContent.LocationF;
                    if (_setting.ReverseReportItemEntriesSequence)
                    {
                        laSubReportPoint = laSubReportPoint.Reverse().ToArray();
                    }
                    #endregion

                    #region ReportContent
                    //Controls for Report
                    //Historic
                    if (lxrSubReport_ReportItemHistoricContent != null)
                    {
                        // PrintOnlyItemShort removes the historic control. Otherwise the control
                        // is filled only if the template defines a FormerVersionContent item
                        // template, and without one it stays in the layout with no ReportSource.
                        if (!_setting.PrintOnlyItemShort)
                        {
                            if (Template.TemplateReportItem != null && Template.TemplateReportItem.Any(s => s.Type == XRReportReportItemType.FormerVersionContent))
                            {
                                // FirstOrDefault can yield null here, and that null is passed on
                                // to the content sub-report as is.
                                var lcurrentTemplateInvolved = Template.TemplateInvolved.FirstOrDefault(s => s.Type == XRReportReportItemType.FormerVersionContent);

                                var lcurrentSubReport = new SubReport_ReportItem(_environment, _docServer, Template.TemplateReportItem.FirstOrDefault(s => s.Type == XRReportReportItemType.FormerVersionContent),
                                                                        lcurrentTemplateInvolved, _originReport, XRReportReportItemType.FormerVersionContent,
                                                                        _useProgress, _printType, _setting, _prepareForProtocollView, _showEmptyAttributes);
                                // MasterReport is assigned before the child is prepared, so the
                                // child already has this report as its master during preparation.
                                lcurrentSubReport.MasterReport = this;
                                lcurrentSubReport.PrepareSubReport(out aStatus);
                                lxrSubReport_ReportItemHistoricContent.ReportSource = lcurrentSubReport;
                                // Places the control at the slot chosen above, which is its own
                                // slot or the current-content slot if the order is reversed.
                                lxrSubReport_ReportItemHistoricContent.LocationF = laSubReportPoint[0];
                            }
                        }
                        else
                        {
                            //Remove SubReport Control
                            Detail.Controls.Remove(lxrSubReport_ReportItemHistoricContent);
                        }
                    }
                    //Current
                    if (lxrSubReport_ReportItemCurrentContent != null && Template.TemplateReportItem != null && Template.TemplateReportItem.Any(s => s.Type == XRReportReportItemType.CurrentContent))
                    {
                        // The template check sits in the outer condition. So when the template has
                        // no CurrentContent item, the control stays in place even with
                        // PrintOnlyItemShort set.
                        if (!_setting.PrintOnlyItemShort)
                        {
                            var lcurrentTemplateInvolved = Template.TemplateInvolved.FirstOrDefault(s => s.Type == XRReportReportItemType.CurrentContent);

                            var lcurrentSubReport = new SubReport_ReportItem(_environment, _docServer, Template.TemplateReportItem.FirstOrDefault(s => s.Type == XRReportReportItemType.CurrentContent),
                                                                    lcurrentTemplateInvolved, _originReport, XRReportReportItemType.CurrentContent, _useProgress, _printType,
                                                                    _setting, _prepareForProtocollView, _showEmptyAttributes);
                            lcurrentSubReport.MasterReport = this;
                            lcurrentSubReport.PrepareSubReport(out aStatus);
                            lxrSubReport_ReportItemCurrentContent.ReportSource = lcurrentSubReport;
                            lxrSubReport_ReportItemCurrentContent.LocationF = laSubReportPoint[1];

                            // Takes over the content point the current-content sub-report computed
                            // while it was prepared.
                            ContentPointForInvolvedSubReport = lcurrentSubReport.ContentPointForInvolvedSubReport;
                        }
                        else
                        {
                            //Remove SubReport Control
                            Detail.Controls.Remove(lxrSubReport_ReportItemCurrentContent);
                        }
                    }

                    // Added only for a positive millimetre value. The panel starts at the report's
                    // current HeightF, spans the content width, and gets a height converted from
                    // millimetres by DpiTools. BeforePrint later finds it by name and moves it.
                    if (_setting.Prepare_SpacingAfterItems != null)
                    {
                        if (_setting.Prepare_SpacingAfterItems.Value > 0)
                        {
                            var lxrPanel_SpacingAfterItems = XRControlsGenerator.CreateXRPanel(0, HeightF, _pageContentWidth, DpiTools.ConvertMillimeterToPixel(_setting.Prepare_SpacingAfterItems.Value));
                            lxrPanel_SpacingAfterItems.Name = "xrPanel_SpacingAfterItems";
                            // With editing allowed, a label the size of the panel is placed inside
                            // it with EditOptions enabled, so the blank space can be typed into in
                            // the print preview.
                            if(_setting.Prepare_SpacingEditable)
                            {
                                var lxrLabel_SpacingAfterItems = new XRLabel();
                                lxrLabel_SpacingAfterItems.WidthF = lxrPanel_SpacingAfterItems.WidthF;
                                lxrLabel_SpacingAfterItems.HeightF = lxrPanel_SpacingAfterItems.HeightF;
                                lxrLabel_SpacingAfterItems.Dpi = DpiTools.UniversalDpi;
                                lxrLabel_SpacingAfterItems.EditOptions.Enabled = true;
                                lxrPanel_SpacingAfterItems.Controls.Add(lxrLabel_SpacingAfterItems);
                            }
                            Detail.Controls.Add(lxrPanel_SpacingAfterItems);
                        }
                    }

                    #endregion

                    #region SubReports

                    // In protocol view the child-chain control is left untouched: it is neither
                    // filled nor removed.
                    if (!_prepareForProtocollView)
                    {
                        XRSubreport lxrSubReport_ReportItemSubReportItemContent = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemSubReportItemContent", true) as XRSubreport;
                        if (lxrSubReport_ReportItemSubReportItemContent != null)
                        {
                            // Only a top-level ReportItem instance nests a chain. The chain reuses
                            // this template with a null row list, and its rows are set in its own
                            // BeforePrint from this report's current row. The nested instance
                            // takes the else branch and removes its own chain control, which ends
                            // the recursion.
                            if (_reportItemType == XRReportReportItemType.ReportItem && !_setting.PrintOnlyItemShort)
                            {
                                SubReport_ReportItemChains lSubReport_ReportItemChains = new SubReport_ReportItemChains(_environment, _docServer, Template, null,
                                    XRReportReportItemType.ReportItemChain, _originReport, _useProgress,
                                    _pageContentWidth, _printType, _setting, _prepareForProtocollView, _showEmptyAttributes);
                                // The nested chain needs its master. Its BeforePrint reads
                                // MasterReport.GetCurrentRow, its status handler copies styles
                                // from MasterReport, and its bookmarks look up parents in
                                // MasterReport's BookmarkControls.
                                lSubReport_ReportItemChains.MasterReport = this;
                                lSubReport_ReportItemChains.PrepareSubReport(out aStatus);
                                lxrSubReport_ReportItemSubReportItemContent.ReportSource = lSubReport_ReportItemChains;
                                lxrSubReport_ReportItemSubReportItemContent.Visible = true;
                            }
                            else
                            {
                                //Remove SubReport Control
                                Detail.Controls.Remove(lxrSubReport_ReportItemSubReportItemContent);
                            }
                        }
                    }

                    #endregion
                }

                // Chain instances drop the page-header band entirely. ReportItem instances instead
                // get the bottom padding and separator line.
                if (_reportItemType == XRReportReportItemType.ReportItemChain)
                {
                    var lPageHeaderBand = Bands[BandKind.PageHeader];
                    if(lPageHeaderBand != null)
                    {
                        Bands.Remove(lPageHeaderBand);
                    }
                }
                else if ((_reportItemType == XRReportReportItemType.ReportItem))
                {
                    bool lUseUnderlineBetweenItems = true;
                    float lpaddingBottom = 0;

                    if (_setting != null)
                    {
                        if(_setting.NoLineBetweenItems)
                        {
                            lUseUnderlineBetweenItems = false;
                        }

                        // Converts millimetres to the report unit of tenths of a millimetre, so
                        // 1.5 mm becomes a panel 15 units high.
                        lpaddingBottom = (_setting.SpaceToLineBeneathItemInMM * 10);
                    }

                    // The panel is placed at the current bottom of Detail, 1760 units (176 mm)
                    // wide. The line inside it starts at the panel's own height, so it sits below
                    // the padding gap.
                    if (lUseUnderlineBetweenItems)
                    {
                        XRPanel xrPanel_ReportItemBottomPadding = new XRPanel();
                        xrPanel_ReportItemBottomPadding.Dpi = DpiTools.UniversalDpi;
                        xrPanel_ReportItemBottomPadding.Name = "xrPanel_ReportItemBottomPadding";
                        xrPanel_ReportItemBottomPadding.WidthF = 1760;
                        xrPanel_ReportItemBottomPadding.BackColor = Color.Transparent;
                        xrPanel_ReportItemBottomPadding.HeightF = lpaddingBottom;
                        xrPanel_ReportItemBottomPadding.Padding = new PaddingInfo(0, 0, 0, 0);
                        xrPanel_ReportItemBottomPadding.LocationFloat = new DevExpress.Utils.PointFloat(0, Detail.HeightF);

                        XRLine xrLine_ReportItemBottom = new XRLine();
                        xrLine_ReportItemBottom.Dpi = DpiTools.UniversalDpi;
                        xrLine_ReportItemBottom.Name = "xrLine_ReportItemBottom";
                        xrLine_ReportItemBottom.WidthF = xrPanel_ReportItemBottomPadding.WidthF;
                        xrLine_ReportItemBottom.BackColor = Color.Transparent;
                        xrLine_ReportItemBottom.LocationFloat = new DevExpress.Utils.PointFloat(0, xrPanel_ReportItemBottomPadding.HeightF);
                        xrLine_ReportItemBottom.Padding = new PaddingInfo(0, 0, 0, 0);

                        xrPanel_ReportItemBottomPadding.Controls.Add(xrLine_ReportItemBottom);
                        Detail.Controls.Add(xrPanel_ReportItemBottomPadding);
                    }
                }

                // Adds top padding for both item levels when SpaceBetweenItemsInMM is positive. A
                // value of 3 gives 30 units: every existing control moves down by 30 and the panel
                // sits at y 0.
                if(_reportItemType == XRReportReportItemType.ReportItemChain || _reportItemType == XRReportReportItemType.ReportItem )
                {
                    if(_setting != null && _setting.SpaceBetweenItemsInMM > 0)
                    {
                        XRPanel xrPanel_ReportItemTopPadding = new XRPanel();
                        xrPanel_ReportItemTopPadding.Dpi = DpiTools.UniversalDpi;
                        xrPanel_ReportItemTopPadding.Name = "xrPanel_ReportItemTopPadding";
                        xrPanel_ReportItemTopPadding.WidthF = 1760;
                        xrPanel_ReportItemTopPadding.HeightF = (float)(_setting.SpaceBetweenItemsInMM * 10);
                        xrPanel_ReportItemTopPadding.Padding = new PaddingInfo(0, 0, 0, 0);
                        xrPanel_ReportItemTopPadding.LocationFloat = new DevExpress.Utils.PointFloat(0, 0);

                        // The existing controls are shifted before the panel is added. Adding the
                        // panel first would shift the panel itself away from y 0.
                        foreach (XRControl x in Detail.Controls)
                        {
                            x.LocationF = new PointF(x.LocationF.X, x.LocationF.Y + xrPanel_ReportItemTopPadding.HeightF);
                        }

                        Detail.Controls.Add(xrPanel_ReportItemTopPadding);
                    }
                }

                #region set ExpressionBindings

                try
                {
                    if (_reportItemDataSource != null)
                    {
                        // Collects the distinct statuses of the rows, deduplicated by
                        // ItemStatusID, and of the children of rows that have at least one
                        // non-deleted child. Children's statuses are taken whether or not the
                        // child is deleted. UnionWith deduplicates by the status objects'
                        // equality, not by ItemStatusID.
                        HashSet<ReportItemStatus> lReportItemStatusSet = new HashSet<ReportItemStatus>((_reportItemDataSource.Where(s => s.ItemStatus != null).Select(s => s.ItemStatus)).DistinctBy(s => s.ItemStatusID));

                        if (_reportItemDataSource.Any(s => s.ChildReportItems.Any(c => !c.IsDeleted)))
                        {
                            foreach (var lReportItem in _reportItemDataSource.Where(s => s.ChildReportItems.Any(c => !c.IsDeleted)))
                            {
                                lReportItemStatusSet.UnionWith(lReportItem.ChildReportItems.Where(s => s.ItemStatus != null).Select(s => s.ItemStatus).DistinctBy(s => s.ItemStatusID));
                            }
                        }

                        foreach (var lStatus in lReportItemStatusSet)
                        {
                            XRControlStyle lxrControlStyle = new XRControlStyle();
                            // A white background becomes Transparent. The comparison is by ARGB
                            // value, so any color with white's ARGB matches, not just the named
                            // color.
                            lxrControlStyle.BackColor = lStatus.FontBackColor.ToArgb() == Color.White.ToArgb() ? Color.Transparent : lStatus.FontBackColor;
                            lxrControlStyle.ForeColor = lStatus.FontForeColor;

                            // New fonts always start Regular, so XOR on each set flag switches
                            // that style bit on. Each intermediate Font is disposed once the next
                            // one has been built from it.
                            Font lFont = new Font(lStatus.FontName, lStatus.FontSize);
                            if (lStatus.FontBold)
                            {
                                using (Font lPreviousFont = lFont) lFont = new Font(lPreviousFont, lPreviousFont.Style ^ FontStyle.Bold);
                            }
                            if (lStatus.FontItalic)
                            {
                                using (Font lPreviousFont = lFont) lFont = new Font(lPreviousFont, lPreviousFont.Style ^ FontStyle.Italic);
                            }
                            if (lStatus.FontUnderline)
                            {
                                using (Font lPreviousFont = lFont) lFont = new Font(lPreviousFont, lPreviousFont.Style ^ FontStyle.Underline);
                            }

                            lxrControlStyle.Font = lFont;
                            // The name is the prefix plus the status id, so status 7 becomes
                            // xrControlStyleReportItemStatus_7. lXrItemStatusLabel_BeforePrint
                            // looks the style up by this exact name.
                            lxrControlStyle.Name = "xrControlStyleReportItemStatus_" + lStatus.ItemStatusID.ToString();
                            this.StyleSheet.Add(lxrControlStyle);
                        }
                    }

                    if (lxrLabel_ReportItemChainVersion != null)
                    {
                        // The chain-version and short labels share one per-row handler, which
                        // handles formatting, bookmarks and the root creation date.
                        lxrLabel_ReportItemChainVersion.BeforePrint += lXrLabel_BeforePrint;
                    }

                    if (lxrLabel_ReportItemShort != null)
                    {
                        lxrLabel_ReportItemShort.BeforePrint += lXrLabel_BeforePrint;
                    }

                    if (lxrLabel_ReportItemStatus != null)
                    {
                        // The status label has its own handler, which styles the label by status
                        // and right-aligns it.
                        lxrLabel_ReportItemStatus.BeforePrint += lXrItemStatusLabel_BeforePrint;
                    }
                }
                catch (Exception ex)
                {
                    // Unlike the other stages, a failure here is not rethrown. The caller gets
                    // false with aStatus set to CreateStyleSheet.
                    _environment.Log(ErrorLogLevel.Critical, this, "Error while creating StyleSheet for ReportItemChains", ex);
                    aStatus = Gartetix.GartetixX.Data.Status_PrintEngine.CreateStyleSheet;
                    return false;
                }

                #endregion

                #region Bookmark Item short

                // Fonts, colors and background panels for the short and version labels are applied
                // only to templates flagged Gartetix7Template.
                if(Template.Gartetix7Template)
                {
                    if(_setting != null)
                    {
                        // DoNotPrintItemShort takes the short label out of Detail.
                        if(_setting.DoNotPrintItemShort && lxrLabel_ReportItemShort != null)
                        {
                            Detail.Controls.Remove(lxrLabel_ReportItemShort);
                        }

                        // A size of 0 or less falls back to 10 points.
                        float lFontSizeHeader = _setting.Font_TextAndHeader_Size > 0 ? _setting.Font_TextAndHeader_Size : 10;
                        // This font is assigned first because the short-and-code fonts below take
                        // their family from each label's current Font.Name, which at that point is
                        // the text-and-header family.
                        Font lTextAndHeaderFont = CacheManager.CheckFontCache(_setting.Font_TextAndHeader_FontName, lFontSizeHeader, false, false, false, false, 1);

                        if(lxrLabel_ReportItemShort != null)
                        {
                            lxrLabel_ReportItemShort.Font = lTextAndHeaderFont;
                        }
                        if (lxrLabel_ReportItemChainVersion != null)
                        {
                            lxrLabel_ReportItemChainVersion.Font = lTextAndHeaderFont;
                        }

                        // Chain instances use the Font_SubItem_ShortAndCode settings, all other
                        // levels use Font_ShortAndCode. A size of 0 or less falls back to 10.
                        float lShortAndCodeFontSize = _reportItemType == XRReportReportItemType.ReportItemChain ? _setting.Font_SubItem_ShortAndCode_Size : _setting.Font_ShortAndCode_Size;
                        if (lShortAndCodeFontSize <= 0)
                        {
                            lShortAndCodeFontSize = 10;
                        }

                        if (lxrLabel_ReportItemChainVersion != null)
                        {
                            if (_reportItemType == XRReportReportItemType.ReportItemChain)
                            {
                                lxrLabel_ReportItemChainVersion.Font = CacheManager.CheckFontCache(lxrLabel_ReportItemChainVersion.Font.Name, lShortAndCodeFontSize,
                                                                                _setting.Font_SubItem_ShortAndCode_Bold, _setting.Font_SubItem_ShortAndCode_Italic, _setting.Font_SubItem_ShortAndCode_Underline,false, 1);
                            }
                            else
                            {
                                lxrLabel_ReportItemChainVersion.Font = CacheManager.CheckFontCache(lxrLabel_ReportItemChainVersion.Font.Name, lShortAndCodeFontSize,
                                                                                _setting.Font_ShortAndCode_Bold, _setting.Font_ShortAndCode_Italic, _setting.Font_ShortAndCode_Underline,false, 1);
                            }

                            lxrLabel_ReportItemChainVersion.ForeColor = _reportItemType == XRReportReportItemType.ReportItemChain ? _setting.Font_SubItem_ShortAndCode_ForeColor : _setting.Font_ShortAndCode_ForeColor;
                            lxrLabel_ReportItemChainVersion.BackColor = _reportItemType == XRReportReportItemType.ReportItemChain ? _setting.Font_SubItem_ShortAndCode_BackColor : _setting.Font_ShortAndCode_BackColor;
                        }

                        if (lxrLabel_ReportItemShort != null)
                        {
                            if (_reportItemType == XRReportReportItemType.ReportItemChain)
                            {
                                lxrLabel_ReportItemShort.Font = CacheManager.CheckFontCache(lxrLabel_ReportItemShort.Font.Name, lShortAndCodeFontSize,
                                                                                _setting.Font_SubItem_ShortAndCode_Bold, _setting.Font_SubItem_ShortAndCode_Italic, _setting.Font_SubItem_ShortAndCode_Underline, false, 1);
                            }
                            else
                            {
                                lxrLabel_ReportItemShort.Font = CacheManager.CheckFontCache(lxrLabel_ReportItemShort.Font.Name, lShortAndCodeFontSize,
                                                                                _setting.Font_ShortAndCode_Bold, _setting.Font_ShortAndCode_Italic, _setting.Font_ShortAndCode_Underline, false, 1);
                            }

                            lxrLabel_ReportItemShort.ForeColor = _reportItemType == XRReportReportItemType.ReportItemChain ? _setting.Font_SubItem_ShortAndCode_ForeColor : _setting.Font_ShortAndCode_ForeColor;
                            lxrLabel_ReportItemShort.BackColor = _reportItemType == XRReportReportItemType.ReportItemChain ? _setting.Font_SubItem_ShortAndCode_BackColor : _setting.Font_ShortAndCode_BackColor;

                            // Except for ProtocollWord output, adds a panel behind the short
                            // label, as tall as the label and as wide as the page content, in the
                            // label's back color. BeforePrint later resizes it to the measured
                            // text and sends it to the back.
                            if (_printType != PrintType.ProtocollWord)
                            {
                                //Adding a second, independent XRPanel Control for a ReportItem
                                XRPanel xrPanel_ReportItemShortBackground = new XRPanel();
                                xrPanel_ReportItemShortBackground.Name = "xrPanelReportItem_ShortBackground";
                                xrPanel_ReportItemShortBackground.Dpi = DpiTools.UniversalDpi;
                                // SizeF copies the label's height, then WidthF widens the panel to
                                // the full content width.
                                xrPanel_ReportItemShortBackground.SizeF = lxrLabel_ReportItemShort.SizeF;
                                xrPanel_ReportItemShortBackground.WidthF = _pageContentWidth;
                                xrPanel_ReportItemShortBackground.LocationF = new PointF(0, lxrLabel_ReportItemShort.LocationF.Y);
                                xrPanel_ReportItemShortBackground.BackColor = lxrLabel_ReportItemShort.BackColor;
                                Detail.Controls.Add(xrPanel_ReportItemShortBackground);
                            }
                        }
                    }
                }                

                #endregion

                #region set ReportItemVersionDate

                // With PrintDateOfReportForEachItem off, each row's
                // DoNotApplyDateToReportItemVersion is set. This changes the ReportItem objects
                // themselves, not just this list.
                if (!_setting.PrintDateOfReportForEachItem)
                {
                    if (_reportItemDataSource != null)
                    {
                        _reportItemDataSource.ForEach(s => s.DoNotApplyDateToReportItemVersion = true);
                    }
                }

                #endregion

                #region position all Controls

                // Runs only for instances that still have a page header; chain instances removed
                // theirs earlier. Controls at y 0 set the first-row height from the tallest of
                // them. All others are stacked one after another below it, in Controls order,
                // ignoring their old Y. Row heights 40 and 50 followed by panels of 30 and 20 put
                // the panels at 50 and 80.
                if (Bands[BandKind.PageHeader] != null)
                {
                    float mTopHeight = 0;

                    foreach (XRControl control in Detail.Controls)
                    {
                        if (control.LocationF.Y == 0)
                        {
                            //first row, select highest Control
                            mTopHeight = control.HeightF > mTopHeight ? control.HeightF : mTopHeight;
                        }
                        else
                        {
                            //other Controls position
                            control.LocationF = new PointF(control.LocationF.X, mTopHeight);
                            mTopHeight += control.HeightF;
                        }
                    }

                    Detail.HeightF = 0;
                }

                #endregion

                // Replaces the designer's object data source with the sorted rows. For the nested
                // chain this is null until BeforePrint assigns the children.
                this.DataSource = this._reportItemDataSource;
                this.HeightF = 0;
            }
            catch (Exception)
            {
                // Reports the failing template by TemplateID. The status
                // CommitReportContentFormatting is set before the rethrow.
                _environment.Log(ErrorLogLevel.Critical, this, "Error while loading ReportItemTemplate from TemplateId: " + Template.TemplateID.ToString(), null);
                aStatus = Gartetix.GartetixX.Data.Status_PrintEngine.CommitReportContentFormatting;
                throw;
            }
            #endregion set Report Item Content

            return true;
        }

        /// <summary>
        /// Per-row handler for the chain-version and short labels. It applies closed or historic
        /// formatting, creates one table-of-contents bookmark per root item, and can append the
        /// root report's date to the short label.
        /// </summary>
        void lXrLabel_BeforePrint(object sender, CancelEventArgs e)
        {

            var lCurrentRow = GetCurrentRow();

            if (lCurrentRow != null)
            {
                ReportItem lCurrentReportItem = (ReportItem)lCurrentRow;

                // Keys by the root of the chain: an item with id 12 and RootID 5 uses key 5, so
                // all versions of one chain share one bookmark. A non-root item must have a
                // RootID.
                int lReportItemId = lCurrentReportItem.IsRoot ? lCurrentReportItem.ReportItemID : lCurrentReportItem.RootID.Value;


                XRControl lControl = new XRControl();

                // Uses this instance's type. For ReportItem or ReportItemChain the historic branch
                // of SetCompletedOrHistoricFormat never matches, so only the closed formatting or
                // the fore-color restore can take effect.
                SetCompletedOrHistoricFormat((XRLabel)sender, _reportItemType);

                #region set Bookmark and BookmarkPaent

                // Runs only when the item list is printed at the beginning and this root has no
                // bookmark yet. Whichever of the two labels prints first for the root becomes the
                // bookmark holder.
                if (_setting.ItemListAtTheBeginning && BookmarkControls.TryGetValue(lReportItemId, out lControl) == false)
                {
                    //Register maximum value for bookmark
                    int lBookmarkMaximumAreaInChars = 1760;

                    if (_setting.ChapterListAtTheBeginning)
                    {
                        lBookmarkMaximumAreaInChars -= 180;
                    }
                    if (lCurrentReportItem.ParentReportItemID != null)
                    {
                        lBookmarkMaximumAreaInChars -= 180;
                    }

                    // The label is registered before its text is built, so the other label of the
                    // same row finds the key and skips this block.
                    BookmarkControls.Add(lReportItemId, (XRLabel)sender);

                    string lBookmarkStringValue = string.Empty;
                    // Calibri 10 is the fallback when no table-of-contents font name is
                    // configured.
                    Font lBookmarkFont = CacheManager.CheckFontCache("Calibri", 10, false, false, false, false, 1);

                    // Items of the origin report that were changed get a [#] prefix and a bold
                    // table-of-contents font, provided ItemsWithContentPrintedBold is on. The font
                    // size comes from Font_ToC_Size, or 6 when it is not positive.
                    if (_setting.ItemsWithContentPrintedBold && lCurrentReportItem.Report == _originReport && lCurrentReportItem.ChangesWereMade)
                    {
                        lBookmarkStringValue = string.Format("[#]{0}", lCurrentReportItem.ReportItemCompleteName);

                        if (!string.IsNullOrWhiteSpace(_setting.Font_ToC_FontName))
                        {
                            lBookmarkFont = CacheManager.CheckFontCache(_setting.Font_ToC_FontName, _setting.Font_ToC_Size > 0 ? _setting.Font_ToC_Size : 6, true, false, false, false, 1);
                        }

                        // The bookmark text is passed through CheckToCBookmarkLength with the
                        // chosen font, the remaining budget and the report unit before it is
                        // assigned.
                        lBookmarkStringValue = PrintingStaticMethods.CheckToCBookmarkLength(_environment, lBookmarkStringValue, lBookmarkFont, lBookmarkMaximumAreaInChars, ReportUnit);
                        ((XRLabel)sender).Bookmark = lBookmarkStringValue;
                    }
                    else
                    {
                        // All other items use the plain complete name and a non-bold
                        // table-of-contents font.
                        lBookmarkStringValue = lCurrentReportItem.ReportItemCompleteName;

                        if (!string.IsNullOrWhiteSpace(_setting.Font_ToC_FontName))
                        {
                            lBookmarkFont = CacheManager.CheckFontCache(_setting.Font_ToC_FontName, _setting.Font_ToC_Size > 0 ? _setting.Font_ToC_Size : 6, false, false, false, false, 1);
                        }

                        lBookmarkStringValue = PrintingStaticMethods.CheckToCBookmarkLength(_environment, lBookmarkStringValue, lBookmarkFont, lBookmarkMaximumAreaInChars, ReportUnit);
                        ((XRLabel)sender).Bookmark = lBookmarkStringValue;
                    }

                    // Nesting in the bookmark tree applies only with a chapter list. Under a
                    // SubReport_Chapters master the parent is the chapter's bookmark. Otherwise a
                    // child item's parent is looked up in the master's BookmarkControls, which
                    // assumes the master is a SubReport_ReportItemChains.
                    if (_setting.ChapterListAtTheBeginning && this.MasterReport != null)
                    {
                        if (MasterReport.GetType() == typeof(SubReport_Chapters))
                        {
                            ((XRLabel)sender).BookmarkParent = ((SubReport_Chapters)this.MasterReport).BookmarkControl;
                        }
                        else if (lCurrentReportItem.ParentReportItemID != null)
                        {
                            XRControl lParentControl = null;

                            // Resolves the parent to its root id, the same key the top-level
                            // instance registered when it printed the parent. A parent that has no
                            // bookmark yet leaves BookmarkParent unset.
                            var lParentReportItemId = lCurrentReportItem.ParentReportItem.IsRoot ? lCurrentReportItem.ParentReportItem.ReportItemID : lCurrentReportItem.ParentReportItem.RootID.Value;
                            if (((SubReport_ReportItemChains)this.MasterReport).BookmarkControls.TryGetValue(lParentReportItemId, out lParentControl))
                            {
                                ((XRLabel)sender).BookmarkParent = lParentControl;
                            }
                        }
                    }
                }

                #endregion

                #region PrintDateOfRootReport

                if (!_prepareForProtocollView)
                {
                    // Appended only to the short label, and only outside protocol view with
                    // PrintRootCreationDateInShort on. It applies to a non-root item when none of
                    // its historic items is the root and the root's report has a meeting date.
                    if (_setting != null && _setting.PrintRootCreationDateInShort && ((XRLabel)sender).Name == "xrLabelReportItem_LabelShort")
                    {
                        if (!lCurrentReportItem.IsRoot)
                        {
                            if (!lCurrentReportItem.HistoricItemsForReport.Any(s => s.IsRoot))
                            {
                                if (lCurrentReportItem.Root != null && lCurrentReportItem.Root.Report != null)
                                {
                                    if (lCurrentReportItem.Root.Report.MeetingDate != null)
                                    {
                                        string lText = string.Empty;

                                        // DateFormatForColumns_Formatted is used when it is not
                                        // blank. Otherwise the current culture's short date format
                                        // applies.
                                        if (!string.IsNullOrWhiteSpace(_setting.DateFormatForColumns_Formatted))
                                        {
                                            lText = lCurrentReportItem.Root.Report.MeetingDate.Value.ToString(_setting.DateFormatForColumns_Formatted);

                                        }
                                        else
                                        {
                                            lText = lCurrentReportItem.Root.Report.MeetingDate.Value.ToShortDateString();

                                        }

                                        ((XRLabel)sender).Text = string.Format("{0} - {1}: {2}", ((XRLabel)sender).Text, ProLocalization.resMan.GetString("CreatedOnForPrint"), lText);
                                    }
                                }
                            }
                        }
                    }
                }

                #endregion
            }
        }

        /// <summary>
        /// Per-row handler for the status label. It may blank the label by status type, otherwise
        /// applies the status style, then shrinks the label to its text while keeping the right
        /// edge fixed.
        /// </summary>
        void lXrItemStatusLabel_BeforePrint(object sender, CancelEventArgs e)
        {
            XRLabel lLabelControl = sender as XRLabel;

            var lCurrentRow = GetCurrentRow();

            if (lCurrentRow != null)
            {
                ReportItem lReportItem = lCurrentRow as ReportItem;

                if (_setting != null && lReportItem.ItemStatus != null)
                {
                    // Each status type is checked against its own PrintItemStatusLabel flag, and
                    // Obsolete is governed by the Resubmission flag. A type whose flag is off is
                    // blanked, except in protocol view, where processing continues to the styling
                    // below.
                    if ((!_setting.PrintItemStatusLabel_OneTimeInfo && lReportItem.ItemStatus.StatusType == ReportItemStatusType.OneTime)
                        || (!_setting.PrintItemStatusLabel_PermanentInfo && lReportItem.ItemStatus.StatusType == ReportItemStatusType.Permanent)
                        || (!_setting.PrintItemStatusLabel_Open && lReportItem.ItemStatus.StatusType == ReportItemStatusType.Open)
                        || (!_setting.PrintItemStatusLabel_InProgress && lReportItem.ItemStatus.StatusType == ReportItemStatusType.InProgress)
                        || (!_setting.PrintItemStatusLabel_Closed && lReportItem.ItemStatus.StatusType == ReportItemStatusType.Closed)
                        || (!_setting.PrintItemStatusLabel_Canceled && lReportItem.ItemStatus.StatusType == ReportItemStatusType.Canceled)
                        || (!_setting.PrintItemStatusLabel_Resubmission && lReportItem.ItemStatus.StatusType == ReportItemStatusType.Obsolete)
                        || (!_setting.PrintItemStatusLabel_Deferred && lReportItem.ItemStatus.StatusType == ReportItemStatusType.Deferred)
                        || (!_setting.PrintItemStatusLabel_PermanentTemplate && lReportItem.ItemStatus.StatusType == ReportItemStatusType.PermanentTemplate))
                    {
                        if (!_prepareForProtocollView)
                        {
                            // A single space rather than an empty string. Style and background are
                            // cleared so nothing is highlighted.
                            lLabelControl.Text = " ";
                            lLabelControl.Styles.Style = null;
                            lLabelControl.BackColor = Color.Transparent;
                            return;
                        }
                    }
                }

                XRControlStyle xrControlStyle = null;

                // The nested chain is prepared with no rows, so it builds no status styles of its
                // own. On the first missing name it copies every status style from the master,
                // whose set already includes the children's statuses.
                if (_reportItemType == XRReportReportItemType.ReportItemChain)
                {
                    if (!StyleSheet.Any(s=>s.Name == "xrControlStyleReportItemStatus_" + lReportItem.ItemStatusID.ToString()))
                    {
                        this.StyleSheet.AddRange(this.MasterReport.StyleSheet.Where(s => s.Name.Contains("xrControlStyleReportItemStatus_")).ToArray());
                    }
                }

                // No style matches when the item has no status or its status produced no style
                // entry. The label is then left without a style.
                xrControlStyle = this.StyleSheet.FirstOrDefault(s => s.Name == "xrControlStyleReportItemStatus_" + lReportItem.ItemStatusID.ToString());

                if(xrControlStyle != null)
                {
                    lLabelControl.Styles.Style = xrControlStyle;
                }
                else
                {
                    lLabelControl.Styles.Style = null;
                }

                // Measures the text with the style's font when a style is set, else with the
                // label's own font. The bound passed in is ten times the label's integer Width.
                var lWidth = PrintingStaticMethods.MeasureStringForPrint(_environment, lLabelControl.Text, lLabelControl.Styles.Style != null ? lLabelControl.Styles.Style.Font : lLabelControl.Font,
                                        ReportUnit, lLabelControl.Width * 10).Width;

                var lWidthOld = lLabelControl.WidthF;

                lLabelControl.WidthF = lWidth;

                // Shifting X by the old width minus the new width keeps the right edge in place:
                // old 300 and new 120 move the label 180 units to the right.
                lLabelControl.LocationF = new PointF(lLabelControl.LocationF.X + lWidthOld - lWidth, lLabelControl.LocationF.Y);

                // Blank text gets no highlight, even when a status style matched.
                if (String.IsNullOrWhiteSpace(lLabelControl.Text))
                {
                    lLabelControl.Styles.Style = null;
                    lLabelControl.BackColor = Color.Transparent;
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Report-level BeforePrint. For a chain it picks the rows from the master's current item.
        /// It then restacks the named controls top-down: top padding, the label row, the two
        /// content sub-reports, spacing, child chain and bottom padding. Controls missing from the
        /// layout are skipped.
        /// </summary>
        void SubReport_ReportItemChains_BeforePrint(object sender, CancelEventArgs e)
        {
            try
            {
                // The sender is this report, since InitializeComponent attaches the handler to
                // this report's own BeforePrint.
                SubReport_ReportItemChains lSubReport_ReportItems = sender as SubReport_ReportItemChains;

                var lCurrentRow = GetCurrentRow();
                if (lCurrentRow != null)
                {
                    if (lCurrentRow.GetType() == typeof(ReportItem))
                    {
                        ReportItem lItemRow = (ReportItem)lCurrentRow;
                        var lcontainer = lItemRow.ParentForOrphanedItem;
                    }
                }

                // When the master's current row is a ReportItem, a chain instance is shown only if
                // that item has a non-deleted child. DataSource then receives the full
                // ChildReportItems list, deleted children included. Any other type in this
                // situation, and a chain without children, is hidden with no rows.
                if (this.MasterReport != null)
                {
                    var lMasterRow = this.MasterReport.GetCurrentRow();
                    if (lMasterRow != null)
                    {
                        if (lMasterRow.GetType() == typeof(ReportItem))
                        {
                            var lReportItem = lMasterRow as ReportItem;

                            if (_reportItemType == XRReportReportItemType.ReportItemChain)
                            {
                                if(lReportItem.ChildReportItems.Any(s => !s.IsDeleted))
                                {
                                    var lReportItemChildren = lReportItem.ChildReportItems;

                                    // The per-item date suppression is applied to the child
                                    // objects as well.
                                    if (!_setting.PrintDateOfReportForEachItem)
                                    {
                                        foreach (var lReportItemChild in lReportItemChildren)
                                        {
                                            lReportItemChild.DoNotApplyDateToReportItemVersion = true;
                                        }
                                    }

                                    lSubReport_ReportItems.DataSource = lReportItemChildren;

                                    ApplyNewContentStyling = _originReport.PredecessorID != null || (_setting != null && _setting.HighlightNewContentEvenIfItsTheFirstReport);
                                    this.Visible = true;
                                }
                                else
                                {
                                    this.Visible = false;
                                    lSubReport_ReportItems.DataSource = null;
                                }
                            }
                            else
                            {
                                this.Visible = false;
                                lSubReport_ReportItems.DataSource = null;
                            }
                        }
                    }
                }

                //Set Controls in right position

                float lOverallYPosition = 0;                //top-Position for first entry

                // Height of the tallest control in the label row, which sets where the next block
                // starts.
                float mMaxHeight = 0;
                
                #region Location for Spacing

                // The top padding goes at y 0, and the label row starts below it.
                XRPanel xrPanel_ReportItemTopPadding = Bands[BandKind.Detail].FindControl("xrPanel_ReportItemTopPadding", true) as XRPanel;

                if(xrPanel_ReportItemTopPadding != null)
                {
                    xrPanel_ReportItemTopPadding.LocationF = new PointF(xrPanel_ReportItemTopPadding.LocationF.X, lOverallYPosition);

                    if (lOverallYPosition < xrPanel_ReportItemTopPadding.HeightF)
                    {
                        lOverallYPosition = xrPanel_ReportItemTopPadding.HeightF;
                    };
                }

                #endregion

                #region Location for Chapter

                // The chain-version, short and status labels share one Y, so they print side by
                // side in a single row.
                XRLabel xrLabel_ReportItemChainVersion = Bands[BandKind.Detail].FindControl("xrLabelReportItem_LabelChainVersion", true) as XRLabel;
                if (xrLabel_ReportItemChainVersion != null)
                {
                    xrLabel_ReportItemChainVersion.LocationF = new PointF(xrLabel_ReportItemChainVersion.LocationF.X, lOverallYPosition);

                    if (mMaxHeight < xrLabel_ReportItemChainVersion.HeightF)
                    {
                        mMaxHeight = xrLabel_ReportItemChainVersion.HeightF;
                    };
                }
                #endregion
  
                #region Location for Element Short

                XRLabel xrLabel_ReportItemShort = Bands[BandKind.Detail].FindControl("xrLabelReportItem_LabelShort", true) as XRLabel;
                if (xrLabel_ReportItemShort != null)
                {
                    xrLabel_ReportItemShort.LocationF = new PointF(xrLabel_ReportItemShort.LocationF.X, lOverallYPosition);

                    if (mMaxHeight < xrLabel_ReportItemShort.HeightF)
                    {
                        mMaxHeight = xrLabel_ReportItemShort.HeightF;
                    };

                    // The background height is measured from the row's short text, plus 1. The
                    // width bound is Width + Width/10/3 in integer arithmetic: a width of 900
                    // gives 900 + 30 = 930.
                    XRPanel xrPanel_ReportItemShortBackground = Bands[BandKind.Detail].FindControl("xrPanelReportItem_ShortBackground", true) as XRPanel;

                    if(xrPanel_ReportItemShortBackground != null)
                    {
                        var lreportItem = GetCurrentRow();

                        if(lreportItem != null)
                        {
                            if(lreportItem.GetType() == typeof(ReportItem))
                            {
                                var lshortText = ((ReportItem)lreportItem).ReportItemShort;
                                var lStyle = xrLabel_ReportItemShort.Styles.Style;
                                var lsize = PrintingStaticMethods.MeasureStringForPrint(_environment, lshortText, 
                                    lStyle != null ? lStyle.Font : xrLabel_ReportItemShort.Font, ReportUnit, 
                                    xrLabel_ReportItemShort.Width + xrLabel_ReportItemShort.Width / 10 / 3);

                                var lrealheight = lsize.Height+1;

                                xrPanel_ReportItemShortBackground.SizeF = new SizeF(xrPanel_ReportItemShortBackground.SizeF.Width, lrealheight);
                            }
                        }

                        xrPanel_ReportItemShortBackground.LocationF = new PointF(0, xrLabel_ReportItemShort.LocationF.Y);
                        xrPanel_ReportItemShortBackground.BackColor = xrLabel_ReportItemShort.BackColor;
                        // Sent to the back so the label is drawn over its background.
                        xrPanel_ReportItemShortBackground.SendToBack();
                    }
                }
                #endregion

                #region Location for Element Status

                XRLabel xrLabel_ReportItemStatus = Bands[BandKind.Detail].FindControl("xrLabelReportItem_LabelStatus", true) as XRLabel;
                if (xrLabel_ReportItemStatus != null)
                {
                    xrLabel_ReportItemStatus.LocationF = new PointF(xrLabel_ReportItemStatus.LocationF.X, lOverallYPosition);

                    if (mMaxHeight < xrLabel_ReportItemStatus.HeightF)
                    {
                        mMaxHeight = xrLabel_ReportItemStatus.HeightF;
                    };
                }

                #endregion

                // With 30 units of top padding and labels 50 and 60 high, the next block starts at
                // 30 + 60 = 90.
                lOverallYPosition += mMaxHeight;  //move next Element to lower position

                #region Location for SubReport_ReportItemHistoricContent and SubReport_ReportItemCurrentContent

                XRSubreport xrSubReport_ReportItemHistoricContent = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemHistoricContent", true) as XRSubreport;
                XRSubreport xrSubReport_ReportItemCurrentContent = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemCurrentContent", true) as XRSubreport;

                // Applies the same order swap as PrepareSubReport, so reversed output lists the
                // current content before the historic content.
                XRSubreport[] laSubReportLocation = new XRSubreport[2];
                laSubReportLocation[0] = xrSubReport_ReportItemHistoricContent;
                laSubReportLocation[1] = xrSubReport_ReportItemCurrentContent;
                if (_setting.ReverseReportItemEntriesSequence)
                {
                    laSubReportLocation = laSubReportLocation.Reverse().ToArray();
                }
                if (laSubReportLocation[0] != null)
                {
                    laSubReportLocation[0].LocationF = new PointF(laSubReportLocation[0].LocationF.X, lOverallYPosition);
                    // With the height zeroed, each sub-report advances the position by only the
                    // 2-unit gap: starting at 90, the first sits at 90 and the second at 92.
                    laSubReportLocation[0].HeightF = 0; //Header and Footer will not recalculated, so don't take these height

                    lOverallYPosition = lOverallYPosition + laSubReportLocation[0].HeightF + 2;   //move next Element to lower position
                                                                                                  //2: for padding Bottom
                }

                if (laSubReportLocation[1] != null)
                {
                    laSubReportLocation[1].LocationF = new PointF(laSubReportLocation[1].LocationF.X, lOverallYPosition);
                    laSubReportLocation[1].HeightF = 0; //Header and Footer will not recalculated, so don't take these height

                    lOverallYPosition = lOverallYPosition + laSubReportLocation[1].HeightF + 2;   //move next Element to lower position
                                                                                                  //2: for padding Bottom
                }

                #endregion

                #region Location for xrPanel_SpacingAfterItems

                // The spacing panel follows the content, and its full height is counted plus 2.
                XRPanel xrPanel_SpacingAfterItems = Bands[BandKind.Detail].FindControl("xrPanel_SpacingAfterItems", true) as XRPanel;

                if(xrPanel_SpacingAfterItems != null)
                {
                    xrPanel_SpacingAfterItems.LocationF = new PointF(xrPanel_SpacingAfterItems.LocationF.X, lOverallYPosition);

                    lOverallYPosition = lOverallYPosition + xrPanel_SpacingAfterItems.HeightF + 2;   //move next Element to lower position
                }

                #endregion

                #region Location for SubReport_ReportItemSubReportItemContent

                // Zeroed like the content sub-reports, so it also advances the position by only 2.
                XRSubreport xrSubReport_ReportItemSubReportItemContent = Bands[BandKind.Detail].FindControl("xrSubreport_ReportItemSubReportItemContent", true) as XRSubreport;
                if (xrSubReport_ReportItemSubReportItemContent != null)
                {
                    xrSubReport_ReportItemSubReportItemContent.LocationF = new PointF(xrSubReport_ReportItemSubReportItemContent.LocationF.X, lOverallYPosition);
                    xrSubReport_ReportItemSubReportItemContent.HeightF = 0;

                    lOverallYPosition = lOverallYPosition + xrSubReport_ReportItemSubReportItemContent.HeightF + 2;   //move next Element to lower position
                }

                #endregion

                #region Location for BottomPanel

                // The separator panel comes last. Only ReportItem instances with
                // NoLineBetweenItems off have one.
                XRPanel xrPanel_ReportItemBottomPadding = Bands[BandKind.Detail].FindControl("xrPanel_ReportItemBottomPadding", true) as XRPanel;

                if(xrPanel_ReportItemBottomPadding != null)
                {
                    xrPanel_ReportItemBottomPadding.LocationF = new PointF(xrPanel_ReportItemBottomPadding.LocationF.X, lOverallYPosition);

                    lOverallYPosition = lOverallYPosition + xrPanel_ReportItemBottomPadding.HeightF + 2;
                }

                #endregion

                // Detail is reset to zero height on every row. A fixed 23 units are added when no
                // separator line is drawn.
                Detail.HeightF = 0;

                if (_setting.NoLineBetweenItems)
                {
                    Detail.HeightF += 23;
                 }
                this.HeightF = 0;
            }
            catch (Exception)
            {
                // Logged without the exception object, then rethrown to the print engine.
                _environment.Log(ErrorLogLevel.Critical, this, "Error while sorting Elements.", null);
                throw;
            }
        }

        /// <summary>
        /// The first call for a control name stores its current look. Later calls restore that look
        /// before applying anything, so a previous row's formatting does not carry over. Closed
        /// status adds the closed style. Historic content gets the historic style. Otherwise the
        /// stored look or fore color is restored. Returns true only when closed or historic
        /// formatting was applied.
        /// </summary>
        internal bool SetCompletedOrHistoricFormat(XRControl aControl, XRReportReportItemType aType, bool aResetStyleIfNothingApplies = false)
        {
            bool lResult = false;

            // The current row is dereferenced below, so it must be a ReportItem.
            ReportItem lReportItem = GetCurrentRow() as ReportItem;

            XRControlStyle lStyle = null;

            // Snapshots are keyed by control name and shared with SetNewItemHighlight, so
            // whichever method sees a control first records its look.
            if(!_xrControlStylesForRestore.TryGetValue(aControl.Name, out lStyle))
            {
                lStyle = new XRControlStyle();

                lStyle.BackColor = aControl.BackColor;
                lStyle.ForeColor = aControl.ForeColor;
                lStyle.Font = CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, aControl.Font.Bold, aControl.Font.Italic, aControl.Font.Underline, false, 1);
                lStyle.TextAlignment = aControl.TextAlignment;

                lStyle.Name = aControl.Name + "_xrControlStyleRestore";

                _xrControlStylesForRestore.Add(aControl.Name, lStyle);
            }
            else
            {
                var lStyleController = lStyle.Font.Style;

                aControl.Font = CacheManager.CheckFontCache(lStyle.Font.Name, lStyle.Font.Size, lStyle.Font.Bold, lStyle.Font.Italic, lStyle.Font.Underline, false, 1);
                aControl.BackColor = lStyle.BackColor;
                aControl.ForeColor = lStyle.ForeColor;
            }

            // Both the closed and the historic branches sit inside this check. A row without a
            // status gets only the restore above.
            if (lReportItem.ItemStatus != null)
            {
                if (lReportItem.ItemStatus.StatusType == ReportItemStatusType.Closed && _xrControlStyle_Completed != null)
                {
                    // Closed formatting only switches flags on, one cache lookup per flag. Flags
                    // already set on the control stay as they are.
                    if (_xrControlStyle_Completed.Font.Italic && _xrControlStyle_Completed.Font.Italic != aControl.Font.Italic)
                    {
                        aControl.Font = CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, aControl.Font.Bold, true, aControl.Font.Underline, false, 1);
                    }
                    if (_xrControlStyle_Completed.Font.Bold && _xrControlStyle_Completed.Font.Bold != aControl.Font.Bold)
                    {
                        aControl.Font = CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, true, aControl.Font.Italic, aControl.Font.Underline, false, 1);
                    }
                    if (_xrControlStyle_Completed.Font.Underline && _xrControlStyle_Completed.Font.Underline != aControl.Font.Underline)
                    {
                        aControl.Font = CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, aControl.Font.Bold, aControl.Font.Italic, true, false, 1);
                    }
                    if (_xrControlStyle_Completed.ForeColor != aControl.ForeColor)
                    {
                        aControl.ForeColor = _xrControlStyle_Completed.ForeColor;
                    }

                    // Clears any assigned style so the font and color set directly on the control
                    // are what prints.
                    aControl.Styles.Style = null;
                    lResult = true;
                }
                else
                {
                    // A CurrentContent row counts as historic when it comes from another report.
                    // With ReportID 4 and an origin report of 9 it is historic; with equal ids it
                    // is not.
                    if ((aType == XRReportReportItemType.FormerVersionContent || (aType == XRReportReportItemType.CurrentContent && lReportItem.ReportID != _originReport.ReportID)) && _xrControlStyle_Historic != null)
                    {
                        // Unlike the closed branch, historic formatting also switches flags off. A
                        // historic style without italic turns an italic control upright.
                        if (_xrControlStyle_Historic.Font.Italic && _xrControlStyle_Historic.Font.Italic != aControl.Font.Italic)
                        {
                            aControl.Font = _xrControlStyle_Historic.Font.Italic ? CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, aControl.Font.Bold, true, aControl.Font.Underline, false, 1) :
                                CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, aControl.Font.Bold, false, aControl.Font.Underline, false, 1);
                        }
                        else if (!_xrControlStyle_Historic.Font.Italic && _xrControlStyle_Historic.Font.Italic != aControl.Font.Italic)
                        {
                            aControl.Font = CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, aControl.Font.Bold, false, aControl.Font.Underline, false, 1);
                        }

                        if (_xrControlStyle_Historic.Font.Bold && _xrControlStyle_Historic.Font.Bold != aControl.Font.Bold)
                        {
                            aControl.Font = _xrControlStyle_Historic.Font.Bold ? CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, true, aControl.Font.Italic, aControl.Font.Underline, false, 1) :
                                CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, false, aControl.Font.Italic, aControl.Font.Underline, false, 1);
                        }
                        else if (!_xrControlStyle_Historic.Font.Bold && _xrControlStyle_Historic.Font.Bold != aControl.Font.Bold)
                        {
                            aControl.Font = CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, false, aControl.Font.Italic, aControl.Font.Underline, false, 1);
                        }

                        if (_xrControlStyle_Historic.Font.Underline && _xrControlStyle_Historic.Font.Underline != aControl.Font.Underline)
                        {
                            aControl.Font = _xrControlStyle_Historic.Font.Underline ? CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, aControl.Font.Bold, aControl.Font.Italic, true, false, 1) :
                                CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, aControl.Font.Bold, aControl.Font.Italic, false, false, 1);
                        }
                        else if (!_xrControlStyle_Historic.Font.Underline && _xrControlStyle_Historic.Font.Underline != aControl.Font.Underline)
                        {
                            aControl.Font = CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, aControl.Font.Bold, aControl.Font.Italic, false, false, 1);
                        }

                        if (_xrControlStyle_Historic.ForeColor != aControl.ForeColor)
                        {
                            aControl.ForeColor = _xrControlStyle_Historic.ForeColor;
                        }

                        aControl.Styles.Style = null;
                        lResult = true;
                    }
                    else if(aResetStyleIfNothingApplies)
                    {
                        // Reapplies the stored style and rebuilds the font in the same family and
                        // size with bold, italic and underline all off.
                        if (lStyle != null)
                        {
                            aControl.Styles.Style = lStyle;
                            aControl.Font = CacheManager.CheckFontCache(aControl.Font.Name, aControl.Font.Size, false, false, false, false, 1);
                        }
                    }
                    else
                    {
                        // Only the stored fore color is restored, and font flags are left
                        // unchanged.
                        aControl.ForeColor = lStyle.ForeColor;
                    }
                }
            }

            return lResult;
        }

        /// <summary>
        /// Highlights new content, and only for elements of the origin report. Returns true when
        /// such an element has non-blank text. The snapshot is restored first unless aResetStyle is
        /// set. The color parameter only gates coloring; which colors apply comes from
        /// Font_NewItemContent_ReportItemFontUsage in the settings.
        /// </summary>
        internal bool SetNewItemHighlight(XRControl aXrControl, int aElementReportId, ReportItemFontUsage aNewItemStyle_Color, bool aNewItemStyle_Bold,
            bool aNewItemStyle_Italic, bool aNewItemStyle_Underline, bool aIsNameLabel, bool aSetBackColor, bool aResetStyle)
        {
            bool lResult = false;

            if (_originReport.ReportID == aElementReportId)
            {
                XRControlStyle lStyle = null;

                if (!_xrControlStylesForRestore.TryGetValue(aXrControl.Name, out lStyle))
                {
                    lStyle = new XRControlStyle();

                    lStyle.BackColor = aXrControl.BackColor;
                    lStyle.ForeColor = aXrControl.ForeColor;
                    lStyle.Font = CacheManager.CheckFontCache(aXrControl.Font.Name, aXrControl.Font.Size, aXrControl.Font.Bold, aXrControl.Font.Italic, aXrControl.Font.Underline, false, 1);
                    lStyle.TextAlignment = aXrControl.TextAlignment;

                    lStyle.Name = aXrControl.Name + "_xrControlStyleRestore";

                    _xrControlStylesForRestore.Add(aXrControl.Name, lStyle);
                }
                else if (!aResetStyle)
                {
                    // The restore keeps the control's current family and size and takes only the
                    // flags and colors from the snapshot.
                    aXrControl.Font = CacheManager.CheckFontCache(aXrControl.Font.Name, aXrControl.Font.Size, lStyle.Font.Bold, lStyle.Font.Italic, lStyle.Font.Underline, false, 1);
                    aXrControl.BackColor = lStyle.BackColor;
                    aXrControl.ForeColor = lStyle.ForeColor;
                }

                // Cleared in both paths, so only the properties set directly on the control take
                // effect.
                aXrControl.Styles.Style = null;

                if (!String.IsNullOrWhiteSpace(aXrControl.Text))
                {
                    if (aNewItemStyle_Color != ReportItemFontUsage.None)
                    {
                        // Foreground sets the fore color. Highlight sets the back color only when
                        // aSetBackColor is true, and otherwise changes nothing. Both sets the fore
                        // color and, when allowed, the back color.
                        switch (_setting.Font_NewItemContent_ReportItemFontUsage)
                        {
                            case ReportItemFontUsage.Foreground:
                                aXrControl.ForeColor = _setting.Font_NewItemContent_ForeColor;
                                break;

                            case ReportItemFontUsage.Highlight:
                                if(aSetBackColor == false)
                                {
                                    break;
                                }

                                aXrControl.BackColor = _setting.Font_NewItemContent_BackColor;
                                break;

                            case ReportItemFontUsage.Both:
                                aXrControl.ForeColor = _setting.Font_NewItemContent_ForeColor;
                                if (aSetBackColor)
                                {
                                    aXrControl.BackColor = _setting.Font_NewItemContent_BackColor;
                                }
                                break;
                        }
                    }

                    // If any one flag is set, the font is rebuilt with all three parameters, so
                    // unset ones switch off. Bold alone drops italic from a control that was
                    // italic.
                    bool lBoldItalicOrUnderline = false;
                    if (aNewItemStyle_Bold == true)
                    {
                        lBoldItalicOrUnderline = true;
                    }
                    else if (aNewItemStyle_Italic == true)
                    {
                        lBoldItalicOrUnderline = true;
                    }
                    else if (aNewItemStyle_Underline == true)
                    {
                        lBoldItalicOrUnderline = true;
                    }
                    if (lBoldItalicOrUnderline == true)
                    {
                        aXrControl.Font = CacheManager.CheckFontCache(aXrControl.Font.Name, aXrControl.Font.Size, aNewItemStyle_Bold, aNewItemStyle_Italic, aNewItemStyle_Underline, false, 1);
                    }

                    lResult = true;
                }
            }

            return lResult;
        }

        /// <summary>
        /// Detaches and returns the page-header band, or returns null if there is none. A second
        /// call returns null.
        /// </summary>
        public PageHeaderBand GetAndRemoveItemPageHeaderBand()
        {
            PageHeaderBand lPageHeaderBand = null;

            if (this.Bands[BandKind.PageHeader] != null)
            {
                lPageHeaderBand = (PageHeaderBand)this.Bands[BandKind.PageHeader];

                this.Bands.Remove(lPageHeaderBand);
            }

            return lPageHeaderBand;
        }

        /// <summary>
        /// Drops the references and clears the row list and all dictionaries, and disposes the
        /// closed and historic styles, whether or not disposing is true. The designer container is
        /// disposed only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Template = null;
            _setting = null;
            _originReport = null;
            _docServer = null;

            if (_reportItemDataSource != null)
            {
                _reportItemDataSource.Clear();
            }

            if(_xrControlStyle_Completed != null)
            {
                _xrControlStyle_Completed.Dispose();
            }

            if(_xrControlStyle_Historic != null)
            {
                _xrControlStyle_Historic.Dispose();
            }

            if(BookmarkControls != null)
            {
                BookmarkControls.Clear();
            }

            if(TableRowHeaderTexts != null)
            {
                TableRowHeaderTexts.Clear();
            }

            if (_xrControlStylesForRestore != null)
            {
                _xrControlStylesForRestore.Clear();

            }

            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Private Methods

        /// <summary>
        /// Sets 254 dpi with tenths of a millimetre as the unit, so the 2100 by 2970 page is A4 at
        /// 210 by 297 mm, with zero margins and zero-height bands. It binds the ReportItem object
        /// data source and hooks the report's BeforePrint handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.objectDataSourceReportItem = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceReportItem)).BeginInit();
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
            // objectDataSourceReportItem
            // 
            this.objectDataSourceReportItem.DataSource = typeof(Gartetix.GartetixX.Data.ReportItem);
            this.objectDataSourceReportItem.Name = "objectDataSourceReportItem";
            // 
            // SubReport_ReportItemChains
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSourceReportItem});
            this.DataSource = this.objectDataSourceReportItem;
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.1";
            this.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.SubReport_ReportItemChains_BeforePrint);
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceReportItem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
    }
}

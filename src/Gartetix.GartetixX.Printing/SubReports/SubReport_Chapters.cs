/*
 * Builds a chapter-level XtraReports subreport that prints one Detail row per chapter and nests a
 * report-item-chains subreport inside each row. The constructor only stores its arguments.
 * PrepareSubReport must run before printing: it queries chapters from the Entities context and
 * adds synthetic rows for unchaptered items, the project and the collection. It also copies
 * chapter and status data from the origin report's items onto the items to print, loads the layout
 * from the template XML, turns hidden labels into level styles and attaches BeforePrint handlers.
 * At print time those handlers choose the chains for each chapter row, fill the nested subreport,
 * style and bookmark the chapter labels, and show or hide one shared page break.
 */
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Expressions;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;


namespace Gartetix.GartetixX.Printing
{
    public class SubReport_Chapters : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Supplies the layout XML loaded in PrepareSubReport. Its TemplateID appears in error
        /// logs, and its Gartetix7Template flag decides whether the label and visibility handlers
        /// are attached.
        /// </summary>
        private TemplateChapter _template;
        /// <summary>
        /// Rows of this report, built in PrepareSubReport from a list sorted by SortingNumber. It
        /// stays null when PrepareSubReport gets no context.
        /// </summary>
        private HashSet<Chapter> _chapterDataSource;
        /// <summary>
        /// Passed to every nested chains subreport. Its FirstColumnXLocation and
        /// SecondColumnXLocation also place the chapter labels.
        /// </summary>
        private TemplateReportItemChain _reportItemChainsTemplate;

        /// <summary>
        /// All items that may be printed. The constructor replaces null with an empty list, so
        /// later queries need no null check. PrepareSubReport overwrites chapter and status fields
        /// on these items with values from the origin report.
        /// </summary>
        private List<ReportItem> _reportItemsToBePrintedDataSource;
        /// <summary>
        /// Handed to each nested chains subreport; Dispose only drops the reference.
        /// </summary>
        private RichEditDocumentServer _docServer;
        /// <summary>
        /// May be null. Most branches treat a null setting like the All sorting mode.
        /// </summary>
        private ReportCollectionSetting _setting;
        /// <summary>
        /// The report whose collection, items and ReportCode decide chapter membership, history and
        /// which chains are printed.
        /// </summary>
        private Report _originReport;
        private PrintType _printType;

        /// <summary>
        /// Counts PageHeaderBand_BeforePrint calls. The value 1 marks the second header print,
        /// where the cover styling is switched off.
        /// </summary>
        private int _iterations = 0;
        /// <summary>
        /// Null for a normal print. Zero picks the chapters with the lowest SortingNumber in the
        /// origin report's collection, and any other value is a single ChapterID. Any non-null
        /// value skips item copying, the chains page header and the nested item subreports.
        /// </summary>
        private int? _printSoleChapterForProtocollView;

        /// <summary>
        /// Selects the branch in SubReportReportItemChains_BeforePrint that picks chain items from
        /// the print list alone, without consulting the origin report's items.
        /// </summary>
        private bool _useItemsAsIs;
        /// <summary>
        /// Together with _projectAsChapter, adds a title-only row at the top, built from the
        /// collection's or project's short and long names.
        /// </summary>
        private bool _collectionAsChapter;
        private bool _projectAsChapter;
        /// <summary>
        /// When false, PrepareSubReport removes the named page break from the loaded layout's
        /// report header.
        /// </summary>
        private bool _pageBreakAtEnd;

        /// <summary>
        /// Forwarded unchanged to the nested chains subreports.
        /// </summary>
        private bool _useProgress;
        /// <summary>
        /// Filled only when the setting asks for attributes, as a query over the printed item IDs.
        /// </summary>
        IEnumerable<ReportItemAttributeValue> _attributeValues;

        /// <summary>
        /// Forwarded unchanged to each SubReport_ReportItemChains.
        /// </summary>
        private float _pageContentWidth;

        // #10934 4.1.8.0
        public DevExpress.XtraReports.UI.XRControlStyle XrControlStyle_ChapterLevel0;
        /// <summary>
        /// The level styles are copied in PrepareSubReport from hidden template labels and stay
        /// null when the matching label is absent. XrLabelChapter_BeforePrint picks one of them by
        /// ChapterLevel_ForReporting.
        /// </summary>
        private DevExpress.XtraReports.UI.XRControlStyle _xrControlStyle_ChapterLevel1;
        private DevExpress.XtraReports.UI.XRControlStyle _xrControlStyle_ChapterLevel2;
        private DevExpress.XtraReports.UI.XRControlStyle _xrControlStyle_ChapterLevel3;
        private DevExpress.XtraReports.UI.XRControlStyle _xrControlStyle_ChapterLevel4;
        private DevExpress.XtraReports.UI.XRControlStyle _xrControlStyle_ChapterLevel5AndBelow;

        // #10934 4.1.8.0
        internal DevExpress.XtraReports.UI.XRControl BookmarkControl;


        // #10934 4.1.8.0
        XRPageBreak _pageBreak = new XRPageBreak();

        /// <summary>
        /// Provides the Log calls used for lookup and template errors.
        /// </summary>
        private CurrentUserEnvironment _environment;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        /// <summary>
        /// Design-time data source typed to Chapter. PrepareSubReport replaces the report's
        /// DataSource with the chapter set.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSourceChapters;
        
        /// <summary>
        /// Only stores the arguments; nothing is queried or loaded until PrepareSubReport runs. The
        /// optional flags default to a normal print without project or collection rows and without
        /// a trailing page break.
        /// </summary>
        public SubReport_Chapters(CurrentUserEnvironment aEnvironment, RichEditDocumentServer aDocServer, TemplateChapter aChapterTemplate, TemplateReportItemChain aReportItemChainsTemplate, List<ReportItem> aReportItemDatasource, Report aOriginReport, Boolean aUseProgress, float aPageContentWidth, PrintType aPrintType, ReportCollectionSetting aSetting = null, Boolean aUseItemsAsIs = false, Boolean aCollectionAsChapter = false, Boolean aProjectAsChapter = false, Boolean aPageBreakAtEnd = false, int? aPrintSoleChapterForProtocollView = null)
        {
            // Runs first so the designer bands exist; PrepareSubReport later loads the template
            // layout into this same instance.
            InitializeComponent();

            _environment = aEnvironment;
            _template = aChapterTemplate;
            _reportItemChainsTemplate = aReportItemChainsTemplate;
            _reportItemsToBePrintedDataSource = aReportItemDatasource;
            if (_reportItemsToBePrintedDataSource == null) { _reportItemsToBePrintedDataSource = new List<ReportItem>(); }
            _originReport = aOriginReport;
            _setting = aSetting;
            _useItemsAsIs = aUseItemsAsIs;
            _collectionAsChapter = aCollectionAsChapter;
            _projectAsChapter = aProjectAsChapter;
            _pageBreakAtEnd = aPageBreakAtEnd;
            _useProgress = aUseProgress;
            _pageContentWidth = aPageContentWidth;
            _printType = aPrintType;
            _docServer = aDocServer;
            _printSoleChapterForProtocollView = aPrintSoleChapterForProtocollView;
        }
        /// <summary>
        /// Returns true whenever it returns, and rethrows any layout error after logging it.
        /// aStatus starts as NoSuccess. It changes only through the nested chains subreport's
        /// PrepareSubReport, or to SubReportPrintTemplateLoadingError in the catch block.
        /// </summary>
        public bool PrepareSubReport(Entities aContext, out Status_PrintEngine aStatus, bool aFirstSubReportInList = true)
        {
            aStatus = Status_PrintEngine.NoSuccess;

            // Set when the synthetic row for items outside any chapter has to be added.
            Boolean resultReportItemChainsSubReport = false;

            // Stays empty when aContext is null; in that case _chapterDataSource is not assigned
            // at all.
            List<Chapter> lChapterCol = new List<Chapter>();
            if (aContext != null)
            {
                if (_printSoleChapterForProtocollView != null)
                {
                    // Several chapters can share the lowest SortingNumber, and all of them are
                    // taken. The Any check keeps Min from running on an empty sequence, where it
                    // throws for a non-nullable number.
                    if (_printSoleChapterForProtocollView == 0 && _originReport != null)
                    {
                        if (aContext.Chapters.Any(s => s.ReportCollectionID == _originReport.ReportCollectionID))
                        {
                            var lLowestSortingNumber = aContext.Chapters.Where(s => s.ReportCollectionID == _originReport.ReportCollectionID).Min(s => s.SortingNumber);
                            lChapterCol = aContext.Chapters.Where(s => s.ReportCollectionID == _originReport.ReportCollectionID && s.SortingNumber == lLowestSortingNumber).ToList();
                        }
                    }
                    else
                    {
                        // Loads the one chapter by ID together with its ParentChapter. An unknown
                        // ID yields an empty list.
                        lChapterCol = aContext.Chapters.Include(c => c.ParentChapter).Where(s => s.ChapterID == _printSoleChapterForProtocollView).ToList();
                    }
                    if (lChapterCol.Any())
                    {
                        // A level of 0 counts as not yet computed, so only those chapters are
                        // passed to GetChapterLevel.
                        foreach (var lChapter in lChapterCol.Where(s => s.ChapterLevel_ForReporting == 0))
                        {
                            lChapter.ChapterLevel_ForReporting = lChapter.GetChapterLevel(aContext);
                        }
                    }
                }
                else if ((_setting != null && (_setting.ItemSortingForReport == ItemSortingForReport.All || _setting.ItemSortingForReport == ItemSortingForReport.OnlyNotOpenItems)) || ((_setting == null) || (_setting != null && _setting.ItemSortingForReport != ItemSortingForReport.All && _setting.ItemSortingForReport != ItemSortingForReport.OnlySpecificChapter && _setting.ItemSortingForReport != ItemSortingForReport.OnlyNotOpenItems)))
                {
                    // The condition above reduces to: no setting, or any ItemSortingForReport
                    // other than OnlySpecificChapter. In this branch the rows come from the items'
                    // ChapterIDs, plus all ancestors of those chapters.
                    List<Chapter> lChapParentCol;
                    if (_setting != null && _setting.PrintChapterWithoutContent && _originReport != null)
                    {
                        // With PrintChapterWithoutContent, every non-archived chapter of the
                        // origin collection is loaded, plus archived ones still used by a printed
                        // item, so empty chapters also get a row.
                        var lViableChapterIds = _reportItemsToBePrintedDataSource.Where(s => s.ChapterID.HasValue).Select(s => s.ChapterID.Value).Distinct().ToList();
                        lChapterCol = aContext.Chapters.Include(c => c.ParentChapter).Where(s => s.ReportCollectionID == _originReport.ReportCollectionID && (!s.IsArchived || (s.IsArchived && lViableChapterIds.Contains(s.ChapterID)))).ToList();
                    }
                    else
                    {
                        // Otherwise only chapters that at least one printed item references are
                        // loaded.
                        var lViableChapterIds = _reportItemsToBePrintedDataSource.Where(s => s.ChapterID.HasValue).Select(s => s.ChapterID.Value).Distinct().ToList();
                        lChapterCol = aContext.Chapters.Where(s => lViableChapterIds.Contains(s.ChapterID)).ToList();
                    }


                    if (_setting != null && _setting.PrintAttributes)
                    {
                        // The attribute values are built as an EF query and assigned to
                        // _attributeValues; this method does not enumerate it.
                        var lItemIds = _reportItemsToBePrintedDataSource.Select(s => s.ReportItemID);
                        _attributeValues = aContext.ReportItemAttributeValues.Include(c => c.Attribute.AttributeOptions).Where(riav => lItemIds.Contains(riav.ReportItemID));
                    }

                    lChapParentCol = new List<Chapter>();
                    // Each chapter's ancestors are appended so parent chapters get a row even
                    // without items of their own. A parent reached from several children is
                    // appended several times. The HashSet built later collapses entries that
                    // Chapter's equality treats as the same.
                    foreach (var lChapter in lChapterCol)
                    {
                        //Load ParentChapters
                        lChapter.LoadParentChapters(aContext);

                        // Levels are needed later because the label handler picks styles by
                        // ChapterLevel_ForReporting.
                        if (lChapter.ChapterLevel_ForReporting == 0) { lChapter.ChapterLevel_ForReporting = lChapter.GetChapterLevel(aContext); }

                        var localChapter = lChapter.ParentChapter;
                        while (localChapter != null)
                        {
                            // Ancestors get their level computed the same way, for the same
                            // styling.
                            if (localChapter.ChapterLevel_ForReporting == 0) { localChapter.ChapterLevel_ForReporting = localChapter.GetChapterLevel(aContext); }
                            lChapParentCol.Add(localChapter);
                            localChapter = localChapter.ParentChapter;
                        }
                    }

                    lChapterCol.AddRange(lChapParentCol);

                    // Items without a ChapterID need the synthetic row added below.
                    if (_reportItemsToBePrintedDataSource.Any(s => s.ChapterID == null))
                    {
                        resultReportItemChainsSubReport = true;
                    }
                }
                else if (_setting != null && _setting.ItemSortingForReport == ItemSortingForReport.OnlySpecificChapter)
                {
                    // With OnlySpecificChapter no stored chapters are loaded. Only the synthetic
                    // row is added, and the items' chains print under it.
                    resultReportItemChainsSubReport = true;
                }
                if (resultReportItemChainsSubReport)
                {
                    // The synthetic row keeps the ChapterID of a new Chapter, and the print
                    // handlers treat ChapterID 0 as the row for items outside any chapter.
                    // SortingNumber -100 places it before stored chapters with higher numbers.
                    Chapter lXtraChapter = new Chapter();
                    lXtraChapter.SortingNumber = -100;

                    // At the top of every Selection the Items that have no Chapters assigned to them are shown.
                    lChapterCol.Add(lXtraChapter);
                }

                // Project and collection rows reuse Chapter as a carrier. Level -1 selects the
                // level-0 style, and SortingNumber -250 places them first and makes the handlers
                // print only their title, without items.
                Chapter lChapterProject = null;
                Chapter lChapterCollection = null;
                if (_originReport != null)
                {
                    if (_projectAsChapter || _collectionAsChapter)
                    {

                        // One query serves both rows, and Folder.Project is included for the
                        // project names.
                        var lCollection = aContext.ReportCollections.Include(s => s.Folder.Project).FirstOrDefault(s => s.ReportCollectionID == _originReport.ReportCollectionID);
                        if (_projectAsChapter)
                        {
                            if (lCollection != null && lCollection.Folder != null && lCollection.Folder.Project != null)
                            {
                                lChapterProject = new Chapter();
                                lChapterProject.ChapterShort = lCollection.Folder.Project.ProjectShort;
                                lChapterProject.ChapterLong = lCollection.Folder.Project.ProjectLong;
                                lChapterProject.ChapterLevel_ForReporting = -1;
                                lChapterProject.SortingNumber = -250;
                            }
                            else
                            {
                                // A missing project or collection is only logged; printing
                                // continues without that row.
                                _environment.Log(Log.ErrorLogLevel.DatabaseRelevant, this, "Could not find Project for ProjectChapter. CollectionID: " + _originReport.ReportCollectionID.ToString());
                            }

                        }
                        if (_collectionAsChapter)
                        {
                            if (lCollection != null)
                            {
                                lChapterCollection = new Chapter();
                                lChapterCollection.ChapterShort = lCollection.CollectionShort;
                                lChapterCollection.ChapterLong = lCollection.CollectionLong;
                                lChapterCollection.ChapterLevel_ForReporting = -1;
                                // Both rows get -250. When both are requested their order follows
                                // LINQ's stable OrderBy, so the project row, added first, stays
                                // first.
                                lChapterCollection.SortingNumber = -250;
                            }
                            else
                            {
                                _environment.Log(Log.ErrorLogLevel.DatabaseRelevant, this, "Could not find ReportCollection for ReportCollectionChapter. CollectionID: " + _originReport.ReportCollectionID.ToString());
                            }
                        }
                    }
                }

                if (lChapterProject != null) { lChapterCol.Add(lChapterProject); }
                if (lChapterCollection != null) { lChapterCol.Add(lChapterCollection); }

                // The list is sorted before the set is built; for example SortingNumbers 7, -100,
                // -250 and 3 come out as -250, -100, 3, 7.
                _chapterDataSource = new HashSet<Chapter>(lChapterCol.OrderBy(s => s.SortingNumber).ToList());
            }
            // In a normal print, chapter and status data from the origin report are pushed onto
            // every printed item of the same chain, so items from other reports are grouped and
            // labelled as in the origin report.
            if (_printSoleChapterForProtocollView == null)
            {
                if (_originReport != null)
                {
                    foreach (var item in _originReport.ReportItems)
                    {

                        // A chain is identified by its root's ReportItemID: a root item uses its
                        // own ID and any other item uses its RootID.
                        var lTargetId = item.ReportItemID;

                        if (!item.IsRoot)
                        {
                            lTargetId = item.RootID.Value;
                        }

                        // Matches the root and every item that points to it; for root 10, items
                        // 10, 11 (RootID 10) and 12 (RootID 10) are all updated.
                        foreach (var lItem in _reportItemsToBePrintedDataSource.Where(s => (s.RootID != null && s.RootID.Value == lTargetId) || s.ReportItemID == lTargetId))
                        {
                            lItem.Chapter = item.Chapter;
                            lItem.ChapterID = item.ChapterID;
                            lItem.ItemStatus = item.ItemStatus;
                            lItem.ItemStatusID = item.ItemStatusID;
                            lItem.StatusCompletedDate = item.StatusCompletedDate;
                            // Status, completion date and deferral are copied together, so the
                            // printed item shows the origin report's state.
                            lItem.DeferredUntil = item.DeferredUntil;

                            // since sorting nummer was also set in Grid.GetData: Overwrite mistake with right SortNummberValue.
                            lItem.SortingNumber = item.SortingNumber;

                            //#6951: Wenn eine Feste Einstellung auf ItemStatus gemacht wird soll nix an "Historische Infomation" geliefert werden sondern für beide Spalten das gleiche gedruckt werden! (Der Punkt soll auch weg in diesem falle da;
                            if (_setting != null && _setting.PrintItemStatusPermanentInfoAsOneTimeInfo && lItem.ItemStatus != null && lItem.ItemStatus.StatusType == ReportItemStatusType.StatusPermanent &&
                                lItem.StatusText == EnumHelper.GetDescription(ReportItemStatusType.StatusPermanent, null))
                            {
                                // The check reads the printed item's StatusText before it is
                                // overwritten. A permanent status whose text is still the
                                // permanent description is printed with the one-time description
                                // instead.
                                lItem.StatusText = EnumHelper.GetDescription(ReportItemStatusType.StatusOneTime, null);
                            }
                            else
                            {
                                // In every other case the origin report's status text replaces the
                                // item's own text.
                                lItem.StatusText = item.StatusText;
                            }

                        }

                    }
                }
            }


            try
            {

                // The template XML is parsed and written to a memory stream because
                // LoadLayoutFromXml reads from a stream. A malformed TemplateXML throws here and
                // lands in the catch block below.
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (XmlWriter writer = System.Xml.XmlWriter.Create(memoryStream))
                    {
                        XmlDocument xml = new XmlDocument();
                        xml.LoadXml(_template.TemplateXML);

                        xml.WriteTo(writer);
                        // Flush moves the writer's buffered output into the stream; without it the
                        // loader could see a partial document.
                        writer.Flush();

                        // The stream is rewound after writing so the layout is read from its first
                        // byte.
                        memoryStream.Position = 0;
                        LoadLayoutFromXml(memoryStream);
                    }
                }

                // Controls are looked up by name after loading. A missing name gives null, and the
                // later code checks each of these for null before use.
                XRLabel lXrLabelChapterChainShort = this.Bands[DevExpress.XtraReports.UI.BandKind.Detail].FindControl("xrLabelChapter_ChapterShort", true) as XRLabel;
                XRLabel lXrLabelChapterChainLong = this.Bands[DevExpress.XtraReports.UI.BandKind.Detail].FindControl("xrLabelChapter_ChapterLong", true) as XRLabel;

                XRPageBreak lXrPageBreak = null;
                // The Bands indexer gives null when the layout has no report header, so the lookup
                // is guarded.
                if (Bands[BandKind.ReportHeader] != null)
                {
                    lXrPageBreak = Bands[BandKind.ReportHeader].FindControl("xrSubReportChapter_ChapterChainPageBreak", true) as XRPageBreak;
                }

                //The next XRLabels are only responsible for a level style change of the chapter. This style must not be printed.
                XRLabel lXrLabelChapter_BlindLabelForChapterStyleLevel1 = this.Bands[DevExpress.XtraReports.UI.BandKind.Detail].FindControl("xrLabelChapter_BlindLabelForChapterStyleLevel_1", true) as XRLabel;
                XRLabel lXrLabelChapter_BlindLabelForChapterStyleLevel2 = this.Bands[DevExpress.XtraReports.UI.BandKind.Detail].FindControl("xrLabelChapter_BlindLabelForChapterStyleLevel_2", true) as XRLabel;
                XRLabel lXrLabelChapter_BlindLabelForChapterStyleLevel3 = this.Bands[DevExpress.XtraReports.UI.BandKind.Detail].FindControl("xrLabelChapter_BlindLabelForChapterStyleLevel_3", true) as XRLabel;
                XRLabel lXrLabelChapter_BlindLabelForChapterStyleLevel4 = this.Bands[DevExpress.XtraReports.UI.BandKind.Detail].FindControl("xrLabelChapter_BlindLabelForChapterStyleLevel_4", true) as XRLabel;
                XRLabel lXrLabelChapter_BlindLabelForChapterStyleLevel5AndBelow = this.Bands[DevExpress.XtraReports.UI.BandKind.Detail].FindControl("xrLabelChapter_BlindLabelForChapterStyleLevel_5", true) as XRLabel;

                //#6739
                XrControlStyle_ChapterLevel0 = new XRControlStyle();
                // The level-0 style, used for project and collection rows, starts as gray
                // background, black text and Arial 12. Its font is replaced by the level-1 font
                // when that hidden label exists.
                XrControlStyle_ChapterLevel0.BackColor = Color.LightGray;
                XrControlStyle_ChapterLevel0.ForeColor = Color.Black;
                XrControlStyle_ChapterLevel0.Font = new Font("Arial", 12);
                XrControlStyle_ChapterLevel0.Name = "xrControlStyle_ChapterLevel_" + 0.ToString();
                StyleSheet.Add(XrControlStyle_ChapterLevel0);

                // #10934 4.1.8.0
                if (lXrLabelChapter_BlindLabelForChapterStyleLevel1 != null)
                {
                    // The hidden label lends its back color, fore color and a cloned font to the
                    // level style, then is removed from Detail so it is not printed. The clone
                    // keeps the style's font separate from the removed label's font.
                    _xrControlStyle_ChapterLevel1 = new XRControlStyle();
                    _xrControlStyle_ChapterLevel1.BackColor = lXrLabelChapter_BlindLabelForChapterStyleLevel1.BackColor;
                    _xrControlStyle_ChapterLevel1.ForeColor = lXrLabelChapter_BlindLabelForChapterStyleLevel1.ForeColor;
                    _xrControlStyle_ChapterLevel1.Font = (Font)lXrLabelChapter_BlindLabelForChapterStyleLevel1.Font.Clone();
                    _xrControlStyle_ChapterLevel1.Name = "xrControlStyle_ChapterLevel_" + 1.ToString();
                    StyleSheet.Add(_xrControlStyle_ChapterLevel1);

                    // Removal happens after the copy because the label's properties are read
                    // above.
                    Detail.Controls.Remove(lXrLabelChapter_BlindLabelForChapterStyleLevel1);
                    // #10934 4.1.8.0
                    XrControlStyle_ChapterLevel0.Font = _xrControlStyle_ChapterLevel1.Font;
                }
                // Levels 2 to 5-and-below repeat the same copy-and-remove step. A missing label
                // leaves that style null, and rows of that level then get no assigned style.
                if (lXrLabelChapter_BlindLabelForChapterStyleLevel2 != null)
                {
                    _xrControlStyle_ChapterLevel2 = new XRControlStyle();
                    _xrControlStyle_ChapterLevel2.BackColor = lXrLabelChapter_BlindLabelForChapterStyleLevel2.BackColor;
                    _xrControlStyle_ChapterLevel2.ForeColor = lXrLabelChapter_BlindLabelForChapterStyleLevel2.ForeColor;
                    _xrControlStyle_ChapterLevel2.Font = (Font)lXrLabelChapter_BlindLabelForChapterStyleLevel2.Font.Clone();
                    _xrControlStyle_ChapterLevel2.Name = "xrControlStyle_ChapterLevel_" + 2.ToString();
                    StyleSheet.Add(_xrControlStyle_ChapterLevel2);

                    Detail.Controls.Remove(lXrLabelChapter_BlindLabelForChapterStyleLevel2);
                }
                if (lXrLabelChapter_BlindLabelForChapterStyleLevel3 != null)
                {
                    _xrControlStyle_ChapterLevel3 = new XRControlStyle();
                    _xrControlStyle_ChapterLevel3.BackColor = lXrLabelChapter_BlindLabelForChapterStyleLevel3.BackColor;
                    _xrControlStyle_ChapterLevel3.ForeColor = lXrLabelChapter_BlindLabelForChapterStyleLevel3.ForeColor;
                    _xrControlStyle_ChapterLevel3.Font = (Font)lXrLabelChapter_BlindLabelForChapterStyleLevel3.Font.Clone();
                    _xrControlStyle_ChapterLevel3.Name = "xrControlStyle_ChapterLevel_" + 3.ToString();
                    StyleSheet.Add(_xrControlStyle_ChapterLevel3);

                    Detail.Controls.Remove(lXrLabelChapter_BlindLabelForChapterStyleLevel3);
                }
                if (lXrLabelChapter_BlindLabelForChapterStyleLevel4 != null)
                {
                    _xrControlStyle_ChapterLevel4 = new XRControlStyle();
                    _xrControlStyle_ChapterLevel4.BackColor = lXrLabelChapter_BlindLabelForChapterStyleLevel4.BackColor;
                    _xrControlStyle_ChapterLevel4.ForeColor = lXrLabelChapter_BlindLabelForChapterStyleLevel4.ForeColor;
                    _xrControlStyle_ChapterLevel4.Font = (Font)lXrLabelChapter_BlindLabelForChapterStyleLevel4.Font.Clone();
                    _xrControlStyle_ChapterLevel4.Name = "xrControlStyle_ChapterLevel_" + 4.ToString();
                    StyleSheet.Add(_xrControlStyle_ChapterLevel4);

                    Detail.Controls.Remove(lXrLabelChapter_BlindLabelForChapterStyleLevel4);
                }
                if (lXrLabelChapter_BlindLabelForChapterStyleLevel5AndBelow != null)
                {
                    _xrControlStyle_ChapterLevel5AndBelow = new XRControlStyle();
                    _xrControlStyle_ChapterLevel5AndBelow.BackColor = lXrLabelChapter_BlindLabelForChapterStyleLevel5AndBelow.BackColor;
                    _xrControlStyle_ChapterLevel5AndBelow.ForeColor = lXrLabelChapter_BlindLabelForChapterStyleLevel5AndBelow.ForeColor;
                    _xrControlStyle_ChapterLevel5AndBelow.Font = (Font)lXrLabelChapter_BlindLabelForChapterStyleLevel5AndBelow.Font.Clone();
                    _xrControlStyle_ChapterLevel5AndBelow.Name = "xrControlStyle_ChapterLevel_" + 5.ToString();
                    StyleSheet.Add(_xrControlStyle_ChapterLevel5AndBelow);

                    Detail.Controls.Remove(lXrLabelChapter_BlindLabelForChapterStyleLevel5AndBelow);
                }

                // Chapter titles are dropped when at least one row has a nonzero ChapterID and the
                // setting asks for no titles or for OnlySpecificChapter sorting. In protocol view
                // the short label stays.
                if (_chapterDataSource != null && _chapterDataSource.Any(s => s.ChapterID != 0) && _setting != null && (_setting.DoNotPrintChapterTitle || _setting.ItemSortingForReport == ItemSortingForReport.OnlySpecificChapter))
                {
                    if (lXrLabelChapterChainShort != null && _printSoleChapterForProtocollView == null) { Detail.Controls.Remove(lXrLabelChapterChainShort); }
                    if (lXrLabelChapterChainLong != null) { Detail.Controls.Remove(lXrLabelChapterChainLong); }
                    Detail.Borders = DevExpress.XtraPrinting.BorderSide.None;
                }
                else
                {
                    if (lXrLabelChapterChainShort != null)
                    {
                        // When the second column lies past 10 units, the short label covers the
                        // first column: it starts at FirstColumnXLocation and is
                        // SecondColumnXLocation wide. Dpi is set to 254 first so these numbers are
                        // read at that resolution.
                        if (_reportItemChainsTemplate != null && _reportItemChainsTemplate.SecondColumnXLocation > 10)
                        {
                            lXrLabelChapterChainShort.Dpi = 254;
                            lXrLabelChapterChainShort.LocationF = new PointF(_reportItemChainsTemplate.FirstColumnXLocation, lXrLabelChapterChainShort.LocationF.Y);
                            lXrLabelChapterChainShort.WidthF = _reportItemChainsTemplate.SecondColumnXLocation;
                        }
                        else
                        {
                            // Without a usable second column the short label is removed and the
                            // long label shows [ChapterCompleteWOBrackets] instead. An existing
                            // BeforePrint Text binding is removed first, so only the new binding
                            // sets the text.
                            Detail.Controls.Remove(lXrLabelChapterChainShort);
                            if (lXrLabelChapterChainLong != null)
                            {
                                ExpressionBinding lBinding = new ExpressionBinding("BeforePrint", "Text", "[ChapterCompleteWOBrackets]");
                                // 6866.#04: migrated to devexpress 20.2
                                ExpressionBinding lExistingBinding = lXrLabelChapterChainLong.ExpressionBindings.FirstOrDefault(s => s.EventName == "BeforePrint" && s.PropertyName == "Text");
                                if (lExistingBinding != null) { lXrLabelChapterChainLong.ExpressionBindings.Remove(lExistingBinding); }
                                lXrLabelChapterChainLong.ExpressionBindings.Add(lBinding);
                            }
                        }
                    }

                    if (lXrLabelChapterChainLong != null && _reportItemChainsTemplate != null)
                    {
                        lXrLabelChapterChainLong.Dpi = 254;
                        // The long label starts at the second column, or at 0 when that is 10 or
                        // less, and its width is 1760 minus the second column. A second column at
                        // 300 gives x 300 and width 1460; one at 5 gives x 0 and width 1755.
                        lXrLabelChapterChainLong.LocationF = new PointF(_reportItemChainsTemplate.SecondColumnXLocation > 10 ? _reportItemChainsTemplate.SecondColumnXLocation : 0, lXrLabelChapterChainLong.LocationF.Y);
                        //#6151: Hier muss die maximale Breite der Datengrid nicht der pagepreview genommen werden sondern den echten wert also 1760 Pixel
                        lXrLabelChapterChainLong.WidthF = 1760 - _reportItemChainsTemplate.SecondColumnXLocation;
                    }
                }

                // The one _pageBreak instance is added only once; the Contains check stops a
                // second PrepareSubReport call from adding it again. It sits at the top when
                // titles are not printed and below the Detail content otherwise.
                if (_chapterDataSource != null && _setting != null && _setting.StartNewPageForEachChapter && _pageBreak != null && !Detail.Controls.Contains(_pageBreak))
                {
                    if (_setting != null && _setting.DoNotPrintChapterTitle)
                    {
                        _pageBreak.LocationF = new PointF(0, 0);
                    }
                    else
                    {
                        _pageBreak.LocationF = new PointF(0, Detail.HeightF);
                    }
                    // From here on SubReportReportItemChains_BeforePrint moves this break and
                    // shows or hides it for each row.
                    Detail.Controls.Add(_pageBreak);
                }

                // The nested chains subreport is filled for each chapter row in its BeforePrint
                // handler.
                XRSubreport lXrSubReportChapter_ReportItemChains = this.Bands[DevExpress.XtraReports.UI.BandKind.Detail].FindControl("xrSubReportChapter_ReportItemChains", true) as XRSubreport;
                if (lXrSubReportChapter_ReportItemChains != null)
                {
                    lXrSubReportChapter_ReportItemChains.BeforePrint += SubReportReportItemChains_BeforePrint;
                }
                if (_reportItemChainsTemplate != null && _originReport != null && _printSoleChapterForProtocollView == null)
                {
                    // This chains subreport gets no items; it is prepared only so its item page
                    // header band can be taken over.
                    SubReport_ReportItemChains lSubReport_ReportItemChains = new SubReport_ReportItemChains(_environment, _docServer, _reportItemChainsTemplate, null, XRReportReportItemType.Unknown, _originReport, _useProgress, _pageContentWidth, _printType, _setting);
                    lSubReport_ReportItemChains.PrepareSubReport(out aStatus);

                    PageHeaderBand lPageHeaderBand = lSubReport_ReportItemChains.GetAndRemoveItemPageHeaderBand();

                    // The band is added only when the loaded layout has no page header, so an
                    // existing header is kept.
                    if (this.Bands[BandKind.PageHeader] == null && lPageHeaderBand != null)
                    {
                        lPageHeaderBand.Visible = true;
                        Bands.Add(lPageHeaderBand);
                        XRPanel lXrPanel = lPageHeaderBand.FindControl("xrPanelReportItemPageHeader_HeaderPanel", recursive: true) as DevExpress.XtraReports.UI.XRPanel;

                        if (lXrPanel != null)
                        {
                            lXrPanel.LocationF = new PointF(lXrPanel.LocationF.X, lXrPanel.LocationF.Y); //cant see why but otherwise print shows grey box on the left top corner; was first position is not relevant in 254 is only in 100. can be seen when gridsearch is exported since 7.0 is sent to zalvafen.
                            lXrPanel.KeepTogether = true;
                            // Cover mode: the header panel gets top and bottom borders and grows
                            // to its tallest child. PageHeaderBand_BeforePrint switches it to the
                            // normal style from the second header print on.
                            if (_setting.StartPrintingItemsOnCover)
                            {
                                lXrPanel.Borders = DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom;
                                lXrPanel.BorderWidth = 1f;
                                foreach (XRControl control in lXrPanel.Controls)
                                {
                                    if (control.HeightF > lXrPanel.HeightF)
                                    {
                                        lXrPanel.HeightF = control.HeightF;
                                    }
                                }

                            }
                            else
                            {
                                // Normal mode: bottom border only and 8 units of bottom padding on
                                // each child at 254 dpi. The panel height ends up equal to the
                                // height of the last child in the loop.
                                lXrPanel.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                                foreach (XRControl xrControlRepItemLayoutFirstLevel in lXrPanel.Controls)
                                {
                                    xrControlRepItemLayoutFirstLevel.Padding = new PaddingInfo(0, 0, 0, 8, 254F);
                                    lXrPanel.HeightF = xrControlRepItemLayoutFirstLevel.HeightF;
                                }
                            }

                            lXrPanel.Dpi = 254;
                            lXrPanel.WidthF = 1760; // X 10 of paper size A4; normally 2056 - but sw should print even on a A4 landscape not be cut off

                            // The header band height is zeroed and the Detail controls are
                            // restacked. Chapter labels go to y 0 with height 0, and every other
                            // control is placed at the running height and then adds its own
                            // height, or 1 when it has none. For example, a subreport of height 50
                            // lands at y 0 and a following control of height 0 at y 50, leaving
                            // the running height at 51.
                            lPageHeaderBand.HeightF = 0;
                            float lHeighrf = 0;
                            float lRecentHeight = 0;
                            foreach (XRControl control in Detail.Controls)
                            {
                                if (control.Name == "xrLabelChapter_ChapterShort" || control.Name == "xrLabelChapter_ChapterLong")
                                {
                                    control.HeightF = 0;
                                    control.LocationF = new PointF(control.LocationF.X, lHeighrf);
                                    if (control.HeightF + lHeighrf > lRecentHeight)
                                    {
                                        lRecentHeight = control.HeightF + lHeighrf;
                                    }
                                }
                                else
                                {
                                    control.LocationF = new PointF(control.LocationF.X, lRecentHeight);
                                    lRecentHeight = lRecentHeight + (control.HeightF > 0 ? control.HeightF : 1.0F);
                                }

                            }
                            // The Detail height is zeroed after the restacking; the positions set
                            // above remain.
                            Detail.HeightF = 0;
                            lPageHeaderBand.BeforePrint += PageHeaderBand_BeforePrint;
                        }

                    }

                }

                // The row handlers are attached only for templates flagged Gartetix7Template with
                // a setting present. Without them the chapter labels print as bound, with no level
                // styles, bookmarks or cancelled rows.
                if (_template.Gartetix7Template && _setting != null)
                {
                    this.BeforePrint += SubReport_Chapters_BeforePrint;
                    if (lXrLabelChapterChainShort != null)
                    {
                        lXrLabelChapterChainShort.BeforePrint += XrLabelChapter_BeforePrint;
                    }
                    if (lXrLabelChapterChainLong != null)
                    {
                        lXrLabelChapterChainLong.BeforePrint += XrLabelChapter_BeforePrint;
                    }
                }


                // The header page break stays only when a page break at the end was requested.
                if (!_pageBreakAtEnd && lXrPageBreak != null)
                {
                    this.Bands[DevExpress.XtraReports.UI.BandKind.ReportHeader].Controls.Remove(lXrPageBreak);
                }
            }
            catch (Exception)
            {
                _environment.Log(Log.ErrorLogLevel.DatabaseRelevant, this, "Error while loading ChapterTemplate from TemplateId: " + _template.TemplateID.ToString());
                // A status already set by the nested chains subreport is kept; only a still-unset
                // status becomes the template loading error.
                if (aStatus == Status_PrintEngine.NoSuccess)
                {
                    aStatus = Status_PrintEngine.SubReportPrintTemplateLoadingError;
                }
                // The exception is rethrown after logging, so the caller sees the original
                // failure.
                throw;
            }

            // The report's own height is zeroed and the chapter set becomes the data source. With
            // a null context that set is still null.
            this.HeightF = 0;
            DataSource = _chapterDataSource;

            return true;
        }

        /// <summary>
        /// Runs on each page header print. In cover mode the first print keeps the top and bottom
        /// borders. On the second print (_iterations equal to 1) the panel switches to a bottom
        /// border and 8 units of bottom padding per child, and these values stay on the panel for
        /// later prints.
        /// </summary>
        private void PageHeaderBand_BeforePrint(object sender, CancelEventArgs e)
        {
            if (_setting.StartPrintingItemsOnCover && _iterations == 1)
            {
                XRPanel lXrPanel = (sender as DevExpress.XtraReports.UI.PageHeaderBand).FindControl("xrPanelReportItemPageHeader_HeaderPanel", recursive: true) as XRPanel;

                if (lXrPanel != null)
                {
                    lXrPanel.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                    foreach (object control in lXrPanel.Controls)
                    {
                        (control as XRControl).Padding = new PaddingInfo(0, 0, 0, 8, 254F);
                    }
                }
            }

            // The counter rises on every call, so the switch happens only once.
            _iterations++;
        }
        /// <summary>
        /// For each chapter row, shows the nested chains subreport only when the row has items.
        /// Protocol view skips this check.
        /// </summary>
        private void SubReport_Chapters_BeforePrint(object sender, CancelEventArgs e)
        {
            var lCurrentRow = this.GetCurrentRow();
            if (lCurrentRow != null && _printSoleChapterForProtocollView == null)
            {
                Chapter lChapter = lCurrentRow as Chapter;
                XRSubreport lXrSubReportChapter_ReportItemChains = this.Bands[DevExpress.XtraReports.UI.BandKind.Detail].FindControl("xrSubReportChapter_ReportItemChains", true) as XRSubreport;
                if (lXrSubReportChapter_ReportItemChains != null)
                {
                    try
                    {
                        if ((_setting != null && (_setting.ItemSortingForReport == ItemSortingForReport.All || _setting.ItemSortingForReport == ItemSortingForReport.OnlyNotOpenItems)) || (_setting == null))
                        {
                            // A stored chapter (ID above 0) is hidden when no printed item has its
                            // ChapterID, and the row with ChapterID 0 is hidden when every item
                            // has a chapter. For example, items with ChapterIDs 4 and null show
                            // chapter 4 and the ID-0 row, and hide chapter 9.
                            if ((lChapter.ChapterID > 0 && !(_reportItemsToBePrintedDataSource).Any(s => s.ChapterID == lChapter.ChapterID)) ||
                                (lChapter.ChapterID == 0 && !(_reportItemsToBePrintedDataSource).Any(s => s.ChapterID == null)))
                            {
                                lXrSubReportChapter_ReportItemChains.Visible = false;
                            }
                            else
                            {
                                lXrSubReportChapter_ReportItemChains.Visible = true;
                            }
                        }
                        else if (_setting != null && _setting.ItemSortingForReport == ItemSortingForReport.OnlySpecificChapter)
                        {
                            // With OnlySpecificChapter the subreport is shown as soon as there is
                            // any item to print.
                            if (lXrSubReportChapter_ReportItemChains != null && _reportItemsToBePrintedDataSource.Any())
                            {
                                lXrSubReportChapter_ReportItemChains.Visible = true;
                            }
                            else
                            {
                                lXrSubReportChapter_ReportItemChains.Visible = false;
                            }
                        }

                    }
                    catch (Exception)
                    {
                        // The failing row's ChapterID is logged and the exception rethrown.
                        _environment.Log(Log.ErrorLogLevel.DatabaseRelevant, this, "Error while Checking if Chapter has Content for ChapterID: " + lChapter.ChapterID.ToString());
                        throw;
                    }

                }
            }
        }
        /// <summary>
        /// Styles and bookmarks a chapter label for each row; sender is either the short or the
        /// long chapter label.
        /// </summary>
        private void XrLabelChapter_BeforePrint(object sender, CancelEventArgs e)
        {
            var lCurrentRow = this.GetCurrentRow();
            if (lCurrentRow != null)
            {
                if ((_setting != null && (_setting.ItemSortingForReport == ItemSortingForReport.All || _setting.ItemSortingForReport == ItemSortingForReport.OnlyNotOpenItems)) || _setting == null)
                {

                    // Stored chapters and the -250 project or collection rows print their title.
                    // Any other row, such as the ID-0 row for unchaptered items, has its label
                    // cancelled and the Detail border removed.
                    if ((lCurrentRow as Chapter).ChapterID > 0 || (lCurrentRow as Chapter).SortingNumber == -250)
                    {
                        Detail.Borders = DevExpress.XtraPrinting.BorderSide.Bottom;
                        Chapter lChapter = lCurrentRow as Chapter;
                        XRLabel lXrLabel = sender as XRLabel;
                        // Multiline lets the line break added further down take effect.
                        lXrLabel.Multiline = true;
                        // Bookmarks build the table of contents. The first label that gets one
                        // becomes BookmarkControl, and sub-chapters are indented by one space per
                        // level, so level 3 puts three spaces before ChapterComplete.
                        if (_setting.ChapterListAtTheBeginning)
                        {
                            if (BookmarkControl == null)
                            {
                                BookmarkControl = lXrLabel;
                            }
                            string lPadding = "";
                            if (lChapter.IsSubChapter)
                            {
                                for (int i = 0; i < lChapter.ChapterLevel_ForReporting; i++)
                                {
                                    lPadding = lPadding + " ";
                                }
                            }


                            int lTagetWidth = 1760; // #5760 - Create Bookmarks for each Chapter 
                            // Calibri 10 is the default font for the bookmark, replaced by the
                            // setting's table-of-contents font when a name is given.
                            Font lFont = CacheManager.CheckFontCache("Calibri", 10F);
                            string lBookmark = lPadding + lChapter.ChapterComplete;

                            //#5839: Die Kolonne für die Bookmarks können Schriftgrössen und Schriftart ausgesucht werden
                            if (!string.IsNullOrWhiteSpace(_setting.Font_ToC_FontName))
                            {
                                lFont = CacheManager.CheckFontCache(_setting.Font_ToC_FontName, _setting.Font_ToC_Size);
                            }

                            // The bookmark text is passed to CheckToCBookmarkLength with the font
                            // and a width of 1760 tenths of a millimetre, and its result becomes
                            // the bookmark.
                            lBookmark = PrintingStaticMethods.CheckToCBookmarkLength(_environment, lBookmark, lFont, lTagetWidth, ReportUnit.TenthsOfAMillimeter);

                            lXrLabel.Bookmark = lBookmark;
                            // #10934 4.1.8.0 nuance to place bookmark on chapterlong
                            (sender as XRLabel).Bookmark = lBookmark;

                        }
                        // Level -1 (project, collection) uses the level-0 style, and levels 1 to 4
                        // use their own style. Every other value, including 0 and anything 5 or
                        // above, uses the 5-and-below style.
                        switch (lChapter.ChapterLevel_ForReporting)
                        {
                            case -1:
                                //xrControlStyle_ChapterLevel_0 <= Must be defined, devexpress will interpret the name of these xrControlStyle_ChapterLevel_foobars
                                lXrLabel.Styles.Style = XrControlStyle_ChapterLevel0;
                                break;
                            case 1:
                                lXrLabel.Styles.Style = _xrControlStyle_ChapterLevel1;
                                break;
                            case 2:
                                lXrLabel.Styles.Style = _xrControlStyle_ChapterLevel2;
                                break;
                            case 3:
                                lXrLabel.Styles.Style = _xrControlStyle_ChapterLevel3;
                                break;
                            case 4:
                                lXrLabel.Styles.Style = _xrControlStyle_ChapterLevel4;
                                break;
                            default:
                                lXrLabel.Styles.Style = _xrControlStyle_ChapterLevel5AndBelow;
                                break;
                        }

                        // On the short label, ChapterLong is measured twice, once at width 5000
                        // and once at the long label's width, using the long label's style font
                        // when one is set. A wider first result appends a line break and a space
                        // to the short text, so it takes a second line next to a wrapped long
                        // title.
                        if (lXrLabel.Name == "xrLabelChapter_ChapterShort")
                        {
                            XRLabel lXrLabelChapter_ChapterLong = this.Bands[DevExpress.XtraReports.UI.BandKind.Detail].FindControl("xrLabelChapter_ChapterLong", true) as XRLabel;
                            if (lXrLabelChapter_ChapterLong != null)
                            {
                                var sizeLong = PrintingStaticMethods.MeasureStringForPrint(_environment, lChapter.ChapterLong, (Font)(lXrLabelChapter_ChapterLong.Styles.Style != null ? lXrLabelChapter_ChapterLong.Styles.Style.Font : lXrLabelChapter_ChapterLong.Font), ReportUnit.TenthsOfAMillimeter, 5000);
                                var sizelenghtlong = PrintingStaticMethods.MeasureStringForPrint(_environment, lChapter.ChapterLong, (Font)(lXrLabelChapter_ChapterLong.Styles.Style != null ? lXrLabelChapter_ChapterLong.Styles.Style.Font : lXrLabelChapter_ChapterLong.Font), ReportUnit.TenthsOfAMillimeter, (int)lXrLabelChapter_ChapterLong.WidthF);

                                if (sizeLong.Width > sizelenghtlong.Width)
                                {
                                    lXrLabel.Text = lXrLabel.Text + "\n ";

                                }
                            }
                        }

                    }
                    else
                    {
                        // Cancelling stops this label from printing for the current row only.
                        Detail.Borders = DevExpress.XtraPrinting.BorderSide.None;
                        e.Cancel = true;
                    }
                }
                else if (_setting != null && _setting.ItemSortingForReport == ItemSortingForReport.OnlySpecificChapter)
                {
                    (sender as XRLabel).Visible = false;
                }
            }
        }
        /// <summary>
        /// Fills the nested chains subreport for the current chapter row with one item per chain,
        /// then places the shared page break.
        /// </summary>
        private void SubReportReportItemChains_BeforePrint(object sender, CancelEventArgs e)
        {
            Status_PrintEngine lStatus = Status_PrintEngine.NoSuccess;
            var lCurrentRow = this.GetCurrentRow();
            if (lCurrentRow != null && _printSoleChapterForProtocollView == null)
            {
                XRSubreport lXrSubReportChapter_ReportItemChains = sender as XRSubreport;
                Chapter lChapter = lCurrentRow as Chapter;

                // Rows with SortingNumber -250 (project, collection) carry no items; for them only
                // the page break is hidden.
                if (lChapter.SortingNumber != -250)
                {
                    try
                    {
                        if (_reportItemsToBePrintedDataSource.Any())
                        {
                            // Chain IDs are collected as follows. For the ID-0 row in All,
                            // OnlyNotOpenItems or no-setting mode, they are the roots of
                            // unchaptered non-root items. For the ID-0 row in other modes, they
                            // are the roots of every non-root item. For a stored chapter, they are
                            // the roots of its non-root items. Items flagged _IsSubReportItem are
                            // left out.
                            HashSet<int> lChainIds = null;
                            if (lChapter.ChapterID == 0)//#9805 4.2.2.14: Root items should always be showed under DefaultChapter (Everything OutSide a Chapter)
                            {
                                if (_setting == null || _setting.ItemSortingForReport == ItemSortingForReport.All || _setting.ItemSortingForReport == ItemSortingForReport.OnlyNotOpenItems)
                                {
                                    lChainIds = new HashSet<int>(_reportItemsToBePrintedDataSource.Where(s => !s._IsSubReportItem && s.ChapterID == null && !s.IsRoot).Select(s => s.RootID.Value));
                                }
                                else
                                {
                                    lChainIds = new HashSet<int>(_reportItemsToBePrintedDataSource.Where(s => !s._IsSubReportItem && !s.IsRoot).Select(s => s.RootID.Value));
                                }
                            }
                            else
                            {
                                lChainIds = new HashSet<int>(_reportItemsToBePrintedDataSource.Where(s => !s._IsSubReportItem && (s.ChapterID == lChapter.ChapterID) && !s.IsRoot).Select(s => s.RootID.Value));
                            }
                            // Every root item's own ID is added regardless of chapter; the chapter
                            // checks below decide which chains stay.
                            lChainIds.UnionWith(_reportItemsToBePrintedDataSource.Where(s => !s._IsSubReportItem && s.IsRoot).Select(s => s.ReportItemID));


                            List<ReportItem> lReportItemChainRootItems = new List<ReportItem>();
                            List<ReportItem> lReportItemsForRemove = new List<ReportItem>();


                            // As-is mode looks only at the print list. In each chain the items are
                            // ordered by Report.ReportCode and the last one, the highest code, is
                            // taken if its chapter matches the row, or is null for the ID-0 row. A
                            // chain with codes A1, A2 and A3 is represented by its A3 item.
                            if (_useItemsAsIs)
                            {
                                #region useItemsAsIs
                                if ((_setting != null && (_setting.ItemSortingForReport == ItemSortingForReport.All || _setting.ItemSortingForReport == ItemSortingForReport.OnlyNotOpenItems)) || (_setting == null))
                                {
                                    // lChainsAdded records the root of each chain already taken,
                                    // so members of that chain are skipped later.
                                    HashSet<int> lChainsAdded = new HashSet<int>();
                                    //chapterspan
                                    if (lChapter.ChapterID > 0)
                                    {
                                        foreach (var lChainId in lChainIds)
                                        {
                                            var lReportItemChains = _reportItemsToBePrintedDataSource.Where(s => (s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId).Where(s => !lChainsAdded.Contains(s.ReportItemID) || (s.RootID != null && !lChainsAdded.Contains(s.RootID.Value))).OrderBy(s => s.Report.ReportCode);

                                            if (lReportItemChains.Any())
                                            {
                                                // A chain whose highest item sits in another chapter
                                                // is left to that chapter's row.
                                                if (lReportItemChains.Last().ChapterID == lChapter.ChapterID)
                                                {
                                                    lReportItemChainRootItems.Add(lReportItemChains.Last());
                                                    if (lReportItemChains.Last().RootID != null) { lChainsAdded.Add(lReportItemChains.Last().RootID.Value); }
                                                    else { lChainsAdded.Add(lReportItemChains.Last().ReportItemID); }
                                                }
                                            }
                                        }
                                    }

                                    //default chapter
                                    else
                                    {
                                        foreach (var lChainId in lChainIds)
                                        {
                                            var lReportItemChains = _reportItemsToBePrintedDataSource.Where(s => (s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId).Where(s => !lChainsAdded.Contains(s.ReportItemID) || (s.RootID != null && !lChainsAdded.Contains(s.RootID.Value))).OrderBy(s => s.Report.ReportCode);
                                            if (lReportItemChains.Any())
                                            {
                                                // The ID-0 row takes only chains whose highest item
                                                // has no chapter.
                                                if (lReportItemChains.Last().ChapterID == null)
                                                {
                                                    lReportItemChainRootItems.Add(lReportItemChains.Last());
                                                    if (lReportItemChains.Last().RootID != null) { lChainsAdded.Add(lReportItemChains.Last().RootID.Value); }
                                                    else { lChainsAdded.Add(lReportItemChains.Last().ReportItemID); }
                                                }
                                            }
                                        }
                                    }




                                }
                                else if (_setting != null && _setting.ItemSortingForReport == ItemSortingForReport.OnlySpecificChapter)
                                {
                                    // With OnlySpecificChapter, the last item of each chain is
                                    // taken without a chapter check.
                                    HashSet<int> lChainsAdded = new HashSet<int>();
                                    foreach (var lChainId in lChainIds)
                                    {
                                        //this takes the last in the current Report.
                                        var lReportItemChains = _reportItemsToBePrintedDataSource.Where(s => (s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId).Where(s => !lChainsAdded.Contains(s.ReportItemID) || (s.RootID != null && !lChainsAdded.Contains(s.RootID.Value))).OrderBy(s => s.Report.ReportCode);
                                        if (lReportItemChains.Any())
                                        {
                                            lReportItemChainRootItems.Add(lReportItemChains.Last());
                                            if (lReportItemChains.Last().RootID != null) { lChainsAdded.Add(lReportItemChains.Last().RootID.Value); }
                                            else { lChainsAdded.Add(lReportItemChains.Last().ReportItemID); }
                                        }
                                    }

                                }
                                #endregion

                            }
                            else
                            {
                                #region not useItemsAsIs
                                // Otherwise the origin report decides. The chain's last item is
                                // taken when it belongs to the origin report and lies in this
                                // chapter; failing that, it is still taken when the origin
                                // report's own item of the chain lies in this chapter.
                                if ((_setting != null && (_setting.ItemSortingForReport == ItemSortingForReport.All || _setting.ItemSortingForReport == ItemSortingForReport.OnlyNotOpenItems)) || (_setting == null))
                                {
                                    if (lChapter.ChapterID > 0)
                                    {
                                        //Chain Sorting = All; Chapter present; Items are Chained
                                        foreach (var lChainId in lChainIds)
                                        {
                                            var lReportItemChains = _reportItemsToBePrintedDataSource.Where(s => (s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId).OrderBy(s => s.Report.ReportCode);

                                            if (lReportItemChains.Any())
                                            {
                                                if (lReportItemChains.Last().ReportID == _originReport.ReportID)
                                                {
                                                    if (lReportItemChains.Last().ChapterID == lChapter.ChapterID)
                                                    {
                                                        lReportItemChainRootItems.Add(lReportItemChains.Last());
                                                        // continue skips the origin-report lookup once the
                                                        // chain has been taken.
                                                        continue;
                                                    }

                                                }
                                                // The origin report's own item of the chain settles
                                                // the chapter when the last item comes from another
                                                // report.
                                                if (_originReport.ReportItems.FirstOrDefault(s => ((s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId) && s.ReportID == _originReport.ReportID) != null)
                                                {
                                                    if (_originReport.ReportItems.FirstOrDefault(s => ((s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId) && s.ReportID == _originReport.ReportID).ChapterID == lChapter.ChapterID)
                                                    {
                                                        lReportItemChainRootItems.Add(lReportItemChains.Last());
                                                    }
                                                }
                                            }
                                        }

                                    }
                                    else
                                    {
                                        //Chain Sorting = All; NO Chapter present; Items are chained
                                        foreach (var lChainId in lChainIds)
                                        {
                                            var lReportItemChains = _reportItemsToBePrintedDataSource.Where(s => (s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId).OrderBy(s => s.Report.ReportCode);
                                            if (lReportItemChains.Any())
                                            {
                                                if (lReportItemChains.Last().ReportID == _originReport.ReportID)
                                                {
                                                    if (lReportItemChains.Last().ChapterID == null)
                                                    {
                                                        lReportItemChainRootItems.Add(lReportItemChains.Last());
                                                        continue;

                                                    }
                                                }
                                                // Same test as above, with a null ChapterID standing
                                                // for the ID-0 row.
                                                if (_originReport.ReportItems.FirstOrDefault(s => ((s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId) && s.ReportID == _originReport.ReportID) != null)
                                                {
                                                    if (_originReport.ReportItems.FirstOrDefault(s => ((s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId) && s.ReportID == _originReport.ReportID).ChapterID == null)
                                                    {
                                                        lReportItemChainRootItems.Add(lReportItemChains.Last());
                                                    }
                                                }
                                            }
                                        }

                                    }

                                }
                                else
                                {

                                    //Chain Sorting = OnlySpecificChapter; doesnt matter if chapter or no chapter; Items are chained
                                    foreach (var lChainId in lChainIds)
                                    {
                                        var lReportItemChains = _reportItemsToBePrintedDataSource.Where(s => (s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId).OrderBy(s => s.Report.ReportCode);
                                        if (lReportItemChains.Any())
                                        {
                                            // Here membership alone counts: the last item is taken
                                            // when it, or any item of the chain, belongs to the
                                            // origin report.
                                            if (lReportItemChains.Last().ReportID == _originReport.ReportID)
                                            {
                                                lReportItemChainRootItems.Add(lReportItemChains.Last());
                                            }
                                            else if (_originReport.ReportItems.FirstOrDefault(s => ((s.RootID != null && s.RootID == lChainId) || s.ReportItemID == lChainId) && s.ReportID == _originReport.ReportID) != null)
                                            {
                                                lReportItemChainRootItems.Add(lReportItemChains.Last());
                                            }
                                        }
                                    }

                                }
                                #endregion
                            }


                            // The selection is cut to one item per chain. For each RootID present,
                            // the selected member with the highest ReportCode is kept and the rest
                            // of that chain is dropped. Selected items left over, such as roots
                            // with no selected non-root member, are appended unchanged.
                            if (lReportItemChainRootItems.Any())
                            {
                                HashSet<int> lLowestClonedItemIds = new HashSet<int>((lReportItemChainRootItems).Where(s => s.RootID != null).Select(s => s.RootID.Value));
                                foreach (var lChainId in lLowestClonedItemIds)
                                {
                                    var lChain = lReportItemChainRootItems.Where(s => s.ReportItemID == lChainId || (s.RootID != null && s.RootID == lChainId));

                                    // #10663 4.2.1.8 - migrated to 19.2
                                    lReportItemsForRemove.Add(lChain.FirstOrDefault(s => s.Report.ReportCode == lChain.Max(r => r.Report.ReportCode)));

                                    // Removing the whole chain stops its members from being
                                    // appended again in the next step.
                                    lReportItemChainRootItems.RemoveAll(s => lChain.Contains(s));
                                }

                                if (lReportItemChainRootItems.Any()) { lReportItemsForRemove.AddRange(lReportItemChainRootItems); }
                                if (lReportItemsForRemove.Any())
                                {
                                    lReportItemsForRemove = lReportItemsForRemove.ToList();
                                }
                            }


                            // Each chosen item gets its history: other printed items of its chain
                            // whose ReportCode sorts below the origin report's, plus the root
                            // item, ordered by ReportCode. Items without a RootID get an empty
                            // list. With origin R03, a root in R01 and a sibling in R02, the
                            // history is R01 then R02.
                            foreach (var lItem in lReportItemsForRemove)
                            {
                                lItem.BindingListAllHistoricItemsForReport = _reportItemsToBePrintedDataSource.Where(s =>
                                            ((lItem.RootID != null && s.ReportItemID != lItem.ReportItemID) &&
                                            (
                                                (s.RootID == lItem.RootID && s.Report.ReportCode.CompareTo(_originReport.ReportCode) == -1) ||
                                                (s.ReportItemID == lItem.RootID)
                                            )
                                            )).ToList().OrderBy(s => s.Report.ReportCode).ToList();
                                // Child items get the same kind of history, built from their own
                                // RootID.
                                if (lItem.ChildReportItems.Any())
                                {
                                    foreach (var lChildItem in lItem.ChildReportItems)
                                    {
                                        lChildItem.BindingListAllHistoricItemsForReport = _reportItemsToBePrintedDataSource.Where(s =>
                                        (
                                            (lChildItem.RootID != null &&
                                            (
                                                (s.RootID == lChildItem.RootID && s.Report.ReportCode.CompareTo(_originReport.ReportCode) == -1) ||
                                                (s.ReportItemID == lChildItem.RootID)
                                            )
                                            ) && (s.ReportItemID != lChildItem.ReportItemID)
                                        )).ToList().OrderBy(s => s.Report.ReportCode).ToList();
                                    }
                                }


                            }


                            // The chosen items go to a new chains subreport, which becomes the
                            // ReportSource. With no items, the nested subreport is hidden and this
                            // report's height is zeroed.
                            if (lReportItemsForRemove != null && lReportItemsForRemove.Any())
                            {
                                SubReport_ReportItemChains lSubReport_ReportItemChains = new SubReport_ReportItemChains(_environment, _docServer, _reportItemChainsTemplate, lReportItemsForRemove, XRReportReportItemType.Unknown, _originReport, _useProgress, _pageContentWidth, _printType, _setting);
                                lSubReport_ReportItemChains.PrepareSubReport(out lStatus);

                                lXrSubReportChapter_ReportItemChains.ReportSource = lSubReport_ReportItemChains;
                                lXrSubReportChapter_ReportItemChains.Visible = true;
                            }
                            else
                            {
                                lXrSubReportChapter_ReportItemChains.Visible = false;
                                this.HeightF = 0;
                            }

                            // The nested report's page header band is removed so it is not printed
                            // inside every chapter row; PrepareSubReport places one such header at
                            // this report's level.
                            if (lXrSubReportChapter_ReportItemChains.ReportSource != null)
                            {
                                ((SubReport_ReportItemChains)lXrSubReportChapter_ReportItemChains.ReportSource).GetAndRemoveItemPageHeaderBand();
                            }

                        }


                        // The break is shown only when the next row is a chapter that is not a
                        // sub-chapter, so sub-chapters continue on the same page. With rows
                        // chapter 1, sub-chapter 1.1 and chapter 2, the break is hidden after 1
                        // and shown after 1.1.
                        if (_setting != null && _setting.StartNewPageForEachChapter && this.Detail.Controls.Contains(_pageBreak) && GetNextRow() != GetCurrentRow())
                        {
                            Boolean lPagebreakVisible = false;

                            Chapter lChapterNextSubReportRow = GetNextRow() as Chapter;
                            //If NextChapter is subchapter stay on same page
                            lPagebreakVisible = lChapterNextSubReportRow != null && !(lChapterNextSubReportRow.IsSubChapter);
                            // Repositioning matches PrepareSubReport: at the top without titles,
                            // below the Detail content otherwise.
                            if (_setting != null && _setting.DoNotPrintChapterTitle)
                            {
                                _pageBreak.LocationF = new PointF(0, 0);
                            }
                            else
                            {
                                _pageBreak.LocationF = new PointF(0, Detail.HeightF);
                            }
                            _pageBreak.Visible = lPagebreakVisible;
                        }
                        else if (_setting != null && _setting.StartNewPageForEachChapter && this.Detail.Controls.Contains(_pageBreak))
                        {
                            _pageBreak.Visible = false;
                        }

                    }
                    catch (Exception)
                    {
                        // Logged with the template ID and rethrown.
                        _environment.Log(Log.ErrorLogLevel.DatabaseRelevant, this, "Error while loading ChapterTemplate from TemplateId: " + _template.TemplateID.ToString());
                        lStatus = Status_PrintEngine.SubReportPrintExecutionErrorItemleveL2;
                        throw;
                    }
                }
                else if (this.Detail.Controls.Contains(_pageBreak))
                {
                    // The break is moved below the content and hidden so the title-only row does
                    // not start a new page.
                    _pageBreak.LocationF = new PointF(0, Detail.HeightF);
                    _pageBreak.Visible = false;
                }




            }
        }


        /// <summary>
        /// Drops the reference to the rich edit server without disposing it; the server came in
        /// through the constructor. The designer components are then disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            _docServer = null;

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup creates zero-height bands and zero margins at 254 dpi on A4 (2100 by 2970
        /// tenths of a millimetre), with a Chapter-typed object data source as a placeholder that
        /// PrepareSubReport replaces.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.objectDataSourceChapters = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceChapters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 0F;
            this.Detail.KeepTogether = true;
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
            // objectDataSourceChapters
            // 
            this.objectDataSourceChapters.DataSource = typeof(Chapter);
            this.objectDataSourceChapters.Name = "objectDataSourceChapters";
            // 
            // SubReportChapters
            //             
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSourceChapters});
            this.DataSource = this.objectDataSourceChapters;
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
            this.PageHeight = 2970;
            this.PageWidth = 2100;
            this.PaperKind = System.Drawing.Printing.PaperKind.A4;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "22.2";
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceChapters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }
    }
}

/*
 * Builds a DevExpress report section that prints the text blocks of one report for one position.
 * Its footer can first show up to three table-of-contents subreports, for items, images and
 * documents, filled with placeholder rows. The constructor only stores its inputs, and
 * PrepareSubReport must run before printing. That method resolves missing templates through the
 * entity context and collects the blocks for the position. It then adds generated blocks
 * (filtered-recipient note, individual texts, follow-up meeting), stacks the ToC subreports,
 * replaces macros in each block's RTF and binds the sorted list as data source. The rich text
 * control in the detail band reads each block's BindingContentRTF, and SubReportIsEmpty together
 * with the BeforePrint handler decides whether the page break before the blocks is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

using DevExpress.Office.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraPrinting.HtmlExport;
using DevExpress.XtraPrinting.HtmlExport.Native;
using DevExpress.XtraReports.UI;

using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Tools;

namespace Gartetix.GartetixX.Printing
{
    public class SubReport_TextblockArea : DevExpress.XtraReports.UI.XtraReport
    {
        #region private member

        /// <summary>
        /// Source of the text blocks, individual texts and follow-up meeting data; when it is null,
        /// PrepareSubReport skips all content gathering, removes the rich text control and only
        /// zeroes the band heights.
        /// </summary>
        private Data.Report _originReport;
        /// <summary>
        /// Collection print settings; when null, PrepareSubReport adds no filtered-recipient block,
        /// removes all three ToC subreports and skips the page-break and emptiness decisions.
        /// </summary>
        private Data.ReportCollectionSetting _setting;
        /// <summary>
        /// Selects which stored blocks are printed and which generated texts are added: individual
        /// text one and the filtered note for AtBeginning, text two for BeforeItems, the end text
        /// for AtTheEnd.
        /// </summary>
        private Data.TextblockPosition _position;
        /// <summary>
        /// Row counts for the three ToC subreports; a count of zero removes that subreport from the
        /// footer instead of printing an empty table.
        /// </summary>
        private int _elementCountForToC_Items;
        private int _elementCountForToC_Images;
        private int _elementCountForToC_Documents;
        /// <summary>
        /// Both fonts are only handed on to the ToC subreports built in PrepareSubReport.
        /// </summary>
        private Font _tocTitleFont;
        private Font _tocContentFont;
        /// <summary>
        /// When true, PrepareSubReport advances MessageProgress three times, but only if an origin
        /// report is set.
        /// </summary>
        private bool _useProgress;
        /// <summary>
        /// Passed on to CreateDefaultFollowUpMeetingTextBlock when the follow-up meeting text is
        /// generated.
        /// </summary>
        private bool _prepareForProtocollView;
        /// <summary>
        /// Working list built by PrepareSubReport from the origin report's blocks plus generated
        /// ones; once sorted by SortingNumber it becomes the report's DataSource, one detail row
        /// per block.
        /// </summary>
        private List<Data.ReportTextBlock> _reportTextBlocks;

        #endregion private member

        #region public member

        /// <summary>
        /// Stays at its default false unless PrepareSubReport reaches the page-break logic, which
        /// needs settings and the page break control still in the footer; BeforePrint reads it to
        /// decide on the page break.
        /// </summary>
        public bool SubReportIsEmpty;

        #endregion public member

        #region private member

        /// <summary>
        /// Handed to the RTF trimming and conversion helpers, the ToC subreports and the follow-up
        /// meeting text creation.
        /// </summary>
        private CurrentUserEnvironment _environment;

        #endregion private member

        #region designer member

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        /// <summary>
        /// Designer data source typed to ReportTextBlock; PrepareSubReport replaces it with the
        /// block list only when there are blocks to print.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource objectDataSourceReportTextBlock;
        private DevExpress.XtraReports.UI.XRRichText xrRichTextTextblockRtf;
        private DevExpress.XtraReports.UI.ReportFooterBand ReportFooter;
        /// <summary>
        /// Page break before the text blocks; PrepareSubReport may hide it or remove it from the
        /// footer, and BeforePrint may show it again.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPageBreak xrPageBreakReportTextBlocks;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportTableOfContent_Items;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportTableOfContent_Documents;
        private DevExpress.XtraReports.UI.XRSubreport xrSubreportTableOfContent_Images;
        /// <summary>
        /// Page break after the ToC subreports; it is kept only when a ToC is printed and the
        /// settings ask for it.
        /// </summary>
        private DevExpress.XtraReports.UI.XRPageBreak xrPageBreakAfterToC;

        #endregion designer member

        #region construtor

        public SubReport_TextblockArea(Data.CurrentUserEnvironment aEnvironment, Data.Report aOriginReport, Data.TextblockPosition aPosition, bool aUseProgress, Data.ReportCollectionSetting aSetting = null, int aElementCountForToCItems = 0, int aElementCountForToCImages = 0, int aElementCountForToCDocuments = 0, Font aToCTitle = null, Font aToCContent = null, bool aPrepareForProtocollView = false)
        {
            // Must come first, because the rename at the end of the constructor works on a control
            // that the designer code creates.
            this.InitializeComponent();

            // Setzte die reference zu den Eingangsvariablen
            _environment = aEnvironment;
            _originReport = aOriginReport;
            _setting = aSetting;
            _position = aPosition;
            _useProgress = aUseProgress;
            _elementCountForToC_Items = aElementCountForToCItems;
            _elementCountForToC_Images = aElementCountForToCImages;
            _elementCountForToC_Documents = aElementCountForToCDocuments;
            _tocTitleFont = aToCTitle;
            _tocContentFont = aToCContent;
            _prepareForProtocollView = aPrepareForProtocollView;

            // Set name of rich text control at runtime
            // Damit wird es beim unloading der SubReports besser handlebar
            this.xrRichTextTextblockRtf.Name = "xrRichTextTextblock_Textblock";
        }

        #endregion construtor

        #region public methods

        /// <summary>
        /// Fills and lays out the section and always returns true. aStatus starts as Success but is
        /// overwritten by each ToC subreport's PrepareSubReport, so it reports the last ToC built.
        /// The method removes controls from the bands, so it is meant to run once per instance
        /// before printing.
        /// </summary>
        public bool PrepareSubReport(Data.Entities aContext, out Status_PrintEngine aStatus, List<string> aAdditionalRtfTexts = null, List<string> aAdditionalStringTexts = null)
        {
            aStatus = Status_PrintEngine.Success;

            // These three flags record which ToC subreports were actually placed; they drive the
            // page break after the ToC and the emptiness decision.
            bool lAdaptToCintoFooter_Items = false;
            bool lAdaptToCintoFooter_Images = false;
            bool lAdaptToCintoFooter_Documents = false;
            // Becomes true as soon as the selection holds blocks or any block is added; together
            // with the ToC flags it decides SubReportIsEmpty.
            bool lReportTextBlockCollectionChanged = false;

            if (_originReport != null)
            {

                // Report Textblocktemplate wenn noch nicht vorhanden laden
                if (_originReport.ReportTextBlocks.Any(s => s.TextBlockTemplate == null))
                {
                    // Templates are looked up only for blocks of this position or of Undefined
                    // position; a block whose template ID matches nothing keeps a null template
                    // and is dropped by the selection below.
                    foreach (var lReportTextBlock in _originReport.ReportTextBlocks.Where(s => (s.ReportTextBlockPosition == _position || s.ReportTextBlockPosition == TextblockPosition.Undefined) && s.TextBlockTemplate == null))
                    {
                        lReportTextBlock.TextBlockTemplate = aContext.TextBlockTemplates.FirstOrDefault(s => s.TextBlockTemplateID == lReportTextBlock.TextBlockTemplateID);
                    }
                }
                // Only blocks of exactly this position that have a template are selected, so
                // Undefined blocks never print here; UnitSystem blocks are excluded because the
                // follow-up meeting branch adds them itself.
                _reportTextBlocks = _originReport.ReportTextBlocks.Where(s => s.TextBlockTemplate != null && s.ReportTextBlockPosition == _position && s.TextBlockTemplate.TextBlockTemplateType != Data.TextBlockTemplateType.UnitSystem).ToList();

                if (_reportTextBlocks == null)
                {
                    _reportTextBlocks = new List<Data.ReportTextBlock>();
                }
                else if (_reportTextBlocks.Any())
                {
                    // Stored blocks for this position already count as content for the emptiness
                    // check.
                    lReportTextBlockCollectionChanged = true;
                }

                if (_useProgress)
                    MessageProgress.Step();

                // Bei Bedarf den Textblock am Anfang ergaenzen, der für den Versand gefilterten Empfänger ausweist
                if (_position == TextblockPosition.AtBeginning)
                {
                    if (_setting != null && _setting.AddFilteredByUserAutomaticTextblock)
                    {
                        // Falls back to Arial and 10 when the settings hold a blank font name or a
                        // size of 0; for example name "" and size 0 give Arial at 10.
                        var lFont = CacheManager.CheckFontCache(String.IsNullOrWhiteSpace(_setting.Font_ParticipantMailing_FontName) ? "Arial" : _setting.Font_ParticipantMailing_FontName, _setting.Font_ParticipantMailing_Size == 0f ? 10f : _setting.Font_ParticipantMailing_Size, true, false, false, false, 1);

                        // aAddFirst gives this block the smallest sorting number minus one, so it
                        // prints before the stored blocks; with stored numbers 3 and 5 it gets 2,
                        // and in an empty list it gets 1.
                        CreateReportTextBlockFromTextStringAndAdd(ProLocalization.resMan.GetString("FilteredReportTasksByUser", _setting.CultureInfoForPrinting), lFont, true);
                        lReportTextBlockCollectionChanged = true;
                    }

                    // The check reads the plain-text property, but the block is built from the
                    // matching RTF property; each individual text is appended after all blocks
                    // present so far.
                    if (!String.IsNullOrWhiteSpace(_originReport.IndividualTextOneText))
                    {
                        CreateReportTextBlockFromRtfStringAndAdd(_originReport.IndividualTextOneRTF);
                        lReportTextBlockCollectionChanged = true;
                    }
                }
                else if (_position == TextblockPosition.BeforeItems)
                {
                    if (!String.IsNullOrWhiteSpace(_originReport.IndividualTextTwoText))
                    {
                        CreateReportTextBlockFromRtfStringAndAdd(_originReport.IndividualTextTwoRTF);
                        lReportTextBlockCollectionChanged = true;
                    }
                }
                else if (_position == TextblockPosition.AtTheEnd)
                {
                    if (!String.IsNullOrWhiteSpace(_originReport.IndividualTextEndText))
                    {
                        CreateReportTextBlockFromRtfStringAndAdd(_originReport.IndividualTextEndRTF);
                        lReportTextBlockCollectionChanged = true;
                    }
                }


                // Wenn ein Sitzungsantrag als TextBlock zu erzeugen ist und Sitzungsantragsdaten vorhanden sind
                if (_originReport.FollowUpMeetingAsTextBlock && _originReport.FollowUpMeetingPrintPositionOrHide != FollowUpMeetingPrintPositionOrHide.Ignore)
                {
                    // The meeting text goes into the AtBeginning section only for print position
                    // BeforeItems, and into the AtTheEnd section only for AtTheEnd; a BeforeItems
                    // section never receives it.
                    bool lCreateFollowUpMeeting = false;

                    if (_originReport.FollowUpMeetingPrintPositionOrHide == FollowUpMeetingPrintPositionOrHide.BeforeItems && _position == TextblockPosition.AtBeginning)
                    {
                        lCreateFollowUpMeeting = true;
                    }
                    else if (_originReport.FollowUpMeetingPrintPositionOrHide == FollowUpMeetingPrintPositionOrHide.AtTheEnd && _position == TextblockPosition.AtTheEnd)
                    {
                        lCreateFollowUpMeeting = true;
                    }

                    if (lCreateFollowUpMeeting)
                    {
                        if (_originReport.ReportTextBlocks.Any(s => s.TextBlockTemplate != null && s.TextBlockTemplate.TextBlockTemplateType == TextBlockTemplateType.UnitSystem))
                        {
                            // Reuses the first UnitSystem block of the origin report, which the
                            // selection above left out, keeping its own sorting number.
                            _reportTextBlocks.Add(_originReport.ReportTextBlocks.FirstOrDefault(s => s.TextBlockTemplate != null && s.TextBlockTemplate.TextBlockTemplateType == TextBlockTemplateType.UnitSystem));
                            lReportTextBlockCollectionChanged = true;
                        }
                    }
                }
                else if (!_originReport.FollowUpMeetingAsTextBlock && _originReport.FollowUpMeetingPrintPositionOrHide != FollowUpMeetingPrintPositionOrHide.Ignore)
                {
                    bool lCreateFollowUpMeeting = false;

                    if (_originReport.FollowUpMeetingPrintPositionOrHide == FollowUpMeetingPrintPositionOrHide.BeforeItems && _position == TextblockPosition.AtBeginning)
                    {
                        lCreateFollowUpMeeting = true;
                    }
                    else if (_originReport.FollowUpMeetingPrintPositionOrHide == FollowUpMeetingPrintPositionOrHide.AtTheEnd && _position == TextblockPosition.AtTheEnd)
                    {
                        lCreateFollowUpMeeting = true;
                    }

                    if (lCreateFollowUpMeeting)
                    {
                        // Loads the meeting company when only its ID is set: an attached report
                        // loads the reference through the context, a detached one gets it by a
                        // query on the ID.
                        if (_originReport.FollowUpMeetingCompanyID != null && _originReport.FollowUpMeetingCompany == null)
                        {
                            if (aContext.Entry(_originReport).State != System.Data.Entity.EntityState.Detached)
                            {
                                aContext.Entry(_originReport).Reference(s => s.FollowUpMeetingCompany).Load();
                            }
                            else
                            {
                                _originReport.FollowUpMeetingCompany = aContext.CompanyProjectData.FirstOrDefault(s => s.CompanyProjectDataID == _originReport.FollowUpMeetingCompanyID);
                            }
                        }
                        // The generated meeting RTF is appended as the last block so far.
                        CreateReportTextBlockFromRtfStringAndAdd(_originReport.CreateDefaultFollowUpMeetingTextBlock(_setting, _environment, _prepareForProtocollView));
                        lReportTextBlockCollectionChanged = true;
                    }
                }


                if (_useProgress)
                    MessageProgress.Step();

                // Erstelle eine Inhaltsverzeichnisübersicht wenn gewünscht
                if (_setting != null)
                {
                    // Hilfsvariable für die vertikale Position der Inhaltsverzeichnisse
                    var lHeightToStartWith = 0F;

                    // Füge Tabelle mit Inhaltsverzeichnis ein

                    // Vorgänge
                    if (_setting.ChapterListAtTheBeginning || _setting.ItemListAtTheBeginning)
                    {
                        // The items ToC needs either the chapter list or the item list setting
                        // plus a positive count; otherwise its control is removed.
                        if (_elementCountForToC_Items > 0)
                        {
                            // One placeholder row per counted element: a count of 3 gives rows
                            // ToCPlaceholderRow_0 to ToCPlaceholderRow_2; the subreport also gets
                            // this report's page width and Dpi.
                            var lIndices = new List<String>();
                            for (int i = 0; i < _elementCountForToC_Items; i++)
                            {
                                lIndices.Add("ToCPlaceholderRow_" + i);
                            }

                            var lSubReport_ToC_Items = new SubReport_TableOfContentDummy(_environment, lIndices.ToArray(), PageWidth, Dpi, Data.ToCType.ToCItems, _tocTitleFont, _tocContentFont, _setting);

                            lSubReport_ToC_Items.PrepareSubReport(out aStatus);

                            xrSubreportTableOfContent_Items.ReportSource = lSubReport_ToC_Items;
                            // The ToC subreports are stacked: each is placed at the running
                            // height, which then grows by its control height. With the designer
                            // heights, items 61.07 and images 58.42 put the documents ToC at
                            // 119.49.
                            xrSubreportTableOfContent_Items.LocationF = new PointF(0F, lHeightToStartWith);
                            lHeightToStartWith += xrSubreportTableOfContent_Items.HeightF;

                            lAdaptToCintoFooter_Items = true;
                        }
                        else
                        {
                            ReportFooter.Controls.Remove(xrSubreportTableOfContent_Items);
                        }
                    }
                    else
                    {
                        ReportFooter.Controls.Remove(xrSubreportTableOfContent_Items);
                    }

                    // Bilder
                    if (_setting.PrintToCForReportItemImages && _elementCountForToC_Images > 0)
                    {
                        var lIndices = new List<String>();
                        for (int i = 0; i < _elementCountForToC_Images; i++)
                        {
                            lIndices.Add("ToCPlaceholderRow_" + i);
                        }

                        var lSubReport_ToC_Images = new SubReport_TableOfContentDummy(_environment, lIndices.ToArray(), PageWidth, Dpi, Data.ToCType.ToCImages, _tocTitleFont, _tocContentFont, _setting);

                        lSubReport_ToC_Images.PrepareSubReport(out aStatus);

                        xrSubreportTableOfContent_Images.ReportSource = lSubReport_ToC_Images;
                        xrSubreportTableOfContent_Images.LocationF = new PointF(0F, lHeightToStartWith);
                        lHeightToStartWith += xrSubreportTableOfContent_Images.HeightF;

                        lAdaptToCintoFooter_Images = true;
                    }
                    else
                    {
                        this.ReportFooter.Controls.Remove(this.xrSubreportTableOfContent_Images);
                    }

                    // Dokumente
                    if (_setting.PrintToCForReportItemDocuments && _elementCountForToC_Documents > 0)
                    {
                        var lIndices = new List<String>();
                        for (int i = 0; i < _elementCountForToC_Documents; i++)
                        {
                            lIndices.Add("ToCPlaceholderRow_" + i);
                        }

                        var lSubReport_ToC_Documents = new SubReport_TableOfContentDummy(_environment, lIndices.ToArray(), PageWidth, Dpi, Data.ToCType.ToCDocuments, _tocTitleFont, _tocContentFont, _setting);

                        lSubReport_ToC_Documents.PrepareSubReport(out aStatus);

                        xrSubreportTableOfContent_Documents.ReportSource = lSubReport_ToC_Documents;
                        xrSubreportTableOfContent_Documents.LocationF = new PointF(0F, lHeightToStartWith);
                        lHeightToStartWith += xrSubreportTableOfContent_Documents.HeightF;

                        lAdaptToCintoFooter_Documents = true;
                    }
                    else
                    {
                        this.ReportFooter.Controls.Remove(this.xrSubreportTableOfContent_Documents);
                    }
                    // The break after the ToC is kept only if at least one ToC was placed, and it
                    // sits directly below the last one.
                    if (_setting.PageBreakAfterTOC && (lAdaptToCintoFooter_Items || lAdaptToCintoFooter_Images || lAdaptToCintoFooter_Documents))
                    {
                        xrPageBreakAfterToC.LocationF = new PointF(0F, lHeightToStartWith);
                    }
                    else
                    {
                        this.ReportFooter.Controls.Remove(this.xrPageBreakAfterToC);
                    }
                }
                else
                {
                    // Without settings all three ToC controls are removed, while the page break
                    // after the ToC stays in the footer at its designer position.
                    this.ReportFooter.Controls.Remove(this.xrSubreportTableOfContent_Items);
                    this.ReportFooter.Controls.Remove(this.xrSubreportTableOfContent_Images);
                    this.ReportFooter.Controls.Remove(this.xrSubreportTableOfContent_Documents);
                }

                if (_useProgress)
                    MessageProgress.Step();

                // Wenn Textbloecke vorhanden sind, ersetze die Makros in deren Inhalten
                if (_reportTextBlocks != null && _reportTextBlocks.Any())
                {
                    // Pairs of macro and replacement text used to fill the block contents.
                    var lDocumentNumbersAndText = new List<Tuple<string, string>>();

                    // True when the database holds agendas for this report; comparing it with the
                    // loaded Agendas collection shows whether that collection was loaded.
                    var lHasReportAgenda = aContext.Agendas.Any(s => s.ReportID == _originReport.ReportID);

                    Project lProject = null;
                    Report lPredecessor = null;
                    ReportCollection lOwner = null;
                    Agenda lAgenda = null;

                    // The loaded navigation properties are used directly only when collection,
                    // folder and project are present, a referenced predecessor is loaded and any
                    // agendas in the database are loaded; in every other case GetMacroEntities
                    // supplies the four entities.
                    if (_originReport.ReportCollection != null && _originReport.ReportCollection.Folder != null &&
                        _originReport.ReportCollection.Folder.Project != null)
                    {
                        if (_originReport.PredecessorID == null || (_originReport.PredecessorID != null && _originReport.Predecessor != null))
                        {
                            if (!lHasReportAgenda || (lHasReportAgenda && _originReport.Agendas.Any()))
                            {
                                lProject = _originReport.ReportCollection.Folder.Project;
                                lPredecessor = _originReport.Predecessor;
                                lOwner = _originReport.ReportCollection;
                                // Only the first agenda with the Participant invitation type feeds
                                // the macros.
                                lAgenda = _originReport.Agendas.FirstOrDefault(s => s.InvitationType == AgendaType.Participant);
                            }
                            else
                            {
                                Tuple<Project, Report, ReportCollection, Agenda> lMacroList = _originReport.GetMacroEntities(aContext, true);
                                lProject = lMacroList.Item1;
                                lPredecessor = lMacroList.Item2;
                                lOwner = lMacroList.Item3;
                                lAgenda = lMacroList.Item4;
                            }
                        }
                        else
                        {
                            Tuple<Project, Report, ReportCollection, Agenda> lMacroList = _originReport.GetMacroEntities(aContext, true);
                            lProject = lMacroList.Item1;
                            lPredecessor = lMacroList.Item2;
                            lOwner = lMacroList.Item3;
                            lAgenda = lMacroList.Item4;
                        }
                    }
                    else
                    {
                        Tuple<Project, Report, ReportCollection, Agenda> lMacroList = _originReport.GetMacroEntities(aContext, true);
                        lProject = lMacroList.Item1;
                        lPredecessor = lMacroList.Item2;
                        lOwner = lMacroList.Item3;
                        lAgenda = lMacroList.Item4;
                    }

                    // With no settings, the macro list is built with a null print culture.
                    lDocumentNumbersAndText = _originReport.CreateDocumentNumberMacroList(lProject, lPredecessor, lOwner, _setting?.CultureInfoForPrinting, lAgenda);

                    // BindingContentRTF is rebuilt from ContentRTF for every block, so ContentRTF
                    // stays unchanged and the rich text control prints the trimmed copy, with
                    // macros replaced only when the RTF contains variables.
                    foreach (var lReportTextBlock in _reportTextBlocks)
                    {
                        // Übernimm den Text in die gebundene RTF-Eigenschaft
                        lReportTextBlock.TextBlockTemplate.BindingContentRTF = lReportTextBlock.TextBlockTemplate.ContentRTF;

                        // Ersetze die Wildcards
                        if (RichtextConverter.CheckRtfTextForVariables(lReportTextBlock.TextBlockTemplate.ContentRTF))
                        {
                            lReportTextBlock.TextBlockTemplate.BindingContentRTF = PrintingStaticMethods.TrimRtf(_environment, StringTools.ExchangeMacroForText(lDocumentNumbersAndText, lReportTextBlock.TextBlockTemplate.BindingContentRTF));
                        }
                        else
                        {
                            lReportTextBlock.TextBlockTemplate.BindingContentRTF = PrintingStaticMethods.TrimRtf(_environment, lReportTextBlock.TextBlockTemplate.BindingContentRTF);
                        }
                    }
                }
            }
            // This logic runs only with settings and only while the page break before the blocks
            // is still in the footer.
            if (_setting != null && ReportFooter.Controls.Contains(this.xrPageBreakReportTextBlocks))
            {
                this.xrPageBreakReportTextBlocks.Visible = true;
                // At the beginning with cover printing, the page break is removed unless the
                // settings keep it, and the section counts as empty when it has no block and no
                // ToC. At the beginning without cover printing it is never empty.
                if (_position == TextblockPosition.AtBeginning)
                {
                    // Deckblatt einfuegen
                    if (_setting.StartPrintingItemsOnCover && this.ReportFooter != null)
                    {
                        // Wenn Reportleistung auf der Titelseite ist, aber kein PageBreak deklariert ist, dann enferne den PageBreak wieder von der Titelseite
                        if (!_setting.KeepPageBreakBeforeCoverToC)
                        {
                            this.xrPageBreakReportTextBlocks.Visible = false;
                            ReportFooter.Controls.Remove(this.xrPageBreakReportTextBlocks);
                        }
                        // Wenn das Cover und das ToC leer sind dann markiere den Block als leer, damit spaeter die Seite nicht mehr gezählt wird
                        if (!lReportTextBlockCollectionChanged && !lAdaptToCintoFooter_Items && !lAdaptToCintoFooter_Images && !lAdaptToCintoFooter_Documents)
                        {
                            this.SubReportIsEmpty = true;
                        }
                        else
                        {
                            this.SubReportIsEmpty = false;
                        }
                    }
                    else
                    {
                        this.SubReportIsEmpty = false;
                    }
                }
                else
                {
                    // Outside the beginning, the section is empty only with no ToC and no block,
                    // and its page break before the blocks is always hidden.
                    if (lAdaptToCintoFooter_Items || lAdaptToCintoFooter_Images || lAdaptToCintoFooter_Documents || lReportTextBlockCollectionChanged || (_reportTextBlocks != null && _reportTextBlocks.Any()))
                    {
                        this.SubReportIsEmpty = false;
                    }
                    else
                    {
                        this.SubReportIsEmpty = true;
                    }
                    this.xrPageBreakReportTextBlocks.Visible = false;
                }
            }

            // Detail-, ReportFooter- und das Gesamtsubreport auf 0 Höhe setzen, da sie sonst den Platz einnehmen, den kein Textblock benoetigt
            bool lResetHeight = false;
            if (_reportTextBlocks != null && _reportTextBlocks.Any())
            {
                // OrderBy is stable, so blocks with equal sorting numbers keep their list order;
                // the list then replaces the designer data source, giving one detail row per
                // block.
                this._reportTextBlocks = _reportTextBlocks.OrderBy(s => s.SortingNumber).ToList();
                this.DataSource = _reportTextBlocks;
                lResetHeight = true;
            }
            else if (Detail.Controls.Contains(this.xrRichTextTextblockRtf))
            {
                // With no blocks the rich text control is removed, so the detail band renders
                // nothing.
                Detail.Controls.Remove(this.xrRichTextTextblockRtf);
            }

            // All heights are zeroed so an unused area takes no space; with blocks the detail band
            // gets 25 units back, which at 254 Dpi in tenths of a millimetre is 2.5 mm.
            Detail.HeightF = 0F;
            ReportFooter.HeightF = 0F;
            this.HeightF = 0F;

            if (lResetHeight)
                Detail.HeightF += 25F;

            return true;
        }

        #endregion public methods

        #region private methods

        /// <summary>
        /// Numbering rule for both block creators: first means smallest number minus one, otherwise
        /// largest plus one, and an empty list gives 1. With numbers 2 and 4, first gives 1 and
        /// last gives 5. The template is new and holds the trimmed RTF. _reportTextBlocks must
        /// already be assigned.
        /// </summary>
        private void CreateReportTextBlockFromRtfStringAndAdd(string aText, bool aAddFirst = false)
        {
            var lReportTextBlock = new Data.ReportTextBlock();

            if (_reportTextBlocks != null && _reportTextBlocks.Any())
            {
                if (aAddFirst)
                {
                    lReportTextBlock.SortingNumber = _reportTextBlocks.Min(s => s.SortingNumber) - 1;
                }
                else
                {
                    lReportTextBlock.SortingNumber = _reportTextBlocks.Max(s => s.SortingNumber) + 1;
                }
            }
            else
            {
                lReportTextBlock.SortingNumber = 1;
            }

            lReportTextBlock.TextBlockTemplate = new Data.TextBlockTemplate()
            {
                ContentRTF = PrintingStaticMethods.TrimRtf(_environment, aText)
            };
            _reportTextBlocks.Add(lReportTextBlock);
        }

        /// <summary>
        /// Same numbering as the RTF variant, but the content is RTF built from plain text in the
        /// given font.
        /// </summary>
        private void CreateReportTextBlockFromTextStringAndAdd(string aText, Font aFont, bool aAddFirst = false)
        {
            var lReportTextBlock = new Data.ReportTextBlock();

            if (_reportTextBlocks != null && _reportTextBlocks.Any())
            {
                if (aAddFirst)
                {
                    lReportTextBlock.SortingNumber = _reportTextBlocks.Min(s => s.SortingNumber) - 1;
                }
                else
                {
                    lReportTextBlock.SortingNumber = _reportTextBlocks.Max(s => s.SortingNumber) + 1;
                }
            }
            else
            {
                lReportTextBlock.SortingNumber = 1;
            }

            lReportTextBlock.TextBlockTemplate = new Data.TextBlockTemplate()
            {
                ContentRTF = PrintingStaticMethods.CreateRtfTextFromTextString(_environment,aText, aFont)
            };
            _reportTextBlocks.Add(lReportTextBlock);
        }
        #endregion private methods

        #region Events

        /// <summary>
        /// Runs when printing starts, after PrepareSubReport: for a non-empty beginning section
        /// whose settings keep the page break before the cover ToC, it makes the page break before
        /// the blocks visible again if it is hidden.
        /// </summary>
        private void SubReport_TextblockArea_BeforePrint(object sender, CancelEventArgs e)
        {
            if (!this.xrPageBreakReportTextBlocks.Visible && _setting.KeepPageBreakBeforeCoverToC && _position == TextblockPosition.AtBeginning && !this.SubReportIsEmpty)
            {
                this.xrPageBreakReportTextBlocks.Visible = true;
            }
        }

        #endregion Events

        #region IDisposable

        // Resource leaks occur when XtraReports are disposed without Dispose being called.
        // Subreports and external bands are automatically disposed by the parent control.
        // You don't need to explicitly dispose subreports and external bands.
        // https://documentation.devexpress.com/#WindowsForms/CustomDocument4782
        protected override void Dispose(bool disposing)
        {
            // Drops references and empties the working list; clearing the list leaves the origin
            // report's own collection alone, and the fonts are only dereferenced, not disposed,
            // here.
            _originReport = null;
            _setting = null;
            _tocTitleFont = null;
            _tocContentFont = null;
            if (_reportTextBlocks != null)
            {
                _reportTextBlocks.Clear();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion IDisposable

        #region Designer generated code

        /// <summary>
        /// Designer layout in tenths of a millimetre at 254 Dpi, so the 1760 page width is 176 mm.
        /// The rich text control takes its Rtf on BeforePrint from
        /// [TextBlockTemplate].[BindingContentRTF] of the current row, and the footer holds the
        /// stacked ToC subreports and both page breaks.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SubReport_TextblockArea));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.xrRichTextTextblockRtf = new DevExpress.XtraReports.UI.XRRichText();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.ReportFooter = new DevExpress.XtraReports.UI.ReportFooterBand();
            this.xrPageBreakAfterToC = new DevExpress.XtraReports.UI.XRPageBreak();
            this.xrSubreportTableOfContent_Documents = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrSubreportTableOfContent_Images = new DevExpress.XtraReports.UI.XRSubreport();
            this.xrPageBreakReportTextBlocks = new DevExpress.XtraReports.UI.XRPageBreak();
            this.xrSubreportTableOfContent_Items = new DevExpress.XtraReports.UI.XRSubreport();
            this.objectDataSourceReportTextBlock = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextTextblockRtf)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceReportTextBlock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrRichTextTextblockRtf});
            this.Detail.Dpi = 254F;
            this.Detail.HeightF = 50.48F;
            this.Detail.KeepTogether = true;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // xrRichTextTextblockRtf
            // 
            this.xrRichTextTextblockRtf.Dpi = 254F;
            this.xrRichTextTextblockRtf.ExpressionBindings.AddRange(new DevExpress.XtraReports.UI.ExpressionBinding[] {
            new DevExpress.XtraReports.UI.ExpressionBinding("BeforePrint", "Rtf", "[TextBlockTemplate].[BindingContentRTF]")});
            this.xrRichTextTextblockRtf.Font = new DevExpress.Drawing.DXFont("Times New Roman", 9.75F);
            this.xrRichTextTextblockRtf.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrRichTextTextblockRtf.Name = "xrRichTextTextblockRtf";
            this.xrRichTextTextblockRtf.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 30, 0, 254F);
            this.xrRichTextTextblockRtf.SerializableRtfString = resources.GetString("xrRichTextTextblockRtf.SerializableRtfString");
            this.xrRichTextTextblockRtf.SizeF = new System.Drawing.SizeF(1760F, 50.48F);
            this.xrRichTextTextblockRtf.StylePriority.UsePadding = false;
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
            // ReportFooter
            // 
            this.ReportFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPageBreakAfterToC,
            this.xrSubreportTableOfContent_Documents,
            this.xrSubreportTableOfContent_Images,
            this.xrPageBreakReportTextBlocks,
            this.xrSubreportTableOfContent_Items});
            this.ReportFooter.Dpi = 254F;
            this.ReportFooter.HeightF = 184.9858F;
            this.ReportFooter.Name = "ReportFooter";
            // 
            // xrPageBreakAfterToC
            // 
            this.xrPageBreakAfterToC.Dpi = 254F;
            this.xrPageBreakAfterToC.LocationFloat = new DevExpress.Utils.PointFloat(0F, 179.9058F);
            this.xrPageBreakAfterToC.Name = "xrPageBreakAfterToC";
            // 
            // xrSubreportTableOfContent_Documents
            // 
            this.xrSubreportTableOfContent_Documents.Dpi = 254F;
            this.xrSubreportTableOfContent_Documents.LocationFloat = new DevExpress.Utils.PointFloat(0F, 121.4858F);
            this.xrSubreportTableOfContent_Documents.Name = "xrSubreportTableOfContent_Documents";
            this.xrSubreportTableOfContent_Documents.SizeF = new System.Drawing.SizeF(1760F, 58.42001F);
            // 
            // xrSubreportTableOfContent_Images
            // 
            this.xrSubreportTableOfContent_Images.Dpi = 254F;
            this.xrSubreportTableOfContent_Images.LocationFloat = new DevExpress.Utils.PointFloat(0F, 63.06584F);
            this.xrSubreportTableOfContent_Images.Name = "xrSubreportTableOfContent_Images";
            this.xrSubreportTableOfContent_Images.SizeF = new System.Drawing.SizeF(1760F, 58.42F);
            // 
            // xrPageBreakReportTextBlocks
            // 
            this.xrPageBreakReportTextBlocks.Dpi = 254F;
            this.xrPageBreakReportTextBlocks.LocationFloat = new DevExpress.Utils.PointFloat(0F, 61.06584F);
            this.xrPageBreakReportTextBlocks.Name = "xrPageBreakReportTextBlocks";
            // 
            // xrSubreportTableOfContent_Items
            // 
            this.xrSubreportTableOfContent_Items.Dpi = 254F;
            this.xrSubreportTableOfContent_Items.LocationFloat = new DevExpress.Utils.PointFloat(0.0003229777F, 0F);
            this.xrSubreportTableOfContent_Items.Name = "xrSubreportTableOfContent_Items";
            this.xrSubreportTableOfContent_Items.SizeF = new System.Drawing.SizeF(1760F, 61.06584F);
            // 
            // objectDataSourceReportTextBlock
            // 
            this.objectDataSourceReportTextBlock.DataSource = typeof(Gartetix.GartetixX.Data.ReportTextBlock);
            this.objectDataSourceReportTextBlock.Name = "objectDataSourceReportTextBlock";
            // 
            // SubReport_TextblockArea
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.ReportFooter});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.objectDataSourceReportTextBlock});
            this.DataSource = this.objectDataSourceReportTextBlock;
            this.Dpi = 254F;
            this.Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 0F, 0F);
            this.PageHeight = 2970;
            this.PageWidth = 1760;
            this.PaperKind = System.Drawing.Printing.PaperKind.Custom;
            this.ReportUnit = DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter;
            this.SnapGridSize = 25F;
            this.Version = "18.2";
            this.BeforePrint += new DevExpress.XtraReports.UI.BeforePrintEventHandler(this.SubReport_TextblockArea_BeforePrint);
            ((System.ComponentModel.ISupportInitialize)(this.xrRichTextTextblockRtf)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.objectDataSourceReportTextBlock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
        }

        #endregion Designer generated code
    }
}

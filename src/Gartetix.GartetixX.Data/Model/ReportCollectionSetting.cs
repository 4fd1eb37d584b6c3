/*
 * Holds one row of print settings for one report collection, sharing that collection's key. The
 * stored columns are plain values: nullable ids of five print templates, enum choices, spacings in
 * whole millimetres, two-state and three-state flags, font styles, and colours as nullable
 * integers. Read-only members derive the values printing needs: a Color for each stored colour, a
 * culture from PrintLanguage, a trimmed date format, and whether any table of contents is printed.
 * Entity Framework maps only the settable columns; EMailAttachmentTypeList is excluded and holds
 * data for a single e-mail print.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Drawing;
using System.Globalization;

namespace Gartetix.GartetixX.Data;

/// <summary>The print settings of a report collection (it shares the collection's key).</summary>
public partial class ReportCollectionSetting
{
    /// <summary>
    /// The key is also the foreign key to ReportCollection, so a setting has no id of its own: its
    /// id equals its collection's id, and each collection has at most one setting row.
    /// </summary>
    [Key, ForeignKey(nameof(ReportCollection))]
    public int ReportCollectionSettingID { get; set; }
    /// <summary>
    /// Null means no template of that kind is chosen. Each id is the foreign key of the navigation
    /// with the same stem further down; the Participants and ReportItemChains ids keep their plural
    /// names to match those navigations.
    /// </summary>
    public int? TemplateReportCoreDataID { get; set; }
    public int? TemplateHeaderFooterID { get; set; }
    public int? TemplateChapterID { get; set; }
    public int? TemplateParticipantsID { get; set; }
    public int? TemplateReportItemChainsID { get; set; }
    /// <summary>
    /// Only the new-content group gets its font choice from this enum; it has no Size column,
    /// unlike the other font groups below.
    /// </summary>
    public ReportItemFontUsage Font_NewItemContent_ReportItemFontUsage { get; set; }
    public Alignment Font_TextAndHeader_Alignment { get; set; }
    public RelationDateForScheduleColor ApplyScheduleColorFor_RelationDate { get; set; }
    public AlwaysNeverReportItemDefined CrossThroughInvolvedDateTimeBlock { get; set; }
    public ItemSortingForReport ItemSortingForReport { get; set; }
    public ItemExpansionForReport PrintSettingsForItemContent { get; set; }
    /// <summary>
    /// Stored next to PrintSettingsForItemContent and not checked here; zero and negative values
    /// pass unchanged.
    /// </summary>
    public int N_entriesForPrintSettingsForItemContent { get; set; }
    public PrintAttachmentRangeForPrint PrintAttachments { get; set; }
    public PrintLanguage PrintLanguage { get; set; }
    public PrintReportItemImageCodes PrintReportItemImageCodes { get; set; }
    public PageCounterPositionForReport PageNumberPosition { get; set; }
    public ResponsibilitySign ResponsibilitySign { get; set; }
    public SalutationForGartetix SalutationForGartetix7Involved { get; set; }
    public SalutationForGartetix SalutationForGartetix7Participants { get; set; }
    /// <summary>
    /// Digits of the report code; an int with no range check, so zero or negative values are stored
    /// as given.
    /// </summary>
    public int NumberOfDigitsForReportCode { get; set; }
    /// <summary>
    /// The three spacings are whole millimetres because the type is int, so 2.5 mm cannot be
    /// stored; Prepare_SpacingAfterItems is the only fractional spacing.
    /// </summary>
    public int SpaceBetweenItemsInMM { get; set; }
    public int SpaceToLineBeneathItemInMM { get; set; }
    public int SpaceToNextItemInMM { get; set; }
    /// <summary>
    /// These nullable flags have three states; null is distinct from false, so a reader must decide
    /// what an unset value means.
    /// </summary>
    public bool? Prepare_IgnoreDoNotPrintHistory { get; set; }
    public bool? Prepare_IgnoreDoNotPrintItem { get; set; }
    public bool? Prepare_PrintOnlyOpenItems { get; set; }
    /// <summary>
    /// Nullable float, unlike the int spacings above; null means no value is stored.
    /// </summary>
    public float? Prepare_SpacingAfterItems { get; set; }
    public bool? PrintFreeText_ForReport { get; set; }
    public bool? PrintInternalNote_ForReport { get; set; }
    /// <summary>
    /// Null when no deadline is set.
    /// </summary>
    public DateTime? DeadLineDate { get; set; }
    public string CreatorName { get; set; }
    /// <summary>A .NET date format for the date columns; empty for the short date of the print culture.</summary>
    public string DateFormatForColumns { get; set; }
    /// <summary>
    /// Non-nullable flags default to false on a new instance, so a fresh setting turns every one of
    /// these options off until they are set.
    /// </summary>
    public bool AddFilteredByUserAutomaticTextblock { get; set; }
    public bool ApplyNewStyleToCompleted { get; set; }
    public bool ApplyNewStyleToItemVersion { get; set; }
    public bool ApplyScheduleColorFor_CurrentItems { get; set; }
    public bool ApplyScheduleColorFor_HistoryItems { get; set; }
    public bool ApplyScheduleColorFor_Completed { get; set; }
    public bool ApplyScheduleColorFor_InProgress { get; set; }
    public bool ApplyScheduleColorFor_OneTimeInfo { get; set; }
    public bool ApplyScheduleColorFor_Open { get; set; }
    public bool ApplyScheduleColorFor_PermanentInfo { get; set; }
    public bool ApplyScheduleColorFor_PermanentTemplate { get; set; }
    public bool ChapterListAtTheBeginning { get; set; }
    public bool ItemListAtTheBeginning { get; set; }
    public bool DoNotPrintChapterTitle { get; set; }
    public bool DoNotPrintItemContent { get; set; }
    public bool DoNotPrintItemShort { get; set; }
    public bool DoNotPrintProjectImage { get; set; }
    public bool HighlightNewContentEvenIfItsTheFirstReport { get; set; }
    public bool HighlightNewInvolved { get; set; }
    public bool HyphenationActive { get; set; }
    public bool IfPermanentInfoPrintOnlyLastEntry { get; set; }
    public bool IncludeAllPreviousItems { get; set; }
    public bool ItemsWithContentPrintedBold { get; set; }
    public bool KeepPageBreakBeforeCoverToC { get; set; }
    public bool NoLineBetweenItems { get; set; }
    public bool PageBreakAfterProjectImage { get; set; }
    public bool PageBreakAfterTOC { get; set; }
    public bool Prepare_SpacingEditable { get; set; }
    public bool PrintAttributes { get; set; }
    public bool PrintAuthorAddressOnCover { get; set; }
    public bool PrintChapterWithoutContent { get; set; }
    public bool PrintCompanyNameOnEachPage { get; set; }
    public bool PrintDateOfReportForEachItem { get; set; }
    public bool PrintFooterOnlyOnFirstPage { get; set; }
    public bool PrintHeaderRepeatedlyOnEachSide { get; set; }
    public bool PrintItemFreeText { get; set; }
    public bool PrintItemStatusPermanentInfoAsOneTimeInfo { get; set; }
    public bool PrintLicenceBelowFooter { get; set; }
    /// <summary>
    /// One flag per item status. A status label is printed only for statuses whose flag is set.
    /// </summary>
    public bool PrintItemStatusLabel_Open { get; set; }
    public bool PrintItemStatusLabel_InProgress { get; set; }
    public bool PrintItemStatusLabel_PermanentInfo { get; set; }
    public bool PrintItemStatusLabel_OneTimeInfo { get; set; }
    public bool PrintItemStatusLabel_Closed { get; set; }
    public bool PrintItemStatusLabel_Canceled { get; set; }
    public bool PrintItemStatusLabel_Resubmission { get; set; }
    public bool PrintItemStatusLabel_Deferred { get; set; }
    public bool PrintItemStatusLabel_PermanentTemplate { get; set; }
    /// <summary>
    /// One flag per report status, in the same pattern as the item status flags above.
    /// </summary>
    public bool PrintReportStatusLabel_Draft { get; set; }
    public bool PrintReportStatusLabel_Concept { get; set; }
    public bool PrintReportStatusLabel_Clearance { get; set; }
    public bool PrintReportStatusLabel_WorkingBasis { get; set; }
    public bool PrintReportStatusLabel_Rework { get; set; }
    public bool PrintReportStatusLabel_Sent { get; set; }
    public bool PrintReportStatusLabel_Revision1 { get; set; }
    public bool PrintReportStatusLabel_Revision2 { get; set; }
    public bool PrintReportStatusLabel_ComplementAndAdjustment { get; set; }
    public bool PrintReportStatusLabel_Revision { get; set; }
    public bool PrintReportStatusLabel_DraftGerman { get; set; }
    public bool PrintReportStatusLabel_Final { get; set; }
    public bool PrintNoLineBetweenFooterAndGartetixLicence { get; set; }
    public bool PrintOnlyItemShort { get; set; }
    public bool PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees { get; set; }
    public bool PrintProjectDescriptionOnCover { get; set; }
    public bool PrintProjectShortOnCover { get; set; }
    public bool PrintRootCreationDateInShort { get; set; }
    public bool PrintToCForReportItemDocuments { get; set; }
    public bool PrintToCForReportItemImages { get; set; }
    public bool PunchHolesOnLeftEdge { get; set; }
    public bool Reporting_NewPageForEachCollection { get; set; }
    public bool Reporting_StartItemsOnCover { get; set; }
    public bool ReverseReportItemEntriesSequence { get; set; }
    public bool StartNewPageForEachChapter { get; set; }
    public bool StartPrintingItemsOnCover { get; set; }
    public bool UseOptionalPDFPrinting { get; set; }
    /// <summary>
    /// A font group is made of Bold, Italic and Underline flags and a Size. A size on a new
    /// instance is 0 until it is set.
    /// </summary>
    public bool Font_ClosedItem_Bold { get; set; }
    public bool Font_ClosedItem_Italic { get; set; }
    public bool Font_ClosedItem_Underline { get; set; }
    public float Font_ClosedItem_Size { get; set; }
    public bool Font_ItemHistoryContent_Bold { get; set; }
    public bool Font_ItemHistoryContent_Italic { get; set; }
    public bool Font_ItemHistoryContent_Underline { get; set; }
    public float Font_ItemHistoryContent_Size { get; set; }
    public bool Font_ItemReschedule_Bold { get; set; }
    public bool Font_ItemReschedule_Italic { get; set; }
    public bool Font_ItemReschedule_Underline { get; set; }
    public float Font_ItemReschedule_Size { get; set; }
    /// <summary>
    /// The new-content group has style flags here and colours further down, but no size; its font
    /// comes from Font_NewItemContent_ReportItemFontUsage.
    /// </summary>
    public bool Font_NewItemContent_Bold { get; set; }
    public bool Font_NewItemContent_Italic { get; set; }
    public bool Font_NewItemContent_Underline { get; set; }
    public bool Font_ShortAndCode_Bold { get; set; }
    public bool Font_ShortAndCode_Italic { get; set; }
    public bool Font_ShortAndCode_Underline { get; set; }
    public float Font_ShortAndCode_Size { get; set; }
    public bool Font_SubItem_ShortAndCode_Bold { get; set; }
    public bool Font_SubItem_ShortAndCode_Italic { get; set; }
    public bool Font_SubItem_ShortAndCode_Underline { get; set; }
    public float Font_SubItem_ShortAndCode_Size { get; set; }
    /// <summary>
    /// The three schedule states store only a bold flag here; their colours come from the ARGB
    /// columns below.
    /// </summary>
    public bool Font_ScheduleDue_Bold { get; set; }
    public bool Font_ScheduleNotDue_Bold { get; set; }
    public bool Font_ScheduleOverDue_Bold { get; set; }
    /// <summary>
    /// Text/header, table of contents and participant mailing each store a size and a font name;
    /// the cover stores a font name only.
    /// </summary>
    public float Font_TextAndHeader_Size { get; set; }
    public string Font_TextAndHeader_FontName { get; set; }
    public float Font_ToC_Size { get; set; }
    public string Font_ToC_FontName { get; set; }
    public float Font_ParticipantMailing_Size { get; set; }
    public string Font_ParticipantMailing_FontName { get; set; }
    public string Font_Cover_FontName { get; set; }
    /// <summary>
    /// A colour is stored as an ARGB value packed into an int, and null means no colour is stored.
    /// An opaque colour has alpha 0xFF, so its int is negative; for example, opaque red 0xFFFF0000
    /// is stored as -65536. Closed-item and history-content groups have a fore colour only.
    /// </summary>
    public int? Font_ClosedItem_ForeColorArgb { get; set; }
    public int? Font_ItemHistoryContent_ForeColorArgb { get; set; }
    public int? Font_ItemReschedule_ForeColorArgb { get; set; }
    /// <summary>
    /// Back colours exist only for reschedule, short-and-code, sub-item, schedule and new-content
    /// groups.
    /// </summary>
    public int? Font_ItemReschedule_BackColorArgb { get; set; }
    public int? Font_ShortAndCode_ForeColorArgb { get; set; }
    public int? Font_ShortAndCode_BackColorArgb { get; set; }
    public int? Font_SubItem_ShortAndCode_ForeColorArgb { get; set; }
    public int? Font_SubItem_ShortAndCode_BackColorArgb { get; set; }
    public int? Font_ScheduleDue_ForeColorArgb { get; set; }
    public int? Font_ScheduleDue_BackColorArgb { get; set; }
    public int? Font_ScheduleNotDue_ForeColorArgb { get; set; }
    public int? Font_ScheduleNotDue_BackColorArgb { get; set; }
    public int? Font_ScheduleOverDue_ForeColorArgb { get; set; }
    public int? Font_ScheduleOverDue_BackColorArgb { get; set; }
    public int? Font_NewItemContent_ForeColorArgb { get; set; }
    public int? Font_NewItemContent_BackColorArgb { get; set; }

    /// <summary>
    /// The owning collection, which is the target of the foreign key on ReportCollectionSettingID.
    /// </summary>
    public virtual ReportCollection ReportCollection { get; set; }
    /// <summary>
    /// The template navigations are virtual, so Entity Framework lazy-loading proxies can override
    /// them when lazy loading is enabled; otherwise they stay null unless the query includes them.
    /// </summary>
    public virtual TemplateReportCoreData TemplateReportCoreData { get; set; }
    public virtual TemplateHeaderFooter TemplateHeaderFooter { get; set; }
    public virtual TemplateChapter TemplateChapter { get; set; }
    public virtual TemplateParticipant TemplateParticipants { get; set; }
    public virtual TemplateReportItemChain TemplateReportItemChains { get; set; }

    /// <summary>Documents (id, type) of an e-mail print; documents of type Other are not attached to the PDF.</summary>
    [NotMapped]
    public List<Tuple<int, AttachmentType>> EMailAttachmentTypeList { get; set; }

    /// <summary>
    /// These get-only properties are not mapped, and each read converts again. The nullable int is
    /// passed straight to Colors.From, so the null case is decided there.
    /// </summary>
    public Color Font_ClosedItem_ForeColor => Colors.From(Font_ClosedItem_ForeColorArgb);
    public Color Font_ItemHistoryContent_ForeColor => Colors.From(Font_ItemHistoryContent_ForeColorArgb);
    public Color Font_ItemReschedule_ForeColor => Colors.From(Font_ItemReschedule_ForeColorArgb);
    public Color Font_ItemReschedule_BackColor => Colors.From(Font_ItemReschedule_BackColorArgb);
    public Color Font_ShortAndCode_ForeColor => Colors.From(Font_ShortAndCode_ForeColorArgb);
    public Color Font_ShortAndCode_BackColor => Colors.From(Font_ShortAndCode_BackColorArgb);
    public Color Font_SubItem_ShortAndCode_ForeColor => Colors.From(Font_SubItem_ShortAndCode_ForeColorArgb);
    public Color Font_SubItem_ShortAndCode_BackColor => Colors.From(Font_SubItem_ShortAndCode_BackColorArgb);
    public Color Font_ScheduleDue_ForeColor => Colors.From(Font_ScheduleDue_ForeColorArgb);
    public Color Font_ScheduleDue_BackColor => Colors.From(Font_ScheduleDue_BackColorArgb);
    public Color Font_ScheduleNotDue_ForeColor => Colors.From(Font_ScheduleNotDue_ForeColorArgb);
    public Color Font_ScheduleNotDue_BackColor => Colors.From(Font_ScheduleNotDue_BackColorArgb);
    public Color Font_ScheduleOverDue_ForeColor => Colors.From(Font_ScheduleOverDue_ForeColorArgb);
    public Color Font_ScheduleOverDue_BackColor => Colors.From(Font_ScheduleOverDue_BackColorArgb);
    public Color Font_NewItemContent_ForeColor => Colors.From(Font_NewItemContent_ForeColorArgb);
    public Color Font_NewItemContent_BackColor => Colors.From(Font_NewItemContent_BackColorArgb);

    /// <summary>
    /// Any PrintLanguage other than German, Italian or French falls back to en-GB, including
    /// English and any undefined enum value. CultureInfo.GetCultureInfo returns a cached read-only
    /// instance, so repeated reads do not allocate a new culture each time.
    /// </summary>
    public CultureInfo CultureInfoForPrinting => CultureInfo.GetCultureInfo(PrintLanguage switch
    {
        PrintLanguage.German => "de-DE",
        PrintLanguage.Italian => "it-IT",
        PrintLanguage.French => "fr-FR",
        _ => "en-GB"
    });

    /// <summary>
    /// Null becomes an empty string and surrounding blanks are removed. For example, " dd.MM.yyyy "
    /// becomes "dd.MM.yyyy", and a value of only blanks becomes empty.
    /// </summary>
    public string DateFormatForColumns_Formatted => DateFormatForColumns?.Trim() ?? string.Empty;

    /// <summary>Whether any table of contents is printed at the beginning.</summary>
    public bool AnyElementsForToC => ChapterListAtTheBeginning || ItemListAtTheBeginning || PrintToCForReportItemImages || PrintToCForReportItemDocuments;
}

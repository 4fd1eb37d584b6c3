/*
 * Declares the enumerations shared by the data model and the print code. Many enums give one value
 * several names, so code that uses different words still compares equal: PrintType.PrintPdf, Pdf,
 * PDF and ExportPdf are all 2. Because aliases share a value, ToString and Enum.GetName return
 * only one of the names for a value. A switch can also list only one name per value, since two
 * case labels with the same constant do not compile. Members without an explicit value count up
 * from the previous one, so inserting or reordering members changes every stored or cast number
 * after them.
 */
using System.ComponentModel;

namespace Gartetix.GartetixX.Data;

// Where the code sets a value under one name and reads it under another, the names share one value.

public enum PrintType
{
    /// <summary>
    /// None and NotSet are 0, the default of an unset field, so a new PrintType reads as None.
    /// </summary>
    None = 0,
    NotSet = None,
    ReportPreview = 1,
    Preview = ReportPreview,
    PrintReportPreview = ReportPreview,
    Pdf = 2,
    PDF = Pdf,
    PrintPdf = Pdf,
    ExportPdf = Pdf,
    Rtf = 3,
    RTF = Rtf,
    PrintRTF = Rtf,
    RtfPreview = 4,
    RTFPreview = RtfPreview,
    Xlsx = 5,
    Excel = Xlsx,
    PrintXLS = Xlsx,
    ExportXlsx = Xlsx,
    ReportDesignerPreview = 6,
    PDFPreview = 7,
    /// <summary>
    /// PrintPdfAndRtf is 8. The example verb maps every output word other than pdf and rtf to this
    /// value.
    /// </summary>
    PrintPdfAndRtf = 8,
    PrintReportPreviewInCollectionManager = 9,
    ExportDocxDoNotCloseApp = 10,
    ExportRtfEditableVersion = 11,
    PDFWithTOC_and_MainTitleRootReportItemAsMainTitle = 12,
    PDFWithTOC_and_TitleOfPrintJobAsMainTitle = 13,
    Meeting = 14,
    Print = 15,
    ProtocollWord = 16,
    Domino = 17,
    CSV = 18
}

/// <summary>
/// default(Status_PrintEngine) is 0, which is the value shared by all the neutral and success names
/// below. A fresh status therefore equals OK before any engine has run.
/// </summary>
public enum Status_PrintEngine
{
    // neutral and success: the engines and subreports start with, and return, these names
    None = 0,
    OK = None,
    Ok = None,
    Printing_Ok = None,
    Pass = None,
    Passed = None,
    Success = None,
    Successful = None,
    SUCCESSFUL = None,
    NoError = None,
    /// <summary>
    /// NoSuccess, Unknown, Unspecified, Undefined and Start are also 0. A test such as status ==
    /// Status_PrintEngine.OK is therefore true for each of them.
    /// </summary>
    NoSuccess = None,
    Unknown = None,
    Unspecified = None,
    Undefined = None,
    None_Value = None,
    Start = None,
    Idle = None,
    /// <summary>
    /// Empty is 1, and every following member counts up by one without an explicit value. For
    /// example, ErrorMajor is 2, UndefinedError_33 is 5 and ErrorDuringStatusWriteOrLoad, the last,
    /// is 67. Every value other than the shared 0 is positive. A member inserted in this list
    /// renumbers all the members after it.
    /// </summary>
    Empty = 1,
    ErrorMajor,
    ErrorMinor,
    UNKNOWN_ERROR,
    UndefinedError_33,
    UnexpectedError,
    FILE_MISSING,
    DatabaseError,
    Error_Database,
    Error_GeneralPdf,
    NothingToPrint,
    GetReportItems_Error,
    ReportItemNotFound,
    No_Reportdata_Available,
    Printing_FetchingOfReportingSQLDataLoadFailed,
    PrinttypeNone,
    PreviewFailed,
    PrepareFailed,
    Print_Engine_Failed,
    PdfCreationFailed_OptionalWordInvoke,
    RtfCreationFailed,
    XlsCreationFailed,
    SomethingWrongWithCoreData,
    UnsetHeaderAndFooterTemplateNumber,
    UnsetAnyTemplateNumber,
    NoParticipantTemplateTemplateReportCoreDataIDIsNull,
    EmptyTemplateReportCoreData,
    TemplateReportCoreDataIDIsNull,
    NoTemplateParticipantsTemplateParticipantsIDIsNull,
    EmptyTemplateParticipants,
    TemplateParticipantsIDIsNull,
    NoTemplateChapterTemplateChapterIDIsNull,
    EmptyTemplateChapter,
    TemplateChapterIDIsNull,
    NoTemplateReportItemChainsTemplateReportItemChainsIDIsNull,
    EmptyTemplateReportItemChains,
    TemplateReportItemChainsIDIsNull,
    Template_Not_Available,
    Template_Core_Not_Available,
    Template_Core_Not_Assigned,
    Task_Template_Core_not_Found,
    Template_Participants_Not_Available,
    Template_Participants_Not_Assigned,
    Task_Template_Participants_not_Found,
    Template_Chapter_Not_Available,
    Template_Chapter_Not_Assigned,
    Task_Template_Chapter_not_Found,
    Template_TaskItem_Not_Available,
    Template_TaskItem_Not_Assigned,
    Task_Template_TaskItem_not_Found,
    ErrorWhileGettingImageSourceData,
    ErrorReportImage,
    ReportSubreport_ReportImage,
    Error_PrepareFooter,
    Error_PrepareDesignerError,
    Error_PrepareFrame_StaticTextTemplate,
    Error_DataIsNull_DataRow,
    CommitReportData,
    CreateStyleSheet,
    CommitReportContentFormatting,
    SubReportPrintTemplateLoadingError,
    SubReportPrintExecutionErrorItemleveL2,
    ParticipantTemplateFehlerhaft,
    ParticipantDataSourceFehlerhaft,
    PrePrintroblemWithReportingHeader,
    Printing_Error_SubReportInvitedData_LoadingData,
    ErrorDuringStatusWriteOrLoad
}

/// <summary>The print engines of reports and of reporting name the same four settings differently (same order).</summary>
public enum ItemExpansionForReport
{
    /// <summary>
    /// Each of the four values 0 to 3 has exactly two names, one for each engine vocabulary. For
    /// example, NEntriesPerItem and NumberOfItemVersions are both 2.
    /// </summary>
    ItemsAndSubordinateItems = 0,
    OnlyCurrentItem = ItemsAndSubordinateItems,
    OnlyItems = 1,
    AllContentFromItemsChain = OnlyItems,
    NEntriesPerItem = 2,
    NumberOfItemVersions = NEntriesPerItem,
    OnlyContinuousItemsIfRecurring = 3,
    AllVersionsInCollection = OnlyContinuousItemsIfRecurring
}

/// <summary>
/// There are only three distinct values. Item, ReportCollection and ReportCoreData are 0, the next
/// five names are 1, and the three project names are 2.
/// </summary>
public enum ReportImagePrintFrom
{
    Item = 0,
    ReportCollection = Item,
    ReportCoreData = Item,
    Model = 1,
    ReportCollectionOnly = Model,
    OnlyReportCollection = Model,
    CollectionDatabase = Model,
    SettingsAreaFooter = Model,
    Project = 2,
    ProjectOnly = Project,
    OnlyProject = Project
}

public enum HeaderOrFooter
{
    /// <summary>
    /// None is 0, so an unset HeaderOrFooter is neither header nor footer. IsHeader is the same
    /// value as Header.
    /// </summary>
    None = 0,
    Header = 1,
    IsHeader = Header,
    Footer = 2
}

public enum SalutationForGartetix
{
    /// <summary>
    /// There are four distinct values, 0 to 3. Each of the sfP names is the same number as the name
    /// just above it.
    /// </summary>
    Gartetix7 = 0,
    HrFr = 1,
    sfPHrFrM1F2 = HrFr,
    HerrFrau = 2,
    sfPHerrFrauM1F2 = HerrFrau,
    MrMs = 3,
    sfPHerrFrauM2F3 = MrMs
}

/// <summary>Value 2 is the permanent information (the code compares (int)StatusType with 2).</summary>
public enum ReportItemStatusType
{
    // every name carries the description: ToString() of a value may give any of its names
    [Description("Open")] Open = 0,
    /// <summary>
    /// Every value from 0 to 8 is explicit, so stored numbers stay fixed even if members are
    /// reordered. A Description lookup by name finds the same text for each alias of a value.
    /// </summary>
    [Description("Open")] StandardStatusOpen = Open,
    [Description("Open")] isOpen = Open,
    [Description("Open")] DRAFT = Open,
    [Description("In progress")] InProgress = 1,
    [Description("In progress")] StandardStatusInProgress = InProgress,
    [Description("In progress")] isInProgress = InProgress,
    [Description("Permanent information")] Permanent = 2,
    [Description("Permanent information")] StandardStatusPermanent = Permanent,
    [Description("Permanent information")] StatusPermanent = Permanent,
    [Description("Permanent information")] isInformationFixed = Permanent,
    [Description("Permanent information")] Info = Permanent,
    [Description("One-time information")] OneTime = 3,
    [Description("One-time information")] StatusOneTime = OneTime,
    [Description("One-time information")] isInformation = OneTime,
    [Description("One-time information")] WalkaroundInfo = OneTime,
    [Description("Completed")] Completed = 4,
    [Description("Completed")] Closed = Completed,
    [Description("Completed")] isCompleted = Completed,
    /// <summary>
    /// Canceled, value 5, is the only status with a single name.
    /// </summary>
    [Description("Canceled")] Canceled = 5,
    /// <summary>
    /// Value 6 carries the description Resubmission under both of its names.
    /// </summary>
    [Description("Resubmission")] Obsolete = 6,
    [Description("Resubmission")] StandardStatusResubmit = Obsolete,
    [Description("Deferred")] Deferred = 7,
    [Description("Deferred")] StandardStatusDeferred = Deferred,
    [Description("Permanent template")] PermanentTemplate = 8,
    [Description("Permanent template")] isTemplate = PermanentTemplate
}

public enum ReportStatusType
{
    /// <summary>
    /// No member has an explicit value, so Draft is 0 and Final is 11. A member inserted here would
    /// renumber the stored statuses after it.
    /// </summary>
    [Description("Draft")]
    Draft,
    [Description("Concept")]
    Concept,
    [Description("Clearance")]
    Clearance,
    [Description("Working basis")]
    WorkingBasis,
    [Description("Rework")]
    Rework,
    [Description("Sent")]
    Sent,
    [Description("Revision 1")]
    Revision1,
    [Description("Revision 2")]
    Revision2,
    [Description("Complement and adjustment")]
    ComplementAndAdjustment,
    [Description("Revision")]
    Revision,
    [Description("Entwurf")]
    DraftGerman,
    [Description("Final")]
    Final
}

public enum AfterPrintAction
{
    /// <summary>
    /// Empty is 0, the default. The other members follow from 1 up to OpenStorageDatabase at 13.
    /// </summary>
    Empty,
    OpenStoreProjectDocument,
    OpenStoreReportDocument,
    OpenStoreReportDocumentCollection,
    OpenStoreCompanyDocument,
    OpenStoreCompanyCollection,
    OpenStoreProjectCollection,
    OpenStoreReportCollection,
    OpenStoreCompanyList,
    OpenStoreProjectWork,
    OpenStoreProgram,
    OpenStoreProjectStatistics,
    OpenStoreProjectCompanyMatrix,
    OpenStorageDatabase
}

/// <summary>The agenda of a report is looked up as Agenda, Invitation or Participant; NotAssigned is an agenda of no kind.</summary>
public enum AgendaType
{
    NotAssigned = 0,
    Agenda = 1,
    Invitation = Agenda,
    Participant = Agenda
}

public enum Alignment
{
    Left,
    Center,
    Right,
    Justify,
    Fill
}

public enum AlwaysNeverReportItemDefined
{
    anridUndefined,
    anridOnlyStrikethrough,
    anridAlwaysStrikethrough
}

public enum AttachmentType
{
    Default,
    Other
}

public enum AttributeDataType
{
    /// <summary>
    /// Unknown is 0, so an attribute whose type was never set reads as Unknown. The other types run
    /// from Text at 1 up to MultilineRTF at 15.
    /// </summary>
    Unknown,
    Text,
    MultipleLines,
    Numeric,
    Numeric_Calculate,
    Boolean,
    Date,
    DateTime,
    Hyperlink,
    Email,
    OptionList,
    MultiOptionList,
    MultipleValues,
    Table,
    Richtext,
    MultilineRTF
}

public enum AttributeValueCollectionType
{
    ReportItem,
    TaskItem
}

public enum ClassReportItemContentSubReportName
{
    xrSubreport_Involved,
    xrSubreport_ReportItemRtfFreeText,
    xrSubreport_ReportItemRtfComment
}

public enum FollowUpMeetingPrintPositionOrHide
{
    Ignore,
    BeforeItems,
    AtTheEnd
}

public enum Gartetix7TemplateControlDependencyType
{
    Empty,
    WidthBecauseOfText,
    VerticalTop,
    VerticalDown,
    HorizontalLeft,
    HorizontalRight,
    HorizontalShiftRightSideByText
}

public enum GartetixApplicationFamily
{
    Gartetix,
    BuildingManager
}

public enum ImageLayoutSetting
{
    Left_and_Right,
    Left_and_Right_and_Middle,
    Left_and_Right_and_Middle8,
    Full_Size,
    Full_Width,
    Page_Width
}

public enum InvolvedDateType
{
    IDT_DueDate,
    IDT_DueDateActual,
    IDT_StartDateIsToBe,
    IDT_StartDateActual
}

/// <summary>GetInvolvedDateDueType returns the DueDate names, the involved list switches on the IDDT names.</summary>
public enum InvolvedDate_DueType
{
    /// <summary>
    /// None is 0. Each of the values 1 to 3 has a descriptive name and an IDDT name, so a switch
    /// can handle either vocabulary.
    /// </summary>
    None = 0,
    DueDateExceeded = 1,
    IDDT_Overdue = DueDateExceeded,
    DueDateToday = 2,
    IDDT_Due = DueDateToday,
    DueDateToBeReached = 3,
    IDDT_NotDue = DueDateToBeReached
}

/// <summary>One setting; the chapter subreport names it by the chapter handling, the item lists by the sorting.</summary>
public enum ItemSortingForReport
{
    ChapterFirst = 0,
    All = ChapterFirst,
    OwnSortingFirst = 1,
    ReportItemValue = OwnSortingFirst,
    OnlyNotOpenItems = OwnSortingFirst,
    ReportAndReportItemCode = 2,
    OnlySpecificChapter = ReportAndReportItemCode
}

public enum OpenItemsForReport_OrderType
{
    SortingIndex,
    ReportAndReportItemCode,
    ItemStatus
}

public enum PageCounterPositionForReport
{
    NoPageCounter,
    FirstPage
}

public enum PhoneNumberType
{
    /// <summary>
    /// Phone is 0, so a Telephone whose Type was never set counts as a phone number. PhoneFax and
    /// PhoneMobile are the same values as Fax and Mobile.
    /// </summary>
    Phone = 0,
    Fax = 1,
    PhoneFax = Fax,
    Mobile = 2,
    PhoneMobile = Mobile
}

/// <summary>The attachment lists of reports, of reporting and of the item subreport name the same ranges differently.</summary>
public enum PrintAttachmentRangeForPrint
{
    /// <summary>
    /// NoneByDefault is 1, the same value as AllForItem, not as None. Value 3 has three names, and
    /// value 4 has two.
    /// </summary>
    None = 0,
    NotPrint = None,
    AllForItem = 1,
    NoneByDefault = AllForItem,
    AllForPrintingRange = 2,
    LastForItemChain = 3,
    LastByDefault = LastForItemChain,
    PrintOnlyLastItemOfSection = LastForItemChain,
    PerIndividualItem = 4,
    PrintForEachContentBox = PerIndividualItem
}

public enum PrintDocumentType
{
    Undefined,
    Report,
    ReportCollection,
    CompanyList,
    AddressList,
    Repoting,
    List,
    Statistics,
    Backup
}

/// <summary>Engines pass Document, MinoArea and Reports; the metadata and file name code switch on Report, Agency, ReportingPrint and Collection.</summary>
public enum PrintEntity
{
    None = 0,
    Report = 1,
    Document = Report,
    MeetingViewReport = 2,
    HistoricReport = 3,
    Collection = 4,
    ReportingPrint = Collection,
    Reports = Collection,
    Agency = 5,
    MinoArea = Agency
}

/// <summary>The order matters: the value indexes multilingual "a || b || c" texts and the hyphenation dictionaries.</summary>
public enum PrintLanguage
{
    /// <summary>
    /// The values 0 to 3 follow declaration order. Changing them would change which part of a
    /// multilingual text, and which hyphenation dictionary, a language selects.
    /// </summary>
    German = 0,
    Italian = 1,
    French = 2,
    English = 3
}

public enum PrintReportItemImageCodes
{
    Index__Image__Name,
    Index__Figure__Name,
    Code__Image__Name,
    Name
}

public enum RelationDateForScheduleColor
{
    Today,
    When,
    FollowUp,
    CalendarWeek
}

public enum ReportCollectionTab
{
    None
}

public enum ReportItemFontUsage
{
    /// <summary>
    /// Both is 3, which is the bit sum of Foreground 1 and Highlight 2. So (Foreground | Highlight)
    /// equals Both, even without a Flags attribute.
    /// </summary>
    None = 0,
    ritfNone = None,
    Foreground = 1,
    Forecolor = Foreground,
    ritfForeColor = Foreground,
    Highlight = 2,
    Backcolor = Highlight,
    ritfBackColor = Highlight,
    Both = 3,
    Forecolor_And_Backcolor = Both,
    ritfForeAndBackColor = Both
}

public enum ResponsibilitySign
{
    rsNone,
    rsDefault,
    rsHook,
    rsAsteriks
}

public enum Status_GetAllOpenItemsForReport
{
    /// <summary>
    /// OK is 0. The other 21 members follow at 1 through 21, ending with OrderByItemStatus.
    /// </summary>
    OK,
    ErrorInput_ContextNull,
    GetReportTarget,
    GetAllReportItemsInProgress,
    GetAllReportItemsOpen,
    GetAllReportItemsPermanentInfo,
    GetAllReportItemsResubmission,
    GetAllReportItemsResubmissionWithoutDate,
    GetAllReportItemsDeferred,
    GetAllReportItemsDeferredWithoutDate,
    LoopThroughChildReportItems,
    LoopThroughChildChildReportItems,
    HandleSingleEmployeeProjectData,
    HandleSubEntityCompanyProjectDataOfInChildReportItem,
    HandleCompanyProjectData,
    HandleEmployeeProjectDataGroup,
    HandleSubEntityCompanyProjectDataOfChildInReportInvolved,
    HandleCompanyProjectData_ReportInvolved,
    HandleEmployeeProjectDataGroup_ReportInvolved,
    OrderBySortingIndex,
    OrderByReportAndReportItemCode,
    OrderByItemStatus
}

public enum Status_ReportCollectionSettingTemplateRefresh
{
    Unknown,
    TemplateCore,
    TemplateParticipants,
    TemplateChapter,
    TemplateReportItem
}

public enum Status_ReportSaving
{
    Empty
}

public enum Status_SubReport_ReportImage
{
    /// <summary>
    /// None is 0. The remaining members run from ImageIsNull at 1 to AddressIsNull4 at 7.
    /// </summary>
    None,
    ImageIsNull,
    TextIsNull,
    BothAreNull,
    AddressIsNull1,
    AddressIsNull2,
    AddressIsNull3,
    AddressIsNull4
}

public enum StoredDocumentLevel
{
    Yearless,
    Project,
    Report,
    Collection
}

public enum TextBlockTemplateType
{
    Default,
    UnitSystem
}

/// <summary>The agenda engine passes Upper/Lower, the agenda text block subreport switches on BeforeContent/AfterContent.</summary>
public enum TextblockPosition
{
    /// <summary>
    /// The values 1 to 3 have one name each. Upper is 4 and Lower is 5, the same as BeforeContent
    /// and AfterContent, so engine values match the subreport's switch.
    /// </summary>
    Undefined = 0,
    AtBeginning = 1,
    BeforeItems = 2,
    AtTheEnd = 3,
    BeforeContent = 4,
    Upper = BeforeContent,
    AfterContent = 5,
    Lower = AfterContent
}

public enum ToCType
{
    ToCItems,
    ToCImages,
    ToCDocuments
}

/// <summary>
/// Current content (chain lists and the protocol view start as Unknown/Normal, the chain passes CurrentContent, the item subreport
/// reads Default, the RTF styling reads ReportItem, the involved list reads xrReportItemType_Current), former content (FormerVersionContent,
/// SubReportHistoric, HistoryPrevious, xrReportItemType_History) and sub-item chains (ReportItemChain, SubReport).
/// </summary>
public enum XRReportReportItemType
{
    ReportItem = 0,
    Unknown = ReportItem,
    Normal = ReportItem,
    CurrentContent = ReportItem,
    Default = ReportItem,
    xrReportItemType_Current = ReportItem,
    FormerVersionContent = 1,
    HistoryPrevious = FormerVersionContent,
    SubReportHistoric = FormerVersionContent,
    xrReportItemType_History = FormerVersionContent,
    ReportItemChain = 2,
    SubReport = ReportItemChain,
    /// <summary>
    /// SubReportHeader at 3, Comment at 4 and xrReportItemType_Scheduling at 5 have one name each.
    /// Values 0 to 2 have the aliases listed in the summary.
    /// </summary>
    SubReportHeader = 3,
    Comment = 4,
    xrReportItemType_Scheduling = 5
}

/*
 * Models the people around a meeting: participants of a report, invitees and text blocks of an
 * agenda, and persons or groups involved in report items. Most read-only members turn loaded
 * navigations into print-ready strings. They fall back to empty strings, and to gender code 3,
 * when an EmployeeProjectData is not loaded. InvolvedEntity formats its four dates through
 * SettingForPrint, so that setting has to be assigned before printing for the collection's date
 * format and print culture to apply. Members marked NotMapped are not stored and carry values for
 * the print run only.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Gartetix.GartetixX.Data;

/// <summary>A person or group involved in a report item (responsible, with dates).</summary>
public partial class InvolvedEntity
{
    public int InvolvedEntityID { get; set; }
    public int ReportItemID { get; set; }
    public int ReportID { get; set; }
    /// <summary>
    /// A row names a person here or a group in EmployeeProjectDataGroupID. For the display name, a
    /// loaded person wins over a group.
    /// </summary>
    public int? EmployeeProjectDataID { get; set; }
    public int? EmployeeProjectDataGroupID { get; set; }
    public int InvolvedSortingNumber { get; set; }
    public bool EntityIsResponsible { get; set; }
    public bool IsPostAppointment { get; set; }
    public DateTime? DueDateIsToBe { get; set; }
    public DateTime? DueDateActual { get; set; }
    public DateTime? StartDateIsToBe { get; set; }
    public DateTime? StartDateActual { get; set; }

    public virtual ReportItem ReportItem { get; set; }
    public virtual EmployeeProjectData EmployeeProjectData { get; set; }
    public virtual EmployeeProjectDataGroup EmployeeProjectDataGroup { get; set; }

    /// <summary>A line the involved list adds itself (e.g. "completed 01.02.2024"), printed with InvolvedSpecialDisplayName.</summary>
    [NotMapped]
    public bool InvolvedIsSpecialReportEntry { get; set; }
    [NotMapped]
    public string InvolvedSpecialDisplayName { get; set; }
    [NotMapped]
    public ReportCollectionSetting SettingForPrint { get; set; }

    /// <summary>
    /// Tests the loaded navigation, not EmployeeProjectDataID, so a person whose data is not loaded
    /// counts as not a person.
    /// </summary>
    public bool InvolvedIsPerson_ForReport => EmployeeProjectData != null;
    /// <summary>0 male, 1 female, 2 neutral, 3 unknown.</summary>
    public int InvolvedGender_ForReport => EmployeeProjectData?.Gender ?? 3;
    /// <summary>
    /// Order of choice: a special entry shows its own name; a person shows the long name, or the
    /// short name if the long one is blank; otherwise the group name is used. Anything null ends as
    /// an empty string. A person with long name "  " and short name "AB" shows "AB".
    /// </summary>
    public string InvolvedDisplayName_ForReport => InvolvedIsSpecialReportEntry ? InvolvedSpecialDisplayName ?? string.Empty
        : EmployeeProjectData != null ? (string.IsNullOrWhiteSpace(EmployeeProjectData.EmployeeLongName) ? EmployeeProjectData.EmployeeShort : EmployeeProjectData.EmployeeLongName) ?? string.Empty
        : EmployeeProjectDataGroup?.GroupName ?? string.Empty;
    /// <summary>
    /// All four date strings go through Date, so they follow the same format and culture.
    /// </summary>
    public string InvolvedDueDate_ForReport => Date(DueDateIsToBe);
    public string InvolvedActualCompleteDate_ForReport => Date(DueDateActual);
    public string InvolvedToBeginDate_ForReport => Date(StartDateIsToBe);
    public string InvolvedActualBeginDate_ForReport => Date(StartDateActual);

    private string Date(DateTime? aDate)
    {
        string lFormat = SettingForPrint?.DateFormatForColumns_Formatted;
        // A custom format applies only to a date that has a value and a non-blank format, and a
        // format such as "dd.MM.yy" is passed straight to DateTime.ToString. A null date, or no
        // format, falls back to Text.ShortDate with the print culture, which is null when
        // SettingForPrint is null.
        return aDate.HasValue && !string.IsNullOrWhiteSpace(lFormat) ? aDate.Value.ToString(lFormat) : Text.ShortDate(aDate, SettingForPrint?.CultureInfoForPrinting);
    }
}

/// <summary>A participant of a meeting report.</summary>
public partial class ParticipantMailingItem
{
    public int ParticipantMailingItemID { get; set; }
    public int ReportID { get; set; }
    public int EmployeeProjectDataID { get; set; }
    /// <summary>
    /// Nullable: set only when someone stands in. The substitute comes through its own
    /// EmployeeProjectData navigation.
    /// </summary>
    public int? SubstituteEmployeeProjectDataID { get; set; }
    public int SortingNumber { get; set; }
    public bool Present { get; set; }
    public bool PartiallyPresent { get; set; }
    public bool Excused { get; set; }
    public bool ReceivesMail { get; set; }
    public bool ParticipantInvitation { get; set; }

    public virtual EmployeeProjectData EmployeeProjectData { get; set; }
    public virtual EmployeeProjectData SubstituteEmployeeProjectData { get; set; }

    public string ParticipantShortName => EmployeeProjectData?.EmployeeShort ?? string.Empty;
    public string ParticipantLongName => EmployeeProjectData?.EmployeeLongName ?? string.Empty;
    /// <summary>0 male, 1 female, 2 neutral, 3 unknown.</summary>
    public int ParticipantGender => EmployeeProjectData?.Gender ?? 3;
}

/// <summary>An agenda (invitation) of a meeting; it may exist before its report.</summary>
public partial class Agenda
{
    public Agenda()
    {
        AgendaProjectDatas = new HashSet<AgendaProjectData>();
        AgendaTextBlocks = new HashSet<AgendaTextBlock>();
    }

    public int AgendaID { get; set; }
    public int ReportCollectionID { get; set; }
    public int? ReportID { get; set; }
    public int? AgendaCompanyID { get; set; }
    /// <summary>
    /// Report.GetMacroEntities looks for a report's agenda of type Participant to fill its document
    /// number macros.
    /// </summary>
    public AgendaType InvitationType { get; set; }
    public string AgendaHeadline { get; set; }
    public string AgendaDocumentNumber { get; set; }
    public string AgendaMeetingPlace { get; set; }
    public DateTime? AgendaDate { get; set; }
    public DateTime? AgendaDateTimeFrom { get; set; }
    public DateTime? AgendaDateTimeTill { get; set; }
    public string AgendaBeforeContentRTF { get; set; }
    public string AgendaAfterContentRTF { get; set; }

    public virtual ReportCollection ReportCollection { get; set; }
    public virtual Report Report { get; set; }
    public virtual CompanyProjectData AgendaCompany { get; set; }
    public virtual ICollection<AgendaProjectData> AgendaProjectDatas { get; set; }
    public virtual ICollection<AgendaTextBlock> AgendaTextBlocks { get; set; }
}

/// <summary>A person (with its company) or a whole company invited by an agenda, with the time of the invitation; the print binds the Agenda* columns.</summary>
public partial class AgendaProjectData
{
    public int AgendaProjectDataID { get; set; }
    public int AgendaID { get; set; }
    public int? CompanyProjectDataID { get; set; }
    public int? EmployeeProjectDataID { get; set; }
    public int SortingNumber { get; set; }
    public DateTime? InvitedFrom { get; set; }
    public DateTime? InvitedTill { get; set; }
    public string Comment { get; set; }

    public virtual CompanyProjectData CompanyProjectData { get; set; }
    public virtual EmployeeProjectData EmployeeProjectData { get; set; }

    public string AgendaShortName => EmployeeProjectData?.EmployeeShort ?? string.Empty;
    /// <summary>
    /// The function comes from one of three places. A row without a person uses the company's
    /// default function; a person with UseStandardEmployeeFunctions uses the default of
    /// EmployeeFunctions; any other person uses the default of EmployeeProjectDataFunctions. The
    /// first entry with IsDefault is taken, and having no default gives an empty string.
    /// </summary>
    public string AgendaFunctionShort => (EmployeeProjectData == null ? CompanyProjectData?.CompanyProjectDataFunctions.FirstOrDefault(s => s.IsDefault)?.Function
        : EmployeeProjectData.UseStandardEmployeeFunctions ? EmployeeProjectData.EmployeeFunctions.FirstOrDefault(s => s.IsDefault)?.Function
        : EmployeeProjectData.EmployeeProjectDataFunctions.FirstOrDefault(s => s.IsDefault)?.Function)?.FunctionShort ?? string.Empty;
    /// <summary>
    /// The person's own company wins over the company set on the row.
    /// </summary>
    public string AgendaCompanyShort => (EmployeeProjectData?.CompanyProjectData ?? CompanyProjectData)?.CompanyShort ?? string.Empty;
    /// <summary>
    /// Times only, through Text.ShortTime without a culture argument.
    /// </summary>
    public string AgendaInvitedFrom => Text.ShortTime(InvitedFrom);
    public string AgendaInvitedTill => Text.ShortTime(InvitedTill);
    public string AgendaComment => Comment ?? string.Empty;
}

public partial class AgendaTextBlock
{
    public int AgendaTextBlockID { get; set; }
    public int AgendaID { get; set; }
    public int TextBlockTemplateID { get; set; }
    public TextblockPosition AgendaTextBlockPosition { get; set; }
    public int SortingNumber { get; set; }

    public virtual TextBlockTemplate TextBlockTemplate { get; set; }
}

public partial class ReportTextBlock
{
    public int ReportTextBlockID { get; set; }
    public int ReportID { get; set; }
    public int TextBlockTemplateID { get; set; }
    public TextblockPosition ReportTextBlockPosition { get; set; }
    public int SortingNumber { get; set; }

    public virtual TextBlockTemplate TextBlockTemplate { get; set; }
}

/// <summary>A text block (RTF) that reports and agendas place around their content.</summary>
public partial class TextBlockTemplate
{
    public int TextBlockTemplateID { get; set; }
    public TextBlockTemplateType TextBlockTemplateType { get; set; }
    public string ContentRTF { get; set; }

    /// <summary>The RTF as printed (macros replaced).</summary>
    [NotMapped]
    public string BindingContentRTF { get; set; }
}

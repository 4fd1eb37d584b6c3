/*
 * Models a meeting report and builds the texts it prints from its fields. GetMacroEntities gathers
 * project, predecessor, collection and participant agenda, loading each through an Entities
 * context when it is not already loaded. DocumentNumberInPlainText fills the macros of the
 * document number from CreateDocumentNumberMacroList, and FileNameFromDocumentNumber turns the
 * result into a file name. The status text is read from localized resources, and the follow-up
 * meeting announcement is assembled as a small RTF document with its text escaped.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Globalization;
using Gartetix.GartetixX.Localization;

namespace Gartetix.GartetixX.Data;

/// <summary>A meeting report (minutes) of a report collection.</summary>
public partial class Report
{
    public Report()
    {
        Agendas = new HashSet<Agenda>();
        ParticipantMailingItems = new HashSet<ParticipantMailingItem>();
        ReportItems = new HashSet<ReportItem>();
        ReportTextBlocks = new HashSet<ReportTextBlock>();
    }

    public int ReportID { get; set; }
    public int ReportCollectionID { get; set; }
    /// <summary>
    /// Links to the previous report of the chain; null marks the first report, see IsRoot.
    /// </summary>
    public int? PredecessorID { get; set; }
    public int? CompanyID { get; set; }
    public int? FollowUpMeetingCompanyID { get; set; }
    public int? AuthorID { get; set; }
    public int? MeetingLeaderID { get; set; }
    public int? ReportStatusModelID { get; set; }
    public string ReportCode { get; set; }
    public string ReportSubject { get; set; }
    public string DocumentNumber { get; set; }
    public string OutgoingMailCode { get; set; }
    public string AuthorSign { get; set; }
    public string MeetingPlace { get; set; }
    public DateTime? ReportCreationDate { get; set; }
    public DateTime? MeetingDate { get; set; }
    public DateTime? MeetingDateTimeFrom { get; set; }
    public DateTime? MeetingDateTimeTill { get; set; }
    public string FollowUpMeetingReportCode { get; set; }
    public string FollowUpMeetingReportSubject { get; set; }
    public string FollowUpMeetingMeetingPlace { get; set; }
    public DateTime? FollowUpMeetingDate { get; set; }
    public DateTime? FollowUpMeetingDateHourFrom { get; set; }
    public DateTime? FollowUpMeetingDateHourTill { get; set; }
    public bool FollowUpMeetingAsTextBlock { get; set; }
    public FollowUpMeetingPrintPositionOrHide FollowUpMeetingPrintPositionOrHide { get; set; }
    public string IndividualTextOneRTF { get; set; }
    public string IndividualTextOneText { get; set; }
    public string IndividualTextTwoRTF { get; set; }
    public string IndividualTextTwoText { get; set; }
    public string IndividualTextEndRTF { get; set; }
    public string IndividualTextEndText { get; set; }

    public virtual ReportCollection ReportCollection { get; set; }
    public virtual Report Predecessor { get; set; }
    public virtual CompanyProjectData Company { get; set; }
    public virtual CompanyProjectData FollowUpMeetingCompany { get; set; }
    public virtual EmployeeProjectData Author { get; set; }
    public virtual EmployeeProjectData MeetingLeader { get; set; }
    public virtual ReportStatus ReportStatusModel { get; set; }
    public virtual ICollection<Agenda> Agendas { get; set; }
    public virtual ICollection<ParticipantMailingItem> ParticipantMailingItems { get; set; }
    public virtual ICollection<ReportItem> ReportItems { get; set; }
    public virtual ICollection<ReportTextBlock> ReportTextBlocks { get; set; }

    /// <summary>The first report of its collection (no predecessor).</summary>
    public bool IsRoot => PredecessorID == null;

    /// <summary>
    /// These display strings pass no culture, unlike the macro list, which formats with the print
    /// culture.
    /// </summary>
    public string ReportCreationDateAsShortDateTimeString => Text.ShortDate(ReportCreationDate);
    public string MeetingDateAsShortDateTimeString => Text.ShortDate(MeetingDate);
    public string MeetingDateTimeFromAsShortTimeString => Text.ShortTime(MeetingDateTimeFrom);
    public string MeetingDateTimeTillAsShortTimeString => Text.ShortTime(MeetingDateTimeTill);
    public string FollowUpMeetingDateAsShortDateTimeString => Text.ShortDate(FollowUpMeetingDate);
    public string FollowUpMeetingDateTimeFromAsShortTimeString => Text.ShortTime(FollowUpMeetingDateHourFrom);
    public string FollowUpMeetingDateTimeTillAsShortTimeString => Text.ShortTime(FollowUpMeetingDateHourTill);

    /// <summary>
    /// The macros of document numbers and text blocks: ("&lt;&lt;Name&gt;&gt;", value) pairs of this report, its project, collection,
    /// predecessor and agenda, dates formatted for the print culture.
    /// </summary>
    public List<Tuple<string, string>> CreateDocumentNumberMacroList(Project aProject, Report aPredecessor, ReportCollection aReportCollection, CultureInfo aCulture, Agenda aAgenda)
    {
        var lMacros = new List<Tuple<string, string>>();
        // Wraps each name as "<<Name>>" and stores null as an empty string, so every macro is
        // replaced even when its entity is missing. With no project, "<<ProjectShort>>" becomes
        // "".
        void Add(string aName, string aValue) => lMacros.Add(Tuple.Create("<<" + aName + ">>", aValue ?? string.Empty));

        // Macro names come from property names via nameof. Renaming one of these properties
        // therefore also renames its macro, and numbers already stored with the old macro stay
        // unreplaced.
        Add(nameof(Project.ProjectShort), aProject?.ProjectShort);
        Add(nameof(Project.ProjectLong), aProject?.ProjectLong);
        Add(nameof(Project.ProjectNumber), aProject?.ProjectNumber);
        Add(nameof(Project.ProjectCodeOfClient), aProject?.ProjectCodeOfClient);
        Add(nameof(ReportCollection.CollectionShort), aReportCollection?.CollectionShort);
        Add(nameof(ReportCollection.CollectionLong), aReportCollection?.CollectionLong);
        Add(nameof(ReportCode), ReportCode);
        Add(nameof(ReportSubject), ReportSubject);
        Add(nameof(ReportCreationDate), Text.ShortDate(ReportCreationDate, aCulture));
        Add(nameof(MeetingDate), Text.ShortDate(MeetingDate, aCulture));
        Add(nameof(MeetingDateTimeFrom), Text.ShortTime(MeetingDateTimeFrom, aCulture));
        Add(nameof(MeetingDateTimeTill), Text.ShortTime(MeetingDateTimeTill, aCulture));
        Add(nameof(MeetingPlace), MeetingPlace);
        Add(nameof(Company), Company?.CompanyShort);
        Add(nameof(OutgoingMailCode), OutgoingMailCode);
        // Predecessor macros use literal names, since no property carries them.
        Add("PredecessorReportCode", aPredecessor?.ReportCode);
        Add("PredecessorMeetingDate", Text.ShortDate(aPredecessor?.MeetingDate, aCulture));
        Add(nameof(Agenda.AgendaDocumentNumber), aAgenda?.AgendaDocumentNumber);
        Add(nameof(Agenda.AgendaDate), Text.ShortDate(aAgenda?.AgendaDate, aCulture));
        return lMacros;
    }

    /// <summary>
    /// The document number (aDocumentNumber, else this report's) with its macros replaced; arguments left null are taken from this report.
    /// </summary>
    public string DocumentNumberInPlainText(Project aProject, Report aPredecessor, ReportCollection aReportCollection, Agenda aAgenda, ReportCollectionSetting aSetting, string aDocumentNumber)
    {
        // A non-blank aDocumentNumber overrides the report's own DocumentNumber.
        string lNumber = string.IsNullOrWhiteSpace(aDocumentNumber) ? DocumentNumber : aDocumentNumber;
        if (string.IsNullOrWhiteSpace(lNumber))
        {
            return string.Empty;
        }

        // Each null argument falls back. The collection falls back to the navigation, the project
        // to the collection's folder's project, and the predecessor to Predecessor. The culture
        // falls back to the given setting, then the collection's setting, then the current
        // culture.
        var lCollection = aReportCollection ?? ReportCollection;
        var lMacros = CreateDocumentNumberMacroList(aProject ?? lCollection?.Folder?.Project, aPredecessor ?? Predecessor, lCollection,
            (aSetting ?? lCollection?.ReportCollectionSetting)?.CultureInfoForPrinting ?? CultureInfo.CurrentCulture, aAgenda);
        // Replaces the macros one by one in list order. "<<ProjectNumber>>-<<ReportCode>>" with
        // project number "P7" and report code "12" becomes "P7-12". Text that is not a known macro
        // stays as written.
        return lMacros.Aggregate(lNumber, (t, m) => t.Replace(m.Item1, m.Item2));
    }

    /// <summary>The default file name: the document number in plain text (else the report code), without characters a file name may not have.</summary>
    public string FileNameFromDocumentNumber(Project aProject, Report aPredecessor, ReportCollection aReportCollection, Agenda aAgenda, ReportCollectionSetting aSetting = null, string aDocumentNumber = null)
    {
        string lName = DocumentNumberInPlainText(aProject, aPredecessor, aReportCollection, aAgenda, aSetting, aDocumentNumber);
        if (string.IsNullOrWhiteSpace(lName))
        {
            // Falls back to the report code, or an empty string, when the document number yields
            // nothing.
            lName = ReportCode ?? string.Empty;
        }

        // Trims, then replaces every character the platform forbids in file names with '_', so
        // "A/B" becomes "A_B". The result can be empty.
        return string.Concat(lName.Trim().Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c));
    }

    /// <summary>Project, predecessor, collection and (participant) agenda of this report, loaded through the context where missing.</summary>
    public Tuple<Project, Report, ReportCollection, Agenda> GetMacroEntities(Entities aContext, bool aLoadAgenda)
    {
        // Each entity is taken from its navigation when loaded, otherwise queried by key. A
        // collection that is not found leaves folder and project null.
        var lCollection = ReportCollection ?? aContext.ReportCollections.FirstOrDefault(s => s.ReportCollectionID == ReportCollectionID);
        var lFolder = lCollection == null ? null : lCollection.Folder ?? aContext.Folders.FirstOrDefault(s => s.FolderID == lCollection.FolderID);
        var lProject = lFolder == null ? null : lFolder.Project ?? aContext.Projects.FirstOrDefault(s => s.ProjectID == lFolder.ProjectID);
        // No query runs when there is no predecessor.
        var lPredecessor = Predecessor ?? (PredecessorID == null ? null : aContext.Reports.FirstOrDefault(s => s.ReportID == PredecessorID));
        Agenda lAgenda = null;
        if (aLoadAgenda)
        {
            // Only the agenda of type Participant linked to this report is used; if there are
            // several, the first one the query yields is taken.
            lAgenda = aContext.Agendas.FirstOrDefault(s => s.ReportID == ReportID && s.InvitationType == AgendaType.Participant);
        }

        // The tuple order matches the first four parameters of DocumentNumberInPlainText and
        // FileNameFromDocumentNumber.
        return Tuple.Create(lProject, lPredecessor, lCollection, lAgenda);
    }

    /// <summary>The status of the report in the print language (resource "ReportStatusType_&lt;Status&gt;", else its description); with aWordBreak one word per line.</summary>
    public string GetReportStatusLocalizedString(CultureInfo aCulture, bool aWordBreak)
    {
        if (ReportStatusModel == null)
        {
            return string.Empty;
        }

        var lStatus = ReportStatusModel.StatusType;
        // The key ends in the enum value's name, so a status named Final would look up
        // "ReportStatusType_Final".
        string lText = ProLocalization.resMan.GetString("ReportStatusType_" + lStatus, aCulture);
        if (string.IsNullOrWhiteSpace(lText))
        {
            // A blank or missing resource falls back to the enum's description.
            lText = EnumHelper.GetDescription(lStatus, aCulture);
        }

        // With aWordBreak, spaces become line breaks, and runs of spaces leave no empty lines: "In
        // progress" becomes "In" and "progress" on two lines.
        return aWordBreak ? string.Join(Environment.NewLine, lText.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)) : lText;
    }

    /// <summary>The default text block announcing the follow-up meeting (subject, date and time, place, company) as RTF.</summary>
    public string CreateDefaultFollowUpMeetingTextBlock(ReportCollectionSetting aSetting, CurrentUserEnvironment aEnvironment, bool aPrepareForProtocollView)
    {
        var lCulture = aSetting?.CultureInfoForPrinting ?? CultureInfo.CurrentCulture;
        // A missing resource returns the key itself, so the text never holds null.
        string Res(string aKey) => ProLocalization.resMan.GetString(aKey, lCulture) ?? aKey;
        var lLines = new List<string>();

        // The subject line is always written, even with no code or subject.
        lLines.Add(Res("CoPi_NextMeetingSubject") + ": " + Text.Join(FollowUpMeetingReportCode, FollowUpMeetingReportSubject));
        // The appointment line appears when the date or either time is set. With only times set,
        // the date part is whatever Text.ShortDate gives for null.
        if (FollowUpMeetingDate.HasValue || FollowUpMeetingDateHourFrom.HasValue || FollowUpMeetingDateHourTill.HasValue)
        {
            string lWhen = Text.ShortDate(FollowUpMeetingDate, lCulture);
            if (FollowUpMeetingDateHourFrom.HasValue)
            {
                lWhen = Text.Join(lWhen, Res("From"), Text.ShortTime(FollowUpMeetingDateHourFrom, lCulture));
            }
            if (FollowUpMeetingDateHourTill.HasValue)
            {
                lWhen = Text.Join(lWhen, Res("UntilLowerCase"), Text.ShortTime(FollowUpMeetingDateHourTill, lCulture));
            }
            lLines.Add(Res("Appointment") + ": " + lWhen);
        }
        if (!string.IsNullOrWhiteSpace(FollowUpMeetingMeetingPlace))
        {
            lLines.Add(Res("ReportMeetingPlace") + ": " + FollowUpMeetingMeetingPlace);
        }
        if (FollowUpMeetingCompany != null)
        {
            lLines.Add(Res("Company") + ": " + Text.Join(FollowUpMeetingCompany.CompanyShort, FollowUpMeetingCompany.CompanyLong));
        }

        // Builds a minimal RTF document with one font, taken from the setting or else Arial, and
        // separates the lines with \par.
        return @"{\rtf1\ansi\deff0{\fonttbl{\f0 " + (aSetting?.Font_TextAndHeader_FontName ?? "Arial") + @";}}\f0 "
            + string.Join(@"\par ", lLines.Select(Rtf)) + "}";
    }

    private static string Rtf(string aText) => string.Concat(aText.Select(c => c == '\\' || c == '{' || c == '}' ? "\\" + c : c > 127 ? $"\\u{(short)c}?" : c.ToString()));
}

/// <summary>The status model of a report (draft, final, ...) with the watermark font.</summary>
public partial class ReportStatus
{
    public int ReportStatusID { get; set; }
    public ReportStatusType StatusType { get; set; }
    public string FontName { get; set; }
    public float FontSize { get; set; }
    public bool FontBold { get; set; }
    public int? FontForeColorArgb { get; set; }
    public int? FontBackColorArgb { get; set; }

    /// <summary>
    /// An unset ARGB value gives Color.Empty through Colors.From.
    /// </summary>
    public System.Drawing.Color FontForeColor => Colors.From(FontForeColorArgb);
    public System.Drawing.Color FontBackColor => Colors.From(FontBackColorArgb);
}

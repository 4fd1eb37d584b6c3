using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Gartetix.GartetixX.Data;

/// <summary>
/// An item (action point) of a report. The versions of an item form a chain: the first version is the root (IsRoot),
/// later versions point to it by RootID; sub-items point to their parent item by ParentReportItemID.
/// </summary>
public partial class ReportItem
{
    /// <summary>
    /// Backing field so that the getter can replace null with an empty set.
    /// </summary>
    private ICollection<ReportItem> _childReportItems;
    /// <summary>
    /// Created on first read, then the same list is returned every time.
    /// </summary>
    private List<ReportItem> _currentItemForReport;

    /// <summary>
    /// Collections start empty, so a new item can take related rows without null checks.
    /// </summary>
    public ReportItem()
    {
        InvolvedEntities = new HashSet<InvolvedEntity>();
        ReportItemAttributeValues = new HashSet<ReportItemAttributeValue>();
        ReportItemDocuments = new HashSet<ReportItemDocument>();
        ReportItemImages = new HashSet<ReportItemImage>();
        _childReportItems = new HashSet<ReportItem>();
    }

    public int ReportItemID { get; set; }
    public int ReportID { get; set; }
    public int? RootID { get; set; }
    public int? ParentReportItemID { get; set; }
    public int? ChapterID { get; set; }
    public int ItemStatusID { get; set; }
    public bool IsRoot { get; set; }
    public bool IsDeleted { get; set; }
    /// <summary>The report code under which the item was created; with ReportItemCode it names the item in every version.</summary>
    public string ReportCode { get; set; }
    public string ReportItemCode { get; set; }
    public int SortingNumber { get; set; }
    public string ReportItemShort { get; set; }
    public string ReportItemFreeText { get; set; }
    public string ReportItemComment { get; set; }
    public string StatusText { get; set; }
    public DateTime? StatusCompletedDate { get; set; }
    public DateTime? DeferredUntil { get; set; }
    public bool Reactivated { get; set; }
    public bool IsHistoryCompleted { get; set; }
    public DateTime? HistoryCompletedDate { get; set; }
    public bool ChangesWereMade { get; set; }
    public bool AdditionalChangesWereMade { get; set; }
    public bool NotPrintWholeItem { get; set; }
    public bool PrintThisItemByHistory { get; set; }
    /// <summary>Ids of earlier versions of the chain not to print, comma separated.</summary>
    public string HistoricItemIdsToNotBePrintedAsString { get; set; }
    /// <summary>Ids of the images of earlier versions not to print, comma separated.</summary>
    public string HistoricItemIdsToNotPrintImagesAsString { get; set; }
    /// <summary>Ids of the involved entities whose date block is crossed through, comma separated.</summary>
    public string HistoricInvolvedIdsToBeCrossedThroughDateTimeAsString { get; set; }

    public virtual Report Report { get; set; }
    public virtual ReportItem Root { get; set; }
    public virtual ReportItem ParentReportItem { get; set; }
    public virtual Chapter Chapter { get; set; }
    public virtual ReportItemStatus ItemStatus { get; set; }
    public virtual ICollection<InvolvedEntity> InvolvedEntities { get; set; }
    public virtual ICollection<ReportItemAttributeValue> ReportItemAttributeValues { get; set; }
    public virtual ICollection<ReportItemDocument> ReportItemDocuments { get; set; }
    public virtual ICollection<ReportItemImage> ReportItemImages { get; set; }

    /// <summary>The sub-items; the print rebinds them and may set null, which empties them.</summary>
    [InverseProperty(nameof(ParentReportItem))]
    public virtual ICollection<ReportItem> ChildReportItems
    {
        // After the setter is given null, the next read creates and keeps a new empty set.
        get => _childReportItems ??= new HashSet<ReportItem>();
        set => _childReportItems = value;
    }

    [NotMapped]
    public ReportCollectionSetting SettingForPrint { get; set; }
    [NotMapped]
    public bool ParentForOrphanedItem { get; set; }
    [NotMapped]
    public bool DoNotApplyDateToReportItemVersion { get; set; }
    [NotMapped]
    public List<int> ReportItemIdsToBePrintedFromThisItem { get; set; }
    /// <summary>The earlier versions of the chain printed with this item (set by the chapter subreport).</summary>
    [NotMapped]
    public List<ReportItem> BindingListAllHistoricItemsForReport { get; set; }

    /// <summary>
    /// Counts as a sub-item whenever a parent id is set, whether or not the parent is loaded.
    /// </summary>
    public bool _IsSubReportItem => ParentReportItemID.HasValue;
    /// <summary>
    /// E.g. ReportCode "R12" and ReportItemCode "3" give "R12.3". The dot is always present, so a
    /// null code leaves one side empty.
    /// </summary>
    public string ReportAndReportItemCode => $"{ReportCode}.{ReportItemCode}";
    public string ReportItemCompleteName => Text.Join(ReportAndReportItemCode, ReportItemShort);
    /// <summary>
    /// These are parsed anew on every read. The HashSet is a new copy each time, so changes made to
    /// it are not kept.
    /// </summary>
    public IEnumerable<int> HistoricItemIdsNotToBePrinted => Text.ParseIds(HistoricItemIdsToNotBePrintedAsString);
    public HashSet<int> HistoricItemIdsToNotPrintImages => new HashSet<int>(Text.ParseIds(HistoricItemIdsToNotPrintImagesAsString));
    public List<int> HistoricInvolvedIdsToBeCrossedThroughDateTime_ForReport => Text.ParseIds(HistoricInvolvedIdsToBeCrossedThroughDateTimeAsString);

    /// <summary>The documents still attached (not deleted); none when the print removed them.</summary>
    public ICollection<ReportItemDocument> ActualReportItemDocuments => ReportItemDocuments?.Where(s => !s.IsDeleted).ToList() ?? new List<ReportItemDocument>();
    public bool HasDocuments => ActualReportItemDocuments.Any();
    /// <summary>
    /// A new list on each read, ordered by SortingNumber, then Code. Null images give an empty
    /// list.
    /// </summary>
    public BindingList<ReportItemImage> BindingListReportItemImages => new BindingList<ReportItemImage>((ReportItemImages ?? new List<ReportItemImage>()).OrderBy(s => s.SortingNumber).ThenBy(s => s.Code).ToList());
    /// <summary>This item as the data source of its content subreport.</summary>
    public List<ReportItem> CurrentItemForReport => _currentItemForReport ??= new List<ReportItem> { this };
    public List<ReportItem> HistoricItemsForReport => BindingListAllHistoricItemsForReport ?? new List<ReportItem>();

    /// <summary>
    /// An explicit status text wins, trimmed. Otherwise the status type's description in the print
    /// culture is used, or empty when no status is loaded.
    /// </summary>
    public string StatusText_FormattedForReport => !string.IsNullOrWhiteSpace(StatusText) ? StatusText.Trim()
        : ItemStatus != null ? EnumHelper.GetDescription(ItemStatus.StatusType, SettingForPrint?.CultureInfoForPrinting) : string.Empty;

    /// <summary>The report code of this version and, unless suppressed, its meeting date.</summary>
    public string ReportItemVersion_FormattedForReport
    {
        get
        {
            // The loaded report's code is preferred over the code stored on the item.
            string lCode = Report?.ReportCode ?? ReportCode;
            // No date when it is suppressed, when no report is loaded, or when the report has no
            // meeting date.
            if (DoNotApplyDateToReportItemVersion || Report?.MeetingDate == null)
            {
                return lCode;
            }

            // A custom column date format is used only when one is set; otherwise the short date
            // in the print culture.
            string lFormat = SettingForPrint?.DateFormatForColumns_Formatted;
            return Text.Join(lCode, string.IsNullOrWhiteSpace(lFormat) ? Text.ShortDate(Report.MeetingDate, SettingForPrint?.CultureInfoForPrinting) : Report.MeetingDate.Value.ToString(lFormat, SettingForPrint.CultureInfoForPrinting));
        }
    }
}

/// <summary>A status an item can have, with the font its label is printed in.</summary>
public partial class ReportItemStatus
{
    /// <summary>
    /// Key is marked explicitly because EF's naming convention would look for ReportItemStatusId or
    /// Id.
    /// </summary>
    [Key]
    public int ItemStatusID { get; set; }
    public ReportItemStatusType StatusType { get; set; }
    public string FontName { get; set; }
    public float FontSize { get; set; }
    public bool FontBold { get; set; }
    public bool FontItalic { get; set; }
    public bool FontUnderline { get; set; }
    public int? FontForeColorArgb { get; set; }
    public int? FontBackColorArgb { get; set; }

    public System.Drawing.Color FontForeColor => Colors.From(FontForeColorArgb);
    public System.Drawing.Color FontBackColor => Colors.From(FontBackColorArgb);
}

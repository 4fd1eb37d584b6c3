/*
 * Task entities for a project: TaskItem holds foreign keys to its project, status, priority and
 * type, together with collections of attribute values, comments, images and involved persons or
 * groups. Its computed members build display strings. For the involved-persons text, it asks each
 * TaskItemInvolvedEntity for a name, which comes from the linked employee or else from the linked
 * group. Status and priority are lookups with a display name; the type row carries only its id.
 */
namespace Gartetix.GartetixX.Data;

/// <summary>A task of a project (printed by reporting).</summary>
public partial class TaskItem
{
    /// <summary>
    /// The collections start as empty sets, so a new task can take children at once.
    /// TaskItemInvolvedDisplayName also works on a new task and yields an empty string.
    /// </summary>
    public TaskItem()
    {
        TaskItemAttributeValues = new HashSet<TaskItemAttributeValue>();
        TaskItemComments = new HashSet<TaskItemComment>();
        TaskItemImages = new HashSet<TaskItemImage>();
        TaskItemInvolvedEntities = new HashSet<TaskItemInvolvedEntity>();
    }

    public int TaskItemID { get; set; }
    public int ProjectID { get; set; }
    /// <summary>
    /// Nullable ids make status, priority and type optional; the project id is required.
    /// </summary>
    public int? TaskItemStatusID { get; set; }
    public int? TaskItemPriorityID { get; set; }
    public int? TaskItemTypeID { get; set; }
    public string TaskItemCode { get; set; }
    public string Subject { get; set; }
    public string DescriptionRTF { get; set; }
    public string Location { get; set; }
    public string Mail { get; set; }
    public string Phone { get; set; }
    public DateTime? MeetingDateTime { get; set; }

    public virtual Project Project { get; set; }
    public virtual TaskItemStatus TaskItemStatus { get; set; }
    public virtual TaskItemPriority TaskItemPriority { get; set; }
    public virtual TaskItemType TaskItemType { get; set; }
    public virtual ICollection<TaskItemAttributeValue> TaskItemAttributeValues { get; set; }
    public virtual ICollection<TaskItemComment> TaskItemComments { get; set; }
    public virtual ICollection<TaskItemImage> TaskItemImages { get; set; }
    public virtual ICollection<TaskItemInvolvedEntity> TaskItemInvolvedEntities { get; set; }

    /// <summary>
    /// A null code becomes an empty string.
    /// </summary>
    public string TaskItemCodeFormatted => TaskItemCode ?? string.Empty;
    /// <summary>
    /// "g" is the general short date and short time pattern of the current culture; a null value
    /// gives an empty string.
    /// </summary>
    public string FormattedMeetingDateTime => MeetingDateTime?.ToString("g") ?? string.Empty;
    /// <summary>
    /// Names come in the collection's enumeration order, and null or blank names are skipped. For
    /// example, names "Planning", null and "Site" give "Planning, Site". If the involved entities
    /// or their employee or group navigations are not loaded, the result may be shorter or empty.
    /// </summary>
    public string TaskItemInvolvedDisplayName => string.Join(", ", TaskItemInvolvedEntities.Select(s => s.DisplayName).Where(s => !string.IsNullOrWhiteSpace(s)));
}

/// <summary>A person or group involved in a task.</summary>
public partial class TaskItemInvolvedEntity
{
    public int TaskItemInvolvedEntityID { get; set; }
    public int TaskItemID { get; set; }
    public int? EmployeeProjectDataID { get; set; }
    /// <summary>
    /// An involved entry points to an employee, a group, or both; DisplayName prefers the employee.
    /// </summary>
    public int? EmployeeProjectDataGroupID { get; set; }

    public virtual EmployeeProjectData EmployeeProjectData { get; set; }
    public virtual EmployeeProjectDataGroup EmployeeProjectDataGroup { get; set; }

    /// <summary>
    /// An employee with a blank long name falls back to the short name. With no employee loaded,
    /// the group name is used, and the result is null when neither is loaded.
    /// </summary>
    public string DisplayName => EmployeeProjectData != null
        ? (string.IsNullOrWhiteSpace(EmployeeProjectData.EmployeeLongName) ? EmployeeProjectData.EmployeeShort : EmployeeProjectData.EmployeeLongName)
        : EmployeeProjectDataGroup?.GroupName;
}

public partial class TaskItemComment
{
    public int TaskItemCommentID { get; set; }
    public int TaskItemID { get; set; }
    public string Comment { get; set; }
    public string CreatedBy { get; set; }
    public DateTime? CreatedOn { get; set; }
}

public partial class TaskItemStatus
{
    public int TaskItemStatusID { get; set; }
    public string DisplayName { get; set; }
}

public partial class TaskItemPriority
{
    public int TaskItemPriorityID { get; set; }
    public string DisplayName { get; set; }
}

public partial class TaskItemType
{
    /// <summary>
    /// The type row carries only its id.
    /// </summary>
    public int TaskItemTypeID { get; set; }
}

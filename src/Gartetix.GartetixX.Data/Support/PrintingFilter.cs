namespace Gartetix.GartetixX.Data;

/// <summary>
/// Restricts a print to the items that concern the given employees (project data ids).
/// </summary>
public class PrintingFilter
{
    public int ReportId { get; set; }

    public List<int> EmployeeIdsToFilter { get; set; } = new List<int>();

    public bool UseAllParticipantGroups { get; set; }

    public bool UseAllProjectDataGroup { get; set; }
}

namespace Gartetix.GartetixX.Data.ProcedureExecutions;

/// <summary>The staff list procedure of the main application (named by a using alias only).</summary>
public class GetStaffLists
{
}

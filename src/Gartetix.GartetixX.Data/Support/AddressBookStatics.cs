namespace Gartetix.GartetixX.Data;

public static class AddressBookStatics
{
    /// <summary>
    /// The companies ordered by short name, and their employees (only those of a listed company) ordered by short name.
    /// </summary>
    public static void OrderCompanyProjectDatas(List<CompanyProjectData> aCompanies, List<EmployeeProjectData> aEmployees,
        out List<CompanyProjectData> aCompaniesForTable, out List<EmployeeProjectData> aPersonsForTable)
    {
        aCompaniesForTable = (aCompanies ?? new List<CompanyProjectData>()).OrderBy(s => s.CompanyShort).ToList();
        var lCompanyIds = new HashSet<int>(aCompaniesForTable.Select(s => s.CompanyProjectDataID));
        aPersonsForTable = (aEmployees ?? new List<EmployeeProjectData>()).Where(s => lCompanyIds.Contains(s.CompanyProjectDataID)).OrderBy(s => s.EmployeeShort).ToList();
    }
}

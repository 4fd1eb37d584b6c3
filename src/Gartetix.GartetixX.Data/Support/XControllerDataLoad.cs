namespace Gartetix.GartetixX.Data;

public static class XControllerDataLoad
{
    /// <summary>
    /// Loads the company and employee project data of a project (not deleted) into the context, so that later lookups find them there.
    /// </summary>
    public static void LoadAllViableCompanyAndEmployeeProjectDatasFromContext(CurrentUserEnvironment aEnvironment, int aProjectId, Entities aContext, bool aUseProgress)
    {
        var lCompanyIds = new HashSet<int>(aContext.CompanyProjectData.Where(s => s.ProjectID == aProjectId && !s.IsDeleted).ToList().Select(s => s.CompanyProjectDataID));
        aContext.EmployeeProjectData.Where(s => lCompanyIds.Contains(s.CompanyProjectDataID)).ToList();
    }
}

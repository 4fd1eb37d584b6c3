/*
 * Fills navigation properties through the context's explicit loading, with one flag for each
 * layer. The two layer methods call each other at most one level deep. The company method asks for
 * employee layers with aCompanyLayers false, and the employee method asks for company layers with
 * aEmployees false, so neither comes back again. Exceptions are caught and logged, and the entity
 * is still returned, possibly with only some layers loaded. The template method loads the
 * templates through a copy tracked by this context, copies them onto the caller's setting and
 * reports the first missing one.
 */
using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Data;

/// <summary>
/// Explicit loading of the navigation "layers" of address and setting entities into the context; each flag switches one layer.
/// </summary>
public static class XControllerRefreshEntity
{
    /// <summary>
    /// The first four flags act on the project data, the next three act on its Company, and the
    /// last two control the employees.
    /// </summary>
    public static CompanyProjectData CompanyProjectDataRefreshLayers(CompanyProjectData aCompanyProjectData, Entities aContext, bool aCompany, bool aMailAddresses,
        bool aTelephones, bool aFunctions, bool aCompanyMailAddresses, bool aCompanyTelephones, bool aCompanyFunctions, bool aEmployees, bool aEmployeeLayers,
        CurrentUserEnvironment aEnvironment = null)
    {
        // Null in gives null out, with nothing logged.
        if (aCompanyProjectData == null)
        {
            return null;
        }

        try
        {
            var lEntry = aContext.Entry(aCompanyProjectData);
            if (aCompany)
            {
                lEntry.Reference(s => s.Company).Load();
            }

            if (aMailAddresses)
            {
                lEntry.Collection(s => s.CompanyProjectDataMailAddresses).Load();
            }

            if (aTelephones)
            {
                lEntry.Collection(s => s.CompanyProjectDataTelephones).Load();
            }

            if (aFunctions)
            {
                lEntry.Collection(s => s.CompanyProjectDataFunctions).Load();
                // Each function link then loads its Function with a separate query; for example,
                // five links cost one collection load plus five reference loads.
                aCompanyProjectData.CompanyProjectDataFunctions.ToList().ForEach(s => aContext.Entry(s).Reference(f => f.Function).Load());
            }

            // This block uses whatever Company holds at this point. If it is null, the three
            // company flags have no effect.
            if (aCompanyProjectData.Company != null)
            {
                var lCompanyEntry = aContext.Entry(aCompanyProjectData.Company);
                if (aCompanyMailAddresses)
                {
                    lCompanyEntry.Collection(s => s.CompanyMailAddresses).Load();
                }

                if (aCompanyTelephones)
                {
                    lCompanyEntry.Collection(s => s.CompanyTelephones).Load();
                }

                if (aCompanyFunctions)
                {
                    lCompanyEntry.Collection(s => s.CompanyFunctions).Load();
                    aCompanyProjectData.Company.CompanyFunctions.ToList().ForEach(s => aContext.Entry(s).Reference(f => f.Function).Load());
                }
            }

            if (aEmployees)
            {
                // Running the query with ToList loads the employees into the context even when
                // aEmployeeLayers is false. Their layers are loaded only when that flag is set.
                foreach (EmployeeProjectData lEmployee in aContext.EmployeeProjectData.Where(s => s.CompanyProjectDataID == aCompanyProjectData.CompanyProjectDataID).ToList())
                {
                    if (aEmployeeLayers)
                    {
                        // aCompanyLayers false keeps the employee method from calling back into
                        // this method.
                        EmployeeProjectDataRefreshLayers(aEnvironment, lEmployee, aContext, aCompanyLayers: false);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // The error goes to the static logger, not to aEnvironment. The entity is still
            // returned below.
            ErrorLogger.StaticLogger.Log(ErrorLogLevel.DatabaseRelevant, nameof(XControllerRefreshEntity) + ".CompanyProjectDataRefreshLayers",
                "Could not load the layers of CompanyProjectData " + aCompanyProjectData.CompanyProjectDataID, ex);
        }

        return aCompanyProjectData;
    }

    /// <summary>
    /// aCompanyLayers loads the company's layers too (CompanyProjectDataRefreshLayers with its company, contacts and functions).
    /// </summary>
    public static EmployeeProjectData EmployeeProjectDataRefreshLayers(CurrentUserEnvironment aEnvironment, EmployeeProjectData aEmployeeProjectData, Entities aContext,
        bool aCompanyProjectData = true, bool aEmployee = true, bool aMailAddresses = true, bool aTelephones = true, bool aFunctions = true, bool aDepartment = true,
        bool aEmployeeContacts = true, bool aCompanyLayers = true)
    {
        if (aEmployeeProjectData == null)
        {
            return null;
        }

        try
        {
            var lEntry = aContext.Entry(aEmployeeProjectData);
            // aCompanyLayers also forces loading CompanyProjectData, because the company call
            // further down needs it.
            if (aCompanyProjectData || aCompanyLayers)
            {
                lEntry.Reference(s => s.CompanyProjectData).Load();
            }

            // aEmployeeContacts also forces loading Employee, because the contact block below
            // reads it.
            if (aEmployee || aEmployeeContacts)
            {
                lEntry.Reference(s => s.Employee).Load();
            }

            if (aMailAddresses)
            {
                lEntry.Collection(s => s.EmployeeProjectDataMailAddresses).Load();
            }

            if (aTelephones)
            {
                lEntry.Collection(s => s.EmployeeProjectDataTelephones).Load();
            }

            if (aFunctions)
            {
                lEntry.Collection(s => s.EmployeeProjectDataFunctions).Load();
                aEmployeeProjectData.EmployeeProjectDataFunctions.ToList().ForEach(s => aContext.Entry(s).Reference(f => f.Function).Load());
            }

            if (aDepartment)
            {
                lEntry.Reference(s => s.Department).Load();
            }

            // The employee's own mail addresses, telephones and functions are loaded, and each
            // function also loads its Function.
            if (aEmployeeContacts && aEmployeeProjectData.Employee != null)
            {
                var lEmployeeEntry = aContext.Entry(aEmployeeProjectData.Employee);
                lEmployeeEntry.Collection(s => s.EmployeeMailAddresses).Load();
                lEmployeeEntry.Collection(s => s.EmployeeTelephones).Load();
                lEmployeeEntry.Collection(s => s.EmployeeFunctions).Load();
                aEmployeeProjectData.Employee.EmployeeFunctions.ToList().ForEach(s => aContext.Entry(s).Reference(f => f.Function).Load());
            }

            if (aCompanyLayers)
            {
                // Loads every company and company-contact layer but passes false for employees, so
                // this call does not iterate the employees back into this method. If
                // CompanyProjectData is null, the call returns null at once.
                CompanyProjectDataRefreshLayers(aEmployeeProjectData.CompanyProjectData, aContext, true, true, true, true, true, true, true, false, false, aEnvironment);
            }
        }
        catch (Exception ex)
        {
            // The error is logged and the employee is still returned.
            ErrorLogger.StaticLogger.Log(ErrorLogLevel.DatabaseRelevant, nameof(XControllerRefreshEntity) + ".EmployeeProjectDataRefreshLayers",
                "Could not load the layers of EmployeeProjectData " + aEmployeeProjectData.EmployeeProjectDataID, ex);
        }

        return aEmployeeProjectData;
    }

    /// <summary>
    /// Loads the five templates of the setting; aStatus names the first one that is set but missing (else it stays as it is).
    /// </summary>
    public static bool RefreshReportCollectionSettingTemplates(CurrentUserEnvironment aEnvironment, Entities aContext, ReportCollectionSetting aSetting,
        ref Status_ReportCollectionSettingTemplateRefresh aStatus)
    {
        try
        {
            // a setting of another context (the caller's) gets the templates of this context's copy
            var lOwn = aContext.Entry(aSetting).State == System.Data.Entity.EntityState.Detached
                ? aContext.ReportCollectionSettings.First(s => s.ReportCollectionSettingID == aSetting.ReportCollectionSettingID) : aSetting;
            // If no row has the detached setting's id, First above throws, and the catch turns
            // that into Unknown.
            var lEntry = aContext.Entry(lOwn);
            lEntry.Reference(s => s.TemplateReportCoreData).Load();
            lEntry.Reference(s => s.TemplateHeaderFooter).Load();
            lEntry.Reference(s => s.TemplateParticipants).Load();
            lEntry.Reference(s => s.TemplateChapter).Load();
            lEntry.Reference(s => s.TemplateReportItemChains).Load();
            // The caller's setting receives the template objects that this context tracks.
            aSetting.TemplateReportCoreData = lOwn.TemplateReportCoreData;
            aSetting.TemplateHeaderFooter = lOwn.TemplateHeaderFooter;
            aSetting.TemplateParticipants = lOwn.TemplateParticipants;
            aSetting.TemplateChapter = lOwn.TemplateChapter;
            aSetting.TemplateReportItemChains = lOwn.TemplateReportItemChains;
            // "Missing" means an id is set but the reference is still null after loading. The
            // array order decides which missing template is reported. For example, if both the
            // participants and the chapter templates are missing, the status is
            // TemplateParticipants. The header/footer template has no entry here, so its absence
            // does not make the call fail.
            var lMissing = new[]
            {
                (aSetting.TemplateReportCoreDataID.HasValue && aSetting.TemplateReportCoreData == null, Status_ReportCollectionSettingTemplateRefresh.TemplateCore),
                (aSetting.TemplateParticipantsID.HasValue && aSetting.TemplateParticipants == null, Status_ReportCollectionSettingTemplateRefresh.TemplateParticipants),
                (aSetting.TemplateChapterID.HasValue && aSetting.TemplateChapter == null, Status_ReportCollectionSettingTemplateRefresh.TemplateChapter),
                (aSetting.TemplateReportItemChainsID.HasValue && aSetting.TemplateReportItemChains == null, Status_ReportCollectionSettingTemplateRefresh.TemplateReportItem)
            }.Where(s => s.Item1).Select(s => s.Item2).ToList();
            if (lMissing.Any())
            {
                // Only the first missing template is reported. On success aStatus keeps its
                // incoming value.
                aStatus = lMissing[0];
                return false;
            }

            return true;
        }
        catch (Exception ex)
        {
            aEnvironment?.Log(ErrorLogLevel.DatabaseRelevant, nameof(XControllerRefreshEntity) + ".RefreshReportCollectionSettingTemplates", "Could not load the templates of the setting.", ex);
            // Any exception gives the status Unknown and false.
            aStatus = Status_ReportCollectionSettingTemplateRefresh.Unknown;
            return false;
        }
    }
}

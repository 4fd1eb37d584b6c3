/*
 * Defines the address book entities: companies and persons of the central book, their copies taken
 * into a project, and their functions, telephones and mail addresses. Each list kind shares an
 * abstract base (FunctionAssignment, Telephone or MailAddress), so central and project lists can
 * both be exposed as an IEnumerable of that base. The project classes read through to the central
 * record. A project copy with no mail addresses, telephones or functions of its own shows those of
 * its linked Company or Employee. Country codes become display names through Address.CountryName.
 */
using Gartetix.GartetixX.Localization;

namespace Gartetix.GartetixX.Data;

/// <summary>A company of the central address book.</summary>
public partial class Company
{
    /// <summary>
    /// Starts with empty sets, so a new company can take functions, addresses and numbers without
    /// null checks before it is saved.
    /// </summary>
    public Company()
    {
        CompanyFunctions = new HashSet<CompanyFunction>();
        CompanyMailAddresses = new HashSet<CompanyMailAddress>();
        CompanyTelephones = new HashSet<CompanyTelephone>();
    }

    public int CompanyID { get; set; }
    public string CompanyShort { get; set; }
    public string CompanyLong { get; set; }
    public string CompanyAddress { get; set; }
    public string CompanyPostalCode { get; set; }
    public string CompanyCity { get; set; }
    public string CompanyState { get; set; }
    public string CompanyCountry { get; set; }
    public string CompanyHomepage { get; set; }
    /// <summary>
    /// CompanyIsDisabled and IsDeleted are independent flags. Neither one is read by the members
    /// shown here.
    /// </summary>
    public bool CompanyIsDisabled { get; set; }
    public bool IsDeleted { get; set; }

    public virtual ICollection<CompanyFunction> CompanyFunctions { get; set; }
    public virtual ICollection<CompanyMailAddress> CompanyMailAddresses { get; set; }
    public virtual ICollection<CompanyTelephone> CompanyTelephones { get; set; }

    /// <summary>
    /// The country shown to bindings is a display name. A blank code gives an empty string, and a
    /// code the lookup does not know is shown as the code itself.
    /// </summary>
    public string CompanyCountryForDataBinding => Address.CountryName(CompanyCountry);
    /// <summary>
    /// Bindings get an empty string instead of null when no state is set.
    /// </summary>
    public string CompanyStateForDataBinding => CompanyState ?? string.Empty;
}

/// <summary>A company as taken into a project (its project copy; the central company is Company).</summary>
public partial class CompanyProjectData
{
    /// <summary>
    /// Same empty-set start as Company. Whether a project copy has lists of its own is judged by
    /// these sets being empty.
    /// </summary>
    public CompanyProjectData()
    {
        CompanyProjectDataFunctions = new HashSet<CompanyProjectDataFunction>();
        CompanyProjectDataMailAddresses = new HashSet<CompanyProjectDataMailAddress>();
        CompanyProjectDataTelephones = new HashSet<CompanyProjectDataTelephone>();
    }

    public int CompanyProjectDataID { get; set; }
    public int ProjectID { get; set; }
    /// <summary>
    /// The ID is nullable because a project company may have no central counterpart. In that case
    /// every fallback below that goes through Company has nothing to fall back to.
    /// </summary>
    public int? CompanyID { get; set; }
    public string CompanyShort { get; set; }
    public string CompanyLong { get; set; }
    public string CompanyAddress { get; set; }
    public string CompanyPostalCode { get; set; }
    public string CompanyCity { get; set; }
    public string CompanyState { get; set; }
    public string CompanyCountry { get; set; }
    public string CompanyHomepage { get; set; }
    public bool CompanyIsDisabled { get; set; }
    public bool IsDeleted { get; set; }

    public virtual Company Company { get; set; }
    public virtual ICollection<CompanyProjectDataFunction> CompanyProjectDataFunctions { get; set; }
    public virtual ICollection<CompanyProjectDataMailAddress> CompanyProjectDataMailAddresses { get; set; }
    public virtual ICollection<CompanyProjectDataTelephone> CompanyProjectDataTelephones { get; set; }

    /// <summary>The project's own mail addresses, else those of the central company.</summary>
    public IEnumerable<MailAddress> CompanyMailAddresses => CompanyProjectDataMailAddresses?.Any() == true ? CompanyProjectDataMailAddresses : Company?.CompanyMailAddresses;
    /// <summary>The project's own telephones, else those of the central company.</summary>
    public IEnumerable<Telephone> CompanyTelephones => CompanyProjectDataTelephones?.Any() == true ? CompanyProjectDataTelephones : Company?.CompanyTelephones;
    /// <summary>The project's own functions, else those of the central company.</summary>
    public IEnumerable<FunctionAssignment> CompanyFunctions => CompanyProjectDataFunctions?.Any() == true ? CompanyProjectDataFunctions : Company?.CompanyFunctions ?? new HashSet<CompanyFunction>();
    public string CompanyCountryForDataBinding => Address.CountryName(CompanyCountry);
    public string CompanyStateForDataBinding => CompanyState ?? string.Empty;

    /// <summary>The name of the central company this project company belongs to (its long name, else short), else its own.</summary>
    public string GetCompanyRootName(Entities aContext)
    {
        // The context is queried only when Company is not loaded and CompanyID has a value. If no
        // central row is found, lRoot is null and the project copy's own names are used.
        var lRoot = Company ?? (CompanyID == null ? null : aContext.Companies.FirstOrDefault(s => s.CompanyID == CompanyID));
        // A long name that is null, empty or only whitespace counts as missing. For example, a
        // long name of "  " with a short name of AB gives AB.
        return lRoot != null
            ? (string.IsNullOrWhiteSpace(lRoot.CompanyLong) ? lRoot.CompanyShort : lRoot.CompanyLong)
            : (string.IsNullOrWhiteSpace(CompanyLong) ? CompanyShort : CompanyLong);
    }
}

/// <summary>A person of a company in the central address book.</summary>
public partial class Employee
{
    public Employee()
    {
        EmployeeFunctions = new HashSet<EmployeeFunction>();
        EmployeeMailAddresses = new HashSet<EmployeeMailAddress>();
        EmployeeTelephones = new HashSet<EmployeeTelephone>();
    }

    public int EmployeeID { get; set; }
    /// <summary>
    /// Unlike the project copy, a central person always has a non-nullable company ID.
    /// </summary>
    public int CompanyID { get; set; }
    public int? DepartmentID { get; set; }
    public string EmployeeShort { get; set; }
    public string EmployeeLongName { get; set; }
    public bool EmployeeIsDisabled { get; set; }

    public virtual Company Company { get; set; }
    public virtual Department Department { get; set; }
    public virtual ICollection<EmployeeFunction> EmployeeFunctions { get; set; }
    public virtual ICollection<EmployeeMailAddress> EmployeeMailAddresses { get; set; }
    public virtual ICollection<EmployeeTelephone> EmployeeTelephones { get; set; }

    /// <summary>
    /// This returns the first function marked IsDefault, or null if none is marked. The collection
    /// is a HashSet, so if several are marked, which one comes first is not defined here.
    /// </summary>
    public EmployeeFunction EmployeeDefaultFunction => EmployeeFunctions?.FirstOrDefault(s => s.IsDefault);
    /// <summary>
    /// Gives an empty string when no department is loaded or the department has no name.
    /// </summary>
    public string EmployeeDepartment => Department?.DepartmentName ?? string.Empty;
}

/// <summary>A person as taken into a project.</summary>
public partial class EmployeeProjectData
{
    public EmployeeProjectData()
    {
        EmployeeProjectDataFunctions = new HashSet<EmployeeProjectDataFunction>();
        EmployeeProjectDataMailAddresses = new HashSet<EmployeeProjectDataMailAddress>();
        EmployeeProjectDataTelephones = new HashSet<EmployeeProjectDataTelephone>();
    }

    public int EmployeeProjectDataID { get; set; }
    public int CompanyProjectDataID { get; set; }
    /// <summary>
    /// The ID is nullable because a project person may have no central record. In that case the
    /// fallbacks below yield null for mail addresses and telephones.
    /// </summary>
    public int? EmployeeID { get; set; }
    public int? DepartmentID { get; set; }
    public string EmployeeShort { get; set; }
    public string EmployeeLongName { get; set; }
    /// <summary>0 male, 1 female, 2 neutral, 3 unknown.</summary>
    public int Gender { get; set; }
    public bool EmployeeIsDisabled { get; set; }
    public bool UseStandardEmployeeFunctions { get; set; }

    public virtual CompanyProjectData CompanyProjectData { get; set; }
    public virtual Employee Employee { get; set; }
    public virtual Department Department { get; set; }
    public virtual ICollection<EmployeeProjectDataFunction> EmployeeProjectDataFunctions { get; set; }
    public virtual ICollection<EmployeeProjectDataMailAddress> EmployeeProjectDataMailAddresses { get; set; }
    public virtual ICollection<EmployeeProjectDataTelephone> EmployeeProjectDataTelephones { get; set; }

    /// <summary>The project's own mail addresses, else those of the central person.</summary>
    public IEnumerable<MailAddress> EmployeeMailAddresses => EmployeeProjectDataMailAddresses?.Any() == true ? EmployeeProjectDataMailAddresses : Employee?.EmployeeMailAddresses;
    /// <summary>The project's own telephones, else those of the central person.</summary>
    public IEnumerable<Telephone> EmployeeTelephones => EmployeeProjectDataTelephones?.Any() == true ? EmployeeProjectDataTelephones : Employee?.EmployeeTelephones;
    /// <summary>The project's own functions, else those of the central person.</summary>
    public IEnumerable<FunctionAssignment> EmployeeFunctions => EmployeeProjectDataFunctions?.Any() == true ? EmployeeProjectDataFunctions : Employee?.EmployeeFunctions ?? new HashSet<EmployeeFunction>();
    public string EmployeeDepartment => Department?.DepartmentName ?? string.Empty;
}

/// <summary>A group of project persons that can be involved as a whole.</summary>
public partial class EmployeeProjectDataGroup
{
    public int EmployeeProjectDataGroupID { get; set; }
    public string GroupName { get; set; }
    public bool IsAllEmployeeProjectData { get; set; }
    public bool IsAllParticipants { get; set; }
}

public partial class Department
{
    public int DepartmentID { get; set; }
    public string DepartmentName { get; set; }
}

public partial class Function
{
    public int FunctionID { get; set; }
    public string FunctionShort { get; set; }
    public string FunctionLong { get; set; }
}

/// <summary>The common part of the functions of companies and persons (central or in a project).</summary>
public abstract class FunctionAssignment
{
    /// <summary>
    /// FunctionID is the stored key. The text properties below read the Function navigation and
    /// give null when it is not loaded.
    /// </summary>
    public int FunctionID { get; set; }
    public bool IsDefault { get; set; }

    public virtual Function Function { get; set; }

    public string FunctionShort => Function?.FunctionShort;
    public string FunctionLong => Function?.FunctionLong;
    public string FunctionComplete => Text.Join(Function?.FunctionShort, Function?.FunctionLong);
}

public partial class CompanyFunction : FunctionAssignment
{
    /// <summary>
    /// Each of the four function subclasses adds only its own key and owner ID. IsDefault and the
    /// function link come from FunctionAssignment.
    /// </summary>
    public int CompanyFunctionID { get; set; }
    public int CompanyID { get; set; }
}

public partial class EmployeeFunction : FunctionAssignment
{
    public int EmployeeFunctionID { get; set; }
    public int EmployeeID { get; set; }
}

public partial class CompanyProjectDataFunction : FunctionAssignment
{
    public int CompanyProjectDataFunctionID { get; set; }
    public int CompanyProjectDataID { get; set; }
}

public partial class EmployeeProjectDataFunction : FunctionAssignment
{
    public int EmployeeProjectDataFunctionID { get; set; }
    public int EmployeeProjectDataID { get; set; }
}

/// <summary>The common part of the telephone numbers of companies and persons.</summary>
public abstract class Telephone
{
    public bool IsDefault { get; set; }
    /// <summary>
    /// This defaults to Phone (0) when not set.
    /// </summary>
    public PhoneNumberType Type { get; set; }
    public string Number { get; set; }
}

/// <summary>The common part of the mail addresses of companies and persons.</summary>
public abstract class MailAddress
{
    public bool IsDefault { get; set; }
    public string Address { get; set; }
}

public partial class CompanyTelephone : Telephone
{
    public int CompanyTelephoneID { get; set; }
    public int CompanyID { get; set; }
}

public partial class EmployeeTelephone : Telephone
{
    public int EmployeeTelephoneID { get; set; }
    public int EmployeeID { get; set; }
}

public partial class CompanyProjectDataTelephone : Telephone
{
    public int CompanyProjectDataTelephoneID { get; set; }
    public int CompanyProjectDataID { get; set; }
}

public partial class EmployeeProjectDataTelephone : Telephone
{
    public int EmployeeProjectDataTelephoneID { get; set; }
    public int EmployeeProjectDataID { get; set; }
}

public partial class CompanyMailAddress : MailAddress
{
    public int CompanyMailAddressID { get; set; }
    public int CompanyID { get; set; }
}

public partial class EmployeeMailAddress : MailAddress
{
    public int EmployeeMailAddressID { get; set; }
    public int EmployeeID { get; set; }
}

public partial class CompanyProjectDataMailAddress : MailAddress
{
    public int CompanyProjectDataMailAddressID { get; set; }
    public int CompanyProjectDataID { get; set; }
}

public partial class EmployeeProjectDataMailAddress : MailAddress
{
    public int EmployeeProjectDataMailAddressID { get; set; }
    public int EmployeeProjectDataID { get; set; }
}

internal static class Address
{
    /// <summary>
    /// A null or whitespace code gives an empty string. Otherwise the localized name is returned,
    /// or the code unchanged when the lookup returns null; for example, an unknown code XY stays
    /// XY.
    /// </summary>
    public static string CountryName(string aCode) => string.IsNullOrWhiteSpace(aCode) ? string.Empty : ProLocalization.GetCountryNameByCode(aCode) ?? aCode;
}

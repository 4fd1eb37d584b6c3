/*
 * Declares the Entity Framework database context with one DbSet per table. Alongside it,
 * CurrentState creates a context and holds a debug switch for hyphenation, and Workspace is an
 * empty class. Code opens a context either with new Entities() or with GetDefaultEntities, which
 * also sets proxy creation from its argument. Whoever creates a context owns it and must dispose
 * it.
 */
using System.Data.Entity;

namespace Gartetix.GartetixX.Data;

/// <summary>
/// The product's database context (database first): one set per table, named as the code uses them.
/// </summary>
public partial class Entities : DbContext
{
    /// <summary>
    /// The name= form makes Entity Framework take the connection string named Entities from the
    /// application configuration. If no such entry exists, creating the context fails instead of
    /// falling back to a database chosen by convention.
    /// </summary>
    public Entities()
        : base("name=Entities")
    {
    }

    /// <summary>
    /// DbContext fills each public settable DbSet property while the context is being constructed.
    /// Because the properties are virtual, a derived context can override them.
    /// </summary>
    public virtual DbSet<Agenda> Agendas { get; set; }
    public virtual DbSet<AgendaProjectData> AgendaProjectDatas { get; set; }
    public virtual DbSet<AgendaTextBlock> AgendaTextBlocks { get; set; }
    public virtual DbSet<Attribute> Attributes { get; set; }
    public virtual DbSet<AttributeOption> AttributeOptions { get; set; }
    public virtual DbSet<BinaryDocument> BinaryDocuments { get; set; }
    public virtual DbSet<BinaryImage> BinaryImages { get; set; }
    public virtual DbSet<Chapter> Chapters { get; set; }
    public virtual DbSet<Company> Companies { get; set; }
    public virtual DbSet<CompanyFunction> CompanyFunctions { get; set; }
    public virtual DbSet<CompanyMailAddress> CompanyMailAddresses { get; set; }
    public virtual DbSet<CompanyTelephone> CompanyTelephones { get; set; }
    /// <summary>
    /// Not every property name is the plural of its entity. CompanyProjectData,
    /// EmployeeProjectData, ReportItemStatus, ReportStatus, TaskItemStatus, TemplateHeaderFooter,
    /// TemplateInvolved and TemplateReportCoreData are singular, so queries must use the names
    /// exactly as declared here.
    /// </summary>
    public virtual DbSet<CompanyProjectData> CompanyProjectData { get; set; }
    public virtual DbSet<CompanyProjectDataFunction> CompanyProjectDataFunctions { get; set; }
    public virtual DbSet<CompanyProjectDataMailAddress> CompanyProjectDataMailAddresses { get; set; }
    public virtual DbSet<CompanyProjectDataTelephone> CompanyProjectDataTelephones { get; set; }
    public virtual DbSet<Department> Departments { get; set; }
    public virtual DbSet<DocumentTag> DocumentTags { get; set; }
    public virtual DbSet<Employee> Employees { get; set; }
    public virtual DbSet<EmployeeFunction> EmployeeFunctions { get; set; }
    public virtual DbSet<EmployeeMailAddress> EmployeeMailAddresses { get; set; }
    public virtual DbSet<EmployeeTelephone> EmployeeTelephones { get; set; }
    public virtual DbSet<EmployeeProjectData> EmployeeProjectData { get; set; }
    public virtual DbSet<EmployeeProjectDataFunction> EmployeeProjectDataFunctions { get; set; }
    public virtual DbSet<EmployeeProjectDataGroup> EmployeeProjectDataGroups { get; set; }
    public virtual DbSet<EmployeeProjectDataMailAddress> EmployeeProjectDataMailAddresses { get; set; }
    public virtual DbSet<EmployeeProjectDataTelephone> EmployeeProjectDataTelephones { get; set; }
    public virtual DbSet<Folder> Folders { get; set; }
    public virtual DbSet<Function> Functions { get; set; }
    /// <summary>
    /// Image is the data model's entity type from this namespace, not the drawing type. Code that
    /// also imports System.Drawing has to qualify one of the two.
    /// </summary>
    public virtual DbSet<Image> Images { get; set; }
    public virtual DbSet<ImageAttributeValue> ImageAttributeValues { get; set; }
    public virtual DbSet<ImageCollection> ImageCollections { get; set; }
    public virtual DbSet<InvolvedEntity> InvolvedEntities { get; set; }
    public virtual DbSet<ParticipantMailingItem> ParticipantMailingItems { get; set; }
    public virtual DbSet<Project> Projects { get; set; }
    public virtual DbSet<ProjectHeaderFooterImage> ProjectHeaderFooterImages { get; set; }
    public virtual DbSet<Report> Reports { get; set; }
    public virtual DbSet<ReportCollection> ReportCollections { get; set; }
    public virtual DbSet<ReportCollectionHeaderFooterImage> ReportCollectionHeaderFooterImages { get; set; }
    public virtual DbSet<ReportCollectionSetting> ReportCollectionSettings { get; set; }
    public virtual DbSet<ReportItem> ReportItems { get; set; }
    public virtual DbSet<ReportItemAttributeValue> ReportItemAttributeValues { get; set; }
    public virtual DbSet<ReportItemDocument> ReportItemDocuments { get; set; }
    public virtual DbSet<ReportItemImage> ReportItemImages { get; set; }
    public virtual DbSet<ReportItemStatus> ReportItemStatus { get; set; }
    public virtual DbSet<ReportStatus> ReportStatus { get; set; }
    public virtual DbSet<ReportTextBlock> ReportTextBlocks { get; set; }
    public virtual DbSet<SearchValue> SearchValues { get; set; }
    public virtual DbSet<TaskItem> TaskItems { get; set; }
    public virtual DbSet<TaskItemAttributeValue> TaskItemAttributeValues { get; set; }
    public virtual DbSet<TaskItemComment> TaskItemComments { get; set; }
    /// <summary>
    /// Two sets are named apart from their entity. TaskItemImage rows are reached through
    /// TaskImages, and TaskItemInvolvedEntity rows through TaskInvolveds.
    /// </summary>
    public virtual DbSet<TaskItemImage> TaskImages { get; set; }
    public virtual DbSet<TaskItemInvolvedEntity> TaskInvolveds { get; set; }
    public virtual DbSet<TaskItemPriority> TaskItemPriorities { get; set; }
    public virtual DbSet<TaskItemStatus> TaskItemStatus { get; set; }
    public virtual DbSet<TaskItemType> TaskItemTypes { get; set; }
    public virtual DbSet<TemplateChapter> TemplateChapters { get; set; }
    public virtual DbSet<TemplateControlDependency> TemplateControlDependencies { get; set; }
    public virtual DbSet<TemplateHeaderFooter> TemplateHeaderFooter { get; set; }
    public virtual DbSet<TemplateInvolved> TemplateInvolved { get; set; }
    public virtual DbSet<TemplateParticipant> TemplateParticipants { get; set; }
    public virtual DbSet<TemplateReportCoreData> TemplateReportCoreData { get; set; }
    public virtual DbSet<TemplateReportItem> TemplateReportItems { get; set; }
    public virtual DbSet<TemplateReportItemChain> TemplateReportItemChains { get; set; }
    public virtual DbSet<TextBlockTemplate> TextBlockTemplates { get; set; }
    public virtual DbSet<UserRightsProject> UserRightsProjects { get; set; }
}

public static partial class CurrentState
{
    /// <summary>Hyphenate XLSX output too (normally only PDF and RTF are hyphenated).</summary>
    public static bool Debug_AlwaysHyphenateXlsx { get; set; }

    /// <summary>
    /// A new context on the application's database (connection string "Entities"); the caller disposes it.
    /// </summary>
    public static Entities GetDefaultEntities(bool disableProxyCreation = true)
    {
        // Each call builds a fresh context, so two calls give two independent change trackers.
        // Entities loaded through one context are not tracked by the other.
        var lEntities = new Entities();
        // The parameter is inverted: the default true turns proxy creation off, and
        // GetDefaultEntities(false) turns it on. Without proxies, entities are plain instances and
        // virtual navigation properties are not lazily loaded. Such a property stays null, or as
        // the entity's constructor set it, unless the related rows are loaded into the same
        // context.
        lEntities.Configuration.ProxyCreationEnabled = !disableProxyCreation;
        return lEntities;
    }
}

/// <summary>The workspace of the main application (named by a using alias only).</summary>
public class Workspace
{
}

/*
 * Print layout templates: an abstract base holds the layout XML and two flags. Each template kind
 * derives from it, keeps its own key column and exposes that key through the abstract TemplateID,
 * so code can treat templates alike. TemplateID is get-only and is not mapped. The
 * report-core-data template owns its control dependencies. A report-item chain owns the item
 * templates and involved templates that point back to it through a nullable chain id.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Gartetix.GartetixX.Data;

/// <summary>A print layout template; TemplateXML holds the layout.</summary>
public abstract class TemplateXBase
{
    /// <summary>The template's own key.</summary>
    public abstract int TemplateID { get; }
    /// <summary>
    /// Holds the layout itself.
    /// </summary>
    public string TemplateXML { get; set; }
    public bool DefaultTemplate { get; set; }
    public bool Gartetix7Template { get; set; }
}

public partial class TemplateReportCoreData : TemplateXBase
{
    /// <summary>
    /// Starting with an empty set lets dependencies be added to a new template without a null
    /// check.
    /// </summary>
    public TemplateReportCoreData()
    {
        TemplateControlDependencies = new HashSet<TemplateControlDependency>();
    }

    public int TemplateReportCoreDataID { get; set; }
    /// <summary>
    /// Returns the same value as TemplateReportCoreDataID; it is not a separate column.
    /// </summary>
    public override int TemplateID => TemplateReportCoreDataID;

    public virtual ICollection<TemplateControlDependency> TemplateControlDependencies { get; set; }
}

/// <summary>How a control of the core data layout moves or grows with another (Dependee) one.</summary>
public partial class TemplateControlDependency
{
    /// <summary>
    /// Dependant and Dependee name two controls of the layout. Distance, MinWidth and MaxWidth are
    /// optional limits, where null means no value is set.
    /// </summary>
    public int TemplateControlDependencyID { get; set; }
    public int? TemplateReportCoreDataID { get; set; }
    public string Dependant { get; set; }
    public string Dependee { get; set; }
    /// <summary>
    /// The type decides how the dependant follows the dependee.
    /// </summary>
    public Gartetix7TemplateControlDependencyType DependancyType { get; set; }
    public double? Distance { get; set; }
    public double? MinWidth { get; set; }
    public double? MaxWidth { get; set; }
}

public partial class TemplateHeaderFooter : TemplateXBase
{
    /// <summary>
    /// Only this template type carries a non-mapped Fields value, filled for printing.
    /// </summary>
    public int TemplateHeaderFooterID { get; set; }
    public override int TemplateID => TemplateHeaderFooterID;

    /// <summary>The data row of the layout while printing.</summary>
    [NotMapped]
    public TemplateHeaderFooterFields Fields { get; set; }
}

public partial class TemplateChapter : TemplateXBase
{
    public int TemplateChapterID { get; set; }
    public override int TemplateID => TemplateChapterID;
}

public partial class TemplateParticipant : TemplateXBase
{
    public int TemplateParticipantID { get; set; }
    public override int TemplateID => TemplateParticipantID;
    /// <summary>
    /// One salutation text per gender value, including a case for unknown.
    /// </summary>
    public string Salutation_Male { get; set; }
    public string Salutation_Female { get; set; }
    public string Salutation_Neutral { get; set; }
    public string Salutation_Unknown { get; set; }
}

public partial class TemplateReportItemChain : TemplateXBase
{
    /// <summary>
    /// Both child sets start empty for a new chain.
    /// </summary>
    public TemplateReportItemChain()
    {
        TemplateInvolved = new HashSet<TemplateInvolved>();
        TemplateReportItem = new HashSet<TemplateReportItem>();
    }

    public int TemplateReportItemChainID { get; set; }
    public override int TemplateID => TemplateReportItemChainID;
    public string DefaultFontName { get; set; }
    /// <summary>
    /// Layout positions and width stored as floats; a new instance starts at 0.
    /// </summary>
    public float ContentWidth { get; set; }
    public float FirstColumnXLocation { get; set; }
    public float SecondColumnXLocation { get; set; }

    public virtual ICollection<TemplateInvolved> TemplateInvolved { get; set; }
    public virtual ICollection<TemplateReportItem> TemplateReportItem { get; set; }
}

public partial class TemplateReportItem : TemplateXBase
{
    public int TemplateReportItemID { get; set; }
    public override int TemplateID => TemplateReportItemID;
    /// <summary>
    /// Nullable, so an item template may belong to no chain; the navigation below pairs with it.
    /// </summary>
    public int? TemplateReportItemChainID { get; set; }
    public XRReportReportItemType Type { get; set; }

    public virtual TemplateReportItemChain TemplateReportItemChain { get; set; }
}

public partial class TemplateInvolved : TemplateXBase
{
    public int TemplateInvolvedID { get; set; }
    public override int TemplateID => TemplateInvolvedID;
    /// <summary>
    /// Links the template to a chain by id; this class has no navigation back to the chain, unlike
    /// TemplateReportItem.
    /// </summary>
    public int? TemplateReportItemChainID { get; set; }
    public XRReportReportItemType Type { get; set; }
    public string Salutation_Male { get; set; }
    public string Salutation_Female { get; set; }
    public string Salutation_Neutral { get; set; }
    public string Salutation_Unknown { get; set; }
}

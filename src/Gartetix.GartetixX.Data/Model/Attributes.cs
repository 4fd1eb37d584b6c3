/*
 * Models user-defined attributes, their selectable options, and the values that report items, task
 * items and images hold for them. An AttributeValue points to its Attribute and keeps free text in
 * Value or a chosen option in AttributeOptionID. The three subclasses add only their own key and
 * the key of their owner. Options and values carry an IsDeleted flag.
 */
namespace Gartetix.GartetixX.Data;

/// <summary>A user-defined attribute (field) of items, tasks and images.</summary>
public partial class Attribute
{
    public Attribute()
    {
        // Starts with an empty set, so options can be added to a new attribute without a null
        // check.
        AttributeOptions = new HashSet<AttributeOption>();
    }

    public int AttributeID { get; set; }
    public string AttributeShort { get; set; }
    public string AttributeLong { get; set; }
    public string PrintedName { get; set; }
    public AttributeDataType AttributeDataType { get; set; }
    public bool PrintAttributeShort { get; set; }
    public bool PrintAttributeLong { get; set; }
    public bool PrintOptionShort { get; set; }
    public bool PrintOptionLong { get; set; }

    public virtual ICollection<AttributeOption> AttributeOptions { get; set; }
}

public partial class AttributeOption
{
    public int AttributeOptionID { get; set; }
    public int AttributeID { get; set; }
    public string AttributeOptionShort { get; set; }
    public string AttributeOptionLong { get; set; }
    public bool IsDeleted { get; set; }

    public string AttributeOptionComplete => Text.Join(AttributeOptionShort, AttributeOptionLong);
}

/// <summary>The value of an attribute (text, or an option id) for an item, a task or an image.</summary>
public abstract class AttributeValue
{
    public int AttributeID { get; set; }
    /// <summary>
    /// Nullable: left null when the value is free text in Value.
    /// </summary>
    public int? AttributeOptionID { get; set; }
    public string Value { get; set; }
    public bool IsDeleted { get; set; }

    public virtual Attribute Attribute { get; set; }
}

public partial class ReportItemAttributeValue : AttributeValue
{
    public int ReportItemAttributeValueID { get; set; }
    public int ReportItemID { get; set; }
}

public partial class TaskItemAttributeValue : AttributeValue
{
    public int TaskItemAttributeValueID { get; set; }
    public int TaskItemID { get; set; }
}

public partial class ImageAttributeValue : AttributeValue
{
    public int ImageAttributeValueID { get; set; }
    public int ImageID { get; set; }
}

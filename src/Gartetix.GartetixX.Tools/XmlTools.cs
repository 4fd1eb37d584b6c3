/*
 * Writes a tree of XmlNodeTemplate objects as an XML file. CreateXmlFile puts the converted top
 * nodes under one root element and saves them with a UTF-8 declaration. ToElement converts each
 * node recursively, adding its attributes, then its text, then its sub-nodes. Every element and
 * attribute name goes through ToName.
 */
using System.Xml.Linq;

namespace Gartetix.GartetixX.Tools;

/// <summary>
/// An XML element to be written by XmlTools.CreateXmlFile.
/// </summary>
public class XmlNodeTemplate
{
    public XmlNodeTemplate()
    {
    }

    public XmlNodeTemplate(string aName, string aValue, List<Tuple<string, string>> aAttributes, List<XmlNodeTemplate> aSubNodes)
    {
        Name = aName;
        Value = aValue;
        Attributes = aAttributes;
        SubNodes = aSubNodes;
    }

    public string Name { get; set; }

    public string Value { get; set; }

    public List<Tuple<string, string>> Attributes { get; set; }

    public List<XmlNodeTemplate> SubNodes { get; set; }
}

public static class XmlTools
{
    /// <summary>
    /// Writes the nodes under a root element to a UTF-8 XML file; names that are no valid XML names are sanitized.
    /// </summary>
    public static void CreateXmlFile(string aRootName, List<XmlNodeTemplate> aNodes, string aFileName)
    {
        // A blank root name becomes "Root". A null aNodes gives an empty root, since XElement
        // skips null content.
        var lRoot = new XElement(ToName(string.IsNullOrWhiteSpace(aRootName) ? "Root" : aRootName), aNodes?.Select(ToElement));
        new XDocument(new XDeclaration("1.0", "utf-8", null), lRoot).Save(aFileName);
    }

    private static XElement ToElement(XmlNodeTemplate aNode)
    {
        var lElement = new XElement(ToName(aNode.Name));
        foreach (Tuple<string, string> lAttribute in aNode.Attributes ?? new List<Tuple<string, string>>())
        {
            // A null value drops the attribute. Names that sanitize to the same name keep only the
            // last value.
            lElement.SetAttributeValue(ToName(lAttribute.Item1), lAttribute.Item2);
        }

        if (!string.IsNullOrEmpty(aNode.Value))
        {
            lElement.Add(aNode.Value);
        }

        lElement.Add(aNode.SubNodes?.Select(ToElement));
        return lElement;
    }

    private static string ToName(string aName)
    {
        // Only an invalid name is changed: "1 item" becomes "1_item", then "_1_item", because a
        // digit cannot start a name.
        return StringTools.CheckForValidXmlString(aName) ? aName : StringTools.SanitizeXmlString(aName);
    }
}

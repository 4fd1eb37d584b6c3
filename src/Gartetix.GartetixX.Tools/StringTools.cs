using System.Text;
using System.Xml;

namespace Gartetix.GartetixX.Tools;

public static class StringTools
{
    /// <summary>
    /// Replaces each macro (Item1, e.g. "&lt;&lt;ProjectShort&gt;&gt;"; a bare name gets the brackets) by its text (Item2).
    /// </summary>
    public static string ExchangeMacroForText(List<Tuple<string, string>> aMacros, string aText)
    {
        if (string.IsNullOrEmpty(aText) || aMacros == null)
        {
            return aText;
        }

        foreach (Tuple<string, string> lMacro in aMacros.Where(s => !string.IsNullOrEmpty(s?.Item1)))
        {
            string lKey = lMacro.Item1.StartsWith("<<") ? lMacro.Item1 : "<<" + lMacro.Item1 + ">>";
            aText = aText.Replace(lKey, lMacro.Item2 ?? string.Empty);
        }

        return aText;
    }

    /// <summary>
    /// True when the text can be used as an XML element name.
    /// </summary>
    public static bool CheckForValidXmlString(string aText)
    {
        try
        {
            XmlConvert.VerifyNCName(aText);
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Makes an XML element name of the text: invalid characters become "_", a name that cannot start as it does gets a leading "_".
    /// </summary>
    public static string SanitizeXmlString(string aText)
    {
        if (string.IsNullOrEmpty(aText))
        {
            return "_";
        }

        var lName = new StringBuilder();
        foreach (char lChar in aText)
        {
            lName.Append(XmlConvert.IsNCNameChar(lChar) ? lChar : '_');
        }

        return XmlConvert.IsStartNCNameChar(lName[0]) ? lName.ToString() : "_" + lName;
    }
}

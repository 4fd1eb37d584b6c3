using System.Text.RegularExpressions;

namespace Gartetix.GartetixX.Tools;

public static class RichtextConverter
{
    /// <summary>
    /// True when the (RTF) text contains a macro such as &lt;&lt;ProjectShort&gt;&gt;.
    /// </summary>
    public static bool CheckRtfTextForVariables(string aRtf)
    {
        return !string.IsNullOrEmpty(aRtf) && Regex.IsMatch(aRtf, "<<[^<>]+>>");
    }
}

using System.ComponentModel;
using System.Globalization;

namespace Gartetix.GartetixX.Data;

public static class EnumHelper
{
    /// <summary>
    /// The [Description] text of an enum value, else its name. The descriptions are not translated, so the culture does not change the result.
    /// </summary>
    public static string GetDescription(Enum aValue, CultureInfo aCulture)
    {
        var lAttribute = (DescriptionAttribute)aValue.GetType().GetField(aValue.ToString())?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();
        return lAttribute?.Description ?? aValue.ToString();
    }
}

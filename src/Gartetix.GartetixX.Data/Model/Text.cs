using System.Globalization;

namespace Gartetix.GartetixX.Data;

/// <summary>Small text helpers of the entities' computed members.</summary>
internal static class Text
{
    /// <summary>The non-empty parts joined by a blank ("short long").</summary>
    public static string Join(params string[] aParts) => string.Join(" ", aParts.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));

    /// <summary>Comma-separated ids ("12,13"); nothing for an empty text.</summary>
    public static List<int> ParseIds(string aIds) => string.IsNullOrWhiteSpace(aIds)
        ? new List<int>()
        : aIds.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Select(s => int.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToList();

    public static string ShortDate(DateTime? aDate, CultureInfo aCulture = null) => aDate?.ToString("d", aCulture ?? CultureInfo.CurrentCulture) ?? string.Empty;

    public static string ShortTime(DateTime? aDate, CultureInfo aCulture = null) => aDate?.ToString("t", aCulture ?? CultureInfo.CurrentCulture) ?? string.Empty;
}

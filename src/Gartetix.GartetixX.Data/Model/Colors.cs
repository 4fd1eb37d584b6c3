using System.Drawing;

namespace Gartetix.GartetixX.Data;

/// <summary>Colours are stored as ARGB integers; none stored is Color.Empty.</summary>
internal static class Colors
{
    public static Color From(int? aArgb) => aArgb.HasValue ? Color.FromArgb(aArgb.Value) : Color.Empty;
}

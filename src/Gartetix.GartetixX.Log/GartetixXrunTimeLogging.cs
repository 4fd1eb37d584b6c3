namespace Gartetix.GartetixX.Log;

/// <summary>
/// Run time logging of the main application; this module only names it in a using alias.
/// </summary>
public static class GartetixXrunTimeLogging
{
}

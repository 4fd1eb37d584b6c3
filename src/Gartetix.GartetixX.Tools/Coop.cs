namespace Gartetix.GartetixX.Coop;

/// <summary>
/// Shared state of the cooperating applications; the main application sets it.
/// </summary>
public class Coop
{
    public static Coop Instance { get; } = new Coop();

    public int GartetixXDatabaseType { get; set; }
}

using System.Windows.Forms;

namespace Gartetix.GartetixX.Data;

/// <summary>
/// Static and unassigned by default, so it is null until set.
/// </summary>
public static class GartetixDefs
{
    /// <summary>
    /// The main window of the application (owner of notifications); the main application sets it.
    /// </summary>
    public static Form MainForm { get; set; }
}

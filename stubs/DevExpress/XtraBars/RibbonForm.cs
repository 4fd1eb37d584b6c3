// Stand-in for DevExpress.XtraBars (not available here): plain working behaviour for this module's calls.
namespace DevExpress.XtraBars.Ribbon;

public enum RibbonVisibility
{
    Auto,
    Visible,
    Hidden
}

public class RibbonForm : DevExpress.XtraEditors.XtraForm
{
    public RibbonVisibility RibbonVisibility { get; set; }
}

// Stand-in for DevExpress.XtraEditors (not available here): plain working behaviour for this module's calls.
namespace DevExpress.XtraEditors;

public class XtraForm : System.Windows.Forms.Form { }

// Stand-in for DevExpress XtraPrinting.Drawing (not available here): plain working behaviour for this module's calls.
using System.Drawing;

namespace DevExpress.XtraPrinting.Drawing;

public class ImageSource
{
    public ImageSource(string aImageType, string aData)
    {
        try
        {
            Image = System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(aData)));
        }
        catch (Exception)
        {
            Image = null;
        }
    }

    public Image Image { get; }
}

// Stand-in for DevExpress.Utils (not available here): plain working behaviour for this module's calls.
using System.Drawing;

namespace DevExpress.Utils;

public struct PointFloat
{
    public PointFloat(float aX, float aY)
    {
        X = aX;
        Y = aY;
    }

    public float X { get; set; }
    public float Y { get; set; }

    public static implicit operator PointF(PointFloat aPoint) => new PointF(aPoint.X, aPoint.Y);

    public static implicit operator PointFloat(PointF aPoint) => new PointFloat(aPoint.X, aPoint.Y);
}

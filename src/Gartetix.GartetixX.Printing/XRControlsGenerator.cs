using System;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

namespace Gartetix.GartetixX.Printing;

/// <summary>
/// Creates the XR controls the subreports build at runtime. Geometry is in tenths of a millimeter (254 dpi).
/// </summary>
public static class XRControlsGenerator
{
    private const float Dpi = 254F;

    /// <summary>
    /// A label that grows with its text. A height of 0 or less gives the height of one line in the label's font.
    /// A tag names the data member the label shows per row.
    /// </summary>
    public static XRLabel CreateXRLabel(string text, TextAlignment alignment, float locationfX, float locationfY, float widthf, PaddingInfo padding, float height, string tag = "")
    {
        var lLabel = new XRLabel
        {
            Dpi = Dpi,
            Text = text ?? string.Empty,
            TextAlignment = alignment,
            Padding = padding,
            Multiline = true,
            WordWrap = true,
            CanGrow = true,
            LocationF = new PointF(locationfX, locationfY),
            WidthF = widthf,
            Tag = tag
        };
        lLabel.HeightF = height > 0 ? height : GetLineHeight(lLabel);
        if (!string.IsNullOrEmpty(tag))
        {
            lLabel.ExpressionBindings.Add(new ExpressionBinding("BeforePrint", "Text", "[" + tag + "]"));
        }
        return lLabel;
    }

    /// <summary>
    /// A picture box of the image's print size (mm), scaled down to fit into the given width, at (0, y).
    /// </summary>
    public static XRPictureBox CreateXRPicture(Image aImage, double aWidthInMM, double aHeightInMM, float aMaxWidth, float aLocationY = 0F, ImageSizeMode aSizing = ImageSizeMode.Squeeze, bool aKeepAspectRatio = true, bool aFitIntoWidth = true)
    {
        float lWidth = (float)(aWidthInMM * 10D);
        float lHeight = (float)(aHeightInMM * 10D);
        if (aFitIntoWidth && aMaxWidth > 0 && lWidth > aMaxWidth)
        {
            if (aKeepAspectRatio && lWidth > 0)
            {
                lHeight = lHeight * aMaxWidth / lWidth;
            }
            lWidth = aMaxWidth;
        }

        return new XRPictureBox
        {
            Dpi = Dpi,
            Image = aImage,
            Sizing = aSizing,
            ImageAlignment = ImageAlignment.MiddleCenter,
            CanGrow = false,
            LocationF = new PointF(0F, aLocationY),
            SizeF = new SizeF(lWidth, lHeight)
        };
    }

    /// <summary>
    /// A table of equally weighted rows and cells, all with the given alignment and borders.
    /// </summary>
    public static XRTable CreateXRTable(int aRowCount, int aColumnCount, TextAlignment aAlignment, BorderSide aBorders, float aBorderWidth)
    {
        var lTable = new XRTable
        {
            Dpi = Dpi,
            Borders = aBorders,
            BorderWidth = aBorderWidth,
            TextAlignment = aAlignment,
            Padding = new PaddingInfo(0, 0, 0, 0, Dpi)
        };
        for (int lRowIndex = 0; lRowIndex < aRowCount; lRowIndex++)
        {
            var lRow = new XRTableRow { Dpi = Dpi, Weight = 1D };
            for (int lColumnIndex = 0; lColumnIndex < aColumnCount; lColumnIndex++)
            {
                lRow.Cells.Add(new XRTableCell
                {
                    Dpi = Dpi,
                    Weight = 1D,
                    Text = string.Empty,
                    TextAlignment = aAlignment,
                    Borders = aBorders,
                    BorderWidth = aBorderWidth,
                    Multiline = true,
                    CanGrow = true,
                    Padding = new PaddingInfo(5, 5, 0, 0, Dpi)
                });
            }
            lTable.Rows.Add(lRow);
        }
        lTable.HeightF = Math.Max(aRowCount, 0) * GetLineHeight(lTable);
        return lTable;
    }

    public static XRPanel CreateXRPanel(float aLocationX, float aLocationY, float aWidth, float aHeight)
    {
        return new XRPanel
        {
            Dpi = Dpi,
            LocationF = new PointF(aLocationX, aLocationY),
            SizeF = new SizeF(aWidth, aHeight),
            Padding = new PaddingInfo(0, 0, 0, 0, Dpi)
        };
    }

    private static float GetLineHeight(XRControl aControl)
    {
        return aControl.Font.SizeInPoints / 72F * aControl.Dpi * 1.2F + aControl.Padding.Top + aControl.Padding.Bottom;
    }
}

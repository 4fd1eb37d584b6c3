// Stand-in for DevExpress XtraReports (not available here): runs a report into a plain vertical flow of pages.
using System.Drawing;
using DevExpress.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraRichEdit;

namespace DevExpress.XtraReports.UI;

internal sealed class ReportEngine
{
    private sealed class Block
    {
        public readonly List<PrintItem> Items = new();
        public readonly List<float> Breaks = new();
        public float Height;

        public void Append(Block aOther, float aX, float aY)
        {
            if (aOther == null)
            {
                return;
            }
            Items.AddRange(aOther.Items.Select(i => i.Moved(aX, aY)));
            Breaks.AddRange(aOther.Breaks.Select(b => b + aY));
        }

        public void Stack(Block aOther)
        {
            var lTop = Height;
            Append(aOther, 0, lTop);
            Height = lTop + (aOther?.Height ?? 0);
        }
    }

    private readonly HashSet<XtraReport> _running = new();
    private Block _reportHeader;

    private static float Pt(float aValue, float aDpi) => aValue * 72F / (aDpi > 0 ? aDpi : 100F);

    public static PrintedDocument Run(XtraReport aReport) => new ReportEngine().Paginate(aReport);

    private PrintedDocument Paginate(XtraReport aReport)
    {
        var lDpi = aReport.Dpi;
        var lDocument = new PrintedDocument { Width = Pt(aReport.PageWidth, lDpi), Height = Pt(aReport.PageHeight, lDpi) };
        var lMargins = aReport.Margins ?? new DXMargins(100, 100, 100, 100);
        float lTop = Pt(lMargins.Top, lDpi), lBottom = lDocument.Height - Pt(lMargins.Bottom, lDpi), lLeft = Pt(lMargins.Left, lDpi);
        var lBody = RunReport(aReport, out var lRows, true);
        var lItems = lBody?.Items.OrderBy(i => i.Y).ToList() ?? new List<PrintItem>();
        var lBreaks = lBody?.Breaks.OrderBy(b => b).ToList() ?? new List<float>();
        PrintPage lPage = null;
        float lOffset = 0, lBodyTop = lTop, lLimit = lBottom;
        var lPlaced = false;
        void NewPage(int aRow)
        {
            lPage = new PrintPage();
            lDocument.Pages.Add(lPage);
            lPlaced = false;
            aReport._rows = lRows;
            aReport._rowIndex = aRow < 0 ? 0 : aRow;
            var lHeader = RenderBand(aReport.Bands[BandKind.PageHeader]);
            var lFooter = RenderBand(aReport.Bands[BandKind.PageFooter]);
            Place(lPage, RenderBand(aReport.Bands[BandKind.TopMargin]), lLeft, 0);
            var lFirst = _reportHeader;
            _reportHeader = null;
            Place(lPage, lFirst, lLeft, lTop);
            Place(lPage, lHeader, lLeft, lTop + (lFirst?.Height ?? 0));
            lBodyTop = lTop + (lFirst?.Height ?? 0) + (lHeader?.Height ?? 0);
            lLimit = lBottom - (lFooter?.Height ?? 0);
            Place(lPage, lFooter, lLeft, lLimit);
            Place(lPage, RenderBand(aReport.Bands[BandKind.BottomMargin]), lLeft, lBottom);
            aReport._rows = null;
        }
        NewPage(lItems.FirstOrDefault()?.Row ?? 0);
        lOffset = lBodyTop;
        var lBreakIndex = 0;
        foreach (var lItem in lItems)
        {
            while (lBreakIndex < lBreaks.Count && lBreaks[lBreakIndex] <= lItem.Y + 0.01F)
            {
                if (lPlaced)
                {
                    NewPage(lItem.Row);
                }
                lOffset = lBodyTop - lBreaks[lBreakIndex++];
            }
            var lY = lOffset + lItem.Y;
            if (lY + lItem.H > lLimit + 0.5F && lPlaced)
            {
                NewPage(lItem.Row);
                lOffset = lBodyTop - lItem.Y;
                lY = lBodyTop;
            }
            lPage.Items.Add(lItem.Moved(lLeft, lY - lItem.Y));
            lPlaced = true;
        }
        for (var p = 0; p < lDocument.Pages.Count; p++)
        {
            foreach (var lItem in lDocument.Pages[p].Items.Where(i => i.PageInfo != null))
            {
                lItem.Text = string.Format(lItem.PageInfo, p + 1, lDocument.Pages.Count);
            }
        }
        if (aReport.DrawWatermark && (aReport.Watermark.Image ?? aReport.Watermark.ImageSource?.Image) is { } lImage)
        {
            foreach (var lWatermarkPage in lDocument.Pages)
            {
                lWatermarkPage.Items.Insert(0, new PrintItem { X = lLeft, Y = lTop, W = lDocument.Width - lLeft - Pt(lMargins.Right, lDpi), H = 1, Image = lImage });
            }
        }
        return lDocument;
    }

    private static void Place(PrintPage aPage, Block aBlock, float aX, float aY)
    {
        if (aBlock != null)
        {
            aPage.Items.AddRange(aBlock.Items.Select(i => i.Moved(aX, aY)));
        }
    }

    private Block RunReport(XtraReportBase aReport, out List<object> aRows, bool aTop = false)
    {
        aRows = null;
        if (aReport == null || aReport is XtraReport lRoot && !_running.Add(lRoot))
        {
            return null;
        }
        try
        {
            aReport._rows = null;
            if (!aReport.RaiseBeforePrint() || !aReport.Visible)
            {
                return null;
            }
            var lRows = aRows = ReportData.Rows(aReport).ToList();
            var lBlock = new Block();
            aReport._rows = lRows;
            aReport._rowIndex = 0;
            var lReportHeader = RenderBand(aReport.Bands[BandKind.ReportHeader]);
            if (aTop)
            {
                _reportHeader = lReportHeader;
            }
            else
            {
                lBlock.Stack(lReportHeader);
                lBlock.Stack(RenderBand(aReport.Bands[BandKind.PageHeader]));
            }
            var lDetail = aReport.Bands[BandKind.Detail];
            for (var i = 0; i < lRows.Count; i++)
            {
                aReport._rows = lRows;
                aReport._rowIndex = i;
                var lRowBlock = new Block();
                if (lDetail != null && (lDetail.PageBreak == PageBreak.BeforeBand || lDetail.PageBreak == PageBreak.BeforeBandExceptFirstEntry && i > 0))
                {
                    lRowBlock.Breaks.Add(0);
                }
                lRowBlock.Stack(RenderBand(lDetail));
                if (lDetail != null && (lDetail.PageBreak == PageBreak.AfterBand || lDetail.PageBreak == PageBreak.AfterBandExceptLastEntry && i < lRows.Count - 1))
                {
                    lRowBlock.Breaks.Add(lRowBlock.Height);
                }
                foreach (var lDetailReport in aReport.Bands.OfType<DetailReportBand>().OrderBy(d => d.Level).ToList())
                {
                    var lSub = RunReport(lDetailReport, out _);
                    if (lSub != null && lDetailReport.PageBreak == PageBreak.BeforeBand)
                    {
                        lSub.Breaks.Insert(0, 0);
                    }
                    lRowBlock.Stack(lSub);
                }
                foreach (var lItem in lRowBlock.Items.Where(r => aTop))
                {
                    lItem.Row = i;
                }
                lBlock.Stack(lRowBlock);
            }
            aReport._rows = lRows;
            aReport._rowIndex = Math.Max(0, lRows.Count - 1);
            lBlock.Stack(RenderBand(aReport.Bands[BandKind.ReportFooter]));
            if (!aTop)
            {
                lBlock.Stack(RenderBand(aReport.Bands[BandKind.PageFooter]));
            }
            return lBlock;
        }
        finally
        {
            aReport._rows = null;
            if (aReport is XtraReport lReport)
            {
                _running.Remove(lReport);
            }
        }
    }

    private Block RenderBand(Band aBand)
    {
        if (aBand == null || !aBand.Visible || !aBand.RaiseBeforePrint() || !aBand.Visible)
        {
            return null;
        }
        var lBlock = RenderChildren(aBand, 0);
        lBlock.Height = Math.Max(lBlock.Height, Pt(aBand.HeightF, aBand.Dpi));
        return lBlock;
    }

    private Block RenderChildren(XRControl aContainer, float aMinHeight)
    {
        var lBlock = new Block();
        var lDone = new List<(float Top, float Bottom, float Delta)>();
        var lRendered = aContainer._children.Where(c => c is not Band).ToList().Select(c => (Control: c, Result: Render(c))).ToList();
        var lResults = lRendered.Select(r => (r.Control, Top: Pt(r.Control.LocationF.Y, r.Control.Dpi), r.Result)).OrderBy(r => r.Top).ToList();
        foreach (var (lControl, lTop, lResult) in lResults)
        {
            var lHeight = Pt(lControl.HeightF, lControl.Dpi);
            var lShift = lDone.Where(d => d.Bottom <= lTop + 0.5F).Select(d => d.Delta).DefaultIfEmpty(0F).Max();
            if (lResult == null)
            {
                lDone.Add((lTop, lTop + lHeight, aContainer.CanShrink ? lShift - lHeight : lShift));
                continue;
            }
            var lY = lTop + lShift;
            lBlock.Append(lResult, Pt(lControl.LocationF.X, lControl.Dpi), lY);
            lDone.Add((lTop, lTop + lHeight, lY + lResult.Height - (lTop + lHeight)));
            lBlock.Height = Math.Max(lBlock.Height, lY + lResult.Height);
        }
        lBlock.Height = Math.Max(lBlock.Height, aMinHeight);
        return lBlock;
    }

    private Block Render(XRControl aControl)
    {
        ApplyBindings(aControl);
        if (!aControl.RaiseBeforePrint() || !aControl.Visible)
        {
            return null;
        }
        var lDpi = aControl.Dpi;
        float lWidth = Pt(aControl.WidthF, lDpi), lHeight = Pt(aControl.HeightF, lDpi);
        var lBlock = new Block { Height = lHeight };
        var lItem = NewItem(aControl, lWidth, lHeight);
        switch (aControl)
        {
            case XRPageBreak:
                lBlock.Breaks.Add(0);
                lBlock.Height = 0;
                return lBlock;
            case XRSubreport lSubreport:
                var lSource = lSubreport.ReportSource;
                if (lSource != null)
                {
                    lSource.MasterReport ??= aControl.RootReport;
                }
                var lContent = RunReport(lSource, out _);
                lBlock.Append(lContent, 0, 0);
                lBlock.Height = lContent?.Height ?? (aControl.CanShrink ? 0 : lHeight);
                return lBlock;
            case XRTable lTable:
                lBlock.Items.Add(lItem);
                var lRowTop = 0F;
                foreach (var lRow in lTable.Rows)
                {
                    if (!lRow.Visible || !lRow.RaiseBeforePrint())
                    {
                        continue;
                    }
                    var lRowHeight = Pt(lRow.HeightF, lRow.Dpi);
                    var lCellX = 0F;
                    var lCells = new List<(float X, Block Block)>();
                    foreach (var lCell in lRow.Cells)
                    {
                        var lCellBlock = Render(lCell);
                        var lCellWidth = Pt(lCell.WidthF, lCell.Dpi);
                        if (lCellBlock != null)
                        {
                            lCellBlock.Items.ForEach(i => i.H = Math.Max(i.H, lRowHeight));
                            lCells.Add((lCellX, lCellBlock));
                            lRowHeight = Math.Max(lRowHeight, lCellBlock.Height);
                        }
                        lCellX += lCellWidth;
                    }
                    foreach (var (lX, lCellBlock) in lCells)
                    {
                        lBlock.Append(lCellBlock, lX, lRowTop);
                    }
                    lRowTop += lRowHeight;
                }
                lBlock.Height = Math.Max(lRowTop, lHeight);
                lItem.H = lBlock.Height;
                return lBlock;
            case XRPictureBox lPicture:
                lItem.Image = lPicture.Image ?? (File.Exists(lPicture.ImageUrl) ? Image.FromFile(lPicture.ImageUrl) : null);
                lBlock.Items.Add(lItem);
                return lBlock;
            case XRLine lLine:
                lItem.IsLine = true;
                lItem.BorderWidth = lLine.LineWidth;
                lItem.BorderColor = Effective(aControl, c => c.ForeColor, Color.Black);
                lBlock.Items.Add(lItem);
                return lBlock;
            case XRTableOfContents lToc:
                lItem.Text = lToc.LevelTitle.Text;
                lItem.Font = lToc.LevelTitle.Font;
                break;
            case XRPageInfo lPageInfo:
                lItem.PageInfo = lPageInfo.TextFormatString ?? lPageInfo.Format ?? "{0} / {1}";
                lItem.Text = string.Format(lItem.PageInfo, 1, 1);
                break;
            case XRRichText lRich:
                lItem.Text = RtfCodec.ToPlainText(lRich.Rtf).Replace("\u00AD", string.Empty);
                break;
            case XRPanel:
            case XRTableCell:
            case XRLabel:
                lItem.Text = aControl.Text;
                break;
            default:
                lItem.Text = aControl.GetType() == typeof(XRControl) ? aControl.Text : null;
                break;
        }
        var lPadding = Padding(aControl);
        if (!string.IsNullOrEmpty(lItem.Text))
        {
            var lSize = (lItem.Font ?? DXFont.Default).SizeInPoints;
            var lCharsPerLine = Math.Max(1, (int)((lWidth - lPadding.Left - lPadding.Right) / (lSize * 0.5F)));
            var lLines = lItem.Text.Replace("\r\n", "\n").Split('\n').Sum(l => aControl.WordWrap ? Math.Max(1, (l.Length + lCharsPerLine - 1) / lCharsPerLine) : 1);
            var lTextHeight = lLines * lSize * 1.2F + lPadding.Top + lPadding.Bottom;
            if (aControl.CanGrow && lTextHeight > lHeight || aControl.CanShrink)
            {
                lBlock.Height = aControl.CanGrow ? Math.Max(lTextHeight, aControl.CanShrink ? 0 : lHeight) : Math.Min(lHeight, lTextHeight);
            }
        }
        else if (aControl.CanShrink && aControl._children.Count == 0)
        {
            lBlock.Height = 0;
        }
        var lChildren = RenderChildren(aControl, 0);
        if (aControl is XRPanel && aControl.CanShrink && lChildren.Items.Count == 0)
        {
            lBlock.Height = 0;
        }
        lBlock.Height = Math.Max(lBlock.Height, lChildren.Height);
        lItem.H = lBlock.Height;
        if (lBlock.Height > 0 || !string.IsNullOrEmpty(lItem.Text))
        {
            lBlock.Items.Add(lItem);
        }
        lBlock.Append(lChildren, 0, 0);
        lItem.PadLeft = lPadding.Left;
        lItem.PadRight = lPadding.Right;
        lItem.PadTop = lPadding.Top;
        return lBlock;
    }

    private static PrintItem NewItem(XRControl aControl, float aWidth, float aHeight)
    {
        var lStyle = aControl.Styles.Style;
        var lPriority = aControl.StylePriority;
        return new PrintItem
        {
            W = aWidth,
            H = aHeight,
            Font = lStyle != null && lStyle.HasFont && lPriority.UseFont ? lStyle.Font : aControl.Font,
            Fore = lStyle != null && !lStyle.ForeColor.IsEmpty && lPriority.UseForeColor ? lStyle.ForeColor : Effective(aControl, c => c.ForeColor, Color.Black),
            Back = lStyle != null && !lStyle.BackColor.IsEmpty && lPriority.UseBackColor ? lStyle.BackColor : aControl.BackColor,
            Align = lStyle?._align != null && lPriority.UseTextAlignment ? lStyle.TextAlignment : aControl.TextAlignment,
            Borders = aControl.Borders,
            BorderColor = aControl.BorderColor,
            BorderWidth = aControl.BorderWidth
        };
    }

    private static (float Left, float Right, float Top, float Bottom) Padding(XRControl aControl)
    {
        var lStyle = aControl.Styles.Style;
        var lPadding = lStyle != null && lStyle.HasPadding && aControl.StylePriority.UsePadding ? lStyle.Padding : aControl.Padding;
        var lDpi = lPadding.Dpi > 0 ? lPadding.Dpi : aControl.Dpi;
        return (Pt(lPadding.Left, lDpi), Pt(lPadding.Right, lDpi), Pt(lPadding.Top, lDpi), Pt(lPadding.Bottom, lDpi));
    }

    private static Color Effective(XRControl aControl, Func<XRControl, Color> aColor, Color aDefault)
    {
        for (var lControl = aControl; lControl != null; lControl = lControl._parent)
        {
            if (!aColor(lControl).IsEmpty)
            {
                return aColor(lControl);
            }
        }
        return aDefault;
    }

    private static void ApplyBindings(XRControl aControl)
    {
        var lReport = aControl.Report;
        foreach (var lBinding in aControl.ExpressionBindings.Where(b => b != null && b.EventName == "BeforePrint").ToList())
        {
            try
            {
                SetProperty(aControl, lBinding.PropertyName, ReportData.Evaluate(lBinding.Expression, f => ReportData.Value(lReport?.GetCurrentRow(), f)));
            }
            catch (Exception)
            {
            }
        }
        foreach (var lBinding in aControl.DataBindings.Where(b => b?.DataMember != null).ToList())
        {
            SetProperty(aControl, lBinding.PropertyName, ReportData.BindingValue(lReport, lBinding.DataMember));
        }
    }

    private static void SetProperty(XRControl aControl, string aName, object aValue)
    {
        switch (aName)
        {
            case "Text":
                aControl.Text = aValue == null ? string.Empty : !string.IsNullOrEmpty(aControl.TextFormatString) ? string.Format(aControl.TextFormatString, aValue) : Convert.ToString(aValue);
                return;
            case "Image" when aControl is XRPictureBox lPicture:
                lPicture.Image = aValue as Image ?? (aValue is byte[] lBytes && lBytes.Length > 0 ? Image.FromStream(new MemoryStream(lBytes)) : null);
                return;
        }
        var lProperty = aControl.GetType().GetProperty(aName);
        if (lProperty?.CanWrite == true)
        {
            try
            {
                lProperty.SetValue(aControl, aValue == null || lProperty.PropertyType.IsInstanceOfType(aValue) ? aValue : lProperty.PropertyType == typeof(string) ? Convert.ToString(aValue) : Convert.ChangeType(aValue, lProperty.PropertyType), null);
            }
            catch (Exception lException) when (lException is InvalidCastException or FormatException)
            {
            }
        }
    }
}

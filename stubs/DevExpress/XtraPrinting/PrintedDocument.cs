// Stand-in for DevExpress XtraPrinting (not available here): the printed document (pages of placed texts, images and lines) and its exports.
using System.Drawing;
using System.IO.Compression;
using System.Net;
using System.Text;
using DevExpress.Drawing;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;

namespace DevExpress.XtraPrinting;

internal sealed class PrintItem
{
    public float X, Y, W, H, PadLeft, PadRight, PadTop;
    public string Text;
    public DXFont Font;
    public Color Fore = Color.Black, Back = Color.Empty, BorderColor = Color.Black;
    public TextAlignment Align = TextAlignment.TopLeft;
    public BorderSide Borders;
    public float BorderWidth;
    public Image Image;
    public bool IsLine;
    public string PageInfo;
    public int Row = -1;

    public PrintItem Moved(float aDx, float aDy)
    {
        var lItem = (PrintItem)MemberwiseClone();
        lItem.X += aDx;
        lItem.Y += aDy;
        return lItem;
    }
}

internal sealed class PrintPage
{
    public readonly List<PrintItem> Items = new();

    public List<List<PrintItem>> Rows()
    {
        var lRows = new List<List<PrintItem>>();
        foreach (var lItem in Items.Where(i => !string.IsNullOrEmpty(i.Text)).OrderBy(i => i.Y).ThenBy(i => i.X))
        {
            if (lRows.Count > 0 && Math.Abs(lRows[lRows.Count - 1][0].Y - lItem.Y) < 2F)
            {
                lRows[lRows.Count - 1].Add(lItem);
            }
            else
            {
                lRows.Add(new List<PrintItem> { lItem });
            }
        }
        return lRows;
    }

    public IEnumerable<string> Lines() => Rows().Select(r => string.Join("\t", r.Select(i => i.Text)));
}

internal sealed class PrintedDocument
{
    public float Width, Height;
    public readonly List<PrintPage> Pages = new();
}

internal static class DocumentExport
{
    public static void Pdf(PrintedDocument aDocument, Stream aStream, PdfDocumentOptions aOptions)
    {
        DevExpress.Pdf.DejaVuFontResolver.Register();
        using var lPdf = new PdfSharp.Pdf.PdfDocument();
        lPdf.Info.Title = aOptions?.Title ?? string.Empty;
        lPdf.Info.Author = aOptions?.Author ?? string.Empty;
        lPdf.Info.Subject = aOptions?.Subject ?? string.Empty;
        lPdf.Info.Keywords = aOptions?.Keywords ?? string.Empty;
        lPdf.Info.Creator = aOptions?.Application ?? string.Empty;
        foreach (var lPage in aDocument.Pages)
        {
            var lPdfPage = lPdf.AddPage();
            lPdfPage.Width = XUnit.FromPoint(aDocument.Width);
            lPdfPage.Height = XUnit.FromPoint(aDocument.Height);
            using var lGraphics = XGraphics.FromPdfPage(lPdfPage);
            foreach (var lItem in lPage.Items)
            {
                var lRect = new XRect(lItem.X, lItem.Y, Math.Max(lItem.W, 1), Math.Max(lItem.H, 1));
                if (!lItem.Back.IsEmpty && lItem.Back.A > 0)
                {
                    lGraphics.DrawRectangle(new XSolidBrush(XColor.FromArgb(lItem.Back.ToArgb())), lRect);
                }
                if (lItem.Image != null)
                {
                    try
                    {
                        using var lPng = new MemoryStream();
                        lItem.Image.Save(lPng, System.Drawing.Imaging.ImageFormat.Png);
                        lPng.Position = 0;
                        using var lImage = XImage.FromStream(lPng);
                        lGraphics.DrawImage(lImage, lRect);
                    }
                    catch (Exception)
                    {
                        lGraphics.DrawRectangle(XPens.LightGray, lRect);
                    }
                }
                var lPen = new XPen(XColor.FromArgb(lItem.BorderColor.ToArgb()), Math.Max(0.5, lItem.BorderWidth));
                if (lItem.IsLine)
                {
                    lGraphics.DrawLine(lPen, lItem.X, lItem.Y + lItem.H / 2, lItem.X + lItem.W, lItem.Y + lItem.H / 2);
                }
                if ((lItem.Borders & BorderSide.Left) != 0) lGraphics.DrawLine(lPen, lRect.TopLeft, lRect.BottomLeft);
                if ((lItem.Borders & BorderSide.Top) != 0) lGraphics.DrawLine(lPen, lRect.TopLeft, lRect.TopRight);
                if ((lItem.Borders & BorderSide.Right) != 0) lGraphics.DrawLine(lPen, lRect.TopRight, lRect.BottomRight);
                if ((lItem.Borders & BorderSide.Bottom) != 0) lGraphics.DrawLine(lPen, lRect.BottomLeft, lRect.BottomRight);
                if (!string.IsNullOrEmpty(lItem.Text))
                {
                    var lFont = lItem.Font ?? new DXFont("Arial", 10F);
                    var lStyle = (lFont.Bold ? XFontStyleEx.Bold : 0) | (lFont.Italic ? XFontStyleEx.Italic : 0) | (lFont.Underline ? XFontStyleEx.Underline : 0) | (lFont.Strikeout ? XFontStyleEx.Strikeout : 0);
                    var lFormatter = new XTextFormatter(lGraphics)
                    {
                        Alignment = lItem.Align.ToString().EndsWith("Center") ? XParagraphAlignment.Center : lItem.Align.ToString().EndsWith("Right") ? XParagraphAlignment.Right : lItem.Align.ToString().EndsWith("Justify") ? XParagraphAlignment.Justify : XParagraphAlignment.Left
                    };
                    lFormatter.DrawString(lItem.Text.Replace("\r\n", "\n"), new XFont(lFont.Name, Math.Max(1F, lFont.SizeInPoints), lStyle), new XSolidBrush(XColor.FromArgb(lItem.Fore.ToArgb())), new XRect(lItem.X + lItem.PadLeft, lItem.Y + lItem.PadTop, Math.Max(lItem.W - lItem.PadLeft - lItem.PadRight, 1), Math.Max(lItem.H, aDocument.Height - lItem.Y)), XStringFormats.TopLeft);
                }
            }
        }
        if (lPdf.PageCount == 0)
        {
            lPdf.AddPage();
        }
        lPdf.Save(aStream, false);
    }

    /// <summary>
    /// Writes only the texts, row by row with tabs between the items of a row. It keeps bold,
    /// italic and size but drops images, borders, colours and positions, unlike the DevExpress RTF
    /// export, which keeps the page layout.
    /// </summary>
    public static void Rtf(PrintedDocument aDocument, Stream aStream)
    {
        var lRtf = new StringBuilder("{\\rtf1\\ansi\\ansicpg1252\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}\\fs20 ");
        for (var p = 0; p < aDocument.Pages.Count; p++)
        {
            if (p > 0)
            {
                lRtf.Append("\\page ");
            }
            foreach (var lRow in aDocument.Pages[p].Rows())
            {
                lRtf.Append("\\pard ");
                for (var i = 0; i < lRow.Count; i++)
                {
                    lRtf.Append(i > 0 ? "\\tab " : string.Empty);
                    var lFont = lRow[i].Font;
                    lRtf.Append('{').Append(lFont?.Bold == true ? "\\b" : string.Empty).Append(lFont?.Italic == true ? "\\i" : string.Empty).Append("\\fs").Append((int)Math.Round((lFont?.SizeInPoints ?? 10F) * 2)).Append(' ');
                    foreach (var lChar in lRow[i].Text.Replace("\r\n", "\n").Replace('\r', '\n'))
                    {
                        DevExpress.XtraRichEdit.RtfCodec.Escape(lRtf, lChar == '\n' ? '\v' : lChar);
                    }
                    lRtf.Append('}');
                }
                lRtf.Append("\\par\r\n");
            }
        }
        var lBytes = Encoding.ASCII.GetBytes(lRtf.Append('}').ToString());
        aStream.Write(lBytes, 0, lBytes.Length);
    }

    /// <summary>
    /// Writes texts and images as plain paragraphs in reading order, without positions, borders or
    /// colours, unlike the DevExpress HTML export, which places them as on the page.
    /// </summary>
    public static void Html(PrintedDocument aDocument, Stream aStream)
    {
        var lHtml = new StringBuilder("<!DOCTYPE html>\r\n<html><head><meta charset=\"utf-8\"><title>Report</title></head><body>\r\n");
        for (var p = 0; p < aDocument.Pages.Count; p++)
        {
            lHtml.Append(p > 0 ? "<div style=\"page-break-before:always\">\r\n" : "<div>\r\n");
            foreach (var lItem in aDocument.Pages[p].Items.Where(i => i.Image != null || !string.IsNullOrEmpty(i.Text)).OrderBy(i => i.Y).ThenBy(i => i.X))
            {
                if (lItem.Image != null)
                {
                    using var lPng = new MemoryStream();
                    lItem.Image.Save(lPng, System.Drawing.Imaging.ImageFormat.Png);
                    lHtml.Append("<p><img width=\"").Append((int)lItem.W).Append("\" src=\"data:image/png;base64,").Append(Convert.ToBase64String(lPng.ToArray())).Append("\"></p>\r\n");
                }
                if (!string.IsNullOrEmpty(lItem.Text))
                {
                    var lFont = lItem.Font;
                    lHtml.Append("<p style=\"font-size:").Append((lFont?.SizeInPoints ?? 10F).ToString(System.Globalization.CultureInfo.InvariantCulture)).Append("pt").Append(lFont?.Bold == true ? ";font-weight:bold" : string.Empty).Append(lFont?.Italic == true ? ";font-style:italic" : string.Empty).Append("\">");
                    lHtml.Append(WebUtility.HtmlEncode(lItem.Text).Replace("\r\n", "\n").Replace("\n", "<br>")).Append("</p>\r\n");
                }
            }
            lHtml.Append("</div>\r\n");
        }
        var lBytes = Encoding.UTF8.GetBytes(lHtml.Append("</body></html>\r\n").ToString());
        aStream.Write(lBytes, 0, lBytes.Length);
    }

    /// <summary>
    /// Puts each text row of every page into one row of a single sheet, one plain-text cell per
    /// item, with no fonts, borders or images, unlike the DevExpress XLSX export, which keeps the
    /// formatting.
    /// </summary>
    public static void Xlsx(PrintedDocument aDocument, Stream aStream)
    {
        var lSheet = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
        var lRowNumber = 0;
        foreach (var lRow in aDocument.Pages.SelectMany(p => p.Rows()))
        {
            lRowNumber++;
            lSheet.Append("<row r=\"").Append(lRowNumber).Append("\">");
            for (var i = 0; i < lRow.Count; i++)
            {
                var lText = new string(lRow[i].Text.Where(c => c >= ' ' || c == '\n' || c == '\t').ToArray());
                lSheet.Append("<c r=\"").Append(i < 26 ? ((char)('A' + i)).ToString() : "A" + (char)('A' + i - 26)).Append(lRowNumber).Append("\" t=\"inlineStr\"><is><t xml:space=\"preserve\">").Append(WebUtility.HtmlEncode(lText)).Append("</t></is></c>");
            }
            lSheet.Append("</row>");
        }
        lSheet.Append("</sheetData></worksheet>");
        using var lZip = new ZipArchive(aStream, ZipArchiveMode.Create, true);
        void Entry(string aName, string aContent)
        {
            using var lWriter = new StreamWriter(lZip.CreateEntry(aName).Open(), new UTF8Encoding(false));
            lWriter.Write(aContent);
        }
        Entry("[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
        Entry("_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
        Entry("xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
        Entry("xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
        Entry("xl/worksheets/sheet1.xml", lSheet.ToString());
    }
}

// Stands in for Microsoft Word interop (Word is a host program that can't be had here): writes a document's paragraphs as RTF or as a PDF on A4.
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Microsoft.Office.Interop.Word;

internal static class DocumentWriter
{
    private const double A4Width = 595.28;
    private const double A4Height = 841.89;
    private const double Margin = 72;

    public static void WriteRtf(Document aDocument, string aPath)
    {
        var lLandscape = aDocument.PageSetup.Orientation == WdOrientation.wdOrientLandscape;
        var lRtf = new StringBuilder(@"{\rtf1\ansi\ansicpg1252\deff0\uc1{\fonttbl{\f0\fswiss Arial;}}");
        // Paper is always A4 with one-inch (1440 twip) margins, and only the orientation is read
        // from the page setup, whereas Word saves with the document's own paper size and margins.
        lRtf.Append(lLandscape ? @"\paperw16838\paperh11906\landscape" : @"\paperw11906\paperh16838").Append(@"\margl1440\margr1440\margt1440\margb1440").Append("\r\n");
        foreach (var lParagraph in aDocument.Paragraphs)
        {
            if (lParagraph == "\f")
            {
                lRtf.Append(@"\page").Append("\r\n");
                continue;
            }

            // Every paragraph is written as plain Arial 10 pt, so any font, size or style Word
            // would keep for it is lost.
            lRtf.Append(@"\pard\plain\f0\fs20 ");
            foreach (var lChar in lParagraph)
            {
                switch (lChar)
                {
                    case '\\':
                    case '{':
                    case '}':
                        lRtf.Append('\\').Append(lChar);
                        break;
                    case '\t':
                        lRtf.Append(@"\tab ");
                        break;
                    case '\v':
                        lRtf.Append(@"\line ");
                        break;
                    default:
                        if (lChar < 128)
                        {
                            lRtf.Append(lChar);
                        }
                        else
                        {
                            lRtf.Append(@"\u").Append((short)lChar).Append('?');
                        }

                        break;
                }
            }

            lRtf.Append(@"\par").Append("\r\n");
        }

        File.WriteAllText(aPath, lRtf.Append('}').ToString(), Encoding.ASCII);
    }

    public static void WritePdf(Document aDocument, string aPath)
    {
        DevExpress.Pdf.DejaVuFontResolver.Register();
        var lLandscape = aDocument.PageSetup.Orientation == WdOrientation.wdOrientLandscape;
        // The PDF likewise is always A4 with one-inch margins and Arial 10 pt text, wrapped here
        // by word, rather than Word's own page layout.
        var lPageWidth = lLandscape ? A4Height : A4Width;
        var lPageHeight = lLandscape ? A4Width : A4Height;
        var lFont = new XFont("Arial", 10);
        var lLineHeight = lFont.GetHeight();
        using var lPdf = new PdfDocument();
        XGraphics lGraphics = null;
        var lY = Margin;

        void NewPage()
        {
            lGraphics?.Dispose();
            var lPage = lPdf.AddPage();
            lPage.Width = XUnit.FromPoint(lPageWidth);
            lPage.Height = XUnit.FromPoint(lPageHeight);
            lGraphics = XGraphics.FromPdfPage(lPage);
            lY = Margin;
        }

        NewPage();
        foreach (var lParagraph in aDocument.Paragraphs)
        {
            if (lParagraph == "\f")
            {
                NewPage();
                continue;
            }

            foreach (var lLine in lParagraph.Split('\v'))
            {
                foreach (var lRow in Wrap(lLine.Replace('\t', ' ').Replace('\r', ' '), lFont, lGraphics, lPageWidth - 2 * Margin))
                {
                    if (lY + lLineHeight > lPageHeight - Margin)
                    {
                        NewPage();
                    }

                    lGraphics.DrawString(lRow, lFont, XBrushes.Black, Margin, lY, XStringFormats.TopLeft);
                    lY += lLineHeight;
                }
            }
        }

        lGraphics.Dispose();
        lPdf.Save(aPath);
    }

    private static IEnumerable<string> Wrap(string aLine, XFont aFont, XGraphics aGraphics, double aWidth)
    {
        var lRow = new StringBuilder();
        foreach (var lWord in aLine.Split(' '))
        {
            var lCandidate = lRow.Length == 0 ? lWord : lRow + " " + lWord;
            if (lRow.Length > 0 && aGraphics.MeasureString(lCandidate, aFont).Width > aWidth)
            {
                yield return lRow.ToString();
                lRow.Clear();
                lCandidate = lWord;
            }

            while (lCandidate.Length > 1 && aGraphics.MeasureString(lCandidate, aFont).Width > aWidth)
            {
                var lFit = lCandidate.Length - 1;
                while (lFit > 1 && aGraphics.MeasureString(lCandidate.Substring(0, lFit), aFont).Width > aWidth)
                {
                    lFit--;
                }

                yield return lCandidate.Substring(0, lFit);
                lCandidate = lCandidate.Substring(lFit);
            }

            lRow.Clear().Append(lCandidate);
        }

        yield return lRow.ToString();
    }
}

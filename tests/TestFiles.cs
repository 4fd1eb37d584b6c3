/*
 * Helpers for tests that work with files: unique temp folders, small PDFs drawn with PdfSharp, and
 * PDFs read back by running the pdftotext, pdftohtml and pdfinfo command-line tools through Run,
 * which need to be on the path.
 */
using DevExpress.Pdf;

using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;

using System.Diagnostics;

namespace Gartetix.GartetixX.Printing.Tests;

internal static class TestFiles
{
    public static string CreateTempFolder()
    {
        // The GUID in "N" format gives 32 hex digits without dashes, so each call gets a folder of
        // its own.
        var lFolder = Path.Combine(Path.GetTempPath(), "GartetixXTests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(lFolder);
        return lFolder;
    }

    public static string CreatePdf(string aPath, params string[] aPageTexts)
    {
        // The font resolver is registered before any XFont is created.
        DejaVuFontResolver.Register();
        using (var lDocument = new PdfSharp.Pdf.PdfDocument())
        {
            foreach (var lText in aPageTexts)
            {
                using (var lGraphics = XGraphics.FromPdfPage(lDocument.AddPage()))
                {
                    // Each string becomes a page of its own, in the given order.
                    lGraphics.DrawString(lText, new XFont("Arial", 14), XBrushes.Black, new XPoint(50, 200), XStringFormats.TopLeft);
                }
            }

            lDocument.Save(aPath);
        }

        return aPath;
    }

    public static int GetPdfPageCount(string aPath)
    {
        using (var lDocument = PdfReader.Open(aPath, PdfDocumentOpenMode.Import))
        {
            return lDocument.PageCount;
        }
    }

    public static string GetPdfText(string aPath, int aPage = 0)
    {
        // With aPage above 0, -f and -l limit the output to that one page; 0 reads all pages. "-"
        // sends the text to standard output.
        return Run("pdftotext", (aPage > 0 ? $"-f {aPage} -l {aPage} " : string.Empty) + $"\"{aPath}\" -");
    }

    public static string GetPdfXml(string aPath)
    {
        // the texts with their positions and fonts (font colours included)
        return Run("pdftohtml", $"-xml -i -stdout \"{aPath}\"");
    }

    public static string GetPdfInfo(string aPath)
    {
        return Run("pdfinfo", $"\"{aPath}\"");
    }

    private static string Run(string aFileName, string aArguments)
    {
        using (var lProcess = Process.Start(new ProcessStartInfo(aFileName, aArguments) { RedirectStandardOutput = true, UseShellExecute = false }))
        {
            // All output is read before WaitForExit, so a full output pipe cannot keep the process
            // from ending.
            var lOutput = lProcess.StandardOutput.ReadToEnd();
            lProcess.WaitForExit();
            return lOutput;
        }
    }
}

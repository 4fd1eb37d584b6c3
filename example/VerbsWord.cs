/*
 * Runs the print-report-word verb. It turns the output kind into a PrintType, creates the absolute
 * save folder and opens a database context. It then hands the report id to the print engine and
 * passes the returned status, with the file the engine should have written, to Report.
 */
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Printing;
using Gartetix.GartetixX.Tools;

namespace Gartetix.GartetixX.Example;

internal static partial class Program
{
    // print-report-word <reportId> <pdf|rtf|pdfandrtf> <savePath>: the report of a collection with UseOptionalPDFPrinting (sample: report 601)
    private static int PrintReportWord(string[] aArgs)
    {
        // The match ignores case. Any word other than pdf or rtf selects PDF and RTF together, and
        // that includes misspellings as well as pdfandrtf.
        var lPrintType = aArgs[1].ToLowerInvariant() switch
        {
            "pdf" => PrintType.PrintPdf,
            "rtf" => PrintType.PrintRTF,
            _ => PrintType.PrintPdfAndRtf
        };
        var lSavePath = Path.GetFullPath(aArgs[2]);
        Directory.CreateDirectory(lSavePath);
        // The kind goes into the file name exactly as typed, so the arguments 601 PDF give the
        // name Report_601_PDF.
        var lFileName = "Report_" + aArgs[0] + "_" + aArgs[1];
        Console.WriteLine("Word installed: " + SystemInfo.CheckForMSWord() + " (the Word stand-in runs the route)");
        using (var lContext = OpenEntities())
        {
            // int.Parse throws if the report id is not a whole number. In that case no context
            // work and no printing take place.
            var lStatus = PrintingStaticMethods.EngangeGartetixXPrintEngine_ForPrint(_environment, _licence, int.Parse(aArgs[0]), lPrintType, lSavePath, lFileName, lContext,
                false, false, false);
            // Only PrintPdf reports a .pdf file. The arguments 601 pdfandrtf out report
            // Report_601_pdfandrtf.rtf in the save folder.
            return Report(lStatus, Path.Combine(lSavePath, lFileName + (lPrintType == PrintType.PrintPdf ? ".pdf" : ".rtf")));
        }
    }
}

/*
 * Prints one report with the asynchronous print engine and finds the file it wrote; it also writes
 * a report's DMS file. PrintReport records the target folder's files and write times before
 * printing, so afterwards a new or rewritten file can be told apart from existing ones. The engine
 * is started, the progress window blocks until it ends, and the status is read from a static of
 * PrintingStaticMethods. A FILE_MISSING status lists the missing attachments and prints again
 * without the check. Preview types are reported from the prepared preview report instead of a
 * file.
 */
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Printing;

using System.Windows.Forms;

namespace Gartetix.GartetixX.Example;

internal static partial class Program
{
    /// <summary>
    /// Keys are the verb's type arguments; an unknown key throws KeyNotFoundException, which Main
    /// catches and reports as an error.
    /// </summary>
    private static readonly Dictionary<string, PrintType> _reportPrintTypes = new Dictionary<string, PrintType>
    {
        { "pdf", PrintType.PrintPdf }, { "rtf", PrintType.PrintRTF }, { "pdfrtf", PrintType.PrintPdfAndRtf }, { "xlsx", PrintType.PrintXLS },
        { "preview", PrintType.PrintReportPreview }, { "preview-cm", PrintType.PrintReportPreviewInCollectionManager }
    };

    // print-report <reportId> <pdf|rtf|pdfrtf|xlsx|preview|preview-cm> [savePath] [fileName]
    private static int PrintReport(string[] aArgs)
    {
        int lReportId = int.Parse(aArgs[0]);
        PrintType lPrintType = _reportPrintTypes[aArgs[1]];
        string lSavePath = aArgs.Length > 2 ? Path.GetFullPath(aArgs[2]) : null;
        string lFileName = aArgs.Length > 3 ? aArgs[3] : null;

        using (Entities lContext = OpenEntities())
        {
            // Without a save path the folder watched is the document path of the report's
            // collection.
            string lFolder = lSavePath ?? lContext.Reports.First(s => s.ReportID == lReportId).ReportCollection.CollectionDocumentPath;
            // Snapshot of each file's last write time; a missing folder gives an empty snapshot,
            // so every file found later counts as new.
            Dictionary<string, DateTime> lBefore = Directory.Exists(lFolder) ? Directory.GetFiles(lFolder).ToDictionary(s => s, File.GetLastWriteTimeUtc) : new Dictionary<string, DateTime>();
            // Returns the first file with the extension that was absent before or whose write time
            // changed, or null when the folder does not exist.
            string NewFile(string aExtension) => Directory.Exists(lFolder)
                ? Directory.GetFiles(lFolder, "*" + aExtension).FirstOrDefault(s => !lBefore.TryGetValue(s, out DateTime lTime) || lTime != File.GetLastWriteTimeUtc(s))
                : null;

            // as the main application: the engine runs in the background while the progress window is shown; missing attachments
            // are listed, then the print is repeated without the check
            Status_PrintEngine Print(bool aCheckDocumentAvailability)
            {
                PrintingStaticMethods.EngangeGartetixXPrintEngineAsync(_environment, _licence, lReportId, lPrintType, lSavePath, lFileName, lContext, aCheckDocumentAvailability, false, true);
                // Show blocks while the engine works and returns when it ends, so the static
                // status read next belongs to this run.
                MessageProgress.Show(PrintingStaticMethods.StepsInReport, false, GartetixDefs.MainForm);
                return PrintingStaticMethods.StatusForAsyncPrinting;
            }

            // The first run checks that attached documents are available.
            Status_PrintEngine lStatus = Print(true);
            if (lStatus == Status_PrintEngine.FILE_MISSING)
            {
                foreach (ReportItemDocument lDocument in PrintingStaticMethods.MissingDocuments)
                {
                    Console.WriteLine("Missing: " + lDocument.Code + " " + lDocument.DocumentFullPath);
                }
                lStatus = Print(false);
            }

            if (lPrintType == PrintType.PrintReportPreview || lPrintType == PrintType.PrintReportPreviewInCollectionManager)
            {
                // Cast to ReportComplete; it is null when the engine prepared no preview, which
                // makes the output null and the exit code 1.
                var lPreview = (ReportComplete)(lPrintType == PrintType.PrintReportPreview ? PrintingStaticMethods.ReportForPreview : PrintingStaticMethods.ReportForPreviewInCollectionManager);
                string lOutput = lPreview == null ? null : $"{(lPrintType == PrintType.PrintReportPreview ? "preview window" : "ReportForPreviewInCollectionManager")} ({lPreview.ReportItemDataSource.Count} items)";
                if (lPreview != null && lPrintType == PrintType.PrintReportPreview)
                {
                    // the preview window closes itself once it has appeared, so the verb ends
                    var lTimer = new System.Windows.Forms.Timer { Interval = 1500 };
                    lTimer.Tick += (s, e) => Application.OpenForms.OfType<DevExpress.XtraBars.Ribbon.RibbonForm>().FirstOrDefault()?.Close();
                    lTimer.Start();
                    // The preview dialog is modal; the timer closes the first ribbon form after
                    // 1.5 s so this call returns, and a false result clears the output.
                    lOutput = PrintingUiStaticMethods.ShowPreviewToolDialog(null, null, out _) ? lOutput : null;
                    lTimer.Dispose();
                }

                Report(lStatus, lOutput);
                return lOutput != null ? 0 : 1;
            }

            // Both rtf and pdfrtf look for an .rtf file.
            string lExtension = lPrintType == PrintType.PrintXLS ? ".xlsx" : lPrintType == PrintType.PrintPdf ? ".pdf" : ".rtf";
            // An XML file written to the same folder in this run is printed as the DMS file.
            if (NewFile(".xml") != null)
            {
                Console.WriteLine("DMS: " + NewFile(".xml"));
            }

            return Report(lStatus, NewFile(lExtension));
        }
    }

    // dms-file <reportId> <target.xml>
    private static int DmsFile(string[] aArgs)
    {
        using (Entities lContext = OpenEntities())
        {
            string lTarget = Path.GetFullPath(aArgs[1]);
            // CreateDMSFile sets the status; the exit code still depends only on whether the
            // target file exists.
            PrintingStaticMethods.CreateDMSFile(_environment, "GARTETIX_MEETING_REPORT", lTarget, int.Parse(aArgs[0]), lContext, false, out Status_PrintEngine lStatus);
            return Report(lStatus, lTarget);
        }
    }
}

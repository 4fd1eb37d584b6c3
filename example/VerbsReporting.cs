/*
 * Prints a reporting over chosen report items and tasks and checks the output at a fixed path,
 * Reporting.<type> in the save folder. A previous output is deleted first, so Report's existence
 * check shows that this run wrote the file. The engine runs in the background while the progress
 * window blocks. For a preview with status OK, the preview dialog is shown and, given a save path,
 * a timer writes the preview's text to Reporting.txt and closes it.
 */
using DevExpress.XtraBars.Ribbon;

using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Printing;

using System.Windows.Forms;

namespace Gartetix.GartetixX.Example;

internal static partial class Program
{
    // print-reporting <pdf|rtf|xlsx|preview> <itemIds comma list> <taskIds comma list> [savePath]
    private static int PrintReporting(string[] aArgs)
    {
        // Any first argument other than pdf, rtf or xlsx means preview.
        var lPrintType = aArgs[0] == "pdf" ? PrintType.PDF : aArgs[0] == "rtf" ? PrintType.RTF : aArgs[0] == "xlsx" ? PrintType.Excel : PrintType.Preview;
        // Empty entries are removed, so "" or "," gives an empty list.
        var lItemIds = aArgs[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        var lTaskIds = aArgs[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        // Without a save path the current folder is used.
        var lSavePath = Path.GetFullPath(aArgs.Length > 3 ? aArgs[3] : ".");
        var lOutput = Path.Combine(lSavePath, "Reporting." + (lPrintType == PrintType.Preview ? "txt" : aArgs[0]));
        if (File.Exists(lOutput))
        {
            File.Delete(lOutput);
        }

        using (var lContext = OpenEntities())
        {
            // the collection whose settings apply: the one of the first item, else the first of the tasks' project
            var lCollection = lContext.ReportItems.Where(s => lItemIds.Contains(s.ReportItemID)).Select(s => s.Report.ReportCollection).FirstOrDefault()
                ?? lContext.ReportCollections.Where(s => lContext.TaskItems.Any(t => lTaskIds.Contains(t.TaskItemID) && t.ProjectID == s.Folder.ProjectID)).OrderBy(s => s.ReportCollectionID).First();
            var lFilterText = new[] { "Report items: " + aArgs[1], "Tasks: " + aArgs[2] };

            PrintingStaticMethods.EngangeGartetixXPrintEngineAsync_ForReporting(_environment, _licence, lItemIds, lTaskIds, lCollection, null, lFilterText, lPrintType,
                lSavePath, "Reporting", lContext, false, false, true);
            MessageProgress.Show(PrintingStaticMethods.StepsInReport, false, GartetixDefs.MainForm);
            var lStatus = PrintingStaticMethods.StatusForAsyncPrinting;
            // Non-preview types, and a preview whose engine run did not end OK, return here.
            if (lPrintType != PrintType.Preview || lStatus != Status_PrintEngine.OK)
            {
                return Report(lStatus, lOutput);
            }

            // the preview stays open until the user closes it; with a save path its pages are written to Reporting.txt and it is closed
            var lTimer = new System.Windows.Forms.Timer { Interval = 500, Enabled = aArgs.Length > 3 };
            lTimer.Tick += (s, e) =>
            {
                var lPreview = Application.OpenForms.OfType<RibbonForm>().FirstOrDefault();
                if (lPreview != null)
                {
                    // Stopped first, so a later tick cannot write the file again while the form is
                    // closing.
                    lTimer.Stop();
                    // The text of the preview form's first control is what gets saved.
                    File.WriteAllText(lOutput, lPreview.Controls[0].Text);
                    lPreview.Close();
                }
            };
            var lShown = PrintingUiStaticMethods.ShowPreviewToolDialog(null, null, out _);
            lTimer.Dispose();
            // Report's return value is ignored here; the exit code depends only on whether the
            // preview dialog reported that it was shown.
            Report(lStatus, aArgs.Length > 3 ? lOutput : "preview window");
            return lShown ? 0 : 1;
        }
    }
}

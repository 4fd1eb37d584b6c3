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
        var lPrintType = aArgs[0] == "pdf" ? PrintType.PDF : aArgs[0] == "rtf" ? PrintType.RTF : aArgs[0] == "xlsx" ? PrintType.Excel : PrintType.Preview;
        var lItemIds = aArgs[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        var lTaskIds = aArgs[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        var lSavePath = Path.GetFullPath(aArgs.Length > 3 ? aArgs[3] : ".");
        var lOutput = lPrintType == PrintType.Preview ? null : Path.Combine(lSavePath, "Reporting." + aArgs[0]);
        if (lOutput != null && File.Exists(lOutput))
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
            if (lPrintType != PrintType.Preview || lStatus != Status_PrintEngine.OK)
            {
                return Report(lStatus, lOutput);
            }

            // the preview: print its pages and close it, as a user would after reading it
            var lTimer = new System.Windows.Forms.Timer { Interval = 500 };
            lTimer.Tick += (s, e) =>
            {
                var lForm = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Preview" && f.Visible);
                if (lForm != null)
                {
                    lTimer.Stop();
                    Console.WriteLine(lForm.Controls[0].Text);
                    lForm.Close();
                }
            };
            lTimer.Start();
            var lShown = PrintingUiStaticMethods.ShowPreviewToolDialog(null, null, out _);
            lTimer.Dispose();
            Report(lStatus, "preview window");
            return lShown ? 0 : 1;
        }
    }
}

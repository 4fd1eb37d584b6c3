/*
 * Adds verbs to Program that print an agenda or list a report's open items through
 * PrintingStaticMethods, each inside its own Entities context. PrintAgenda gives the engine a
 * folder and file name, then finds the written file by comparing the folder listing before and
 * after, or, for preview, exports the report the engine left in ReportForPreview. OpenItems and
 * OpenItemsRtf share GetOpenItems, which turns the trailing option words into the engine's order,
 * date and filter arguments.
 */
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Printing;

namespace Gartetix.GartetixX.Example;

internal static partial class Program
{
    // print-agenda <agendaId> <pdf|rtf|xlsx|preview> [savePath] [fileName]
    private static int PrintAgenda(string[] aArgs)
    {
        // Any other type word, a misspelt one included, prints PDF.
        var lType = aArgs[1] switch { "rtf" => PrintType.Rtf, "xlsx" => PrintType.Xlsx, "preview" => PrintType.ReportPreview, _ => PrintType.Pdf };
        var lFolder = Path.GetFullPath(aArgs.Length > 2 ? aArgs[2] : ".");
        var lFileName = aArgs.Length > 3 ? aArgs[3] : "Agenda_" + aArgs[0];
        var lBefore = Directory.GetFiles(lFolder);
        using (var lContext = OpenEntities())
        {
            var lStatus = PrintingStaticMethods.EngageGartetixXPrintEngine_Agenda(_environment, _licence, int.Parse(aArgs[0]), AgendaType.Agenda, lType,
                lFolder, lFileName, lContext, false);
            // Preview mode writes no file here; the engine's report kept in the static
            // ReportForPreview is exported as HTML, e.g. Agenda_7.preview.html for agenda 7 with
            // no file name given.
            if (lType == PrintType.ReportPreview)
            {
                var lPreview = PrintingStaticMethods.ReportForPreview;
                var lText = Path.Combine(lFolder, lFileName + ".preview.html");
                if (lPreview != null)
                {
                    lPreview.ExportToHtml(lText, null);
                }
                return Report(lStatus, lPreview == null ? null : lText);
            }
            // Several new files report only the first in listing order; none gives null.
            return Report(lStatus, Directory.GetFiles(lFolder).Except(lBefore).FirstOrDefault());
        }
    }

    // open-items <reportId> [order=SortingIndex|ReportAndReportItemCode|ItemStatus] [date=yyyy-MM-dd] [no-inprogress] [no-permanent] [no-resubmission] [no-deferred] [no-subitems]
    private static int OpenItems(string[] aArgs)
    {
        using (var lContext = OpenEntities())
        {
            var lResult = GetOpenItems(lContext, aArgs);
            foreach (var lItem in lResult.Item1)
            {
                Console.WriteLine($"{lItem.ReportAndReportItemCode}\t{lItem.StatusText_FormattedForReport}\t{lItem.Chapter?.ChapterShort}\t{lItem.ReportItemShort}");
            }
            Console.WriteLine("Status: " + lResult.Item2);
            Console.WriteLine("Output: " + lResult.Item1.Count() + " items");
            // Exit code 0 only for status OK, even when items were listed.
            return lResult.Item2 == Status_GetAllOpenItemsForReport.OK ? 0 : 1;
        }
    }

    // open-items-rtf <reportId> <target.rtf> [no-chapter] [empty-chapters] [no-item] [no-involved] [no-status] (and the open-items options)
    private static int OpenItemsRtf(string[] aArgs)
    {
        using (var lContext = OpenEntities())
        {
            var lResult = GetOpenItems(lContext, aArgs);
            var lReport = lContext.Reports.First(s => s.ReportID == int.Parse(aArgs[0]));
            var lChapters = lContext.Chapters.Where(s => s.ReportCollectionID == lReport.ReportCollectionID).OrderBy(s => s.SortingNumber).ToList();
            // Each "no-" word turns its section off and "empty-chapters" turns one on; the
            // open-items words in the same array are read by GetOpenItems, and unknown words are
            // ignored.
            var lRtf = PrintingStaticMethods.CreateAgendaOpenItemListfromReportItems(_environment, lResult.Item1.ToArray(), lChapters,
                lReport.ReportCollection.ReportCollectionSetting, false, !aArgs.Contains("no-chapter"), aArgs.Contains("empty-chapters"),
                !aArgs.Contains("no-item"), !aArgs.Contains("no-involved"), !aArgs.Contains("no-status"));
            File.WriteAllText(aArgs[1], lRtf);
            return Report(lResult.Item2, Path.GetFullPath(aArgs[1]));
        }
    }

    private static Tuple<IEnumerable<ReportItem>, Status_GetAllOpenItemsForReport> GetOpenItems(Entities aContext, string[] aArgs)
    {
        var lReport = aContext.Reports.First(s => s.ReportID == int.Parse(aArgs[0]));
        // Only the first "order=" counts; its name is parsed case-sensitively and an unknown one
        // throws, while no "order=" gives the enum's default value.
        var lOrder = aArgs.Where(s => s.StartsWith("order=")).Select(s => (OpenItemsForReport_OrderType)Enum.Parse(typeof(OpenItemsForReport_OrderType), s.Substring(6))).FirstOrDefault();
        // The date, in yyyy-MM-dd form, is parsed with the current culture; without "date=" null
        // is passed.
        var lDate = aArgs.Where(s => s.StartsWith("date=")).Select(s => (DateTime?)DateTime.Parse(s.Substring(5))).FirstOrDefault();
        // Every filter is on unless its "no-" word appears.
        return PrintingStaticMethods.GetAllOpenItemsForReport(_environment, lReport.ReportID, lReport.ReportCollectionID, lDate, lOrder, aContext, false,
            !aArgs.Contains("no-inprogress"), !aArgs.Contains("no-permanent"), !aArgs.Contains("no-resubmission"), !aArgs.Contains("no-deferred"), !aArgs.Contains("no-subitems"));
    }
}

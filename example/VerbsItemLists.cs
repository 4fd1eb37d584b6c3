/*
 * Runs one print-engine preparation step for a single item or report and prints what it computed,
 * with ReportList writing the status, a comma-joined output line and the exit code. ItemHistory
 * reads the computed chain ids back from the item; CheckDocuments reports the engine's
 * MissingDocuments.
 */
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Printing;

using System.Data.Entity;

namespace Gartetix.GartetixX.Example;

internal static partial class Program
{
    // item-history <reportItemId>: the ids printed for this item (its chain per the collection's settings)
    private static int ItemHistory(string[] aArgs)
    {
        var lId = int.Parse(aArgs[0]);
        using (var lContext = OpenEntities())
        {
            // The id list is a not-mapped property, so it can only come back on an entity
            // instance, which is why the item is looked up afterwards in the same context.
            var lDone = PrintingStaticMethods.SetReportItemIdsToBePrintedFromThisItem(_environment, lId, null, out var lStatus, lContext);
            var lItem = lContext.ReportItems.FirstOrDefault(s => s.ReportItemID == lId);
            return ReportList(lDone, lStatus, (lItem?.ReportItemIdsToBePrintedFromThisItem ?? new List<int>()).Select(s => s.ToString()));
        }
    }

    // check-documents <reportId>: the attachments of the report's print range that are missing
    private static int CheckDocuments(string[] aArgs)
    {
        var lId = int.Parse(aArgs[0]);
        using (var lContext = OpenEntities())
        {
            var lReport = lContext.Reports.Include(s => s.ReportCollection).First(s => s.ReportID == lId);
            // The setting is loaded explicitly so it is present on the collection before the
            // engine call.
            lContext.Entry(lReport.ReportCollection).Reference(s => s.ReportCollectionSetting).Load();
            PrintingStaticMethods.GetReportItemsListToBePrinted(_environment, lReport, lContext, true, false, out var lStatus, out _);
            // MissingDocuments is static state filled by the call above; null counts as none
            // missing.
            var lMissing = PrintingStaticMethods.MissingDocuments ?? new List<ReportItemDocument>();
            // Success means no missing documents, whatever the status says.
            return ReportList(lMissing.Count == 0, lStatus, lMissing.Select(s => $"{s.Code} {s.DocumentNameWithExtension} ({s.DocumentFullPath})"));
        }
    }

    private static int ReportList(bool aDone, Status_PrintEngine aStatus, IEnumerable<string> aOutput)
    {
        Console.WriteLine("Status: " + aStatus);
        Console.WriteLine("Output: " + string.Join(", ", aOutput));
        return aDone ? 0 : 1;
    }
}

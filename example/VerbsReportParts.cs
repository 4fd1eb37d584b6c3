/*
 * Builds parts of the printed protocol and agenda through XControllerXtraReportLoad and subreport
 * classes and exports them as PDF. PrepareProtocolParts runs the Prepare steps in a fixed order
 * and collects each produced XtraReport under a numbered name, which ProtocolParts turns into file
 * names. Preview puts the cover core data into the static PrintingStaticMethods.ReportForPreview,
 * shows the modal preview dialog and, given a time, uses a WinForms timer to write its page text
 * and close it.
 */
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraReports.UI;

using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Printing;

using System.Windows.Forms;

namespace Gartetix.GartetixX.Example;

internal static partial class Program
{
    // protocol-parts <reportId> <outFolder>: the parts of the protocol view (XControllerXtraReportLoad.Prepare*), each exported to PDF
    private static int ProtocolParts(string[] aArgs)
    {
        // CreateDirectory also accepts an existing folder and yields its absolute path.
        var lFolder = Directory.CreateDirectory(aArgs[1]).FullName;
        using (var lContext = OpenEntities())
        {
            var lParts = PrepareProtocolParts(lContext, int.Parse(aArgs[0]), out var lMessage);
            foreach (var lPart in lParts)
            {
                // A key like "04_ProtocolHeader" gives 04_ProtocolHeader.pdf; the number prefix
                // keeps the files in build order.
                var lPath = Path.Combine(lFolder, lPart.Key + ".pdf");
                lPart.Value.ExportToPdf(lPath, PrintingStaticMethods.DefaultPdfExportOptions);
                Console.WriteLine("Part: " + lPath);
                if (lPart.Value is SubReport_ReportItemChains lChain && lChain.TableRowHeaderTexts.Count > 0)
                {
                    Console.WriteLine("Column heads: " + string.Join(" | ", lChain.TableRowHeaderTexts.Values));
                }
            }

            // A message means a step failed; the parts built before it are still exported, so the
            // folder is reported whenever there is at least one part.
            return Report(string.IsNullOrEmpty(lMessage) ? "OK" : lMessage, lParts.Count == 0 ? null : lFolder);
        }
    }

    /// <summary>The protocol-view parts of a report as the main window builds them, named by their part; stops at the first failing part.</summary>
    internal static List<KeyValuePair<string, XtraReport>> PrepareProtocolParts(Entities aContext, int aReportId, out string aMessage)
    {
        var lReport = aContext.Reports.First(s => s.ReportID == aReportId);
        var lCollection = lReport.ReportCollection;
        var lSetting = lCollection.ReportCollectionSetting;
        var lProject = lCollection.Folder.Project;
        var lParts = new List<KeyValuePair<string, XtraReport>>();
        void Add(string aName, XtraReport aPart) => lParts.Add(new KeyValuePair<string, XtraReport>(aName, aPart));
        // The first item that is neither deleted nor a sub-item by SortingNumber; with none, the
        // chapter step gets id 0 and the item step is skipped.
        var lItem = lReport.ReportItems.Where(s => !s.IsDeleted && !s._IsSubReportItem).OrderBy(s => s.SortingNumber).FirstOrDefault();

        // The three cover parts are taken by position 0 to 2 of lCover.
        if (XControllerXtraReportLoad.PrepareCoreDataAndHeaderXtraReports(_environment, _licence, aContext, false, lReport, lCollection, lSetting, lProject, out var lCover, out aMessage))
        {
            Add("01_Header", lCover[0]);
            Add("02_CoreData", lCover[1]);
            Add("03_Image", lCover[2]);
        }
        // Each later step runs only while aMessage is exactly empty, so a failing step with a
        // message, or a null one, stops the rest; a step that returns false with an empty message
        // skips only its own part.
        if (aMessage == string.Empty && XControllerXtraReportLoad.PrepareHeaderXtraReport(_environment, _licence, aContext, false, lReport, lCollection, lSetting, lProject, out var lHeader, out aMessage, true))
        {
            Add("04_ProtocolHeader", lHeader);
        }
        if (aMessage == string.Empty && XControllerXtraReportLoad.PrepareCoreDataXtraReports(_environment, aContext, false, lReport, lCollection, lSetting, lProject, out var lCoreData, out aMessage))
        {
            Add("05_ProtocolCoreData", lCoreData[0]);
        }
        if (aMessage == string.Empty && XControllerXtraReportLoad.PrepareParticipantXtraReport(_environment, aContext, lReport.ParticipantMailingItems.ToList(), lSetting, out var lParticipants, out aMessage, true))
        {
            Add("06_Participants", lParticipants);
        }
        if (aMessage == string.Empty && XControllerXtraReportLoad.PrepareChapterXtraReport(_environment, aContext, lItem?.ChapterID ?? 0, lSetting, out var lChapter, out aMessage, true))
        {
            Add("07_Chapter", lChapter);
        }
        if (aMessage == string.Empty && XControllerXtraReportLoad.PrepareTextblockAreaXtraReport(_environment, aContext, lReport, TextblockPosition.AtBeginning, lSetting, true, out var lTextBlocks, out aMessage))
        {
            Add("08_TextBlocks", lTextBlocks);
        }
        if (aMessage == string.Empty && XControllerXtraReportLoad.PrepareFooterXtraReports(_environment, _licence, aContext, lReport, lSetting, lProject, Tuple.Create(1, 1), true, out var lFooter, out aMessage))
        {
            // Only the first footer part is kept.
            Add("09_Footer", lFooter[0]);
        }
        if (aMessage == string.Empty && XControllerXtraReportLoad.PrepareReportItemHeaderXtraReport(_environment, aContext, lSetting, out var lItemHeader, out aMessage, true))
        {
            Add("10_ItemHeader", lItemHeader);
        }
        if (aMessage == string.Empty && lItem != null && XControllerXtraReportLoad.PrepareReportItemXtraReport(_environment, aContext, lItem, lReport, lSetting, false, out var lItemPart, out aMessage, true))
        {
            Add("11_Item", lItemPart);
        }

        // The list holds every part added before a stop, so callers must check aMessage as well as
        // the count.
        return lParts;
    }

    // agenda-header <agendaId> <target.pdf>: the agenda header of the preview (headline, date and times) as PDF
    private static int AgendaHeader(string[] aArgs)
    {
        using (var lContext = OpenEntities())
        {
            var lAgenda = lContext.Agendas.First(s => s.AgendaID == int.Parse(aArgs[0]));
            var lCulture = lAgenda.ReportCollection.ReportCollectionSetting.CultureInfoForPrinting;
            // The date is formatted as short date ("d") and the times as short time ("t") in the
            // collection's print culture; missing values pass null.
            var lHeader = new SubReport_PreviewAgendaHeader(_environment, 1760, 254, lAgenda.ReportCollection, lAgenda.AgendaHeadline, lAgenda.AgendaDate?.ToString("d", lCulture),
                lAgenda.AgendaDateTimeFrom?.ToString("t", lCulture), lAgenda.AgendaDateTimeTill?.ToString("t", lCulture));
            // The PDF is written only when the preview preparation succeeds, but the path is
            // reported either way.
            if (lHeader.PreparePreview(lContext, out var lStatus))
            {
                lHeader.ExportToPdf(aArgs[1], PrintingStaticMethods.DefaultPdfExportOptions);
            }

            return Report(lStatus, Path.GetFullPath(aArgs[1]));
        }
    }

    // preview <reportId> <pages.txt> [<closeAfterSeconds>]: shows the cover of the report in the preview window (PrintingStaticMethods.ReportForPreview);
    // with a time the window is closed after it, and its page text written to pages.txt
    private static int Preview(string[] aArgs)
    {
        using (var lContext = OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == int.Parse(aArgs[0]));
            var lCollection = lReport.ReportCollection;
            // Only the core-data step runs; its first part becomes the previewed cover, and a
            // failure returns the message with no path.
            if (!XControllerXtraReportLoad.PrepareCoreDataXtraReports(_environment, lContext, false, lReport, lCollection, lCollection.ReportCollectionSetting, lCollection.Folder.Project, out var lParts, out var lMessage))
            {
                return Report(lMessage, null);
            }

            var lPages = Path.GetFullPath(aArgs[1]);
            // The time is in seconds with an invariant decimal point, e.g. "2.5" becomes 2500 ms;
            // without one the timer never starts.
            var lTimer = new System.Windows.Forms.Timer { Interval = aArgs.Length > 2 ? (int)(double.Parse(aArgs[2], System.Globalization.CultureInfo.InvariantCulture) * 1000) : int.MaxValue };
            // Ticks run on the UI thread while the modal dialog's loop runs; until a RibbonForm is
            // open the tick retries each interval, then stops the timer so the text is written
            // once.
            lTimer.Tick += (s, e) =>
            {
                var lPreview = Application.OpenForms.OfType<RibbonForm>().FirstOrDefault();
                if (lPreview != null)
                {
                    lTimer.Stop();
                    File.WriteAllText(lPages, lPreview.Controls[0].Text);
                    lPreview.Close();
                }
            };
            lTimer.Enabled = aArgs.Length > 2;
            // The dialog reads this static slot, so it must be set before the call.
            PrintingStaticMethods.ReportForPreview = lParts[0];
            // Blocks until the preview window is closed, by the user or by the timer.
            var lShown = PrintingUiStaticMethods.ShowPreviewToolDialog(null, null, out var lStatus);
            lTimer.Dispose();
            // Shows whether closing the dialog cleared the static slot.
            Console.WriteLine("ReportForPreview: " + (PrintingStaticMethods.ReportForPreview == null ? "released" : "kept"));
            return Report(lShown ? "OK" : lStatus.ToString(), aArgs.Length > 2 ? lPages : null);
        }
    }
}

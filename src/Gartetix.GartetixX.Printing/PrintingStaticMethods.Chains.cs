/*
 * Prepares and checks the list of report items that a print or export run works on. Items form
 * chains: a root item plus the items whose RootID points at it, ordered by their report's
 * ReportCode, and the item that sorts last can decide for the whole chain. One method drops chains
 * whose last item is flagged not to be printed. Another fills in missing parent and root
 * references from the database and appends parent items the list lacks. The third checks that the
 * chosen items' attached documents exist and, for PDFs on disk, can be opened; it records the
 * result in the shared MissingDocuments list and an out status, while each method logs failures
 * and returns a bool instead of throwing.
 */
using DevExpress.Pdf;
using System.Data.Entity;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Gartetix.GartetixX.Printing
{
    public static partial class PrintingStaticMethods
    {
        /// <summary>
        /// Removes a whole item chain from aReportItems in place when the chain's last item,
        /// ordered by ReportCode, has NotPrintWholeItem set. Returns false only after logging an
        /// exception, in which case chains removed before the failure stay removed.
        /// </summary>
        public static bool RemoveChainsByDoNotPrintContent(CurrentUserEnvironment aEnvironment, ReportCollectionSetting aReportCollectionSetting,
                                                           List<ReportItem> aReportItems)
        {
            // Chain keys are the IDs of roots in the list plus every RootID referenced by sub
            // items, so a chain whose root is absent from the list is still visited. The HashSet
            // drops duplicates, so each chain is checked once.
            var lRootIdList = new HashSet<int>(aReportItems.Where(s => s.IsRoot)
                                                           .Select(s => s.ReportItemID));

            lRootIdList.UnionWith(aReportItems.Where(s => s.RootID.HasValue)
                                              .Select(s => s.RootID.Value));

            try
            {
                // Pruning runs unless the setting is explicitly true: both null and false enter
                // the block.
                if (!aReportCollectionSetting.Prepare_IgnoreDoNotPrintItem.HasValue || (
                         aReportCollectionSetting.Prepare_IgnoreDoNotPrintItem.HasValue && !aReportCollectionSetting.Prepare_IgnoreDoNotPrintItem.Value))
                {
                    // The loop walks the separate ID set, so removing items from aReportItems does
                    // not disturb the iteration.
                    foreach (int lRootId in lRootIdList)
                    {
                        // ToList takes a snapshot of the chain before RemoveAll changes the list.
                        // Example: root R and child C with RootID R; if C sorts after R and has
                        // NotPrintWholeItem, both R and C are removed, while the flag on R alone
                        // keeps the chain.
                        var lReportItems = aReportItems.Where(s => s.RootID == lRootId || s.ReportItemID == lRootId)
                                                       .OrderBy(s => s.Report.ReportCode)
                                                       .ToList();

                        if (lReportItems.Any() && lReportItems.Last().NotPrintWholeItem)
                        {
                            aReportItems.RemoveAll(s => lReportItems.Contains(s));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                aEnvironment.Log(ErrorLogLevel.Error, nameof(RemoveChainsByDoNotPrintContent) + "()", "Error while removing itemchains by DoNotPrint.", e);
                // The caller only sees false; the exception itself is logged.
                return false;
            }

            return true;
        }

        /// <summary>
        /// R301343
        /// </summary>
        /// <param name="aEnvironment"></param>
        /// <param name="aRiList"></param>
        /// <param name="aContext"></param>
        public static bool PrepareItemListWithMissingParentsForSubItems(CurrentUserEnvironment aEnvironment, List<ReportItem> aRiList, Entities aContext)
        {
            try
            {
                // Loads the parent for items that carry a ParentReportItemID but have no loaded
                // parent, one query per item; if no row matches, the property stays null.
                foreach (ReportItem lParentlessItem in aRiList.Where(s => s.ParentReportItemID.HasValue && s.ParentReportItem == null))
                {
                    lParentlessItem.ParentReportItem = aContext.ReportItems.FirstOrDefault(s => s.ReportItemID == lParentlessItem.ParentReportItemID.Value);
                }

                // Loads the root of sub items the same way, together with the root's own parent.
                foreach (ReportItem lRootlessItem in aRiList.Where(s => (s.ParentReportItemID.HasValue && s.RootID.HasValue && s.Root == null)))
                {
                    lRootlessItem.Root = aContext.ReportItems.Include(s => s.ParentReportItem)
                                                 .FirstOrDefault(s => s.ReportItemID == lRootlessItem.RootID.Value);
                }

                // Sub items whose root has no parent get their Root reloaded. This reads s.Root,
                // so it relies on the previous loop having found a root for each sub item; a null
                // Root raises an exception that ends in the catch and returns false.
                foreach (ReportItem lRootParentlessItem in aRiList.Where(s =>
                                                                             (s.ParentReportItemID.HasValue && s.RootID.HasValue && !s.Root.ParentReportItemID.HasValue)))

                {
                    lRootParentlessItem.Root = aContext.ReportItems.FirstOrDefault(s => s.ReportItemID == lRootParentlessItem.RootID.Value);
                }

                // Collects distinct parent IDs of orphaned items: those whose parent is not in the
                // list, is not the root of any listed chain, and does not share its root with any
                // listed item. Example: item X with parent P whose RootID is R counts as orphaned
                // only if no listed item has ID P, RootID P or RootID R. The parent's RootID is
                // read through ParentReportItem, which the first loop loaded.
                var lParentIdsForOrphanedItems =
                    aRiList.Where(s => s.ParentReportItemID.HasValue &&
                                       !aRiList.Any(p => p.ReportItemID == s.ParentReportItemID.Value ||
                                                         (p.RootID.HasValue && p.RootID.Value == s.ParentReportItemID.Value) ||
                                                         (p.RootID.HasValue && s.ParentReportItem.RootID.HasValue &&
                                                          p.RootID.Value == s.ParentReportItem.RootID.Value)))
                           .Select(s => s.ParentReportItemID)
                           .Distinct().ToList();

                if (lParentIdsForOrphanedItems != null && lParentIdsForOrphanedItems.Any())
                {
                    var lParentsForOrphanedItems = new List<ReportItem>();
                    // Fetches all missing parents in one query, with their root's report, chapter,
                    // parent's root report, status and report collection loaded eagerly.
                    lParentsForOrphanedItems = aContext.ReportItems.Include(s => s.Root.Report)
                                                       .Include(s => s.Chapter)
                                                       .Include(s => s.ParentReportItem.Root.Report)
                                                       .Include(s => s.ItemStatus)
                                                       .Include(s => s.Report.ReportCollection)
                                                       .Where(s => lParentIdsForOrphanedItems.Contains(s.ReportItemID))
                                                       .ToList();

                    // Every loaded parent is marked before any of them is added to the list.
                    lParentsForOrphanedItems.ForEach(s => s.ParentForOrphanedItem = true);

                    // Loaded parents that are roots are added unconditionally.
                    aRiList.AddRange(lParentsForOrphanedItems.Where(s => s.IsRoot));

                    // neue Roots ggf. noch hinzufügen
                    foreach (var lItem in lParentsForOrphanedItems.Where(s => !s.IsRoot))
                    {
                        // A non-root parent is added only if its chain is not yet represented,
                        // meaning no listed item has the same RootID or is that root. Because each
                        // add happens inside the loop, a later parent of the same chain finds the
                        // earlier one and is skipped.
                        if (!aRiList.Any(s => s.RootID == lItem.RootID || s.ReportItemID == lItem.RootID))
                        {
                            aRiList.Add(lItem);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                aEnvironment.Log(ErrorLogLevel.Error, nameof(PrepareItemListWithMissingParentsForSubItems) + "()",
                                 "Error adding missing parents for childitems.", e);

                // Items appended before the failure stay in aRiList.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if all Documents of the reportitems in the List exist on the respective path. If not, return false and log missing docs.
        /// </summary>
        /// <param name="aEnvironment">The affected user environment.</param>
        /// <param name="aReportItemList">A list of ReportItems with from which the attached Documents should be checked.</param>
        /// <param name="aOriginReportId">origin ReportId indication which report( chapter) shpuld be printed/exported</param>
        /// <param name="aSetting">ReportCollectionSetting with setting which Attachments should be printed/exported</param>
        public static bool CheckIfDocumentsAreAvailable(CurrentUserEnvironment aEnvironment, List<ReportItem> aReportItemList, int aOriginReportId,
                                                        ReportCollectionSetting aSetting, Entities aContext, out Status_PrintEngine aStatus)
        {
            try
            {
                // Starts as success; any missing or unreadable document switches it to
                // FILE_MISSING, an outer failure to UNKNOWN_ERROR.
                aStatus = Status_PrintEngine.SUCCESSFUL;
                // MissingDocuments is static state of the class, replaced on each call, so it
                // holds only the result of the latest check.
                MissingDocuments = new List<ReportItemDocument>();

                // Without a setting, attachments of the origin report's items are checked.
                PrintAttachmentRangeForPrint lAttachmentsToPrint = PrintAttachmentRangeForPrint.AllForItem;
                if (aSetting != null) { lAttachmentsToPrint = aSetting.PrintAttachments; }
                List<int> lReportItemIds = null;

                switch (lAttachmentsToPrint)
                {
                    // Leaves the ID list null, so no document is checked and the method returns
                    // true.
                    case PrintAttachmentRangeForPrint.None:
                        break;

                    case PrintAttachmentRangeForPrint.AllForItem:
                        lReportItemIds = aReportItemList.Where(s => s.ReportID == aOriginReportId).Select(s => s.ReportItemID).ToList();
                        break;

                    case PrintAttachmentRangeForPrint.AllForPrintingRange:
                        lReportItemIds = aReportItemList.Select(s => s.ReportItemID).ToList();
                        break;

                    case PrintAttachmentRangeForPrint.LastForItemChain:
                        // One item per chain: the one that sorts last by ReportCode among the
                        // chain's items that have documents. Example: root with documents and a
                        // child without them yields the root's ID, since the child is filtered out
                        // before ordering.
                        lReportItemIds = new List<int>();
                        var lReportItemRootIds = new HashSet<int>(aReportItemList.Where(s => s.IsRoot)
                                                                         .Select(s => s.ReportItemID));

                        lReportItemRootIds.UnionWith(aReportItemList.Where(s => !s.IsRoot && s.RootID.HasValue)
                                                            .Select(s => s.RootID.Value));

                        foreach (var lChainId in lReportItemRootIds)
                        {
                            // Chains with no item that has documents contribute nothing, which
                            // also keeps Last() from running on an empty sequence.
                            if (aReportItemList.Any(s => (s.ReportItemID == lChainId || s.RootID == lChainId) && s.HasDocuments))
                            {
                                IEnumerable<ReportItem> lReportItemList = aReportItemList.Where(s => (s.ReportItemID == lChainId || s.RootID == lChainId) && s.HasDocuments)
                                                                                         .OrderBy(s => s.Report.ReportCode);

                                lReportItemIds.Add(lReportItemList.Last().ReportItemID);
                            }
                        }

                        break;

                    case PrintAttachmentRangeForPrint.PerIndividualItem:
                        // Selects the same items as AllForItem.
                        lReportItemIds = aReportItemList.Where(s => s.ReportID == aOriginReportId).Select(s => s.ReportItemID).ToList();
                        break;

                    default:
                        break;
                }

                if (lReportItemIds != null && lReportItemIds.Any())
                {
                    var lIdListToIgnore = new List<int>();

                    // Documents listed as Other in the e-mail attachment types are excluded; their
                    // Item1 is matched against ReportItemDocumentID.
                    if (aSetting?.EMailAttachmentTypeList != null)
                    {
                        if (aSetting.EMailAttachmentTypeList.Any(s => s.Item2 == AttachmentType.Other))
                        {
                            lIdListToIgnore = aSetting.EMailAttachmentTypeList.Where(s => s.Item2 == AttachmentType.Other).Select(s => s.Item1).ToList();
                        }
                    }

                    // The query runs against the database, with both ID lists applied as
                    // membership filters.
                    foreach (var lDocument in aContext.ReportItemDocuments.Where(s => (lReportItemIds.Contains(s.ReportItemID)) &&
                                                                                       !lIdListToIgnore.Contains(s.ReportItemDocumentID)))
                    {
                        try
                        {
                            if (!lDocument.FileExists)
                            {
                                MissingDocuments.Add(lDocument);
                                aStatus = Status_PrintEngine.FILE_MISSING;
                            }
                            else if (!lDocument.StoredInDatabase && !String.IsNullOrWhiteSpace(lDocument.DocumentFullPath) &&
                                     lDocument.DocumentExtension == "pdf")
                            {
                                // prüfe ob PDF-Datei beschädigt ist (z. B. nicht eingebundene Referenzen / Schriftarten)
                                try
                                {
                                    // PDF files stored on disk are also loaded, so a file that
                                    // exists but cannot be opened counts as missing too.
                                    // UnauthorizedAccessException is handled here; any other load
                                    // error reaches the outer per-document catch with the same
                                    // effect.
                                    using (var lPdfDocumentProcessor = new PdfDocumentProcessor())
                                    {
                                        lPdfDocumentProcessor.LoadDocument(lDocument.DocumentFullPath);
                                        // Reading the page count is the check; the value itself is
                                        // not used.
                                        int lPageCount = lPdfDocumentProcessor.Document.Pages.Count();
                                    }
                                }
                                catch (UnauthorizedAccessException e)
                                {
                                    aEnvironment.Log(ErrorLogLevel.Error, nameof(CheckIfDocumentsAreAvailable) + "()", "An error occured during checking Document availability", e);
                                    MissingDocuments.Add(lDocument);
                                    aStatus = Status_PrintEngine.FILE_MISSING;
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A failure for one document marks it missing and the loop goes on
                            // with the next one.
                            aEnvironment.Log(ErrorLogLevel.Error, nameof(CheckIfDocumentsAreAvailable) + "()", "An error occured during checking Document availability", e);
                            MissingDocuments.Add(lDocument);
                            aStatus = Status_PrintEngine.FILE_MISSING;
                        }
                    }

                    // All documents are checked first, so the warning lists every missing
                    // ReportItemDocumentID at once, tagged with the FileNotFound error code.
                    if (MissingDocuments.Any())
                    {
                        aEnvironment.Log(ErrorLogLevel.Warning, nameof(CheckIfDocumentsAreAvailable) + "()",
                                         ErrorLogger.ErrorCode(("The following Documents could not be found: " + String.Join(", ", MissingDocuments.Select(s => s.ReportItemDocumentID))), ErrorCodes.FileNotFound),
                                         null);

                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                aEnvironment.Log(ErrorLogLevel.Error, nameof(CheckIfDocumentsAreAvailable) + "()", "An error occured during checking for Document existence", e);
                // MissingDocuments keeps whatever was collected before the failure.
                aStatus = Status_PrintEngine.UNKNOWN_ERROR;
                return false;
            }

            // Also reached when no item was selected, for example with
            // PrintAttachmentRangeForPrint.None.
            return true;
        }
    }
}

/*
 * Builds, for one report in a report collection, the list of report items to print and the
 * collection's chapters, choosing the items by the collection's item-content print setting. Each
 * of the four handled settings queries items through the Entity Framework context, explicitly
 * loads each item's parent and that parent's root links, assigns chapters, then narrows the list
 * through filtering helpers in a fixed order, with PrepareItemListWithMissingParentsForSubItems
 * always running last. Search values stored under the session GUID limit most branches to matching
 * items or chains. The outcome is reported through the returned bool and the Status_PrintEngine
 * out value, with an optional document availability check at the end.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraPrintingLinks;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Tools.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
namespace Gartetix.GartetixX.Printing
{
    public static partial class PrintingStaticMethods
    {
        /// <summary>
        /// Returns false on an unknown setting, on any exception, or when a requested availability
        /// check fails; otherwise true. aStatus holds the value from the last call that set it: the
        /// availability check when it runs, otherwise the last RemoveNotToBePrintedAndNotChanged
        /// call, or the initial status when neither ran. When the collection has no setting, both
        /// lists stay empty and the method still returns true unless the availability check fails.
        /// </summary>
        public static bool CreateReportItemsListToBePrinted(CurrentUserEnvironment aEnvironment, Report aReport, ReportCollection aReportCollection, 
            Guid aSessionID, Entities aContext, bool aCheckDocumentAvailability, bool aIncludeAdditionalChanges,
            out Status_PrintEngine aStatus, out List<ReportItem> aReportItemList, out List<Chapter> aChapterList, 
            ReportCollection aDifferingCollection = null)
        {
            // Outputs are assigned up front so every return path, including the catch, hands back
            // non-null lists.
            aStatus = new Status_PrintEngine();
            // Cleared at the start of each run so no value from an earlier call remains.
            MissingDocuments = null;
            Report lReport = aReport;
            aReportItemList = new List<ReportItem>();
            aChapterList = new List<Chapter>();
            int lReportCollectionId = aReportCollection.ReportCollectionID;
            // Not executed here: this stays an IQueryable and is embedded in the later item
            // queries, where Contains becomes a subquery over the session's stored IDs. An item
            // matches when its own ID or its chain root's ID is among them.
            var lSearchValues = aContext.SearchValues.Where(sv => sv.Guid == aSessionID).Select(sv => sv.IntValue);
            try
            {
                // With no setting the switch is skipped, and the empty lists created above are
                // returned.
                if (aReportCollection.ReportCollectionSetting != null)
                {
                    //käyttäjän tekemään rajaukseen mukaan otettavat Report
                    aChapterList = aContext.Chapters.Where(s => s.ReportCollectionID == lReportCollectionId).OrderBy(s=> s.SortingNumber).ToList();
                    // The chapters above are read regardless of the setting, even for the default
                    // case; the switch only decides how items are chosen.
                    switch (aReportCollection.ReportCollectionSetting.PrintSettingsForItemContent)
                    {
                        case ItemExpansionForReport.ItemsAndSubordinateItems: //Items and subordinate items
                            // Items of this collection from reports whose code sorts at or before
                            // the current report's code, compared in the database query. Include
                            // brings the item's report, its chain root with that root's report,
                            // its chapter and its status in the same query.
                            aReportItemList = aContext.ReportItems.Where(s => s.Report.ReportCollectionID == lReportCollectionId
                                && s.Report.ReportCode.CompareTo(lReport.ReportCode) <= 0 &&
                                    (lSearchValues.Contains(s.ReportItemID) ||
                                        ((s.RootID != null) && lSearchValues.Contains((int)s.RootID))))
                                .Include(s => s.Root.Report)
                                .Include(s => s.Chapter)
                                .Include(s => s.ItemStatus)
                                .Include(s => s.Report).ToList();

                            // The Includes do not reach the parent item, so for each item with a
                            // parent this loads the parent, then its root when RootID is set, then
                            // that root's report, one query per reference.
                            foreach (var lItem in aReportItemList.Where(s => s.ParentReportItemID != null))
                            {
                                aContext.Entry(lItem).Reference(s => s.ParentReportItem).Load();
                                if (lItem.ParentReportItem != null)
                                {
                                    if (lItem.ParentReportItem.RootID != null)
                                    {
                                        aContext.Entry(lItem.ParentReportItem).Reference(s => s.Root).Load();
                                        if (lItem.ParentReportItem.Root != null)
                                        {
                                            aContext.Entry(lItem.ParentReportItem.Root).Reference(s => s.Report).Load();
                                        }
                                    }
                                }
                            }
                            // The same list object is passed to each helper in turn;
                            // RemoveNotToBePrintedAndNotChanged also overwrites aStatus.
                            SetChapterForChains(aEnvironment, aReportItemList, aReport.ReportID);
                            RemoveChainsByDoNotPrintContent(aEnvironment, aReportCollection.ReportCollectionSetting, aReportItemList);
                            RemoveNotToBePrintedAndNotChanged(aEnvironment, aReportItemList, aReportCollection, lReport, aContext, aIncludeAdditionalChanges, out aStatus);
                            PrepareItemListWithMissingParentsForSubItems(aEnvironment, aReportItemList, aContext);
                            break;
                        case ItemExpansionForReport.OnlyItems: //Only Items
                            // IDs of every chain root in the collection from reports up to the
                            // current report code; each chain is then fetched and filtered
                            // separately.
                            var lChainRootIds = aContext.ReportItems.Where(s => s.Report.ReportCollectionID == lReportCollectionId && s.IsRoot
                                        && s.Report.ReportCode.CompareTo(lReport.ReportCode) <= 0)
                                        .Select(s => s.ReportItemID).ToList();
                            foreach (int rootId in lChainRootIds)
                            {
                                // The chain's root plus its members, limited by the session search
                                // values and sorted by report code ascending, so the last element
                                // belongs to the latest report.
                                List<ReportItem> lReportItemListPart = aContext.ReportItems.Where(s => s.Report.ReportCollectionID == lReportCollectionId
                                    && (s.RootID == rootId || s.ReportItemID == rootId) && s.Report.ReportCode.CompareTo(lReport.ReportCode) <= 0 &&
                                    (lSearchValues.Contains(s.ReportItemID) ||
                                        ((s.RootID != null) && lSearchValues.Contains((int)s.RootID)))).OrderBy(s => s.Report.ReportCode)
                                    .Include(s => s.Root.Report)
                                    .Include(s => s.Chapter)
                                    .Include(s => s.ItemStatus)
                                    .Include(s => s.Report).ToList();
                                foreach (var lItem in lReportItemListPart.Where(s => s.ParentReportItemID != null))
                                {
                                    aContext.Entry(lItem).Reference(s => s.ParentReportItem).Load();
                                    if (lItem.ParentReportItem != null)
                                    {
                                        if (lItem.ParentReportItem.RootID != null)
                                        {
                                            aContext.Entry(lItem.ParentReportItem).Reference(s => s.Root).Load();
                                            if (lItem.ParentReportItem.Root != null)
                                            {
                                                aContext.Entry(lItem.ParentReportItem.Root).Reference(s => s.Report).Load();
                                            }
                                        }
                                    }
                                }
                                // The helpers run per chain here, so each chain is filtered on its
                                // own before its last entry is picked.
                                SetChapterForChains(aEnvironment, lReportItemListPart, aReport.ReportID);
                                RemoveChainsByDoNotPrintContent(aEnvironment, aReportCollection.ReportCollectionSetting, lReportItemListPart);
                                // aStatus is overwritten for each chain, so after the loop it
                                // reflects the last chain processed; with no roots it keeps its
                                // initial value.
                                RemoveNotToBePrintedAndNotChanged(aEnvironment, lReportItemListPart, aReportCollection, lReport, aContext, aIncludeAdditionalChanges, out aStatus);
                                if (lReportItemListPart.Any())
                                {
                                    // Only the chain's final remaining entry is kept and an empty
                                    // part adds nothing; for entries from reports A, B and C
                                    // sorted in that order, C is added when all three remain.
                                    aReportItemList.Add(lReportItemListPart.LastOrDefault()); // we need only last report details
                                }
                            }
                            // Runs once on the combined list rather than per chain.
                            PrepareItemListWithMissingParentsForSubItems(aEnvironment, aReportItemList, aContext);
                            break;
                        case ItemExpansionForReport.NEntriesPerItem: // N entries per item
                            // N from the setting: how many entries each item identifier may keep.
                            int lNumberOfEntriesInNotes = aReportCollection.ReportCollectionSetting.N_entriesForPrintSettingsForItemContent;
                                aReportItemList = aContext.ReportItems.Where(s => s.Report.ReportCollectionID == lReportCollectionId
                                        && s.Report.ReportCode.CompareTo(lReport.ReportCode) <= 0 &&
                                        (lSearchValues.Contains(s.ReportItemID) ||
                                            ((s.RootID != null) && lSearchValues.Contains((int)s.RootID))))
                                        .Include(s => s.Root.Report)
                                        .Include(s => s.Chapter)
                                        .Include(s => s.ItemStatus)
                                        .Include(s => s.Report).ToList();
                            // Same parent loading as the first branch, except the parent's root is
                            // loaded without first checking RootID.
                            foreach (var lItem in aReportItemList.Where(s => s.ParentReportItemID != null))
                            {
                                aContext.Entry(lItem).Reference(s => s.ParentReportItem).Load();
                                if (lItem.ParentReportItem != null)
                                {
                                    aContext.Entry(lItem.ParentReportItem).Reference(s => s.Root).Load();
                                    if (lItem.ParentReportItem.Root != null)
                                    {
                                        aContext.Entry(lItem.ParentReportItem.Root).Reference(s => s.Report).Load();
                                    }
                                }
                            }
                            SetChapterForChains(aEnvironment, aReportItemList, aReport.ReportID);
                            RemoveChainsByDoNotPrintContent(aEnvironment, aReportCollection.ReportCollectionSetting, aReportItemList);
                            RemoveNotToBePrintedAndNotChanged(aEnvironment, aReportItemList, aReportCollection, lReport, aContext, aIncludeAdditionalChanges, out aStatus);
                            #region Handle N entries for item
                            //combined report and reportItemCode is used as identifier to identify diferent items
                            if (aReportItemList.Any())
                            {
                                int lNumber = lNumberOfEntriesInNotes;
                                // Groups entries by identifier with the newest report first within
                                // each group; the loop below walks backward, so it meets each
                                // group's oldest entry first.
                                aReportItemList = aReportItemList.OrderBy(s => s.ReportAndReportItemCode)
                                        .ThenByDescending(s => s.Report.ReportCode).ToList();
                                // Starting value that the first visited identifier is compared
                                // against.
                                string lLastIdentifier = "000.000";
                                // Walking from the end keeps RemoveAt(i) from shifting entries
                                // that are still to be visited.
                                for (int i = aReportItemList.Count - 1; i >= 0; i--)
                                {
                                    if (aReportItemList[i].ReportAndReportItemCode != lLastIdentifier)
                                    {
                                        //raportin viimeisin muutos on tallennettava. Se on HisoryReportItemille pakollista
                                        var lReportAndReportItemCode = aReportItemList[i].ReportAndReportItemCode;
                                        // Count is taken over the current list, which shrinks as
                                        // entries are removed, so a group larger than N loses its
                                        // oldest entry on each pass until N remain. With N = 2 and
                                        // reports R3, R2, R1, R1 is removed, R2 is kept with
                                        // lNumber 1, and R3 is kept as lNumber drops to 0. With N
                                        // of 0 or less the count never qualifies, so every entry
                                        // is removed.
                                        if (aReportItemList.Count(s => s.ReportAndReportItemCode == lReportAndReportItemCode) <= lNumberOfEntriesInNotes)
                                        {
                                            // The group's first kept entry uses one slot, leaving
                                            // N - 1 for the rest.
                                            lNumber = lNumberOfEntriesInNotes - 1;
                                            lLastIdentifier = aReportItemList[i].ReportAndReportItemCode;
                                        }
                                        else
                                        {
                                            aReportItemList.RemoveAt(i);
                                        }
                                    }
                                    else
                                    {
                                        // Later entries of the same group use up the remaining
                                        // slots.
                                        if (lNumber > 0)
                                        {
                                            lNumber--;
                                        }
                                        else
                                        {
                                            aReportItemList.RemoveAt(i);
                                        }
                                    }
                                }
                            }
                            #endregion
                            // Runs after trimming, so it sees only the kept entries.
                            PrepareItemListWithMissingParentsForSubItems(aEnvironment, aReportItemList, aContext);
                            break;
                        case ItemExpansionForReport.OnlyContinuousItemsIfRecurring://(only continuous items if recurring)
                            // With this flag, current-report items that are not Permanent are
                            // taken as they are, and each Permanent chain contributes only its
                            // latest entry; without it, every item of the current report is taken.
                            if (aReportCollection.ReportCollectionSetting.IfPermanentInfoPrintOnlyLastEntry)
                            {
                                // Only the current report's own items; the session search values
                                // are not applied here.
                                aReportItemList = aContext.ReportItems.Where(s => s.ReportID == lReport.ReportID &&
                                                    s.Report.ReportCollectionID == lReportCollectionId
                                                    && s.ItemStatus.StatusType != ReportItemStatusType.Permanent)
                                        .Include(s => s.Root.Report)
                                        .Include(s => s.Chapter)
                                        .Include(s => s.ItemStatus)
                                        .Include(s => s.Report).ToList();

                                // Roots whose status is Permanent, from reports up to the current
                                // report code.
                                var lRootIds = aContext.ReportItems.Where(s => s.Report.ReportCollectionID == lReportCollectionId && s.IsRoot
                                            && s.ItemStatus.StatusType == ReportItemStatusType.Permanent && s.Report.ReportCode.CompareTo(lReport.ReportCode) <= 0)
                                            .Select(s => s.ReportItemID).ToList();
                                foreach (int lRootId in lRootIds)
                                {

                                    List<ReportItem> lReportItemListPart = aContext.ReportItems.Where(s => s.Report.ReportCollectionID == lReportCollectionId
                                        && (s.RootID == lRootId || s.ReportItemID == lRootId) && s.Report.ReportCode.CompareTo(lReport.ReportCode) <= 0 &&
                                        (lSearchValues.Contains(s.ReportItemID) ||
                                            ((s.RootID != null) && lSearchValues.Contains((int)s.RootID)))).OrderBy(s => s.Report.ReportCode)
                                        .Include(s => s.Root.Report)
                                        .Include(s => s.Chapter)
                                        .Include(s => s.ItemStatus)
                                        .Include(s => s.Report).ToList();
                                    // Adds the chain's entry with the latest report code unless
                                    // the list already contains it.
                                    if (lReportItemListPart.Any() && !aReportItemList.Contains(lReportItemListPart.Last()))
                                    {
                                        aReportItemList.Add(lReportItemListPart.Last()); // only the last entry of the permanent information
                                    }
                                }
                            }
                            else
                            {
                                aReportItemList = aContext.ReportItems.Where(s => s.ReportID == lReport.ReportID &&
                                                    s.Report.ReportCollectionID == lReportCollectionId)
                                                    .Include(s => s.Root.Report)
                                                    .Include(s => s.Chapter)
                                                    .Include(s => s.ItemStatus)
                                                    .Include(s => s.Report).ToList();
                            }

                            // Same parent loading as the other branches, done before chapters are
                            // set.
                            foreach (var lItem in aReportItemList.Where(s => s.ParentReportItemID != null))
                            {
                                aContext.Entry(lItem).Reference(s => s.ParentReportItem).Load();
                                if (lItem.ParentReportItem != null)
                                {
                                    aContext.Entry(lItem.ParentReportItem).Reference(s => s.Root).Load();
                                    if (lItem.ParentReportItem.Root != null)
                                    {
                                        aContext.Entry(lItem.ParentReportItem.Root).Reference(s => s.Report).Load();
                                    }
                                }
                            }
                            SetChapterForChains(aEnvironment, aReportItemList, aReport.ReportID);

                            //stacked items are not printed
                            if (aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintItem == null
                                || aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintItem == false)
                            {
                                // A null Prepare_IgnoreDoNotPrintItem counts as false, so items
                                // marked NotPrintWholeItem are dropped unless the flag is
                                // explicitly true.
                                aReportItemList = aReportItemList.Where(s => s.NotPrintWholeItem == false).ToList();
                            }

                            //not impportant history reports are not printed
                            if (aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory == null
                                || aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory == false)
                            {
                                // Same null-as-false rule: items with PrintThisItemByHistory false
                                // are dropped unless the ignore flag is true.
                                aReportItemList = aReportItemList.Where(s => s.PrintThisItemByHistory).ToList();
                            }
                            // if printing only items with content and/or changes made InvolvedEmployees
                            if (aReportCollection.ReportCollectionSetting.PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees)
                            {
                                // Additional changes count toward keeping an item only when the
                                // caller passed aIncludeAdditionalChanges.
                                if (aIncludeAdditionalChanges)
                                {
                                    aReportItemList = aReportItemList.Where(s => s.ChangesWereMade || s.AdditionalChangesWereMade).ToList();
                                }
                                else
                                {
                                    aReportItemList = aReportItemList.Where(s => s.ChangesWereMade).ToList();
                                }
                            }

                            // Runs only when something survived the filters above, because the
                            // survivors decide which chains are reloaded.
                            if (aReportCollection.ReportCollectionSetting.IncludeAllPreviousItems && aReportItemList.Any())
                            {
                                #region Include all previous ReportItems from all even previous reports
                                // Chain keys of the survivors: a root contributes its own ID and
                                // any other item its RootID, and the HashSet removes duplicates,
                                // so a root 5 and two items with RootID 5 give just {5}.
                                HashSet<int> lRootIds = new HashSet<int>(aReportItemList.Where(s => s.IsRoot).Select(s => s.ReportItemID));
                                lRootIds.UnionWith(aReportItemList.Where(s => s.IsRoot == false && s.RootID != null).Select(s => (int)s.RootID));

                                // Replaces the list with every item of those chains in the
                                // collection; unlike the earlier queries this has no report code
                                // limit and no search value filter, and the local ID set is sent
                                // to the database as constants.
                                aReportItemList = aContext.ReportItems.Where(s => s.Report.ReportCollectionID == lReportCollectionId
                                                && (lRootIds.Contains(s.ReportItemID) || (s.RootID != null && lRootIds.Contains((int)s.RootID))))
                                                .Include(s => s.Root.Report)
                                                .Include(s => s.Chapter)
                                                .Include(s => s.ItemStatus)
                                                .Include(s => s.Report).ToList();

                                // The reloaded entities need their parent links loaded again.
                                foreach (var lItem in aReportItemList.Where(s => s.ParentReportItemID != null))
                                {
                                    aContext.Entry(lItem).Reference(s => s.ParentReportItem).Load();
                                    if (lItem.ParentReportItem != null)
                                    {
                                        aContext.Entry(lItem.ParentReportItem).Reference(s => s.Root).Load();
                                        if (lItem.ParentReportItem.Root != null)
                                        {
                                            aContext.Entry(lItem.ParentReportItem.Root).Reference(s => s.Report).Load();
                                        }
                                    }
                                }

                                // The reloaded list goes through the same chapter step and the
                                // same three filters again, because it contains items the first
                                // pass never saw.
                                SetChapterForChains(aEnvironment, aReportItemList, aReport.ReportID);
                                //stacked items are not printed
                                if (aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintItem == null
                                    || aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintItem == false)
                                {
                                    aReportItemList = aReportItemList.Where(s => s.NotPrintWholeItem == false).ToList();
                                }

                                //not impportant history reports are not printed
                                if (aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory == null
                                    || aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory == false)
                                {
                                    aReportItemList = aReportItemList.Where(s => s.PrintThisItemByHistory).ToList();
                                }
                                // if printing only items with content and/or changes made InvolvedEmployees
                                if (aReportCollection.ReportCollectionSetting.PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees)
                                {
                                    if (aIncludeAdditionalChanges)
                                    {
                                        aReportItemList = aReportItemList.Where(s => s.ChangesWereMade || s.AdditionalChangesWereMade).ToList();
                                    }
                                    else
                                    {
                                        aReportItemList = aReportItemList.Where(s => s.ChangesWereMade).ToList();
                                    }
                                }
                                #endregion
                            }
                            // In this branch RemoveChainsByDoNotPrintContent is not called, and
                            // RemoveNotToBePrintedAndNotChanged runs only after the inline filters
                            // and, where enabled, the chain reload.
                            RemoveNotToBePrintedAndNotChanged(aEnvironment, aReportItemList, aReportCollection, lReport, aContext, aIncludeAdditionalChanges, out aStatus);
                            PrepareItemListWithMissingParentsForSubItems(aEnvironment, aReportItemList, aContext);

                            break;
                        // Any other setting value is logged and ends the call before the
                        // availability check.
                        default:
                            aEnvironment.Log(ErrorLogLevel.Error, nameof(CreateReportItemsListToBePrinted),
                                            ErrorLogger.ErrorCode(ErrorCodes.InvalidDataError) + "No PrintSetting selected.");
                            aStatus = Status_PrintEngine.NothingToPrint;
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the queries or helpers is logged and reported as
                // DatabaseError; the out lists keep whatever they held when it was thrown.
                aEnvironment.Log(ErrorLogLevel.Error, nameof(CreateReportItemsListToBePrinted), @"Error while fetching Items for ReportTable.", ex);
                aStatus = Status_PrintEngine.DatabaseError;
                return false;
            }
            // Runs only after a successful build and receives the final list; it may get a null
            // setting when the collection has none, and its status replaces the earlier one.
            if (aCheckDocumentAvailability && !CheckIfDocumentsAreAvailable(aEnvironment, aReportItemList,
                                                aReport.ReportID, aReportCollection.ReportCollectionSetting, aContext,
                                                out aStatus))
            {
                return false;
            }
            return true;
        }     
    }
}

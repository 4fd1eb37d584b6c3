/*
 * Builds the distinct list of report item IDs to print for one item of a report collection,
 * returning false when a step fails and true otherwise. The collection setting's
 * PrintSettingsForItemContent picks how versions are gathered from the Entities context; in three
 * of the four modes only reports whose ReportCode sorts at or before the given report's are used.
 * Those three modes then drop items through RemoveChainsByDoNotPrintContent and through history
 * and changes exclusion lists, which are read back from the SearchValues table under two per-call
 * Guids. Every mode ends by adding parent items that the selection does not yet represent, and
 * after a successful build the SearchValues rows under both Guids are deleted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Runtime.InteropServices;
using DevExpress.Docs;
using DevExpress.Pdf;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using Microsoft.Office.Interop.Word;
using Gartetix.GartetixX;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Printing
{
  #region class PrintingStaticMethods
  public static partial class PrintingStaticMethods
  {

    /// <summary>
    /// With no ReportCollectionSetting nothing is queried and the method returns true with an empty
    /// list; aItemId is ignored in the AllVersionsInCollection mode.
    /// </summary>
    public static bool CreateReportItemIdListToBePrinted(CurrentUserEnvironment aEnvironment, Report aReport, ReportCollection aReportCollection, int aItemId, Entities aContext, out List<int> aReportItemIdList)
    {
      // Resets the class-level MissingDocuments before a new build.
      MissingDocuments = null;
      Report lReport = aReport;
      // Assigned up front so the out parameter is set on every return path; all false returns
      // before the final Distinct leave it empty.
      aReportItemIdList = new List<int>();
      List<ReportItem> lReportItemList = new List<ReportItem>();
      IEnumerable<int?> lParentIdsForOrphanedItems = new List<int?>();

      // Separate Guids let the history and changes exclusion rows share the SearchValues table yet
      // be read back and deleted independently.
      Guid lSessionIDForHistory = Guid.NewGuid();
      Guid lSessionIDForChanges = Guid.NewGuid();

      int lReportCollectionId = aReportCollection.ReportCollectionID;

      // These flags make each exclusion list be prepared and read at most once per call, which
      // matters in AllContentFromItemsChain where the loop can reach the preparation step once per
      // root.
      bool lExclusionListHistoryHasBeenCreated = false;
      bool lExclusionListChangesHasBeenCreated = false;
      // Stay null until their list is prepared; RemoveAll never evaluates its predicate on an
      // empty list, so a null list is not read there.
      List<int> lSearchValuesForHistoryExclusion = null;
      List<int> lSearchValuesForChangesExclusion = null;
      try
      {
        if (aReportCollection.ReportCollectionSetting != null)
        {
          switch (aReportCollection.ReportCollectionSetting.PrintSettingsForItemContent)
          {
            case ItemExpansionForReport.OnlyCurrentItem:
            {
              // Takes aItemId itself plus every item whose RootID is aItemId, from reports of the
              // same collection up to the current ReportCode (current "003" admits "001" to
              // "003"); ParentReportItem is included because the orphan check below reads its
              // RootID.
              lReportItemList = aContext.ReportItems.Include(nameof(ReportItem.Report)).Include(nameof(ReportItem.ParentReportItem)).Where(s => (s.Report.ReportCollectionID == lReportCollectionId && s.Report.ReportCode.CompareTo(lReport.ReportCode) <= 0) && (s.ReportItemID == aItemId || (s.RootID.HasValue && s.RootID.Value == aItemId))).ToList();
              RemoveChainsByDoNotPrintContent(aEnvironment, aReportCollection.ReportCollectionSetting, lReportItemList);
              // Exclusion lists are prepared only when something is left to filter.
              if (lReportItemList.Any())
              {
                if (!lExclusionListHistoryHasBeenCreated)
                {
                  lExclusionListHistoryHasBeenCreated = PrepareExclusionListHistory(aEnvironment, aReportCollection.ReportCollectionSetting, lReport.ReportID, aContext, lSessionIDForHistory);
                  if (!lExclusionListHistoryHasBeenCreated)
                  {
                    return false;
                  }
                  lSearchValuesForHistoryExclusion =  aContext.SearchValues.Where(sv => sv.Guid == lSessionIDForHistory).Select(sv => sv.IntValue).ToList();
                }
                if (!lExclusionListChangesHasBeenCreated)
                {
                  lExclusionListChangesHasBeenCreated = PrepareExclusionListChanges(aEnvironment, aReportCollection.ReportCollectionSetting, lReport.ReportCode, false, aContext, lSessionIDForChanges);
                  if (!lExclusionListChangesHasBeenCreated)
                  {
                    return false;
                  }
                  lSearchValuesForChangesExclusion = aContext.SearchValues.Where(sv => sv.Guid == lSessionIDForChanges).Select(sv => sv.IntValue).ToList();
                }
                // Drops every item whose ID appears in either exclusion list.
                lReportItemList.RemoveAll(s => lSearchValuesForHistoryExclusion.Contains(s.ReportItemID));
                lReportItemList.RemoveAll(s => lSearchValuesForChangesExclusion.Contains(s.ReportItemID));
              }

              // Collects parent IDs the list does not stand for: a parent counts as present if
              // some item has its ID, has it as RootID, or shares the parent's RootID. Example: a
              // child's parent 12 has RootID 5; if any listed item has RootID 5, ID 12 is not
              // collected.
              lParentIdsForOrphanedItems = lReportItemList.Where(s => s.ParentReportItemID.HasValue && !lReportItemList.Any(p => p.ReportItemID == s.ParentReportItemID.Value || (p.RootID.HasValue && (p.RootID.Value == s.ParentReportItemID.Value || (s.ParentReportItem.RootID.HasValue && p.RootID.Value == s.ParentReportItem.RootID.Value))))).Select(s => s.ParentReportItemID).Distinct().ToList();
              if (lParentIdsForOrphanedItems != null && lParentIdsForOrphanedItems.Any())
              {
                IEnumerable<ReportItem> lOrphanedItems = new List<ReportItem>();

                // This query is enumerated separately by the root and non-root filters below.
                lOrphanedItems = aContext.ReportItems.Where(s => lParentIdsForOrphanedItems.Contains(s.ReportItemID));
                // Root parents are added as they are; a non-root parent is added only if no listed
                // item is its root or shares its RootID. Since the list grows inside the loop,
                // parents 20 and 21 with the same RootID 5 yield only 20.
                lReportItemList.AddRange(lOrphanedItems.Where(s => s.IsRoot));
                foreach (ReportItem lItem in lOrphanedItems.Where(s => !s.IsRoot))
                {
                  if (!lReportItemList.Any(s => s.RootID == lItem.RootID || s.ReportItemID == lItem.RootID))
                  {
                    lReportItemList.Add(lItem);
                  }
                }
              }
              break;
            }

            case ItemExpansionForReport.AllContentFromItemsChain:
            {
              // IDs of every root item in the collection whose report sorts at or before the
              // current ReportCode.
              var lRootItemIds = aContext.ReportItems.Where(s => (s.Report.ReportCollectionID == lReportCollectionId && s.IsRoot && s.Report.ReportCode.CompareTo(lReport.ReportCode) <= 0)).Select(s => s.ReportItemID).ToList();
              foreach (int rootId in lRootItemIds)
              {
                // For one root, the versions in that root's chain that are also aItemId or rooted
                // at aItemId, ordered ascending by ReportCode.
                var lChain = aContext.ReportItems.OrderBy(s => s.Report.ReportCode).Where(s => s.Report.ReportCollectionID == lReportCollectionId && (s.RootID == rootId || s.ReportItemID == rootId) && (s.Report.ReportCode.CompareTo(lReport.ReportCode) <= 0) && (s.ReportItemID == aItemId || (s.RootID.HasValue && s.RootID.Value == aItemId))).Include(nameof(ReportItem.Report)).ToList();
                RemoveChainsByDoNotPrintContent(aEnvironment, aReportCollection.ReportCollectionSetting, lChain);
                if (lChain.Any())
                {
                  if (!lExclusionListHistoryHasBeenCreated)
                  {
                    lExclusionListHistoryHasBeenCreated = PrepareExclusionListHistory(aEnvironment, aReportCollection.ReportCollectionSetting, lReport.ReportID, aContext, lSessionIDForHistory);
                    if (!lExclusionListHistoryHasBeenCreated)
                    {
                      return false;
                    }
                    lSearchValuesForHistoryExclusion = aContext.SearchValues.Where(sv => sv.Guid == lSessionIDForHistory).Select(sv => sv.IntValue).ToList();
                  }
                  if (!lExclusionListChangesHasBeenCreated)
                  {
                    lExclusionListChangesHasBeenCreated = PrepareExclusionListChanges(aEnvironment, aReportCollection.ReportCollectionSetting, lReport.ReportCode, false, aContext, lSessionIDForChanges);
                    if (!lExclusionListChangesHasBeenCreated)
                    {
                      return false;
                    }
                    lSearchValuesForChangesExclusion = aContext.SearchValues.Where(sv => sv.Guid == lSessionIDForChanges).Select(sv => sv.IntValue).ToList();
                  }
                  // RemoveAll keeps the order, so the ascending ReportCode order survives the
                  // exclusions.
                  lChain.RemoveAll(s => lSearchValuesForHistoryExclusion.Contains(s.ReportItemID));
                  lChain.RemoveAll(s => lSearchValuesForChangesExclusion.Contains(s.ReportItemID));
                  if (lChain.Any())
                  {
                    // Only the remaining version with the highest ReportCode is taken from each
                    // chain.
                    lReportItemList.Add(lChain.Last());
                  }
                }
              }
              lParentIdsForOrphanedItems = lReportItemList.Where(s => s.ParentReportItemID.HasValue && !lReportItemList.Any(p => p.ReportItemID == s.ParentReportItemID.Value || (p.RootID.HasValue && (p.RootID.Value == s.ParentReportItemID.Value || (s.ParentReportItem.RootID.HasValue && p.RootID.Value == s.ParentReportItem.RootID.Value))))).Select(s => s.ParentReportItemID).Distinct().ToList();
              if (lParentIdsForOrphanedItems != null && lParentIdsForOrphanedItems.Any())
              {
                IEnumerable<ReportItem> lOrphanedItems = new List<ReportItem>();

                lOrphanedItems = aContext.ReportItems.Where(s => lParentIdsForOrphanedItems.Contains(s.ReportItemID));
                lReportItemList.AddRange(lOrphanedItems.Where(s => s.IsRoot));
                foreach (ReportItem lItem in lOrphanedItems.Where(s => !s.IsRoot))
                {
                  if (!lReportItemList.Any(s => s.RootID == lItem.RootID || s.ReportItemID == lItem.RootID))
                  {
                    lReportItemList.Add(lItem);
                  }
                }
              }              
              break;
            }
            case ItemExpansionForReport.NumberOfItemVersions:
            {
              // N, the number of versions kept per ReportAndReportItemCode in this mode.
              int lNumberOfEntriesPerItem = aReportCollection.ReportCollectionSetting.N_entriesForPrintSettingsForItemContent;

              // Same item selection as OnlyCurrentItem, but without including ParentReportItem; it
              // is loaded explicitly below.
              lReportItemList = aContext.ReportItems.Where(s => s.Report.ReportCollectionID == lReportCollectionId && (s.ReportItemID == aItemId || (s.RootID.HasValue && s.RootID.Value == aItemId)) && s.Report.ReportCode.CompareTo(lReport.ReportCode) <= 0).Include(nameof(ReportItem.Report)).ToList();
              RemoveChainsByDoNotPrintContent(aEnvironment, aReportCollection.ReportCollectionSetting, lReportItemList);
              if (lReportItemList.Any())
              {
                if (!lExclusionListHistoryHasBeenCreated)
                {
                  lExclusionListHistoryHasBeenCreated = PrepareExclusionListHistory(aEnvironment, aReportCollection.ReportCollectionSetting, lReport.ReportID, aContext, lSessionIDForHistory);
                  if (!lExclusionListHistoryHasBeenCreated)
                  {
                    return false;
                  }
                  lSearchValuesForHistoryExclusion = aContext.SearchValues.Where(sv => sv.Guid == lSessionIDForHistory).Select(sv => sv.IntValue).ToList();
                }
                if (!lExclusionListChangesHasBeenCreated)
                {
                  lExclusionListChangesHasBeenCreated = PrepareExclusionListChanges(aEnvironment, aReportCollection.ReportCollectionSetting, lReport.ReportCode, false, aContext, lSessionIDForChanges);
                  if (!lExclusionListChangesHasBeenCreated)
                  {
                    return false;
                  }
                  lSearchValuesForChangesExclusion = aContext.SearchValues.Where(sv => sv.Guid == lSessionIDForChanges).Select(sv => sv.IntValue).ToList();
                }
              }

              // These run even when the list is empty, where RemoveAll calls no predicate and the
              // still-null lists are not touched.
              lReportItemList.RemoveAll(s => lSearchValuesForHistoryExclusion.Contains(s.ReportItemID));
              lReportItemList.RemoveAll(s => lSearchValuesForChangesExclusion.Contains(s.ReportItemID));
              if (lReportItemList.Any())
              {                
                foreach (ReportItem lItem in lReportItemList.Where(s => s.ParentReportItemID.HasValue))
                {
                  // Loads the parent, and the Report of the parent or of its root, so the orphan
                  // check at the end of this case finds ParentReportItem in memory.
                  aContext.Entry(lItem).Reference(s => s.ParentReportItem).Load();

                  if (lItem.ParentReportItem != null)
                  {
                    if (lItem.ParentReportItem.IsRoot)
                    {
                      aContext.Entry(lItem.ParentReportItem).Reference(s => s.Report).Load();
                    }
                    else
                    {
                      aContext.Entry(lItem.ParentReportItem).Reference(s => s.Root).Load();
                      if (lItem.ParentReportItem.Root != null)
                      {
                        aContext.Entry(lItem.ParentReportItem.Root).Reference(s => s.Report).Load();
                      }
                    }
                  }
                }

                // Keeps the N versions with the highest ReportCode per code. Example N=2, versions
                // 01, 02, 03: 01 is visited first with a group count of 3, so it is removed; 02
                // then sees a count of 2, stays and sets the counter to 1; 03 uses that counter
                // and stays.
                int lItemsFoundPerItem = lNumberOfEntriesPerItem;
                // Descending ReportCode within a code means the backward loop meets the oldest
                // version of each code first.
                lReportItemList = lReportItemList.OrderBy(s => s.ReportAndReportItemCode).ThenByDescending(s => s.Report.ReportCode).ToList();
                // Code of the group currently being counted; the start value only has to differ
                // from the first visited code.
                string lLastItemFound = "000.000";

                // Walking backwards lets RemoveAt drop entries without shifting those still to be
                // visited.
                for (int i = lReportItemList.Count - 1; i >= 0; i--)
                {
                  if (lReportItemList[i].ReportAndReportItemCode != lLastItemFound)
                  {
                    string lReportAndReportItemCode = lReportItemList[i].ReportAndReportItemCode;
                    // The count includes the current entry, so with N of zero or less every entry
                    // is removed.
                    if (lReportItemList.Count(s => s.ReportAndReportItemCode == lReportAndReportItemCode) <= lNumberOfEntriesPerItem)
                    {
                      lItemsFoundPerItem = lNumberOfEntriesPerItem - 1;
                      lLastItemFound = lReportItemList[i].ReportAndReportItemCode;
                    }
                    else
                    {
                      // lLastItemFound is left unchanged, so the next entry is treated as the
                      // group's first again and re-counted with one entry fewer.
                      lReportItemList.RemoveAt(i);
                    }
                  }
                  else
                  {
                    // Counts down the remaining slots of the current group; once they are used up,
                    // further entries are removed.
                    if (lItemsFoundPerItem > 0)
                    {
                      lItemsFoundPerItem--;
                    }
                    else
                    {
                      lReportItemList.RemoveAt(i);
                    }
                  }
                }
              }
              lParentIdsForOrphanedItems = lReportItemList.Where(s => s.ParentReportItemID.HasValue && !lReportItemList.Any(p => p.ReportItemID == s.ParentReportItemID.Value || (p.RootID.HasValue && (p.RootID.Value == s.ParentReportItemID.Value || (s.ParentReportItem.RootID.HasValue && p.RootID.Value == s.ParentReportItem.RootID.Value))))).Select(s => s.ParentReportItemID).Distinct().ToList();
              if (lParentIdsForOrphanedItems != null && lParentIdsForOrphanedItems.Any())
              {
                IEnumerable<ReportItem> lOrphanedItems = new List<ReportItem>();

                lOrphanedItems = aContext.ReportItems.Where(s => lParentIdsForOrphanedItems.Contains(s.ReportItemID));
                lReportItemList.AddRange(lOrphanedItems.Where(s => s.IsRoot));
                foreach (ReportItem lItem in lOrphanedItems.Where(s => !s.IsRoot))
                {
                  if (!lReportItemList.Any(s => s.RootID == lItem.RootID || s.ReportItemID == lItem.RootID))
                  {
                    lReportItemList.Add(lItem);
                  }
                }
              }
              break;
            }

            case ItemExpansionForReport.AllVersionsInCollection:
            {
              // Only the items of this exact report are taken; aItemId plays no part in this mode.
              lReportItemList = aContext.ReportItems.Where(s => s.ReportID == lReport.ReportID && s.Report.ReportCollectionID == lReportCollectionId).Include(nameof(ReportItem.Report)).ToList();

              // Widens the selection to every version in the collection of the roots found, with
              // no ReportCode limit.
              if (aReportCollection.ReportCollectionSetting.IncludeAllPreviousItems)
              {
                if (lReportItemList.Any())
                {
                  // Root IDs come from root items themselves and from the RootID of non-root
                  // items.
                  HashSet<int> lRootIds = new HashSet<int>(lReportItemList.Where(s => s.IsRoot).Select(s => s.ReportItemID));
                  lRootIds.UnionWith(lReportItemList.Where(s => !s.IsRoot && s.RootID.HasValue).Select(s => s.RootID.Value));
                  lReportItemList = aContext.ReportItems.Where(s => s.Report.ReportCollectionID == lReportCollectionId && (lRootIds.Contains(s.ReportItemID) || (s.RootID.HasValue && lRootIds.Contains(s.RootID.Value)))).Include(nameof(ReportItem.Report)).ToList();
                }
              }
              // True unless Prepare_IgnoreDoNotPrintItem is set to true, so a null value still
              // filters out items with NotPrintWholeItem.
              if (!aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintItem.HasValue || (aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintItem.HasValue && !aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintItem.Value))
              {
                lReportItemList = lReportItemList.Where(s => !s.NotPrintWholeItem).ToList();
              }
              // Same null handling: unless Prepare_IgnoreDoNotPrintHistory is true, only items
              // with PrintThisItemByHistory are kept.
              if (!aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory.HasValue || (aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory.HasValue && !aReportCollection.ReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory.Value))
              {
                lReportItemList = lReportItemList.Where(s => s.PrintThisItemByHistory).ToList();
              }
              // Optionally keeps only items with ChangesWereMade.
              if (aReportCollection.ReportCollectionSetting.PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees)
              {
                lReportItemList = lReportItemList.Where(s => s.ChangesWereMade).ToList();
              }

              lParentIdsForOrphanedItems = lReportItemList.Where(s => s.ParentReportItemID.HasValue && !lReportItemList.Any(p => p.ReportItemID == s.ParentReportItemID.Value || (p.RootID.HasValue && (p.RootID.Value == s.ParentReportItemID.Value || (s.ParentReportItem.RootID.HasValue && p.RootID.Value == s.ParentReportItem.RootID.Value))))).Select(s => s.ParentReportItemID).Distinct().ToList();
              if (lParentIdsForOrphanedItems != null && lParentIdsForOrphanedItems.Any())
              {
                IEnumerable<ReportItem> lOrphanedItems = new List<ReportItem>();

                lOrphanedItems = aContext.ReportItems.Where(s => lParentIdsForOrphanedItems.Contains(s.ReportItemID));
                lReportItemList.AddRange(lOrphanedItems.Where(s => s.IsRoot));
                foreach (ReportItem lItem in lOrphanedItems.Where(s => !s.IsRoot))
                {
                  if (!lReportItemList.Any(s => s.RootID == lItem.RootID || s.ReportItemID == lItem.RootID))
                  {
                    lReportItemList.Add(lItem);
                  }
                }
              }
              break;
            }
            default:
            {
              // Any other setting value is logged and ends the call with false.
              aEnvironment.Log(ErrorLogLevel.Exclamation, "CreateReportItemIdListToBePrinted", ErrorLogger.ErrorCode(ErrorCodes.NoObjectToBeWorkedWith) + "No PrintSetting selected.");
              return false;
            }
          }
          // Distinct collapses any ID that the steps above put in the list more than once.
          aReportItemIdList = lReportItemList.Select(s => s.ReportItemID).Distinct().ToList();
          // Deletes the SearchValues rows under both Guids, including a Guid whose list was never
          // prepared.
          SearchValue.DeleteData(lSessionIDForHistory, aContext.Database.Connection);
          SearchValue.DeleteData(lSessionIDForChanges, aContext.Database.Connection);
        }
      }
      catch (Exception lException)
      {
        // Any exception is logged and reported as false; if it comes from the deletion above,
        // aReportItemIdList is already filled.
        aEnvironment.Log(ErrorLogLevel.Exclamation, "CreateReportItemIdListToBePrinted", "Error while fetching Items for ReportTable.", lException);
        return false;
      }
      return true;
    }
  }
  #endregion
}

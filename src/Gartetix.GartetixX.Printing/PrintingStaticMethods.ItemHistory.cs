/*
 * Works out which report item IDs are printed starting from a given item, and runs the print
 * engine in the background. SetReportItemIdsToBePrintedFromThisItem loads the item with its report
 * and passes it to GetReportItemWithHistoryIDsToBePrinted. That method resolves the collection and
 * its setting, picks the chapter root of the item, and asks CreateReportItemIdListToBePrinted for
 * the IDs. The resulting list is stored on the item. EngangeGartetixXPrintEngineAsync reports its
 * outcome only through the static StatusForAsyncPrinting.
 */
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace Gartetix.GartetixX.Printing
{

    public static partial class PrintingStaticMethods
    {
        /// <summary>
        /// Get Element from Tree + 
        /// this give only back IDs that are not larger than a Rootobject in a Chapter
        /// here we need ReportID to gerate the Cache
        /// </summary>
        /// <param name="aEnvironment"></param>
        /// <param name="aReportItemId"></param>
        /// <param name="aReportCollection"></param>
        /// <param name="aStatus"></param>
        /// <param name="aContext"></param>
        /// <returns></returns>
        public static bool SetReportItemIdsToBePrintedFromThisItem(
            CurrentUserEnvironment aEnvironment,
            int aReportItemId,
            ReportCollection aReportCollection,
            out Status_PrintEngine aStatus,
            Entities aContext)
        {
            bool retval = false;

            // The report is included because the next call uses its ReportCollectionID to load the
            // collection when aReportCollection is null.
            ReportItem thisReportitem = aContext.ReportItems.Include(s => s.Report).FirstOrDefault(s => s.ReportItemID == aReportItemId);
            List<int> listVal = new List<int>();

            if (thisReportitem == null)
            {
                aStatus = Status_PrintEngine.ReportItemNotFound;
                return false;
            }

            // retval is still false here, so passing it as aBreakLoading requests no break, and
            // the callee only reads that flag. The return value then replaces retval, and the out
            // list is empty if the callee returns early.
            retval = GetReportItemWithHistoryIDsToBePrinted(aEnvironment, thisReportitem, thisReportitem.Report, aReportCollection, out listVal, out aStatus, aContext, ref retval);

            // The list is stored even when the call fails, in which case the item gets an empty
            // list.
            thisReportitem.ReportItemIdsToBePrintedFromThisItem = listVal;

            return retval;
        }

        /// <summary>
        /// start at first item
        /// => only get items to Print
        /// give back the List (where we report List ID's that are the rootID of the next Chapter)
        /// </summary>
        /// <param name="aEnvironment"></param>
        /// <param name="aReportItem"></param>
        /// <param name="aReport"></param>
        /// <param name="aReportCollection"></param>
        /// <param name="aReportItemIdsToBePrinted"></param>
        /// <param name="aStatus"></param>
        /// <param name="aContext"></param>
        /// <param name="aBreakLoading"></param>
        /// <returns></returns>
        public static bool GetReportItemWithHistoryIDsToBePrinted(
                CurrentUserEnvironment aEnvironment,
                ReportItem aReportItem,
                Report aReport,
                ReportCollection aReportCollection,
                out List<int> aReportItemIdsToBePrinted,
                out Status_PrintEngine aStatus,
                Entities aContext,
                ref bool aBreakLoading)
        {
            // Status starts as OK and stays OK on early returns caused by the break flag or by a
            // failed list build; only an exception while fetching changes it.
            aStatus = Status_PrintEngine.OK;
            aReportItemIdsToBePrinted = new List<int>();

            List<int> itemIdsOfThisSet = new List<int>();

            List<Chapter> chapters = new List<Chapter>();

            // The ref flag is read again between the steps below, and once it is true the method
            // returns false with an empty list.
            if (aBreakLoading)
                return false;

            try
            {
                // If no collection matches the report's ReportCollectionID, the property access
                // that follows throws and is handled by the catch below.
                if (aReportCollection == null)
                    aReportCollection = aContext.ReportCollections.Include(s => s.ReportCollectionSetting).FirstOrDefault(s => s.ReportCollectionID == aReport.ReportCollectionID);

                if (aBreakLoading)
                    return false;

                if (aReportCollection.ReportCollectionSetting == null)
                    aReportCollection.ReportCollectionSetting = aContext.ReportCollectionSettings.FirstOrDefault(s => s.ReportCollectionSettingID == aReportCollection.ReportCollectionID);

                if (aBreakLoading)
                    return false;
            }
            catch (Exception ex)
            {
                // Any failure while loading the collection or its setting ends here, including a
                // missing collection.
                aEnvironment.Log(ErrorLogLevel.Error, "GetReportItemWithHistoryIDsToBePrinted", "Error while fetching ReportCollection.ReportCollectionSetting.", ex);
                aStatus = Status_PrintEngine.Error_GeneralPdf;
                return false;
            }
            //generate a SearchvalueID 
            Guid searchValueGuid = Guid.NewGuid();

            // Zero means nothing is collected. It stays zero only when print-only-open-items is on
            // and the item is not a draft, and the method then returns true with an empty list.
            int finalRootId = 0;

            // A setting with no value counts as false, so every item is then resolved to its root.
            if (aReportCollection.ReportCollectionSetting.Prepare_PrintOnlyOpenItems.HasValue && aReportCollection.ReportCollectionSetting.Prepare_PrintOnlyOpenItems.Value)
            {
                if (aBreakLoading)
                    return false;


                // When the status navigation is not loaded, the status is queried by ItemStatusID.
                // An unknown ID leaves finalRootId at zero.
                if (aReportItem.ItemStatus == null)
                {
                    ReportItemStatus itemStatus = aContext.ReportItemStatus.FirstOrDefault(s => s.ItemStatusID == aReportItem.ItemStatusID);
                    if (aBreakLoading)
                        return false;

                    if (itemStatus != null && itemStatus.StatusType == ReportItemStatusType.DRAFT)
                    {
                        // The root is the item itself when IsRoot is true, otherwise its RootID.
                        // For example, non-root item 42 with RootID 7 yields 7, so the IDs are
                        // collected from root 7. RootID.Value throws if a non-root item has no
                        // RootID.
                        finalRootId = aReportItem.IsRoot ? aReportItem.ReportItemID : aReportItem.RootID.Value;
                        if (aBreakLoading)
                            return false;
                    }
                }
                else
                {
                    if (aReportItem.ItemStatus.StatusType == ReportItemStatusType.DRAFT)
                    {
                        finalRootId = aReportItem.IsRoot ? aReportItem.ReportItemID : aReportItem.RootID.Value;
                        if (aBreakLoading)
                            return false;
                    }
                }
            }
            else
            {
                finalRootId = aReportItem.IsRoot ? aReportItem.ReportItemID : aReportItem.RootID.Value;
                if (aBreakLoading)
                    return false;
            }

            if (finalRootId > 0)
            {
                // A failed list build returns false and leaves the status at OK.
                if (!CreateReportItemIdListToBePrinted(aEnvironment, aReport, aReportCollection, finalRootId, aContext, out itemIdsOfThisSet))
                    return false;

                if (aBreakLoading)
                {
                    // Search values under the GUID are deleted before leaving on a break, just as
                    // they are after a normal run.
                    SearchValue.DeleteData(searchValueGuid, aContext.Database.Connection, null);
                    return false;
                }
                if (itemIdsOfThisSet.Any())
                    aReportItemIdsToBePrinted.AddRange(itemIdsOfThisSet);

                SearchValue.DeleteData(searchValueGuid, aContext.Database.Connection, null);
            }

            return true;
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it or catch its exceptions. Its
        /// outcome is visible only through StatusForAsyncPrinting once the run ends.
        /// </summary>
        public static async void EngangeGartetixXPrintEngineAsync(CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence, int aReportID, Data.PrintType aPrintType, string aSavePath, string aFileName, global::Gartetix.GartetixX.Data.Entities aContext, bool aCheckDocumentAvailability, bool aIncludeAdditionalChanges, bool aUseProgress, Data.ReportCollection aDifferingCollection = null, bool? aOverridePrintFreeTextAndComment = null, List<TemplateXBase> aDifferingTemplates = null)
        {
            try
            {
                // Runs the synchronous print on a thread pool thread and stores its returned
                // status.
                StatusForAsyncPrinting = await Task.Run(() => EngangeGartetixXPrintEngine_ForPrint(aEnvironment, aLicence, aReportID, aPrintType, aSavePath, aFileName, aContext, aCheckDocumentAvailability, aIncludeAdditionalChanges, aUseProgress, aDifferingCollection, aOverridePrintFreeTextAndComment, aDifferingTemplates, null));
            }
            catch (Exception ex)
            {
                aEnvironment.Log(ErrorLogLevel.Error, "EngangeGartetixXPrintEngineAsync", "Error while running Printing Async.", ex);

                // Any exception from the print run is recorded as Error_Database, whatever its
                // cause.
                StatusForAsyncPrinting = Status_PrintEngine.Error_Database;
            }
            finally
            {
                // The progress message is hidden whether the print succeeds or fails.
                MessageProgress.Hide();
            }
        }
    }
}

/*
 * Filters a list of report items down to the ones still to be printed. Two helper routines stage
 * exclusion IDs in the SearchValues table, each under its own new session GUID. The IDs are read
 * back, the staged rows are deleted, and matching items are removed from the list in place.
 * History exclusions are keyed by the report ID, and change exclusions by the report code plus the
 * additional-changes flag; both use the collection's settings. If either helper fails, the status
 * is set to an unexpected error and an exception is thrown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using GartetixXTools;
using Gartetix.GartetixX.Data;

using MSWord = Microsoft.Office.Interop.Word;
using DevExpress.XtraRichEdit.API.Native;

using DevExpress.XtraReports.UI;
using Gartetix.GartetixX.Printing;
using GartetixXLicence;
using static Gartetix.Controls.EventArguments.ToolBarButtonEventArgs;
using DevExpress.XtraPrinting;
using DevExpress.Charts.Native;
using DevExpress.XtraCharts.Native;
using DevExpress.Utils.Extensions;
using DevExpress.XtraReports.Native.Printing;
using DevExpress.Spreadsheet;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Office.Interop.Word;
using DevExpress.DataAccess.Sql;

namespace Gartetix.GartetixX.Printing
{
    public static partial class PrintingStaticMethods
    {
        /// <summary>
        /// Returns the same list instance it was given, after removing items from it. A null or
        /// empty list comes back untouched with status Success.
        /// </summary>
        private static List<ReportItem> RemoveNotToBePrintedAndNotChanged(
        CurrentUserEnvironment aEnvironment,
        List<ReportItem> aReportItemList, ReportCollection aReportCollection, Report aReport,
        Entities aContext,
        bool aIncludeAdditionalChanges, out Status_PrintEngine aStatus)
        {
            
            aStatus = Status_PrintEngine.Success;
            if (aReportItemList != null && aReportItemList.Any())
            {
                // Separate GUIDs keep the two staged ID sets apart in the shared SearchValues
                // table, so each read-back picks up only its own rows.
                var lSessionIDForHistory = Guid.NewGuid();
                var lSessionIDForChanges = Guid.NewGuid();
                List<int> lSearchValuesForHistoryExclusion = null;
                List<int> lSearchValuesForChangesExclusion = null;
                // Both flags start false, so each preparation block below runs exactly once per
                // call.
                var lHistoryExclusionPrepared = false;
                var lChangedExclusionPrepared = false;
                if (aReportItemList.Any())
                {
                    if (!lHistoryExclusionPrepared)
                    {
                        lHistoryExclusionPrepared = PrepareExclusionListHistory(aEnvironment, aReportCollection.ReportCollectionSetting, aReport.ReportID,
                            aContext, lSessionIDForHistory);
                        if (!lHistoryExclusionPrepared)
                        {
                            aStatus = Status_PrintEngine.UnexpectedError;
                            throw new Exception("PrepareExclusionListHistory failed.");
                        }

                        else
                        lSearchValuesForHistoryExclusion = aContext.SearchValues.Where(sv => sv.Guid == lSessionIDForHistory).Select(sv => sv.IntValue).ToList();
                    }

                    if (!lChangedExclusionPrepared)
                    {
                        lChangedExclusionPrepared = PrepareExclusionListChanges(aEnvironment, aReportCollection.ReportCollectionSetting,
                            aReport.ReportCode, aIncludeAdditionalChanges,
                            aContext, lSessionIDForChanges);
                        if (!lChangedExclusionPrepared)
                        {
                            aStatus = Status_PrintEngine.UnexpectedError;
                            throw new Exception("PrepareExclusionListChanges failed.");
                        }
                        else
                        lSearchValuesForChangesExclusion = aContext.SearchValues.Where(sv => sv.Guid == lSessionIDForChanges).Select(sv => sv.IntValue).ToList();
                    }

                    // The staged rows are deleted only after both ID lists have been materialized
                    // with ToList, since deleting earlier would leave nothing to read. This is not
                    // reached if either preparation throws.
                    SearchValue.DeleteData(lSessionIDForHistory, aContext.Database.Connection, null);
                    SearchValue.DeleteData(lSessionIDForChanges, aContext.Database.Connection, null);
                }

                if (lSearchValuesForHistoryExclusion != null && lSearchValuesForHistoryExclusion.Any())
                {
                    // For example, if history yields IDs 5 and 9 and the list holds items 5, 7 and
                    // 9, only item 7 remains.
                    aReportItemList.RemoveAll(s => lSearchValuesForHistoryExclusion.Contains(s.ReportItemID));
                }

                if (lSearchValuesForChangesExclusion != null && lSearchValuesForChangesExclusion.Any())
                {
                    // The change exclusion runs on whatever the history step left, so an ID found
                    // in both sets is simply removed once.
                    aReportItemList.RemoveAll(s => lSearchValuesForChangesExclusion.Contains(s.ReportItemID));
                }
            }
            return aReportItemList;
        }
    }
}

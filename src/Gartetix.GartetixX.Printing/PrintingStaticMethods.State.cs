/*
 * Holds shared static counters and status for the printing code and collects the report items to
 * print. GetReportItemsListToBePrinted picks root item IDs and the root IDs of sub items,
 * optionally only open ones. It stores them under a new Guid through SearchValue.InsertData. It
 * then passes that Guid to CreateReportItemsListToBePrinted, which builds the list, and deletes
 * the stored rows once it returns.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.IO.Compression;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Gartetix.GartetixX;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Printing;
using Gartetix.GartetixX.tools;
using Gartetix.GartetixX.Notify;
using Gartetix.GartetixX.LicenceManagement;
using Gartetix.Controls;

using DevExpress.XtraReports.UI;

using EntityState = System.Data.Entity.EntityState;

using Report = Gartetix.GartetixX.Data.Report;
using ReportCollection = Gartetix.GartetixX.Data.ReportCollection;

namespace Gartetix.GartetixX.Printing {
	public static partial class PrintingStaticMethods {

		private static int _stepsInReport = 0;
		public static int _stepsInAgenda = 0;
		public static ReportPrintTool ReportPrintToolForPreview;

		/// <summary>
		/// The setter adds 30 to the assigned value, so assigning 10 makes the getter return 40.
		/// </summary>
		public static int StepsInReport {
			get {
				return _stepsInReport;
			}
			set {
				_stepsInReport = value + 30;
			}
		}

		/// <summary>
		/// The setter adds 7, so assigning 5 reads back as 12; writing the public field
		/// _stepsInAgenda directly skips this offset.
		/// </summary>
		public static int StepsInAgenda {
			get {
				return _stepsInAgenda;
			}
			set {
				_stepsInAgenda = value + 7;
			}
		}

		static Status_PrintEngine _statusForAsyncPrinting;
		/// <summary>
		/// Reading consumes the value: the getter returns the stored status and resets it to None,
		/// so a second read without a new assignment yields None.
		/// </summary>
		public static Status_PrintEngine StatusForAsyncPrinting {
			get {
				Status_PrintEngine status = _statusForAsyncPrinting;
				_statusForAsyncPrinting = Status_PrintEngine.None;
				return status;
			}
			set {
				_statusForAsyncPrinting = value;
			}
		}

		public static Tuple<IEnumerable<ReportItem>, Status_GetAllOpenItemsForReport> GetAllOpenItemsForReport_AsyncReturnvalue;

		public static string CreateAgendaOpenItemListfromReportItems_AsyncReturnvalue;

		/// <summary>
		/// Sucht im Context alle, dem Report zugehörigen ReportItems (ReportItems mit der ReportID, die von der Stored Procedure in der dazugehörigen Tabelle gesucht wurden)
		/// und gibt sie als Liste (ReportItem[]) zurück. Dabei in Root und Sub unterteilen!
		/// </summary>
		public static List<ReportItem> GetReportItemsListToBePrinted(CurrentUserEnvironment aEnvironment, Report aReport , Entities aContext, bool aCheckDocumentAvailability, bool aIncludeAdditionalChanges, out Status_PrintEngine aStatus, out List<Chapter> aChapterList, ReportCollection aDifferingCollection = null) {
			// Starts at None_Value; the out call to CreateReportItemsListToBePrinted below
			// overwrites it.
			aStatus = Status_PrintEngine.None_Value;

			try {
				// create temporary storage for ReportItem IDs
				Guid id = Guid.NewGuid();

				// priority for selection:
				// 1.	if PrintOnlyOpen is true - use all open roots and find their subs
				// 3.	use all roots and find their subs
				IEnumerable<int> RootList = null;
				IEnumerable<int> SubList = null;
				aChapterList = new List<Chapter>();

				var ReportItemList = new List<ReportItem>();

				// A differing collection replaces the report's own collection for the settings
				// check and is also passed on below.
				var collection = aDifferingCollection ?? aReport.ReportCollection;
				// A null Prepare_PrintOnlyOpenItems counts as false, so all items are selected.
				if (collection.ReportCollectionSetting.Prepare_PrintOnlyOpenItems != null && collection.ReportCollectionSetting.Prepare_PrintOnlyOpenItems.Value) {
					// 1
					RootList = aContext.ReportItems.Where(s => s.ReportID == aReport.ReportID && s.IsRoot && s.ItemStatus.StatusType == ReportItemStatusType.Open).Select(s => s.ReportItemID).ToList();
					// Sub items contribute their RootID, not their own ID, so the set below holds
					// root IDs only.
					SubList = aContext.ReportItems.Where(s => s.ReportID == aReport.ReportID && !s.IsRoot && s.ItemStatus.StatusType == ReportItemStatusType.Open).Select(s => s.RootID.Value).ToList();					
				} else {
					// 3
					RootList = aContext.ReportItems.Where(s => s.ReportID == aReport.ReportID && s.IsRoot).Select(s => s.ReportItemID).ToList();
					SubList = aContext.ReportItems.Where(s => s.ReportID == aReport.ReportID && !s.IsRoot).Select(s => s.RootID.Value).ToList();
				}

				// The HashSet drops duplicates, e.g. roots {1, 2} and subs under roots {2, 3} give
				// {1, 2, 3}.
				var IDs = new HashSet<int>(RootList);
				IDs.UnionWith(SubList);

				try {
					// If the insert fails, the status becomes GetReportItems_Error and the
					// exception is rethrown; the outer catch logs again and rethrows.
					SearchValue.InsertData(id, IDs, aContext.Database.Connection);
				} catch (Exception) {
					aEnvironment.Log(ErrorLogLevel.DATABASE_ERROR, "GetReportItemsListToBePrinted", "Error while inserting ReportIDs to SearchValues.");
					aStatus = Status_PrintEngine.GetReportItems_Error;
					throw;
				}

				// Both outcomes delete the rows stored under id and return the built list; callers
				// tell failure apart through aStatus.
				if (!CreateReportItemsListToBePrinted(aEnvironment, aReport, collection, id, aContext, aCheckDocumentAvailability, aIncludeAdditionalChanges, out aStatus, out ReportItemList, out aChapterList, aDifferingCollection)) {
					SearchValue.DeleteData(id, aContext.Database.Connection);
					return ReportItemList;
				}

				SearchValue.DeleteData(id, aContext.Database.Connection);

				return ReportItemList;
			} catch (Exception) {
				aEnvironment.Log(ErrorLogLevel.DATABASE_ERROR, "GetReportItemsListToBePrinted", "Error while getting ReportItemList.");
				throw;
			}
		}
	}
}

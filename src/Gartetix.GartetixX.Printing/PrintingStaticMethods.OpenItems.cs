/*
 * Collects the report items that a printed report lists as open, loads the related data the
 * printout reads, and sorts them. A single static method first runs one EF query per status group,
 * each with its chapter, item status and involved entities: open items of the report, then
 * optionally in-progress and permanent-info items of the same report, then resubmitted and
 * deferred items from the report collection. It then explicitly loads each item's report or root
 * report, optionally its child items, and each involved entity's employee or group data. Finally
 * it orders the list and returns it paired with a status value. Throughout, a status variable
 * records the current phase so that the catch block can log where a failure happened.
 */
using DevExpress.XtraPrinting;
using DevExpress.XtraPrinting.Export.Pdf;
using Microsoft.Office.Interop.Word;
using Gartetix.GartetixX.Cache;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using static Gartetix.GartetixX.Message.MessageStaticMethods;
using GetStaffLists = Gartetix.GartetixX.Data.ProcedureExecutions.GetStaffLists;

namespace Gartetix.GartetixX.Printing
{
	public static partial class PrintingStaticMethods
	{
		/// <summary>
		/// Returns the collected items together with a status. On success the status is OK. When
		/// aContext is null it is ErrorInput_ContextNull with an empty list. Exceptions are logged
		/// and rethrown, so no failure status is ever returned. When aUseMessageProgress is true,
		/// the method advances the shared MessageProgress bar and resets its maximum midway.
		/// </summary>
		public static Tuple<IEnumerable<ReportItem>, Status_GetAllOpenItemsForReport>
            GetAllOpenItemsForReport(
            CurrentUserEnvironment aEnvironment,
            int aReportId,
            int aReportCollectionId,
            DateTime? aQualifyingDate,
            OpenItemsForReport_OrderType aOrderType,
            Entities aContext,
            bool aUseMessageProgress,
            bool aIncludeInProgress = true,
            bool aIncludePermanentInfo = true,
            bool aIncludeResubmission = true,
            bool aIncludeDeferred = true,
            bool aIncludeSubItems = true,
            bool aIncludeInvolved = false,
            bool aIfDateIsNullGetAllItems = true)
		{
			// Set before each phase and read only by the catch block, so that error logs name the
			// step that failed.
			Status_GetAllOpenItemsForReport lStatus = Status_GetAllOpenItemsForReport.OK;
			// Holds the ID of the report item or involved entity being processed when an exception
			// occurs, so it can appear in the error log.
			int lReportItemID = 0;
			List<ReportItem> lRetVal = new();
			if (aContext != null)
			{
				try
				{
					// Turns off automatic change detection while many entities are loaded. The
					// finally block turns it back on after a single explicit DetectChanges.
					aContext.Configuration.AutoDetectChangesEnabled = false;
					//get related report
					lStatus = Status_GetAllOpenItemsForReport.GetReportTarget;
					// Supplies the ReportCode that bounds the resubmission and deferred queries to
					// this report and earlier ones in the collection.
					Report lTargetReport = aContext.Reports.FirstOrDefault(s => s.ReportID == aReportId);
					// This first query always runs, whatever the include flags are. It collects
					// items of this report whose status type is StandardStatusOpen, and its result
					// replaces the empty list.
					lStatus = Status_GetAllOpenItemsForReport.GetAllReportItemsInProgress;
					//get all items in progress
					lRetVal = aContext.ReportItems
						.Include(s => s.Chapter)
						.Include(s => s.InvolvedEntities)
						.Include(s => s.ItemStatus)
						.Where(s => s.ReportID == aReportId && s.ItemStatus.StatusType == ReportItemStatusType.StandardStatusOpen).ToList();
					// This step and the ones after each query are five fixed steps, taken before
					// SetNewMaxCount changes the maximum.
					if (aUseMessageProgress) MessageProgress.Step();
					if (aIncludeInProgress)
					{
						lStatus = Status_GetAllOpenItemsForReport.GetAllReportItemsOpen;
						// Adds items of this report that have the in-progress status type.
						lRetVal.AddRange(
							aContext.ReportItems
								.Include(s => s.Chapter)
								.Include(s => s.InvolvedEntities)
								.Include(s => s.ItemStatus)
									.Where(s => s.ReportID == aReportId && s.ItemStatus.StatusType == ReportItemStatusType.StandardStatusInProgress));
					}
					if (aUseMessageProgress) MessageProgress.Step();
					// also add all items with permanent info write ups
					if (aIncludePermanentInfo)
					{
						lStatus = Status_GetAllOpenItemsForReport.GetAllReportItemsPermanentInfo;
						// Adds items of this report whose status is permanent information, so that
						// they are printed on every run.
						lRetVal.AddRange(
							aContext.ReportItems
								.Include(s => s.Chapter)
								.Include(s => s.InvolvedEntities)
								.Include(s => s.ItemStatus)
								.Where(s => s.ReportID == aReportId && s.ItemStatus.StatusType == ReportItemStatusType.StandardStatusPermanent));
					}
					if (aUseMessageProgress) MessageProgress.Step();
					// also add all items with resubmission date <= qualifyingdate within the same report collection and <= current report
					if (aIncludeResubmission && aQualifyingDate.HasValue)
					{
						lStatus = Status_GetAllOpenItemsForReport.GetAllReportItemsResubmission;
						// Reaches across the whole report collection. It picks items whose report
						// code compares at or before the target report's code, whose DeferredUntil
						// is not later than the qualifying date, and which are not reactivated.
						lRetVal.AddRange(
							aContext.ReportItems
								.Include(s => s.Chapter)
								.Include(s => s.InvolvedEntities)
								.Include(s => s.ItemStatus)
								.Where(s => s.Report.ReportCode.CompareTo(lTargetReport.ReportCode) <= 0
											&& s.Report.ReportCollectionID == aReportCollectionId
											&& s.DeferredUntil <= aQualifyingDate.Value
											&& s.Reactivated == false
											&& s.ItemStatus.StatusType == ReportItemStatusType.StandardStatusResubmit));
					}
					//..or if no qualifying date is defined, add all resubmission items
					else if ((aIncludeResubmission && aQualifyingDate == null) && aIfDateIsNullGetAllItems)
					{
						lStatus = Status_GetAllOpenItemsForReport.GetAllReportItemsResubmissionWithoutDate;
						// When no date is given and aIfDateIsNullGetAllItems is true, the date and
						// Reactivated filters are dropped, so every resubmission item of this and
						// earlier reports in the collection qualifies. If that flag is false with
						// a null date, no resubmission items are added.
						lRetVal.AddRange(
							aContext.ReportItems
								.Include(s => s.Chapter)
								.Include(s => s.InvolvedEntities)
								.Include(s => s.ItemStatus)
								.Where(s => s.Report.ReportCode.CompareTo(lTargetReport.ReportCode) <= 0
											&& s.Report.ReportCollectionID == aReportCollectionId
											&& s.ItemStatus.StatusType == ReportItemStatusType.StandardStatusResubmit));
					}
					if (aUseMessageProgress) MessageProgress.Step();
					// also add all items with deferred date  <= qualifyingdate within the same report collection and <= current report
					if (aIncludeDeferred && aQualifyingDate.HasValue)
					{
						lStatus = Status_GetAllOpenItemsForReport.GetAllReportItemsDeferred;
						// Uses the same filter as the resubmission query, applied to the deferred
						// status type.
						lRetVal.AddRange(
							aContext.ReportItems
								.Include(s => s.Chapter)
								.Include(s => s.InvolvedEntities)
								.Include(s => s.ItemStatus)
								.Where(s => s.Report.ReportCode.CompareTo(lTargetReport.ReportCode) <= 0
											&& s.Report.ReportCollectionID == aReportCollectionId
											&& s.DeferredUntil <= aQualifyingDate.Value
											&& s.Reactivated == false
											&& s.ItemStatus.StatusType == ReportItemStatusType.StandardStatusDeferred));
					}
					//..or if no qualifying date is defined, add all deferred items
					else if ((aIncludeDeferred && aQualifyingDate == null) && aIfDateIsNullGetAllItems)
					{
						lStatus = Status_GetAllOpenItemsForReport.GetAllReportItemsDeferredWithoutDate;
						// The deferred counterpart of the dateless resubmission branch, with the
						// same rule when aIfDateIsNullGetAllItems is false.
						lRetVal.AddRange(
							aContext.ReportItems
								.Include(s => s.Chapter)
								.Include(s => s.InvolvedEntities)
								.Include(s => s.ItemStatus)
								.Where(s => s.Report.ReportCode.CompareTo(lTargetReport.ReportCode) <= 0
											&& s.Report.ReportCollectionID == aReportCollectionId
											&& s.ItemStatus.StatusType == ReportItemStatusType.StandardStatusDeferred));
					}
					if (aUseMessageProgress) MessageProgress.Step();
					// Sizes the bar at three steps per item plus one for the final step after
					// sorting. The three are the report-loading loop, the child-item loop and the
					// involved-entity loop. For example, 10 items give a maximum of 31.
					if (aUseMessageProgress) MessageProgress.SetNewMaxCount((lRetVal.Count() * 3) + 1, true);
					foreach (ReportItem lReportItem in lRetVal)
					{
						// A root item loads its own Report. A non-root item loads its Root, and
						// then that root's Report when a root exists, so the printout can show
						// where the item originated.
						if (lReportItem.IsRoot == true) aContext.Entry(lReportItem).Reference(s => s.Report).Load();
						else
						{
							aContext.Entry(lReportItem).Reference(s => s.Root).Load();
							if (lReportItem.Root != null) aContext.Entry(lReportItem.Root).Reference(s => s.Report).Load();
						}
						if (aUseMessageProgress) MessageProgress.Step();
					}
					if (aIncludeSubItems)
					{
						//read all child reportItems as well
						foreach (ReportItem lReportItem in lRetVal)
						{
							lReportItemID = lReportItem.ReportItemID;
							lStatus = Status_GetAllOpenItemsForReport.LoopThroughChildReportItems;
							// Child items are loaded onto each item's ChildReportItems but are
							// never added to the returned list. They are reached only through
							// their parent.
							aContext.Entry(lReportItem).Collection(s => s.ChildReportItems).Load();
							if (lReportItem.ChildReportItems != null && lReportItem.ChildReportItems.Any())
							{
								foreach (ReportItem lChild in lReportItem.ChildReportItems)
								{
									lReportItemID = lChild.ReportItemID;
									lStatus = Status_GetAllOpenItemsForReport.LoopThroughChildChildReportItems;
									// Children were not fetched through the Include calls above,
									// so their chapter, status and involved entities are loaded
									// explicitly here, one query each.
									aContext.Entry(lChild).Reference(s => s.Chapter).Load();
									aContext.Entry(lChild).Reference(s => s.ItemStatus).Load();
									aContext.Entry(lChild).Collection(s => s.InvolvedEntities).Load();
								}
							}
							if (aUseMessageProgress) MessageProgress.Step();
						}
					}
					if (aIncludeInvolved)
					{
						//read involved entities of all reportItems
						foreach (ReportItem lReportItem in lRetVal)
						{
							foreach (InvolvedEntity lInvolved in lReportItem.InvolvedEntities)
							{
								// Reuses lReportItemID for the involved entity's ID. The catch
								// block labels this value as an InvolvedID for these phases.
								lReportItemID = lInvolved.InvolvedEntityID;
								// An involved entity with an EmployeeProjectDataID is handled as a
								// single employee. Any other is treated as an employee group, and
								// only its group reference is loaded.
								if (lInvolved.EmployeeProjectDataID != null)
								{
									lStatus = Status_GetAllOpenItemsForReport.HandleSingleEmployeeProjectData;
									aContext.Entry(lInvolved).Reference(s => s.EmployeeProjectData).Load();
									if (lInvolved.EmployeeProjectData != null)
									{
										lStatus = Status_GetAllOpenItemsForReport.HandleSubEntityCompanyProjectDataOfInChildReportItem;
										// With aIncludeInvolved set, the employee data and then
										// its company project data are refreshed with more layer
										// flags enabled than in the else branch below.
										XControllerRefreshEntity.EmployeeProjectDataRefreshLayers(aEnvironment, lInvolved.EmployeeProjectData, aContext, true, true, true, true, true, false, true, false);
										if (lInvolved.EmployeeProjectData.CompanyProjectData != null)
										{
											lStatus = Status_GetAllOpenItemsForReport.HandleCompanyProjectData;
											XControllerRefreshEntity.CompanyProjectDataRefreshLayers(lInvolved.EmployeeProjectData.CompanyProjectData, aContext, true, true, true, false, true, false, true, true, false);
										}
									}
								}
								else
								{
									lStatus = Status_GetAllOpenItemsForReport.HandleEmployeeProjectDataGroup;
									aContext.Entry(lInvolved).Reference(s => s.EmployeeProjectDataGroup).Load();
								}
							}
							// Walks the children's involved entities with the same rules as the
							// parent's. Children appear here only through whatever
							// ChildReportItems holds at this point.
							foreach (ReportItem lChild in lReportItem.ChildReportItems)
							{
								foreach (InvolvedEntity lInvolved in lChild.InvolvedEntities)
								{
									lReportItemID = lInvolved.InvolvedEntityID;
									if (lInvolved.EmployeeProjectDataID != null)
									{
										lStatus = Status_GetAllOpenItemsForReport.HandleSingleEmployeeProjectData;
										aContext.Entry(lInvolved).Reference(s => s.EmployeeProjectData).Load();
										if (lInvolved.EmployeeProjectData != null)
										{
											lStatus = Status_GetAllOpenItemsForReport.HandleSubEntityCompanyProjectDataOfInChildReportItem;
											XControllerRefreshEntity.EmployeeProjectDataRefreshLayers(aEnvironment, lInvolved.EmployeeProjectData, aContext, true, true, true, true, true, false, true, false);
											if (lInvolved.EmployeeProjectData.CompanyProjectData != null)
											{
												lStatus = Status_GetAllOpenItemsForReport.HandleCompanyProjectData;
												XControllerRefreshEntity.CompanyProjectDataRefreshLayers(lInvolved.EmployeeProjectData.CompanyProjectData, aContext, true, true, true, false, true, false, true, true, false);
											}
										}
									}
									else
									{
										lStatus = Status_GetAllOpenItemsForReport.HandleEmployeeProjectDataGroup;
										aContext.Entry(lInvolved).Reference(s => s.EmployeeProjectDataGroup).Load();
									}
								}
							}
							if (aUseMessageProgress) MessageProgress.Step();
						}
					}
					else
					{
						//read involved entities of all reportItems
						foreach (ReportItem lReportItem in lRetVal)
						{
							foreach (InvolvedEntity lInvolved in lReportItem.InvolvedEntities)
							{
								lReportItemID = lInvolved.InvolvedEntityID;
								if (lInvolved.EmployeeProjectDataID != null)
								{
									lStatus = Status_GetAllOpenItemsForReport.HandleSingleEmployeeProjectData;
									aContext.Entry(lInvolved).Reference(s => s.EmployeeProjectData).Load();
									if (lInvolved.EmployeeProjectData != null)
									{
										lStatus = Status_GetAllOpenItemsForReport.HandleSubEntityCompanyProjectDataOfChildInReportInvolved;
										// The lighter refresh used when aIncludeInvolved is false.
										// Only a few layer flags are passed as true.
										XControllerRefreshEntity.EmployeeProjectDataRefreshLayers(aEnvironment, lInvolved.EmployeeProjectData, aContext, false, false, true, true, false, false, false, false);
										if (lInvolved.EmployeeProjectData.CompanyProjectData != null)
										{
											lStatus = Status_GetAllOpenItemsForReport.HandleCompanyProjectData_ReportInvolved;
											XControllerRefreshEntity.CompanyProjectDataRefreshLayers(lInvolved.EmployeeProjectData.CompanyProjectData, aContext, false, false, true, false, false, false, false, false, false);
										}
									}
								}
								else
								{
									lStatus = Status_GetAllOpenItemsForReport.HandleEmployeeProjectDataGroup_ReportInvolved;
									aContext.Entry(lInvolved).Reference(s => s.EmployeeProjectDataGroup).Load();
								}
							}
							// Child items get the same lighter treatment as their parent in this
							// branch.
							foreach (ReportItem lChild in lReportItem.ChildReportItems)
							{
								foreach (InvolvedEntity lInvolved in lChild.InvolvedEntities)
								{
									lReportItemID = lInvolved.InvolvedEntityID;
									if (lInvolved.EmployeeProjectDataID != null)
									{
										lStatus = Status_GetAllOpenItemsForReport.HandleSingleEmployeeProjectData;
										aContext.Entry(lInvolved).Reference(s => s.EmployeeProjectData).Load();
										if (lInvolved.EmployeeProjectData != null)
										{
											lStatus = Status_GetAllOpenItemsForReport.HandleSubEntityCompanyProjectDataOfChildInReportInvolved;
											XControllerRefreshEntity.EmployeeProjectDataRefreshLayers(aEnvironment, lInvolved.EmployeeProjectData, aContext, false, false, true, true, false, false, false, false);
											if (lInvolved.EmployeeProjectData.CompanyProjectData != null)
											{
												lStatus = Status_GetAllOpenItemsForReport.HandleCompanyProjectData_ReportInvolved;
												XControllerRefreshEntity.CompanyProjectDataRefreshLayers(lInvolved.EmployeeProjectData.CompanyProjectData, aContext, false, false, true, false, false, false, false, false, false);
											}
										}
									}
									else
									{
										lStatus = Status_GetAllOpenItemsForReport.HandleEmployeeProjectDataGroup_ReportInvolved;
										aContext.Entry(lInvolved).Reference(s => s.EmployeeProjectDataGroup).Load();
									}
								}
							}
							if (aUseMessageProgress) MessageProgress.Step();
						}
					}
					// sort
					switch (aOrderType)
					{
						// Items without a chapter come first, ordered by ReportAndReportItemCode.
						// Items with a chapter follow, ordered by the chapter's SortingNumber and
						// then by code. For example, codes B (no chapter), A (chapter 2) and C
						// (chapter 1) end up as B, C, A.
						case OpenItemsForReport_OrderType.SortingIndex:
							lStatus = Status_GetAllOpenItemsForReport.OrderBySortingIndex;
							// get all without chapters; sorted by action
							List<ReportItem> lSortedList = lRetVal
								.Where(s => s.Chapter == null)
								.OrderBy(s => s.ReportAndReportItemCode)
								.ToList();
							// add all with chapter sorted by sorting number of chapter and then by action
							lSortedList.AddRange(lRetVal
								.Where(s => s.Chapter != null)
								.OrderBy(s => s.Chapter.SortingNumber)
								.ThenBy(s => s.ReportAndReportItemCode));
							lRetVal = lSortedList;
							break;
						case OpenItemsForReport_OrderType.ReportAndReportItemCode:
							lStatus = Status_GetAllOpenItemsForReport.OrderByReportAndReportItemCode;
							lRetVal = lRetVal
								.OrderBy(s => s.ReportAndReportItemCode)
								.ToList();
							break;
						// LINQ OrderBy is stable, so items with equal status types keep the order
						// in which the queries added them: open first, then in-progress,
						// permanent, resubmission and deferred.
						case OpenItemsForReport_OrderType.ItemStatus:
							lStatus = Status_GetAllOpenItemsForReport.OrderByItemStatus;
							lRetVal = lRetVal
								.OrderBy(s => s.ItemStatus.StatusType)
								.ToList();
							break;
					}
					if (aUseMessageProgress) MessageProgress.Step();
				}
				catch (Exception)
				{
					// The child-item phases log the item ID. The involved-entity phases listed
					// next log the involved ID. The group-loading statuses fall through to the
					// general message only.
					if (lStatus == Status_GetAllOpenItemsForReport.LoopThroughChildReportItems
						|| lStatus == Status_GetAllOpenItemsForReport.LoopThroughChildChildReportItems)
					{
						aEnvironment.Log(ErrorLogLevel.ERROR_MESSAGE_NONBLOCKING_COMPANY,
								$"PrintingStaticMethods.{nameof(GetAllOpenItemsForReport)}()",
						$"Error {lStatus} occured on ReportItemID: {lReportItemID}");
					}
					else if (lStatus == Status_GetAllOpenItemsForReport.HandleSingleEmployeeProjectData
						|| lStatus == Status_GetAllOpenItemsForReport.HandleSubEntityCompanyProjectDataOfInChildReportItem
						|| lStatus == Status_GetAllOpenItemsForReport.HandleCompanyProjectData
						|| lStatus == Status_GetAllOpenItemsForReport.HandleSubEntityCompanyProjectDataOfChildInReportInvolved
						|| lStatus == Status_GetAllOpenItemsForReport.HandleCompanyProjectData_ReportInvolved)
					{
						aEnvironment.Log(ErrorLogLevel.ERROR_MESSAGE_NONBLOCKING_COMPANY,
								$"PrintingStaticMethods.{nameof(GetAllOpenItemsForReport)}()",
						$"Error {lStatus} occured on InvolvedID: {lReportItemID}");
					}
					// This message is always logged. It records the phase, the report, the date or
					// "null", and every include flag, so the failing call can be reconstructed.
					aEnvironment.Log(ErrorLogLevel.ERROR_MESSAGE_NONBLOCKING_COMPANY,
						$"PrintingStaticMethods.{nameof(GetAllOpenItemsForReport)}()",
						$"Error while {lStatus} getting viable open ReportItems for Report: {aReportId} and QualifyingDate: {(aQualifyingDate.HasValue ? aQualifyingDate.Value.ToShortDateString() : "null")} - Set To: IncludeInProgress {aIncludeInProgress.ToString()} | IncludePermanentInfo {aIncludePermanentInfo.ToString()} | IncludeResubmission {aIncludeResubmission.ToString()} | IncludeDeferred {aIncludeDeferred.ToString()} | IncludeSubItems {aIncludeSubItems.ToString()} | IncludeInvolved {aIncludeInvolved.ToString()} | IfDateIsNullGetAllItems {aIfDateIsNullGetAllItems.ToString()}");
					// Rethrows with the original stack trace, after the finally block has restored
					// change tracking.
					throw;
				}
				finally
				{
					// Runs on both success and failure. Changes are detected once before automatic
					// detection is re-enabled, so edits made while it was off are not missed.
					aContext.ChangeTracker.DetectChanges();
					aContext.Configuration.AutoDetectChangesEnabled = true;
				}
			}
			else
			{
				// Nothing is queried and no exception is thrown. The caller must check the status
				// to tell this case from an empty result.
				lStatus = Status_GetAllOpenItemsForReport.ErrorInput_ContextNull;
				aEnvironment.Log(ErrorLogLevel.ERROR_MESSAGE_NONBLOCKING_COMPANY,
					$"PrintingStaticMethods.{nameof(GetAllOpenItemsForReport)}()",
					$"Method was called with Context == null");
				return new Tuple<IEnumerable<ReportItem>, Status_GetAllOpenItemsForReport>(lRetVal, lStatus);
			}
			// Resets the status, which still holds the last phase name (for example a sort phase),
			// so a normal return reports OK.
			lStatus = Status_GetAllOpenItemsForReport.OK;
			return new Tuple<IEnumerable<ReportItem>, Status_GetAllOpenItemsForReport>(lRetVal, lStatus);
		}
	}
}

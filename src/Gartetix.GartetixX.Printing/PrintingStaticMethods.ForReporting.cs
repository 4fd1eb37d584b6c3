/*
 * Builds and outputs a reporting document for a report collection, in three guarded phases whose
 * order matters. First it loads the collection's document tags, its template entities, the
 * selected report items (optionally with their history) and the selected task items, passing the
 * ID lists through the SearchValues table under temporary GUIDs. Next it checks the required
 * templates one after another and collects them into a list. Finally it builds a ReportingComplete
 * from that data and sends it to preview, PDF, RTF or Excel. Each phase runs only if the earlier
 * ones succeeded, and the outcome is reported through a single Status_PrintEngine value.
 */
using DevExpress.XtraReports.UI;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Drawing.Printing;
using System.Linq;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Printing
{
	public static partial class PrintingStaticMethods
	{

		#region "Methods"


		/// <summary>
		/// Returns a status rather than a flag; None means no phase recorded a problem, and on
		/// success the value is whatever PrepareReport or the chosen output method last wrote
		/// through its out parameter. aDifferingTemplates, when non-empty, replaces the templates
		/// configured on the collection setting.
		/// </summary>
		public static Status_PrintEngine EngangeGartetixXPrintEngine_ForReporting(CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence, List<int> aReportItemIDs, List<int> aTaskItemIDs, ReportCollection aCollection, Project aProject, string[] aFilterText, PrintType aPrintType, string aSavePath, string aFileName, Entities aContext, bool aCheckDocumentAvailability, bool aLoadAllItemsHistory, bool aUseProgress, bool? aOverridePrintFreeTextAndComment = null, List<TemplateXBase> aDifferingTemplates = null)
		{
			ReportCollection lReportCollection = null;

			// None doubles as "no error recorded yet"; later phases test for it before
			// overwriting, so the first specific failure status is kept.
			Status_PrintEngine lResult = Status_PrintEngine.None;

				bool lSuccess = true;

			// Templates are appended in a fixed order (core, participants, chapter, item chains,
			// optional header/footer) and passed to ReportingComplete in that order.
			List<TemplateXBase> lTemplates = new List<TemplateXBase> { };

			List<ReportItem> lPrintReportItemList = null;


			List<TaskItem> lPrintTaskItemList = null;

			try
			{
				lReportCollection = aCollection;

				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				// Only collection-level tags are loaded, meaning those with no ReportID.
				lReportCollection.DocumentTags = aContext.DocumentTags.Where(s => s.ReportCollectionID == lReportCollection.ReportCollectionID && s.ReportID == null).ToList();

				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				// Each template navigation is queried only when its ID is set and the entity is
				// not already attached, so templates the caller preloaded are kept as they are.
				// Missing rows leave the property null, which the validation phase reports as "not
				// found".
				if (lReportCollection.ReportCollectionSetting.TemplateReportCoreDataID.HasValue && lReportCollection.ReportCollectionSetting.TemplateReportCoreData == null)
				{
					// The core template is loaded together with its TemplateControlDependencies.
					lReportCollection.ReportCollectionSetting.TemplateReportCoreData = (from s in aContext.TemplateReportCoreData.Include(s => s.TemplateControlDependencies)
						where s.TemplateReportCoreDataID == lReportCollection.ReportCollectionSetting.TemplateReportCoreDataID.Value
						select s).FirstOrDefault();
				}

				if (lReportCollection.ReportCollectionSetting.TemplateParticipantsID.HasValue && lReportCollection.ReportCollectionSetting.TemplateParticipants == null)
				{
					lReportCollection.ReportCollectionSetting.TemplateParticipants = (from s in aContext.TemplateParticipants
						where s.TemplateParticipantID == lReportCollection.ReportCollectionSetting.TemplateParticipantsID.Value
						select s).FirstOrDefault();
				}

				if (lReportCollection.ReportCollectionSetting.TemplateChapterID.HasValue && lReportCollection.ReportCollectionSetting.TemplateChapter == null)
				{
					lReportCollection.ReportCollectionSetting.TemplateChapter = (from s in aContext.TemplateChapters
						where s.TemplateChapterID == lReportCollection.ReportCollectionSetting.TemplateChapterID.Value
						select s).FirstOrDefault();
				}

				if (lReportCollection.ReportCollectionSetting.TemplateReportItemChainsID.HasValue && lReportCollection.ReportCollectionSetting.TemplateReportItemChains == null)
				{
					lReportCollection.ReportCollectionSetting.TemplateReportItemChains = (from s in aContext.TemplateReportItemChains
																						  where s.TemplateReportItemChainID == lReportCollection.ReportCollectionSetting.TemplateReportItemChainsID.Value
																						  select s).FirstOrDefault();
					// The chain's TemplateReportItem and TemplateInvolved lists are filled by
					// explicit queries on the chain ID, and only when the chain row exists.
					if(lReportCollection.ReportCollectionSetting.TemplateReportItemChains != null)
					{
						lReportCollection.ReportCollectionSetting.TemplateReportItemChains.TemplateReportItem = (from s in aContext.TemplateReportItems
																												 where s.TemplateReportItemChainID == lReportCollection.ReportCollectionSetting.TemplateReportItemChainsID
																												 select s).ToList();
						lReportCollection.ReportCollectionSetting.TemplateReportItemChains.TemplateInvolved = (from s in aContext.TemplateInvolved
																												   where s.TemplateReportItemChainID == lReportCollection.ReportCollectionSetting.TemplateReportItemChainsID
																												   select s).ToList();
					}
				}

				if (lReportCollection.ReportCollectionSetting.TemplateHeaderFooterID.HasValue && lReportCollection.ReportCollectionSetting.TemplateHeaderFooter == null)
				{
					lReportCollection.ReportCollectionSetting.TemplateHeaderFooter = (from s in aContext.TemplateHeaderFooter
						where s.TemplateHeaderFooterID == lReportCollection.ReportCollectionSetting.TemplateHeaderFooterID.Value
						select s).FirstOrDefault();
				}

				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				Guid lGuid = Guid.NewGuid();

				// The report item IDs are written to SearchValues under a fresh GUID so that the
				// item query filters through a subquery on that table rather than through the
				// in-memory list.
				SearchValue.InsertData(lGuid, aReportItemIDs, aContext.Database.Connection, null);

				// This query is deferred; it is executed inside the ToList calls below, so
				// DeleteData must stay after them or the filter would find no rows.
				var lSearchValues = aContext.SearchValues.Where(s => s.Guid == lGuid).Select(s => s.IntValue);

				if (aUseProgress)
				{
					MessageProgress.Step();
				}


				// With this setting on, only selected items whose ChangesWereMade flag is set are
				// printed.
				if (lReportCollection.ReportCollectionSetting.PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees)
				{
					lPrintReportItemList = (from s in aContext.ReportItems.Include(s => s.Root.Report).Include(s => s.Report.ReportCollection).Include(s => s.Chapter).Include(s => s.ParentReportItem).Include(s => s.ItemStatus).Include("ReportItemAttributeValues.Attribute.AttributeOptions")
											where lSearchValues.Contains(s.ReportItemID) && s.ChangesWereMade
											select s).ToList();
				}
				else
				{
					lPrintReportItemList = (from s in aContext.ReportItems.Include(s => s.Root.Report).Include(s => s.Report.ReportCollection).Include(s => s.Chapter).Include(s => s.ParentReportItem).Include(s => s.ItemStatus).Include("ReportItemAttributeValues.Attribute.AttributeOptions")
											where lSearchValues.Contains(s.ReportItemID)
											select s).ToList();
				}

				//Get History Items

				if (aLoadAllItemsHistory)
				{
					// The loop walks a snapshot of the items that have a root, while new history
					// items are appended to the live list. For each item it adds other items of
					// the same root (or the root itself) whose report code sorts before the item's
					// report code. Example: an item in report "R3" pulls in its root's items from
					// "R1" and "R2" but not from "R4".
					foreach (var lItem in lPrintReportItemList.Where(s => s.RootID.HasValue).ToList())
					{
						// The ID list is rebuilt on every pass, so history added for an earlier
						// item is not added a second time for a later item that shares the same
						// root.
						var lAlreadyAddedItemIds = lPrintReportItemList.Select(s => s.ReportItemID).ToList();

						lPrintReportItemList.AddRange(
							(from s in aContext.ReportItems.Include(s => s.Root.Report).Include(s => s.Report.ReportCollection).Include(s => s.Chapter).Include(s => s.ItemStatus).Include("ReportItemAttributeValues.Attribute.AttributeOptions")
								where !lAlreadyAddedItemIds.Contains(s.ReportItemID) && (s.RootID == lItem.RootID || s.ReportItemID == lItem.RootID) && string.Compare(s.Report.ReportCode, lItem.Report.ReportCode) < 0
								select s)
							);
					}
				}


				SearchValue.DeleteData(lGuid, aContext.Database.Connection, null);
			
				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				// Task item IDs use their own GUID, following the same insert, query, delete
				// sequence as the report items.
				Guid lTaskGuid = Guid.NewGuid();
				SearchValue.InsertData(lTaskGuid, aTaskItemIDs, aContext.Database.Connection, null);
				var lTaskSearchValues = aContext.SearchValues.Where(s => s.Guid == lTaskGuid).Select(s => s.IntValue);

				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				//Get TaskItems for printing

				lPrintTaskItemList = (from s in aContext.TaskItems.Include(s => s.Project).Include(s => s.TaskItemStatus).Include(s => s.TaskItemPriority).Include(s => s.TaskItemType)
					where lTaskSearchValues.Contains(s.TaskItemID)
					select s).ToList();

				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				//delete SearchGuids
				SearchValue.DeleteData(lTaskGuid, aContext.Database.Connection, null);

				if (aUseProgress)
				{
					MessageProgress.Step();
				}
			}
			catch (Exception ex)
			{
				// Any exception while loading, including failures in template loading, is reported
				// as ReportItemNotFound. Setting lResult here also makes the later phases skip.
				lResult = Status_PrintEngine.ReportItemNotFound;
				aEnvironment.Log(ErrorLogLevel.Error, "EngangeGartetixXPrintEngine_ForReporting", "Error while fetching Report/ReportCollection/ReportCollectionSetting.", ex);
				lSuccess = false;
			}


			//PREPARE TEMPLATES

			if (lSuccess == true && lResult == Status_PrintEngine.None)
			{
				//PREPARE TEMPLATES

				try
				{
					// Caller-supplied templates are used as given; the validation below and its
					// progress steps are skipped in that case.
					if (aDifferingTemplates != null && aDifferingTemplates.Any())
					{
						lTemplates = aDifferingTemplates;
					}
					else
					{
						// Each required template is checked in three stages: no ID gives
						// "Not_Assigned", an ID with no loaded entity gives "not_Found", and blank
						// TemplateXML gives "Not_Available". Example: with the core and
						// participants templates valid but TemplateChapterID null, the result is
						// Template_Chapter_Not_Assigned and the chain template is not checked.
						if (lReportCollection.ReportCollectionSetting.TemplateReportCoreDataID.HasValue)
						{
							if (lReportCollection.ReportCollectionSetting.TemplateReportCoreData != null)
							{
								if (string.IsNullOrWhiteSpace(lReportCollection.ReportCollectionSetting.TemplateReportCoreData.TemplateXML) == false)
								{
									lTemplates.Add(lReportCollection.ReportCollectionSetting.TemplateReportCoreData);
								}
								else
								{
									lResult = Status_PrintEngine.Template_Core_Not_Available;
									lSuccess = false;
								}
							}
							else
							{
								lResult = Status_PrintEngine.Task_Template_Core_not_Found;
								lSuccess = false;
							}
						}
						else
						{
							lResult = Status_PrintEngine.Template_Core_Not_Assigned;
							lSuccess = false;
						}

						// Progress steps still run after a failed check, so the step count does
						// not depend on where validation stopped.
						if (aUseProgress)
						{
							MessageProgress.Step();
						}
						// Each later check is gated on lSuccess, so only the first failing
						// template sets the status.
						if (lSuccess)
						{
							if (lReportCollection.ReportCollectionSetting.TemplateParticipantsID.HasValue)
							{
								if (lReportCollection.ReportCollectionSetting.TemplateParticipants != null)
								{
									if (string.IsNullOrWhiteSpace(lReportCollection.ReportCollectionSetting.TemplateParticipants.TemplateXML) == false)
									{
										lTemplates.Add(lReportCollection.ReportCollectionSetting.TemplateParticipants);
									}
									else
									{
										lResult = Status_PrintEngine.Template_Participants_Not_Available;
										lSuccess = false;
									}
								}
								else
								{
									lResult = Status_PrintEngine.Task_Template_Participants_not_Found;
									lSuccess = false;
								}
							}
							else
							{
								lResult = Status_PrintEngine.Template_Participants_Not_Assigned;
								lSuccess = false;
							}
						}

						if (aUseProgress)
						{
							MessageProgress.Step();
						}
						if (lSuccess)
						{
							if (lReportCollection.ReportCollectionSetting.TemplateChapterID.HasValue)
							{
								if (lReportCollection.ReportCollectionSetting.TemplateChapter != null)
								{
									if (string.IsNullOrWhiteSpace(lReportCollection.ReportCollectionSetting.TemplateChapter.TemplateXML) == false)
									{
										lTemplates.Add(lReportCollection.ReportCollectionSetting.TemplateChapter);
									}
									else
									{
										lResult = Status_PrintEngine.Template_Chapter_Not_Available;
										lSuccess = false;
									}
								}
								else
								{
									lResult = Status_PrintEngine.Task_Template_Chapter_not_Found;
									lSuccess = false;
								}
							}
							else
							{
								lResult = Status_PrintEngine.Template_Chapter_Not_Assigned;
								lSuccess = false;
							}
						}

						if (aUseProgress)
						{
							MessageProgress.Step();
						}
						if (lSuccess)
						{
							if (lReportCollection.ReportCollectionSetting.TemplateReportItemChainsID.HasValue)
							{
								if (lReportCollection.ReportCollectionSetting.TemplateReportItemChains != null)
								{
									if (string.IsNullOrWhiteSpace(lReportCollection.ReportCollectionSetting.TemplateReportItemChains.TemplateXML) == false)
									{
										lTemplates.Add(lReportCollection.ReportCollectionSetting.TemplateReportItemChains);
									}
									else
									{
										lResult = Status_PrintEngine.Template_TaskItem_Not_Available;
										lSuccess = false;
									}
								}
								else
								{
									lResult = Status_PrintEngine.Task_Template_TaskItem_not_Found;
									lSuccess = false;
								}
							}
							else
							{
								lResult = Status_PrintEngine.Template_TaskItem_Not_Assigned;
								lSuccess = false;
							}
						}                     
						// The header/footer template is optional: it is added when loaded, and its
						// XML is not checked.
						if (lSuccess && lReportCollection.ReportCollectionSetting.TemplateHeaderFooter != null) lTemplates.Add(lReportCollection.ReportCollectionSetting.TemplateHeaderFooter);

                        if (aUseProgress)
						{
							MessageProgress.Step();
						}


					}
				}
				catch (Exception ex)
				{
					aEnvironment.Log(ErrorLogLevel.Error, "EngangeGartetixXPrintEngine_ForReporting", "Error while preparing Templates.", ex);
					// Any exception in this phase overrides an earlier validation status with the
					// general Template_Not_Available.
					lResult = Status_PrintEngine.Template_Not_Available;
					lSuccess = false;

				}

				//PREPARE PRINTING

				if (lSuccess)
				{
					try
					{
						// The progress maximum is reset to the number of report items, history
						// items included, even when aUseProgress is false.
						StepsInReport = lPrintReportItemList.Count();
						MessageProgress.SetNewMaxCount(StepsInReport, true);

						ReportingComplete lReport = new ReportingComplete(aEnvironment, aLicence, lTemplates, lPrintReportItemList, lPrintTaskItemList, lReportCollection, aProject, aFilterText, aUseProgress, aPrintType, PaperKind.A4, null);

						// PrepareReport may set lResult; for Preview and None that value becomes
						// the returned status.
						lReport.PrepareReport(aContext, out lResult);

						// FillDocumentMetaData returns the report as a base type, so the result is
						// cast back to ReportingComplete.
						lReport = (ReportingComplete)FillDocumentMetaData(lReport, null, null, null, PrintEntity.Reports);

						switch (aPrintType)
						{

							case PrintType.Preview:
								// Only one preview report is held at a time: the previous one is
								// disposed before the new one replaces it. The new report is left
								// undisposed for whoever reads ReportForPreview.
								if (ReportForPreview != null)
								{
									ReportForPreview.Dispose();
									ReportForPreview = null;
								}

								ReportForPreview = lReport;
								break;

							case PrintType.PDF:
								// PrintToPdf overwrites lResult through its out parameter,
								// replacing the value from PrepareReport.
								lSuccess = PrintToPdf(aEnvironment, lReport, PrintEntity.Reports, null, lReport.Collection, lReport.Setting, lReport.Project, lReport.ReportItemDataSource, false, false, lReport.ContentWidth, lReport.ContentStartLocation, aSavePath, aFileName, aUseProgress, out lResult, aContext);
								break;
							case PrintType.PDFPreview:
								lSuccess = PrintToPdf(aEnvironment, lReport, PrintEntity.Reports, null, lReport.Collection, lReport.Setting, lReport.Project, lReport.ReportItemDataSource, false, false, lReport.ContentWidth, lReport.ContentStartLocation, aSavePath, aFileName, aUseProgress, out lResult, aContext);
								break;

							case PrintType.RTF:
							// Both RTF types share one call; the fourth argument is true only for
							// PrintType.RTF.
							case PrintType.RTFPreview:
								lSuccess = PrintToRtf(aEnvironment, lReport,
									PrintEntity.Reports, aPrintType == PrintType.RTF, null, lReport.Collection, lReport.Setting,
									lReport.Project, lReport.ContentWidth, lReport.ContentStartLocation,
									aSavePath, aFileName, aUseProgress, true, out lResult);
								break;


							case PrintType.Excel:
								lSuccess = PrintToXlsx(aEnvironment, lReport, PrintEntity.Reports, null, lReport.Collection, lReport.Project, aSavePath, aFileName, aUseProgress, out lResult);
								break;
							// None produces no output but still runs PrepareReport and the
							// metadata step.
							case PrintType.None:
								break;
							// Reached for PrintType values that have no case above.
							default:
								lResult = Status_PrintEngine.Print_Engine_Failed;
								aEnvironment.Log(ErrorLogLevel.Warning, "EngangeGartetixXPrintEngine_ForReporting", "Print startet with PrintType.None: " + aPrintType, null);
								break;
						}

					}
					catch (Exception ex)
					{
						aEnvironment.Log(ErrorLogLevel.Error, "EngangeGartetixXPrintEngine_ForReporting", "Error while Preparing/Printing Report.", ex);
						lSuccess = false;
						// A status already set by PrepareReport or an output method is kept, so
						// the more specific cause is reported instead of the generic failure.
						if (lResult == Status_PrintEngine.None)
						{
							lResult = Status_PrintEngine.Print_Engine_Failed;
						}
					}



				}

			}
			else
			{
				// Reached when loading failed; this ensures the caller never receives None after a
				// failure.
				lSuccess = false;
				if (lResult == Status_PrintEngine.None)
				{
					lResult = Status_PrintEngine.Print_Engine_Failed;
				}
			}

			// lSuccess is not returned, so callers judge the outcome from the status alone.
			return lResult;
		}

        #endregion



    }
}

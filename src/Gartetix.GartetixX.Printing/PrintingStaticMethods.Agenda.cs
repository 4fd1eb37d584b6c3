/*
 * Builds printed output for an agenda (preview object, PDF, RTF or XLSX) and writes an XML file of
 * document tags and attendance for a DMS. It also fills exclusion lists of report item ids and
 * writes them under a session id through SearchValue.InsertData on the context's connection, and
 * copies chapter data across item chains. The async wrapper runs the agenda print on a worker task
 * and puts its result in the shared static StatusForAsyncPrinting. ReportForPreview holds the
 * latest preview agenda. MessageProgress is the shared progress display, sized at the start of a
 * print and hidden by the async wrapper when it finishes.
 */
using DevExpress.XtraRichEdit;
using DevExpress.XtraReports.UI;
using PMXCoop.SendMessagesCore;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Data.Extentions;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Localizations;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.ZalvaFen.Extentions;
using Gartetix.GartetixX.Tools;
using GartetixXdata.Extentions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.SqlClient;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Workspace = Gartetix.GartetixX.Data.Workspace;

namespace Gartetix.GartetixX.Printing
{
	/// <summary>
	/// A static class that holds methods for Print-Generation
	/// </summary>
	public static partial class PrintingStaticMethods
	{
		#region Agenda
		/// <summary>
		/// Starts an Async Printing for Agendas
		/// </summary>
		public static async void EngangeGartetixXPrintEngine_AgendaAsync(
			CurrentUserEnvironment aEnvironment,
			LicenceCoreData aLicence,
			int aAgendaId,
			AgendaType aAgendaType,
			PrintType aPrintType,
			string aSavePath,
			string aFileName,
			Entities aContext,
			bool aUseProgress,
			ReportCollection aDifferingCollection = null)
		{
			// Being async void, the caller cannot await this method or catch its exceptions, so
			// errors are handled here and the outcome is only visible through
			// StatusForAsyncPrinting.
			try
			{
				// Task.Run moves the synchronous print off the calling thread; the awaited status
				// is written to the static field once it completes.
				StatusForAsyncPrinting = await Task.Run(() => EngageGartetixXPrintEngine_Agenda(
					aEnvironment,
					aLicence,
					aAgendaId,
					aAgendaType,
					aPrintType,
					aSavePath,
					aFileName,
					aContext,
					aUseProgress,
					aDifferingCollection));
			}
			catch (Exception ex)
			{
				// The synchronous method already catches its own exceptions, so this path mainly
				// covers failures around starting or awaiting the task.
				aEnvironment.Log(ErrorLogLevel.Error, "EngangeGartetixXPrintEngine_AgendaAsync", "Error while running Printing Agenda Async.", ex);
				StatusForAsyncPrinting = Status_PrintEngine.ErrorMajor;
			}
			finally
			{
				// Runs on success and on failure, so the progress display is hidden in every case.
				MessageProgress.Hide();
			}
		}

		/// <summary>
		/// Creates an Print for Agendas
		/// </summary>
		public static Status_PrintEngine EngageGartetixXPrintEngine_Agenda(
			CurrentUserEnvironment aEnvironment,
			LicenceCoreData aLicence,
			int aAgendaId,
			AgendaType aAgendaType,
			PrintType aPrintType,
			string aSavePath,
			string aFileName,
			Entities aContext,
			bool aUseProgress,
			ReportCollection aDifferingCollection = null)
		{
			// PrepareReport overwrites this through its out parameter, so the OK default only
			// stands if preparation leaves it unchanged.
			Status_PrintEngine lStatus = Status_PrintEngine.OK;

			try
			{
				// Sets the total before any step is counted, so the steps taken during preparation
				// and output fit within StepsInPrinting_Agenda.
				MessageProgress.SetNewMaxCount(StepsInPrinting_Agenda); //total Steps for Agenda
				//=============================================================
				//PREPARE ONLY Agenda Data & only User Content
				//=============================================================
				AgendaComplete lAgenda = new AgendaComplete(aEnvironment, aLicence, aAgendaId, aUseProgress);
				// A failed preparation returns PrepareFailed whatever status PrepareReport wrote,
				// and no output is produced.
				if (!lAgenda.PrepareReport(aContext, out lStatus)) return Status_PrintEngine.PrepareFailed;

				// The result goes through an "as" cast, so anything other than an AgendaComplete
				// becomes null and the member access in the switch throws, ending in the catch
				// with ErrorMajor.
				lAgenda = FillDocumentMetaData(lAgenda, null, lAgenda.Agenda.ReportCollection, lAgenda.Project, PrintEntity.MinoArea) as AgendaComplete;

				switch (aPrintType)
				{
					case PrintType.ReportPreview:
						// The previous preview is disposed before it is replaced, so the static
						// field holds at most one live preview; the caller reads it from
						// ReportForPreview, and no file is written.
						if (ReportForPreview != null)
						{
							ReportForPreview.Dispose();
							ReportForPreview = null;
						}
						ReportForPreview = lAgenda;
						break;
					case PrintType.Pdf:
						PrintingStaticMethods.PrintToPdf(
							aEnvironment,
							lAgenda,
							PrintEntity.MinoArea,
							null,
							lAgenda.Agenda.ReportCollection,
							lAgenda.Setting,
							lAgenda.Project,
							null,
							false,
							false,
							lAgenda.ContentWidth,
							0,
							aSavePath,
							aFileName,
							aUseProgress,
							out lStatus,
							aContext);
						break;
					// The designer preview produces the same PDF call with the same arguments as
					// PrintType.Pdf.
					case PrintType.ReportDesignerPreview:
						PrintingStaticMethods.PrintToPdf(
							aEnvironment,
							lAgenda,
							PrintEntity.MinoArea,
							null,
							lAgenda.Agenda.ReportCollection,
							lAgenda.Setting,
							lAgenda.Project,
							null,
							false,
							false,
							lAgenda.ContentWidth,
							0,
							aSavePath,
							aFileName,
							aUseProgress,
							out lStatus,
							aContext);
						break;
					case PrintType.Rtf:
					// Both RTF types share one call; the flag aPrintType == PrintType.Rtf is the
					// only thing that tells them apart.
					case PrintType.RtfPreview:
						PrintingStaticMethods.PrintToRtf(
							aEnvironment,
							lAgenda,
							PrintEntity.MinoArea,
							aPrintType == PrintType.Rtf,
							null,
							lAgenda.Agenda.ReportCollection,
							lAgenda.Setting,
							lAgenda.Project,
							lAgenda.ContentWidth,
							0,
							aSavePath,
							aFileName,
							aUseProgress,
							true,
							out lStatus);
						break;
					case PrintType.Xlsx:
						PrintingStaticMethods.PrintToXlsx(
							aEnvironment,
							lAgenda,
							PrintEntity.MinoArea,
							null,
							lAgenda.Agenda.ReportCollection,
							lAgenda.Project,
							aSavePath,
							aFileName,
							aUseProgress,
							out lStatus);
						break;
					// None produces no output and returns whatever status PrepareReport set.
					case PrintType.None:
						break;
					default:
						// Any other enum value is treated as a major error; the warning logs the
						// actual value passed in.
						lStatus = Status_PrintEngine.ErrorMajor;
						aEnvironment.Log(ErrorLogLevel.Warning, "EngageGartetixXPrintEngine_Agenda", "Print startet with PrintType.None: " + aPrintType.ToString(), null);
						break;
				}
			}
			catch (Exception ex)
			{
				aEnvironment.Log(ErrorLogLevel.Error, "EngangeGartetixXPrintEngine_ForAgenda", "Error while Preparing/Printing Agenda.", ex);
				lStatus = Status_PrintEngine.ErrorMajor;
			}

			return lStatus;
		}
		#endregion Agenda

		#region Dms
		/// <summary>
		/// Creates a xml with informations for a report for a DMS
		/// </summary>
		public static bool CreateDMSFile(
			CurrentUserEnvironment aEnvironment,
			string aXmlRootName,
			string aFileName,
			int aReportID,
			Entities aContext,
			bool aUseProgress,
			out Status_PrintEngine aStatus)
		{
			// The method returns only true: every failure reaches the catch, which rethrows, so
			// callers see the exception instead of false.
			aStatus = Status_PrintEngine.OK;
			bool lSuccess = true;

			try
			{
				//EntityManager: Report with needed Relationships
				Report lReport = aContext.Reports
					.Include(s => s.Predecessor)
					.Include(s => s.ReportCollection.ReportCollectionSetting)
					.Include(s => s.ParticipantMailingItems)
					.Include(s => s.ReportCollection.Folder.Project)
					.Include(s => s.Agendas)
					.Include(s => s.FollowUpMeetingCompany)
					.Include(s => s.MeetingLeader)
					.Include(s => s.Author)
					.FirstOrDefault(s => s.ReportID == aReportID);

				// With aUseProgress set, the method advances the progress display seven times in
				// total, one after each stage.
				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				//EntityManger: Relationships (Reference)
				aContext.Entry(lReport.ReportCollection.Folder.Project).Reference(s => s.Client).Load();
				aContext.Entry(lReport.ReportCollection.Folder.Project).Reference(s => s.ProjectAuthor).Load();

				//EntityManger: Relationships (Collection)
				aContext.Entry(lReport.ReportCollection).Collection(s => s.DocumentTags).Load();
				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				// Loads each participant's EmployeeProjectData so the tag loop below can read
				// EmployeeShort and the company without further loading.
				foreach (ParticipantMailingItem lParticipantMailingItem in lReport.ParticipantMailingItems)
				{
					//EntityManger: Relationships (Reference)
					aContext.Entry(lParticipantMailingItem).Reference(s => s.EmployeeProjectData).Load();

				}
				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				//get number/macros
				var lMacros = lReport.CreateDocumentNumberMacroList(
					lReport.ReportCollection.Folder.Project,
					lReport.Predecessor,
					lReport.ReportCollection,
					lReport.ReportCollection.ReportCollectionSetting.CultureInfoForPrinting,
					lReport.Agendas.FirstOrDefault(s => s.InvitationType == AgendaType.Agenda));
				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				var lNodes = new List<XmlNodeTemplate>();
				XmlNodeTemplate lParticipantNode = null;

				foreach (DocumentTag lDocumentTag in lReport.ReportCollection.DocumentTags)
				{
					// This special tag yields one nested node listing participants instead of a
					// name/value node; continue skips the normal path. If the tag occurs twice,
					// the later node replaces the earlier one, and only one is added.
					if (lDocumentTag.Name == "<<ParticipantMailingItems>>")
					{
						lParticipantNode = new XmlNodeTemplate("ParticipantMailingItems", String.Empty, null, null);
						lParticipantNode.SubNodes = new List<XmlNodeTemplate>();
						foreach (ParticipantMailingItem lParticipantMailingItem in lReport.ParticipantMailingItems)
						{
							// Refreshes the employee's project data before its short name and
							// company are read into the XML.
							XControllerRefreshEntity.EmployeeProjectDataRefreshLayers(aEnvironment, lParticipantMailingItem.EmployeeProjectData, aContext);
							var lSubNodeParticipant = new XmlNodeTemplate();
							lSubNodeParticipant.Name = lParticipantMailingItem.EmployeeProjectData.EmployeeShort;
							var lAttributes = new List<Tuple<string, string>>();
							// The attendance attribute joins every flag that is set, for example
							// Present and Excused give "Present | Excused"; with no flag set it is
							// "Not Attended".
							if (lParticipantMailingItem.Present || lParticipantMailingItem.PartiallyPresent || lParticipantMailingItem.Excused)
							{
								var lAttendances = new List<string>();
								if (
									lParticipantMailingItem.Present)
								{
									lAttendances.Add("Present");
								}
								if (
										lParticipantMailingItem.PartiallyPresent)
								{
									lAttendances.Add("PartiallyPresent");
								}
								if (
									lParticipantMailingItem.Excused)
								{
									lAttendances.Add("Excused");
								}

								lAttributes.Add(new Tuple<string, string>("Attendance", String.Join(" | ", lAttendances)));
							}
							else
							{
								lAttributes.Add(new Tuple<string, string>("Attendance", "Not Attended"));
							}

							lSubNodeParticipant.Attributes = lAttributes;
							lParticipantNode.SubNodes.Add(lSubNodeParticipant);
							// Each participant node gets exactly one Company subnode holding the
							// company short name.
							lSubNodeParticipant.SubNodes = new List<XmlNodeTemplate>();
							var lSubSubNodeCompany = new XmlNodeTemplate();
							lSubSubNodeCompany.Name = "Company";
							lSubSubNodeCompany.Value = lParticipantMailingItem.EmployeeProjectData.CompanyProjectData.CompanyShort;
							lSubNodeParticipant.SubNodes.Add(lSubSubNodeCompany);
						}
						continue;
					}

					// Strips the characters !@#$% from the tag name, for example "Date#" becomes
					// "Date", before the XML validity check.
					lDocumentTag.PreparedName = Regex.Replace(lDocumentTag.Name, "[!@#$%]", "");
					// Only values wrapped in << and >> are treated as macros and replaced from the
					// macro list; all other values are copied as they are.
					if (lDocumentTag.Value.StartsWith("<<") && lDocumentTag.Value.EndsWith(">>"))
						lDocumentTag.PreparedValue = StringTools.ExchangeMacroForText(lMacros, lDocumentTag.Value);

					else
					{
						lDocumentTag.PreparedValue = lDocumentTag.Value;
					}

					// Names that are still not valid XML after stripping are sanitized so the node
					// can be written.
					if (!StringTools.CheckForValidXmlString(lDocumentTag.PreparedName))
					{
						lDocumentTag.PreparedName = StringTools.SanitizeXmlString(lDocumentTag.PreparedName);
					}

					lNodes.Add(new XmlNodeTemplate(lDocumentTag.PreparedName, lDocumentTag.PreparedValue, null, null));
				}
				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				// The participant node is added after all plain tag nodes, so it appears last in
				// the file.
				if (lParticipantNode != null)
					lNodes.Add(lParticipantNode);

				if (aUseProgress)
				{
					MessageProgress.Step();
				}

				// The root name is cleaned the same way as tag names; a null or blank name is
				// passed on unchanged.
				if (!String.IsNullOrWhiteSpace(aXmlRootName))
				{
					aXmlRootName = Regex.Replace(aXmlRootName, "[!@#$%]", "");
					if (!StringTools.CheckForValidXmlString(aXmlRootName))
					{
						aXmlRootName = StringTools.SanitizeXmlString(aXmlRootName);
					}
				}
				//Create XmlFile
				XmlTools.CreateXmlFile(aXmlRootName, lNodes, aFileName);
				if (aUseProgress)
				{
					MessageProgress.Step();
				}
			}
			catch (Exception)
			{
				lSuccess = false;
				aEnvironment.Log(ErrorLogLevel.Error, "CreateDMSFile", "Error while handling DMS.", null);
				aStatus = Status_PrintEngine.ErrorMinor;
				throw;
			}
			return lSuccess;
		}
		#endregion Dms
		#region Helper
		/// <summary>
		/// Gets the data for DoNotPrint
		/// </summary>
		public static bool PrepareExclusionListHistory(CurrentUserEnvironment aEnvironment, ReportCollectionSetting aReportCollectionSetting, int aReportId, Entities aContext, Guid aSessionID)
		{
			// A set, so an id listed by several items is inserted only once.
			HashSet<int> lExclusionList = new HashSet<int>();

			//Do Not Print History
			if (!aReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory.HasValue || (aReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory.HasValue && !aReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory.Value))
			{
				// Each item stores its ids as comma-separated text; for example "12,15" and
				// "15,20" give {12,15,20}. Parsing happens outside the try, so a non-numeric
				// segment throws FormatException to the caller instead of returning false.
				foreach (string lReportItemHistoryIdsToNotBePrinted in aContext.ReportItems.Where(s => s.ReportID == aReportId && s.HistoricItemIdsToNotBePrintedAsString != null).Select(s => s.HistoricItemIdsToNotBePrintedAsString).ToList())
				{
					if (!String.IsNullOrWhiteSpace(lReportItemHistoryIdsToNotBePrinted))
					{
						string[] lReportItemHistoryIdToNotBePrintedAsStringArray = lReportItemHistoryIdsToNotBePrinted.Split(',');
						lExclusionList.UnionWith(lReportItemHistoryIdToNotBePrintedAsStringArray.Select(int.Parse).ToList());

					}
				}
			}

			// The insert runs even for an empty set, for example when history is ignored; only a
			// failed insert returns false.
			try
			{
				SearchValue.InsertData(aSessionID, lExclusionList, aContext.Database.Connection);
			}
			catch (Exception e)
			{
				aEnvironment.Log(ErrorLogLevel.Error, "PrepareExclusionListHistory(aReportId)", "Error while inserting Exclusion List By History to SearchValues.", e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets the data for DoNotPrint
		/// </summary>
		public static bool PrepareExclusionListHistory(CurrentUserEnvironment aEnvironment, ReportCollectionSetting aReportCollectionSetting, IEnumerable<ReportItem> aReportItems, Entities aContext, Guid aSessionID)
		{
			HashSet<int> lExclusionList = new HashSet<int>();

			//Do Not Print History
			if (!aReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory.HasValue || (aReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory.HasValue && !aReportCollectionSetting.Prepare_IgnoreDoNotPrintHistory.Value))
			{
				// Chain roots are the items marked IsRoot plus every RootID referenced by a
				// member, even if that root item is not in the sequence.
				HashSet<int> lReportItemRootIdList = new HashSet<int>(aReportItems.Where(s => s.IsRoot).Select(s => s.ReportItemID));
				lReportItemRootIdList.UnionWith(aReportItems.Where(s => s.RootID.HasValue).Select(s => s.RootID.Value));

				foreach (int lRootId in lReportItemRootIdList)
				{
					//last of order of reportcode, because it is "max" report
					var lRootReportItem = aReportItems.Where(s => s.RootID.HasValue && s.RootID.Value == lRootId || (s.IsRoot && s.ReportItemID == lRootId)).OrderBy(s => s.Report.ReportCode).Last();

					if (lRootReportItem != null && lRootReportItem.HistoricItemIdsNotToBePrinted != null && lRootReportItem.HistoricItemIdsNotToBePrinted.Any())
					{
						lExclusionList.UnionWith(lRootReportItem.HistoricItemIdsNotToBePrinted);
					};
				}
			}

			try
			{
				SearchValue.InsertData(aSessionID, lExclusionList, aContext.Database.Connection);
			}
			catch (Exception e)
			{
				aEnvironment.Log(ErrorLogLevel.Error, "PrepareExclusionListHistory(aReportItems)", "Error while inserting Exclusion List By History to SearchValues.", e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Sets Chapter and Short of Rootitem to Chain members
		/// </summary>
		public static bool SetChapterForChains(
			CurrentUserEnvironment aEnvironment,
			List<ReportItem> aReportItemList,
			int aReportId)
		{
			try
			{
				// Chain ids are every referenced RootID plus the id of every item without a
				// RootID, so each item without a RootID is treated as the root of its own chain.
				HashSet<int> lChainReportItemIdList = new HashSet<int>(aReportItemList.Where(s => s.RootID.HasValue).Select(s => s.RootID.Value));
				lChainReportItemIdList.UnionWith(aReportItemList.Where(s => !s.RootID.HasValue).Select(s => s.ReportItemID));

				foreach (int lChainId in lChainReportItemIdList)
				{
					// Takes the first item, in list order, that is the chain id itself or one of
					// its members and belongs to aReportId. If no such item exists it is null, the
					// assignments below throw, and the method logs and returns false.
					var lRootReportItem = aReportItemList.FirstOrDefault(s => (s.ReportItemID == lChainId || (s.RootID.HasValue && s.RootID.Value == lChainId)) && s.ReportID == aReportId);

					// The three passes copy Chapter, ChapterID and ReportItemShort from that item
					// to every member of the chain, including items that belong to other reports.
					aReportItemList.Where(s => s.ReportItemID == lChainId || (s.RootID.HasValue && s.RootID.Value == lChainId)).ToList().ForEach(s => s.Chapter = lRootReportItem.Chapter);
					aReportItemList.Where(s => s.ReportItemID == lChainId || (s.RootID.HasValue && s.RootID.Value == lChainId)).ToList().ForEach(s => s.ChapterID = lRootReportItem.ChapterID);
					aReportItemList.Where(s => s.ReportItemID == lChainId || (s.RootID.HasValue && s.RootID.Value == lChainId)).ToList().ForEach(s => s.ReportItemShort = lRootReportItem.ReportItemShort);

				}
			}
			catch (Exception e)
			{
				aEnvironment.Log(ErrorLogLevel.Error, "SetChapterForChains()", "Error while applying Chapter and Short for Gartetix7 to Chains.", e);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets the data for DifferingReport
		/// </summary>
		public static bool PrepareExclusionListChanges(CurrentUserEnvironment aEnvironment, ReportCollectionSetting aReportCollectionSetting, string aReportCode, bool aIncludeAdditionalChanges, Entities aContext, Guid aNewSessionID)
		{
			// When the setting flag is off, nothing is inserted and the method returns true.
			if (aReportCollectionSetting.PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees)
			{
				HashSet<int> lExclusionList = null;
				if (aIncludeAdditionalChanges)
				{
					// Selects items in the collection from every report whose code sorts at or
					// before aReportCode and that had no changes; with additional changes
					// included, an item must also have no additional changes. For codes "A01",
					// "A02", "A03" and aReportCode "A02", only items of A01 and A02 are
					// considered.
					lExclusionList = new HashSet<int>(aContext.ReportItems.
						Where(s => s.Report.ReportCollectionID == aReportCollectionSetting.ReportCollectionSettingID).
						Where(s => s.Report.ReportCode.CompareTo(aReportCode) <= 0).
						Where(s => !s.ChangesWereMade && !s.AdditionalChangesWereMade).
						Select(s => s.ReportItemID));
				}
				else
				{ lExclusionList = new HashSet<int>(aContext.ReportItems.Where(s => s.Report.ReportCollectionID == aReportCollectionSetting.ReportCollectionSettingID).
						Where(s => s.Report.ReportCode.CompareTo(aReportCode) <= 0).
						Where(s => !s.ChangesWereMade).
						Select(s => s.ReportItemID));
				}

				try
				{
					// The ids are stored under the new session id; a failed insert is logged and
					// returns false.
					SearchValue.InsertData(aNewSessionID, lExclusionList, aContext.Database.Connection);
				}
				catch (Exception e)
				{
					aEnvironment.Log(ErrorLogLevel.Error, "PrepareExclusionListChanges(aReportCode)", "Error while inserting Exclusion List By Changes to SearchValues.", e);
					return false;
				}
			}
			return true;
		}
		#endregion Exclusion/Chain
	}
}

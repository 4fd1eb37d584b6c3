/*
 * Builds a complete DevExpress report for one report collection. Report items and task items are
 * printed as stacked subreports inside the detail band. The page header and footer come either
 * from a stored XML layout template or from built-in header and footer subreports. The constructor
 * only stores its inputs and fixes paper and margins. PrepareReport must then be called with an
 * Entity Framework context: it eager-loads what the subreports need, changes the caller's item
 * lists in place (child bindings, documents, images, print settings), and then creates and
 * positions each subreport. When the progress flag is set, most stages advance MessageProgress by
 * one step.
 */
using DevExpress.Utils.Extensions;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Xml;

namespace Gartetix.GartetixX.Printing {
	/// <summary>
	/// Page geometry is in tenths of a millimetre at 254 dpi, so one inch equals 254 units, and
	/// every width handed to a subreport uses that scale.
	/// </summary>
	public class ReportingComplete : XtraReport {
		#region Fields/Variables
		/// <summary>
		/// Templates are matched by exact runtime type (GetType() ==), so a subclass of
		/// TemplateChapter or TemplateHeaderFooter is not found by the lookups in PrepareReport.
		/// </summary>
		private IEnumerable<TemplateXBase> _templates;
		/// <summary>
		/// Passed unchanged to the reporting header subreport on the first page.
		/// </summary>
		private String[] _listOfFilterStrings;
		/// <summary>
		/// Printable width between the left and right margins, fixed in the constructor and passed
		/// to every subreport; e.g. A4 width 2100 with the default margins 200 and 140 gives 1760.
		/// </summary>
		private Single _contentWidth;
		/// <summary>
		/// When true, progress is reported through MessageProgress, with Step called at fixed
		/// points in the constructor and in PrepareReport.
		/// </summary>
		private Boolean _useProgress;
		/// <summary>
		/// PrepareReport can change this when optional PDF printing is set, before the value
		/// reaches the chapter subreports.
		/// </summary>
		private PrintType _printType;
		#endregion

		#region Properties
		/// <summary>
		/// Designer bands. Subreports are added to Detail, PageHeader and PageFooter at run time,
		/// and some of these bands may be swapped for bands from a header/footer template.
		/// </summary>
		private DetailBand Detail;
		private TopMarginBand TopMargin;
		private BottomMarginBand BottomMargin;
		private PageHeaderBand PageHeader;
		private PageFooterBand PageFooter;

		public Project Project;
		/// <summary>
		/// Never null after construction. PrepareReport changes these items in place, and Dispose
		/// clears this list, which is the caller's own list object when one was passed.
		/// </summary>
		public List<ReportItem> ReportItemDataSource;
		public List<TaskItem> TaskItemDataSource;

		public ReportCollection Collection;
		public ReportCollectionSetting Setting;

		/// <summary>
		/// Set from the paragraph template during PrepareReport; with several collections, the
		/// values of the last one printed remain.
		/// </summary>
		public Single ContentWidth;
		public Single ContentStartLocation;

		/// <summary>
		/// Created anew in PrepareReport, shared by the chapter subreports and disposed in Dispose.
		/// </summary>
		private RichEditDocumentServer _docServer;
		private CurrentUserEnvironment _environment;
		private LicenceCoreData _licence;
		#endregion



		#region Standard
		/// <summary>
		/// Stores the inputs and fixes the page layout; no data is loaded here. Null item lists
		/// become empty lists. Caller margins are used only when they leave room on the page in
		/// both directions. Otherwise the default 200/140/127/84 tenths of a millimetre applies;
		/// e.g. left 1100 plus right 1000 on a 2100-wide page falls back to the default.
		/// </summary>
		public ReportingComplete(
			CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence, IEnumerable<TemplateXBase> aTemplates,
			List<ReportItem> aReportItemDataSource, List<TaskItem> aTaskItemDataSource,
			ReportCollection aCollectionForPrint, Project aProject, String[] aListOfFilterStrings,
			Boolean aUseProgress, PrintType aPrintType,
			System.Drawing.Printing.PaperKind aPaperKind = PaperKind.A4, System.Drawing.Printing.Margins aPaperMargins = null) {
			// Must run first, because it creates the bands and sets the page size and units that
			// the margin check below relies on.
			InitializeComponent();
			_environment = aEnvironment;
			_licence = aLicence;
			Collection = aCollectionForPrint;
			Setting = Collection.ReportCollectionSetting;
			Project = aProject;
			ReportItemDataSource = aReportItemDataSource ?? new List<ReportItem>();
			TaskItemDataSource = aTaskItemDataSource ?? new List<TaskItem>();
			_templates = aTemplates;
			_listOfFilterStrings = aListOfFilterStrings;
			_useProgress = aUseProgress;
			_printType = aPrintType;
			// Set before the margin check so that the check is made against the chosen paper size.
			PaperKind = aPaperKind;
			if (aPaperMargins == null || aPaperMargins.Left + aPaperMargins.Right >= this.PageWidth || aPaperMargins.Top + aPaperMargins.Bottom >= this.PageHeight) {
				Margins = new System.Drawing.Printing.Margins(200, 140, 127, 84);
			} else {
				Margins = new System.Drawing.Printing.Margins(aPaperMargins.Left, aPaperMargins.Right, aPaperMargins.Top, aPaperMargins.Bottom);
			}
			_contentWidth = this.PageWidth - Margins.Left - Margins.Right;


			if (_useProgress) {
				MessageProgress.Step();
			}
		}
		#endregion

		#region Overrides
		#region Prepare
		/// <summary>
		/// Fetches all the Data for the print and starts initializing the reportItems needed for the print
		/// </summary>
		public Boolean PrepareReport(Entities aContext, out Status_PrintEngine aStatus) {
			// Status starts as None and both early exits set their own value. On success it holds
			// whatever the last subreport preparation wrote, because each later PrepareSubReport
			// call overwrites it.
			aStatus = Status_PrintEngine.None;
			var pProjects = new HashSet<Project>();
			var pReportCollections = new HashSet<ReportCollection>();
			var pListOfFilteredTaskItemProject = new List<Project>();
			_docServer = new RichEditDocumentServer();

			// Stops with No_Reportdata_Available only when both item lists are empty; one
			// non-empty list is enough to print.
			if (ReportItemDataSource == null || !ReportItemDataSource.Any()) {
				if (TaskItemDataSource == null || !TaskItemDataSource.Any()) {
					aStatus = Status_PrintEngine.No_Reportdata_Available;
					return false;
				}
			}

			try {
				// Without a project, the project is looked up through the collection's folder. The
				// loads below dereference Project, so if it is still null, the exception is caught
				// at the end of the try block and reported as a failed data fetch.
				if (Project == null) {
					var pReportCollection = aContext.ReportCollections.Include(s => s.Folder.Project).FirstOrDefault(s => s.ReportCollectionID == Collection.ReportCollectionID);
					if (pReportCollection != null && pReportCollection.Folder != null && pReportCollection.Folder.Project != null) {
						Project = pReportCollection.Folder.Project;
					}
				}


				if (_useProgress) {
					MessageProgress.Step();
				}



				#region ReportItemRegion

				// Collects the distinct collections of the items and the projects owning their
				// folders; pProjects later drives the per-project print loop.
				if (ReportItemDataSource.Any()) {
					pReportCollections = new HashSet<ReportCollection>(ReportItemDataSource.Select(s => s.Report.ReportCollection).Distinct());

					if (pReportCollections.Any()) {
						var pFolderIdsInReporting = new HashSet<Int32>(pReportCollections.Select(s => s.FolderID));
						var pFolders = aContext.Folders.Where(s => pFolderIdsInReporting.Contains(s.FolderID));
						var pProjectIdsInReporting = new HashSet<Int32>(pFolders.Select(s => s.ProjectID));

						pProjects = new HashSet<Project>(
							aContext.Projects.Include(s => s.Folders).Where(
								s => pProjectIdsInReporting.Contains(s.ProjectID)).OrderBy(s => s.ProjectShort));
					}
				}


				if (_useProgress) {
					MessageProgress.Step();
				}

				//Setzt alle fehlenden Parents in die Collection, für den richtigen, chronologischen Ablauf bei Gruppierung nach Nummern
				PrintingStaticMethods.PrepareItemListWithMissingParentsForSubItems(_environment, ReportItemDataSource, aContext);

				// pItemIds is lazy and is only enumerated by InsertData after the missing parents
				// were added, so the staged IDs include those parents.
				var pItemIds = ReportItemDataSource.Select(s => s.ReportItemID);
				var pGuid = Guid.NewGuid();
				// The IDs are stored under a fresh Guid. pListOfValues is a query over those
				// stored rows, so each Contains below is translated into the SQL sent to the
				// database rather than evaluated against an in-memory list.
				SearchValue.InsertData(pGuid, pItemIds, aContext.Database.Connection);
				var pListOfValues = aContext.SearchValues.Where(s => s.Guid == pGuid).Select(s => s.IntValue);

				if (_useProgress) {
					MessageProgress.Step();
				}

				#region Loading Project, Reports, ReportItems and ReportItemChildren with Eager Loading
				// Load() only fills the context. Related rows then become reachable through the
				// navigation properties of entities tracked by the same context, which is where
				// the subreports read them later.
				aContext.Projects.Where(s => s.ProjectID == Project.ProjectID).Include(s => s.UserRightsProject).Include(s => s.Client).Include(s => s.ProjectAuthor).Load();

				aContext.ProjectHeaderFooterImages.Where(s => s.ProjectID == Project.ProjectID).Include(s => s.BinaryImage).Load();

				//Gets all the needed ReportItems with Eager Loading
				aContext.ReportItems.Where(s => pListOfValues.Contains(s.ReportItemID)).Include(s => s.InvolvedEntities).Include(s => s.ItemStatus).Include(s => s.ReportItemDocuments).Include(s => s.ReportItemImages).Load();

				if (_useProgress) {
					MessageProgress.Step();
				}

				aContext.ReportItemImages.Where(s => pListOfValues.Contains(s.ReportItemID)).Include(s => s.BinaryImage).Load();

				if (_useProgress) {
					MessageProgress.Step();
				}

				aContext.ReportItemAttributeValues.Where(s => pListOfValues.Contains(s.ReportItemID)).Include(s => s.Attribute.AttributeOptions).Load();

				if (_useProgress) {
					MessageProgress.Step();
				}


				aContext.InvolvedEntities.Where(s => pListOfValues.Contains(s.ReportItemID)).Include(s => s.EmployeeProjectDataGroup).Include(s => s.EmployeeProjectData).Load();

				// Removes the staged IDs after the last query over pListOfValues; any load moved
				// below this line would match nothing.
				SearchValue.DeleteData(pGuid, aContext.Database.Connection);

				if (_useProgress) {
					MessageProgress.Step();
				}

				#endregion

				#endregion




				#region TaskItemRegion
				//Gets all the needed TaskItems with Eager Loading
				var pTaskItemIds = TaskItemDataSource.Select(s => s.TaskItemID);
				var pTaskGuid = Guid.NewGuid();
				// Same staging pattern as for the report items, under a separate Guid.
				SearchValue.InsertData(pTaskGuid, pTaskItemIds, aContext.Database.Connection);
				var pTaskListOfValues = aContext.SearchValues.Where(s => s.Guid == pTaskGuid).Select(s => s.IntValue);

				if (_useProgress) {
					MessageProgress.Step();
				}

				aContext.TaskItems.Where(s => pTaskListOfValues.Contains(s.TaskItemID)).Include(s => s.TaskItemInvolvedEntities).Include(s => s.TaskItemComments).Include(s => s.TaskItemStatus).Include(s => s.TaskItemType).Include(s => s.TaskItemPriority).Include(s => s.Project).Include(s => s.TaskItemImages).Load();

				if (_useProgress) {
					MessageProgress.Step();
				}

				aContext.TaskImages.Where(s => pTaskListOfValues.Contains(s.TaskItemID)).Include(s => s.BinaryImage).Load();

				if (_useProgress) {
					MessageProgress.Step();
				}

				// Attribute values are loaded per task item. An attribute and its options are only
				// loaded when the navigation is still null, so attributes already in the context
				// are reused.
				foreach(var pTaskItem in TaskItemDataSource) {
					aContext.Entry(pTaskItem).Collection(c => c.TaskItemAttributeValues).Load();
					foreach(var pTaskItemAttributeValue in pTaskItem.TaskItemAttributeValues) {
						if(pTaskItemAttributeValue.Attribute == null) {
							aContext.Entry(pTaskItemAttributeValue).Reference(c => c.Attribute).Load();
							if(pTaskItemAttributeValue.Attribute != null) {
								aContext.Entry(pTaskItemAttributeValue.Attribute).Collection(c => c.AttributeOptions).Load();
							}
						}
					}
				}

				if (_useProgress) {
					MessageProgress.Step();
				}

				aContext.TaskInvolveds.Where(s => pTaskListOfValues.Contains(s.TaskItemID)).Include(s => s.EmployeeProjectDataGroup).Include(s => s.EmployeeProjectData).Load();

				// Must stay after the last query that uses pTaskListOfValues.
				SearchValue.DeleteData(pTaskGuid, aContext.Database.Connection);

				if (_useProgress) {
					MessageProgress.Step();
				}

				//Ich hole mir hier alle ProjectIDs aus den Tasks, die einbezogen werden sollen, und lade die für die TaskItems passenden Projects in den Context
				var pViableProjectIds = new HashSet<Int32>(TaskItemDataSource.Select(s => s.ProjectID).Distinct());

				// Only projects that have tasks to print; this list decides whether the task
				// section and the region titles appear.
				pListOfFilteredTaskItemProject = aContext.Projects.Include(s => s.UserRightsProject).Where(s => pViableProjectIds.Contains(s.ProjectID)).ToList();

				if (_useProgress) {
					MessageProgress.Step();
				}

				#endregion

				var pViableFolderIds = new HashSet<Int32>(ReportItemDataSource.Select(s => s.Report.ReportCollection.FolderID).Distinct());


				// The set now holds project IDs from both the tasks and the report-item folders,
				// so company and employee data is loaded once per project across both kinds.
				pViableProjectIds.UnionWith(aContext.Folders.Where(s => pViableFolderIds.Contains(s.FolderID)).Select(s => s.ProjectID).Distinct());
				MessageProgress.Step();

				foreach(var lProjectID in pViableProjectIds) {
					XControllerDataLoad.LoadAllViableCompanyAndEmployeeProjectDatasFromContext(_environment, lProjectID, aContext, _useProgress);
				}

				if (_useProgress) {
					MessageProgress.Step();
				}


				#region Projektspezifische Tasks
				foreach(var pTaskProject in pListOfFilteredTaskItemProject) {
					// Each task project gets only its own tasks, ordered by TaskItemCode, for the
					// task list subreport.
					pTaskProject.BindingTaskItems = TaskItemDataSource.Where(s => s.ProjectID == pTaskProject.ProjectID).OrderBy(s => s.TaskItemCode).ToList();
				}
				#endregion

				if (_useProgress) {
					MessageProgress.Step();
				}

				//Removes child bindings, in case bindings were set from a print earlier
				ReportItemDataSource.Where(s => s.ChildReportItems != null).ForEach(s => { s.ChildReportItems = null; });
				//Assigning child bindings
				var pReportChains = new HashSet<Int32>(ReportItemDataSource.Where(s => s.ParentReportItem != null).Select(s => !s.IsRoot ? s.RootID.Value : s.ReportItemID).Distinct());

				if (_useProgress) {
					MessageProgress.Step();
				}

				// A chain is a root item plus all items whose RootID is that root's ID, and a
				// higher ReportCode marks a newer item. Only the newest item of each chain is
				// attached, and only to the newest item of its parent's chain. E.g. root 10 with
				// followers 11 and 12 (codes 1, 2, 3) under parent chain 5/6: item 12 goes to
				// whichever of 5 or 6 has the higher code.
				foreach(var lChainId in pReportChains) {
					var pChildItems = ReportItemDataSource.Where(s => s.ReportItemID == lChainId || s.RootID == lChainId);
					var pLastChildItemOfChain = pChildItems.FirstOrDefault(s => s.Report.ReportCode == pChildItems.Max(c => c.Report.ReportCode));

					// The parent chain is keyed by the parent's own ID when the parent is a root,
					// and by its RootID otherwise, mirroring how chain IDs are computed above.
					if (pLastChildItemOfChain.ParentReportItem.IsRoot) {
						var pViableParents = ReportItemDataSource.Where(s => s.ReportItemID == pLastChildItemOfChain.ParentReportItem.ReportItemID || s.RootID == pLastChildItemOfChain.ParentReportItem.ReportItemID);
						var pViableParent = pViableParents.FirstOrDefault(s => s.Report.ReportCode == pViableParents.Max(c => c.Report.ReportCode));

						if (pViableParent != null) {
							pViableParent.ChildReportItems.Add(pLastChildItemOfChain);
						}
					} else {
						var pViableParents = ReportItemDataSource.Where(s => s.ReportItemID == pLastChildItemOfChain.ParentReportItem.RootID || s.RootID == pLastChildItemOfChain.ParentReportItem.RootID);
						var pViableParent = pViableParents.FirstOrDefault(s => s.Report.ReportCode == pViableParents.Max(c => c.Report.ReportCode));

						if (pViableParent != null) {
							pViableParent.ChildReportItems.Add(pLastChildItemOfChain);
						}
					}
				}


				//Sorts all Bindings in ChildLists
				foreach(var pReportItem in ReportItemDataSource.Where(s => s.ChildReportItems.Any()).ToList()) {
					// Sorting by ReportAndReportItemCode makes the print order independent of the
					// order in which chains were visited.
					pReportItem.ChildReportItems = pReportItem.ChildReportItems.OrderBy(s => s.ReportAndReportItemCode).ToList();
				}

				if (_useProgress) {
					MessageProgress.Step();
				}

				#region Removes Attachments, which should not be printed
				// Only the two listed settings remove documents; any other value keeps all
				// attachments.
				switch(Setting.PrintAttachments) {
					// Keeps documents only on the newest item of each chain (highest ReportCode)
					// and clears them on every older item, even when the newest item has none.
					case PrintAttachmentRangeForPrint.NoneByDefault: {
						foreach(var pRoot in ReportItemDataSource.Where(s => s.IsRoot)) {
							var pLastValidChild = ReportItemDataSource.Where(s => s.RootID == pRoot.ReportItemID || s.ReportItemID == pRoot.ReportItemID).OrderByDescending(s => s.Report.ReportCode).ToList();
							if (pLastValidChild.Any()) {
								pLastValidChild.RemoveAt(0);
								pLastValidChild.ForEach(s => s.ReportItemDocuments = null);
							}
						}
						break;
					}
					// Walks each chain from newest to oldest and keeps documents only on the first
					// item that actually has some. E.g. codes 3, 2, 1 where 3 has none and 2 has
					// documents: 3 and 1 are cleared and 2 keeps its documents.
					case PrintAttachmentRangeForPrint.LastByDefault: {
						//Nur die letzten/aktuellsten Kinder dürfen angehängte Dokumente enthalten, da die älteren Items auf die jeweils jüngeren Kinder verweisen
						foreach(var pRoot in ReportItemDataSource.Where(s => s.IsRoot)) {
							var pOrderedValidChildren = ReportItemDataSource.Where(s => s.RootID == pRoot.ReportItemID || s.ReportItemID == pRoot.ReportItemID).OrderByDescending(s => s.Report.ReportCode);
							if (pOrderedValidChildren.Any()) {
								var pHasDocuments = false;
								foreach(var pChild in pOrderedValidChildren) {
									if (pHasDocuments) {
										pChild.ReportItemDocuments = null;
									} else {
										if (pChild.ActualReportItemDocuments.Any()) {
											pHasDocuments = true;
										} else {
											pChild.ReportItemDocuments = null;
										}
									}
								}
							}
						}
						break;
					}
				}

				if (_useProgress) {
					MessageProgress.Step();
				}

				// All items get a reference to the one setting object of this collection.
				foreach(var pItem in ReportItemDataSource) {
					pItem.SettingForPrint = Setting;
				}

				if (_useProgress) {
					MessageProgress.Step();
				}

				//Prüft nach Reports bei denen eventuell Bilder nicht gedruckt werden sollen
				var pDictionaryForHistoricItemIdsToNotPrintImages = new Dictionary<Int32, HashSet<Int32>>();

				// For each item with images, the exclusion set comes from the newest item of its
				// chain and is cached per root ID, so it is computed once per chain. The chain
				// always contains the item itself, so a set is found for every item.
				foreach(var pItem in ReportItemDataSource.Where(s => s.BindingListReportItemImages != null && s.BindingListReportItemImages.Any())) {
					var pRootID = pItem.ReportItemID;
					HashSet<Int32> pHistoricItemIdsToNotPrintImages = null;

					if (!pItem.IsRoot && pItem.RootID.HasValue) {
						pRootID = pItem.RootID.Value;
					}

					if (!pDictionaryForHistoricItemIdsToNotPrintImages.TryGetValue(pRootID, out pHistoricItemIdsToNotPrintImages)) {
						var pOrderedValidChildren = ReportItemDataSource.Where(s => s.RootID == pRootID || s.ReportItemID == pRootID).OrderBy(s => s.Report.ReportCode).ToList();
						if (pOrderedValidChildren.Any()) {
							pHistoricItemIdsToNotPrintImages = pOrderedValidChildren.Last().HistoricItemIdsToNotPrintImages;

							pDictionaryForHistoricItemIdsToNotPrintImages.Add(pRootID, pHistoricItemIdsToNotPrintImages);
						}
					}

					if (pHistoricItemIdsToNotPrintImages.Any() && pItem.BindingListReportItemImages.Any()) {
						//Remove unused pictures. Reversed List is used to avoid issues with changing indexes
						foreach(var pImage in pItem.BindingListReportItemImages.Reverse()) {
							if (pHistoricItemIdsToNotPrintImages.Contains(pImage.ReportItemImageID)) {
								// Removal works on ReportItemImages while the binding list is
								// walked in reverse, and applies the newest item's exclusion set
								// to every item of the chain.
								_ = pItem.ReportItemImages.Remove(pImage);
							}
						}
					}
				}


				if (_useProgress) {
					MessageProgress.Step();
				}
				#endregion

				#region Additional Progress
				// Loads the collection-level header and footer images used by the footer image
				// subreport created later.
				aContext.ReportCollectionHeaderFooterImages.Where(hfi => hfi.ReportCollectionID == Collection.ReportCollectionID).Include(s => s.BinaryImage).Load();

				if (_useProgress) {
					MessageProgress.Step();
				}

				// With optional PDF printing enabled, the root-item main-title variant is replaced
				// by the print-job title variant before any chapter is built.
				if (_printType == PrintType.PDFWithTOC_and_MainTitleRootReportItemAsMainTitle && Setting.UseOptionalPDFPrinting) {
					_printType = PrintType.PDFWithTOC_and_TitleOfPrintJobAsMainTitle;
				}
				#endregion
			} catch (Exception ex) {
				// Any failure while loading or linking ends the method here, so no subreport is
				// added to the report.
				_environment.Log(ErrorLogLevel.Error, this, "Error while fetching Data for Reporting", ex);
				aStatus = Status_PrintEngine.Printing_FetchingOfReportingSQLDataLoadFailed;
				return false;//Datenbankabfrage gescheitert
			}

			// Running top-left position in the detail band. Each subreport placed below is put at
			// this point and Y grows by its height, so the subreports stack vertically in the
			// order they are added.
			DevExpress.Utils.PointFloat pSubReportPoint = new DevExpress.Utils.PointFloat(0, 0);
			// 254 dots per inch equals tenths of a millimetre, matching the report unit.
			Single pDpi = 254f;

			#region Chapter for Headers and Footer
			// Definiert die Style für die Chapters
			var pChapterTemplate = (TemplateChapter)_templates.FirstOrDefault(s => s.GetType() == typeof(TemplateChapter));
			// Built without items only to obtain the level-0 chapter style, which the region
			// titles and the task list reuse.
			var lSubReportChapters = new SubReport_Chapters(_environment, _docServer, pChapterTemplate, null, null, null, false, _contentWidth, PrintType.NotSet, Setting, false, false, false, false);
			lSubReportChapters.PrepareSubReport(null, out aStatus, aFirstSubReportInList: true);
			var lSubReportChaptersStyle = lSubReportChapters.XrControlStyle_ChapterLevel0;
			#endregion

			#region Headers and Footer
			SubReport_PageHeader pSubReportPageHeader = null;
			TemplateHeaderFooter pTemplatePageHeader = (TemplateHeaderFooter)_templates.FirstOrDefault(s => s.GetType() == typeof(TemplateHeaderFooter));
			// A header/footer template replaces the built-in header and footer subreports: its XML
			// layout is loaded into a temporary report, and that report's bands are moved into
			// this one.
			if (pTemplatePageHeader != null) {
				// use Template
				var headerReport = new DevExpress.XtraReports.UI.XtraReport();
				using (var ms = new MemoryStream()) {
					using (var xw = XmlWriter.Create(ms)) {
						var xmlDoc = new XmlDocument();
						xmlDoc.LoadXml(pTemplatePageHeader.TemplateXML);
						xmlDoc.WriteTo(xw);
						xw.Flush();
						ms.Position = 0;
						headerReport.LoadLayoutFromXml(ms);
					}
				}
				// The template's detail band is hidden and collapsed so that only its header,
				// footer and margin bands take effect.
				headerReport.Bands[BandKind.Detail].Visible = false;
				headerReport.Bands[BandKind.Detail].HeightF = 0;

				var templateHeaderFooterFields = new TemplateHeaderFooterFields(Project, Collection, Setting, null, _licence);

				// The report's data source becomes a single fields object, so bindings in the
				// moved bands resolve against these project, collection and licence values.
				this.DataSource = new List<TemplateHeaderFooterFields>() { templateHeaderFooterFields };

				// transfer bands from headerReport to the local one
				if (this.Bands[BandKind.PageHeader] != null && headerReport.Bands[BandKind.PageHeader] != null)
					this.Bands.Remove(this.Bands[BandKind.PageHeader]);

				// For page header, report header, page footer and bottom margin, a band of that
				// kind in the template replaces the local one; when the template lacks one, the
				// local band stays. The top margin is not transferred.
				if (this.Bands[BandKind.PageHeader] == null && headerReport.Bands[BandKind.PageHeader] != null)
					this.Bands.Add(headerReport.Bands[BandKind.PageHeader]);

				if (this.Bands[BandKind.ReportHeader] != null && headerReport.Bands[BandKind.ReportHeader] != null)
					this.Bands.Remove(this.Bands[BandKind.ReportHeader]);

				if (this.Bands[BandKind.ReportHeader] == null && headerReport.Bands[BandKind.ReportHeader] != null)
					this.Bands.Add(headerReport.Bands[BandKind.ReportHeader]);

				if (this.Bands[BandKind.PageFooter] != null && headerReport.Bands[BandKind.PageFooter] != null)
					this.Bands.Remove(this.Bands[BandKind.PageFooter]);

				if (this.Bands[BandKind.PageFooter] == null && headerReport.Bands[BandKind.PageFooter] != null)
					this.Bands.Add(headerReport.Bands[BandKind.PageFooter]);

				if (this.Bands[BandKind.BottomMargin] != null && headerReport.Bands[BandKind.BottomMargin] != null)
					this.Bands.Remove(this.Bands[BandKind.BottomMargin]);

				if (this.Bands[BandKind.BottomMargin] == null && headerReport.Bands[BandKind.BottomMargin] != null)
					this.Bands.Add(headerReport.Bands[BandKind.BottomMargin]);

			} else {
				// Without a template, the built-in page header subreport fills the PageHeader
				// band.
				pSubReportPageHeader = new SubReport_PageHeader(_environment, _licence, pTemplatePageHeader, _contentWidth, pDpi, null, Collection, Project, _useProgress, Setting, Localization.ProLocalization.resMan.GetString("ReportingShort", Setting.CultureInfoForPrinting), 1, false, null);
				pSubReportPageHeader.PrepareSubReport(aContext, out aStatus);

				var pSubReportPageHeaderControl = new XRSubreport();
				pSubReportPageHeaderControl.ReportSource = pSubReportPageHeader;
				if (pSubReportPageHeaderControl.ReportSource != null) {
					PageHeader.Controls.Add(pSubReportPageHeaderControl);
				}
			}
			if (_useProgress) {
				MessageProgress.Step();
			}

			//Reporting Title, First Page
			var pSubReportReportingHeaderControl = new XRSubreport();
			// The reporting header, carrying the filter strings, opens the first page at the top
			// of the detail band.
			var pSubReportReportingHeader = new SubReport_ReportingHeader(_listOfFilterStrings, _contentWidth, pDpi, Project, Setting);
			pSubReportReportingHeader.PrepareSubReport(aContext, out aStatus);
			pSubReportReportingHeaderControl.ReportSource = pSubReportReportingHeader;

			if (pSubReportReportingHeaderControl.ReportSource != null) {
				pSubReportReportingHeaderControl.LocationFloat = pSubReportPoint;
				pSubReportPoint.Y += pSubReportReportingHeaderControl.HeightF;
				Detail.Controls.Add(pSubReportReportingHeaderControl);
			}

			if (_useProgress) {
				MessageProgress.Step();
			}


			#endregion

			#region Reporting Print, TaskItemList

			#region Checks for ReportItemRegion, to add RegionTitle
			// Region titles only appear when report collections and task projects are both
			// present, i.e. in mixed prints.
			CheckAndAddTypeHeader(ProLocalization.resMan.GetString("ReportItems"), pReportCollections, pListOfFilteredTaskItemProject, lSubReportChaptersStyle, ref pSubReportPoint, out aStatus);
			#endregion

			// Project headers are shown only when more than one project is printed, and then only
			// above the first collection of each project.
			Boolean pShowItemListProjectHeaders = pProjects.Count() > 1;
			foreach(Project pProject in pProjects) {
				var pShowProjectHeader = pShowItemListProjectHeaders;
				// Collections are matched to the project by folder and ordered by folder short
				// name, then by SortingNumber.
				foreach(ReportCollection pReportCollection in pReportCollections.Where(s => pProject.Folders.Select(f => f.FolderID).Contains(s.FolderID)).OrderBy(s => s.Folder.FolderShort).ThenBy(s => s.SortingNumber)) {
					//Creates a Print for every ReportCollection and Project
					var pSubReportControl = new XRSubreport();
					// Unless both a chapter template and a report-item-chain template exist, no
					// content is added for the collection.
					if (_templates.Any(s => s.GetType() == typeof(TemplateChapter)) && _templates.Any(s => s.GetType() == typeof(TemplateReportItemChain))) {
						// All items of this collection; the report of the item with the highest
						// ReportCode is passed to the chapter as its template report.
						var pReportCollectionHighestReportCode = ReportItemDataSource.Where(s => s.Report.ReportCollectionID == pReportCollection.ReportCollectionID).ToList();
						var pHighestReportCode = pReportCollectionHighestReportCode.Max(s => s.Report.ReportCode);
						var pReportIsATemplate = pReportCollectionHighestReportCode.FirstOrDefault(s => s.Report.ReportCode == pHighestReportCode).Report;

						var pTemplateForBanner = (TemplateChapter)_templates.FirstOrDefault(s => s.GetType() == typeof(TemplateChapter));
						var pTemplateForParagraph = (TemplateReportItemChain)_templates.FirstOrDefault(s => s.GetType() == typeof(TemplateReportItemChain));

						var lSubReportChapterContent = new SubReport_Chapters(
							_environment, _docServer, pTemplateForBanner, pTemplateForParagraph,
							pReportCollectionHighestReportCode, pReportIsATemplate,
							_useProgress, _contentWidth,
							_printType,
							Setting, true, true, pShowProjectHeader, Setting.Reporting_NewPageForEachCollection);
						lSubReportChapterContent.PrepareSubReport(aContext, out aStatus, aFirstSubReportInList: true);
						pSubReportControl.ReportSource = lSubReportChapterContent;
						pSubReportControl.LocationFloat = pSubReportPoint;
						pSubReportPoint.Y += pSubReportControl.HeightF;
						Detail.Controls.Add(pSubReportControl);

						ContentWidth = pTemplateForParagraph.ContentWidth;
						ContentStartLocation = pTemplateForParagraph.SecondColumnXLocation;
					}
					pShowProjectHeader = false;
				}
			}


			if (_useProgress) {
				MessageProgress.Step();
			}

			#region Checks for TaskItemlistRegion, to add RegionTitle
			CheckAndAddTypeHeader(ProLocalization.resMan.GetString("Tasks"), pReportCollections, pListOfFilteredTaskItemProject, lSubReportChaptersStyle, ref pSubReportPoint, out aStatus);
			#endregion

			// The task list is added only when at least one project has tasks to print, and it
			// receives the level-0 chapter style.
			if (pListOfFilteredTaskItemProject.Any()) {
				//Reporting Print, TaskItemList
				XRSubreport pSubReportControl_TaskItemList = new XRSubreport();
				SubReport_TaskProjectFolder pSubReport_TaskItemForPrint = new SubReport_TaskProjectFolder(_environment, pListOfFilteredTaskItemProject, _contentWidth, lSubReportChaptersStyle, Setting);
				pSubReport_TaskItemForPrint.PrepareSubReport(out aStatus);
				pSubReportControl_TaskItemList.ReportSource = pSubReport_TaskItemForPrint;

				if (pSubReportControl_TaskItemList.ReportSource != null) {
					pSubReportControl_TaskItemList.LocationFloat = pSubReportPoint;
					pSubReportPoint.Y += pSubReportControl_TaskItemList.HeightF;
					Detail.Controls.Add(pSubReportControl_TaskItemList);
				}
			}

			if (_useProgress) {
				MessageProgress.Step();
			}
			#endregion

			#region Footer
			XRSubreport pSubReportControl_PageFooter = null;

			SubReport_PageFooter pSubReportPageFooter = null;
			// The built-in footer is used only without a template, since a template's bands
			// already supply the footer.
			if (pTemplatePageHeader == null) {
				pSubReportControl_PageFooter = new XRSubreport();
				pSubReportControl_PageFooter.Dpi = pDpi;
				pSubReportControl_PageFooter.WidthF = _contentWidth;
				pSubReportPageFooter = new SubReport_PageFooter(_environment, pTemplatePageHeader, _licence, _contentWidth, pDpi, default, Collection, Setting, Project, false);
				pSubReportPageFooter.PrepareSubReport(aContext, out aStatus);
				pSubReportControl_PageFooter.ReportSource = pSubReportPageFooter;
			}

			if (_useProgress) {
				MessageProgress.Step();
			}

			if (pTemplatePageHeader == null) {
				var lSubReportFooterImageControl = new XRSubreport();
				lSubReportFooterImageControl.Dpi = pDpi;
				lSubReportFooterImageControl.WidthF = _contentWidth;
				// Reads the collection's footer images. When this yields a source, it replaces
				// everything in the footer subreport's detail band.
				var lSubReportFooterImage = new SubReport_ReportImage(_environment, _contentWidth, pDpi, Collection.ReportCollectionID, Project.ProjectID, HeaderOrFooter.Footer, Setting, ReportImagePrintFrom.CollectionDatabase);
				lSubReportFooterImage.PrepareSubReport(aContext, out aStatus);
				lSubReportFooterImageControl.ReportSource = lSubReportFooterImage;

				if (lSubReportFooterImageControl.ReportSource != null) {
					pSubReportPageFooter.Detail.Controls.Clear();
					pSubReportPageFooter.Detail.Controls.Add(lSubReportFooterImageControl);
				}
			}

			if (_useProgress) {
				MessageProgress.Step();
			}

			// The footer is added only when it was built and has a source.
			if (pSubReportControl_PageFooter != null && pSubReportControl_PageFooter.ReportSource != null) {
				PageFooter.Controls.Add(pSubReportControl_PageFooter);
			}
			if (_useProgress) {
				MessageProgress.Step();
			}

			for(var i = 0; i < 15; i++) {
				if (_useProgress) {
					MessageProgress.Step();
				}
			}

			#endregion

			return true;
		}

		/// <summary>
		/// Adds a region title subreport at the running position and moves the position down by its
		/// height. This only happens when both the collections and the task projects are non-empty;
		/// otherwise the status stays None and nothing is added.
		/// </summary>
		private void CheckAndAddTypeHeader(String aTypeName, HashSet<ReportCollection> aReportCollectionsInReporting,
			List<Project> aProjectListForTasks, XRControlStyle aChapterStyle, ref DevExpress.Utils.PointFloat aSubReportPoint, out Status_PrintEngine aStatus) {
			aStatus = Status_PrintEngine.None;
			if (aReportCollectionsInReporting != null && aReportCollectionsInReporting.Any() && aProjectListForTasks != null && aProjectListForTasks.Any()) {
				var lSubReportControl = new XRSubreport();
				var lSubReport = new SubReport_ReportingType(aTypeName, _contentWidth, aChapterStyle, Setting);
				lSubReport.PrepareSubReport(out aStatus);
				lSubReportControl.ReportSource = lSubReport;

				lSubReportControl.LocationFloat = aSubReportPoint;
				aSubReportPoint.Y += lSubReportControl.HeightF;
				Detail.Controls.Add(lSubReportControl);
			}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// The document server is disposed only on explicit disposal, while all references are
		/// cleared in every case. Clearing ReportItemDataSource empties the list object the caller
		/// passed, if one was passed.
		/// </summary>
		protected override void Dispose(Boolean disposing) {
			if (disposing) {
				components?.Dispose();
				if (_docServer != null) {
					_docServer.Dispose();
				}
			}

			_templates = null;
			_environment = null;
			_licence = null;
			_docServer = null;

			Setting = null;

			if (ReportItemDataSource != null) {
				ReportItemDataSource.Clear();
			}
			ReportItemDataSource = null;

			base.Dispose(disposing);
		}
		#endregion
		#endregion



		#region Visual Studio generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Designer setup: every band runs at 254 dpi in tenths of a millimetre on an A4 page of
		/// 2100 by 2970. The constructor replaces the margins set here right after this call.
		/// </summary>
		private void InitializeComponent() {
			Detail = new DetailBand();
			TopMargin = new TopMarginBand();
			BottomMargin = new BottomMarginBand();
			PageHeader = new PageHeaderBand();
			PageFooter = new PageFooterBand();
			((System.ComponentModel.ISupportInitialize)this).BeginInit();
			// 
			// Detail
			// 
			Detail.Dpi = 254F;
			this.Detail.Expanded = false;
			Detail.HeightF = 0F;
			Detail.Name = "Detail";
			Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// TopMargin
			// 
			TopMargin.Dpi = 254F;
			TopMargin.HeightF = 75F;
			TopMargin.Name = "TopMargin";
			TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// BottomMargin
			// 
			BottomMargin.Dpi = 254F;
			BottomMargin.HeightF = 75F;
			BottomMargin.Name = "BottomMargin";
			BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 254F);
			BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
			// 
			// PageHeader
			// 
			PageHeader.Dpi = 254F;
			this.PageHeader.Expanded = false;
			PageHeader.HeightF = 0F;
			PageHeader.Name = "PageHeader";
			// 
			// PageFooter
			// 
			PageFooter.Dpi = 254F;
			PageFooter.HeightF = 0F;
			PageFooter.Name = "PageFooter";
			// 
			// ReportingComplete
			// 
			this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] { Detail, TopMargin, BottomMargin, PageHeader, PageFooter });
			Dpi = 254F;
			Margins = new DevExpress.Drawing.DXMargins(0F, 0F, 75F, 75F);
			PageHeight = 2970;
			PageWidth = 2100;
			PaperKind = System.Drawing.Printing.PaperKind.A4;
			ReportUnit = ReportUnit.TenthsOfAMillimeter;
			SnapGridSize = 25F;
			Version = "21.2";
			((System.ComponentModel.ISupportInitialize)this).EndInit();

		}
		#endregion
	}
}

/*
 * Prints one report: it loads the report and its collection settings through the Entity Framework
 * context, builds the list of report items, assembles the template list, then builds a
 * ReportComplete and sends it to the exporter for the requested PrintType. The print method runs
 * in staged try blocks. A readiness flag and a Status_PrintEngine value decide whether each later
 * stage runs, and the method returns the status left by the stage that last wrote it. Preview
 * print types keep the built report in shared static fields, disposing the previous one, so
 * callers read the result there instead of from a file. A private filter narrows items by involved
 * employees or groups. An async wrapper runs the reporting engine on a worker thread, stores its
 * result in StatusForAsyncPrinting and hides the progress display when done.
 */
using DevExpress.Pdf;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Options;
using Gartetix.GartetixX.Tools;
using Gartetix.GartetixX.Tools.CooperationAppUtils;
using Gartetix.Controls;
using Gartetix.GartetixX.CoreResource;
using Gartetix.GartetixX.CorporateIdentity;
using Gartetix.GartetixX.FormRegistry;
using Gartetix.GartetixX.Notify;
using Gartetix.GartetixX.WatchdogEngine;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Gartetix.GartetixX.Printing
{
    public static partial class PrintingStaticMethods
    {
        #region Public Methods

        /// <summary>
        /// Returns a Status_PrintEngine instead of throwing. Every exception is caught per stage,
        /// logged and mapped to a status. The return value is the status from the last stage that
        /// wrote it: the item fetch, template checks, PrepareReport, an exporter, or CreateDMSFile.
        /// The aDifferingCollection and aDifferingTemplates arguments replace the stored collection
        /// settings and template chain, while aPrintingFilter narrows the items after they are
        /// fetched.
        /// </summary>
        public static Status_PrintEngine EngangeGartetixXPrintEngine_ForPrint(CurrentUserEnvironment aEnvironment,
                                                                            LicenceCoreData aLicence,
                                                                            int aReportID,
                                                                            PrintType aPrintType,
                                                                            string aSavePath,
                                                                            string aFileName,
                                                                            Entities aContext,
                                                                            bool aCheckDocumentAvailability,
                                                                            bool aIncludeAdditionalChanges,
                                                                            bool aUseProgress,
                                                                            ReportCollection aDifferingCollection = null,
                                                                            bool? aOverridePrintFreeTextAndComment = null,
                                                                            List<TemplateXBase> aDifferingTemplates = null,
                                                                            PrintingFilter aPrintingFilter = null)
        {
            // None means no stage has reported a problem. The item-list gate below only proceeds
            // while it is still None, and both catch-all fallbacks only replace a status that is
            // still None.
            Status_PrintEngine lStatus = Status_PrintEngine.None;
            bool lReadyForPrint = true;
            Report lOriginReport = null;
            ReportCollection lReportCollection = null;
            // Filled in a fixed order: report core data, participants, chapter, item chains, then
            // the optional header/footer. A non-empty aDifferingTemplates list replaces it
            // entirely.
            List<TemplateXBase> lTemplates = new List<TemplateXBase>();
            List<ReportItem> lReportItemList = null;

            try
            {
                // Switching off automatic change detection spares the context a DetectChanges pass
                // on each of the many queries and hand-made navigation assignments below. The
                // setting is not restored before returning, so the caller's context keeps it off.
                aContext.Configuration.AutoDetectChangesEnabled = false;

                if (aUseProgress)
                {
                    MessageProgress.Step();
                }
                // FirstOrDefault gives null for an unknown ID. The next line then throws, and the
                // catch turns that into SomethingWrongWithCoreData with nothing printed.
                lOriginReport = aContext.Reports.Include(s => s.ReportCollection).FirstOrDefault(s => s.ReportID == aReportID);
                // The Include above brings only the collection, so its setting, which holds every
                // template ID used below, is loaded explicitly.
                aContext.Entry(lOriginReport.ReportCollection).Reference(s => s.ReportCollectionSetting).Load();

                if (aUseProgress)
                {
                    MessageProgress.Step();
                }
                // A differing collection takes over settings and tags, but the report items are
                // still fetched from the origin report, with the differing collection passed along
                // separately.
                lReportCollection = aDifferingCollection != null ? aDifferingCollection : lOriginReport.ReportCollection;

                // Only tags with no ReportID, the collection-level ones, are loaded, and they
                // replace DocumentTags on the chosen collection. The DMS check near the end reads
                // the origin collection's tags, which are these same tags only when no differing
                // collection is given.
                lReportCollection.DocumentTags = aContext.DocumentTags.Where(s => s.ReportCollectionID == lReportCollection.ReportCollectionID && s.ReportID == null).ToList();

                if (aUseProgress)
                {
                    MessageProgress.Step();
                }

                // Each template reference is loaded only when its ID is set and the entity is not
                // already attached, so settings that arrive pre-populated keep their objects. Core
                // data also brings its TemplateControlDependencies.
                if (lReportCollection.ReportCollectionSetting.TemplateReportCoreDataID != null && lReportCollection.ReportCollectionSetting.TemplateReportCoreData == null)
                {
                    lReportCollection.ReportCollectionSetting.TemplateReportCoreData = aContext.TemplateReportCoreData.Include(s => s.TemplateControlDependencies).FirstOrDefault(s => s.TemplateReportCoreDataID == lReportCollection.ReportCollectionSetting.TemplateReportCoreDataID.Value);
                }

                if (lReportCollection.ReportCollectionSetting.TemplateParticipantsID != null && lReportCollection.ReportCollectionSetting.TemplateParticipants == null)
                {
                    lReportCollection.ReportCollectionSetting.TemplateParticipants = aContext.TemplateParticipants.FirstOrDefault(s => s.TemplateParticipantID == lReportCollection.ReportCollectionSetting.TemplateParticipantsID.Value);
                }

                if (lReportCollection.ReportCollectionSetting.TemplateChapterID != null && lReportCollection.ReportCollectionSetting.TemplateChapter == null)
                {
                    lReportCollection.ReportCollectionSetting.TemplateChapter = aContext.TemplateChapters.FirstOrDefault(s => s.TemplateChapterID == lReportCollection.ReportCollectionSetting.TemplateChapterID.Value);
                }

                if (lReportCollection.ReportCollectionSetting.TemplateReportItemChainsID != null && lReportCollection.ReportCollectionSetting.TemplateReportItemChains == null)
                {
                    // The chain's child lists are not loaded by this query, so the items and
                    // involved entries are assigned by hand right after, and only when the chain
                    // was found.
                    lReportCollection.ReportCollectionSetting.TemplateReportItemChains = aContext.TemplateReportItemChains.FirstOrDefault(s => s.TemplateReportItemChainID == lReportCollection.ReportCollectionSetting.TemplateReportItemChainsID.Value);
                    if (lReportCollection.ReportCollectionSetting.TemplateReportItemChains != null)
                    {
                        lReportCollection.ReportCollectionSetting.TemplateReportItemChains.TemplateReportItem = aContext.TemplateReportItems.Where(s => s.TemplateReportItemChainID == lReportCollection.ReportCollectionSetting.TemplateReportItemChainsID).ToList();
                        lReportCollection.ReportCollectionSetting.TemplateReportItemChains.TemplateInvolved = aContext.TemplateInvolved.Where(s => s.TemplateReportItemChainID == lReportCollection.ReportCollectionSetting.TemplateReportItemChainsID).ToList();
                    }
                }

                // The header/footer is loaded like the others but is optional: the template stage
                // adds it when present and never fails when it is missing.
                if (lReportCollection.ReportCollectionSetting.TemplateHeaderFooterID != null && lReportCollection.ReportCollectionSetting.TemplateHeaderFooter == null)
                {
                    lReportCollection.ReportCollectionSetting.TemplateHeaderFooter = aContext.TemplateHeaderFooter.FirstOrDefault(s => s.TemplateHeaderFooterID == lReportCollection.ReportCollectionSetting.TemplateHeaderFooterID.Value);
                }

                if (aUseProgress)
                {
                    MessageProgress.Step();
                }

            }
            catch (Exception e)
            {
                // Any failure while loading the report, collection, setting or templates ends
                // here, and no later stage runs.
                lStatus = Status_PrintEngine.SomethingWrongWithCoreData;
                aEnvironment.Log(ErrorLogLevel.Simple, "EngangeGartetixXPrintEngine", "Error while fetching Report/ReportCollection/ReportCollectionSetting.", e);
                lReadyForPrint = false;
            }

            if (lReadyForPrint) // if report loaded successfully
            {
                try
                {
                    // The helper reports its own problems through lStatus. Any value other than
                    // None blocks the template and print stages, even though no exception was
                    // thrown.
                    lReportItemList = GetReportItemsListToBePrinted(aEnvironment,
                                                                   lOriginReport,
                                                                   aContext,
                                                                   aCheckDocumentAvailability,
                                                                   aIncludeAdditionalChanges,
                                                                   out lStatus,
                                                                   out List<Chapter> lReportChapter,
                                                                   aDifferingCollection);

                    // Filtering runs after the full list is built, so the helper's checks apply to
                    // all items before the filter reduces them.
                    if (aPrintingFilter != null)
                    {
                        lReportItemList = FilterReportItemForPrint(aPrintingFilter, lReportItemList, aContext);
                    }

                    if (aPrintType == PrintType.PrintReportPreview)
                    {
                        // Preview renders only the first five items in list order. For example, a
                        // 12-item list becomes items 1 to 5, and a 3-item list stays whole.
                        lReportItemList = lReportItemList.Take(5).ToList();
                    }

                    if (aUseProgress)
                    {
                        MessageProgress.Step();
                    }
                }
                catch (Exception e)
                {
                    // lStatus is left as the helper set it. If it is still None, the else branch
                    // at the end turns it into SomethingWrongWithCoreData.
                    aEnvironment.Log(ErrorLogLevel.Simple, "EngangeGartetixXPrintEngine", "Error while fetching ReportItemList.", e);
                    lReadyForPrint = false;
                }
            }

            if (lReadyForPrint && lStatus == Status_PrintEngine.None) // if ReportItems list successfully created
            {
                try
                {
                    // Caller-supplied templates skip every check below, along with the progress
                    // steps made inside the settings branch.
                    if (aDifferingTemplates != null && aDifferingTemplates.Any())
                    {
                        lTemplates = aDifferingTemplates;
                    }
                    else
                    {
                        // Each of the four required templates passes three checks in turn: its ID
                        // is set, its entity is loaded, and its TemplateXML is not blank. The
                        // first failure records a specific status and clears the flag, so every
                        // later template check is skipped.
                        if (lReportCollection.ReportCollectionSetting.TemplateReportCoreDataID != null)
                        {
                            if (lReportCollection.ReportCollectionSetting.TemplateReportCoreData != null)
                            {
                                if (!string.IsNullOrWhiteSpace(lReportCollection.ReportCollectionSetting.TemplateReportCoreData.TemplateXML))
                                {
                                    lTemplates.Add(lReportCollection.ReportCollectionSetting.TemplateReportCoreData);
                                }
                                else
                                {
                                    lStatus = Status_PrintEngine.NoParticipantTemplateTemplateReportCoreDataIDIsNull;
                                    lReadyForPrint = false;
                                }
                            }
                            else
                            {
                                lStatus = Status_PrintEngine.EmptyTemplateReportCoreData;
                                lReadyForPrint = false;
                            }
                        }
                        else
                        {
                            lStatus = Status_PrintEngine.TemplateReportCoreDataIDIsNull;
                            lReadyForPrint = false;
                        }
                        // Progress steps are taken even after a failed check, so the number of
                        // steps does not depend on where the chain stopped.
                        if (aUseProgress)
                        {
                            MessageProgress.Step();
                        }

                        if (lReadyForPrint)
                        {
                            if (lReportCollection.ReportCollectionSetting.TemplateParticipantsID != null)
                            {
                                if (lReportCollection.ReportCollectionSetting.TemplateParticipants != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(lReportCollection.ReportCollectionSetting.TemplateParticipants.TemplateXML))
                                    {
                                        lTemplates.Add(lReportCollection.ReportCollectionSetting.TemplateParticipants);
                                    }
                                    else
                                    {
                                        lStatus = Status_PrintEngine.NoTemplateParticipantsTemplateParticipantsIDIsNull;
                                        lReadyForPrint = false;
                                    }
                                }
                                else
                                {
                                    lStatus = Status_PrintEngine.EmptyTemplateParticipants;
                                    lReadyForPrint = false;
                                }
                            }
                            else
                            {
                                lStatus = Status_PrintEngine.TemplateParticipantsIDIsNull;
                                lReadyForPrint = false;
                            }
                        }

                        if (aUseProgress)
                        {
                            MessageProgress.Step();
                        }

                        if (lReadyForPrint)
                        {
                            if (lReportCollection.ReportCollectionSetting.TemplateChapterID != null)
                            {
                                if (lReportCollection.ReportCollectionSetting.TemplateChapter != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(lReportCollection.ReportCollectionSetting.TemplateChapter.TemplateXML))
                                    {
                                        lTemplates.Add(lReportCollection.ReportCollectionSetting.TemplateChapter);
                                    }
                                    else
                                    {
                                        lStatus = Status_PrintEngine.NoTemplateChapterTemplateChapterIDIsNull;
                                        lReadyForPrint = false;
                                    }
                                }
                                else
                                {
                                    lStatus = Status_PrintEngine.EmptyTemplateChapter;
                                    lReadyForPrint = false;
                                }
                            }
                            else
                            {
                                lStatus = Status_PrintEngine.TemplateChapterIDIsNull;
                                lReadyForPrint = false;
                            }
                        }

                        if (aUseProgress)
                        {
                            MessageProgress.Step();
                        }

                        if (lReadyForPrint)
                        {
                            if (lReportCollection.ReportCollectionSetting.TemplateReportItemChainsID != null)
                            {
                                if (lReportCollection.ReportCollectionSetting.TemplateReportItemChains != null)
                                {
                                    if (!string.IsNullOrWhiteSpace(lReportCollection.ReportCollectionSetting.TemplateReportItemChains.TemplateXML))
                                    {
                                        lTemplates.Add(lReportCollection.ReportCollectionSetting.TemplateReportItemChains);
                                    }
                                    else
                                    {
                                        lStatus = Status_PrintEngine.NoTemplateReportItemChainsTemplateReportItemChainsIDIsNull;
                                        lReadyForPrint = false;
                                    }
                                }
                                else
                                {
                                    lStatus = Status_PrintEngine.EmptyTemplateReportItemChains;
                                    lReadyForPrint = false;
                                }
                            }
                            else
                            {
                                lStatus = Status_PrintEngine.TemplateReportItemChainsIDIsNull;
                                lReadyForPrint = false;
                            }
                        }

                        if (aUseProgress)
                        {
                            MessageProgress.Step();
                        }


                        // A missing header/footer adds nothing and sets no status. It is appended
                        // last, after the required templates.
                        if (lReadyForPrint && lReportCollection.ReportCollectionSetting.TemplateHeaderFooter != null)
                        {
                            lTemplates.Add(lReportCollection.ReportCollectionSetting.TemplateHeaderFooter);
                        }
                    }

                }
                catch (Exception e)
                {
                    aEnvironment.Log(ErrorLogLevel.Simple, "EngangeGartetixXPrintEngine", "Error while preparing Templates.", e);
                    // Any exception while building the list gives UnsetAnyTemplateNumber, whatever
                    // status an earlier check set.
                    lStatus = Status_PrintEngine.UnsetAnyTemplateNumber;
                    lReadyForPrint = false;
                }

                if (lReadyForPrint) // if templates prepared successfully
                {
                    try
                    {
                        // StepsInReport is shared static state. The progress maximum is reset to
                        // the item count here even when aUseProgress is false.
                        StepsInReport = lReportItemList.Count();
                        MessageProgress.SetNewMaxCount(StepsInReport);

                        ReportComplete lReport = new ReportComplete(aEnvironment,
                                                                    aLicence,
                                                                    lTemplates,
                                                                    aReportID,
                                                                    lReportItemList,
                                                                    aDifferingCollection ?? null,
                                                                    aUseProgress,
                                                                    aPrintType,
                                                                    aOverridePrintFreeTextAndComment);

                        // PrepareReport writes lStatus. When it returns false, the else branch
                        // below overrides that with SomethingWrongWithCoreData and throws so the
                        // catch logs the failure.
                        if (lReport.PrepareReport(aContext, out lStatus))
                        {
                            // Metadata comes from the report, its collection and the project
                            // reached through Folder.Project, so those navigations must be
                            // loadable here. The result is cast back with as.
                            lReport = FillDocumentMetaData(lReport, lReport.OriginReport, lReport.OriginReport.ReportCollection, lReport.OriginReport.ReportCollection.Folder.Project, PrintEntity.Document) as ReportComplete;

                            switch (aPrintType)
                            {
                                case PrintType.PrintReportPreview:
                                    {
                                        // The shared preview field owns the report: the previous
                                        // instance is disposed before the new one is stored, so at
                                        // most one preview stays alive and nothing is written to
                                        // disk.
                                        if (ReportForPreview != null)
                                        {
                                            ReportForPreview.Dispose();
                                            ReportForPreview = null;
                                        }

                                        ReportForPreview = lReport;
                                        break;
                                    }

                                case PrintType.PrintPdf:
                                    {
                                        // The exporter's result becomes the readiness flag, which
                                        // later decides whether the DMS XML file is written. Its
                                        // out status replaces lStatus.
                                        lReadyForPrint = PrintToPdf(aEnvironment,
                                                                    lReport,
                                                                    PrintEntity.Document,
                                                                    lReport.OriginReport,
                                                                    lReport.OriginReport.ReportCollection,
                                                                    lReport.Setting,
                                                                    lReport.OriginReport.ReportCollection.Folder.Project,
                                                                    lReport.ReportItemDataSource,
                                                                    lReport.PrintPdfReportItemDocuments,
                                                                    lReport.PrintPdfAnnotations,
                                                                    lReport.ContentWidth,
                                                                    lReport.ContentStartLocation,
                                                                    aSavePath,
                                                                    aFileName,
                                                                    aUseProgress,
                                                                    out lStatus,
                                                                    aContext);

                                        break;
                                    }

                                case PrintType.PrintRTF:
                                case PrintType.PrintPdfAndRtf:
                                    {
                                        // RTF and PDF-plus-RTF share one exporter. The fourth
                                        // argument is true only for PrintRTF, which is the only
                                        // thing that tells the exporter the two cases apart.
                                        lReadyForPrint = PrintToRtf(aEnvironment,
                                                                    lReport,
                                                                    PrintEntity.Document,
                                                                    aPrintType == PrintType.PrintRTF,
                                                                    lReport.OriginReport,
                                                                    lReport.OriginReport.ReportCollection,
                                                                    lReport.Setting,
                                                                    lReport.OriginReport.ReportCollection.Folder.Project,
                                                                    lReport.ContentWidth,
                                                                    lReport.ContentStartLocation,
                                                                    aSavePath,
                                                                    aFileName,
                                                                    aUseProgress,
                                                                    true,
                                                                    out lStatus);

                                        break;
                                    }

                                case PrintType.PrintXLS:
                                    {
                                        // Spreadsheet export takes no template geometry, unlike
                                        // the PDF and RTF paths.
                                        lReadyForPrint = PrintToXlsx(aEnvironment,
                                                                    lReport,
                                                                    PrintEntity.Document,
                                                                    lReport.OriginReport,
                                                                    lReport.OriginReport.ReportCollection,
                                                                    lReport.OriginReport.ReportCollection.Folder.Project,
                                                                    aSavePath,
                                                                    aFileName,
                                                                    aUseProgress,
                                                                    out lStatus);

                                        break;
                                    }

                                // Same ownership rule as the other preview, with its own field, so
                                // the two previews never dispose each other.
                                case PrintType.PrintReportPreviewInCollectionManager:
                                    {
                                        if (ReportForPreviewInCollectionManager != null)
                                        {
                                            ReportForPreviewInCollectionManager.Dispose();
                                            ReportForPreviewInCollectionManager = null;
                                        }
                                        ReportForPreviewInCollectionManager = lReport;
                                        break;
                                    }

                                default:
                                    {
                                        // Any PrintType not handled above lands here. The flag
                                        // stays true, but the returned status is PrinttypeNone and
                                        // only a trace entry is logged.
                                        lStatus = Status_PrintEngine.PrinttypeNone;
                                        aEnvironment.Log(ErrorLogLevel.Trace, "EngangeGartetixXPrintEngine", "Print startet with PrintType.None: " + aPrintType.ToString(), null);
                                        break;
                                    }
                            }

                            // A DMS XML file is written only when the origin collection has
                            // collection-level tags and a PDF-producing type succeeded. If tags
                            // exist but the type is not PDF-based, nothing is written and no
                            // progress steps are taken.
                            if (lOriginReport.ReportCollection.DocumentTags != null && lOriginReport.ReportCollection.DocumentTags.Any())
                            {
                                if (lReadyForPrint && (aPrintType == PrintType.PrintPdf || aPrintType == PrintType.PrintPdfAndRtf))
                                {
                                    // The file name is built from the PDF target path with its
                                    // extension removed. For example, C:\out\Report.pdf becomes
                                    // C:\out\Report, and .xml is appended below.
                                    string lFileName = Path.ChangeExtension(GetPathForPrint(aEnvironment, lOriginReport, lOriginReport.ReportCollection, lOriginReport.ReportCollection.Folder.Project, aSavePath, aFileName, PrintEntity.Document, PrintType.Pdf, false), null);
                                    // This removes a second .pdf left after ChangeExtension. For
                                    // example, Report.pdf.pdf becomes Report.pdf and then Report.
                                    // Replace removes every occurrence in the path, not just the
                                    // trailing one.
                                    if (lFileName.EndsWith(".pdf")) lFileName = lFileName.Replace(".pdf", "");

                                    // CreateDMSFile's out status replaces the exporter's, so its
                                    // outcome is what gets returned.
                                    CreateDMSFile(aEnvironment, "GARTETIX_MEETING_REPORT", lFileName + ".xml", aReportID, aContext, aUseProgress, out lStatus);
                                }
                            }
                            else
                            {
                                if (aUseProgress)
                                {
                                    // With no tags, seven Step calls are made (i runs from 0
                                    // through 6 inclusive) in place of the DMS work.
                                    for (int i = 0; i <= 6; i++)
                                    {
                                        MessageProgress.Step();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The status is set before throwing so the catch's None check keeps
                            // it.
                            lStatus = Status_PrintEngine.SomethingWrongWithCoreData;
                            throw new Exception("Unspecified Error during prepare of ReportComplete.");
                        }

                    }
                    catch (Exception e)
                    {
                        aEnvironment.Log(ErrorLogLevel.Simple, "EngangeGartetixXPrintEngine", "Error while Preparing/Printing Report.", e);
                        lReadyForPrint = false;
                        // Only a status still at None is replaced, so specific codes from
                        // PrepareReport or an exporter survive a later exception.
                        if (lStatus == Status_PrintEngine.None) lStatus = Status_PrintEngine.Print_Engine_Failed;
                    }
                }
            }
            else
            {
                lReadyForPrint = false;
                // Reached when loading failed or the item stage stopped, either by exception or by
                // the helper's own status. A status the helper already set is kept.
                if (lStatus == Status_PrintEngine.None) lStatus = Status_PrintEngine.SomethingWrongWithCoreData;
            }

            return lStatus;
        }

        /// <summary>
        /// Keeps an item when any of its involved entities matches the filter, and break stops at
        /// the first match so each item is added at most once. A null item list gives an empty
        /// list. A null filter returns the input list itself, not a copy. The involved entities are
        /// queried from the database once per item.
        /// </summary>
        private static List<ReportItem> FilterReportItemForPrint(PrintingFilter aPrintingFilter, List<ReportItem> aItemsToFilter, Entities aContext)
        {
            List<ReportItem> lFilteredItems = new List<ReportItem>();

            if(aItemsToFilter != null)
            {
                if(aPrintingFilter != null)
                {

                    foreach(ReportItem lItem in aItemsToFilter)
                    {
                        foreach(InvolvedEntity lInvolved in aContext.InvolvedEntities.Where(s => s.ReportItemID == lItem.ReportItemID).ToList())
                        {
                            if (lInvolved.EmployeeProjectDataID != null)
                            {
                                // A direct employee match wins before any group rule is looked at
                                // for this involved entity.
                                if (aPrintingFilter.EmployeeIdsToFilter.Contains(lInvolved.EmployeeProjectDataID.Value))
                                {
                                    lFilteredItems.Add(lItem);
                                    break;
                                }
                            }

                            if(aPrintingFilter.UseAllParticipantGroups || aPrintingFilter.UseAllProjectDataGroup)
                            {
                                if(lInvolved.EmployeeProjectDataGroupID != null)
                                {
                                    // The loaded group navigation is used when present; otherwise
                                    // the group is queried by its ID.
                                    EmployeeProjectDataGroup lInvolvedGroup = lInvolved.EmployeeProjectDataGroup ?? aContext.EmployeeProjectDataGroups.FirstOrDefault(s => s.EmployeeProjectDataGroupID == lInvolved.EmployeeProjectDataGroupID.Value);
                                    // If this first test is true but the mailing check below finds
                                    // nothing, the else-if is not tried for this entity. The
                                    // else-if runs only when the flag is off or the group is not
                                    // an all-participants group.
                                    if(aPrintingFilter.UseAllParticipantGroups && lInvolvedGroup.IsAllParticipants)
                                    {
                                        // This query does not depend on the current item, only on
                                        // the filter's employees and ReportId. Its answer is
                                        // therefore the same for every item with an
                                        // all-participants group, and it is run again each time.
                                        if (aContext.ParticipantMailingItems.Any(s => aPrintingFilter.EmployeeIdsToFilter.Contains(s.EmployeeProjectDataID) && s.ReportID == aPrintingFilter.ReportId))
                                        {
                                            lFilteredItems.Add(lItem);
                                            break;
                                        }
                                    }
                                    else if(aPrintingFilter.UseAllProjectDataGroup && lInvolvedGroup.IsAllEmployeeProjectData)
                                    {
                                        // An all-employee-project-data group qualifies as soon as
                                        // its flag is set, with no check on the filter's employee
                                        // IDs.
                                        lFilteredItems.Add(lItem);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The original list instance is returned, so changes to the result also change
                    // the caller's list.
                    lFilteredItems = aItemsToFilter;
                }
            }

            return lFilteredItems;
        }

        /// <summary>
        /// async void cannot be awaited, and exceptions do not reach the caller. Completion is
        /// visible only through StatusForAsyncPrinting and the hidden progress display. The context
        /// and arguments are used on a thread-pool thread while the caller continues.
        /// </summary>
        public async static void EngangeGartetixXPrintEngineAsync_ForReporting(CurrentUserEnvironment aEnvironment,
                                                                             LicenceCoreData aLicence,
                                                                             List<int> aReportItemIDs,
                                                                             List<int> aTaskItemIDs,
                                                                             ReportCollection aCollection,
                                                                             Project aProject,
                                                                             string[] aFilterText,
                                                                             PrintType aPrintType,
                                                                             string aSavePath,
                                                                             string aFileName,
                                                                             Entities aContext,
                                                                             bool aCheckDocumentAvailability,
                                                                             bool aLoadAllItemsHistory,
                                                                             bool aUseProgress,
                                                                             bool? aOverridePrintFreeTextAndComment = null,
                                                                             List<TemplateXBase> aDifferingTemplates = null)
        {
            try
            {
                // Task.Run moves the synchronous engine off the calling thread. The awaited status
                // is stored in the shared field when the task finishes.
                StatusForAsyncPrinting = await Task.Run(() => EngangeGartetixXPrintEngine_ForReporting(aEnvironment,
                                                                                                     aLicence,
                                                                                                     aReportItemIDs,
                                                                                                     aTaskItemIDs,
                                                                                                     aCollection,
                                                                                                     aProject,
                                                                                                     aFilterText,
                                                                                                     aPrintType,
                                                                                                     aSavePath,
                                                                                                     aFileName,
                                                                                                     aContext,
                                                                                                     aCheckDocumentAvailability,
                                                                                                     aLoadAllItemsHistory,
                                                                                                     aUseProgress,
                                                                                                     aOverridePrintFreeTextAndComment,
                                                                                                     aDifferingTemplates));
            }
            catch (Exception e)
            {
                aEnvironment.Log(ErrorLogLevel.Simple, "EngangeGartetixXPrintEngineAsync_ForReporting", "Error while running Printing Async.", e);
                // Any exception escaping the engine is reported as SomethingWrongWithCoreData.
                StatusForAsyncPrinting = Status_PrintEngine.SomethingWrongWithCoreData;
            }
            finally
            {
                // Runs after success and failure alike, so the progress display never stays open
                // once the task ends.
                MessageProgress.Hide();
            }
        }
        #endregion

    }
}

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;

namespace Gartetix.GartetixX.Printing
{
    /// <summary>
    /// This class manage the preparing and the load of XtraReport.
    /// </summary>
    public static class XControllerXtraReportLoad
    {
        /// <summary>
        /// Prepare buffered (copy) XtraReports with ReportCoreData for print preview and print. Preparation of buffered (copy) XtraReports is necessary because same XtraReports are using for first print and also serial print.
        /// </summary>
        /// <param name="aEnvironment">CurrentUserEnvironment</param>
        /// <param name="aLicence">LicenceCoreData</param>
        /// <param name="aContext">Entities</param>
        /// <param name="aReport">Report to print</param>
        /// <param name="aCollection">ReportCollection</param>
        /// <param name="aSetting">ReportCollectionSetting</param>
        /// <param name="aProject">Project</param>
        /// <param name="aXtraReports">Prepared XtraReports</param>
        /// <param name="aReturnMessage">Additional return information</param>
        /// <returns>Success indicator</returns>
        public static bool PrepareCoreDataAndHeaderXtraReports(CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence, Entities aContext, bool aPrintEmptyAreas, Report aReport, ReportCollection aCollection, ReportCollectionSetting aSetting, Project aProject,
            out List<XtraReport> aXtraReports, out string aReturnMessage)
        {
            // Stays true until the template lookup, the print engine status check or an exception
            // fails; every later stage is guarded by it.
            bool aSuccess = true;

            // Set before the try so the out value is defined on every exit; it is only replaced by
            // the missing-template text, by text CheckForPrintEngineStatus writes through its ref
            // parameter, or by the Unknown text in the catch.
            aReturnMessage = string.Empty;
            // Created before the try, so the caller never gets null; the list stays empty unless
            // all three subreports pass the status check and their documents are generated.
            aXtraReports = new List<XtraReport>();
            // Starts at OK; each PrepareSubReport overwrites it, and a non-OK value prevents every
            // later stage from being constructed, so the check below sees the status of the first
            // failing stage.
            var aStatusPrintEngine = Status_PrintEngine.OK;
            // These two locals are only handed by ref to CheckForPrintEngineStatus; this method
            // does not read them afterwards.
            MessageBoxButtons aMessageBoxButtons = default;
            ReportCollectionTab aReportCollectionTab = default;

            try
            {
                // Loads the navigation property from the context only when an ID is set and the
                // entity is not yet attached, so an already loaded template is reused. The loaded
                // entity stays on aSetting and is seen by later calls with the same setting. An
                // unknown ID yields null from FirstOrDefault, which the next check turns into an
                // error.
                if (aSetting.TemplateReportCoreDataID != null && aSetting.TemplateReportCoreData == null)
                    aSetting.TemplateReportCoreData = aContext.TemplateReportCoreData.FirstOrDefault(s => s.TemplateReportCoreDataID == aSetting.TemplateReportCoreDataID.Value);
                // A setting with no ID and no attached template also ends here, because the lookup
                // above is skipped and the property stays null.
                if (aSetting.TemplateReportCoreData == null)
                {
                    // The resource key is built from the enum member name, so the text looked up
                    // in resManError depends on the name TemplateCore.
                    aReturnMessage = ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" + Status_ReportCollectionSettingTemplateRefresh.TemplateCore.ToString());
                    aSuccess = false;
                }

                // Skips all construction when the template is missing; aXtraReports then stays
                // empty and the method returns false with the message set above.
                if (aSuccess)
                {
                    //ReportCoreData
                    SubReport_ReportCoreData aSubReportCoreData = null;
                    // The header and image locals stay null if an earlier stage returns a non-OK
                    // status, because their constructors are then skipped.
                    SubReport_PageHeader aSubReportPageHeader = null;
                    SubReport_ReportImage aSubReportImage = null;

                    // Built first because its PageWidth and Dpi, read after its PrepareSubReport,
                    // size the header and image subreports below. Its zoom comes from
                    // aEnvironment, while the other methods read
                    // RightsManager.UserProtocollViewZoomFactor.
                    aSubReportCoreData = new SubReport_ReportCoreData(aEnvironment, aSetting.TemplateReportCoreData, aReport, PrintType.Print, aSetting, aPrintEmptyAreas, aEnvironment.UserProtocollViewZoomFactor);
                    aSubReportCoreData.Name = "xrSubReportCoreData";
                    // Writes the status into aStatusPrintEngine. A non-OK value skips both
                    // following stages, yet the status check below still runs with this value.
                    aSubReportCoreData.PrepareSubReport(aContext, out aStatusPrintEngine);

                    //PageHeader
                    if (aStatusPrintEngine == Status_PrintEngine.OK)
                    {
                        //alle Teilobjekte erstellen und die Daten übergeben
                        aSubReportPageHeader = new SubReport_PageHeader(aEnvironment,
                                                                         aLicence,
                                                                         aSetting.TemplateHeaderFooter,
                                                                         aSubReportCoreData.PageWidth,
                                                                         aSubReportCoreData.Dpi,
                                                                         aReport,
                                                                         aCollection,
                                                                         aProject,
                                                                         false,
                                                                         aSetting
                            );

                        // The same name is given to the header built in PrepareHeaderXtraReport.
                        aSubReportPageHeader.Name = "xrSubReportCoreData_PageHeader";
                        // Its status replaces the core data status; when it is not OK, the image
                        // stage is skipped.
                        aSubReportPageHeader.PrepareSubReport(aContext, out aStatusPrintEngine);
                    }

                    //ReportImage
                    if (aStatusPrintEngine == Status_PrintEngine.OK)
                    {
                        // Takes the collection and project IDs of the current report, positions
                        // the image in the header, and passes ReportCoreData as both print-from
                        // arguments. A null aCollection or aProject throws here and ends in the
                        // catch with the Unknown message.
                        aSubReportImage = new SubReport_ReportImage(aEnvironment, aSubReportCoreData.PageWidth, aSubReportCoreData.Dpi, aCollection.ReportCollectionID, aProject.ProjectID, HeaderOrFooter.Header, aSetting, ReportImagePrintFrom.ReportCoreData, ReportImagePrintFrom.ReportCoreData);
                        aSubReportImage.Name = "xrSubReport_CenterImage";
                        // The last stage to write aStatusPrintEngine, so on full success the check
                        // below sees this status.
                        aSubReportImage.PrepareSubReport(aContext, out aStatusPrintEngine);
                    }

                    //prüfen ob Erstellung aller 3 Templates mit Status OK abgeschlossen
                    if (!XControllerErrorHandling.CheckForPrintEngineStatus(aEnvironment, aStatusPrintEngine,
                                                                            PrintType.None, null, PrintEntity.None,
                                                                            aContext, ref aMessageBoxButtons,
                                                                            ref aReturnMessage, ref aReportCollectionTab))
                        aSuccess = false;

                    // Reached only when all three stages returned OK and the check passed, so none
                    // of the three locals is null here.
                    if (aSuccess)
                    {
                        // CreateDocument generates each subreport's document now, so the returned
                        // reports already hold their pages; the core data report gets no custom
                        // paper kind or width scaling, unlike the single-report methods.
                        aSubReportCoreData.CreateDocument();
                        aSubReportPageHeader.CreateDocument();
                        aSubReportImage.CreateDocument();

                        // The list order is header, core data, image; a caller that reads the
                        // reports by position depends on this order.
                        aXtraReports.Add(aSubReportPageHeader);
                        aXtraReports.Add(aSubReportCoreData);
                        aXtraReports.Add(aSubReportImage);
                    }

                }
            }
            catch (Exception aException)
            {
                // Logs with the ReportID of aReport; if aReport itself is null, this line throws
                // again from inside the catch.
                aEnvironment.Log(ErrorLogLevel.Error,
                                 "XControllerXtraReportLoad.PrepareCoreDataAndHeaderXtraReports()",
                                 "Error while preparing ReportCoreData Templates for ReportID: " +
                                 aReport.ReportID, aException);
                // Replaces any message set earlier with the generic Unknown text, so the specific
                // cause is only in the log.
                aReturnMessage =
                    ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" +
                                                          Status_ReportCollectionSettingTemplateRefresh.Unknown.ToString());
                // Any reports already added stay in aXtraReports; the adds are the last steps, so
                // an exception before them leaves the list empty.
                aSuccess = false;
            }

            return aSuccess;
        }
        /// <summary>
        /// Prepare  XtraReport Header. Preparation on-the-fly while protocoll view of the report.
        /// </summary>
        /// <param name="aEnvironment">CurrentUserEnvironment</param>
        /// <param name="aLicence">LicenceCoreData</param>
        /// <param name="aContext">Entities</param>
        /// <param name="aReport">Report to print</param>
        /// <param name="aCollection">ReportCollection</param>
        /// <param name="aSetting">ReportCollectionSetting</param>
        /// <param name="aProject">Project</param>
        /// <param name="aXtraReport">Prepared XtraReport</param>
        /// <param name="aReturnMessage">Additional return information</param>
        /// <param name="aPrepareForProtocollView">Prepare the content for Report protocollview</param>
        /// <returns>Success indicator</returns>
        public static bool PrepareHeaderXtraReport(CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence, Entities aContext, bool aPrintEmptyAreas, Report aReport, ReportCollection aCollection, ReportCollectionSetting aSetting, Project aProject,
            out XtraReport aXtraReport, out string aReturnMessage, bool aPrepareForProtocollView = false)
        {
            // No template check sets this to false before the status check, so only
            // CheckForPrintEngineStatus or an exception can make the result false.
            bool aSuccess = true;

            // Null until the header is constructed. After a later failure it can still hold the
            // unfinished report, so callers must rely on the returned flag rather than on a null
            // test.
            aXtraReport = null;
            aReturnMessage = string.Empty;
            
            // Starts at OK and is overwritten by the header's PrepareSubReport; this method has
            // only one stage.
            var aStatusPrintEngine = Status_PrintEngine.OK;
            MessageBoxButtons aMessageBoxButtons = default;
            ReportCollectionTab aReportCollectionTab = default;

            try
            {
                // Unlike the other loaders, a missing header/footer template is not rejected here.
                // A null TemplateHeaderFooter is handed to SubReport_PageHeader as it is.
                if (aSetting.TemplateHeaderFooterID != null && aSetting.TemplateHeaderFooter == null)
                    aSetting.TemplateHeaderFooter = aContext.TemplateHeaderFooter.FirstOrDefault(s => s.TemplateHeaderFooterID == aSetting.TemplateHeaderFooterID.Value);

                // This guard is always entered, because nothing before it changes aSuccess.
                if (aSuccess)
                {
                        // Uses a fixed width of 1760 at Dpi 254 instead of a core data subreport's
                        // size. At 254 dots per inch one unit is a tenth of a millimetre, so the
                        // width is 176 mm before zoom scaling. aPrepareForProtocollView is
                        // forwarded among the trailing arguments.
                        aXtraReport = new SubReport_PageHeader(aEnvironment,
                                                                            aLicence,
                                                                            aSetting.TemplateHeaderFooter,
                                                                            1760,
                                                                            254,
                                                                            aReport,
                                                                            aCollection,
                                                                            aProject,
                                                                            false,
                                                                            aSetting, null, 1,
                                                                            aPrepareForProtocollView, 1, 1);
                        ((SubReport_PageHeader)aXtraReport).PrepareSubReport(aContext, out aStatusPrintEngine);

                        // The name is assigned after PrepareSubReport here, whereas the combined
                        // core data method names the header before preparing it.
                        aXtraReport.Name = "xrSubReportCoreData_PageHeader";

                    //prüfen ob Erstellung der Templates mit Status OK abgeschlossen
                    if (!XControllerErrorHandling.CheckForPrintEngineStatus(aEnvironment, aStatusPrintEngine,
                                                                            PrintType.None, null, PrintEntity.None,
                                                                            aContext, ref aMessageBoxButtons,
                                                                            ref aReturnMessage, ref aReportCollectionTab))
                        aSuccess = false;

                    if (aSuccess)
                    {
                        // Switches to custom paper so the page keeps the widened PageWidth set
                        // below rather than a predefined paper format.
                        aXtraReport.PaperKind = System.Drawing.Printing.PaperKind.Custom;
                        // Example: with zoom 1.25 a width of 1760 becomes 2200; with zoom 1.0 the
                        // helper returns 1760 unchanged.
                        aXtraReport.PageWidth =
                            ApplyUserScalingFactorToPageWidth(
                                RightsManager.UserProtocollViewZoomFactor,
                                aXtraReport.PageWidth);
                        // The document is generated at the widened width, and its ScaleFactor is
                        // then set to the same zoom; this order is repeated in every single-report
                        // method of this class.
                        aXtraReport.CreateDocument();
                        aXtraReport.PrintingSystem.Document.ScaleFactor = RightsManager.UserProtocollViewZoomFactor;
                    }

                }
            }
            catch (Exception aException)
            {
                // The same catch pattern as the other methods: log with the report ID, then return
                // the generic Unknown message and false.
                aEnvironment.Log(ErrorLogLevel.Error,
                                 "XControllerXtraReportLoad.PrepareHeaderXtraReports()",
                                 "Error while preparing Header Templates for ReportID: " +
                                 aReport.ReportID, aException);
                aReturnMessage =
                    ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" +
                                                          Status_ReportCollectionSettingTemplateRefresh.Unknown.ToString());
                aSuccess = false;
            }

            return aSuccess;
        }

        /// <summary>
        /// Prepare buffered (copy) XtraReports with ReportCoreData for print preview and print. Preparation of buffered (copy) XtraReports is necessary because same XtraReports are using for first print and also serial print.
        /// </summary>
        /// <param name="aEnvironment">CurrentUserEnvironment</param>
        /// <param name="aContext">Entities</param>
        /// <param name="aReport">Report to print</param>
        /// <param name="aCollection">ReportCollection</param>
        /// <param name="aSetting">ReportCollectionSetting</param>
        /// <param name="aProject">Project</param>
        /// <param name="aXtraReports">Prepared XtraReports</param>
        /// <param name="aReturnMessage">Additional return information</param>
        /// <returns>Success indicator</returns>
        public static bool PrepareCoreDataXtraReports(CurrentUserEnvironment aEnvironment, Entities aContext, bool aPrintEmptyAreas, Report aReport, ReportCollection aCollection, ReportCollectionSetting aSetting, Project aProject,
            out List<XtraReport> aXtraReports, out string aReturnMessage)
        {
            // Has the same flow as PrepareCoreDataAndHeaderXtraReports, without the page header
            // stage and without a licence parameter.
            bool aSuccess = true;

            aReturnMessage = string.Empty;
            // Never null on return; on any failure it stays empty.
            aXtraReports = new List<XtraReport>();
            // Overwritten by each stage; a non-OK core data status skips the image stage.
            var aStatusPrintEngine = Status_PrintEngine.OK;
            MessageBoxButtons aMessageBoxButtons = default;
            ReportCollectionTab aReportCollectionTab = default;

            try
            {
                // Reuses an attached template and otherwise loads it by ID, leaving the loaded
                // entity on aSetting.
                if (aSetting.TemplateReportCoreDataID != null && aSetting.TemplateReportCoreData == null)
                    aSetting.TemplateReportCoreData = aContext.TemplateReportCoreData.FirstOrDefault(s => s.TemplateReportCoreDataID == aSetting.TemplateReportCoreDataID.Value);
                // Both a missing ID and an ID that matches no row end here with the TemplateCore
                // message.
                if (aSetting.TemplateReportCoreData == null)
                {
                    aReturnMessage = ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" + Status_ReportCollectionSettingTemplateRefresh.TemplateCore.ToString());
                    aSuccess = false;
                }

                // Construction only runs with a resolved core data template.
                if (aSuccess)
                {
                    //ReportCoreData
                    SubReport_ReportCoreData aSubReportCoreData = null;
                    SubReport_ReportImage aSubReportImage = null;

                    // Constructed as in the combined method; here only the image subreport depends
                    // on this report's PageWidth and Dpi.
                    aSubReportCoreData = new SubReport_ReportCoreData(aEnvironment, aSetting.TemplateReportCoreData, aReport, PrintType.Print, aSetting, aPrintEmptyAreas, aEnvironment.UserProtocollViewZoomFactor);
                    aSubReportCoreData.Name = "xrSubReportCoreData";
                    // A non-OK status from this call prevents the image subreport from being
                    // constructed.
                    aSubReportCoreData.PrepareSubReport(aContext, out aStatusPrintEngine);

                    //ReportImage
                    if (aStatusPrintEngine == Status_PrintEngine.OK)
                    {
                        // The image is placed in the header position and sized from the core data
                        // report; aCollection and aProject must be non-null, or the catch reports
                        // Unknown.
                        aSubReportImage = new SubReport_ReportImage(aEnvironment, aSubReportCoreData.PageWidth, aSubReportCoreData.Dpi, aCollection.ReportCollectionID, aProject.ProjectID, HeaderOrFooter.Header, aSetting, ReportImagePrintFrom.ReportCoreData, ReportImagePrintFrom.ReportCoreData);
                        aSubReportImage.Name = "xrSubReport_CenterImage";
                        aSubReportImage.PrepareSubReport(aContext, out aStatusPrintEngine);
                    }

                    //prüfen ob Erstellung aller Templates mit Status OK abgeschlossen
                    if (!XControllerErrorHandling.CheckForPrintEngineStatus(aEnvironment, aStatusPrintEngine,
                                                                            PrintType.None, null, PrintEntity.None,
                                                                            aContext, ref aMessageBoxButtons,
                                                                            ref aReturnMessage, ref aReportCollectionTab))
                        aSuccess = false;

                    // Reached only when both stages returned OK and the check passed, so both
                    // locals are non-null.
                    if (aSuccess)
                    {
                        // Both documents are generated here, so the returned reports already
                        // contain their pages; neither gets zoom width scaling.
                        aSubReportCoreData.CreateDocument();
                        aSubReportImage.CreateDocument();

                        // The order is core data then image, with no header entry, so position 0
                        // holds different content than in the combined method.
                        aXtraReports.Add(aSubReportCoreData);
                        aXtraReports.Add(aSubReportImage);
                    }

                }
            }
            catch (Exception aException)
            {
                // Logs with the ReportID; a null aReport would throw again from here.
                aEnvironment.Log(ErrorLogLevel.Error,
                                 "XControllerXtraReportLoad.PrepareCoreDataXtraReports()",
                                 "Error while preparing ReportCoreData Templates for ReportID: " +
                                 aReport.ReportID, aException);
                aReturnMessage =
                    ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" +
                                                          Status_ReportCollectionSettingTemplateRefresh.Unknown.ToString());
                aSuccess = false;
            }

            return aSuccess;
        }

        /// <summary>
        /// Prepare buffered (copy) XtraReport with Participants for print preview and print. Preparation of buffered (copy) XtraReport is necessary because same XtraReport is using for first print and also serial print.
        /// </summary>
        /// <param name="aEnvironment">CurrentUserEnvironment</param>
        /// <param name="aContext">Entities</param>
        /// <param name="aParticipants">Participants to print</param>
        /// <param name="aSetting">ReportCollectionSetting</param>
        /// <param name="aXtraReport">Prepared XtraReport</param>
        /// <param name="aReturnMessage">Additional return information</param>
        /// <param name="aPrepareForProtocollView">Prepare the content for Report protocollview</param>
        /// <returns>Success indicator</returns>
        public static bool PrepareParticipantXtraReport(CurrentUserEnvironment aEnvironment, Entities aContext, List<ParticipantMailingItem> aParticipants, ReportCollectionSetting aSetting,
            out XtraReport aXtraReport, out string aReturnMessage, bool aPrepareForProtocollView = false)
        {
            // Becomes false only through the missing-template check, the status check or an
            // exception.
            bool aSuccess = true;

            aReturnMessage = string.Empty;
            // Null until the participant report is constructed; after a later failure it can still
            // hold that report, so the returned flag decides success.
            aXtraReport = null;
            var aStatusPrintEngine = Status_PrintEngine.OK;
            MessageBoxButtons aMessageBoxButtons = default;
            ReportCollectionTab aReportCollectionTab = default;

            try
            {
                // Matches the entity's TemplateParticipantID against the setting's
                // TemplateParticipantsID; the loaded entity stays cached on aSetting.
                if (aSetting.TemplateParticipantsID != null && aSetting.TemplateParticipants == null)
                    aSetting.TemplateParticipants = aContext.TemplateParticipants.FirstOrDefault(s => s.TemplateParticipantID == aSetting.TemplateParticipantsID.Value);
                // A missing participant template yields the TemplateParticipants message, and
                // nothing is constructed.
                if (aSetting.TemplateParticipants == null)
                {
                    aReturnMessage = ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" + Status_ReportCollectionSettingTemplateRefresh.TemplateParticipants.ToString());
                    aSuccess = false;
                }

                if (aSuccess)
                {
                    // The participant items are passed in as given. This PrepareSubReport overload
                    // takes no context, so the report works from the constructor arguments only.
                    aXtraReport = new SubReport_Participants(aEnvironment, aSetting.TemplateParticipants, aParticipants,
                                                             aSetting);
                    // The name is set before preparing, as in the core data methods.
                    aXtraReport.Name = "xrSubreport_Participants";
                    ((SubReport_Participants)aXtraReport).PrepareSubReport(out aStatusPrintEngine);

                    //prüfen ob Erstellung  Template mit Status OK abgeschlossen
                    if (!XControllerErrorHandling.CheckForPrintEngineStatus(aEnvironment, aStatusPrintEngine,
                            PrintType.None, null, PrintEntity.None,
                            aContext, ref aMessageBoxButtons,
                            ref aReturnMessage, ref aReportCollectionTab))
                        aSuccess = false;

                    // The same finishing steps as the header: custom paper, zoom-scaled width,
                    // document generation, then scale factor.
                    if (aSuccess)
                    {
                        // Custom paper keeps the widened width from being replaced by a standard
                        // paper size.
                        aXtraReport.PaperKind = System.Drawing.Printing.PaperKind.Custom;
                        aXtraReport.PageWidth =
                            ApplyUserScalingFactorToPageWidth(
                                RightsManager.UserProtocollViewZoomFactor,
                                aXtraReport.PageWidth);
                        // Generated only after the width change, so the document is laid out at
                        // the scaled width.
                        aXtraReport.CreateDocument();
                        aXtraReport.PrintingSystem.Document.ScaleFactor = RightsManager.UserProtocollViewZoomFactor;
                    }
                }
            }
            catch (Exception aException)
            {
                // Logs without an ID, because this method receives no report.
                aEnvironment.Log(ErrorLogLevel.Error, "XControllerXtraReportLoad.PrepareParticipantXtraReport",
                                 "Error while preparing Participants Templates.", aException);
                aReturnMessage =
                    ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" +
                                                          Status_ReportCollectionSettingTemplateRefresh.Unknown.ToString());
                aSuccess = false;
            }

            return aSuccess;
        }

        /// <summary>
        /// Prepare buffered (copy) XtraReport with Chapter for print preview and print. Preparation of buffered (copy) XtraReport is necessary because same XtraReport is using for first print and also serial print.
        /// </summary>
        /// <param name="aEnvironment">CurrentUserEnvironment</param>
        /// <param name="aContext">Entities</param>
        /// <param name="aChapterId">ChapterId</param>
        /// <param name="aSetting">ReportCollectionSetting</param>
        /// <param name="aXtraReport">Prepared XtraReport</param>
        /// <param name="aReturnMessage">Additional return information</param>
        /// <param name="aPrepareForProtocollView">Prepare the content for Report protocollview</param>
        /// <returns>Success indicator</returns>
        public static bool PrepareChapterXtraReport(CurrentUserEnvironment aEnvironment, Entities aContext, int aChapterId, ReportCollectionSetting aSetting,
            out XtraReport aXtraReport, out string aReturnMessage, bool aPrepareForProtocollView = false)
        {
            // Becomes false only when both templates are missing, when the status check fails, or
            // on an exception.
            bool aSuccess = true;

            aReturnMessage = string.Empty;
            aXtraReport = null;
            var aStatusPrintEngine = Status_PrintEngine.OK;
            MessageBoxButtons aMessageBoxButtons = default;
            ReportCollectionTab aReportCollectionTab = default;

            try
            {
                // Loads the chapter template by ID only when it is not already attached to
                // aSetting.
                if (aSetting.TemplateChapterID != null && aSetting.TemplateChapter == null)
                    aSetting.TemplateChapter = aContext.TemplateChapters.FirstOrDefault(s => s.TemplateChapterID == aSetting.TemplateChapterID.Value);
                // The report item chain template is resolved the same way, independently of the
                // chapter template.
                if (aSetting.TemplateReportItemChainsID != null && aSetting.TemplateReportItemChains == null)
                    aSetting.TemplateReportItemChains = aContext.TemplateReportItemChains.FirstOrDefault(s => s.TemplateReportItemChainID == aSetting.TemplateReportItemChainsID.Value);

                // Either template is enough; only when both are null is the TemplateChapter
                // message returned.
                if (aSetting.TemplateChapter == null && aSetting.TemplateReportItemChains == null)
                {
                    aReturnMessage = ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" + Status_ReportCollectionSettingTemplateRefresh.TemplateChapter.ToString());
                    aSuccess = false;
                }

                // At this point at least one of the two templates is non-null.
                if (aSuccess)
                {
                    // The RichEditDocumentServer is disposed at the end of this block, so
                    // preparing the chapter and generating its document both happen while it is
                    // alive.
                    using (var aRichEditDocumentServer =
                        new RichEditDocumentServer())
                    {
                        // Passes both templates, one of which may be null, together with a fixed
                        // width of 720.0f and PrintType.Print, with aChapterId last;
                        // aPrepareForProtocollView is not passed.
                        aXtraReport = new SubReport_Chapters(aEnvironment, aRichEditDocumentServer, aSetting.TemplateChapter,
                                                             aSetting.TemplateReportItemChains, null, null, false, 720.0f,
                                                             PrintType.Print, aSetting, true, false, false, false, aChapterId);
                        // The name is given before PrepareSubReport, which here takes the context
                        // and an extra true argument.
                        aXtraReport.Name = "xrSubreportChapter";
                        ((SubReport_Chapters)aXtraReport).PrepareSubReport(aContext, out aStatusPrintEngine, true);

                        //prüfen ob Erstellung  Template mit Status OK abgeschlossen
                        if (!XControllerErrorHandling.CheckForPrintEngineStatus(aEnvironment, aStatusPrintEngine,
                                                                                PrintType.None, null, PrintEntity.None,
                                                                                aContext, ref aMessageBoxButtons,
                                                                                ref aReturnMessage, ref aReportCollectionTab))
                            aSuccess = false;

                        // Runs inside the using block, so CreateDocument below still has the
                        // document server available.
                        if (aSuccess)
                        {
                            // Custom paper is set before the width so the scaled PageWidth is
                            // kept.
                            aXtraReport.PaperKind = System.Drawing.Printing.PaperKind.Custom;
                            aXtraReport.PageWidth =
                                ApplyUserScalingFactorToPageWidth(
                                    RightsManager.UserProtocollViewZoomFactor,
                                    aXtraReport.PageWidth);
                            // Generates the document before the server is disposed; ScaleFactor is
                            // then set to the user's zoom.
                            aXtraReport.CreateDocument();
                            aXtraReport.PrintingSystem.Document.ScaleFactor = RightsManager.UserProtocollViewZoomFactor;
                        }
                    }
                }
            }
            catch (Exception aException)
            {
                // The same failure handling: log the exception, return the Unknown text and false.
                aEnvironment.Log(ErrorLogLevel.Error, "XControllerXtraReportLoad.PrepareChapterXtraReport",
                                 "Error while preparing Chapter Template.", aException);
                aReturnMessage =
                    ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" +
                                                          Status_ReportCollectionSettingTemplateRefresh.Unknown.ToString());
                aSuccess = false;
            }

            return aSuccess;
        }

        /// <summary>
        /// Builds the text block area report for aPosition of aReport. Unlike the template-based
        /// methods, it loads nothing onto aSetting and rejects nothing up front, so a failure comes
        /// only from the print engine status check or an exception.
        /// </summary>
        public static bool PrepareTextblockAreaXtraReport(CurrentUserEnvironment aEnvironment, Entities aContext, Report aReport,
            TextblockPosition aPosition, ReportCollectionSetting aSetting, bool aPrepareForProtocollView,
            out XtraReport aXtraReport, out string aReturnMessage)
        {
            // Only the status check or an exception sets this to false.
            bool aSuccess = true;

            aReturnMessage = string.Empty;
            // After a failure this can still hold the constructed report, so callers go by the
            // returned flag.
            aXtraReport = null;
            var aStatusPrintEngine = Status_PrintEngine.OK;
            MessageBoxButtons aMessageBoxButtons = default;
            ReportCollectionTab aReportCollectionTab = default;

            try
            {
                // Constructed with aReport, aPosition and aSetting; aPrepareForProtocollView is
                // forwarded as the last argument.
                aXtraReport = new SubReport_TextblockArea(aEnvironment,
                                                          aReport,
                                                          aPosition, false,
                                                          aSetting, 0, 0, 0, null, null, aPrepareForProtocollView);
                ((SubReport_TextblockArea)aXtraReport).PrepareSubReport(aContext, out aStatusPrintEngine);
                // The name is assigned after PrepareSubReport, which this method calls with the
                // context.
                aXtraReport.Name = "xrSubreport_TextblockArea";

                //prüfen ob Erstellung  Template mit Status OK abgeschlossen
                if (!XControllerErrorHandling.CheckForPrintEngineStatus(aEnvironment,
                                                                        aStatusPrintEngine,
                                                                        PrintType.None, null, PrintEntity.None,
                                                                        aContext, ref aMessageBoxButtons,
                                                                        ref aReturnMessage, ref aReportCollectionTab))
                    aSuccess = false;

                // On success the same finishing sequence applies: custom paper, zoom-scaled width,
                // document generation and scale factor.
                if (aSuccess)
                {
                    aXtraReport.PaperKind = System.Drawing.Printing.PaperKind.Custom;
                    aXtraReport.PageWidth =
                        ApplyUserScalingFactorToPageWidth(
                            RightsManager.UserProtocollViewZoomFactor,
                            aXtraReport.PageWidth);
                    // The document is generated at the scaled width before the scale factor is
                    // set.
                    aXtraReport.CreateDocument();
                    aXtraReport.PrintingSystem.Document.ScaleFactor = RightsManager.UserProtocollViewZoomFactor;
                }
            }
            catch (Exception aException)
            {
                // Logs without a report ID, although aReport is available here.
                aEnvironment.Log(ErrorLogLevel.Error, "XControllerXtraReportLoad.PrepareTextblockAreaXtraReport",
                                 "Error while preparing TextblockArea XtraReport.", aException);
                aReturnMessage =
                    ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" +
                                                          Status_ReportCollectionSettingTemplateRefresh.Unknown.ToString());
                aSuccess = false;
            }

            return aSuccess;
        }

        /// <summary>
        /// Prepare buffered (copy) XtraReports with PageFooter for print preview and print. Preparation of buffered (copy) XtraReports is necessary because same XtraReports are using for first print and also serial print.
        /// </summary>
        /// <param name="aEnvironment">CurrentUserEnvironment</param>
        /// <param name="aLicence">LicenceCoreData</param>
        /// <param name="aContext">Entities</param>
        /// <param name="aReport">Report to print</param>
        /// <param name="aSetting">ReportCollectionSetting</param>
        /// <param name="aProject">Project</param>
        /// <param name="aPageNumberInfo">To item1 is CurrentPageNumber written and to item2 MaxPageNumber. This is only necessary if part of UniSeTerm Tag "-uniSeSysPM-" is defined for PageFooter or PageHeader. If aPageNumberInfo is null both footer and header number values will be set to 0.</param>
        /// <param name="aProtocollViewMode">Switch for show specified footer. If true Footer normal otherwise footer protocolview is activated.</param>
        /// <param name="aXtraReports">Prepared XtraReports</param>
        /// <param name="aReturnMessage">Additional return information</param>
        /// <returns>Success indicator</returns>
        public static bool PrepareFooterXtraReports(CurrentUserEnvironment aEnvironment, LicenceCoreData aLicence, Entities aContext, Report aReport, ReportCollectionSetting aSetting, Project aProject,
            System.Tuple<int, int> aPageNumberInfo, bool aProtocollViewMode,
            out List<XtraReport> aXtraReports, out string aReturnMessage)
        {
            // Only the status check or an exception sets this to false; a missing header/footer
            // template is not an error here.
            bool aSuccess = true;

            aReturnMessage = string.Empty;
            // Holds the footer subreport; it stays null when the footer image stage returns a
            // non-OK status, because the footer is then not constructed.
            XtraReport aXtraReport = null;
            // Set only when the setting has no header/footer template, which is also the only case
            // with a second list entry.
            XtraReport aSubReportCenterImage = null;
            // Never null on return; it is filled only on success.
            aXtraReports = new List<XtraReport>();
            // Stays OK when the image stage is skipped, so the footer is then always constructed.
            var aStatusPrintEngine = Status_PrintEngine.OK;
            MessageBoxButtons aMessageBoxButtons = default;
            ReportCollectionTab aReportCollectionTab = default;

            try
            {
                // Loads the header/footer template by ID when it is not attached; the result
                // decides below whether the separate image is built.
                if (aSetting.TemplateHeaderFooterID != null && aSetting.TemplateHeaderFooter == null)
                    aSetting.TemplateHeaderFooter = aContext.TemplateHeaderFooter.FirstOrDefault(s => s.TemplateHeaderFooterID == aSetting.TemplateHeaderFooterID.Value);
                // Attaches the report's collection when it is missing, because the footer
                // constructor below receives aReport.ReportCollection.
                if (aReport.ReportCollection == null) //einige Fehlerumgehungen
                    aReport.ReportCollection = aContext.ReportCollections.FirstOrDefault(s => s.ReportCollectionID == aReport.ReportCollectionID);

                // Without a header/footer template, a separate footer image is built from the
                // settings area footer; with a template, this stage is skipped.
                if (aSetting.TemplateHeaderFooter == null)
                {
                    //ReportImage Footer Center anlegen
                    aSubReportCenterImage = new SubReport_ReportImage(aEnvironment, 1760, 254, aSetting.ReportCollectionSettingID, aProject.ProjectID, HeaderOrFooter.Footer, aSetting, ReportImagePrintFrom.SettingsAreaFooter, ReportImagePrintFrom.SettingsAreaFooter);
                    // The name marks the report as the footer image.
                    aSubReportCenterImage.Name = "xrSubReport_FooterImage";
                    ((SubReport_ReportImage)aSubReportCenterImage).PrepareSubReport(aContext, out aStatusPrintEngine);
                }

                // Runs when the image stage succeeded or was skipped.
                if (aStatusPrintEngine == Status_PrintEngine.OK)
                {
                    // Page numbers come from the tuple when it is given; with null, both current
                    // and maximum page number are 0. Example: Tuple.Create(2, 5) passes 2 and 5.
                    // aProtocollViewMode picks the footer variant, and a null TemplateHeaderFooter
                    // is passed as it is.
                    aXtraReport = new SubReport_PageFooter(aEnvironment, aSetting.TemplateHeaderFooter, aLicence,
                                                   1760, 254, aReport, aReport.ReportCollection,
                                                   aSetting, aProject,
                                                   aProtocollViewMode,
                                                   aPageNumberInfo == null ? 0 : aPageNumberInfo.Item1,
                                                   aPageNumberInfo == null ? 0 : aPageNumberInfo.Item2);
                    // The name is assigned before PrepareSubReport, whose status is then checked
                    // below.
                    aXtraReport.Name = "xrSubReport_PageFooter";
                    ((SubReport_PageFooter)aXtraReport).PrepareSubReport(aContext, out aStatusPrintEngine);
                }

                //prüfen ob Erstellung aller Templates mit Status OK abgeschlossen
                if (!XControllerErrorHandling.CheckForPrintEngineStatus(aEnvironment, aStatusPrintEngine,
                                                                        PrintType.None, null, PrintEntity.None,
                                                                        aContext, ref aMessageBoxButtons,
                                                                        ref aReturnMessage, ref aReportCollectionTab))
                    aSuccess = false;

                // Both reports get the same custom paper, zoom-scaled width and document scale
                // factor; the footer is finished first.
                if (aSuccess)
                {
                    // Custom paper is set before the width so the scaled PageWidth is kept.
                    aXtraReport.PaperKind = System.Drawing.Printing.PaperKind.Custom;
                    aXtraReport.PageWidth =
                        ApplyUserScalingFactorToPageWidth(
                            RightsManager.UserProtocollViewZoomFactor,
                            aXtraReport.PageWidth);
                    // The footer document is generated at the scaled width before its ScaleFactor
                    // is set.
                    aXtraReport.CreateDocument();
                    aXtraReport.PrintingSystem.Document.ScaleFactor = RightsManager.UserProtocollViewZoomFactor;

                    // Only present when no header/footer template was found.
                    if (aSubReportCenterImage != null)
                    {
                        // The image subreport gets the same custom paper as the footer.
                        aSubReportCenterImage.PaperKind = System.Drawing.Printing.PaperKind.Custom;
                        // Example: with zoom 1.5 the 1760 width given to the image becomes 2640,
                        // assuming its PageWidth still holds that value.
                        aSubReportCenterImage.PageWidth =
                            ApplyUserScalingFactorToPageWidth(
                                RightsManager.UserProtocollViewZoomFactor,
                                aSubReportCenterImage.PageWidth);
                        // The image document is generated after its width change, then scaled like
                        // the footer.
                        aSubReportCenterImage.CreateDocument();
                        aSubReportCenterImage.PrintingSystem.Document.ScaleFactor = RightsManager.UserProtocollViewZoomFactor;
                    }

                    // The footer always comes first; the image, when present, is second.
                    aXtraReports.Add(aXtraReport);
                    if (aSubReportCenterImage != null) aXtraReports.Add(aSubReportCenterImage);
                }
            }
            catch (Exception aException)
            {
                // The catch leaves aXtraReports empty when the failure happened before the adds.
                aEnvironment.Log(ErrorLogLevel.Error,
                                 "XControllerXtraReportLoad.PrepareFooterXtraReports",
                                 "Error while preparing Footer XtraReport.", aException);
                // The specific cause is replaced by the generic Unknown text; details are only in
                // the log.
                aReturnMessage =
                    ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" +
                                                          Status_ReportCollectionSettingTemplateRefresh.Unknown.ToString());
                // The caller gets false together with the Unknown message.
                aSuccess = false;
            }

            return aSuccess;
        }
        /// <summary>
        /// Prepare buffered (copy) XtraReport with Report specified values content for print preview and print. Preparation of buffered (copy) XtraReport is necessary because same XtraReport is using for first print and also serial print.
        /// </summary>
        /// <param name="aEnvironment">CurrentUserEnvironment</param>
        /// <param name="aContext">Entities</param>
        /// <param name="aSetting">ReportCollectionSetting</param>
        /// <param name="aXtraReport">Prepared XtraReport</param>
        /// <param name="aReturnMessage">Additional return information</param>
        /// <param name="aPrepareForProtocollView">Prepare the content for Report protocollview</param>
        /// <returns>Success indicator</returns>
        public static bool PrepareReportItemHeaderXtraReport(
            CurrentUserEnvironment aEnvironment,
            Entities aContext,
            ReportCollectionSetting aSetting,
            out XtraReport aXtraReport,
            out string aReturnMessage,
            bool aPrepareForProtocollView = false)
        {

            // Delegates with no report item, no originating report and empty attributes hidden, so
            // the chain content is built from the setting's template alone and keeps the Normal
            // item type.
            return PrepareReportItemXtraReport(
                        aEnvironment,
                        aContext, 
                        null,
                        null, 
                        aSetting,
                        false, 
                        out aXtraReport, 
                        out aReturnMessage,
                        aPrepareForProtocollView);
        }
        /// <summary>
        /// Prepare buffered (copy) XtraReport with specific ReportItem content for print preview and print. Preparation of buffered (copy) XtraReport is necessary because same XtraReport is using for first print and also serial print.
        /// </summary>
        /// <param name="aEnvironment">CurrentUserEnvironment</param>
        /// <param name="aContext">Entities</param>
        /// <param name="aReportItem">ReportItem</param>
        /// <param name="aOriginReport">The originating report</param>
        /// <param name="aSetting">ReportCollectionSetting</param>
        /// <param name="aShowEmptyAttributes">Empty Involvement attributes are shown,</param>
        /// <param name="aXtraReport">Prepared XtraReport</param>
        /// <param name="aReturnMessage">Additional return information</param>
        /// <param name="aPrepareForProtocollView">Prepare the content for Report protocollview</param>
        /// <returns>Success indicator</returns>
        public static bool PrepareReportItemXtraReport(CurrentUserEnvironment aEnvironment, Entities aContext, ReportItem aReportItem, Report aOriginReport, ReportCollectionSetting aSetting,
            bool aShowEmptyAttributes,
            out XtraReport aXtraReport, out string aReturnMessage, bool aPrepareForProtocollView = false)
        {
            // Becomes false when the chain is missing or incomplete, when the status check fails,
            // or on an exception.
            bool aSuccess = true;

            aReturnMessage = string.Empty;
            // Null until the chain report is constructed; after a later failure it can still hold
            // that report.
            aXtraReport = null;
            // Overwritten by the chain report's PrepareSubReport; there is only one stage.
            var aStatusPrintEngine = Status_PrintEngine.OK;
            MessageBoxButtons aMessageBoxButtons = default;
            ReportCollectionTab aReportCollectionTab = default;

            try
            {
                // Loads the chain together with its TemplateReportItem and TemplateInvolved
                // collections, so the two checks below normally find them filled.
                if (aSetting.TemplateReportItemChainsID != null && aSetting.TemplateReportItemChains == null)
                    aSetting.TemplateReportItemChains = aContext.TemplateReportItemChains.Include(s => s.TemplateReportItem).Include(s => s.TemplateInvolved).FirstOrDefault(s => s.TemplateReportItemChainID == aSetting.TemplateReportItemChainsID.Value);
                // Reloads the items when the collection is null or empty, for example when the
                // chain was attached to aSetting earlier without them; the query filters by the
                // setting's chain ID.
                if (aSetting.TemplateReportItemChains != null && (aSetting.TemplateReportItemChains.TemplateReportItem == null || !aSetting.TemplateReportItemChains.TemplateReportItem.Any()))
                    aSetting.TemplateReportItemChains.TemplateReportItem = aContext.TemplateReportItems.Include(s => s.TemplateReportItemChain).Where(s => s.TemplateReportItemChainID == aSetting.TemplateReportItemChainsID.Value).ToList();
                // The involved entries are reloaded by the same rule, separately from the items.
                if (aSetting.TemplateReportItemChains != null && (aSetting.TemplateReportItemChains.TemplateInvolved == null || !aSetting.TemplateReportItemChains.TemplateInvolved.Any()))
                    aSetting.TemplateReportItemChains.TemplateInvolved = aContext.TemplateInvolved.Where(s => s.TemplateReportItemChainID == aSetting.TemplateReportItemChainsID.Value).ToList();

                // The chain must exist and have at least one item and at least one involved entry;
                // an empty collection in either case returns the TemplateReportItem message.
                if (aSetting.TemplateReportItemChains == null || !aSetting.TemplateReportItemChains.TemplateReportItem.Any() || !aSetting.TemplateReportItemChains.TemplateInvolved.Any())
                {
                    // The message key is built from the enum member name TemplateReportItem.
                    aReturnMessage = ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" + Status_ReportCollectionSettingTemplateRefresh.TemplateReportItem.ToString());
                    aSuccess = false;
                }

                // From here on, the chain and both of its collections are non-empty.
                if (aSuccess)
                {
                    // Defaults to Normal; this is also the type used when no item is given, as in
                    // the header variant.
                    var aXRReportType = XRReportReportItemType.Normal;
                    // A sub report item switches the type to SubReport.
                    if (aReportItem != null && aReportItem._IsSubReportItem)
                        aXRReportType = XRReportReportItemType.SubReport;

                    //prepare current content
                    using (var aRichEditDocumentServer =
                        new RichEditDocumentServer())
                    {
#pragma warning disable 612
                        aXtraReport = new SubReport_ReportItemChains(aEnvironment, aRichEditDocumentServer,
                                                                     aSetting.TemplateReportItemChains,
                                                                     aReportItem == null
                                                                         ? null
                                                                         : new List<ReportItem> { aReportItem },
                                                                     aXRReportType,
                                                                     aOriginReport, false, 1760,
                                                                     PrintType.None,
                                                                     aSetting, true, aShowEmptyAttributes);
                        // The name is assigned before PrepareSubReport, whose status is checked
                        // next.
                        aXtraReport.Name = "xrSubreport_ReportItemCurrentContent";
                        ((SubReport_ReportItemChains)aXtraReport).PrepareSubReport(out aStatusPrintEngine);
#pragma warning restore 612

                        //prüfen ob Erstellung  Template mit Status OK abgeschlossen
                        if (!XControllerErrorHandling.CheckForPrintEngineStatus(aEnvironment, aStatusPrintEngine,
                                                                                PrintType.None, null, PrintEntity.None,
                                                                                aContext, ref aMessageBoxButtons,
                                                                                ref aReturnMessage, ref aReportCollectionTab))
                            aSuccess = false;

                        // Runs inside the using block, so the document server is still alive
                        // during document generation.
                        if (aSuccess)
                        {
                            // Custom paper is set before the width so the scaled PageWidth is
                            // kept.
                            aXtraReport.PaperKind = System.Drawing.Printing.PaperKind.Custom;
                            aXtraReport.PageWidth =
                                ApplyUserScalingFactorToPageWidth(
                                    RightsManager.UserProtocollViewZoomFactor,
                                    aXtraReport.PageWidth);
                            // Generated before the RichEditDocumentServer is disposed at the end
                            // of the block.
                            aXtraReport.CreateDocument();
                            aXtraReport.PrintingSystem.Document.ScaleFactor = RightsManager.UserProtocollViewZoomFactor;
                        }
                    }
                }
            }
            catch (Exception aException)
            {
                // Logs the item ID, or the text NULL for the header variant; both variants log
                // under the header method's name.
                aEnvironment.Log(ErrorLogLevel.Error, "XControllerXtraReportLoad.PrepareReportItemHeaderXtraReport",
                                "Error while preparing ReportItem Template. ReportItemId: " + (aReportItem == null ? "NULL" : aReportItem.ReportItemID.ToString()), aException);
                // Any earlier specific message is replaced with the Unknown text.
                aReturnMessage =
                    ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" +
                                                          Status_ReportCollectionSettingTemplateRefresh.Unknown.ToString());
                // The caller gets false; aXtraReport may still reference a partly prepared report.
                aSuccess = false;
            }

            return aSuccess;
        }
        /// <summary>
        /// Returns the given page width scaled by the user's scaling factor
        /// </summary>
        public static int ApplyUserScalingFactorToPageWidth(float aScalingFactor, float aValue)
        {
            // Scaling is skipped when the factor is exactly 1.0, so the width returns unchanged.
            // Math.Round rounds halves to the even neighbour: 1765 at 0.5 gives 882.5, which
            // becomes 882, and 1760 at 1.1 becomes 1936.
            if (aScalingFactor != 1.0f)
            {
                aValue = (float)Math.Round(aValue * aScalingFactor);
            }
            // The cast drops any fraction; after rounding this only matters for unscaled values,
            // so 1760.7 at factor 1.0 returns 1760.
            return (int)aValue;
        }
    }
}

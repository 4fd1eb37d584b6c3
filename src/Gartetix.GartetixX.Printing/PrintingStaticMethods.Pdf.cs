/*
 * Exports a DevExpress report to a PDF file and, when asked, appends the PDF attachments of the
 * report's items behind it. PrintToPdf sorts the items and their documents by the collection
 * setting and exports the report into a temporary folder. It then writes attachments held in the
 * database into that folder and passes the ordered file list, with one stamp text per file, to
 * PdfTools for merging. The result is moved to the path built by GetPathForPrint and the temporary
 * folder is deleted. FillDocumentMetaData sets the document properties that PrintToPdf later
 * copies into the merged file, so the merged file only carries them if FillDocumentMetaData has
 * run on the report first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports;

using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Tools;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.LicenceX;

namespace Gartetix.GartetixX.Printing
{
    public static partial class PrintingStaticMethods
    {
        /// <summary>
        /// Returns true once the PDF sits at its final path and false when the move there fails and
        /// cannot be recovered. Other failures are logged and rethrown with aStatus set to
        /// UndefinedError_33. When the optional printing method runs, the status it writes is
        /// returned unchanged alongside true.
        /// </summary>
        public static bool PrintToPdf(CurrentUserEnvironment aEnvironment,
                                      XtraReport aXtraReport,
                                      PrintEntity aPrintEntity,
                                      Report aOriginReport,
                                      ReportCollection aCollection,
                                      ReportCollectionSetting aSetting,
                                      Project aProject,
                                      List<ReportItem> aReportItemDataSource,
                                      bool aPrintPdfReportItemDocuments,
                                      bool aPrintPdfAnnotations,
                                      float aContentWidth,
                                      float aContentStartLocation,
                                      string aSavePath,
                                      string aFileName,
                                      bool aUseProgress,
                                      out Status_PrintEngine aStatus,
                                      Entities aOptionalEntities)
        {
            // Decides which export call is used further down: the merge branch marshals the export
            // to the UI thread for every family except BuildingManager.
            bool lIsBuildingManager = false;
            aStatus = Status_PrintEngine.Passed;
            if (RightsManager.CurrentApplicationFamily == GartetixApplicationFamily.BuildingManager)
            {
                lIsBuildingManager = true;
            }

            // The returned path is split into its folder and file name. The folder holds every
            // intermediate file, and the file name is where the final PDF is built before it is
            // moved to the save path.
            string lTempPath = FileTools.CreateGartetixXTempFolder("Prints");
            string lTempDir = Path.GetDirectoryName(lTempPath);
            string lTempFileName = Path.GetFileName(lTempPath);

            try
            {
                // Stays null when no item list is given, which sends execution to the plain export
                // branch.
                List<ReportItemDocument> lAllDocuments = null;
                if (aReportItemDataSource != null)
                {
                    #region Sortierun der Documents

                    List<ReportItem> lItems = new List<ReportItem>();

                    // If the setting matches none of the three handled values, lItems stays empty,
                    // no documents are collected and the report is exported without attachments.
                    if (aSetting.ItemSortingForReport == ItemSortingForReport.ChapterFirst)
                    {
                        // Items without a chapter come first, ordered by code, followed by
                        // chaptered items grouped by chapter sorting number. For example,
                        // unchaptered A2 and A1 and an item in chapter 1 give A1, A2, then the
                        // chapter item.
                        lItems = aReportItemDataSource.Where(s => s.Chapter == null).OrderBy(s => s.ReportAndReportItemCode).ThenBy(s => s.Report.ReportCode)
                            .Concat(
                            aReportItemDataSource.Where(s => s.Chapter != null).OrderBy(s => s.Chapter.SortingNumber).ThenBy(s => s.ReportAndReportItemCode).ThenBy(s => s.Report.ReportCode))
                            .ToList();
                    }
                    else if (aSetting.ItemSortingForReport == ItemSortingForReport.OwnSortingFirst)
                    {
                        lItems = aReportItemDataSource.Where(s => s.Chapter == null).OrderBy(s => s.SortingNumber)
                            .Concat(
                            aReportItemDataSource.Where(s => s.Chapter != null).OrderBy(s => s.Chapter.SortingNumber).ThenBy(s => s.SortingNumber))
                            .ToList();
                    }
                    else if (aSetting.ItemSortingForReport == ItemSortingForReport.ReportAndReportItemCode)
                    {
                        lItems = aReportItemDataSource.OrderBy(s => s.ReportAndReportItemCode).ThenBy(s => s.Report.ReportCode).ToList();
                    }

                    // The reordered lists are assigned back onto the caller's ReportItem objects,
                    // so the new document order remains on them after this call.
                    foreach (ReportItem lItem in lItems.Where(s => s.ReportItemDocuments != null))
                    {
                        //No SortingNumbers are set for Report Item documents, sort them based on Document Codes
                        if (lItem.ReportItemDocuments.Any(rid => rid.SortingNumber > 0))
                        {
                            lItem.ReportItemDocuments = lItem.ReportItemDocuments.OrderBy(rid => rid.SortingNumber).ToList();
                        }
                        else if (lItem.ReportItemDocuments.Any())
                        {
                            lItem.ReportItemDocuments = lItem.ReportItemDocuments.OrderBy(rid => rid.Code).ToList();
                        }
                        else
                        {
                            // Empty lists become null so the Where filters below skip the item
                            // entirely.
                            lItem.ReportItemDocuments = null;
                        }

                    }

                    // Only documents whose extension equals exactly lower-case "pdf" are
                    // collected, in item order and then in document order.
                    lAllDocuments = lItems.Where(s => s.ReportItemDocuments != null).SelectMany(s => s.ReportItemDocuments)
                                                               .Where(a => a.DocumentExtension == "pdf")
                                                               .ToList();
                    #endregion
                }
                if (aPrintPdfReportItemDocuments && lAllDocuments != null && lAllDocuments.Any())
                {

                    #region PDF Report zusammenbauen
                    // The report's own PDF is written under a random name in the temporary folder,
                    // so it cannot clash with the final file name that the merge writes to.
                    string lTempFileForMerge = Path.GetRandomFileName();
                    //ACROFORM AKTIVIEREN SONST VERSCHWINDEN INPUT-FELDER 
                    aXtraReport.ExportOptions.Pdf.ExportEditingFieldsToAcroForms = true;
                    if (aSetting.UseOptionalPDFPrinting == true)
                    {
                        PrintToPdfOptionalMethod(aEnvironment, aXtraReport, aOriginReport, aCollection, aSetting, aProject, aPrintEntity, PrintType.Pdf, lTempDir, lTempFileForMerge, aContentWidth, aContentStartLocation, aUseProgress, out aStatus);
                    }
                    else if (lIsBuildingManager == false)
                    {
                        // Runs the export on the thread that owns the first open form and waits
                        // for it to finish.
                        Application.OpenForms[0].Invoke(new Action(() => { aXtraReport.ExportToPdf(Path.Combine(lTempDir, lTempFileForMerge), DefaultPdfExportOptions); }));
                    }
                    else
                    {
                        aXtraReport.ExportToPdf(Path.Combine(lTempDir, lTempFileForMerge), DefaultPdfExportOptions);
                    }
                    // The exported report is always the first file, so it becomes the first part
                    // of the merged PDF.
                    List<string> lFilesForMerge = new List<string>();

                    lFilesForMerge.Add(Path.Combine(lTempDir, lTempFileForMerge));

                    // Attachments are narrowed to the Default type only after the export, and the
                    // progress maximum counts only these.
                    lAllDocuments = lAllDocuments.Where(s => s.AttachmentType == AttachmentType.Default).ToList();

                    if (aUseProgress)
                    {
                        MessageProgress.SetNewMaxCount(lAllDocuments.Count);
                    }

                    // Kept parallel to lFilesForMerge, with one stamp per file at the same index.
                    // The empty first entry belongs to the report itself.
                    List<string> lStampingTextMain = new List<string>();

                    lStampingTextMain.Add("");

                    {
                        #region Document für das Merge vorbereiten
                        foreach (ReportItemDocument lDocument in lAllDocuments)
                        {
                            try
                            {
                                // A document that is neither stored in the database nor found on
                                // disk adds nothing to either list, which keeps the two lists
                                // aligned.
                                if (lDocument.StoredInDatabase)
                                {
                                    #region Datei auf der Datenbank
                                    BinaryDocument lBinaryDocument = null;
                                    // Uses the document's own binary when it is loaded and
                                    // otherwise looks it up by ID in aOptionalEntities.
                                    if (lDocument.BinaryDocument != null)
                                    {
                                        lBinaryDocument = lDocument.BinaryDocument;
                                    }
                                    else
                                    {
                                        lBinaryDocument = aOptionalEntities.BinaryDocuments.FirstOrDefault(s => s.BinaryDocumentID == lDocument.BinaryDocumentID);
                                    }

                                    string lPathToTemp = GetPathForPrint(aEnvironment, aOriginReport, aCollection, aProject, lTempDir, lDocument.DocumentNameCustomized, aPrintEntity, PrintType.Pdf, aUseProgress);
                                    // Copies the stored bytes into the temporary folder so the
                                    // merge can read them as a file, and FileMode.Create
                                    // overwrites any earlier file at that path.
                                    using (BinaryWriter bw = new BinaryWriter(File.Open(lPathToTemp, FileMode.Create, FileAccess.Write)))
                                    {
                                        bw.Write(lBinaryDocument.OriginalDocument);
                                    }
                                    // The stamp is the localized attachment label in the print
                                    // culture followed by the document code.
                                    lStampingTextMain.Add(Localization.ProLocalization.resMan.GetString("PrintAttachementsToItem", aSetting.CultureInfoForPrinting) + " " + lDocument.Code);
                                    lFilesForMerge.Add(lPathToTemp);

                                    #endregion
                                }
                                else if (lDocument.FileExists)
                                {
                                    #region Datei als Link in GARTETIX
                                    lStampingTextMain.Add(lDocument.Code);
                                    // Linked files are merged straight from their original
                                    // location without a copy and are stamped with their code
                                    // only.
                                    lFilesForMerge.Add(lDocument.DocumentFullPath);
                                    #endregion
                                }

                                if (aUseProgress)
                                {
                                    MessageProgress.Step();
                                }
                            }
                            catch (Exception)
                            {
                                aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.PrintToPdf()", "Could not prepare and save document to Temp: " + lDocument.Code + " " + lDocument.DocumentNameWithExtension);
                                // Rethrown after logging which document failed, so the outer catch
                                // also records the general error and sets the status.
                                throw;
                            }
                        }
                        #endregion
                    }

                    #region Documente mergen
                    if (aUseProgress)
                    {
                        // One more than the number of merged files, matching the Step taken after
                        // the final move.
                        MessageProgress.SetNewMaxCount(lFilesForMerge.Count + 1);
                    }


                    // Order is Application, Producer, Author, Keywords, Subject, Title, read from
                    // the values FillDocumentMetaData wrote, so the merged file keeps the report's
                    // metadata.
                    string[] lDocumentMetaData = { aXtraReport.ExportOptions.Pdf.DocumentOptions.Application,
                        aXtraReport.ExportOptions.Pdf.DocumentOptions.Producer,
                        aXtraReport.ExportOptions.Pdf.DocumentOptions.Author,
                        aXtraReport.ExportOptions.Pdf.DocumentOptions.Keywords,
                        aXtraReport.ExportOptions.Pdf.DocumentOptions.Subject,
                        aXtraReport.ExportOptions.Pdf.DocumentOptions.Title};

                    // Writes the merged result to lTempPath, which is the temporary folder plus
                    // lTempFileName that the move below picks up.
                    PdfTools.StampAndMergeDocuments(lTempPath,
                                                    lFilesForMerge,
                            lStampingTextMain,
                            aPrintPdfAnnotations,
                            aUseProgress,
                            lDocumentMetaData);
                    #endregion
                    #endregion
                }
                else
                {
                    if (aSetting.UseOptionalPDFPrinting == true)
                    {
                        // Without attachments the report is exported directly under the temporary
                        // file name, so no merge step is needed.
                        PrintToPdfOptionalMethod(aEnvironment, aXtraReport, aOriginReport, aCollection, aSetting, aProject, aPrintEntity, PrintType.Pdf, lTempDir, lTempFileName, aContentWidth, aContentStartLocation, aUseProgress, out aStatus);
                    }
                    else if (RightsManager.CurrentApplicationFamily == GartetixApplicationFamily.Gartetix)
                    {
                        Application.OpenForms[0].Invoke(new Action(() => { aXtraReport.ExportToPdf(lTempPath, DefaultPdfExportOptions); }));
                    }
                    else
                    {
                        aXtraReport.ExportToPdf(lTempPath, DefaultPdfExportOptions);
                    }
                }
                // The final target is built from the caller's save path and file name in the same
                // way the temporary attachment paths are.
                string lPath = GetPathForPrint(aEnvironment, aOriginReport, aCollection, aProject, aSavePath, aFileName, aPrintEntity, PrintType.Pdf, aUseProgress);
                try
                {
                    // An existing file at the target is removed first because File.Move fails when
                    // the destination already exists.
                    File.Delete(lPath);
                    File.Move(Path.Combine(lTempDir, lTempFileName), lPath);
                }
                catch (IOException ioEx)
                {
                    // Targets on a Remote Desktop client drive get one more move attempt. If that
                    // attempt fails too, the method returns false.
                    if (lPath.StartsWith(@"\\tsclient"))
                    {
                        // TSClient network drive is considered as remote shared folder -> webclient
                        // 1. it happens that production server does not have write permission on the client drive 
                        // 2. renaming file -> copy to server -> blocks because sharing violation -> blocks asap network connection drooped in Windows

                        aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.PrintToPdf()", "Error moving file, retrying Moving file due to WebClient", ioEx);
                        // try to move again:
                        try
                        {
                            File.Move(Path.Combine(lTempDir, lTempFileName), lPath);
                        }
                        catch (Exception ex)
                        {
                            aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.PrintToPdf()", "Retrying Moving file failed!", ex);
                            aStatus = Status_PrintEngine.Error_GeneralPdf;
                            return false;
                        }
                    }
                    else
                    {
                        aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.PrintToPdf()", "IOException thrown during File.Move: Source " + Path.Combine(lTempDir, lTempFileName) + " | Target: " + lPath, ioEx);
                        aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.PrintToPdf()", "Attempting to find moved file @" + lPath);
                        // The move may have completed despite the exception, so an existing target
                        // counts as success.
                        if (!File.Exists(lPath))
                        {
                            aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.PrintToPdf()", "File not found!");
                            aStatus = Status_PrintEngine.Error_GeneralPdf;
                            return false;
                        }
                    }
                    // Reached after either recovery path succeeds, followed by the normal cleanup.
                    aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.PrintToRtf()", "File was found, proceeding without issues");
                }
                // Deletes the temporary folder recursively, removing the exported report, the
                // copied database documents and any leftover parts.
                Directory.Delete(lTempDir, true);
            }
            catch (Exception)
            {
                aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.PrintToPdf()", "Error while printing to pdf.");
                aStatus = Status_PrintEngine.UndefinedError_33;
                throw;
            }

            if (aUseProgress)
            {
                MessageProgress.Step();
            }

            return true;

        }

        /// <summary>
        /// Fills the PDF, DOCX and XLSX document properties of the report and returns the same
        /// instance. A null report, or one without export options, is returned untouched.
        /// Placeholders "NULL" stand in for missing licence data and for missing project,
        /// collection or report, depending on the print entity.
        /// </summary>
        private static XtraReport FillDocumentMetaData(XtraReport aXtraReport, Report aOriginReport, ReportCollection aCollection, Project aProject, PrintEntity aPrintEntity)
        {
            //https://supportcenter.devexpress.com/ticket/details/t472111/docxexportoptions-recipients-cant-be-set-from-end-user-designer
            // Document Meta Data: Fill properties in export format options.
            if (aXtraReport != null && aXtraReport.ExportOptions != null)
            {
                //allgemein 
                string lGARTETIXName = "GARTETIX Besprechungsbericht";
                // The Windows user name of the current process becomes the PDF Producer.
                string lUserName = Environment.UserName;
                string lLicenseNumber = "NULL";
                string lFirmaName = "GARTETIX";
                if (LicenceStaticTools.sLicenceXFile != null)
                {
                    if (!string.IsNullOrEmpty(LicenceStaticTools.sLicenceXFile.LicenceNumber))
                    {
                        lLicenseNumber = LicenceStaticTools.sLicenceXFile.LicenceNumber;
                    }

                    if (!string.IsNullOrEmpty(LicenceStaticTools.sLicenceXFile.Company))
                    {
                        lFirmaName = LicenceStaticTools.sLicenceXFile.Company;
                    }
                }

                string lDocumentTyp = string.Empty;
                string lProject = "NULL";
                string lCollection = "NULL";
                string lReport = "NULL";

                // Report fills project, collection and report code; Agency leaves the report
                // blank; ReportingPrint blanks all three. Any other entity keeps an empty document
                // type and the "NULL" placeholders.
                switch (aPrintEntity)
                {
                    case PrintEntity.Report:
                        lDocumentTyp = Localization.ProLocalization.resMan.GetString("Print");
                        if (aProject != null)
                        {
                            lProject = aProject.ProjectShort;
                        }

                        if (aCollection != null)
                        {
                            lCollection = aCollection.CollectionShort;
                        }

                        if (aOriginReport != null)
                        {
                            lReport = aOriginReport.ReportCode;
                        }
                        break;
                    case PrintEntity.ReportingPrint:
                        lDocumentTyp = Localization.ProLocalization.resMan.GetString("ReportingPrint");
                        lProject = string.Empty;
                        lCollection = string.Empty;
                        lReport = string.Empty;
                        break;
                    case PrintEntity.Agency:
                        lDocumentTyp = Localization.ProLocalization.resMan.GetString("Agenda");
                        if (aProject != null)
                        {
                            lProject = aProject.ProjectShort;
                        }

                        if (aCollection != null)
                        {
                            lCollection = aCollection.CollectionShort;
                        }
                        lReport = string.Empty;
                        break;
                    default:
                        break;
                }

                // Blank parts still add their separators. For a ReportingPrint the title becomes
                // two spaces, and for a Report with project P1, collection C2 and report R3 the
                // title is "P1 C2 R3" and the subject "P1 C2".
                String lKeywords = String.Join(" ", lDocumentTyp, lProject, lCollection);
                String lSubject = String.Join(" ", lProject, lCollection);
                String lTitle = String.Join(" ", lProject, lCollection, lReport);

                aXtraReport.ExportOptions.Pdf.DocumentOptions.Application = lGARTETIXName;
                aXtraReport.ExportOptions.Pdf.DocumentOptions.Producer = lUserName;
                aXtraReport.ExportOptions.Pdf.DocumentOptions.Author = string.Format("{0} {1}", lLicenseNumber, lFirmaName);
                aXtraReport.ExportOptions.Pdf.DocumentOptions.Keywords = lKeywords;
                aXtraReport.ExportOptions.Pdf.DocumentOptions.Subject = lSubject;
                aXtraReport.ExportOptions.Pdf.DocumentOptions.Title = lTitle;

                // DOCX receives no Application or Producer here, while XLSX stores the keywords in
                // its Tags property.
                aXtraReport.ExportOptions.Docx.DocumentOptions.Author = string.Format("{0} {1}", lLicenseNumber, lFirmaName);
                aXtraReport.ExportOptions.Docx.DocumentOptions.Keywords = lKeywords;
                aXtraReport.ExportOptions.Docx.DocumentOptions.Subject = lSubject;
                aXtraReport.ExportOptions.Docx.DocumentOptions.Title = lTitle;

                aXtraReport.ExportOptions.Xlsx.DocumentOptions.Application = lGARTETIXName;
                aXtraReport.ExportOptions.Xlsx.DocumentOptions.Author = string.Format("{0} {1}", lLicenseNumber, lFirmaName);
                aXtraReport.ExportOptions.Xlsx.DocumentOptions.Tags = lKeywords;
                aXtraReport.ExportOptions.Xlsx.DocumentOptions.Subject = lSubject;
                aXtraReport.ExportOptions.Xlsx.DocumentOptions.Title = lTitle;

            }
            return aXtraReport;
        }
    }
}

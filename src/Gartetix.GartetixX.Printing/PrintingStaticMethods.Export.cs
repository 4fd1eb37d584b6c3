/*
 * Exports a DevExpress report to RTF or XLSX, or through a hidden Microsoft Word instance driven
 * by COM interop to a post-processed PDF or RTF, and works out the final file path for each
 * export. Each export writes into a temporary folder first and then moves the result to the path
 * from GetPathForPrint, which fills in a missing folder, file name and extension and, when no
 * origin report is given, picks a name that no existing file uses. The Word routes open a
 * temporary RTF or HTML export, adjust frames or pictures, and save in the target format. Their
 * finally blocks then restore Word's preferred view, close and release the COM objects and delete
 * the temp files. GetInvolvedDateDueType stands apart and classifies an item's date against a
 * configured relation date for schedule colouring.
 */
using DevExpress.XtraReports.UI;
using Microsoft.Office.Interop.Word;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using static System.Windows.Forms.VisualStyles.VisualStyleElement;

namespace Gartetix.GartetixX.Printing
{
    public static partial class PrintingStaticMethods
    {
        /// <summary>
        /// Passed for every optional COM parameter of the Word calls so that Word uses its own
        /// default for that argument.
        /// </summary>
        private static readonly object missing = Missing.Value;

        /// <summary>
        /// Builds a PDF or RTF through Word: it writes a temporary RTF with PrintToRtf, opens it in
        /// Word, adjusts text frames and saves the result under aPath/aFileName. Any failure sets
        /// aStatus to PdfCreationFailed_OptionalWordInvoke, is logged by the inner and again by the
        /// outer catch, and is rethrown, so true is only returned on success.
        /// </summary>
        private static bool PrintToPdfOptionalMethod(CurrentUserEnvironment aEnvironment, XtraReport aXtraReport, Report aOriginReport, ReportCollection aCollection, ReportCollectionSetting aSetting, Project aProject, PrintEntity aPrintEntity, PrintType aPrintType, string aPath, string aFileName, float aContentWidth, float aContentStartLocation, bool aUseProgress, out Status_PrintEngine aStatus)
        {
            string lExportDirectory = String.Empty;

            // "0" means the preferred Word view was left unchanged, so the finally block only
            // restores the view when this value was replaced.
            string setViewTo = "0";
            try {
                Microsoft.Office.Interop.Word.Application lApp = null;
                Microsoft.Office.Interop.Word.Document lDoc = null;

                try
                {
                    //https://stackoverflow.com/questions/40659628/convert-docx-html-microsoft-word-to-pdf-c-sharp-not-so-high-quality-picture
                    lExportDirectory = FileTools.CreateGartetixXTempFolder("Prints", true, "rtf");

                    // Passes aPrintFrames true and aApplyOptionalPrint false, so PrintToRtf takes
                    // its DevExpress export branch and cannot call back into this method. It is
                    // given the directory and base name of the temp path that Word opens below,
                    // and it assigns aStatus.
                    PrintingStaticMethods.PrintToRtf(aEnvironment, aXtraReport, aPrintEntity, true, aOriginReport, aCollection, aSetting, aProject, aContentWidth, aContentStartLocation, Path.GetDirectoryName(lExportDirectory), Path.GetFileNameWithoutExtension(lExportDirectory), aUseProgress, false, out aStatus);

                    //Word-Application
                    lApp = new ApplicationClass();

                    //Einstellungen der Word Anwendung, Anzeige wird auf "Drucklayoutansicht gestellt, falls dies der Fall ist
                    setViewTo = SystemTools.CheckAndSetMSWord_PreferredView(lApp.Version.ToString());

                    // Word stays hidden for the whole automation; the finally block quits it.
                    lApp.Visible = false;

                    //Word-Document
                    Microsoft.Office.Interop.Word.Documents lDocs = lApp.Documents;

                    lDoc = lDocs.Open(lExportDirectory, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);

                    // One progress step per frame plus a fixed allowance for the save and cleanup
                    // steps that follow.
                    MessageProgress.SetNewMaxCount(lDoc.Frames.Count + 7);

                    // Text at the start of the licence line, which the right-aligned heading rule
                    // below must not resize.
                    string lLicense = string.Format("{0} {1}:", "GARTETIX X", ProLocalization.resMan.GetString("ReportCollectionManagerContentCommonLicense", aSetting.CultureInfoForPrinting));

                    //Überprüfen
                    List<float> lHorizontalVerarbeitet = null;
                    // Vertical position of the current row of frames; -1 forces a new list for the
                    // first frame.
                    float lAltuelleSpalte = -1;

                    // Converts the width from tenths of a millimetre to points, with 254 tenths of
                    // a millimetre and 72 points to an inch. Example: width 1000 gives 283.46 pt
                    // and start 500 gives 141.73 - 10 = 131.73 pt, so the presence bound is 415.19
                    // pt and the column width after the 10 pt margin is 273.46 pt.
                    float lSpaltenBreite = aContentWidth / 254 * 72;
                    float lStartbegrenzung = ((aContentStartLocation / 254 * 72) - 10);
                    float lSpaltenPräsenzBegrenzung = lStartbegrenzung + lSpaltenBreite;
                    lSpaltenBreite -= 10;

                    // Each frame gets exactly one progress step, either in a rule that ends with
                    // continue or at the end of the loop body.
                    foreach (Frame item in lDoc.Frames)
                    {
                        // falls Spalten nicht nebeneinander sind alte Prüfungen zurücksetzen
                        if (lAltuelleSpalte != item.VerticalPosition)
                        {
                            // A new vertical position starts a new row, so horizontal positions
                            // recorded for the previous row no longer exclude frames.
                            lAltuelleSpalte = item.VerticalPosition;
                            lHorizontalVerarbeitet = new List<float>();
                        }

                        // Sonderfall bei diesem ist das Frame logisch am anderen Ende der Spalte aber logisch eine Überschrift nach rechts usgerichtetren Spalte zugeordnet dies betrifft die Status Angabe, muss 
                        if (item.HorizontalPosition > lSpaltenPräsenzBegrenzung)
                        {
                            // Frames starting beyond the column's right bound record their
                            // horizontal position, and any later frame in the same row at that
                            // position, including this one, is skipped by the width rules below.
                            lHorizontalVerarbeitet.Add(item.HorizontalPosition);
                        }

                        //alle die NICHT von Rand zur Rand geht Breite bis aufs Blatt ziehen
                        if (item.Borders.Enable == 0)
                        {
                            // Titel von den Spalten hergestellt hinsichtlich der Ausrichtung (passen meist nicht wegen der kursiven Schreibweise), wichtig hier wäre das nur Spalten die einen Überlauf bekommen behandelt werden und nicht die die es schon passend sind
                            if (item.Range.Bold == -1 ||
                                item.Range.BoldBi == -1 ||
                                item.Range.Italic == -1 ||
                                item.Range.ItalicBi == -1) 
                            {
                                // Word reports true as -1 for Bold and Italic. A borderless bold
                                // or italic frame narrower than the column, starting inside the
                                // column and not already marked in this row, gets automatic width,
                                // unless its text is empty or starts with the localized "Page"
                                // text.
                                if (item.Width < lSpaltenBreite &&
                                    item.HorizontalPosition > lStartbegrenzung &&
                                    !lHorizontalVerarbeitet.Contains(item.HorizontalPosition) &&
                                    item.Range != null &&
                                    !String.IsNullOrWhiteSpace(item.Range.Text) &&
                                    !item.Range.Text.StartsWith(ProLocalization.resMan.GetString("Page")))
                                {
                                    // Automatic width lets Word size the frame to its text instead
                                    // of keeping the fixed width from the RTF export.
                                    item.WidthRule = WdFrameSizeRule.wdFrameAuto;
                                    MessageProgress.Step();
                                    continue;
                                }
                            }
                        }

                        // alle Überschriften rechts ausgerichtet auch rechtsbündig ausrichten wegen der Spalten quer (wie Storyline oder Change-Management)
                        if (item.Range.Bold == -1 ||
                            item.Range.BoldBi == -1 ||
                            item.Range.Italic == -1 ||
                            item.Range.ItalicBi == -1)
                        {
                            // Bold or italic frames wider than 1.5 times the start bound that
                            // begin left of the column are the wide headings, and they get
                            // automatic width unless they hold the licence line. With the example
                            // above, this means wider than 197.6 pt and starting before 131.73 pt.
                            if (item.Width > (lStartbegrenzung * 1.5) &&
                                item.HorizontalPosition < lStartbegrenzung &&
                                !String.IsNullOrWhiteSpace(item.Range.Text) &&
                                !item.Range.Text.StartsWith(lLicense))
                            {
                                item.WidthRule = WdFrameSizeRule.wdFrameAuto;
                                MessageProgress.Step();
                                continue;
                            }
                        }

                        // This rule only runs for frames that neither earlier rule matched,
                        // because both of those rules end with continue.
                        if (item.Borders.Enable == 0)
                        {
                            // alle die eine minimale Ungetaunigkeit aufweisen werden korrigiert.
                            if (item.Range.Bold == -1 ||
                                item.Range.BoldBi == -1 ||
                                item.Range.Italic == -1 ||
                                item.Range.ItalicBi == -1)
                            {
                                // Catches borderless bold or italic frames that are at most 10 pt
                                // wider than the column width. With the example, a width between
                                // 273.46 and 283.46 pt is widened by another 10 pt, and the same
                                // exclusions as in the first rule apply.
                                if (item.Width > lSpaltenBreite &&
                                    item.Width < lSpaltenBreite + 10 &&
                                    item.HorizontalPosition > lStartbegrenzung &&
                                    !lHorizontalVerarbeitet.Contains(item.HorizontalPosition) &&
                                    item.Range != null &&
                                    !String.IsNullOrWhiteSpace(item.Range.Text) &&
                                    !item.Range.Text.StartsWith(ProLocalization.resMan.GetString("Page")))
                                {
                                    item.Width += 10;
                                }
                            }
                        }

                        MessageProgress.Step();
                    }

                    // Pdf überschreiben
                    WdSaveFormat lWordFormat = new WdSaveFormat();

                    // aPrintType is a value parameter, so resetting it in the default case only
                    // affects this method. Every type other than Rtf is saved as PDF.
                    switch (aPrintType)
                    {
                        case PrintType.Pdf:
                            lWordFormat = WdSaveFormat.wdFormatPDF;
                            break;
                        case PrintType.Rtf:
                            lWordFormat = WdSaveFormat.wdFormatRTF;
                            break;
                        default:
                            aPrintType = PrintType.Pdf;
                            lWordFormat = WdSaveFormat.wdFormatPDF;
                            break;
                    }

                    // SaveAs2 writes the converted file directly to the caller's folder and name;
                    // no extension is added here.
                    lDoc.SaveAs2(Path.Combine(aPath, aFileName), lWordFormat, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value);
                    MessageProgress.Step();
                }
                catch (Exception)
                {
                    // The exception is logged here and rethrown to the outer catch, which logs a
                    // second critical entry before rethrowing to the caller.
                    aEnvironment.Log(ErrorLogLevel.Critical, $"PrintingStaticMethods.PrintToPdfOptionalMethod()", $"Error while printing to optional pdf method.");

                    aStatus = Status_PrintEngine.PdfCreationFailed_OptionalWordInvoke;
                    throw;
                }
                finally
                {
                    // The temp path is set before any Word object exists, so cleanup only runs
                    // when there is something to remove. The null checks below cover a failure
                    // before Word or the document was opened.
                    if (!String.IsNullOrWhiteSpace(lExportDirectory))
                    {
                        if (setViewTo != "0")
                        {
                            string lNewViewTo;
                            string currentVersion = lApp != null ? lApp.Version.ToString() : String.Empty;
                            // Gives Word back the view setting that was replaced before the
                            // document was opened.
                            lNewViewTo = SystemTools.SetMSWord_PreferredView(setViewTo, currentVersion);
                        }

                        if (lDoc != null)
                        {
                            // Closes without saving, because the converted copy was already
                            // written by SaveAs2.
                            lDoc.Close(false, missing, missing);
                        }

                        // Releases the runtime callable wrappers so that the Word process can exit
                        // after Quit; the document is released before the application.
                        if (lDoc != null && Marshal.IsComObject(lDoc)) Marshal.FinalReleaseComObject(lDoc);

                        MessageProgress.Step();

                        lApp?.Quit(missing, missing, missing);
                        if (lApp != null && Marshal.IsComObject(lApp)) Marshal.FinalReleaseComObject(lApp);

                        MessageProgress.Step();
                        if (File.Exists(lExportDirectory))
                        {
                            File.Delete(lExportDirectory);
                        }

                        MessageProgress.Step();
                        if (Directory.Exists(Path.GetDirectoryName(lExportDirectory)))
                        {
                            // Removes the whole temp folder created for this export, including the
                            // RTF file written by PrintToRtf.
                            Directory.Delete(Path.GetDirectoryName(lExportDirectory), true);
                        }

                        MessageProgress.Step();
                        // Forces finalization of any remaining COM wrappers so that Word
                        // references are dropped before the method returns.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();

                        MessageProgress.Step();
                    }
                }
            }
            catch (Exception)
            {
                // Reached for errors rethrown from the inner catch and for any exception raised
                // during cleanup in the finally block.
                aEnvironment.Log(ErrorLogLevel.Critical, $"PrintingStaticMethods.PrintToPdfOptionalMethod()", $"Error while initializing interop.");

                aStatus = Status_PrintEngine.PdfCreationFailed_OptionalWordInvoke;
                throw;
            }

            return true;
        }

        // attention for usage currently only PDF and Rtf are supported due to known rules for fallbacks
        /// <summary>
        /// Print to specified non-optional outputs for one.
        /// </summary>
        public static bool PrintToRtf(CurrentUserEnvironment aEnvironment, XtraReport aXtraReport, PrintEntity aPrintEntity, bool aPrintFrames, Report aOriginReport, ReportCollection aCollection, ReportCollectionSetting aSetting, Project aProject, float aContentWidth, float aContentStartLocation, string aSavePath, string aFileName, bool aUseProgress, bool aApplyOptionalPrint, out Status_PrintEngine aStatus)
        {
            // Starts as Passed; the branches below may overwrite it through their own out
            // parameters or on failure.
            aStatus = Status_PrintEngine.Passed;

            try
            {
                // The Word route runs only when frames are printed, the caller permits it and the
                // collection setting enables it. In that case Word saves the RTF directly to the
                // target and the temp folder handling below is skipped.
                if(aPrintFrames && aApplyOptionalPrint && aSetting.UseOptionalPDFPrinting)
                {
                    PrintToPdfOptionalMethod(aEnvironment, aXtraReport, aOriginReport, aCollection, aSetting, aProject, aPrintEntity, PrintType.Rtf, aSavePath, aFileName, aContentWidth, aContentStartLocation, aUseProgress, out aStatus);
                }
                else
                {
                    string lTempTargetPath = FileTools.CreateGartetixXTempFolder("Prints", false);


                    if (aPrintFrames)
                    {
                        // The export is marshalled onto the UI thread of the first open form, so
                        // at least one form must be open when this runs.
                        Form lForm = System.Windows.Forms.Application.OpenForms[0];

                        lForm.Invoke(new Action(() =>
                        {
                            // supply data as temp before.
                            aXtraReport.ExportToRtf(Path.Combine(lTempTargetPath, aFileName + @".rtf"), DefaultRtfExportOptions);
                        }));
                    }
                    else
                    {
                        // Converts via HTML and Word instead. The result must end up as aFileName
                        // plus ".rtf" inside the temp folder, because the move below expects that
                        // path.
                        PrintToRtfOptionalMethod(aEnvironment, aXtraReport, aOriginReport, aCollection, aProject, aPrintEntity, lTempTargetPath, aFileName, aUseProgress, out aStatus);
                    }

                    // Resolves the final target from aSavePath and aFileName, filling in defaults
                    // and the ".rtf" extension where they are missing.
                    string lPathForPrint = GetPathForPrint(aEnvironment, aOriginReport, aCollection, aProject, aSavePath, aFileName, aPrintEntity, PrintType.Rtf, aUseProgress);

                    try
                    {
                        // The existing target is deleted first because File.Move does not
                        // overwrite an existing file.
                        File.Delete(lPathForPrint);
                        File.Move(Path.Combine(lTempTargetPath, aFileName + @".rtf"), lPathForPrint);
                    }
                    catch (IOException ex)
                    {
                        aEnvironment.Log(ErrorLogLevel.Critical, "PrintingStaticMethods.PrintToRtf()", $"IOException thrown during File.Move: Source {Path.Combine(lTempTargetPath, aFileName + @".rtf")} | Target: {lPathForPrint}", ex);
                        aEnvironment.Log(ErrorLogLevel.Critical, "PrintingStaticMethods.PrintToRtf()", $"Attempting to find moved file @{lPathForPrint}");
                        // After an IOException the target is checked. If the file is already
                        // there, export continues as if the move had succeeded. Otherwise aStatus
                        // becomes RtfCreationFailed, the temp folder is removed recursively and
                        // false is returned.
                        if (!File.Exists(lPathForPrint))
                        {
                            aEnvironment.Log(ErrorLogLevel.Critical, "PrintingStaticMethods.PrintToRtf()", "File not found!");
                            aStatus = Status_PrintEngine.RtfCreationFailed;
                            Directory.Delete(lTempTargetPath, true);
                            return false;
                        }
                        aEnvironment.Log(ErrorLogLevel.Critical, "PrintingStaticMethods.PrintToRtf()", "File was found, proceeding without issues");
                    }

                    // Non-recursive, so this only succeeds once the move has emptied the folder;
                    // otherwise the exception goes to the catch below.
                    Directory.Delete(lTempTargetPath);
                }
            }
            catch (Exception)
            {
                aEnvironment.Log(ErrorLogLevel.Critical, $"PrintingStaticMethods.PrintToRtf()", $"Error while printing to rtf.");

                aStatus = Status_PrintEngine.RtfCreationFailed;
                throw;
            }

            if (aUseProgress)
            {
                MessageProgress.Step();
            }

            return true;
        }

        /// <summary>
        /// Produces an RTF by exporting the report to HTML, opening it in a hidden Word instance,
        /// switching to landscape, embedding pictures and saving as RTF. The finally block moves
        /// the saved file to aPath under aFileName plus ".rtf", then deletes both temp folders.
        /// </summary>
        private static bool PrintToRtfOptionalMethod(CurrentUserEnvironment aEnvironment, XtraReport aXtraReport, Report aOriginReport, ReportCollection aCollection, Project aProject, PrintEntity aPrintEntity, string aPath, string aFileName, bool aUseProgress, out Status_PrintEngine aStatus)
        {
            aStatus = Status_PrintEngine.Passed;

            string lExportDirectory = String.Empty;
            // Temp path for Word's RTF output; it is separate from the HTML export path created in
            // the try block.
            string lSaveDirectory = FileTools.CreateGartetixXTempFolder("Prints", true, "rtf");

            string setViewTo = "0";
            Microsoft.Office.Interop.Word.Application lApp = null;
            Microsoft.Office.Interop.Word.Document lDoc = null;
            try
            {
                lExportDirectory = FileTools.CreateGartetixXTempFolder("Prints", true, "html");
                aXtraReport.ExportToHtml(lExportDirectory, DefaultHtmlExportOptions);
            
                lApp = new ApplicationClass();

                // The view setting is changed before the document is opened, and the finally block
                // restores it.
                setViewTo = SystemTools.CheckAndSetMSWord_PreferredView((lApp != null && lApp.Version != null ? lApp.Version.ToString() : string.Empty));

                lApp.Visible = false;
                lDoc = lApp.Documents.Open(lExportDirectory, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);

                lDoc.PageSetup.Orientation = WdOrientation.wdOrientLandscape;

                WdSaveFormat lWordFormat = new WdSaveFormat();

                lWordFormat = WdSaveFormat.wdFormatRTF;

                // InlineShapes is a one-based Word collection, so the loop runs from 1 to Count
                // inclusive.
                for (int i = 1; i <= lDoc.InlineShapes.Count; i++)
                {
                    if( lDoc.InlineShapes[i] != null)
                    {
                        // Stores linked pictures from the HTML export inside the document so that
                        // the RTF does not depend on the temp files deleted below.
                        lDoc.InlineShapes[i].LinkFormat.SavePictureWithDocument = true;
                        // Pictures of exactly 24 by 24 points are halved to 12 by 12; other sizes
                        // are left as they are.
                        if (lDoc.InlineShapes[i].Height == 24 &&
                            lDoc.InlineShapes[i].Width == 24)
                        {
                            lDoc.InlineShapes[i].Height = 12;
                            lDoc.InlineShapes[i].Width = 12;
                        }
                    }
                }
                lDoc.SaveAs2(lSaveDirectory, lWordFormat, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing, missing);
                MessageProgress.Step();
            }
            catch (Exception)
            {
                aEnvironment.Log(ErrorLogLevel.Critical, $"PrintingStaticMethods.PrintToRtfOptionalMethod()", $"Error while printing to optional Rtf method.");

                // Failures on this route report PdfCreationFailed_OptionalWordInvoke even though
                // the output is RTF.
                aStatus = Status_PrintEngine.PdfCreationFailed_OptionalWordInvoke;
                throw;
            }
            finally
            {
                // Cleanup depends on the HTML temp path, so nothing here runs if creating that
                // path failed.
                if (!String.IsNullOrWhiteSpace(lExportDirectory))
                {
                    if (setViewTo != "0")
                    {
                        string lNewViewTo;
                        string currentVersion = (lApp != null && lApp.Version != null ? lApp.Version.ToString() : string.Empty);
                        lNewViewTo = SystemTools.SetMSWord_PreferredView(setViewTo, currentVersion);
                    }

                    MessageProgress.Step();
                    MessageProgress.Step();
                    GC.Collect();
                    GC.WaitForPendingFinalizers();

                    MessageProgress.Step();

                    if (lDoc != null)
                    {
                        lDoc.Close(false, missing, missing);
                    }

                    if (lDoc != null && Marshal.IsComObject(lDoc)) Marshal.FinalReleaseComObject(lDoc);

                    MessageProgress.Step();

                    lApp?.Quit(missing, missing, missing);
                    if (lApp != null && Marshal.IsComObject(lApp)) Marshal.FinalReleaseComObject(lApp);
                    MessageProgress.Step();

                    string lPath = Path.GetFullPath(aPath);
                    // Appending ".rtf" before GetPathForPrint means it finds the extension already
                    // present and adds none. Without an origin report it may still add a numbered
                    // suffix if the name is taken.
                    aFileName += @".rtf";
                    string lPathForPrint = GetPathForPrint(aEnvironment, aOriginReport, aCollection, aProject, lPath, aFileName, aPrintEntity, PrintType.Rtf, aUseProgress);
                    // The move runs in the finally block, so it only happens when Word actually
                    // wrote the saved file.
                    if (File.Exists(lSaveDirectory)) File.Move(lSaveDirectory, lPathForPrint);

                    // Both temp folders are deleted recursively, including the HTML export with
                    // its image files.
                    Directory.Delete(Path.GetDirectoryName(lExportDirectory), true);
                    Directory.Delete(Path.GetDirectoryName(lSaveDirectory), true);
                }
            }

            return true;
        }

        /// <summary>
        /// Print to specified non-optional outputs for one.
        /// </summary>
        public static bool PrintToXlsx(CurrentUserEnvironment aEnvironment, XtraReport aXtraReport, PrintEntity aPrintEntity, Report aOriginReport, ReportCollection aCollection, Project aProject, string aSavePath, string aFileName, bool aUseProgress, out Status_PrintEngine aStatus)
        {
            // Exports the report to XLSX in a temp folder on the UI thread, then moves the file to
            // the resolved target. It returns false only when the move fails and no target file
            // exists, and it rethrows any other failure with aStatus set to XlsCreationFailed.
            aStatus = Status_PrintEngine.Passed;

            try
            {
                string lTempPath = FileTools.CreateGartetixXTempFolder("Prints", true, "xlsx");

                // Works in Testenvironment in case we run this with normal UI and DevExpress is designated to generate an Export Window set 
                Form lForm = System.Windows.Forms.Application.OpenForms[0];

                // As with RTF, the DevExpress export runs through Invoke on the first open form,
                // which must exist.
                lForm.Invoke(new Action(() =>
                {
                    // supply data as temp before.
                    aXtraReport.ExportToXlsx(lTempPath, DefaultXlsxExportOptions);
                }));

                // PrintType.Excel makes GetPathForPrint ensure the ".xlsx" extension.
                string lTargetPath = GetPathForPrint(aEnvironment, aOriginReport, aCollection, aProject, aSavePath, aFileName, aPrintEntity, PrintType.Excel, aUseProgress);

                try
                {
                    // The old target is deleted first because File.Move does not overwrite.
                    File.Delete(lTargetPath);
                    File.Move(lTempPath, lTargetPath);
                }
                catch (IOException ex)
                {
                    aEnvironment.Log(ErrorLogLevel.Critical, "PrintingStaticMethods.PrintToPdf()", $"IOException thrown during File.Move: Source {lTempPath} | Target: {lTargetPath}", ex);
                    aEnvironment.Log(ErrorLogLevel.Critical, "PrintingStaticMethods.PrintToPdf()", $"Attempting to find moved file @{lTargetPath}");
                    if (!File.Exists(lTargetPath))
                    {
                        aEnvironment.Log(ErrorLogLevel.Critical, "PrintingStaticMethods.PrintToPdf()", "File not found!");
                        aStatus = Status_PrintEngine.XlsCreationFailed;
                        return false;
                    }
                    aEnvironment.Log(ErrorLogLevel.Critical, "PrintingStaticMethods.PrintToRtf()", "File was found, proceeding without issues");
                }

                // The temp file was moved out, so the folder that contained it is deleted
                // recursively.
                Directory.Delete(Path.GetDirectoryName(lTempPath), true);
            }
            catch (Exception)
            {
                aEnvironment.Log(ErrorLogLevel.Critical, $"PrintingStaticMethods.PrintToXlsx()", $"Error while printing to xlsx.");

                aStatus = Status_PrintEngine.XlsCreationFailed;
                throw;
            }

            if (aUseProgress)
            {
                MessageProgress.Step();
            }

            return true;
        }

        /// <summary>
        /// Print to preview not functioning aUseProgress is a dummy don't use this method at the moment.
        /// </summary>
        public static bool PrintToPreview(bool aUseProgress, out Status_PrintEngine aStatus)
        {
            // Does nothing except report Passed and advance the progress counter when asked.
            aStatus = Status_PrintEngine.Passed;

            if (aUseProgress)
            {
                MessageProgress.Step();
            }

            return true;
        }

        /// <summary>
        /// Builds the full output path. An empty save path falls back to the collection's document
        /// path and an empty file name is derived from the print entity. The extension for
        /// aTypeForExtension is appended when it is missing, and without an origin report a
        /// numbered name is chosen that no existing file uses.
        /// </summary>
        private static string GetPathForPrint(CurrentUserEnvironment aEnvironment, Report aOriginReport, ReportCollection aReportCollection, Project aProject, string aSavePath, string aFileName, PrintEntity aPrintEntity, PrintType aTypeForExtension, bool aUseProgress)
        {
            string lPathForPrint = aSavePath;
            string lFileName = aFileName;
            string lExtension = string.Empty;

            try
            {
                if (String.IsNullOrWhiteSpace(lPathForPrint))
                {
                    //Dir path from collection
                    lPathForPrint = aReportCollection.CollectionDocumentPath;
                }

                // A name is only generated when none was given; otherwise the caller's name is
                // kept as it is, apart from its extension.
                if (String.IsNullOrWhiteSpace(lFileName))
                {
                    // To incorporate every possibility from polymorphie
                    switch (aPrintEntity)
                    {
                        case PrintEntity.Report:
                        case PrintEntity.MeetingViewReport:
                        case PrintEntity.HistoricReport:
                            if (aOriginReport != null)
                            {
                                // The agenda with type NotAssigned is passed to the file name
                                // builder; FirstOrDefault yields null when there is none.
                                Agenda lAgenda = aOriginReport.Agendas.FirstOrDefault(s => s.InvitationType == AgendaType.NotAssigned);

                                lFileName = aOriginReport.FileNameFromDocumentNumber(aReportCollection.Folder.Project,
                                                                                     aOriginReport.Predecessor,
                                                                                     aReportCollection,
                                                                                     lAgenda,
                                                                                     null,
                                                                                     null);
                            }
                            break;
                        case PrintEntity.Collection:
                            if (aOriginReport == null)
                            {
                                // The short date is culture-formatted and '/' is replaced by '-'
                                // so that the date cannot add path separators. For entities other
                                // than those handled here, or when the expected report is absent,
                                // the name stays empty.
                                lFileName = String.Format("Report_{0}_{1}", aProject.ProjectShort, DateTime.Now.ToShortDateString().Replace('/', '-'));
                            }
                            break;
                    }
                }

                // Check consinstency for filename
                string lFileNameExtension = Path.GetExtension(lFileName);
                // lExtension is left empty when the name already has the right extension, so it
                // only ever holds the extension to append. Example: "Minutes" for Pdf gives
                // ".pdf", while "Minutes.pdf" for Pdf gives "".
                bool lConsitencyFailed = String.IsNullOrWhiteSpace(lFileNameExtension);

                switch (aTypeForExtension)
                {
                    case PrintType.Pdf:
                        if (lConsitencyFailed || lFileNameExtension != ".pdf")
                        {
                            lExtension = ".pdf";
                        }
                        break;

                    //works for Docx but gets saved in rtf
                    case PrintType.Rtf:
                        if (lConsitencyFailed || lFileNameExtension != ".rtf")
                        {
                            lExtension = ".rtf";
                        }
                        break;
                    // Types not listed, such as Preview, leave lExtension empty, so no extension
                    // is added.
                    case PrintType.Excel:
                        if (lConsitencyFailed || lFileNameExtension != ".xlsx")
                        {
                            lExtension = ".xlsx";
                        }
                        break;
                }
            }

            catch (Exception)
            {
                aEnvironment.Log(ErrorLogLevel.Critical, $"PrintingStaticMethods.GetPathForPrint()", $"Error getting fullpath for Path: {aSavePath} FileName: {aFileName} - Fallback to Path by Report: {lPathForPrint} FileName by Report: {lFileName} ");
                throw;
            }

            if (aUseProgress)
            {
                MessageProgress.Step();
            }

            // Empty extension not allowed throw exception and fallback switch2case goes wrong in the end.
            if (aOriginReport == null)
            {
                try
                {
                    // no over all collection print exception
                    string lFile = string.Empty;

                    // An empty lExtension never matches a real extension, so the name is combined
                    // unchanged. This comparison is case-sensitive, unlike the report branch
                    // below.
                    if (Path.GetExtension(lFileName) != lExtension)
                    {
                        lFile = Path.Combine(lPathForPrint, lFileName + lExtension);
                    }
                    else
                    {
                        lFile = Path.Combine(lPathForPrint, lFileName);
                    }

                    string lBaseName = Path.GetFileNameWithoutExtension(lFileName);
                    int i = 1;
                    // Avoids overwriting existing output. Example: if "Report_P.pdf" exists,
                    // "Report_P_(1).pdf" is tried, then "Report_P_(2).pdf", keeping the extension
                    // of the first candidate.
                    while (File.Exists(lFile))
                    {
                        lFileName = String.Format("{0}_({1})", lBaseName, i);
                        lFile = Path.Combine(lPathForPrint, lFileName + Path.GetExtension(lFile));
                        i++;
                    }

                    if (aUseProgress)
                    {
                        MessageProgress.Step();
                    }

                    return lFile;
                }
                catch (Exception)
                {
                    aEnvironment.Log(ErrorLogLevel.Critical, $"PrintingStaticMethods.GetPathForPrint()", $"Error getting fullpath for Path: {lPathForPrint} FileName: {lFileName + lExtension}");
                    throw;
                }
            }
            else
            {
                // With an origin report, existing files are overwritten by the callers'
                // delete-and-move. The extension check ignores case, so "A.PDF" for Pdf stays
                // "A.PDF".
                if (Path.GetExtension(lFileName.ToLower()) != lExtension.ToLower())
                {
                    return Path.Combine(lPathForPrint, lFileName + lExtension);
                }
                else
                {
                    return Path.Combine(lPathForPrint, lFileName);
                }
            }
        }

        /// <summary>
        /// In case the report date is older then today the background color must change for old/new items.
        /// </summary>
        /// <param name="aInvolvedDate">InvolvedDate for Status (permanent) Assigned (permanent) Histories (one time) with assigned Date and History Date (because same meaning)</param>
        /// <param name="aInvolvedIsHistoric">To difference between Histories and other types for applicable date type settings</param>
        public static InvolvedDate_DueType GetInvolvedDateDueType(ReportItemStatus aStatus, ReportCollectionSetting aSetting, Report aReport, DateTime? aInvolvedDate, bool aInvolvedIsHistoric)
        {
            // Classifies aInvolvedDate relative to a relation date chosen by the setting, and
            // returns None whenever colouring does not apply or a needed date is missing.
            InvolvedDate_DueType lDueType = InvolvedDate_DueType.None;

            // Comparing with default(DateTime?) is a null check, so a missing date always yields
            // None.
            if (aInvolvedDate != default(DateTime?))
            {
                // Display date before today / today and older ones got checkmark off history
                if (!aInvolvedIsHistoric && aSetting.ApplyScheduleColorFor_CurrentItems ||
                    aInvolvedIsHistoric && aSetting.ApplyScheduleColorFor_HistoryItems)
                {
                    // Every branch of the switch either assigns this value or returns None early.
                    DateTime lRelationDate;

                    switch (aSetting.ApplyScheduleColorFor_RelationDate)
                    {
                        case RelationDateForScheduleColor.Today:
                            // Only the date part is compared later, so the time of day from
                            // DateTime.Now has no effect.
                            lRelationDate = DateTime.Now;
                            break;
                        case RelationDateForScheduleColor.When:
                            if (aReport.MeetingDate.HasValue)
                            {
                                lRelationDate = aReport.MeetingDate.Value;
                            }
                            else
                            {
                                return lDueType;
                            }
                            break;
                        case RelationDateForScheduleColor.FollowUp:
                            if (aReport.FollowUpMeetingDate.HasValue)
                            {
                                lRelationDate = aReport.FollowUpMeetingDate.Value;
                            }
                            else
                            {
                                return lDueType;
                            }
                            break;
                        case RelationDateForScheduleColor.CalendarWeek:
                            if (aSetting.DeadLineDate.HasValue)
                            {
                                lRelationDate = aSetting.DeadLineDate.Value;
                            }
                            else
                            {
                                return lDueType;
                            }
                            break;
                        // Any other setting value compares against the report's creation date.
                        default:
                            if (aReport.ReportCreationDate.HasValue)
                            {
                                lRelationDate = aReport.ReportCreationDate.Value;
                            }
                            else
                            {
                                return lDueType;
                            }
                            break;
                    }

                    // A null status yields None, as does a status type whose colouring option is
                    // switched off.
                    if (aStatus != null)
                    {
                        if ((aStatus.StatusType == ReportItemStatusType.WalkaroundInfo && aSetting.ApplyScheduleColorFor_OneTimeInfo ||
                             (aStatus.StatusType == ReportItemStatusType.Info && aSetting.ApplyScheduleColorFor_PermanentInfo) ||
                             (aStatus.StatusType == ReportItemStatusType.Open && aSetting.ApplyScheduleColorFor_Open) ||
                             (aStatus.StatusType == ReportItemStatusType.InProgress && aSetting.ApplyScheduleColorFor_InProgress) ||
                             (aStatus.StatusType == ReportItemStatusType.Completed && aSetting.ApplyScheduleColorFor_Completed)))
                        {
                            // Comparison is by calendar day. Example: a relation day two days
                            // after the involved day gives DueDateExceeded, the same day gives
                            // DueDateToday, and an earlier relation day gives DueDateToBeReached.
                            if (lRelationDate.Date > aInvolvedDate.Value.Date)
                            {
                                lDueType = InvolvedDate_DueType.DueDateExceeded;
                            }
                            else if (lRelationDate.Date == aInvolvedDate.Value.Date)
                            {
                                lDueType = InvolvedDate_DueType.DueDateToday;
                            }
                            else if (lRelationDate.Date < aInvolvedDate.Value.Date)
                            {
                                lDueType = InvolvedDate_DueType.DueDateToBeReached;
                            }
                        }                    
                    }
                }
            }

            return lDueType;
        }
    }
}

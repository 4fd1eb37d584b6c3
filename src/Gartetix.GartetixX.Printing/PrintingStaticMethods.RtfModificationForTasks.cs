/*
 * Post-processes rich text held in a DevExpress RichEditDocumentServer before it is printed in a
 * report. One method loads RTF into a server and hands it to ApplyRTFModification, passing that
 * method's RTF string and new-item style values back to the caller. The other works on a server
 * that already holds a document. It trims trailing blank paragraphs, can force justified
 * alignment, and inserts soft hyphens at break points from a language-specific hyphenation
 * dictionary. The two methods share no state, and both report failures through the
 * CurrentUserEnvironment log.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Xml.XPath;

using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.API.Native.Implementation;
using DevExpress.XtraRichEdit.API.Word2007;
using DevExpress.XtraReports.UI;

using Gartetix.Controls.Prompt;

using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Tools;
using Gartetix.Tasking;

using OfficeF = Microsoft.Office.Interop.Word;
using OfficeA = Microsoft.Office.Core;
using System.Reflection;
using System.Text.RegularExpressions;

using DevExpress.XtraPrinting.HtmlExport.Native;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using FieldInfo = DevExpress.XtraRichEdit.API.Native.FieldInfo;
using DevExpress.Compression;
using DevExpress.XtraReports.Design;
using DevExpress.XtraReports.Serialization;
using DevExpress.XtraReports.UserDesigner;
using DevExpress.XtraReports.Expressions;

namespace Gartetix.GartetixX.Printing
{
    public static partial class PrintingStaticMethods
    {
        /// <summary>
        /// Remove empty spaces on the end of doc if there is text
        /// </summary>
        public static void ApplyRTFModificationForTasks(CurrentUserEnvironment aEnvironment, RichEditDocumentServer aServer, ReportCollectionSetting aSetting)
        {
            #region remove trailing empty lines for tasks
            // Outer guard: an error from trimming, or the hyphenation error rethrown below, is
            // logged with its exception and swallowed. The caller keeps whatever edits were made
            // before the failure.
            try
            {
                // A null server means nothing is done and nothing is logged.
                if (aServer != null)
                {
                    bool modified = false;
                    var ranges = new List<DocumentRange>();
                    // Walks backward and stops at the first paragraph that has non-whitespace
                    // text, an image, a shape, or a table cell. For paragraphs "Task", "", " ",
                    // indexes 2 and 1 are collected, in that order.
                    for (int i = aServer.Document.Paragraphs.Count - 1; i >= 0; i--)
                    {
                        var r = aServer.Document.Paragraphs[i].Range;
                        var text = aServer.Document.GetText(r);
                        var thisImages = (NativeReadOnlyDocumentImageCollection)aServer.Document.Images.Get(r);
                        var thisShapes = (NativeReadOnlyShapeCollection)aServer.Document.Shapes.Get(r);
                        // Both ends are checked so that a paragraph that starts or ends inside a
                        // table cell is kept.
                        var tableInfoStart = aServer.Document.Tables.GetTableCell(aServer.Document.Paragraphs[i].Range.Start);
                        var tableInfoEnd = aServer.Document.Tables.GetTableCell(aServer.Document.Paragraphs[i].Range.End);
                        
                        if (!String.IsNullOrWhiteSpace(text) || thisImages.Any() || thisShapes.Any() || tableInfoStart != null || tableInfoEnd != null)
                        {
                            break;
                        }

                        ranges.Add(r);
                    }

                    // Ranges are deleted in the order collected, last paragraph first, so each
                    // deletion happens after the text of the ranges still waiting.
                    for (int i = 0; i < ranges.Count; i++)
                    {
                        aServer.Document.Delete(ranges[i]);
                    }

                    // Justify is set on the default properties and on every existing paragraph, so
                    // both new and existing text use it.
                    if (aSetting != null && aSetting.Font_TextAndHeader_Alignment == Alignment.Justify)
                    {
                        aServer.Document.DefaultParagraphProperties.Alignment = ParagraphAlignment.Justify;
                        foreach (var paragraph in aServer.Document.Paragraphs)
                        {
                            paragraph.Alignment = ParagraphAlignment.Justify;
                        }
                    }

                    if (modified)
                    {
                        var tLastPos = aServer.Document.BeginUpdateCharacters(0, aServer.Document.Length);
                        tLastPos.FontSize = aServer.Document.DefaultCharacterProperties.FontSize;
                        aServer.Document.EndUpdateCharacters(tLastPos);
                    }
                    #endregion

                    #region Hyphenation
                    try
                    {
                        // Hyphenation runs only when the setting enables it and the document text
                        // is longer than one character.
                        if (aSetting != null && aSetting.HyphenationActive && aServer.Document != null && aServer.Document.Text != null && aServer.Document.Text.Length > 1)
                        {
                            var checkEnd = false;
                            // checkEnd stays true only if no paragraph holds an image, a shape or
                            // a table cell. The first such paragraph stops the scan and turns off
                            // hyphenation for the whole document.
                            for (int i = aServer.Document.Paragraphs.Count - 1; i >= 0; i--)
                            {
                                var r = aServer.Document.Paragraphs[i].Range;
                                var text = aServer.Document.GetText(r);
                                var thisImages = (NativeReadOnlyDocumentImageCollection)aServer.Document.Images.Get(r);
                                var thisShapes = (NativeReadOnlyShapeCollection)aServer.Document.Shapes.Get(r);
                                var tableInfoStart = aServer.Document.Tables.GetTableCell(aServer.Document.Paragraphs[i].Range.Start);
                                var tableInfoEnd = aServer.Document.Tables.GetTableCell(aServer.Document.Paragraphs[i].Range.End);

                                if (!thisImages.Any() && !thisShapes.Any() && tableInfoStart == null && tableInfoEnd == null)
                                {
                                    checkEnd = true;
                                }
                                else
                                {
                                    checkEnd = false;
                                    break;
                                }
                            }

                            if (checkEnd)
                            {
                                // German is the default dictionary. Because of the guard above, it
                                // is always replaced by the one mapped from the setting's print
                                // language.
                                Hyphenation.HyphenDictionary dic = Hyphenation.HyphenDictionary.German;
                                if (aSetting != null)
                                {
                                    dic = Hyphenation.GetHyphenDictionaryByPrintLanguageEnum((int)aSetting.PrintLanguage);
                                }

                                String text = aServer.Document.Text;
                                // Hyperlinks are cut from the string from the last start to the
                                // first. Removing a later one therefore never shifts the start
                                // offsets of those still to be cut.
                                foreach (Hyperlink lHyperlink in aServer.Document.Hyperlinks.OrderByDescending((Hyperlink s) => s.Range.Start.ToInt()))
                                {
                                    // Finds the field whose result range exactly matches the
                                    // hyperlink. The cut starts at that field's full range start
                                    // and runs for the hyperlink's length.
                                    var lIHyperlink = aServer.Document.Fields
                                        .FirstOrDefault((DevExpress.XtraRichEdit.API.Native.Field s) =>
                                            s.ResultRange.Start == lHyperlink.Range.Start && s.ResultRange.End == lHyperlink.Range.End &&
                                            s.ResultRange.Length == lHyperlink.Range.Length);

                                    text = text.Remove(lIHyperlink.Range.Start.ToInt(), lHyperlink.Range.Length);
                                }

                                // Middle dots are dropped and each CRLF becomes a single space
                                // before break points are requested.
                                text = text.Replace("·", "").Replace("\r\n", " ");
                                var lPositions = Hyphenation.GetHyphenationPoints(text, dic);

                                if (lPositions != null)
                                {
                                    string soft_hyphen = '\u00ad'.ToString();
                                    int usedFields = 0;


                                    // i minus usedFields is the count of hyphens already inserted,
                                    // since each insert pushes later points right by one. Points 5
                                    // and 12 become positions 5 and 13; if the first is skipped,
                                    // the second stays at 12.
                                    for (int i = 0; i < lPositions.Length; i++)
                                    {
                                        // The length compared here grows by one with each inserted
                                        // hyphen.
                                        if (lPositions[i] < aServer.Document.Text.Length)
                                        {
                                            int position = lPositions[i] + i - usedFields;

                                            //Special treatment for Fields
                                            var lFields = aServer.Document.Fields.Where((DevExpress.XtraRichEdit.API.Native.Field s) => s.Range.Start.ToInt() < position);
                                            if (lFields != null)
                                            {
                                                // Each field starting before the position pushes it
                                                // right by the field's whole range length. For
                                                // example, 40 with a 12-character field at 10
                                                // becomes 52. The filter reads position lazily, so a
                                                // field past the original point but before the
                                                // shifted point is counted too.
                                                foreach (var lField in lFields)
                                                {
                                                    position = position + lField.Range.Length;
                                                }
                                            }

                                            // Points that fall at 0, or at or past the end, are
                                            // skipped and counted in usedFields.
                                            if (position > 0 && position < aServer.Document.Text.Length)
                                            {
                                                // The range covers the character before the break
                                                // point and the character at it.
                                                DevExpress.XtraRichEdit.API.Native.DocumentRange docRange =
                                                    aServer.Document.CreateRange(position - 1, 2);

                                                // A hyphen goes in only when both characters are
                                                // ASCII letters, digits or underscores. Breaks next
                                                // to umlauts, ß, punctuation or spaces are skipped.
                                                if (Regex.IsMatch(aServer.Document.GetText(docRange), "^[a-zA-Z_0-9]+$"))
                                                {
                                                    DevExpress.XtraRichEdit.API.Native.DocumentPosition docPos =
                                                        aServer.Document.CreatePosition(position);

                                                    aServer.Document.InsertText(docPos, soft_hyphen);
                                                }
                                                else
                                                {
                                                    // A skipped point adds no character, so it must not
                                                    // shift the later positions.
                                                    usedFields++;
                                                }
                                            }
                                            else
                                            {
                                                usedFields++;
                                            }

                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Reached when a paragraph holds an image, shape or table. The
                                // document is left without hyphens and a warning is logged.
                                aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModificationForTasks()",
                                    "HyphenationPoints Null");
                            }
                        }
                    }
                    catch (Exception e)
                    {

                        // Logged here without the exception, then rethrown to the outer handler,
                        // which logs it again with the exception and returns.
                        aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.ApplyRTFModificationForTasks()", "Error while applying hyphenation to rtf.");
                        throw;
                    }
                }
            }
            catch (Exception e)
            {
                aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.ApplyRTFModificationForTasks()", "Error while applying formats to rtf.", e);
            }
        }
        #endregion

        /// <summary>
        /// Prepares the RTF modification.
        /// </summary>
        /// <param name="aDocServer">A doc server.</param>
        /// <param name="aStyle_Completed">The a style_ completed.</param>
        /// <param name="aStyle_Historic">The a style_ historic.</param>
        /// <param name="aRowReportItem">The a row report item.</param>
        /// <param name="aRtf">The rtf.</param>
        /// <returns>string.</returns>
        public static string PrepareRTFModification(CurrentUserEnvironment aEnvironment, RichEditDocumentServer aDocServer, ReportItem aRowReportItem,ReportCollectionSetting aSetting,string aRtf, bool aCheckNewItemStyle, Int32 aReportItemId, Int32 aReportId, XRReportReportItemType aReportItemType, PrintType aPrintType, XtraReport aMasterReport, XRControlStyle aStyle_Completed, XRControlStyle aStyle_Historic, out System.Nullable<System.Drawing.Color> aNewItemStyle_Forecolor, out System.Nullable<System.Drawing.Color> aNewItemStyle_Backcolor, out Boolean aNewItemStyle_Bold, out Boolean aNewItemStyle_Italic, out Boolean aNewItemStyle_Underline)
        {
            // Records the step reached for the error log: 0 before loading, 1 while loading the
            // RTF, 2 while running ApplyRTFModification, 3 after it.
            int lErrorLocation = 0;

            // Out parameters get defaults so that returning the untouched RTF for a null server
            // yields no colors and no bold, italic or underline.
            aNewItemStyle_Forecolor = null;
            aNewItemStyle_Backcolor = null;
            aNewItemStyle_Bold = false;
            aNewItemStyle_Italic = false;
            aNewItemStyle_Underline = false;

            try
            {
                if (aDocServer != null)
                {
                    Boolean lDocServerReplaced = false;
                    lErrorLocation = 1;
                    if (aDocServer != null)
                    {
                        // Loading replaces whatever content the server held before.
                        aDocServer.RtfText = aRtf;
                    }
                    // If loading leaves no Document, the passed server is disposed and a fresh
                    // local server is loaded with the same RTF. The flag makes sure that local
                    // server is disposed once its result is taken.
                    if (aDocServer == null || aDocServer.Document == null)
                    {
                        aDocServer.Dispose();
                        aDocServer = new RichEditDocumentServer();
                        aDocServer.RtfText = aRtf;
                        lDocServerReplaced = true;
                    }
                    lErrorLocation = 2;

                    // The out style values from ApplyRTFModification overwrite the defaults set
                    // above.
                    String lRtf = ApplyRTFModification(aEnvironment, aDocServer, aRowReportItem,aSetting, aCheckNewItemStyle,aReportItemId, aReportId, aReportItemType, aPrintType, aMasterReport, aStyle_Completed, aStyle_Historic, out aNewItemStyle_Forecolor, out aNewItemStyle_Backcolor, out aNewItemStyle_Bold, out aNewItemStyle_Italic, out aNewItemStyle_Underline);
                    lErrorLocation = 3;
                    if (lDocServerReplaced)
                    {
                        aDocServer.Dispose();
                    }
                    return lRtf;
                }
                // With no server, the input RTF is returned unchanged.
                return aRtf;
            }
            catch (Exception e)
            {
                // The log line carries the step and report item id but not the exception object.
                // The rethrow keeps the original stack for the caller.
                aEnvironment.Log(ErrorLogLevel.Error, "PrintingStaticMethods.PrepareRTFModification", String.Format("Error during RTF Modification - Loc: {0} - ReportItemID: {1}", lErrorLocation, aReportItemId));
                throw;
            }
        }
    }
}

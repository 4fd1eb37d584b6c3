/*
 * Builds and post-processes the RTF and text measurements used when printing reports. The table
 * builder walks the report items in order, writing a chapter header row whenever the chapter
 * changes and then one bordered row per item, with up to three data columns. Its async wrapper
 * does not return the result: it publishes it through the static field
 * CreateAgendaOpenItemListfromReportItems_AsyncReturnvalue. CheckToCBookmarkLength shortens a
 * bookmark by measuring it repeatedly through MeasureStringForPrint. TrimRtf and
 * CreateRtfTextFromTextString both load their input into the shared RichEditDocumentServerForTrim,
 * so each call replaces whatever document the other left there.
 */
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;
using Gartetix.GartetixX.Tools;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Gartetix.GartetixX.Printing
{
    public static partial class PrintingStaticMethods
    {
        //Create a rtf-table with the ReportItems, can be divided in to chapters
        public static async void CreateAgendaOpenItemListfromReportItems_Async(CurrentUserEnvironment aEnvironment, ReportItem[] aReportItems, List<Chapter> aChapters,
            ReportCollectionSetting aSetting, bool aUseMessageProgress, bool aUseChapterColumn = true, bool aShowEmptyChapters = false,
            bool aUseReportItemColumn = true, bool aUseInvolvedColumn = true, bool aUseStatusColumn = true)
        {
            //Fixing Return value
            CreateAgendaOpenItemListfromReportItems_AsyncReturnvalue = string.Empty;

            // The build runs on a thread-pool task, and any exception it throws surfaces at the
            // await and is caught below. Because the method is async void, callers cannot await it
            // and can only read the result field, which was reset to empty first so that a failed
            // run leaves it empty.
            try
            {
                //Run async Task
                CreateAgendaOpenItemListfromReportItems_AsyncReturnvalue = await Task.Run(() => CreateAgendaOpenItemListfromReportItems(aEnvironment, aReportItems, aChapters, aSetting, aUseMessageProgress, aUseChapterColumn, aShowEmptyChapters, aUseReportItemColumn, aUseInvolvedColumn, aUseStatusColumn));
            }
            catch (Exception e)
            {
                // This logs at Error level; the synchronous method has already logged the same
                // failure at Info level before rethrowing it.
                aEnvironment.Log(ErrorLogLevel.Error, nameof(PrintingStaticMethods) + ".CreateAgendaOpenItemListfromReportItems_Async()", "Error while building RTF-Table async.", e);
            }
            finally
            {
                // The progress dialog is hidden here whether or not the build succeeded. The
                // synchronous method only advances the dialog and never hides it.
                if (aUseMessageProgress)
                {
                    MessageProgress.Hide();
                }
            }
        }

        //Create a rtf-table with the ReportItems, can be divided in to chapters
        public static string CreateAgendaOpenItemListfromReportItems(CurrentUserEnvironment aEnvironment, ReportItem[] aReportItems, List<Chapter> aChapters,
            ReportCollectionSetting aSetting, bool aUseMessageProgress, bool aUseChapterColumn = true, bool aShowEmptyChapters = false,
            bool aUseReportItemColumn = true, bool aUseInvolvedColumn = true, bool aUseStatusColumn = true)
        {
            // The result stays empty when no data column is enabled and the chapter column is also
            // off, because neither branch below runs in that case.
            StringBuilder lSb = new StringBuilder();

            try
            {
                // A null item array throws here; the exception is logged and rethrown by the catch
                // at the end.
                int lCntReportItem = aReportItems.Count();
                // ToList makes a copy, so the Remove calls further down consume the copy and leave
                // the caller's list untouched. A null list stays null.
                aChapters = aChapters?.ToList();
                // Only data columns are counted; chapters are not a column but separate header
                // rows placed between the item rows.
                int lCntCols = 0;

                if (aUseReportItemColumn)
                {
                    lCntCols++;
                }

                if (aUseInvolvedColumn)
                {
                    lCntCols++;
                }

                if (aUseStatusColumn)
                {
                    lCntCols++;
                }

                // With at least one data column a full table is built; otherwise only the
                // chapter-only list below can be produced.
                if (lCntCols > 0)
                {
                    lSb.Append("{\\rtf1 ");
                    lSb.Append("\\trowd\\clbrdrt\\brdrs\\clbrdrl\\brdrs\\clbrdrb\\brdrs\\clbrdrr\\brdrs");

                    int lCellXPos;

                    // Holds the chapter whose header was written last. Because the comparison is
                    // by reference, a chapter whose items are not consecutive gets a new header
                    // each time it reappears.
                    Chapter lCurrentChapter = null;

                    for (int lCntRI = 0; lCntRI < lCntReportItem; lCntRI++)
                    {
                        // Items flagged as sub items are skipped at top level; their rows come
                        // only through their parent's ChildReportItems.
                        if (!aReportItems[lCntRI]._IsSubReportItem)
                        {
                            // The parent's row comes first and its children follow it directly,
                            // sorted by ReportAndReportItemCode.
                            List<ReportItem> lCurrentReportItem = new List<ReportItem>() { aReportItems[lCntRI] };

                            if (aReportItems[lCntRI].ChildReportItems != null)
                            {
                                if (aReportItems[lCntRI].ChildReportItems.Any())
                                {
                                    lCurrentReportItem.AddRange(aReportItems[lCntRI].ChildReportItems.OrderBy(s => s.ReportAndReportItemCode));
                                }
                            }

                            foreach (ReportItem lReportItem in lCurrentReportItem)
                            {
                                if (aUseChapterColumn)
                                {
                                    // Header rows are written only when the chapter column is on
                                    // and the item's chapter differs from the last header written.
                                    if (!ReferenceEquals(lCurrentChapter, lReportItem.Chapter))
                                    {
                                        // When empty chapters are shown and the item's chapter is
                                        // still pending, headers are written from the front of the
                                        // remaining list up to and including that chapter. For
                                        // example, with [A,B,C,D] and an item in C, headers A, B
                                        // and C are written and [D] remains, to be written after
                                        // all items. This relies on the list having the same
                                        // chapter order as the items.
                                        if (aShowEmptyChapters && aChapters.Contains(lReportItem.Chapter))
                                        {
                                            do
                                            {
                                                // The loop always takes the front entry, because
                                                // each entry written is removed at the end of the
                                                // pass.
                                                lCurrentChapter = aChapters[0];
                                                // A header row has three cells ending at 4500, 7500
                                                // and 9500 twips; only the first holds the bold
                                                // chapter text. Its border keywords carry no \brdrs
                                                // style, unlike the item rows.
                                                lSb.Append("\\trowd\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");


                                                lCellXPos = 4500;
                                                lSb.Append("\\cellx" + lCellXPos + "\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");
                                                // \fs26 sets 13 pt for the chapter title, and the
                                                // \fs24 at the end of the row returns to 12 pt.
                                                lSb.Append("\\intbl\\b\\fs26 " + lCurrentChapter.ChapterCompleteWOBrackets + "\\b0 ");
                                                lSb.Append("\\intbl\\cell ");

                                                lCellXPos = 7500;
                                                lSb.Append("\\cellx" + lCellXPos + "\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");
                                                lSb.Append("\\intbl");
                                                lSb.Append("\\intbl\\cell ");

                                                lCellXPos = 9500;
                                                lSb.Append("\\cellx" + lCellXPos + "\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");
                                                lSb.Append("\\intbl");
                                                lSb.Append("\\intbl\\cell\\row\\fs24");
                                                // Removing the chapter stops it from being written
                                                // again in the trailing empty-chapter block, and it
                                                // moves the next pending chapter to the front.
                                                aChapters.Remove(lCurrentChapter);
                                            } while (!ReferenceEquals(lCurrentChapter, lReportItem.Chapter));
                                        }
                                        else
                                        {
                                            // This branch handles chapters that are not pending,
                                            // and all chapters when empty chapters are hidden. A
                                            // null chapter yields a header row with empty text,
                                            // and nothing is removed from the list.
                                            lCurrentChapter = lReportItem.Chapter;
                                            lSb.Append("\\trowd\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");


                                            lCellXPos = 4500;
                                            lSb.Append("\\cellx" + lCellXPos + "\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");
                                            lSb.Append("\\intbl\\b\\fs26 " + lReportItem.Chapter?.ChapterCompleteWOBrackets + "\\b0 ");
                                            lSb.Append("\\intbl\\cell ");

                                            lCellXPos = 7500;
                                            lSb.Append("\\cellx" + lCellXPos + "\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");
                                            lSb.Append("\\intbl");
                                            lSb.Append("\\intbl\\cell ");

                                            lCellXPos = 9500;
                                            lSb.Append("\\cellx" + lCellXPos + "\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");
                                            lSb.Append("\\intbl");
                                            lSb.Append("\\intbl\\cell\\row\\fs24");
                                        }

                                        // There is one progress step per chapter change, however
                                        // many header rows the do-while wrote.
                                        if (aUseMessageProgress)
                                        {
                                            MessageProgress.Step();
                                        }
                                    }
                                }

                                // Item rows use single-line borders (\brdrs) on all four cell
                                // sides.
                                lSb.Append("\\trowd\\clbrdrt\\brdrs\\clbrdrl\\brdrs\\clbrdrb\\brdrs\\clbrdrr\\brdrs");

                                // Cell edges are assigned by position, not by column kind. The
                                // first enabled column ends at 4500, the second at 7500 and the
                                // third at 9500, so with only the Involved and Status columns on,
                                // Involved ends at 4500 and Status at 7500.
                                for (int lCntCol = 0; lCntCol < lCntCols; lCntCol++)
                                {
                                    if (lCntCol == 0)
                                    {
                                        lCellXPos = 4500;
                                    }
                                    else if (lCntCol == 1)
                                    {
                                        lCellXPos = 7500;
                                    }
                                    else
                                    {
                                        lCellXPos = 9500;
                                    }

                                    lSb.Append("\\cellx" + lCellXPos + "\\clbrdrt\\brdrs\\clbrdrl\\brdrs\\clbrdrb\\brdrs\\clbrdrr\\brdrs");

                                    if (lCntCol == 0)
                                    {
                                        lSb.Append("\\intbl ");
                                    }
                                    else
                                    {
                                        lSb.Append("\\cell ");
                                    }

                                    // The column kind is chosen by index. With the report item
                                    // column off, index 0 falls to the Involved branch (0 <= 0),
                                    // and index 1 fails 1 <= 0 and falls to Status.
                                    if (aUseReportItemColumn && lCntCol <= 0)
                                    {
                                        string lDescr = string.Empty;
                                        //Set for valuemarkers
                                        if (aUseChapterColumn)
                                        {
                                            // lDescr stays empty on every path, so the cell holds
                                            // only the code and the short text, separated by a
                                            // space.
                                            lDescr = "";
                                            if (lReportItem._IsSubReportItem)
                                            {
                                                lDescr += "";      //sub report item - not valid any more
                                            }
                                        }

                                        lSb.Append($"{lDescr}{lReportItem.ReportAndReportItemCode} {lReportItem.ReportItemShort}");

                                        // Each written cell advances the progress dialog by one
                                        // step.
                                        if (aUseMessageProgress)
                                        {
                                            MessageProgress.Step();
                                        }
                                    }
                                    else if (aUseInvolvedColumn && lCntCol <= (aUseReportItemColumn ? 1 : 0))
                                    {
                                        List<string> lInvolvedList = new List<string>();

                                        // SettingForPrint is assigned on each entity before its
                                        // display name is read, and the assignment remains on the
                                        // entity after this call.
                                        foreach(InvolvedEntity lCurrentInv in lReportItem.InvolvedEntities)
                                        {
                                            lCurrentInv.SettingForPrint = aSetting;
                                            lInvolvedList.Add(lCurrentInv.InvolvedDisplayName_ForReport);
                                        }

                                        // Names are separated by \par with no trailing break, and
                                        // each one is prefixed with \cf1. For [X,Y] this writes
                                        // "\cf1 X\par\cf1 Y".
                                        if (lInvolvedList.Any())
                                        {
                                            for (int lCntInv = 0; lCntInv < lInvolvedList.Count(); lCntInv++)
                                            {
                                                if (lCntInv == lInvolvedList.Count() - 1)
                                                {
                                                    lSb.Append($"\\cf1 {lInvolvedList[lCntInv]}");     //last -> no new line anymore
                                                }
                                                else
                                                {
                                                    lSb.Append($"\\cf1 {lInvolvedList[lCntInv]}\\par");
                                                }
                                            }
                                        }

                                        if (aUseMessageProgress)
                                        {
                                            MessageProgress.Step();
                                        }
                                    }
                                    else if (aUseStatusColumn && lCntCol <= 2)
                                    {
                                        // A deferred item shows its status followed by the date in
                                        // the current culture's short date format.
                                        if (lReportItem.DeferredUntil.HasValue)
                                        {
                                            lSb.Append($"{lReportItem.StatusText_FormattedForReport} {lReportItem.DeferredUntil.Value.ToShortDateString()}");
                                        }
                                        else
                                        {
                                            lSb.Append(lReportItem.StatusText_FormattedForReport);
                                        }

                                        if (aUseMessageProgress)
                                        {
                                            MessageProgress.Step();
                                        }
                                    }
                                }
                                // Closes the last data cell and ends the item row.
                                lSb.Append("\\intbl \\cell \\row");                                
                            }
                        }

                    }

                    // Chapters still in the copied list, meaning those that come after the last
                    // chapter reached by the items or were never matched, get header rows at the
                    // end of the table.
                    if (aShowEmptyChapters)
                    {
                        foreach (Chapter lChapter in aChapters)
                        {
                            lSb.Append("\\trowd\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");

                            lCellXPos = 4500;
                            lSb.Append("\\cellx" + lCellXPos + "\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");
                            lSb.Append("\\intbl\\b\\fs26 " + lChapter.ChapterCompleteWOBrackets + "\\b0 ");
                            lSb.Append("\\intbl\\cell ");

                            lCellXPos = 7500;
                            lSb.Append("\\cellx" + lCellXPos + "\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");
                            lSb.Append("\\intbl");
                            lSb.Append("\\intbl\\cell ");

                            lCellXPos = 9500;
                            lSb.Append("\\cellx" + lCellXPos + "\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");
                            lSb.Append("\\intbl");
                            lSb.Append("\\intbl\\cell\\row\\fs24");
                        }
                    }

                    // \pard resets paragraph properties so that text following the table is no
                    // longer treated as part of it, and the brace closes the RTF group.
                    lSb.Append("\\pard");
                    lSb.Append("}");
                }
                else if (aUseChapterColumn && !aUseReportItemColumn && !aUseInvolvedColumn && !aUseStatusColumn)
                {
                    // Chapter-only output is a one-column list with one header row per chapter.
                    HashSet<Chapter> lHashOfChapters;

                    if (aShowEmptyChapters)
                    {
                        // The set removes duplicate chapters, but HashSet enumeration order is not
                        // guaranteed, so the rows need not follow the given list order.
                        lHashOfChapters = new HashSet<Chapter>(aChapters);
                    }
                    else
                    {
                        // Only chapters that have at least one report item are listed, each once.
                        lHashOfChapters = new HashSet<Chapter>(aReportItems.Where(s => s.Chapter != null).Distinct().Select(s => s.Chapter));
                    }

                    lSb.Append("{\\rtf1 ");
                    lSb.Append("\\trowd\\clbrdrt\\brdrs\\clbrdrl\\brdrs\\clbrdrb\\brdrs\\clbrdrr\\brdrs");

                    foreach (Chapter lChapter in lHashOfChapters)
                    {

                        lSb.Append("\\trowd\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");


                        // A single cell spans the row up to 10000 twips.
                        lSb.Append("\\cellx10000\\clbrdrt\\clbrdrl\\clbrdrb\\clbrdrr");
                        lSb.Append("\\intbl\\b\\fs26 " + lChapter.ChapterCompleteWOBrackets + "\\b0 ");
                        lSb.Append("\\intbl\\cell \\row");
                    }

                    lSb.Append("\\pard");
                    lSb.Append("}");
                }
            }
            catch (Exception)
            {
                // Logged at Info level without the exception, then rethrown so that the caller, or
                // the async wrapper, handles it.
                aEnvironment.Log(ErrorLogLevel.Info, nameof(PrintingStaticMethods) + ".CreateAgendaOpenItemListfromReportItems()", "Error while building RTF-Table.");
                throw;
            }

            // Returns the RTF built so far, which is empty when neither branch ran.
            return lSb.ToString();
        }

                  
        // Measure a string with given size and fontsize, return value is the needed size
        public static SizeF MeasureStringForPrint(CurrentUserEnvironment aEnvironment, string aText, Font aFont, DevExpress.XtraReports.UI.ReportUnit aReportUnit, int aMaxWidth = 5000)
        {
            try
            {
                SizeF lSize = new SizeF();

                // Text is measured in inches, millimetres or pixels and then scaled into the
                // report unit. Units not listed fall through to a zero size.
                switch (aReportUnit)
                {
                    case DevExpress.XtraReports.UI.ReportUnit.HundredthsOfAnInch:
                        // aMaxWidth is converted with integer division, so 5000 hundredths becomes
                        // a 50-inch limit and 250 becomes 2. The font is obtained through
                        // CacheManager.CheckFontCache using aFont's attributes.
                        lSize = DevExpress.XtraPrinting.BrickGraphics.MeasureString(aText, CacheManager.CheckFontCache(aFont.Name, aFont.Size, aFont.Bold, aFont.Italic, aFont.Underline, false, 1), aMaxWidth/100, new StringFormat(), GraphicsUnit.Inch);
                        // Scaling by 100 turns inches into hundredths; for example, 0.35 in
                        // becomes 35.
                        lSize.Height *= 100;
                        lSize.Width *= 100;
                        return lSize;

                    case DevExpress.XtraReports.UI.ReportUnit.TenthsOfAMillimeter:
                        // This case measures with aFont directly rather than through the cache.
                        // 5000 tenths of a millimetre becomes a 500 mm limit, and the result is
                        // scaled back by 10.
                        lSize = DevExpress.XtraPrinting.BrickGraphics.MeasureString(aText, aFont, aMaxWidth/10, new StringFormat(), GraphicsUnit.Millimeter);
                        lSize.Height *= 10;
                        lSize.Width *= 10;
                        return lSize;

                    case DevExpress.XtraReports.UI.ReportUnit.Pixels:
                        // Pixel measurements need no scaling.
                        return DevExpress.XtraPrinting.BrickGraphics.MeasureString(aText, CacheManager.CheckFontCache(aFont.Name, aFont.Size, aFont.Bold, aFont.Italic, aFont.Underline, false, 1), aMaxWidth, new StringFormat(), GraphicsUnit.Pixel);

                }

            }
            catch (Exception e)
            {
                // The log message substitutes "NULL" for a missing text or font so that building
                // the message itself cannot fail.
                aEnvironment.Log(ErrorLogLevel.Info, nameof(PrintingStaticMethods), "MeasureStringForPrint() - Error during measuring with values: Text [" + (aText ?? "NULL") + "], Font [" + (aFont == null ? "NULL" : aFont.Name) + "], Max width [" + aMaxWidth.ToString() + "], Report unit [" + aReportUnit.ToString() + "]", e);
            }

            // A zero size is returned after an error or for an unhandled unit. A zero height never
            // exceeds the bookmark threshold, so such text is not shortened.
            return new SizeF(0,0);
        }

        // Check the to-c Bookmark length
        public static string CheckToCBookmarkLength(CurrentUserEnvironment aEnvironment, string aBookmarkText, Font aFont, int aEstimatedSpace, DevExpress.XtraReports.UI.ReportUnit aReportUnit)
        {
            // Blank input yields an empty string rather than the original text.
            if (string.IsNullOrEmpty(aBookmarkText))
            {
                aEnvironment.Log(ErrorLogLevel.Info, nameof(PrintingStaticMethods), "CheckToCBookmarkLength() - Can't check value because bookmark text is null or empty!");
                return string.Empty;
            }

            if (aFont == null)
            {
                aEnvironment.Log(ErrorLogLevel.Info, nameof(PrintingStaticMethods), "CheckToCBookmarkLength() - Can't check value because provided font is null!");
                return string.Empty;
            }

            SizeF lSize = new SizeF();
            // aEstimatedSpace is the maximum width, so a text that wraps onto more lines comes
            // back with a greater height.
            lSize = MeasureStringForPrint(aEnvironment, aBookmarkText, aFont, aReportUnit, aEstimatedSpace);

            //check for more than two lines
            if (lSize.Height > 69) // Font Size 17 = two lines --> 1 Line = 34.55
            {
                // The first cut replaces the last three characters with "...", keeping the length.
                // Each later pass removes four characters, which is the ellipsis plus one real
                // character, and appends "..." again. So "ABCDEFGH" becomes "ABCDE..." and then
                // "ABCD...".
                aBookmarkText = aBookmarkText.Substring(0, Math.Max(0, aBookmarkText.Length - 3));
                aBookmarkText += "...";

                // Each pass measures again, so one measurement is taken per character removed. The
                // loop stops once the height is 69 or less, or when only "..." remains; Math.Max
                // keeps Substring valid for very short texts.
                do
                {

                    aBookmarkText = aBookmarkText.Substring(0, Math.Max(0, aBookmarkText.Length - 4));
                    aBookmarkText += "...";

                    // calculate again
                    lSize = MeasureStringForPrint(aEnvironment, aBookmarkText, aFont, aReportUnit, aEstimatedSpace);

                } while (lSize.Height > 69 && aBookmarkText.Length > 3);
            }

            return aBookmarkText;
        }


        /// <summary>
        /// Trim an rtf if the rtf is empty and without images, tables, shapes or paragraphs.
        /// </summary>
        /// <param name="aRTF">The rtf which will be trimmed</param>
        /// <returns>The trimmed rtf-string</returns>
        public static string TrimRtf(this CurrentUserEnvironment aEnvironment, string aRTF)
        {
            try
            {
                // When the server is missing or the text is blank, the input is returned
                // unchanged.
                if (RichEditDocumentServerForTrim is not null && !string.IsNullOrWhiteSpace(aRTF))
                {
                    // Loading the RTF replaces the shared server's current document.
                    RichEditDocumentServerForTrim.RtfText = aRTF; // Set rtf from report
                    List<DocumentRange> lRangesToDelLater = new List<DocumentRange>();
                    // loop over whole document and check if empty
                    for (int lCntPara = RichEditDocumentServerForTrim.Document.Paragraphs.Count - 1; lCntPara >= 0; lCntPara--)
                    {
                        // Paragraphs are scanned from the last one backward, so only trailing
                        // empty paragraphs are collected; the first one with content stops the
                        // scan.
                        DocumentRange lRange = RichEditDocumentServerForTrim.Document.Paragraphs[lCntPara].Range;
                        string lText = RichEditDocumentServerForTrim.Document.GetText(lRange);
                        var lImages = RichEditDocumentServerForTrim.Document.Images.Get(lRange);
                        var lShapes = RichEditDocumentServerForTrim.Document.Shapes.Get(lRange);
                        var lTables = RichEditDocumentServerForTrim.Document.Tables.Get(lRange);

                        // A paragraph counts as content if it has visible text, an image, a shape
                        // or a table, or if its RTF contains a table row (\trowd).
                        if (!string.IsNullOrWhiteSpace(lText) || lImages.Any() || lShapes.Any() || lTables.Count() > 0 || RichEditDocumentServerForTrim.Document.GetRtfText(lRange).Contains(@"\trowd"))
                        {
                            break; // leave loop when we find content
                        }
                        else
                        {
                            lRangesToDelLater.Add(lRange);
                        }
                    }
                    // delete all trimmed paragraphs
                    for (int i = 0; i < lRangesToDelLater.Count; i++)
                    {
                        // Ranges are deleted in the order collected, which is from the end of the
                        // document backward.
                        RichEditDocumentServerForTrim.Document.Delete(lRangesToDelLater[i]);
                    }
                    // return trimmed rtf
                    return RichEditDocumentServerForTrim.RtfText;
                }
                else
                {
                    return aRTF;
                }
            }
            catch (Exception e)
            {
                // On failure the original RTF is returned, so callers always receive usable text.
                aEnvironment.Log(ErrorLogLevel.Info, nameof(PrintingStaticMethods) + ".TrimRtf", "Error while trimming rtf.", e);
                return aRTF;
            }
        }


        /// <summary>
        /// Creates a rtf-text with given text and font-settings.
        /// </summary>
        /// <param name="aText">The text which will be formatted.</param>
        /// <param name="aFont">The font settings.</param>
        /// <returns>The rtf-string</returns>
        public static string CreateRtfTextFromTextString(CurrentUserEnvironment aEnvironment, string aText, Font aFont)
        {
            try
            {
                if (RichEditDocumentServerForTrim is not null)
                {
                    // The text is loaded first and the default character properties are set
                    // afterwards, using the values of aFont.
                    RichEditDocumentServerForTrim.Text = aText; // Set text
                    RichEditDocumentServerForTrim.Document.DefaultCharacterProperties.FontName = aFont.OriginalFontName;
                    RichEditDocumentServerForTrim.Document.DefaultCharacterProperties.FontSize = aFont.Size;
                    RichEditDocumentServerForTrim.Document.DefaultCharacterProperties.Italic = aFont.Italic;
                    RichEditDocumentServerForTrim.Document.DefaultCharacterProperties.Bold = aFont.Bold;
                    // .NET's bool underline and strikeout flags are mapped to a single line or to
                    // none.
                    RichEditDocumentServerForTrim.Document.DefaultCharacterProperties.Underline = aFont.Underline ? UnderlineType.Single : UnderlineType.None;
                    RichEditDocumentServerForTrim.Document.DefaultCharacterProperties.Strikeout = aFont.Strikeout ? StrikeoutType.Single : StrikeoutType.None;

                    // return rtf
                    return RichEditDocumentServerForTrim.RtfText;
                }
                else
                {
                    // Without a server the plain text is returned, not RTF. A null aFont throws
                    // above and also ends with the plain text, returned from the catch.
                    return aText;
                }
            }
            catch (Exception e)
            {
                aEnvironment.Log(ErrorLogLevel.Info, nameof(PrintingStaticMethods) + ".CreateRtfTextFromTextString", "Error while formatting rtf.", e);
                return aText;
            }
        }

        /// <summary>
        /// Create the document number complete or as string only
        /// </summary>
        /// <param name="aEnvironment"></param>
        /// <param name="aReport"></param>
        /// <param name="aAgenda"></param>
        /// <param name="aReportCollection"></param>
        public static string GetDocumentNumberStringForEmail(CurrentUserEnvironment aEnvironment, Report aReport, Report aPredecessor, Project aProject, ReportCollection aReportCollection, Agenda aAgenda = null)
        {
            try
            {
                // A document number is produced only when the report has a non-blank
                // DocumentNumber and a project is given; otherwise the result is an empty string.
                if (!string.IsNullOrWhiteSpace(aReport.DocumentNumber) && aProject != null)
                {
                    // The formatting is delegated to the report's FileNameFromDocumentNumber.
                    return aReport.FileNameFromDocumentNumber(aProject, aPredecessor, aReportCollection, aAgenda);
                }
                else
                {
                    return "";
                }
            }
            catch (Exception e)
            {
                aEnvironment.Log(ErrorLogLevel.Info, nameof(PrintingStaticMethods) + ".GetDocumentNumberStringForEmail()", "Error getting the DocumentNumber: ProjectId: " + aProject.ProjectID, e);
            }
            // After a logged failure the result is an empty string, the same as when no number is
            // available.
            return "";
        }
    }
}

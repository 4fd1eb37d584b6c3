/*
 * Merges a list of PDF files into one, optionally stamps each file's pages with a text label
 * centered at the top, then writes document metadata and saves. The first file is loaded into a
 * single processor, and each further file is appended to it. After each load, the newly added
 * pages are stamped with the stamp string whose index matches that file's position. A page counter
 * and a stamp index persist across files, so each stamp pass touches only the pages added since
 * the previous one. PrepareGraphics aligns the drawing space with the page's displayed orientation
 * before each stamp is measured and placed, and any exception is logged and rethrown.
 */
using DevExpress.Pdf;

using Gartetix.GartetixX.Caches;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Message;

using System.Drawing;

namespace Gartetix.GartetixX.Tools;

public static class PdfTools
{
    /// <summary>
    /// aMetaData is read by index 0 to 5, so it needs at least six entries; a shorter array throws,
    /// and the catch logs and rethrows it. An empty aFilenames list returns without saving
    /// anything.
    /// </summary>
    public static void StampAndMergeDocuments(string aSavePath, List<string> aFilenames, List<string> aStampstrings, bool aPrintAnnotation, bool aUseMessageProgress, string[] aMetaData)
    {
        try
        {
            if (aFilenames.Any())
            {
                using (var processor = new PdfDocumentProcessor())
                {
                    processor.LoadDocument(aFilenames[0]);

                    // lFirstPageCount is the index of the next unstamped page and lLastPageCount
                    // the page total so far; together they bound the pages added by the latest
                    // load or append.
                    var lFirstPageCount = 0;
                    var lLastPageCount = processor.Document.Pages.Count();

                    // Index into aStampstrings, advanced once per file that gets a stamp pass, so
                    // string n belongs to file n.
                    var lStampstringsLoop = 0;

                    const float lStampXOffset = 10F;
                    const float lStampYOffset = 2F;
                    var lFont = CacheManager.CheckFontCache("Arial", 12F, false, false, false, false, 1);


                    using (var lBackgroundBrush = new SolidBrush(Color.Yellow))
                    {
                        using (var lFontBrush = new SolidBrush(Color.Red))
                        {
                            // Once this is false it stays false for every later file, because
                            // aPrintAnnotation never changes and lStampstringsLoop only grows
                            // inside the branch.
                            if (aPrintAnnotation && aStampstrings.Count > lStampstringsLoop)
                            {
                                for (; lFirstPageCount < lLastPageCount; lFirstPageCount++)
                                {
                                    if (string.IsNullOrWhiteSpace(aStampstrings[lStampstringsLoop]))
                                    {
                                        // A null or blank stamp string leaves this file unstamped:
                                        // jumping the counter to the end skips its remaining
                                        // pages, so the next file starts at its own first page.
                                        lFirstPageCount = lLastPageCount;
                                        break;
                                    }

                                    var page = processor.Document.Pages[lFirstPageCount];
                                    using (var graphics = processor.CreateGraphics())
                                    {
                                        var pageSize = PrepareGraphics(page, graphics);
                                        var lLayoutSize = graphics.MeasureString(aStampstrings[lStampstringsLoop], lFont, PdfStringFormat.GenericDefault, 72, 72);
                                        // Centers the text in the displayed page width; for a
                                        // 612-point-wide page and text 100 points wide, lX is 256.
                                        var lX = pageSize.Width / 2 - lLayoutSize.Width / 2;
                                        var lY = lStampYOffset;

                                        // Pads the measured box by 10 on each side and 2 above and
                                        // below; continuing the example, the yellow band spans x
                                        // 246 to 366 from y 0, with the text drawn at (256, 2).
                                        lLayoutSize.Width += 2F * lStampXOffset;
                                        lLayoutSize.Height += 2F * lStampYOffset;

                                        var lStampPoint = new PointF(lX, lY);
                                        lStampPoint.X -= lStampXOffset;
                                        lStampPoint.Y -= lStampYOffset;

                                        var lFillRect = new RectangleF(lStampPoint, lLayoutSize);

                                        graphics.FillRectangle(lBackgroundBrush, lFillRect);

                                        _ = graphics.DrawString(aStampstrings[lStampstringsLoop], lFont, lFontBrush, lX, lY);

                                        // The 72 DPI matches the MeasureString call, so graphics
                                        // units map one to one onto page points.
                                        _ = graphics.AddToPageForeground(page, 72, 72);
                                    }
                                }

                                lStampstringsLoop++;
                            }

                            for (var i = 1; i < aFilenames.Count; i++)
                            {
                                _ = processor.AppendDocument(aFilenames[i]);

                                // The new total bounds the loop below, which stamps only the pages
                                // this append added.
                                lLastPageCount = processor.Document.Pages.Count();

                                if (aPrintAnnotation && aStampstrings.Count > lStampstringsLoop)
                                {
                                    for (; lFirstPageCount < lLastPageCount; lFirstPageCount++)
                                    {
                                        if (string.IsNullOrWhiteSpace(aStampstrings[lStampstringsLoop]))
                                        {
                                            lFirstPageCount = lLastPageCount;
                                            break;
                                        }

                                        var page = processor.Document.Pages[lFirstPageCount];
                                        using (var graphics = processor.CreateGraphics())
                                        {
                                            var pageSize = PrepareGraphics(page, graphics);
                                            var lLayoutSize = graphics.MeasureString(aStampstrings[lStampstringsLoop], lFont, PdfStringFormat.GenericDefault, 72, 72);
                                            var lX = pageSize.Width / 2 - lLayoutSize.Width / 2;
                                            var lY = lStampYOffset;

                                            lLayoutSize.Width += 2F * lStampXOffset;
                                            lLayoutSize.Height += 2F * lStampYOffset;

                                            var lStampPoint = new PointF(lX, lY);
                                            lStampPoint.X -= lStampXOffset;
                                            lStampPoint.Y -= lStampYOffset;

                                            var lFillRect = new RectangleF(lStampPoint, lLayoutSize);

                                            graphics.FillRectangle(lBackgroundBrush, lFillRect);

                                            _ = graphics.DrawString(aStampstrings[lStampstringsLoop], lFont, lFontBrush, lX, lY);

                                            _ = graphics.AddToPageForeground(page, 72, 72);
                                        }
                                    }

                                    lStampstringsLoop++;
                                }


                                // Progress steps only for appended files, so the first file
                                // produces no step.
                                if (aUseMessageProgress)
                                {
                                    MessageProgress.Step();
                                }
                            }

                            processor.Document.Creator = aMetaData[0];
                            processor.Document.Producer = aMetaData[1];
                            processor.Document.Author = aMetaData[2];
                            processor.Document.Keywords = aMetaData[3];
                            processor.Document.Subject = aMetaData[4];
                            processor.Document.Title = aMetaData[5];

                            // Reached only if every load, append and stamp succeeded; otherwise
                            // the catch logs and rethrows and no file is written.
                            processor.SaveDocument(aSavePath);
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            ErrorLogger.StaticLogger.Log(ErrorLogLevel.Error, "PdfTools.StampAndMergeDocuments()", "Error while stamping and merging documents", ex);
            throw;
        }
    }

    /// <summary>
    /// Returns the page size as displayed after its Rotate value, and transforms aGraphics so
    /// drawing coordinates follow that displayed orientation.
    /// </summary>
    private static SizeF PrepareGraphics(PdfPage aPage, PdfGraphics aGraphics)
    {
        var lCropBox = aPage.CropBox;
        var lCropBoxWidth = (float)lCropBox.Width;
        var lCropBoxHeight = (float)lCropBox.Height;
        var lRotate = aPage.Rotate;
        switch (lRotate)
        {
            case 90:

                _ = aGraphics.RotateTransform(-90F);
                _ = aGraphics.TranslateTransform(-lCropBoxHeight, 0F);
                // For quarter turns width and height swap: a 612 by 792 crop box with Rotate 90
                // yields 792 by 612, so the stamp centers across the wider displayed width.
                return new SizeF(lCropBoxHeight, lCropBoxWidth);

            case 180:

                _ = aGraphics.RotateTransform(-180F);
                _ = aGraphics.TranslateTransform(-lCropBoxWidth, -lCropBoxHeight);
                return new SizeF(lCropBoxWidth, lCropBoxHeight);

            case 270:

                _ = aGraphics.RotateTransform(-270F);
                _ = aGraphics.TranslateTransform(0, -lCropBoxWidth);
                return new SizeF(lCropBoxHeight, lCropBoxWidth);
        }

        // Rotate 0, and any value other than 90, 180 or 270, leaves the graphics untouched and
        // uses the crop box as is.
        return new SizeF(lCropBoxWidth, lCropBoxHeight);
    }
}

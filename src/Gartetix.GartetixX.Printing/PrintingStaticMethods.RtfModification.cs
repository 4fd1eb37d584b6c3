/*
 * Prepares a report item's rich text for printing and holds shared static state and helpers for
 * the report printing code. ApplyRTFModification runs its steps in a fixed order on the document
 * loaded in the given server: it removes trailing empty paragraphs, optionally justifies all
 * paragraphs, applies the style for completed, historic or new items, forces a changed font size
 * onto every character, and inserts soft hyphens. It then returns the server's RTF.
 * CheckIfChainIsCompleted supplies the completed-status test used in that chain. The other two
 * helpers walk a control tree through panels and table cells, one renaming controls and one
 * finding a page info control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Export;

using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Log;

using Field = DevExpress.XtraRichEdit.API.Native.Field;
using Paragraph = DevExpress.XtraRichEdit.API.Native.Paragraph;

namespace Gartetix.GartetixX.Printing
{ 
  public static partial class PrintingStaticMethods
  {
    public static List<ReportItemDocument> MissingDocuments = null;
    public static int StepsInPrinting_Agenda = 11;
    public static int StepsInPrinting = 17;
    /// <summary>
    /// Both servers are static, so every caller in the process shares these two instances and
    /// whatever document is loaded in them.
    /// </summary>
    public static RichEditDocumentServer RichEditDocumentServerForItems = new RichEditDocumentServer();
    public static RichEditDocumentServer RichEditDocumentServerForTrim = new RichEditDocumentServer();
    public static XtraReport ReportForPreview = null;
    public static XtraReport ReportForPreviewInCollectionManager = null;

    //
    // Methods
    //
    private static string ApplyRTFModification (
      CurrentUserEnvironment aEnvironment ,
      RichEditDocumentServer aServer ,
      ReportItem aRowReportItem ,
      ReportCollectionSetting aSetting ,
      bool aCheckNewItemStyle, 
      int aReportItemId ,
         int aReportId ,
      XRReportReportItemType aReportItemType ,
      PrintType aPrintType ,
      XtraReport aMasterReport ,
    XRControlStyle aStyle_Completed ,
    XRControlStyle aStyle_Historic , out Color? aNewItemStyle_Forecolor, out Color? aNewItemStyle_Backcolor, out bool aNewItemStyle_Bold ,
      out bool aNewItemStyle_Italic , out bool aNewItemStyle_Underline )
    {
        // The out values are set before the try block so they are defined even when a later step
        // fails and the outer catch swallows the exception.
        aNewItemStyle_Forecolor = null;
        aNewItemStyle_Backcolor = null;
        aNewItemStyle_Bold = false;
        aNewItemStyle_Italic = false;
        aNewItemStyle_Underline = false;
        // Each inner step logs a step-specific warning and rethrows, which skips all later steps.
        // This outer catch then logs again with the exception and falls through to return the
        // partly modified RTF, so callers never see an exception from here.
        try
      {

        // Set only when the completed or historic style changes the default font size; the font
        // size step further down then pushes that size onto every character.
        bool lAdaptFontSize = false;

        // ----------------------------------
        // Leerzeichen und Co am Ende löschen
        // ----------------------------------
        try
        {
          // Trailing paragraphs are collected from the end backwards. Collection stops at the
          // first paragraph with non-whitespace text, an image, a shape, or a start or end inside
          // a table cell. Example: paragraphs "A", "", " " give indices 2 and 1, and the loop
          // stops at 0.
          List<DocumentRange> toDelete = new List<DocumentRange>();

            for (int i = aServer.Document.Paragraphs.Count - 1; i >= 0; i--)
            {

                DocumentRange paragraph = aServer.Document.Paragraphs[i].Range;
                string text = aServer.Document.GetText(paragraph);
                var images = aServer.Document.Images.Get(paragraph);
                var shapes = aServer.Document.Shapes.Get(paragraph);

                TableCell top = aServer.Document.Tables.GetTableCell(aServer.Document.Paragraphs[i].Range.Start);
                TableCell bottom = aServer.Document.Tables.GetTableCell(aServer.Document.Paragraphs[i].Range.End);

                if (string.IsNullOrWhiteSpace(text) && !images.Any() && !shapes.Any() && top == null && bottom == null)
                {
                    toDelete.Add(paragraph);
                }
                else
                {
                    break;
                }

            }

            // The list holds the last paragraph first, so each deletion removes text behind the
            // ranges still waiting to be deleted.
            for (int i = 0; i < toDelete.Count; i++)
            {
                aServer.Document.Delete(toDelete[i]);
            }
        }
        catch (Exception)
        {
          aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModification", "Error while applying Trimming Whitespaces. ReportItemID: " + aReportItemId, null);
          throw;
        }

        try
        {
          // The default alignment covers paragraphs without their own setting. Setting each
          // paragraph as well overrides any explicit alignment that came with the RTF.
          if (aSetting != null && aSetting.Font_TextAndHeader_Alignment == Alignment.Justify)
          {
            aServer.Document.DefaultParagraphProperties.Alignment = DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify;
            foreach (Paragraph lParagraph in aServer.Document.Paragraphs)
            {
              lParagraph.Alignment = DevExpress.XtraRichEdit.API.Native.ParagraphAlignment.Justify;
            }
          }
        }
        catch (Exception)
        {
          aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModification", "Error while applying Alignment.Justify. ReportItemID: " + aReportItemId, null);
          throw;
        }




        // Set when the completed style was applied and the setting says new-item styling must not
        // be added to completed items; it blocks the new-item block below.
        bool lTriggerNewStyle = false;
        if (aRowReportItem != null)
        {
          // The completed style takes precedence. The historic style is used only when the item is
          // not completed and is either a HistoryPrevious entry or a ReportItem belonging to a
          // different report than aReportId.
          try
          {
            // Font-Stil anpassen
            if (CheckIfChainIsCompleted(aMasterReport) && aStyle_Completed != null)
            {
              try
              {
                // Only a font size change sets lAdaptFontSize, because explicit run sizes would
                // otherwise hide the new default. Bold, italic and colour are copied as they are.
                if (aStyle_Completed.Font.Size != aServer.Document.DefaultCharacterProperties.FontSize)
                {
                  aServer.Document.DefaultCharacterProperties.FontSize = aStyle_Completed.Font.Size;
                  lAdaptFontSize = true;
                }
                if (aStyle_Completed.Font.Bold != aServer.Document.DefaultCharacterProperties.Bold)
                {
                  aServer.Document.DefaultCharacterProperties.Bold = aStyle_Completed.Font.Bold;
                }
              if (aStyle_Completed.Font.Italic != aServer.Document.DefaultCharacterProperties.Italic)
              {
                aServer.Document.DefaultCharacterProperties.Italic = aStyle_Completed.Font.Italic;
              }
              if (aStyle_Completed.ForeColor != aServer.Document.DefaultCharacterProperties.ForeColor)
              {
                aServer.Document.DefaultCharacterProperties.ForeColor = aStyle_Completed.ForeColor;
              }
              // Underline can only be added here: a style without underline leaves an existing
              // underline alone. A null or None default both become Single.
              if (aStyle_Completed.Font.Underline)
              {
                if (!aServer.Document.DefaultCharacterProperties.Underline.HasValue || 
                ( aServer.Document.DefaultCharacterProperties.Underline.HasValue && (aServer.Document.DefaultCharacterProperties.Underline.Value == DevExpress.XtraRichEdit.API.Native.UnderlineType.None) ) )
                {
                  aServer.Document.DefaultCharacterProperties.Underline = DevExpress.XtraRichEdit.API.Native.UnderlineType.Single;
                }
              }
                if (aSetting != null && !aSetting.ApplyNewStyleToCompleted)
                {
                    lTriggerNewStyle = true;
                }
              } catch (Exception)
              {
                aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModification", "Error while applying Completed Style. ReportItemID: " + aReportItemId, null);
                throw;
              }
            }
            else if (aReportItemType == XRReportReportItemType.HistoryPrevious || 
            (aReportItemType == XRReportReportItemType.ReportItem && aRowReportItem.ReportID != aReportId) )
            {
              // Mirrors the completed branch with the historic style, and it never sets
              // lTriggerNewStyle.
              if (aStyle_Historic != null)
              {
                try
                {
                  if (aStyle_Historic.Font.Size != aServer.Document.DefaultCharacterProperties.FontSize)
                  {
                    aServer.Document.DefaultCharacterProperties.FontSize = aStyle_Historic.Font.Size;
                    lAdaptFontSize = true;
                  }
                  if (aStyle_Historic.Font.Bold != aServer.Document.DefaultCharacterProperties.Bold)
                  {
                    aServer.Document.DefaultCharacterProperties.Bold = aStyle_Historic.Font.Bold;
                  }
                if (aStyle_Historic.Font.Italic != aServer.Document.DefaultCharacterProperties.Italic)
                {
                  aServer.Document.DefaultCharacterProperties.Italic = aStyle_Historic.Font.Italic;
                }
                if (aStyle_Historic.ForeColor != aServer.Document.DefaultCharacterProperties.ForeColor)
                {
                  aServer.Document.DefaultCharacterProperties.ForeColor = aStyle_Historic.ForeColor;
                }
                if (aStyle_Historic.Font.Underline)
                {
                  if (!aServer.Document.DefaultCharacterProperties.Underline.HasValue || 
                  ( aServer.Document.DefaultCharacterProperties.Underline.HasValue && (aServer.Document.DefaultCharacterProperties.Underline.Value == DevExpress.XtraRichEdit.API.Native.UnderlineType.None) ) )
                  {
                    aServer.Document.DefaultCharacterProperties.Underline = DevExpress.XtraRichEdit.API.Native.UnderlineType.Single;
                  }
                }
                } catch (Exception)
                {
                  aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModification", "Error while applying Historic Style. ReportItemID: " + aReportItemId, null);
                  throw;
                }
              }
            }

            // New-item styling needs a setting, the caller's request, a master report, no blocking
            // from the completed branch, and a ReportItem from the current report. A completed
            // item still qualifies when ApplyNewStyleToCompleted is true, and the new style is
            // then written over the completed style.
            if (aSetting != null & aCheckNewItemStyle && aMasterReport != null && lTriggerNewStyle == false && 
            aReportItemType == XRReportReportItemType.ReportItem && 
            aRowReportItem.ReportID == aReportId
            )
            {
              // Style für neue Zeilen anpassen
              try
              {
                // Any usage value not listed leaves both colours untouched. The out parameters
                // mirror exactly what is written into the document defaults, so the caller can
                // reuse the same styling.
                switch (aSetting.Font_NewItemContent_ReportItemFontUsage)
                {
                  case ReportItemFontUsage.Forecolor:
                    aServer.Document.DefaultCharacterProperties.ForeColor = aSetting.Font_NewItemContent_ForeColor;
                    aNewItemStyle_Forecolor = aSetting.Font_NewItemContent_ForeColor;
                    break;
                  case ReportItemFontUsage.Backcolor:
                    aServer.Document.DefaultCharacterProperties.BackColor = aSetting.Font_NewItemContent_BackColor;
                    aNewItemStyle_Backcolor = aSetting.Font_NewItemContent_BackColor;
                    break;
                  case ReportItemFontUsage.Forecolor_And_Backcolor:
                    aServer.Document.DefaultCharacterProperties.ForeColor = aSetting.Font_NewItemContent_ForeColor;
                    aServer.Document.DefaultCharacterProperties.BackColor = aSetting.Font_NewItemContent_BackColor;
                    aNewItemStyle_Forecolor = aSetting.Font_NewItemContent_ForeColor;
                    aNewItemStyle_Backcolor = aSetting.Font_NewItemContent_BackColor;
                    break;
                }
                // Bold, italic and underline can only be switched on here; a false setting keeps
                // whatever the earlier steps produced.
                if (aSetting.Font_NewItemContent_Bold)
                {
                  aServer.Document.DefaultCharacterProperties.Bold = true;
                  aNewItemStyle_Bold = true;
                }
                if (aSetting.Font_NewItemContent_Italic)
                {
                  aServer.Document.DefaultCharacterProperties.Italic = true;
                  aNewItemStyle_Italic = true;
                }
                if (aSetting.Font_NewItemContent_Underline)
                {
                  aServer.Document.DefaultCharacterProperties.Underline = DevExpress.XtraRichEdit.API.Native.UnderlineType.Single;
                  aNewItemStyle_Underline = true;
                }
              } catch (Exception)
              {
                aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModification", "Error while applying New Style. ReportItemID: " + aReportItemId, null);
                throw;
              }
            }
          } catch (Exception)
          {
            aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModification", "Error during style application. ReportItemID: " + aReportItemId, null);
            throw;
          }
        }

        try
        {
          // Schriftgröße anpassen
          if (lAdaptFontSize == true)
          {
            // Changing only the default would not affect runs with their own size. The Begin/End
            // pair applies the new default size across the whole document length in one update.
            CharacterProperties lChar = aServer.Document.BeginUpdateCharacters(0, aServer.Document.Length);
            lChar.FontSize = aServer.Document.DefaultCharacterProperties.FontSize;
            aServer.Document.EndUpdateCharacters(lChar);
          }
        }
        catch (Exception)
        {
          aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModification", "Error during update of FontSizes. ReportItemID: " + aReportItemId, null);
          throw;
        }

        // -----------------------------------------

        if (aPrintType != PrintType.Xlsx || aPrintType == PrintType.Xlsx && CurrentState.Debug_AlwaysHyphenateXlsx)
        {
          #region Apply hyphenation

          // This block runs for every print type except Xlsx, and for Xlsx only when the debug
          // flag forces hyphenation.
          try
          {
            // Hyphenation needs at least two characters of text and an active setting.
            if (aSetting != null && aSetting.HyphenationActive &&
                aServer.Document != null &&
                aServer.Document.Text != null &&
                aServer.Document.Text.Length > 1)
            {
              bool lActiveHyph = false;

              // Every paragraph is checked. A single paragraph with an image, a shape or a table
              // cell at its start or end sets lActiveHyph to false and ends the loop, which
              // disables hyphenation for the whole document.
              for (int i = aServer.Document.Paragraphs.Count - 1; i >= 0; i--)
              {
                DocumentRange paragraph = aServer.Document.Paragraphs[i].Range;
                string text = aServer.Document.GetText(paragraph);
                var images = aServer.Document.Images.Get(paragraph);
                var shapes = aServer.Document.Shapes.Get(paragraph);
                TableCell top = aServer.Document.Tables.GetTableCell(aServer.Document.Paragraphs[i].Range.Start);
                TableCell bottom = aServer.Document.Tables.GetTableCell(aServer.Document.Paragraphs[i].Range.End);

                if (!(images.Any() || shapes.Any() || top != null || bottom != null))
                {
                  lActiveHyph = true;
                }
                else
                {
                  lActiveHyph = false;
                  break;
                }
              }

              if (lActiveHyph)
              {
                // German is the fallback; here aSetting is always non-null, so the print language
                // mapping decides the dictionary.
                Hyphenation.HyphenDictionary lHyphenDictionary = Hyphenation.HyphenDictionary.German;
                if (aSetting != null)
                {
                  lHyphenDictionary = Gartetix.GartetixX.Localization.Hyphenation.GetHyphenDictionaryByPrintLanguageEnum((int) aSetting.PrintLanguage);
                }
                // Bullets and numbering are left out of the plain text, so the text passed to the
                // hyphenator contains only document characters.
                PlainTextDocumentExporterOptions lPlainTextExportOptions = new PlainTextDocumentExporterOptions();
                lPlainTextExportOptions.ExportBulletsAndNumbering = false;
                var lText = aServer.Document.GetText(aServer.Document.Range, lPlainTextExportOptions);
                if (lText == null)
                {
                  lText = "";
                }

                try
                {
                  // Hyperlink texts are removed from the plain text so they are never hyphenated.
                  // Going by descending start keeps the offsets of the hyperlinks still to be
                  // removed valid. The removal starts at the field's own range start and takes the
                  // hyperlink's displayed length.
                  foreach (Hyperlink lHyperlink in aServer.Document.Hyperlinks.OrderByDescending(s => s.Range.Start.ToInt()))
                  {
                    var lHyperlinkField = aServer.Document.Fields.FirstOrDefault(s => (s.ResultRange.Start == lHyperlink.Range.Start &&
                        s.ResultRange.End == lHyperlink.Range.End &&
                        s.ResultRange.Length == lHyperlink.Range.Length));
                    lText = lText.Remove(lHyperlinkField.Range.Start.ToInt(), lHyperlink.Range.Length);
                  }
                }
                catch (Exception)
                {
                  aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModification", "Error while handling Hyperlinks ReportItemID: " + aReportItemId, null);
                  throw;
                }

                // The middle dot is removed, and each CRLF becomes a single space so words on
                // adjacent lines are not merged into one word.
                lText = lText.Replace("·", "").Replace("\r\n", " ");
                int[] lHyphenationPoints = Gartetix.GartetixX.Localization.Hyphenation.GetHyphenationPoints(lText, lHyphenDictionary);
                if (lHyphenationPoints != null)
                {
                  string lHyphChar = '\u00AD'.ToString();
                  int lCountAdd = 0;
                  for (int i = 0; i < lHyphenationPoints.Length; i++)
                  {
                    // A point at or past the current document length is ignored and does not
                    // increase lCountAdd.
                    if (lHyphenationPoints[i] < aServer.Document.Text.Length)
                    {
                      // Maps a plain-text offset to a document position. Add i for the soft
                      // hyphens inserted at earlier points and subtract lCountAdd for earlier
                      // points that were skipped. Example: points [3, 8] with the first one
                      // inserted give 8+1-0 = 9 for the second; if the first was skipped, the
                      // result is 8+1-1 = 8.
                      int lPositionInt = lHyphenationPoints[i] +
                                         i -
                                         lCountAdd;

                      // Where is lazy and captures lPositionInt. As the loop grows the position,
                      // later fields are tested against the already shifted value, so a field
                      // lying just past the original offset can still be counted.
                      IEnumerable<Field> lFieldsBefore = aServer.Document.Fields.Where(s => s.Range.Start.ToInt() < lPositionInt);
                      if (lFieldsBefore != null)
                      {
                        foreach (Field field in lFieldsBefore)
                        {
                          lPositionInt += field.Range.Length;
                        }
                      }

                      // Position 0 and the end are excluded because the check below reads one
                      // character on each side of the insertion point.
                      if (lPositionInt > 0 &&
                          lPositionInt < aServer.Document.Text.Length)
                      {
                        // A hyphen is inserted only when both neighbouring characters are ASCII
                        // letters, digits or underscore. Umlauts, punctuation or spaces on either
                        // side count the point as skipped.
                        DocumentRange range = aServer.Document.CreateRange(lPositionInt - 1, 2);
                        if (Regex.IsMatch(aServer.Document.GetText(range), @"^[a-zA-Z_0-9]+$"))
                        {
                          DocumentPosition position = aServer.Document.CreatePosition(lPositionInt);
                          aServer.Document.InsertText(position, lHyphChar);
                        }
                        else
                          lCountAdd++;
                      }
                      else
                      {
                        lCountAdd++;
                      }
                    }
                  }
                }
                else
                {
                  aEnvironment.Log(ErrorLogLevel.Info, "PrintingStaticMethods.ApplyRTFModification", "HyphenationPoints Null - ReportItemID: " + aReportItemId, null);
                }
              }
            }
          }
          catch (Exception)
          {
            aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModification", "Error while applying hyphenation to rtf. ReportItemID: " + aReportItemId, null);
            throw;
          }

          #endregion

        }

        }
      catch (Exception ex)
      {
          // Only this catch passes the exception object to the log; the step catches above log
          // only their message.
          aEnvironment.Log(ErrorLogLevel.Warning, "PrintingStaticMethods.ApplyRTFModification", "Error during rtf modification. ReportItemID: " + aReportItemId, ex);
      }

      // The text is read from the server after the outer catch, so a failed step still yields the
      // document in its current state.
      return aServer.RtfText;
    }

    /// <summary>
    /// Returns true only when the master report's current row has a status whose type is Completed;
    /// a null report, null row or null status gives false. The row is cast directly, so a current
    /// row that is not a ReportItem throws InvalidCastException.
    /// </summary>
    internal static bool CheckIfChainIsCompleted (
      XtraReport aMasterReport )
    {
      bool isCompleted = false;
      if (aMasterReport != null)
      {
      object currentRow = aMasterReport.GetCurrentRow();
        if (currentRow != null && 
        ((ReportItem) currentRow).ItemStatus != null && 
        ((ReportItem) currentRow).ItemStatus.StatusType == ReportItemStatusType.Completed)
        {
          isCompleted = true;
        }
      }
      return isCompleted;
    }

    /// <summary>
    /// Appends the suffix to every control name, depth-first through panels and table cells. The
    /// exact type comparison means subclasses of XRPanel or XRTable are renamed but their children
    /// are not. Calling it twice appends the suffix twice.
    /// </summary>
    internal static void SetSuffixForXRControls (
      XRControlCollection aControls , string aSuffix )
    {
      foreach (XRControl xRControl in aControls)
      {
        xRControl.Name += aSuffix;
        if (xRControl.GetType() == typeof (XRPanel))
        {
          PrintingStaticMethods.SetSuffixForXRControls((xRControl as XRPanel).Controls, aSuffix);
        }
        if (xRControl.GetType() == typeof (XRTable))
        {
          foreach (XRTableRow xRTableRow in (xRControl as XRTable).Rows)
          {
            foreach (XRTableCell xRTableCell in xRTableRow.Cells)
            {
              PrintingStaticMethods.SetSuffixForXRControls(xRTableCell.Controls, aSuffix);
            }
          }
        }
      }
    }

    /// <summary>
    /// Depth-first search that returns the first XRPageInfo in collection order, or null if there
    /// is none. The "is" test also matches subclasses, but only controls whose type is exactly
    /// XRPanel or XRTable are searched inside.
    /// </summary>
    internal static XRControl SearchForXRPageInfo(XRControlCollection aControls) 
{ 
  XRControl result = null;
    foreach (XRControl xRControl in aControls)
    {
        if (xRControl is XRPageInfo)
            return xRControl;
        if (xRControl.GetType() == typeof(XRPanel))
        {
            result = PrintingStaticMethods.SearchForXRPageInfo((xRControl as XRPanel).Controls);
            if (result != null)
            {
                return result;
            }
        }
        if (xRControl.GetType() == typeof(XRTable))
        {
            foreach (XRTableRow xRTableRow in (xRControl as XRTable).Rows)
                foreach (XRTableCell xRTableCell in xRTableRow.Cells)
                {
                    result = PrintingStaticMethods.SearchForXRPageInfo(xRTableCell.Controls);
                    if (result != null)
                    {
                        return result;
                    }
                }
        }
    }
  return null;
}

    
    /// <summary>
    /// These options are static, get-only single instances, so any change a caller makes to their
    /// properties affects every later export that uses them. PDF export turns editing fields into
    /// AcroForm fields and uses medium JPEG image quality.
    /// </summary>
    public static PdfExportOptions DefaultPdfExportOptions { get; } = new PdfExportOptions()
    {
        ExportEditingFieldsToAcroForms = true,
        ImageQuality = PdfJpegImageQuality.Medium
    };
    public static RtfExportOptions DefaultRtfExportOptions { get; } = new RtfExportOptions();
    public static XlsxExportOptions DefaultXlsxExportOptions { get; } = new XlsxExportOptions();
    public static HtmlExportOptions DefaultHtmlExportOptions { get; } = new HtmlExportOptions();
  }
}

/*
 * Tests that build each part of a meeting report (cover, header, core data, image, participants,
 * chapter, text blocks, footer, item header and item) from the test database's report 2. Each part
 * is exported to PDF and checked by its extracted text, or by the number of embedded images
 * counted with the pdfimages tool. Several tests first change rows or template XML with SQL and
 * then check the builder's failure message or its fallback output. The window tests start a
 * background task that polls Application.OpenForms, then drives the window through Invoke while
 * the test thread blocks in the dialog call. Every test passes the same static environment and
 * licence objects.
 */
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraReports.UI;

using Gartetix.GartetixX.Data;

using System.Windows.Forms;

using Xunit;

namespace Gartetix.GartetixX.Printing.Tests;

public class ReportPartsTests
{
    /// <summary>
    /// One environment instance for the whole class; every builder and sub-report constructor below
    /// receives it unchanged.
    /// </summary>
    private static readonly CurrentUserEnvironment _environment = new CurrentUserEnvironment();
    /// <summary>
    /// A default-constructed licence; with it the footer assertions expect the unlicensed-copy
    /// text.
    /// </summary>
    private static readonly LicenceCoreData _licence = new LicenceCoreData();

    /// <summary>
    /// Writes the part to "&lt;aName&gt;.pdf" in a temp folder from TestFiles, using the shared
    /// default PDF options, and returns the full path for the text and image helpers.
    /// </summary>
    private static string Export(XtraReport aReport, string aName)
    {
        var lPath = Path.Combine(TestFiles.CreateTempFolder(), aName + ".pdf");
        aReport.ExportToPdf(lPath, PrintingStaticMethods.DefaultPdfExportOptions);
        return lPath;
    }

    /// <summary>
    /// Counts embedded pictures by running "pdfimages -list" and reading its table from standard
    /// output; standard shell execution is turned off because output redirection needs it.
    /// </summary>
    private static int CountImages(string aPdf)
    {
        using (var lProcess = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdfimages", $"-list \"{aPdf}\"") { RedirectStandardOutput = true, UseShellExecute = false }))
        {
            // Counts rows whose third whitespace-separated column is exactly "image": a row such
            // as "1 0 image 400 300 rgb" counts, the header (whose third column is "type") and
            // smask rows do not. ElementAtOrDefault gives null on short lines, such as the empty
            // one after the final newline, so those never match.
            return lProcess.StandardOutput.ReadToEnd().Split('\n').Count(l => l.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).ElementAtOrDefault(2) == "image");
        }
    }

    /// <summary>
    /// Collapses every whitespace run, line breaks included, to one space, so a phrase the PDF
    /// splits across lines still matches: "Page:\n1 / 1" becomes "Page: 1 / 1".
    /// </summary>
    private static string Text(string aPdf) => System.Text.RegularExpressions.Regex.Replace(TestFiles.GetPdfText(aPdf), @"\s+", " ");

    /// <summary>
    /// Checks each part on its own, in any order, and stops at the first part that is missing.
    /// </summary>
    private static void AssertContainsAll(string aText, params string[] aParts)
    {
        foreach (var lPart in aParts)
        {
            Assert.Contains(lPart, aText);
        }
    }

    /// <summary>
    /// Calls every builder for report 2 and item 4 and checks both the success flag and the printed
    /// content of each part against the seeded test data.
    /// </summary>
    [Fact]
    public void PrepareMethods_CreateEachPartOfTheProtocolViewWithTheReportsData()
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);
            var lCollection = lReport.ReportCollection;
            var lSetting = lCollection.ReportCollectionSetting;
            var lProject = lCollection.Folder.Project;
            var lItem = lContext.ReportItems.First(s => s.ReportItemID == 4);

            // The combined builder returns a list, and the types checked further down pin its
            // order: page header, core data, image. The same header and core data are also built
            // by the separate builders, so their output is compared with the same expected texts.
            Assert.True(XControllerXtraReportLoad.PrepareCoreDataAndHeaderXtraReports(_environment, _licence, lContext, false, lReport, lCollection, lSetting, lProject, out var lCover, out _));
            Assert.True(XControllerXtraReportLoad.PrepareHeaderXtraReport(_environment, _licence, lContext, false, lReport, lCollection, lSetting, lProject, out var lHeader, out _, true));
            // This list holds the core data part at index 0 and the image part at index 1; both
            // indexes are used below.
            Assert.True(XControllerXtraReportLoad.PrepareCoreDataXtraReports(_environment, lContext, false, lReport, lCollection, lSetting, lProject, out var lCoreData, out _));
            Assert.True(XControllerXtraReportLoad.PrepareParticipantXtraReport(_environment, lContext, lReport.ParticipantMailingItems.ToList(), lSetting, out var lParticipants, out _, true));
            Assert.True(XControllerXtraReportLoad.PrepareChapterXtraReport(_environment, lContext, 2, lSetting, out var lChapter, out _, true));
            Assert.True(XControllerXtraReportLoad.PrepareTextblockAreaXtraReport(_environment, lContext, lReport, TextblockPosition.AtBeginning, lSetting, true, out var lTextBlocks, out _));
            Assert.True(XControllerXtraReportLoad.PrepareFooterXtraReports(_environment, _licence, lContext, lReport, lSetting, lProject, null, false, out var lFooter, out _));
            Assert.True(XControllerXtraReportLoad.PrepareReportItemHeaderXtraReport(_environment, lContext, lSetting, out var lItemHeader, out _, true));
            // This is the only builder whose message is checked here; on success it must be the
            // empty string, not null.
            Assert.True(XControllerXtraReportLoad.PrepareReportItemXtraReport(_environment, lContext, lItem, lReport, lSetting, false, out var lItemPart, out var lMessage, true));
            Assert.Equal(string.Empty, lMessage);

            Assert.Equal(new[] { typeof(SubReport_PageHeader), typeof(SubReport_ReportCoreData), typeof(SubReport_ReportImage) }, lCover.Select(s => s.GetType()));
            // Both header instances must print the same texts. Each part is exported on its own,
            // so its page counter reads one of one.
            foreach (var lPageHeader in new[] { lCover[0], lHeader })
            {
                AssertContainsAll(Text(Export(lPageHeader, "header")), "RIV Office building Riverside", "002 / 18/03/2024", "Jour fixe planning: Planning meeting 2", "Page: 1 / 1");
            }
            foreach (var lCore in new[] { lCover[1], lCoreData[0] })
            {
                // The meeting date is formatted with the current culture's short date pattern, so
                // the expectation follows whatever culture the test runs under.
                AssertContainsAll(Text(Export(lCore, "core")), "Minutes of meeting", "Project:", "Office building Riverside", "Client:", "City Estates Ltd",
                    "Author:", "Berger Architects", "Anna Berger", "Minutes no.:", "002", "Planning meeting 2", new DateTime(2024, 3, 18).ToString("d"), "09:00", "11:00", "Document:", "2024-017-002");
            }
            var lImage = Export(lCoreData[1], "image");
            Assert.Contains("Riverside planning meetings", Text(lImage));
            // The image part must embed exactly one picture.
            Assert.Equal(1, CountImages(lImage));

            var lParticipantsPdf = Export(lParticipants, "participants");
            AssertContainsAll(Text(lParticipantsPdf), "Participants", "Mr John Miller", "Ms Anna Berger", "Mr Peter Novak", "Ms Lisa Wong", "Nord Construction GmbH", "Substituted by: TH");
            // The participant table must embed sixteen pictures in total.
            Assert.Equal(4 * 4, CountImages(lParticipantsPdf));

            AssertContainsAll(Text(Export(lChapter, "chapter")), "1.1", "Schedule");
            Assert.Contains("Meeting 002 of project Office building Riverside on 18/03/2024.", Text(Export(lTextBlocks, "textblocks")));
            // Single() also asserts that the footer builder returned exactly one part.
            AssertContainsAll(Text(Export(lFooter.Single(), "footer")), "GARTETIX X Licence: Unlicensed copy", "2024-017-002", "Page: 1 / 1");

            // The cast requires the item header to be a SubReport_ReportItemChains; its column
            // titles are compared as the values of its TableRowHeaderTexts collection.
            Assert.Equal(new[] { "Version", "Item", "Resp.", "Involved", "Due date" }, ((SubReport_ReportItemChains)lItemHeader).TableRowHeaderTexts.Values);
            // The item part must show its number, title, status, content, the involved people with
            // their due and completed dates, the image caption and the attribute values.
            AssertContainsAll(Text(Export(lItemPart, "item")), "001.01", "Construction schedule", "In progress", "Schedule updated: start of works on 2 April.",
                "Mr Peter Novak", "Due: " + new DateTime(2024, 4, 2).ToString("d"), "Ms Anna Berger",
                "Completed: " + new DateTime(2024, 3, 27).ToString("d"), "Schedule chart", "Cost estimate: 12,500 EUR", "Priority High");
        }
    }

    /// <summary>
    /// Each row breaks one template with SQL before the context is opened. The matching builder
    /// must then return false with the localized message whose resource key ends in the given
    /// suffix. The last row stores an unclosed root element as the participants template and
    /// expects the "Unknown" message.
    /// </summary>
    [Theory]
    [InlineData("UPDATE ReportCollectionSettings SET TemplateReportCoreDataID = NULL", "core", "TemplateCore")]
    [InlineData("UPDATE ReportCollectionSettings SET TemplateParticipantsID = NULL", "participants", "TemplateParticipants")]
    [InlineData("UPDATE ReportCollectionSettings SET TemplateChapterID = NULL, TemplateReportItemChainsID = NULL", "chapter", "TemplateChapter")]
    [InlineData("DELETE FROM TemplateInvolved", "item", "TemplateReportItem")]
    [InlineData("UPDATE TemplateParticipants SET TemplateXML = '<XtraReport>'", "participants", "Unknown")]
    public void PrepareMethods_WithoutTheirTemplate_FailWithTheTemplatesMessage(string aSql, string aPart, string aMessage)
    {
        var lDatabase = new TestDatabase();
        // The SQL runs before OpenEntities, so the context loads the changed rows.
        lDatabase.Execute(aSql);
        using (var lContext = lDatabase.OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);
            var lSetting = lReport.ReportCollection.ReportCollectionSetting;
            string lMessage;
            bool lSuccess;
            // Any part name other than core, participants or chapter falls through to the item
            // builder; the row that deletes all involved templates relies on this.
            switch (aPart)
            {
                case "core":
                    lSuccess = XControllerXtraReportLoad.PrepareCoreDataXtraReports(_environment, lContext, false, lReport, lReport.ReportCollection, lSetting, lReport.ReportCollection.Folder.Project, out _, out lMessage);
                    break;
                case "participants":
                    lSuccess = XControllerXtraReportLoad.PrepareParticipantXtraReport(_environment, lContext, lReport.ParticipantMailingItems.ToList(), lSetting, out _, out lMessage);
                    break;
                case "chapter":
                    lSuccess = XControllerXtraReportLoad.PrepareChapterXtraReport(_environment, lContext, 2, lSetting, out _, out lMessage, true);
                    break;
                default:
                    lSuccess = XControllerXtraReportLoad.PrepareReportItemXtraReport(_environment, lContext, lContext.ReportItems.First(s => s.ReportItemID == 4), lReport, lSetting, false, out _, out lMessage, true);
                    break;
            }

            Assert.False(lSuccess);
            // The expected text is read from the error resource manager, so the test does not
            // depend on the UI language.
            Assert.Equal(Localization.ProLocalization.resManError.GetString("Status_ReportCollectionSettingTemplateRefresh_" + aMessage), lMessage);
        }
    }

    /// <summary>
    /// Constructs three sub-reports directly instead of through the controller, with a null or
    /// omitted setting argument where the constructor allows it, and checks that each still
    /// prepares and prints report 2's data.
    /// </summary>
    [Theory]
    [InlineData("core", "Client: City Estates Ltd")]
    [InlineData("textblocks", "Meeting 002 of project Office building Riverside")]
    [InlineData("header", "Riverside planning meetings")]
    public void Parts_WithoutTheOptionalSetting_PrintTheReportsData(string aPart, string aExpected)
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);
            var lCollection = lReport.ReportCollection;
            XtraReport lPart;
            bool lPrepared;
            switch (aPart)
            {
                case "core":
                    // The core data part takes the collection setting's core data template
                    // straight from the entity and uses PrintType.Print.
                    var lCore = new SubReport_ReportCoreData(_environment, lCollection.ReportCollectionSetting.TemplateReportCoreData, lReport, PrintType.Print);
                    lPrepared = lCore.PrepareSubReport(lContext, out _);
                    lPart = lCore;
                    break;
                case "textblocks":
                    var lTextBlocks = new SubReport_TextblockArea(_environment, lReport, TextblockPosition.AtBeginning, false);
                    lPrepared = lTextBlocks.PrepareSubReport(lContext, out _);
                    lPart = lTextBlocks;
                    break;
                default:
                    // The header case expects the caption that the image part printed in the first
                    // test, so the header built this way includes that image.
                    var lHeader = new SubReport_PageHeader(_environment, _licence, null, 1760, 254, lReport, lCollection, lCollection.Folder.Project, false);
                    lPrepared = lHeader.PrepareSubReport(lContext, out _);
                    lPart = lHeader;
                    break;
            }

            Assert.True(lPrepared);
            Assert.Contains(aExpected, Text(Export(lPart, aPart)));
        }
    }

    /// <summary>
    /// Cuts either the header/footer detail band or the page footer band out of the shared
    /// header/footer template. Both builders must still succeed: the header prints the project line
    /// without licence text, and the footer still prints the licence and the document number.
    /// </summary>
    [Theory]
    [InlineData("<DetailReportBand Name=\"DetailReportHeaderFooter\" Level=\"0\" />")]
    [InlineData("<PageFooterBand Name=\"PageFooter\" HeightF=\"60\">")]
    public void PrepareHeaderAndFooter_WithATemplateWithoutTheBand_TakeTheirOwnBandsOfTheTemplate(string aBandStart)
    {
        var lDatabase = new TestDatabase();
        // the band (up to its end) is cut out of the header/footer template
        var lBandEnd = aBandStart.EndsWith("/>") ? aBandStart : "</PageFooterBand>";
        // substr and instr count from 1. The update keeps the text before the start tag and the
        // text after the end tag: if the band starts at 100 and its end tag starts at 180,
        // characters 1 to 99 and everything from 180 plus the end tag's length onward are kept.
        lDatabase.Execute($"UPDATE TemplateHeaderFooter SET TemplateXML = substr(TemplateXML, 1, instr(TemplateXML, '{aBandStart}') - 1) || substr(TemplateXML, instr(TemplateXML, '{lBandEnd}') + {lBandEnd.Length})");
        using (var lContext = lDatabase.OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);
            var lSetting = lReport.ReportCollection.ReportCollectionSetting;
            var lProject = lReport.ReportCollection.Folder.Project;
            // Confirms the band is really gone before the builders run, so a silent no-op update
            // cannot pass the test.
            Assert.DoesNotContain(aBandStart, lSetting.TemplateHeaderFooter.TemplateXML);

            Assert.True(XControllerXtraReportLoad.PrepareHeaderXtraReport(_environment, _licence, lContext, false, lReport, lReport.ReportCollection, lSetting, lProject, out var lHeader, out _, true));
            Assert.True(XControllerXtraReportLoad.PrepareFooterXtraReports(_environment, _licence, lContext, lReport, lSetting, lProject, null, false, out var lFooter, out _));

            var lHeaderText = Text(Export(lHeader, "header"));
            Assert.Contains("RIV Office building Riverside", lHeaderText);
            Assert.DoesNotContain("Licence", lHeaderText);
            AssertContainsAll(Text(Export(lFooter.Single(), "footer")), "GARTETIX X Licence: Unlicensed copy", "2024-017-002");
        }
    }

    /// <summary>
    /// Report 2 has text blocks at the end but none before the items; the builder succeeds in both
    /// cases and only reports emptiness through SubReportIsEmpty.
    /// </summary>
    [Theory]
    [InlineData(TextblockPosition.AtTheEnd, false)]
    [InlineData(TextblockPosition.BeforeItems, true)]
    public void PrepareTextblockAreaXtraReport_MarksAnAreaWithoutTextBlocksEmpty(TextblockPosition aPosition, bool aEmpty)
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);

            Assert.True(XControllerXtraReportLoad.PrepareTextblockAreaXtraReport(_environment, lContext, lReport, aPosition, lReport.ReportCollection.ReportCollectionSetting, false, out var lPart, out _));

            Assert.Equal(aEmpty, ((SubReport_TextblockArea)lPart).SubReportIsEmpty);
        }
    }

    /// <summary>
    /// Sets the alignment and left padding of the collection's header image row 1, then checks
    /// where the single picture box lands in the Detail band. Five millimetres of padding with
    /// alignment 0 gives X 50, ten units per millimetre; alignment 1 with no padding gives 680
    /// instead.
    /// </summary>
    [Theory]
    [InlineData("image", 0, 5, 50)]
    [InlineData("agenda", 0, 5, 50)]
    [InlineData("agenda", 1, 0, 680)]
    public void HeaderImages_StandWhereTheirAlignmentAndPaddingInMillimetresPutThem(string aPart, int aAlignment, int aPaddingLeftInMM, float aExpectedX)
    {
        var lDatabase = new TestDatabase();
        // the collection's header image is 40 mm wide
        lDatabase.Execute($"UPDATE ReportCollectionHeaderFooterImages SET HorizontalAlignment = {aAlignment}, ImagePaddingLeftPrintInMM = {aPaddingLeftInMM} WHERE ReportCollectionHeaderFooterImageID = 1");
        using (var lContext = lDatabase.OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);
            var lCollection = lReport.ReportCollection;
            XtraReport lPart;
            // The standalone image part and the agenda preview header receive the same two size
            // arguments, so one expected X applies to both.
            if (aPart == "image")
            {
                var lImage = new SubReport_ReportImage(_environment, 1760, 254, lCollection.ReportCollectionID, lCollection.Folder.ProjectID, HeaderOrFooter.Header, lCollection.ReportCollectionSetting);
                Assert.True(lImage.PrepareSubReport(lContext, out _));
                lPart = lImage;
            }
            else
            {
                var lHeader = new SubReport_PreviewAgendaHeader(_environment, 1760, 254, lCollection, "Invitation", "18/03/2024", "09:00", "11:00");
                Assert.True(lHeader.PreparePreview(lContext, out _));
                lPart = lHeader;
            }

            // Each part must embed exactly one picture.
            Assert.Equal(1, CountImages(Export(lPart, aPart)));

            // Single() fails unless the Detail band holds exactly one picture box. Its X is
            // compared after rounding both values to one decimal place.
            Assert.Equal(aExpectedX, lPart.Bands[BandKind.Detail].Controls.OfType<XRPictureBox>().Single().LocationF.X, 1);
        }
    }

    /// <summary>
    /// The footer receives the explicit page pair (3, 7) in both cases. Only in protocol view mode
    /// are those numbers printed; otherwise the exported part counts its own single page.
    /// </summary>
    [Theory]
    [InlineData(true, "Page: 3 / 7")]
    [InlineData(false, "Page: 1 / 1")]
    public void PrepareFooterXtraReports_InProtocolViewMode_PrintsTheGivenPageNumbers(bool aProtocolView, string aPageText)
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);
            var lSetting = lReport.ReportCollection.ReportCollectionSetting;

            Assert.True(XControllerXtraReportLoad.PrepareFooterXtraReports(_environment, _licence, lContext, lReport, lSetting, lReport.ReportCollection.Folder.Project, Tuple.Create(3, 7), aProtocolView, out var lParts, out _));

            Assert.Contains(aPageText, Text(Export(lParts.Single(), "footer")));
        }
    }

    /// <summary>
    /// Clears the meeting place of report 2. The "Place:" label must print either way. A line that
    /// is exactly the marker must appear only when empty areas are printed.
    /// </summary>
    [Theory]
    [InlineData(true, "§!Empty|Empty|Empty!§")]
    [InlineData(false, null)]
    public void PrepareCoreDataXtraReports_WithEmptyAreas_MarksTheEmptyFields(bool aPrintEmptyAreas, string aMarker)
    {
        var lDatabase = new TestDatabase();
        lDatabase.Execute("UPDATE Reports SET MeetingPlace = NULL WHERE ReportID = 2");
        using (var lContext = lDatabase.OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);
            var lCollection = lReport.ReportCollection;

            Assert.True(XControllerXtraReportLoad.PrepareCoreDataXtraReports(_environment, lContext, aPrintEmptyAreas, lReport, lCollection, lCollection.ReportCollectionSetting, lCollection.Folder.Project, out var lParts, out _));

            // Splits the raw PDF text by line, without collapsing whitespace, so Contains compares
            // whole lines. For the null marker, Contains is false because Split never yields null,
            // which matches the expected false.
            var lLines = TestFiles.GetPdfText(Export(lParts[0], "core")).Split('\n');
            Assert.Contains("Place:", lLines);
            Assert.Equal(aMarker != null, lLines.Contains(aMarker));
        }
    }

    /// <summary>
    /// Builds the agenda preview header from agenda 1, with explicit date and time strings, and
    /// expects status NoError, its headline, project lines, collection line and appointment line,
    /// and one picture.
    /// </summary>
    [Fact]
    public void PreparePreview_RendersTheAgendaHeaderWithHeadlineDateAndTimes()
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lAgenda = lContext.Agendas.First(s => s.AgendaID == 1);
            var lHeader = new SubReport_PreviewAgendaHeader(_environment, 1760, 254, lAgenda.ReportCollection, lAgenda.AgendaHeadline, "18/03/2024", "09:00", "11:00");

            Assert.True(lHeader.PreparePreview(lContext, out var lStatus));
            Assert.Equal(Status_PrintEngine.NoError, lStatus);
            var lPdf = Export(lHeader, "agenda");

            AssertContainsAll(Text(lPdf), "Invitation to planning meeting 2", "Project: RIV Office building Riverside", "Project no.: 2024-017",
                "JF Jour fixe planning", "Appointment: 18/03/2024, Time: from 09:00 until 11:00");
            Assert.Equal(1, CountImages(lPdf));
        }
    }

    [Fact]
    public void MeasureStringForPrint_InPixels_WrapsAtTheGivenWidth()
    {
        // The test needs this font installed for the measured widths to be meaningful.
        var lFont = new System.Drawing.Font("DejaVu Sans", 10F);

        // Both strings must measure the same height at 400 pixels, so the longer text fits on one
        // line at that width.
        Assert.Equal(PrintingStaticMethods.MeasureStringForPrint(_environment, "Fire", lFont, ReportUnit.Pixels, 400).Height,
            PrintingStaticMethods.MeasureStringForPrint(_environment, "Fire protection concept", lFont, ReportUnit.Pixels, 400).Height);
    }

    /// <summary>
    /// Puts a core data part into the static preview slot. The background task waits for the ribbon
    /// window, reads its first control's text and closes it. Afterwards the preview slot must be
    /// cleared and the part disposed.
    /// </summary>
    [Fact]
    public void ShowPreviewToolDialog_ShowsReportForPreviewAndReleasesItWhenTheUserClosesTheWindow()
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);
            var lCollection = lReport.ReportCollection;
            Assert.True(XControllerXtraReportLoad.PrepareCoreDataXtraReports(_environment, lContext, false, lReport, lCollection, lCollection.ReportCollectionSetting, lCollection.Folder.Project, out var lParts, out _));
            var lDisposed = false;
            // The handler is attached before the dialog opens, so a disposal during closing is
            // recorded.
            lParts[0].Disposed += (s, e) => lDisposed = true;
            PrintingStaticMethods.ReportForPreview = lParts[0];
            string lShown = null;
            var lUser = Task.Run(() =>
            {
                var lWindow = WaitForForm<RibbonForm>();
                // The control text is read and the window closed on the window's own thread
                // through Invoke, since the task runs on a pool thread.
                lWindow.Invoke(new Action(() =>
                {
                    lShown = lWindow.Controls[0].Text;
                    lWindow.Close();
                }));
            });

            // The test thread blocks here until the background task closes the window.
            Assert.True(PrintingUiStaticMethods.ShowPreviewToolDialog(null, null, out _));

            // Wait rethrows a failure of the task, such as the TimeoutException from WaitForForm,
            // wrapped in an AggregateException.
            lUser.Wait();
            AssertContainsAll(lShown, "----- 1 / 1 -----", "Minutes of meeting", "Office building Riverside", "Planning meeting 2");
            Assert.Null(PrintingStaticMethods.ReportForPreview);
            Assert.True(lDisposed);
        }
    }

    /// <summary>
    /// Shows a preview window non-modally, then lets the in-use check ask through its message
    /// dialog. Clicking OK must close the preview; Cancel must leave it open and visible.
    /// </summary>
    [Theory]
    [InlineData("buttonOK", false)]
    [InlineData("buttonCancel", true)]
    public void CheckIfPreviewToolIsInUse_AsksAndClosesTheOpenPreview(string aButton, bool aStillOpen)
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);
            Assert.True(XControllerXtraReportLoad.PrepareParticipantXtraReport(_environment, lContext, lReport.ParticipantMailingItems.ToList(), lReport.ReportCollection.ReportCollectionSetting, out var lPart, out _));
            var lTool = new ReportPrintTool(lPart, false);
            var lWindow = lTool.PreviewForm;
            lWindow.Show();
            var lUser = Task.Run(() =>
            {
                var lDialog = WaitForForm<Form>(f => f.Name == "MessageDialog");
                // Find searches child controls recursively, so the button is found wherever it
                // sits in the dialog's layout.
                lDialog.Invoke(new Action(() => ((Button)lDialog.Controls.Find(aButton, true)[0]).PerformClick()));
            });

            PrintingUiStaticMethods.CheckIfPreviewToolIsInUse(lTool);

            lUser.Wait();
            // A closed preview counts as either disposed or hidden.
            Assert.Equal(aStillOpen, !lWindow.IsDisposed && lWindow.Visible);
            // The print tool is disposed by hand because it is not in a using block.
            lTool.Dispose();
        }
    }

    /// <summary>
    /// Polls Application.OpenForms every 100 ms, up to 300 times (about 30 seconds). It returns the
    /// first form of type T that passes the optional filter, has a handle and is visible, and
    /// otherwise throws a TimeoutException that names the type.
    /// </summary>
    private static T WaitForForm<T>(Func<T, bool> aMatch = null) where T : Form
    {
        for (var i = 0; i < 300; i++)
        {
            T lForm = null;
            try
            {
                // Enumerating OpenForms from this thread can throw while the UI thread opens or
                // closes a window; that poll is skipped and retried.
                lForm = Application.OpenForms.OfType<T>().FirstOrDefault(f => aMatch == null || aMatch(f));
            }
            catch (InvalidOperationException)
            {
            }
            if (lForm != null && lForm.IsHandleCreated && lForm.Visible)
            {
                return lForm;
            }
            Thread.Sleep(100);
        }
        throw new TimeoutException("No window of type " + typeof(T).Name);
    }
}

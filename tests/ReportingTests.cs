/*
 * Prints report collection 1 of a fresh sample database and checks the text that comes out. Most
 * tests change rows through SQL, then call Print, which runs
 * PrintingStaticMethods.EngangeGartetixXPrintEngine_ForReporting into a new temp folder and turns
 * the single file written there back into plain text. The other tests build the subreport classes
 * or ReportingComplete directly and read them through Export. Each test creates its own
 * TestDatabase, so the SQL changes of one test never reach another.
 */
using DevExpress.XtraReports.UI;
using DevExpress.XtraRichEdit;

using Gartetix.GartetixX.Data;

using System.IO.Compression;
using System.Windows.Forms;
using System.Xml.Linq;

using Xunit;

namespace Gartetix.GartetixX.Printing.Tests;

public class ReportingTests
{
    [Theory]
    [InlineData(PrintType.PDF)]
    [InlineData(PrintType.RTF)]
    [InlineData(PrintType.Excel)]
    public void ForReporting_PrintsTheItemsPerCollectionAndChapterAndTheTasksPerProject(PrintType aPrintType)
    {
        // Collection 1 with items 4, 5, 7, 41 and 42 and tasks 1, 40 and 41; the same ids run for
        // PDF, RTF and Excel, so every format must keep the order checked below.
        var lStatus = Print(new TestDatabase(), new List<int> { 4, 5, 7, 41, 42 }, new List<int> { 1, 40, 41 }, aPrintType, false, out var lText);

        Assert.Equal(Status_PrintEngine.OK, lStatus);
        // the footer of the collection's header/footer template (S10)
        Assert.Contains("2024-017-", lText);
        // lPosition moves past each match, so the loop checks order as well as presence. "Open" is
        // listed twice: the second one must be found after "Normal", not at the first task's
        // "Open".
        var lPosition = 0;
        foreach (var lExpected in new[] { "Office building Riverside", "Reporting", "Filter one", "Filter two", "Report items",
            "Jour fixe planning", "Schedule", "Construction schedule", "Schedule updated: start of works on 2 April.", "Design", "Facade materials", "Fire protection concept",
            "Site meetings", "Site logistics", "Crane position", "Crane foundation poured on 25 March.", "Safety", "Safety helmets",
            "Tasks", "HAR Harbour warehouse", "Check the loading ramps", "High", "Open", "Lisa Wong", "Ramp 2 is damaged.",
            "RIV Office building Riverside", "Order the site fence", "Peter Novak", "Order site toilets", "Normal", "Open", "Tom Hardy" })
        {
            // Ordinal comparison matches character by character, with no culture rules that could
            // equate different spellings.
            var lFound = lText.IndexOf(lExpected, lPosition, StringComparison.Ordinal);
            Assert.True(lFound >= 0, $"'{lExpected}' missing after position {lPosition} in:\n{lText}");
            lPosition = lFound + lExpected.Length;
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ForReporting_LoadAllItemsHistory_AddsTheEarlierVersionsOfTheChosenItems(bool aLoadAllItemsHistory)
    {
        // Items 4 and 6 with an empty task list, run once without and once with the item history.
        Assert.Equal(Status_PrintEngine.OK, Print(new TestDatabase(), new List<int> { 4, 6 }, new List<int>(), PrintType.PDF, aLoadAllItemsHistory, out var lText));

        Assert.Contains("Schedule updated: start of works on 2 April.", lText);
        // Comparing against the flag checks both ways: with aLoadAllItemsHistory false these texts
        // must be absent, with true they must appear.
        Assert.Equal(aLoadAllItemsHistory, lText.Contains("The general contractor presents the draft schedule."));
        Assert.Equal(aLoadAllItemsHistory, lText.Contains("Apply for the crane permit."));
    }

    [Fact]
    public void ForReporting_PrintOnlyItemsWithChanges_LeavesOutTheUnchangedItems()
    {
        var lDatabase = new TestDatabase();
        // Turns on the filter for changed items and marks item 42 unchanged, so its text must
        // disappear while item 41's text stays.
        lDatabase.Execute("UPDATE ReportCollectionSettings SET PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees = 1; UPDATE ReportItems SET ChangesWereMade = 0 WHERE ReportItemID = 42;");

        Assert.Equal(Status_PrintEngine.OK, Print(lDatabase, new List<int> { 41, 42 }, new List<int>(), PrintType.PDF, false, out var lText));

        Assert.Contains("Crane foundation poured on 25 March.", lText);
        Assert.DoesNotContain("Safety helmets", lText);
    }

    [Fact]
    public void ForReporting_ADeletedItemAloneInItsChapter_IsLeftOut()
    {
        var lDatabase = new TestDatabase();
        // Item 5 is deleted and item 4 is not, so the test expects item 4's text and none of item
        // 5's.
        lDatabase.Execute("UPDATE ReportItems SET IsDeleted = 1 WHERE ReportItemID = 5");

        Assert.Equal(Status_PrintEngine.OK, Print(lDatabase, new List<int> { 4, 5 }, new List<int>(), PrintType.PDF, false, out var lText));

        Assert.Contains("Construction schedule", lText);
        Assert.DoesNotContain("Facade materials", lText);
    }

    [Theory]
    [InlineData("UPDATE ReportCollectionSettings SET TemplateReportCoreDataID = NULL", Status_PrintEngine.Template_Core_Not_Assigned)]
    [InlineData("UPDATE ReportCollectionSettings SET TemplateChapterID = 99", Status_PrintEngine.Task_Template_Chapter_not_Found)]
    [InlineData("UPDATE TemplateReportItemChains SET TemplateXML = ''", Status_PrintEngine.Template_TaskItem_Not_Available)]
    public void ForReporting_MissingTemplate_ReturnsItsStatusAndPrintsNothing(string aSql, Status_PrintEngine aExpected)
    {
        var lDatabase = new TestDatabase();
        lDatabase.Execute(aSql);

        // With a template missing, the test expects the engine to write no file, so Print leaves
        // lText null.
        Assert.Equal(aExpected, Print(lDatabase, new List<int> { 4 }, new List<int> { 1 }, PrintType.PDF, false, out var lText));
        Assert.Null(lText);
    }

    [Fact]
    public void ForReporting_DifferingTemplatesWithoutItemChainTemplate_PrintTheTasks()
    {
        var lDatabase = new TestDatabase();
        List<TemplateXBase> lTemplates;
        // The templates come from setting 1 in their own context, which is disposed before Print
        // opens another one. The item chain template is left out of the list on purpose.
        using (var lContext = lDatabase.OpenEntities())
        {
            var lSetting = lContext.ReportCollectionSettings.First(s => s.ReportCollectionSettingID == 1);
            lTemplates = new List<TemplateXBase> { lSetting.TemplateReportCoreData, lSetting.TemplateParticipants, lSetting.TemplateChapter };
        }

        Assert.Equal(Status_PrintEngine.OK, Print(lDatabase, new List<int> { 4 }, new List<int> { 1 }, PrintType.PDF, false, out var lText, lTemplates));
        Assert.Contains("Order the site fence", lText);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ReportingHeader_WithoutACreatorName_PrintsTheHeaderWithoutTheCreatedByCells(bool aWithSetting)
    {
        var lDatabase = new TestDatabase();
        lDatabase.Execute("UPDATE ReportCollectionSettings SET CreatorName = NULL");
        using (var lContext = lDatabase.OpenEntities())
        {
            var lCollection = lContext.ReportCollections.First(s => s.ReportCollectionID == 1);
            // With aWithSetting false no setting is passed at all, so both the null setting and
            // the setting with a null CreatorName are run.
            var lHeader = new SubReport_ReportingHeader(new[] { "Filter one" }, 1760, 254, lCollection.Folder.Project, aWithSetting ? lCollection.ReportCollectionSetting : null);

            // The subreport must be prepared successfully before it can be exported.
            Assert.True(lHeader.PrepareSubReport(lContext, out _));

            var lText = Export(lHeader);
            Assert.Contains("Office building Riverside", lText);
            Assert.Contains("Filter one", lText);
            Assert.DoesNotContain("CreatedBy", lText);
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PrepareReport_WithoutTheItemOrTheTaskList_PreparesTheOther(bool aWithoutItems)
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lCollection = lContext.ReportCollections.First(s => s.ReportCollectionID == 1);
            var lSetting = lCollection.ReportCollectionSetting;
            // Exactly one of the item list and the task list is null. The other holds item 4 or
            // task 1, and that one's text must still be printed.
            var lReport = new ReportingComplete(new CurrentUserEnvironment(), new LicenceCoreData(),
                new List<TemplateXBase> { lSetting.TemplateReportCoreData, lSetting.TemplateParticipants, lSetting.TemplateChapter, lSetting.TemplateReportItemChains },
                aWithoutItems ? null : lContext.ReportItems.Where(s => s.ReportItemID == 4).ToList(), aWithoutItems ? lContext.TaskItems.Where(s => s.TaskItemID == 1).ToList() : null,
                lCollection, null, new[] { "Filter one" }, false, PrintType.PDF);

            Assert.True(lReport.PrepareReport(lContext, out _));
            // Exported straight from the report's own PDF options, without the engine or a main
            // window.
            var lPdf = Path.Combine(TestFiles.CreateTempFolder(), "Reporting.pdf");
            lReport.ExportToPdf(lPdf, lReport.ExportOptions.Pdf);
            Assert.Contains(aWithoutItems ? "Order the site fence" : "Schedule updated: start of works on 2 April.", TestFiles.GetPdfText(lPdf));
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TaskImages_StandCentredInTheirColumns(bool aWithSetting)
    {
        var lDatabase = new TestDatabase();
        // 20, 100 (wider than its column of 88 mm) and 30 mm wide, two in a row
        lDatabase.Execute("INSERT INTO TaskImages (TaskItemImageID, TaskItemID, BinaryImageID, Code, SortingNumber, ImageNameCustomized, ModifiedImageWidthInMM, ModifiedImageHeightInMM, IsDeleted) VALUES " +
            "(40, 40, 1, 'P-1', 1, 'Ramp 1', 20, 10, 0), (41, 40, 2, 'P-2', 2, 'Ramp 2', 100, 30, 0), (42, 40, 3, 'P-3', 3, 'Ramp 3', 30, 10, 0)");
        using (var lContext = lDatabase.OpenEntities())
        {
            // Width 1760 and offset 0; without the setting the images are laid out with no
            // collection setting.
            var lImages = new SubReport_TaskImages(new CurrentUserEnvironment(), 1760, 0, aWithSetting ? lContext.ReportCollectionSettings.First(s => s.ReportCollectionSettingID == 1) : null);
            Assert.True(lImages.PrepareSubReport(out _));
            // the task item as the master report the images take their row from
            var lDetail = new DetailBand();
            lDetail.Controls.Add(new XRSubreport { ReportSource = lImages });
            var lTaskItem = new XtraReport { DataSource = lContext.TaskItems.Where(s => s.TaskItemID == 40).ToList() };
            lTaskItem.Bands.Add(lDetail);

            // Exporting the master report fills the images subreport from task 40's row; "P-3 Ramp
            // 3" is the third image's code followed by its name.
            Assert.Contains("P-3 Ramp 3", Export(lTaskItem));

            // The X positions are read after the export, so they are the ones laid out for this
            // data: in sorting order 340, 880 and 290 for the images 20, 100 and 30 mm wide.
            var lPictures = lImages.FindControl("xrPanel_TaskItemImages", true).Controls.OfType<XRPictureBox>();
            Assert.Equal(new[] { 340F, 880F, 290F }, lPictures.Select(s => s.LocationF.X));
        }
    }

    [Fact]
    public void TaskProjectFolder_WithoutProjects_PreparesAlsoWithANewPageForEachChapter()
    {
        var lDatabase = new TestDatabase();
        lDatabase.Execute("UPDATE ReportCollectionSettings SET StartNewPageForEachChapter = 1");
        using (var lContext = lDatabase.OpenEntities())
        {
            // The second argument is null, which is the case without projects; together with a new
            // page per chapter, the test only expects preparation to succeed.
            var lFolder = new SubReport_TaskProjectFolder(new CurrentUserEnvironment(), null, 1760, new XRControlStyle(), lContext.ReportCollectionSettings.First(s => s.ReportCollectionSettingID == 1));

            Assert.True(lFolder.PrepareSubReport(out _));
        }
    }

    /// <summary>
    /// Writes the report as PDF into a new temp folder and returns the text pdftotext reads from
    /// it.
    /// </summary>
    private static string Export(XtraReport aReport)
    {
        var lPath = Path.Combine(TestFiles.CreateTempFolder(), "part.pdf");
        aReport.ExportToPdf(lPath, PrintingStaticMethods.DefaultPdfExportOptions);
        return TestFiles.GetPdfText(lPath);
    }

    /// <summary>
    /// aDifferingTemplates is passed to the engine as the named argument. The export goes to a new
    /// temp folder, so any file found there afterwards must come from this call.
    /// </summary>
    private static Status_PrintEngine Print(TestDatabase aDatabase, List<int> aItemIds, List<int> aTaskIds, PrintType aPrintType, bool aLoadAllItemsHistory, out string aText, List<TemplateXBase> aDifferingTemplates = null)
    {
        var lFolder = TestFiles.CreateTempFolder();
        using (var lMainForm = new Form())
        using (var lContext = aDatabase.OpenEntities())
        {
            // the export runs on the application's main window (Application.OpenForms[0])
            lMainForm.Show();
            var lCollection = lContext.ReportCollections.First(s => s.ReportCollectionID == 1);
            var lStatus = PrintingStaticMethods.EngangeGartetixXPrintEngine_ForReporting(new CurrentUserEnvironment(), new LicenceCoreData(), aItemIds, aTaskIds, lCollection, null,
                new[] { "Filter one", "Filter two" }, aPrintType, lFolder, "Reporting", lContext, false, aLoadAllItemsHistory, false, aDifferingTemplates: aDifferingTemplates);
            // The folder is new, so it holds either the engine's one output file or nothing. If it
            // held more than one file, SingleOrDefault would throw.
            var lFile = Directory.GetFiles(lFolder).SingleOrDefault();
            // The extension picks the reader: PDF through pdftotext, RTF through the plain Text of
            // a RichEditDocumentServer. Any other file is opened as an xlsx zip, and the values of
            // all "t" elements in its first worksheet are joined by newlines.
            aText = lFile == null ? null
                : lFile.EndsWith(".pdf") ? TestFiles.GetPdfText(lFile)
                : lFile.EndsWith(".rtf") ? new RichEditDocumentServer { RtfText = File.ReadAllText(lFile) }.Text
                : string.Join("\n", XDocument.Load(new ZipArchive(File.OpenRead(lFile)).GetEntry("xl/worksheets/sheet1.xml").Open()).Descendants().Where(e => e.Name.LocalName == "t").Select(e => e.Value));
            return lStatus;
        }
    }
}

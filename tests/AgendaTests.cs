/*
 * Tests the agenda print engine and the open-item helpers against the seed data of TestDatabase.
 * PrintAgenda shows a throwaway Form as the main window and calls
 * EngageGartetixXPrintEngine_Agenda. ReadText then reads the written file according to its format:
 * a PDF through TestFiles, RTF through a DevExpress RichEditDocumentServer, and XLSX by unzipping
 * it and reading the first worksheet's XML. The open-item tests call GetAllOpenItemsForReport
 * directly and compare the sequence of ReportAndReportItemCode values. OpenItemsRtf turns the RTF
 * table from CreateAgendaOpenItemListfromReportItems into rows of plain cell texts using regular
 * expressions.
 */
using Gartetix.GartetixX.Data;

using DevExpress.XtraRichEdit;

using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Xunit;

namespace Gartetix.GartetixX.Printing.Tests;

public class AgendaTests
{
    /// <summary>
    /// The seven open items of report 2 in collection 1, in SortingIndex order, with every include
    /// flag left at its default.
    /// </summary>
    private const string AllOpenItems = "001.05 002.02 001.01 001.03 002.04 001.04 002.01";

    /// <summary>
    /// A single user environment that every test in the class shares.
    /// </summary>
    private static readonly CurrentUserEnvironment _environment = new CurrentUserEnvironment();

    [Theory]
    [InlineData(PrintType.Pdf, ".pdf")]
    [InlineData(PrintType.Rtf, ".rtf")]
    [InlineData(PrintType.Xlsx, ".xlsx")]
    public void EngageGartetixXPrintEngine_Agenda_WritesHeaderTextBlocksAndInvitedPeople(PrintType aPrintType, string aExtension)
    {
        var lFolder = TestFiles.CreateTempFolder();

        Assert.Equal(Status_PrintEngine.OK, PrintAgenda(new TestDatabase(), 2, aPrintType, lFolder));

        var lText = ReadText(Path.Combine(lFolder, "Agenda" + aExtension));
        // For XLSX, ReadText returns the raw sheet1.xml, so each expected string must be stored in
        // that worksheet file.
        foreach (var lExpected in new[] { "Invitation to site meeting 2", new DateTime(2024, 4, 8).ToShortDateString(), "Site container", "Please confirm your attendance by",
            "We meet at the site container.", "Please bring the current plans.", "PN", "Site manager", "TH", "NORD", "BARC", "Architects on call", "2024-017-SM-A-002" })
        {
            Assert.Contains(lExpected, lText);
        }
    }

    [Fact]
    public void EngageGartetixXPrintEngine_Agenda_TakesTheHeaderFooterTemplateAlsoBeforeTheReportExists()
    {
        var lDatabase = new TestDatabase();
        // Gives setting 2 the header and footer template 1. The template's licence text then
        // appears, the agenda's own invitation title does not, and the body text blocks and
        // invited people are still printed.
        lDatabase.Execute("UPDATE ReportCollectionSettings SET TemplateHeaderFooterID = 1 WHERE ReportCollectionSettingID = 2");
        var lFolder = TestFiles.CreateTempFolder();

        Assert.Equal(Status_PrintEngine.OK, PrintAgenda(lDatabase, 2, PrintType.Pdf, lFolder));

        var lText = TestFiles.GetPdfText(Path.Combine(lFolder, "Agenda.pdf"));
        Assert.Contains("Licence", lText);
        Assert.Contains("Please bring the current plans.", lText);
        Assert.Contains("Site manager", lText);
        Assert.DoesNotContain("Invitation to site meeting 2", lText);
    }

    [Theory]
    [InlineData("UPDATE Reports SET FollowUpMeetingReportCode = NULL WHERE ReportID = 3", "attendance at meeting 002 by")]
    [InlineData("DELETE FROM Reports WHERE ReportID = 3", "attendance at meeting by")]
    public void EngageGartetixXPrintEngine_Agenda_BeforeTheReport_NumbersTheMeetingAfterTheCollectionsLastReport(string aSql, string aExpected)
    {
        var lDatabase = new TestDatabase();
        // Adds a <<ReportCode>> placeholder to text block template 3, then runs the case's SQL.
        // When report 3 has no follow-up code, the placeholder becomes "002"; when report 3 is
        // deleted, the placeholder prints as nothing.
        lDatabase.Execute("UPDATE TextBlockTemplates SET ContentRTF = replace(ContentRTF, 'attendance', 'attendance at meeting <<ReportCode>>') WHERE TextBlockTemplateID = 3; " + aSql);
        var lFolder = TestFiles.CreateTempFolder();

        Assert.Equal(Status_PrintEngine.OK, PrintAgenda(lDatabase, 2, PrintType.Pdf, lFolder));

        // Collapses runs of whitespace, because line breaks in the extracted PDF text can split
        // the expected phrase.
        Assert.Contains(aExpected, Regex.Replace(TestFiles.GetPdfText(Path.Combine(lFolder, "Agenda.pdf")), @"\s+", " "));
    }

    [Fact]
    public void SubReport_AgendaProjectData_WithoutASetting_PrintsTheInvitedUnderTheColumnHeads()
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            // Passes a null setting, which is the case the test name describes: column heads are
            // printed without a setting.
            var lPart = new SubReport_AgendaProjectData(lContext.Agendas.First(s => s.AgendaID == 2).AgendaProjectDatas, null, false, true, 1760, 254);

            // Preparation has to succeed before the part can be exported on its own.
            Assert.True(lPart.PrepareSubReport(lContext, out _));

            var lPath = Path.Combine(TestFiles.CreateTempFolder(), "invited.pdf");
            lPart.ExportToPdf(lPath, PrintingStaticMethods.DefaultPdfExportOptions);
            var lText = TestFiles.GetPdfText(lPath);
            foreach (var lExpected in new[] { "Short name", "Invited from", "PN", "Site manager", "BARC" })
            {
                Assert.Contains(lExpected, lText);
            }
        }
    }

    [Fact]
    public void EngageGartetixXPrintEngine_Agenda_PicksAFreeNameInTheCollectionPathAndReportsFailures()
    {
        var lDatabase = new TestDatabase();
        var lFolder = TestFiles.CreateTempFolder();
        // Points collection 2's document path at the temporary folder. The first two calls pass an
        // empty folder, so the engine takes this path and gives the second file a free name.
        lDatabase.Execute($"UPDATE ReportCollections SET CollectionDocumentPath = '{lFolder}' WHERE ReportCollectionID = 2");

        Assert.Equal(Status_PrintEngine.OK, PrintAgenda(lDatabase, 2, PrintType.Pdf, string.Empty));
        Assert.Equal(Status_PrintEngine.OK, PrintAgenda(lDatabase, 2, PrintType.Pdf, string.Empty));
        // Agenda 99 does not exist, so preparation fails and nothing is written. The preview call
        // writes no file either, which leaves exactly the two PDFs in the folder.
        Assert.Equal(Status_PrintEngine.PrepareFailed, PrintAgenda(lDatabase, 99, PrintType.Pdf, lFolder));
        Assert.Equal(Status_PrintEngine.OK, PrintAgenda(lDatabase, 2, PrintType.ReportPreview, lFolder));

        Assert.Equal(new[] { "Agenda.pdf", "Agenda_(1).pdf" }, Directory.GetFiles(lFolder).Select(Path.GetFileName).OrderBy(s => s));
        // The preview run leaves its report in ReportForPreview, holding agenda 2.
        Assert.Equal(2, ((AgendaComplete)PrintingStaticMethods.ReportForPreview).Agenda.AgendaID);
    }

    /// <summary>
    /// Compared with AllOpenItems, each row turns one flag off. In-progress off drops 001.01 and
    /// 001.03, permanent off drops 002.02, resubmission off drops 001.04, and deferred off drops
    /// 001.05 and 002.04. With no date and aIfDateIsNullGetAllItems false, 001.05, 002.04 and
    /// 001.04 drop; with a date given, 001.05 and 002.04 drop.
    /// </summary>
    [Theory]
    [InlineData(false, true, true, true, null, true, "001.05 002.02 002.04 001.04 002.01")]
    [InlineData(true, false, true, true, null, true, "001.05 001.01 001.03 002.04 001.04 002.01")]
    [InlineData(true, true, false, true, null, true, "001.05 002.02 001.01 001.03 002.04 002.01")]
    [InlineData(true, true, true, false, null, true, "002.02 001.01 001.03 001.04 002.01")]
    [InlineData(true, true, true, true, null, false, "002.02 001.01 001.03 002.01")]
    [InlineData(true, true, true, true, "2024-04-01", true, "002.02 001.01 001.03 001.04 002.01")]
    public void GetAllOpenItemsForReport_ReturnsTheItemsTheIncludeFlagsAskFor(bool aInProgress, bool aPermanent, bool aResubmission, bool aDeferred, string aDate,
        bool aIfDateIsNullGetAllItems, string aExpected)
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lResult = PrintingStaticMethods.GetAllOpenItemsForReport(_environment, 2, 1, aDate == null ? null : DateTime.Parse(aDate), OpenItemsForReport_OrderType.SortingIndex,
                lContext, false, aInProgress, aPermanent, aResubmission, aDeferred, true, false, aIfDateIsNullGetAllItems);

            Assert.Equal(Status_GetAllOpenItemsForReport.OK, lResult.Item2);
            Assert.Equal(aExpected, string.Join(" ", lResult.Item1.Select(s => s.ReportAndReportItemCode)));
        }
    }

    /// <summary>
    /// Going by the flag cases above, ItemStatus puts 002.01 first, then the in-progress,
    /// permanent, resubmission and deferred items. ReportAndReportItemCode sorts the codes as text.
    /// </summary>
    [Theory]
    [InlineData(OpenItemsForReport_OrderType.SortingIndex, AllOpenItems)]
    [InlineData(OpenItemsForReport_OrderType.ReportAndReportItemCode, "001.01 001.03 001.04 001.05 002.01 002.02 002.04")]
    [InlineData(OpenItemsForReport_OrderType.ItemStatus, "002.01 001.01 001.03 002.02 001.04 002.04 001.05")]
    public void GetAllOpenItemsForReport_SortsByTheOrderType(OpenItemsForReport_OrderType aOrderType, string aExpected)
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lResult = PrintingStaticMethods.GetAllOpenItemsForReport(_environment, 2, 1, null, aOrderType, lContext, false);

            Assert.Equal(aExpected, string.Join(" ", lResult.Item1.Select(s => s.ReportAndReportItemCode)));
        }
    }

    [Fact]
    public void CreateAgendaOpenItemListfromReportItems_BuildsATableOfTheOpenItemsUnderTheirChapters()
    {
        // Uses no extra chapters, hides empty chapters, and turns on all four columns.
        var lRows = OpenItemsRtf(OpenItemsForReport_OrderType.SortingIndex, new List<Chapter>(), false, true, true, true, true);

        // A row for each chapter heading comes before the items of that chapter, following the
        // SortingIndex order of the items.
        Assert.Equal(new[] { "1 General", "001.05 Art on the building", "002.02 Site access rules", "1.1 Schedule", "001.01 Construction schedule", "001.03 Crane permit",
            "002.04 Green roof", "2 Design", "001.04 Parking concept", "002.01 Fire protection concept" }, lRows.Select(s => s[0]));
        // Chapter rows have three cells like item rows; only the first cell holds text.
        Assert.All(lRows, s => Assert.Equal(3, s.Length));
        // The involved people are written into one cell, separated by spaces, and the status is
        // written out as text.
        Assert.Equal(new[] { "001.01 Construction schedule", "Peter Novak Anna Berger", "In progress" }, lRows[4]);
        // A deferred item's status cell also carries its date in short date format.
        Assert.Equal(new[] { "002.04 Green roof", "Lisa Wong", "Deferred " + new DateTime(2024, 4, 15).ToShortDateString() }, lRows[6]);
    }

    /// <summary>
    /// With the chapter column off, only the 7 item rows remain. With only chapters on, 3 rows
    /// remain, the headings 1, 1.1 and 2. The last row is compared with its empty cells left out
    /// and the rest joined by ";".
    /// </summary>
    [Theory]
    [InlineData(true, false, true, true, 10, "Anna Berger Planning team;Open")]
    [InlineData(true, true, false, true, 10, "002.01 Fire protection concept;Open")]
    [InlineData(false, true, true, false, 7, "002.01 Fire protection concept;Anna Berger Planning team")]
    [InlineData(true, false, false, false, 3, "2 Design")]
    public void CreateAgendaOpenItemListfromReportItems_WritesTheChosenColumns(bool aChapter, bool aItem, bool aInvolved, bool aStatus, int aRows, string aLastRow)
    {
        var lRows = OpenItemsRtf(OpenItemsForReport_OrderType.SortingIndex, new List<Chapter>(), false, aChapter, aItem, aInvolved, aStatus);

        Assert.Equal(aRows, lRows.Count);
        Assert.Equal(aLastRow, string.Join(";", lRows.Last().Where(c => c != string.Empty)));
    }

    [Fact]
    public void CreateAgendaOpenItemListfromReportItems_ListsEmptyChaptersWithoutChangingTheCallersList()
    {
        // The caller's list starts with one chapter that has no items.
        var lChapters = new List<Chapter> { new Chapter { ChapterShort = "3", ChapterLong = "Outdoor" } };

        var lRows = OpenItemsRtf(OpenItemsForReport_OrderType.ReportAndReportItemCode, lChapters, true, true, true, true, true);

        // In code order, items from different chapters alternate, so chapter headings repeat. The
        // empty chapter "3 Outdoor" is listed at the end because empty chapters are shown.
        Assert.Equal(new[] { "1 General", "1.1 Schedule", "001.01 Construction schedule", "001.03 Crane permit", "2 Design", "001.04 Parking concept", "1 General",
            "001.05 Art on the building", "2 Design", "002.01 Fire protection concept", "1 General", "002.02 Site access rules", "1.1 Schedule", "002.04 Green roof", "3 Outdoor" },
            lRows.Select(s => s[0]));
        // OpenItemsRtf itself puts the three collection chapters in front of the caller's one,
        // which gives 4. The count shows that CreateAgendaOpenItemListfromReportItems added or
        // removed nothing.
        Assert.Equal(4, lChapters.Count);
    }

    private static Status_PrintEngine PrintAgenda(TestDatabase aDatabase, int aAgendaId, PrintType aPrintType, string aFolder)
    {
        // the engine marshals the export to the main window (Application.OpenForms[0]); here it is owned by the calling thread
        using (var lMainWindow = new Form())
        using (var lContext = aDatabase.OpenEntities())
        {
            // A form only appears in Application.OpenForms once it has been shown.
            lMainWindow.Show();
            return PrintingStaticMethods.EngageGartetixXPrintEngine_Agenda(_environment, new LicenceCoreData(), aAgendaId, AgendaType.Agenda, aPrintType, aFolder, "Agenda", lContext, false);
        }
    }

    /// <summary>The open items of report 002 and the chapters of its collection (put before aChapters) as the RTF table, read back row by row into the plain texts of the cells.</summary>
    private static List<string[]> OpenItemsRtf(OpenItemsForReport_OrderType aOrderType, List<Chapter> aChapters, bool aShowEmptyChapters, bool aChapter, bool aItem, bool aInvolved, bool aStatus)
    {
        string lRtf;
        using (var lContext = new TestDatabase().OpenEntities())
        {
            var lItems = PrintingStaticMethods.GetAllOpenItemsForReport(_environment, 2, 1, null, aOrderType, lContext, false).Item1.ToArray();
            // InsertRange at index 0 puts the collection's chapters, ordered by SortingNumber,
            // ahead of the chapters passed in, and it changes the caller's list.
            aChapters.InsertRange(0, lContext.Chapters.Where(s => s.ReportCollectionID == 1).OrderBy(s => s.SortingNumber));
            lRtf = PrintingStaticMethods.CreateAgendaOpenItemListfromReportItems(_environment, lItems, aChapters, lContext.ReportCollectionSettings.First(s => s.ReportCollectionSettingID == 1),
                false, aChapter, aShowEmptyChapters, aItem, aInvolved, aStatus);
        }

        Assert.StartsWith("{\\rtf1 ", lRtf);
        Assert.EndsWith("\\pard}", lRtf);
        // Splits the RTF into rows at \row and into cells at \cell. Control words, with an
        // optional signed number and one trailing space, and the braces are then replaced by
        // spaces, and whitespace is collapsed. For example, "\intbl Crane permit" becomes "Crane
        // permit".
        var lRows = Regex.Split(lRtf, @"\\row\b").Select(r => Regex.Split(r, @"\\cell\b").Select(c => Regex.Replace(Regex.Replace(c, @"\\[a-z]+-?\d* ?|[{}]", " "), @"\s+", " ").Trim()).ToArray()).ToList();
        // After the last \row only the closing "\pard}" remains, and it strips down to a single
        // empty cell.
        Assert.Equal(new[] { string.Empty }, lRows.Last());
        // Drops that trailing piece, and in each row the last cell, which holds only the markup
        // after the row's final \cell.
        return lRows.Take(lRows.Count - 1).Select(c => c.Take(c.Length - 1).ToArray()).ToList();
    }

    private static string ReadText(string aPath)
    {
        switch (Path.GetExtension(aPath))
        {
            case ".pdf":
                return TestFiles.GetPdfText(aPath);
            case ".rtf":
                using (var lServer = new RichEditDocumentServer { RtfText = File.ReadAllText(aPath) })
                {
                    return lServer.Text;
                }
            default:
                // Any other extension is treated as XLSX, which is a zip archive whose first
                // worksheet is stored as xl/worksheets/sheet1.xml.
                var lFolder = TestFiles.CreateTempFolder();
                ZipFile.ExtractToDirectory(aPath, lFolder);
                return File.ReadAllText(Path.Combine(lFolder, "xl", "worksheets", "sheet1.xml"));
        }
    }
}

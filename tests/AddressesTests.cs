/*
 * Exports the address list, the project address list and the photo documentation as PDFs and
 * checks their text and images against a fresh TestDatabase in each test. Each export runs inside
 * MainWindow.Run, with SaveFileDialogUser.Answer called first so that the save dialog the export
 * opens gets the target path. Expected content is read from the same database through OpenEntities
 * before the export, or the database is changed with SQL beforehand to set up an edge case. The
 * PDF is read back through the external pdftotext and pdfimages tools, found on the PATH because
 * Run starts them by bare name without the shell.
 */
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Example;

using System.Diagnostics;
using System.Windows.Forms;

using Xunit;

namespace Gartetix.GartetixX.Printing.Tests;

/// <summary>
/// The address lists and the photo documentation run from a main window, as the main application runs them; the save dialog
/// is answered as a user would (SaveFileDialogUser types the path and presses Save).
/// </summary>
public class AddressesTests
{
    [Fact]
    public void AddressList_ExportsEveryCompanyWithItsPeopleToTheChosenFile()
    {
        var lDatabase = new TestDatabase();
        var lPdf = Path.Combine(lDatabase.Folder, "Addresses.pdf");
        List<string> lExpected;
        using (var lContext = lDatabase.OpenEntities())
        {
            // Builds the reading order the report should have: companies sorted by short name,
            // each company's long name followed by its employees' long names sorted by employee
            // short name.
            lExpected = lContext.Companies.ToList().OrderBy(s => s.CompanyShort)
                .SelectMany(c => new[] { c.CompanyLong }.Concat(lContext.Employees.Where(s => s.CompanyID == c.CompanyID).ToList().OrderBy(s => s.EmployeeShort).Select(s => s.EmployeeLongName))).ToList();
        }

        // MainWindow.Run hands back whatever the lambda returns, so the report object is available
        // afterwards to check the path the dialog chose.
        var lReport = MainWindow.Run(() =>
        {
            // Must come before ExportReport, because the export opens the save dialog and that
            // dialog takes this path.
            SaveFileDialogUser.Answer(lPdf);
            // The first argument is the flag for including disabled people, as the next test
            // shows. The filter text carries bold markup, and the test expects it printed without
            // the tags.
            var lAddresses = new XtraReportExportPdf(false, null, null, "<b>Filter:</b> all companies");
            Assert.True(lAddresses.CreateReportSuccessful && lAddresses.ExportReport(lAddresses));
            return lAddresses;
        });

        Assert.Equal(lPdf, lReport.PdfFilePath);
        var lText = Layout(lPdf);
        Assert.Contains("Filter: all companies", lText);
        AssertInOrder(lText, lExpected.ToArray());
        // Checks, in the seed data, the order inside one company block: the company name, then the
        // fax label and number, then an employee and the text that follows that employee.
        AssertInOrder(lText, "Hansen Building Services", "Fax", "+49 40 7770199", "Alex Brandt", "BS Building services");
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AddressList_ListsDisabledPeopleOnlyWhenAskedTo(bool aExportDisabled)
    {
        var lDatabase = new TestDatabase();
        // Marks one seeded employee as disabled, so that employee's name appears in the PDF only
        // when aExportDisabled is true.
        lDatabase.Execute("UPDATE Employees SET EmployeeIsDisabled = 1 WHERE EmployeeID = 50");
        var lPdf = Path.Combine(lDatabase.Folder, "Addresses.pdf");

        MainWindow.Run(() =>
        {
            SaveFileDialogUser.Answer(lPdf);
            var lAddresses = new XtraReportExportPdf(aExportDisabled, null, null, string.Empty);
            return lAddresses.ExportReport(lAddresses);
        });

        var lText = Layout(lPdf);
        Assert.Contains("Hansen Building Services", lText);
        Assert.Equal(aExportDisabled, lText.Contains("Alex Brandt"));
    }

    [Fact]
    public void AddressList_ExportsThroughTheGivenTempFileAndRemovesIt()
    {
        var lDatabase = new TestDatabase();
        var lPdf = Path.Combine(lDatabase.Folder, "Addresses.pdf");
        // Creates a temporary PDF that already holds stale text and passes it as the fifth
        // constructor argument. The test expects the final file to lack that text and the
        // temporary file to be deleted.
        var lTemp = TestFiles.CreatePdf(Path.Combine(lDatabase.Folder, "Temp.pdf"), "Stale export");

        MainWindow.Run(() =>
        {
            SaveFileDialogUser.Answer(lPdf);
            var lAddresses = new XtraReportExportPdf(false, null, null, string.Empty, lTemp);
            return lAddresses.ExportReport(lAddresses);
        });

        var lText = Layout(lPdf);
        Assert.Contains("Hansen Building Services", lText);
        Assert.DoesNotContain("Stale export", lText);
        Assert.False(File.Exists(lTemp));
    }

    [Fact]
    public void AddressList_PrintsTheDefaultPhoneBesideAFaxEntryWithoutNumber()
    {
        var lDatabase = new TestDatabase();
        // For company 50, keeps a number only on telephone 50 and sets every other entry to NULL,
        // which leaves an entry without a number. The remaining number is then expected between
        // the short name and the long name.
        lDatabase.Execute("UPDATE CompanyTelephones SET Number = CASE CompanyTelephoneID WHEN 50 THEN '+49 40 7770100' ELSE NULL END WHERE CompanyID = 50");
        var lPdf = Path.Combine(lDatabase.Folder, "Addresses.pdf");

        var lExported = MainWindow.Run(() =>
        {
            SaveFileDialogUser.Answer(lPdf);
            var lAddresses = new XtraReportExportPdf(false, null, null, string.Empty);
            return lAddresses.CreateReportSuccessful && lAddresses.ExportReport(lAddresses);
        });

        Assert.True(lExported);
        AssertInOrder(Layout(lPdf), "HANS", "+49 40 7770100", "Hansen Building Services", "Alex Brandt");
    }

    [Fact]
    public void ProjectAddressList_WhenLoadingFails_ExportsNothing()
    {
        var lDatabase = new TestDatabase();
        var lPdf = Path.Combine(lDatabase.Folder, "Project.pdf");
        Project lProject;
        ReportCollectionSetting lSetting;
        using (var lContext = lDatabase.OpenEntities())
        {
            // Loads the entities before the table is dropped, so the constructor still receives a
            // project and a setting even though the later load fails.
            lProject = lContext.Projects.First(s => s.ProjectID == 1);
            lSetting = lContext.ReportCollectionSettings.First(s => s.ReportCollectionSettingID == 1);
        }
        // the database fails while the list loads in the background
        lDatabase.Execute("DROP TABLE Departments");

        var lSuccessful = MainWindow.Run(() =>
        {
            SaveFileDialogUser.Answer(lPdf);
            // CreateReportSuccessful is expected to be false, and the dialog answer is then never
            // used, so no file may appear at lPdf.
            return new XtraReportExportPdfProject(new CurrentUserEnvironment(), new LicenceCoreData(), false, new List<int> { 50 }, new List<int> { 50 }, string.Empty, lProject, lSetting).CreateReportSuccessful;
        });

        Assert.False(lSuccessful);
        Assert.False(File.Exists(lPdf));
    }

    [Fact]
    public void ProjectAddressList_ExportsTheProjectsCompaniesAndPeopleWithTheirProjectFunctionsHeaderAndFooter()
    {
        var lDatabase = new TestDatabase();
        List<string> lExpected;
        using (var lContext = lDatabase.OpenEntities())
        {
            // Same order as the plain address list, but taken from the project's company and
            // employee data for project 1.
            lExpected = lContext.CompanyProjectData.Where(s => s.ProjectID == 1).ToList().OrderBy(s => s.CompanyShort)
                .SelectMany(c => new[] { c.CompanyLong }.Concat(lContext.EmployeeProjectData.Where(s => s.CompanyProjectDataID == c.CompanyProjectDataID).ToList().OrderBy(s => s.EmployeeShort).Select(s => s.EmployeeLongName))).ToList();
        }

        var lText = Layout(ExportProjectAddressList(lDatabase));

        // The project's long name taken from the database must come before the report title.
        AssertInOrder(lText, (string)lDatabase.Scalar("SELECT ProjectLong FROM Projects WHERE ProjectID = 1"), "Project address book");
        AssertInOrder(lText, lExpected.ToArray());
        AssertInOrder(lText, "Hansen Building Services", "Fire protection", "Building services", "Alex Brandt", "FP Fire protection");
        // Text from the header and footer template named by setting 1.
        Assert.Contains("GARTETIX X Licence", lText);
    }

    [Fact]
    public void ProjectAddressList_WithoutHeaderFooterTemplateDrawsTheCollectionsImagesAndFooterText()
    {
        var lDatabase = new TestDatabase();
        // Clearing the template makes the report fall back to the collection's own header text,
        // footer text and images.
        lDatabase.Execute("UPDATE ReportCollectionSettings SET TemplateHeaderFooterID = NULL");

        var lPdf = ExportProjectAddressList(lDatabase);

        AssertInOrder(Layout(lPdf), (string)lDatabase.Scalar("SELECT HeaderText FROM ReportCollections WHERE ReportCollectionID = 1"), "Project address book", "Project address book",
            (string)lDatabase.Scalar("SELECT FooterText FROM ReportCollections WHERE ReportCollectionID = 1"));
        // SQLite returns COUNT(*) as a 64-bit integer, so the image count is cast to long for the
        // two values to compare equal.
        Assert.Equal(lDatabase.Scalar("SELECT COUNT(*) FROM ReportCollectionHeaderFooterImages WHERE ReportCollectionID = 1"), (long)Images(lPdf));
    }

    [Fact]
    public void PhotoDoc_ExportsEveryImageWithItsNumberAndAttributesAndDrawsIt()
    {
        var lDatabase = new TestDatabase();
        var lPdf = Path.Combine(lDatabase.Folder, "Photos.pdf");
        ImageCollection lCollection;
        List<Data.Attribute> lAttributes;
        List<Image> lImages;
        using (var lContext = lDatabase.OpenEntities())
        {
            lCollection = lContext.ImageCollections.First(s => s.ImageCollectionID == 1);
            lAttributes = lContext.Attributes.ToList();
            // Only images that are not deleted are expected in the PDF, both by number and by
            // drawn-image count.
            lImages = lContext.Images.Where(s => s.ImageCollectionID == 1 && !s.IsDeleted).ToList();
        }

        var lText = ExportPhotoDoc(lPdf, lCollection, lAttributes);

        AssertInOrder(lText, "Raumnummer", "0.01 Entrance hall", "001.003", "Taken on", new DateTime(2024, 3, 14).ToShortDateString(), "Defect fixed", "Yes",
            "Trades", "EL Electrical, HV Heating", "Crack in the plaster beside the door");
        foreach (var lImage in lImages)
        {
            // Numbers are the collection's SortingNumber and the image number, each padded to
            // three digits; for example, 1 and 3 give "001.003".
            Assert.Contains($"{lCollection.SortingNumber:D3}.{lImage.ImageNumber:D3}", lText);
            // Only the names of non-Richtext attributes are required to appear in the text.
            Assert.All(lImage.ImageAttributeValues.Where(s => s.Attribute.AttributeDataType != AttributeDataType.Richtext), s => Assert.Contains(s.Attribute.AttributeLong, lText));
        }

        Assert.Equal(lImages.Count, Images(lPdf));
    }

    [Fact]
    public void PhotoDoc_PrintsOnlyTheChosenAttributes()
    {
        var lDatabase = new TestDatabase();
        ImageCollection lCollection;
        List<Data.Attribute> lAttributes;
        using (var lContext = lDatabase.OpenEntities())
        {
            lCollection = lContext.ImageCollections.First(s => s.ImageCollectionID == 1);
            // Selects only attribute 51; attributes outside this list must be left out of the PDF.
            lAttributes = lContext.Attributes.Where(s => s.AttributeID == 51).ToList();
        }

        var lText = ExportPhotoDoc(Path.Combine(lDatabase.Folder, "Photos.pdf"), lCollection, lAttributes);

        // With this single attribute, the image numbered 003 is expected before images 001 and
        // 002.
        AssertInOrder(lText, "001.003", "Taken on", new DateTime(2024, 3, 14).ToShortDateString(), "001.001", "001.002");
        Assert.DoesNotContain("Entrance hall", lText);
        Assert.DoesNotContain("Trades", lText);
    }

    /// <summary>
    /// Exports the project address list for project 1 with setting 1 into Project.pdf in the
    /// database folder, and returns that path.
    /// </summary>
    private static string ExportProjectAddressList(TestDatabase aDatabase)
    {
        var lPdf = Path.Combine(aDatabase.Folder, "Project.pdf");
        Project lProject;
        ReportCollectionSetting lSetting;
        using (var lContext = aDatabase.OpenEntities())
        {
            lProject = lContext.Projects.First(s => s.ProjectID == 1);
            lSetting = lContext.ReportCollectionSettings.First(s => s.ReportCollectionSettingID == 1);
        }

        MainWindow.Run(() =>
        {
            SaveFileDialogUser.Answer(lPdf);
            var lAddresses = new XtraReportExportPdfProject(new CurrentUserEnvironment(), new LicenceCoreData(), false, null, null, string.Empty, lProject, lSetting);
            Assert.True(lAddresses.CreateReportSuccessful && lAddresses.ExportReport(lAddresses));
            return lAddresses;
        });
        return lPdf;
    }

    /// <summary>
    /// Exports the given collection with the given attributes into aPdf and returns the PDF's text
    /// in layout mode.
    /// </summary>
    private static string ExportPhotoDoc(string aPdf, ImageCollection aCollection, List<Data.Attribute> aAttributes)
    {
        MainWindow.Run(() =>
        {
            SaveFileDialogUser.Answer(aPdf);
            var lPhotos = new ImageCollectionReportX1(new List<int>(), aCollection, aAttributes);
            Assert.True(lPhotos.createReportSuccessful && lPhotos.ExportReport(lPhotos));
            return lPhotos;
        });
        return Layout(aPdf);
    }

    /// <summary>
    /// Each search starts where the previous match ended, so the parts must appear in order and
    /// without overlapping. For example, the parts "ab" and "b" fail in the text "ab", because the
    /// search for "b" starts at position 2.
    /// </summary>
    private static void AssertInOrder(string aText, params string[] aParts)
    {
        var lPosition = 0;
        foreach (var lPart in aParts)
        {
            var lIndex = aText.IndexOf(lPart, lPosition, StringComparison.Ordinal);
            Assert.True(lIndex >= 0, $"'{lPart}' not found after position {lPosition} in:\n{aText}");
            lPosition = lIndex + lPart.Length;
        }
    }

    /// <summary>
    /// Counts the lines of the pdfimages listing whose type column reads "image", so mask entries
    /// are not counted.
    /// </summary>
    private static int Images(string aPdf) => Run("pdfimages", $"-list \"{aPdf}\"").Split('\n').Count(s => s.Contains(" image "));

    /// <summary>
    /// The -layout option keeps the page's column arrangement in the text, and "-" sends the text
    /// to standard output.
    /// </summary>
    private static string Layout(string aPdf) => Run("pdftotext", $"-layout \"{aPdf}\" -");

    private static string Run(string aFileName, string aArguments)
    {
        using (var lProcess = Process.Start(new ProcessStartInfo(aFileName, aArguments) { RedirectStandardOutput = true, UseShellExecute = false }))
        {
            // Reads standard output to the end before waiting for exit. Waiting first could block
            // once the pipe buffer fills, because the tool would then be stuck writing.
            var lOutput = lProcess.StandardOutput.ReadToEnd();
            lProcess.WaitForExit();
            return lOutput;
        }
    }
}

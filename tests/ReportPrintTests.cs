/*
 * End-to-end tests of the print engine: the Print helper shows a throwaway form, opens a fresh
 * entity context and runs the synchronous engine for report 2 (or 41) with a print type, target
 * folder and file name. Results are checked through page texts, PDF metadata, font colours from
 * the PDF's XML form, the DMS XML file, and the two static preview slots that preview print types
 * fill. Many tests first change settings, items or templates with SQL. The async path starts the
 * engine, shows the progress window and then reads the static async status. xUnit creates a new
 * class instance per test, so each test gets its own database and temp folder.
 */
using DevExpress.XtraReports.UI;

using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Localization;
using Gartetix.GartetixX.Message;

using System.Globalization;
using System.IO.Compression;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

using Xunit;

namespace Gartetix.GartetixX.Printing.Tests;

public class ReportPrintTests
{
    // current content of the sample report 002 (items 4 to 7) and the former content of report 001 (items 1 to 3)
    private static readonly string[] _currentTexts = { "Schedule updated: start of works on 2 April.", "Samples approved by the client.", "Permit application submitted to the city.", "The architect delivers the fire protection concept." };
    /// <summary>
    /// Index 0 must be absent from the default PDF, but must print before the current content in
    /// the RTF and XLSX exports, which set the item content setting to 0.
    /// </summary>
    private static readonly string[] _formerTexts = { "The general contractor presents the draft schedule.", "Samples of the facade panels are requested.", "Apply for the crane permit." };

    /// <summary>
    /// One database per test instance, so SQL changes never carry over to another test.
    /// </summary>
    private readonly TestDatabase _database = new TestDatabase();
    /// <summary>
    /// Several tests compare the exact file listing of this folder, so nothing except the print may
    /// write into it.
    /// </summary>
    private readonly string _folder = TestFiles.CreateTempFolder();

    [Fact]
    public void PrintPdf_WritesCoverParticipantsChaptersItemsAndTheStampedAttachments()
    {
        // A PDF print named "Minutes" writes Minutes.pdf and, for this collection, the DMS file
        // Minutes.xml.
        Status_PrintEngine lStatus = Print(PrintType.PrintPdf, _folder, "Minutes");

        string lPdf = Path.Combine(_folder, "Minutes.pdf");
        Assert.Equal(Status_PrintEngine.None, lStatus);
        int lPages = TestFiles.GetPdfPageCount(lPdf);
        // Joins the text of every page except the last; the last page is the stamped attachment
        // and is checked separately.
        string lReportText = string.Concat(Enumerable.Range(1, lPages - 1).Select(i => TestFiles.GetPdfText(lPdf, i)));
        Assert.All(new[] { "Minutes of meeting", "Office building Riverside", "Planning meeting 2", "Site office Riverside", "2024-017-002", "Licence: Unlicensed copy" },
            s => Assert.Contains(s, lReportText));
        // The order runs: participants, opening text block, chapters with their items, attachment
        // reference and closing text.
        AssertInOrder(lReportText, "Participants", "John Miller", "Anna Berger", "Peter Novak", "Lisa Wong", "Meeting 002 of project Office building Riverside",
            "General", "Schedule", "Construction schedule", _currentTexts[0], "Crane permit", _currentTexts[2], "DOC-1 Permit application",
            "Design", "Facade materials", _currentTexts[1], "Fire protection concept", _currentTexts[3], "Objections to these minutes");
        Assert.DoesNotContain(_formerTexts[0], lReportText);

        string lAttachment = TestFiles.GetPdfText(lPdf, lPages);
        Assert.Contains("Crane permit application", lAttachment);
        Assert.Contains("Attachment to item DOC-1", lAttachment);
        Assert.DoesNotContain("Attachment to item", lReportText);
        // The PDF title in the document metadata; the spacing follows the info tool's aligned
        // output.
        Assert.Contains("Title:           RIV JF 002", TestFiles.GetPdfInfo(lPdf));
        Assert.True(File.Exists(Path.Combine(_folder, "Minutes.xml")));
    }

    /// <summary>
    /// Sets partial attendance to 0 for one participant row, then writes the DMS file for report 2
    /// directly. The XML root takes the given tag name, and each participant is an element named by
    /// its short code, with an Attendance attribute and a Company child.
    /// </summary>
    [Fact]
    public void CreateDMSFile_WritesTheTagsWithTheirMacrosAndTheParticipantsWithAttendance()
    {
        _database.Execute("UPDATE ParticipantMailingItems SET PartiallyPresent = 0 WHERE ParticipantMailingItemID = 6");
        string lFile = Path.Combine(_folder, "dms.xml");

        using (Entities lContext = _database.OpenEntities())
        {
            Assert.True(PrintingStaticMethods.CreateDMSFile(new CurrentUserEnvironment(), "GARTETIX_MEETING_REPORT", lFile, 2, lContext, false, out Status_PrintEngine lStatus));
            Assert.Equal(Status_PrintEngine.None, lStatus);
        }

        XElement lRoot = XDocument.Load(lFile).Root;
        Assert.Equal("GARTETIX_MEETING_REPORT", lRoot.Name.LocalName);
        Assert.Equal("Office building Riverside", lRoot.Element("Project").Value);
        Assert.StartsWith("002 ", lRoot.Element("Meeting").Value);
        Assert.Equal("Planning meeting 2", lRoot.Element("Subject").Value);
        XElement lParticipants = lRoot.Element("ParticipantMailingItems");
        // The comparison is ordered, so the participants must appear in exactly this sequence.
        Assert.Equal(new[] { "JM:Present", "AB:Present", "PN:Not Attended", "LW:Excused" }, lParticipants.Elements().Select(s => s.Name.LocalName + ":" + (string)s.Attribute("Attendance")));
        Assert.Equal("BARC", lParticipants.Element("LW").Element("Company").Value);
    }

    /// <summary>
    /// Each row sets collection settings and runs the collection-manager preview, which writes no
    /// file. The sorted item IDs in the preview report are then compared. Setting 0 also takes
    /// report 1's items 1 to 3 and items 21, 22 and 24; setting 3 keeps only report 2's items 4 to
    /// 7. aSettings is appended after SET, so the last row adds a second statement after a
    /// semicolon that marks item 5 as unchanged.
    /// </summary>
    [Theory]
    [InlineData("PrintSettingsForItemContent = 0", new[] { 1, 2, 3, 4, 5, 6, 7, 21, 22, 24 })]
    [InlineData("PrintSettingsForItemContent = 1", new[] { 4, 5, 6, 7, 21, 22, 24 })]
    [InlineData("PrintSettingsForItemContent = 2, N_entriesForPrintSettingsForItemContent = 1", new[] { 4, 5, 6, 7, 21, 22, 24 })]
    [InlineData("PrintSettingsForItemContent = 3", new[] { 4, 5, 6, 7 })]
    [InlineData("PrintSettingsForItemContent = 3, IncludeAllPreviousItems = 1", new[] { 1, 2, 3, 4, 5, 6, 7 })]
    [InlineData("PrintSettingsForItemContent = 0, Prepare_PrintOnlyOpenItems = 1", new[] { 7 })]
    [InlineData("PrintSettingsForItemContent = 1, PrintOnlyItemsWithContentOrDifferencesInInvolvedEmployees = 1; UPDATE ReportItems SET ChangesWereMade = 0 WHERE ReportItemID = 5", new[] { 2, 4, 6, 7 })]
    public void ItemRangeSettings_SelectTheItemsOfThePrint(string aSettings, int[] aExpectedItemIds)
    {
        _database.Execute("UPDATE ReportCollectionSettings SET " + aSettings);

        Assert.Equal(Status_PrintEngine.None, Print(PrintType.PrintReportPreviewInCollectionManager, _folder));

        var lReport = (ReportComplete)PrintingStaticMethods.ReportForPreviewInCollectionManager;
        // Sorting makes the comparison independent of the order in which items were printed.
        Assert.Equal(aExpectedItemIds, lReport.ReportItemDataSource.Select(s => s.ReportItemID).OrderBy(s => s));
    }

    /// <summary>
    /// Each print type must either write its file, replacing an existing file of the same name, or
    /// fill a preview slot. Only the PDF-and-RTF row also expects the DMS file. CSV must return
    /// PrinttypeNone and write nothing.
    /// </summary>
    [Theory]
    [InlineData(PrintType.PrintRTF, "Minutes.rtf")]
    [InlineData(PrintType.PrintPdfAndRtf, "Minutes.rtf", "Minutes.xml")]
    [InlineData(PrintType.PrintXLS, "Minutes.xlsx")]
    [InlineData(PrintType.PrintReportPreview, null)]
    [InlineData(PrintType.CSV, null)]
    public void PrintTypes_WriteTheirFileOrKeepTheReportForThePreview(PrintType aPrintType, string aFile, string aDmsFile = null)
    {
        // Setting 0 brings in the former report's items, which the text checks below expect.
        _database.Execute("UPDATE ReportCollectionSettings SET PrintSettingsForItemContent = 0");
        // Both slots are cleared so a report left by an earlier test cannot satisfy the preview
        // checks.
        PrintingStaticMethods.ReportForPreview = PrintingStaticMethods.ReportForPreviewInCollectionManager = null;
        if (aFile != null)
        {
            // an earlier print of the same name is replaced
            File.WriteAllText(Path.Combine(_folder, aFile), "earlier print");
        }

        Status_PrintEngine lStatus = Print(aPrintType, _folder, "Minutes");

        Assert.Equal(aPrintType == PrintType.CSV ? Status_PrintEngine.PrinttypeNone : Status_PrintEngine.None, lStatus);
        // The listing must equal the expected files exactly, so the pre-written file was
        // overwritten rather than kept beside a renamed copy.
        Assert.Equal(new[] { aFile, aDmsFile }.Where(s => s != null), Directory.GetFiles(_folder).Select(Path.GetFileName).OrderBy(s => s));
        // PrintReportPreview fills ReportForPreview. Every other type in these rows must leave the
        // collection-manager slot without a ReportComplete.
        XtraReport lPreview = aPrintType == PrintType.PrintReportPreview ? PrintingStaticMethods.ReportForPreview : PrintingStaticMethods.ReportForPreviewInCollectionManager;
        Assert.Equal(aPrintType == PrintType.PrintReportPreview || aPrintType == PrintType.PrintReportPreviewInCollectionManager, lPreview is ReportComplete);
        if (aPrintType == PrintType.PrintReportPreview)
        {
            // the quick preview holds the first five items only
            Assert.Equal(5, ((ReportComplete)lPreview).ReportItemDataSource.Count);
        }
        else if (aFile != null)
        {
            // RTF is searched as raw file text; XLSX is unzipped and its sheet values joined.
            string lText = aFile.EndsWith(".rtf") ? File.ReadAllText(Path.Combine(_folder, aFile)) : ReadXlsxText(Path.Combine(_folder, aFile));
            AssertInOrder(lText, "Planning meeting 2", "Participants", "Anna Berger", "General", _formerTexts[0], _currentTexts[0]);
            Assert.All(_formerTexts.Concat(_currentTexts), s => Assert.Contains(s, lText));
        }
    }

    /// <summary>
    /// Runs the quick preview twice. Every report source of the first preview's sub-reports must be
    /// disposed once the second preview replaces it.
    /// </summary>
    [Fact]
    public void PrintReportPreview_DisposesTheFormerPreviewWithTheReportsItCreated()
    {
        Print(PrintType.PrintReportPreview, _folder);
        // Collects the report behind each sub-report control in the Detail band before the second
        // print.
        var lSources = PrintingStaticMethods.ReportForPreview.Bands[BandKind.Detail].Controls.OfType<XRSubreport>().Select(s => s.ReportSource).ToList();
        var lDisposed = new List<object>();
        lSources.ForEach(s => s.Disposed += (o, e) => lDisposed.Add(o));

        Print(PrintType.PrintReportPreview, _folder);

        // NotEmpty keeps the All check below from passing on an empty list.
        Assert.NotEmpty(lSources);
        Assert.All(lSources, s => Assert.Contains(s, lDisposed));
    }

    /// <summary>
    /// Each row breaks a template reference or template text, runs the async PDF print and expects
    /// that template's status, with nothing written to the folder.
    /// </summary>
    [Theory]
    [InlineData("ReportCollectionSettings SET TemplateReportCoreDataID = NULL", Status_PrintEngine.TemplateReportCoreDataIDIsNull)]
    [InlineData("ReportCollectionSettings SET TemplateReportCoreDataID = 99", Status_PrintEngine.EmptyTemplateReportCoreData)]
    [InlineData("ReportCollectionSettings SET TemplateParticipantsID = NULL", Status_PrintEngine.TemplateParticipantsIDIsNull)]
    [InlineData("ReportCollectionSettings SET TemplateChapterID = 99", Status_PrintEngine.EmptyTemplateChapter)]
    [InlineData("TemplateChapters SET TemplateXML = ''", Status_PrintEngine.NoTemplateChapterTemplateChapterIDIsNull)]
    [InlineData("ReportCollectionSettings SET TemplateReportItemChainsID = NULL", Status_PrintEngine.TemplateReportItemChainsIDIsNull)]
    public void MissingTemplate_LeavesItsStatusForTheAsyncPrint(string aChange, Status_PrintEngine aExpectedStatus)
    {
        // The row text is prefixed with "UPDATE", so each row names its table and SET clause.
        _database.Execute("UPDATE " + aChange);

        Assert.Equal(aExpectedStatus, PrintAsync(PrintType.PrintPdf));
        Assert.Empty(Directory.GetFiles(_folder));
    }

    [Theory]
    [InlineData("DELETE FROM ReportItemDocuments", new string[0])]
    [InlineData("UPDATE ReportItemDocuments SET AttachmentType = 1 WHERE ReportItemDocumentID = 1", new string[0])]
    [InlineData("UPDATE ReportItemDocuments SET DocumentFullPath = '{linked}' WHERE ReportItemDocumentID = 2", new[] { "Attachment to item DOC-1", "DOC-2" })]
    [InlineData("UPDATE ReportItemDocuments SET ReportItemID = 5, DocumentFullPath = '{linked}' WHERE ReportItemDocumentID = 2", new[] { "Attachment to item DOC-1", "DOC-2" })]
    public void PdfAttachments_AreMergedInChapterOrderWithTheirStamps(string aChange, string[] aExpectedStamps)
    {
        // item 5 (001.02) is in the later chapter "Design", item 6 (001.03) in "Schedule": attachments follow the chapters
        string lLinked = TestFiles.CreatePdf(Path.Combine(_folder, "linked.pdf"), "Site plan page");
        // The linked PDF's path is substituted into the SQL before it runs.
        _database.Execute(aChange.Replace("{linked}", lLinked));
        // Output goes to a subfolder, so the linked source PDF in the temp folder stays apart from
        // the print.
        string lTarget = Path.Combine(_folder, "out");
        Directory.CreateDirectory(lTarget);

        Assert.Equal(Status_PrintEngine.None, Print(PrintType.PrintPdf, lTarget, "Minutes"));

        string lPdf = Path.Combine(lTarget, "Minutes.pdf");
        int lPages = TestFiles.GetPdfPageCount(lPdf);
        // Reads the last N pages, one per expected stamp: with 10 pages and 2 stamps, pages 9 and
        // 10.
        string[] lStamps = Enumerable.Range(lPages - aExpectedStamps.Length + 1, aExpectedStamps.Length).Select(i => TestFiles.GetPdfText(lPdf, i)).ToArray();
        for (int i = 0; i < aExpectedStamps.Length; i++)
        {
            Assert.Contains(aExpectedStamps[i], lStamps[i]);
        }
        // The page before the stamped ones must carry no stamp; with no expected stamps this is
        // the last page.
        Assert.DoesNotContain("Attachment to item", TestFiles.GetPdfText(lPdf, lPages - aExpectedStamps.Length));
    }

    [Theory]
    // a sub-item without a status
    [InlineData("UPDATE ReportItems SET ItemStatusID = NULL WHERE ReportItemID = 6", "Permit application submitted to the city.")]
    // a yes/no attribute without a value
    [InlineData("INSERT INTO Attributes (AttributeID, AttributeShort, AttributeLong, PrintedName, AttributeDataType, PrintAttributeShort, PrintAttributeLong, PrintOptionShort, PrintOptionLong) VALUES (9, 'OK', 'Approved', 'Approved', 5, 0, 1, 0, 0);" +
        "INSERT INTO ReportItemAttributeValues (ReportItemAttributeValueID, ReportItemID, AttributeID, AttributeOptionID, Value, IsDeleted) VALUES (9, 4, 9, NULL, NULL, 0)", "Approved")]
    // item templates without the content, and without the images before it or the involved people
    [InlineData("UPDATE TemplateReportItems SET TemplateXML = replace(replace(TemplateXML, '\"xrRichTextReportItem_Content\"', '\"xrRichText\"'), '\"xrSubreport_ReportItemImagesBefore\"', '\"xrSubreport\"')", "Image 1: Schedule chart")]
    [InlineData("UPDATE TemplateReportItems SET TemplateXML = replace(replace(TemplateXML, '\"xrRichTextReportItem_Content\"', '\"xrRichText\"'), '\"xrSubreport_Involved\"', '\"xrSubreport\"')", "Schedule updated: start of works on 2 April.")]
    // an item template without the version label, whose style the image captions take
    [InlineData("UPDATE TemplateReportItems SET TemplateXML = replace(TemplateXML, '\"xrLabelReportItem_LabelVersion\"', '\"xrLabel\"')", "Image 1: Schedule chart")]
    // the current content prints with the involved template of the current content
    [InlineData("UPDATE TemplateInvolved SET TemplateXML = replace(TemplateXML, '</DetailBand>', '<XRLabel Name=\"xrLabelMark\" Text=\"Current layout\" SizeF=\"560,40\" /></DetailBand>') WHERE Type = 0", "Current layout")]
    // an involved template with an attribute label, new involved people highlighted
    [InlineData("UPDATE TemplateInvolved SET TemplateXML = replace(TemplateXML, '<XRPanel', '<XRLabel Name=\"xrLabelInvolved_AttributeShort\" Text=\"Attr\" SizeF=\"560,40\" /><XRPanel')", "Mr Peter Novak")]
    public void PrintPdf_OfOtherItemRowsAndTemplates_PrintsTheItems(string aChange, string aExpectedText)
    {
        // After each change the print must still succeed and the PDF must contain the row's
        // expected text.
        _database.Execute(aChange);

        Assert.Equal(Status_PrintEngine.None, Print(PrintType.PrintPdf, _folder, "Minutes"));
        Assert.Contains(aExpectedText, TestFiles.GetPdfText(Path.Combine(_folder, "Minutes.pdf")));
    }

    [Fact]
    public void PrintPdf_APostAppointmentAfterANewOne_KeepsTheRescheduleColour()
    {
        // both involved people of item 4 are post-appointments; Peter Novak is new in report 002, Anna Berger comes from report 001
        _database.Execute("UPDATE InvolvedEntities SET IsPostAppointment = 1 WHERE InvolvedEntityID IN (4, 5); UPDATE InvolvedEntities SET ReportID = 1 WHERE InvolvedEntityID = 5");

        // Prints with both post-appointments; the colours are read from the PDF's XML form, where
        // each text element refers to a font spec carrying its colour.
        Assert.Equal(Status_PrintEngine.None, Print(PrintType.PrintPdf, _folder, "Minutes"));
        string lXml = TestFiles.GetPdfXml(Path.Combine(_folder, "Minutes.pdf"));
        // The new post-appointment prints in plain blue.
        Assert.Equal("#0000ff", TextColour(lXml, "(p.a.) 04/02/2024"));
        // the settings' reschedule colour 139,0,0 (as the PDF rounds it)
        Assert.Equal("#8a0000", TextColour(lXml, "(p.a.) 03/28/2024"));
    }

    /// <summary>
    /// A break point of 3 means three letters stand before the hyphen, giving "Men-schen";
    /// "Mens-chen" would be 4.
    /// </summary>
    [Fact]
    public void Hyphenation_KeepsTheSchClusterTogether()
    {
        // the hyphenation of item texts (collection setting HyphenationActive): "Men-schen", not "Mens-chen"
        Assert.Equal(new[] { 3 }, Hyphenation.GetHyphenationPoints("Menschen", Hyphenation.HyphenDictionary.German));
    }

    /// <summary>
    /// With neither path nor name, the PDF and DMS file go to the collection's document path under
    /// the document number. A second print after the subject changes must overwrite both files.
    /// </summary>
    [Fact]
    public void PrintPdf_WithoutSavePathAndName_WritesToTheCollectionPathAndOverwritesTheEarlierPrint()
    {
        // The folder path is written into the SQL string as a literal.
        _database.Execute($"UPDATE ReportCollections SET CollectionDocumentPath = '{_folder}'");
        Assert.Equal(Status_PrintEngine.None, Print(PrintType.PrintPdf, null, null));
        _database.Execute("UPDATE Reports SET ReportSubject = 'Planning meeting two' WHERE ReportID = 2");

        Assert.Equal(Status_PrintEngine.None, Print(PrintType.PrintPdf, null, null));

        // Exactly two files, so the second print did not add numbered copies.
        Assert.Equal(new[] { "2024-017-002.pdf", "2024-017-002.xml" }, Directory.GetFiles(_folder).Select(Path.GetFileName).OrderBy(s => s));
        Assert.Contains("Planning meeting two", TestFiles.GetPdfText(Path.Combine(_folder, "2024-017-002.pdf")));
        Assert.Equal("Planning meeting two", XDocument.Load(Path.Combine(_folder, "2024-017-002.xml")).Root.Element("Subject").Value);
    }

    [Fact]
    public void PrintPdf_OfACollectionWithoutDocumentTags_WritesNoDmsFile()
    {
        // report 41 belongs to collection SM, which has no document tags (collection JF has)
        Assert.Equal(Status_PrintEngine.None, Print(PrintType.PrintPdf, _folder, "Site", 41));

        // Only the PDF may exist; no DMS XML is written for this collection.
        Assert.Equal(new[] { "Site.pdf" }, Directory.GetFiles(_folder).Select(Path.GetFileName));
    }

    [Fact]
    public void PrintPdf_ToAMissingFolder_FailsAndWritesNoDmsFile()
    {
        // A target folder that does not exist makes the print fail with Error_GeneralPdf.
        Assert.Equal(Status_PrintEngine.Error_GeneralPdf, Print(PrintType.PrintPdf, Path.Combine(_folder, "missing"), "Minutes"));

        // GetFileSystemEntries also lists folders, so this also proves the missing folder was not
        // created.
        Assert.Empty(Directory.GetFileSystemEntries(_folder));
    }

    /// <summary>
    /// Calls PrintToPdf directly with an empty report and report 2's items. The item attachments
    /// must be appended: the stamped document on the second-to-last page and the linked PDF's page
    /// last.
    /// </summary>
    [Fact]
    public void PrintToPdf_WithoutEntities_MergesTheAttachmentsOfTheItems()
    {
        string lLinked = TestFiles.CreatePdf(Path.Combine(_folder, "linked.pdf"), "Site plan page");
        _database.Execute($"UPDATE ReportItemDocuments SET DocumentFullPath = '{lLinked}' WHERE ReportItemDocumentID = 2");

        // The export needs an open main window, as in the Print helper.
        using (var lForm = OpenMainForm())
        using (Entities lContext = _database.OpenEntities())
        {
            Assert.True(PrintingStaticMethods.PrintToPdf(new CurrentUserEnvironment(), new XtraReport(), PrintEntity.Collection, null, null, lContext.ReportCollectionSettings.First(s => s.ReportCollectionSettingID == 1),
                null, lContext.ReportItems.Where(s => s.ReportID == 2).ToList(), true, false, 0, 0, _folder, "Export.pdf", false, out _, null));
        }

        string lPdf = Path.Combine(_folder, "Export.pdf");
        int lPages = TestFiles.GetPdfPageCount(lPdf);
        Assert.Contains("Crane permit application", TestFiles.GetPdfText(lPdf, lPages - 1));
        Assert.Contains("Site plan page", TestFiles.GetPdfText(lPdf, lPages));
    }

    [Fact]
    public void PrintToPdf_WithoutOriginReport_KeepsTheExtensionOfAFreeName()
    {
        // Occupies the target name so the export has to pick another one.
        File.WriteAllText(Path.Combine(_folder, "Export.pdf"), "earlier");

        using (var lForm = OpenMainForm())
        {
            PrintingStaticMethods.PrintToPdf(new CurrentUserEnvironment(), new XtraReport(), PrintEntity.Collection, null, null, new ReportCollectionSetting(), null, null, true, false,
                0, 0, _folder, "Export.pdf", false, out _, null);
        }

        // The earlier file stays, and the new export gets "_(1)" inserted before ".pdf".
        Assert.Equal(new[] { "Export.pdf", "Export_(1).pdf" }, Directory.GetFiles(_folder).Select(Path.GetFileName).OrderBy(s => s));
    }

    [Fact]
    public void PrintToPdf_OfACollectionWithoutFileName_KeepsTheSlashesOfTheDateOutOfThePath()
    {
        CultureInfo lCulture = Thread.CurrentThread.CurrentCulture;
        // en-US makes the short date contain slashes, so the test can see them replaced with
        // hyphens in the generated name.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
        try
        {
            using (var lForm = OpenMainForm())
            {
                Assert.True(PrintingStaticMethods.PrintToPdf(new CurrentUserEnvironment(), new XtraReport(), PrintEntity.Collection, null, null, new ReportCollectionSetting(), new Project { ProjectShort = "RIV" },
                    null, false, false, 0, 0, _folder, null, false, out _, null));
            }

            // Without a file name the collection export is named "Report_" plus the project short
            // and the date, so M/d/yyyy becomes M-d-yyyy.
            Assert.Equal(new[] { "Report_RIV_" + DateTime.Now.ToShortDateString().Replace('/', '-') + ".pdf" }, Directory.GetFiles(_folder).Select(Path.GetFileName));
        }
        finally
        {
            // The culture is restored even when an assertion fails, so later tests on this thread
            // keep their culture.
            Thread.CurrentThread.CurrentCulture = lCulture;
        }
    }

    private static Form OpenMainForm()
    {
        // the application's main window: the engine runs the exports on its thread
        var lForm = new Form { ShowInTaskbar = false };
        // Showing the form creates its handle; callers dispose it through using.
        lForm.Show();
        return lForm;
    }

    /// <summary>
    /// Runs the synchronous engine for one report with a new environment and licence. The form and
    /// the context live only for this call, and the engine's status is returned unchanged.
    /// </summary>
    private Status_PrintEngine Print(PrintType aPrintType, string aSavePath, string aFileName = null, int aReportId = 2)
    {
        using (var lForm = OpenMainForm())
        using (Entities lContext = _database.OpenEntities())
        {
            return PrintingStaticMethods.EngangeGartetixXPrintEngine_ForPrint(new CurrentUserEnvironment(), new LicenceCoreData(), aReportId, aPrintType, aSavePath, aFileName, lContext, false, false, false);
        }
    }

    private Status_PrintEngine PrintAsync(PrintType aPrintType)
    {
        // as the application: the engine runs in the background while the progress window is shown on the UI thread
        return MainWindow.Run(() =>
        {
            // The context is opened inside the delegate and disposed there after the status is
            // read.
            using (Entities lContext = _database.OpenEntities())
            {
                // Starts the engine before the progress window is shown.
                PrintingStaticMethods.EngangeGartetixXPrintEngineAsync(new CurrentUserEnvironment(), new LicenceCoreData(), 2, aPrintType, _folder, "Minutes", lContext, false, false, true);
                MessageProgress.Show(PrintingStaticMethods.StepsInReport, false, Application.OpenForms[0]);
                // The static status is read only after the progress call returns.
                return PrintingStaticMethods.StatusForAsyncPrinting;
            }
        });
    }

    /// <summary>
    /// Unzips the workbook beside itself (path plus "_") and joins the values of all leaf elements
    /// of the first sheet. ExtractToDirectory throws if the files already exist, so each workbook
    /// can be read once.
    /// </summary>
    private static string ReadXlsxText(string aPath)
    {
        ZipFile.ExtractToDirectory(aPath, aPath + "_");
        return string.Join(" ", XDocument.Load(Path.Combine(aPath + "_", "xl", "worksheets", "sheet1.xml")).Descendants().Where(s => !s.HasElements).Select(s => s.Value));
    }

    private static string TextColour(string aPdfXml, string aText)
    {
        // Finds the font id of the first text element whose whole content, optionally bold, equals
        // aText.
        string lFont = Regex.Match(aPdfXml, "font=\"(\\d+)\">(<b>)?" + Regex.Escape(aText) + "<").Groups[1].Value;
        // Returns that font spec's colour. If the text was not found, the id is empty, nothing
        // matches, and the empty string is returned.
        return Regex.Match(aPdfXml, "<fontspec id=\"" + lFont + "\"[^>]* color=\"([^\"]+)\"").Groups[1].Value;
    }

    /// <summary>
    /// Each part is searched with an ordinal comparison, starting just after the end of the
    /// previous match, so a repeated part needs a second occurrence. In "BA B", parts "A" then "B"
    /// find A at 1 and then B at 3.
    /// </summary>
    private static void AssertInOrder(string aText, params string[] aParts)
    {
        int lPosition = 0;
        foreach (string lPart in aParts)
        {
            int lFound = aText.IndexOf(lPart, lPosition, StringComparison.Ordinal);
            // The failure message includes the search position and the whole text, to show where
            // the order broke.
            Assert.True(lFound >= 0, $"'{lPart}' not found after position {lPosition} in:\n{aText}");
            lPosition = lFound + lPart.Length;
        }
    }
}

/*
 * Tests the file-output side of printing: picking a folder and name, the save dialog, overwriting
 * or locked files, opening the result, storing it in StoredDocuments, the follow-up notification,
 * work-log lines and the e-mail document number. A DialogUser answers dialogs from a script of
 * answers and records each one in Seen as "title: text -> answer", so tests check both the results
 * and the exact prompts. RightsManager flags are static; the tests set them and reset them in
 * finally blocks. Shell runs sh commands to change permissions or mark files executable.
 */
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Example;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Notify;
using Gartetix.GartetixX.Tools;

using System.Diagnostics;
using System.Windows.Forms;

using Xunit;

namespace Gartetix.GartetixX.Printing.Tests;

public class PrintToFileTests
{
    /// <summary>
    /// The notification name used to receive the request to show stored documents.
    /// </summary>
    private const string NotificationOpenStoredDocDialog = "NotificationOpenStoredDocDialog";

    [Fact]
    public void SaveDialogThenCheckIfFileIsLocked_AsksBeforeOverwritingTheChosenFile()
    {
        var lFolder = TestFiles.CreateTempFolder();
        var lExisting = Path.Combine(lFolder, "Minutes.pdf");
        // An existing file at the target is what makes the overwrite question appear.
        File.WriteAllText(lExisting, "old print");

        // The answers are used in order: the name typed into the save dialog, then Yes to the
        // overwrite question.
        using (var lUser = new DialogUser("Minutes", "Yes"))
        {
            // A path in an existing folder needs no dialog, so the call returns false and splits
            // the path into folder and file name.
            Assert.False(PrintingUiStaticMethods.GetPrintPath(lExisting, out var lPath, out var lName));
            var lResult = PrintingUiStaticMethods.GetPathFromFileDialog(lPath, lName, PrintType.ExportPdf, new SaveFileDialog { OverwritePrompt = false }, null,
                out lPath, out lName, out var lNewPath);

            Assert.Equal(DialogResult.OK, lResult);
            // Returns true after the user agrees; by then the old file has been deleted.
            Assert.True(PrintingUiStaticMethods.CheckIfFileIsLocked(PrintType.ExportPdf, lPath, lName));
            Assert.Equal(lExisting, Path.Combine(lPath, lName + ".pdf"));
            Assert.False(lNewPath);
            Assert.False(File.Exists(lExisting));
            Assert.StartsWith("Save As: PDF files (*.pdf) | Minutes.pdf", lUser.Seen[0]);
            Assert.Equal("Document exists: The document already exists. Do you want to overwrite it? -> Yes", lUser.Seen[1]);
        }
    }

    /// <summary>
    /// Row columns: provided path, web-remote user, store-only user, expected folder, expected
    /// name, whether a dialog is needed, and the number of messages. For example, a path in a
    /// missing folder falls back to My Documents, keeps the name, needs a dialog and shows one
    /// message. A web-remote user with an empty path gets the download folder and the name
    /// "Downloads".
    /// </summary>
    [Theory]
    [InlineData("{dir}/Minutes.pdf", false, false, "{dir}", "Minutes.pdf", false, 0)]
    [InlineData("", false, false, "{temp}", "", true, 0)]
    [InlineData("{dir}/missing/Minutes.pdf", false, false, "{documents}", "Minutes.pdf", true, 1)]
    [InlineData("{dir}/Minutes.pdf", true, false, "{download}", "Minutes.pdf", false, 0)]
    [InlineData("", true, false, "{download}", "Downloads", false, 0)]
    [InlineData("{dir}/Minutes.pdf", false, true, "{prints}", "Minutes.pdf", false, 0)]
    public void GetPrintPath_TakesTheFolderByUserKindAndAsksForAMissingFolder(string aProvided, bool aWebRemote, bool aStoreOnly, string aFolder, string aName,
        bool aDialogNeeded, int aMessages)
    {
        var lDir = TestFiles.CreateTempFolder();
        // Placeholders are expanded at run time because the temporary folder is created per test.
        string Expand(string aText) => aText.Replace("{dir}", lDir).Replace("{temp}", Path.GetTempPath()).Replace("{download}", Path.Combine(lDir, "Downloads"))
            .Replace("{documents}", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
        // These settings are static; the two flags are reset in finally so that other tests see
        // them off.
        RightsManager.IsWebRemoteUser = aWebRemote;
        RightsManager.WebRemoteDownloadPath = Path.Combine(lDir, "Downloads");
        RightsManager.OnlyAllowStoreDocument = aStoreOnly;
        try
        {
            using (var lUser = new DialogUser("OK"))
            {
                Assert.Equal(aDialogNeeded, PrintingUiStaticMethods.GetPrintPath(Expand(aProvided), out var lPath, out var lName));

                Assert.Equal(aName, lName);
                Assert.Equal(aMessages, lUser.Seen.Count);
                // A store-only user gets a generated folder, so the test checks only its prefix
                // and that it exists.
                if (aFolder == "{prints}")
                {
                    Assert.StartsWith(Path.Combine(FileTools.TempRoot, "Prints_"), lPath);
                    Assert.True(Directory.Exists(lPath));
                }
                else
                {
                    Assert.Equal(Expand(aFolder), lPath);
                }
            }
        }
        finally
        {
            RightsManager.IsWebRemoteUser = RightsManager.OnlyAllowStoreDocument = false;
        }
    }

    /// <summary>
    /// A typed full path into another folder moves the result there and sets aNewFolder. Cancel
    /// returns DialogResult.Cancel and keeps the starting name "Start". DocxDoNotCloseApp offers
    /// the RTF filter.
    /// </summary>
    [Theory]
    [InlineData(PrintType.ExportPdf, "Minutes", DialogResult.OK, "PDF files (*.pdf)", "Minutes", false)]
    [InlineData(PrintType.ExportRtfEditableVersion, "{sub}/Minutes.rtf", DialogResult.OK, "RTF files (*.rtf)", "Minutes", true)]
    [InlineData(PrintType.ExportDocxDoNotCloseApp, "Cancel", DialogResult.Cancel, "RTF files (*.rtf)", "Start", false)]
    [InlineData(PrintType.ExportXlsx, "List", DialogResult.OK, "Excel files (*.xlsx)", "List", false)]
    public void GetPathFromFileDialog_OffersTheExportTypeAndReturnsTheChosenFolderAndName(PrintType aType, string aTyped, DialogResult aResult, string aFilter,
        string aName, bool aNewFolder)
    {
        var lFolder = TestFiles.CreateTempFolder();
        var lSub = Directory.CreateDirectory(Path.Combine(lFolder, "sub")).FullName;

        using (var lUser = new DialogUser(aTyped.Replace("{sub}", lSub)))
        {
            Assert.Equal(aResult, PrintingUiStaticMethods.GetPathFromFileDialog(lFolder, "Start", aType, new SaveFileDialog { OverwritePrompt = false }, null,
                out var lPath, out var lName, out var lNewPath));

            // Exactly one dialog, the save dialog, appears; its record shows the filter and the
            // proposed name.
            Assert.StartsWith("Save As: " + aFilter + " | Start", Assert.Single(lUser.Seen));
            Assert.Equal(aNewFolder ? lSub : lFolder, lPath);
            Assert.Equal(aName, lName);
            Assert.Equal(aNewFolder, lNewPath);
        }
    }

    /// <summary>
    /// Rows: a PDF where the user declines gives false after one dialog. An XLSX where the user
    /// agrees gives true and deletes the file. A locked RTF gives a second message and false. For
    /// DocxDoNotCloseApp the file on disk is .pdf, so no question is asked and the file stays.
    /// </summary>
    [Theory]
    [InlineData(PrintType.ExportPdf, ".pdf", false, new[] { "No" }, false, 1)]
    [InlineData(PrintType.ExportXlsx, ".xlsx", false, new[] { "Yes" }, true, 1)]
    [InlineData(PrintType.ExportRtfEditableVersion, ".rtf", true, new[] { "Yes", "OK" }, false, 2)]
    [InlineData(PrintType.ExportDocxDoNotCloseApp, ".pdf", false, new string[0], true, 0)]
    public void CheckIfFileIsLocked_AsksToOverwriteAndReportsAFileInUse(PrintType aType, string aExtension, bool aLocked, string[] aAnswers, bool aWritable,
        int aDialogs)
    {
        var lFolder = TestFiles.CreateTempFolder();
        var lFile = Path.Combine(lFolder, "Minutes" + aExtension);
        File.WriteAllText(lFile, "old print");
        if (aLocked)
        {
            // chattr +i makes the file immutable where that is supported; otherwise removing write
            // permission from the folder stops the file from being deleted.
            Shell($"chattr +i '{lFile}' 2>/dev/null || chmod a-w '{lFolder}'");
        }

        try
        {
            using (var lUser = new DialogUser(aAnswers))
            {
                Assert.Equal(aWritable, PrintingUiStaticMethods.CheckIfFileIsLocked(aType, lFolder, "Minutes"));

                Assert.Equal(aDialogs, lUser.Seen.Count);
                // The file is gone exactly when a dialog was answered and the overwrite went
                // through.
                Assert.Equal(aWritable && aDialogs > 0, !File.Exists(lFile));
                if (aLocked)
                {
                    Assert.Equal($"Printing: The file {lFile} is in use and cannot be overwritten. Please close it and try again. -> OK", lUser.Seen[1]);
                }
            }
        }
        finally
        {
            // Undoes whichever lock was applied; chattr errors are discarded.
            Shell($"chattr -i '{lFile}' 2>/dev/null; chmod u+w '{lFolder}'");
        }
    }

    [Theory]
    [InlineData(false, PrintType.ExportPdf, false)]
    [InlineData(true, PrintType.ExportPdf, true)]
    [InlineData(false, PrintType.ExportRtfEditableVersion, true)]
    [InlineData(false, PrintType.ExportDocxDoNotCloseApp, false)]
    public void CheckMsWordForOptionalPrint_NeedsWordForOptionalPrintingAndEditableRtf(bool aOptionalPrinting, PrintType aType, bool aNeedsWord)
    {
        var lCollection = new ReportCollection { ReportCollectionSetting = new ReportCollectionSetting { ReportCollectionSettingID = 1, UseOptionalPDFPrinting = aOptionalPrinting } };
        // Word matters only when the row needs it, so the expected result depends on whether the
        // host has Word.
        var lWordMissing = aNeedsWord && !SystemInfo.CheckForMSWord();

        using (var lUser = new DialogUser("OK"))
        {
            Assert.Equal(!lWordMissing, PrintingUiStaticMethods.CheckMsWordForOptionalPrint(lCollection, aType));

            Assert.Equal(lWordMissing ? new[] { "Information: Microsoft Word is not installed; the optional Word printing cannot be used. -> OK" } : new string[0], lUser.Seen);
        }
    }

    [Theory]
    [InlineData(true, true, true)]
    [InlineData(false, true, false)]
    [InlineData(true, false, false)]
    public void OpenPrintedFile_StartsTheFileOnlyWhenTheUserWantsCreatedFilesOpened(bool aUserOption, bool aOpenFileAlways, bool aStarted)
    {
        var lFolder = TestFiles.CreateTempFolder();
        var lFile = Path.Combine(lFolder, "Minutes.pdf");
        // The "PDF" is a shell script that writes a marker file, so the test can tell whether it
        // was started.
        File.WriteAllText(lFile, $"#!/bin/sh\necho started > '{lFolder}/started'\n");
        Shell($"chmod +x '{lFile}'");
        RightsManager.AutomaticallyOpenCreatedFile = aUserOption;
        try
        {
            PrintingUiStaticMethods.OpenPrintedFile(lFile, aOpenFileAlways);

            // The pause gives a started process time to write its marker.
            Thread.Sleep(1500);
            // The file starts only when both the user option and aOpenFileAlways are true.
            Assert.Equal(aStarted, File.Exists(Path.Combine(lFolder, "started")));
        }
        finally
        {
            RightsManager.AutomaticallyOpenCreatedFile = false;
        }
    }

    [Fact]
    public void SavePrintToDatabase_StoresTheFileAndAsksTheApplicationToShowTheStoredDocuments()
    {
        var lDatabase = new TestDatabase();
        var lFile = TestFiles.CreatePdf(Path.Combine(TestFiles.CreateTempFolder(), "Minutes 002.pdf"), "Minutes of meeting 002");
        var lReceived = new List<Notification>();
        // The delegate is kept in a variable so that the same instance can be unsubscribed.
        Action<Notification> lListener = lReceived.Add;
        NotificationCenter.Subscribe(NotificationOpenStoredDocDialog, lListener);
        try
        {
            using (var lContext = lDatabase.OpenEntities())
            {
                Assert.True(PrintingUiStaticMethods.SavePrintToDatabase(lFile, "Minutes 002 as sent", PrintDocumentType.Report, 2, 1, 1, lContext,
                    AfterPrintAction.OpenStoreReportDocument, 2));
            }
        }
        finally
        {
            NotificationCenter.Unsubscribe(NotificationOpenStoredDocDialog, lListener);
        }

        // One concatenated query checks description, split file name and extension, ids and print
        // type together.
        Assert.Equal("Minutes 002 as sent|Minutes 002|.pdf|2|1|1|1", lDatabase.Scalar(
            "SELECT StoredDocumentDescription || '|' || DocumentName || '|' || DocumentExtension || '|' || ReportID || '|' || ReportCollectionID || '|' || ProjectID "
            + "|| '|' || StoredDocumentPrintType FROM StoredDocuments"));
        // The stored bytes must equal the file's bytes.
        Assert.Equal(File.ReadAllBytes(lFile), (byte[])lDatabase.Scalar("SELECT DocumentData FROM StoredDocuments"));
        // The notification argument is a tuple of the level, the document type and the id of the
        // documents to show.
        Assert.Equal(Tuple.Create(StoredDocumentLevel.Report, PrintDocumentType.Report, (int?)2), Assert.Single(lReceived).Argument);
    }

    [Fact]
    public void SavePrintToDatabase_StoresNothingForAMissingFile()
    {
        var lDatabase = new TestDatabase();

        // The named arguments leave the context out; a missing file makes the call return false
        // and add nothing.
        Assert.False(PrintingUiStaticMethods.SavePrintToDatabase(Path.Combine(lDatabase.Folder, "missing.pdf"), "Missing", PrintDocumentType.Report, 1, 1, 1,
            aAction: AfterPrintAction.OpenStoreReportDocument, aActionId: 1));

        Assert.Equal(0L, lDatabase.Scalar("SELECT COUNT(*) FROM StoredDocuments"));
    }

    /// <summary>
    /// OpenStoreReportDocument with a null id and the Empty action send no notification; the
    /// company list is sent even with a null id.
    /// </summary>
    [Theory]
    [InlineData(AfterPrintAction.OpenStoreReportDocument, 5, StoredDocumentLevel.Report, PrintDocumentType.Report)]
    [InlineData(AfterPrintAction.OpenStoreProjectWork, 1, StoredDocumentLevel.Project, PrintDocumentType.Repoting)]
    [InlineData(AfterPrintAction.OpenStoreCompanyList, null, StoredDocumentLevel.Yearless, PrintDocumentType.AddressList)]
    [InlineData(AfterPrintAction.OpenStoreReportDocument, null, null, null)]
    [InlineData(AfterPrintAction.Empty, 5, null, null)]
    public void DoPrintAfterAction_NamesTheStoredDocumentsToShow(AfterPrintAction aAction, int? aEntityId, StoredDocumentLevel? aLevel, PrintDocumentType? aType)
    {
        var lReceived = new List<Notification>();
        Action<Notification> lListener = lReceived.Add;
        NotificationCenter.Subscribe(NotificationOpenStoredDocDialog, lListener);
        try
        {
            PrintingUiStaticMethods.DoPrintAfterAction(aAction, aEntityId);
        }
        finally
        {
            NotificationCenter.Unsubscribe(NotificationOpenStoredDocDialog, lListener);
        }

        Assert.Equal(aLevel == null ? new object[0] : new object[] { Tuple.Create(aLevel.Value, aType.Value, aEntityId) }, lReceived.Select(s => s.Argument));
    }

    /// <summary>
    /// A print type with no wording of its own is written with its enum name.
    /// </summary>
    [Theory]
    [InlineData(PrintType.ExportPdf, "Printing Report 002 as pdf.")]
    [InlineData(PrintType.ExportDocxDoNotCloseApp, "Printing Report 002 as rtf.")]
    [InlineData(PrintType.ExportRtfEditableVersion, "Printing Report 002 as rtf for editing.")]
    [InlineData(PrintType.ExportXlsx, "Printing Report 002 as xlsx.")]
    [InlineData(PrintType.ReportDesignerPreview, "Printing Report 002 as unspecified type: ReportDesignerPreview")]
    public void WorkLogPrint_WritesThePrintToTheWorkLog(PrintType aType, string aEntry)
    {
        using (var lContext = new TestDatabase().OpenEntities())
        {
            PrintingUiStaticMethods.WorkLogPrint(new CurrentUserEnvironment(), aType, "Report 002", 2, lContext);
        }

        // Log lines are tab-separated; the first two fields are not compared.
        var lLine = File.ReadLines(WorkLogger.LogFilePath).Last().Split('\t');
        Assert.Equal(new[] { "Printing", "PrintToFile", "2", "OK", aEntry }, lLine.Skip(2));
    }

    [Fact]
    public void GetDocumentNumberStringForEmail_IsTheFileNameOfTheDocumentNumber()
    {
        var lDatabase = new TestDatabase();
        // Report 2 gets a template with macros; report 1 gives the predecessor code, which appears
        // as "(001)".
        lDatabase.Execute("UPDATE Reports SET ReportCode = '001' WHERE ReportID = 1; "
            + "UPDATE Reports SET ReportCode = '002', DocumentNumber = 'M/<<CollectionShort>>-<<ReportCode>> (<<PredecessorReportCode>>)' WHERE ReportID = 2");
        using (var lContext = lDatabase.OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == 2);
            var lEntities = lReport.GetMacroEntities(lContext, true);

            // The "/" in the template comes out as "_" in the result.
            Assert.Equal($"M_{lEntities.Item3.CollectionShort}-002 (001)",
                PrintingStaticMethods.GetDocumentNumberStringForEmail(new CurrentUserEnvironment(), lReport, lEntities.Item2, lEntities.Item1, lEntities.Item3, lEntities.Item4));
        }
    }

    /// <summary>
    /// A blank template or a missing project gives an empty string.
    /// </summary>
    [Theory]
    [InlineData("<<ReportCode>>", true, "002")]
    [InlineData(" ", true, "")]
    [InlineData("<<ReportCode>>", false, "")]
    public void GetDocumentNumberStringForEmail_IsEmptyWithoutDocumentNumberOrProject(string aDocumentNumber, bool aWithProject, string aExpected)
    {
        var lReport = new Report { ReportCode = "002", DocumentNumber = aDocumentNumber };

        Assert.Equal(aExpected, PrintingStaticMethods.GetDocumentNumberStringForEmail(new CurrentUserEnvironment(), lReport, null,
            aWithProject ? new Project() : null, new ReportCollection()));
    }

    [Fact]
    public void ShowPreviewToolDialog_FailsWithoutAReport()
    {
        // ReportForPreview is static, so clearing it stops a report set by another test from
        // reaching this call.
        PrintingStaticMethods.ReportForPreview = null;

        Assert.False(PrintingUiStaticMethods.ShowPreviewToolDialog(null, null, out var lStatus));
        Assert.Equal(Status_PrintEngine.Empty, lStatus);
    }

    private static void Shell(string aCommand)
    {
        // Waits for the command, so the file state is settled before the test goes on.
        Process.Start(new ProcessStartInfo("sh", $"-c \"{aCommand}\"") { UseShellExecute = false }).WaitForExit();
    }
}

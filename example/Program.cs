/*
 * Runs one command-line verb inside a live Windows Forms message loop and turns its result into
 * the process exit code. Main builds an empty main window, registers it as the shared main form,
 * and starts the chosen verb from the window's Shown handler, so dialogs and progress windows
 * opened by the verbs have an owner and a running loop. RunVerb maps the verb name to a handler in
 * the partial class files, and most handlers print "Status:" and "Output:" lines through Report,
 * whose return value becomes the exit code. Exit code 2 means bad usage, 1 a failure or missing
 * output, and 0 an existing output.
 */
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Tools;

using PdfSharp.Pdf.IO;

using System.Windows.Forms;

namespace Gartetix.GartetixX.Example;

/// <summary>
/// The host program: plays the main application's part for the printing module. It opens a plain main window,
/// runs the job named by its first argument, prints the status and the output path, and exits.
/// </summary>
internal static partial class Program
{
    /// <summary>
    /// One instance shared by every verb that passes an environment to the printing calls.
    /// </summary>
    private static readonly CurrentUserEnvironment _environment = new CurrentUserEnvironment();

    // the host hands in no licence data: the prints say so
    private static readonly LicenceCoreData _licence = new LicenceCoreData();

    [STAThread]
    private static int Main(string[] aArgs)
    {
        // With no verb the usage line is printed and 2 returned before any window is created.
        if (aArgs.Length == 0)
        {
            Console.WriteLine("usage: GartetixX.Example.exe <verb> [arguments]   (the verbs are listed in README.md)");
            return 2;
        }

        // Starts at 1 so that an exception in the verb, or a window that closes before Shown runs,
        // still yields failure; the Shown handler overwrites it with the verb's own code.
        var lExitCode = 1;
        Application.EnableVisualStyles();
        var lMainForm = new Form { Text = "GartetixX", Width = 640, Height = 480 };
        // Set before the window is shown because verbs pass GartetixDefs.MainForm as the owner of
        // their progress windows.
        GartetixDefs.MainForm = lMainForm;
        // The verb runs from Shown rather than before Application.Run, so it runs on the UI thread
        // with the message loop already pumping, which the modal dialogs and the background dialog
        // answerers depend on.
        lMainForm.Shown += (s, e) =>
        {
            try
            {
                lExitCode = RunVerb(aArgs[0], aArgs.Skip(1).ToArray());
            }
            catch (Exception ex)
            {
                // The exception is caught so the window still closes and the loop ends; the exit
                // code stays 1.
                Console.WriteLine("Status: Error");
                Console.WriteLine(ex);
            }

            // Closing the main form ends Application.Run, after which Main returns the captured
            // code.
            lMainForm.Close();
        };
        Application.Run(lMainForm);
        return lExitCode;
    }

    /// <summary>The sample database beside the program, created on first use; the connection string "Entities" of App.config points at it.</summary>
    private static Entities OpenEntities()
    {
        // Prepare points DataDirectory at the program folder and creates the database file only
        // when it is missing, so rows written by earlier runs are kept.
        SampleDatabase.Prepare(SampleDatabase.BaseDirectory);
        return CurrentState.GetDefaultEntities();
    }

    private static int Report(object aStatus, string aOutput)
    {
        Console.WriteLine("Status: " + aStatus);
        Console.WriteLine("Output: " + aOutput);
        // The status text does not affect the code: a null output, or a path that exists neither
        // as a file nor as a folder, gives 1, and anything else gives 0.
        return aOutput != null && (File.Exists(aOutput) || Directory.Exists(aOutput)) ? 0 : 1;
    }

    private static int RunVerb(string aVerb, string[] aArgs)
    {
        // An unknown verb returns 2, like the usage case.
        switch (aVerb)
        {
            case "merge-pdf":
                return MergePdf(aArgs);
            case "print-report":
                return PrintReport(aArgs);
            case "dms-file":
                return DmsFile(aArgs);
            case "print-path":
                return PrintPath(aArgs);
            case "save-dialog":
                return SaveDialog(aArgs);
            case "check-locked":
                return CheckLocked(aArgs);
            case "word-check":
                return WordCheck(aArgs);
            case "open-file":
                return OpenFile(aArgs);
            case "store-print":
                return StorePrint(aArgs);
            case "work-log":
                return WorkLog(aArgs);
            case "email-name":
                return EmailName(aArgs);
            case "protocol-parts":
                return ProtocolParts(aArgs);
            case "agenda-header":
                return AgendaHeader(aArgs);
            case "preview":
                return Preview(aArgs);
            case "print-reporting":
                return PrintReporting(aArgs);
            case "print-report-word":
                return PrintReportWord(aArgs);
            case "item-history":
                return ItemHistory(aArgs);
            case "check-documents":
                return CheckDocuments(aArgs);
            case "address-list":
                return AddressList(aArgs);
            case "project-address-list":
                return ProjectAddressList(aArgs);
            case "photo-doc":
                return PhotoDoc(aArgs);
            case "print-agenda":
                return PrintAgenda(aArgs);
            case "open-items":
                return OpenItems(aArgs);
            case "open-items-rtf":
                return OpenItemsRtf(aArgs);
            default:
                Console.WriteLine("Unknown verb: " + aVerb);
                return 2;
        }
    }

    // merge-pdf <target.pdf> <file> <stamp> [<file> <stamp> ...]
    private static int MergePdf(string[] aArgs)
    {
        var lFiles = new List<string>();
        var lStamps = new List<string>();
        // Arguments after the target are read in file and stamp pairs from index 1; a trailing
        // file without a stamp is dropped, e.g. "t.pdf a.pdf s1 b.pdf" has length 4, so i=1 takes
        // (a.pdf, s1) and i=3 stops because 4 < 4 fails.
        for (var i = 1; i + 1 < aArgs.Length; i += 2)
        {
            lFiles.Add(aArgs[i]);
            lStamps.Add(aArgs[i + 1]);
        }

        PdfTools.StampAndMergeDocuments(aArgs[0], lFiles, lStamps, true, false,
            new[] { "GartetixX", "GartetixX", Environment.UserName, string.Empty, "Merged documents", Path.GetFileNameWithoutExtension(aArgs[0]) });

        // The merged file is reopened in import mode only to count its pages for the printout.
        using (var lDocument = PdfReader.Open(aArgs[0], PdfDocumentOpenMode.Import))
        {
            Console.WriteLine("Status: OK");
            Console.WriteLine("Output: " + Path.GetFullPath(aArgs[0]));
            Console.WriteLine("Pages: " + lDocument.PageCount);
        }

        return 0;
    }
}

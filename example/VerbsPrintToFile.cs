/*
 * Verbs that drive single helpers of the printing UI (choosing a print path, the save dialog, lock
 * checks, opening a file, storing a print in the database, the work log and the e-mail name) and
 * print their results. Dialog answers given as "--answer" options are split off by TakeAnswers and
 * handed to a DialogUser, whose background thread clicks through the modal dialogs in order.
 * EndAnswers stops that thread and lists what it saw, so every dialog opened between the two calls
 * is answered from the queue. TakeOptions removes options from the argument array by ref, which is
 * why positional arguments are read only after all options are taken.
 */
using Gartetix.GartetixX.Data;
using Gartetix.GartetixX.Log;
using Gartetix.GartetixX.Notify;
using Gartetix.GartetixX.Printing;

using System.Windows.Forms;

namespace Gartetix.GartetixX.Example;

/// <summary>
/// A user at the screen, played by another thread: answers the modal dialogs as they open, one answer each in turn. A MessageDialog
/// gets a click on its button "button" + answer; the save dialog gets the answer typed as file name and "Save" clicked ("Cancel"
/// clicks Cancel). Dialogs beyond the answers are closed. Seen notes each dialog: its title, text and the answer.
/// </summary>
public sealed class DialogUser : IDisposable
{
    /// <summary>
    /// Filled once in the constructor and dequeued only by the background thread.
    /// </summary>
    private readonly Queue<string> _answers;
    private readonly Thread _thread;
    /// <summary>
    /// Volatile so the loop in Run sees the flag that Dispose sets from another thread.
    /// </summary>
    private volatile bool _stop;

    public DialogUser(params string[] aAnswers)
    {
        _answers = new Queue<string>(aAnswers);
        // A background thread, so an answerer that is still running does not keep the process
        // alive after Main returns.
        _thread = new Thread(Run) { IsBackground = true };
        _thread.Start();
    }

    /// <summary>
    /// Added to on the UI thread inside Answer, and read by EndAnswers after Dispose returns.
    /// </summary>
    public List<string> Seen { get; } = new List<string>();

    public void Dispose()
    {
        _stop = true;
        // Waits at most 5 seconds for the loop to notice the stop flag, which it checks every 100
        // ms between dialogs.
        _thread.Join(5000);
    }

    private void Run()
    {
        // Sleeps before the first look and after each pass, so open dialogs are looked for every
        // 100 ms until stopped.
        for (Thread.Sleep(100); !_stop; Thread.Sleep(100))
        {
            Form lDialog;
            try
            {
                // The last open form that is modal, visible and has a handle counts as the current
                // dialog; the handle is needed before Invoke can run code on it.
                lDialog = Application.OpenForms.Cast<Form>().LastOrDefault(s => s.Modal && s.Visible && s.IsHandleCreated);
            }
            catch (InvalidOperationException)
            {
                // Enumerating OpenForms from this thread can throw while the UI thread opens or
                // closes a form; that pass is skipped and retried after the next sleep.
                continue;
            }

            if (lDialog != null)
            {
                // Each dialog takes the next answer; once the queue is empty the answer is null
                // and Answer closes the dialog instead of clicking a button.
                var lAnswer = _answers.Count > 0 ? _answers.Dequeue() : null;
                // Invoke runs Answer on the UI thread, where controls may be touched, and blocks
                // until it has finished.
                lDialog.Invoke(new Action(() => Answer(lDialog, lAnswer)));
                // Waits until the answered dialog is hidden or disposed, so the same dialog is not
                // given the following answer as well.
                while (lDialog.Visible && !lDialog.IsDisposed)
                {
                    Thread.Sleep(20);
                }
            }
        }
    }

    private void Answer(Form aDialog, string aAnswer)
    {
        // Flat list of every control of the dialog, nested ones included, filled by the recursive
        // Collect.
        var lControls = new List<Control>();
        void Collect(Control aParent)
        {
            foreach (Control lControl in aParent.Controls)
            {
                lControls.Add(lControl);
                Collect(lControl);
            }
        }

        Collect(aDialog);
        // A control named labelMessage marks a message dialog: its text is recorded, and the
        // answer picks the button named "button" + answer, e.g. "Yes" clicks buttonYes.
        var lText = lControls.FirstOrDefault(s => s.Name == "labelMessage")?.Text;
        var lButton = lControls.OfType<Button>().FirstOrDefault(s => s.Name == "button" + aAnswer);
        // Without that label the dialog is handled as the save dialog: the first editable combo
        // box is the file name box, and the recorded text is all combo texts joined by " | ".
        if (lText == null)
        {
            var lCombos = lControls.OfType<ComboBox>().ToList();
            var lFileName = lCombos.FirstOrDefault(s => s.DropDownStyle != ComboBoxStyle.DropDownList);
            lText = string.Join(" | ", lCombos.Select(s => s.Text));
            // The file name is typed only for a real answer; "Cancel" leaves the box unchanged.
            if (lFileName != null && aAnswer != null && aAnswer != "Cancel")
            {
                lFileName.Text = aAnswer;
            }

            // "Cancel" clicks the button labelled Cancel, and any other answer clicks Save; with
            // no answer no button is chosen.
            lButton = aAnswer == null ? null : lControls.OfType<Button>().FirstOrDefault(s => s.Text == (aAnswer == "Cancel" ? "Cancel" : "Save"));
        }

        // Records title, text and answer, or "closed" when no button matched, e.g. an answer that
        // names no button of a message dialog.
        Seen.Add(aDialog.Text + ": " + lText + " -> " + (lButton == null ? "closed" : aAnswer));
        if (lButton != null)
        {
            lButton.PerformClick();
        }
        else
        {
            // With no matching button the dialog is closed, which also ends its modal loop.
            aDialog.Close();
        }
    }
}

internal static partial class Program
{
    /// <summary>
    /// Notification name that store-print listens to, so it can print what the storing code posts.
    /// </summary>
    private const string NotificationOpenStoredDocDialog = "NotificationOpenStoredDocDialog";

    // print-path [<path>] [--web-remote <folder> | --store-only] [--answer OK]
    private static int PrintPath(string[] aArgs)
    {
        // "--web-remote <folder>" may occur more than once: any occurrence marks the user as web
        // remote, and the last folder becomes the download path.
        var lWebRemote = TakeOptions(ref aArgs, "--web-remote");
        RightsManager.IsWebRemoteUser = lWebRemote.Count > 0;
        RightsManager.WebRemoteDownloadPath = lWebRemote.LastOrDefault();
        // "--store-only" is a flag without a value.
        RightsManager.OnlyAllowStoreDocument = TakeOptions(ref aArgs, "--store-only", false).Count > 0;
        // Answers are taken after the other options, so only the positional path is left; it is
        // read as the first argument, or null when absent.
        var lUser = TakeAnswers(ref aArgs);
        var lShowDialog = PrintingUiStaticMethods.GetPrintPath(aArgs.FirstOrDefault(), out var lPath, out var lName);
        EndAnswers(lUser);
        var lResult = Report("OK", lPath);
        Console.WriteLine("Name: " + lName);
        Console.WriteLine("File dialog needed: " + lShowDialog);
        return lResult;
    }

    // save-dialog <pdf|rtf|rtf-edit|xlsx> [<path>] [--answer <file name>|Cancel] [--answer Yes|No] [--answer OK]
    private static int SaveDialog(string[] aArgs)
    {
        var lUser = TakeAnswers(ref aArgs);
        var lType = ParsePrintType(aArgs[0]);
        PrintingUiStaticMethods.GetPrintPath(aArgs.ElementAtOrDefault(1), out var lPath, out var lName);
        // OverwritePrompt is off so the dialog itself does not ask about an existing file;
        // CheckIfFileIsLocked asks afterwards, which is why the answers list Yes or No after the
        // file name.
        var lResult = PrintingUiStaticMethods.GetPathFromFileDialog(lPath, lName, lType, new SaveFileDialog { OverwritePrompt = false }, null,
            out lPath, out lName, out var lNewPath);
        // The lock check runs only when the dialog was confirmed; any other result leaves
        // lWritable false.
        var lWritable = lResult == DialogResult.OK && PrintingUiStaticMethods.CheckIfFileIsLocked(lType, lPath, lName);
        EndAnswers(lUser);
        // When the dialog was not confirmed the status is its result, e.g. "Cancel"; otherwise it
        // is OK or NotOverwritten.
        Console.WriteLine("Status: " + (lResult != DialogResult.OK ? lResult.ToString() : lWritable ? "OK" : "NotOverwritten"));
        // The extension is the type text before any dash, so "rtf-edit" prints a ".rtf" path.
        Console.WriteLine("Output: " + Path.Combine(lPath, lName + "." + aArgs[0].Split('-')[0]));
        Console.WriteLine("New folder: " + lNewPath);
        return lWritable ? 0 : 1;
    }

    // check-locked <file.pdf|.rtf|.xlsx> [--answer Yes|No] [--answer OK]
    private static int CheckLocked(string[] aArgs)
    {
        var lUser = TakeAnswers(ref aArgs);
        var lFile = Path.GetFullPath(aArgs[0]);
        // The type comes from the extension without its dot, so only pdf, rtf and xlsx files pass
        // ParsePrintType; folder and bare name are passed separately.
        var lWritable = PrintingUiStaticMethods.CheckIfFileIsLocked(ParsePrintType(Path.GetExtension(lFile).TrimStart('.')), Path.GetDirectoryName(lFile),
            Path.GetFileNameWithoutExtension(lFile));
        EndAnswers(lUser);
        Console.WriteLine("Status: " + (lWritable ? "OK" : "NotOverwritten"));
        Console.WriteLine("Output: " + lFile);
        return lWritable ? 0 : 1;
    }

    // word-check <collectionId> <pdf|rtf|rtf-edit|xlsx> [--answer OK]
    private static int WordCheck(string[] aArgs)
    {
        var lUser = TakeAnswers(ref aArgs);
        using (var lContext = OpenEntities())
        {
            var lId = int.Parse(aArgs[0]);
            var lCollection = lContext.ReportCollections.FirstOrDefault(s => s.ReportCollectionID == lId);
            // lCollection is null for an unknown id; the output line below copes with that through
            // null-conditional access.
            var lUsable = PrintingUiStaticMethods.CheckMsWordForOptionalPrint(lCollection, ParsePrintType(aArgs[1]));
            EndAnswers(lUser);
            Console.WriteLine("Status: " + (lUsable ? "OK" : "WordMissing"));
            Console.WriteLine("Output: optional Word printing " + (lCollection?.ReportCollectionSetting?.UseOptionalPDFPrinting == true ? "on" : "off"));
            return lUsable ? 0 : 1;
        }
    }

    // open-file <file> [--option-off]
    private static int OpenFile(string[] aArgs)
    {
        // "--option-off" turns automatic opening off; without it opening is on.
        RightsManager.AutomaticallyOpenCreatedFile = TakeOptions(ref aArgs, "--option-off", false).Count == 0;
        var lFile = Path.GetFullPath(aArgs[0]);
        PrintingUiStaticMethods.OpenPrintedFile(lFile);
        // Pumps messages for about one second (20 × 50 ms), so a notice window opened by
        // OpenPrintedFile can appear before the forms are searched.
        for (var i = 0; i < 20; i++)
        {
            Application.DoEvents();
            Thread.Sleep(50);
        }

        // A form named MessageNotify is taken as the notice that the file was not opened.
        var lNotice = Application.OpenForms.Cast<Form>().FirstOrDefault(s => s.Name == "MessageNotify");
        Console.WriteLine("Status: " + (!RightsManager.AutomaticallyOpenCreatedFile ? "LeftClosed" : lNotice == null ? "Opened" : "NotOpened"));
        Console.WriteLine("Output: " + lFile);
        Console.WriteLine("Notice: " + lNotice?.Controls[0].Text);
        // Exit code 0 whenever no notice appeared, including when opening was switched off.
        return lNotice == null ? 0 : 1;
    }

    // store-print <reportId> <file> [<description>]
    private static int StorePrint(string[] aArgs)
    {
        var lReportId = int.Parse(aArgs[0]);
        var lFile = Path.GetFullPath(aArgs[1]);
        // Prints each notification posted under this name while storing; it is unsubscribed right
        // after SavePrintToDatabase returns.
        Action<Notification> lListener = s => Console.WriteLine($"Notification: {NotificationOpenStoredDocDialog} from {s.Sender}: {s.Argument}");
        NotificationCenter.Subscribe(NotificationOpenStoredDocDialog, lListener);
        using (var lContext = OpenEntities())
        {
            var lReport = lContext.Reports.First(s => s.ReportID == lReportId);
            // Item1 of the macro entities is used as the project; when it is null the project id
            // is passed as null.
            var lProject = lReport.GetMacroEntities(lContext, false).Item1;
            // Without a third argument the file name serves as the description.
            var lStored = PrintingUiStaticMethods.SavePrintToDatabase(lFile, aArgs.ElementAtOrDefault(2) ?? Path.GetFileName(lFile), PrintDocumentType.Report,
                lReportId, lReport.ReportCollectionID, lProject?.ProjectID, lContext, AfterPrintAction.OpenStoreReportDocument, lReportId);
            NotificationCenter.Unsubscribe(NotificationOpenStoredDocDialog, lListener);
            Console.WriteLine("Status: " + (lStored ? "OK" : "Failed"));
            Console.WriteLine("Output: " + lFile);
            if (!lStored)
            {
                return 1;
            }

            var lConnection = lContext.Database.Connection;
            // The context's connection may still be closed; it is opened so the raw query can run
            // on it.
            if (lConnection.State == System.Data.ConnectionState.Closed)
            {
                lConnection.Open();
            }

            using (var lCommand = lConnection.CreateCommand())
            {
                // The row with the highest id is taken as the one just stored, and its bytes are
                // compared with the file.
                lCommand.CommandText = "SELECT StoredDocumentID, StoredDocumentDescription, DocumentData FROM StoredDocuments ORDER BY StoredDocumentID DESC LIMIT 1";
                using (var lReader = lCommand.ExecuteReader())
                {
                    if (lReader.Read())
                    {
                        var lData = (byte[])lReader[2];
                        Console.WriteLine($"Stored document: #{lReader[0]} \"{lReader[1]}\", {lData.Length} bytes, same as the file: {lData.SequenceEqual(File.ReadAllBytes(lFile))}");
                    }
                }
            }

            return 0;
        }
    }

    // work-log <reportId> <pdf|rtf|rtf-edit|xlsx>
    private static int WorkLog(string[] aArgs)
    {
        using (var lContext = OpenEntities())
        {
            var lId = int.Parse(aArgs[0]);
            var lReport = lContext.Reports.First(s => s.ReportID == lId);
            PrintingUiStaticMethods.WorkLogPrint(_environment, ParsePrintType(aArgs[1]), "Report " + lReport.ReportCode, lId, lContext);
        }

        // The exit code depends on whether the log file exists; the last line printed is taken as
        // the entry just written.
        var lResult = Report("OK", WorkLogger.LogFilePath);
        Console.WriteLine("Entry: " + File.ReadLines(WorkLogger.LogFilePath).Last());
        return lResult;
    }

    // email-name <reportId>
    private static int EmailName(string[] aArgs)
    {
        using (var lContext = OpenEntities())
        {
            var lId = int.Parse(aArgs[0]);
            var lReport = lContext.Reports.First(s => s.ReportID == lId);
            var lMacros = lReport.GetMacroEntities(lContext, true);
            var lName = PrintingStaticMethods.GetDocumentNumberStringForEmail(_environment, lReport, lMacros.Item2, lMacros.Item1, lMacros.Item3, lMacros.Item4);
            // An empty name counts as no document number and gives exit code 1.
            Console.WriteLine("Status: " + (lName.Length > 0 ? "OK" : "NoDocumentNumber"));
            Console.WriteLine("Output: " + lName);
            Console.WriteLine("Document number: " + lReport.DocumentNumber);
            return lName.Length > 0 ? 0 : 1;
        }
    }

    /// <summary>
    /// Maps the verb argument to an export print type; note that "rtf" maps to
    /// ExportDocxDoNotCloseApp.
    /// </summary>
    private static PrintType ParsePrintType(string aType)
    {
        switch (aType)
        {
            case "pdf":
                return PrintType.ExportPdf;
            case "rtf":
                return PrintType.ExportDocxDoNotCloseApp;
            case "rtf-edit":
                return PrintType.ExportRtfEditableVersion;
            case "xlsx":
                return PrintType.ExportXlsx;
            default:
                throw new ArgumentException("Print type is one of pdf, rtf, rtf-edit, xlsx: " + aType);
        }
    }

    // removes "<name> <value>" (or the flag "<name>") from the arguments and returns the values
    private static List<string> TakeOptions(ref string[] aArgs, string aName, bool aWithValue = true)
    {
        var lValues = new List<string>();
        var lRest = new List<string>();
        for (var i = 0; i < aArgs.Length; i++)
        {
            if (aArgs[i] == aName)
            {
                // With a value the next argument is consumed by advancing i; a flag, or a name at
                // the very end, records the name itself. E.g. ["a","--answer","OK","b"] returns
                // ["OK"] and leaves ["a","b"].
                lValues.Add(aWithValue && i + 1 < aArgs.Length ? aArgs[++i] : aName);
            }
            else
            {
                lRest.Add(aArgs[i]);
            }
        }

        // Replaces the caller's array, so later index access sees only the remaining arguments.
        aArgs = lRest.ToArray();
        return lValues;
    }

    // the answers given as "--answer <text>" go to the dialogs in turn; without them a user at the screen answers
    private static DialogUser TakeAnswers(ref string[] aArgs)
    {
        var lAnswers = TakeOptions(ref aArgs, "--answer");
        // Without answers no answerer is started, and any dialog waits for the user at the screen.
        return lAnswers.Count > 0 ? new DialogUser(lAnswers.ToArray()) : null;
    }

    private static void EndAnswers(DialogUser aUser)
    {
        // Disposes first so the thread has stopped before Seen is read; a null user prints
        // nothing.
        aUser?.Dispose();
        foreach (var lSeen in aUser?.Seen ?? new List<string>())
        {
            Console.WriteLine("Dialog: " + lSeen);
        }
    }
}

using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace Gartetix.GartetixX.Printing.Tests;

internal static class MainWindow
{
    /// <summary>
    /// Runs the job on a new UI thread from the Shown event of a main window (Application.OpenForms[0]), as the example does. Mono's
    /// WindowsFormsSynchronizationContext posts to the first UI thread of the process, so the window's own context stands in for it.
    /// </summary>
    public static T Run<T>(Func<T> aJob)
    {
        T lResult = default;
        ExceptionDispatchInfo lError = null;
        var lThread = new Thread(() =>
        {
            using (var lMainForm = new Form { Text = "GartetixX" })
            {
                lMainForm.Shown += (s, e) =>
                {
                    // With AutoInstall off, controls created during the job do not replace
                    // MainWindowContext with a context of their own.
                    WindowsFormsSynchronizationContext.AutoInstall = false;
                    SynchronizationContext.SetSynchronizationContext(new MainWindowContext(lMainForm));
                    try
                    {
                        lResult = aJob();
                    }
                    catch (Exception ex)
                    {
                        lError = ExceptionDispatchInfo.Capture(ex);
                    }
                    finally
                    {
                        // Restored even when the job throws, so later forms install their usual
                        // context again.
                        WindowsFormsSynchronizationContext.AutoInstall = true;
                    }

                    // Closing the form ends Application.Run, so the thread finishes and Join
                    // returns.
                    lMainForm.Close();
                };
                Application.Run(lMainForm);
            }
        });
        // Windows Forms needs a single-threaded apartment.
        lThread.SetApartmentState(ApartmentState.STA);
        lThread.Start();
        lThread.Join();
        // Rethrown on the calling thread with the job's original stack trace.
        lError?.Throw();
        return lResult;
    }

    private sealed class MainWindowContext : SynchronizationContext
    {
        private readonly Form _form;

        public MainWindowContext(Form aForm) => _form = aForm;

        public override void Post(SendOrPostCallback aCallback, object aState) => _form.BeginInvoke(aCallback, aState);

        public override void Send(SendOrPostCallback aCallback, object aState) => _form.Invoke(aCallback, aState);
    }
}

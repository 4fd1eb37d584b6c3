/*
 * Runs a modal progress-bar window and lets worker threads advance it or close it. Show resets the
 * shared counters under _lock, publishes the form in _form and blocks in ShowDialog. Step and
 * SetNewMaxCount change the counters and push them to the bar, and Hide closes the window with OK.
 * All three reach the window through InvokeOnForm, which does nothing while no form with a handle
 * is published.
 */
using System.Windows.Forms;

namespace Gartetix.GartetixX.Message;

/// <summary>
/// The progress window of long running jobs. Step, SetNewMaxCount and Hide may be called from any thread.
/// </summary>
public static class MessageProgress
{
    /// <summary>
    /// Guards _form, _maxCount, _step and _hidePending, which the UI thread and worker threads
    /// share.
    /// </summary>
    private static readonly object _lock = new object();
    private static Form _form;
    private static ProgressBar _progressBar;
    private static int _maxCount = 1;
    private static int _step;
    /// <summary>
    /// Set by Hide, so that a Hide arriving before the window has a handle still closes the window
    /// once it is shown.
    /// </summary>
    private static bool _hidePending;

    public static int CurrentStep => _step;

    public static DialogResult Show(int aMaxCount, bool aTopMost, object aOwner = null)
    {
        lock (_lock)
        {
            _maxCount = Math.Max(aMaxCount, 1);
            _step = 0;
            _hidePending = false;
        }

        using (var lForm = new Form { Text = "GartetixX", Width = 360, Height = 110, StartPosition = FormStartPosition.CenterScreen, FormBorderStyle = FormBorderStyle.FixedDialog, ControlBox = true, MinimizeBox = false, MaximizeBox = false, TopMost = aTopMost })
        {
            _progressBar = new ProgressBar { Dock = DockStyle.Top, Height = 24, Maximum = _maxCount, Value = 0 };
            lForm.Controls.Add(_progressBar);
            lForm.Shown += (s, e) =>
            {
                if (_hidePending)
                {
                    Hide();
                }
            };
            lForm.FormClosing += (s, e) =>
            {
                // A close not started by Hide (which sets OK first) yields Cancel, for example
                // when the user presses the close box; so Show returns OK only after Hide.
                if (lForm.DialogResult == DialogResult.None || e.CloseReason == CloseReason.UserClosing && lForm.DialogResult != DialogResult.OK)
                {
                    lForm.DialogResult = DialogResult.Cancel;
                }
            };
            lock (_lock)
            {
                _form = lForm;
            }

            var lResult = lForm.ShowDialog(aOwner as IWin32Window);
            lock (_lock)
            {
                // Unpublishing the form turns later Step or Hide calls into no-ops instead of
                // touching a closed window.
                _form = null;
                _progressBar = null;
            }

            return lResult;
        }
    }

    public static void Step()
    {
        lock (_lock)
        {
            _step++;
            // Steps beyond the maximum raise it, so the bar stays full rather than overflowing:
            // with a maximum of 10, the 11th step makes both values 11.
            if (_step > _maxCount)
            {
                _maxCount = _step;
            }
        }

        UpdateProgressBar();
    }

    public static void SetNewMaxCount(int aMaxCount, bool aResetStep = false)
    {
        lock (_lock)
        {
            _maxCount = Math.Max(aMaxCount, 1);
            // The step restarts when asked or when it would lie beyond the new maximum: step 8
            // with a new maximum of 5 resets to 0.
            if (aResetStep || _step > _maxCount)
            {
                _step = 0;
            }
        }

        UpdateProgressBar();
    }

    public static void Hide()
    {
        lock (_lock)
        {
            _hidePending = true;
        }

        InvokeOnForm(aForm =>
        {
            aForm.DialogResult = DialogResult.OK;
            aForm.Close();
        });
    }

    private static void UpdateProgressBar()
    {
        InvokeOnForm(aForm =>
        {
            if (_progressBar != null)
            {
                // Maximum is set before Value so that the value always stays within the range the
                // ProgressBar accepts.
                _progressBar.Maximum = _maxCount;
                _progressBar.Value = Math.Min(_step, _maxCount);
            }
        });
    }

    private static void InvokeOnForm(Action<Form> aAction)
    {
        Form lForm;
        lock (_lock)
        {
            lForm = _form;
        }

        if (lForm == null || !lForm.IsHandleCreated)
        {
            return;
        }

        // Off the UI thread the action is queued with BeginInvoke, so worker threads do not wait
        // for the window.
        if (lForm.InvokeRequired)
        {
            lForm.BeginInvoke(aAction, lForm);
        }
        else
        {
            aAction(lForm);
        }
    }
}

/*
 * Shows a modal message form with an optional warning or question icon, a wrapped text and one
 * button per answer, and returns the answer that was clicked. Show picks the first live open form
 * as owner. When called off that form's thread, it runs ShowDialog there through Invoke and waits
 * for the answer. GetResults turns the MessageBoxButtons choice into the ordered answers that
 * ShowDialog makes buttons from.
 */
using Gartetix.GartetixX.Localization;
using System.Drawing;
using System.Windows.Forms;

namespace Gartetix.GartetixX.Message;

public enum MessageDialogIcon
{
    None,
    Warning,
    Question
}

/// <summary>
/// The message box of the application: a modal form named "MessageDialog" on the UI thread (the first open form's thread),
/// with one button per answer named "button" + DialogResult (e.g. buttonYes). Another thread can answer it like a user:
/// find the form in Application.OpenForms and call PerformClick on the button through Invoke.
/// </summary>
public static class MessageDialog
{
    /// <summary>
    /// Blocks until the dialog closes. The owner is the first open form whose handle exists and
    /// that is not disposed; with no such form the dialog runs on the caller's thread without an
    /// owner.
    /// </summary>
    public static DialogResult Show(string errorMsg, string title, MessageBoxButtons buttons = MessageBoxButtons.OK, MessageDialogIcon icon = MessageDialogIcon.None)
    {
        Form lOwner = Application.OpenForms.Cast<Form>().FirstOrDefault(s => s.IsHandleCreated && !s.IsDisposed);
        if (lOwner != null && lOwner.InvokeRequired)
        {
            // Invoke waits, so the answer chosen on the UI thread comes back here as the return
            // value.
            return (DialogResult)lOwner.Invoke(new Func<DialogResult>(() => ShowDialog(errorMsg, title, buttons, icon, lOwner)));
        }

        return ShowDialog(errorMsg, title, buttons, icon, lOwner);
    }

    private static DialogResult ShowDialog(string aText, string aTitle, MessageBoxButtons aButtons, MessageDialogIcon aIcon, Form aOwner)
    {
        using (var lForm = new Form { Name = nameof(MessageDialog), Text = aTitle, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false,
            ShowInTaskbar = false, StartPosition = FormStartPosition.CenterScreen, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(12) })
        using (var lImage = aIcon == MessageDialogIcon.None ? null : (aIcon == MessageDialogIcon.Warning ? SystemIcons.Warning : SystemIcons.Question).ToBitmap())
        {
            var lLayout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
            if (aIcon != MessageDialogIcon.None)
            {
                lLayout.Controls.Add(new PictureBox { Image = lImage, SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
            }

            // A width cap of 420 with height 0 makes long text wrap into more lines instead of
            // widening the form.
            lLayout.Controls.Add(new Label { Name = "labelMessage", Text = aText, AutoSize = true, MaximumSize = new Size(420, 0), Margin = new Padding(8) }, 1, 0);
            var lButtonPanel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill };
            lLayout.Controls.Add(lButtonPanel, 1, 1);
            // The panel flows right to left, so adding the answers reversed shows them in their
            // usual order: for YesNoCancel, Cancel is added first and ends up rightmost, giving
            // Yes, No, Cancel from the left.
            foreach (DialogResult lResult in Enumerable.Reverse(GetResults(aButtons)))
            {
                // The caption is the resource stored under the answer's name, such as "Yes"; a
                // missing key falls back to the name itself.
                var lButton = new Button { Name = "button" + lResult, Text = ProLocalization.resMan.GetString(lResult.ToString()) ?? lResult.ToString(), DialogResult = lResult };
                lButtonPanel.Controls.Add(lButton);
                // Esc triggers the first Cancel or No button met in this reversed loop, or OK when
                // it is the only button; AbortRetryIgnore gets no cancel button, so Esc does
                // nothing there.
                if (lForm.CancelButton == null && (lResult == DialogResult.Cancel || lResult == DialogResult.No || aButtons == MessageBoxButtons.OK))
                {
                    lForm.CancelButton = lButton;
                }
            }

            lForm.Controls.Add(lLayout);
            // The last button added is the first answer of GetResults (OK, Yes, Abort or Retry),
            // which Enter then triggers.
            lForm.AcceptButton = (IButtonControl)lButtonPanel.Controls[lButtonPanel.Controls.Count - 1];
            // A hidden owner is not passed. Each button's DialogResult closes the form and becomes
            // the returned value.
            return lForm.ShowDialog(aOwner != null && aOwner.Visible ? aOwner : null);
        }
    }

    private static DialogResult[] GetResults(MessageBoxButtons aButtons)
    {
        switch (aButtons)
        {
            case MessageBoxButtons.OKCancel:
                return new[] { DialogResult.OK, DialogResult.Cancel };
            case MessageBoxButtons.YesNo:
                return new[] { DialogResult.Yes, DialogResult.No };
            case MessageBoxButtons.YesNoCancel:
                return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
            case MessageBoxButtons.RetryCancel:
                return new[] { DialogResult.Retry, DialogResult.Cancel };
            case MessageBoxButtons.AbortRetryIgnore:
                return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
            // Plain OK and any other MessageBoxButtons value give a single OK button.
            default:
                return new[] { DialogResult.OK };
        }
    }
}

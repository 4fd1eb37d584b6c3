using System.Drawing;
using System.Windows.Forms;

namespace Gartetix.GartetixX.Notify;

public enum NotifyType
{
    Warning = 1,
    Error = 2
}

/// <summary>
/// A small toast window (named "MessageNotify") at the bottom right of the screen that closes itself after the given time.
/// It is shown on the owner's thread (or the first open form's); without any form it gets a thread of its own.
/// </summary>
public static class MessageNotify
{
    public static void Show(string aText, NotifyType aType, Form aOwner, int aDurationMs)
    {
        Form lOwner = aOwner ?? Application.OpenForms.Cast<Form>().FirstOrDefault();
        if (lOwner != null && lOwner.IsHandleCreated && !lOwner.IsDisposed)
        {
            lOwner.BeginInvoke(new Action(() => CreateToast(aText, aType, aDurationMs).Show(lOwner.Visible ? lOwner : null)));
            return;
        }

        var lThread = new Thread(() => Application.Run(CreateToast(aText, aType, aDurationMs))) { IsBackground = true };
        lThread.SetApartmentState(ApartmentState.STA);
        lThread.Start();
    }

    private static Form CreateToast(string aText, NotifyType aType, int aDurationMs)
    {
        var lForm = new Form { Name = nameof(MessageNotify), Text = aType.ToString(), FormBorderStyle = FormBorderStyle.None, ShowInTaskbar = false, TopMost = true,
            StartPosition = FormStartPosition.Manual, Size = new Size(320, 80), BackColor = aType == NotifyType.Error ? Color.MistyRose : Color.LightYellow };
        lForm.Controls.Add(new Label { Name = "labelMessage", Text = aText, Dock = DockStyle.Fill, Padding = new Padding(8), TextAlign = ContentAlignment.MiddleLeft });
        Rectangle lArea = Screen.PrimaryScreen.WorkingArea;
        lForm.Location = new Point(lArea.Right - lForm.Width - 10, lArea.Bottom - lForm.Height - 10);
        var lTimer = new System.Windows.Forms.Timer { Interval = Math.Max(aDurationMs, 1) };
        lTimer.Tick += (s, e) =>
        {
            lTimer.Dispose();
            lForm.Close();
        };
        lForm.Shown += (s, e) => lTimer.Start();
        return lForm;
    }
}

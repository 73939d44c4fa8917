using System;
using System.Drawing;
using System.Windows.Forms;

namespace GrabMeViewer
{
    /// <summary>
    /// Hides the mouse cursor after it has rested about three seconds over the form or its
    /// children, so it does not sit on top of the shown content, and shows it again on the next
    /// move.
    /// </summary>
    public class MouseMovementHandler
    {
        private const int HideAfterMs = 3000;

        private readonly Form form;
        private readonly Timer idleTimer;
        private bool bCursorHidden;
        private Point lastPosition;

        public MouseMovementHandler(Form form)
        {
            this.form = form;
            idleTimer = new Timer { Interval = HideAfterMs };
            idleTimer.Tick += IdleTimer_Tick;
            Attach(form);
            form.ControlAdded += (s, e) => Attach(e.Control);
            form.Disposed += (s, e) => idleTimer.Dispose();
        }

        private void Attach(Control control)
        {
            control.MouseMove += Control_MouseMove;
            control.MouseLeave += Control_MouseLeave;
            foreach (Control child in control.Controls)
            {
                Attach(child);
            }
        }

        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            // Windows repeats MouseMove without a real move; only a new position counts.
            if (Cursor.Position == lastPosition) return;
            lastPosition = Cursor.Position;
            ShowCursor();
            idleTimer.Stop();
            idleTimer.Start();
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            if (form.ClientRectangle.Contains(form.PointToClient(Cursor.Position))) return;
            idleTimer.Stop();
            ShowCursor();
        }

        private void IdleTimer_Tick(object sender, EventArgs e)
        {
            idleTimer.Stop();
            if (!form.Visible || bCursorHidden) return;
            if (!form.Bounds.Contains(Cursor.Position)) return;
            Cursor.Hide();
            bCursorHidden = true;
        }

        private void ShowCursor()
        {
            if (!bCursorHidden) return;
            Cursor.Show();
            bCursorHidden = false;
        }
    }
}

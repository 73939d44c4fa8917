using System;
using System.Drawing;
using System.Windows.Forms;

namespace GrabMeViewer
{
    /// <summary>
    /// The program's taskbar entry: an invisible form, since the panel, content and button bar
    /// are borderless tool windows. Activating the entry raises all windows; minimizing it
    /// minimizes the panel, which hides the rest.
    /// </summary>
    public class GrabMeTaskbar : Form
    {
        private GrabMeViewer _main;

        // Moves and resizes during setup are not the user's: they are ignored until the main
        // form has laid everything out.
        public bool bLoaded;

        public GrabMeTaskbar()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.Manual;
            Opacity = 0;
            Size = new Size(1, 1);
            // Off screen: without a compositor the zero opacity does not hide it.
            Location = new Point(-2000, -2000);
            Text = "GrabMe Viewer";
            Activated += GrabMeTaskbar_Activated;
            Resize += GrabMeTaskbar_Resize;
        }

        public void SetForm(GrabMe grabMe, GrabMeButton grabButton, GrabMeViewer grabMeViewer)
        {
            _main = grabMeViewer;
            Icon = _main.Icon;
        }

        private void GrabMeTaskbar_Activated(object sender, EventArgs e)
        {
            // While the panel is minimized its windows stay hidden; the window manager may still
            // hand this entry the focus.
            if (!bLoaded || _main == null || _main.WindowState == FormWindowState.Minimized) return;
            _main.AllBringToFront();
        }

        private void GrabMeTaskbar_Resize(object sender, EventArgs e)
        {
            if (!bLoaded || _main == null) return;
            if (WindowState == FormWindowState.Minimized)
            {
                // The panel takes over the taskbar entry while minimized (before it minimizes, as
                // btnMinimize does) and shows this one again when it is restored. It waits for the
                // window manager to finish minimizing this entry: under X11 a panel window
                // re-created meanwhile comes back un-minimized. The entry is hidden and set back to
                // Normal, or showing it on the restore would minimize it, and the panel, again. The
                // panel changes its taskbar setting and state while hidden, so the window manager
                // gets a window that starts minimized rather than a race with its re-creation.
                var later = new Timer { Interval = 250 };
                later.Tick += (s, a) =>
                {
                    later.Dispose();
                    Visible = false;
                    WindowState = FormWindowState.Normal;
                    _main.Visible = false;
                    _main.ShowInTaskbar = true;
                    _main.WindowState = FormWindowState.Minimized;
                    _main.Visible = true;
                };
                later.Start();
            }
        }
    }
}

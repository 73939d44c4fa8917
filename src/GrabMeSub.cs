using System;
using System.Drawing;
using System.Windows.Forms;

namespace GrabMeViewer
{
    /// <summary>
    /// Small borderless window beside the panel that shows the album art of the audio that plays.
    /// The main form decides when it shows (UpdateSubViewer).
    /// </summary>
    public class GrabMeSub : Form
    {
        private GrabMeViewer _main;
        public PictureBox picAlbum;

        public GrabMeSub()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.Black;
            Size = new Size(200, 200);
            Text = "GrabMeSub";
            picAlbum = new PictureBox
            {
                Dock = DockStyle.Fill,
                SizeMode = PictureBoxSizeMode.Zoom,
                BackColor = Color.Black
            };
            Controls.Add(picAlbum);
            // It has no border to be moved by; a window manager that places it as it maps it is
            // put right again.
            LocationChanged += (s, e) =>
            {
                if (Visible) DockToMain();
            };
            FormClosing += (s, e) =>
            {
                // Lives as long as the main form: only a Windows shutdown or the panel's own close
                // (which a cancel here would cancel too) close it.
                if (e.CloseReason != CloseReason.WindowsShutDown && e.CloseReason != CloseReason.FormOwnerClosing) e.Cancel = true;
            };
        }

        public void SetForm(GrabMe grabMe, GrabMeViewer grabMeViewer)
        {
            _main = grabMeViewer;
        }

        /// <summary>
        /// Places the window against the panel's top edge on the side away from the content
        /// window.
        /// </summary>
        public void DockToMain()
        {
            if (_main == null) return;
            Location = new Point(_main.contentSide == ContentSide.Right ? _main.Left - Width : _main.Right, _main.Top);
        }

        public void ShowArt(Image art)
        {
            var old = picAlbum.Image;
            picAlbum.Image = art;
            if (old != null && !ReferenceEquals(old, art)) old.Dispose();
            DockToMain();
            if (!Visible) Show(_main);
        }

        public void HideMirror()
        {
            if (Visible) Hide();
            var old = picAlbum.Image;
            picAlbum.Image = null;
            old?.Dispose();
        }
    }
}

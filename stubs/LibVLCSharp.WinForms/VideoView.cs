// Replacement for LibVLCSharp.WinForms.VideoView, which no registry here serves: a plain
// WinForms control whose window LibVLC draws into. Only the members GrabMe calls.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LibVLCSharp.Shared;

namespace LibVLCSharp.WinForms
{
    public class VideoView : Control, ISupportInitialize
    {
        private MediaPlayer mediaPlayer;

        public VideoView()
        {
            BackColor = System.Drawing.Color.Black;
        }

        /// <summary>
        /// The player shown in this control; it is bound to the control's window whenever the
        /// player or the window changes.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public MediaPlayer MediaPlayer
        {
            get { return mediaPlayer; }
            set
            {
                if (ReferenceEquals(mediaPlayer, value)) return;
                Detach();
                mediaPlayer = value;
                Attach();
            }
        }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Attach();
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            Detach();
            base.OnHandleDestroyed(e);
        }

        private void Attach()
        {
            if (mediaPlayer == null || !IsHandleCreated) return;
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                mediaPlayer.Hwnd = Handle;
            else
                mediaPlayer.XWindow = (uint)Handle.ToInt64();
        }

        private void Detach()
        {
            if (mediaPlayer == null) return;
            try
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    mediaPlayer.Hwnd = IntPtr.Zero;
                else
                    mediaPlayer.XWindow = 0;
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}

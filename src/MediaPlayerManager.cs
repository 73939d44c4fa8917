using System;
using LibVLCSharp.Shared;
using static GrabMeViewer.GrabMe;

namespace GrabMeViewer
{
    /// <summary>
    /// Owns the two playback engines of the content window: VLC (one LibVLC for the program's
    /// life, a MediaPlayer bound to the VideoView) and Windows Media Player (its control).
    /// Only the chosen engine's control may show.
    /// </summary>
    public class MediaPlayerManager
    {
        private readonly GrabMe sContent;
        private readonly GrabMeViewer _main;

        public MediaPlayerManager(GrabMe grabMe, GrabMeViewer grabMeViewer)
        {
            sContent = grabMe;
            _main = grabMeViewer;
        }

        public void InitializePlayer(VideoPlayer vp)
        {
            if (vp == VideoPlayer.VLC)
            {
                StopWmp();
                if (sContent.lVlc == null)
                {
                    Core.Initialize();
                    sContent.lVlc = new LibVLC();
                }
                if (sContent.vlc.MediaPlayer == null)
                {
                    sContent.vlc.MediaPlayer = new MediaPlayer(sContent.lVlc);
                    // Captions chosen before the player existed apply to the new one.
                    sContent.vlc.MediaPlayer.SetSpu(_main.iSPU);
                }
            }
            else if (vp == VideoPlayer.WMP)
            {
                ReleaseVlc();
            }
        }

        /// <summary>Stops playback, releases the player and its media, and hides both controls.</summary>
        public void CleanupPlayers()
        {
            ReleaseVlc();
            StopWmp();
        }

        private void ReleaseVlc()
        {
            // The view lets go of the player before it is disposed, so nothing draws through it.
            var player = sContent.vlc.MediaPlayer;
            sContent.vlc.MediaPlayer = null;
            var media = sContent.vlcMedia;
            sContent.vlcMedia = null;
            SafeStopAndDispose(player, media);
            sContent.vlc.Visible = false;
        }

        private void StopWmp()
        {
            try
            {
                sContent.wmp.Ctlcontrols.stop();
                sContent.wmp.close();
                sContent.wmp.currentPlaylist.clear();
            }
            catch (Exception)
            {
                // A missing or broken WMP control has nothing to stop.
            }
            sContent.wmp.Visible = false;
        }

        public static void SafeStopAndDispose(MediaPlayer player, Media media)
        {
            try
            {
                if (player != null)
                {
                    if (player.IsPlaying || player.State == VLCState.Paused) player.Stop();
                    player.Dispose();
                }
            }
            catch (Exception ex)
            {
                CrashLog.Write("Releasing the VLC player failed", ex);
            }
            try
            {
                media?.Dispose();
            }
            catch (Exception ex)
            {
                CrashLog.Write("Releasing the VLC media failed", ex);
            }
        }
    }
}

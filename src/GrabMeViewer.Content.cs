using LibVLCSharp.Shared;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static GrabMeViewer.GrabMe;

namespace GrabMeViewer
{
    public partial class GrabMeViewer
    {
        // Artwork address shown in the album window, so resizes do not reload the same picture.
        private string subArtUrl;

        private void contentList_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowContent(false);
        }

        /// <summary>
        /// Shows the selected item of the content list, or of the preview list with bPreview, in
        /// the content window: pictures and PDF pages in the image panel, movies and audio through
        /// the chosen player.
        /// </summary>
        public void ShowContent(bool bPreview)
        {
            ListView list = bPreview ? previewList : contentList;
            if (isSourceSwitching || list.SelectedItems.Count == 0) return;
            int index = list.SelectedItems[0].Index;

            // The item already on screen is not loaded again.
            if (!bPreview && index == curItemIndex && !bPreviewDisplay && !displayNeedsReload) return;
            if (bPreview && index == curPreviewItemIndex && bPreviewDisplay) return;

            string path = list.Items[index].Tag as string;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                MessageBox.Show(msgFileError, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            isSourceSwitching = true;
            try
            {
                // Whatever was on screen is released first.
                sContent.CleanupPDF();
                mediaPlayerManager.CleanupPlayers();
                sButton.ResetTrackStatus(false);

                if (bPreview)
                {
                    curPreviewItemIndex = index;
                }
                else
                {
                    curItemIndex = index;
                }
                bPreviewDisplay = bPreview;
                displayNeedsReload = false;
                curFileType = GetFileType(path);

                switch (curFileType)
                {
                    case FileType.Image:
                        sContent.pnlImage.Visible = true;
                        sContent.pnlImage.BringToFront();
                        sContent.FitToContent(true);
                        ReplaceGrabImage(GetBitmap(path, sContent.grabImage.Width, sContent.grabImage.Height, false));
                        sButton.PlayingStatus.Text = Path.GetFileName(path);
                        sButton.PlayingStatus.Visible = true;
                        break;
                    case FileType.PDF:
                        if (!sContent.LoadPDF(path))
                        {
                            curFileType = FileType.NULL;
                            MessageBox.Show(msgError, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        break;
                    case FileType.Movie:
                    case FileType.Audio:
                        PlayMedia(path);
                        break;
                    default:
                        // A file no viewer takes, such as a presentation that could not be
                        // converted.
                        MessageBox.Show(msgError, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        break;
                }
            }
            catch (Exception ex)
            {
                CrashLog.Write("Showing failed: " + path, ex);
                curFileType = FileType.NULL;
                MessageBox.Show(msgError + "\n" + ex.Message, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                isSourceSwitching = false;
            }

            UpdateSubViewer();
        }

        private void PlayMedia(string path)
        {
            sContent.pnlImage.Visible = false;
            mediaPlayerManager.InitializePlayer(sContent.vp);
            sButton.ResetTrackStatus(true);
            sButton.fileName = Path.GetFileName(path);

            if (sContent.vp == VideoPlayer.WMP)
            {
                sContent.wmp.URL = path;
                sContent.wmp.Visible = true;
                sContent.wmp.BringToFront();
                sContent.wmp.Ctlcontrols.play();
            }
            else
            {
                sContent.vlcMedia = new Media(sContent.lVlc, path, FromType.FromPath);
                sContent.vlc.Visible = true;
                sContent.vlc.BringToFront();
                sContent.vlc.MediaPlayer.Play(sContent.vlcMedia);

                // The album art is known once VLC has parsed the file and fetched the cover; both
                // arrive on VLC's threads.
                Media media = sContent.vlcMedia;
                Action artKnown = () =>
                {
                    if (IsDisposed || !IsHandleCreated) return;
                    BeginInvoke(new Action(() =>
                    {
                        if (ReferenceEquals(media, sContent.vlcMedia)) UpdateSubViewer();
                    }));
                };
                media.MetaChanged += (s, a) =>
                {
                    if (a.MetadataType == MetadataType.ArtworkURL) artKnown();
                };
                media.Parse(MediaParseOptions.ParseLocal | MediaParseOptions.FetchLocal).ContinueWith(t => artKnown());
            }
            sContent.FitToContent(false);

            // The timer's tick follows the player and drives the button bar.
            sButton.MovTimer.Enabled = true;
        }

        /// <summary>
        /// Previous and next show the neighbouring item of the list on screen by selecting it; at
        /// either end nothing changes. Stop needs nothing here: the button's click stops.
        /// </summary>
        public void SetContentStatus(ContentStatus status)
        {
            if (status == ContentStatus.Stop) return;

            ListView list = bPreviewDisplay ? previewList : contentList;
            int current = bPreviewDisplay ? curPreviewItemIndex : curItemIndex;
            int next = status == ContentStatus.Backward ? current - 1 : current + 1;
            if (next < 0 || next >= list.Items.Count) return;

            list.Items[next].Selected = true;
            list.Items[next].Focused = true;
            list.EnsureVisible(next);
        }

        /// <summary>
        /// Shows the album window with the art of the audio that plays, and hides it for anything
        /// else.
        /// </summary>
        public void UpdateSubViewer()
        {
            if (sSub == null || sContent == null) return;

            string url = null;
            try
            {
                if (curFileType == FileType.Audio && WindowState != FormWindowState.Minimized
                    && sContent.vp == VideoPlayer.VLC && sContent.vlcMedia != null)
                {
                    url = sContent.vlcMedia.Meta(MetadataType.ArtworkURL);
                }
            }
            catch (Exception)
            {
                url = null;
            }

            // Only a file URL is art that can be loaded; VLC reports others (attachment://) first.
            if (string.IsNullOrEmpty(url) || !url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                subArtUrl = null;
                sSub.HideMirror();
                return;
            }
            if (url == subArtUrl && sSub.Visible)
            {
                sSub.DockToMain();
                return;
            }

            try
            {
                string artPath = new Uri(url).LocalPath;
                using (var stream = File.OpenRead(artPath))
                using (Image art = Image.FromStream(stream))
                {
                    sSub.ShowArt(new Bitmap(art));
                }
                subArtUrl = url;
            }
            catch (Exception ex)
            {
                CrashLog.Write("Album art failed: " + url, ex);
                subArtUrl = null;
                sSub.HideMirror();
            }
        }

        /// <summary>
        /// Notices raised before the form is shown would open behind it, so they wait for Shown.
        /// </summary>
        private void ShowOrQueueNotice(string text)
        {
            if (!startupNoticesShown)
            {
                pendingStartupNotice = pendingStartupNotice == null ? text : pendingStartupNotice + "\n\n" + text;
                return;
            }
            MessageBox.Show(text, msgInformationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}

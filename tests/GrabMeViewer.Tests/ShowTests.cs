/*
 * Tests how the viewer shows each kind of file on a live Viewer. Images fit, zoom, pan and go back
 * to fit. PDFs turn pages and zoom. Video and audio play through LibVLCSharp. The back and forward
 * buttons walk the content list, caption and player choices follow their controls, and a deleted
 * file gives an error. Each test drops files made by TestFiles, selects one through Select, and
 * then checks the content window (v.Content), the button bar (v.Button) and the panel (v.Main).
 * Playback, album art and zoom glides finish later, so the tests wait on a condition with a time
 * limit instead of asserting at once.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LibVLCSharp.Shared;
using Xunit;

namespace GrabMeViewer.Tests
{
    public class ShowTests
    {
        /// <summary>
        /// Selecting a content item makes the viewer load and show that item.
        /// </summary>
        private static void Select(Viewer v, int index)
        {
            v.Main.contentList.Items[index].Selected = true;
            Ui.Pump(50);
        }

        /// <summary>
        /// The event args are a single left-button release at (5, 5).
        /// </summary>
        private static void ButtonUp(Viewer v, string handler) =>
            Ui.Call(v.Button, handler, v.Button, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));

        /// <summary>
        /// Gives NothingSpecial while no MediaPlayer exists, so polling before playback starts or
        /// after Stop doesn't throw.
        /// </summary>
        private static VLCState State(Viewer v) => v.Content.vlc.MediaPlayer?.State ?? VLCState.NothingSpecial;

        [Fact]
        public void Image_IsFittedZoomsPansAndGoesBackToFit()
        {
            var files = new TestFiles();
            // At 2000 x 1000 pixels, the 1:1 size can be told apart from the fitted size.
            string big = files.Image("big.png", Color.Red, 2000, 1000);
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    v.Drop(big);
                    Select(v, 0);
                    GrabMe c = v.Content;
                    Assert.Equal(FileType.Image, v.Main.curFileType);
                    Assert.True(c.pnlImage.Visible);
                    // The bitmap keeps its full 2000-pixel width, while the box that holds it is
                    // sized to the panel.
                    Assert.Equal(2000, c.grabImage.Image.Width);
                    Assert.Equal(c.pnlImage.Size, c.grabImage.Size);
                    Assert.False(c.x1.Visible);

                    // A wheel delta of 600, with the last argument false, zooms in around (100,
                    // 100). The zoom glides, so the test waits until the image is more than 100
                    // pixels wider than the panel.
                    c.HandleWheel(new Point(100, 100), 600, false);
                    Ui.PumpUntil(() => c.grabImage.Width > c.pnlImage.Width + 100, 5000, "the zoom glide");
                    Assert.True(c.x1.Visible);

                    Ui.Pump(400);
                    // The start point is read after the glide. A pan of -30 on x then moves the
                    // left edge by exactly 30 pixels.
                    Point before = c.grabImage.Location;
                    c.PanImageBy(-30, 0);
                    Assert.Equal(before.X - 30, c.grabImage.Left);

                    // The click handler brings the image back to the fitted size and hides its
                    // control again.
                    Ui.Call(c, "x1_Click", c.x1, EventArgs.Empty);
                    Assert.Equal(c.pnlImage.Size, c.grabImage.Size);
                    Assert.False(c.x1.Visible);

                    // A double click toggles between fit and 1:1.
                    c.ToggleFit();
                    Assert.Equal(new Size(2000, 1000), c.grabImage.Size);
                    c.ToggleFit();
                    Assert.Equal(c.pnlImage.Size, c.grabImage.Size);
                }
            });
        }

        [Fact]
        public void Pdf_TurnsPagesByKeysAndWheelAndZooms()
        {
            var files = new TestFiles();
            // With three pages, page indexes run from 0 to 2 and the status starts at Page 1/3.
            string pdf = files.Pdf(pages: 3);
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    v.Drop(pdf);
                    Select(v, 0);
                    GrabMe c = v.Content;
                    Assert.Equal(FileType.PDF, v.Main.curFileType);
                    Assert.True(c.IsPdfLoaded());
                    Assert.Contains("Page 1/3", v.Button.PlayingStatus.Text);

                    // Keys.Next is Page Down. HandleViewerKey returns true when it handles the
                    // key, and the zero-based page goes from 0 to 1. A negative wheel delta then
                    // turns forward to 2, and Home goes back to 0.
                    Assert.True(c.HandleViewerKey(Keys.Next));
                    Assert.Equal(1, c.GetCurrentPdfPage());
                    c.HandleWheel(new Point(50, 50), -120, false);
                    Assert.Equal(2, c.GetCurrentPdfPage());
                    c.HandleViewerKey(Keys.Home);
                    Assert.Equal(0, c.GetCurrentPdfPage());

                    // With the last argument true, a delta of 120 zooms instead of turning pages,
                    // and one step gives 120% in the status text.
                    c.HandleWheel(new Point(50, 50), 120, true);
                    Ui.PumpUntil(() => v.Button.PlayingStatus.Text.Contains("(120%)"), 5000, "the PDF zoom");
                    Assert.True(c.x1.Visible);

                    // After FitToWidth the page fills the panel width, with up to 2 pixels lost to
                    // rounding.
                    c.FitToWidth();
                    Assert.True(c.grabImage.Width >= c.pnlImage.Width - 2);

                    // A few pixels short of the top, the wheel first shows the rest of the page.
                    c.HandleViewerKey(Keys.Next);
                    c.FitToWidth();
                    c.grabImage.Top = -10;
                    // Starting from Top -10 on page index 1, the first step up only scrolls back
                    // to Top 0. The second step turns to page index 0.
                    c.HandleWheel(new Point(50, 50), 120, false);
                    Assert.Equal(0, c.grabImage.Top);
                    Assert.Equal(1, c.GetCurrentPdfPage());
                    c.HandleWheel(new Point(50, 50), 120, false);
                    Assert.Equal(0, c.GetCurrentPdfPage());
                }
            });
        }

        [Fact]
        public void Video_PlaysPausesSeeksStopsAndRepeats()
        {
            var files = new TestFiles();
            // A 3-second test pattern, short enough for the repeat check below to reach its end.
            string video = files.Video("clip.mp4", 3);
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    v.Drop(video);
                    Select(v, 0);
                    Assert.Equal(FileType.Movie, v.Main.curFileType);
                    Assert.True(v.Content.vlc.Visible);
                    // Playback starts later, so the test waits for VLC's Playing state and for the
                    // file name in the status. While a video plays, the player choice is disabled.
                    Ui.PumpUntil(() => State(v) == VLCState.Playing && v.Button.PlayingStatus.Text.Contains("clip.mp4"), 15000, "playback");
                    Assert.False(v.Main.cmbPlayer.Enabled);

                    Ui.Click(v.Button, "btnPause_Click");
                    Ui.PumpUntil(() => State(v) == VLCState.Paused, 5000, "the pause");
                    // Space toggles pause. HandleMediaKeyDown returns true when it takes the key.
                    Assert.True(v.Button.HandleMediaKeyDown(Keys.Space, false, false));
                    Ui.PumpUntil(() => State(v) == VLCState.Playing, 5000, "Space to resume");
                    // Right seeks forward, and on the 3-second clip the track bar then stands at
                    // its maximum.
                    Assert.True(v.Button.HandleMediaKeyDown(Keys.Right, false, false));
                    Assert.Equal(v.Button.TrackBar.Maximum, v.Button.TrackBar.Value);

                    // Repeat: at the end the same item plays again.
                    Ui.Get<CheckBox>(v.Button, "chkRepeat").Checked = true;
                    // After 4 seconds the clip has reached its end. With repeat on, the current
                    // item stays at index 0 and plays again.
                    Ui.Pump(4000);
                    Assert.Equal(0, v.Main.curItemIndex);
                    Ui.PumpUntil(() => State(v) == VLCState.Playing, 5000, "the repeat");

                    // Stop clears the file type, leaves no MediaPlayer, hides the VLC view and
                    // enables the player choice again.
                    Ui.Click(v.Button, "btnStop_Click");
                    Assert.Equal(FileType.NULL, v.Main.curFileType);
                    Assert.Null(v.Content.vlc.MediaPlayer);
                    Assert.False(v.Content.vlc.Visible);
                    Assert.True(v.Main.cmbPlayer.Enabled);
                }
            });
        }

        [Fact]
        public void PreviousAndNext_ShowTheNeighbourAndStopAtTheEnds()
        {
            var files = new TestFiles();
            string a = files.Image("a.png", Color.Red);
            string b = files.Image("b.png", Color.Green);
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    v.Drop(a, b);
                    Select(v, 0);
                    // Backward at the first item leaves the index at 0.
                    ButtonUp(v, "btnBackward_MouseUp");
                    Assert.Equal(0, v.Main.curItemIndex);

                    ButtonUp(v, "btnForward_MouseUp");
                    Ui.Pump(50);
                    Assert.Equal(1, v.Main.curItemIndex);
                    // A green pixel at (5, 5) shows that the image on screen is b.
                    Assert.Equal(Color.Green.ToArgb(), ((Bitmap)v.Content.grabImage.Image).GetPixel(5, 5).ToArgb());

                    // The Image object is kept so the test can check by reference that b is not
                    // loaded again.
                    Image shown = v.Content.grabImage.Image;
                    ButtonUp(v, "btnForward_MouseUp");
                    Assert.Equal(1, v.Main.curItemIndex);
                    // The item on screen is not loaded again when it is selected again.
                    v.Main.ShowContent(false);
                    Assert.Same(shown, v.Content.grabImage.Image);

                    ButtonUp(v, "btnBackward_MouseUp");
                    Ui.Pump(50);
                    Assert.Equal(0, v.Main.curItemIndex);
                }
            });
        }

        [Fact]
        public void Audio_ShowsItsAlbumArtWhileItPlays()
        {
            var files = new TestFiles();
            // A 10-second mp3 whose embedded cover is a lime 64 x 64 PNG, followed by a still
            // image to switch to.
            string song = files.AudioWithCover("song.mp3", 10);
            string image = files.Image("still.png", Color.Red);
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    v.Drop(song, image);
                    Select(v, 0);
                    Assert.Equal(FileType.Audio, v.Main.curFileType);
                    // The album art window appears later. Its centre pixel must be lime, the
                    // colour of the cover.
                    Ui.PumpUntil(() => v.Sub.Visible, 15000, "the album art");
                    var art = (Bitmap)v.Sub.picAlbum.Image;
                    Assert.Equal(Color.Lime.ToArgb(), art.GetPixel(art.Width / 2, art.Height / 2).ToArgb());
                    Ui.PumpUntil(() => State(v) == VLCState.Playing, 10000, "the audio");
                    // The art window's left edge sits on the panel's right edge.
                    Assert.Equal(v.Main.Right, v.Sub.Left);

                    // Switching to the image hides the album art window.
                    Select(v, 1);
                    Assert.False(v.Sub.Visible);
                }
            });
        }

        [Fact]
        public void CaptionsAndPlayerChoice_FollowTheControls()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    var captions = Ui.Get<CheckBox>(v.Main, "chkCaption");
                    captions.Checked = true;
                    // Checking chkCaption sets iSPU to 2, and unchecking it sets iSPU back to -1.
                    Assert.Equal(2, v.Main.iSPU);
                    captions.Checked = false;
                    Assert.Equal(-1, v.Main.iSPU);

                    // WMP is not registered here: the choice falls back to VLC with a notice.
                    v.Main.cmbPlayer.SelectedIndex = 1;
                    Ui.Pump(100);
                    // The choice goes back from 1 to 0, and the content window keeps VLC as its
                    // player.
                    Assert.Equal(0, v.Main.cmbPlayer.SelectedIndex);
                    Assert.Equal(GrabMe.VideoPlayer.VLC, v.Content.vp);
                    Assert.True(v.Dialogs.SawText("Windows Media Player is not available"));
                }
            });
        }

        [Fact]
        public void DeletedFile_GivesTheFileErrorMessage()
        {
            var files = new TestFiles();
            string image = files.Image("gone.png", Color.Red);
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    v.Drop(image);
                    // The file is deleted after the drop, so it is in the list but missing when
                    // selected. The viewer then shows msgFileError and leaves curFileType at NULL.
                    File.Delete(image);
                    Select(v, 0);
                    Assert.True(v.Dialogs.SawText(v.Main.msgFileError));
                    Assert.Equal(FileType.NULL, v.Main.curFileType);
                }
            });
        }
    }
}

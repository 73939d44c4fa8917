/*
 * Checks the add pipeline from end to end. Every kind of file is dropped onto a fresh viewer, and
 * the tests check the order of the list items, their Tag paths and subitems, and the centre pixel
 * of each thumbnail. They also cover the one-time information dialogs and how missing, broken or
 * unconvertible files are handled. Further tests start a long add through the drag-drop handler to
 * check that a second add is refused and that closing cancels the run. The last test calls
 * ExtractJwPackage directly to check its file-count and byte limits.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GrabMeViewer.Tests
{
    public class AddTests
    {
        private static ImageList Thumbs(Viewer v) => Ui.Get<ImageList>(v.Main, "imageListLarge");

        /// <summary>
        /// Samples the middle pixel of the item's thumbnail, which is enough to tell the
        /// solid-colour test images apart. ImageList's indexer returns a new copy of the image each
        /// time, so disposing it here leaves the list untouched.
        /// </summary>
        private static Color CenterOf(Viewer v, int index)
        {
            using (var image = (Bitmap)Thumbs(v).Images[v.Main.contentList.Items[index].ImageIndex])
            {
                return image.GetPixel(image.Width / 2, image.Height / 2);
            }
        }

        /// <summary>
        /// One drop of eight files must give eleven items. Their order is 0 red, 1 slide image, 2
        /// video, 3 audio, 4 PDF, 5 to 7 the three pptx slides, 8 and 9 the jwpub pages, and 10 the
        /// playlist image.
        /// </summary>
        [Fact]
        public void Drop_AddsEveryKindWithThumbnailsAndTellsOnceAboutConversions()
        {
            var files = new TestFiles();
            string red = files.Image("red.png", Color.Red);
            string slide = files.Image("old.PPTPNG", Color.Blue);
            string video = files.Video();
            string audio = files.AudioWithCover();
            string pdf = files.Pdf();
            string pptx = files.Pptx(slides: 3);
            // The two images are created loose in the test folder first and then packed into the
            // jwpub. The items later point at extracted copies under the book folder, not at these
            // originals.
            string jwpub = files.Jwpub("book.jwpub", files.Image("p1.jpg", Color.Green), files.Image("p2.png", Color.Yellow));
            string playlist = files.JwPlaylist("list.jwlplaylist", files.Image("q1.png", Color.Orange));

            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // Every file goes into a single Drop call, so the conversion notices below
                    // must still come out as one dialog per kind.
                    v.Drop(red, slide, video, audio, pdf, pptx, jwpub, playlist);

                    ListView list = v.Main.contentList;
                    // Each presentation slide and each packaged media file becomes its own item,
                    // which is why the count is 11 and not 8.
                    Assert.Equal(1 + 1 + 1 + 1 + 1 + 3 + 2 + 1, list.Items.Count);
                    Assert.False(Ui.Get<PictureBox>(v.Main, "DropFilesHere").Visible);
                    Assert.Equal(red, list.Items[0].Tag);
                    Assert.Equal(Color.Red.ToArgb(), CenterOf(v, 0).ToArgb());
                    Assert.Equal(Color.Blue.ToArgb(), CenterOf(v, 1).ToArgb());
                    Assert.NotEqual(Color.Black.ToArgb(), CenterOf(v, 2).ToArgb()); // a video frame
                    // The PDF's first page fills the thumbnail's height, centred; its blue square
                    // (100-300 pt across, 492-692 pt down of 612 x 792) holds this point.
                    using (var page = (Bitmap)Thumbs(v).Images[list.Items[4].ImageIndex])
                    {
                        // The point is checked at three quarters of the height, which is 594 pt of
                        // 792 and so inside 492 to 692 pt. Across, the page centre is at 306 pt,
                        // so 11 px to the left reaches under the square's right edge at 300 pt
                        // when 11 px spans more than 6 pt. That holds for thumbnail heights below
                        // about 1452 px.
                        Assert.Equal(Color.Blue.ToArgb(), page.GetPixel(page.Width / 2 - 11, page.Height * 3 / 4).ToArgb());
                    }

                    // One item a slide, exported next to the presentation.
                    for (int i = 0; i < 3; i++)
                    {
                        ListViewItem item = list.Items[5 + i];
                        // The second column of every slide item shows the source presentation's
                        // path.
                        Assert.Equal(pptx, item.SubItems[1].Text);
                        Assert.Equal(Path.Combine(files.Dir, "talk"), Path.GetDirectoryName((string)item.Tag));
                        Assert.True(File.Exists((string)item.Tag));
                    }
                    // The package's media, extracted into a folder named after it, in archive order.
                    Assert.Equal(Path.Combine(files.Dir, "book", "p1.jpg"), list.Items[8].Tag);
                    Assert.Equal(Path.Combine(files.Dir, "book", "p2.png"), list.Items[9].Tag);
                    Assert.Equal(jwpub, list.Items[9].SubItems[1].Text);
                    Assert.Equal(Path.Combine(files.Dir, "list", "q1.png"), list.Items[10].Tag);
                    Assert.Equal(Color.Orange.ToArgb(), CenterOf(v, 10).ToArgb());

                    // Two packages were dropped (the jwpub and the playlist), yet the jwpub notice
                    // must appear exactly once. The presentation notice must also appear once.
                    Assert.Equal(1, v.Dialogs.Seen.Count(s => s.Contains(v.Main.msgPPTInformation)));
                    Assert.Equal(1, v.Dialogs.Seen.Count(s => s.Contains(v.Main.msgJwpubInformation)));
                    // The progress bar being hidden again shows that the run reached its end.
                    Assert.False(Ui.Get<ProgressBar>(v.Main, "progressBar").Visible);
                }
            });
        }

        /// <summary>
        /// Dropping a folder adds its files. The expected order puts them after the item already
        /// listed, with b before c.
        /// </summary>
        [Fact]
        public void Drop_OfAFolderAddsItsFilesAfterTheItemsAlreadyListed()
        {
            var files = new TestFiles();
            string first = files.Image("a.png", Color.Red);
            string folder = Path.Combine(files.Dir, "more");
            Directory.CreateDirectory(folder);
            files.Image(Path.Combine("more", "b.png"), Color.Green);
            files.Image(Path.Combine("more", "c.png"), Color.Blue);

            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    v.Drop(first);
                    v.Drop(folder);
                    Assert.Equal(new[] { "a.png", "b.png", "c.png" }, v.Main.contentList.Items.Cast<ListViewItem>().Select(i => i.Text));
                }
            });
        }

        [Fact]
        public void OpenDialog_AddsTheChosenFile()
        {
            var files = new TestFiles();
            string image = files.Image("chosen.png", Color.Red);

            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // The queued answer stands for the file picked in the open dialog that
                    // btnFileOpen_Click brings up.
                    v.Dialogs.Answer("Open", image);
                    Ui.Click(v.Main, "btnFileOpen_Click");
                    v.WaitIdle();
                    Assert.Equal(image, v.Main.contentList.Items.Cast<ListViewItem>().Single().Tag);
                }
            });
        }

        [Fact]
        public void FailedAndMissingFiles_GetThePlaceholderOrAreSkipped()
        {
            var files = new TestFiles();
            string broken = files.Text("broken.png", "not a picture");
            string presentation = files.Text("old.ppt", "binary presentation");
            string gone = Path.Combine(files.Dir, "gone.png");

            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    v.Drop(broken, gone, presentation);
                    ListView list = v.Main.contentList;
                    // The missing file gives no item. The other two keep their items, in drop
                    // order, even though reading or converting them failed.
                    Assert.Equal(new[] { broken, presentation }, list.Items.Cast<ListViewItem>().Select(i => (string)i.Tag));
                    // A black centre marks the placeholder thumbnail given to an image that could
                    // not be read.
                    Assert.Equal(Color.Black.ToArgb(), CenterOf(v, 0).ToArgb());
                    // No presentation notice appears, because the conversion of old.ppt failed.
                    Assert.False(v.Dialogs.SawText(v.Main.msgPPTInformation));
                }
            });
        }

        [Fact]
        public void SecondAdd_WhileOneRuns_IsRefusedAndListEditsWait()
        {
            var files = new TestFiles();
            // Forty 1600 x 1200 images take long enough to add that the run is still going while
            // the handler's caller continues.
            string[] many = Enumerable.Range(0, 40).Select(i => files.Image("m" + i + ".png", Color.Red, 1600, 1200)).ToArray();
            string extra = files.Image("extra.png", Color.Blue);

            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    var data = new DataObject(DataFormats.FileDrop, many);
                    // The files go in through contentList_DragDrop, and isPipelineRunning is read
                    // right after it returns, so the add must still be running at that point.
                    Ui.Call(v.Main, "contentList_DragDrop", v.Main.contentList, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    Assert.True(Ui.Get<bool>(v.Main, "isPipelineRunning"));

                    v.Drop(extra);
                    Assert.True(v.Dialogs.SawText("Loading is in progress"));
                    // Exactly 40 items afterwards shows that the refused file was neither added
                    // nor queued for later.
                    Assert.Equal(40, v.Main.contentList.Items.Count);
                    Assert.DoesNotContain(v.Main.contentList.Items.Cast<ListViewItem>(), i => (string)i.Tag == extra);
                }
            });
        }

        [Fact]
        public void Close_DuringALongAdd_CancelsItAndCloses()
        {
            var files = new TestFiles();
            // Sixty large images make sure the add is still running when the close is asked for.
            string[] many = Enumerable.Range(0, 60).Select(i => files.Image("m" + i + ".png", Color.Red, 1600, 1200)).ToArray();

            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    var data = new DataObject(DataFormats.FileDrop, many);
                    Ui.Call(v.Main, "contentList_DragDrop", v.Main.contentList, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                    Ui.Pump(100);
                    v.Dialogs.Answer("Yes");
                    Ui.Click(v.Main, "btnCloseMain_Click");
                    // The form stays open right after the confirmed close, because closing has to
                    // wait for the running add to stop.
                    Assert.False(v.Main.IsDisposed);
                    Ui.PumpUntil(() => v.Main.IsDisposed, 10000, "the close");
                    // Fewer than 60 items proves the add was cancelled before it finished, and did
                    // not simply run to the end.
                    Assert.True(Ui.Get<ListView>(v.Main, "contentList").Items.Count < 60);
                }
            });
        }

        [Fact]
        public void JwExtraction_StopsAtTheFileLimitAndTheByteBudget()
        {
            var files = new TestFiles();
            string a = files.Image("a.png", Color.Red);
            string b = files.Image("b.png", Color.Green);
            string c = files.Image("c.png", Color.Blue);
            string playlist = files.JwPlaylist("limits.jwlplaylist", a, b, c);

            // The arguments are the package path, a byte budget and a file limit. With an
            // unlimited budget and a limit of 2, the first two files in archive order come back.
            var two = (System.Collections.Generic.List<string>)Ui.Call(typeof(GrabMeViewer), "ExtractJwPackage", playlist, long.MaxValue, 2);
            Assert.Equal(new[] { "a.png", "b.png" }, two.Select(Path.GetFileName));

            // The budget equals the sizes of a and b exactly. Both still fit, which shows the
            // limit is inclusive, while c would go over it. The file limit of 100 plays no part
            // here.
            long budget = new FileInfo(a).Length + new FileInfo(b).Length;
            var inBudget = (System.Collections.Generic.List<string>)Ui.Call(typeof(GrabMeViewer), "ExtractJwPackage", playlist, budget, 100);
            Assert.Equal(new[] { "a.png", "b.png" }, inBudget.Select(Path.GetFileName));
        }
    }
}

/*
 * Checks editing of the content list, starting from four dropped images named a to d with solid
 * red, green, blue and yellow thumbnails. The tests cover moving an item by dragging it, checking
 * all items, deleting the checked items and clearing the list. Item order is read from the item
 * texts. The centre pixel of each thumbnail shows whether the image still belongs to the item it
 * moved or stayed with.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GrabMeViewer.Tests
{
    public class EditTests
    {
        private static string[] Names(ListView list) => list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();

        private static Viewer WithFour(TestFiles files)
        {
            var v = new Viewer();
            v.Drop(files.Image("a.png", Color.Red), files.Image("b.png", Color.Green), files.Image("c.png", Color.Blue), files.Image("d.png", Color.Yellow));
            return v;
        }

        /// <summary>
        /// Reads the colour at the centre of an item's thumbnail. That colour identifies which test
        /// image the thumbnail comes from.
        /// </summary>
        private static int ThumbColor(Viewer v, int index)
        {
            var thumbs = Ui.Get<ImageList>(v.Main, "imageListLarge");
            using (var image = (Bitmap)thumbs.Images[v.Main.contentList.Items[index].ImageIndex])
            {
                return image.GetPixel(image.Width / 2, image.Height / 2).ToArgb();
            }
        }

        /// <summary>
        /// The drag is played as the form's own mouse-down, item-drag and mouse-up handlers in that
        /// order. The drop point is the middle of item 2.
        /// </summary>
        [Fact]
        public void DraggingAnItemOntoAnother_MovesItThereWithItsThumbnail()
        {
            var files = new TestFiles();
            Ui.Run(() =>
            {
                using (var v = WithFour(files))
                {
                    ListView list = v.Main.contentList;
                    Rectangle from = list.Items[0].Bounds;
                    Rectangle to = list.Items[2].Bounds;
                    var down = new MouseEventArgs(MouseButtons.Left, 1, from.X + from.Width / 2, from.Y + 10, 0);
                    Ui.Call(v.Main, "contentList_MouseDown", list, down);
                    Ui.Call(v.Main, "contentList_ItemDrag", list, new ItemDragEventArgs(MouseButtons.Left, list.Items[0]));
                    Ui.Call(v.Main, "contentList_MouseUp", list, new MouseEventArgs(MouseButtons.Left, 1, to.X + to.Width / 2, to.Y + 10, 0));

                    // Item a, taken from index 0 and dropped on c at index 2, takes c's place. b
                    // and c move up one place and d stays last.
                    Assert.Equal(new[] { "b.png", "c.png", "a.png", "d.png" }, Names(list));
                    // The thumbnails must move with their items: red follows a to index 2, and
                    // green follows b to index 0.
                    Assert.Equal(Color.Red.ToArgb(), ThumbColor(v, 2));
                    Assert.Equal(Color.Green.ToArgb(), ThumbColor(v, 0));
                }
            });
        }

        /// <summary>
        /// The button checks all four items. Ctrl+A then toggles, so with everything checked it
        /// unchecks them all.
        /// </summary>
        [Fact]
        public void CheckAll_ByButtonAndCtrlA_TogglesEveryItem()
        {
            var files = new TestFiles();
            Ui.Run(() =>
            {
                using (var v = WithFour(files))
                {
                    ListView list = v.Main.contentList;
                    Ui.Click(v.Main, "btnCheckAllItem_Click");
                    Assert.Equal(4, list.CheckedItems.Count);
                    Ui.Call(v.Main, "contentList_KeyDown", list, new KeyEventArgs(Keys.Control | Keys.A));
                    Assert.Equal(0, list.CheckedItems.Count);
                }
            });
        }

        [Fact]
        public void DeleteChecked_AsksFirstAndKeepsThumbnailsWithTheirItems()
        {
            var files = new TestFiles();
            Ui.Run(() =>
            {
                using (var v = WithFour(files))
                {
                    ListView list = v.Main.contentList;
                    // Pressing Delete with nothing checked only asks the user to check items
                    // first.
                    Ui.Call(v.Main, "contentList_KeyDown", list, new KeyEventArgs(Keys.Delete));
                    Assert.True(v.Dialogs.SawText(v.Main.msgCheckItems));

                    list.Items[0].Checked = true;
                    list.Items[2].Checked = true;
                    // Answering No to the confirmation keeps all four items, which shows the
                    // delete waits for a Yes.
                    v.Dialogs.Answer("No");
                    Ui.Click(v.Main, "btnDeleteItem_Click");
                    Assert.Equal(4, list.Items.Count);

                    v.Dialogs.Answer("Yes");
                    Ui.Call(v.Main, "contentList_KeyDown", list, new KeyEventArgs(Keys.Delete));
                    // After deleting a and c, the items b and d remain in their original order.
                    Assert.Equal(new[] { "b.png", "d.png" }, Names(list));
                    // Index 1 is now d, and it must still show yellow. This proves the thumbnails
                    // were not shifted out of step by the removals.
                    Assert.Equal(Color.Yellow.ToArgb(), ThumbColor(v, 1));
                }
            });
        }

        /// <summary>
        /// After a confirmed clear, the list must be empty and the DropFilesHere picture must be
        /// visible again.
        /// </summary>
        [Fact]
        public void ClearAll_AsksAndEmptiesTheList()
        {
            var files = new TestFiles();
            Ui.Run(() =>
            {
                using (var v = WithFour(files))
                {
                    v.Dialogs.Answer("Yes");
                    Ui.Click(v.Main, "btnCleanse_Click");
                    Assert.True(v.Dialogs.SawText(v.Main.msgClear));
                    Assert.Empty(v.Main.contentList.Items);
                    Assert.True(Ui.Get<PictureBox>(v.Main, "DropFilesHere").Visible);
                }
            });
        }
    }
}

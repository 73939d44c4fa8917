/*
 * Tests the saved-list feature on a running viewer: saving the content list to a text file,
 * listing saved files, previewing one, restoring it into the content list, and checking and
 * deleting saved files. Each test makes its own images with TestFiles and works inside one Viewer
 * that it disposes at the end. SaveList leaves one saved list behind and an emptied content list,
 * so later steps start from a known state. Dialog answers are given with Dialogs.Answer before the
 * action that raises the question.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GrabMeViewer.Tests
{
    public class SavedListTests
    {
        /// <summary>
        /// Reads each item's Tag as a string, in list order, so it can be compared with file paths.
        /// A non-string Tag would throw InvalidCastException.
        /// </summary>
        private static string[] Tags(ListView list) => list.Items.Cast<ListViewItem>().Select(i => (string)i.Tag).ToArray();

        /// <summary>Saves a list of the given files and empties the content list again.</summary>
        private static void SaveList(Viewer v, params string[] files)
        {
            v.Drop(files);
            Ui.Click(v.Main, "btnSave_Click");
            // Saving a filled list asks nothing in the first test, so this Yes is there for the
            // question raised by the cleanse click that follows.
            v.Dialogs.Answer("Yes");
            Ui.Click(v.Main, "btnCleanse_Click");
        }

        /// <summary>
        /// Selecting the item raises the list's selection change. WaitIdle then runs before the
        /// caller asserts, so the resulting load or preview has finished.
        /// </summary>
        private static void SelectSaved(Viewer v, int index)
        {
            v.SavedList.Items[index].Selected = true;
            v.WaitIdle();
        }

        [Fact]
        public void Save_WritesTheListAndShowsItInTheSavedList()
        {
            var files = new TestFiles();
            string a = files.Image("a.png", Color.Red);
            string b = files.Image("b.png", Color.Green);
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // With an empty content list, saving only shows msgAddItems and writes no
                    // list, so the saved list stays empty.
                    Ui.Click(v.Main, "btnSave_Click");
                    Assert.True(v.Dialogs.SawText(v.Main.msgAddItems));
                    Assert.Empty(v.SavedList.Items);

                    v.Drop(a, b);
                    Ui.Click(v.Main, "btnSave_Click");
                    ListViewItem saved = Assert.Single(v.SavedList.Items.Cast<ListViewItem>());
                    // Column 1 holds the full path of the written file and the item text holds
                    // only its file name. Both are checked below.
                    string file = saved.SubItems[1].Text;
                    Assert.Equal(Path.Combine(Viewer.ConfigDir, "list"), Path.GetDirectoryName(file));
                    Assert.Equal(Path.GetFileName(file), saved.Text);
                    // The saved file holds one path per line, in drop order.
                    Assert.Equal(new[] { a, b }, File.ReadAllLines(file));

                    // Another list saved by hand shows after a reload.
                    File.WriteAllLines(Path.Combine(Viewer.ConfigDir, "list", "0000-by-hand.txt"), new[] { a });
                    // The hand-made file is counted after the reload: 1 saved list plus 1 written
                    // by hand gives 2 items.
                    Ui.Click(v.Main, "btnReload_Click");
                    Assert.Equal(2, v.SavedList.Items.Count);
                }
            });
        }

        [Fact]
        public void Preview_ShowsTheListShowsSelectedItemsAndCloses()
        {
            var files = new TestFiles();
            string a = files.Image("a.png", Color.Red);
            string b = files.Image("b.png", Color.Green);
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    SaveList(v, a, b);
                    // With chkPreview checked, selecting a saved list opens the preview panel
                    // instead of filling the content list, which stays empty.
                    Ui.Get<CheckBox>(v.Main, "chkPreview").Checked = true;
                    SelectSaved(v, 0);
                    var preview = Ui.Get<Panel>(v.Main, "grpPreview");
                    Assert.True(preview.Visible);
                    Assert.Equal(new[] { a, b }, Tags(v.Main.previewList));
                    Assert.Empty(v.Main.contentList.Items);

                    // Selecting a preview item shows it only with chkDisplaySelectedItem.
                    v.Main.previewList.Items[1].Selected = true;
                    // Without chkDisplaySelectedItem, selecting a preview item shows nothing, so
                    // curFileType stays NULL.
                    Assert.Equal(FileType.NULL, v.Main.curFileType);
                    // Clearing the selection first makes the next selection of item 1 a new
                    // selection change.
                    v.Main.previewList.SelectedItems.Clear();
                    Ui.Get<CheckBox>(v.Main, "chkDisplaySelectedItem").Checked = true;
                    v.Main.previewList.Items[1].Selected = true;
                    // Preview item 1 is b, an image, so curPreviewItemIndex becomes 1 and
                    // curFileType becomes Image.
                    Assert.True(v.Main.bPreviewDisplay);
                    Assert.Equal(1, v.Main.curPreviewItemIndex);
                    Assert.Equal(FileType.Image, v.Main.curFileType);

                    // Escape in the preview list hides the panel and empties its items. Selecting
                    // the saved list again reopens it, and the close button hides it once more.
                    Ui.Call(v.Main, "previewList_KeyDown", v.Main.previewList, new KeyEventArgs(Keys.Escape));
                    Assert.False(preview.Visible);
                    Assert.Empty(v.Main.previewList.Items);

                    SelectSaved(v, 0);
                    Assert.True(preview.Visible);
                    Ui.Click(v.Main, "btnClosePreview_Click");
                    Assert.False(preview.Visible);
                }
            });
        }

        [Fact]
        public void Restore_FromThePreviewAndDirectly_AsksOverAFilledListAndSkipsDeletedFiles()
        {
            var files = new TestFiles();
            string a = files.Image("a.png", Color.Red);
            string b = files.Image("b.png", Color.Green);
            string c = files.Image("c.png", Color.Blue);
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    SaveList(v, a, b, c);
                    // b is deleted after the save, so the saved file still lists a, b and c. The
                    // restore skips the missing path, which leaves a and c.
                    File.Delete(b);

                    // Directly, into the empty content list: nothing to ask.
                    SelectSaved(v, 0);
                    Assert.Equal(new[] { a, c }, Tags(v.Main.contentList));
                    Assert.False(v.Dialogs.SawText(v.Main.msgRestore));

                    // From the preview, over the filled list: asked first.
                    Ui.Get<CheckBox>(v.Main, "chkPreview").Checked = true;
                    // Clearing the selection lets the following selection of item 0 count as new,
                    // and this time it goes to the preview.
                    v.SavedList.SelectedItems.Clear();
                    SelectSaved(v, 0);
                    // One content item is checked before the load. After the restore no item is
                    // checked, as the last assertion shows.
                    v.Main.contentList.Items[0].Checked = true;
                    // This Yes answers msgRestore, which is asked because the content list already
                    // holds a and c.
                    v.Dialogs.Answer("Yes");
                    Ui.Click(v.Main, "btnLoad_Click");
                    v.WaitIdle();
                    Assert.True(v.Dialogs.SawText(v.Main.msgRestore));
                    Assert.False(Ui.Get<Panel>(v.Main, "grpPreview").Visible);
                    Assert.Equal(new[] { a, c }, Tags(v.Main.contentList));
                    Assert.Empty(v.Main.contentList.CheckedItems);
                }
            });
        }

        [Fact]
        public void SavedFiles_AreCheckedAllAndDeleted()
        {
            var files = new TestFiles();
            string a = files.Image("a.png", Color.Red);
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    SaveList(v, a);
                    // After SaveList the folder already exists, and Directory.CreateDirectory does
                    // nothing in that case.
                    Directory.CreateDirectory(Path.Combine(Viewer.ConfigDir, "list"));
                    File.WriteAllLines(Path.Combine(Viewer.ConfigDir, "list", "0000-other.txt"), new[] { a });
                    Ui.Click(v.Main, "btnReload_Click");
                    Assert.Equal(2, v.SavedList.Items.Count);

                    // With no saved file checked, deleting only shows msgCheckFiles.
                    Ui.Click(v.Main, "btnDeleteFile_Click");
                    Assert.True(v.Dialogs.SawText(v.Main.msgCheckFiles));

                    // Ctrl+A checks both saved files, and btnCheckAllFile then unchecks all of
                    // them, as the two counts show.
                    Ui.Call(v.Main, "savedList_KeyDown", v.SavedList, new KeyEventArgs(Keys.Control | Keys.A));
                    Assert.Equal(2, v.SavedList.CheckedItems.Count);
                    Ui.Click(v.Main, "btnCheckAllFile_Click");
                    Assert.Empty(v.SavedList.CheckedItems);

                    // Only the second item is checked, so Delete after the Yes removes one list
                    // item and its file, leaving one of each.
                    v.SavedList.Items[1].Checked = true;
                    v.Dialogs.Answer("Yes");
                    Ui.Call(v.Main, "savedList_KeyDown", v.SavedList, new KeyEventArgs(Keys.Delete));
                    Assert.Single(v.SavedList.Items);
                    Assert.Single(Directory.GetFiles(Path.Combine(Viewer.ConfigDir, "list")));
                }
            });
        }
    }
}

/*
 * Saves the content list's paths to time-stamped text files in the config list folder, lists those
 * files newest first, and loads one back into the preview pane or the content list. Saving and
 * reloading both rebuild the saved list from disk. FileToContentAsync passes the chosen paths to
 * RunAddPipelineAsync, which clears the target list first; loading from the preview reuses the
 * paths its items hold in Tag.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace GrabMeViewer
{
    public partial class GrabMeViewer
    {
        private string ListDir => Path.Combine(configDir, "list");

        /// <summary>Saves the content list as a text file in config\list, one path a line.</summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (contentList.Items.Count == 0)
            {
                MessageBox.Show(msgAddItems, msgExclamationTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                Directory.CreateDirectory(ListDir);
                // The name includes milliseconds and orders its fields from largest to smallest,
                // so sorting names in descending order, as ListFileIntoSavedList does, puts the
                // newest save first.
                string file = Path.Combine(ListDir, DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff") + ".txt");
                // Each line is the item's Tag, the full path, not the shown name.
                File.WriteAllLines(file, contentList.Items.Cast<ListViewItem>().Select(item => item.Tag as string));
            }
            catch (Exception ex)
            {
                CrashLog.Write("Saving the list failed", ex);
                MessageBox.Show(ex.Message, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Runs even after a failed save, so the list always matches what is on disk.
            ListFileIntoSavedList();
        }

        private void btnReload_Click(object sender, EventArgs e)
        {
            ListFileIntoSavedList();
        }

        /// <summary>Lists the saved files, newest first: the name shows, SubItems[1] is the path.</summary>
        private void ListFileIntoSavedList()
        {
            savedList.BeginUpdate();
            try
            {
                savedList.Items.Clear();
                // The list is cleared first, so a missing folder leaves it empty; the finally
                // block still ends the update.
                if (!Directory.Exists(ListDir)) return;
                foreach (string file in Directory.GetFiles(ListDir, "*.txt").OrderByDescending(f => f, StringComparer.OrdinalIgnoreCase))
                {
                    var item = new ListViewItem(Path.GetFileName(file));
                    item.SubItems.Add(file);
                    savedList.Items.Add(item);
                }
            }
            finally
            {
                savedList.EndUpdate();
            }
        }

        /// <summary>
        /// bLoad (btnLoad): restores the previewed items into the content list. Otherwise, for the
        /// saved file selected: previews it when chkPreview is checked, else restores it.
        /// Restoring over a filled content list asks first.
        /// </summary>
        private async Task FileToContentAsync(bool bLoad)
        {
            string[] files;
            if (bLoad)
            {
                files = previewList.Items.Cast<ListViewItem>().Select(item => item.Tag as string).ToArray();
                if (files.Length == 0) return;
            }
            else
            {
                if (savedList.SelectedItems.Count != 1) return;
                // Column 1 holds the full path that ListFileIntoSavedList stored.
                string listFile = savedList.SelectedItems[0].SubItems[1].Text;
                if (!File.Exists(listFile))
                {
                    MessageBox.Show(msgFileError, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // The file is gone, so the list is rebuilt from disk.
                    ListFileIntoSavedList();
                    return;
                }
                // Blank lines are dropped; paths whose files were deleted are skipped later by the
                // pipeline.
                files = File.ReadAllLines(listFile).Where(line => line.Trim().Length > 0).ToArray();

                if (chkPreview.Checked)
                {
                    lblPreview.Text = Path.GetFileNameWithoutExtension(listFile);
                    grpPreview.Visible = true;
                    grpPreview.BringToFront();
                    // Fills the preview list without asking, because the content list is not
                    // touched.
                    await RunAddPipelineAsync(files, true, false, true, false);
                    return;
                }
            }

            if (contentList.Items.Count > 0
                && MessageBox.Show(msgRestore, msgConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            // The preview is hidden only once the user agrees; answering No leaves it open.
            if (bLoad) grpPreview.Visible = false;
            await RunAddPipelineAsync(files, false, false, true, false);
        }
    }
}

/*
 * Event handlers for the viewer's main form. They let the user load files into the content list
 * from a file dialog or a drop, reorder that list by dragging, delete or clear items, and rebuild
 * the list after a resize. They also manage the saved and preview lists, move and minimize the
 * form together with its companion windows (sContent, sButton, sTaskbar, sSub), pick monitors and
 * dual mode, and switch between the VLC and WMP players. Most actions first check
 * isPipelineRunning, and several share curItemIndex, contentGen/previewGen, bPreviewDisplay and
 * displayNeedsReload. Closing may be deferred: a running pipeline is cancelled, and a timer
 * finishes the close later.
 */
using AxWMPLib;
using static GrabMeViewer.GrabMe;
using LibVLCSharp.Shared;
using LibVLCSharp.WinForms;
using Microsoft.Win32;
using NReco.VideoConverter;
using PdfiumViewer;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using Application = System.Windows.Forms.Application;
using Clipboard = System.Windows.Forms.Clipboard;
using Control = System.Windows.Forms.Control;
using DataFormats = System.Windows.Forms.DataFormats;
using DragEventArgs = System.Windows.Forms.DragEventArgs;
using File = System.IO.File;
using Image = System.Drawing.Image;
using Path = System.IO.Path;
using PdfDocument = PdfiumViewer.PdfDocument;

namespace GrabMeViewer
{
    public partial class GrabMeViewer : Form
    {
        // Reset the content list (or the preview list) to a clean state before a new load:
        // clears the items and their thumbnails and resets the current item index.
        private void InitContent(bool bInit = false, bool bPreview = false)
        {
            // bInit is only passed on to StickToMain; the preview branch ignores it.
            if (!bPreview)
            {
                // Invalidate any background work still attributed to the old list.
                contentGen++;

                contentList.Items.Clear();
                imageListLarge.Images.Clear();

                if (contentList.Items.Count == 0)
                {
                    DropFilesHere.Visible = true;
                }

                // -1 means no current item; the methods below check for a value of at least 0
                // before using it as an index.
                curItemIndex = -1;

                StickToMain(bInit);
            }
            else if (bPreview)
            {
                // Same generation bump as contentGen above, but for work tied to the preview list.
                previewGen++;

                previewList.Items.Clear();
                imageListPreview.Images.Clear();

                // Like curItemIndex, -1 means no preview item is current.
                curPreviewItemIndex = -1;
            }
        }

        /// <summary>
        /// A close can pass through here more than once. The first pass asks for confirmation and
        /// records quit. A pass during a pipeline cancels the close and hands it to the watchdog.
        /// The final pass saves settings and releases resources. A Windows shutdown skips both the
        /// dialog and the deferral.
        /// </summary>
        private void GrabMeViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // User-initiated close: ask for confirmation once.
            if (!forceClose && !quit && e.CloseReason != CloseReason.WindowsShutDown)
            {
                if (MessageBox.Show(msgQuit, msgConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                    // quit stays false, so the next close attempt asks again.
                    quit = false;
                    return;
                }

                // Once confirmed, a later Close() from the watchdog does not show the dialog
                // again.
                quit = true;
            }

            // A pipeline is running: cancel it, keep the form open for now and let the
            // watchdog finish the close.
            if (isPipelineRunning && !forceClose && e.CloseReason != CloseReason.WindowsShutDown)
            {
                e.Cancel = true;
                closeAfterPipeline = true;

                // The token source may already be disposed if the pipeline has just finished; that
                // case is ignored.
                try { pipelineCts?.Cancel(); } catch (ObjectDisposedException) { }

                txtMessage.Text = "Closing...";
                txtMessage.Visible = true;
                txtMessage.BringToFront();

                // The watchdog calls Close() again with forceClose set, which reaches the cleanup
                // below.
                StartCloseWatchdog();
                return;
            }

            // Actual close path: stop timers and release the players.
            WriteConfigFile();
            try
            {
                // All timers are stopped so no Tick runs against a form that is being torn down.
                closeWatchdogTimer?.Stop();
                timeLimitTimer?.Stop();
                resizeDebounceTimer?.Stop();
                sButton?.StopTimers();
                // Players are released last, after the timers that could still touch them are
                // stopped.
                mediaPlayerManager?.CleanupPlayers();
            }
            catch (Exception)
            {
                // no need to throw exception since exiting the form
            }
        }

        // Graceful close had to wait on a pipeline; after a grace period, kill the
        // PowerPoint child if any and close without asking again.
        private void StartCloseWatchdog()
        {
            // The timer and its Tick handler are created once, so repeated deferred closes do not
            // attach extra handlers.
            if (closeWatchdogTimer == null)
            {
                closeWatchdogTimer = new System.Windows.Forms.Timer();
                // Grace period of 5000 ms for the cancelled pipeline to finish.
                closeWatchdogTimer.Interval = 5000;
                closeWatchdogTimer.Tick += (s, a) =>
                {
                    // One-shot: the timer stops on its first tick.
                    closeWatchdogTimer.Stop();
                    // Does nothing when no deferred close is pending or the form is already
                    // disposed.
                    if (closeAfterPipeline && !IsDisposed)
                    {
                        closeAfterPipeline = false;             // prevent re-entry
                        forceClose = true;                      // skip confirmation dialog
                        // The first element of activePptPidHolder is passed as the process id; 0
                        // is passed when the holder is null.
                        KillPowerPointProcess(activePptPidHolder != null ? activePptPidHolder[0] : 0);
                        Close();
                    }
                };
            }

            // Stop then Start restarts the full 5-second countdown on each call.
            closeWatchdogTimer.Stop();
            closeWatchdogTimer.Start();
        }

        private void btnText_Click(object sender, EventArgs e)
        {
            // Toggles the text panel; when shown, it is raised above the other controls in
            // sContent.
            if (sContent.grabText.Visible)
            {
                sContent.grabText.Visible = false;
            }
            else
            {
                sContent.grabText.Visible = true;
                sContent.grabText.BringToFront();
            }    
        }

        private async void btnFileOpen_Click(object sender, EventArgs e)
        {
            // Don't start a new pipeline while items are still being prepared for
            // the content list.
            if (isPipelineRunning || isUpdateInProgress)
            {
                MessageBox.Show(msgLoading, msgExclamationTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            System.Windows.Forms.OpenFileDialog fileDlg = new System.Windows.Forms.OpenFileDialog();
            // One entry lists every supported extension, followed by an entry for all files.
            fileDlg.Filter = "Viewer files| *.AIF; *.CDA; *.MID; *.MP3; *.MPA; *.OGG; *.WAV; *.WMA; *.WPL;" +
                " *.3G2; *.3GP; *.M2TS; *.MTS; *.TS; *.AMV; *.ASF; *.AVI; *.DRC; *.F4A; *.F4B; *.F4P; *.F4V;" +
                " *.FLV; *.GIF; *.GIFV; *.M2V; *.M4P; *.M4V; *.MKV; *.MNG; *.MOV; *.MP2; *.MP4; *.MPE; *.MPEG;" +
                " *.MPG; *.MPV; *.MXF; *.NSV; *.OGG; *.OGV; *.QT; *.RM; *.RMVB; *.ROQ; *.SVI; *.VIV; *.VOB;" +
                " *.WEBM; *.WMV; *.YUV; *.JPG; *.PNG; *.GIF; *.WEBP; *.TIFF; *.PSD; *.RAW; *.BMP; *.HEIF; *.INDD;" +
                " *.JPEG; *.SVG; *.AI; *.EPS; *.PDF; *.PPT; *.PPTJPEG; *.PPTPNG; *.PPTX; *.JWPUB; *.JWLPLAYLIST" +
                "|All files(*.*)|*.*";
            // Mono matches the patterns case-sensitively (Windows does not): lower-case names too.
            if (Environment.OSVersion.Platform == PlatformID.Unix) fileDlg.Filter = fileDlg.Filter.Replace("|All", ";" + fileDlg.Filter.Split('|')[1].ToLowerInvariant() + "|All");
            fileDlg.FilterIndex = 1;
            fileDlg.RestoreDirectory = true;
            // With Multiselect on, FileNames holds every chosen path and all of them go to the
            // pipeline in one call.
            fileDlg.Multiselect = true;

            if (fileDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The only difference from the drag-drop call is the second flag, which is
                    // false here.
                    await RunAddPipelineAsync(fileDlg.FileNames, false, false, false, true);
                }
                catch (Exception ex)
                {
                    // This handler is async void, so an exception escaping it would not return to
                    // any caller; it is logged and shown here instead.
                    CrashLog.Write("File-open pipeline failed", ex);
                    MessageBox.Show(ex.Message, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        // Rebuild contentList from cloned items so the large icons are laid out again
        // after the viewer was resized.
        private void RefreshContentList(int visibleIndex = -1)
        {
            // A drag in progress holds heldDownItem, and the rebuild replaces every item with a
            // clone, so the drag is dropped first.
            ResetItemDragState();

            contentList.BeginUpdate();
            try
            {
                List<ListViewItem> clones = new List<ListViewItem>();
                foreach (ListViewItem old in contentList.Items)
                {
                    // The clone keeps the same ImageIndex; imageListLarge is not touched here, so
                    // each thumbnail still lines up.
                    ListViewItem clone = (ListViewItem)old.Clone();
                    clone.ImageIndex = old.ImageIndex;
                    clones.Add(clone);
                }

                contentList.Items.Clear();
                foreach (ListViewItem item in clones)
                {
                    contentList.Items.Add(item);
                }

                // If the view is already LargeIcon, a Refresh relays the icons; otherwise
                // switching to LargeIcon does the layout.
                if (contentList.View == View.LargeIcon)
                {
                    contentList.Refresh();
                }
                else
                {
                    contentList.View = View.LargeIcon;
                }

                if (visibleIndex > -1 && visibleIndex < contentList.Items.Count)
                {
                    contentList.EnsureVisible(visibleIndex);
                    // The item is selected only when the main viewer shows the content list and
                    // has nothing pending reload, but curItemIndex is set either way.
                    if (!bPreviewDisplay && !displayNeedsReload) contentList.Items[visibleIndex].Selected = true;
                    curItemIndex = visibleIndex;
                }

                // The placeholder shows only when the list is empty.
                DropFilesHere.Visible = contentList.Items.Count == 0;
            }
            finally
            {
                // EndUpdate sits in finally so the list is not left frozen if the rebuild throws.
                contentList.EndUpdate();
            }
        }

        private void DeleteItem()
        {
            // Deleting rebuilds the items, so any drag that refers to an old item is reset first.
            ResetItemDragState();

            // Items cannot be deleted while the pipeline is adding them; a beep signals the
            // refusal.
            if (isPipelineRunning)
            {
                SystemSounds.Beep.Play();
                return;
            }
            if (contentList.CheckedItems.Count == 0)
            {
                MessageBox.Show(msgCheckItems, msgExclamationTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Confirm before deleting
            if (MessageBox.Show(msgDeleteItems, msgConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

            contentList.BeginUpdate();
            try
            {
                // If we're deleting the PDF currently loaded into the viewer, clean up
                // the PDF player too.
                bool deletingDisplayedPdf = !bPreviewDisplay && !displayNeedsReload
                    && curFileType == FileType.PDF
                    && curItemIndex >= 0 && curItemIndex < contentList.Items.Count
                    && contentList.Items[curItemIndex].Checked;

                // Snapshot the surviving items together with their thumbnails.
                List<(ListViewItem item, Image thumb)> snap = new List<(ListViewItem item, Image thumb)>();
                int focusedNewIndex = -1;
                int curNewIndex = -1;
                int newIndex = 0;
                // Only unchecked items survive. For example, with A,B,C,D, B checked and
                // curItemIndex 2 (C), the survivors are A,C,D and C's new index is 1, so
                // curNewIndex becomes 1.
                for (int i = 0; i < contentList.Items.Count; i++)
                {
                    if (!contentList.Items[i].Checked)
                    {
                        // If several surviving items are selected, the last one wins.
                        if (contentList.Items[i].Selected) focusedNewIndex = newIndex;
                        if (i == curItemIndex) curNewIndex = newIndex;

                        snap.Add((contentList.Items[i].Clone() as ListViewItem, imageListLarge.Images[contentList.Items[i].ImageIndex]));
                        newIndex++;
                    }
                }

                // Thumbnails are re-added in survivor order, so thumbnail k belongs to item k.
                contentList.Items.Clear();
                imageListLarge.Images.Clear();
                for (int k = 0; k < snap.Count; k++)
                {
                    imageListLarge.Images.Add(snap[k].thumb);
                    snap[k].item.ImageIndex = k;
                    contentList.Items.Add(snap[k].item);
                }
                for (int k = 0; k < snap.Count; k++) snap[k].thumb.Dispose();

                // Deleted the PDF that was open in the viewer; reset the PDF player UI.
                if (deletingDisplayedPdf)
                {
                    // The PDF view is hidden and released, and the picture box is set back to zoom
                    // mode.
                    sContent.x1.Visible = false;
                    sContent.grabImage.SizeMode = PictureBoxSizeMode.Zoom;
                    sContent.CleanupPDF();
                    curFileType = FileType.NULL;
                    UpdateSubViewer();
                }

                // Restore selection state
                if (focusedNewIndex >= 0 && focusedNewIndex < contentList.Items.Count)
                {
                    curItemIndex = focusedNewIndex;
                    contentList.Items[focusedNewIndex].Selected = true;
                }
                else if (curNewIndex >= 0 && curNewIndex < contentList.Items.Count)
                {
                    curItemIndex = curNewIndex;
                }
                else
                {
                    curItemIndex = -1;
                }

                // Show placeholder when everything was deleted
                if (contentList.Items.Count == 0)
                {
                    // An emptied list shows the placeholder again, and the windows are re-stuck to
                    // the main form.
                    DropFilesHere.Visible = true;
                    StickToMain(true);
                }
            }
            finally
            {
                contentList.EndUpdate();
            }
        }

        private void btnDeleteItem_Click(object sender, EventArgs e)
        {
            DeleteItem();
        }

        private void DeleteFile()
        {
            // Works on checked rows, not selected ones.
            if (savedList.CheckedItems.Count == 0)
            {
                MessageBox.Show(msgCheckFiles, msgExclamationTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Confirm before deleting
            if (MessageBox.Show(msgDeleteFiles, msgConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

            // Only files that still exist are deleted. A failure skips that file alone and is
            // reported once; the list below is refreshed either way so it matches the disk.
            string failure = null;
            for (int a = 0; a < savedList.Items.Count; a++)
            {
                try
                {
                    // SubItems[1] holds the file path; rows whose file is already gone are skipped
                    // without error.
                    if (savedList.Items[a].Checked && File.Exists(savedList.Items[a].SubItems[1].Text))
                    {
                        System.IO.File.Delete(savedList.Items[a].SubItems[1].Text);
                    }
                }
                catch (Exception ex)
                {
                    // Only the last failure message is kept, so several failures produce one
                    // message.
                    failure = ex.Message;
                }
            }

            // The list is re-read from disk whether or not any delete failed.
            ListFileIntoSavedList();
            if (failure != null)
                MessageBox.Show(msgError + "\n" + failure, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnDeleteFile_Click(object sender, EventArgs e)
        {
            DeleteFile();
        }

        private void btnCleanse_Click(object sender, EventArgs e)
        {
            // Block clearing while the pipeline is loading, like delete/reorder.
            if (isPipelineRunning)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // An empty list returns without showing the confirmation.
            if (contentList.Items.Count <= 0) return;

            // Confirm destructive cleanse
            if (MessageBox.Show(msgClear, msgConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;

            // Clears the items, thumbnails and current index, and bumps contentGen.
            InitContent(true, false);
            StickToMain(true);
        }

        private void btnMagnet_Click(object sender, EventArgs e)
        {
            // Determine content side and docking
            SetContentSide();

            // The size reset and stretching apply only in single-monitor mode.
            if (sContent != null && sButton != null && !chkDualMode.Checked)
            {
                // The viewer is set back to 100% before it is aligned with the main window.
                if (cmbViewerSize.Text != "100%")
                {
                    cmbViewerSize.SelectedItem = "100%";
                }

                // Top or bottom placement matches the main form's width; left or right placement
                // matches its height minus sButton's height.
                if (contentSide == ContentSide.Top || contentSide == ContentSide.Bottom)
                {
                    sContent.Width = this.Width;
                }
                else if (contentSide == ContentSide.Left || contentSide == ContentSide.Right)
                {
                    sContent.Height = this.Height - sButton.Height;
                }
            }

            MagnetToMain();
        }

        private void CheckAllItem()
        {
            bool ischecked = true;
            // Toggle: if every item is checked, all are unchecked; otherwise all are checked. For
            // example, 2 of 3 checked leads to all 3 checked. An empty list gives 0 == 0, so
            // nothing changes.
            if (contentList.CheckedItems.Count == contentList.Items.Count)
            {
                ischecked = false;
            }
            else
            {
                ischecked = true;
            }
            for (int a = 0; a < contentList.Items.Count; a++)
            {
                contentList.Items[a].Checked = ischecked;
            }
        }

        private void CheckAllFile()
        {
            bool ischecked = true;
            // Same toggle rule as CheckAllItem, applied to the saved list.
            if (savedList.CheckedItems.Count == savedList.Items.Count)
            {
                ischecked = false;
            }
            else
            {
                ischecked = true;
            }
            for (int a = 0; a < savedList.Items.Count; a++)
            {
                savedList.Items[a].Checked = ischecked;
            }
        }

        private void btnCheckAllItem_Click(object sender, EventArgs e)
        {
            CheckAllItem();
        }

        private void btnCheckAllFile_Click(object sender, EventArgs e)
        {
            CheckAllFile();
        }

        private void contentList_KeyDown(object sender, KeyEventArgs e)
        {
            // The three keys are tested separately, so each one runs only its own action.
            if (e.Control && e.KeyCode == Keys.A)
            {
                CheckAllItem();
            }
            if (e.KeyCode == Keys.Delete)
            {
                DeleteItem();
            }
            if (e.KeyCode == Keys.Escape)
            {
                // Escape closes the preview panel and cancels any drag of an item.
                if (grpPreview.Visible) grpPreview.Visible = false;
                if (picDragItem.Visible) ResetItemDragState();
            }
        }

        private void savedList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.A)
            {
                CheckAllFile();
            }
            if (e.KeyCode == Keys.Delete)
            {
                DeleteFile();
            }
            if (e.KeyCode == Keys.Escape)
            {
                // Escape only closes the preview here; the saved list has no item drag.
                if (grpPreview.Visible) grpPreview.Visible = false;
            }
        }

        private void chkPreview_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking hides the preview; checking it does not show the preview by itself.
            if (!chkPreview.Checked)
            {
                grpPreview.Visible = false;
            }
        }

        private void previewList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                grpPreview.Visible = false;
            }
        }

        private async void btnLoad_Click(object sender, EventArgs e)
        {
            try
            {
                // true here, against false when a saved-list row is selected.
                await FileToContentAsync(true);
            }
            catch (Exception ex)
            {
                CrashLog.Write("Load-to-content failed", ex);
                MessageBox.Show(ex.Message, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnMagnet_VisibleChanged(object sender, EventArgs e)
        {
            // Both orientation guides are tied to the magnet button and are hidden with it.
            if (!btnMagnet.Visible)
            {
                imgHorizontal.Visible = false;
                imgVertical.Visible = false;
            }
        }

        private void chkTopMost_CheckedChanged(object sender, EventArgs e)
        {
            // All three windows share the topmost setting, so none can fall behind the others.
            TopMost = chkTopMost.Checked;
            sContent.TopMost = chkTopMost.Checked;
            sButton.TopMost = chkTopMost.Checked;
        }

        private void GrabMeViewer_Resize(object sender, EventArgs e)
        {
            // Returns until all three companion windows exist.
            if (sTaskbar == null || sContent == null || sButton == null) return;

            // Minimizing hides the companions and gives the main form the taskbar entry.
            if (WindowState == FormWindowState.Minimized)
            {
                sTaskbar.Visible = false;
                sContent.Visible = false;
                sButton.Visible = false;
                sSub?.HideMirror();
                ShowInTaskbar = true;
                bMinimized = true;
            }
            else
            {
                // After a minimize, the size recorded before it is restored; otherwise the current
                // size is recorded. thisWidth and thisHeight therefore hold the last size the form
                // had while not minimized.
                if (bMinimized)
                {
                    Height = thisHeight;
                    Width = thisWidth;
                }
                else
                {
                    thisWidth = Width;
                    thisHeight = Height;
                }

                sTaskbar.Visible = true;
                sContent.Visible = true;
                sButton.Visible = true;
                // After a restore, the taskbar entry is given up again.
                ShowInTaskbar = false;

                SetContentSide();

                bMinimized = false;

                // In dual mode, sButton sits directly below the main form at the same left edge
                // and width.
                if (chkDualMode.Checked)
                {
                    sButton.Width = Width;
                    sButton.Top = Bottom;
                    sButton.Left = Left;
                }

                UpdateSubViewer();
            }

            // The costly rebuild is scheduled, not run, on each resize event.
            if (contentList.Items.Count > 0 && WindowState != FormWindowState.Minimized)
            {
                ScheduleContentListRefresh();
            }
        }

        // During a border drag the form resizes continuously. Debounce the
        // expensive RefreshContentList so the viewer stays smooth while resizing.
        private void ScheduleContentListRefresh()
        {
            // Created once; the Tick handler is attached only at creation.
            if (resizeDebounceTimer == null)
            {
                resizeDebounceTimer = new System.Windows.Forms.Timer();
                resizeDebounceTimer.Interval = 180;
                resizeDebounceTimer.Tick += (s, a) => CommitContentListRefresh();
            }

            // Each resize event pushes the tick 180 ms further out. Events at 0, 50 and 100 ms
            // produce one refresh at about 280 ms.
            resizeDebounceTimer.Stop();
            resizeDebounceTimer.Start();
        }

        private void CommitContentListRefresh()
        {
            // Stops the timer so the refresh runs once per burst, including when reached from
            // ResizeEnd.
            resizeDebounceTimer?.Stop();

            // Never rebuild the list while a pipeline is adding items to it;
            // remember that a refresh is pending instead.
            if (isPipelineRunning)
            {
                pendingRefresh = true;
                return;
            }

            if (contentList.Items.Count > 0 && WindowState != FormWindowState.Minimized)
            {
                // Keeps the current item scrolled into view after the rebuild.
                RefreshContentList(curItemIndex);
            }
        }

        private void GrabMeViewer_ResizeEnd(object sender, EventArgs e)
        {
            // If a refresh is still waiting when the border drag ends, it runs now instead of
            // after the delay.
            if (resizeDebounceTimer != null && resizeDebounceTimer.Enabled)
            {
                CommitContentListRefresh();
            }
        }

        private void btnClosePreview_Click(object sender, EventArgs e)
        {
            grpPreview.Visible = false;
        }

        private void btnCloseMain_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            // The panel takes the taskbar entry before it minimizes: changing ShowInTaskbar
            // recreates the window, which under Mono undoes a minimize already done.
            ShowInTaskbar = true;
            WindowState = FormWindowState.Minimized;
        }

        private void pnlTitlebar_MouseDown(object sender, MouseEventArgs e)
        {
            // x and y hold the grab point inside the title bar, in panel coordinates.
            bFrmMouseDown = true;
            x = e.X;
            y = e.Y;
        }

        private void pnlTitlebar_MouseMove(object sender, MouseEventArgs e)
        {
            if (bFrmMouseDown == true)
            {
                SetLocationByXY(e.X, e.Y);
            }
        }

        private void pnlTitlebar_MouseUp(object sender, MouseEventArgs e)
        {
            bFrmMouseDown = false;
        }

        private void SetLocationByXY(int eX, int eY)
        {
            // Any cursor other than the default one stops the form from moving.
            if (this.Cursor != Cursors.Default) return;

            // The form moves by the offset from the grab point. Grabbing at (10,5) and moving to
            // (14,3) gives Left += 4 and Top -= 2. Because the panel moves with the form, the grab
            // point stays under the cursor.
            if (((eY - y) != 0) || ((eX - x) != 0))
            {
                this.Top += (eY - y);
                this.Left += (eX - x);
            }
        }

        private void GrabMeViewer_LocationChanged(object sender, EventArgs e)
        {
            if (sContent == null || sButton == null) return;

            // Companion windows follow the main form when stuck or in dual mode.
            if ((bSticked || chkDualMode.Checked))
            {
                StickToMain(false);
            }

            // A visible sSub window is re-docked on every move.
            if (sSub != null && sSub.Visible)
            {
                sSub.DockToMain();
            }
        }

        private void pnlTitlebar_MouseHover(object sender, EventArgs e)
        {

        }

        private void pnlTitlebar_MouseLeave(object sender, EventArgs e)
        {

        }

        private void previewList_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void previewList_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            // Only acts when the display-selected-item option is on.
            if (!chkDisplaySelectedItem.Checked) return;

            // Emptying the selection sets the preview index back to none.
            if (previewList.SelectedItems.Count == 0)
            {
                curPreviewItemIndex = -1;
            }
        }

        private void previewList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!chkDisplaySelectedItem.Checked) return;

            // Each selection change shows the preview item in the viewer.
            ShowContent(true);
        }

        private void grpPreview_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the preview ends preview display. If the viewer was showing a preview item,
            // displayNeedsReload is set.
            if (!grpPreview.Visible)
            {
                if (bPreviewDisplay) displayNeedsReload = true;

                bPreviewDisplay = false;

                // Clears the preview list and bumps previewGen.
                InitContent(false, true);
                // Clearing the saved-list selection means that selecting the same file again still
                // raises SelectedIndexChanged.
                savedList.SelectedItems.Clear();
            }
        }

        private void chkDisplaySelectedItem_CheckedChanged(object sender, EventArgs e)
        {
            // Turning the option off ends preview display in the same way as hiding the preview
            // panel.
            if (!chkDisplaySelectedItem.Checked)
            {
                previewList.SelectedItems.Clear();
                curPreviewItemIndex = -1;
                if (bPreviewDisplay) displayNeedsReload = true;
                bPreviewDisplay = false;
            }
        }

        private async void savedList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Restores only for a single selected row, and not while minimized; a minimize is
            // detected by both the flag and WindowState.
            if (!bMinimized && WindowState != FormWindowState.Minimized && savedList.SelectedItems.Count == 1)
            {
                try
                {
                    await FileToContentAsync(false);
                }
                catch (Exception ex)
                {
                    CrashLog.Write("Saved-list restore failed", ex);
                    MessageBox.Show(ex.Message, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void contentList_DragOver(object sender, DragEventArgs e)
        {
            // The placeholder hides as soon as something is dragged over the list.
            DropFilesHere.Visible = false;
        }

        private void contentList_DragLeave(object sender, EventArgs e)
        {
            // It reappears on leave only if the list is still empty.
            if (contentList.Items.Count == 0)
            {
                DropFilesHere.Visible = true;
            }
        }

        private void contentList_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; other data shows the no-drop cursor.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
            else
                e.Effect = DragDropEffects.None;
        }

        private async void contentList_DragDrop(object sender, DragEventArgs e)
        {
            string[] droppedFiles;

            try
            {
                // If the drop data cannot be read as file paths, the drop is ignored without a
                // message.
                droppedFiles = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            }
            catch (Exception)
            {
                return;
            }

            if (droppedFiles == null || droppedFiles.Length == 0)
            {
                return;
            }

            try
            {
                // The only difference from the file-dialog call is the second flag, which is true
                // here.
                await RunAddPipelineAsync(droppedFiles, false, true, false, true);
            }
            catch (Exception ex)
            {
                CrashLog.Write("DragDrop pipeline failed", ex);
                MessageBox.Show(ex.Message, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The placeholder label covers the list, so its drag events are forwarded to the list's
        /// handlers.
        /// </summary>
        private void DropFilesHere_DragEnter(object sender, DragEventArgs e) { contentList_DragEnter(sender, e); }
        private void DropFilesHere_DragDrop(object sender, DragEventArgs e) { contentList_DragDrop(sender, e); }

        private void contentList_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // Block reordering drags until the pipeline is idle.
            if (isPipelineRunning) return;

            // Starts a manual drag: picDragItem follows the cursor inside the
            // viewer, and drop reorders items via the code in contentList_MouseUp.
            if (!bItemDrag)
            {
                // bItemDrag makes only the first ItemDrag start a drag; later ones are ignored
                // until the drag is reset.
                ListViewItem selectedItem = (ListViewItem)e.Item;
                heldDownItem = selectedItem;
                // The thumbnail comes from the item's ImageList; ResetItemDragState disposes it.
                picDragItem.Image = selectedItem.ImageList.Images[selectedItem.ImageIndex];
                picDragItem.Visible = true;
                picDragItem.BringToFront();
                bItemDrag = true;
            }
        }

        private void contentList_MouseUp(object sender, MouseEventArgs e)
        {
            if (picDragItem.Visible && bItemDrag)
            {
                ListViewItem overItem = contentList.GetItemAt(e.X, e.Y);
                // Reorders only when the held item is still in the list and the drop lands on a
                // different item.
                if (heldDownItem != null && heldDownItem.ListView != null && heldDownItem.Index >= 0 && overItem != null && heldDownItem != overItem)
                {
                    int dropIndex = overItem.Index;

                    contentList.BeginUpdate();
                    try
                    {
                        // Snapshot each existing item as a clone and remember its
                        // thumbnail by its old image index.
                        Dictionary<int, Image> seen = new Dictionary<int, Image>();
                        List<ListViewItem> snap = new List<ListViewItem>();
                        foreach (ListViewItem existing in contentList.Items)
                        {
                            snap.Add(existing.Clone() as ListViewItem);
                            seen[existing.ImageIndex] = imageListLarge.Images[existing.ImageIndex];
                        }

                        // Shuffle: remove the held entry, insert at the drop index.
                        snap.RemoveAt(heldDownItem.Index);
                        // The held item is cloned again; it keeps its old ImageIndex, so its
                        // thumbnail is found in seen below.
                        snap.Insert(dropIndex, heldDownItem.Clone() as ListViewItem);

                        // Repopulate the control in the new order, then dispose the
                        // thumbnails that were taken out of the old ImageList.
                        contentList.Items.Clear();
                        imageListLarge.Images.Clear();
                        for (int k = 0; k < snap.Count; k++)
                        {
                            // The old index looks up the thumbnail; the item then takes its new
                            // position as its ImageIndex.
                            int orig = snap[k].ImageIndex;
                            imageListLarge.Images.Add(seen[orig]);
                            snap[k].ImageIndex = k;
                            contentList.Items.Add(snap[k]);
                        }
                        // The Image objects collected in seen are disposed after the list has been
                        // refilled.
                        foreach (Image img in seen.Values) img.Dispose();
                    }
                    finally
                    {
                        contentList.EndUpdate();
                    }

                    // Point the program's notion of "current item" at the dropped position.
                    if (dropIndex >= 0 && dropIndex < contentList.Items.Count)
                    {
                        // The moved item becomes selected and current at its new position.
                        contentList.Items[dropIndex].Selected = true;
                        curItemIndex = dropIndex;
                    }
                }
            }

            // Runs on every mouse-up, including drops that move nothing, so a drag never stays
            // open.
            ResetItemDragState();
        }

        private void ResetItemDragState()
        {
            bItemDrag = false;
            picDragItem.Visible = false;
            // The drag image is disposed and cleared so it is not reused by the next drag.
            if (picDragItem.Image != null) { picDragItem.Image.Dispose(); picDragItem.Image = null; }
            heldDownItem = null;
        }

        private void contentList_MouseDown(object sender, MouseEventArgs e)
        {
            // Position the drag thumbnail directly above the click point
            picDragItem.Top = e.Y + contentList.Top - picDragItem.Height - 4;
            picDragItem.Left = e.X + contentList.Left - picDragItem.Width / 2 - 4;
        }

        private void contentList_MouseMove(object sender, MouseEventArgs e)
        {
            if (picDragItem.Visible && bItemDrag)
            {
                picDragItem.Top = e.Y + contentList.Top - picDragItem.Height - 4;
                picDragItem.Left = e.X + contentList.Left - picDragItem.Width / 2 - 4;
            }
        }

        private void contentList_MouseCaptureChanged(object sender, EventArgs e)
        {
            // Losing mouse capture in the middle of a drag cancels it.
            if (!contentList.Capture && bItemDrag)
            {
                ResetItemDragState();
            }
        }

        private void picDragItem_MouseMove(object sender, MouseEventArgs e)
        {
            if (picDragItem.Visible && bItemDrag)
            {
                // e.Y is relative to the picture, so this moves it until its bottom edge meets the
                // cursor. With Height 48 and e.Y 40, Top decreases by 8.
                picDragItem.Top = picDragItem.Top - (picDragItem.Height - e.Y);
            }
        }

        private void picDragItem_MouseUp(object sender, MouseEventArgs e)
        {
            ResetItemDragState();
        }

        private void picDragItem_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Escape cancels the drag
            if (e.KeyCode == Keys.Escape)
            {
                ResetItemDragState();
            }
        }

        private void btnURL_Click(object sender, EventArgs e)
        {
            try
            {
                string url = "http://www.viewer-home.example";
                // Mono's shell execute does not hand an address to the desktop's opener.
                if (Environment.OSVersion.Platform == PlatformID.Unix) Process.Start("xdg-open", url);
                else Process.Start(url);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        // Re-enumerates monitors, preferring the user's saved monitor device over index
        // order. With a single monitor, dual mode is forced off and remembered so it
        // comes back when a second monitor is present again.
        private void RefreshMonitors()
        {
            // The device is read before the combo is rebuilt, because the rebuild moves the
            // selection to the last monitor.
            string savedDevice = null;
            int savedIndex = cmbMonitor.SelectedIndex;
            Screen[] scrs = Screen.AllScreens;
            if (savedIndex >= 0 && savedIndex < scrs.Length)
                savedDevice = scrs[savedIndex].DeviceName;

            // The earlier flag value is restored afterwards, so a nested call does not clear it
            // early.
            bool wasRefreshing = bRefreshingMonitors;
            bRefreshingMonitors = true;
            try
            {
                PopulateMonitorsWithDetails();

                // Prefer the user's explicit choice; otherwise keep the previously
                // selected monitor (only when dual mode is on).
                if (!SelectMonitorByDevice(userMonitorDevice))
                {
                    if (chkDualMode.Checked)
                        SelectMonitorByDevice(savedDevice);
                }
            }
            finally { bRefreshingMonitors = wasRefreshing; }

            // With a single monitor, dual mode is impossible, so if it's currently
            // checked we force it off and remember that it was wanted.
            bool multi = Screen.AllScreens.Length > 1;
            // The dual-mode check follows the monitor count: off with one monitor, and back on
            // when a second returns if it was wanted.
            if (!multi && chkDualMode.Checked)
            {
                bDualModeWanted = true;
                chkDualMode.Checked = false;
            }
            else if (multi && bDualModeWanted)
            {
                bDualModeWanted = false;
                chkDualMode.Checked = true;
            }

            // Dual mode can only be toggled when more than one monitor is present.
            chkDualMode.Enabled = multi;
        }

        // Selects the combo entry whose Screen.DeviceName matches the given device,
        // falling back to no change if nothing in the current enumeration matches.
        private bool SelectMonitorByDevice(string deviceName)
        {
            if (string.IsNullOrEmpty(deviceName)) return false;

            Screen[] scrs = Screen.AllScreens;
            // Combo index k corresponds to Screen.AllScreens[k], so both bounds are checked; the
            // comparison is exact and case-sensitive.
            for (int k = 0; k < scrs.Length && k < cmbMonitor.Items.Count; k++)
            {
                if (string.Equals(scrs[k].DeviceName, deviceName, StringComparison.Ordinal))
                {
                    cmbMonitor.SelectedIndex = k;
                    return true;
                }
            }

            return false;
        }

        private void PopulateMonitors()
        {
            cmbMonitor.Items.Clear();
            Screen[] scrs = Screen.AllScreens;
            for (int k = 0; k < scrs.Length; k++)
            {
                // Labels are 1-based: "Monitor 1", "Monitor 2", and so on.
                cmbMonitor.Items.Add(string.Format("Monitor {0}", k + 1));
            }
            // The last monitor is selected by default.
            if (cmbMonitor.Items.Count > 0)
                cmbMonitor.SelectedIndex = (cmbMonitor.Items.Count - 1);

            // The combo is disabled when only one monitor is present.
            cmbMonitor.Enabled = (scrs.Length > 1);
        }

        private void PopulateMonitorsWithDetails()
        {
            cmbMonitor.Items.Clear();
            Screen[] scrs = Screen.AllScreens;
            for (int k = 0; k < scrs.Length; k++)
            {
                Screen s = scrs[k];
                string primary = s.Primary ? " (Primary)" : "";
                string dims = string.Format(" ({0}x{1})", s.Bounds.Width, s.Bounds.Height);
                // Example label: "Monitor 1 (Primary) (1920x1080)".
                cmbMonitor.Items.Add(string.Format("Monitor {0}{1}{2}", k + 1, primary, dims));
            }

            if (cmbMonitor.Items.Count > 0)
                cmbMonitor.SelectedIndex = (cmbMonitor.Items.Count - 1);

            cmbMonitor.Enabled = (scrs.Length > 1);
        }

        private void chkCaption_CheckedChanged(object sender, EventArgs e)
        {
            if (chkCaption.Checked)
            {
                // Captions on pass track id 2; off passes -1, which LibVLC treats as no subtitles.
                iSPU = 2;
            }
            else
            {
                iSPU = -1;
            }

            // Applied immediately only when a VLC media player exists.
            if (sContent.vlc.MediaPlayer != null)
            {
                sContent.vlc.MediaPlayer.SetSpu(iSPU);
            }
        }

        private void cmbPlayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Programmatic revert must not re-run the switch logic.
            if (suppressPlayerChange) return;

            if (isPipelineRunning)
            {
                suppressPlayerChange = true;
                // Reverts to the combo index of the active player: 0 for VLC, 1 otherwise. The
                // flag stops this from re-entering the handler, and finally always clears it.
                try { cmbPlayer.SelectedIndex = sContent.vp == VideoPlayer.VLC ? 0 : 1; }
                finally { suppressPlayerChange = false; }
                SystemSounds.Beep.Play();
                return;
            }

            // WMP is refused when it is not available; the combo returns to VLC and a notice is
            // shown or queued.
            if (cmbPlayer.SelectedIndex == 1 && !bWmpAvailable)
            {
                suppressPlayerChange = true;
                try { cmbPlayer.SelectedIndex = 0; }
                finally { suppressPlayerChange = false; }
                ShowOrQueueNotice("Windows Media Player is not available on this system.\nInstall the Media Feature Pack to use it.");
                return;
            }

            txtMessage.Text = "switching…";
            txtMessage.Visible = true;
            txtMessage.BringToFront();
            // Refresh paints the message now, before the switch blocks the UI thread.
            txtMessage.Refresh();

            try
            {
                if (cmbPlayer.SelectedIndex == 0)
                {
                    sContent.vp = VideoPlayer.VLC;
                    chkCaption.Enabled = true;
                }
                else if (cmbPlayer.SelectedIndex == 1)
                {
                    sContent.vp = VideoPlayer.WMP;
                    // Captions are unchecked and disabled for WMP; choosing VLC enables them
                    // again.
                    chkCaption.Checked = false;
                    chkCaption.Enabled = false;
                }

                // The chosen player is initialized first, then the content is refitted to it.
                mediaPlayerManager.InitializePlayer(sContent.vp);
                sContent.FitToContent(false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // The message is hidden whether the switch succeeded or failed.
                txtMessage.Visible = false;
            }
        }

        // Checks whether the Windows Media Player ActiveX control (CLSID below) is registered.
        private static bool IsWmpOcxRegistered()
        {
            try
            {
                using (RegistryKey key = Microsoft.Win32.Registry.ClassesRoot
                    .OpenSubKey("CLSID\\{6BF52A52-394A-11D3-B153-00C04F79FAA6}"))
                {
                    // A missing key yields null, which means not registered.
                    return key != null;
                }
            }
            catch
            {
                // Treat an inaccessible registry as "unknown" rather than "missing".
                return true;
            }
        }
    }
}

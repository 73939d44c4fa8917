using Microsoft.VisualBasic;
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace GrabMeViewer
{
    public partial class GrabMeViewer
    {
        private const string ActivationSubKey = "Software\\GrabMeViewer";
        private const string ActivationValue = "ActivationKey";
        // Unactivated, the program runs this many one-minute ticks.
        private const int TimeLimitMinutes = 10;

        private Timer timeLimitTimer;

        private void GrabMeViewer_Shown(object sender, EventArgs e)
        {
            // Mono raises Shown inside the constructor (at Visible = true); the notices and the
            // licence dialog wait for the message loop, as they do on .NET.
            BeginInvoke(new Action(ShowStartupDialogs));
        }

        private void ShowStartupDialogs()
        {
            startupNoticesShown = true;
            if (pendingStartupNotice != null)
            {
                string notice = pendingStartupNotice;
                pendingStartupNotice = null;
                MessageBox.Show(notice, msgInformationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

            CheckActivation();
        }

        /// <summary>
        /// A stored code that keyList holds activates. Otherwise the user is asked for a key, whose
        /// code ("A" + its SHA-256) must be in keyList; without one the program runs for
        /// TimeLimitMinutes and then closes.
        /// </summary>
        private void CheckActivation()
        {
            var license = new LicenseActivation();
            string stored = license.ReadSubKeyValue(ActivationSubKey, ActivationValue);
            if (stored.Length > 0 && license.keyList.ContainsValue(stored))
            {
                bActivated = true;
                return;
            }

            string input = Interaction.InputBox(msgActivationInput, msgInformationTitle, "");
            if (input.Length > 0)
            {
                string code = "A" + license.ComputeSha256Hash(input);
                if (license.keyList.ContainsValue(code))
                {
                    license.CreateSubKeyValue(ActivationSubKey, ActivationValue, code);
                    bActivated = true;
                    MessageBox.Show(msgActivated, msgInformationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                MessageBox.Show(msgActivationKey, msgExclamationTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            bActivated = false;
            MessageBox.Show(msgClosingMessage, msgExclamationTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            timeLimitCnt = 0;
            if (timeLimitTimer == null)
            {
                timeLimitTimer = new Timer();
                timeLimitTimer.Interval = 60 * 1000;
                timeLimitTimer.Tick += timeLimitTimer_Tick;
            }
            timeLimitTimer.Start();
        }

        private void timeLimitTimer_Tick(object sender, EventArgs e)
        {
            timeLimitCnt++;
            if (timeLimitCnt < TimeLimitMinutes) return;

            bTimeLimit = true;
            // The time is up: close without the confirmation. Mono ignores a close asked for while
            // a modal dialog is open, so the timer runs on and asks again until the close path
            // stops it.
            quit = true;
            Close();
        }

        /// <summary>
        /// The year text shows while nothing else is on screen; turned off while it shows, the
        /// display is cleared.
        /// </summary>
        private void btnYear_Click(object sender, EventArgs e)
        {
            bool bIdle = curItemIndex < 0 && curPreviewItemIndex < 0;
            bYearText = !bYearText;
            if (bYearText)
            {
                if (bIdle) YearText();
            }
            else if (bIdle && curFileType == FileType.Image)
            {
                InitDisplay();
            }
        }

        private string UpdateAddress
        {
            get
            {
                string url = string.IsNullOrEmpty(updateUrl) ? UpdateBaseUrl : updateUrl;
                return url.EndsWith("/") ? url : url + "/";
            }
        }

        /// <summary>
        /// Reads version.txt at the update address; a newer version is downloaded as
        /// GrabMeViewer.zip and extracted over the program folder after the user agrees.
        /// </summary>
        private async void btnUpdate_Click(object sender, EventArgs e)
        {
            if (isUpdateInProgress) return;
            if (isPipelineRunning)
            {
                MessageBox.Show(msgLoading, msgExclamationTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            isUpdateInProgress = true;
            string zipPath = Path.Combine(Path.GetTempPath(), "GrabMeViewer-update.zip");
            try
            {
                using (var client = new WebClient())
                {
                    string text = await client.DownloadStringTaskAsync(new Uri(UpdateAddress + "version.txt"));
                    Version remote = Version.Parse(text.Trim());
                    Version local = Assembly.GetExecutingAssembly().GetName().Version;
                    if (remote <= local)
                    {
                        MessageBox.Show(string.Format(msgUpToDate, local), msgInformationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }
                    if (MessageBox.Show(string.Format(msgUpdateConfirm, remote), msgConfirmTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return;
                    }

                    updateProgressBar.Value = 0;
                    updateProgressBar.Visible = true;
                    client.DownloadProgressChanged += (s, a) => updateProgressBar.Value = Math.Max(0, Math.Min(100, a.ProgressPercentage));
                    await client.DownloadFileTaskAsync(new Uri(UpdateAddress + "GrabMeViewer.zip"), zipPath);
                    await Task.Run(() => ExtractUpdate(zipPath, AppDomain.CurrentDomain.BaseDirectory));
                    MessageBox.Show(string.Format(msgUpdated, remote), msgInformationTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                CrashLog.Write("Update failed", ex);
                MessageBox.Show(msgError + "\n" + ex.Message, msgErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                isUpdateInProgress = false;
                updateProgressBar.Visible = false;
                try { File.Delete(zipPath); } catch (Exception) { }
            }
        }

        /// <summary>
        /// Extracts the update over the program folder. Windows cannot overwrite a running
        /// program, so an existing file is first renamed to .old.
        /// </summary>
        internal static void ExtractUpdate(string zipPath, string targetDir)
        {
            string root = Path.GetFullPath(targetDir);
            using (ZipArchive archive = ZipFile.OpenRead(zipPath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    if (entry.Name.Length == 0) continue; // a folder
                    string dest = Path.GetFullPath(Path.Combine(root, entry.FullName));
                    if (!dest.StartsWith(root, StringComparison.OrdinalIgnoreCase)) continue;

                    Directory.CreateDirectory(Path.GetDirectoryName(dest));
                    if (File.Exists(dest))
                    {
                        string old = dest + ".old";
                        if (File.Exists(old)) File.Delete(old);
                        File.Move(dest, old);
                    }
                    entry.ExtractToFile(dest);
                }
            }
        }
    }
}

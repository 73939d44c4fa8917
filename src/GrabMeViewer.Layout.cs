using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GrabMeViewer
{
    public partial class GrabMeViewer
    {
        // Content window size at 100%.
        private const int ViewerBaseWidth = 768;
        private const int ViewerBaseHeight = 432;

        // Update address from the config file; empty means UpdateBaseUrl.
        private string updateUrl;

        private string ConfigFile => Path.Combine(configDir, "config.ini");

        /// <summary>
        /// Takes the side of the panel the content window (with its button bar) stands on. In dual
        /// mode it is on its own monitor, which is Default.
        /// </summary>
        public void SetContentSide()
        {
            if (sContent == null || sButton == null) return;

            if (chkDualMode.Checked)
            {
                contentSide = ContentSide.Default;
            }
            else
            {
                Rectangle group = Rectangle.Union(sContent.Bounds, sButton.Bounds);
                if (group.Right <= Left) contentSide = ContentSide.Left;
                else if (group.Left >= Right) contentSide = ContentSide.Right;
                else if (group.Bottom <= Top) contentSide = ContentSide.Top;
                else if (group.Top >= Bottom) contentSide = ContentSide.Bottom;
                else
                {
                    // Overlapping: the side its centre leans to most.
                    int dx = (group.Left + group.Width / 2) - (Left + Width / 2);
                    int dy = (group.Top + group.Height / 2) - (Top + Height / 2);
                    if (Math.Abs(dx) >= Math.Abs(dy)) contentSide = dx < 0 ? ContentSide.Left : ContentSide.Right;
                    else contentSide = dy < 0 ? ContentSide.Top : ContentSide.Bottom;
                }
            }

            UpdateContentSideIndicators();
        }

        /// <summary>
        /// Mono sends no WM_MOUSEACTIVATE, so the click that activates the panel records the dock
        /// offset here; and it raises no Resize when a minimized window is restored, which comes
        /// with the activation too.
        /// </summary>
        private void GrabMeViewer_Activated(object sender, EventArgs e)
        {
            if (bMinimized && WindowState != FormWindowState.Minimized) GrabMeViewer_Resize(this, EventArgs.Empty);
            else if (!bMinimized) SetPosition();
        }

        private void cmbViewerSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // In dual mode the content fills its monitor.
            if (sContent == null || chkDualMode.Checked) return;
            if (!int.TryParse(cmbViewerSize.Text.TrimEnd('%'), out int percent)) return;

            sContent.Size = new Size(ViewerBaseWidth * percent / 100, ViewerBaseHeight * percent / 100);
            StickToMain(false);
        }

        private void cmbMonitor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Selections made while the list is filled are not the user's.
            if (bRefreshingMonitors) return;

            Screen[] screens = Screen.AllScreens;
            if (cmbMonitor.SelectedIndex < 0 || cmbMonitor.SelectedIndex >= screens.Length) return;
            userMonitorDevice = screens[cmbMonitor.SelectedIndex].DeviceName;

            if (chkDualMode.Checked && sContent != null)
            {
                sContent.Bounds = screens[cmbMonitor.SelectedIndex].Bounds;
            }
        }

        /// <summary>
        /// Dual mode puts the content window over the whole chosen monitor and the button bar
        /// under the panel; off again, the content window takes its viewer size and docks.
        /// </summary>
        private void chkDualMode_CheckedChanged(object sender, EventArgs e)
        {
            if (sContent == null || sButton == null) return;

            if (chkDualMode.Checked)
            {
                Screen[] screens = Screen.AllScreens;
                int index = cmbMonitor.SelectedIndex >= 0 && cmbMonitor.SelectedIndex < screens.Length
                    ? cmbMonitor.SelectedIndex : screens.Length - 1;
                sContent.Bounds = screens[index].Bounds;
                SetContentSide();
                MagnetToMain();
            }
            else
            {
                if (contentSide == ContentSide.Default || contentSide == ContentSide.NULL) contentSide = ContentSide.Left;
                bSticked = false;
                cmbViewerSize_SelectedIndexChanged(cmbViewerSize, EventArgs.Empty);
                MagnetToMain();
                UpdateContentSideIndicators();
            }
        }

        /// <summary>
        /// Reads config\config.ini (key=value lines). A missing file or value keeps the default.
        /// </summary>
        private void GetConfigFile()
        {
            if (!File.Exists(ConfigFile)) return;

            foreach (string line in File.ReadAllLines(ConfigFile))
            {
                int eq = line.IndexOf('=');
                if (eq <= 0) continue;
                string key = line.Substring(0, eq).Trim();
                string value = line.Substring(eq + 1).Trim();

                if (key.Equals("ContentSide", StringComparison.OrdinalIgnoreCase))
                {
                    if (Enum.TryParse(value, true, out ContentSide side)
                        && (side == ContentSide.Left || side == ContentSide.Top || side == ContentSide.Right || side == ContentSide.Bottom))
                    {
                        contentSide = side;
                    }
                }
                else if (key.Equals("DualMode", StringComparison.OrdinalIgnoreCase))
                {
                    if (bool.TryParse(value, out bool dual) && dual)
                    {
                        // With one monitor it is remembered and comes back with the second one.
                        if (chkDualMode.Enabled) chkDualMode.Checked = true;
                        else bDualModeWanted = true;
                    }
                }
                else if (key.Equals("YearText", StringComparison.OrdinalIgnoreCase))
                {
                    bool.TryParse(value, out bYearText);
                }
                else if (key.Equals("UpdateUrl", StringComparison.OrdinalIgnoreCase))
                {
                    updateUrl = value;
                }
            }
        }

        private void WriteConfigFile()
        {
            try
            {
                Directory.CreateDirectory(configDir);
                var lines = new List<string>
                {
                    "ContentSide=" + contentSide,
                    "DualMode=" + (chkDualMode.Checked || bDualModeWanted),
                    "YearText=" + bYearText
                };
                if (!string.IsNullOrEmpty(updateUrl)) lines.Add("UpdateUrl=" + updateUrl);
                File.WriteAllLines(ConfigFile, lines);
            }
            catch (Exception ex)
            {
                CrashLog.Write("Writing the config file failed", ex);
            }
        }
    }
}

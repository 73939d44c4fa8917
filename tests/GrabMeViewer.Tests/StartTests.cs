/*
 * Tests the viewer's windows as a group: where the panel, content window and button bar sit at
 * start, how they move together, and what top-most, minimize and restore, the text toggle, the
 * website button and quitting do. Mouse and window input is built by hand as event args and
 * window-state changes instead of coming from a real user. The layout checks share one rule: the
 * content window's right edge meets the panel's left edge at the same top, and the button bar
 * starts at the content window's bottom-left corner.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace GrabMeViewer.Tests
{
    public class StartTests
    {
        [Fact]
        public void Start_ShowsPanelContentDockedLeftButtonBarAndTaskbarEntry()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // All four windows are visible at start, and the taskbar window shows in the
                    // taskbar.
                    Assert.True(v.Main.Visible && v.Content.Visible && v.Button.Visible && v.Taskbar.Visible);
                    Assert.True(v.Taskbar.ShowInTaskbar);
                    // With ContentSide.Left and bSticked set, the content is docked to the left of
                    // the panel, so Content.Right equals Main.Left.
                    Assert.Equal(ContentSide.Left, v.Main.contentSide);
                    Assert.True(v.Main.bSticked);
                    Assert.Equal(v.Main.Left, v.Content.Right);
                    Assert.Equal(v.Main.Top, v.Content.Top);
                    Assert.Equal(new Point(v.Content.Left, v.Content.Bottom), v.Button.Location);
                    Assert.Equal("VLC", v.Main.cmbPlayer.Text);
                    Assert.Equal("100%", v.Main.cmbViewerSize.Text);
                }
            });
        }

        [Fact]
        public void TitleBarDrag_CarriesDockedWindows()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    Point start = v.Main.Location;
                    // A press at (10, 10) and a move to (60, 40) drag the panel 50 right and 30
                    // down. The docked windows follow and keep their touching edges.
                    Ui.Call(v.Main, "pnlTitlebar_MouseDown", v.Main, new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                    Ui.Call(v.Main, "pnlTitlebar_MouseMove", v.Main, new MouseEventArgs(MouseButtons.Left, 0, 60, 40, 0));
                    Ui.Call(v.Main, "pnlTitlebar_MouseUp", v.Main, new MouseEventArgs(MouseButtons.Left, 1, 60, 40, 0));

                    Assert.Equal(new Point(start.X + 50, start.Y + 30), v.Main.Location);
                    Assert.Equal(v.Main.Left, v.Content.Right);
                    Assert.Equal(v.Main.Top, v.Content.Top);
                    Assert.Equal(v.Content.Bottom, v.Button.Top);
                }
            });
        }

        [Fact]
        public void TopMost_AppliesToPanelContentAndButtonBar()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    Ui.Get<CheckBox>(v.Main, "chkTopMost").Checked = true;
                    Assert.True(v.Main.TopMost && v.Content.TopMost && v.Button.TopMost);
                }
            });
        }

        [Fact]
        public void MinimizeAndRestore_HidesAndShowsTheWindowsAndKeepsTheSize()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    Size size = v.Main.Size;
                    // Minimizing hides the content window, the button bar and the taskbar window,
                    // and puts the panel itself in the taskbar.
                    Ui.Click(v.Main, "btnMinimize_Click");
                    Ui.PumpUntil(() => v.Main.WindowState == FormWindowState.Minimized && !v.Content.Visible, 5000, "the minimize");
                    Assert.False(v.Content.Visible || v.Button.Visible || v.Taskbar.Visible);
                    Assert.True(v.Main.ShowInTaskbar);

                    // Restored from the taskbar: the window manager restores and activates it.
                    v.Main.WindowState = FormWindowState.Normal;
                    // Activation is raised by hand after the state change. The panel then leaves
                    // the taskbar, the other windows show again, and the size from before the
                    // minimize is kept.
                    Ui.Call(v.Main, "OnActivated", EventArgs.Empty);
                    Ui.PumpUntil(() => v.Content.Visible, 5000, "the restore");
                    Assert.True(v.Content.Visible && v.Button.Visible && v.Taskbar.Visible);
                    Assert.False(v.Main.ShowInTaskbar);
                    Assert.Equal(size, v.Main.Size);
                }
            });
        }

        [Fact]
        public void MinimizingTheTaskbarEntry_MinimizesThePanel()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // Minimizing the taskbar window brings the panel to the minimized state.
                    v.Taskbar.WindowState = FormWindowState.Minimized;
                    Ui.PumpUntil(() => v.Main.WindowState == FormWindowState.Minimized, 5000, "the panel to minimize");

                    // Restored from the taskbar: the window manager restores and activates it. It
                    // stays so, and the panel's window is not minimized and re-created again.
                    v.Main.WindowState = FormWindowState.Normal;
                    Ui.Call(v.Main, "OnActivated", EventArgs.Empty);
                    Ui.PumpUntil(() => v.Content.Visible && !v.Main.ShowInTaskbar, 5000, "the restore");
                    // The handle is compared again after a further second, which catches a late
                    // re-minimize that would create a new window.
                    IntPtr panel = v.Main.Handle;
                    Ui.Pump(1000);
                    Assert.Equal(panel, v.Main.Handle);
                    Assert.NotEqual(FormWindowState.Minimized, v.Main.WindowState);
                    Assert.True(v.Content.Visible && v.Button.Visible && v.Taskbar.Visible);
                }
            });
        }

        [Fact]
        public void TextButton_TogglesTheTextBoxOnTheContent()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // Each click flips the text box on the content window: the first shows it and
                    // the second hides it.
                    Ui.Click(v.Main, "btnText_Click");
                    Assert.True(v.Content.grabText.Visible);
                    Ui.Click(v.Main, "btnText_Click");
                    Assert.False(v.Content.grabText.Visible);
                }
            });
        }

        [Fact]
        public void WebsiteButton_OpensTheAddressWithTheDesktopOpener()
        {
            // A stand-in xdg-open on PATH records what the button asked it to open.
            string bin = Path.Combine(Path.GetTempPath(), "grabme-opener");
            // A shell script named xdg-open is written to this folder. It echoes its first
            // argument into opened.txt and is made executable with chmod.
            Directory.CreateDirectory(bin);
            string record = Path.Combine(bin, "opened.txt");
            // The old record is deleted first, so the wait below only sees the file from this run.
            // File.Delete doesn't throw when the file is missing.
            File.Delete(record);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" > '" + record + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(bin, "xdg-open")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // The folder goes first on PATH, joined with ':', so this xdg-open is found before any
            // other.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                Ui.Run(() =>
                {
                    using (var v = new Viewer())
                    {
                        Ui.Click(v.Main, "btnURL_Click");
                        Ui.PumpUntil(() => File.Exists(record), 10000, "the opener");
                        // The recorded argument, trimmed of echo's newline, must start with the
                        // viewer's web address.
                        Assert.StartsWith("http://www.viewer-home.example", File.ReadAllText(record).Trim());
                    }
                });
            }
            finally
            {
                // PATH is restored in finally, so later tests in the process don't pick up the
                // script.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void Close_AsksAndClosesOnlyOnYes()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // Answering No leaves the panel open after msgQuit. Answering Yes closes and
                    // disposes it and leaves config.ini in the config folder.
                    v.Dialogs.Answer("No");
                    Ui.Click(v.Main, "btnCloseMain_Click");
                    Assert.False(v.Main.IsDisposed);
                    Assert.True(v.Dialogs.SawText(v.Main.msgQuit));

                    v.Dialogs.Answer("Yes");
                    Ui.Click(v.Main, "btnCloseMain_Click");
                    Ui.Pump(100);
                    Assert.True(v.Main.IsDisposed);
                    Assert.True(File.Exists(Path.Combine(Viewer.ConfigDir, "config.ini")));
                }
            });
        }
    }
}

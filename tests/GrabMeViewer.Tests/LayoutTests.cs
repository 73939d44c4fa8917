/*
 * Checks how the content window and the button bar are placed around the main panel. The tests
 * drag the content window by its button bar, which snaps it to a nearby edge or leaves it free.
 * The magnet button docks it on the side where it stands. Other tests cover moving the panel with
 * docked and free windows, resizing through the viewer size list, dual-monitor mode, and saving
 * settings across restarts. The default layout has the content docked on the left of the panel
 * with the button bar right under it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace GrabMeViewer.Tests
{
    public class LayoutTests
    {
        /// <summary>Drags the content window by its button bar, as the user does.</summary>
        private static void DragContentBy(Viewer v, int dx, int dy)
        {
            // The button-bar handlers are called directly: mouse down at (400, 20), a move by dx
            // and dy, then mouse up at the same end point. Only the difference between the two
            // points counts.
            Ui.Call(v.Button, "GrabButton_MouseDown", v.Button, new MouseEventArgs(MouseButtons.Left, 1, 400, 20, 0));
            Ui.Call(v.Button, "GrabButton_MouseMove", v.Button, new MouseEventArgs(MouseButtons.Left, 0, 400 + dx, 20 + dy, 0));
            Ui.Call(v.Button, "GrabButton_MouseUp", v.Button, new MouseEventArgs(MouseButtons.Left, 1, 400 + dx, 20 + dy, 0));
        }

        [Fact]
        public void Magnet_DocksOnTheSideWhereTheContentStandsWithTheArrow()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    GrabMe c = v.Content;
                    // Placing the content 60 px right of the panel makes the magnet dock it on the
                    // right side.
                    c.Location = new Point(v.Main.Right + 60, v.Main.Top + 40);
                    Ui.Click(v.Main, "btnMagnet_Click");
                    Assert.Equal(ContentSide.Right, v.Main.contentSide);
                    Assert.Equal(v.Main.Right, c.Left);
                    // When docked on the right, the content is flush with the panel's right edge.
                    // It is as tall as the panel minus the button bar, which takes up the rest of
                    // that height.
                    Assert.Equal(v.Main.Height - v.Button.Height, c.Height);
                    Assert.True(v.Main.imgVertical.Visible);
                    // The vertical arrow starts where the magnet button ends.
                    Assert.Equal(v.Main.btnMagnet.Right, v.Main.imgVertical.Left);

                    // Placing the content below the panel makes the next magnet click dock it at
                    // the bottom, at the panel's full width, with the button bar under it.
                    c.Location = new Point(v.Main.Left + 10, v.Main.Bottom + 100);
                    Ui.Click(v.Main, "btnMagnet_Click");
                    Assert.Equal(ContentSide.Bottom, v.Main.contentSide);
                    Assert.Equal(v.Main.Bottom, c.Top);
                    Assert.Equal(v.Main.Width, c.Width);
                    Assert.True(v.Main.imgHorizontal.Visible);
                    Assert.Equal(new Point(c.Left, c.Bottom), v.Button.Location);
                }
            });
        }

        [Fact]
        public void DraggingTheContentNearAnEdge_SnapsItThereAndElsewhereFreesIt()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // Away from the panel: free.
                    DragContentBy(v, -200, 0);
                    Assert.False(v.Main.bSticked);
                    // Starting from the default left dock, a move of 200 px leaves a 200 px gap
                    // between the content's right edge and the panel.
                    Assert.Equal(v.Main.Left - 200, v.Content.Right);

                    // Back to 15 px from the left edge: snapped flush.
                    DragContentBy(v, 185, 0);
                    // Moving back 185 px leaves a 15 px gap, which is close enough to snap flush
                    // to the left edge again.
                    Assert.True(v.Main.bSticked);
                    Assert.Equal(ContentSide.Left, v.Main.contentSide);
                    Assert.Equal(v.Main.Left, v.Content.Right);
                    Assert.Equal(v.Content.Bottom, v.Button.Top);
                }
            });
        }

        [Fact]
        public void MovingThePanel_CarriesDockedWindowsAndLeavesFreeOnes()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // With the content docked, moving the panel 40 px carries the content along.
                    v.Main.Left += 40;
                    Assert.Equal(v.Main.Left, v.Content.Right);

                    // Snapped 60 px lower, it keeps that offset once the panel is taken.
                    DragContentBy(v, -5, 60);
                    // OnActivated is called here, which the earlier comment describes as the panel
                    // being taken. Only after that does the snapped 60 px offset hold when the
                    // panel moves 20 px down.
                    Ui.Call(v.Main, "OnActivated", EventArgs.Empty);
                    v.Main.Top += 20;
                    Assert.Equal(v.Main.Left, v.Content.Right);
                    Assert.Equal(v.Main.Top + 60, v.Content.Top);

                    // A 300 px move frees the window, and from then on moving the panel leaves it
                    // where it is.
                    DragContentBy(v, -300, 50);
                    Point free = v.Content.Location;
                    v.Main.Left += 40;
                    Assert.Equal(free, v.Content.Location);
                }
            });
        }

        [Fact]
        public void ViewerSize_ScalesTheContentWindowAndKeepsItDocked()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // Index 0 gives a 384 x 216 content window, and index 3 gives 1536 x 864. The
                    // dock on the left is kept each time, and the button bar's width follows the
                    // content width.
                    v.Main.cmbViewerSize.SelectedIndex = 0;
                    Assert.Equal(new Size(384, 216), v.Content.Size);
                    Assert.Equal(v.Main.Left, v.Content.Right);
                    Assert.Equal(384, v.Button.Width);
                    v.Main.cmbViewerSize.SelectedIndex = 3;
                    Assert.Equal(new Size(1536, 864), v.Content.Size);
                    Assert.Equal(v.Main.Left, v.Content.Right);
                }
            });
        }

        [Fact]
        public void DualMode_PutsTheContentOnTheChosenMonitorAndBack()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    Screen[] screens = Screen.AllScreens;
                    // This test expects two screens. Monitor 1 must be chosen before dual mode is
                    // turned on.
                    Assert.Equal(2, screens.Length);
                    Assert.True(v.Main.chkDualMode.Enabled);

                    v.Main.cmbMonitor.SelectedIndex = 1;
                    v.Main.chkDualMode.Checked = true;
                    // In dual mode the content fills the chosen screen, the side is Default, and
                    // the button bar sits under the panel at the panel's width.
                    Assert.Equal(screens[1].Bounds, v.Content.Bounds);
                    Assert.Equal(ContentSide.Default, v.Main.contentSide);
                    Assert.Equal(new Point(v.Main.Left, v.Main.Bottom), v.Button.Location);
                    Assert.Equal(v.Main.Width, v.Button.Width);

                    // Choosing monitor 0 while dual mode is on moves the content at once.
                    v.Main.cmbMonitor.SelectedIndex = 0;
                    Assert.Equal(screens[0].Bounds, v.Content.Bounds);

                    // Leaving dual mode brings back the 768 x 432 window, docked on the left with
                    // the button bar under it.
                    v.Main.chkDualMode.Checked = false;
                    Assert.Equal(new Size(768, 432), v.Content.Size);
                    Assert.Equal(ContentSide.Left, v.Main.contentSide);
                    Assert.Equal(v.Main.Left, v.Content.Right);
                    Assert.Equal(v.Content.Bottom, v.Button.Top);
                }
            });
        }

        [Fact]
        public void Settings_ComeBackAfterARestart()
        {
            Ui.Run(() =>
            {
                using (var v = new Viewer())
                {
                    // The first run docks the content right, flips the year setting and closes
                    // with a confirmed Yes. The side is then read back from config.ini as the line
                    // ContentSide=Right.
                    v.Content.Location = new Point(v.Main.Right + 50, v.Main.Top);
                    Ui.Click(v.Main, "btnMagnet_Click");
                    Ui.Click(v.Main, "btnYear_Click");
                    v.Dialogs.Answer("Yes");
                    Ui.Click(v.Main, "btnCloseMain_Click");
                }
                Assert.Contains("ContentSide=Right", File.ReadAllLines(Path.Combine(Viewer.ConfigDir, "config.ini")));

                // The second run must restore both the right dock and the year flag. It then turns
                // on dual mode and closes the same way.
                using (var v = new Viewer(keepConfig: true))
                {
                    Assert.Equal(ContentSide.Right, v.Main.contentSide);
                    // Docked on the right (the window manager may nudge a window it maps).
                    Assert.True(v.Content.Left > v.Main.Left);
                    Assert.True(v.Main.bYearText);
                    v.Main.chkDualMode.Checked = true;
                    v.Dialogs.Answer("Yes");
                    Ui.Click(v.Main, "btnCloseMain_Click");
                }
                using (var v = new Viewer(keepConfig: true))
                {
                    Assert.True(v.Main.chkDualMode.Checked);
                    // In the third run dual mode comes back on, with the content filling the last
                    // screen.
                    Assert.Equal(Screen.AllScreens.Last().Bounds, v.Content.Bounds);
                }
            });
        }
    }
}

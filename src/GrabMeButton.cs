/*
 * Provides a borderless tool-window strip of playback controls that sits under a content window
 * (GrabMe), or under the main viewer in dual mode, and drives either a Windows Media Player
 * control or a LibVLC player inside that content window. SetForm must run before user input
 * reaches the handlers, because most of them use sContent and _main without a null check. MovTimer
 * polls the active player once a second and pushes its state into the seek bar, the time labels,
 * the status text and SetButton, while BtnTimer blinks the green indicator dot. In dual mode
 * WndProc turns edge hits into resize grips that resize the main form. Otherwise, dragging the
 * strip moves the content window. Keyboard seeking and pausing enter through ProcessCmdKey.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using WMPLib;
using LibVLCSharp.Shared;
using System.Threading;
using GrabMeViewer.Properties;

namespace GrabMeViewer
{
    public partial class GrabMeButton : Form
    {
        /// <summary>
        /// The state the strip believes playback is in, kept apart from the player's real state;
        /// MovTimer_Tick calls SetButton whenever the two disagree.
        /// </summary>
        private enum MovStatus : ushort
        {
            Play = 0x1,
            Pause = 0x2,
            Stop = 0x3
        }

        /// <summary>
        /// Content window whose wmp or vlc control is driven; it stays null until SetForm is
        /// called.
        /// </summary>
        private GrabMe sContent;
        private GrabMeViewer _main;
        /// <summary>
        /// True between TrackBar MouseDown and MouseUp; together with bScroll it stops MovTimer
        /// from moving the thumb while the user holds it.
        /// </summary>
        private bool bMouseDown;
        /// <summary>
        /// Set only when Scroll fires while the mouse is held; MouseUp uses it to choose between
        /// seeking to the thumb value and seeking to the clicked x position.
        /// </summary>
        private bool bScroll;
        /// <summary>
        /// True while a drag that started on the form or one of the labels is in progress.
        /// </summary>
        private bool bFrmMouseDown;
        /// <summary>
        /// Press position in the client coordinates of the control that was pressed;
        /// SetLocationByXY moves by the offset from it.
        /// </summary>
        private int x;
        private int y;
        /// <summary>
        /// Raised by one on each MovTimer tick and reset to 0 once it passes 2, so
        /// ShowPlayingStatus sees the repeating values 1, 2, 3.
        /// </summary>
        private int secondsCnt;

        /// <summary>
        /// Width in pixels of the edge band that dual mode reports as a resize grip.
        /// </summary>
        private const int cGrip = 16;
        private const int WM_MOUSEACTIVATE = 33;
        private const int WM_NCHITTEST = 0x0084;
        private const int WM_SIZING = 0x0214;
        private const int WMSZ_BOTTOM = 6;
        private const int WMSZ_BOTTOMLEFT = 7;
        private const int WMSZ_BOTTOMRIGHT = 8;
        private const int WM_EXITSIZEMOVE = 0x0232;
        private readonly MouseMovementHandler mouseHandler;
        /// <summary>
        /// Guards HandleMediaKeyDown against being entered again while one key is still being
        /// handled.
        /// </summary>
        private bool isProcessingMediaKey = false;
        /// <summary>
        /// Which edge of the main form the current dual-mode sizing drag resizes; None means no
        /// drag is being tracked.
        /// </summary>
        private enum ResizeType
        {
            None = 0,
            Bottom = 1,
            BottomLeft = 2,
            BottomRight = 3,
            Left = 4,
            Right = 5
        }
        /// <summary>
        /// Windows reads these styles when the handle is created, so a change here only takes
        /// effect on a new handle.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= WS_EX_TOOLWINDOW;        // 不顯示在工作列
                return cp;
            }
        }

        private const int WS_EX_TOOLWINDOW = 0x80;		// 此視窗是工具視窗

        /// <summary>
        /// Matches the Win32 RECT layout so that the rectangle WM_SIZING points to can be
        /// marshalled; the field order must stay left, top, right, bottom.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
        /// <summary>
        /// Set by the hit test, read by WM_SIZING and cleared on WM_EXITSIZEMOVE.
        /// </summary>
        private ResizeType currentResize = ResizeType.None;
        /// <summary>
        /// Screen cursor position at the previous sizing step; each WM_SIZING resizes the main form
        /// by the movement since this point.
        /// </summary>
        private Point lastResizePoint;
        /// <summary>
        /// Intercepts hit testing, sizing, the end of a size or move, and mouse activation; every
        /// message except WM_SIZING and the grip hits still reaches base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCHITTEST)
            {
                // LParam packs the screen x in its low 16 bits and the screen y in its high 16
                // bits, which is the split the Point(int) constructor makes.
                Point point = new Point((int)m.LParam.ToInt64());
                point = PointToClient(point);
                // Edges act as grips only in dual mode; otherwise the message falls through to the
                // default hit test.
                if (_main.chkDualMode.Checked)
                {
                    // The corners are tested before the edges, so the order of these branches
                    // decides overlaps. With a 768x60 client and cGrip 16, (760,50) is
                    // bottom-right, (10,50) bottom-left, (300,50) bottom, (760,20) right and
                    // (5,20) left. Every hit test, including plain hovering, records the type and
                    // the cursor position, so the last hit before the press decides the drag.
                    if (point.X >= this.ClientSize.Width - cGrip && point.Y >= this.ClientSize.Height - cGrip)
                    {
                        BeginMainFormResize(ResizeType.BottomRight);
                        // The returned hit-test code makes Windows show the matching sizing cursor
                        // and start a sizing loop on this window.
                        m.Result = (IntPtr)17; // HTBOTTOMRIGHT
                        return;
                    }
                    else if (point.X >= -cGrip && point.X <= cGrip && point.Y >= this.ClientSize.Height - cGrip)
                    {
                        BeginMainFormResize(ResizeType.BottomLeft);
                        m.Result = (IntPtr)16; // HTBOTTOMLEFT
                        return;
                    }
                    else if (point.X >= cGrip && point.X <= this.ClientSize.Width && point.Y >= this.ClientSize.Height - cGrip)
                    {
                        BeginMainFormResize(ResizeType.Bottom);
                        m.Result = (IntPtr)15; //HTBOTTOM
                        return;
                    }
                    else if (point.X >= this.ClientSize.Width - cGrip)
                    {
                        BeginMainFormResize(ResizeType.Right);
                        m.Result = (IntPtr)11; //right
                        return;
                    }
                    else if (point.X <= cGrip)
                    {
                        BeginMainFormResize(ResizeType.Left);
                        m.Result = (IntPtr)10; //HTLEFT
                        return;
                    }
                }
            }
            else if (m.Msg == WM_SIZING)
            {
                // Fully handled here and not passed to the base, so the rectangle rewritten in
                // HandleMainFormResize is the one Windows uses.
                HandleMainFormResize(ref m);
                return;
            }
            else if (m.Msg == WM_EXITSIZEMOVE)
            {
                // The drag has ended, so the next WM_SIZING is ignored until a new hit test
                // records an edge.
                currentResize = ResizeType.None;
                // 確保按鈕位置與主畫面一致
                if (_main.chkDualMode.Checked)
                {
                    Width = _main.Width;
                    Top = _main.Bottom;
                    Left = _main.Left;
                }
                else if (sContent != null)
                {
                    Width = sContent.Width;
                    Top = sContent.Bottom;
                    Left = sContent.Left;
                }
            }
            else if (m.Msg == WM_MOUSEACTIVATE)
            {
                // Any mouse activation of the strip brings the viewer's whole window group
                // forward, then base handling continues.
                _main.AllBringToFront();
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Records the edge and the current screen cursor so that the first WM_SIZING delta starts
        /// from this point.
        /// </summary>
        private void BeginMainFormResize(ResizeType type)
        {
            currentResize = type;
            lastResizePoint = Control.MousePosition;
        }
        /// <summary>
        /// Resizes the main form by the cursor movement rather than by the proposed rectangle, then
        /// keeps the strip glued below it. Example: lastResizePoint (500,400) and cursor (520,430)
        /// under BottomRight add 30 to the height and 20 to the width; under BottomLeft, Left rises
        /// by 20 and Width falls by 20, which keeps the right edge fixed.
        /// </summary>
        private void HandleMainFormResize(ref Message m)
        {
            // Ignores sizing when no edge was recorded or when dual mode was turned off mid-drag.
            if (currentResize == ResizeType.None || !_main.chkDualMode.Checked) return;
            Point currentPoint = Control.MousePosition;
            int deltaY = currentPoint.Y - lastResizePoint.Y;
            int deltaX = currentPoint.X - lastResizePoint.X;
            switch (currentResize)
            {
                case ResizeType.Bottom:
                    if (deltaY != 0) _main.Height += deltaY;
                    break;

                case ResizeType.BottomLeft:
                    if (deltaY != 0) _main.Height += deltaY;
                    if (deltaX != 0)
                    {
                        _main.Left += deltaX;
                        _main.Width -= deltaX;
                    }
                    break;

                case ResizeType.BottomRight:
                    if (deltaY != 0) _main.Height += deltaY;
                    if (deltaX != 0) _main.Width += deltaX;
                    break;
                case ResizeType.Left:
                    if (deltaX != 0)
                    {
                        _main.Left += deltaX;
                        _main.Width -= deltaX;
                    }
                    break;
                case ResizeType.Right:
                    if (deltaX != 0)
                    {
                        _main.Width += deltaX;
                    }
                    break;
            }
            // The strip copies the new width of the main form and moves to its bottom edge.
            this.Width = _main.Width;
            this.Top = _main.Bottom;
            this.Left = _main.Left;
            // Moves the reference point forward so the next step adds only the new movement and
            // does not count it twice.
            lastResizePoint = currentPoint;
            // Keeps the proposed top and left but forces this window's height to
            // _main.sButtonHeight and its width to the main form's width, so the strip itself
            // never stretches.
            RECT rc = (RECT)Marshal.PtrToStructure(m.LParam, typeof(RECT));
            rc.bottom = rc.top + _main.sButtonHeight;
            rc.right = rc.left + this.Width;
            Marshal.StructureToPtr(rc, m.LParam, false);
            // Returning TRUE tells Windows the message was processed.
            m.Result = (IntPtr)1;
        }
        /// <summary>
        /// Starts at Stop, so the keyboard accelerators stay inactive until playback has been
        /// started or detected.
        /// </summary>
        private MovStatus movStatus = MovStatus.Stop;
        /// <summary>
        /// Appended to the status text on every MovTimer tick and cleared by ResetTrackStatus.
        /// </summary>
        public string fileName = "";
        /// <summary>
        /// -1 means no seek is waiting. Otherwise it holds a target in milliseconds that SeekVlc
        /// stored while VLC was neither playing nor paused, applied on the first Playing tick once
        /// Length is known.
        /// </summary>
        private long pendingVlcSeekMs = -1;
        public GrabMeButton()
		{
			InitializeComponent();
            mouseHandler = new MouseMovementHandler(this);
            SetBtnToolTip();
            
            // Lets this form see key events before its child controls do.
            this.KeyPreview = true;
        }

        private void SetBtnToolTip()
		{
            BtnToolTip.SetToolTip(this.btnBackward, "PREVIOUS");
            BtnToolTip.SetToolTip(this.btnForward, "NEXT");
            BtnToolTip.SetToolTip(this.btnPause, "PAUSE");
            BtnToolTip.SetToolTip(this.btnPlay, "PLAY");
            BtnToolTip.SetToolTip(this.btnStop, "STOP");
        }

        /// <summary>
        /// Must be called before the form handles input, because WndProc, the timers and the button
        /// handlers read both references.
        /// </summary>
        public void SetForm(GrabMe grabMe, GrabMeViewer grabMeViewer)
		{
			sContent = grabMe;
            _main = grabMeViewer;
        }

        /// <summary>
        /// Stops both timers, clears the labels, the bar, the drag flags and any pending VLC seek,
        /// then shows or hides the seek controls. With bMovie true it returns early with Maximum 0,
        /// so SetTrackBarValue ignores positions until SetTotalLength or MovTimer supplies a
        /// length, and cmbPlayer is not re-enabled in that case.
        /// </summary>
        public void ResetTrackStatus(bool bMovie = false)
		{
            TrackStart.Text = "00:00:00";
            TrackStart.ForeColor = Color.DarkSlateGray;
            TrackEnd.Text = "00:00:00";
            TrackBar.Value = 0;
            TrackBar.TickStyle = TickStyle.None;
            fileName = "";
            PlayingStatus.Text = "";
            grnPoint.Visible = false;
            MovTimer.Enabled = false;
            BtnTimer.Enabled = false;
            bMouseDown = false;
            bScroll = false;
            pendingVlcSeekMs = -1;
            
            if (bMovie)
			{
				TrackStart.Visible = true;
				TrackEnd.Visible = true;
				TrackBar.Visible = true;
				TrackBar.Minimum = 0;
				TrackBar.Maximum = 0; // Will be set to actual length when available
				return;
			}
			else
			{
				TrackStart.Visible = false;
				TrackEnd.Visible = false;
				TrackBar.Visible = false;
			}
			// The player selector is re-enabled only on the non-movie path; MovTimer disables it
			// while media is being polled.
			if (_main != null)
				_main.cmbPlayer.Enabled = true;
		}

		/// <summary>
		/// Non-positive durations are ignored, and fractional seconds are truncated. Example: 125.9
		/// with empty text sets Maximum 125 and shows "00:02:05"; the hh format shows only the
		/// hours part within a day.
		/// </summary>
		public void SetTotalLength(double durationSeconds, string durationText)
		{
			if (durationSeconds <= 0)
				return;
			TrackBar.Maximum = (int)durationSeconds;
			TrackEnd.Text = string.IsNullOrEmpty(durationText) ? TimeSpan.FromSeconds((int)durationSeconds).ToString(@"hh\:mm\:ss") : durationText;
		}

		/// <summary>
		/// Updates only the indicator, the timers and the visibility of the player; it never
		/// commands the player itself. The dot is centred over the button: for btnPlay at 51 with
		/// width 40 and a dot of width 5, Left = 51 + 20 - 2 = 69 and Top = 4 + 5 = 9.
		/// </summary>
		private void SetButton(MovStatus status)
		{
			if (status == MovStatus.Play)
			{
				grnPoint.Left = btnPlay.Left + btnPlay.Size.Width / 2 - grnPoint.Size.Width / 2;
				grnPoint.Top = btnPlay.Top + 5;
				grnPoint.Visible = true;
                // Play and Pause both start the 500 ms blink; Stop turns it off together with
                // MovTimer.
                BtnTimer.Enabled = true;
                movStatus = MovStatus.Play;
                if (sContent.vp == GrabMe.VideoPlayer.WMP)
                {
                    if (!sContent.wmp.Visible) sContent.wmp.Visible = true;
                }
                else if (sContent.vp == GrabMe.VideoPlayer.VLC)
                {
                    if (!sContent.vlc.Visible) sContent.vlc.Visible = true;
                }
            }
			else if (status == MovStatus.Pause)
			{
				grnPoint.Left = btnPause.Left + btnPause.Size.Width / 2 - grnPoint.Size.Width / 2;
				grnPoint.Top = btnPause.Top + 5;
				grnPoint.Visible = true;
                BtnTimer.Enabled = true;
                movStatus = MovStatus.Pause;
                if (sContent.vp == GrabMe.VideoPlayer.WMP)
                {
                    if (!sContent.wmp.Visible) sContent.wmp.Visible = true;
                }
                else if (sContent.vp == GrabMe.VideoPlayer.VLC)
                {
                    if (!sContent.vlc.Visible) sContent.vlc.Visible = true;
                }
            }
			else if (status == MovStatus.Stop)
			{
                // Stop also hides the content window's pnlImage, which Play and Pause leave as
                // they are.
                sContent.pnlImage.Visible = false;
                grnPoint.Visible = false;
                MovTimer.Enabled = false;
                BtnTimer.Enabled = false;
                movStatus = MovStatus.Stop;
            }
        }

        /// <summary>
        /// Acts only for movie or audio files. It returns without changing the indicator if WMP has
        /// an empty playlist, VLC has no MediaPlayer, or the call throws. It starts MovTimer so
        /// polling begins before playback does.
        /// </summary>
        void Play()
		{
            if (_main.curFileType != FileType.Movie && _main.curFileType != FileType.Audio)
                return;

            if (sContent.vp == GrabMe.VideoPlayer.WMP)
            {
                try
                {
                    if (sContent.wmp.currentPlaylist.count == 0)
                    {
                        return;
                    }

                    if (!MovTimer.Enabled)
                    {
                        MovTimer.Enabled = true;
                    }
                    if (!sContent.wmp.Visible)
                    {
                        sContent.wmp.Visible = true;
                    }
                    sContent.wmp.Ctlcontrols.play();
                }
                catch (Exception)
                {
                    return;
                }
            }
            else if (sContent.vp == GrabMe.VideoPlayer.VLC)
            {
                try
                {
                    if (sContent.vlc.MediaPlayer == null)
                    {
                        return;
                    }

                    if (!MovTimer.Enabled)
                    {
                        MovTimer.Enabled = true;
                    }
                    if (!sContent.vlc.Visible)
                    {
                        sContent.vlc.Visible = true;
                    }
                    sContent.vlc.MediaPlayer.Play();
                }
                catch (Exception)
                {
                    return;
                }
            }

            // Reached only after the player call succeeded, or when vp is neither WMP nor VLC.
            SetButton(MovStatus.Play);
        }

        private void btnPlay_Click(object sender, EventArgs e)
        {
            Play();
        }

        /// <summary>
        /// Pauses only from the Play state, so pressing pause while already paused does not resume
        /// playback.
        /// </summary>
        private void btnPause_Click(object sender, EventArgs e)
        {
			if (_main.curFileType != FileType.Movie && _main.curFileType != FileType.Audio)
				return;

			if (movStatus == MovStatus.Play)
			{
                try
                {
                    if (sContent.vp == GrabMe.VideoPlayer.WMP)
                    {
                        sContent.wmp.Ctlcontrols.pause();
                    }
                    else if (sContent.vp == GrabMe.VideoPlayer.VLC)
                    {
                        if (sContent.vlc.MediaPlayer == null)
                        {
                            return;
                        }

                        sContent.vlc.MediaPlayer.Pause();
                    }
                }
                catch (Exception)
                {
                    return;
                }

                SetButton(MovStatus.Pause);
            }
        }

        /// <summary>
        /// Clears the main form's current item, preview index and file type, and deselects the list
        /// that is showing, then resets the indicator before InitDisplay rebuilds the display. It
        /// makes no direct player call.
        /// </summary>
        void Stop()
		{
            _main.curItemIndex = -1;
            _main.curPreviewItemIndex = -1;
            _main.curFileType = FileType.NULL;
            if (_main.bPreviewDisplay)
			{
				_main.previewList.SelectedItems.Clear();
			}
            else
			{
				_main.contentList.SelectedItems.Clear();
			}

            SetButton(MovStatus.Stop);

            _main.InitDisplay();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            Stop();
        }

        /// <summary>
        /// Any exception from stopping the timers is swallowed.
        /// </summary>
        public void StopTimers()
		{
            try
            {
                MovTimer.Stop();
                BtnTimer.Stop();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Rewinds the position display and stops the player. Full teardown, which closes or
        /// disposes the player, hides the views, resets the track and refits the content, happens
        /// only when the main form has no current item and is not in preview display.
        /// </summary>
        void Stopped()
		{
            TrackStart.Text = "00:00:00";
            TrackBar.Value = 0;
            PlayingStatus.Visible = true;
            

            if (sContent.vp == GrabMe.VideoPlayer.WMP)
            {
               
                try
                {
                    sContent.wmp.Ctlcontrols.stop();
                    if (_main.curItemIndex < 0 && !_main.bPreviewDisplay)
                    {
                        sContent.wmp.close();
                        sContent.wmp.currentPlaylist.clear();
                        sContent.wmp.Visible = false;
                        sContent.grabText.Visible = false;
                        ResetTrackStatus(false);
                        sContent.FitToContent(false);
                    }
                    
                }
                catch (Exception)
                {

                }
            }
            else if (sContent.vp == GrabMe.VideoPlayer.VLC)
            {
                try
                {

                    sContent.vlc.MediaPlayer?.Stop();

                    if (_main.curItemIndex < 0 && !_main.bPreviewDisplay)
                    {
                        // The player is detached from the view before it is disposed, so the view
                        // never holds a disposed player.
                        var oldPlayer = sContent.vlc.MediaPlayer;
                        sContent.vlc.MediaPlayer = null;
                        MediaPlayerManager.SafeStopAndDispose(oldPlayer, null);
                        sContent.vlc.Visible = false;
                        sContent.grabText.Visible = false;
                        ResetTrackStatus(false);
                        sContent.FitToContent(false);
                    }
                }
                catch (Exception)
                {

                }
            }

        }

        /// <summary>
        /// The dot shows over the pressed button while it is held; MouseUp hides it again.
        /// </summary>
        private void btnStop_MouseDown(object sender, MouseEventArgs e)
        {
            grnPoint.Left = btnStop.Left + btnStop.Size.Width / 2 - grnPoint.Size.Width / 2;
            grnPoint.Top = btnStop.Top + 5;
            grnPoint.Visible = true;
        }

        /// <summary>
        /// Releasing Stop also reports ContentStatus.Stop to the main form, separately from
        /// btnStop_Click, which calls Stop().
        /// </summary>
        private void btnStop_MouseUp(object sender, MouseEventArgs e)
        {
            grnPoint.Visible = false;
            _main.SetContentStatus(ContentStatus.Stop);
        }

        private void btnBackward_MouseDown(object sender, MouseEventArgs e)
        {
            grnPoint.Left = btnBackward.Left + btnBackward.Size.Width / 2 - grnPoint.Size.Width / 2;
            grnPoint.Top = btnBackward.Top + 5;
            grnPoint.Visible = true;
        }

        /// <summary>
        /// Navigation to the previous item is delegated to the main form.
        /// </summary>
        private void btnBackward_MouseUp(object sender, MouseEventArgs e)
        {
            grnPoint.Visible = false;
            _main.SetContentStatus(ContentStatus.Backward);
        }

        private void btnForward_MouseDown(object sender, MouseEventArgs e)
        {
            grnPoint.Left = btnForward.Left + btnForward.Size.Width / 2 - grnPoint.Size.Width / 2;
            grnPoint.Top = btnForward.Top + 5;
            grnPoint.Visible = true;
        }

        /// <summary>
        /// Navigation to the next item is delegated to the main form.
        /// </summary>
        private void btnForward_MouseUp(object sender, MouseEventArgs e)
        {
            grnPoint.Visible = false;
            _main.SetContentStatus(ContentStatus.Forward);
        }
		
        /// <summary>
        /// Marks the strip as stopped without touching the player; the next MovTimer tick
        /// reconciles movStatus with the player's real state.
        /// </summary>
        private void btnBackward_Click(object sender, EventArgs e)
        {
            movStatus = MovStatus.Stop;
            BtnTimer.Enabled = false;
        }

		private void btnForward_Click(object sender, EventArgs e)
		{
            movStatus = MovStatus.Stop;
            BtnTimer.Enabled = false;
        }

		/// <summary>
		/// Toggled every 500 ms, so the dot completes one on-off blink per second.
		/// </summary>
		private void BtnTimer_Tick(object sender, EventArgs e)
		{
            if (grnPoint.Visible == true)
                grnPoint.Visible = false;
            else
                grnPoint.Visible = true;
        }

        /// <summary>
        /// Runs every 1000 ms. It returns early when no media is loaded, otherwise maps the player
        /// state to status text and the indicator, and syncs the bar unless the user is dragging
        /// it. On Stopped or Ended it tears down through Stopped(), then replays if Repeat is
        /// checked or else calls Stop().
        /// </summary>
        private void MovTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (sContent.vp == GrabMe.VideoPlayer.WMP)
                {
                    if (sContent.wmp.currentPlaylist.count == 0)
                    {
                        return;
                    }
                }
                else if (sContent.vp == GrabMe.VideoPlayer.VLC)
                {
                    if (sContent.vlc.MediaPlayer == null)
                    {
                        return;
                    }
                }

                this.secondsCnt++;

                // Cleared each tick so the label holds only this tick's status plus fileName.
                this.PlayingStatus.Text = "";
                
                // Player switching stays locked while media is being polled.
                _main.cmbPlayer.Enabled = false;

                // Duration is in milliseconds: 125400 gives Maximum 125 and "00:02:05".
                if (sContent.vp == GrabMe.VideoPlayer.VLC && sContent.vlcMedia != null && sContent.vlcMedia.Duration > 0)
                {
                    TrackBar.Maximum = (int)(sContent.vlcMedia.Duration / 1000);
                    TrackEnd.Text = TimeSpan.FromSeconds((int)(sContent.vlcMedia.Duration / 1000)).ToString(@"hh\:mm\:ss");
                }

                if (sContent.vp == GrabMe.VideoPlayer.WMP)
                {
                    if (sContent.wmp.playState == WMPPlayState.wmppsPlaying)
                    {
                        // WMP reports the duration as fractional seconds, which the cast
                        // truncates.
                        TrackBar.Maximum = (int)(sContent.wmp.currentMedia.duration);
                        TrackEnd.Text = sContent.wmp.Ctlcontrols.currentItem.durationString;

                        // Skipped while the user holds or drags the thumb, so the timer does not
                        // snap it back.
                        if (!bMouseDown && !bScroll)
                        {
                            TrackStart.Text = sContent.wmp.Ctlcontrols.currentPositionString;
                            SetTrackBarValue((int)(sContent.wmp.Ctlcontrols.currentPosition));
                        }
                        if (!TrackBar.Visible) TrackBar.Visible = true;
                        ShowPlayingStatus("Playing");
                        if (movStatus != MovStatus.Play) SetButton(MovStatus.Play);
                    }
                    else if (sContent.wmp.playState == WMPPlayState.wmppsPaused)
                    {
                        ShowPlayingStatus("Paused");
                        if (movStatus != MovStatus.Pause) SetButton(MovStatus.Pause);
                    }
                    else if (sContent.wmp.playState == WMPPlayState.wmppsBuffering)
                    {
                        ShowPlayingStatus("Buffering", false);

                    }
                    else if (sContent.wmp.playState == WMPPlayState.wmppsReady)
                    {
                        ShowPlayingStatus("Ready");

                    }
                    else if (sContent.wmp.playState == WMPPlayState.wmppsWaiting)
                    {
                        ShowPlayingStatus("Waiting");

                    }
                    else if (sContent.wmp.playState == WMPPlayState.wmppsTransitioning)
                    {
                        ShowPlayingStatus("Transitioning");

                    }
                    else if (sContent.wmp.playState == WMPPlayState.wmppsStopped)
                    {
                        ShowPlayingStatus("Stopped");
                        // Stopped() runs before the indicator update and before the repeat
                        // decision, so any teardown has already happened when Play() is tried.
                        Stopped();

                        if (movStatus != MovStatus.Stop) SetButton(MovStatus.Stop);

                        // Check track end

                        if (chkRepeat.Checked)
                        {
                            Play();
                        }
                        else
                        {
                            Stop();
                        }
                    }
                }
                else if (sContent.vp == GrabMe.VideoPlayer.VLC)
                {
                    if (sContent.vlc.MediaPlayer.State == VLCState.Playing)
                    {
                        // The deferred seek is applied only once VLC is playing and reports a
                        // length, then cleared so it runs once.
                        if (pendingVlcSeekMs >= 0 && sContent.vlc.MediaPlayer.Length > 0)
                        {
                            sContent.vlc.MediaPlayer.Time = pendingVlcSeekMs;
                            pendingVlcSeekMs = -1;
                        }
                        // Reapplies the main form's subtitle track on every playing tick.
                        sContent.vlc.MediaPlayer.SetSpu(this._main.iSPU);
                        // Length is in milliseconds; 125400 gives a Maximum of 125 seconds.
                        TrackBar.Maximum = (int)sContent.vlc.MediaPlayer.Length / 1000;
                        TrackEnd.Text = TimeSpan.FromSeconds((int)sContent.vlc.MediaPlayer.Length / 1000).ToString(@"hh\:mm\:ss");

                        if (!bMouseDown && !bScroll)
                        {
                            // Integer division drops the milliseconds, so 65999 ms shows as
                            // "00:01:05".
                            TrackStart.Text = TimeSpan.FromSeconds((sContent.vlc.MediaPlayer.Time / 1000)).ToString(@"hh\:mm\:ss");
                            SetTrackBarValue((int)sContent.vlc.MediaPlayer.Time / 1000);
                        }
                        if (!TrackBar.Visible) TrackBar.Visible = true;
                        ShowPlayingStatus("Playing");
                        if (movStatus != MovStatus.Play) SetButton(MovStatus.Play);
                    }
                    else if (sContent.vlc.MediaPlayer.State == VLCState.Paused)
                    {
                        ShowPlayingStatus("Paused");
                        if (movStatus != MovStatus.Pause) SetButton(MovStatus.Pause);
                    }
                    else if (sContent.vlc.MediaPlayer.State == VLCState.Buffering)
                    {
                        ShowPlayingStatus("Buffering", false);

                    }
                    else if (sContent.vlc.MediaPlayer.State == VLCState.Opening)
                    {
                        ShowPlayingStatus("Opening");

                    }
                    else if (sContent.vlc.MediaPlayer.State == VLCState.Error)
                    {
                        ShowPlayingStatus("Error");

                    }
                    else if (sContent.vlc.MediaPlayer.State == VLCState.Stopped || sContent.vlc.MediaPlayer.State == VLCState.Ended)
                    {
                        ShowPlayingStatus("Stopped");
                        Stopped();
                        if (movStatus != MovStatus.Stop) SetButton(MovStatus.Stop);

                        // Check track end

                        if (chkRepeat.Checked)
                        {
                            Play();
                        }
                        else
                        {
                            Stop();
                        }
                    }
                }

                // Gives, for example, "Playing - clip.mp4"; while the status is hidden the text is
                // just the file name.
                if (PlayingStatus.Text.Length > 0) PlayingStatus.Text += " - " + fileName;
                else PlayingStatus.Text = fileName;

                // Keeps the cycle at 1, 2, 3 as seen by ShowPlayingStatus.
                if (secondsCnt > 2) secondsCnt = 0;
            }
            catch (Exception)
            {
                
            }

        }
        /// <summary>
        /// Blinking statuses show during the ticks where secondsCnt is below 3 and hide on the
        /// next, roughly one second off every three. With blink false the text alternates on each
        /// tick. A hidden label is shown again first, unless the bar is too narrow for it.
        /// </summary>
        private void ShowPlayingStatus(string text, bool blink = true)
		{
            // The 500-pixel threshold matches GrabButton_Resize, so a narrow strip keeps the
            // status hidden.
            if (this.Width >= 500 && (!PlayingStatus.Visible || (blink && secondsCnt < 3)))
            {
                PlayingStatus.Text = text;
                PlayingStatus.Visible = true;
            }
            else if (PlayingStatus.Visible)
            {
                PlayingStatus.Visible = false;
            }
        }
        /// <summary>
        /// Clamps into 0..Maximum because TrackBar.Value throws ArgumentOutOfRangeException outside
        /// its range; it does nothing while Maximum is 0 or less. Example: Maximum 125 and value
        /// 130 sets 125.
        /// </summary>
        private void SetTrackBarValue(int value)
        {
            if (TrackBar.Maximum <= 0) return;
            if (value < 0) value = 0;
            else if (value > TrackBar.Maximum) value = TrackBar.Maximum;
            TrackBar.Value = value;
        }
        /// <summary>
        /// Only a scroll while the mouse is held marks a drag. The thumb time is previewed in dark
        /// red until MouseUp restores the colour; 125 shows as "00:02:05".
        /// </summary>
        private void TrackBar_Scroll(object sender, EventArgs e)
        {
            if (bMouseDown == true)
                bScroll = true;

            TimeSpan ts = TimeSpan.FromSeconds(TrackBar.Value);
            TrackStart.Text = ts.ToString();
            TrackStart.ForeColor = Color.DarkRed;
        }

        private void TrackBar_MouseDown(object sender, MouseEventArgs e)
        {
            bMouseDown = true;
        }

        /// <summary>
        /// After a drag, seeks to the thumb value; after a plain click, seeks to the clicked x
        /// position. Example: width 482, X 241 and Maximum 200 give ratio 0.5, so the seek goes to
        /// 100 s.
        /// </summary>
        private void TrackBar_MouseUp(object sender, MouseEventArgs e)
        {
            bMouseDown = false;
            if (bScroll)
            {
                try
                {
                    // WMP is sought only when its playlist holds an item.
                    if (sContent.vp == GrabMe.VideoPlayer.WMP && sContent.wmp.currentPlaylist.count > 0)
                    {
                        sContent.wmp.Ctlcontrols.currentPosition = TrackBar.Value;
                        TrackStart.Text = sContent.wmp.Ctlcontrols.currentPositionString;
                    }
                    else if (sContent.vp == GrabMe.VideoPlayer.VLC)
                    {
                        SeekVlc(TrackBar.Value);
                    }
                }
                catch (Exception)
                {

                }

            }
            else
			{
				// The ratio is clamped so that releases past either end map to 0 or to Maximum.
				float ratio = Math.Max(0f, Math.Min(1f, (float)e.X / TrackBar.Width));
				int seconds = (int)(TrackBar.Maximum * ratio);
				seconds = Math.Max(TrackBar.Minimum, Math.Min(TrackBar.Maximum, seconds));
				try
				{
					if (sContent.vp == GrabMe.VideoPlayer.WMP && sContent.wmp.currentPlaylist.count > 0)
					{
						sContent.wmp.Ctlcontrols.currentPosition = seconds;
						TrackStart.Text = sContent.wmp.Ctlcontrols.currentPositionString;
						TrackBar.Value = seconds;
					}
					else if (sContent.vp == GrabMe.VideoPlayer.VLC && sContent.vlc.MediaPlayer != null)
					{
						SeekVlc(seconds);
						TrackBar.Value = seconds;
					}
				}
				catch (Exception)
				{
				}
			}
			TrackStart.ForeColor = Color.DarkSlateGray;
			bScroll = false;
		}

        /// <summary>
        /// Converts to milliseconds (100 s becomes 100000) and sets Time directly when VLC is
        /// playing or paused; otherwise it stores the target for MovTimer. The label updates either
        /// way.
        /// </summary>
        private void SeekVlc(int seconds)
        {
            var mp = sContent.vlc.MediaPlayer;
            if (mp == null) return;
            long targetMs = seconds * 1000L;
            try
            {
                if (mp.IsPlaying || mp.State == VLCState.Paused)
                {
                    mp.Time = targetMs;
                    pendingVlcSeekMs = -1;
                }
                else
                {
                    pendingVlcSeekMs = targetMs;
                }
            }
            catch (Exception) { }

            TrackStart.Text = TimeSpan.FromSeconds(seconds).ToString(@"hh\:mm\:ss");
        }

        private void TrackBar_KeyDown(object sender, KeyEventArgs e)
        {
            // When the TrackBar has focus and media is active, let ProcessCmdKey handle the keys
            // and prevent the TrackBar from consuming them.
            if (IsMediaActiveForControl())
            {
                // Suppressing the key stops the TrackBar from also moving its thumb on arrow keys.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            return;
        }

        /// <summary>
        /// Every close except a Windows shutdown is cancelled, so this form lives until the session
        /// ends.
        /// </summary>
        private void GrabButton_FormClosing(object sender, FormClosingEventArgs e)
		{
            if (e.CloseReason != CloseReason.WindowsShutDown)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Moves the content window by the cursor's offset from the press point, then puts the
        /// strip back at its bottom edge, which keeps the press point under the cursor. Example: a
        /// press at (100,20) and a move to (110,25) shift the content right 10 and down 5. It is
        /// skipped in dual mode or when the cursor is not the default.
        /// </summary>
        private void SetLocationByXY(int eX, int eY)
		{
			if (this.Cursor != Cursors.Default) return;

            if (_main.chkDualMode.Checked) return;
            
            if ((eY - y) != 0 || (eX - x) != 0)
            {
                sContent.Top = sContent.Top + (eY - y);
                sContent.Left = sContent.Left + (eX - x);
                // Clears the recorded docking side before MagnetToMain decides whether the window
                // snaps to the main form again.
                _main.contentSide = ContentSide.NULL;
                sContent.MagnetToMain();
            }
			if (this.Left != sContent.Left || this.Top != sContent.Bottom)
			{
                this.Left = sContent.Left;
                this.Top = sContent.Bottom;
            }
		}

        /// <summary>
        /// Below 500 pixels wide, the time labels and the status are hidden. At 500 or more, the
        /// status is shown, and the time labels only for movie or audio.
        /// </summary>
        private void GrabButton_Resize(object sender, EventArgs e)
        {
            if (this.Width < 500)
            {
                TrackStart.Visible = false;
                TrackEnd.Visible = false;
                PlayingStatus.Visible = false;
            }
            else
            {
				if (_main != null)
				{
					if (_main.curFileType == FileType.Movie || _main.curFileType == FileType.Audio)
					{
						TrackStart.Visible = true;
						TrackEnd.Visible = true;
					}
				}
				PlayingStatus.Visible = true;
            }


        }

		/// <summary>
		/// In dual mode the strip follows the main form, so a drag from here starts no move.
		/// </summary>
		private void GrabButton_MouseDown(object sender, MouseEventArgs e)
		{
			if (_main.chkDualMode.Checked) return;
			bFrmMouseDown = true;
			x = e.X;
			y = e.Y;
		}

        private void GrabButton_MouseMove(object sender, MouseEventArgs e)
		{
			if (bFrmMouseDown) SetLocationByXY(e.X, e.Y);
		}

        private void GrabButton_MouseUp(object sender, MouseEventArgs e)
        {
            bFrmMouseDown = false;
        }

        /// <summary>
        /// The labels repeat the form's drag handling so a drag that starts over them still moves
        /// the window; the offsets stay consistent because the press and the moves come from the
        /// same label.
        /// </summary>
        private void PlayingStatus_MouseDown(object sender, MouseEventArgs e)
        {
            if (_main.chkDualMode.Checked) return;

            bFrmMouseDown = true;
            x = e.X;
            y = e.Y;
        }

		private void PlayingStatus_MouseMove(object sender, MouseEventArgs e)
		{
			if (bFrmMouseDown) SetLocationByXY(e.X, e.Y);
		}

        private void PlayingStatus_MouseUp(object sender, MouseEventArgs e)
        {
            bFrmMouseDown = false;
        }

        private void TrackStart_MouseDown(object sender, MouseEventArgs e)
        {
            if (_main.chkDualMode.Checked) return;

            bFrmMouseDown = true;
            x = e.X;
            y = e.Y;
        }

        private void TrackStart_MouseMove(object sender, MouseEventArgs e)
        {
            if (bFrmMouseDown) SetLocationByXY(e.X, e.Y);
        }

        private void TrackStart_MouseUp(object sender, MouseEventArgs e)
        {
            bFrmMouseDown = false;
        }

        private void TrackEnd_MouseDown(object sender, MouseEventArgs e)
        {
            if (_main.chkDualMode.Checked) return;

            bFrmMouseDown = true;
            x = e.X;
            y = e.Y;
        }

        private void TrackEnd_MouseMove(object sender, MouseEventArgs e)
        {
            if (bFrmMouseDown) SetLocationByXY(e.X, e.Y);
        }

        private void TrackEnd_MouseUp(object sender, MouseEventArgs e)
        {
            bFrmMouseDown = false;
        }
        /// <summary>
        /// Media keyboard accelerator entry (called by ProcessCmdKey)
        /// Supports: Space (Play/Pause), arrow keys (seek; Shift/Ctrl change the step)
        /// </summary>
        public bool HandleMediaKeyDown(Keys keyCode, bool shift, bool control)
        {
            // reentrancy protection
            if (isProcessingMediaKey) return false;

            // Handles keys only while all three windows are visible, a movie or audio file is
            // current, and the strip is in Play or Pause.
            if (_main == null || sContent == null) return false;
            if (!_main.Visible || !sContent.Visible || !this.Visible) return false;

            // Only handle if this button is for the current file type and playing
            if (_main.curFileType != FileType.Movie && _main.curFileType != FileType.Audio) return false;
            if (movStatus != MovStatus.Play && movStatus != MovStatus.Pause) return false;

            bool isPlaying = false;
            try
            {
                if (sContent.vp == GrabMe.VideoPlayer.WMP)
                {
                    if (sContent.wmp.currentPlaylist.count == 0) return false;
                    var state = sContent.wmp.playState;
                    isPlaying = (state == WMPPlayState.wmppsPlaying || state == WMPPlayState.wmppsPaused);
                }
                else if (sContent.vp == GrabMe.VideoPlayer.VLC)
                {
                    if (sContent.vlc.MediaPlayer == null) return false;
                    var state = sContent.vlc.MediaPlayer.State;
                    isPlaying = (state == VLCState.Playing || state == VLCState.Paused);
                }
            }
            catch (Exception)
            {
                return false;
            }

            // The player itself must also report playing or paused; an empty WMP playlist or a
            // missing VLC player returns false before this point.
            if (!isPlaying) return false;

            try
            {
                isProcessingMediaKey = true;

                // Seeking: arrow keys
                if (keyCode == Keys.Left || keyCode == Keys.Right || keyCode == Keys.Up || keyCode == Keys.Down)
                {
                    // Determine seek amount with modifier support
                    int seekAmount;
                    // The step grows with the modifiers: none gives 5 s, Ctrl 10 s, Shift 30 s,
                    // and both 60 s.
                    if (shift && control) seekAmount = 60; // 1 minute
                    else if (shift) seekAmount = 30; // 30 seconds
                    else if (control) seekAmount = 10; // 10 seconds
                    else seekAmount = 5; // 5 seconds

                    // Compute target time based on direction
                    int newTime;
                    // Left and Down seek backward and are clamped at Minimum: Value 3 with a plain
                    // Left gives -2, which becomes 0. Right and Up are clamped at Maximum.
                    if (keyCode == Keys.Left || keyCode == Keys.Down)
                    {
                        newTime = TrackBar.Value - seekAmount;
                        if (newTime < TrackBar.Minimum) newTime = TrackBar.Minimum;
                    }
                    else
                    {
                        newTime = TrackBar.Value + seekAmount;
                        if (newTime > TrackBar.Maximum) newTime = TrackBar.Maximum;
                    }

                    try
                    {
                        if (sContent.vp == GrabMe.VideoPlayer.WMP)
                        {
                            if (sContent.wmp.currentPlaylist.count > 0)
                            {
                                sContent.wmp.Ctlcontrols.currentPosition = newTime;
                                TrackStart.Text = sContent.wmp.Ctlcontrols.currentPositionString;
                                TrackBar.Value = newTime;
                            }
                        }
                        else if (sContent.vp == GrabMe.VideoPlayer.VLC)
                        {
                            if (sContent.vlc.MediaPlayer != null)
                            {
                                // VLC is sought through SeekTo, and the label is read back from
                                // the player's Time.
                                sContent.vlc.MediaPlayer.SeekTo(TimeSpan.FromSeconds(newTime));
                                TrackStart.Text = TimeSpan.FromSeconds(sContent.vlc.MediaPlayer.Time / 1000).ToString(@"hh\:mm\:ss");
                                TrackBar.Value = newTime;
                            }
                        }

                        TrackStart.ForeColor = Color.DarkSlateGray;
                    }
                    catch (Exception)
                    {
                        // Ignore seek errors
                    }

                    // An arrow key counts as consumed even if the seek threw.
                    return true;
                }

                // Space bar: toggle Play/Pause of THIS button's video
                if (keyCode == Keys.Space)
                {
                    try
                    {
                        // Space toggles only between Play and Pause and sets the indicator itself
                        // without waiting for the next MovTimer tick.
                        if (movStatus == MovStatus.Play)
                        {
                            // Pause
                            if (sContent.vp == GrabMe.VideoPlayer.WMP)
                            {
                                if (sContent.wmp.currentPlaylist.count > 0)
                                    sContent.wmp.Ctlcontrols.pause();
                            }
                            else if (sContent.vp == GrabMe.VideoPlayer.VLC)
                            {
                                if (sContent.vlc.MediaPlayer != null)
                                    sContent.vlc.MediaPlayer.Pause();
                            }
                            SetButton(MovStatus.Pause);
                        }
                        else if (movStatus == MovStatus.Pause)
                        {
                            // Resume
                            if (sContent.vp == GrabMe.VideoPlayer.WMP)
                            {
                                if (sContent.wmp.currentPlaylist.count > 0)
                                    sContent.wmp.Ctlcontrols.play();
                            }
                            else if (sContent.vp == GrabMe.VideoPlayer.VLC)
                            {
                                if (sContent.vlc.MediaPlayer != null)
                                    sContent.vlc.MediaPlayer.Play();
                            }
                            SetButton(MovStatus.Play);
                        }
                    }
                    catch (Exception)
                    {
                        // Ignore playback control errors
                    }

                    return true;
                }

                // Other keys return false so normal key processing continues.
                return false;
            }
            finally
            {
                // The guard is cleared on every exit path, so an exception cannot leave
                // accelerators disabled.
                isProcessingMediaKey = false;
            }
        }

        /// <summary>
        /// Public helper for external callers (e.g., main form) to check whether this media button is active
        /// for its underlying file type and playing state.
        /// </summary>
        public bool IsMediaActiveForControl()
        {
            // Applies the same checks as the start of HandleMediaKeyDown; any exception from the
            // player counts as inactive.
            if (_main == null || sContent == null) return false;
            if (!_main.Visible || !sContent.Visible || !this.Visible) return false;
            if (_main.curFileType != FileType.Movie && _main.curFileType != FileType.Audio) return false;
            if (movStatus != MovStatus.Play && movStatus != MovStatus.Pause) return false;

            try
            {
                if (sContent.vp == GrabMe.VideoPlayer.WMP)
                {
                    if (sContent.wmp.currentPlaylist.count == 0) return false;
                    var state = sContent.wmp.playState;
                    return (state == WMPPlayState.wmppsPlaying || state == WMPPlayState.wmppsPaused);
                }
                if (sContent.vp == GrabMe.VideoPlayer.VLC)
                {
                    if (sContent.vlc.MediaPlayer == null) return false;
                    var state = sContent.vlc.MediaPlayer.State;
                    return (state == VLCState.Playing || state == VLCState.Paused);
                }
            }
            catch (Exception) { }

            return false;
        }

        /// <summary>
        /// Override ProcessCmdKey to handle media keyboard accelerators directly at the form level.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Accelerators act only while focus is inside this form. Example: Keys.Right |
            // Keys.Shift splits into key Right with shift true, a 30-second forward seek.
            if (this.ContainsFocus && IsMediaActiveForControl())
            {
                Keys key = keyData & Keys.KeyCode;
                bool shift = (keyData & Keys.Shift) != 0;
                bool control = (keyData & Keys.Control) != 0;
                if (HandleMediaKeyDown(key, shift, control))
                {
                    // consumed
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        /// <summary>
        /// components owns the two timers and the tooltip created in InitializeComponent, so
        /// disposing it stops and releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        private System.Windows.Forms.Button btnPlay;
	    public System.Windows.Forms.Label PlayingStatus;
	    public System.Windows.Forms.Label TrackEnd;
	    private System.Windows.Forms.Button btnStop;
	    /// <summary>
	    /// Interval of 500 ms, used only for blinking the dot.
	    /// </summary>
	    private System.Windows.Forms.Timer BtnTimer;
	    public System.Windows.Forms.Label TrackStart;
	    private System.Windows.Forms.Button btnPause;
	    private System.Windows.Forms.Button btnForward;
	    private System.Windows.Forms.Button btnBackward;
	    public System.Windows.Forms.TrackBar TrackBar;
	    /// <summary>
	    /// Interval of 1000 ms; it is the polling loop that MovTimer_Tick runs.
	    /// </summary>
	    public System.Windows.Forms.Timer MovTimer;
	    private System.Windows.Forms.PictureBox grnPoint;
        private System.Windows.Forms.ToolTip BtnToolTip;
        private System.Windows.Forms.CheckBox chkRepeat;
        #endregion 
    }
}

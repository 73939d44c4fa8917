using System;
using System.Drawing;
using System.Windows.Forms;
using AxWMPLib;
using Microsoft.Win32;
using System.IO;
using PdfiumViewer;
using System.Threading;
using System.Diagnostics;


namespace GrabMeViewer
{
    /// <summary>
    /// Borderless viewer window for images, PDF pages, text and video, with its own edge resizing,
    /// window dragging, panning and eased wheel zoom.
    /// </summary>
    public class GrabMe : Form
    {
        private GrabMeViewer _main;
        const int WM_NCHITTEST = 132;
        const int WM_MOUSEACTIVATE = 0x0021;
        const int cGrip = 16;
        const int cGap = 0;
        private GrabMeButton sButton;
        private bool isDragging = false;
        private int currentX;
        private int currentY;
        private bool fastPanActive = false;
        private bool fastWheelActive = false;
        private System.Windows.Forms.Timer zoomAnimTimer;
        private System.Windows.Forms.Timer qualityRestoreTimer;
        private bool pdfGlideActive = false;
        private int zoomTargetWidth;
        private int zoomTargetHeight;
        private float zoomAnimWidth;
        private float zoomAnimHeight;
        private Point zoomAnchor;
        /// <summary>
        /// Fraction of the picture's width and height under the cursor when the zoom step began.
        /// </summary>
        private float zoomAnchorRelX;
        private float zoomAnchorRelY;

        // PDF zoom constants
        private const float MIN_ZOOM = 0.5f;
        private const float MAX_ZOOM = 5.0f;
        private const float ZOOM_STEP = 1.2f;

        // Zoom glide constants
        private const int GLIDE_FRAME_MS = 15;
        private const float GLIDE_EASE_PER_FRAME = 0.35f;
        private const int QUALITY_RESTORE_MS = 250;
        private const int WHEEL_ZOOM_DIVISOR = 2000;
        private const int MIN_IMAGE_ZOOM_WIDTH = 50;
        private const int MAX_IMAGE_ZOOM_WIDTH = 10000;
        private const float PDF_ZOOM_SNAP_EPSILON = 0.05f;

        //Magnetic event
        private Boolean bFrmMouseDown = false;
        int x;
        int y;
        int preWidth = 0;
        int preHeight = 0;

        // Native LibVLC
        public LibVLCSharp.Shared.LibVLC lVlc;
        public LibVLCSharp.Shared.Media vlcMedia;

        private readonly MouseMovementHandler mouseHandler;

        private WindowPositionManager positionManager;

        private PdfDocument currentPdfDocument;
        private int currentPdfPage;
        private string currentPdfPath;

        private System.ComponentModel.IContainer components = null;
        public FastPictureBox grabImage;
        public AxWindowsMediaPlayer wmp;
        public RichTextBox grabText;
        public PictureBox x1;
        public Panel pnlImage;
        public LibVLCSharp.WinForms.VideoView vlc;

        public void DisableWmp()
        {
            try
            {
                // The player is only detached here, not disposed.
                this.Controls.Remove(wmp);
            }
            catch (Exception)
            {
            }
        }
        [DebuggerStepThrough]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCHITTEST)
            { // Trap WM_NCHITTEST
                // The int constructor takes x from the low 16 bits and y from the high 16 bits,
                // both signed, so screen coordinates left of or above the primary monitor stay
                // negative.
                Point pos = new Point((int)m.LParam.ToInt64());
                pos = this.PointToClient(pos);

                preHeight= this.Height;
                preWidth = this.Width;
                
                // Corners are tested before the straight edges because their ranges overlap; a
                // point near a corner must get the diagonal code. The zones reach cGrip pixels
                // outside the client area on each side.
                if (pos.X >= this.ClientSize.Width - cGrip && pos.Y >= this.ClientSize.Height - cGrip)//Bottom Right Corner
                {
                    // When stuck with this edge facing the main window, the branch still returns
                    // without calling base. No resize code is set, so that side cannot be dragged.
                    if (!(_main.bSticked && (_main.contentSide == ContentSide.Left || _main.contentSide == ContentSide.Top)))
                        m.Result = (IntPtr)17; // HTBOTTOMRIGHT
                    return;
                }
                else if (pos.X >= this.ClientSize.Width - cGrip && pos.Y >= -cGrip && pos.Y <= cGrip)//Top Right Corner
                {
                    if (!(_main.bSticked && (_main.contentSide == ContentSide.Left || _main.contentSide == ContentSide.Bottom)))
                        m.Result = (IntPtr)14; // HTTOPRIGHT
                    return;
                }
                else if (pos.X >= -cGrip && pos.X <= cGrip && pos.Y >= this.ClientSize.Height - cGrip)//Bottom Left Corner
                {
                    if (!(_main.bSticked && (_main.contentSide == ContentSide.Right || _main.contentSide == ContentSide.Top)))
                        m.Result = (IntPtr)16; // HTBOTTOMLEFT
                    return;
                }
                else if (pos.X >= -cGrip && pos.X <= cGrip && pos.Y >= -cGrip && pos.Y <= cGrip)//Top Left Corner
                {
                    if (!(_main.bSticked && (_main.contentSide == ContentSide.Right || _main.contentSide == ContentSide.Bottom)))
                        m.Result = (IntPtr)13; // HTTOPLEFT
                    return;
                }
                else if (pos.X >= -cGrip && pos.X <= cGrip && pos.Y > cGrip && pos.Y < this.ClientSize.Height)//Left Border
                {
                    if (!(_main.bSticked && _main.contentSide == ContentSide.Right))
                        m.Result = (IntPtr)10; // HTLEFT
                    return;
                }
                else if (pos.X >= this.ClientSize.Width - cGrip && pos.X <= this.ClientSize.Width + cGrip && pos.Y > cGrip && pos.Y < this.ClientSize.Height)//Right Border
                {
                    if (!(_main.bSticked && _main.contentSide == ContentSide.Left))
                        m.Result = (IntPtr)11; // HTRIGHT
                    return;
                }
                else if (pos.X > cGrip && pos.X < this.ClientSize.Width && pos.Y >= -cGrip && pos.Y <= cGrip)//Top Border
                {
                    if (!(_main.bSticked && _main.contentSide == ContentSide.Bottom))
                        m.Result = (IntPtr)12; // HTTOP
                    return;
                }
                else if (pos.X >= cGrip && pos.X <= this.ClientSize.Width && pos.Y >= this.ClientSize.Height - cGrip)
                {
                    if (!(_main.bSticked && _main.contentSide == ContentSide.Top))
                        m.Result = (IntPtr)15; // HTBOTTOM
                    return;
                }
            }
            else if (m.Msg == WM_MOUSEACTIVATE)
            {
                // Any mouse activation raises the whole window group. The message then falls
                // through to base processing as usual.
                _main.AllBringToFront();
            }
            base.WndProc(ref m);
        }

        // Alternative video player selector
        public enum VideoPlayer : ushort { VLC = 1, WMP = 2 }

        private float pdfTargetZoom = 1.0f;

        public VideoPlayer vp = VideoPlayer.VLC;
        
        private float pdfZoomLevel = 1.0f;
        public GrabMe()
        {
            InitializeComponent();
            // The wheel is handled on the form, and its point is used directly as a panel
            // coordinate.
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.grabImage_MouseWheel);
            grabImage.MouseCaptureChanged += new System.EventHandler(this.grabImage_MouseCaptureChanged);
            mouseHandler = new MouseMovementHandler(this);
            x1.Left = 2; x1.Top = 2;
            // KeyPreview lets GrabMe_KeyDown see keys before the focused child control does.
            this.KeyPreview = true;
        }
        public void SetForm(GrabMeButton grabButton, GrabMeViewer grabMeViewer)
        {
            sButton = grabButton;
            _main = grabMeViewer;
            positionManager = new WindowPositionManager(_main);
        }
        public void FitToContent(Boolean bOriginal = false)
        {
            // Leaving Fit = original while a glide is in flight: preserve the
            // in-flight level so the last frame won't render at 1.0.
            if (pdfGlideActive && !bOriginal)
            {
                // Without this, the StopZoomAnim below would clear the glide and the level would
                // fall back to the last committed value.
                pdfZoomLevel = pdfTargetZoom;
            }
            // For images a resize lands any glide at its target. With bOriginal everything is
            // reset to fit anyway.
            if (!bOriginal && !IsPdfLoaded())
            {
                FinishZoomAnimNow();
            }
            StopZoomAnim();
            // The panel always fills the form at 0,0, so form client coordinates (the wheel point,
            // PanImageBy's limits) equal panel coordinates.
            pnlImage.Width = this.Width;
            pnlImage.Height = this.Height;
            pnlImage.Left = 0;
            pnlImage.Top = 0;
            
            // Handle PDF rendering
            if (IsPdfLoaded() && pnlImage.Visible)
            {
                if (bOriginal)
                {
                    pdfZoomLevel = 1.0f;
                    x1.Visible = false;
                }
                RenderPdfPage();
            }
            else if ((grabImage.Width <= pnlImage.Width && grabImage.Height <= pnlImage.Height) || (bOriginal || !x1.Visible))
            {
                grabImage.Width = pnlImage.Width;
                grabImage.Height = pnlImage.Height;
                grabImage.Left = 0;
                grabImage.Top = 0;
                grabImage.SizeMode = PictureBoxSizeMode.Zoom;
                x1.Visible = false;
            }
            if (vp == VideoPlayer.WMP)
            {
                wmp.Width = this.Width;
                wmp.Height = this.Height;
                wmp.Left = 0;
                wmp.Top = 0;
            }
            else if (vp == VideoPlayer.VLC)
            {
                vlc.Width = this.Width;
                vlc.Height = this.Height;
                vlc.Left = 0;
                vlc.Top = 0;
            }
            grabText.Width = this.Width;
            grabText.Height = this.Height;
            grabText.Left = 0;
            grabText.Top = 0;

            // In dual mode the button is not tied to the form's bottom-left.
            if (sButton != null && !_main.chkDualMode.Checked)
            {
                if (sButton.Left != this.Left) sButton.Left = this.Left;
                if (sButton.Top != this.Bottom) sButton.Top = this.Bottom;
            }
        }
        private void GrabMe_KeyDown(object sender, KeyEventArgs e)
        {
            if (HandleViewerKey(e.KeyCode))
                e.Handled = true;
        }
        public bool HandleViewerKey(Keys keyCode)
        {
            // Only the PDF navigation keys return true. All others fall through.
            if (IsPdfLoaded())
            {
                switch (keyCode)
                {
                    case Keys.Space:
                    case Keys.Next:
                    case Keys.Right:
                    case Keys.Down:
                        NextPdfPage();
                        return true;
                    case Keys.Prior:
                    case Keys.Left:
                    case Keys.Up:
                        PreviousPdfPage();
                        return true;
                    case Keys.Home:
                        GoToPdfPage(0);
                        return true;
                    case Keys.End:
                        GoToPdfPage(GetPdfPageCount() - 1);
                        return true;
                }
            }
            // Escape resets the view but still returns false, so the key is not marked handled.
            if (keyCode == Keys.Escape && x1.Visible)
                FitToContent(true);
            return false;
        }
        private void grabImage_DoubleClick(object sender, EventArgs e)
        {
            this.ToggleFit();
        }
        public void ToggleFit()
        {
            if (IsPdfLoaded())
            {
                // On PDFs double-click flips zoom between 1x and fit-to-width.
                if (pdfZoomLevel != 1.0f)
                    ResetPdfZoom();
                else
                    FitToWidth();
                return;
            }
            if (grabImage.Image == null)
                return;

            StopZoomAnim();
            // A second toggle while x1 shows returns to fit.
            if (x1.Visible)
            {
                FitToContent(true);
                return;
            }

            // In the fit state the box is exactly as wide as the panel, so the two ratios match
            // and the picture goes to its native pixel size. When larger than the panel, negative
            // offsets center it.
            float exactFitZoom = (float)grabImage.Width / grabImage.Image.Width;
            float fitWidthZoom = (float)pnlImage.Width / grabImage.Image.Width;
            if (Math.Abs(exactFitZoom - fitWidthZoom) < 0.01f)
            {
                grabImage.Width = grabImage.Image.Width;
                grabImage.Height = grabImage.Image.Height;
                grabImage.SizeMode = PictureBoxSizeMode.Normal;
                grabImage.Left = (pnlImage.Width - grabImage.Width) / 2;
                grabImage.Top = (pnlImage.Height - grabImage.Height) / 2;
                x1.Visible = true;
                x1.BringToFront();
            }
            else
            {
                FitToWidth();
            }
        }
        public void FitToWidth()
        {
            StopZoomAnim();
            if (IsPdfLoaded())
            {
                try
                {
                    var pageSize = currentPdfDocument.PageSizes[currentPdfPage];
                    float pageAspectRatio = pageSize.Width / pageSize.Height;
                    float containerAspectRatio = (float)pnlImage.Width / pnlImage.Height;

                    // Narrow pages zoom to fill the width; wide pages get one zoom step.
                    if (pageAspectRatio < containerAspectRatio)
                        pdfZoomLevel = containerAspectRatio / pageAspectRatio;
                    else
                        pdfZoomLevel = ZOOM_STEP;

                    // Very narrow pages stop at 3x, so they may not fill the width.
                    pdfZoomLevel = Math.Min(pdfZoomLevel, 3.0f);
                    RenderPdfPage();
                }
                catch (Exception)
                {
                }
            }
            else if (grabImage.Image != null)
            {
                float zoom = (float)pnlImage.Width / grabImage.Image.Width;
                int nw = pnlImage.Width;
                int nh = (int)(grabImage.Image.Height * zoom);
                grabImage.Width = nw;
                grabImage.Height = nh;
                grabImage.SizeMode = PictureBoxSizeMode.Normal;
                if (nh < pnlImage.Height)
                {
                    grabImage.Top = (pnlImage.Height - nh) / 2;
                    grabImage.Left = 0;
                }
                else
                {
                    grabImage.Top = 0;
                    grabImage.Left = 0;
                }
                x1.Visible = true;
                x1.BringToFront();
            }
        }
        private void grabImage_MouseWheel(object sender, MouseEventArgs e)
        {
            HandleWheel(new Point(e.X, e.Y), e.Delta, ModifierKeys == Keys.Control);
        }
        public void HandleWheel(Point pt, int delta, bool ctrl)
        {
            if (IsPdfLoaded())
            {
                if (ctrl)
                {
                    // Ctrl+Wheel zooms whole pages; the no-op check below keeps
                    // wheel bursts at a bound from compounding.
                    float current = pdfGlideActive ? pdfTargetZoom : pdfZoomLevel;
                    // From 1.0, the ninth step up (1.2^9 ≈ 5.16) is clamped to 5.0, and a step
                    // down from 0.6 is clamped to 0.5.
                    float target = delta > 0 ? Math.Min(current * ZOOM_STEP, MAX_ZOOM)
                                             : Math.Max(current / ZOOM_STEP, MIN_ZOOM);
                    // Repeated ×1.2 and ÷1.2 steps miss 1.0 by float error. From the 0.5 floor the
                    // steps go 0.6, 0.72, 0.864, 1.0368, and the last one snaps here. Several
                    // places test pdfZoomLevel == 1.0f exactly, so the snap keeps them working.
                    if (Math.Abs(target - 1.0f) < PDF_ZOOM_SNAP_EPSILON)
                        target = 1.0f;
                    if (Math.Abs(target - current) < 0.001f)
                    {
                        ExtendQualityDebounce();
                        return;
                    }
                    pdfTargetZoom = target;
                    Size targetBounds = PdfBoundsForZoom(target);
                    zoomTargetWidth = targetBounds.Width;
                    zoomTargetHeight = targetBounds.Height;
                    // Zoom mode stretches the bitmap already rendered over the tween bounds. The
                    // page is rendered again at the new level only when the glide is committed.
                    if (grabImage.SizeMode != PictureBoxSizeMode.Zoom)
                        grabImage.SizeMode = PictureBoxSizeMode.Zoom;
                    zoomAnchor = pt;
                    // The fraction is taken from the box as it stands now, which may be mid-glide.
                    // ApplyZoomBounds multiplies it by each new size so the same point of the page
                    // stays under pt.
                    zoomAnchorRelX = (float)(pt.X - grabImage.Left) / Math.Max(1, grabImage.Width);
                    zoomAnchorRelY = (float)(pt.Y - grabImage.Top) / Math.Max(1, grabImage.Height);
                    // While dragging, the target is applied and rendered at once instead of
                    // animated, so the pan keeps working on final bounds.
                    if (fastPanActive)
                    {
                        ApplyZoomBounds(zoomTargetWidth, zoomTargetHeight);
                        pdfGlideActive = true;
                        // CommitPdfGlide returns at once unless pdfGlideActive is set, so the flag
                        // must be raised just before it.
                        CommitPdfGlide();
                        if (isDragging)
                            RebaselineDragOrigin();
                    }
                    else
                    {
                        if (zoomAnimTimer == null || !zoomAnimTimer.Enabled)
                        {
                            // The animated size is seeded only when no glide runs. A new target in
                            // mid-glide keeps easing from the current animated size.
                            zoomAnimWidth = grabImage.Width;
                            zoomAnimHeight = grabImage.Height;
                        }
                        pdfGlideActive = true;
                        StartZoomAnim();
                        // x1 button must show while zoomed, including mid-glide.
                        x1.Visible = true;
                        x1.BringToFront();
                    }
                    return;
                }
                else
                {
                    // Pan/page mode: land any running glide first.
                    if (pdfGlideActive)
                    {
                        FinishZoomAnimNow();
                        StopZoomAnim();
                    }
                    // If zoomed in, pan first; at borders switch pages.
                    if (pdfZoomLevel > 1.0f)
                    {
                        // Each wheel event pans a fixed 40 px whatever the size of delta. Zoom
                        // levels at or below 1.0 skip this block and turn pages.
                        int panAmount = delta > 0 ? 40 : -40;
                        int newTop = grabImage.Top + panAmount;

                        // Check if we can still pan or need to switch pages
                        bool atTop = false;
                        bool atBottom = false;

                        if (grabImage.Height > pnlImage.Height)
                        {
                            // Only an image already at the edge turns the page; one a few pixels
                            // short of it first pans the rest of the way.
                            if (newTop > 0)
                            {
                                newTop = 0;
                                // The flag is raised only when the picture was already at the edge
                                // before this event, so the step that first reaches the edge never
                                // turns the page.
                                atTop = grabImage.Top >= 0;
                            }
                            else if (newTop + grabImage.Height < pnlImage.Height)
                            {
                                newTop = pnlImage.Height - grabImage.Height;
                                atBottom = grabImage.Top <= newTop;
                            }

                            if ((!atTop || delta < 0) && (!atBottom || delta > 0))
                            {
                                grabImage.Top = newTop;
                            }

                            // Switch pages when at top/bottom and scrolling in that direction
                            if (atTop && delta > 0)
                            {
                                if (currentPdfPage > 0)
                                {
                                    PreviousPdfPage();
                                    // After going back, the previous page is shown from its bottom
                                    // so that scrolling up reads on without a jump. This overrides
                                    // the position RenderPdfPage restored.
                                    if (grabImage.Height > pnlImage.Height)
                                    {
                                        grabImage.Top = pnlImage.Height - grabImage.Height;
                                    }
                                }
                            }
                            else if (atBottom && delta < 0)
                            {
                                if (currentPdfPage < GetPdfPageCount() - 1)
                                {
                                    NextPdfPage();
                                    grabImage.Top = 0;
                                }
                            }
                        }
                        else
                        {
                            // Zoomed, but the page fits vertically: the wheel turns pages
                            // directly.
                            if (delta > 0)
                                PreviousPdfPage();
                            else
                                NextPdfPage();
                        }
                        return;
                    }
                }

                // Normal page navigation
                if (delta > 0)
                    PreviousPdfPage();
                else
                    NextPdfPage();
                return;
            }

            if (grabImage.Image == null)
                return;

            if (delta != 0)
            {
                // While a glide runs, steps accumulate from its target rather
                // than from the picture's current size.
                bool gliding = zoomAnimTimer != null && zoomAnimTimer.Enabled;
                int curW = gliding ? zoomTargetWidth : grabImage.Width;
                int curH = gliding ? zoomTargetHeight : grabImage.Height;
                // Zoom-out never goes below a visible image, zoom-in never above
                // the maximum. Wheel events already at a bound are no-ops too, so
                // wheel bursts do not flood the quality debounce.
                if (delta <= 0 ? curW <= MIN_IMAGE_ZOOM_WIDTH
                               : curW >= MAX_IMAGE_ZOOM_WIDTH)
                {
                    ExtendQualityDebounce();
                    return;
                }
                if (grabImage.SizeMode != PictureBoxSizeMode.Zoom)
                    grabImage.SizeMode = PictureBoxSizeMode.Zoom;
                // Max(1, …) guards against a zero width. The ratio is taken from the current or
                // target size, not from the bitmap.
                float ar = (float)curH / Math.Max(1, curW);
                // One wheel notch (delta 120) gives factor 1.06, so a 1000 px wide picture targets
                // 1060 px; a notch down (-120) gives 0.94, or 940 px.
                double factor = 1.0 + delta / (double)WHEEL_ZOOM_DIVISOR;
                zoomTargetWidth = (int)Math.Round(curW * factor);
                // Clamp to a bound when this step crosses it.
                if (zoomTargetWidth < MIN_IMAGE_ZOOM_WIDTH && curW >= MIN_IMAGE_ZOOM_WIDTH)
                    zoomTargetWidth = MIN_IMAGE_ZOOM_WIDTH;
                if (zoomTargetWidth > MAX_IMAGE_ZOOM_WIDTH && curW <= MAX_IMAGE_ZOOM_WIDTH)
                    zoomTargetWidth = MAX_IMAGE_ZOOM_WIDTH;
                // Height follows the aspect ratio but always moves at least
                // 1 px in the same direction as the width.
                zoomTargetHeight = Math.Max(1, (int)Math.Round(zoomTargetWidth * ar));
                if (zoomTargetWidth > curW && zoomTargetHeight <= curH)
                    zoomTargetHeight = curH + 1;
                else if (zoomTargetWidth < curW && zoomTargetHeight >= curH && curH > 1)
                    zoomTargetHeight = curH - 1;
                // Target-relative anchor keeps a fixed point under the
                // cursor no matter where the animation currently stands.
                zoomAnchor = pt;
                zoomAnchorRelX = (float)(pt.X - grabImage.Left) / Math.Max(1, grabImage.Width);
                zoomAnchorRelY = (float)(pt.Y - grabImage.Top) / Math.Max(1, grabImage.Height);
                if (fastPanActive)
                {
                    // Mid-drag zoom: apply bounds inline and re-baseline the
                    // drag origin so it keeps tracking the cursor.
                    ApplyZoomBounds(zoomTargetWidth, zoomTargetHeight);
                    if (isDragging)
                        RebaselineDragOrigin();
                }
                else
                {
                    // Start from where the image is NOW so a new target
                    // mid-glide stays continuous instead of jerking back.
                    if (!gliding)
                    {
                        zoomAnimWidth = grabImage.Width;
                        zoomAnimHeight = grabImage.Height;
                    }
                    StartZoomAnim();
                }
                // x1 must show while zoomed, including mid-glide.
                x1.Visible = true;
                x1.BringToFront();
            }
        }

        private void grabImage_MouseDown(object sender, MouseEventArgs e)
        {
            if (grabImage.Image == null)
                return;

            isDragging = true;
            // Any glide is landed before the baseline is taken, so the drag starts from settled
            // bounds.
            BeginFastPan();
            RebaselineDragOrigin();
            if (!_main.chkDualMode.Checked)
                bFrmMouseDown = true;
        }

        private void grabImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (grabImage.Image == null)
                return;

            // Dragging pans only while the picture is larger than the form. Otherwise the same
            // drag moves the whole form.
            if (isDragging && (grabImage.Width > this.Width || grabImage.Height > this.Height))
            {
                // The picture moves with the cursor, so e.X - currentX is always the cursor motion
                // since the last move and currentX needs no update while dragging. Only when the
                // picture is held at an edge does the grabbed point slip.
                PanImageBy(e.X - currentX, e.Y - currentY);
            }
            else if (bFrmMouseDown)
            {
                SetLocationByXY(e.X, e.Y);
            }
        }

        private void grabImage_MouseUp(object sender, MouseEventArgs e)
        {
            isDragging = false;
            bFrmMouseDown = false;
            EndFastPan();
        }
        private void grabImage_MouseCaptureChanged(object sender, EventArgs e)
        {
            // If capture is lost (for example alt-tab while dragging), release
            // drag state so the viewer doesn't stick in a half-dragging state.
            if (!grabImage.Capture)
            {
                isDragging = false;
                bFrmMouseDown = false;
                EndFastPan();
            }
        }
        public void PanImageBy(int dx, int dy)
        {
            if (grabImage.Image == null)
                return;
            if (grabImage.Width <= this.Width && grabImage.Height <= this.Height)
                return;

            int newTop = grabImage.Top;
            int newLeft = grabImage.Left;
            // Top is kept within [Height - pictureHeight, 0]. For example, a 1000 px tall picture
            // in a 768 px form ranges from -232 to 0.
            if (grabImage.Height > this.Height)
                newTop = Math.Max(this.Height - grabImage.Height,
                                  Math.Min(0, grabImage.Top + dy));
            if (grabImage.Width > this.Width)
                newLeft = Math.Max(this.Width - grabImage.Width,
                                   Math.Min(0, grabImage.Left + dx));
            if (newTop != grabImage.Top || newLeft != grabImage.Left)
                grabImage.Location = new Point(newLeft, newTop);
        }
        private void UpdateFastPaint()
        {
            // Low-quality paint only while actually moving; the idle state
            // keeps full quality.
            grabImage.FastPaint = fastPanActive || fastWheelActive;
        }
        private void ExtendQualityDebounce()
        {
            // Only an already running countdown is restarted; an idle timer is not started here.
            // Stop then Start resets the full 250 ms.
            if (qualityRestoreTimer != null && qualityRestoreTimer.Enabled)
            {
                qualityRestoreTimer.Stop();
                qualityRestoreTimer.Start();
            }
        }
        private void RebaselineDragOrigin()
        {
            // The baseline is read from the live cursor rather than the event, because after a
            // zoom the picture has moved under a cursor that has not.
            Point cursor = grabImage.PointToClient(Cursor.Position);
            currentX = cursor.X;
            currentY = cursor.Y;
            // Reset the MouseDown pan baseline (x/y) too; otherwise the very
            // next MouseMove delta computes against the pre-zoom grab point and
            // produces a drift/jump.
            x = cursor.X;
            y = cursor.Y;
        }
        public void BeginFastPan()
        {
            fastPanActive = true;
            FinishZoomAnimNow();
            StopZoomAnim();
            UpdateFastPaint();
        }

        public void EndFastPan()
        {
            fastPanActive = false;
            UpdateFastPaint();
        }

        private void StartZoomAnim()
        {
            if (zoomAnimTimer == null)
            {
                zoomAnimTimer = new System.Windows.Forms.Timer();
                zoomAnimTimer.Interval = GLIDE_FRAME_MS;
                zoomAnimTimer.Tick += new System.EventHandler(ZoomAnimTick);
            }
            if (qualityRestoreTimer == null)
            {
                qualityRestoreTimer = new System.Windows.Forms.Timer();
                qualityRestoreTimer.Interval = QUALITY_RESTORE_MS;
                // The timers are created once and reused. When this debounce fires, it commits a
                // pending PDF glide before full-quality painting returns.
                qualityRestoreTimer.Tick += new System.EventHandler((s, e) =>
                {
                    qualityRestoreTimer.Stop();
                    CommitPdfGlide();
                    fastWheelActive = false;
                    UpdateFastPaint();
                });
            }
            fastWheelActive = true;
            UpdateFastPaint();
            // A new step cancels a pending restore. The restore timer only starts again when the
            // glide lands.
            qualityRestoreTimer.Stop();
            zoomAnimTimer.Start();
        }
        private void StopZoomAnim()
        {
            if (zoomAnimTimer != null)
                zoomAnimTimer.Stop();
            if (qualityRestoreTimer != null)
                qualityRestoreTimer.Stop();
            // The PDF flag is cleared without committing, so the in-flight target is lost. Callers
            // that want to keep it copy pdfTargetZoom into pdfZoomLevel first.
            pdfGlideActive = false;
            fastWheelActive = false;
            UpdateFastPaint();
        }
        private void ZoomAnimTick(object sender, EventArgs e)
        {
            // A PDF glide is stopped if the document is gone, and an image glide is stopped if a
            // PDF has since been loaded.
            if (grabImage.Image == null || IsPdfLoaded() != pdfGlideActive)
            {
                // Content changed or vanished under the tween.
                StopZoomAnim();
                return;
            }
            // Each 15 ms tick closes 35% of the remaining gap. Gliding from 1000 to 2000 px wide
            // leaves 1000 × 0.65^n px to go, which drops below 1 px after 17 ticks (about 255 ms
            // at the nominal interval).
            zoomAnimWidth += (zoomTargetWidth - zoomAnimWidth) * GLIDE_EASE_PER_FRAME;
            zoomAnimHeight += (zoomTargetHeight - zoomAnimHeight) * GLIDE_EASE_PER_FRAME;
            // Landing needs both axes within 1 px. The landed frame then uses the exact integer
            // targets, so rounding never leaves the box a pixel off its goal.
            bool landed = Math.Abs(zoomTargetWidth - zoomAnimWidth) < 1.0f
                && Math.Abs(zoomTargetHeight - zoomAnimHeight) < 1.0f;
            int nw = landed ? zoomTargetWidth : (int)Math.Round(zoomAnimWidth);
            int nh = landed ? zoomTargetHeight : (int)Math.Round(zoomAnimHeight);
            ApplyZoomBounds(nw, nh);
            if (landed)
            {
                // For a PDF the page is re-rendered at the new level only when the restore timer
                // fires, so a quick run of wheel steps renders once, at the end.
                zoomAnimTimer.Stop();
                // Full quality returns only after a short debounce; each new
                // wheel step extends it.
                qualityRestoreTimer.Stop();
                qualityRestoreTimer.Start();
            }
        }
        /// <summary>
        /// Places the picture for one animation frame, keeping the anchor point
        /// under the cursor. Clamps to the viewport once a bound is reached and
        /// centers a picture smaller than the viewport.
        /// </summary>
        private void ApplyZoomBounds(int newWidth, int newHeight)
        {
            // Example: with the anchor at x 300 and a relative x of 0.5, a 2000 px wide frame
            // starts at 300 - 1000 = -700, then is clamped so that it covers the panel from 0 to
            // its right edge.
            int newLeft = zoomAnchor.X - (int)(zoomAnchorRelX * newWidth);
            int newTop = zoomAnchor.Y - (int)(zoomAnchorRelY * newHeight);
            // A picture wider than the panel may not leave a gap on either side. One narrower than
            // the panel is centered instead, and the anchor is then ignored on that axis.
            if (newWidth > pnlImage.Width)
            {
                if (newLeft + newWidth < pnlImage.Width)
                    newLeft = pnlImage.Width - newWidth;
                if (newLeft > 0)
                    newLeft = 0;
            }
            else
            {
                newLeft = (pnlImage.Width - newWidth) / 2;
            }
            if (newHeight > pnlImage.Height)
            {
                if (newTop + newHeight < pnlImage.Height)
                    newTop = pnlImage.Height - newHeight;
                if (newTop > 0)
                    newTop = 0;
            }
            else
            {
                newTop = (pnlImage.Height - newHeight) / 2;
            }
            grabImage.SetBounds(newLeft, newTop, newWidth, newHeight);
            // Repaint now instead of on the next idle message pass.
            grabImage.Update();
        }

        private void FinishZoomAnimNow()
        {
            // Nothing to land when no timer is running and no PDF glide is pending.
            if ((zoomAnimTimer == null || !zoomAnimTimer.Enabled) && !pdfGlideActive)
                return;
            // When the content no longer matches the kind of glide (PDF or image), the pending
            // target is not applied. The caller's StopZoomAnim then drops it.
            if (grabImage.Image == null || IsPdfLoaded() != pdfGlideActive)
                return;
            ApplyZoomBounds(zoomTargetWidth, zoomTargetHeight);
            CommitPdfGlide();
        }
        #region X1_Click
        private void x1_Click(object sender, EventArgs e)
        {
            if (IsPdfLoaded())
            {
                ResetPdfZoom();
                FitToContent(true);
            }
            else
            {
                FitToContent(true);
            }
        }
        #endregion
        private void GrabMe_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every other close, including a Close() call or an application exit call, is
            // cancelled.
            if (e.CloseReason == CloseReason.WindowsShutDown)
                return;
            // Keep the form alive unless Windows is shutting down.
            e.Cancel = true;
        }

        #region For Applying forms move
        private void GrabMe_MouseDown(object sender, MouseEventArgs e)
        {            
            if (_main.chkDualMode.Checked)
                return;

            bFrmMouseDown = true;
            x = e.X;
            y = e.Y;
        }
        private void GrabMe_MouseMove(object sender, MouseEventArgs e)
        {
            if (bFrmMouseDown)
            {
                this.SetLocationByXY(e.X, e.Y);
            }
        }
        private void GrabMe_MouseUp(object sender, MouseEventArgs e)
        {
            bFrmMouseDown = false;
        }
        #endregion
        private void wmp_MouseDownEvent(object sender, _WMPOCXEvents_MouseDownEvent e)
        {           
            if (_main.chkDualMode.Checked)
                return;

            bFrmMouseDown = true;
            x = e.fX;
            y = e.fY;
        }

        private void wmp_MouseMoveEvent(object sender, _WMPOCXEvents_MouseMoveEvent e)
        {
            if (bFrmMouseDown)
            {
                this.SetLocationByXY(e.fX, e.fY);
            }
        }

        private void wmp_MouseUpEvent(object sender, _WMPOCXEvents_MouseUpEvent e)
        {
            bFrmMouseDown = false;
        }
        private void SetLocationByXY(int eX, int eY)
        {
            // Any non-default form cursor blocks moving.
            if (this.Cursor != Cursors.Default)
                return;

            if (_main.chkDualMode.Checked)
                return;

            if (eY - y != 0 || eX - x != 0)
            {
                // e is relative to a control that moves with the form. The offset from the grab
                // point (x, y) therefore stays valid without being reset after each move.
                this.Top += (eY - y);
                this.Left += (eX - x);
                MagnetToMain();
            }
            
            // The button is realigned to the form's bottom-left even when the form did not move.
            if (sButton.Left != this.Left || sButton.Top != this.Bottom)
            {
                sButton.Left = this.Left;
                sButton.Top = this.Bottom;
            }
        }
       
        // Delegates to WindowPositionManager.
        public void MagnetToMain()
        {
            if (positionManager != null)
                positionManager.UpdateContentPosition(this, sButton);
        }
        #region image resize
        private void GrabMe_Resize(object sender, EventArgs e)
        {
            if(sButton != null && !_main.chkDualMode.Checked)
                sButton.Width = this.Width;
            // Every resize re-fits content. The sub-viewer updates after the new layout.
            FitToContent();

            _main?.UpdateSubViewer();
        }
        #endregion
        #region vlc event
        private void vlc_MouseDown(object sender, MouseEventArgs e)
        {

            if (_main.chkDualMode.Checked)
                return;

            bFrmMouseDown = true;
            x = e.X;
            y = e.Y;
        }
        private void vlc_MouseMove(object sender, MouseEventArgs e)
        {
            if (bFrmMouseDown)
            {
                this.SetLocationByXY(e.X, e.Y);
            }
        }
        private void vlc_MouseUp(object sender, MouseEventArgs e)
        {
            bFrmMouseDown = false;
        }


        #endregion



        #region PDF Viewer Methods

        public bool LoadPDF(string pdfPath)
        {
            try
            {
                // The previous document and its rendered page are released first.
                CleanupPDF();

                // The path is set before loading, so the cleanup after a failed load also disposes
                // and clears whatever image the picture box holds.
                currentPdfPath = pdfPath;

                // Load the PDF document
                currentPdfDocument = PdfDocument.Load(pdfPath);
                currentPdfPage = 0;
                pdfZoomLevel = 1.0f;

                // Show PDF viewer panel
                pnlImage.Visible = true;
                // With the panel visible this renders the first page at 1x.
                FitToContent(true);
                pnlImage.BringToFront();

                // Hide other viewers
                wmp.Visible = false;
                vlc.Visible = false;
                grabText.Visible = false;
                
                UpdatePdfPageInfo();
                
                return true;
            }
            catch (Exception ex)
            {
                CrashLog.Write("PDF load failed: " + pdfPath, ex);
                CleanupPDF();
                return false;
            }
        }

        private void RenderPdfPage()
        {
            if (currentPdfDocument == null)
                return;

            try
            {
                int savedTop = grabImage.Top;
                // This is read before rendering, so the scroll position survives a re-render while
                // the zoom stays above 1x.
                bool saveTop = pdfZoomLevel > 1.0f;

                // Calculate viewport dimensions
                int viewportWidth = pnlImage.Width;
                int viewportHeight = pnlImage.Height;

                // Calculate max dimensions based on zoom level
                // At 1.0 zoom: fit to viewport (WYSIWYG)
                // At > 1.0 zoom: scale up content (pan when content larger than viewport)
                int maxWidth = (int)(viewportWidth * pdfZoomLevel);
                int maxHeight = (int)(viewportHeight * pdfZoomLevel);

                // Get actual PDF page dimensions
                var pageSize = currentPdfDocument.PageSizes[currentPdfPage];

                // Calculate aspect-correct dimensions that fit within bounds
                float pageAspectRatio = pageSize.Width / pageSize.Height;
                float boundsAspectRatio = (float)maxWidth / maxHeight;

                int scaledWidth, scaledHeight;

                if (pageAspectRatio > boundsAspectRatio)
                {
                    // Page is wider than bounds - fit to width
                    scaledWidth = maxWidth;
                    scaledHeight = (int)(maxWidth / pageAspectRatio);
                }
                else
                {
                    // Page is taller than (or equal to) bounds - fit to height
                    scaledHeight = maxHeight;
                    scaledWidth = (int)(maxHeight * pageAspectRatio);
                }

                // Render at 150 DPI, raised with the zoom level for crisp zoomed pages.
                int renderDpi = (int)(150f * Math.Max(1.0f, pdfZoomLevel));
                using (var originalImage = currentPdfDocument.Render(
                    currentPdfPage,
                    scaledWidth,
                    scaledHeight,
                    renderDpi,
                    renderDpi,
                    false))
                {
                    // The old page is disposed only once the new one is in place, so a failed copy
                    // leaves the picture box with an image it can still paint.
                    Image oldImage = grabImage.Image;
                    // The render is copied because the using block disposes the original. The
                    // picture box then owns its own bitmap.
                    grabImage.Image = new Bitmap(originalImage);
                    if (oldImage != null)
                        oldImage.Dispose();
                    
                    // For PDFs at 1.0 zoom, fit to viewport using Zoom mode
                    if (pdfZoomLevel == 1.0f)
                    {
                        grabImage.SizeMode = PictureBoxSizeMode.Zoom;
                        grabImage.Width = pnlImage.Width;
                        grabImage.Height = pnlImage.Height;
                        grabImage.Left = 0;
                        grabImage.Top = 0;
                        x1.Visible = false;
                    }
                    else
                    {
                        grabImage.SizeMode = PictureBoxSizeMode.AutoSize;
                        grabImage.Width = scaledWidth;
                        grabImage.Height = scaledHeight;
                        // Center horizontally if narrower than viewport only
                        if (grabImage.Width < pnlImage.Width)
                        {
                            grabImage.Left = (pnlImage.Width - grabImage.Width) / 2;
                        }
                        else
                        {
                            grabImage.Left = 0;
                        }
                        // Center vertically if shorter than viewport
                        if (grabImage.Height < pnlImage.Height)
                        {
                            grabImage.Top = (pnlImage.Height - grabImage.Height) / 2;
                        }
                        else
                        {
                            grabImage.Top = 0;
                        }
                        // Show x1 button when zoomed
                        x1.Visible = true;
                        x1.BringToFront();
                    }
                }

                // Restore position when zoom stays above 1.0x after re-render.
                if (pdfZoomLevel > 1.0f && saveTop && grabImage.Height > pnlImage.Height)
                {
                    // Restore vertical position
                    grabImage.Top = savedTop;
                    // Clamp to viewport bounds
                    if (grabImage.Top > 0)
                        grabImage.Top = 0;
                    else if (grabImage.Top + grabImage.Height < pnlImage.Height)
                        grabImage.Top = pnlImage.Height - grabImage.Height;
                }

                UpdatePdfPageInfo();
            }
            catch (Exception ex)
            {
                CrashLog.Write("PDF page render failed: " + currentPdfPath, ex);
            }
        }

        public void CleanupPDF()
        {

            if (currentPdfDocument != null)
            {
                currentPdfDocument.Dispose();
                currentPdfDocument = null;
            }
            // The picture is disposed only when a PDF is open, so a plain image shown without a
            // PDF is left alone.
            if (grabImage.Image != null && currentPdfPath != null)
            {
                grabImage.Image.Dispose();
                grabImage.Image = null;
            }
            currentPdfPath = null;
            currentPdfPage = 0;
        }

        public void NextPdfPage()
        {
            if (currentPdfDocument != null && currentPdfPage < currentPdfDocument.PageCount - 1)
            {
                // Preserve a glide-reached target across the page switch.
                if (pdfGlideActive)
                    pdfZoomLevel = pdfTargetZoom;
                StopZoomAnim();
                currentPdfPage++;
                RenderPdfPage();
                UpdatePdfPageInfo();
            }
        }

        public void PreviousPdfPage()
        {
            if (currentPdfDocument != null && currentPdfPage > 0)
            {
                if (pdfGlideActive)
                    pdfZoomLevel = pdfTargetZoom;
                StopZoomAnim();
                currentPdfPage--;
                RenderPdfPage();
                UpdatePdfPageInfo();
            }
        }

        public void GoToPdfPage(int pageNumber)
        {
            if (currentPdfDocument != null && pageNumber >= 0 && pageNumber < currentPdfDocument.PageCount)
            {
                if (pdfGlideActive)
                    pdfZoomLevel = pdfTargetZoom;
                StopZoomAnim();
                currentPdfPage = pageNumber;
                RenderPdfPage();
                UpdatePdfPageInfo();
            }
        }

        // Final bounds a page gets at a given zoom level: scaled viewport,
        // shrunk to the page's aspect ratio like RenderPdfPage computes
        // its own maxWidth/maxHeight.
        private Size PdfBoundsForZoom(float zoom)
        {
            // This must match RenderPdfPage's sizing exactly. Otherwise the glide would land on
            // one size and the committed render would snap to another.
            int maxWidth = (int)(pnlImage.Width * zoom);
            int maxHeight = (int)(pnlImage.Height * zoom);
            var pageSize = currentPdfDocument.PageSizes[currentPdfPage];
            float pageAspectRatio = pageSize.Width / pageSize.Height;
            // Max(1, …) avoids dividing by zero when the panel has no height.
            float boundsAspectRatio = (float)maxWidth / Math.Max(1, maxHeight);
            return pageAspectRatio > boundsAspectRatio
                ? new Size(maxWidth, (int)(maxWidth / pageAspectRatio))
                : new Size((int)(maxHeight * pageAspectRatio), maxHeight);
        }

        /// <summary>
        /// Ends a PDF glide: re-renders the page at the level the glide reached
        /// and, unless back at 1x, keeps the picture where the glide left it.
        /// pdfGlideActive is cleared first.
        /// </summary>
        private void CommitPdfGlide()
        {
            if (!pdfGlideActive)
                return;
            // The flag is cleared before re-rendering, so the debounce timer and FinishZoomAnimNow
            // cannot commit the same glide twice.
            pdfGlideActive = false;
            if (!IsPdfLoaded() || grabImage.Image == null)
                return;
            Rectangle tweenBounds = grabImage.Bounds;
            pdfZoomLevel = pdfTargetZoom;
            RenderPdfPage();
            // Above or below 1x, the position the glide reached replaces the placement
            // RenderPdfPage chose. At 1x the page's fit layout stands.
            if (pdfZoomLevel != 1.0f)
                grabImage.Location = new Point(tweenBounds.X, tweenBounds.Y);
        }

        public void ResetPdfZoom()
        {
            if (currentPdfDocument != null)
            {
                StopZoomAnim();
                pdfZoomLevel = 1.0f;
                x1.Visible = false;
                grabImage.SizeMode = PictureBoxSizeMode.Zoom;
                RenderPdfPage();
            }
        }

        private void UpdatePdfPageInfo()
        {
            if (currentPdfDocument != null && sButton != null)
            {
                string fileName = System.IO.Path.GetFileName(currentPdfPath);
                // Names over 25 characters are cut to 25 plus "...". A zoom of 2.5 appends "
                // (250%)"; at exactly 1x no zoom is shown.
                if (fileName.Length > 25)
                    fileName = fileName.Substring(0, 25) + "...";

                string zoomInfo = pdfZoomLevel != 1.0f ? $" ({(int)(pdfZoomLevel * 100)}%)" : "";
                sButton.PlayingStatus.Text = $"{fileName} - Page {currentPdfPage + 1}/{currentPdfDocument.PageCount}{zoomInfo}";
                sButton.PlayingStatus.Visible = true;
            }
        }

        public bool IsPdfLoaded()
        {
            return currentPdfDocument != null;
        }

        public int GetPdfPageCount()
        {
            // Returns 0 when no document is open.
            return currentPdfDocument?.PageCount ?? 0;
        }

        public int GetCurrentPdfPage()
        {
            return currentPdfPage;
        }

        #endregion

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // With a PDF open the media branch is skipped entirely.
            if (IsPdfLoaded())
            {
                // PDF keys are handled in KeyDown; leave the rest to the
                // default processing.
                return base.ProcessCmdKey(ref msg, keyData);
            }

            // Keep media transport available when an image viewer owns focus.
            if (this.ContainsFocus && sButton != null && sButton.IsMediaActiveForControl())
            {
                Keys key = keyData & Keys.KeyCode;
                bool shift = (keyData & Keys.Shift) != 0;
                bool control = (keyData & Keys.Control) != 0;
                if (sButton.HandleMediaKeyDown(key, shift, control))
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GrabMe));
            this.grabImage = new FastPictureBox();
            this.x1 = new System.Windows.Forms.PictureBox();
            this.grabText = new System.Windows.Forms.RichTextBox();
            this.pnlImage = new System.Windows.Forms.Panel();
            this.vlc = new LibVLCSharp.WinForms.VideoView();
            this.wmp = new AxWMPLib.AxWindowsMediaPlayer();
            ((System.ComponentModel.ISupportInitialize)(this.grabImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.x1)).BeginInit();
            this.pnlImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vlc)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.wmp)).BeginInit();
            this.SuspendLayout();
            // 
            // grabImage
            // 
            this.grabImage.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.grabImage.BackColor = System.Drawing.Color.Black;
            this.grabImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.grabImage.ErrorImage = null;
            this.grabImage.InitialImage = null;
            this.grabImage.Location = new System.Drawing.Point(103, 108);
            this.grabImage.Margin = new System.Windows.Forms.Padding(0);
            this.grabImage.Name = "grabImage";
            this.grabImage.Size = new System.Drawing.Size(195, 123);
            this.grabImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.grabImage.TabIndex = 2;
            this.grabImage.TabStop = false;
            this.grabImage.DoubleClick += new System.EventHandler(this.grabImage_DoubleClick);
            this.grabImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.grabImage_MouseDown);
            this.grabImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.grabImage_MouseMove);
            this.grabImage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grabImage_MouseUp);
            // 
            // x1
            // 
            this.x1.BackColor = System.Drawing.Color.Transparent;
            this.x1.Image = ((System.Drawing.Image)(resources.GetObject("x1.Image")));
            this.x1.Location = new System.Drawing.Point(3, 3);
            this.x1.Name = "x1";
            this.x1.Size = new System.Drawing.Size(25, 25);
            this.x1.TabIndex = 6;
            this.x1.TabStop = false;
            this.x1.Tag = "Back to Original Size";
            this.x1.Visible = false;
            this.x1.Click += new System.EventHandler(this.x1_Click);
            // 
            // grabText
            // 
            this.grabText.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.grabText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grabText.Font = new System.Drawing.Font("Times New Roman", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grabText.Location = new System.Drawing.Point(38, 93);
            this.grabText.Name = "grabText";
            this.grabText.Size = new System.Drawing.Size(293, 206);
            this.grabText.TabIndex = 7;
            this.grabText.Text = "";
            this.grabText.Visible = false;
            // 
            // pnlImage
            // 
            this.pnlImage.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.pnlImage.Controls.Add(this.grabImage);
            this.pnlImage.Controls.Add(this.x1);
            this.pnlImage.Location = new System.Drawing.Point(34, 23);
            this.pnlImage.Name = "pnlImage";
            this.pnlImage.Size = new System.Drawing.Size(334, 254);
            this.pnlImage.TabIndex = 8;
            // 
            // vlc
            // 
            this.vlc.BackColor = System.Drawing.Color.Black;
            this.vlc.Location = new System.Drawing.Point(436, 177);
            this.vlc.MediaPlayer = null;
            this.vlc.Name = "vlc";
            this.vlc.Size = new System.Drawing.Size(299, 190);
            this.vlc.TabIndex = 9;
            this.vlc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.vlc_MouseDown);
            this.vlc.MouseMove += new System.Windows.Forms.MouseEventHandler(this.vlc_MouseMove);
            this.vlc.MouseUp += new System.Windows.Forms.MouseEventHandler(this.vlc_MouseUp);
            // 
            // wmp
            // 
            this.wmp.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.wmp.Enabled = true;
            this.wmp.Location = new System.Drawing.Point(296, 177);
            this.wmp.Name = "wmp";
            this.wmp.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("wmp.OcxState")));
            this.wmp.Size = new System.Drawing.Size(272, 206);
            this.wmp.TabIndex = 5;
            this.wmp.MouseDownEvent += new AxWMPLib._WMPOCXEvents_MouseDownEventHandler(this.wmp_MouseDownEvent);
            this.wmp.MouseMoveEvent += new AxWMPLib._WMPOCXEvents_MouseMoveEventHandler(this.wmp_MouseMoveEvent);
            this.wmp.MouseUpEvent += new AxWMPLib._WMPOCXEvents_MouseUpEventHandler(this.wmp_MouseUpEvent);
            // 
            // GrabMe
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(768, 432);
            this.ControlBox = false;
            this.Controls.Add(this.wmp);
            this.Controls.Add(this.vlc);
            this.Controls.Add(this.pnlImage);
            this.Controls.Add(this.grabText);
            this.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 85);
            this.Name = "GrabMe";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "GrabMe";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GrabMe_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GrabMe_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GrabMe_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GrabMe_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GrabMe_MouseUp);
            this.Resize += new System.EventHandler(this.GrabMe_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.grabImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.x1)).EndInit();
            this.pnlImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vlc)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.wmp)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

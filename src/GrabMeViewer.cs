/*
 * Main control form of a multi-window viewer. It creates and positions four companion windows: the
 * content viewer, the button box, an invisible title bar and the album display. It keeps the
 * content window and button box magnetically attached to one side of itself. The constructor wires
 * the windows together with SetForm, loads config, snaps the windows into place and resets the
 * display. SetPosition caches this form's bounds and the offset to the content window; IsSticked
 * and MagnetToMain read that cache, so SetPosition has to run first. List items arrive in batches
 * through CommitPreparedItem, which drops a batch once its generation number is stale.
 */
using GrabMeViewer.Properties;
using System.Linq;
using LibVLCSharp.WinForms;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;
using WMPLib;

namespace GrabMeViewer
{
    public partial class GrabMeViewer : Form
    {
        /// <summary>
        /// Wide-character kernel32 import; SetLastError lets callers read the Win32 error code
        /// through Marshal.GetLastWin32Error after a failed call.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr CreateFileW(
            string lpFileName, uint dwDesiredAccess, uint dwShareMode,
            IntPtr lpSecurityAttributes, uint dwCreationDisposition,
            uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        /// <summary>
        /// Writes the final path of an open handle into the supplied StringBuilder, whose capacity
        /// is passed as cchFilePath; the return value is the length written, or the size needed
        /// when the buffer is too small.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint GetFinalPathNameByHandleW(
            IntPtr hFile, System.Text.StringBuilder lpszFilePath, uint cchFilePath, uint dwFlags);

        /// <summary>
        /// Releases a handle obtained from CreateFileW; each successful open needs exactly one
        /// matching close.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// Returns the id of the thread that created the window and writes the owning process id to
        /// processId.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint processId);

        /// <summary>
        /// NULL means nothing is loaded; YearText leaves the screen alone while this is Movie or
        /// Audio, and InitDisplay resets it to NULL.
        /// </summary>
        public FileType curFileType = FileType.NULL;
        public bool bYearText;
        public bool suppressPlayerChange;
        /// <summary>
        /// Stays true only while the constructor fills the monitor list, and is cleared in a
        /// finally block even if filling throws.
        /// </summary>
        private bool bRefreshingMonitors;
        private string userMonitorDevice;
        private bool isSourceSwitching;
        private bool displayNeedsReload;
        public int timeLimitCnt;
        public bool bTimeLimit;           
        public bool bListAdmin;
        public bool bSticked;       // storing whether grabme is attached or not

        bool quit = false;
        GrabMe sContent;            // sContent   : Container for viewing contents
        GrabMeButton sButton;       // sButton    : Button Box
        GrabMeTaskbar sTaskbar;     // sTask     : Invisible Title bar
        GrabMeSub sSub;             // sSub       : Music album display
        private MediaPlayerManager mediaPlayerManager;
        bool bMinimized;            // Minimized status
        // Initial Setting
        public bool bActivated = true;
        /// <summary>
        /// AppDomain BaseDirectory normally ends with a path separator, so "config" is appended
        /// directly; YearText then adds "\\yeartext.jpg".
        /// </summary>
        public string configDir = AppDomain.CurrentDomain.BaseDirectory + "config";
        ListViewItem heldDownItem;
        ImageList imageListLarge = new ImageList(); // Store Default Image
        ImageList imageListSmall = new ImageList(); // Store Small Image
        ImageList imageListPreview = new ImageList(); // Store Preview Image

        /// <summary>
        /// -1 means no content item is selected; InitDisplay returns both indexes to -1.
        /// </summary>
        public int curItemIndex = -1; // Selected Item Index
        public int curPreviewItemIndex = -1;
        // current content item index

        public ContentSide contentSide = ContentSide.Left; // Position of Grabme
        public bool bPreviewDisplay = false; // Preview status : When it's on, movies become stop
        bool bFrmMouseDown;
        bool bItemDrag;

        public int iSPU = -1; // VLC subtitle (SPU) track; -1 turns captions off
        private bool bDualModeWanted;
        private bool mediaFallbackNotified;
        public bool bWmpAvailable = true;
        public bool bVlcAvailable = true;

        /// <summary>
        /// Standard Win32 message ids. WndProc acts on NCHITTEST, NCLBUTTONDOWN, MOUSEACTIVATE and
        /// DISPLAYCHANGE, and passes every message on to the base handler after acting on it,
        /// except hit tests it answers itself.
        /// </summary>
        const int WM_NCLBUTTONDOWN = 0xA1;
        const int WM_NCLBUTTONUP = 0xA2;
        const int WM_SHOWWINDOW = 0x18;
        const int WM_MOUSEACTIVATE = 0x21;
        const int WM_ACTIVATE = 0x0006;
        const int WM_SETCURSOR = 0x0020;
        const int WM_CHILDACTIVATE = 0x0022;
        const int WM_WINDOWPOSCHANGING = 0x46;
        const int WM_WINDOWPOSCHANGED = 0x47;
        const int WM_NCACTIVATE = 0x86;
        const int WM_ACTIVATEAPP = 0x1C;
        const int WM_NCPAINT = 0x0085;
        const int WM_GETICON = 0x007F;
        const int WM_NCHITTEST = 0x84;
        const int WM_DISPLAYCHANGE = 0x007E;

        const int cOffset = 0;

        /// <summary>
        /// Hit-test band half-width: a point counts as on an edge when it lies within 16 pixels on
        /// either side of it, so the band is 32 pixels wide; for example, the left band covers
        /// client X from -16 to 16.
        /// </summary>
        const int cGrip = 16; // Grip size
        const int cGap = 4; // Grip gap

        [DebuggerStepThrough]
        protected override void WndProc(ref Message m)
        {
            // Answers border hit tests itself so the borderless form can still be resized. Corners
            // are tested before edges so a point in both wins the corner. Example with a 300x400
            // client area: point (295,395) has X>=284 and Y>=384, so it returns 17 (bottom-right).
            if (m.Msg == WM_NCHITTEST)
            {
                // LParam carries screen coordinates, with X in the low word and Y in the high
                // word; PointToClient converts them to client space, where points just outside the
                // form come out negative.
                var pt0 = new Point((int)m.LParam.ToInt64());
                var pt = this.PointToClient(pt0);
                            if (pt.X >= this.ClientSize.Width - cGrip && pt.Y >= this.ClientSize.Height - cGrip)
                {
                    // When the content window is attached on a side, the corners and edges on that
                    // side border it. Handing the message to the default handler gives no resize
                    // grip on this form there.
                    if (bSticked && (contentSide == ContentSide.Right
                        || contentSide == ContentSide.Bottom))
                    {
                        base.WndProc(ref m);
                        return; // corner is the content window's grip
                    }
                    m.Result = new IntPtr(17); // Bottom Right
                    return;
                }
                else if (pt.X >= this.ClientSize.Width - cGrip && pt.Y >= -cGrip && pt.Y <= cGrip)
                {
                    if (bSticked && (contentSide == ContentSide.Right
                        || contentSide == ContentSide.Top))
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    m.Result = new IntPtr(14); // Top Right
                    return;
                }
                else if (pt.X >= -cGrip && pt.X <= cGrip && pt.Y >= this.ClientSize.Height - cGrip)
                {
                    if (bSticked && (contentSide == ContentSide.Left
                        || contentSide == ContentSide.Bottom))
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    m.Result = new IntPtr(16); // Bottom Left
                    return;
                }
                else if (pt.X >= -cGrip && pt.X <= cGrip && pt.Y >= -cGrip && pt.Y <= cGrip)
                {
                    if (bSticked && (contentSide == ContentSide.Left
                        || contentSide == ContentSide.Top))
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    m.Result = new IntPtr(13); // Top Left
                    return;
                }
                else if (pt.X >= -cGrip && pt.X <= cGrip && (pt.Y > cGrip) && pt.Y < this.ClientSize.Height)
                {
                    if (bSticked && contentSide == ContentSide.Left)
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    m.Result = new IntPtr(10); // Left
                    return;
                }
                else if (pt.X >= this.ClientSize.Width - cGrip && pt.X <= this.ClientSize.Width + cGrip && (pt.Y > cGrip) && pt.Y < this.ClientSize.Height)
                {
                    if (bSticked && contentSide == ContentSide.Right)
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    m.Result = new IntPtr(11); // right
                    return;
                }
                else if ((pt.X > cGrip) && pt.X < this.ClientSize.Width && pt.Y >= -cGrip && pt.Y <= cGrip)
                {
                    if (bSticked && contentSide == ContentSide.Top)
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    m.Result = new IntPtr(12); // Top
                    return;
                }
                else if (pt.X >= cGrip && pt.X <= this.ClientSize.Width && pt.Y >= this.ClientSize.Height - cGrip)
                {
                    if (bSticked && contentSide == ContentSide.Bottom)
                    {
                        base.WndProc(ref m);
                        return;
                    }
                    m.Result = new IntPtr(15); // Bottom
                    return;
                }
            }
            else if (m.Msg == WM_NCLBUTTONDOWN)
            {
                // Clicking this form's border or caption area raises the companion windows
                // together with it.
                AllBringToFront();
            }
            else if (m.Msg == WM_MOUSEACTIVATE)
            {
                // SetPosition runs before the z-order change so the cached bounds and gaps match
                // where the window is when the user starts interacting with it.
                SetPosition();
                AllBringToFront();
            }
            else if (m.Msg == WM_DISPLAYCHANGE)
            {
                // Display configuration changed: refresh the monitor list.
                RefreshMonitors();
            }

            base.WndProc(ref m);
        }


        /// <summary>
        /// Raises the content window, button box, album display (only when visible) and then this
        /// form to the top of the z-order, without moving, resizing or activating any of them. This
        /// form is raised last so it ends up above its companions.
        /// </summary>
        public void AllBringToFront()
        {
            const uint SWP_NOSIZE = 0x0001;
            const uint SWP_NOMOVE = 0x0002;
            const uint SWP_NOACTIVATE = 0x0010;

            // Re-order on the next message-loop turn; guarded so a message posted
            // just before the form closes can't crash the process.
            try
            {
                // Both the handle check and the outer catch are needed: BeginInvoke throws without
                // a handle or on a disposed form, and the form can close between the check and the
                // call.
                if (!this.IsHandleCreated || this.IsDisposed) return;
                // Deferred with BeginInvoke so the reorder runs after the current message
                // finishes, not inside WndProc's handling of it.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        System.Threading.Thread.Sleep(1);
                        // Each companion is checked separately for null, missing handle and
                        // disposal, because the queued action can run after any of them has
                        // closed.
                        if (sContent != null && sContent.IsHandleCreated && !sContent.IsDisposed)
                        {
                            sContent.Show(); // ensure visible-but-unfocused
                            NativeMethods.SetWindowPos(sContent.Handle, NativeMethods.HWND_TOP,
                                0, 0, 0, 0,
                                SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
                        }
                        if (sButton != null && sButton.IsHandleCreated && !sButton.IsDisposed)
                        {
                            sButton.Show();
                            NativeMethods.SetWindowPos(sButton.Handle, NativeMethods.HWND_TOP,
                                0, 0, 0, 0,
                                SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
                        }
                        if (sSub != null && sSub.IsHandleCreated && !sSub.IsDisposed && sSub.Visible)
                        {
                            NativeMethods.SetWindowPos(sSub.Handle, NativeMethods.HWND_TOP,
                                0, 0, 0, 0,
                                SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
                        }
                        // Main form must be visible before SetWindowPos(HWND_TOP) — else the call is a no-op.
                        this.Show();
                        NativeMethods.SetWindowPos(this.Handle, NativeMethods.HWND_TOP,
                            0, 0, 0, 0,
                            SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
                    }
                    catch { /* tolerate disposed-mid-flight */ }
                }));
            }
            catch { /* BeginInvoke on disposed form throws; ignore */ }
        }





        /// <summary>
        /// Snapshots this form's bounds and recomputes bSticked and the offset to the content
        /// window along the shared edge. Example with content on the left: main Top 200, content
        /// Top 150 gives gapTop 50, and MagnetToMain later keeps the content 50 pixels higher.
        /// </summary>
        private void SetPosition()
        {
            // In dual mode the cache is left untouched, because MagnetToMain only moves the button
            // box in that mode and IsSticked returns true without reading the cache.
            if (chkDualMode.Checked)
            {
                return;
            }

            thisLeft = this.Left;
            thisRight = this.Right;
            thisTop = this.Top;
            thisBottom = this.Bottom;
            thisWidth = this.Width;
            thisHeight = this.Height;

            // IsSticked compares against the this* fields just assigned, so they must be refreshed
            // first.
            bSticked = IsSticked();

            // Both gaps reset to zero, so a detached window or a side with no match leaves no
            // stale offset.
            gapTop = 0;
            gapLeft = 0;

            if (bSticked)
            {
                if (contentSide == ContentSide.Left || contentSide == ContentSide.Right)
                {
                    gapTop = thisTop - sContent.Top;
                }
                else if (contentSide == ContentSide.Top || contentSide == ContentSide.Bottom)
                {
                    gapLeft = thisLeft - sContent.Left;
                }
            }
        }

        /// <summary>
        /// Hides both arrow images and then shows the one that points toward the current side,
        /// placed next to btnMagnet. Example: btnMagnet Left 100, Width 40 and imgHorizontal Width
        /// 20 give a centred Left of 100 + (40-20)/2 = 110.
        /// </summary>
        public void UpdateContentSideIndicators()
        {
            imgHorizontal.Visible = false;
            imgVertical.Visible = false;

            switch (contentSide)
            {
                // Default shows no arrow; both images stay hidden.
                case ContentSide.Default:
                    break;
                case ContentSide.Top:
                    imgHorizontal.Visible = true;
                    imgHorizontal.Top = btnMagnet.Top - imgHorizontal.Height;
                    imgHorizontal.Left = btnMagnet.Left + (btnMagnet.Width - imgHorizontal.Width) / 2;
                    break;
                case ContentSide.Right:
                    imgVertical.Visible = true;
                    imgVertical.Top = btnMagnet.Top + (btnMagnet.Height - imgVertical.Height) / 2;
                    imgVertical.Left = btnMagnet.Right;
                    break;
                case ContentSide.Bottom:
                    imgHorizontal.Visible = true;
                    imgHorizontal.Top = btnMagnet.Bottom;
                    imgHorizontal.Left = btnMagnet.Left + (btnMagnet.Width - imgHorizontal.Width) / 2;

                    break;
                case ContentSide.Left:
                    imgVertical.Visible = true;
                    imgVertical.Top = btnMagnet.Top + (btnMagnet.Height - imgVertical.Height) / 2;
                    imgVertical.Left = btnMagnet.Left - imgVertical.Width;
                    break;
            }
        }

        public int sButtonHeight = 60;

        /// <summary>
        /// Bounds of this form as of the last SetPosition call, plus the gap along the attached
        /// edge that MagnetToMain preserves.
        /// </summary>
        int thisLeft, thisRight, thisTop, thisBottom, thisHeight, thisWidth,
            gapTop, gapLeft;

        int debugCnt = 0;
        int x = 0;
        int y = 0;

        public string msgError;
        public string msgErrorTitle;
        public string msgInformationTitle;
        public string msgPPTInformation;
        public string msgJwpubInformation;
        public string msgFileError;
        public string msgConfirmTitle;
        public string msgExclamationTitle;
        public string msgCheckItems;
        public string msgDeleteItems;
        public string msgDeleteFiles;
        public string msgCheckFiles;
        public string msgRestore;
        public string msgQuit;
        public string msgClear;
        public string msgAddItems;
        public string msgActivationKey;
        public string msgActivated;
        public string msgClosingMessage;
        public string msgActivationInput;
        public string msgUpToDate;
        public string msgUpdateConfirm;
        public string msgUpdated;
        public string msgLoading;

        // Add pipeline state
        private bool isInitialized;
        private bool isPipelineRunning;
        private CancellationTokenSource pipelineCts;
        /// <summary>
        /// Generation counters: CommitPreparedItem drops an item whose batch generation no longer
        /// matches the current value for its list.
        /// </summary>
        private int contentGen;
        private int previewGen;
        private bool pendingRefresh;
        private bool closeAfterPipeline;
        private bool forceClose;
        private int[] activePptPidHolder;
        private Bitmap errorPlaceholderMaster;
        /// <summary>
        /// The L suffix keeps the product in long arithmetic; 4*1024*1024*1024 = 4,294,967,296
        /// would overflow int, whose maximum is 2,147,483,647.
        /// </summary>
        private const long JwpubExtractBudget = 4L * 1024 * 1024 * 1024; // 4 GiB
        private const int JwpubMaxExtractedFiles = 2000;

        private string pendingStartupNotice;
        private bool startupNoticesShown;

        /// <summary>
        /// Fills the user-facing message and title strings; they stay null until the constructor
        /// calls this. The version messages carry a {0} placeholder meant for a formatting call.
        /// </summary>
        private void SetMessage()
        {
            msgErrorTitle = "Error";
            msgConfirmTitle = "Confirm";
            msgInformationTitle = "Information";
            msgExclamationTitle = "Exclamation";

            msgError = "An Error Occurred!";
            msgPPTInformation =
                "PPT file images are SNAPSHOT IMAGES.\n" +
                "If original PPT file has been CHANGED,\n" +
                "Please RELOAD PPT file.";

            msgJwpubInformation =
                "JW package items point at files EXTRACTED\n" +
                "into a folder next to the package.\n" +
                "If that folder is deleted or moved,\n" +
                "this saved list cannot restore them.";
            msgFileError = "File does not exist!";
            msgCheckItems = "Please CHECK items to be deleted.";
            msgDeleteItems = "Do you want to DELETE checked items?";
            msgDeleteFiles = "Do you want to DELETE checked items?";
            msgCheckFiles = "Please CHECK files to be deleted.";
            msgRestore = "Do you want to RESTORE?\nIt will CLEAR contents below!";
            msgQuit = "Do you want to QUIT?";
            msgClear = "Do you want to CLEAR ALL?";
            msgAddItems = "Please ADD items first.";
            msgActivationKey = "Please INPUT correct Activation Key.";
            msgActivated = "Activated!";
            msgClosingMessage = "It will close in 10 minutes under NOT Activated!";
            msgActivationInput = "Please INPUT the Activation Key.";
            msgUpToDate = "This is the LATEST version ({0}).";
            msgUpdateConfirm = "Version {0} is available.\nDo you want to UPDATE now?";
            msgUpdated = "Updated to version {0}.\nPlease RESTART the program.";
            msgLoading = "Loading is in progress. Please try again after it finishes.";
        }

        /// <summary>
        /// Order matters here. The WMP check precedes content window creation so DisableWmp can
        /// apply. The windows are made visible and positioned before SetForm links them. Config
        /// loads before StickToMain(true) snaps and resets the display. isInitialized is set last.
        /// </summary>
        public GrabMeViewer()
        {
            InitializeComponent();
            KeyPreview = true;

            ResizeEnd += new EventHandler(GrabMeViewer_ResizeEnd);

            // Falls back from the primary screen to the first listed screen, then to the system
            // working area, so a missing primary screen still gives a rectangle to centre on.
            var monitor0 = (Screen.PrimaryScreen ?? Screen.AllScreens.FirstOrDefault())?.WorkingArea ?? SystemInformation.WorkingArea;

            WindowState = FormWindowState.Normal;
            StartPosition = FormStartPosition.Manual;

            bWmpAvailable = IsWmpOcxRegistered();

            sContent = new GrabMe();
            sButton = new GrabMeButton();
            sTaskbar = new GrabMeTaskbar();
            sSub = new GrabMeSub();

            mediaPlayerManager = new MediaPlayerManager(sContent, this);

            if (!bWmpAvailable)
            {
                sContent.DisableWmp();
            }

            try
            {
                // A failure showing the content window is logged and rethrown, so construction
                // aborts instead of continuing without a viewer.
                sContent.Visible = true;
            }
            catch (Exception ex)
            {
                CrashLog.Write("Content window creation failed (WMP OCX?)", ex);
                throw;
            }
            sButton.Visible = true;
            Visible = true;
            sTaskbar.Visible = true;

            Top = (monitor0.Height - Height) / 2;
            // Adding the content width centres the content-plus-main pair when the content sits to
            // the left. Example: screen 1920, main 400, content 800 gives Left 1160, content at
            // 360, pair spanning 360 to 1560, which is centred.
            Left = (monitor0.Width - Width + sContent.Width) / 2;

            // Set childs
            sContent.SetForm(sButton, this);
            sButton.SetForm(sContent, this);
            sTaskbar.SetForm(sContent, sButton, this);
            sSub.SetForm(sContent, this);

            // Dual mode needs a second screen, so the checkbox is enabled only when more than one
            // screen is present.
            if (Screen.AllScreens.Count() > 1)
            {
                chkDualMode.Enabled = true;
            }
            else
            {
                chkDualMode.Enabled = false;
            }

            // Configfile
            GetConfigFile();
            // With bInit true this fits the content window, snaps it to this form and runs
            // InitDisplay.
            StickToMain(true);

            // Display Saved Item
            ListFileIntoSavedList();

            // Viewer Size
            cmbViewerSize.SelectedIndex = 1; //Size 100%
            cmbPlayer.SelectedIndex = 0; // VLC

            // imageList images' size
            imageListLarge.ImageSize = new Size(155, 85);
            imageListLarge.TransparentColor = Color.Transparent;
            imageListLarge.ColorDepth = ColorDepth.Depth32Bit;

            imageListPreview.ImageSize = new Size(78, 43);
            imageListPreview.TransparentColor = Color.Transparent;
            imageListPreview.ColorDepth = ColorDepth.Depth32Bit;

            contentList.LargeImageList = imageListLarge;
            contentList.View = View.LargeIcon;
            contentList.AutoArrange = false;
            contentList.Sorting = SortOrder.None;
            previewList.LargeImageList = imageListPreview;
            previewList.View = View.LargeIcon;
            // Mono's ImageList copies an added image only once its handle exists, and the lists
            // dispose each thumbnail right after adding it.
            IntPtr largeHandle = imageListLarge.Handle;
            IntPtr previewHandle = imageListPreview.Handle;

            commonImage.TransparentColor = Color.Transparent;
            commonImage.ColorDepth = ColorDepth.Depth16Bit;

            DropFilesHere.Left = contentList.Left + (contentList.Width - DropFilesHere.Width) / 2;
            DropFilesHere.Top = contentList.Top + (contentList.Height - DropFilesHere.Height) / 2;
            DropFilesHere.BringToFront();

            // The flag brackets the monitor list population; the finally block clears it even when
            // population throws.
            bRefreshingMonitors = true;
            try { PopulateMonitorsWithDetails(); }
            finally { bRefreshingMonitors = false; }

            SetMessage();
            SetBtnToolTip();
            SetContentSide();
            SetPosition();
            YearText();

            // Set only after every window is shown and positioned.
            sTaskbar.bLoaded = true; // Initialize after displaying entire grabme
            isInitialized = true;
        }

        private void SetBtnToolTip()
        {
            BtnToolTip.SetToolTip(btnLoad, "RESTORE Contents Of The Preview");
            BtnToolTip.SetToolTip(btnClosePreview, "CLOSE The Preview");
            BtnToolTip.SetToolTip(btnSave, "SAVE Contents Into File");
            BtnToolTip.SetToolTip(btnFileOpen, "OPEN Files");
            BtnToolTip.SetToolTip(btnDeleteItem, "DELETE Checked Items");
            BtnToolTip.SetToolTip(btnDeleteFile, "DELETE Checked Files");
            BtnToolTip.SetToolTip(btnCleanse, "CLEAR ALL Items");
            BtnToolTip.SetToolTip(btnText, "SHOW Textbox");
            BtnToolTip.SetToolTip(btnCheckAllItem, "CHECK/UNCHECK ALL Items");
            BtnToolTip.SetToolTip(btnCheckAllFile, "CHECK/UNCHECK ALL Files");
            BtnToolTip.SetToolTip(DropFilesHere, "Drop Files Here - Image/Movie/Audio/PPT/PDF/JW Library(.jwpub/.jwlplaylist)");
        }

        // Init Display Without Reloading Contents
        public void InitDisplay()
        {
            // Resets selection and file type without touching list contents. Clearing curFileType
            // lets the YearText call below show the year image again.
            curItemIndex = -1;
            curPreviewItemIndex = -1;
            curFileType = FileType.NULL;

            sContent.CleanupPDF();

            // Adjust viewer
            sContent.pnlImage.Visible = false;

            cmbPlayer.Enabled = true;
            // The player is initialized on the content window's video surface and then cleaned up,
            // leaving it idle.
            mediaPlayerManager.InitializePlayer(sContent.vp);
            mediaPlayerManager.CleanupPlayers();

            sContent.grabText.Text = "";
            sContent.grabText.Visible = false;

            sButton.ResetTrackStatus(false);

            YearText();
            UpdateSubViewer();
        }

        /// <summary>
        /// bInit fits the content window (except in dual mode), snaps it and resets the display.
        /// Without bInit it only re-snaps, and only when attached or in dual mode.
        /// </summary>
        public void StickToMain(bool bInit)
        {
            if (bInit)
            {
                if (!chkDualMode.Checked)
                {
                    sContent.FitToContent(true);
                }
            }

            if (bSticked || bInit || chkDualMode.Checked)
            {
                MagnetToMain();
            }

            if (bInit)
            {
                InitDisplay();
            }
        }

        /// <summary>
        /// Shows the configured year image when bYearText is set, unless a movie or audio file is
        /// current so playback is not replaced. A missing image file returns after the track status
        /// reset and before anything is shown.
        /// </summary>
        public void YearText()
        {
            if (curFileType == FileType.Movie || curFileType == FileType.Audio)
            {
                return;
            }
            if (bYearText)
            {
                sButton.ResetTrackStatus(false);
                var yearPath = configDir + "\\yeartext.jpg";
                if (!System.IO.File.Exists(yearPath)) return; // branding asset optional
                curFileType = FileType.Image;
                sButton.PlayingStatus.Text = yearPath;
                sButton.PlayingStatus.Visible = true;
                sContent.FitToContent(true);
                sContent.pnlImage.Visible = true;
                sContent.pnlImage.BringToFront();
                // Load failures are swallowed, leaving whatever image was displayed before.
                try
                {
                    // Dispose the previous bitmap so repeated YearText calls
                    // don't leak GDI handles / memory.
                    ReplaceGrabImage(GetBitmap(yearPath,
                        sContent.grabImage.Width, sContent.grabImage.Height, false));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// The new image is assigned before the old one is disposed, so the control never holds a
        /// disposed image. ReferenceEquals stops the image that was just set from being disposed
        /// when the same object is passed again. Passing null clears the picture.
        /// </summary>
        private void ReplaceGrabImage(Image newImage)
        {
            var oldImage = sContent.grabImage.Image;
            sContent.grabImage.Image = newImage;
            if (oldImage != null && !ReferenceEquals(oldImage, newImage))
            {
                oldImage.Dispose();
            }
        }

        /// <summary>
        /// Moves the content window against the edge given by contentSide and puts the button box
        /// directly beneath it, then marks the windows as attached. On the shared axis, a window
        /// that was already attached keeps its offset via gapTop or gapLeft, while a newly attached
        /// one is aligned flush. A Default side moves nothing and leaves bSticked unchanged.
        /// </summary>
        private void MagnetToMain()
        {
            if (sContent == null || sButton == null)
            {
                return;
            }

            // In dual mode the content window stays where it is, and only the button box is
            // resized and parked under this form.
            if (chkDualMode.Checked)
            {
                sButton.Width = this.Width;
                sButton.Top = this.Bottom;
                sButton.Left = this.Left;
                bSticked = true;
                return;
            }

            if (contentSide == ContentSide.Left)
            {
                if (!bSticked)
                {
                    sContent.Top = this.Top;
                }
                else if (sContent.Top != this.Top)
                {
                    sContent.Top = this.Top - gapTop;
                }
                if (sContent.Left != this.Left - sContent.Width)
                {
                    sContent.Left = this.Left - sContent.Width;
                }
                if (sButton.Left != sContent.Left)
                {
                    sButton.Left = sContent.Left;
                }
                if (sButton.Top != sContent.Bottom)
                {
                    sButton.Top = sContent.Bottom;
                }
                bSticked = true;
            }
            else if (contentSide == ContentSide.Top)
            {
                // Leaves room for the button box between content and main. Example: main Top 600,
                // content Height 400, button Height 60 gives content Top 140 and button Top 540,
                // so the button box bottom meets the main form's top edge.
                if (sContent.Top != this.Top - sContent.Height - sButton.Height)
                {
                    sContent.Top = this.Top - sContent.Height - sButton.Height;
                }
                if (!bSticked)
                {
                    sContent.Left = this.Left;
                }
                else if (sContent.Left != this.Left)
                {
                    sContent.Left = this.Left - gapLeft;
                }
                if (sButton.Left != sContent.Left)
                {
                    sButton.Left = sContent.Left;
                }
                if (sButton.Top != sContent.Bottom)
                {
                    sButton.Top = sContent.Bottom;
                }
                bSticked = true;
            }
            else if (contentSide == ContentSide.Right)
            {
                if (!bSticked)
                {
                    sContent.Top = this.Top;
                }
                else if (sContent.Top != this.Top)
                {
                    sContent.Top = this.Top - gapTop;
                }
                if (sContent.Left != this.Right)
                {
                    sContent.Left = this.Right;
                }
                if (sButton.Left != sContent.Left)
                {
                    sButton.Left = sContent.Left;
                }
                if (sButton.Top != sContent.Bottom)
                {
                    sButton.Top = sContent.Bottom;
                }
                bSticked = true;
            }
            else if (contentSide == ContentSide.Bottom)
            {
                if (sContent.Top != this.Bottom)
                {
                    sContent.Top = this.Bottom;
                }
                if (!bSticked)
                {
                    sContent.Left = this.Left;
                }
                else if (sContent.Left != this.Left)
                {
                    sContent.Left = this.Left - gapLeft;
                }
                if (sButton.Left != sContent.Left)
                {
                    sButton.Left = sContent.Left;
                }
                if (sButton.Top != sContent.Bottom)
                {
                    sButton.Top = sContent.Bottom;
                }
                bSticked = true;
            }
        }

        /// <summary>
        /// Only the edge on the attached axis is compared, and it must match exactly. Example, left
        /// side: thisLeft 1160 and content Width 800 count as attached only when content.Left is
        /// 360, and a one-pixel drift reports false. The comparison uses the cached this* fields,
        /// so SetPosition must have refreshed them first.
        /// </summary>
        public bool IsSticked()
        {
            bSticked = false;

            if (chkDualMode.Checked)
            {
                bSticked = true;
                return bSticked;
            }

            // SetContentSide runs before contentSide is read.
            SetContentSide();

            if (contentSide == ContentSide.Left)
            {
                if (sContent.Left == thisLeft - sContent.Width)
                {
                    bSticked = true;
                }
            }
            else if (contentSide == ContentSide.Top)
            {
                if (sContent.Top == thisTop - sContent.Height - sButton.Height)
                {
                    bSticked = true;
                }
            }
            else if (contentSide == ContentSide.Right)
            {
                if (sContent.Left == thisRight)
                {
                    bSticked = true;
                }
            }
            else if (contentSide == ContentSide.Bottom)
            {
                if (sContent.Top == thisBottom)
                {
                    bSticked = true;
                }
            }

            return bSticked;
        }

        /// <summary>
        /// Adds one prepared thumbnail item to either the preview list or the content list. If the
        /// form is closing or the batch generation is stale, the item's image is disposed and the
        /// batch's token source is cancelled so the remaining items stop too. Cancelling an already
        /// disposed token source throws ObjectDisposedException, which is ignored.
        /// </summary>
        private void CommitPreparedItem(PreparedItem p, bool bPreview, int expectedGen, CancellationTokenSource batchCts)
        {
            // A stale batch or a closing form drops the item and stops the rest of the batch.
            if (this.IsDisposed || this.Disposing || (bPreview ? previewGen : contentGen) != expectedGen)
            {
                p.Image?.Dispose();
                try
                {
                    batchCts?.Cancel();
                }
                catch (ObjectDisposedException)
                {
                }
                return;
            }

            var item = new ListViewItem(p.Text) { Tag = p.Tag };
            item.SubItems.Add(p.SubItem1);

            if (bPreview)
            {
                imageListPreview.Images.Add(p.Image);
                // The new image is appended, so its index is the list count minus one.
                item.ImageIndex = imageListPreview.Images.Count - 1;
                previewList.Items.Add(item);
            }
            else
            {
                int imageIndex = imageListLarge.Images.Count;
                imageListLarge.Images.Add(p.Image);
                item.ImageIndex = imageIndex;
                contentList.Items.Add(item);
            }

            // The image list keeps its own copy.
            p.Image?.Dispose();
        }

        /// <summary>
        /// Refuses when a pipeline or an update is already running. A caller that gets true must
        /// later call ReleasePipelineGate, or every later reservation fails.
        /// </summary>
        private bool TryReservePipelineGate()
        {
            if (isPipelineRunning || isUpdateInProgress)
            {
                return false;
            }
            isPipelineRunning = true;
            return true;
        }

        private void ReleasePipelineGate()
        {
            isPipelineRunning = false;
        }

        /// <summary>
        /// Control fields read by the constructor right after InitializeComponent, so they must
        /// exist by then.
        /// </summary>
        private IContainer components = null;
        private System.Windows.Forms.ListView savedList;
        private System.Windows.Forms.Button btnSave;
        private global::System.Windows.Forms.ImageList commonImage;
        private GroupBox grpContent;
        private GroupBox grpFile;
        private Button btnReload;
        private Button btnCheckAllFile;
        private Button btnDeleteFile;
        private PictureBox DropFilesHere;
        private Button btnText;
        private Button btnFileOpen;
        private Button btnDeleteItem;
        private Button btnCleanse;
        public Button btnMagnet;
        private Button btnCheckAllItem;
        private CheckBox chkPreview;
        private Button btnClosePreview;
        private Button btnLoad;
        private Panel grpPreview;
        private Label lblPreview;
        private ToolTip BtnToolTip;
        public PictureBox imgVertical;
        public PictureBox imgHorizontal;
        private CheckBox chkTopMost;
        private Panel pnlTitlebar;
        private Label lblTitlebar;
        private Button btnMinimize;
        private Button btnCloseMain;
        private CheckBox chkDisplaySelectedItem;
        public ListView previewList;
        public ListView contentList;
        private PictureBox picDragItem;
        private Button btnURL;
        public CheckBox chkDualMode;
        private CheckBox chkCaption;
        public ComboBox cmbPlayer;
        public ComboBox cmbViewerSize;
        private ProgressBar progressBar;
        public ComboBox cmbMonitor;
        private TextBox txtMessage;
        private Button btnYear;
        private Button btnUpdate;

        // Update system
        private const string UpdateBaseUrl = "https://updates.example/files/update/";
        /// <summary>
        /// While true, TryReservePipelineGate refuses to start a new pipeline.
        /// </summary>
        public bool isUpdateInProgress;
        private ProgressBar updateProgressBar;
        private Timer closeWatchdogTimer;
        private Timer resizeDebounceTimer;
    }
}

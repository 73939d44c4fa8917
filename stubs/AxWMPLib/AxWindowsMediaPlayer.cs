// Stand-in for the Windows Media Player ActiveX control (AxWMPLib), a Windows-only player engine
// that cannot run here. A plain control that keeps the player's state only (WMPLib.WmpPlayer)
// and shows nothing. Only the members the viewer calls.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        private readonly WmpPlayer player = new WmpPlayer();
        private string url = "";

        public event _WMPOCXEvents_MouseDownEventHandler MouseDownEvent;
        public event _WMPOCXEvents_MouseMoveEventHandler MouseMoveEvent;
        public event _WMPOCXEvents_MouseUpEventHandler MouseUpEvent;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AxHost.State OcxState { get; set; }

        /// <summary>Setting a file loads it as the only playlist entry, ready to play.</summary>
        public string URL
        {
            get { return url; }
            set
            {
                url = value ?? "";
                // Setting a URL here only marks one playlist entry as ready at position 0 and
                // plays nothing. The real control, whose settings.autoStart is true by default,
                // starts playing the new media on its own.
                player.currentPlaylist.count = url.Length > 0 ? 1 : 0;
                player.Ctlcontrols.currentPosition = 0;
                player.playState = url.Length > 0 ? WMPPlayState.wmppsReady : WMPPlayState.wmppsUndefined;
            }
        }

        public WmpPlaylist currentPlaylist => player.currentPlaylist;
        public WmpMedia currentMedia => player.currentMedia;
        public WmpControls Ctlcontrols => player.Ctlcontrols;
        public WMPPlayState playState => player.playState;

        public void close()
        {
            URL = "";
        }

        public void BeginInit() { }

        public void EndInit() { }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            MouseDownEvent?.Invoke(this, new _WMPOCXEvents_MouseDownEvent(e.X, e.Y));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            MouseMoveEvent?.Invoke(this, new _WMPOCXEvents_MouseMoveEvent(e.X, e.Y));
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MouseUpEvent?.Invoke(this, new _WMPOCXEvents_MouseUpEvent(e.X, e.Y));
        }
    }

    public delegate void _WMPOCXEvents_MouseDownEventHandler(object sender, _WMPOCXEvents_MouseDownEvent e);
    public delegate void _WMPOCXEvents_MouseMoveEventHandler(object sender, _WMPOCXEvents_MouseMoveEvent e);
    public delegate void _WMPOCXEvents_MouseUpEventHandler(object sender, _WMPOCXEvents_MouseUpEvent e);

    public class _WMPOCXEvents_MouseDownEvent
    {
        public int fX;
        public int fY;

        public _WMPOCXEvents_MouseDownEvent(int x, int y) { fX = x; fY = y; }
    }

    public class _WMPOCXEvents_MouseMoveEvent
    {
        public int fX;
        public int fY;

        public _WMPOCXEvents_MouseMoveEvent(int x, int y) { fX = x; fY = y; }
    }

    public class _WMPOCXEvents_MouseUpEvent
    {
        public int fX;
        public int fY;

        public _WMPOCXEvents_MouseUpEvent(int x, int y) { fX = x; fY = y; }
    }
}

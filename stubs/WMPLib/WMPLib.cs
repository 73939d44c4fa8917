// Stand-in for the Windows Media Player type library (WMPLib), a Windows-only player engine that
// cannot run here. It keeps the player's state only and plays nothing. Only the called members.
namespace WMPLib
{
    public enum WMPPlayState
    {
        wmppsUndefined = 0,
        wmppsStopped = 1,
        wmppsPaused = 2,
        wmppsPlaying = 3,
        wmppsScanForward = 4,
        wmppsScanReverse = 5,
        wmppsBuffering = 6,
        wmppsWaiting = 7,
        wmppsMediaEnded = 8,
        wmppsTransitioning = 9,
        wmppsReady = 10,
        wmppsReconnecting = 11,
        wmppsLast = 12
    }

    public class WmpPlaylist
    {
        public int count { get; internal set; }

        public void clear()
        {
            count = 0;
        }
    }

    public class WmpMedia
    {
        public double duration { get; internal set; }

        public string durationString
        {
            get { return System.TimeSpan.FromSeconds((int)duration).ToString(@"mm\:ss"); }
        }
    }

    public class WmpControls
    {
        private readonly WmpPlayer owner;

        internal WmpControls(WmpPlayer owner)
        {
            this.owner = owner;
        }

        public double currentPosition { get; set; }

        public string currentPositionString
        {
            get { return System.TimeSpan.FromSeconds((int)currentPosition).ToString(@"mm\:ss"); }
        }

        public WmpMedia currentItem
        {
            get { return owner.currentMedia; }
        }

        /// <summary>
        /// Play here only switches the state to playing, and only when the playlist has an entry.
        /// currentPosition never moves forward on its own, whereas the real player's position
        /// advances as the media plays.
        /// </summary>
        public void play()
        {
            if (owner.currentPlaylist.count > 0) owner.playState = WMPPlayState.wmppsPlaying;
        }

        public void pause()
        {
            if (owner.playState == WMPPlayState.wmppsPlaying) owner.playState = WMPPlayState.wmppsPaused;
        }

        public void stop()
        {
            currentPosition = 0;
            if (owner.currentPlaylist.count > 0) owner.playState = WMPPlayState.wmppsStopped;
        }
    }

    /// <summary>The state the stand-in keeps for one player control.</summary>
    public class WmpPlayer
    {
        public WmpPlayer()
        {
            Ctlcontrols = new WmpControls(this);
        }

        public WmpPlaylist currentPlaylist { get; } = new WmpPlaylist();
        public WmpMedia currentMedia { get; } = new WmpMedia();
        public WmpControls Ctlcontrols { get; }
        public WMPPlayState playState { get; internal set; }
    }
}

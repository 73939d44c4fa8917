using System;

namespace GrabMeViewer
{
    /// <summary>
    /// Snaps the content window to the panel while the user drags it: near an edge it becomes
    /// flush with that edge and docked there, anywhere else it is free.
    /// </summary>
    public class WindowPositionManager
    {
        private const int SnapDistance = 20;

        private readonly GrabMeViewer _main;

        public WindowPositionManager(GrabMeViewer grabMeViewer)
        {
            _main = grabMeViewer;
        }

        public void UpdateContentPosition(GrabMe content, GrabMeButton button)
        {
            // In dual mode the content window lives on its own monitor.
            if (_main == null || _main.chkDualMode.Checked) return;

            int groupHeight = content.Height + (button != null ? button.Height : 0);
            bool overlapsVertically = content.Top < _main.Bottom && content.Top + groupHeight > _main.Top;
            bool overlapsHorizontally = content.Left < _main.Right && content.Right > _main.Left;

            ContentSide side = ContentSide.NULL;
            if (overlapsVertically && Math.Abs(content.Right - _main.Left) <= SnapDistance)
            {
                content.Left = _main.Left - content.Width;
                side = ContentSide.Left;
            }
            else if (overlapsVertically && Math.Abs(content.Left - _main.Right) <= SnapDistance)
            {
                content.Left = _main.Right;
                side = ContentSide.Right;
            }
            else if (overlapsHorizontally && Math.Abs(content.Top + groupHeight - _main.Top) <= SnapDistance)
            {
                content.Top = _main.Top - groupHeight;
                side = ContentSide.Top;
            }
            else if (overlapsHorizontally && Math.Abs(content.Top - _main.Bottom) <= SnapDistance)
            {
                content.Top = _main.Bottom;
                side = ContentSide.Bottom;
            }

            if (side == ContentSide.NULL)
            {
                _main.bSticked = false;
                return;
            }

            _main.contentSide = side;
            _main.bSticked = true;
            _main.UpdateContentSideIndicators();
        }
    }
}

namespace GrabMeViewer
{
    /// <summary>
    /// Side of the panel the content window is docked on. NULL while the content is dragged by
    /// hand; Default in dual mode, where it is on its own monitor.
    /// </summary>
    public enum ContentSide
    {
        NULL,
        Default,
        Left,
        Top,
        Right,
        Bottom
    }
}

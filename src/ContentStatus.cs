namespace GrabMeViewer
{
    /// <summary>Requests the button bar makes of the main form's content list.</summary>
    public enum ContentStatus
    {
        Stop,
        Backward,
        Forward
    }
}

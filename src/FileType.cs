namespace GrabMeViewer
{
    /// <summary>Kind of the item on screen; NULL means nothing is shown.</summary>
    public enum FileType
    {
        NULL,
        Image,
        Movie,
        Audio,
        PDF
    }
}

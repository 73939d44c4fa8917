using System.Drawing;

namespace GrabMeViewer
{
    /// <summary>
    /// One list item made by the add pipeline on a worker thread and committed on the UI thread.
    /// Tag is the path of the file shown; SubItem1 the file it came from (the PowerPoint file or
    /// JW package, else the same path); Image the thumbnail, owned until committed.
    /// </summary>
    public class PreparedItem
    {
        public string Text;
        public string Tag;
        public string SubItem1;
        public Image Image;
    }
}

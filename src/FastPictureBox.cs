using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace GrabMeViewer
{
    /// <summary>
    /// A PictureBox that paints with cheap interpolation while FastPaint is set, so panning and
    /// zoom glides stay smooth, and with high quality otherwise.
    /// </summary>
    public class FastPictureBox : PictureBox
    {
        private bool fastPaint;

        public bool FastPaint
        {
            get { return fastPaint; }
            set
            {
                if (fastPaint == value) return;
                fastPaint = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            pe.Graphics.InterpolationMode = fastPaint ? InterpolationMode.NearestNeighbor : InterpolationMode.HighQualityBicubic;
            pe.Graphics.PixelOffsetMode = fastPaint ? PixelOffsetMode.HighSpeed : PixelOffsetMode.HighQuality;
            base.OnPaint(pe);
        }
    }
}

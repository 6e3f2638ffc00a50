// Stand-in for the GdViewer 4 ActiveX document/image viewer (AxGdViewer4): a plain control showing one image (not the vendor's code).
using System.Drawing;
using System.Windows.Forms;

namespace AxGdViewer4
{
    /// <summary>
    /// Viewer control; the stand-in shows the image it holds, stretched to its size, and
    /// CloseImage empties it.
    /// </summary>
    public class AxGdViewer : Control
    {
        private Image image;

        public AxGdViewer()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
        }

        public void CloseImage()
        {
            if (image != null)
            {
                image.Dispose();
                image = null;
            }
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (image != null)
            {
                e.Graphics.DrawImage(image, this.ClientRectangle);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CloseImage();
            }
            base.Dispose(disposing);
        }
    }
}

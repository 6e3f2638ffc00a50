// Stand-in for the Shockwave Flash ActiveX player (AxShockwaveFlashObjects): a plain control that keeps the loaded movie path and plays nothing (not the vendor's code).
using System.Drawing;
using System.Windows.Forms;

namespace AxShockwaveFlashObjects
{
    /// <summary>
    /// Flash player control. The stand-in records the movie loaded into each layer (only layer 0
    /// is shown) and whether it is playing; it renders the movie's file name.
    /// </summary>
    public class AxShockwaveFlash : Control
    {
        private string movie = "";
        private bool playing = false;

        public AxShockwaveFlash()
        {
            this.BackColor = Color.Black;
            this.ForeColor = Color.White;
        }

        public string Movie
        {
            get { return movie; }
        }

        public bool Playing
        {
            get { return playing; }
        }

        public void LoadMovie(int layer, string url)
        {
            if (layer == 0)
            {
                movie = url ?? "";
                playing = movie.Length > 0;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Stops playback and goes back to the start of the movie.
        /// </summary>
        public void Stop()
        {
            playing = false;
            this.Invalidate();
        }

        /// <summary>
        /// Pauses playback; the movie stays loaded.
        /// </summary>
        public void StopPlay()
        {
            playing = false;
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (movie.Length > 0)
            {
                TextRenderer.DrawText(e.Graphics, System.IO.Path.GetFileName(movie), this.Font, this.ClientRectangle, this.ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
            }
        }
    }
}

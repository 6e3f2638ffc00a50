// Stand-in for the Vlc.DotNet WinForms player control (Vlc.DotNet.Forms): a plain control showing what its manager plays (not the vendor's code).
using System;
using System.Drawing;
using System.Windows.Forms;
using Vlc.DotNet.Core;

namespace Vlc.DotNet.Forms
{
    /// <summary>
    /// Player surface. The stand-in renders no video: it paints its background and the name of
    /// the medium its manager is playing.
    /// </summary>
    public class VlcControl : Control
    {
        private VlcManager manager = new VlcManager();

        public VlcControl()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            this.BackColor = Color.Black;
            this.ForeColor = Color.White;
            manager.StateChanged += new EventHandler(manager_StateChanged);
        }

        public VlcManager Manager
        {
            get { return manager; }
        }

        private void manager_StateChanged(object sender, EventArgs e)
        {
            if (this.IsHandleCreated && this.InvokeRequired)
                this.BeginInvoke(new MethodInvoker(this.Invalidate));
            else
                this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (manager.CurrentMedia == null)
                return;
            string text = manager.CurrentMedia.Name;
            if (manager.IsPaused)
                text += " (paused)";
            TextRenderer.DrawText(e.Graphics, text, this.Font, this.ClientRectangle, this.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak | TextFormatFlags.EndEllipsis);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                manager.StateChanged -= new EventHandler(manager_StateChanged);
                manager.Stop();
            }
            base.Dispose(disposing);
        }
    }
}

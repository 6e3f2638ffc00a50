// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// Renders into a back buffer bitmap the size of the render window; Present copies it onto the
    /// window. With PresentInterval.One, Present waits one 60 Hz frame like a vertical sync.
    /// </summary>
    public class Device : IDisposable
    {
        private const int FrameMilliseconds = 16;

        private Control renderWindow;
        private PresentParameters presentParameters;
        private Bitmap backBuffer;
        private Graphics sceneGraphics;
        private bool disposed = false;

        public event EventHandler DeviceReset;

        public Device(int adapter, DeviceType deviceType, Control renderWindow, CreateFlags behaviorFlags, PresentParameters presentationParameters)
        {
            if (renderWindow == null || presentationParameters == null)
            {
                throw new InvalidCallException("A render window and present parameters are needed.");
            }
            this.renderWindow = renderWindow;
            this.presentParameters = presentationParameters;
            this.CreateBackBuffer();
            this.renderWindow.Resize += new EventHandler(RenderWindow_Resize);
        }

        /// <summary>
        /// A new window size needs a new back buffer; listeners rebuild their resources through
        /// DeviceReset.
        /// </summary>
        private void RenderWindow_Resize(object sender, EventArgs e)
        {
            lock (this)
            {
                if (disposed || sceneGraphics != null)
                {
                    return;
                }
                this.CreateBackBuffer();
            }
            if (DeviceReset != null)
            {
                DeviceReset(this, EventArgs.Empty);
            }
        }

        private void CreateBackBuffer()
        {
            Size size = renderWindow.ClientSize;
            if (backBuffer != null)
            {
                backBuffer.Dispose();
            }
            backBuffer = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        }

        /// <summary>
        /// The drawing surface of the open scene, used by sprites and fonts.
        /// </summary>
        internal Graphics SceneGraphics
        {
            get
            {
                if (sceneGraphics == null)
                {
                    throw new InvalidCallException("No scene has been begun.");
                }
                return sceneGraphics;
            }
        }

        public void BeginScene()
        {
            lock (this)
            {
                if (disposed || sceneGraphics != null)
                {
                    throw new InvalidCallException("BeginScene called twice or on a disposed device.");
                }
                sceneGraphics = Graphics.FromImage(backBuffer);
                sceneGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            }
        }

        public void Clear(ClearFlags flags, Color color, float zdepth, int stencil)
        {
            lock (this)
            {
                if (disposed)
                {
                    throw new InvalidCallException("The device is disposed.");
                }
                if ((flags & ClearFlags.Target) == ClearFlags.Target)
                {
                    if (sceneGraphics != null)
                    {
                        sceneGraphics.Clear(color);
                    }
                    else
                    {
                        using (Graphics g = Graphics.FromImage(backBuffer))
                        {
                            g.Clear(color);
                        }
                    }
                }
            }
        }

        public void EndScene()
        {
            lock (this)
            {
                if (sceneGraphics == null)
                {
                    throw new InvalidCallException("EndScene without BeginScene.");
                }
                sceneGraphics.Dispose();
                sceneGraphics = null;
            }
        }

        /// <summary>
        /// Copies the back buffer onto the render window. A window without a handle or already
        /// disposed is an invalid call.
        /// </summary>
        public void Present()
        {
            lock (this)
            {
                if (disposed || renderWindow.IsDisposed || !renderWindow.IsHandleCreated)
                {
                    throw new InvalidCallException("The render window is not available.");
                }
                using (Graphics g = renderWindow.CreateGraphics())
                {
                    g.DrawImageUnscaled(backBuffer, 0, 0);
                }
            }
            if (presentParameters.PresentationInterval == PresentInterval.One || presentParameters.PresentationInterval == PresentInterval.Default)
            {
                Thread.Sleep(FrameMilliseconds);
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                if (disposed)
                {
                    return;
                }
                disposed = true;
                try
                {
                    renderWindow.Resize -= new EventHandler(RenderWindow_Resize);
                }
                catch { }
                if (sceneGraphics != null)
                {
                    sceneGraphics.Dispose();
                    sceneGraphics = null;
                }
                if (backBuffer != null)
                {
                    backBuffer.Dispose();
                    backBuffer = null;
                }
            }
        }
    }
}

// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
using System;
using System.Drawing;

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// Draws textures and text into the open scene of its device, between Begin and End.
    /// </summary>
    public class Sprite : IDisposable
    {
        private Device device;
        private bool begun = false;

        public Sprite(Device device)
        {
            if (device == null)
            {
                throw new InvalidCallException("A device is needed.");
            }
            this.device = device;
        }

        internal Device Device
        {
            get { return device; }
        }

        internal bool Begun
        {
            get { return begun; }
        }

        public void Begin(SpriteFlags flags)
        {
            if (begun)
            {
                throw new InvalidCallException("Begin called twice.");
            }
            begun = true;
        }

        /// <summary>
        /// Draws the texture with its center point placed at position.
        /// </summary>
        public void Draw(Texture srcTexture, Vector3 center, Vector3 position, int color)
        {
            if (!begun || srcTexture == null || srcTexture.Bitmap == null)
            {
                throw new InvalidCallException("Draw outside Begin/End or without a texture.");
            }
            lock (srcTexture)
            {
                device.SceneGraphics.DrawImage(srcTexture.Bitmap, position.X - center.X, position.Y - center.Y, srcTexture.Bitmap.Width, srcTexture.Bitmap.Height);
            }
        }

        public void End()
        {
            if (!begun)
            {
                throw new InvalidCallException("End without Begin.");
            }
            begun = false;
        }

        public void Dispose()
        {
            begun = false;
            device = null;
        }
    }
}

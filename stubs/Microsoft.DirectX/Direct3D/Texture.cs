// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// A 32-bit ARGB image; LockRectangle gives direct access to its pixels (one level only).
    /// </summary>
    public class Texture : IDisposable
    {
        private Bitmap bitmap;
        private BitmapData lockedData;

        public Texture(Device device, int width, int height, int numLevels, Usage usage, Format format, Pool pool)
        {
            if (device == null || width <= 0 || height <= 0)
            {
                throw new InvalidCallException("A device and a positive size are needed.");
            }
            bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        }

        internal Bitmap Bitmap
        {
            get { return bitmap; }
        }

        /// <summary>
        /// pitch receives the length of one row in bytes.
        /// </summary>
        public GraphicsStream LockRectangle(int level, LockFlags flags, out int pitch)
        {
            lock (this)
            {
                if (bitmap == null || lockedData != null || level != 0)
                {
                    throw new InvalidCallException("The texture cannot be locked.");
                }
                ImageLockMode mode = ((flags & LockFlags.ReadOnly) == LockFlags.ReadOnly) ? ImageLockMode.ReadOnly : ImageLockMode.ReadWrite;
                lockedData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), mode, PixelFormat.Format32bppArgb);
                pitch = lockedData.Stride;
                return new GraphicsStream(lockedData.Scan0);
            }
        }

        public void UnlockRectangle(int level)
        {
            lock (this)
            {
                if (lockedData == null)
                {
                    throw new InvalidCallException("The texture is not locked.");
                }
                bitmap.UnlockBits(lockedData);
                lockedData = null;
            }
        }

        public void Dispose()
        {
            lock (this)
            {
                if (bitmap != null)
                {
                    if (lockedData != null)
                    {
                        bitmap.UnlockBits(lockedData);
                        lockedData = null;
                    }
                    bitmap.Dispose();
                    bitmap = null;
                }
            }
        }
    }
}

// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
using System;
using System.Drawing;

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// Draws text with a GDI+ font into the scene of the sprite's device.
    /// </summary>
    public class Font : IDisposable
    {
        private System.Drawing.Font font;

        public Font(Device device, System.Drawing.Font font)
        {
            if (device == null || font == null)
            {
                throw new InvalidCallException("A device and a font are needed.");
            }
            this.font = (System.Drawing.Font)font.Clone();
        }

        /// <summary>
        /// Draws one line of text clipped to rect; the format picks the alignment inside it.
        /// </summary>
        public void DrawText(Sprite sprite, string text, Rectangle rect, DrawTextFormat format, Color color)
        {
            if (sprite == null || !sprite.Begun || font == null)
            {
                throw new InvalidCallException("DrawText needs a begun sprite.");
            }
            using (StringFormat stringFormat = new StringFormat(StringFormatFlags.NoWrap))
            {
                stringFormat.Alignment = StringAlignment.Near;
                if ((format & DrawTextFormat.Center) == DrawTextFormat.Center)
                {
                    stringFormat.Alignment = StringAlignment.Center;
                }
                else if ((format & DrawTextFormat.Right) == DrawTextFormat.Right)
                {
                    stringFormat.Alignment = StringAlignment.Far;
                }
                stringFormat.LineAlignment = StringAlignment.Near;
                if ((format & DrawTextFormat.VerticalCenter) == DrawTextFormat.VerticalCenter)
                {
                    stringFormat.LineAlignment = StringAlignment.Center;
                }
                else if ((format & DrawTextFormat.Bottom) == DrawTextFormat.Bottom)
                {
                    stringFormat.LineAlignment = StringAlignment.Far;
                }
                using (SolidBrush brush = new SolidBrush(color))
                {
                    sprite.Device.SceneGraphics.DrawString(text, font, brush, rect, stringFormat);
                }
            }
        }

        public void Dispose()
        {
            if (font != null)
            {
                font.Dispose();
                font = null;
            }
        }
    }
}

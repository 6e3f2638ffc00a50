/*
 * Takes raw bytes for remote objects and applies them to matching project objects. Image bytes
 * become a bitmap on a WFMediaNew, and text bytes become the text of a WFTextfield. Each object is
 * looked up by a one-byte remote index. Callers reach these methods through the public delegate
 * fields. The constructor binds only the text and image delegates to the private methods. Disposal
 * only records a flag.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using priberel.Controls.WF;

namespace priberel.Jukebox
{
    public class WingsPlatinumData : IDisposable
    {
        public delegate void SetImage(byte[] bytes, byte remote_index);
        public delegate void SetText(byte[] bytes, byte remote_index, byte msg_text_flag);
        public delegate void AddTimeline(byte remote_index, string name, double duration);
        public delegate void ClearTimelines();

        public SetImage SetImageDelegate;
        public SetText SetTextDelegate;
        public AddTimeline AddTimelineDelegate;
        public ClearTimelines ClearTimelinesDelegate;

        private bool disposed = false;

        /// <summary>
        /// Default class constructor
        /// </summary>
        public WingsPlatinumData()
        {
            // Inizializzazione dei metodi di callback del sistema di ricezioni dati between-threads
            this.SetTextDelegate = new SetText(this.SetTextMethod);
            this.SetImageDelegate = new SetImage(this.SetImageMethod);
        }
        /// <summary>
        /// Destructor
        /// </summary>
        ~WingsPlatinumData()
        {
            Dispose(false);
        }


        /// <summary>
        /// Does nothing when no WFMediaNew with that index exists in the project.
        /// </summary>
        void SetImageMethod(byte[] bytes, byte remote_index)
        {
            // The byte index is widened to int, so only objects numbered 0 to 255 can be reached.
            WFMediaNew v = Program.CurrentProject.FindObjectInProject((int)remote_index, true, SharedLibrary.Code.Properties.ObjectType.OtWFMedia) as WFMediaNew;

            if (v != null)
            {
                Image img = v.Image;
                // An array of zero or one byte clears the image instead of decoding it.
                if (bytes.Length > 1)
                {

                    using (MemoryStream ms = new MemoryStream(bytes))
                    {
                        try
                        {
                            using (Image img2 = new Bitmap(ms))
                            {
                                v.Image = img2;
                            }
                        }
                        catch
                        {
                            // Bytes that cannot be decoded as a bitmap clear the image rather than
                            // throwing.
                            v.Image = null;
                        }
                    }
                }
                else
                    v.Image = null;
            }
        }

        void SetTextMethod(byte[] bytes, byte remote_index, byte msg_text_flag)
        {
            WFTextfield v = Program.CurrentProject.FindObjectInProject((int)remote_index, true, 
                SharedLibrary.Code.Properties.ObjectType.OtWFEditableText) as WFTextfield;

            if (v != null)
            {
                if (bytes.Length > 0)
                {
                    // The last byte is dropped as a terminator, and the rest is read with the
                    // system's default code page. For example, the bytes of "Hi" followed by 0
                    // give "Hi".
                    v.Text = Encoding.Default.GetString(bytes, 0, bytes.Length - 1);

                    FontStyle fs = FontStyle.Regular;
                    // Bit 0x01 means bold and bit 0x02 means italic. A flag of 0x03 therefore
                    // gives Bold | Italic, and 0x00 gives Regular.
                    if ((msg_text_flag & 0x01) != 0)
                        fs = FontStyle.Bold;
                    if ((msg_text_flag & 0x02) != 0)
                        fs |= FontStyle.Italic;
                }
                else
                {
                    // An empty array clears the field's text.
                    v.Text = "";
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // No resources are released; the flag only marks the object as disposed. The finalizer
            // reaches this with disposing false.
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }
    }
}

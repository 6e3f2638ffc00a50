/*
 * Routes received byte payloads to objects in the current project, looked up by a one-byte remote
 * index. Text goes to the matching label and image bytes to the matching logo. The constructor
 * binds both handlers to public delegate fields so that callers invoke them through the delegates.
 */
namespace priberel.AppCode
{
    using priberel.Controls;
    using SharedLibrary.Code.Properties;
    using System;
    using System.Drawing;
    using System.IO;
    using System.Text;

    public class WingsData : IDisposable
    {
        private bool disposed;
        public SetImage SetImageDelegate;
        public SetText SetTextDelegate;

        public WingsData()
        {
            this.SetTextDelegate = new SetText(this.SetTextMethod);
            this.SetImageDelegate = new SetImage(this.SetImageMethod);
        }

        ~WingsData()
        {
            this.Dispose(false);
        }

        private void SetImageMethod(byte[] bytes, byte remote_index)
        {
            IxvaraControl control = Program.CurrentProject.FindObjectInProject(remote_index, true, ObjectType.OBJ_LOGO);
            // The `is` test also fails on null, so a missing logo or one without IMedia is
            // silently ignored.
            if ((control != null) && (control is IMedia))
            {
                using (MemoryStream stream = new MemoryStream(bytes))
                {
                    try
                    {
                        using (Image image = new Bitmap(stream))
                        {
                            ((IMedia) control).Image = image;
                        }
                        return;
                    }
                    catch (Exception)
                    {
                        ((IMedia) control).Image = null;
                        return;
                    }
                }
            }
        }

        private void SetTextMethod(byte[] bytes, byte remote_index, byte msg_text_flag)
        {
            IxvaraControl control = Program.CurrentProject.FindObjectInProject(remote_index, true, ObjectType.OBJ_LABEL);
            if (control != null)
            {
                if (bytes.Length > 0)
                {
                    // The final byte is dropped, so a six-byte "Hello" plus terminator becomes
                    // "Hello". Decoding uses the system default code page.
                    control.Text = Encoding.Default.GetString(bytes, 0, bytes.Length - 1);
                }
                else
                {
                    // An empty payload clears the label.
                    control.Text = "";
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            this.disposed = true;
        }

        public delegate void SetImage(byte[] bytes, byte remote_index);

        public delegate void SetText(byte[] bytes, byte remote_index, byte msg_text_flag);
    }
}

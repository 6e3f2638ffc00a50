using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using priberel.DigitalSignage.Database;

namespace priberel.Controls.WF
{
    /// <summary>
    /// Media area of a page. It shows images (one, or several in a loop), text, web pages and
    /// documents in a browser window, and presentations in the external viewer program, whose
    /// window is docked into a panel at the control's place.
    /// </summary>
    public class WFMediaNew : WFControl, IMedia
    {
        [DllImport("user32.dll")]
        protected static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll")]
        private static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll")]
        private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int nWidth, int nHeight, bool bRepaint);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        private const int WM_KEYDOWN = 0x0100;
        private const int VK_PRIOR = 0x21;
        private const int VK_NEXT = 0x22;

        /// <summary>
        /// Holds the window of the presentation viewer.
        /// </summary>
        protected Panel pptPanel = null;
        private Process pptProcess = null;
        private WebBrowser webBrowser = null;

        private readonly object imageLock = new object();
        private Image image = null;
        private Image background = null;
        private DateTime lastImageCreationTime = DateTime.Now.AddYears(-10);
        private List<Image> loopImages = new List<Image>();
        private int loopIndex = 0;
        private System.Threading.Timer loopTimer = null;

        /// <summary>
        /// Starts with the image the project gives the control.
        /// </summary>
        public WFMediaNew(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
            ControlPropertiesMedia media = props as ControlPropertiesMedia;
            if (media != null)
            {
                this.image = CopyImage(media.Image);
            }
        }

        #region IMedia

        /// <summary>
        /// A copy of the given image is shown, so the caller may dispose its own.
        /// </summary>
        public Image Image
        {
            get { return this.image; }
            set
            {
                lock (this.imageLock)
                {
                    Image old = this.image;
                    this.image = CopyImage(value);
                    if (old != null)
                    {
                        old.Dispose();
                    }
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Shown while there is no image.
        /// </summary>
        public Image Background
        {
            get { return this.background; }
            set
            {
                lock (this.imageLock)
                {
                    this.background = value;
                }
                this.Invalidate();
            }
        }

        public bool EnableImageLoop
        {
            get
            {
                ControlPropertiesMedia media = this.props as ControlPropertiesMedia;
                return media != null && media.EnableImageLoop;
            }
            set
            {
                ControlPropertiesMedia media = this.props as ControlPropertiesMedia;
                if (media != null)
                {
                    media.EnableImageLoop = value;
                }
                if (value && this.loopImages.Count > 1)
                {
                    this.StartImageLoop();
                }
                else if (!value)
                {
                    this.StopImageLoop();
                }
            }
        }

        public DateTime LastImageCreationTime
        {
            get { return this.lastImageCreationTime; }
            set { this.lastImageCreationTime = value; }
        }

        /// <summary>
        /// Shows the pictures given as file contents: one picture is shown as it is, several
        /// take turns for the image duration each. Data already shown (same time) is not decoded
        /// again; data that is no picture is left out.
        /// </summary>
        public void UpdateImagesFromByteArray(byte[][] images, DateTime creationTime)
        {
            if (creationTime == this.lastImageCreationTime && this.image != null)
            {
                return;
            }
            List<Image> decoded = new List<Image>();
            if (images != null)
            {
                foreach (byte[] bytes in images)
                {
                    if (bytes == null || bytes.Length == 0)
                    {
                        continue;
                    }
                    try
                    {
                        using (MemoryStream stream = new MemoryStream(bytes))
                        {
                            using (Image img = Image.FromStream(stream))
                            {
                                decoded.Add(new Bitmap(img));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Program.WriteLog("WFMediaNew.UpdateImagesFromByteArray: " + ex.Message);
                    }
                }
            }

            this.StopImageLoop();
            lock (this.imageLock)
            {
                foreach (Image old in this.loopImages)
                {
                    old.Dispose();
                }
                this.loopImages = decoded;
                this.loopIndex = 0;
            }
            this.lastImageCreationTime = creationTime;

            if (decoded.Count == 0)
            {
                this.Image = null;
            }
            else
            {
                this.Image = decoded[0];
                if (decoded.Count > 1)
                {
                    this.EnableImageLoop = true;
                }
            }
        }

        #endregion

        #region Images

        private static Image CopyImage(Image source)
        {
            if (source == null)
            {
                return null;
            }
            lock (source)
            {
                return new Bitmap(source);
            }
        }

        /// <summary>
        /// Hands the image, or the background while there is none, to the properties, which draw
        /// it into the control's look, and repaints. The background is taken as it is now, so a
        /// caller may draw into it after setting it and then repaint.
        /// </summary>
        public override void Invalidate()
        {
            ControlPropertiesMedia media = this.props as ControlPropertiesMedia;
            if (media != null)
            {
                lock (this.imageLock)
                {
                    Image old = media.Image;
                    media.Image = CopyImage(this.image != null ? this.image : this.background);
                    if (old != null)
                    {
                        lock (old)
                        {
                            old.Dispose();
                        }
                    }
                }
            }
            base.Invalidate();
        }

        private void StartImageLoop()
        {
            int duration = 5000;
            ControlPropertiesMedia media = this.props as ControlPropertiesMedia;
            if (media != null && media.ImageDuration > 0)
            {
                duration = media.ImageDuration;
            }
            if (this.loopTimer == null)
            {
                this.loopTimer = new System.Threading.Timer(new TimerCallback(LoopTimer_Tick), null, duration, duration);
            }
            else
            {
                this.loopTimer.Change(duration, duration);
            }
        }

        private void StopImageLoop()
        {
            if (this.loopTimer != null)
            {
                this.loopTimer.Dispose();
                this.loopTimer = null;
            }
        }

        private void LoopTimer_Tick(object state)
        {
            this.StepImageLoop(1);
        }

        private void StepImageLoop(int step)
        {
            Image next = null;
            lock (this.imageLock)
            {
                if (this.loopImages.Count > 1)
                {
                    this.loopIndex = (this.loopIndex + step + this.loopImages.Count) % this.loopImages.Count;
                    next = this.loopImages[this.loopIndex];
                }
            }
            if (next != null)
            {
                this.Image = next;
            }
        }

        /// <summary>
        /// Draws a text centred in the control's font and colours as the shown image.
        /// </summary>
        private void ShowText(string text)
        {
            if (this.Width <= 0 || this.Height <= 0)
            {
                return;
            }
            using (Bitmap bmp = new Bitmap(this.Width, this.Height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(this.props.BackColor);
                    using (StringFormat format = new StringFormat())
                    {
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;
                        using (Brush brush = new SolidBrush(this.props.ForeColor))
                        {
                            g.DrawString(text ?? "", this.props.Font, brush, new RectangleF(0, 0, this.Width, this.Height), format);
                        }
                    }
                }
                this.Image = bmp;
            }
        }

        #endregion

        #region Playback

        /// <summary>
        /// Shows one media item in this area; what was shown before is stopped first.
        /// </summary>
        public override void StartPlaybackIndividual(DSMediaType type, string path, bool Loop, string embedded, bool muteAudio)
        {
            this.StopPlaybackIndividual(false, false, true);
            switch (type)
            {
                case DSMediaType.Image:
                    this.EnableImageLoop = false;
                    using (Stream stream = File.OpenRead(path))
                    {
                        using (Image img = Image.FromStream(stream))
                        {
                            this.Image = img;
                        }
                    }
                    break;
                case DSMediaType.Text:
                    this.EnableImageLoop = false;
                    this.ShowText(embedded);
                    break;
                case DSMediaType.PPT:
                    this.StartPPTPlayback(path);
                    break;
                case DSMediaType.Website:
                case DSMediaType.Stream:
                    this.ShowInBrowser(embedded);
                    break;
                case DSMediaType.Video:
                case DSMediaType.PDF:
                case DSMediaType.SWF:
                    this.ShowInBrowser(path);
                    break;
                case DSMediaType.Executable:
                    Process.Start(path);
                    break;
                case DSMediaType.None:
                    break;
                default:
                    base.StartPlaybackIndividual(type, path, Loop, embedded, muteAudio);
                    break;
            }
        }

        /// <summary>
        /// Stops the presentation and the browser; setImageToNull also clears the image.
        /// </summary>
        public override void StopPlaybackIndividual(bool alsoStopPlaylist, bool setImageToNull, bool force)
        {
            base.StopPlaybackIndividual(alsoStopPlaylist, setImageToNull, force);
            this.StopPPTPlayback();
            this.EndViewerProcess();
            this.HideBrowser();
            if (setImageToNull)
            {
                this.EnableImageLoop = false;
                this.Image = null;
            }
        }

        private void ShowInBrowser(string url)
        {
            WFPage page = (WFPage)this.ParentPage;
            if (this.webBrowser == null)
            {
                this.webBrowser = new WebBrowser();
                this.webBrowser.ScriptErrorsSuppressed = true;
                this.webBrowser.ScrollBarsEnabled = false;
            }
            this.webBrowser.Location = this.props.RealLocation;
            this.webBrowser.Size = this.props.RealSize;
            if (!page.Controls.Contains(this.webBrowser))
            {
                page.Controls.Add(this.webBrowser);
            }
            this.webBrowser.BringToFront();
            this.webBrowser.Navigate(url);
        }

        private void HideBrowser()
        {
            if (this.webBrowser != null)
            {
                WFPage page = (WFPage)this.ParentPage;
                if (page.Controls.Contains(this.webBrowser))
                {
                    page.Controls.Remove(this.webBrowser);
                }
            }
        }

        /// <summary>
        /// Starts the presentation in the viewer program set in the settings (or the program the
        /// file type is registered for) and docks its window into the panel over this area.
        /// </summary>
        protected virtual void StartPPTPlayback(string path)
        {
            WFPage page = (WFPage)this.ParentPage;
            if (this.pptPanel == null)
            {
                this.pptPanel = new Panel();
                this.pptPanel.BackColor = Color.Black;
            }
            this.pptPanel.Location = this.props.RealLocation;
            this.pptPanel.Size = this.props.RealSize;
            if (!page.Controls.Contains(this.pptPanel))
            {
                page.Controls.Add(this.pptPanel);
            }
            this.pptPanel.BringToFront();

            string viewer = Program.MySettings.PathToPowerpointViewer;
            ProcessStartInfo info;
            if (!string.IsNullOrEmpty(viewer) && File.Exists(viewer))
            {
                info = new ProcessStartInfo(viewer, "\"" + path + "\"");
            }
            else
            {
                info = new ProcessStartInfo(path);
            }
            info.UseShellExecute = true;
            this.pptProcess = Process.Start(info);
            if (this.pptProcess == null)
            {
                return;
            }

            // The viewer gets up to ten seconds to open its window.
            IntPtr window = IntPtr.Zero;
            for (int i = 0; i < 100 && window == IntPtr.Zero && !this.pptProcess.HasExited; i++)
            {
                Thread.Sleep(100);
                this.pptProcess.Refresh();
                window = this.pptProcess.MainWindowHandle;
            }
            if (window != IntPtr.Zero)
            {
                SetParent(window, this.pptPanel.Handle);
                MoveWindow(window, 0, 0, this.pptPanel.Width, this.pptPanel.Height, true);
            }
        }

        /// <summary>
        /// Ends the viewer program and takes its panel off the page.
        /// </summary>
        protected virtual void StopPPTPlayback()
        {
            this.EndViewerProcess();
            if (this.pptPanel != null && ((WFPage)this.ParentPage).Controls.Contains(this.pptPanel))
            {
                ((WFPage)this.ParentPage).Controls.Remove(this.pptPanel);
            }
        }

        private void EndViewerProcess()
        {
            try
            {
                if (this.pptProcess != null)
                {
                    if (!this.pptProcess.HasExited)
                    {
                        this.pptProcess.Kill();
                    }
                    this.pptProcess.Dispose();
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("WFMediaNew.EndViewerProcess: " + ex.Message);
            }
            this.pptProcess = null;
        }

        /// <summary>
        /// Next and Prev turn the slide of the viewer program, or step through the image loop;
        /// Play and Pause start and hold the image loop.
        /// </summary>
        public virtual void MediaControl(ControlAction action)
        {
            if (action == ControlAction.Play)
            {
                this.EnableImageLoop = true;
                return;
            }
            if (action == ControlAction.Pause)
            {
                this.EnableImageLoop = false;
                return;
            }
            int step = (action == ControlAction.Next) ? 1 : -1;
            try
            {
                if (this.pptProcess != null && !this.pptProcess.HasExited && this.pptProcess.MainWindowHandle != IntPtr.Zero)
                {
                    PostMessage(this.pptProcess.MainWindowHandle, WM_KEYDOWN, step > 0 ? VK_NEXT : VK_PRIOR, 0);
                    return;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("WFMediaNew.MediaControl: " + ex.Message);
            }
            this.StepImageLoop(step);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.StopImageLoop();
                this.EndViewerProcess();
                if (this.webBrowser != null)
                {
                    this.webBrowser.Dispose();
                    this.webBrowser = null;
                }
                lock (this.imageLock)
                {
                    foreach (Image img in this.loopImages)
                    {
                        img.Dispose();
                    }
                    this.loopImages.Clear();
                    if (this.image != null)
                    {
                        this.image.Dispose();
                        this.image = null;
                    }
                }
            }
            base.Dispose(disposing);
        }
    }
}

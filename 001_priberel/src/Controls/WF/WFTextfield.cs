/*
 * Shows a page control's text in one of three ways: as plain text kept in the control's
 * properties, as HTML in an embedded WebBrowser, or as a scrolling ticker drawn with Direct3D onto
 * a panel laid over the control. When the connection starts and ticker mode is on,
 * InitializeTicker creates a device on that panel, fills a background texture from the page image
 * and starts a drawing thread that runs D3DDraw in a loop. A WinForms timer also asks a
 * web-resource device protocol to fetch text for this control, with the first fetch posted to the
 * screen. The text lives in props.Text, which screen-thread setters write and the drawing thread
 * rereads on every frame. Drawing errors post RecreateD3DDevice to the screen thread, which tears
 * everything down and starts the ticker again.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Drawing.Imaging;
using SharedLibrary.Code.Templates;
using SharedLibrary.Code.Properties;
using priberel.Forms;
using priberel.DigitalSignage.Database;
using priberel.AppCode;
using priberel.DeviceProtocols;
using SharedLibrary.Code;
using SharedLibrary.Devices;

namespace priberel.Controls.WF
{
    public class WFTextfield : WFControl, ITextfield
    {
        /// <summary>
        /// Backs RSSFeed. StartPlaybackIndividual sets it for RSS media and DisposeRSS clears it.
        /// </summary>
        private IxvaraRSSFeed feed = null;
        /// <summary>
        /// Created lazily by PlayWebContent and then reused. HideWebBrowser only removes it from
        /// the page's controls and does not dispose it.
        /// </summary>
        private WebBrowser webBrowser;

        /// <summary>
        /// When false, D3DDraw stops moving the text and centres it along the ticker's axis
        /// instead.
        /// </summary>
        private bool tickerEnabled = true;

        /// <summary>
        /// Created by CreateD3DDevice to render into tickerPanel. It is null before the ticker
        /// starts and again after DisposeD3DMethod.
        /// </summary>
        protected Device device = null;
        protected Microsoft.DirectX.Direct3D.Font d3dFont = null;
        protected Sprite sprite = null;
        /// <summary>
        /// Holds a copy of the page image under this control, built in OnDeviceReset, so the ticker
        /// is drawn over the same background the page shows.
        /// </summary>
        public Texture bg_texture = null;
        /// <summary>
        /// The current text offset in pixels. It is a double so that half of TickerSpeed can build
        /// up in fractional steps; a speed of 3 moves the text 1.5 px per frame.
        /// </summary>
        private double SpriteX;
        private double SpriteY;
        /// <summary>
        /// Measured by D3DDraw only when the text changes, and only along the axis the ticker moves
        /// on.
        /// </summary>
        public int TextWidth;
        public int TextHeight;
        /// <summary>
        /// One of the conditions that must hold before D3DDraw draws a frame.
        /// </summary>
        private bool Drawn = true;
        /// <summary>
        /// Runs D3DDraw. DisposeD3DMethod sets it to null, and the draw loop checks that it is
        /// non-null before each frame.
        /// </summary>
        protected Thread Direct3DThread;
        protected PresentParameters Direct3DParameters;

        /// <summary>
        /// Created once at the control's real location and size and added to the parent page. Each
        /// new device renders into this same panel.
        /// </summary>
        private Panel tickerPanel; 

        public WFTextfield(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }

        /// <summary>
        /// Sets up the ticker first, then replaces any existing web-resource timer with a new one
        /// built from the first matching GetText command.
        /// </summary>
        public override void OnConnectionStart()
        {
            base.OnConnectionStart();
            if (((ControlPropertiesTextfield)props).TickerMode != TickMode.Off)
            {
                InitializeTicker();
            }
            try
            {
                // Stops and disposes a timer left from an earlier start, so repeated starts do not
                // leave two timers ticking.
                try
                {
                    if (updateWebResourceTimer != null)
                    {
                        updateWebResourceTimer.Enabled = false;
                        updateWebResourceTimer.Dispose();
                    }
                }
                catch { }
                updateWebResourceTimer = null;

                if (updateWebResourceTimer == null)
                {
                    // Only the first GetText command on a WEB_RESOURCE controller creates the
                    // timer, because the loop breaks after it.
                    foreach (IxvaraCommand command in Properties.Commands)
                    {
                        if (Program.CurrentProject.Controllers[command.ConnectionIndex].DeviceType == DeviceProtocolType.WEB_RESOURCE && command.Name.Equals("GetText"))
                        {
                            // Clears the old text so nothing stale shows until the first fetch
                            // returns.
                            this.UpdateText("");
                            updateWebResourceTimer = new System.Windows.Forms.Timer();
                            // Parameter 1 is the refresh period in seconds; "30" gives 30000 ms. A
                            // value that is not a number throws here, and the outer catch then
                            // skips setting up the timer.
                            updateWebResourceTimer.Interval = int.Parse("" + command.Parameters[1].Value) * 1000;
                            updateWebResourceTimer.Tick += new EventHandler(updateWebResourceTimer_Tick);
                            // The first fetch runs on the screen's thread, whose message loop
                            // drives the timer that the tick handler then enables (it is created
                            // disabled).
                            Program.CurrentScreen.BeginInvoke(new EventHandler(updateWebResourceTimer_Tick));
                            break;
                        }
                    }
                }
            }
            catch (Exception ex) { }
        }

        public override void OnConnectionStop()
        {
            base.OnConnectionStop();

            // Ticker resources exist only when ticker mode is on, so they are disposed only in
            // that case.
            if (((ControlPropertiesTextfield)props).TickerMode != TickMode.Off)
            {
                DisposeD3DMethod();
            }

            try
            {
                if (updateWebResourceTimer != null)
                {
                    updateWebResourceTimer.Stop();
                    updateWebResourceTimer.Dispose();
                    updateWebResourceTimer = null;
                }
            }
            catch { }
        }

        /// <summary>
        /// Disables the timer while fetching so a slow request cannot overlap the next tick. Unlike
        /// the setup loop, this loop calls GetText for every matching command and passes this
        /// control as the target. Parameters 0 and 2 are passed as strings.
        /// </summary>
        private void updateWebResourceTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                updateWebResourceTimer.Enabled = false;
                foreach (IxvaraCommand command in Properties.Commands)
                {
                    if (Program.CurrentProject.Controllers[command.ConnectionIndex].DeviceType == DeviceProtocolType.WEB_RESOURCE && command.Name.Equals("GetText"))
                    {
                        ((DeviceProtocolWebResource)Program.CurrentProject.Controllers[command.ConnectionIndex].Connection.DeviceProtocol).GetText((string)command.Parameters[0].Value, this, null, (string)command.Parameters[2].Value);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // Re-enabled in its own try so the timer is rescheduled even when a fetch fails.
            try
            {
                updateWebResourceTimer.Enabled = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Goes through the Text setter, so the control is repainted only when the value actually
        /// changes.
        /// </summary>
        public void UpdateText(string text)
        {
            this.Text = text;
        }

        /// <summary>
        /// Clears the text and drops the RSS feed. The stop flags passed in are not used.
        /// </summary>
        public override void StopPlaybackIndividual(bool alsoStopPlaylist, bool setImageToNull, bool force)
        {
            try
            {
                Text = "";
                DisposeRSS();
            }
            catch { }
        }

        /// <summary>
        /// For RSS, embedded holds the feed URL and the feed is given this control. For any other
        /// type except None, embedded is shown as the text itself. None leaves the current text as
        /// it is.
        /// </summary>
        public override void StartPlaybackIndividual(DSMediaType type, string path, bool Loop, string embedded, bool muteAudio)
        {
            if (type == DSMediaType.RSS)
            {
                RSSFeed = new IxvaraRSSFeed();
                RSSFeed.URL = embedded;
                RSSFeed.Initialize(this);
            }
            else if (type != DSMediaType.None)
            {
                Text = embedded;
            }
        }

        #region ITextfield Members

        /// <summary>
        /// Stored in props, so the drawing thread and the rest of the page see the same value.
        /// Setting an equal value does not invalidate the control.
        /// </summary>
        public string Text
        {
            get
            {
                return props.Text;
            }
            set
            {
                if (props.Text != value)
                {
                    props.Text = value;
                    this.Invalidate();
                }
            }
        }

        public IxvaraRSSFeed RSSFeed
        {
            get { return feed; }
            set { feed = value; }
        }


        /// <summary>
        /// When called from another thread, it posts itself to the screen thread and returns at
        /// once. The browser covers the control's real bounds and is added to the parent page only
        /// once, however many times content is played.
        /// </summary>
        public void PlayWebContent(string webSourceText)
        {
            if (Program.CurrentScreen.InvokeRequired)
            {
                Program.CurrentScreen.BeginInvoke((MethodInvoker)delegate() { PlayWebContent(webSourceText); });
                return;
            }

            try
            {
                if (webBrowser == null)
                {
                    webBrowser = new WebBrowser();
                    webBrowser.Location = props.RealLocation;
                    webBrowser.Size = props.RealSize;
                    webBrowser.ScriptErrorsSuppressed = true;
                    webBrowser.ScrollBarsEnabled = false;
                }
                if (webBrowser != null)
                {
                    webBrowser.DocumentText = webSourceText;
                    if (!(((WFPage)ParentPage)).Controls.Contains(webBrowser))
                    {
                        (((WFPage)ParentPage)).Controls.Add(webBrowser);
                    }
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("WFTextfield.PlayWebContent: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }


        /// <summary>
        /// Posts itself to the screen thread when needed. The browser is only removed from the
        /// page, so a later PlayWebContent can reuse the same instance.
        /// </summary>
        public void HideWebBrowser()
        {
            if (Program.CurrentScreen.InvokeRequired)
            {
                Program.CurrentScreen.BeginInvoke((MethodInvoker)delegate() { HideWebBrowser(); });
                return;
            }

            try
            {
                if (webBrowser != null)
                {
                    if ((((WFPage)ParentPage)).Controls.Contains(webBrowser))
                    {
                        (((WFPage)ParentPage)).Controls.Remove(webBrowser);
                    }
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("WFTextfield.HideWebBrowser: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        #endregion

        /// <summary>
        /// Affects only the ticker panel and the browser, and each of them only if it has already
        /// been created.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (tickerPanel != null)
            {
                tickerPanel.Visible = visible;
            }

            if (webBrowser != null)
            {
                webBrowser.Visible = visible;
            }
        }

        #region ITicker Members

        public bool TickerEnabled
        {
            get
            {
                return tickerEnabled;
            }
            set
            {
                tickerEnabled = value;
            }
        }

        #endregion

        #region D3D

        /// <summary>
        /// Rebuilds bg_texture from the page image. Direct3D calls it on device reset, and
        /// InitializeTicker calls it once directly. The whole page image is drawn shifted by minus
        /// the control's location so that the control's region lands at 0,0; a control at (100,50)
        /// draws the page at (-100,-50).
        /// </summary>
        private unsafe void OnDeviceReset(object sender, EventArgs e)
        {
            try
            {
                if (Width <= 0 || Height <= 0)
                    return;

                using (Bitmap bmp = new Bitmap(Width, Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.DrawImage(((WFPage)ParentPage).CreatedPageImage, new Point(-props.RealLocation.X, -props.RealLocation.Y));
                    }
                    if (device != null)
                    {
                        // A8R8G8B8 has the same 32-bit ARGB layout as the locked bitmap, so pixels
                        // can be copied as plain ints. The managed pool lets Direct3D restore the
                        // texture by itself.
                        bg_texture = new Texture(device, bmp.Width, bmp.Height, 1, Usage.AutoGenerateMipMap, Format.A8R8G8B8, Pool.Managed);
                        BitmapData bitmapData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                        int num;
                        int* pTarget = (int*)bg_texture.LockRectangle(0, LockFlags.None, out num).InternalDataPointer;
                        // Copies row by row because both the bitmap stride and the texture pitch
                        // (num) can be larger than width*4; both are divided by 4 to step in ints.
                        // With a width of 101 and a pitch of 416, each target row advances 104
                        // ints but only 101 are copied.
                        for (int i = 0; i < bmp.Height; i++)
                        {
                            int* ptr = (int*)(void*)bitmapData.Scan0 + i * (bitmapData.Stride / 4);
                            int* ptr2 = pTarget + i * (num / 4);
                            int width = bmp.Width;
                            while (--width >= 0)
                            {
                                *(ptr2++) = *(ptr++);
                            }
                        }
                        bmp.UnlockBits(bitmapData);
                    }
                }
                bg_texture.UnlockRectangle(0);
            }
            catch { }
        }

        /// <summary>
        /// The body of the drawing thread. It creates the sprite and font once, sets the starting
        /// position, then loops until a draw error breaks out or the thread is aborted.
        /// </summary>
        private void D3DDraw()
        {
            try
            {
                sprite = new Sprite(device);
                d3dFont = new Microsoft.DirectX.Direct3D.Font(device, props.Font);

                switch (((ControlPropertiesTextfield)props).TickerMode)
                {
                    // Horizontal text starts just past the right edge and vertical text just below
                    // the bottom, so each scrolls into view.
                    case TickMode.Horizontal: SpriteX = Width; SpriteY = 0; break;
                    case TickMode.Vertical: SpriteY = Height; SpriteX = 0; break;
                }
                string old = "";
                #region while

                while (true)
                {
                    // Empty text is replaced by a single space through the setter, which writes
                    // props and invalidates the control.
                    if (Text == null || Text.Length == 0)
                        Text = " ";

                    // Because old starts as "", the first pass always measures. After that,
                    // measuring happens only when the text changes.
                    if (!old.Equals(Text))
                    {
                        switch (((ControlPropertiesTextfield)props).TickerMode)
                        {
                            case TickMode.Horizontal: TextWidth = (int)(tickerPanel.CreateGraphics().MeasureString(Text, props.Font).Width); break;
                            case TickMode.Vertical: TextHeight = (int)(tickerPanel.CreateGraphics().MeasureString(Text, props.Font).Height); break;
                        }
                        old = Text;
                    }

                    switch (((ControlPropertiesTextfield)props).TickerMode)
                    {
                        #region ticker mode
                        case TickMode.Horizontal:
                            if (tickerEnabled)
                            {
                                // Moves the text left by half of TickerSpeed each frame. Since
                                // presentation waits for the display refresh, the speed is tied to
                                // the refresh rate.
                                SpriteX -= ((ControlPropertiesTextfield)props).TickerSpeed / 2d;

                                // Restarts once the text has fully left on the left side. Text
                                // wider than the control restarts at Width/6 instead of the right
                                // edge; with Width 600 and TextWidth 900 it restarts at 100, where
                                // the trailing copy drawn below has just arrived.
                                if (SpriteX <= -TextWidth)
                                {
                                    if (TextWidth > Width)
                                    {
                                        SpriteX = Width / 6;
                                    }
                                    else
                                    {
                                        SpriteX = Width;
                                    }
                                }
                            }
                            else
                            {
                                // Centred with integer division: Width 600 and TextWidth 250 give
                                // 300 - 125 = 175.
                                SpriteX = Width / 2 - TextWidth / 2;
                            }


                            break;
                        case TickMode.Vertical:
                            if (tickerEnabled)
                            {
                                SpriteY -= ((ControlPropertiesTextfield)props).TickerSpeed / 2d;

                                if (SpriteY <= -TextHeight)
                                {
                                    // Vertical text always restarts at the bottom and is never
                                    // drawn twice.
                                    SpriteY = Height;
                                }
                            }
                            else
                            {
                                SpriteY = Height / 2 - TextHeight / 2;
                            }
                            break;
                            #endregion
                    }

                    try
                    {
                        // Draws only while the screen window is in the foreground, the parent page
                        // is the current page and the thread field is still set. Otherwise it
                        // sleeps 100 ms so the loop does not spin.
                        if (IxvaraScreenBase.HandleInt == IxvaraScreenBase.GetFgWindow() && Drawn && ParentPage.Equals(Program.CurrentProject.CurrentPage) && Direct3DThread != null)
                        {
                            device.BeginScene();
                            sprite.Begin(SpriteFlags.AlphaBlend);

                            int textOffsetY = 0;
                            // With a background texture, the target is cleared and the texture is
                            // drawn at the top-left, since textOffsetY is 0. Without one, the
                            // target is cleared to BackColor.
                            if (bg_texture != null)
                            {
                                device.Clear(ClearFlags.Target, Color.Black, 1.0f, 0);
                                sprite.Draw(bg_texture, Vector3.Empty, new Vector3(0, textOffsetY, 0), Color.White.ToArgb());
                            }
                            else
                            {
                                device.Clear(ClearFlags.Target, ((ControlProperties)((ControlPropertiesTextfield)props)).BackColor, 1.0f, 0);
                            }

                            if (this.Text.Length > 0)
                            {
                                // Each alignment switch assigns rather than combines flags. Where
                                // both apply, the horizontal value replaces the vertical one.
                                DrawTextFormat fnt = DrawTextFormat.None;
                                if (((ControlPropertiesTextfield)props).TickerMode != TickMode.Horizontal)
                                {
                                    switch (((ControlTemplateTextfield)((ControlProperties)((ControlPropertiesTextfield)props)).Template).AlignmentVertical)
                                    {
                                        case StringAlignment.Near: fnt = DrawTextFormat.Top; break;
                                        case StringAlignment.Center: fnt = DrawTextFormat.VerticalCenter; break;
                                        case StringAlignment.Far: fnt = DrawTextFormat.Bottom; break;
                                    }
                                }
                                if (((ControlPropertiesTextfield)props).TickerMode != TickMode.Vertical)
                                {
                                    switch (((ControlTemplateTextfield)((ControlProperties)((ControlPropertiesTextfield)props)).Template).AlignmentHorizontal)
                                    {
                                        case StringAlignment.Near: fnt = DrawTextFormat.Left; break;
                                        case StringAlignment.Center: fnt = DrawTextFormat.Center; break;
                                        case StringAlignment.Far: fnt = DrawTextFormat.Right; break;
                                    }
                                }
                                switch (((ControlPropertiesTextfield)props).TickerMode)
                                {
                                    case TickMode.Horizontal:
                                        // The rectangle starts at SpriteX, and its width of Width
                                        // - SpriteX keeps its right edge fixed at the control's
                                        // right edge.
                                        d3dFont.DrawText(sprite, Text, new Rectangle((int)SpriteX, 0, Width - (int)SpriteX, Height), fnt, ((ControlProperties)((ControlPropertiesTextfield)props)).ForeColor);
                                        // Once wide text has scrolled its tail inside the right
                                        // edge (TextWidth + SpriteX < Width), a second copy
                                        // follows Width/6 behind it. With Width 600, TextWidth 900
                                        // and SpriteX -900, the copy sits at 100 + (-900) + 900 =
                                        // 100, which is exactly where the first copy restarts.
                                        if (TextWidth > Width && TextWidth + SpriteX - Width < 0)
                                        {
                                            d3dFont.DrawText(sprite, Text, new Rectangle(Width / 6 + (int)SpriteX + TextWidth, 0, Width - (int)SpriteX, Height), fnt, ((ControlProperties)((ControlPropertiesTextfield)props)).ForeColor);
                                        }
                                        break;
                                    case TickMode.Vertical:
                                        d3dFont.DrawText(sprite, Text, new Rectangle(0, (int)SpriteY, Width, (int)(Height - SpriteY)), fnt, ((ControlProperties)((ControlPropertiesTextfield)props)).ForeColor);
                                        break;
                                }
                            }

                            sprite.End();
                            device.EndScene();
                            device.Present();
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(100);
                        }
                    }
                    catch (ThreadAbortException ex1)
                    {
                        DisposeD3DMethod();
                    }
                    catch (InvalidCallException ex)
                    {
                        Program.WriteLog("InvalidCallException 1 " + ex.Message + "\r\n" + ex.StackTrace);
                        Program.CurrentScreen.BeginInvoke((EventHandler)delegate(object o, EventArgs e) { RecreateD3DDevice(o,e); });
                        break;
                    }
                    catch (Exception ex)
                    {
                        // For any other drawing error, it waits 500 ms before posting the same
                        // rebuild.
                        Thread.Sleep(500);
                        Program.CurrentScreen.BeginInvoke((EventHandler)delegate(object o,EventArgs e) {RecreateD3DDevice(o,e);});
                        break;
                    }
                }
                #endregion
            }
            catch (ThreadAbortException exa)
            {
                DisposeD3DMethod();
            }
            catch (Exception ex)
            {
                // A failure outside the loop, such as creating the sprite or font, turns ticker
                // mode off so later starts skip the ticker.
                if (props != null)
                    ((ControlPropertiesTextfield)props).TickerMode = TickMode.Off;
                DisposeD3DMethod();
            }
        }

        /// <summary>
        /// Uses hardware vertex processing when the adapter supports hardware transform and
        /// lighting, and software otherwise. The device is windowed, discards its back buffer and
        /// presents once per vertical refresh. The screen's TransparencyKey is cleared first.
        /// Failures are swallowed and leave device null, so InitializeTicker then does nothing.
        /// </summary>
        protected void CreateD3DDevice()
        {
            try
            {
                if (Program.CurrentScreen != null)
                {
                    Program.CurrentScreen.TransparencyKey = Color.Empty;
                    Microsoft.DirectX.Direct3D.Caps caps = Microsoft.DirectX.Direct3D.Manager.GetDeviceCaps(Manager.Adapters.Default.Adapter, DeviceType.Hardware);
                    CreateFlags flags;
                    if (caps.DeviceCaps.SupportsHardwareTransformAndLight)
                        flags = CreateFlags.HardwareVertexProcessing;
                    else
                        flags = CreateFlags.SoftwareVertexProcessing;
                    Direct3DParameters = new PresentParameters();
                    Direct3DParameters.BackBufferFormat = Format.Unknown;
                    Direct3DParameters.SwapEffect = SwapEffect.Discard;
                    Direct3DParameters.Windowed = true;
                    Direct3DParameters.EnableAutoDepthStencil = true;
                    Direct3DParameters.AutoDepthStencilFormat = DepthFormat.D16;
                    Direct3DParameters.PresentationInterval = PresentInterval.One;

                    // The panel is kept across rebuilds. Only the device is created anew each
                    // time.
                    if (tickerPanel == null)
                    {
                        tickerPanel = new Panel();
                        tickerPanel.Location = props.RealLocation;
                        tickerPanel.Size = props.RealSize;
                        tickerPanel.ForeColor = props.ForeColor;
                        tickerPanel.BackColor = props.BackColor;
                        tickerPanel.Font = props.Font;

                        ((WFPage)ParentPage).Controls.Add(tickerPanel);
                    }
                    device = new Device(0, DeviceType.Hardware, tickerPanel, flags, Direct3DParameters);
                }
            }
            catch { }
        }

        /// <summary>
        /// Each resource is released in its own try so that one failure, such as a null field, does
        /// not skip the rest. Every field is then set to null, so calling this again is harmless.
        /// The ticker panel is kept.
        /// </summary>
        protected void DisposeD3DMethod()
        {
            try
            {
                try { Direct3DThread.Abort(); }
                catch { }
                Direct3DThread = null;
                try { device.Dispose(); }
                catch { }
                device = null;
                try { sprite.Dispose(); }
                catch { }
                sprite = null;
                try { d3dFont.Dispose(); }
                catch { }
                d3dFont = null;
                try { bg_texture.Dispose(); }
                catch { }
                bg_texture = null;
            }
            catch (Exception ex)
            {
                Program.WriteLog("DisposeD3D " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// The order matters: create the device, hook DeviceReset, build the background texture by
        /// calling the handler directly, and only then start the drawing thread, so the first frame
        /// already has a background. If this fails, the error is logged and ticker mode is turned
        /// off.
        /// </summary>
        private void InitializeTicker()
        {
            if (((ControlPropertiesTextfield)props).TickerMode != TickMode.Off)
            {
                try
                {
                    CreateD3DDevice();
                    if (device != null)
                    {
                        device.DeviceReset += new EventHandler(this.OnDeviceReset);

                        try
                        {
                            Thread.Sleep(50);
                            this.OnDeviceReset(null, EventArgs.Empty);
                            Thread.Sleep(50);
                        }
                        catch (Exception ex) { }
                        // Runs at AboveNormal priority so the scrolling keeps pace with the rest
                        // of the screen.
                        this.Direct3DThread = new System.Threading.Thread(new ThreadStart(D3DDraw));
                        this.Direct3DThread.Priority = System.Threading.ThreadPriority.AboveNormal;
                        this.Direct3DThread.Start();
                    }
                }
                catch (Exception ex)
                {
                    Program.WriteLog("InitializeTicker 1 " + ex.Message + "\r\n" + ex.StackTrace);
                    ((ControlPropertiesTextfield)props).TickerMode = TickMode.Off;
                }
            }
        }

        /// <summary>
        /// Runs on the screen thread through BeginInvoke from D3DDraw. It disposes all ticker
        /// resources, then sets the ticker up again from scratch.
        /// </summary>
        private void RecreateD3DDevice(object o, EventArgs e)
        {
            DisposeD3DMethod();
            InitializeTicker();
        }

        /// <summary>
        /// A null feed throws inside the try and the error is ignored, so RSSFeed always ends up
        /// null.
        /// </summary>
        public void DisposeRSS()
        {
            try
            {
                RSSFeed.Dispose();
            }
            catch (Exception ex)
            {
            }
            RSSFeed = null;
        }

        #endregion
    }
}

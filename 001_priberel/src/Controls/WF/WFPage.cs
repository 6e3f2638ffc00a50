/*
 * Hosts one page as a WinForms panel: it builds a drawn control object for each entry in the page
 * properties, paints them itself over a cached background image and routes mouse and keyboard
 * input to them. Mouse events are hit-tested against the controls' regions, translated to control
 * coordinates and forwarded, and the touched rectangle is invalidated so OnPaint redraws it from
 * the controls' current images. The panel remembers the control under the pointer to produce enter
 * and leave calls, and the focused text field to receive typed characters. It also runs the
 * password dialog before a guarded page jump and disposes its controls, images and properties.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace priberel.Controls.WF
{
    using SharedLibrary.Code;
    using SharedLibrary.Code.Properties;
    using System.Windows.Forms;

    public class WFPage : Panel, priberel.Controls.IPage, IDisposable
    {
        PageProperties props;
        List<IxvaraControl> controls;
        /// <summary>
        /// Set only to a text field when one is pressed and cleared by any other press; typed
        /// characters go to it.
        /// </summary>
        IxvaraControl focusedItem;
        /// <summary>
        /// Background built on first use by CreatedPageImage and reused for every paint until
        /// disposal.
        /// </summary>
        System.Drawing.Image createdPageImage;
        /// <summary>
        /// Control the pointer was last over, used to pair OnMouseEnter and OnMouseLeave calls
        /// across mouse moves.
        /// </summary>
        private WFControl enteredControl = null;
        /// <summary>
        /// Holds the last index passed to ShowPasswordInput.
        /// </summary>
        private int pagejumpIndex;

        /// <summary>
        /// Last pointer position relative to a fader, status bar or keyboard; OnPaint reads it to
        /// pick which keyboard key cell to highlight.
        /// </summary>
        private Point mouseWithinControl = new Point(0, 0);

        public WFPage(PageProperties props)            
        {            
            // These styles make the panel draw all of its area itself without erasing the
            // background, with double buffering, so each paint lays the full page image down in
            // one pass.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.VisibleChanged += new EventHandler(WFPage_VisibleChanged);

            this.props = props;
            // The panel takes its size from the page properties, the same size the Size property
            // below reports.
            this.Width = props.Size.Width;
            this.Height = props.Size.Height;

            this.controls = new List<IxvaraControl>();
            // A control whose constructor throws is skipped by the inner catch; an error while
            // walking the list ends the loop but keeps the controls already built. Object types
            // not in the switch add nothing.
            try
            {
                foreach (ControlProperties c in props.Controls)
                {
                    WFControl control = null;
                    try
                    {
                        switch (c.ObjectType)
                        {
                            case ObjectType.Button:
                                control = new WFButton(c, this);
                                break;
                            case ObjectType.DiagramGD:
                                control = new WFChart(c, this);
                                break;
                            case ObjectType.Fader:
                                control = new WFFader(c, this);
                                break;
                            case ObjectType.ColumnBar:
                                control = new WFIndicator(c, this);
                                break;
                            case ObjectType.Keyboard:
                                control = new WFKeyboard(c, this);
                                break;
                            case ObjectType.Label:
                                control = new WFLabel(c, this);
                                break;
                            case ObjectType.Media:
                                // Media controls use one of two classes, chosen by a global
                                // setting read when the page is created.
                                if (Program.MySettings.StartPowerpointAsProcess)
                                {
                                    control = new WFMediaNew(c, this);
                                }
                                else
                                {
                                    control = new WFMediaPPT(c, this);
                                }
                                break;
                            case ObjectType.Statusbar:
                                control = new WFStatusbar(c, this);
                                break;
                            case ObjectType.Textfield:
                                control = new WFTextfield(c, this);
                                break;
                            case ObjectType.WebBrowser:
                                control = new WFWebbrowser(c, this);
                                break;
                            case ObjectType.DesignBed:
                                control = new WFDesignBed(c, this);
                                break;
                            default:
                                break;
                        }
                    }
                    catch { }

                    if (control != null)
                    {
                        controls.Add(control);
                    }
                }
            }
            catch { }
            

            // The handlers only forward to the public On... methods, which other code can also
            // call with its own event arguments.
            MouseDown += new MouseEventHandler(WFPage_MouseDown);
            MouseMove += new MouseEventHandler(WFPage_MouseMove);
            MouseUp += new MouseEventHandler(WFPage_MouseUp);
            // Key presses are handled only if the setting was on when the page was created;
            // changing the setting later neither adds nor removes the handler.
            if (Program.MySettings.AllowKeyboardInput)
            {
                KeyPress += new KeyPressEventHandler(WFPage_KeyPress);
            }

            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);            
        }

        private void WFPage_VisibleChanged(object sender, EventArgs e)
        {
            // Taking focus when shown lets the page receive key presses without a click first.
            if (this.Visible)
            {
                this.Focus();
            }
        }

        public System.Drawing.Image CreatedPageImage
        {
            get
            {
                // A null result is not cached, so the image is asked for again on the next read.
                if (this.createdPageImage == null)
                {
                    this.createdPageImage = this.props.CreateBackgroundImage();
                }
                return this.createdPageImage;
            }
        }

        /// <summary>
        /// Searches only the panel's WinForms child controls by name, not the list of drawn
        /// controls; returns null when no child matches.
        /// </summary>
        public System.Windows.Forms.Control FindDesignBedControl(string controlName)
        {
            foreach (System.Windows.Forms.Control c in this.Controls)
            {
                if (c.Name == controlName)
                {
                    return c;
                }
            }
            return null;
        }

        private void WFPage_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typed characters go to a focused text field; with no focus, or with focus on another
            // kind of control, the character is passed to the project as a hardware button press.
            if (this.FocusedControl != null)
            {
                if (this.FocusedControl is WFTextfield)
                {
                    // Code 8 is backspace: it drops the last character, and on an empty text
                    // Substring throws and the catch leaves the text as it is.
                    if (e.KeyChar == 8)
                    {
                        try
                        {
                            this.FocusedControl.Text = this.FocusedControl.Text.Substring(0, this.FocusedControl.Text.Length - 1);
                        }
                        catch { }
                    }
                    else if (e.KeyChar == (char)Keys.Return)
                    {
                        // Enter adds a newline only when the field allows it; otherwise the key is
                        // dropped.
                        if (((ControlPropertiesTextfield)((WFTextfield)this.FocusedControl).Properties).AllowEnterKey)
                        {
                            this.FocusedControl.Text += "\n";
                        }
                    }
                    else if (e.KeyChar > (char)31)
                    {
                        // Only characters above code 31 are appended, so other control characters
                        // are ignored.
                        this.FocusedControl.Text += e.KeyChar;
                    }
                }
                else
                {
                    Program.CurrentProject.HardwareButtonPressed(e.KeyChar);
                }
            }
            else
            {
                Program.CurrentProject.HardwareButtonPressed(e.KeyChar);
            }
        }

        private void WFPage_MouseUp(object sender, MouseEventArgs e)
        {
            this.OnMouseUp(e);
        }

        private void WFPage_MouseMove(object sender, MouseEventArgs e)
        {
            this.OnMouseMove(e);
        }

        private void WFPage_MouseDown(object sender, MouseEventArgs e)
        {
            this.OnMouseDown(e);
        }
        
        protected override void OnPaint(PaintEventArgs e)
        {
            // An inactive page draws nothing, but the cursor setting at the end is still applied.
            if (this.Properties.IsActive)
            {
                try
                {
                    if (this.CreatedPageImage != null)
                    {
                        try
                        {
                            // The cached image is drawn through a clone that is disposed right
                            // after, so the cache itself is never passed to Graphics.
                            System.Drawing.Image imgClone = (System.Drawing.Image)this.CreatedPageImage.Clone();
                            e.Graphics.DrawImage(imgClone, 0, 0);
                            imgClone.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Program.WriteLog("OnPaint0: " + ex.Message + "\r\n" + ex.StackTrace);
                        }                        
                    }

                    // base.OnPaint raises the Paint event, so handlers draw over the background
                    // but under the controls.
                    base.OnPaint(e);

                    // Controls are drawn from last to first, so earlier list entries end up on
                    // top; HitTest walks the list from first to last, so the control drawn on top
                    // is the one that gets the click.
                    for (int i = this.controls.Count - 1; i >= 0; i--)
                    {
                        try
                        {

                            IxvaraControl cur = this.controls[i];
                            if (cur.Visible)
                            {


                                bool paint = false;
                                // A control is drawn only when its rectangle meets the clip
                                // rectangle, so invalidating one control's rectangle repaints it
                                // and every control overlapping that area.
                                Rectangle r1 = new Rectangle(cur.Properties.RealLocation, cur.Properties.RealSize);
                                if (r1.IntersectsWith(e.ClipRectangle))
                                {
                                    paint = true;
                                }

                                if (paint)
                                {
                                    if (cur is WFKeyboard)
                                    {
                                        #region Key drawing

                                        // A keyboard draws its default image whole, then overlays
                                        // one key-sized cell from the hover or down image at the
                                        // key under the pointer.
                                        if (cur.Properties.DefaultImage != null)
                                        {
                                            try
                                            {
                                                System.Drawing.Image imgClone = (System.Drawing.Image)cur.Properties.DefaultImage.Clone();
                                                e.Graphics.DrawImage(imgClone, cur.Properties.RealLocation);
                                                imgClone.Dispose();
                                            }
                                            catch { }
                                        }

                                        Size keySize = ((ControlPropertiesKeyboard)cur.Properties).ButtonSizeNorm;
                                        Point imageLocation = new Point(0, 0);

                                        // The key cell is found by stepping in key-size units
                                        // until past the pointer, then stepping back one key and
                                        // adding 1. Example: keys 40x30 and pointer at (85, 10): X
                                        // goes 0, 40, 80, 120 and Y goes 0, 30, giving (81, 1) as
                                        // the cell's top-left in the keyboard image.
                                        while (imageLocation.X < this.mouseWithinControl.X)
                                        {
                                            imageLocation = new Point(imageLocation.X + keySize.Width, imageLocation.Y);
                                        }
                                        while (imageLocation.Y < this.mouseWithinControl.Y)
                                        {
                                            imageLocation = new Point(imageLocation.X, imageLocation.Y + keySize.Height);
                                        }
                                        imageLocation = new Point(imageLocation.X - keySize.Width + 1, imageLocation.Y - keySize.Height + 1);



                                        if (cur.Status == ObjectStatus.MouseOver)
                                        {
                                            if (cur.Properties.MouseOverImage != null)
                                            {
                                                try
                                                {
                                                    // The same cell rectangle is the source in the state
                                                    // image and, moved by the control's location, the
                                                    // destination on the page.
                                                    using (System.Drawing.Image imgClone = (System.Drawing.Image)cur.Properties.MouseOverImage.Clone())
                                                    e.Graphics.DrawImage(imgClone,
                                                        new Rectangle(new Point(imageLocation.X + cur.Properties.RealLocation.X,
                                                                                imageLocation.Y + cur.Properties.RealLocation.Y),
                                                                      keySize),
                                                        new Rectangle(imageLocation, keySize),
                                                        GraphicsUnit.Pixel                                                        
                                                        );
                                                }
                                                catch { }
                                            }
                                        }
                                        else if (cur.Status == ObjectStatus.Down)
                                        {
                                            if (cur.Properties.MouseDownImage != null)
                                            {
                                                try
                                                {
                                                    using (System.Drawing.Image imgClone = (System.Drawing.Image)cur.Properties.MouseDownImage.Clone())
                                                    e.Graphics.DrawImage(imgClone,
                                                        new Rectangle(new Point(imageLocation.X + cur.Properties.RealLocation.X,
                                                                                imageLocation.Y + cur.Properties.RealLocation.Y),
                                                                      keySize),
                                                        new Rectangle(imageLocation, keySize),
                                                        GraphicsUnit.Pixel
                                                        );
                                                }
                                                catch { }
                                            }
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        // Text fields with a ticker mode other than None are
                                        // skipped here.
                                        if (cur is WFTextfield && ((ControlPropertiesTextfield)cur.Properties).TickerMode != TickMode.None)
                                        {
                                            paint = false;         
                                        }

                                        if (paint)
                                        {
                                            // Other controls draw their CurrentImage at their real
                                            // location; without a current image the area keeps
                                            // showing the background.
                                            if (cur.Properties.CurrentImage != null)
                                            {
                                                try
                                                {
                                                    System.Drawing.Image imgClone = (System.Drawing.Image)cur.Properties.CurrentImage.Clone();
                                                    e.Graphics.DrawImage(imgClone, cur.Properties.RealLocation);
                                                    imgClone.Dispose();
                                                }
                                                catch { }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Program.WriteLog("OnPaint2: " + ex.Message + "\r\n" + ex.StackTrace);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Program.WriteLog("OnPaint3: " + ex.Message + "\r\n" + ex.StackTrace);
                }

                // Without a loaded license and outside debug mode, a half-transparent black box
                // with white text is drawn in each corner and the centre, with the font size set
                // to the page height divided by 30 in whole units, e.g. 36 for a page 1080 pixels
                // high.
                if (Program.License == null && !Program.InDebugMode)
                {
                    using (Brush redBrush = new SolidBrush(Color.White))
                    {
                        using (Brush blackBrush = new SolidBrush(Color.FromArgb(125, Color.Black)))
                        {
                            using (Font fArial = new Font("Arial", this.Height / 30, FontStyle.Regular))
                            {
                                string text = "DEMO VERSION";
                                Size sText = e.Graphics.MeasureString(text, fArial).ToSize();

                                e.Graphics.FillRectangle(blackBrush, new Rectangle(0, 0, sText.Width, sText.Height));
                                e.Graphics.DrawString(text, fArial, redBrush, 0, 0);

                                e.Graphics.FillRectangle(blackBrush, new Rectangle(this.Width - sText.Width, 0, sText.Width, sText.Height));
                                e.Graphics.DrawString(text, fArial, redBrush, this.Width - sText.Width, 0);

                                e.Graphics.FillRectangle(blackBrush, new Rectangle(0, this.Height - sText.Height, sText.Width, sText.Height));
                                e.Graphics.DrawString(text, fArial, redBrush, 0, this.Height - sText.Height);

                                e.Graphics.FillRectangle(blackBrush, new Rectangle(this.Width - sText.Width, this.Height - sText.Height, sText.Width, sText.Height));
                                e.Graphics.DrawString(text, fArial, redBrush, this.Width - sText.Width, this.Height - sText.Height);

                                e.Graphics.FillRectangle(blackBrush, new Rectangle((this.Width - sText.Width) / 2, (this.Height - sText.Height) / 2, sText.Width, sText.Height));
                                e.Graphics.DrawString(text, fArial, redBrush, (this.Width - sText.Width) / 2, (this.Height - sText.Height) / 2);
                            }
                        }
                    }
                }

            }
            // The cursor is shown or hidden on every paint, active page or not, following the
            // current setting.
            if (Program.MySettings.HideCursor)
            {
                Cursor.Hide();
            }
            else
            {
                Cursor.Show();
            }
        }

        /// <summary>
        /// Background erasing is left empty because OnPaint covers the page with the cached image
        /// and the panel is marked opaque.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            
        }

        /// <summary>
        /// Hides the panel's own Size and reports the size stored in the page properties.
        /// </summary>
        public new Size Size
        {
            get { return this.props.Size; }
        }

        public PageProperties Properties
        {
            get { return this.props; }
        }

        public IxvaraControl FocusedControl
        {
            get { return this.focusedItem; }
            set { this.focusedItem = value; }
        }
        
        /// <summary>
        /// Showing also brings the panel in front of its sibling controls, so the page shown last
        /// is on top.
        /// </summary>
        public new void Show()
        {
            base.Show();
            this.BringToFront();            
        }
               
        /// <summary>
        /// Invalidates only the given rectangle; the repaint then comes through OnPaint with that
        /// area as clip rectangle.
        /// </summary>
        public void Refresh(System.Drawing.Rectangle r)
        {
            this.Invalidate(r);
        }               

        public void UpdateConditionedControls() { }

        /// <summary>
        /// Focus is taken first so later key presses reach this page. Pressing a text field makes
        /// it the focused control; pressing any other control or empty space clears the focus.
        /// </summary>
        public void OnMouseDown(MouseEventArgs e)
        {
            this.Focus();
            WFControl hitTest = this.HitTest(e.Location);
            if (hitTest != null)
            {
                if (hitTest is WFTextfield)
                {
                    this.FocusedControl = hitTest;
                }
                else
                {
                    this.FocusedControl = null;
                }
                // The control receives the point relative to its own top-left corner, and its
                // rectangle is invalidated afterwards so its new look is painted.
                hitTest.OnMouseDown(e.Button, this.PageToControl(hitTest, e.Location));
                this.Invalidate(new Rectangle(hitTest.Properties.RealLocation, hitTest.Properties.RealSize));
            }
            else
            {
                this.FocusedControl = null;
            }
        }

        /// <summary>
        /// The release goes to whatever control is under the pointer now, which may differ from the
        /// one pressed; releasing over empty space forwards nothing.
        /// </summary>
        public void OnMouseUp(MouseEventArgs e)
        {
            WFControl hitTest = this.HitTest(e.Location);
            if (hitTest != null)
            {
                hitTest.OnMouseUp(e.Button, this.PageToControl(hitTest, e.Location));
                this.Invalidate(new Rectangle(hitTest.Properties.RealLocation, hitTest.Properties.RealSize));
            }            
        }

        public void OnMouseMove(MouseEventArgs e)
        {
            WFControl hitTest = this.HitTest(e.Location);            

            if (hitTest != null)
            {
                // Only faders, status bars and keyboards receive move events, and only they update
                // mouseWithinControl, which the keyboard painting reads.
                if (hitTest is IFader || hitTest is IStatusbar || hitTest is IKeyboard)
                {
                    this.mouseWithinControl = this.PageToControl(hitTest, e.Location);
                    hitTest.OnMouseMove(e.Button, this.mouseWithinControl);

                    this.Invalidate(new Rectangle(hitTest.Properties.RealLocation, hitTest.Properties.RealSize));
                }

                // When the pointer moves onto a different control, the previous one gets a leave
                // and the new one an enter, each with its rectangle invalidated; moving inside the
                // same control sends neither.
                if (hitTest != this.enteredControl)
                {
                    if (this.enteredControl != null)
                    {
                        this.enteredControl.OnMouseLeave(e.Button, this.PageToControl(this.enteredControl, e.Location));
                        this.Invalidate(new Rectangle(this.enteredControl.Properties.RealLocation, this.enteredControl.Properties.RealSize));
                    }
                    this.enteredControl = hitTest;
                    this.enteredControl.OnMouseEnter(e.Button, this.PageToControl(this.enteredControl, e.Location));
                    this.Invalidate(new Rectangle(this.enteredControl.Properties.RealLocation, this.enteredControl.Properties.RealSize));
                }
            }
            else
            {
                // Moving onto empty space sends a leave to the last entered control, repaints its
                // rectangle and forgets it.
                if (this.enteredControl != null)
                {
                    this.enteredControl.OnMouseLeave(e.Button, this.PageToControl(this.enteredControl, e.Location));

                    Rectangle oldRect = new Rectangle(this.enteredControl.Properties.RealLocation, this.enteredControl.Properties.RealSize);
                    this.Invalidate(oldRect);                    

                    this.enteredControl = null;
                }
            }
        }

        /// <summary>
        /// Returns the first enabled and visible control in list order whose region, moved to the
        /// control's location, contains the point; an exception for one control skips it, and null
        /// means nothing was hit.
        /// </summary>
        private WFControl HitTest(Point p)
        {
            // HACK:
            // If this is not called before the GraphicsPath test is done,
            // it will be locked until a content is changed.
            CreateGraphics().Dispose();
            System.Drawing.Drawing2D.Matrix matrix;
            
            foreach (WFControl control in this.controls)
            {
                try
                {
                    if (control.Enabled && control.Visible)
                    {
                        matrix = new System.Drawing.Drawing2D.Matrix();
                        matrix.Translate(control.Properties.RealLocation.X, control.Properties.RealLocation.Y);
                        // The region is cloned before being moved so the control's own region
                        // stays in control coordinates; the clone and matrix are disposed on both
                        // branches.
                        Region region = control.Properties.Region.Clone();
                        region.Transform(matrix);
                        if (region.IsVisible(p))
                        {
                            matrix.Dispose();
                            region.Dispose();
                            return control;
                        }
                        else
                        {
                            matrix.Dispose();
                            region.Dispose();
                        }
                    }
                }
                catch { }
            }
            return null;
        }

        /// <summary>
        /// Subtracts the control's Left and Top from the page point, e.g. page point (150, 80) on a
        /// control at (100, 50) gives (50, 30).
        /// </summary>
        private Point PageToControl(WFControl c, Point location)
        {
            int scrollX = location.X - c.Left;
            int scrollY = location.Y - c.Top;

            return new Point(scrollX, scrollY);
        }

        public List<IxvaraControl> IxvaraControls
        {
            get { return this.controls; }
        }

        /// <summary>
        /// Shows a modal password dialog owned by this page; on OK it performs the page jump and
        /// records the current time for this jump index. Keyboard input is forced on while the
        /// dialog is open and the previous setting is put back afterwards. With no current page
        /// nothing is shown.
        /// </summary>
        public void ShowPasswordInput(int pagejumpIndex, bool isRemoteIndex, string password, string pageTransition)
        {
            this.pagejumpIndex = pagejumpIndex;
            if (Program.CurrentProject.CurrentPage != null)
            {
                bool allowKeyboard = Program.MySettings.AllowKeyboardInput;
                Program.MySettings.AllowKeyboardInput = true;
                using (priberel.Forms.PasswordRequest request = new priberel.Forms.PasswordRequest(password))
                {
                    DialogResult result = request.ShowDialog(this);
                    if (result == DialogResult.OK)
                    {
                        Program.CurrentProject.PageJumpMethod(pagejumpIndex, true, isRemoteIndex, pageTransition);

                        // The time is stored under the jump index, adding the entry the first time
                        // the index succeeds.
                        if (Program.LastPasswordRequest.ContainsKey(pagejumpIndex))
                        {
                            Program.LastPasswordRequest[pagejumpIndex] = DateTime.Now;
                        }
                        else
                        {
                            Program.LastPasswordRequest.Add(pagejumpIndex, DateTime.Now);
                        }
                    }
                }
                Program.MySettings.AllowKeyboardInput = allowKeyboard;
            }            
        }

        #region IDisposable

        /// <summary>
        /// The finalizer passes false, so only the disposed flag and base cleanup run, not the
        /// disposal of managed members.
        /// </summary>
        ~WFPage()
        {
            this.Dispose(false);
        }

        public new void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool disposed = false;

        /// <summary>
        /// The flag makes repeated calls do nothing. With disposing true it disposes each control
        /// in the list, then the entered and focused controls, the cached background and the
        /// properties, setting each field to null before base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    foreach (IxvaraControl cur in this.IxvaraControls)
                    {
                        ((WFControl)cur).Dispose();
                    }
                    if (this.enteredControl != null)
                    {
                        this.enteredControl.Dispose();
                    }
                    this.enteredControl = null;
                    if (this.focusedItem != null)
                    {
                        this.focusedItem.Dispose();
                    }
                    this.focusedItem = null;
                    if (this.createdPageImage != null)
                    {
                        this.createdPageImage.Dispose();
                    }
                    this.createdPageImage = null;
                    if (this.props != null)
                    {
                        this.props.Dispose();
                    }
                    this.props = null;
                }

                this.disposed = true;
                base.Dispose(disposing);
            }
        }

        #endregion

        
        /// <summary>
        /// Explicit IPage implementation that forwards to the panel's own BringToFront.
        /// </summary>
        void IPage.BringToFront()
        {
            this.BringToFront();
        }        
    }
}

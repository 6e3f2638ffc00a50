/*
 * Describes a text field whose image is text drawn inside an optional border. Text alignment,
 * border width and the template type all come from the template. The class also stores ticker mode
 * and speed, an on-screen-keyboard flag and an enter-key flag, and these four values go through
 * serialization and cloning. CreateObjectImages renders one bitmap at the current RealSize without
 * measuring the text. That bitmap becomes the default image, which the mouse-down and mouse-over
 * getters also return.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Drawing;

namespace SharedLibrary.Code.Properties
{
    [Serializable]
    public class ControlPropertiesTextfield : ControlProperties, ISerializable
    {
        #region Constructors

        public ControlPropertiesTextfield()
            : this(40, 100, 0, 0)
        {
        }

        public ControlPropertiesTextfield(int width, int height, int x, int y)
            : this(width, height, x, y, new Templates.ControlTemplateTextfield())
        {
        }

        public ControlPropertiesTextfield(int width, int height, int x, int y, Templates.ControlTemplate template)
            : base(width, height, x, y, template)
        {
            ObjectType = ObjectType.Textfield;
        }

        #region Serialization
        /// <summary>
        /// TickerMode and TickerSpeed share the outer try block. If TickerSpeed is missing, an
        /// already-read TickerMode is kept, but the keyboard and enter-key reads are skipped and
        /// keep their field defaults. The inner try blocks only cover streams that have the ticker
        /// keys but lack one of the two flags.
        /// </summary>
        protected ControlPropertiesTextfield(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
        {
            try
            {
                this.TickerMode = (SharedLibrary.Code.Properties.TickMode)info.GetValue("TickerMode", typeof(SharedLibrary.Code.Properties.TickMode));
                this.TickerSpeed = info.GetInt32("TickerSpeed");

                try
                {
                    this.ShowOnScreenKeyboard = info.GetBoolean("ShowOnScreenKeyboard");
                }
                catch { this.ShowOnScreenKeyboard = false; }

                try
                {
                    this.AllowEnterKey = info.GetBoolean("AllowEnterKey");
                }
                catch { this.AllowEnterKey = true; }
            }
            catch { }
        }

        /// <summary>
        /// Writes all four text-field keys after the base data, under the names the deserialization
        /// constructor reads.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            info.AddValue("TickerMode", this.TickerMode);
            info.AddValue("TickerSpeed", this.TickerSpeed);
            info.AddValue("ShowOnScreenKeyboard", this.ShowOnScreenKeyboard);
            info.AddValue("AllowEnterKey", this.AllowEnterKey);
        }

        #endregion
        #endregion

        /// <summary>
        /// Overrides the base default with a 200x30 field.
        /// </summary>
        public override System.Drawing.Size DefaultSize
        {
            get
            {
                return new Size(200, 30);
            }
        }

        TickMode tickerMode;
        public TickMode TickerMode
        {
            get
            {
                return this.tickerMode;
            }
            set
            {
                this.tickerMode = value;
            }
        }

        /// <summary>
        /// Starts at 1 and stays at 1 when deserialization skips the ticker keys.
        /// </summary>
        int tickerSpeed = 1;
        public int TickerSpeed
        {
            get
            {
                return this.tickerSpeed;
            }
            set
            {
                this.tickerSpeed = value;
            }
        }

        /// <summary>
        /// Starts false, which matches the fallback used when the key is missing from a stream.
        /// </summary>
        bool showOnScreenKeyboard = false;
        public bool ShowOnScreenKeyboard
        {
            get
            {
                return showOnScreenKeyboard;
            }
            set
            {
                showOnScreenKeyboard = value;
            }
        }

        /// <summary>
        /// Starts true, which matches the fallback used when the key is missing from a stream.
        /// </summary>
        bool allowEnterKey = true;
        public bool AllowEnterKey
        {
            get
            {
                return this.allowEnterKey;
            }
            set
            {
                this.allowEnterKey = value;
            }
        }

        public override void CreateObjectImages()
        {
            base.CreateObjectImages();
            try
            {

                // The bitmap uses RealSize as it stands. Text longer than the field is clipped to
                // the rectangle, not measured.
                using (Image bmp1 = new Bitmap(RealSize.Width, RealSize.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp1))
                    {
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;

                        using (SolidBrush b = new SolidBrush(this.ForeColor))
                        {
                            using (StringFormat sf = new StringFormat())
                            {
                                // Without a template, both alignments keep the StringFormat
                                // defaults. A template of any other type fails the cast, and the
                                // outer catch logs the error.
                                if (this.Template != null)
                                {
                                    sf.Alignment = ((Templates.ControlTemplateTextfield)this.Template).AlignmentHorizontal;
                                    sf.LineAlignment = ((Templates.ControlTemplateTextfield)this.Template).AlignmentVertical;
                                }

                                if (this.BackColor != Color.Transparent)
                                {
                                    g.FillRectangle(new SolidBrush(this.BackColor), 0, 0, this.RealSize.Width, this.RealSize.Height); //draw background
                                }

                                // The pen is centred on the outline, so the rectangle is inset by
                                // floor(w/2) and shrunk by floor(w/2) + ceil(w/2) = w. Example: a
                                // border width of 3 on a 200x30 field gives a rectangle at (1,1)
                                // of size 197x27.
                                if (this.Template != null && ((Templates.ControlTemplateTextfield)this.Template).BorderWidth > 0)
                                {
                                    int borderWidth = ((Templates.ControlTemplateTextfield)this.Template).BorderWidth;
                                    g.DrawRectangle(new Pen(new SolidBrush(this.LineColor),
                                        borderWidth), 
                                        new Rectangle((int)Math.Floor(new decimal(borderWidth) / 2),
                                        (int)Math.Floor(new decimal(borderWidth) / 2),
                                        RealSize.Width - (int)Math.Ceiling(new decimal(borderWidth) / 2) - (int)Math.Floor(new decimal(borderWidth) / 2),
                                        RealSize.Height - (int)Math.Ceiling(new decimal(borderWidth) / 2) - (int)Math.Floor(new decimal(borderWidth) / 2)) );
                                }

                                // Drawn after the background and the border, so the text sits on
                                // top of both and follows the template's horizontal and vertical
                                // alignment.
                                g.DrawString(this.Text, this.Font, b, new Rectangle(0, 0, this.RealSize.Width, this.RealSize.Height), sf);
                            }
                        }

                        // The clone is kept, because bmp1 is disposed when its using block ends.
                        this.defaultImage = (Image)bmp1.Clone();
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so defaultImage keeps its previous value.
                Components.WriteToEventLog("ControlPropertiesTextfield.CreateObjectImages() : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Pressed and hover states show the same image as the default state.
        /// </summary>
        public override Image MouseDownImage
        {
            get
            {
                return DefaultImage;
            }
        }

        public override Image MouseOverImage
        {
            get
            {
                return DefaultImage;
            }
        }

        /// <summary>
        /// Same copy pattern as the other controls: commands and template go through Clone, and
        /// everything else is assigned directly. It also copies the four text-field fields so the
        /// ticker and input settings carry over.
        /// </summary>
        protected override object CloneIndividually()
        {
            ControlPropertiesTextfield result = new ControlPropertiesTextfield();
            result.AllowInput = this.AllowInput;
            result.AllowOverlayDrawing = this.AllowOverlayDrawing;
            result.commands = new List<IxvaraCommand>();
            foreach (IxvaraCommand item in this.commands)
            {
                result.commands.Add((IxvaraCommand)item.Clone());
            }
            result.enabled = this.enabled;
            result.lockPositionAndSize = this.lockPositionAndSize;
            result.ExecuteEventsIfNotVisible = this.ExecuteEventsIfNotVisible;
            result.Id = this.Id;
            result.initialValue = this.initialValue;
            result.maxValue = this.maxValue;
            result.minValue = this.minValue;
            result.name = this.name;
            result.overlayImage = this.overlayImage;
            result.overlayImageLayout = this.overlayImageLayout;
            result.overlayPercent = this.overlayPercent;
            result.path = this.path;
            result.realLocation = this.realLocation;
            result.realSize = this.realSize;
            result.region = this.region;
            result.RemoteIndex = this.RemoteIndex;
            result.RepeatTimerInterval = this.RepeatTimerInterval;
            result.ShowPleaseStandByMessage = this.ShowPleaseStandByMessage;
            result.template = (Templates.ControlTemplate)this.template.Clone();
            result.text = this.text;
            result.UpdateInterval = this.UpdateInterval;
            result.value = this.value;
            result.VisibilityConditionOperator = this.VisibilityConditionOperator;
            result.VisibilityConditionValue1 = this.VisibilityConditionValue1;
            result.VisibilityConditionValue2 = this.VisibilityConditionValue2;
            result.visible = this.visible;
            result.showInDesignView = this.showInDesignView;
            result.groupName = this.groupName;
            result.tickerMode = this.tickerMode;
            result.tickerSpeed = this.tickerSpeed;
            result.showOnScreenKeyboard = this.showOnScreenKeyboard;
            result.allowEnterKey = this.allowEnterKey;
            return result;
        } 
    }
}

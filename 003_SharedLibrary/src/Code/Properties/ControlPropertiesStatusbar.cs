/*
 * Draws a bar control whose filled part is proportional to (Value - MinValue) / (MaxValue -
 * MinValue). Alignment chooses whether the fill runs along the width or the height, and
 * LeftToRight chooses which end it starts from. The template selects one of two modes. Colour mode
 * uses gradient brushes and an optional border. Image mode uses a background image and a cropped
 * slice of a foreground image. Only defaultImage is generated; the mouse-down and mouse-over
 * getters return DefaultImage. Serialization adds Alignment and LeftToRight, and each has a
 * fallback when its key is missing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SharedLibrary.Code.Properties
{
    [Serializable]
    public class ControlPropertiesStatusbar : ControlProperties, ISerializable
    {

        #region Constructors

        /// <summary>
        /// Chains to the four-argument constructor, so the default instance also gets an initial
        /// value of 50.
        /// </summary>
        public ControlPropertiesStatusbar()
            : this(40, 100, 0, 0)
        {

        }

        public ControlPropertiesStatusbar(int width, int height, int x, int y)
            : this(width, height, x, y, new Templates.ControlTemplateStatusbar())
        {
            // Runs after the five-argument constructor returns. Code that calls that constructor
            // directly keeps whatever initial value the base sets.
            this.initialValue = 50;
        }

        public ControlPropertiesStatusbar(int width, int height, int x, int y, Templates.ControlTemplate template)
            : base(width, height, x, y, template)
        {
            ObjectType = ObjectType.Statusbar;
        }


        #region Serialization
        /// <summary>
        /// Each key is read in its own try block, so a stream without LeftToRight still restores
        /// Alignment. Missing values fall back to Horizontal and true.
        /// </summary>
        protected ControlPropertiesStatusbar(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            try
            {
                // A missing key makes GetValue throw, and the catch substitutes a horizontal bar.
                Alignment = (LinearGradientMode)info.GetValue("Alignment", typeof(LinearGradientMode));
            }
            catch { Alignment = LinearGradientMode.Horizontal; }

            try
            {
                this.LeftToRight = info.GetBoolean("LeftToRight");
            }
            catch { this.LeftToRight = true; }
        }

        /// <summary>
        /// Writes both keys after the base data, under the same names the deserialization
        /// constructor reads.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            info.AddValue("Alignment", this.Alignment);
            info.AddValue("LeftToRight", this.LeftToRight);
        }

        #endregion
        #endregion

        /// <summary>
        /// Overrides the base default with a 200x30 bar.
        /// </summary>
        public override System.Drawing.Size DefaultSize
        {
            get
            {
                return new Size(200, 30);
            }
        }

        /// <summary>
        /// Only Horizontal and Vertical affect layout. With either diagonal mode, the fill size
        /// stays at its 0x0 starting value.
        /// </summary>
        LinearGradientMode alignment;
        public LinearGradientMode Alignment
        {
            get
            {
                return this.alignment;
            }
            set
            {
                this.alignment = value;
            }
        }

        /// <summary>
        /// Defaults to true. For a vertical bar, true means the fill grows upward from the bottom
        /// edge.
        /// </summary>
        bool leftToRight = true;
        public bool LeftToRight
        {
            get
            {
                return this.leftToRight;
            }
            set
            {
                this.leftToRight = value;
            }
        }

        public override void CreateObjectImages()
        {
            base.CreateObjectImages();
            try
            {
                using (Image bmp1 = new Bitmap(RealSize.Width, RealSize.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp1))
                    {
                        // A range of zero would divide by zero below, so the fill size is forced
                        // to 1x1 instead.
                        int range = MaxValue - MinValue;
                        Size size = new Size();

                        if (range == 0)
                        {
                            size = new Size(1, 1);
                        }
                        else
                            //BACKGROUND
                            if (alignment == LinearGradientMode.Horizontal)
                            {
                                // Example: RealSize.Width 200, MinValue 0, MaxValue 100, Value 37
                                // gives 200 * 0.37 = 74, so the fill is 74 pixels wide and full
                                // height.
                                int width = (int)Math.Round(RealSize.Width * ((double)(Value - MinValue) / (double)range));
                                size = new Size(width, RealSize.Height);
                            }
                            else if (alignment == LinearGradientMode.Vertical)
                            {
                                // Same proportion applied to the height; the width stays at the
                                // full bar width.
                                int height = (int)Math.Round(RealSize.Height * ((double)(Value - MinValue) / (double)range));
                                size = new Size(RealSize.Width, height);
                            }
                        

                        //fill statusbar
                        if(((Templates.ControlTemplateStatusbar)this.Template).UseColors)
                        {
                            // The background and the fill each choose their gradient direction
                            // from their own template flag. Both default to horizontal.
                            LinearGradientMode mode1 = LinearGradientMode.Horizontal;
                            LinearGradientMode mode2 = LinearGradientMode.Horizontal;

                            if(((Templates.ControlTemplateStatusbar)this.Template).GradientVertical)
                            {
                                mode1 = LinearGradientMode.Vertical;
                            }

                            if(((Templates.ControlTemplateStatusbar)this.Template).Foreground_GradientVertical)
                            {
                                mode2 = LinearGradientMode.Vertical;
                            }

                         Brush brbg = new LinearGradientBrush(new Rectangle(0, 0, RealSize.Width, RealSize.Height),BackColor,((Templates.ControlTemplateStatusbar)this.Template).BackColor2,mode1);

                            g.FillRectangle(brbg,0, 0,RealSize.Width,RealSize.Height); //draw background

                          // The fill brush spans the whole bar rectangle rather than just the
                          // filled area. The fill therefore reveals a fixed portion of one
                          // gradient instead of stretching the gradient as the value changes.
                          Brush br = new LinearGradientBrush(new Rectangle(0, 0, RealSize.Width, RealSize.Height), this.ForeColor, ((Templates.ControlTemplateStatusbar)this.Template).ForeColor2, mode2);

                            // For right-to-left, the fill is shifted by RealSize.Width -
                            // size.Width so it stays anchored to the right edge.
                            if (alignment == LinearGradientMode.Horizontal)
                            {
                                if (leftToRight)
                                {
                                    g.FillRectangle(br, 0, 0, size.Width, size.Height); //left to right
                                }
                                else
                                    g.FillRectangle(br, RealSize.Width - size.Width, 0, size.Width, size.Height); //right to left
                            }
                            else
                                if (alignment == LinearGradientMode.Vertical)
                                {
                                    if (leftToRight)
                                    {
                                        // For bottom-to-top, the fill starts at RealSize.Height -
                                        // size.Height so it stays anchored to the bottom edge.
                                        g.FillRectangle(br, 0, RealSize.Height - size.Height, size.Width, RealSize.Height); //bottom to top
                                    }
                                    else
                                        g.FillRectangle(br, 0, 0, RealSize.Width, size.Height); //top to bottom


                            }


                            // A border is drawn only when BorderWidth is positive. Inset alignment
                            // keeps the pen stroke inside the rectangle.
                            if (((Templates.ControlTemplateStatusbar)this.Template).BorderWidth > 0)
                            {
                                using (Pen p = new Pen(new SolidBrush(LineColor), ((Templates.ControlTemplateStatusbar)this.Template).BorderWidth))
                                {
                                    p.Alignment = PenAlignment.Inset;

                                    // With a 1-pixel pen, subtracting one puts the right and
                                    // bottom lines on the last pixel column and row rather than
                                    // just outside the bitmap.
                                    if (((Templates.ControlTemplateStatusbar)this.Template).BorderWidth == 1)
                                    {
                                        g.DrawRectangle(p, 0, 0, RealSize.Width - 1, RealSize.Height - 1);
                                    }
                                    else
                                    {
                                        g.DrawRectangle(p, 0, 0, RealSize.Width, RealSize.Height);
                                    }
                                }
                            }
                            br.Dispose();
                        }
                        else
                        {
                            // if no background image draw a black rectangle
                            if (((Templates.ControlTemplateStatusbar)this.Template).Background_Image != null)
                            {
                                // Locks the template's shared image object while drawing it, so
                                // other code that locks the same image cannot use it at the same
                                // time.
                                lock (((Templates.ControlTemplateStatusbar)this.Template).Background_Image)
                                {
                                    g.DrawImage(((Templates.ControlTemplateStatusbar)this.Template).Background_Image, 0, 0, RealSize.Width, RealSize.Height); //draw background
                                }
                            }
                            else
                            {
                                // Without a background image, the whole bar is filled black.
                                g.FillRectangle(new SolidBrush(Color.Black), 0, 0, RealSize.Width, RealSize.Height); //draw background
                            }


                            //val
                            if (((Templates.ControlTemplateStatusbar)this.Template).Foreground_Image != null)
                            {
                                lock (((Templates.ControlTemplateStatusbar)this.Template).Foreground_Image)
                                {
                                    Image el = ((Templates.ControlTemplateStatusbar)this.Template).Foreground_Image;
                                    // Scales the fill width into image pixels, truncated by the
                                    // int cast. Example: an image 400 wide on a bar 200 wide with
                                    // a 74-pixel fill gives 400 * 74 / 200 = 148 source pixels.
                                    int elCovSize = (int)(((double)el.Width * (double)size.Width) / (double)RealSize.Width);

                                    // In the DrawImage call below, dest is the source rectangle
                                    // inside the image and covered is the destination on the bar.
                                    // By default both start at the left edge.
                                    Rectangle dest = new Rectangle(0, 0, elCovSize, el.Height);
                                    Rectangle covered = new Rectangle(0, 0, size.Width, size.Height);

                                    if (alignment == LinearGradientMode.Horizontal)
                                    {
                                        if (!leftToRight)
                                        {
                                            covered = new Rectangle(RealSize.Width - size.Width, 0, size.Width, size.Height);
                                            // For right-to-left, the rightmost slice of the image
                                            // is taken and placed at the right end of the bar.
                                            dest = new Rectangle(el.Width - elCovSize, 0, elCovSize, el.Height);
                                        }
                                    }
                                    else
                                        if (alignment == LinearGradientMode.Vertical)
                                        {
                                            // Vertical bars scale the height in the same way.
                                            // Bottom-to-top takes the bottom slice of the image,
                                            // and top-to-bottom takes the top slice at full image
                                            // width.
                                            int elCovHeight = (int)(((double)el.Height * (double)size.Height) / (double)RealSize.Height);

                                            if (leftToRight)
                                            {
                                                covered = new Rectangle(0, RealSize.Height - size.Height, size.Width, size.Height);
                                                dest = new Rectangle(0, el.Height - elCovHeight, el.Width, elCovHeight);
                                            }
                                            else
                                            {
                                                dest = new Rectangle(0, 0, el.Width, elCovHeight);
                                            }
                                        }

                                    // Draws the selected part of the image, scaled into the
                                    // covered area of the bar, in pixel units.
                                    g.DrawImage(el, covered, dest, GraphicsUnit.Pixel);
                                }
                            }
                            else
                            {
                                // Without a foreground image, a dark gray block is drawn. It
                                // starts 1 pixel in from the top-left and is 3 pixels narrower and
                                // 2 pixels shorter than the fill.
                                g.FillRectangle(new SolidBrush(Color.DarkGray), 1, 1, size.Width - 3, size.Height - 2);
                            } //-val
                        }
                    } //end image generation

                    // Only the default image is stored. The mouse-state getters below reuse it.
                    defaultImage = (Image)bmp1.Clone();
                    //end generate default image
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so defaultImage keeps its previous value.
                Components.WriteToEventLog("ControlPropertiesStatusbar.CreateObjectImages() : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }

        }

        /// <summary>
        /// The bar has no separate pressed or hover look; both states show the default image.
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
        /// Same copy pattern as the other controls. It additionally carries alignment and
        /// leftToRight, so the clone keeps the fill direction.
        /// </summary>
        protected override object CloneIndividually()
        {
            ControlPropertiesStatusbar result = new ControlPropertiesStatusbar();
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
            result.alignment = this.alignment;
            result.leftToRight = this.leftToRight;
            return result;
        } 
    }
}

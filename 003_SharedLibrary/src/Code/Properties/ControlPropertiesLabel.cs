/*
 * Describes a label whose image is text drawn onto a bitmap sized to fit that text. The
 * constructors pass a size, a position and a label template down to the base class. Serialization
 * adds one extra key, TextAlignment, to the base data. CreateObjectImages first calls
 * UpdateAutoSize so RealSize matches the measured text, then paints the background and the text.
 * It stores one cloned bitmap as the default, mouse-down and mouse-over image. CloneIndividually
 * rebuilds a copy field by field.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Drawing;

namespace SharedLibrary.Code.Properties
{
    [Serializable]
    public class ControlPropertiesLabel : ControlProperties, ISerializable
    {
        #region Constructors

        /// <summary>
        /// Passes width 40, height 100 and position 0,0 down the chain. CreateObjectImages replaces
        /// this size through UpdateAutoSize whenever images are built.
        /// </summary>
        public ControlPropertiesLabel()
            : this(40, 100, 0, 0)
        {
        }

        public ControlPropertiesLabel(int width, int height, int x, int y)
            : this(width, height, x, y, new Templates.ControlTemplateLabel())
        {
        }

        public ControlPropertiesLabel(int width, int height, int x, int y, Templates.ControlTemplate template)
            : base(width, height, x, y, template)
        {
            // Set after the base constructor has run, so the label type is applied whatever
            // template was passed in.
            ObjectType = ObjectType.Label;
        }

        #region Serialization
        
        protected ControlPropertiesLabel(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // If the stream has no TextAlignment entry, GetValue throws and the empty catch keeps
            // the field's default of StringAlignment.Near.
            try
            {
                this.TextAlignment = (StringAlignment)info.GetValue("TextAlignment", typeof(StringAlignment));
            }
            catch { }
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            // Uses the same key the deserialization constructor reads, so a saved label restores
            // its alignment.
            info.AddValue("TextAlignment", this.TextAlignment);
        }

        #endregion
        #endregion


        /// <summary>
        /// Backing field for TextAlignment; CloneIndividually copies it directly.
        /// </summary>
        StringAlignment alignment;
        public StringAlignment TextAlignment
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

        public override void CreateObjectImages()
        {
            base.CreateObjectImages();
            try
            {
                // Must run before the bitmap is created, because the bitmap takes its dimensions
                // from RealSize.
                UpdateAutoSize();

                using (Image bmp = new Bitmap(this.RealSize.Width, this.RealSize.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                        g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighSpeed;

                        using (Brush b = new SolidBrush(this.ForeColor))
                        {

                            // A transparent back colour skips the fill, so the new bitmap's pixels
                            // stay unpainted behind the text.
                            if (this.BackColor != Color.Transparent)
                            {
                                g.FillRectangle(new SolidBrush(this.BackColor), 0, 0, this.RealSize.Width, this.RealSize.Height); //draw background
                            }

                            using (StringFormat sf = new StringFormat())
                            {
                                // TextAlignment only sets LineAlignment, which is the vertical
                                // placement inside the rectangle. Horizontal placement keeps the
                                // StringFormat default.
                                sf.LineAlignment = this.TextAlignment;
                                g.DrawString(this.Text, this.Font, b, new RectangleF(0, 0, this.RealSize.Width, this.RealSize.Height), sf);
                            }

                            b.Dispose();

                            // The three image fields share one clone, so the label looks the same
                            // in every mouse state. The clone outlives bmp, which the using block
                            // disposes.
                            this.defaultImage = this.mouseDownImage = this.mouseOverImage = (Image)bmp.Clone();
                        }
                    } //end image generation
                }//end dispose bitmap
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown. If drawing fails before the assignment
                // above, the image fields keep their previous values.
                Components.WriteToEventLog("ControlPropertiesLabel.CreateObjectImages() : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Measures the text with the Graphics of a scratch 10x10 bitmap. SizeF.ToSize truncates,
        /// and one pixel is added in each direction. For example, a measured 57.6 x 18.3 becomes
        /// 57x18 and then a RealSize of 58x19. Null or empty text falls back to 50x20.
        /// </summary>
        public void UpdateAutoSize()
        {
            if (this.Text != null && this.Text.Length > 0)
            {
                using (Image b = new Bitmap(10, 10))
                {
                    using (Graphics g = Graphics.FromImage(b))
                    {
                        SizeF size = g.MeasureString(this.Text, this.Font);

                        // The setter is only called when the new size differs from the current
                        // one.
                        if (this.RealSize.Width != size.ToSize().Width + 1 || this.RealSize.Height != size.ToSize().Height + 1)
                        {
                            this.RealSize = new Size(size.ToSize().Width + 1, size.ToSize().Height + 1);
                        }
                    }
                }
            }
            else
            {
                this.RealSize = new Size(50, 20);
            }
        }

        /// <summary>
        /// Starts from the parameterless constructor and overwrites its state. Commands and the
        /// template are copied through Clone. Every other field is assigned directly, so any
        /// reference-type values among them are shared with the source.
        /// </summary>
        protected override object CloneIndividually()
        {
            ControlPropertiesLabel result = new ControlPropertiesLabel();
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
            // Copies the label-specific alignment so the clone keeps its TextAlignment.
            result.alignment = this.alignment;
            return result;
        }  
    }
}

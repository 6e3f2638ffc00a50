using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Properties of a fader. The images show the track with the knob at the current value
    /// (between MinValue and MaxValue); a fader higher than wide runs from bottom to top.
    /// </summary>
    [Serializable]
    public class ControlPropertiesFader : ControlProperties, ISerializable
    {
        #region Constructors

        public ControlPropertiesFader()
            : this(40, 200, 0, 0)
        {
        }

        public ControlPropertiesFader(int width, int height, int x, int y)
            : this(width, height, x, y, new ControlTemplateFader())
        {
        }

        public ControlPropertiesFader(int width, int height, int x, int y, ControlTemplate template)
            : base(width, height, x, y, template)
        {
            ObjectType = ObjectType.Fader;
        }

        protected ControlPropertiesFader(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        #endregion

        public override void CreateObjectImages()
        {
            base.CreateObjectImages();
            try
            {
                Image oldDefault = this.defaultImage, oldDown = this.mouseDownImage;
                this.defaultImage = this.mouseOverImage = DrawState(false);
                this.mouseDownImage = DrawState(true);
                if (oldDefault != null && oldDefault != this.defaultImage) oldDefault.Dispose();
                if (oldDown != null && oldDown != this.mouseDownImage && oldDown != oldDefault) oldDown.Dispose();
            }
            catch (Exception ex)
            {
                Components.WriteToEventLog("ControlPropertiesFader.CreateObjectImages() : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }

        private Image DrawState(bool down)
        {
            ControlTemplateFader t = this.template as ControlTemplateFader;
            int w = Math.Max(1, this.RealSize.Width);
            int h = Math.Max(1, this.RealSize.Height);
            bool vertical = this.RealSize.Height > this.RealSize.Width;
            Size knob = t != null ? t.KnobSize : new Size(20, 20);
            if (vertical) knob.Width = Math.Min(Math.Max(knob.Width, 1), w);
            else knob.Height = Math.Min(Math.Max(knob.Height, 1), h);
            knob.Width = Math.Min(Math.Max(knob.Width, 1), w);
            knob.Height = Math.Min(Math.Max(knob.Height, 1), h);

            double range = this.MaxValue - this.MinValue;
            double ratio = range > 0 ? (double)(Math.Min(Math.Max(this.Value, this.MinValue), this.MaxValue) - this.MinValue) / range : 0;

            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                Rectangle rect = new Rectangle(0, 0, w, h);

                Image image = t == null ? null : (down && t.Down_Image != null ? t.Down_Image : t.Image);
                if (image != null && (t == null || !t.UseColors))
                {
                    g.DrawImage(image, rect);
                }
                else
                {
                    Color c1 = t == null ? this.BackColor : (down ? t.Down_BackColor : t.BackColor);
                    Color c2 = t == null ? this.BackColor : (down ? t.Down_BackColor2 : t.BackColor2);
                    bool gradientVertical = t == null || (down ? t.Down_GradientVertical : t.GradientVertical);
                    using (Brush b = new LinearGradientBrush(rect, c1, c2, gradientVertical ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal))
                        g.FillRectangle(b, rect);
                }

                // grid lines along the track
                int grid = t != null ? t.GridHeight : 5;
                using (Pen p = new Pen(Color.FromArgb(80, this.LineColor)))
                {
                    if (grid > 0)
                    {
                        int steps = 10;
                        for (int i = 1; i < steps; i++)
                        {
                            if (vertical)
                            {
                                int y = h - i * h / steps;
                                g.DrawLine(p, (w - grid * 2) / 2, y, (w + grid * 2) / 2, y);
                            }
                            else
                            {
                                int x = i * w / steps;
                                g.DrawLine(p, x, (h - grid * 2) / 2, x, (h + grid * 2) / 2);
                            }
                        }
                    }
                }

                Rectangle knobRect;
                if (vertical)
                    knobRect = new Rectangle((w - knob.Width) / 2, (int)Math.Round((h - knob.Height) * (1 - ratio)), knob.Width, knob.Height);
                else
                    knobRect = new Rectangle((int)Math.Round((w - knob.Width) * ratio), (h - knob.Height) / 2, knob.Width, knob.Height);
                Color knobColor = t != null ? t.Knob_BackColor : this.ForeColor;
                using (Brush b = new SolidBrush(knobColor))
                    g.FillRectangle(b, knobRect);
                Color border = t != null ? (down ? t.Down_BorderColor : t.BorderColor) : this.LineColor;
                using (Pen p = new Pen(border, 1))
                {
                    g.DrawRectangle(p, knobRect.X, knobRect.Y, knobRect.Width - 1, knobRect.Height - 1);
                    g.DrawRectangle(p, 0, 0, w - 1, h - 1);
                }

                if (t != null)
                {
                    using (Brush b = new SolidBrush(this.ForeColor))
                    using (Font f = new Font(this.Font.FontFamily, Math.Max(6f, this.Font.Size * 0.6f)))
                    using (StringFormat sf = new StringFormat())
                    {
                        if (vertical)
                        {
                            sf.Alignment = StringAlignment.Center;
                            sf.LineAlignment = StringAlignment.Near;
                            g.DrawString(t.LabelMax, f, b, new RectangleF(0, 0, w, h), sf);
                            sf.LineAlignment = StringAlignment.Far;
                            g.DrawString(t.LabelMin, f, b, new RectangleF(0, 0, w, h), sf);
                        }
                        else
                        {
                            sf.LineAlignment = StringAlignment.Center;
                            sf.Alignment = StringAlignment.Near;
                            g.DrawString(t.LabelMin, f, b, new RectangleF(0, 0, w, h), sf);
                            sf.Alignment = StringAlignment.Far;
                            g.DrawString(t.LabelMax, f, b, new RectangleF(0, 0, w, h), sf);
                        }
                    }
                }
            }
            return bmp;
        }

        protected override object CloneIndividually()
        {
            ControlPropertiesFader result = new ControlPropertiesFader();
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
            result.template = this.template == null ? null : (ControlTemplate)this.template.Clone();
            result.text = this.text;
            result.UpdateInterval = this.UpdateInterval;
            result.value = this.value;
            result.VisibilityConditionOperator = this.VisibilityConditionOperator;
            result.VisibilityConditionValue1 = this.VisibilityConditionValue1;
            result.VisibilityConditionValue2 = this.VisibilityConditionValue2;
            result.visible = this.visible;
            result.showInDesignView = this.showInDesignView;
            result.groupName = this.groupName;
            return result;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Properties of an indicator (lamp). It is on while its value is above MinValue; the image
    /// then uses the template's on colours/image, otherwise the Off_ ones.
    /// </summary>
    [Serializable]
    public class ControlPropertiesIndicator : ControlProperties, ISerializable
    {
        #region Constructors

        public ControlPropertiesIndicator()
            : this(40, 40, 0, 0)
        {
        }

        public ControlPropertiesIndicator(int width, int height, int x, int y)
            : this(width, height, x, y, new ControlTemplateIndicator())
        {
        }

        public ControlPropertiesIndicator(int width, int height, int x, int y, ControlTemplate template)
            : base(width, height, x, y, template)
        {
            ObjectType = ObjectType.Indicator;
        }

        protected ControlPropertiesIndicator(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        #endregion

        public override void CreateObjectImages()
        {
            base.CreateObjectImages();
            try
            {
                Image old = this.defaultImage;
                this.defaultImage = this.mouseOverImage = this.mouseDownImage = DrawState(this.Value > this.MinValue);
                if (old != null && old != this.defaultImage) old.Dispose();
            }
            catch (Exception ex)
            {
                Components.WriteToEventLog("ControlPropertiesIndicator.CreateObjectImages() : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }

        private Image DrawState(bool on)
        {
            ControlTemplateIndicator t = this.template as ControlTemplateIndicator;
            int w = Math.Max(1, this.RealSize.Width);
            int h = Math.Max(1, this.RealSize.Height);
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                Rectangle rect = new Rectangle(0, 0, w, h);
                GraphicsPath outline = this.path;
                if (outline == null)
                {
                    outline = new GraphicsPath();
                    outline.AddRectangle(rect);
                }

                Image image = t == null ? null : (on ? t.Image : t.Off_Image);
                if (image != null && !t.UseColors)
                {
                    g.SetClip(outline);
                    g.DrawImage(image, rect);
                    g.ResetClip();
                }
                else
                {
                    Color c1 = t == null ? (on ? Color.Lime : Color.Red) : (on ? t.BackColor : t.Off_BackColor);
                    Color c2 = t == null ? c1 : (on ? t.BackColor2 : t.Off_BackColor2);
                    LinearGradientMode mode = t == null ? LinearGradientMode.Vertical : (on ? t.GradientMode : t.Off_GradientMode);
                    using (Brush b = new LinearGradientBrush(rect, c1, c2, mode))
                        g.FillPath(b, outline);
                    if (t != null && t.ShineIntensity > 0)
                    {
                        g.SetClip(outline);
                        using (Brush b = new SolidBrush(Color.FromArgb(Math.Min((int)t.ShineIntensity, 255), Color.White)))
                            g.FillRectangle(b, 0, 0, w, h / 2);
                        g.ResetClip();
                    }
                }
                int borderWidth = t != null ? t.BorderWidth : 2;
                if (borderWidth > 0)
                {
                    Color line = t == null ? this.LineColor : (on ? t.LineColor : t.Off_LineColor);
                    using (Pen p = new Pen(line, borderWidth))
                    {
                        p.Alignment = PenAlignment.Inset;
                        g.DrawPath(p, outline);
                    }
                }
                if (!string.IsNullOrEmpty(this.Text))
                {
                    using (StringFormat sf = new StringFormat())
                    using (Brush b = new SolidBrush(this.ForeColor))
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        g.DrawString(this.Text, this.Font, b, new RectangleF(0, 0, w, h), sf);
                    }
                }
            }
            return bmp;
        }

        protected override object CloneIndividually()
        {
            ControlPropertiesIndicator result = new ControlPropertiesIndicator();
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

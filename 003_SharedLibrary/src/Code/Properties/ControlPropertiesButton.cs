using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Properties of a button. The three images (normal, mouse over, pressed) are drawn from the
    /// button template: colour gradient or image, shine, border and text.
    /// </summary>
    [Serializable]
    public class ControlPropertiesButton : ControlProperties, ISerializable
    {
        #region Constructors

        public ControlPropertiesButton()
            : this(100, 40, 0, 0)
        {
        }

        public ControlPropertiesButton(int width, int height, int x, int y)
            : this(width, height, x, y, new ControlTemplateButton())
        {
        }

        public ControlPropertiesButton(int width, int height, int x, int y, ControlTemplate template)
            : base(width, height, x, y, template)
        {
            ObjectType = ObjectType.Button;
        }

        #region Serialization

        protected ControlPropertiesButton(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            try
            {
                this.buttonMode = (ButtonMode)info.GetValue("ButtonMode", typeof(ButtonMode));
            }
            catch { }
            try
            {
                this.buttonType = (ButtonType)info.GetValue("ButtonType", typeof(ButtonType));
            }
            catch { }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            info.AddValue("ButtonMode", this.buttonMode);
            info.AddValue("ButtonType", this.buttonType);
        }

        #endregion
        #endregion

        private ButtonMode buttonMode = ButtonMode.Push;
        private ButtonType buttonType = ButtonType.Normal;

        /// <summary>
        /// Switch buttons stay down after a click until they are clicked again.
        /// </summary>
        public ButtonMode ButtonMode
        {
            get { return this.buttonMode; }
            set { this.buttonMode = value; }
        }

        /// <summary>
        /// Job of a fixed button on a jukebox/playlist page.
        /// </summary>
        public ButtonType ButtonType
        {
            get { return this.buttonType; }
            set { this.buttonType = value; }
        }

        public override void CreateObjectImages()
        {
            base.CreateObjectImages();
            try
            {
                ControlTemplateButton t = this.template as ControlTemplateButton;
                if (t == null)
                {
                    this.defaultImage = this.mouseOverImage = this.mouseDownImage = DrawState(this.BackColor, this.BackColor, LinearGradientMode.Vertical, this.LineColor, null, 70, 2, StringAlignment.Center, StringAlignment.Center);
                    return;
                }
                Image oldDefault = this.defaultImage, oldOver = this.mouseOverImage, oldDown = this.mouseDownImage;
                this.defaultImage = DrawState(t.BackColor, t.BackColor2, t.GradientMode, t.LineColor, t.UseColors ? null : t.Image, t.ShineIntensity, t.BorderWidth, t.AlignmentHorizontal, t.AlignmentVertical);
                this.mouseOverImage = DrawState(t.Over_BackColor, t.Over_BackColor2, t.Over_GradientMode, t.Over_LineColor, t.UseColors ? null : (t.Over_Image ?? t.Image), t.ShineIntensity, t.BorderWidth, t.AlignmentHorizontal, t.AlignmentVertical);
                this.mouseDownImage = DrawState(t.Down_BackColor, t.Down_BackColor2, t.Down_GradientMode, t.Down_LineColor, t.UseColors ? null : (t.Down_Image ?? t.Image), t.ShineIntensity, t.BorderWidth, t.AlignmentHorizontal, t.AlignmentVertical);
                DisposeIfNotShared(oldDefault);
                DisposeIfNotShared(oldOver);
                DisposeIfNotShared(oldDown);
            }
            catch (Exception ex)
            {
                Components.WriteToEventLog("ControlPropertiesButton.CreateObjectImages() : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }

        private void DisposeIfNotShared(Image image)
        {
            if (image != null && image != this.defaultImage && image != this.mouseOverImage && image != this.mouseDownImage)
                image.Dispose();
        }

        private Image DrawState(Color back1, Color back2, LinearGradientMode mode, Color line, Image image, short shine, int borderWidth, StringAlignment horizontal, StringAlignment vertical)
        {
            int w = Math.Max(1, this.RealSize.Width);
            int h = Math.Max(1, this.RealSize.Height);
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                Rectangle rect = new Rectangle(0, 0, w, h);
                GraphicsPath outline = this.path != null ? this.path : new GraphicsPath();
                if (this.path == null)
                    outline.AddRectangle(rect);

                if (image != null)
                {
                    g.SetClip(outline);
                    g.DrawImage(image, rect);
                    g.ResetClip();
                }
                else
                {
                    using (Brush b = new LinearGradientBrush(rect, back1, back2, mode))
                        g.FillPath(b, outline);
                    if (shine > 0)
                    {
                        g.SetClip(outline);
                        using (Brush b = new SolidBrush(Color.FromArgb(Math.Min((int)shine, 255), Color.White)))
                            g.FillRectangle(b, 0, 0, w, h / 2);
                        g.ResetClip();
                    }
                }
                if (borderWidth > 0)
                {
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
                        sf.Alignment = horizontal;
                        sf.LineAlignment = vertical;
                        g.DrawString(this.Text, this.Font, b, new RectangleF(borderWidth, borderWidth, w - 2 * borderWidth, h - 2 * borderWidth), sf);
                    }
                }
            }
            return bmp;
        }

        protected override object CloneIndividually()
        {
            ControlPropertiesButton result = new ControlPropertiesButton();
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
            result.buttonMode = this.buttonMode;
            result.buttonType = this.buttonType;
            return result;
        }
    }
}

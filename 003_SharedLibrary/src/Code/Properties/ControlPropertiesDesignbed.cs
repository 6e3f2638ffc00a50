using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Place holder on a calendar, playlist editor or playback viewer page; at run time the page
    /// puts the control named by BedType at its location and size, in its font.
    /// </summary>
    [Serializable]
    public class ControlPropertiesDesignbed : ControlProperties, ISerializable
    {
        #region Constructors

        public ControlPropertiesDesignbed()
            : this(100, 30, 0, 0)
        {
        }

        public ControlPropertiesDesignbed(int width, int height, int x, int y)
            : this(width, height, x, y, new ControlTemplateLabel())
        {
        }

        public ControlPropertiesDesignbed(int width, int height, int x, int y, ControlTemplate template)
            : base(width, height, x, y, template)
        {
            ObjectType = ObjectType.DesignBed;
        }

        #region Serialization

        protected ControlPropertiesDesignbed(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            try
            {
                this.bedType = (BedType)info.GetValue("BedType", typeof(BedType));
            }
            catch { }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            info.AddValue("BedType", this.bedType);
        }

        #endregion
        #endregion

        private BedType bedType = BedType.Calendar;

        public BedType BedType
        {
            get { return this.bedType; }
            set { this.bedType = value; }
        }

        /// <summary>
        /// Draws the bed as a framed box with its bed type, as the page preview shows it.
        /// </summary>
        public override void CreateObjectImages()
        {
            base.CreateObjectImages();
            try
            {
                int w = Math.Max(1, this.RealSize.Width);
                int h = Math.Max(1, this.RealSize.Height);
                Image old = this.defaultImage;
                Bitmap bmp = new Bitmap(w, h);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    if (this.BackColor != Color.Transparent)
                    {
                        using (Brush b = new SolidBrush(this.BackColor))
                            g.FillRectangle(b, 0, 0, w, h);
                    }
                    using (Pen p = new Pen(this.LineColor))
                    {
                        p.DashStyle = DashStyle.Dash;
                        g.DrawRectangle(p, 0, 0, w - 1, h - 1);
                    }
                    using (Brush b = new SolidBrush(this.ForeColor))
                    using (StringFormat sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;
                        g.DrawString(this.bedType.ToString(), this.Font, b, new RectangleF(0, 0, w, h), sf);
                    }
                }
                this.defaultImage = this.mouseOverImage = this.mouseDownImage = bmp;
                if (old != null && old != bmp) old.Dispose();
            }
            catch (Exception ex)
            {
                Components.WriteToEventLog("ControlPropertiesDesignbed.CreateObjectImages() : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }

        protected override object CloneIndividually()
        {
            ControlPropertiesDesignbed result = new ControlPropertiesDesignbed();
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
            result.bedType = this.bedType;
            return result;
        }
    }
}

/*
 * Holds the colours and font that a calendar view is drawn with, and copies them through binary
 * serialization and Clone. The name constructor applies a flat look on top of the field
 * initializers. The serialization constructor instead reads every colour back by key, so the keys
 * there must match those written in GetObjectData. AllDayEventsBackColor is never stored as given:
 * its setter blends the value halfway with the current BackColor through InterpolateColors.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;

namespace SharedLibrary.Code.Templates
{
    /// <summary>
    /// ControlTemplate for a Calendar
    /// </summary>
    [Serializable()]
    public class ControlTemplateCalendar : ControlTemplate
    {
        /// <summary>
        ///  Let the resource manager load the default template for you
        /// </summary>
        public ControlTemplateCalendar()
            : this(Components.RM.GetString("DEFAULT_TEMPLATE"))
        {
        }

        /// <summary>
        /// Field initializers bypass the property setter, so this starting White is not blended
        /// with BackColor.
        /// </summary>
        protected Color allDayEventsBackColor = Color.White;

        /// <summary>
        /// HourSeperateColor is the only colour here that the name constructor leaves at its
        /// initializer value.
        /// </summary>
        public Color HourSeperateColor = Color.FromArgb(199, 203, 209);
        public Color HalfHourSeperateColor = Color.FromArgb(243, 228, 177);
        public Color HourColor = Color.FromArgb(255, 244, 188);
        public Color WorkingHourColor = Color.FromArgb(255, 255, 213);
        public Color SelectionColor = SystemColors.Highlight;

        /// <summary>
        /// Construct a Template
        /// </summary>
        /// <param name="name">Name of the Template</param>
        public ControlTemplateCalendar(string name)
            : base(name)
        {
            // set flat-structure standards
            Font = new Font("Segoe UI", 9F, FontStyle.Regular);

            // These assignments run after the field initializers and replace their values.
            HourColor = Color.FromArgb(232, 234, 236);
            HalfHourSeperateColor = Color.FromArgb(221, 224, 227);
            WorkingHourColor = Color.FromArgb(255, 255, 255);
            // Any later assignment to AllDayEventsBackColor blends against this BackColor, so
            // changing BackColor afterwards does not update a colour already stored.
            BackColor = Color.FromArgb(232, 234, 236);
            SelectionColor = Color.FromArgb(76, 83, 92);
        }

        /// <summary>
        /// Binary Deserialization
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        protected ControlTemplateCalendar(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Nothing catches a missing key, so a stream lacking any of these six colours throws
            // and the template is not built.
            allDayEventsBackColor = (Color)info.GetValue("AllDayEventsBackColor",
                typeof(Color));
            HourSeperateColor = (Color)info.GetValue("HourSeperateColor",
                typeof(Color));
            HalfHourSeperateColor = (Color)info.GetValue("HalfHourSeperateColor",
                typeof(Color));
            HourColor = (Color)info.GetValue("HourColor", typeof(Color));
            WorkingHourColor = (Color)info.GetValue("WorkingHourColor", typeof(Color));
            SelectionColor = (Color)info.GetValue("SelectionColor", typeof(Color));
        }

        /// <summary>
        /// Reading returns the blended value, so assigning the read value back blends it a second
        /// time and moves it closer to BackColor again.
        /// </summary>
        public virtual Color AllDayEventsBackColor
        {
            get { return allDayEventsBackColor; }
            // For example, with BackColor (232,234,236) and White assigned, the stored value is
            // (244,244,246).
            set { allDayEventsBackColor = InterpolateColors(BackColor, value, 0.5f); }
        }

        /// <summary>
        /// Interpolate between color1 and color2 with a given amount
        /// </summary>
        public static Color InterpolateColors(Color color1, Color color2,
                                              float percentage)
        {
            //get color components
            int deltaR = color1.R;
            int deltaG = color1.G;
            int deltaB = color1.B;

            // Only R, G and B are used; alpha from either colour is ignored.
            int deltaR_ = color2.R;
            int deltaG_ = color2.G;
            int deltaB_ = color2.B;

            //create resulting color
            byte r = Convert.ToByte(deltaR + (deltaR_ - deltaR)*percentage);
            // Convert.ToByte rounds half to even, so 232 + 23*0.5 = 243.5 becomes 244 and 234 +
            // 21*0.5 = 244.5 becomes 244; a percentage outside 0..1 can leave 0..255 and throw
            // OverflowException.
            byte g = Convert.ToByte(deltaG + (deltaG_ - deltaG)*percentage);
            byte b = Convert.ToByte(deltaB + (deltaB_ - deltaB)*percentage);

            // The result is always fully opaque.
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Generate a template as a deep clone
        /// </summary>
        /// <returns>Template clone of this object</returns>
        public override object Clone()
        {
            ControlTemplateCalendar result;
            // The name constructor first resets Font and the flat-look colours, and the
            // initializer list then overwrites them with this template's values. The Font instance
            // is shared rather than copied.
            result = new ControlTemplateCalendar(Name)
            {
                Author = this.Author,
                BackColor = this.BackColor,
                Description = this.Description,
                Font = this.Font,
                ForeColor = this.ForeColor,
                LineColor = this.LineColor,
                ReadOnly = this.ReadOnly,
                Size = this.Size,
                allDayEventsBackColor = allDayEventsBackColor,
                HalfHourSeperateColor = HalfHourSeperateColor,
                HourColor = HourColor,
                HourSeperateColor = HourSeperateColor,
                SelectionColor = SelectionColor,
                WorkingHourColor = WorkingHourColor
            };
            return result;
        }

        /// <summary>
        /// Binary serialize to <paramref name="info"/>
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        [System.Security.Permissions.SecurityPermission(
            System.Security.Permissions.SecurityAction.Demand,
            SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info,
                                           StreamingContext context)
        {
            // The base data goes first. Order does not matter for reading, because values are
            // looked up by key.
            base.GetObjectData(info, context);
            info.AddValue("AllDayEventsBackColor", allDayEventsBackColor);
            info.AddValue("HalfHourSeperateColor", HalfHourSeperateColor);
            info.AddValue("HourColor", HourColor);
            info.AddValue("HourSeperateColor", HourSeperateColor);
            info.AddValue("SelectionColor", SelectionColor);
            info.AddValue("WorkingHourColor", WorkingHourColor);
        }
    }
}

/*
 * Paints the parts of a calendar day view with GDI+: hour labels and minute lines, day headers,
 * backgrounds, working-hour ranges, grippers and appointment blocks. Colours and the base font
 * come from the ControlTemplateCalendar held in template, and the two label fonts are created
 * lazily from its font family and then cached. Each draw method works on the Graphics and
 * rectangle the caller passes in, and disposes the pens and brushes it creates. Most of them throw
 * ArgumentNullException for a null Graphics.
 */
using System;
using System.Drawing;
using SharedLibrary.Code.Templates;

namespace priberel.Helper
{
    public class Office12Renderer_Black
    {
        /// <summary>
        /// Supplies the colours and base font. Replacing it through Template does not reset fonts
        /// already cached from the previous template.
        /// </summary>
        ControlTemplateCalendar template;
        /// <summary>
        /// Protected so that a subclass overriding HourFont can share the cache; it is built on
        /// first use.
        /// </summary>
        protected Font hourFont;
        Font minuteFont;

        public Office12Renderer_Black(ControlTemplateCalendar template)
        {
            this.template = template;
        }

        public ControlTemplateCalendar Template
        {
            get { return template; }
            set { template = value; }
        }

        /// <summary>
        /// A 14-point regular font in the template's family, created once. The template and its
        /// Font must be set before the first access.
        /// </summary>
        public virtual Font HourFont
        {
            get
            {
                if (hourFont == null)
                {
                    hourFont = new Font(template.Font.FontFamily, 14, FontStyle.Regular);
                }
                return hourFont;
            }
        }

        /// <summary>
        /// An 8-point companion font for the AM/PM or "00" suffix, cached the same way.
        /// </summary>
        public virtual Font MinuteFont
        {
            get
            {
                if (minuteFont == null)
                {
                    minuteFont = new Font(template.Font.FontFamily, 8, FontStyle.Regular);
                }
                return minuteFont;
            }
        }

        /// <summary>
        /// In 12-hour mode, hour 0 prints "00 AM", 12 stays "12 PM" and 13 becomes "01 PM". In
        /// 24-hour mode the small text is always "00", so 9 prints "09" beside "00".
        /// </summary>
        public void DrawHourLabel(Graphics g, Rectangle rect, int hour, bool ampm)
        {
            if (g == null)
                throw new ArgumentNullException("g");

            using (SolidBrush brush = new SolidBrush(template.ForeColor))
            {
                string text;

                if (ampm)
                {
                    if (hour < 12)
                        text = "AM";
                    else
                        text = "PM";

                    if (hour != 12)
                        hour %= 12;
                }
                else
                {
                    text = "00";
                }

                g.DrawString(hour.ToString("##00", System.Globalization.CultureInfo.InvariantCulture), HourFont, brush, rect);
                // The smaller suffix is placed 27 pixels to the right of the hour digits, within
                // the same rectangle.
                rect.X += 27;
                g.DrawString(text, MinuteFont, brush, rect);
            }
        }

        public void DrawMinuteLine(Graphics g, Rectangle rect)
        {
            if (g == null)
                throw new ArgumentNullException("g");

            // The line colour is the template fore colour interpolated toward white with factor
            // 0.5.
            using (Pen pen = new Pen(ControlTemplateCalendar.InterpolateColors(template.ForeColor, Color.White, .5f)))
            {
                g.DrawLine(pen, rect.Left, rect.Y, rect.Width, rect.Y);
            }
        }

        public void DrawDayHeader(Graphics g, Rectangle rect, DateTime date)
        {
            if (g == null)
                throw new ArgumentNullException("g");

            // sf centres the day name; format, left-aligned and vertically centred, is used for
            // the day number.
            using (StringFormat sf = new StringFormat())
            {
                sf.Alignment = StringAlignment.Center;
                sf.FormatFlags = StringFormatFlags.NoWrap;
                sf.LineAlignment = StringAlignment.Center;

                using (StringFormat format = new StringFormat())
                {
                    format.Alignment = StringAlignment.Near;
                    format.FormatFlags = StringFormatFlags.NoWrap;
                    format.LineAlignment = StringAlignment.Center;

                    using (SolidBrush brush = new SolidBrush(template.BackColor))
                    {
                        g.FillRectangle(brush, rect);
                    }

                    // Draws a horizontal divider halfway down the header.
                    using (Pen pen = new Pen(Color.FromArgb(220, 223, 226)))
                    {
                        g.DrawLine(pen, rect.Left, rect.Top + rect.Height / 2, rect.Right, rect.Top + rect.Height / 2);
                    }

                    //draw naive rectangle
                    using (Pen pen = new Pen(Color.FromArgb(203, 206, 212)))
                    {
                        g.DrawRectangle(pen, rect);
                    }

                    //draw glass rectangle
                    rect.X += 1;
                    // Moving in by one pixel and redrawing doubles the border line on the left
                    // edge while the right edge stays put.
                    rect.Width -= 1;

                    using (Pen pen = new Pen(Color.FromArgb(203, 206, 212)))
                    {
                        g.DrawRectangle(pen, rect);
                    }

                    // The top and bottom halves, each inset by a pixel, get separate vertical
                    // gradients. With rect now 99 wide and 40 high, top is (L+1,T+1,97,19) and
                    // bottom is (L+1,T+21,98,19).
                    Rectangle rect1 = new Rectangle(rect.Left + 1, rect.Top + 1, rect.Width - 2, rect.Height / 2 - 1);
                    Rectangle rect2 = new Rectangle(rect.Left + 1, rect.Top + rect.Height / 2 + 1, rect.Width - 1, rect.Height / 2 - 1);

                    using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect1, Color.FromArgb(217, 220, 224), Color.FromArgb(211, 214, 218), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, rect1);
                    }

                    using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect2, Color.FromArgb(180, 186, 193), Color.FromArgb(203, 206, 212), System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, rect2);
                    }

                    // Today's header gets an orange glass highlight painted over the grey one.
                    if (date.Date == DateTime.Now.Date)
                    {
                        // Shrinks rect1 by Width/4-1 on each side and grows it a pixel vertically,
                        // then moves it to the left edge. A 97-pixel rect1 becomes 51 wide, and 53
                        // after the final one-pixel widening.
                        rect1.Inflate(-rect1.Width / 4 + 1, 1);
                        rect1.Offset(rect.Left - rect1.Left + 1, 1);
                        rect1.Inflate(1, 0);

                        // The brush is built on a rectangle one pixel wider on each side than the
                        // area filled, so the gradient's wrap-around at its ends falls outside the
                        // painted pixels.
                        using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect1, Color.FromArgb(247, 207, 114), Color.FromArgb(251, 230, 148), System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                        {
                            rect1.Inflate(-1, 0);
                            g.FillRectangle(brush, rect1);
                        }

                        // The same band is moved flush with the right edge and filled with the
                        // mirrored gradient, so the lighter colour lies toward the middle where
                        // the halves overlap.
                        rect1.Offset(rect.Right - rect1.Right, 0);
                        rect1.Inflate(1, 0);

                        using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect1, Color.FromArgb(251, 230, 148), Color.FromArgb(247, 207, 114), System.Drawing.Drawing2D.LinearGradientMode.Horizontal))
                        {
                            rect1.Inflate(-1, 0);
                            g.FillRectangle(brush, rect1);
                        }

                        // A semi-transparent orange line runs under the upper band across the full
                        // header width.
                        using (Pen pen = new Pen(Color.FromArgb(128, 240, 154, 30)))
                        {
                            g.DrawLine(pen, rect.Left, rect1.Bottom - 1, rect.Right, rect1.Bottom - 1);
                        }

                        // Moves the band into the lower half for the diagonal gradients, drawn
                        // first at the right and then at the left edge.
                        rect1.Inflate(0, -1);
                        rect1.Offset(0, rect1.Height + 1);
                        using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect1, Color.FromArgb(240, 157, 33), Color.FromArgb(250, 226, 142), System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal))
                        {
                            g.FillRectangle(brush, rect1);
                        }

                        rect1.Offset(rect.Left - rect1.Left + 1, 0);

                        using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect1, Color.FromArgb(240, 157, 33), Color.FromArgb(250, 226, 142), System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal))
                        {
                            g.FillRectangle(brush, rect1);
                        }

                        // An orange border drawn over the earlier grey one marks today.
                        using (Pen pen = new Pen(Color.FromArgb(238, 147, 17)))
                        {
                            g.DrawRectangle(pen, rect);
                        }
                    }

                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    string str = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(date.DayOfWeek);

                    // Below 105 pixels of width, the current culture's abbreviated day name
                    // replaces the full one.
                    if (rect.Width < 105)
                    {
                        str = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(date.DayOfWeek);
                    }

                    // The day name is nudged 2 px right and 1 down, and the offset is undone
                    // afterwards so the day number uses the original rectangle.
                    rect.Offset(2, 1);
                    using (Font font = new Font("Segoe UI", 8))
                    {
                        g.DrawString(str, font, SystemBrushes.WindowText, rect, sf);
                    }
                    rect.Offset(-2, -1);

                    using (Font font = new Font("Segoe UI", 9, FontStyle.Bold))
                    {
                        // The custom format " d" yields the day of month with a leading space,
                        // such as " 7". Being two characters, it is not read as the single-letter
                        // short-date pattern.
                        g.DrawString(date.ToString(" d"), font, SystemBrushes.WindowText, rect, format);

                    }
                }
            }
        }

        /// <summary>
        /// Fills with a fixed light grey that does not depend on the template.
        /// </summary>
        public void DrawDayBackground(Graphics g, Rectangle rect)
        {
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(227, 230, 233)))
            {
                g.FillRectangle(brush, rect);
            }
        }

        /// <summary>
        /// Draws an appointment block as a gradient fill, then either a selection frame or a grip,
        /// border and drop shadow, then the title. A zero width or height returns before anything
        /// is drawn.
        /// </summary>
        public void DrawAppointment(Graphics g, Rectangle rect, Appointment appointment, bool isSelected, Rectangle gripRect)
        {
            if (appointment == null)
                throw new ArgumentNullException("appointment");

            if (g == null)
                throw new ArgumentNullException("g");

            if (rect.Width == 0 || rect.Height == 0)
                return;

            using (StringFormat centerFormat = new StringFormat())
            {
                centerFormat.Alignment = StringAlignment.Near;
                centerFormat.LineAlignment = StringAlignment.Near;
                // The base gradient runs from the appointment colour interpolated toward white at
                // 0.4 to the same colour interpolated toward light grey at 0.7.
                Color color1 = ControlTemplateCalendar.InterpolateColors(appointment.Color, Color.White, .4f);
                Color color2 = ControlTemplateCalendar.InterpolateColors(appointment.Color, Color.FromArgb(205, 205, 205), .7f);

                // Locked appointments get a hatch underneath, and the gradient colours are made
                // partly transparent (alpha 230 and 180) so the hatch shows through.
                if (appointment.Locked)
                {
                    using (Brush brush = new System.Drawing.Drawing2D.HatchBrush(System.Drawing.Drawing2D.HatchStyle.LargeConfetti, Color.Blue, appointment.Color))
                    {
                        g.FillRectangle(brush, rect);
                    }

                    color1 = Color.FromArgb(230, color1);
                    color2 = Color.FromArgb(180, color2);
                }

                using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, color1, color2, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, rect);
                }

                if (isSelected)
                {
                    // A selected block gets a 3-pixel border in its border colour, plus thin
                    // frame-colour outlines 2 pixels outside and 2 pixels inside the rectangle.
                    Rectangle rect1 = rect;
                    using (Pen pen = new Pen(appointment.BorderColor, 3))
                    {
                        g.DrawRectangle(pen, rect);
                    }

                    rect1.Inflate(2, 2);

                    using (Pen pen = new Pen(System.Drawing.SystemColors.WindowFrame, 1))
                    {
                        g.DrawRectangle(pen, rect1);
                    }

                    rect1.Inflate(-4, -4);

                    using (Pen pen = new Pen(System.Drawing.SystemColors.WindowFrame, 1))
                    {
                        g.DrawRectangle(pen, rect1);
                    }
                }
                else
                {
                    // For an unselected block, the gripper strip is widened by one pixel and
                    // filled with a gradient laid over the whole rectangle, so its shading lines
                    // up with the body.
                    gripRect.Width += 1;

                    color1 = ControlTemplateCalendar.InterpolateColors(appointment.BorderColor, appointment.Color, .2f);
                    color2 = ControlTemplateCalendar.InterpolateColors(appointment.BorderColor, Color.White, .6f);
                    using (System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(rect, color1, color2, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(brush, gripRect);
                    }

                    if (appointment.DrawBorder)
                    {
                        using (Pen pen = new Pen(System.Drawing.SystemColors.WindowFrame, 1))
                        {
                            g.DrawRectangle(pen, rect);
                        }
                    }

                    int x1, x2, y1, y2;

                    x1 = rect.X + 6;
                    x2 = rect.Right + 1;
                    y1 = rect.Y + 1;
                    y2 = rect.Bottom + 1;
                    // Five offset lines along the right and bottom edges, with alpha 70, 58, 46,
                    // 34 and 22, form a fading drop shadow just outside the block.
                    for (int j = 0; j < 5; ++j)
                    {
                        using (Pen pen = new Pen(Color.FromArgb(70 - j * 12, Color.Black)))
                        {
                            g.DrawLine(pen, x1 + j, y2 + j, x2 + j - 1, y2 + j);
                            g.DrawLine(pen, x2 + j, y1 + j, x2 + j, y2 + j);
                        }
                    }
                }

                // The title starts after the gripper, using its widened width when unselected, and
                // the text area loses 6 pixels of width.
                rect.X += gripRect.Width;
                rect.Width -= 6;

                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                String text = appointment.Title;
                // Series entries of DSAppointment get a symbol character, given by its code point,
                // appended to the title.
                if (appointment is priberel.DigitalSignage.Database.DSAppointment && ((priberel.DigitalSignage.Database.DSAppointment)appointment).IsSerie)
                {
                    text += " " + Char.ConvertFromUtf32(8634);
                }


                g.DrawString(text, new Font("Arial", 10), SystemBrushes.WindowText, rect, centerFormat);
                // Restores the default hint so that later drawing on this Graphics is not left in
                // ClearType mode.
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            }
        }

        /// <summary>
        /// Highlighted ranges use the template's selection colour and others its working-hour
        /// colour. The optional border uses the shared system pen, which is not disposed here.
        /// </summary>
        public virtual void DrawHourRange(Graphics g, Rectangle rect, bool drawBorder, bool hilight)
        {
            if (g == null)
                throw new ArgumentNullException("g");

            using (SolidBrush brush = new SolidBrush(hilight ? template.SelectionColor : template.WorkingHourColor))
            {
                g.FillRectangle(brush, rect);
            }

            if (drawBorder)
                g.DrawRectangle(SystemPens.WindowFrame, rect);
        }

        /// <summary>
        /// Draws a white box with a black outline, gripWidth wide, at the left of the rectangle and
        /// starting one pixel above rect.Top.
        /// </summary>
        public virtual void DrawDayGripper(Graphics g, Rectangle rect, int gripWidth)
        {
            if (g == null)
                throw new ArgumentNullException("g");

            using (Brush brush = new SolidBrush(Color.White))
            {
                g.FillRectangle(brush, rect.Left, rect.Top - 1, gripWidth, rect.Height);
            }

            using (Pen pen = new Pen(Color.Black))
            {
                g.DrawRectangle(pen, rect.Left, rect.Top - 1, gripWidth, rect.Height);
            }
        }

        /// <summary>
        /// Fills with the template back colour interpolated toward black with factor 0.5.
        /// </summary>
        public void DrawAllDayBackground(Graphics g, Rectangle rect)
        {
            if (g == null)
                throw new ArgumentNullException("g");

            using (Brush brush = new SolidBrush(ControlTemplateCalendar.InterpolateColors(template.BackColor, Color.Black, .5f)))
            {
                g.FillRectangle(brush, rect);
            }
        }
    }
}

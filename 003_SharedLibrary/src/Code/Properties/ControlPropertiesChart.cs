/*
 * Draws a chart control into one bitmap: a background, a grid at 50-pixel steps, axes with labels,
 * and a line through the samples in Values, placed by age on X and by value on Y.
 * CreateObjectImages runs the steps in order: UpdateScaleY derives vertical pixels per unit from
 * minValue, maxValue and the height, then DrawGrid, DrawScale and DrawValues paint over the
 * background. scaleX turns sample age into pixels and is set by the Scaling setter. scaleY is
 * shared by DrawScale and DrawValues, so the labels and the line agree. While drawing the line,
 * DrawValues also records the highest and lowest sample in 12-hour, 24-hour and one-week windows,
 * exposed by HourMax12 through WeekMin.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using SharedLibrary.Code.Templates;
using SharedLibrary.Helper;

namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Contiene le proprietà del controllo chart
    /// </summary>
    [Serializable]
    public class ControlPropertiesChart : ControlProperties, ISerializable
    {
        /// <summary>
        /// Difference between the start time and a sample's timestamp, rounded up to whole hours;
        /// it is compared against 12, 24 and 168 to pick the high/low windows.
        /// </summary>
        private long cumulated_hours = 0;
        /// <summary>
        /// The current time as DateTime.Now.Ticks / SCSecond.Second, read once per DrawValues pass
        /// so that every sample's window is measured from the same instant.
        /// </summary>
        private long time_begin = 0;

        /// <summary>
        /// Vertical pixels per unit of value, recomputed by UpdateScaleY before each redraw; after
        /// that call it is always a whole number of at least 1.
        /// </summary>
        private double scaleY = 4.0d;
        /// <summary>
        /// Horizontal pixels per time unit. It matches the default Hours setting of Scaling, and
        /// the Scaling setter updates it whenever Scaling is assigned.
        /// </summary>
        private double scaleX = 1.0d / 72d;

        //[0.2.2.0]
        private double newHourMax12 = double.MinValue;
        /// <summary>
        /// The running extremes start at the opposite limits so the first sample in a window always
        /// replaces them. They are reset at the start of every redraw.
        /// </summary>
        private double newHourMin12 = double.MaxValue;
        private double newHourMax24 = double.MinValue;
        private double newHourMin24 = double.MaxValue;
        private double newWeekMax = double.MinValue;
        private double newWeekMin = double.MaxValue;

        /// <summary>
        /// Published extremes, copied from the running ones at the end of DrawValues; they stay 0
        /// until the first redraw that has samples.
        /// </summary>
        private double weekMax = 0;
        private double weekMin = 0;

        private double hourMax12 = 0;
        private double hourMin12 = 0;
        private double hourMax24 = 0;
        private double hourMin24 = 0;

        private int lastx = -1;
        private int lasty = -1;


        /// <summary>
        /// Appended verbatim to the axis labels, so any spacing must be part of the string.
        /// </summary>
        protected string unitX = "";
        protected string unitY = "";
        /// <summary>
        /// GetObjectData writes only this string; the LoggedValue reference is not serialized.
        /// </summary>
        protected string loggedValueString = "";
        protected ChartScaling scaling = ChartScaling.Hours;

        /// <summary>
        /// Samples keyed by timestamp in the unit of DateTime.Now.Ticks / SCSecond.Second, since
        /// DrawValues compares them with that value. The line joins points in the order the
        /// dictionary enumerates its keys, not in sorted time order.
        /// </summary>
        protected Dictionary<long, double> values = new Dictionary<long, double>();

        protected SystemVariable loggedValue = null;

        /// <summary>
        /// Crea un nuovo oggetto di tipo <see cref="ControlPropertiesChart"/>
        /// </summary>
        public ControlPropertiesChart()
            : this(40, 100, 0, 0)
        {
        }

        /// <summary>
        /// Crea un nuovo oggetto di tipo <see cref="ControlPropertiesChart"/>
        /// </summary>
        public ControlPropertiesChart(int width, int height, int x, int y)
            : this(width, height, x, y, new ControlTemplateChart())
        {
        }

        /// <summary>
        /// Crea un nuovo oggetto di tipo <see cref="ControlPropertiesChart"/>
        /// </summary>
        public ControlPropertiesChart(int width, int height, int x, int y, ControlTemplate template)
            : base(width, height, x, y, template)
        {
            this.ObjectType = ObjectType.Chart;
        }

        /// <summary>
        /// Deserializer
        /// </summary>
        protected ControlPropertiesChart(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // The reads run in order inside one try, so a missing key stops the rest. For example,
            // a stream without UnitX also leaves UnitY at its empty default, while
            // LoggedValueString and Scaling are already set.
            try
            {
                LoggedValueString = info.GetString("LoggedValueString");
                // Assigning through the Scaling property rather than the field makes scaleX match
                // the stored setting.
                Scaling = (ChartScaling)info.GetValue("Scaling", typeof(ChartScaling));
                UnitX = info.GetString("UnitX");
                UnitY = info.GetString("UnitY");
            }
            catch { }
        }

        /// <summary>
        /// Serializer
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // Writes the same four keys the deserializing constructor reads. Values and the
            // computed extremes are not written, so a restored chart starts with an empty sample
            // dictionary.
            base.GetObjectData(info, ctxt);

            info.AddValue("LoggedValueString", LoggedValueString);
            info.AddValue("Scaling", Scaling);
            info.AddValue("UnitX", UnitX);
            info.AddValue("UnitY", UnitY);
        }

        /// <summary>
        /// Restituisce la dimensione standard del controllo.
        /// </summary>
        public override Size DefaultSize
        {
            // Separate from the 40 by 100 size that the parameterless constructor passes to the
            // base.
            get { return new Size(200, 200); }
        }

        public string UnitX
        {
            get { return unitX; }
            set { unitX = value; }
        }

        public string UnitY
        {
            get { return unitY; }
            set { unitY = value; }
        }

        public string LoggedValueString
        {
            get { return loggedValueString; }
            set { loggedValueString = value; }
        }

        public SystemVariable LoggedValue
        {
            get { return loggedValue; }
            set { loggedValue = value; }
        }

        public ChartScaling Scaling
        {
            get { return scaling; }
            set
            {
                scaling = value;
                // Each setting makes 50 pixels, one grid step, span a fixed number of time units:
                // 60 for Minutes (1/1.2), 3600 for Hours (1/72) and 86400 for Secondi (1/1728).
                // Any other ChartScaling value leaves scaleX unchanged.
                if (scaling == ChartScaling.Minutes)
                    scaleX = 1.0d / 1.2d;
                else if (scaling == ChartScaling.Hours)
                    scaleX = 1.0d / 72d;
                else if (scaling == ChartScaling.Secondi)
                    scaleX = 1.0d / 1728d;
            }
        }

        /// <summary>
        /// Excluded from XML serialization, and GetObjectData does not write it either.
        /// </summary>
        [XmlIgnore]
        public Dictionary<long, double> Values
        {
            get { return values; }
            set { values = value; }
        }

        /// <summary>
        /// These six extremes are read-only outside the class and change only when DrawValues runs
        /// during CreateObjectImages.
        /// </summary>
        public double WeekMax //[0.2.2.0]
      {
            get { return weekMax; }
        }

        public double WeekMin //[0.2.2.0]
      {
            get { return weekMin; }
        }

        public double HourMax12 //[0.2.2.0]
      {
            get { return hourMax12; }
        }

        public double HourMin12 //[0.2.2.0]
      {
            get { return hourMin12; }
        }

        public double HourMax24 //[0.2.2.0]
      {
            get { return hourMax24; }
        }

        public double HourMin24 //[0.2.2.0]
      {
            get { return hourMin24; }
        }

        /// <summary>
        /// Crea l'immagine che rappresenta il controllo. La immagine e' sempre non ridimensionata e indipendente.
        /// </summary>
        public override void CreateObjectImages()
        {
            base.CreateObjectImages();

            try
            {
                // scaleY must be current before DrawScale and DrawValues, because both of them
                // read it.
                UpdateScaleY();

                // The bitmap has the control's unscaled RealSize and is disposed at the end of the
                // block, so the stored image is a clone of it.
                using (Image img = new Bitmap(RealSize.Width, RealSize.Height))
                {
                    Graphics g = Graphics.FromImage(img);
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = PixelOffsetMode.HighSpeed;
                    g.SmoothingMode = SmoothingMode.AntiAlias;

                    RectangleF rect = new RectangleF(0, 0, img.Width, img.Height);

                    // Template must be a ControlTemplateChart; with any other template type the
                    // cast throws, the catch below logs the failure, and this redraw is not
                    // stored.
                    if (((ControlTemplateChart)Template).UseColors)
                    {
                        LinearGradientMode mode = ((ControlTemplateChart)Template).GradientMode;
                        Brush brush = new LinearGradientBrush(rect, BackColor, ((ControlTemplateChart)Template).BackColor2, mode);
                        g.FillRectangle(brush, rect);
                        brush.Dispose();
                    }
                    else
                    {
                        if (((ControlTemplateChart)Template).Image != null)
                        {
                            // Holds the template image's lock while drawing, so other code that
                            // locks the same object waits.
                            lock (((ControlTemplateChart)Template).Image)
                            {
                                g.DrawImage(((ControlTemplateChart)Template).Image, rect);
                            }
                        }
                        else
                        {
                            g.FillRectangle(new SolidBrush(Color.White), rect);
                        }
                    }

                    // The order matters: the grid goes under the scale bands, and the data line is
                    // drawn last so it stays on top.
                    DrawGrid(g);
                    DrawScale(g);
                    DrawValues(g);

                    defaultImage = (Image)img.Clone();
                }
            }
            catch (Exception ex)
            {
                Components.WriteToEventLog("ControlPropertiesChart.CreateObjectImages() : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// The chart has no pressed or hover look; both states return the image built by
        /// CreateObjectImages.
        /// </summary>
        public override System.Drawing.Image MouseDownImage
        {
            get
            {
                return defaultImage;
            }
        }

        public override System.Drawing.Image MouseOverImage
        {
            get
            {
                return defaultImage;
            }
        }

        private void DrawGrid(Graphics g)
        {
            using (Pen pen = new Pen(Color.FromArgb(50, LineColor)))
            {
                // Vertical lines start at the right edge and step left every 50 pixels, matching
                // the X ticks in DrawScale; a width of 200 gives lines at 200, 150, 100 and 50.
                for (int i = RealSize.Width; i > 0; i -= 50)
                {
                    g.DrawLine(pen, i, 0, i, RealSize.Height);
                }

                // Horizontal lines start 80 pixels above the bottom, above the 30-pixel X-axis
                // band, and step up every 50 pixels.
                for (int i = RealSize.Height - 80; i > 0; i -= 50)
                {
                    g.DrawLine(pen, 0, i, RealSize.Width, i);
                }
            }
        }

        private void DrawScale(Graphics g)
        {
            // Translucent white bands behind the labels: 30 pixels high along the bottom and 30
            // pixels wide down the left, meeting where the axes are drawn next.
            using (SolidBrush backgroundBrush = new SolidBrush(Color.FromArgb(150, Color.White)))
            {
                g.FillRectangle(backgroundBrush, new Rectangle(0, RealSize.Height - 30, RealSize.Width, 30));
                g.FillRectangle(backgroundBrush, new Rectangle(0, 0, 30, RealSize.Height - 30));
            }

            using (SolidBrush foregroundBrush = new SolidBrush(this.ForeColor))
            using (Pen linePen = new Pen(this.LineColor))
            {
                // Both axes are drawn as one L: from the top of the Y axis at x 30 down to the
                // baseline at height minus 30, then right to the edge.
                Point[] points = new Point[3];
                points[0] = new Point(30, 1);
                points[1] = new Point(30, RealSize.Height - 30);
                points[2] = new Point(RealSize.Width - 1, RealSize.Height - 30);
                g.DrawLines(linePen, points);

                for (int i = RealSize.Width; i > 0; i -= 50)
                {
                    g.DrawLine(linePen, i, RealSize.Height - 30, i, RealSize.Height - 25);
                    // Each label counts the grid steps between the tick and the right edge: a
                    // width of 200 yields -0 at 200, -1 at 150, -2 at 100 and -3 at 50, each
                    // followed by UnitX.
                    g.DrawString("-" + ((RealSize.Width - i) / 50) + UnitX, this.Font, foregroundBrush, new PointF(i, RealSize.Height - 19));
                }

                // minYi and maxYi are the value range in pixels. difference0i shifts them so that
                // minValue lands on the baseline, because y works out to Height - 30 - (i -
                // minYi).
                int minYi = (int)Math.Floor(minValue * scaleY);
                int maxYi = (int)Math.Ceiling(maxValue * scaleY);
                int difference0i = -30 + minYi;

                // Ticks go every 50 pixels from minValue upward. For example, minValue 0, maxValue
                // 100 and height 200 give scaleY 2, with ticks at y 170, 120, 70 and 20 labelled
                // 0, 25, 50 and 75.
                for (int i = minYi; i <= maxYi; i += 50)
                {
                    int y = RealSize.Height - i + difference0i;
                    g.DrawLine(linePen, 25, y, 30, y);
                    // The label is the tick's value cast to int, so any fraction is dropped; with
                    // scaleY 3 the tick at i 50 reads 16.
                    g.DrawString(((int)(i / scaleY)) + UnitY, Font, foregroundBrush, new PointF(3, y + 3));
                }
                // With a negative minimum the zero level lies inside the plot, so a faint
                // reference line marks it.
                if (minValue<0)
                    using (Pen specialLinePen = new Pen(Color.FromArgb(50, Color.Black)))
                    {
                        DrawSpecialLines(g, foregroundBrush, linePen, specialLinePen, difference0i, 0);
                    }
            }
        }

        private void DrawValues(Graphics g)
        {
            // Any exception ends the pass silently; if it comes before the final step, the
            // published extremes keep their earlier values.
            try
            {
                // With no samples the whole body is skipped, so the published extremes keep the
                // values from the last redraw that had samples.
                if (values != null && values.Count > 0)
                {
                    using (Pen pen = new Pen(
                        new SolidBrush(LineColor), ((ControlTemplateChart)Template).LineWidth))
                    {
                        pen.LineJoin = LineJoin.Round;
                        List<Point> points = new List<Point>();
                        if (Values != null && Values.Count > 0)
                        {
                            // Subtracting 1 puts a sample taken right now at x = width - 1, the
                            // last visible column.
                            int timescale = 1;
                            time_begin = DateTime.Now.Ticks / SCSecond.Second;
                            // Reset so that the extremes describe only the samples seen in this
                            // pass.
                            newHourMax12 = double.MinValue;
                            newHourMin12 = double.MaxValue;
                            newHourMax24 = double.MinValue;
                            newHourMin24 = double.MaxValue;
                            newWeekMax = double.MinValue;
                            newWeekMin = double.MaxValue;
                            foreach (long timestamp in Values.Keys)
                            {
                                double value = Values[timestamp];

                                // For past samples (ts - now) is negative and is negated here, so
                                // x = width - 1 - age * scaleX. With Hours, a sample 3600 units
                                // old lands at width - 51, one grid step to the left.
                                int x = this.RealSize.Width - (int)(((timestamp - (DateTime.Now.Ticks / SCSecond.Second)) * scaleX)) * -1 - timescale;
                                int minYi = (int)Math.Floor(minValue * scaleY);                         //[0.2.2.0]
                                int zeroi = -30 + minYi;                                                //[0.2.2.0]
                                // Uses the same mapping as DrawScale's ticks, so a value equal to
                                // minValue sits on the baseline at height - 30.
                                int y = (int)(RealSize.Height - (value * scaleY) + zeroi);              //[0.2.2.0]
                                
                                //Aggiungo alla lista dei punti solo i punti visibili sull'asse X del grafico
                                if (x >= 30)
                                {
                                    points.Add(new Point(x, y));
                                }

                                //[0.2.2.0]: inizio
                                cumulated_hours = (time_begin - timestamp + 3599) / 3600;
                                
                                // The three windows overlap, so one sample can update all of them.
                                // The thresholds 12, 24 and 168 are compared in hours.
                                if (cumulated_hours <= 12)
                                {
                                    // The age is rounded up to whole hours: a sample 3601 units
                                    // before time_begin gives (3601 + 3599) / 3600 = 2 and counts
                                    // in all three windows. A sample 13 hours old counts only in
                                    // the 24-hour and weekly windows. Timestamps later than
                                    // time_begin give 0 or less and count in every window.
                                    if (value > newHourMax12) newHourMax12 = value;
                                    if (value < newHourMin12) newHourMin12 = value;
                                }
                                if (cumulated_hours <= 24)
                                {
                                    if (value > newHourMax24) newHourMax24 = value;
                                    if (value < newHourMin24) newHourMin24 = value;
                                }
                                if (cumulated_hours <= 168)
                                {
                                    if (value > newWeekMax) newWeekMax = value;
                                    if (value < newWeekMin) newWeekMin = value;
                                }
                                //[0.2.2.0]: fine

                                lastx = x;
                                lasty = y;
                            }
                            // Only points to the right of the Y axis are joined; samples left of x
                            // 30 still feed the extremes.
                            if (points != null && points.Count > 0)
                                g.DrawLines(pen, points.ToArray());
                        }
                    }

                    //[0.2.2.0]: inizio
                    hourMax12 = newHourMax12 == double.MinValue ? 0 : Math.Round(newHourMax12, 2);
                    // Each extreme falls back to 0 when its window had no sample, because it is
                    // still at its starting limit; otherwise it is rounded to two decimals, so
                    // 21.456 becomes 21.46. The 12-hour maximum just above follows the same rule.
                    hourMax24 = newHourMax24 == double.MinValue ? 0 : Math.Round(newHourMax24, 2);
                    hourMin12 = newHourMin12 == double.MaxValue ? 0 : Math.Round(newHourMin12, 2);
                    hourMin24 = newHourMin24 == double.MaxValue ? 0 : Math.Round(newHourMin24, 2);
                    weekMax = newWeekMax == double.MinValue ? 0 : Math.Round(newWeekMax, 2);
                    weekMin = newWeekMin == double.MaxValue ? 0 : Math.Round(newWeekMin, 2);
                    //[0.2.2.0]: fine
                }
            }
            catch { }
        }

        /// <summary>
        /// Draws a horizontal reference at a value given in pixels. offset is the same shift
        /// DrawScale uses, so value 0 lands where zero is plotted: minValue -50, maxValue 50 and
        /// height 200 give scaleY 2, offset -130 and the line at y 70.
        /// </summary>
        private void DrawSpecialLines(Graphics g, SolidBrush foregroundBrush, Pen pen1, Pen pen2, int offset, int value)
        {
            int zero = RealSize.Height - value + offset;
            g.DrawLine(pen1, 25, zero, 30, zero);
            // The tick uses the axis pen; the line across the plot uses the faint pen and starts
            // at x 31, just right of the axis.
            g.DrawLine(pen2, 31, zero, RealSize.Width - 1, zero);
            g.DrawString(((int)(value / scaleY)) + UnitY, Font, foregroundBrush, new PointF(3, zero + 3));
        }

        /// <summary>
        /// Fits the minValue-to-maxValue range into the control height with a whole number of
        /// pixels per unit. Height 200 with a range of 100 gives 2; a range of 300 gives
        /// floor(0.67) = 0, which the final check raises to 1.
        /// </summary>
        public void UpdateScaleY()
        {
            try
            {
                // diff is an int. A negative range yields a negative scale, which the final check
                // also replaces with 1.
                int diff = (maxValue - minValue);

                //Per evitare overflows quando l'equazione diventa RealSize.Height / 0
                if (diff != 0)
                {
                    scaleY = (int)Math.Floor((double)RealSize.Height / (double)diff);
                }
                else
                {
                    scaleY = 1;
                }
            }
            catch (Exception)
            {
                scaleY = 1;
            }

            //Per evitare problemi quando il if((int)(minValue * scaleY)); restituisce 0;
            if (scaleY <= 0)
            {
                scaleY = 1;
            }
        }

        /// <summary>
        /// Builds a fresh chart and copies the base settings field by field. Commands and the
        /// template are cloned so the copy can change them on its own. Values, the computed
        /// extremes and the cached image are not copied.
        /// </summary>
        protected override object CloneIndividually()
        {
            // The parameterless constructor gives a 40 by 100 control with a new template; both
            // are overwritten below by realSize and the cloned template.
            ControlPropertiesChart new_prop = new ControlPropertiesChart();
            new_prop.AllowInput = AllowInput;
            new_prop.AllowOverlayDrawing = AllowOverlayDrawing;

            new_prop.commands = new List<IxvaraCommand>();
            foreach (IxvaraCommand cmd in this.commands)
            {
                new_prop.commands.Add((IxvaraCommand)cmd.Clone());
            }

            new_prop.enabled = enabled;
            new_prop.lockPositionAndSize = lockPositionAndSize;
            new_prop.ExecuteEventsIfNotVisible = ExecuteEventsIfNotVisible;
            new_prop.Id = Id;
            new_prop.initialValue = initialValue;
            new_prop.maxValue = maxValue;
            new_prop.minValue = minValue;
            new_prop.name = name;
            new_prop.overlayImage = overlayImage;
            new_prop.overlayImageLayout = overlayImageLayout;
            new_prop.overlayPercent = overlayPercent;
            new_prop.path = path;
            new_prop.realLocation = realLocation;
            new_prop.realSize = realSize;
            new_prop.region = region;
            new_prop.RemoteIndex = RemoteIndex;
            new_prop.RepeatTimerInterval = RepeatTimerInterval;
            new_prop.ShowPleaseStandByMessage = ShowPleaseStandByMessage;
            new_prop.template = (ControlTemplate)template.Clone();
            new_prop.text = text;
            new_prop.UpdateInterval = UpdateInterval;
            new_prop.value = value;
            new_prop.VisibilityConditionOperator = VisibilityConditionOperator;
            new_prop.VisibilityConditionValue1 = VisibilityConditionValue1;
            new_prop.VisibilityConditionValue2 = VisibilityConditionValue2;
            new_prop.visible = visible;
            new_prop.showInDesignView = showInDesignView;
            new_prop.groupName = groupName;
            // Assigned through the property, so the copy's scaleX follows this Scaling.
            new_prop.Scaling = scaling;
            new_prop.loggedValueString = loggedValueString;
            // The SystemVariable reference is shared between the copies, not cloned.
            new_prop.loggedValue = loggedValue;
            new_prop.unitX = unitX;
            new_prop.unitY = unitY;

            return new_prop;
        }
    }
}

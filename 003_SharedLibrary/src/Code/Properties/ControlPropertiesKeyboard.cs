/*
 * Draws an on-screen keyboard as a grid of ButtonCountHoriz by ButtonCountVert buttons labelled
 * from the Keys string. It renders three whole-control images: normal, hover and pressed.
 * UpdateKeysArray parses Keys into one entry per character, or one per text wrapped in braces, and
 * the entries fill the grid row by row from the top left. UpdateButtonSize turns the control size
 * and the counts into one button size, ButtonSizeNorm. CreateObjectImages computes that size
 * first, renders one button tile per state, and stamps the tile into each cell. Serialization and
 * cloning carry the counts, Keys and Mode, and the layout and key list are derived again from
 * them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Contiene le proprietà di un oggetto di tipo keyboard
    /// </summary>
    [Serializable]
    public class ControlPropertiesKeyboard : ControlProperties, ISerializable
    {
        /// <summary>
        /// Set by UpdateButtonSize using integer division, so after that call they hold whole
        /// numbers of at least 2 despite the double type.
        /// </summary>
        private double buttonSizeHorz = 0;
        private double buttonSizeVert = 0;

        /// <summary>
        /// Size of one regular button, set by UpdateButtonSize; the last column and row are widened
        /// beyond it when drawing.
        /// </summary>
        public Size ButtonSizeNorm = new Size(1, 1);

        /// <summary>
        /// The same size as a float rectangle at the origin, used as the gradient path of the
        /// button tile.
        /// </summary>
        public RectangleF ButtonSizeNormRectangle = new RectangleF(0f, 0f, 1f, 1f);

        /// <summary>
        /// ButtonSize and ButtonLocation are working fields of CreateObjectImages; afterwards they
        /// hold the cell of the last button drawn.
        /// </summary>
        public Size ButtonSize;

        public Point ButtonLocation;

        private string keys = "";
        /// <summary>
        /// The default grid is 12 columns by 4 rows, which gives 48 cells.
        /// </summary>
        private int buttonCountHorz = 12;
        private int buttonCountVert = 4;
        /// <summary>
        /// Serialized and cloned; the drawing code here does not read it.
        /// </summary>
        private KeyboardMode mode = KeyboardMode.Append;

        /// <summary>
        /// Replaced by a new list on each UpdateKeysArray call rather than cleared.
        /// </summary>
        private List<string> keysList = new List<string>();

        public ControlPropertiesKeyboard()
            : this(40, 100, 0, 0)
        {
        }

        public ControlPropertiesKeyboard(int width, int height, int x, int y)
            : this(width, height, x, y, new ControlTemplateKeyboard())
        {
        }

        public ControlPropertiesKeyboard(int width, int height, int x, int y, ControlTemplate template)
            : base(width, height, x, y, template)
        {
            this.ObjectType = ObjectType.Keyboard;
        }

        /// <summary>
        /// Deserializer
        /// </summary>
        protected ControlPropertiesKeyboard(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // A missing key stops the remaining reads; for example, a stream without Keys also
            // leaves Mode at Append.
            try
            {
                ButtonCountHoriz = info.GetInt32("ButtonCountHoriz");
                ButtonCountVert = info.GetInt32("ButtonCountVert");
                Keys = info.GetString("Keys");
                Mode = (KeyboardMode)info.GetValue("Mode", typeof(KeyboardMode));
            }
            catch { }
        }

        /// <summary>
        /// Serializer
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);

            // Writes the four keys the deserializing constructor reads. The button sizes and the
            // key list are not stored, because they are derived from these values.
            info.AddValue("ButtonCountHoriz", ButtonCountHoriz);
            info.AddValue("ButtonCountVert", ButtonCountVert);
            info.AddValue("Keys", Keys);
            info.AddValue("Mode", Mode);
        }

        /// <summary>
        /// Each read parses Keys again into a new list, so the result always reflects the current
        /// Keys and is a different object each time. CreateObjectImages reads it twice per cell.
        /// </summary>
        public List<string> KeysList
        {
            get
            {
                UpdateKeysArray();
                return keysList;
            }
        }

        /// <summary>
        /// Restituisce la dimensione standard del controllo.
        /// </summary>
        public override Size DefaultSize
        {
            get { return new Size(300, 150); }
        }

        public string Keys
        {
            get { return keys; }
            set { keys = value; }
        }

        public int ButtonCountHoriz
        {
            get { return buttonCountHorz; }
            set { buttonCountHorz = value; }
        }

        public int ButtonCountVert
        {
            get { return buttonCountVert; }
            set { buttonCountVert = value; }
        }

        public KeyboardMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        public override void CreateObjectImages()
        {
            base.CreateObjectImages();

            try
            {
                // Three full-size images are drawn in lockstep with the same layout, and only the
                // gradient colours differ. Each image is disposed at the end of its block, so the
                // stored images are clones.
                using (Image defaultImage = new Bitmap(RealSize.Width, RealSize.Height))
                {
                    using (Image mouseOverImage = (Image)defaultImage.Clone())
                    {
                        using (Image mouseDownlImage = (Image)defaultImage.Clone())
                        {
                            Graphics gd = Graphics.FromImage(defaultImage);
                            Graphics gmo = Graphics.FromImage(mouseOverImage);
                            Graphics gmd = Graphics.FromImage(mouseDownlImage);

                            try
                            {
                                gmd.TextRenderingHint = gmo.TextRenderingHint = gd.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                                gmd.InterpolationMode = gmo.InterpolationMode = gd.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                gmd.PixelOffsetMode = gmo.PixelOffsetMode = gd.PixelOffsetMode = PixelOffsetMode.HighSpeed;
                                gmd.SmoothingMode = gmo.SmoothingMode = gd.SmoothingMode = SmoothingMode.HighSpeed;

                                // The button size must be computed before the tiles below, which
                                // take their size from ButtonSizeNorm.
                                UpdateButtonSize();
                                UpdateKeysArray();

                                if (ButtonSizeNorm.Width == 0 || ButtonSizeNorm.Height == 0)
                                {
                                    ButtonSizeNorm = new Size(2, 2);
                                }


                                // One tile per state is rendered at the regular button size and
                                // then scaled into every cell, so a widened last column or row
                                // stretches the same tile.
                                Image buttonDefaultImage = new Bitmap(ButtonSizeNorm.Width, ButtonSizeNorm.Height);
                                Image buttonMouseOverImage = (Image)buttonDefaultImage.Clone();
                                Image buttonMouseDownImage = (Image)buttonDefaultImage.Clone();

                                Graphics buttonGDefault = Graphics.FromImage(buttonDefaultImage);
                                Graphics buttonGOver = Graphics.FromImage(buttonMouseOverImage);
                                Graphics buttonGDown = Graphics.FromImage(buttonMouseDownImage);

                                GraphicsPath path = new GraphicsPath();
                                path.AddRectangle(ButtonSizeNormRectangle);

                                // Each path gradient shades from the centre colour to the surround
                                // colour at the edge; FocusScales of 0.8 keeps the centre colour
                                // solid over most of the tile.
                                PathGradientBrush defaultGrad = new PathGradientBrush(path);
                                PathGradientBrush mouseOverGrad = new PathGradientBrush(path);
                                PathGradientBrush mouseDownGrad = new PathGradientBrush(path);

                                defaultGrad.SurroundColors = new Color[] { ((ControlTemplateKeyboard)Template).BackColor2 };
                                mouseOverGrad.SurroundColors = new Color[] { ((ControlTemplateKeyboard)Template).Over_BackColor2 };
                                mouseDownGrad.SurroundColors = new Color[] { ((ControlTemplateKeyboard)Template).Down_BackColor2 };

                                // The normal state uses the control's BackColor as its centre,
                                // while hover and pressed take both colours from the template,
                                // which must be a ControlTemplateKeyboard.
                                defaultGrad.CenterColor = BackColor;
                                mouseOverGrad.CenterColor = ((ControlTemplateKeyboard)Template).Over_BackColor;
                                mouseDownGrad.CenterColor = ((ControlTemplateKeyboard)Template).Down_BackColor;

                                mouseDownGrad.FocusScales = mouseOverGrad.FocusScales = defaultGrad.FocusScales = new PointF(0.8f, 0.8f);

                                buttonGDefault.FillPath(defaultGrad, path);
                                buttonGOver.FillPath(mouseOverGrad, path);
                                buttonGDown.FillPath(mouseDownGrad, path);

                                // The 1-pixel frame is inset by one pixel so that it stays inside
                                // the tile's bitmap.
                                buttonGDefault.DrawRectangle(new Pen(new SolidBrush(LineColor), 1), 0, 0, ButtonSizeNorm.Width - 1, ButtonSizeNorm.Height - 1);
                                buttonGOver.DrawRectangle(new Pen(new SolidBrush(LineColor), 1), 0, 0, ButtonSizeNorm.Width - 1, ButtonSizeNorm.Height - 1);
                                buttonGDown.DrawRectangle(new Pen(new SolidBrush(LineColor), 1), 0, 0, ButtonSizeNorm.Width - 1, ButtonSizeNorm.Height - 1);

                                // i is the running key index. It advances for every cell, used or
                                // not, so cell (x, y) shows entry y * ButtonCountHoriz + x.
                                int i = 0;
                                string key = "";
                                Brush foreBrush = new SolidBrush(ForeColor);
                                StringFormat sf = new StringFormat();
                                sf.Alignment = StringAlignment.Center;
                                sf.LineAlignment = StringAlignment.Center;

                                for (int y = 0; y < ButtonCountVert; y++)
                                {
                                    for (int x = 0; x < ButtonCountHoriz; x++)
                                    {
                                        key = "";
                                        // Cells past the end of the list and cells with empty
                                        // entries stay blank; entries beyond the last cell are
                                        // never shown.
                                        if (i < KeysList.Count)
                                        {
                                            key = KeysList[i] ?? "";
                                        }

                                        if (key != "")
                                        {
                                            ButtonSize = new Size(ButtonSizeNorm.Width, ButtonSizeNorm.Height);
                                            // Cells start at 1, which leaves the margin that
                                            // UpdateButtonSize subtracted at the top and left.
                                            ButtonLocation = new Point((ButtonSize.Width * x) + 1, (ButtonSize.Height * y) + 1);

                                            // The last column and row take the space left to the
                                            // edge minus 1, which absorbs the remainder of the
                                            // integer division. At 300 by 150 with 12 by 4
                                            // buttons, cells are 24 by 37, and the last column
                                            // starts at 265 and is 34 wide.
                                            if (x == ButtonCountHoriz - 1)
                                            {
                                                ButtonSize.Width = RealSize.Width - ButtonLocation.X - 1;
                                            }
                                            if (y == ButtonCountVert - 1)
                                            {
                                                ButtonSize.Height = RealSize.Height - ButtonLocation.Y - 1;
                                            }

                                            try
                                            {
                                                gd.DrawImage(buttonDefaultImage, new Rectangle(ButtonLocation, ButtonSize));
                                                gmo.DrawImage(buttonMouseOverImage, new Rectangle(ButtonLocation, ButtonSize));
                                                gmd.DrawImage(buttonMouseDownImage, new Rectangle(ButtonLocation, ButtonSize));

                                                // Labels are centred on the cell using the
                                                // StringFormat set above.
                                                gd.DrawString(key, Font, foreBrush, ButtonLocation.X + (ButtonSize.Width / 2), ButtonLocation.Y + (ButtonSize.Height / 2), sf);
                                                gmo.DrawString(key, Font, foreBrush, ButtonLocation.X + (ButtonSize.Width / 2), ButtonLocation.Y + (ButtonSize.Height / 2), sf);
                                                gmd.DrawString(key, Font, foreBrush, ButtonLocation.X + (ButtonSize.Width / 2), ButtonLocation.Y + (ButtonSize.Height / 2), sf);
                                            }
                                            catch (Exception ex)
                                            {
                                                Components.WriteToEventLog("ControlPropertiesKeyboard.CreateObjectImages(), Line 194 : " + ex.Message + "\r\n" + ex.StackTrace, true);
                                            }
                                        }
                                        i++;
                                    }
                                }

                                // A 3-pixel frame around the whole control, drawn over the outer
                                // edges of the buttons.
                                gd.DrawRectangle(new Pen(new SolidBrush(LineColor), 3), 0, 0, RealSize.Width, RealSize.Height);
                                gmo.DrawRectangle(new Pen(new SolidBrush(LineColor), 3), 0, 0, RealSize.Width, RealSize.Height);
                                gmd.DrawRectangle(new Pen(new SolidBrush(LineColor), 3), 0, 0, RealSize.Width, RealSize.Height);

                                buttonDefaultImage.Dispose();
                                buttonMouseOverImage.Dispose();
                                buttonMouseDownImage.Dispose();

                                defaultGrad.Dispose();
                                mouseOverGrad.Dispose();
                                mouseDownGrad.Dispose();

                                foreBrush.Dispose();
                            }
                            catch (Exception ex)
                            {
                                Components.WriteToEventLog("ControlPropertiesKeyboard.CreateObjectImages(), Line 219 : " + ex.Message + "\r\n" + ex.StackTrace, true);
                            }

                            // These clones are stored even when the inner try failed, so a partly
                            // drawn keyboard can be kept.
                            this.defaultImage = (Image)defaultImage.Clone();
                            this.mouseOverImage = (Image)mouseOverImage.Clone();
                            this.mouseDownImage = (Image)mouseDownlImage.Clone();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Components.WriteToEventLog("ControlPropertiesKeyboard.CreateObjectImages(), Line 235 : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }

        /// <summary>
        /// Divides the size minus a 2-pixel margin by the counts using integer division, then
        /// raises each result to at least 2 pixels: width 300 with 12 columns gives 298 / 12 = 24.
        /// A count of zero throws DivideByZeroException, which this method does not catch.
        /// </summary>
        public void UpdateButtonSize()
        {
            buttonSizeHorz = (RealSize.Width - 2) / ButtonCountHoriz;
            buttonSizeVert = (RealSize.Height - 2) / ButtonCountVert;

            if (buttonSizeVert < 2)
            {
                buttonSizeVert = 2;
            }

            if (buttonSizeHorz < 2)
            {
                buttonSizeHorz = 2;
            }

            // The values are already whole; Floor here only converts them back to int.
            ButtonSizeNorm = new Size((int)Math.Floor((decimal)buttonSizeHorz), (int)Math.Floor((decimal)buttonSizeVert));
            ButtonSizeNormRectangle = new RectangleF(0f, 0f, (float)ButtonSizeNorm.Width, (float)ButtonSizeNorm.Height);
        }

        /// <summary>
        /// Splits Keys into key labels. Outside braces each character is one key, and the text
        /// between { and } is one key, so "12{Enter}3" gives 1, 2, Enter, 3.
        /// </summary>
        private void UpdateKeysArray()
        {
            bool composedKeyPhrase = false;
            string key = "";
            keysList = new List<string>();

            for (int i = 0; i < Keys.Length; i++)
            {
                char chr = Keys[i];

                // A '{' inside braces only keeps the phrase open and is not added, so "{a{b}"
                // gives ab. A phrase still open at the end is dropped.
                if (chr == '{') //Inizio combinazione tasti
                {
                    composedKeyPhrase = true;
                }
                else if (chr == '}')  //Fine combinazione tasti
                {
                    // A '}' outside braces adds the empty pending key, which leaves a blank cell;
                    // "{}" does the same.
                    composedKeyPhrase = false;
                    keysList.Add(key);
                    key = "";
                }
                else if (composedKeyPhrase)
                {
                    key += chr.ToString();
                }
                else
                {
                    keysList.Add(chr.ToString() ?? "");
                }
            }
        }

        protected override object CloneIndividually()
        {
            ControlPropertiesKeyboard new_prop = new ControlPropertiesKeyboard();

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
            new_prop.keys = keys;
            // The list assigned here is shared only until UpdateKeysArray below replaces it, so
            // the copy ends up with its own list.
            new_prop.keysList = keysList;
            new_prop.buttonCountHorz = buttonCountHorz;
            new_prop.buttonCountVert = buttonCountVert;
            new_prop.mode = mode;
            // UpdateButtonSize needs realSize and the counts, and UpdateKeysArray needs keys; all
            // of these were copied above. A zero count throws here as well.
            new_prop.UpdateButtonSize();
            new_prop.UpdateKeysArray();

            return new_prop;
        }
    }
}

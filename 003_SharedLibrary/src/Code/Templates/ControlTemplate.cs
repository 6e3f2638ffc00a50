using System;
using System.IO;
using System.Reflection;

using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using System.Drawing;
using System.Drawing.Drawing2D;

using System.Xml.Serialization;

namespace SharedLibrary.Code.Templates
{
	[Serializable]
    [XmlInclude(typeof(ControlTemplateButton))]
    [XmlInclude(typeof(ControlTemplateCalendar))]
    [XmlInclude(typeof(ControlTemplateChart))]
    [XmlInclude(typeof(ControlTemplateFader))]
    [XmlInclude(typeof(ControlTemplateIndicator))]
    [XmlInclude(typeof(ControlTemplateKeyboard))]
    [XmlInclude(typeof(ControlTemplateLabel))]
    [XmlInclude(typeof(ControlTemplateList))]
    [XmlInclude(typeof(ControlTemplateMedia))]
    [XmlInclude(typeof(ControlTemplateStatusbar))]
    [XmlInclude(typeof(ControlTemplateTextfield))]
	public class ControlTemplate : ICloneable, ISerializable, IDisposable
	{
        /// <summary>
        /// user may not change settings iff ReadOnly == true
        /// </summary>
        public bool ReadOnly = false;

        /// <summary>
        /// the object's visual shape (ellipses or rectangles)
        /// </summary>
        public ObjectShape Shape;

        /// <summary>
        /// use this to get the name of the font. this is a workaround for xml-
        /// serialization
        /// </summary>
        public string Fontname {
            get {
                return this.Font.Name;
            }

            set {
                this.Font = new Font(value, this.Fontsize);
            }
        }

        /// <summary>
        /// see Fontname
        /// </summary>
        public float Fontsize {
            get {
                return this.Font.Size;
            }

            set {
                this.Font = new Font(this.Fontname, value);
            }
        }

		protected ControlTemplate():this(Components.RM.GetString("DEFAULT_TEMPLATE"))
		{
		}

        public string Name = "";

        public string Author = "";

        public string Description = "";

        /// <summary>
        /// font must not be serialized as XmlElement
        /// </summary>
        [XmlIgnore]
		public Font Font = new Font("Trebuchet MS", 13);

        public Color ForeColor = Color.Black;

        public Color BackColor = Color.White;

        public Color LineColor = Color.Black;

        /// <summary>
        /// the dimensions of the item
        /// </summary>
        public Size Size = new Size(50, 50);

        /// <summary>
        /// if shape == RectangleRounded this is the Corner's radius
        /// </summary>
        public int CornerRadius = 10;

        /// <summary>
        /// Used when drawing buttons and related items to produce an embossed
        /// look. This is the alpha value of a opacity-filter overlay. Should 
        /// be between 0 and 255.
        /// </summary>
        public short ShineIntensity = 70;

        protected ControlTemplate(string name)
        {
            this.Name = name;
        }

		#region ISerializable
		/// <summary>
		/// De-Serializing constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
        protected ControlTemplate(SerializationInfo info, StreamingContext context)
		{
			Author = info.GetString("Author");
			BackColor = (Color) info.GetValue("BackColor", typeof(Color));
			CornerRadius = info.GetInt32("CornerRadius");
			Description = info.GetString("Description");
			Font = (Font) info.GetValue("Font", typeof(Font));
			ForeColor = (Color) info.GetValue("ForeColor", typeof(Color));
			LineColor = (Color) info.GetValue("LineColor", typeof(Color));
			Name = info.GetString("Name");

			// migration from old versions:
			if (Name.Equals("Standardvorlage") || Name.Equals("Default template")) 
			{
				Name = Components.RM.GetString("DEFAULT_TEMPLATE");
			}

			ReadOnly = info.GetBoolean("ReadOnly");
			Shape = (ObjectShape) info.GetValue("Shape", typeof(ObjectShape));
			try 
			{
				ShineIntensity = info.GetInt16("ShineIntensity");
			}
			catch 
			{
				ShineIntensity = 50;
			}
			Size = (Size) info.GetValue("Size", typeof(Size));
		}

		public virtual void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("Author", Author);
			info.AddValue("BackColor", BackColor);
			info.AddValue("CornerRadius", CornerRadius);
			info.AddValue("Description", Description);
			info.AddValue("Font", Font);
			info.AddValue("ForeColor", ForeColor);
			info.AddValue("LineColor", LineColor);
			info.AddValue("Name", Name);
			info.AddValue("ReadOnly", ReadOnly);
			info.AddValue("Shape", Shape);
			info.AddValue("ShineIntensity", ShineIntensity);
			info.AddValue("Size", Size);
		}
		#endregion

		public virtual object Clone()
		{
			return new ControlTemplate(this.Name)
				       {Author = this.Author, BackColor = this.BackColor, Description = this.Description, Font = this.Font, ForeColor = this.ForeColor, LineColor = this.LineColor, ReadOnly = this.ReadOnly, Shape = this.Shape, Size = this.Size};
		}

		public virtual bool Serialize(string path)
		{
			Stream stream = null;
			try 
			{
				stream = File.Open(path, FileMode.Create);
				BinaryFormatter bFormatter = new BinaryFormatter();
				bFormatter.Serialize(stream, this);
				stream.Close();
			}
			catch (Exception) 
			{
				return false;
			}
			finally 
			{
				if (stream != null) 
				{
					stream.Close();
				}
			}
			return File.Exists(path);
		}

        public static ControlTemplate Deserialize(string path)
		{
			Stream stream = null;
			try 
			{
				stream = File.Open(path, FileMode.Open);
				BinaryFormatter bFormatter = new BinaryFormatter();
				bFormatter.Binder = new TemplateBinder();
				ControlTemplate template = (ControlTemplate) bFormatter.Deserialize(stream);
				stream.Close();
				return template;
			}
			catch (Exception exp)
			{
                throw exp;
			}
			finally 
			{
				if (stream != null) 
				{
					stream.Close();
				}
			}
		}

		/// <summary>
		/// Restricts template and design files to types of this library, of System.Drawing and to basic value types.
		/// </summary>
		internal sealed class TemplateBinder : SerializationBinder
		{
			private static readonly string[] AllowedCoreTypes = { "System.String", "System.Boolean", "System.Byte", "System.Char", "System.Int16", "System.Int32", "System.Int64", "System.Single", "System.Double" };

			public override Type BindToType(string assemblyName, string typeName)
			{
				string simpleName = new AssemblyName(assemblyName).Name;
				string elementName = typeName.TrimEnd('[', ']');

				if (simpleName == typeof(ControlTemplate).Assembly.GetName().Name ||
					simpleName == typeof(Color).Assembly.GetName().Name ||
					(simpleName == typeof(object).Assembly.GetName().Name && Array.IndexOf(AllowedCoreTypes, elementName) >= 0))
				{
					return null;
				}

				throw new SerializationException("Type not allowed in a template file: " + typeName);
			}
		}

		~ControlTemplate() { Dispose(false); }

		#region IDisposable
		public void Dispose() 
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private bool disposed = false;
		protected virtual void Dispose(bool disposing) { }
		#endregion
	}

	[Serializable]
	public class ControlTemplateButton : ControlTemplate
	{
        /// <summary>
        /// True iff the rescaled images (ImagesTiled) shall
        /// be used instead of the images-array.
        /// </summary>
        public bool UseTiledImages;

		/// <summary>
		/// The alignment of the text up to down.
		/// </summary>
		public StringAlignment AlignmentVertical = StringAlignment.Center;

		/// <summary>
		/// The alignment of the text left to right.
		/// </summary>
		public StringAlignment AlignmentHorizontal = StringAlignment.Center;

		/// <summary>
		/// The standard GradientMode, from 2 colors.
		/// </summary>
		public LinearGradientMode GradientMode = LinearGradientMode.Vertical;

		/// <summary>
		/// The Over-State GradientMode, from 2 colors.
		/// </summary>
		public LinearGradientMode Over_GradientMode = LinearGradientMode.Vertical;

		/// <summary>
		/// The Down-State GradientMode, from 2 colors.
		/// </summary>
		public LinearGradientMode Down_GradientMode = LinearGradientMode.Vertical;
		
		/// <summary>
		/// The standard second Background Color.
		/// </summary>
		public Color BackColor2 = Color.LightSteelBlue;

		/// <summary>
		/// The Over-State Background Color.
		/// </summary>
		public Color Over_BackColor = Color.Gold;

		/// <summary>
		/// The Over-State second Background Color.
		/// </summary>
		public Color Over_BackColor2 = Color.White;

		/// <summary>
		/// The Down-State Background Color.
		/// </summary>
		public Color Down_BackColor = Color.Gold;

		/// <summary>
		/// The Down-State second Background Color.
		/// </summary>
		public Color Down_BackColor2 = Color.White;

		/// <summary>
		/// The Over-State LineColor.
		/// </summary>
		public Color Over_LineColor = Color.Black;

		/// <summary>
		/// The Down-State LineColor.
		/// </summary>
		public Color Down_LineColor = Color.Black;

		/// <summary>
		/// If set to true, the buttons will use colors not images (and the image array).
		/// </summary>
		public bool UseColors = true;

		/// <summary>
		/// Some storage for possible images of the button
		/// </summary>
		public Image Image;

		/// <summary>
		/// Some storage for possible images of the button
		/// </summary>
		public Image Over_Image;

		/// <summary>
		/// Some storage for possible images of the button
		/// </summary>
		public Image Down_Image;

        [XmlIgnore] // other formatters should be used for images
        public Image[] ImagesTiled;

        [XmlIgnore]
        public Image[] Over_ImagesTiled;

        [XmlIgnore]
        public Image[] Down_ImagesTiled;

		public string ImageDescription = "";

		public string Over_ImageDescription = "";

		public string Down_ImageDescription = "";

        /// <summary>
        /// width of the button border
        /// </summary>
        public int BorderWidth = 2;


        public ControlTemplateButton():this(Components.RM.GetString("DEFAULT_TEMPLATE"))
		{
			Shape = ObjectShape.RoundedRectangle;
        }

		public ControlTemplateButton(string name):base(name)
		{
			ImagesTiled = new Image[9];
			Over_ImagesTiled = new Image[9];
			Down_ImagesTiled = new Image[9];
		}

		#region ISerializable
		/// <summary>
		/// De-Serializing constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected ControlTemplateButton(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
			AlignmentHorizontal = (StringAlignment) info.GetValue("AlignmentHorizontal", typeof(StringAlignment));
			AlignmentVertical = (StringAlignment) info.GetValue("AlignmentVertical", typeof(StringAlignment));
			BackColor2 = (Color) info.GetValue("BackColor2", typeof(Color));
			Down_BackColor = (Color) info.GetValue("Down_BackColor", typeof(Color));
			Down_BackColor2 = (Color) info.GetValue("Down_BackColor2", typeof(Color));
			Down_GradientMode = (LinearGradientMode) info.GetValue("Down_GradientVertical", typeof(LinearGradientMode));
			Down_Image = (Image) info.GetValue("Down_Image", typeof(Image));
			Down_ImagesTiled = (Image[]) info.GetValue("Down_ImagesTiled", typeof(Image[]));
			Down_LineColor = (Color) info.GetValue("Down_LineColor", typeof(Color));
			GradientMode = (LinearGradientMode) info.GetValue("GradientVertical", typeof(LinearGradientMode));
			Image = (Image) info.GetValue("Image", typeof(Image));
			ImagesTiled = (Image[]) info.GetValue("ImagesTiled", typeof(Image[]));
			Over_BackColor = (Color) info.GetValue("Over_BackColor", typeof(Color));
			Over_BackColor2 = (Color) info.GetValue("Over_BackColor2", typeof(Color));
			Over_GradientMode = (LinearGradientMode) info.GetValue("Over_GradientVertical", typeof(LinearGradientMode));
			Over_Image = (Image) info.GetValue("Over_Image", typeof(Image));
			Over_ImagesTiled = (Image[]) info.GetValue("Over_ImagesTiled", typeof(Image[]));
			Over_LineColor = (Color) info.GetValue("Over_LineColor", typeof(Color));
			UseColors = info.GetBoolean("UseColors");
			UseTiledImages = info.GetBoolean("UseTiledImages");
			ImageDescription = info.GetString("ImageDescription");
			Over_ImageDescription = info.GetString("Over_ImageDescription");
			Down_ImageDescription = info.GetString("Down_ImageDescription");

            try {
                BorderWidth = info.GetInt32("BorderWidth");
            }
            catch {
                BorderWidth = 2; // default
            }
		}
		
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (Image != null) { Image.Dispose(); }
				Image = null;
				if (Over_Image != null) { Over_Image.Dispose(); }
				Over_Image = null;
				if (Down_Image != null) { Down_Image.Dispose(); }
				Down_Image = null;
			}
			base.Dispose(disposing);
		}

		public override object Clone()
		{
			ControlTemplateButton template = new ControlTemplateButton(this.Name);

			template.Author = this.Author;
			template.BackColor = this.BackColor;
			template.Description = this.Description;
			template.Font = this.Font;
			template.ForeColor = this.ForeColor;
			template.LineColor = this.LineColor;
			template.ReadOnly = this.ReadOnly;
			template.Size = this.Size;

			template.AlignmentHorizontal = this.AlignmentHorizontal;
			template.AlignmentVertical = this.AlignmentVertical;
			template.BackColor2 = this.BackColor2;
			template.CornerRadius = this.CornerRadius;
			template.Down_BackColor = this.Down_BackColor;
			template.Down_BackColor2 = this.Down_BackColor2;
			template.Down_GradientMode = this.Down_GradientMode;
			template.Down_Image = this.Down_Image == null ? null : (Image)this.Down_Image.Clone();
			template.Down_ImagesTiled = this.Down_ImagesTiled;
			template.Down_LineColor = this.Down_LineColor;
			template.GradientMode = this.GradientMode;
			template.Image = this.Image == null ? null : (Image)this.Image.Clone();
			template.ImagesTiled = this.ImagesTiled;
			template.LineColor = this.LineColor;
			template.Over_BackColor = this.Over_BackColor;
			template.Over_BackColor2 = this.Over_BackColor2;
			template.Over_GradientMode = this.Over_GradientMode;
			template.Over_Image = this.Over_Image == null ? null : (Image)this.Over_Image.Clone();
			template.Over_ImagesTiled = this.Over_ImagesTiled;
			template.Over_LineColor = this.Over_LineColor;
			template.Shape = this.Shape;
			template.ShineIntensity = this.ShineIntensity;
			template.UseColors = this.UseColors;
			template.UseTiledImages = this.UseTiledImages;
			template.ImageDescription = this.ImageDescription;
			template.Over_ImageDescription = this.Over_ImageDescription;
			template.Down_ImageDescription = this.Down_ImageDescription;
			template.BorderWidth = this.BorderWidth;

			return template;
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("AlignmentHorizontal", AlignmentHorizontal);
			info.AddValue("AlignmentVertical", AlignmentVertical);
			info.AddValue("BackColor2", BackColor2);
			info.AddValue("Down_BackColor", Down_BackColor);
			info.AddValue("Down_BackColor2", Down_BackColor2);
			info.AddValue("Down_GradientVertical", Down_GradientMode);
			info.AddValue("Down_Image", Down_Image);
			info.AddValue("Down_ImagesTiled", Down_ImagesTiled);
			info.AddValue("Down_LineColor", Down_LineColor);
			info.AddValue("GradientVertical", GradientMode);
			info.AddValue("Image", Image);
			info.AddValue("ImagesTiled", ImagesTiled);
			info.AddValue("Over_BackColor", Over_BackColor);
			info.AddValue("Over_BackColor2", Over_BackColor2);
			info.AddValue("Over_GradientVertical", Over_GradientMode);
			info.AddValue("Over_Image", Over_Image);
			info.AddValue("Over_ImagesTiled", Over_ImagesTiled);
			info.AddValue("Over_LineColor", Over_LineColor);
			info.AddValue("UseColors", UseColors);
			info.AddValue("UseTiledImages", UseTiledImages);
			info.AddValue("ImageDescription", ImageDescription);
			info.AddValue("Over_ImageDescription", Over_ImageDescription);
			info.AddValue("Down_ImageDescription", Down_ImageDescription);
			info.AddValue("BorderWidth", BorderWidth);
		}
	}

	[Serializable]
	public class ControlTemplateChart : ControlTemplate
	{
		/// <summary>
		/// The second background Color.
		/// </summary>
		public Color BackColor2 = Color.Transparent;

		/// <summary>
		/// If set to true, the chart will use colors not images.
		/// </summary>
		public bool UseColors = true;

        /// <summary>
        /// The gradient mode used
        /// </summary>
        public LinearGradientMode GradientMode = LinearGradientMode.Vertical;

		/// <summary>
		/// Some storage for a possible image of the chart
		/// </summary>
		public Image Image;

		public string ImageDescription = "";

        public int LineWidth = 2;

        public ControlTemplateChart():this(Components.RM.GetString("DEFAULT_TEMPLATE"))
        {
        }

        public ControlTemplateChart(string name):base(name)
		{
			BackColor = Color.Transparent;
		}

        #region ISerializable
        /// <summary>
		/// De-Serializing constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
        protected ControlTemplateChart(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			BackColor2 = (Color) info.GetValue("BackColor2", typeof(Color));
            
            try
            {
                GradientMode = (LinearGradientMode)info.GetValue("GradientMode", typeof(LinearGradientMode));
            }
            catch
            {
                GradientMode = LinearGradientMode.Vertical;
            }

			Image = (Image) info.GetValue("Image", typeof(Image));
			ImageDescription = info.GetString("ImageDescription");
			UseColors = info.GetBoolean("UseColors");

            try
            {
                LineWidth = info.GetInt32("LineWidth");
            }
            catch
            {
            }
		}
		
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (Image != null) { Image.Dispose(); }
				Image = null;
			}
			base.Dispose(disposing);
		}

		public override object Clone()
		{
			return new ControlTemplateChart(this.Name)
				       {
				       	Author = this.Author, BackColor = this.BackColor, Description = this.Description, Font = this.Font, ForeColor = this.ForeColor, LineColor = this.LineColor, ReadOnly = this.ReadOnly, Size = this.Size, BackColor2 = this.BackColor2, GradientMode = this.GradientMode, Image = this.Image == null ? null : (Image)this.Image.Clone(), ImageDescription = this.ImageDescription, UseColors = this.UseColors, LineWidth = this.LineWidth
				       	};
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("BackColor2", BackColor2);
            info.AddValue("GradientMode", GradientMode);
			info.AddValue("Image", Image);
			info.AddValue("ImageDescription", ImageDescription);
			info.AddValue("UseColors", UseColors);
            info.AddValue("LineWidth", LineWidth);
		}
	}

	[Serializable]
	public class ControlTemplateFader : ControlTemplate
	{
        public string LabelMin = "0%";

        public string LabelMax = "100%";

        /// <summary>
        /// height of the tick grid
        /// </summary>
        public int GridHeight = 5;

        /// <summary>
        /// size of the fader's knob
        /// </summary>
        public Size KnobSize = new Size(20, 20);

        public bool UseColors = true;

		/// <summary>
		/// The standard Knob's background Color.
		/// </summary>
		public Color Knob_BackColor = Color.Lime;

		/// <summary>
		/// The standard Knob's second background Color.
		/// </summary>
		public Color BackColor2 = Color.Green;

		/// <summary>
		/// The Down-State Knob's background color.
		/// </summary>
		public Color Down_BackColor = Color.Gold;

		/// <summary>
		/// The Down-State Knob's second background color.
		/// </summary>
		public Color Down_BackColor2 = Color.Red;

		/// <summary>
		/// The standard BorderColor.
		/// </summary>
		public Color BorderColor = Color.Green;

		/// <summary>
		/// The Down-State BorderColor.
		/// </summary>
		public Color Down_BorderColor = Color.Red;

		/// <summary>
		/// The gradient mode for the standard Knob.
		/// </summary>
		public bool GradientVertical = true;

		/// <summary>
		/// The gradient mode for the Down-State Knob.
		/// </summary>
		public bool Down_GradientVertical = true;

		/// <summary>
		/// Some storage for possible images of the knob
		/// </summary>
		public Image Image;

		/// <summary>
		/// Some storage for possible images of the knob
		/// </summary>
		public Image Down_Image;

		public ControlTemplateFader():this(Components.RM.GetString("DEFAULT_TEMPLATE"))
        {
        }

        public ControlTemplateFader(string name):base(name)
		{
			BackColor = Color.Transparent;
			BackColor2 = Color.Transparent;
		}

		#region ISerializable
		/// <summary>
		/// De-Serializing constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected ControlTemplateFader(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			BackColor2 = (Color) info.GetValue("BackColor2", typeof(Color));
			Knob_BackColor = (Color) info.GetValue("Knob_BackColor", typeof(Color));
			Down_BackColor = (Color) info.GetValue("Down_BackColor", typeof(Color));
			Down_BackColor2 = (Color) info.GetValue("Down_BackColor2", typeof(Color));
			Down_GradientVertical = info.GetBoolean("Down_GradientVertical");
			Down_Image = (Image) info.GetValue("Down_Image", typeof(Image));
			BorderColor = (Color) info.GetValue("BorderColor", typeof(Color));
			Down_BorderColor = (Color) info.GetValue("Down_BorderColor", typeof(Color));
			GradientVertical = info.GetBoolean("GradientVertical");
			Image = (Image) info.GetValue("Image", typeof(Image));
			LabelMax = info.GetString("LabelMax");
			LabelMin = info.GetString("LabelMin");
			KnobSize = (Size) info.GetValue("KnobSize", typeof(Size));
			GridHeight = info.GetInt32("RasterSize");
			UseColors = info.GetBoolean("UseColors");
		}
		
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (Image != null) { Image.Dispose(); }
				Image = null;
				if (Down_Image != null) { Down_Image.Dispose(); }
				Down_Image = null;
			}
			base.Dispose(disposing);
		}

		public override object Clone()
		{
			return new ControlTemplateFader(this.Name)
				       {
				       	Author = this.Author, BackColor = this.BackColor, Description = this.Description, Font = this.Font, ForeColor = this.ForeColor, LineColor = this.LineColor, ReadOnly = this.ReadOnly, Size = this.Size, Knob_BackColor = this.Knob_BackColor, BackColor2 = this.BackColor2, Down_BackColor = this.Down_BackColor, Down_BackColor2 = this.Down_BackColor2, Down_GradientVertical = this.Down_GradientVertical, Down_Image = this.Down_Image == null ? null : (Image)this.Down_Image.Clone(), BorderColor = this.BorderColor, Down_BorderColor = this.Down_BorderColor, GradientVertical = this.GradientVertical, Image = this.Image == null ? null : (Image)this.Image.Clone(), KnobSize = this.KnobSize, LabelMax = this.LabelMax, LabelMin = this.LabelMin, GridHeight = this.GridHeight, UseColors = this.UseColors
				       	};
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("Knob_BackColor", Knob_BackColor);
			info.AddValue("BackColor2", BackColor2);
			info.AddValue("Down_BackColor", Down_BackColor);
			info.AddValue("Down_BackColor2", Down_BackColor2);
			info.AddValue("Down_GradientVertical", Down_GradientVertical);
			info.AddValue("Down_Image", Down_Image);
			info.AddValue("BorderColor", BorderColor);
			info.AddValue("Down_BorderColor", Down_BorderColor);
			info.AddValue("GradientVertical", GradientVertical);
			info.AddValue("Image", Image);
			info.AddValue("LabelMax", LabelMax);
			info.AddValue("LabelMin", LabelMin);
			info.AddValue("KnobSize", KnobSize);
			info.AddValue("RasterSize", GridHeight);
			info.AddValue("UseColors", UseColors);
		}
	}

	[Serializable]
	public class ControlTemplateIndicator : ControlTemplate
	{
		/// <summary>
		/// The standard second Background Color.
		/// </summary>
		public Color BackColor2 = Color.Green;

        /// <summary>
        /// The Off-State Background Color.
        /// </summary>
        public Color Off_BackColor = Color.Red;

		/// <summary>
		/// The Off-State second Background Color.
		/// </summary>
		public Color Off_BackColor2 = Color.FromArgb(128, 0, 0);

		/// <summary>
		/// The Off-State LineColor.
		/// </summary>
		public Color Off_LineColor = Color.FromArgb(128, 0, 0);

        public LinearGradientMode GradientMode = LinearGradientMode.Vertical;

		/// <summary>
		/// The Off-State LinearGradientMode.
		/// </summary>
		public LinearGradientMode Off_GradientMode = LinearGradientMode.Vertical;

		/// <summary>
		/// If set to true, the indicator will use colors not images.
		/// </summary>
		public bool UseColors = true;

		/// <summary>
		/// Some storage for possible images of the indicator
		/// </summary>
		public Image Image;

		/// <summary>
		/// Some storage for possible images of the indicator
		/// </summary>
		public Image Off_Image;

		public string ImageDescription = "";

        public string Off_ImageDescription = "";

        public int BorderWidth = 2;

        public ControlTemplateIndicator()
            : this(Components.RM.GetString("DEFAULT_TEMPLATE"))
		{
        }

		public ControlTemplateIndicator(string name):base(name)
		{
			BackColor = Color.Lime;
			LineColor = Color.Green;
            BorderWidth = 2;
		}

		#region ISerializable
		/// <summary>
		/// De-Serializing constructor
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		protected ControlTemplateIndicator(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			BackColor2 = (Color) info.GetValue("BackColor2", typeof(Color));
			Off_BackColor = (Color) info.GetValue("Off_BackColor", typeof(Color));
			Off_BackColor2 = (Color) info.GetValue("Off_BackColor2", typeof(Color));
            try
            {
                Off_GradientMode = (LinearGradientMode)info.GetValue("Off_GradientMode", typeof(LinearGradientMode));
            }
            catch
            {
                Off_GradientMode = LinearGradientMode.Vertical;
            }
			Off_Image = (Image) info.GetValue("Off_Image", typeof(Image));
			Off_LineColor = (Color) info.GetValue("Off_LineColor", typeof(Color));
            try
            {
                GradientMode = (LinearGradientMode)info.GetValue("GradientMode", typeof(LinearGradientMode));
            }
            catch
            {
                GradientMode = LinearGradientMode.Vertical;
            }
			Image = (Image) info.GetValue("Image", typeof(Image));
			ImageDescription = info.GetString("ImageDescription");
			Off_ImageDescription = info.GetString("Off_ImageDescription");
			UseColors = info.GetBoolean("UseColors");
            
            try {
                BorderWidth = info.GetInt32("BorderWidth");
            }
            catch {
                BorderWidth = 2; // default
            }
        }
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (Image != null) { Image.Dispose(); }
				Image = null;
				if (Off_Image != null) { Off_Image.Dispose(); }
				Off_Image = null;
			}
			base.Dispose(disposing);
		}

		public override object Clone()
		{
			return new ControlTemplateIndicator(this.Name)
				       {
				       	Author = this.Author, BackColor = this.BackColor, Description = this.Description, Font = this.Font, ForeColor = this.ForeColor, LineColor = this.LineColor, ReadOnly = this.ReadOnly, Size = this.Size, BackColor2 = this.BackColor2, Off_BackColor = this.Off_BackColor, Off_BackColor2 = this.Off_BackColor2, Off_GradientMode = this.Off_GradientMode, Off_LineColor = this.Off_LineColor, GradientMode = this.GradientMode, Image = this.Image == null ? null : (Image)this.Image.Clone(), ImageDescription = this.ImageDescription, Off_Image = this.Off_Image == null ? null : (Image)this.Off_Image.Clone(), Off_ImageDescription = this.Off_ImageDescription, UseColors = this.UseColors, Shape = this.Shape, CornerRadius = this.CornerRadius, BorderWidth = this.BorderWidth
				       	};
		}

		public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			base.GetObjectData(info, context);

			info.AddValue("BackColor2", BackColor2);
			info.AddValue("Off_BackColor", Off_BackColor);
			info.AddValue("Off_BackColor2", Off_BackColor2);
			info.AddValue("Off_GradientMode", Off_GradientMode);
			info.AddValue("Off_Image", Off_Image);
			info.AddValue("Off_LineColor", Off_LineColor);
			info.AddValue("GradientMode", GradientMode);
			info.AddValue("Image", Image);
			info.AddValue("ImageDescription", ImageDescription);
			info.AddValue("Off_ImageDescription", Off_ImageDescription);
			info.AddValue("UseColors", UseColors);
            info.AddValue("BorderWidth", BorderWidth);
		}
	}
}

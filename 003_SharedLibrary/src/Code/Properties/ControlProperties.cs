using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Xml.Serialization;

using SharedLibrary.Code.Templates;


namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Diese abstrakte Klasse definiert gemeinsame Eigenschaften für alle Branchen-Objekte
    /// </summary>
    [Serializable]
	[XmlInclude(typeof(ControlPropertiesButton))]
	[XmlInclude(typeof(ControlPropertiesChart))]
	[XmlInclude(typeof(ControlPropertiesDesignbed))]
	[XmlInclude(typeof(ControlPropertiesFader))]
	[XmlInclude(typeof(ControlPropertiesIndicator))]
	[XmlInclude(typeof(ControlPropertiesKeyboard))]
	[XmlInclude(typeof(ControlPropertiesLabel))]
	[XmlInclude(typeof(ControlPropertiesMedia))]
	[XmlInclude(typeof(ControlPropertiesStatusbar))]
    [XmlInclude(typeof(ControlPropertiesTextfield))]
    [XmlInclude(typeof(ControlPropertiesWebbrowser))]
	public abstract class ControlProperties : ISerializable, ICloneable, IComparable, IDisposable, INotifyPropertyChanged
	{

		#region Diverse Variablen

		protected ObjectStatus mouseStatus = new ObjectStatus();

		protected object initialValue = null;

		protected Int32 value = 0;
		protected Int32 minValue = 0;
		protected Int32 maxValue = 100;
		protected ControlTemplate template = null;

		protected String text;

		protected String name;

		protected bool enabled = true;
		protected bool visible = true;
		protected bool showInDesignView = true;
		protected bool lockPositionAndSize = false;

		protected Size realSize = new Size(20, 20);
		protected Point realLocation = new Point(0, 0);

		protected List<IxvaraCommand> commands = new List<IxvaraCommand>();

		protected Image overlayImage = null;
		protected ImageLayout overlayImageLayout = ImageLayout.Center;
		protected Int16 overlayPercent = 100;

		/// <summary>
		/// Public and replaced by both CreateObjectImages and the Region getter, so a reference
		/// taken earlier can end up describing an outdated outline.
		/// </summary>
		public GraphicsPath path = null;
		protected Region region = null;

		protected Image defaultImage = null;
		protected Image mouseOverImage = null;
		protected Image mouseDownImage = null;

		/// <summary>
		/// Spezifiziert den ObjektTyp
		/// </summary>
		public ObjectType ObjectType;

		public Int32 Id;
		public Int32 RemoteIndex;

		protected String groupName = "";

		public IfClauseType VisibilityConditionOperator;
		public String VisibilityConditionValue1 = "";
		public String VisibilityConditionValue2 = "";

		/// <summary>
		/// Spezifiziert, ob Events auf dem Panel ausgeführt werden sollen, auch wenn dieses nicht sichtbar ist
		/// </summary>
		public bool ExecuteEventsIfNotVisible = false;

		/// <summary>
		/// Zyklus des Repeat-Timers, um gehaltene Befehle in Abständen auszuführen
		/// </summary>
		public Int32 RepeatTimerInterval = 500;

		/// <summary>
		/// Spezifiziert, ob ein Standby-Text angezeigt werden soll
		/// </summary>
		public bool ShowPleaseStandByMessage = true;

		/// <summary>
		/// Updateinterval des Objektes, falls es sich um einen Zeitwert handelt
		/// </summary>
		public Int32 UpdateInterval = 1000;

		/// <summary>
		/// Spezifiziert, ob auf dem Objekt ein Overlay-Image gezeichnet werden soll
		/// </summary>
		public bool AllowOverlayDrawing = false;

		/// <summary>
		/// Spezifiziert, ob das Objekt mit Benutzereingaben arbeiten kann
		/// </summary>
		public bool AllowInput = false;

		/// <summary>
		/// Zeigt an, ob die Instanz der Klasse bereits entsorgt ist
		/// </summary>
		private bool disposed = false;

		#endregion


		#region Konstruktoren

		/// <summary>
		/// Neue Instanz eines SCObject-Objektes erzeugen
		/// </summary>
		public ControlProperties()
			: this(20, 50, 0, 0)
		{
            
		}



		/// <summary>
		/// Neue Instanz eines SCObject-Objektes erzeugen
		/// </summary>
		/// <param name="width">Breite (in Pixel)</param>
		/// <param name="height">Höhe (in Pixel)</param>
		/// <param name="x">X-Position des Objektes (in Pixel)</param>
		/// <param name="y">Y-Position des Objektes (in Pixel)</param>
		public ControlProperties(Int32 width, Int32 height, Int32 x, Int32 y)
		{
			// The parameterless constructor passes 20 as width and 50 as height at position 0,0.
			this.RealSize = new Size(width, height);
			this.RealLocation = new Point(x, y);
		}



		/// <summary>
		/// Neue Instanz eines SCObject-Objektes erzeugen
		/// </summary>
		/// <param name="width">Breite (in Pixel)</param>
		/// <param name="height">Höhe (in Pixel)</param>
		/// <param name="x">X-Position des Objektes (in Pixel)</param>
		/// <param name="y">Y-Position des Objektes (in Pixel)</param>
		/// <param name="template">Das Template, das auf das SCObject angewendet werden soll</param>
		public ControlProperties(Int32 width, Int32 height, Int32 x, Int32 y, ControlTemplate template)
			: this(width, height, x, y)
		{
			this.Template = template;
		}


		#endregion


		#region Serialisierung

		/// <summary>
		/// Daten für die Serialisierung bereitstellen
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("AllowInput", AllowInput);

			info.AddValue("AllowOverlayDrawing", AllowOverlayDrawing);

			info.AddValue("BackColor", BackColor);

			// Reading DefaultImage can call CreateObjectImages when no image exists yet, so saving
			// may build it.
			info.AddValue("DefaultImage", DefaultImage);

			info.AddValue("Enabled", Enabled);

			info.AddValue("LockPositionAndSize", LockPositionAndSize);

			info.AddValue("ExecuteEventsIfNotVisible", ExecuteEventsIfNotVisible);

			info.AddValue("Commands", Commands);

			info.AddValue("Font", Font);

			info.AddValue("ForeColor", ForeColor);

			info.AddValue("LineColor", LineColor);

			info.AddValue("Id", Id);

			info.AddValue("InitialValue", InitialValue);

			info.AddValue("MaxValue", MaxValue);

			info.AddValue("MinValue", MinValue);

			info.AddValue("MouseDownImage", MouseDownImage);

			info.AddValue("MouseOverImage", MouseOverImage);

			info.AddValue("Name", Name);

			info.AddValue("ObjectType", ObjectType);

			info.AddValue("OverlayImage", OverlayImage);

			info.AddValue("OverlayImageLayout", OverlayImageLayout);

			info.AddValue("OverlayPercent", OverlayPercent);

			info.AddValue("RealLocation", RealLocation);

			info.AddValue("RealSize", RealSize);

			info.AddValue("RemoteIndex", RemoteIndex);

			info.AddValue("ShowPleaseStandByMessage", this.ShowPleaseStandByMessage);

			info.AddValue("RepeatTimerInterval", RepeatTimerInterval);

			info.AddValue("Template", Template);

			info.AddValue("Text", Text);

			info.AddValue("UpdateInterval", UpdateInterval);

			info.AddValue("Value", this.Value);

			info.AddValue("VisibilityConditionOperator", VisibilityConditionOperator);

			info.AddValue("VisibilityConditionValue1", VisibilityConditionValue1);

			info.AddValue("VisibilityConditionValue2", VisibilityConditionValue2);

			info.AddValue("Visible", Visible);

			// The key is named "HideInDesignView" but holds the ShowInDesignView value, and the
			// constructor reads it back into ShowInDesignView. Renaming the key would stop
			// existing streams from loading it.
			info.AddValue("HideInDesignView", ShowInDesignView);

			info.AddValue("GroupName", GroupName);
		}


		/// <summary>
		/// Restores the fields written by GetObjectData, matching them by key name; the order of
		/// reads does not matter. Everything sits in one try block, so the first missing or
		/// mistyped key stops all later reads. Those members keep their field defaults, and a
		/// message box is shown.
		/// </summary>
		protected ControlProperties(SerializationInfo info, StreamingContext ctxt)
		{
            try
            {
                this.AllowInput = info.GetBoolean("AllowInput");

                this.AllowOverlayDrawing = info.GetBoolean("AllowOverlayDrawing");

                // Template is still null here because it is read further down. The colour and font
                // setters therefore store nothing, and these values take effect only through the
                // Template restored later.
                this.BackColor = (Color)info.GetValue("BackColor", typeof(Color));

                // Written to the field because DefaultImage has no setter, and its getter would
                // build the image on demand.
                this.defaultImage = (Image)info.GetValue("DefaultImage", typeof(Image));

                this.Enabled = info.GetBoolean("Enabled");

				// Streams without this key load as unlocked instead of aborting the whole restore.
				try
				{
					this.LockPositionAndSize = info.GetBoolean("LockPositionAndSize");
				}
				catch
				{
					this.LockPositionAndSize = false;
				}

				this.ExecuteEventsIfNotVisible = info.GetBoolean("ExecuteEventsIfNotVisible");

                this.Commands = (List<IxvaraCommand>)info.GetValue("Commands", typeof(List<IxvaraCommand>));

                this.Font = (Font)info.GetValue("Font", typeof(Font));

                this.ForeColor = (Color)info.GetValue("ForeColor", typeof(Color));

                this.Id = info.GetInt32("Id");

                // Can be null, since InitialValue is saved as a plain object.
                this.InitialValue = (object)info.GetValue("InitialValue", typeof(object));

                this.LineColor = (Color)info.GetValue("LineColor", typeof(Color));

                this.MaxValue = info.GetInt32("MaxValue");

                this.MinValue = info.GetInt32("MinValue");

                this.mouseDownImage = (Image)info.GetValue("MouseDownImage", typeof(Image));

                this.mouseOverImage = (Image)info.GetValue("MouseOverImage", typeof(Image));

                this.Name = info.GetString("Name");

                this.ObjectType = (ObjectType)info.GetValue("ObjectType", typeof(ObjectType));

                this.OverlayImage = (Image)info.GetValue("OverlayImage", typeof(Image));

                this.OverlayImageLayout = (ImageLayout)info.GetValue("OverlayImageLayout", typeof(ImageLayout));

                // Streams without this key load with the full 100 percent.
                try
                {
                    this.OverlayPercent = info.GetInt16("OverlayPercent");
                }
                catch
                {
                    this.OverlayPercent = 100;
                }

                this.RealLocation = (Point)info.GetValue("RealLocation", typeof(Point));

                this.RealSize = (Size)info.GetValue("RealSize", typeof(Size));

                this.RemoteIndex = info.GetInt32("RemoteIndex");

				this.ShowPleaseStandByMessage = info.GetBoolean("ShowPleaseStandByMessage");

                this.RepeatTimerInterval = info.GetInt32("RepeatTimerInterval");

                this.Template = (ControlTemplate)info.GetValue("Template", typeof(ControlTemplate));

                this.Text = info.GetString("Text");

				this.UpdateInterval = info.GetInt32("UpdateInterval");

				this.Value = info.GetInt32("Value");

                this.VisibilityConditionOperator = (IfClauseType)info.GetValue("VisibilityConditionOperator", typeof(IfClauseType));

                this.VisibilityConditionValue1 = info.GetString("VisibilityConditionValue1");

                this.VisibilityConditionValue2 = info.GetString("VisibilityConditionValue2");

				this.Visible = info.GetBoolean("Visible");

				// Both keys are read in one block. If either is missing, both fall back, so a
				// stream that has "HideInDesignView" but lacks "GroupName" still resets
				// ShowInDesignView to true.
				try
				{
					this.ShowInDesignView = info.GetBoolean("HideInDesignView");
					this.GroupName = info.GetString("GroupName");
				}
				catch
				{
					this.ShowInDesignView = true;
					this.GroupName = "";
				}
			}
            catch (Exception e)
            {
                MessageBox.Show("Fehler beim Deserialisieren eines SCObject-Objekts: " + e.Message);
            }
		}


		#endregion


		#region Ereignisse

		/// <summary>
		/// Ereignis tritt auf, wenn sich ein Wert der Eigenschaft geändert hat
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Löst das PropertyChanged-Ereignis aus
		/// </summary>
		/// <param name="propertyName">Name der Eigenschaft</param>
		protected void Notify(String propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion


		#region Eigenschaften

		/// <summary>
		/// Name des SCObject-Objektes
		/// </summary>
		public String Name
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}



		/// <summary>
		/// Template online Darstellung des SCObject-Objektes
		/// </summary>
		public ControlTemplate Template
		{
			get
			{
				return this.template;
			}
			set
			{
				this.template = value;
			}
		}



		/// <summary>
		/// Initialer gewünschter Wert des Objektes
		/// </summary>
		public object InitialValue
		{
			get
			{
				return initialValue;
			}
			set
			{
				initialValue = value;
			}
		}



		/// <summary>
		/// Aktueller Wert des Objektes
		/// </summary>
		public Int32 Value
		{
			get { return this.value; }
			// Not clamped to MinValue..MaxValue, and MinValue is never checked against MaxValue.
			set { this.value = value; }
		}


		/// <summary>
		/// Minimal zulässiger Wert des Objektes
		/// </summary>
		public Int32 MinValue
		{
			get { return minValue; }
			set { minValue = value; }
		}



		/// <summary>
		/// Maximal zulässiger Wert des Objektes
		/// </summary>
		public Int32 MaxValue
		{
			get { return maxValue; }
			set { maxValue = value; }
		}
		


		#region Mit Template verknüpfte Eigenschaften
		

		/// <summary>
		/// Hintergrundfarbe der Online-Ansicht des Objektes
		/// </summary>
		[XmlIgnoreAttribute]
		public Color BackColor
		{
			get
			{
				// Without a template the colour getters return fixed defaults, and the setters
				// discard the value.
				if (this.Template != null)
				{
					return this.Template.BackColor;
				}
				else
				{
					return Color.White;
				}
			}
			set
			{
				if (this.Template != null)
				{
					if (this.Template.BackColor != value)
					{
						this.Template.BackColor = value;
					}
				}
			}
		}



		/// <summary>
		/// Vordergrundfarbe der Online-Ansicht des Objektes
		/// </summary>
		[XmlIgnoreAttribute]
		public Color ForeColor
		{
			get
			{

				if (this.Template != null)
				{
					return this.Template.ForeColor;
				}
				else
				{
					return Color.Black;
				}
			}
			set
			{
				if (this.Template != null)
				{
					if (this.Template.ForeColor != value)
					{
						this.Template.ForeColor = value;
					}
				}
			}
		}



		/// <summary>
		/// Farbe von Linien der Online-Ansicht des Objektes
		/// </summary>
		[XmlIgnoreAttribute]
		public Color LineColor
		{
			get
			{
				if (this.Template != null)
				{
					return this.Template.LineColor;
				}
				else
				{
					return Color.Black;
				}
			}
			set
			{
				if (this.Template != null)
				{
					if (this.Template.LineColor != value)
					{
						this.Template.LineColor = value;
					}
				}
			}
		}



		/// <summary>
		/// Schrift des SCObject-Objektes in der Online-Ansicht
		/// </summary>
		[XmlIgnoreAttribute]
		public Font Font
		{
			get
			{
				if (this.Template != null)
				{
					return this.Template.Font;
				}
				else
				{
					// Without a template every read returns a new Font instance.
					return new Font("Trebuchet", 12, FontStyle.Bold);
				}
			}
			set
			{
				if (this.Template != null)
				{
					if (this.Template.Font != value)
					{
						this.Template.Font = value;
					}
				}
			}

		}


		#endregion



		/// <summary>
		/// Standardgrösse einer Instanz des SCObject-Objektes
		/// </summary>
		public virtual Size DefaultSize
		{
			get
			{
				return new Size(100, 40);
			}
		}



		/// <summary>
		/// Echte Grösse des Controls auf dem Panel (in Pixel)
		/// </summary>
		public Size RealSize
		{
			get
			{
				return this.realSize;
			}
			set
			{
				this.realSize = value;
			}
		}



		/// <summary>
		/// Echte Position des Controls auf dem Panel (in Pixel)
		/// </summary>
		public Point RealLocation
		{
			get
			{
				return this.realLocation;
			}
			set
			{
				this.realLocation = value;
			}
		}



		/// <summary>
		/// Aktivität des Online-Objektes
		/// </summary>
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}

		/// <summary>
		/// Spezifiziert, ob die Position und Grösse auf dem Panel fixiert sind
		/// </summary>
		public bool LockPositionAndSize
		{
			get
			{
				return this.lockPositionAndSize;
			}
			set
			{
				this.lockPositionAndSize = value;
			}
		}



		/// <summary>
		/// Sichtbarkeit des Objektes
		/// </summary>
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				visible = value;
			}
		}

		/// <summary>
		/// Spezifiziert, ob das Control auf dem Panel in der Designansicht sichtbar sein soll
		/// </summary>
		public bool ShowInDesignView
		{
			get
			{
				return showInDesignView;
			}
			set
			{
				this.showInDesignView = value;
			}
		}



		/// <summary>
		/// Name der Gruppe
		/// </summary>
		public String GroupName
		{
			get
			{
				return this.groupName;
			}
			set
			{
				this.groupName = value;
			}
		}



		/// <summary>
		/// Aktueller Status des Objektes
		/// </summary>
		public ObjectStatus MouseStatus
		{
			get
			{
				return this.mouseStatus;
			}
			set
			{
				mouseStatus = value;
			}
		}



		/// <summary>
		/// Prüft, ob das Objekt mittels der Benutzervariablen Sichtbarkeitsbedingungen hat
		/// </summary>
		public bool HasConditionsToCheck
		{
			get
			{
				// Both condition strings must be non-null. They start empty, but a restored stream
				// can set them to null.
				return ((this.VisibilityConditionValue1.Length > 0) || (this.VisibilityConditionValue2.Length > 0));
			}
		}



		/// <summary>
		/// Anzuzeigender Text
		/// </summary>
		public String Text
		{
			get
			{
				return this.text;
			}
			set
			{
				// Only Text raises PropertyChanged, and only when the new value differs.
				if (value != this.text)
				{
					this.text = value;
					this.Notify("Text");
				}
			}
		}



		/// <summary>
		/// Form des Objektes
		/// </summary>
		[XmlIgnoreAttribute]
		public ObjectShape Shape
		{
			get
			{
				// Requires a Template; with none this throws. CornerRadius and ShineIntensity
				// behave the same way.
				return this.template.Shape;
			}
			set
			{
				this.template.Shape = value;
			}
		}



		/// <summary>
		/// Eckenradius, falls Form "Rectangular" ist
		/// </summary>
		public Int32 CornerRadius
		{
			get
			{
				return this.template.CornerRadius;
			}
			set
			{
				this.template.CornerRadius = value;
			}
		}



		/// <summary>
		/// Overlay-Bild, das sich auch bewegen kann (zusätzlich
		/// zum normal verwendeten Hintergrundbild behandelt wie
		/// ausschliesslich im Online-Betrieb verwendet)
		/// </summary>
		public Image OverlayImage
		{
			get
			{

				return this.overlayImage;
			}
			set
			{
				this.overlayImage = value;
			}
		}



		/// <summary>
		/// Verhalten des Hintergrundbildes (Parameter in der Online-Ansicht)
		/// </summary>
		public ImageLayout OverlayImageLayout
		{
			get
			{
				return this.overlayImageLayout;
			}
			set
			{
				this.overlayImageLayout = value;
			}
		}

		/// <summary>
		/// Prozentuale Grösse des Bildes in Relation zum SCObject-Objekt
		/// </summary>
		public Int16 OverlayPercent
		{
			get
			{
				return this.overlayPercent;
			}
			set
			{
				this.overlayPercent = value;
			}
		}



		/// <summary>
		/// Prüft, ob das Element Befehle hat
		/// </summary>
		public bool HasCommands
		{
			get
			{
				return commands.Count > 0;
			}
		}



		/// <summary>
		/// Auszuführende Befehle
		/// </summary>
		public List<IxvaraCommand> Commands
		{
			get
			{
				return this.commands;
			}
			set
			{
				this.commands = value;
			}
		}



		/// <summary>
		/// Shineeffekt Intensität (0=min, 255=max)
		/// </summary>
		[XmlIgnoreAttribute]
		public Int16 ShineIntensity
		{
			get
			{
				return this.template.ShineIntensity;
			}
			set
			{
				this.template.ShineIntensity = value;
			}
		}



		/// <summary>
		/// Aktuelles Bild des Objektes
		/// </summary>
		public Image CurrentImage
		{
			get
			{
				// Any status other than Normal or MouseOver shows the mouse-down image.
				if (this.mouseStatus == ObjectStatus.Normal)
				{
					return DefaultImage;
				}
				else if (this.mouseStatus == ObjectStatus.MouseOver)
				{
					return MouseOverImage;
				}
				return MouseDownImage;
			}
		}



		/// <summary>
		/// Normales Bild des Objektes
		/// </summary>
		public Image DefaultImage
		{
			get
			{
				// The base CreateObjectImages builds only the outline. An override has to fill
				// defaultImage, otherwise this stays null.
				if (this.defaultImage == null)
				{
					this.CreateObjectImages();
				}
				return this.defaultImage;
			}
		}



		/// <summary>
		/// Bild des Objektes, wenn die Maus über dem Objekt schwebt
		/// </summary>
		public virtual Image MouseOverImage
		{
			get
			{
				return this.mouseOverImage;
			}
		}



		/// <summary>
		/// Bild des Objektes, wenn die Maus in das Objekt klickt
		/// </summary>
		public virtual Image MouseDownImage
		{
			get
			{
				return this.mouseDownImage;
			}
		}



		/// <summary>
		/// Gibt die verwendete Region des Objektes zurück
		/// </summary>
		public Region Region
		{
			get
			{
				// Built once and cached. Changing RealSize or Shape afterwards does not rebuild it
				// until CreateObjectImages runs again. If CreateObjectImages fails, this returns
				// null and the next read tries again.
				if (this.region == null)
				{
					// Media und Screensaver
					if (this is ControlPropertiesMedia)
					{
						// Media elements always get a plain rectangle here, whatever Shape their
						// template holds.
						Rectangle rect = new Rectangle(0, 0, this.RealSize.Width, this.RealSize.Height);

						path = new GraphicsPath();
						path.AddRectangle(rect);

						region = new Region(path);
					}
					// Alle anderen
					else
					{
						this.CreateObjectImages();
					}

				}

				return region;
			}
		}



		#endregion


		#region Methoden

		/// <summary>
		/// Zeichnet einen Ersatz auf das Bild, falls kein Bild vorhanden ist
		/// </summary>
		public void CheckNoImage(NoImageOperation noImageOperation, Image defaultImage, String defaultText)
		{
			try
			{
				// Acts only on media elements; for any other element it does nothing. The cast
				// below requires a ControlTemplateMedia, and any exception in this method is
				// swallowed, leaving the image as it was.
				if (this is ControlPropertiesMedia)
				{
					ControlPropertiesMedia properties = (ControlPropertiesMedia)this;

					if (
						(properties.Image == null) &&
						(((ControlTemplateMedia)properties.Template).DefaultImage == null)
						)
					{
						// Draws into DefaultImage, which may first be built by the lazy getter.
						Graphics g = System.Drawing.Graphics.FromImage(properties.DefaultImage);
						g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
						g.InterpolationMode = InterpolationMode.HighQualityBicubic;
						g.PixelOffsetMode = PixelOffsetMode.HighSpeed;
						g.SmoothingMode = SmoothingMode.HighSpeed;

						StringFormat stringFormat = new StringFormat();

						stringFormat.Alignment = StringAlignment.Center;
						stringFormat.LineAlignment = StringAlignment.Center;

						switch (noImageOperation)
						{
							case NoImageOperation.DefaultImage:
								// With no substitute image supplied, nothing is drawn.
								if (defaultImage != null)
								{
									// Cleared first so transparent areas of the substitute do not
									// show the previous content. The substitute is stretched to
									// RealSize.
									g.Clear(Color.Transparent);
									g.DrawImage(defaultImage, new System.Drawing.Rectangle(0, 0, properties.RealSize.Width, properties.RealSize.Height));
								}
								break;
							case NoImageOperation.Hide:
								// White at alpha 100 of 255 lightens the area, and the localized
								// hidden-image text is centred over it.
								g.FillRectangle(
									new SolidBrush(Color.FromArgb(100, Color.White)), new Rectangle(0, 0, properties.RealSize.Width, properties.RealSize.Height)
									);

								g.DrawString(
									Components.RM.GetString("HIDDEN_IMAGE"), new Font("Verdana", 13F), new SolidBrush(Color.White),
									new RectangleF(0, 0, (properties.RealSize.Width), (properties.RealSize.Height)), stringFormat
									);
								break;
							case NoImageOperation.Text:
								g.DrawString(
									defaultText, new Font("Verdana", 13F),
									new SolidBrush(Color.Red),
									new RectangleF(0, 0, (properties.RealSize.Width), (properties.RealSize.Height)),
									stringFormat
									);
								break;
						}
					}
				}
			}
			catch
			{ }
		}



		/// <summary>
		/// Erzeugt die für dieses Objekt verwendeten Bilder/Region
		/// </summary>
		public virtual void CreateObjectImages()
		{
			try
			{
				Rectangle rect = new Rectangle(0, 0, this.RealSize.Width, this.RealSize.Height);

				// Region
				path = new GraphicsPath();

				// Template is checked before Shape because Shape reads the template without a null
				// check.
				if (this.template == null || this.Shape == ObjectShape.Unspecified)
				{
					path.AddRectangle(rect);
				}
				else if (this.Shape == ObjectShape.Ellipse)
				{
					path.AddEllipse(rect);
				}
				else
				{
					// Replaces the path created above. Any shape other than Unspecified or Ellipse
					// uses the same CornerRadius on both axes.
					path = this.GetRoundedRect(new RectangleF(0, 0, this.RealSize.Width, this.RealSize.Height), this.CornerRadius, this.CornerRadius);
				}

				this.region = new Region(path);
			}
			catch (Exception e)
			{
				// On failure, region and path keep whatever they held before this call.
				Components.WriteToEventLog("ControlProperties.CreateObjectImages() : " + e.Message + "\r\n" + e.StackTrace, true);
			}
		}



		/// <summary>
		/// Gibt den GraphicsPath des abgerundeten Rechtecks zurück
		/// </summary>
		/// <param name="r">RectangleF</param>
		/// <param name="radiusX">Eckenradius in X-Richtung</param>
		/// <param name="radiusY">Eckenradius in Y-Richtung</param>
		/// <returns>GraphicsPath</returns>
		public GraphicsPath GetRoundedRect(RectangleF r, float radiusX, float radiusY)
		{
			GraphicsPath path = new GraphicsPath();
			path.StartFigure();

			// A radius of zero or less on either axis gives a plain rectangle.
			if ((radiusX <= 0) || (radiusY <= 0))
			{
				path.AddRectangle(r);
			}
			else
			{
				// Each corner arc's box is twice the radius, capped at the side length. Example:
				// 100 x 40 with radius 30 gives a 60 x 40 box, so the left and right ends become
				// half-ellipses with no straight vertical edge.
				SizeF size = new SizeF(
					Math.Min(radiusX * 2, r.Width),
					Math.Min(radiusY * 2, r.Height)
					);

				// The arcs run clockwise from top-left to bottom-left, and the path joins
				// consecutive arcs with straight edges.
				path.AddArc(r.X, r.Y, size.Width, size.Height, 180, 90);
				path.AddArc(r.Right - size.Width, r.Y, size.Width, size.Height, 270, 90);
				path.AddArc(r.Right - size.Width, r.Bottom - size.Height, size.Width, size.Height, 0, 90);
				path.AddArc(r.X, r.Bottom - size.Height, size.Width, size.Height, 90, 90);
			}
			
			path.CloseFigure();

			return path;
		}


		#endregion


		#region ICloneable Mitglieder

		protected abstract object CloneIndividually();

		/// <summary>
		/// Each concrete element type decides what its copy contains.
		/// </summary>
		public object Clone()
		{
			return this.CloneIndividually();
		}


		#endregion


		#region IComparable Mitglieder

		/// <summary>
		/// Definiert eine Methode, die bestimmt, ob die aktuelle Instanz die selbe Ordnung
		/// zur angegebenen Instanz hat.
		/// </summary>
		/// <param name="obj">Die zu vergleichende Instanz</param>
		/// <returns>Negativen Wert, wenn die Instanz sich ordnungsmässig vor der angegebenen Instanz
		/// befindet. Liegt der Wert bei 0, befindet sich die Instanz in der selben Ordnung wie die angegebene
		/// Instanz. Ist der Wert positiv, hat die Instanz eine grössere Ordnung als die angegebene Instanz</returns>
		public int CompareTo(object obj)
		{
			if (obj is ControlProperties)
			{
				// Orders by Name using culture-sensitive string comparison. This Name must not be
				// null.
				return this.Name.CompareTo(((ControlProperties)obj).Name);
			}

			// Any object that is not a ControlProperties compares as equal.
			return 0; // die Instanz befindet sich somit in der selben Ordnung wie angegebene
		}


		#endregion


		#region IDisposable Mitglieder

		/// <summary>
		/// Runs Dispose(false), which only marks the instance as disposed and releases no images.
		/// </summary>
		~ControlProperties()
		{
			Dispose(false);
		}


		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}


		/// <summary>
		/// With disposing true, releases all four images and the Template. The element owns
		/// whatever image or template was handed to it, so a template shared with another element
		/// is disposed here too.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if (!(this.disposed))
			{
				if (disposing)
				{
					// Dispose managed ressources
					if (this.overlayImage != null) { this.overlayImage.Dispose(); }
					// An image assigned through OverlayImage is disposed together with this
					// element.
					this.overlayImage = null;

					if (this.defaultImage != null) { this.defaultImage.Dispose(); }
					this.defaultImage = null;

					if (this.mouseDownImage != null) { this.mouseDownImage.Dispose(); }
					this.mouseDownImage = null;

					if (this.mouseOverImage != null) { this.mouseOverImage.Dispose(); }
					this.mouseOverImage = null;

					if (this.template != null) { this.template.Dispose(); }
					this.template = null;
				}
			}

			// Set on the finalizer path as well, so any later Dispose call does nothing.
			this.disposed = true;
		}

		#endregion
	}
}

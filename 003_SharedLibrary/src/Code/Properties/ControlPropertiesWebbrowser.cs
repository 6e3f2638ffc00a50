using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using System.Xml.Serialization; 

using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// holds all properties of a web browser object
    /// </summary>
    [Serializable()]
    public class ControlPropertiesWebbrowser : ControlProperties, ISerializable
    {

        #region private attributes
        /// <summary>
        /// The empty URL is shown as "[nowhere]" in the preview.
        /// </summary>
        string    browserUrl = "";
        bool      showScroolbars = true;
        /// <summary>
        /// Kept within 5..400 by the ZoomFactorInPercent setter; this default of 100 means no zoom.
        /// </summary>
        int       zoomFactorInPercent = 100;
		bool      isFirefoxBrowser = false;
        #endregion

        #region constructors
        /// <summary>
        /// creates an instance of ControlPropertiesWebbrowser with default values
        /// </summary>
        public ControlPropertiesWebbrowser()
            : this(40, 100, 0, 0)
        {
        }

        /// <summary>
        /// creates an instance of ControlPropertiesWebbrowser with default template
        /// </summary>
        /// <param name="width">Width of object</param>
        /// <param name="height">Height of object</param>
        /// <param name="x">X position of object</param>
        /// <param name="y">Y position of object</param>
        public ControlPropertiesWebbrowser(int width, int height, int x, int y)
            : this(width, height, x, y, null)
        {
        }

        /// <summary>
        /// creates an instance of ControlPropertiesWebbrowser
        /// </summary>
        /// <param name="width">Width of object</param>
        /// <param name="height">Height of object</param>
        /// <param name="x">X position of object</param>
        /// <param name="y">Y position of object</param>
        /// <param name="template">template of object</param>
        public ControlPropertiesWebbrowser(int width, int height, int x, int y, ControlTemplate template)
            : base(width, height, x, y, template)
        {
            // Tags the object as a web browser regardless of the template passed; the
            // four-argument constructor passes null.
            ObjectType = ObjectType.WebBrowser;            
        }
        #endregion

        #region custom deserialization constructor
        /// <summary>
        /// needed for deserialization to read the file from the PC
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        protected ControlPropertiesWebbrowser(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // A missing Url or ShowScrollbars key ends loading and leaves the field defaults for
            // the rest.
            try
            {
                //load additional attributes
                this.Url = info.GetString("Url");
                this.ShowScrollbars = info.GetBoolean("ShowScrollbars");
                
                // Own try so files without a zoom factor load with 100 percent.
                try
                {
                    // Read out zoom factor
                    ZoomFactorInPercent = info.GetInt32("ZoomFactorInPercent");
                }
                catch
                {
                    // Default value
                    ZoomFactorInPercent = 100;
                }

				// Own try so files without this key load as a non-Firefox browser.
				try
                {
                    // Read out wether this is a firefox or ie browser object.
                    this.IsFirefoxBrowser = info.GetBoolean("IsFirefoxBrowser");
                }
                catch
                {
                    // Default value = false! Must be IE!
                    this.IsFirefoxBrowser = false;
                }

            }
            catch
            {
                //nothing to deserialize
            }
        }
        #endregion

        #region overridden method
        /// <summary>
        /// needed for serialization to store the file on the PC
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="ctxt">StreamingContext</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // add the additional properties to be serialized
            base.GetObjectData(info, ctxt);
            // Keys must match the names read in the deserialization constructor; order does not
            // matter to SerializationInfo.
            info.AddValue("ShowScrollbars", ShowScrollbars);
            info.AddValue("Url", Url);
            info.AddValue("ZoomFactorInPercent", ZoomFactorInPercent);
	    info.AddValue("IsFirefoxBrowser", IsFirefoxBrowser);
        }
        #endregion
        
        #region public properties (overridden)
        /// <summary>
        /// returns the default size of the current plugin object within the editor environment
        /// </summary>
        public override Size DefaultSize
        {
            // Default editor size for a newly placed browser item.
            get { return new Size(300, 200); }
        }
        /// <summary>
        /// determines the URL to be loaded in the browser
        /// </summary>
        public string Url
        {
            get { return browserUrl; }
            set
            {
                browserUrl = value;
            }
        }
        /// <summary>
        /// determines if scrollbars should be present in the browser window
        /// </summary>
        public bool ShowScrollbars
        {
            get { return showScroolbars; }
            set
            {
                showScroolbars = value;
            }
        }
        /// <summary>
        /// determines the zoom factor of the pages in percent
        /// </summary>
        public int ZoomFactorInPercent
        {
            get { return zoomFactorInPercent; }
            set
            {
                // Clamped to 5..400, e.g. 1 becomes 5 and 1000 becomes 400; this also applies when
                // loading a file.
                if (value < 5)
                    value = 5;
                if (value > 400)
                    value = 400;
                zoomFactorInPercent = value;
            }
        }
        /// <summary>
        /// Determines if this is a firefox browser or the
        /// internet explorer
        /// </summary>
        public bool IsFirefoxBrowser
        {
            get { return isFirefoxBrowser; }
            set
            {
                isFirefoxBrowser = value;
            }
        }
        #endregion
        
        #region public methods (overridden)
        /// <summary>
        /// creates the object's image (replace by picture showing infos about the object)
        /// </summary>
        public override void CreateObjectImages()
        {
            // Base images first; defaultImage is replaced by the info card below.
            base.CreateObjectImages();
            try
            {
                //create image for default view with lable in center to show if this is a
                //web browser object
                Image buffer = new Bitmap(RealSize.Width , RealSize.Height );
                using (buffer)
                {
                    //create graphics
                    Graphics g = Graphics.FromImage(buffer);
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighSpeed;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                    //draw white window
                    g.FillRectangle(new SolidBrush(Color.White), 0, 0, RealSize.Width, RealSize.Height);

                    //draw border
                    g.DrawRectangle(new Pen(new SolidBrush(Color.Black), 1), 0, 0, RealSize.Width - 1, RealSize.Height -1);

                    //collect scrollbar status
                    string scroolBarStatus = "disabled";
                    // Preview shows settings as text, not a rendered page.
                    if (ShowScrollbars)
                        scroolBarStatus = "enabled";

                    // Graphic object for playing around
                    Font benchmarkFont = new Font("Trebuchet MS", 10.0F, FontStyle.Regular);

                    // Create Displaytext for empty url
                    string displayText = Url;
                    // A null Url is not replaced here and prints as empty text.
                    if (displayText == "")
                        displayText = "[nowhere]";

                    //draw informational text
                    g.DrawString(
                        "-Url set to: \t" + displayText +
                        "\n-Scrollbars: \t" + scroolBarStatus +
                        "\n-Zoomfactor: \t" + zoomFactorInPercent + "%" +
                        "\nIs Firefox: " + IsFirefoxBrowser.ToString(),
                        benchmarkFont, 
                        new SolidBrush(Color.Black), 
                        new Point(10, 20));

                    //save images for caching
                    defaultImage = (Image)buffer.Clone();
                }
            }
            catch (Exception ex)
            {
                // Failures such as a zero size are logged and keep the previous defaultImage.
                Components.WriteToEventLog("ControlPropertiesWebbrowser.CreateObjectImages() : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }
        /// <summary>
        /// returns the image for representing the game when the game is played in the preview /4 view
        /// within the edito environment and the edited game mouse button is down
        /// </summary>
        public override Image MouseDownImage
        {
            // Returns the field directly; no pressed or hover variant exists for this item.
            get { return defaultImage; }
        }
        /// <summary>
        /// returns the image for representing the game when the game is played in the preview /4 view
        /// within the edito environment and the mouse is over the edited game
        /// </summary>
        public override Image MouseOverImage
        {
            get { return defaultImage; }
        }
        /// <summary>
        /// performs the derived object cloing
        /// </summary>
        /// <returns>the cloned derived object</returns>
        protected override object CloneIndividually()
        {
            // The template is not copied, so the copy keeps the null template set by the
            // parameterless constructor.
            ControlPropertiesWebbrowser copy = new ControlPropertiesWebbrowser();
            copy.AllowInput = AllowInput;
            copy.AllowOverlayDrawing = AllowOverlayDrawing;
            copy.commands = new List<IxvaraCommand>();
            foreach (IxvaraCommand entry in commands)
                copy.commands.Add((IxvaraCommand)entry.Clone());
            copy.enabled = enabled;
            copy.lockPositionAndSize = lockPositionAndSize;
            copy.ExecuteEventsIfNotVisible = ExecuteEventsIfNotVisible;
            copy.Id = Id;
            copy.initialValue = initialValue;
            copy.maxValue = maxValue;
            copy.minValue = minValue;
            copy.name = name;
            copy.overlayImage = overlayImage;
            copy.overlayImageLayout = overlayImageLayout;
            copy.overlayPercent = overlayPercent;
            copy.path = path;
            copy.realLocation = realLocation;
            copy.realSize = realSize;
            copy.region = region;
            copy.RemoteIndex = RemoteIndex;
            copy.RepeatTimerInterval = RepeatTimerInterval;
            copy.ShowPleaseStandByMessage = ShowPleaseStandByMessage;
            copy.text = text;
            copy.UpdateInterval = UpdateInterval;
            copy.value = value;
            copy.VisibilityConditionOperator = VisibilityConditionOperator;
            copy.VisibilityConditionValue1 = VisibilityConditionValue1;
            copy.VisibilityConditionValue2 = VisibilityConditionValue2;
            copy.visible = visible;
            copy.showInDesignView = showInDesignView;
            copy.groupName = groupName;
            
            // Zoom is copied to the field, skipping the clamp; the source already holds a clamped
            // value.
            copy.browserUrl = browserUrl;
            copy.showScroolbars = showScroolbars;
            copy.zoomFactorInPercent = zoomFactorInPercent;
            copy.isFirefoxBrowser = isFirefoxBrowser;
            return copy;
        }
        #endregion
    }
}

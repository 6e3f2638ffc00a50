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
    /// holds all properties of a media object
    /// </summary>
    [Serializable()]
    public class ControlPropertiesMedia : ControlProperties, ISerializable
    {

        #region private attributes
        /// <summary>
        /// Field defaults apply to objects built by the constructors; the deserialization
        /// constructor overwrites them only for keys it can read.
        /// </summary>
        bool enableD3D;
        bool enableImageLoop;
        Image image;
        /// <summary>
        /// Default of 5000 ms keeps a freshly placed image on screen for five seconds.
        /// </summary>
        int imageDuration = 5000;
        bool keepAspectRatio;
        string imageDesc = "";
        #endregion

        #region constructors
        /// <summary>
        /// creates an instance of ControlPropertiesMedia with default values
        /// </summary>
        public ControlPropertiesMedia()
            : this(40, 100, 0, 0)
        {
        }

        /// <summary>
        /// creates an instance of ControlPropertiesMedia with default template
        /// </summary>
        /// <param name="width">Width of object</param>
        /// <param name="height">Height of object</param>
        /// <param name="x">X position of object</param>
        /// <param name="y">Y position of object</param>
        public ControlPropertiesMedia(int width, int height, int x, int y)
            : this(width, height, x, y, new ControlTemplateMedia())
        {
        }

        /// <summary>
        /// creates an instance of ControlPropertiesMedia
        /// </summary>
        /// <param name="width">Width of object</param>
        /// <param name="height">Height of object</param>
        /// <param name="x">X position of object</param>
        /// <param name="y">Y position of object</param>
        /// <param name="template">template of object</param>
        public ControlPropertiesMedia(int width, int height, int x, int y, ControlTemplate template)
            : base(width, height, x, y, template)
        {
            // Set after the base constructor so this object is always tagged as Media, whatever
            // the base assigned.
            ObjectType = ObjectType.Media;            
        }
        #endregion

        /// <summary>
        /// Only the managed path releases the image; the finalizer path leaves it because another
        /// object may already be collecting it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The image belongs to this object alone, since CloneIndividually gives each copy
                // its own Image.Clone().
                if(image != null) image.Dispose();
                image = null;
            }
            base.Dispose(disposing);
        }

        #region custom deserialization constructor (from version 1.1)
        /// <summary>
        /// needed for deserialization to read the file from the PC
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        protected ControlPropertiesMedia(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // One outer try covers every key written since 1.1; a single missing key aborts the
            // rest and leaves no image and an empty description.
            try
            {
                //load additional attributes
                this.EnableD3D = info.GetBoolean("EnableD3D");
                // Setters run in order, so values read before a failing key stay set while later
                // ones keep their field defaults.
                this.EnableImageLoop = info.GetBoolean("EnableImageLoop");
                this.ImageDuration = info.GetInt32("ImageDuration");
                // A null image is stored as null and read back as null without throwing.
                this.Image = (Image)info.GetValue("Image", typeof(Image));
                // Assigned to the field directly; the property setter does nothing more here.
                this.imageDesc = info.GetString("ImageDescription");

                //load attributes in > 2.1.15
                try
                { 
                    // Inner try so files written before KeepAspectRatio existed still load all
                    // other values.
                    this.KeepAspectRatio = info.GetBoolean("KeepAspectRatio"); 
                }
                catch
                {
                    this.KeepAspectRatio = false; 
                }
            }
            catch
            {
                //no image specified
                Image = null;
                // The other fields keep whatever was read before the failure.
                ImageDescription = "";
            }
        }
        #endregion

        #region overridden method (from version 1.1)
        /// <summary>
        /// needed for serialization to store the file on the PC
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="ctxt">StreamingContext</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // add the additional properties to be serialized
            base.GetObjectData(info, ctxt);
            // Key names must match the GetBoolean, GetInt32, GetValue and GetString calls in the
            // deserialization constructor exactly.
            info.AddValue("EnableD3D", EnableD3D);
            info.AddValue("EnableImageLoop", this.EnableImageLoop);
            info.AddValue("ImageDuration", this.ImageDuration);
            info.AddValue("Image", Image);
            info.AddValue("ImageDescription", this.ImageDescription);
            // Written last and read in its own try, so older readers that ignore it stay
            // compatible.
            info.AddValue("KeepAspectRatio", this.KeepAspectRatio);
        }
        #endregion
        
        #region public properties (overridden)
        /// <summary>
        /// returns the default size of the current plugin object within the editor environment
        /// </summary>
        public override Size DefaultSize
        {
            // Larger than the 40 x 100 passed by the parameterless constructor; the editor uses
            // this when placing a new item.
            get { return new Size(200, 150); }
        }
        /// <summary>
        /// determines if direct 3D should be used or not
        /// </summary>
        public bool EnableD3D
        {
            get { return enableD3D; }
            // No checks; any value is stored as given.
            set { enableD3D = value; }
        }
        /// <summary>
        /// determines if the media is an image and if the media should display the image in an endless loop
        /// </summary>
        public bool EnableImageLoop
        {
            get { return enableImageLoop; }
            set { enableImageLoop = value; }
        }
        /// <summary>
        /// determines the image duration in ms if the media displays an image
        /// </summary>
        public int ImageDuration
        {
            get { return imageDuration; }
            // Not range checked; zero or negative values are stored unchanged.
            set { imageDuration = value; }
        }
        /// <summary>
        /// determines the image to be displayed if the media object is an image
        /// </summary>
        public Image Image
        {
            get { return image; }
            // The old image is not disposed on replace; the caller keeps ownership of the previous
            // one.
            set { image = value; }
        }
        /// <summary>
        /// determines the image desciprtion showing in the editor
        /// </summary>
        public string ImageDescription
        {
            get { return imageDesc; }
            set
            {
                imageDesc = value;
            }
        }
        /// <summary>
        /// determines if the aspect ratio should be keept when displaying an image
        /// </summary>
        public bool KeepAspectRatio
        {
            get { return keepAspectRatio; }
            set
            {
                keepAspectRatio = value;
            }
        }
        #endregion
        
        #region public methods (overridden)
        /// <summary>
        /// creates the object's image (special image for video and for media if no template is set)
        /// </summary>
        public override void CreateObjectImages()
        {
            // Base images are built first; defaultImage below replaces the base default view.
            base.CreateObjectImages();
            try
            {
                //create image for default view with lable in center to show if this is a
                //media or a video image object
                Image buffer = new Bitmap(RealSize.Width, RealSize.Height);
                using (buffer)
                {
                    Graphics g = Graphics.FromImage(buffer);
                    // The cast assumes any non-null template is a ControlTemplateMedia; another
                    // template type throws and is logged below.
                    if (Image != null || (template != null && ((ControlTemplateMedia)template).DefaultImage != null))
                    {
                        Image temp = null;
                        // An own image wins over the template default image.
                        if (Image != null)
                            temp = Image;
                        else
                            temp = ((ControlTemplateMedia)template).DefaultImage;
                        if (KeepAspectRatio)
                        {
                            // Scales by the smaller ratio so the whole image fits, e.g. a 400x200
                            // image in a 200x150 buffer gives ratios 0.5 and 0.75, so 200x100
                            // drawn at (0,25).
                            double ratioWidth = (double)buffer.Width / (double)temp.Width;
                            double ratioHeight = (double)buffer.Height / (double)temp.Height;
                            int width;
                            int height;
                            if (ratioHeight < ratioWidth)
                            {
                                width = (int)(temp.Width * ratioHeight);
                                height = (int)(temp.Height * ratioHeight);
                            }
                            else
                            {
                                width = (int)(temp.Width * ratioWidth);
                                height = (int)(temp.Height * ratioWidth);
                            }
                            // The same Image may be shared with the template or other users; GDI+
                            // images are not safe for concurrent drawing.
                            lock (temp)
                            {
                                g.DrawImage(temp, new Rectangle(buffer.Width / 2 - width / 2, buffer.Height / 2 - height / 2, width, height));
                            }
                        }
                        else
                        {
                            //draw image
                            lock (temp)
                            {
                                // Stretches to the full size, ignoring the image's proportions.
                                g.DrawImage(temp, 0, 0, RealSize.Width, RealSize.Height);
                            }
                        }
                    }
                    else
                    {
                        // Black box stands in when neither an own nor a template image is
                        // available.
                        g.FillRectangle(new SolidBrush(Color.Black), 0, 0, RealSize.Width, RealSize.Height);
                    }
                    //draw border
                    g.DrawRectangle(new Pen(new SolidBrush(LineColor), 1), 0, 0, RealSize.Width - 1, RealSize.Height - 1);
                    //save images for caching
                    defaultImage = (Image)buffer.Clone();
                }
            }
            catch (Exception ex)
            {
                // Any drawing failure, including a zero RealSize, is logged and leaves
                // defaultImage unchanged.
                Components.WriteToEventLog("ControlPropertiesMedia.CreateObjectImages() : " + ex.Message + "\r\n" + ex.StackTrace, true);
            }
        }
        /// <summary>
        /// returns the image for representing the game when the game is played in the preview /4 view
        /// within the edito environment and the edited game mouse button is down
        /// </summary>
        public override Image MouseDownImage
        {
            // All states share the default image; a media item has no pressed or hover look.
            get { return DefaultImage; }
        }
        /// <summary>
        /// returns the image for representing the game when the game is played in the preview /4 view
        /// within the edito environment and the mouse is over the edited game
        /// </summary>
        public override Image MouseOverImage
        {
            get { return DefaultImage; }
        }
        /// <summary>
        /// performs the derived object cloing
        /// </summary>
        /// <returns>the cloned derived object</returns>
        protected override object CloneIndividually()
        {
            // The parameterless constructor builds a fresh default template, which is then
            // replaced by a clone of this one.
            ControlPropertiesMedia copy = new ControlPropertiesMedia();
            copy.AllowInput = AllowInput;
            copy.AllowOverlayDrawing = AllowOverlayDrawing;
            // Commands are cloned one by one so edits to a copy do not change the source.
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
            // overlayImage and region are shared references, not copies.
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
            // Throws if template is null.
            copy.template = (ControlTemplate)template.Clone();
            copy.text = text;
            copy.UpdateInterval = UpdateInterval;
            copy.value = value;
            copy.VisibilityConditionOperator = VisibilityConditionOperator;
            copy.VisibilityConditionValue1 = VisibilityConditionValue1;
            copy.VisibilityConditionValue2 = VisibilityConditionValue2;
            copy.visible = visible;
            copy.showInDesignView = showInDesignView;
            copy.groupName = groupName;
            // keepAspectRatio is copied with the base fields; the media fields follow below.
            copy.keepAspectRatio = keepAspectRatio;
            
            copy.enableD3D = enableD3D;
            copy.enableImageLoop = enableImageLoop;
            copy.imageDuration = imageDuration;
            // The image is cloned so that each copy can dispose its own without affecting the
            // other.
            if (image != null)
                copy.image = (Image)image.Clone();
            copy.imageDesc = imageDesc;
            return copy;
        }
        #endregion
    }
}

/*
 * Holds a page background: a type that chooses colours or a bitmap, a two-colour gradient with its
 * direction, an optional image with a display mode and description, and name, author and
 * description text. It is copied by Clone, saved by binary serialization, and can hand XML
 * serializers the image as bytes through BackgroundImageSerialized. The image is owned by the
 * instance and released by Dispose, with a finalizer as backup.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.IO;
using SharedLibrary.Code.Templates;
using SharedLibrary.Code;
using System.Xml.Serialization;

namespace SharedLibrary.Code.Templates
{
    ///<summary>
    /// Pagetemplate holds data for a beautiful iphone like pages
    ///</summary>
    [Serializable()]
    public class PageTemplate : ICloneable, ISerializable, IDisposable
    {
        ///<summary>
        /// pagebackground type
        ///</summary>
        public enum BgType
        {
            /// <summary>
            /// Colors selects the two-colour gradient from BackColor1 and BackColor2.
            /// </summary>
            Colors,
            /// <summary>
            /// Bitmap selects BackgroundImage as the background.
            /// </summary>
            Bitmap,
        }

        ///<summary>
        /// backgroundimage mode
        ///</summary>
        public enum BgMode
        {

            /// <summary>
            /// These values describe how BackgroundImage is placed; Stretch is the field default.
            /// </summary>
            Normal,
            Stretch,
            Tile,
            Center,
        }
        
        ///<summary>
        /// Let the resource manager load the default template for you
        ///</summary>
        public PageTemplate()
            : this(Components.RM.GetString("DEFAULT_TEMPLATE"))
        {

        }
        
        /// <summary>
        /// the current type
        /// </summary>
        public BgType BackgroundType;
        /// <summary>
        /// The name is empty only until a constructor sets it; the parameterless constructor takes
        /// it from the resource string.
        /// </summary>
        public string Name = "";
        public string Author = "";
        public string Description = "";
        /// <summary>
        /// the background gradient
        /// </summary>
        public LinearGradientMode BackgroundGradient = LinearGradientMode.Vertical;
        /// <summary>
        /// BackColor1 and BackColor2 are the gradient's two end colours, blended in the
        /// BackgroundGradient direction. Both are white by default, which gives a plain fill.
        /// </summary>
        public Color BackColor1 = Color.White;
        public Color BackColor2 = Color.White;
        /// <summary>
        /// XmlIgnore keeps XmlSerializer away from the Image object; the image travels through the
        /// byte-array property below instead.
        /// </summary>
        [XmlIgnore]
        public Image BackgroundImage;
        /// <summary>
        /// This is a text description shown for the image, with a placeholder as its default.
        /// </summary>
        public string BackgroundImageDescription = "[leer]";
        public BgMode BackgroundImageMode = BgMode.Stretch;

        /// <summary>
        /// This flag makes Dispose(bool) run its body once, even if called again or later by the
        /// finalizer.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Only the name constructor sets UniqueID. It is not serialized, and Clone goes through
        /// that constructor, so a clone gets a new ID.
        /// </summary>
        public Guid UniqueID;

        ///<summary>
        /// Generate a new page template by name
        ///</summary>
        /// 
        public PageTemplate(string name)
        {
            Name = name;
            UniqueID = Guid.NewGuid();
        }

        /// <summary>
        /// deserialize
        /// </summary>
        protected PageTemplate(SerializationInfo info, StreamingContext ctxt)
        {
            // All reads share one try. A missing key stops reading there, keeping the values read
            // so far and leaving the rest at their defaults, and the exception is swallowed.
            try
            {
                Author = info.GetString("Author");
                BackColor1 = (Color)info.GetValue("BackColor1", typeof(Color));
                BackColor2 = (Color)info.GetValue("BackColor2", typeof(Color));
                BackgroundGradient = (LinearGradientMode)info.GetValue("BackgroundGradient", typeof(LinearGradientMode));
                BackgroundImage = (Image)info.GetValue("BackgroundImage", typeof(Image));
                BackgroundImageDescription =  info.GetString("BackgroundImageDescription");
                BackgroundImageMode = (BgMode)info.GetValue("BackgroundImageMode", typeof(BgMode));
                BackgroundType = (BgType)info.GetValue("BackgroundType", typeof(BgType));
                Description = info.GetString("Description");
                // Name is read last, so any earlier failure leaves it empty.
                Name = info.GetString("Name");

                // Either stored default name is replaced with the current resource string, so the
                // default template shows in the running language.
                if (Name.Equals("Standardvorlage") || Name.Equals("Default template"))
                {
                    Name = Components.RM.GetString("DEFAULT_TEMPLATE");
                }
              
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Generate a template as a deep clone
        /// </summary>
        /// <returns>Template clone of this object</returns>
        public object Clone()
        {
            // The name constructor assigns a fresh UniqueID, and the image is cloned so each
            // instance disposes its own copy.
            return new PageTemplate(this.Name)
                        {
                            Author = this.Author,
                            BackColor1 = this.BackColor1,
                            BackColor2 = this.BackColor2,
                            BackgroundGradient = this.BackgroundGradient,
                            BackgroundImage = this.BackgroundImage == null ? null : (Image)this.BackgroundImage.Clone(),
                            BackgroundImageDescription = this.BackgroundImageDescription,
                            BackgroundImageMode = this.BackgroundImageMode,
                            BackgroundType = this.BackgroundType,
                            Description = this.Description,
                            Name = this.Name
                        };
        }
        /// <summary>
        /// serialize
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The keys match those read in the serialization constructor; UniqueID is not written.
            info.AddValue("Author", this.Author);
            info.AddValue("BackColor1", this.BackColor1);
            info.AddValue("BackColor2", this.BackColor2);
            info.AddValue("BackgroundGradient", this.BackgroundGradient);
            info.AddValue("BackgroundImage", this.BackgroundImage);
            info.AddValue("BackgroundImageDescription", this.BackgroundImageDescription);
            info.AddValue("BackgroundImageMode", this.BackgroundImageMode); 
            info.AddValue("BackgroundType", this.BackgroundType);
            info.AddValue("Description", this.Description);
            info.AddValue("Name", this.Name);
        }

        /// <summary>
        /// This exposes the image as encoded bytes. Returning null for no image and accepting null
        /// to clear the image keep an empty background round-tripping as null.
        /// </summary>
        public byte[] BackgroundImageSerialized
        {
            get
            {
                if (BackgroundImage == null)
                    return null;
                
                // PNG and GIF images are re-saved in their own format. Any other format, such as
                // BMP or an in-memory bitmap, is encoded as JPEG, which loses transparency.
                using (var stream = new MemoryStream())
                {
                    // some images must be saved with there correct decoder
                    if (BackgroundImage.RawFormat
                                .Equals(ImageFormat.Png))
                    {
                        BackgroundImage.Save(stream, ImageFormat.Png);
                    }
                    else if (BackgroundImage.RawFormat
                                .Equals(ImageFormat.Gif))
                    {
                        BackgroundImage.Save(stream, ImageFormat.Gif);
                    }
                    else
                    {
                        BackgroundImage.Save(stream, ImageFormat.Jpeg);
                    }
                    // ToArray copies the buffer before the using block disposes the stream.
                    return stream.ToArray();
                }
            }
            set
            {
                if (value == null)
                {
                    BackgroundImage = null;
                    return;
                }

                // A Bitmap created from a stream needs that stream to stay open for the Bitmap's
                // lifetime, so the stream is not disposed here.
                var stream = new MemoryStream(value);
                BackgroundImage = new Bitmap(stream);
            }        
        }

        /// <summary>
        /// deconstruct
        /// </summary>
        ~PageTemplate()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        /// <summary>
        /// Dispose our sysresources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Resources are already released, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // The image is a managed object. When called from the finalizer, with disposing
                // false, only the flag is set.
                if (disposing)
                {
                    //Dispose managed code here.
                    if (BackgroundImage != null)
                    {
                        BackgroundImage.Dispose();
                    }
                    // Clearing the field stops later use of the disposed image through this
                    // template.
                    BackgroundImage = null;
                }

                disposed = true;
            }
        }
    }
}

using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Templates
{
    /// <summary>
    /// ControlTemplate for a Multimedia Control
    /// </summary>
    [Serializable()]
    public class ControlTemplateMedia : ControlTemplate
    {
        /// <summary>
        /// Image to be displayed if none is available
        /// </summary>
        public Image DefaultImage;
        
        /// <summary>
        ///  Let the resource manager load the default template for you
        /// </summary>
        public ControlTemplateMedia()
            : this(Components.RM.GetString("DEFAULT_TEMPLATE"))
        {

        }

        /// <summary>
        /// Construct a Template
        /// </summary>
        /// <param name="name">Name of the Template</param>
        public ControlTemplateMedia(string name
            )
            : base(name)
        {           
        }

        /// <summary>
        /// Binary Deserialization
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        protected ControlTemplateMedia(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Any failure reading the image, including a missing key, leaves DefaultImage null
            // instead of aborting the load. Users of the template must handle a null image.
            try
            {
                this.DefaultImage = (Image)info.GetValue("DefaultImage", typeof(Image));
            }
            catch
            {
                this.DefaultImage = null;
            }
        }

        /// <summary>
        /// Disposes the used resources
        /// </summary>
        /// <param name="disposing">elease resources if true; otherwise, do nothing</param>
        protected override void Dispose(bool disposing)
        {
            // see MSDN for more info on dispose pattern
            if (disposing)
            {
                // Runs only on explicit disposal. On the finalizer path the image is left alone,
                // since it may already have been finalized.
                if (DefaultImage != null) { DefaultImage.Dispose(); }
                DefaultImage = null;
            }

            // Base disposal runs last, after this class has released its image.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Generate a template as a deep clone
        /// </summary>
        /// <returns>Template clone of this object</returns>
        public override object Clone()
        {
            // The image is cloned so that each template owns and disposes its own copy. Disposing
            // the source then does not affect the clone.
            ControlTemplateMedia result = new ControlTemplateMedia(Name)
            {
                 Author = this.Author,
                 BackColor = this.BackColor,
                 Description = this.Description,
                 Font = this.Font,
                 ForeColor = this.ForeColor,
                 LineColor = this.LineColor,
                 ReadOnly = this.ReadOnly,
                 Size = this.Size,
                 DefaultImage = this.DefaultImage != null ? (Image)this.DefaultImage.Clone() : null,
            };
            return result;
        }

        /// <summary>
        /// Binary serialize to <paramref name="info"/>
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // A null image is written as null and reads back as null.
            info.AddValue("DefaultImage", this.DefaultImage);
        }
    }
}

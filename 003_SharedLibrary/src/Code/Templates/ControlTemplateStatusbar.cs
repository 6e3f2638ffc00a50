/*
 * Holds the look of a status bar: two colour pairs, an outline colour, a border width, gradient
 * directions, and optional background and foreground images with their file descriptions. It is
 * copied through binary serialization and Clone. The serialization constructor treats four keys as
 * optional, falling back to fixed defaults, while every other key must be present. The two images
 * are owned by each instance: Clone makes its own image copies and Dispose releases them.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Templates
{
    /// <summary>
    /// The class is binary-serialized through GetObjectData and the protected constructor below,
    /// which must agree on key names.
    /// </summary>
    [Serializable()]
    public class ControlTemplateStatusbar : ControlTemplate
    {
        ///<summary>
        /// Background Gradient Image or pattern
        ///</summary>
        public Image Background_Image;

        ///<summary>
        /// Foreground Gradient Image or pattern
        ///</summary>
        public Image Foreground_Image;

        ///<summary>
        /// Let the resource manager load the default template for you
        ///</summary>
        public ControlTemplateStatusbar()
            : this(Components.RM.GetString("DEFAULT_TEMPLATE"))
        {

        }

        ///<summary>
        /// Use the gradient over the colors
        ///</summary>
        public bool UseColors = true;

        /// <summary>
        /// This sets the background gradient direction: true for vertical and false for horizontal.
        /// Foreground_GradientVertical sets the foreground's direction separately.
        /// </summary>
        public bool GradientVertical = true;

        ///<summary>
        /// Foreground Gradient Type vertical og horzontal
        ///</summary>
        /// 
        public bool Foreground_GradientVertical = true;

        /// <summary>
        /// This is the second colour of the background pair, with BackColor as the first. It is
        /// transparent by default.
        /// </summary>
        public Color BackColor2 = Color.Transparent;

        /// <summary>
        /// This is the second colour of the foreground pair, with ForeColor as the first.
        /// </summary>
        public Color ForeColor2 = Color.Lime;

        /// <summary>
        /// This is the outline colour for the foreground part; LineColor holds the outline for the
        /// whole bar.
        /// </summary>
        public Color Foreground_LineColor = Color.Transparent;

        /// <summary>
        /// Bounded Filename of the Background Image
        /// </summary>
        public string Background_ImageDescription = "";

        /// <summary>
        /// Bounded Filename of the Foreground Image
        /// </summary>
        public string Foreground_ImageDescription = "";

        /// <summary>
        /// This is the border width, which is 1 by default and also 1 when the key is missing from
        /// a stream.
        /// </summary>
        public int BorderWidth = 1;

        /// <summary>
        /// Construct a Template
        /// </summary>
        /// <param name="name">Name of the Template</param>
        public ControlTemplateStatusbar(string name
            )
            : base(name)
        {
            // These assignments replace the base defaults for a new status bar. They are not run
            // on deserialization, where the base reads its own values.
            ForeColor = Color.Red;
            BackColor = Color.Transparent;
            LineColor = Color.White;
        }

        /// <summary>
        /// Binary Deserialization
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        protected ControlTemplateStatusbar(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // UseColors is optional in the stream. If it is missing, GetBoolean throws and the
            // template falls back to true.
            try
            {
                UseColors = info.GetBoolean("UseColors");
            }
            catch
            {
                UseColors = true;
            }
            // These colour, image and description keys have no fallback, so a stream missing any
            // of them throws out of the constructor.
            BackColor2 = (Color)info.GetValue("BackColor2", typeof(Color));
            ForeColor2 = (Color)info.GetValue("ForeColor2", typeof(Color));
            Foreground_LineColor = (Color)info.GetValue("Foreground_LineColor", typeof(Color));

            // An image written as null is read back as null, so the images are still optional in
            // content, even though the keys are required.
            Background_Image = (Image)info.GetValue("Background_Image", typeof(Image));
            Foreground_Image = (Image)info.GetValue("Foreground_Image", typeof(Image));

            Background_ImageDescription = info.GetString("Background_ImageDescription");
            Foreground_ImageDescription = info.GetString("Foreground_ImageDescription");
            
            try
            {
                // The three remaining keys are each read in their own try. A missing one takes its
                // default without affecting the others.
                BorderWidth = info.GetInt32("BorderWidth");
            }
            catch
            {
                // Default
                BorderWidth = 1;
            }

            try
            {
                GradientVertical = info.GetBoolean("GradientVertical");
            }
            catch
            {
                // Default
                GradientVertical = true;
            }

            try
            {
                Foreground_GradientVertical = info.GetBoolean("Foreground_GradientVertical");
            }
            catch
            {
                // Default
                Foreground_GradientVertical = true;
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
                // Each image is released and then cleared, so a second Dispose call finds null and
                // skips it.
                if (Background_Image != null) { Background_Image.Dispose(); }
                Background_Image = null;

                if (Foreground_Image != null) { Foreground_Image.Dispose(); }
                Foreground_Image = null;
            }

            // The base cleanup runs whether or not managed resources were released here.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Generate a template as a deep clone
        /// </summary>
        /// <returns>Template clone of this object</returns>
        public override object Clone()
        {
            // Starting from the name constructor gives the copy new-instance defaults, and the
            // initializer list then replaces every field. Each image is cloned, so disposing
            // either template leaves the other's images intact, while the Font instance is shared.
            ControlTemplateStatusbar result = new ControlTemplateStatusbar(Name)
            {
                Author = this.Author,
                BackColor = this.BackColor,
                Description = this.Description,
                Font = this.Font,
                ForeColor = this.ForeColor,
                LineColor = this.LineColor,
                ReadOnly = this.ReadOnly,
                Size = this.Size,
                BackColor2 = this.BackColor2,
                BorderWidth = this.BorderWidth,
                ForeColor2 = this.ForeColor2,
                Foreground_LineColor = this.Foreground_LineColor,

                Background_Image = this.Background_Image == null ? null : (Image)this.Background_Image.Clone(),
                Foreground_Image = this.Foreground_Image == null ? null : (Image)this.Foreground_Image.Clone(),

                Background_ImageDescription = this.Background_ImageDescription,
                Foreground_ImageDescription = this.Foreground_ImageDescription,

                Foreground_GradientVertical = this.Foreground_GradientVertical,
                GradientVertical = this.GradientVertical,
                UseColors = this.UseColors,
            };
            // The returned object has the same runtime type, so callers can cast it back to
            // ControlTemplateStatusbar.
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
            // UseColors is written so that the optional read in the serialization constructor
            // finds it.
            info.AddValue("UseColors", UseColors);
 
            info.AddValue("BackColor2", BackColor2);
            info.AddValue("ForeColor2", ForeColor2);

            // The images are written as objects, which may be null.
            info.AddValue("Foreground_Image", Foreground_Image);
            info.AddValue("Foreground_LineColor", Foreground_LineColor);

            info.AddValue("Background_Image", Background_Image);

            info.AddValue("Background_ImageDescription", Background_ImageDescription);
            info.AddValue("Foreground_ImageDescription", Foreground_ImageDescription);
            // BorderWidth and the two gradient flags are written every time, even though the
            // reader tolerates their absence.
            info.AddValue("BorderWidth", BorderWidth);
            
            info.AddValue("GradientVertical", GradientVertical);
            info.AddValue("Foreground_GradientVertical", Foreground_GradientVertical);
        }
    }
}

using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Templates
{
    /// <summary>
    /// ControlTemplate for a Text Input Field
    /// </summary>
    [Serializable()]
    public class ControlTemplateTextfield : ControlTemplate
    {
        
        /// <summary>
        ///  Let the resource manager load the default template for you
        /// </summary>
        public ControlTemplateTextfield()
            : this(Components.RM.GetString("DEFAULT_TEMPLATE"))
        {

        }

        /// <summary>
        /// Width of the border
        /// </summary>
        public int BorderWidth = 1;
        /// <summary>
        /// The used Sring alignment
        /// </summary>
        public StringAlignment AlignmentVertical = StringAlignment.Center;
        /// <summary>
        /// The used Sring alignment
        /// </summary>
        public StringAlignment AlignmentHorizontal = StringAlignment.Center;
     

        /// <summary>
        /// Construct a Template
        /// </summary>
        /// <param name="name">Name of the Template</param>
        public ControlTemplateTextfield(string name
            )
            : base(name)
        {
            // These defaults apply only to templates created by name. Clone replaces them with the
            // source's values.
            BackColor = Color.Transparent;
            LineColor = Color.LightGray;
        }

        /// <summary>
        /// Binary Deserialization
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        protected ControlTemplateTextfield(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // All three keys are required. There is no fallback as there is for the statusbar's
            // BorderWidth, so a stream without them fails with SerializationException.
            BorderWidth = info.GetInt32("BorderWidth");
            // The alignment is stored as an enum, so its numeric values must stay stable for
            // existing files to read back correctly.
            AlignmentVertical = (StringAlignment)info.GetValue("AlignmentVertical", typeof(StringAlignment));
            AlignmentHorizontal = (StringAlignment)info.GetValue("AlignmentHorizontal", typeof(StringAlignment));
        }

        /// <summary>
        /// Generate a template as a deep clone
        /// </summary>
        /// <returns>Template clone of this object</returns>
        public override object Clone()
        {
            // The name constructor's Transparent and LightGray defaults are overwritten here by
            // the source's values.
            ControlTemplateTextfield result = new ControlTemplateTextfield(Name)
            {
                 Author = this.Author,
                 BackColor = this.BackColor,
                 Description = this.Description,
                 Font = this.Font,
                 ForeColor = this.ForeColor,
                 LineColor = this.LineColor,
                 ReadOnly = this.ReadOnly,
                 Size = this.Size,
                 BorderWidth = this.BorderWidth,
                 AlignmentHorizontal = this.AlignmentHorizontal,
                 AlignmentVertical = this.AlignmentVertical,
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

            // Key names must stay identical to the reads in the deserializing constructor.
            info.AddValue("BorderWidth", BorderWidth);
            info.AddValue("AlignmentHorizontal", AlignmentHorizontal);
            info.AddValue("AlignmentVertical", AlignmentVertical);
        }

    }
}

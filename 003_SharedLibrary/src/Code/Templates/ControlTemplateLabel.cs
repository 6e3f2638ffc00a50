using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Templates
{
    /// <summary>
    /// ControlTemplate for a Label
    /// </summary>
    [Serializable()]
    public class ControlTemplateLabel : ControlTemplate
    {
        /// <summary>
        ///  Let the ResourceManager load the default template for you
        /// </summary>
        public ControlTemplateLabel()
            : this(Components.RM.GetString("DEFAULT_TEMPLATE"))
        {

        }

        /// <summary>
        /// Construct a Template
        /// </summary>
        /// <param name="name">Name of the Template</param>
        public ControlTemplateLabel(string name
            )
            : base(name)
        {
            // Labels default to a transparent background. Clone replaces it with the source's
            // BackColor.
            BackColor = Color.Transparent;           
        }

        /// <summary>
        /// Binary Deserialization
        /// </summary>
        /// <param name="info">SerializationInfo</param>
        /// <param name="context">StreamingContext</param>
        protected ControlTemplateLabel(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            
        }

        /// <summary>
        /// Generate a template as a deep clone
        /// </summary>
        /// <returns>Template clone of this object</returns>
        public override object Clone()
        {
            // The label has no state of its own, so copying the base members copies everything,
            // apart from the shared Font reference.
            ControlTemplateLabel result = new ControlTemplateLabel(Name)
            {
                 Author = this.Author,
                 BackColor = this.BackColor,
                 Description = this.Description,
                 Font = this.Font,
                 ForeColor = this.ForeColor,
                 LineColor = this.LineColor,
                 ReadOnly = this.ReadOnly,
                 Size = this.Size,
                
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
            // Adds no keys. Any field added to this class needs an AddValue here and a matching
            // read in the deserializing constructor.
            base.GetObjectData(info, context);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;

namespace SharedLibrary.Code.Templates
{
    /// <summary>
    /// ControlTemplate for a List
    /// </summary>
    [Serializable()]
    public class ControlTemplateList : ControlTemplate
    {
        /// <summary>
        ///  Let the resource manager load the default template for you
        /// </summary>
        public ControlTemplateList()
            : this(Components.RM.GetString("DEFAULT_TEMPLATE"))
        {

        }

        /// <summary>
        /// Front color for the inactive items
        /// </summary>
        public Color ForeColorInactive = Color.LightGray;

        /// <summary>
        /// Construct a Template
        /// </summary>
        /// <param name="name">Name of the Template</param>
        public ControlTemplateList(string name
            )
            : base(name)
        {
        }

        /// <summary>
        /// Binary Deserialization
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        protected ControlTemplateList(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // This key is required. For a stream without it, GetValue throws
            // SerializationException, so the template fails to load instead of keeping LightGray.
            ForeColorInactive = (Color)info.GetValue("ForeColorInactive", typeof(Color));
        } 

        /// <summary>
        /// Generate a template as a deep clone
        /// </summary>
        /// <returns>Template clone of this object</returns>
        public override object Clone()
        {
            // The name constructor sets no defaults of its own here, so every member comes from
            // the source. ForeColorInactive is a Color value and is copied independently.
            ControlTemplateList result = new ControlTemplateList(Name)
            {
                Author = this.Author,
                BackColor = this.BackColor,
                Description = this.Description,
                Font = this.Font,
                ForeColor = this.ForeColor,
                LineColor = this.LineColor,
                ReadOnly = this.ReadOnly,
                Size = this.Size,
                ForeColorInactive = ForeColorInactive,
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
            // Must use the same key string as the read in the deserializing constructor.
            info.AddValue("ForeColorInactive", ForeColorInactive);
        }
    }
}

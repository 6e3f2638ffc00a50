using System;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code.Templates;

namespace SharedLibrary.Code.Templates
{
    /// <summary>
    /// ControlTemplate for a Keyboard
    /// </summary>
    [Serializable()]
    public class ControlTemplateKeyboard : ControlTemplate
    {

        /// <summary>
        ///  Let the resource manager load the default template for you
        /// </summary>
        public ControlTemplateKeyboard()
            : this(Components.RM.GetString("DEFAULT_TEMPLATE"))
        {

        }
      
        /// <summary>
        /// Second background color
        /// </summary>
        public Color BackColor2 = System.Drawing.Color.Gray;
        /// <summary>
        /// Down backcolor
        /// </summary>
        public Color Down_BackColor = System.Drawing.Color.FromArgb(224,224,224);
        /// <summary>
        /// 2. down backcolor
        /// </summary>
        public Color Down_BackColor2 = System.Drawing.Color.Orange;
        /// <summary>
        /// Over backcolor
        /// </summary>
        public Color Over_BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
        /// <summary>
        /// second over backcolor
        /// </summary>
        public Color Over_BackColor2 = System.Drawing.Color.Orange;

        /// <summary>
        /// Construct a Template
        /// </summary>
        /// <param name="name">Name of the Template</param>
        public ControlTemplateKeyboard(string name           
            )
            : base(name)
        {
            // This is the only default the keyboard changes from the base. Clone overwrites it
            // with the source's LineColor.
            LineColor = Color.Transparent;
            
        }

        /// <summary>
        /// Binary Deserialization
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        protected ControlTemplateKeyboard(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
           // All five keys are required. A stream lacking any of them fails with
           // SerializationException; no default fallback applies as it does in the statusbar
           // template.
           BackColor2 = (Color)info.GetValue("BackColor2", typeof(Color));
            Down_BackColor = (Color)info.GetValue("Down_BackColor", typeof(Color));
            Down_BackColor2 = (Color)info.GetValue("Down_BackColor2", typeof(Color));
            Over_BackColor = (Color)info.GetValue("Over_BackColor", typeof(Color));
            Over_BackColor2 = (Color)info.GetValue("Over_BackColor2", typeof(Color));
        }

        /// <summary>
        /// Generate a template as a deep clone
        /// </summary>
        /// <returns>Template clone of this object</returns>
        public override object Clone()
        {
            // Colors are value types, so these copies are independent. Font stays a shared
            // reference. The name constructor's Transparent LineColor is overwritten here by the
            // source's value.
            ControlTemplateKeyboard result = new ControlTemplateKeyboard(Name)
            {
                 Author = this.Author,
                 BackColor = this.BackColor,
                 Description = this.Description,
                 Font = this.Font,
                 ForeColor = this.ForeColor,
                 LineColor = this.LineColor,
                 ReadOnly = this.ReadOnly,
                 Size = this.Size,
                 BackColor2 = BackColor2,
                 Down_BackColor = Down_BackColor,
                 Down_BackColor2 = Down_BackColor2,
                 Over_BackColor = Over_BackColor,
                 Over_BackColor2 = Over_BackColor2,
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
            // Key names must stay identical to those read in the deserializing constructor.
            // Renaming one breaks loading of files already written.
            base.GetObjectData(info, context);

            info.AddValue("BackColor2", BackColor2);
            info.AddValue("Down_BackColor", Down_BackColor);
            info.AddValue("Down_BackColor2", Down_BackColor2);
            info.AddValue("Over_BackColor", Over_BackColor);
            info.AddValue("Over_BackColor2", Over_BackColor2);
        }

    }
}

/*
 * Label control; its constructor only passes properties and parent page to the WFControl base.
 */
using System.Windows.Forms;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace priberel.Controls.WF
{
    public class WFLabel : WFControl, ILabel
    {
        public WFLabel(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }
    }

}

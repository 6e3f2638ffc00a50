using System.Windows.Forms;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using priberel.Code;

namespace priberel.Controls.WF
{
    /// <summary>
    /// Indicator control. All its behaviour comes from WFControl.
    /// </summary>
    public class WFIndicator : WFControl, IIndicator
    {
        public WFIndicator(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }
    }

}

/*
 * Chart control; its constructor only passes the properties and parent page to the WFControl base.
 */
using System.Windows.Forms;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using Microsoft.Win32;

namespace priberel.Controls.WF
{
    public class WFChart : WFControl, IChart
    {
        private System.Threading.Thread threadLogger = null;
        private string logPath = "";

        public WFChart(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }
    }
}

/*
 * Indicator control whose on/off state is the inherited Status: Down counts as on, and any other
 * status counts as off.
 */
using System.Windows.Forms;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace priberel.Controls.WF
{
    public class WFIndicator : WFControl, IIndicator
    {
        public WFIndicator(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }

        /// <summary>
        /// On shows the pressed look. A change runs the OnIndicatorOn or OnIndicatorOff commands.
        /// </summary>
        public bool StateIsOn
        {
            get { return Status == ObjectStatus.Down; }
            set
            {
                // Only a real change acts; assigning the current value again neither repaints nor
                // runs commands.
                if (StateIsOn != value)
                {
                    Status = value ? ObjectStatus.Down : ObjectStatus.Normal;
                    Invalidate();
                    ExecuteEvents(value ? CommandTrigger.OnIndicatorOn : CommandTrigger.OnIndicatorOff);
                }
            }
        }
    }

}

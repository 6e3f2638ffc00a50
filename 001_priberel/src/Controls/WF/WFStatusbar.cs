/*
 * Status bar control whose MinValue and MaxValue are kept in its properties. Setting a different
 * value stores it and repaints; an equal value does nothing.
 */
using System.Windows.Forms;
using SharedLibrary.Code.Properties;
using priberel.Helper;

namespace priberel.Controls.WF
{
    public class WFStatusbar : WFControl, IStatusbar
    {
        public WFStatusbar(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }

        #region Properties

        public int MinValue
        {
            get
            {
                return props.MinValue;
            }
            set
            {
                if (props.MinValue != value)
                {
                    props.MinValue = value;
                    Invalidate();
                }
            }
        }

        public int MaxValue
        {
            get
            {
                return props.MaxValue;
            }
            set
            {
                if (props.MaxValue != value)
                {
                    // Same rule as MinValue: it repaints only on a real change.
                    props.MaxValue = value;
                    Invalidate();
                }
            }
        }

        #endregion
    }
}

using System.Collections.Generic;
using System.Drawing;

namespace priberel.Controls.WF
{
    using SharedLibrary.Code;
    using SharedLibrary.Code.Properties;

    public class WFFader : WFControl, IFader
    {
        /// <summary>
        /// Both value triggers are kept in one list so they can be passed in a single call.
        /// </summary>
        List<CommandTrigger> triggers = new List<CommandTrigger>() { CommandTrigger.OnValueChanged, CommandTrigger.OnValueChanging };

        long lastMouseMove = 0;
        public bool IsBusy = false;
        public bool ShouldBeRedrawedByTimer = true;

        public WFFader(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }

        /// <summary>
        /// A release ends dragging: IsBusy is cleared and the slider is redrawn in its final state.
        /// </summary>
        public override void OnMouseUp(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            base.OnMouseUp(button, p);

            if (button == System.Windows.Forms.MouseButtons.Left)
            {
                this.IsBusy = false;
                this.Invalidate();
            }
        }       

        public long LastMouseMove
        {
            get { return this.lastMouseMove; }
            set { this.lastMouseMove = value; }
        }
    }
}

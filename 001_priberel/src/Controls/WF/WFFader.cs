using System;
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
        List<CommandTrigger> triggers = new List<CommandTrigger>() { CommandTrigger.OnValueChanged, CommandTrigger.OnValueChanging, CommandTrigger.OnChange };

        long lastMouseMove = 0;
        public bool IsBusy = false;
        public bool ShouldBeRedrawedByTimer = true;

        public WFFader(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }

        /// <summary>
        /// A press starts dragging and moves the knob to the pointer at once.
        /// </summary>
        public override void OnMouseDown(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            base.OnMouseDown(button, p);

            if (button == System.Windows.Forms.MouseButtons.Left)
            {
                this.IsBusy = true;
                this.SetValueFromPoint(p);
            }
        }

        /// <summary>
        /// While dragging, the value follows the pointer.
        /// </summary>
        public override void OnMouseMove(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            if (button == System.Windows.Forms.MouseButtons.Left && this.IsBusy)
            {
                this.SetValueFromPoint(p);
            }
        }

        /// <summary>
        /// Leaving the slider while dragging ends the drag with the value reached.
        /// </summary>
        public override void OnMouseLeave(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            if (this.IsBusy)
            {
                this.IsBusy = false;
                this.ExecuteEvents(this.triggers);
            }
            base.OnMouseLeave(button, p);
        }

        /// <summary>
        /// A vertical slider has its minimum at the bottom, a horizontal one at the left. The
        /// value commands run at most every 100 ms while dragging, so a fast drag does not flood
        /// the devices; the release sends the final value.
        /// </summary>
        private void SetValueFromPoint(Point p)
        {
            double ratio;
            if (this.Height > this.Width)
            {
                ratio = 1d - (double)p.Y / Math.Max(1, this.Height);
            }
            else
            {
                ratio = (double)p.X / Math.Max(1, this.Width);
            }
            ratio = Math.Max(0d, Math.Min(1d, ratio));
            int value = this.props.MinValue + (int)Math.Round(ratio * (this.props.MaxValue - this.props.MinValue));
            if (value != this.Value)
            {
                this.Value = value;
                long now = DateTime.Now.Ticks;
                if (now - this.lastMouseMove >= TimeSpan.TicksPerMillisecond * 100)
                {
                    this.lastMouseMove = now;
                    this.ExecuteEvents(this.triggers);
                }
            }
        }

        /// <summary>
        /// A release ends dragging: IsBusy is cleared and the slider is redrawn in its final state.
        /// </summary>
        public override void OnMouseUp(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            base.OnMouseUp(button, p);

            if (button == System.Windows.Forms.MouseButtons.Left)
            {
                if (this.IsBusy)
                {
                    this.ExecuteEvents(this.triggers);
                }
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

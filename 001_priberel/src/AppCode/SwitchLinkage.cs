using System;
using System.Collections.Generic;

using priberel.Controls;
using priberel.Controls.WF;

namespace priberel.AppCode
{
    /// <summary>
    /// Created when 2 or 3 WFButtons share the same Channel (they are linkages). It stores the common Channel of the buttons so if a button is changed the other buttons states are also changed.
    /// </summary>
    public class SwitchLinkage
    {
        private int channelValue;
        private bool disposed = false;

        /// <summary>
        /// Index of this Linkage
        /// </summary>
        public int Index;

        /// <summary>
        /// Buttons that share the channel of this Linkage
        /// </summary>
        public List<WFButton> AssociatedButtons;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Index">Index of this Linkage</param>
        public SwitchLinkage(int Index)
        {
            this.Index = Index;
            this.AssociatedButtons = new List<WFButton>();
        }
        /// <summary>
        ///  Destructor 
        /// </summary>
        ~SwitchLinkage()
        {
            Dispose(false);
        } // Finalizer
        /// <summary>
        /// Changes the channel and the linked buttons states
        /// </summary>
        /// <param name="Value">New value to set of the buttons</param>
        /// <param name="Sender">Sender of this event</param>
        public void SetValue(short Value, IxvaraControl Sender)
        {
            // channelValue starts at 0, so setting 0 before any other value changes nothing. An
            // unchanged value returns early, so a button writing back the value it just received
            // does not loop.
            if (Value != channelValue)
            {
                this.channelValue = Value;
                for (int i = 0; i < AssociatedButtons.Count; i++)
                {
                    // The sender already shows the new value and is skipped. A null sender updates
                    // every button.
                    if (Sender == null || !Sender.Equals(AssociatedButtons[i]))
                    {
                        AssociatedButtons[i].Value = Value;
                        // Only flags a redraw; the timer repaints later.
                        AssociatedButtons[i].ShouldBeRedrawedByTimer = true;
                    }
                }
            }
        }
        /// <summary>
        /// Call Dispose with disposing = true
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        } //Dispose
 
        /// <summary>
        /// Dispose the 'associated' buttons
        /// </summary>
        /// <param name="disposing">IsDisposing</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                for (int i = 0; disposing && i < AssociatedButtons.Count; i++)
                {
                    try
                    {
                        // A failing Dispose is ignored so the remaining buttons are still
                        // disposed.
                        AssociatedButtons[i].Dispose();
                    }
                    catch (Exception)
                    {
                    }
                }
                // SetValue must not be called after Dispose, since the list is now null.
                this.AssociatedButtons = null;
            }
            this.disposed = true;
        } //Dispose

    }
}

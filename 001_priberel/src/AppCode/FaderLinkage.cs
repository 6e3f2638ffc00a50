/*
 * Keeps several WFFader controls in step on one shared integer value and disposes them as a group.
 * SetValue stores a changed value and pushes it to each linked fader other than the sender and
 * busy ones, flagging a timer redraw and firing their value-set events.
 */
using System;
using System.Collections.Generic;
using priberel.Controls.WF;
using priberel.Controls;

namespace priberel.AppCode
{
    public class FaderLinkage : IDisposable
    {
        private bool disposed = false;
        /// <summary>
        /// Last value applied; it starts at 0, so a first SetValue(0) changes nothing.
        /// </summary>
        private int channelValue;

        public int Index;
        public List<WFFader> AssociatedFaders;

        public FaderLinkage(int Index)
        {
            this.Index = Index;
            this.AssociatedFaders = new List<WFFader>();
        }
        ~FaderLinkage()
        {
            this.Dispose(false);
        }

        public void SetValue(int Value, IxvaraControl Sender)
        {
            if (Value != this.channelValue)
            {
                this.channelValue = Value;
                for (int i = 0; i < this.AssociatedFaders.Count; i++)
                {
                    if (Sender == null || !Sender.Equals(this.AssociatedFaders[i]))
                    {
                        // A busy fader misses this update for good: channelValue already holds the
                        // new value, so repeating it returns early.
                        if (!this.AssociatedFaders[i].IsBusy)
                        {
                            this.AssociatedFaders[i].Value = Value;
                            this.AssociatedFaders[i].ShouldBeRedrawedByTimer = true;
                            this.AssociatedFaders[i].ExecuteEvents(SharedLibrary.Code.CommandTrigger.FaderValueSet);
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Faders are disposed only on an explicit Dispose. An exception from one fader is
        /// swallowed so the rest are still released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                for (int i = 0; i < this.AssociatedFaders.Count; i++)
                {
                    try
                    {
                        this.AssociatedFaders[i].Dispose();
                    }
                    catch (Exception) { }
                }
                this.AssociatedFaders = null;
            }
            this.disposed = true;
        }
    }
}

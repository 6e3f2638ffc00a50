/*
 * Keeps one shared channel level in sync across a list of faders. A change from outside (no
 * sender) is first passed through a hearing curve. Any new value is then pushed to every linked
 * fader except the one that sent it, marking each for redraw and firing its mouse-up events.
 * Disposing the linkage also disposes the faders it holds.
 */
using System;
using System.Collections.Generic;
using priberel.Controls.WF;
using SharedLibrary.Code;

namespace priberel.AppCode
{
    public class AudioChannelLinkage
    {
        private int channelValue = 0;
        public int Index;
        public List<WFFader> AssociatedFaders;
        private bool disposed = false;

        public AudioChannelLinkage(int Index)
        {
            this.Index = Index;
            AssociatedFaders = new List<WFFader>();
        }

        ~AudioChannelLinkage()
        {
            Dispose(false);
        }

        public void SetValue(int Value, Controls.IxvaraControl Sender)
        {
            // A null sender means an outside source; the curve works out to Value^0.4 times
            // 32767^0.6, so 0 stays 0, 32767 stays near the top, and 1 becomes about 512.
            if (Sender == null)
            {
                //Hearing correction
                float y = (float)(Math.Log((float)Value) + 2.5 * Math.Log((float)(32767d / Math.Pow(32767d, 0.4))));
                y /= 2.5f;
                y = (float)Math.Pow(Math.E, y);
                y = Math.Max(0f, y);
                y = Math.Min(32767f, y);
                Value = (int)y;
            }
            // An unchanged value fires no events.
            if (Value != channelValue)
            {
                channelValue = Value;
                for (int i = 0; i < AssociatedFaders.Count; i++)
                {
                    // The sending fader is skipped because it already shows the value.
                    if (Sender == null || !Sender.Equals(AssociatedFaders[i]))
                    {
                        AssociatedFaders[i].Value = Value;
                        AssociatedFaders[i].ShouldBeRedrawedByTimer = true;
                        AssociatedFaders[i].ExecuteEvents(CommandTrigger.FaderMouseUp);
                    }
                }
            }
        }

        #region IDisposable Membri di

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A finalizer call leaves the faders alone but still marks the linkage disposed.
            if (!disposed && disposing)
            {
                for (int i = 0; i < AssociatedFaders.Count; i++)
                {
                    try
                    {
                        AssociatedFaders[i].Dispose();
                    }
                    catch (Exception) { }
                }
                AssociatedFaders = null;
            }
            disposed = true;
        }

        #endregion
    }
}

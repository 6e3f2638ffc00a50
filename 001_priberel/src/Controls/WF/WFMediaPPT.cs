/*
 * Shows a PowerPoint presentation inside a page's media control through an ActiveX framer control,
 * building on WFMediaNew. CreatePPT sets up the plugin hidden and docked. MediaControl steps the
 * running slide show forward or back. StopPPTPlayback ends playback by killing the PowerPoint
 * process that owns the presentation's window and then removing pptPanel from the parent page.
 * Dispose releases the plugin and runs the same stop path, and every step checks myPres before it
 * touches PowerPoint.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Threading;


using SharedLibrary.Code.Properties;

using System.Drawing.Design;

using Microsoft.Office.Interop.PowerPoint;
using priberel.Forms;
using SharedLibrary;
using System.Diagnostics;

namespace priberel.Controls.WF
{
    public class WFMediaPPT : WFMediaNew
    {

        /// <summary>
        /// ActiveX host for the presentation; it is null until CreatePPT runs and is cleared again
        /// in Dispose.
        /// </summary>
        AxDSOFramer.AxFramerControl axPPTPlugin;
        /// <summary>
        /// Presentation being shown; while it is null, MediaControl and the kill step do nothing.
        /// </summary>
        _Presentation myPres = null;


        public WFMediaPPT(ControlProperties props, IPage parentPage) :
            base(props, parentPage)
        {
            
        }

        /// <summary>
        /// Controls may only be touched on the UI thread, so a call from another thread is queued
        /// with BeginInvoke and returns at once; the stop itself runs later on the screen's thread.
        /// </summary>
        protected override void StopPPTPlayback()
        {
            // Aufruf von einem anderen Thread
            if (Program.CurrentScreen != null && Program.CurrentScreen.InvokeRequired)
            {
                Program.CurrentScreen.BeginInvoke(
                    new MethodInvoker(delegate
                        {
                            this.StopPPTPlayback();
                        }
                    )
                );

                return;
            }

            

            try
            {

                if (axPPTPlugin != null)
                {
                    axPPTPlugin.Size = new Size(1, 1);

                    try
                    {
                        // Kill PPT Process
                        if (myPres != null)
                        {
                            uint processID = 0u;
                            // Finds the process that owns PowerPoint's application window, so the
                            // whole PowerPoint instance is ended and not just the presentation.
                            GetWindowThreadProcessId(new System.IntPtr(myPres.Application.HWND), out processID);

                            System.Diagnostics.Process.GetProcessById((int)processID).Kill();
                        }

                        myPres = null;
                    }
                    catch
                    {
                        // The reference is dropped even when the lookup or the kill throws, so
                        // later calls no longer reach the old PowerPoint object.
                        myPres = null;
                    }
                    
                }

                
                // pptPanel is only removed while the page still contains it, so a repeated stop
                // call skips this step.
                if (pptPanel != null && ((WFPage)ParentPage).Controls.Contains(pptPanel))
                {
                    pptPanel.Width = pptPanel.Height = 1;
                    ((WFPage)ParentPage).Controls.Remove(pptPanel);
                }
                

            }
            catch (Exception ex)
            {
                Program.WriteLog("StopPPTPlayback: " + ex.Message + "\r\n" + ex.StackTrace);
            }

        }
        
        protected void CreatePPT()
        {
            // The plugin's stored ActiveX state is read from PPTForm's resources under the key
            // axFramerControl1.OcxState, so that resource entry is required here.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PPTForm));
            this.axPPTPlugin = new AxDSOFramer.AxFramerControl();
            ((System.ComponentModel.ISupportInitialize)(this.axPPTPlugin)).BeginInit();

            this.axPPTPlugin.Enabled = true;
            
            this.axPPTPlugin.Location = new System.Drawing.Point(0, 0);
            this.axPPTPlugin.Name = "axPPTPlugin";
            this.axPPTPlugin.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axFramerControl1.OcxState")));
            this.axPPTPlugin.Size = new System.Drawing.Size(100, 100);


            this.axPPTPlugin.Dock = DockStyle.Fill;
            // The plugin starts hidden and docked to fill its parent.
            this.axPPTPlugin.Visible = false;

            ((System.ComponentModel.ISupportInitialize)(this.axPPTPlugin)).EndInit();
            
        }
        
        
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (axPPTPlugin != null)
                {
                    axPPTPlugin.Dispose();
                }
            }
            catch
            {

            }

            // Stopping is skipped when there is no current screen; the plugin and presentation
            // references are still cleared below.
            if (Program.CurrentScreen != null)
            {
                StopPPTPlayback();
            }

            axPPTPlugin = null;
            if (myPres != null)
            {
                myPres = null;
            }
            base.Dispose(disposing);
        }

        public override void MediaControl(ControlAction action)
        {
           
            // The base class handles the action first, and this override then steps the slide
            // show.
            base.MediaControl(action);

            try
            {
                // PPT Control
                if (myPres != null)
                {
                    // Errors from stepping the slide show view are swallowed here, so the outer
                    // catch only logs failures from outside this block.
                    try
                    {
                        if (action == ControlAction.Next)
                        {
                            myPres.SlideShowWindow.View.Next();
                        }
                        else if (action == ControlAction.Prev)
                        {
                            myPres.SlideShowWindow.View.Previous();
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("MediaControl: " + ex.Message + "\r\n" + ex.StackTrace);
            }
                
        }

    }
}

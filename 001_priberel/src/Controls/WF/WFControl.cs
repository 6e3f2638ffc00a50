/*
 * Base for the page's self-drawn controls, giving the default reactions to pointer events that the
 * page forwards with coordinates relative to the control. A press shows Down and enables the
 * repeat timer; a release logs the click, shows MouseOver, disables the timer, starts the
 * on-screen keyboard for text fields that ask for it and fires the click triggers. Invalidate
 * rebuilds the control's images and asks the current page to repaint only the control's rectangle.
 */
using System;
using System.Collections.Generic;

namespace priberel.Controls.WF
{
    using SharedLibrary.Code;
    using SharedLibrary.Code.Properties;
    using priberel.Properties;
    using System.IO;

    public abstract class WFControl : IxvaraControl
    {        
        public WFControl(ControlProperties props, IPage parentPage)
            : base(props, parentPage)
        {
        }

        public virtual void OnMouseEnter(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            this.Status = ObjectStatus.MouseOver;
        }

        public virtual void OnMouseLeave(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            this.Status = ObjectStatus.Normal;
        }

        public virtual void OnMouseDown(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            this.Status = ObjectStatus.Down;
            this.EnableRepeatTimer = true;
        }

        /// <summary>
        /// Subclasses that override this get the logging, status, timer and click triggers only if
        /// they call the base method.
        /// </summary>
        public virtual void OnMouseUp(System.Windows.Forms.MouseButtons button, System.Drawing.Point p)
        {
            Helper.EventLogger.Log("USER;OnClick;" + this.props.Name);
            this.Status = ObjectStatus.MouseOver;
            this.EnableRepeatTimer = false;

            // The on-screen keyboard is started before the click triggers run; if starting it
            // throws, the failure is written to the log and the triggers still fire.
            if (this is WFTextfield && ((ControlPropertiesTextfield)this.Properties).ShowOnScreenKeyboard)
            {
                try
                {
                    this.StartOSK();
                }
                catch
                {
                    Program.WriteLog("ShowOnScreenKeyboard not possible on x64 machine!");
                }
            }
            this.ExecuteEvents(new List<CommandTrigger>() { CommandTrigger.OnClicked, CommandTrigger.OnClick });
        }

        public virtual void OnMouseMove(System.Windows.Forms.MouseButtons button, System.Drawing.Point p) { }

        /// <summary>
        /// Looks for osk.exe in the sysnative folder under the Windows directory, then in system32,
        /// and when neither file exists passes the bare name to Process.Start.
        /// </summary>
        private void StartOSK()
        {
            string windowzVerzeichnis = Environment.GetEnvironmentVariable("WINDIR");
            string filename = null;

            if (filename == null)
            {
                filename = Path.Combine(Path.Combine(windowzVerzeichnis, "sysnative"), "osk.exe");
                if (!File.Exists(filename))
                {
                    filename = null;
                }
            }
            if (filename == null)
            {
                filename = Path.Combine(Path.Combine(windowzVerzeichnis, "system32"), "osk.exe");
                if (!File.Exists(filename))
                {
                    filename = null;
                }
            }
            if (filename == null)
            {
                filename = "osk.exe";
            }

            System.Diagnostics.Process.Start(filename);
        }

        public override void Update()
        {
            
        }       
        
        /// <summary>
        /// The lock on the instance keeps image rebuilding from two callers apart. The repaint is
        /// requested only while this control is in the current page's list, so a control of another
        /// page rebuilds its images without a screen update.
        /// </summary>
        public override void Invalidate()
        {
            lock (this)
            {
                this.props.CreateObjectImages();
                this.props.CheckNoImage(Program.CurrentProject.Properties.NoImageOperation, Program.CurrentProject.Properties.DefaultImage, Program.CurrentProject.Properties.DefaultImageText);
                if (Program.CurrentProject.CurrentPage.IxvaraControls.Contains(this))
                {
                    Program.CurrentProject.CurrentPage.Refresh(new System.Drawing.Rectangle(this.Properties.RealLocation, this.Properties.RealSize));
                }
            }
        }

    }

}

using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using priberel.AppCode;
using priberel.Controls;
using priberel.DigitalSignage.Database;

namespace priberel.Forms
{
    /// <summary>
    /// The window a project runs in. Other threads reach it through BeginInvoke with the
    /// delegates and handlers below: playing and stopping media in the page controls, ending the
    /// project, and closing the window.
    /// </summary>
    public abstract class IxvaraScreenBase : Form
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();

        public delegate void PlayMediaDelegateType(byte remoteIndex, string path, bool loop, bool stopPlaylist, string embedded, bool muteAudio);
        public delegate void StopMediaDelegateType(string fieldName, bool alsoStopPlaylist, bool setImageToNull);
        public delegate void PlayCurrentAppDelegateType(DSCurrentAppointment appointment);

        /// <summary>
        /// Handle of the last project window created, compared with the foreground window.
        /// </summary>
        public static int HandleInt = 0;

        /// <summary>
        /// Foreground window as far as this program knows it, where the system cannot be asked.
        /// </summary>
        private static int activeHandle = 0;

        public PlayMediaDelegateType PlayMediaDelegate;
        public StopMediaDelegateType StopMediaDelegate;
        public PlayCurrentAppDelegateType PlayCurrentAppDelegate;

        public priberel.DigitalSignage.Forms.DSAdmin DSAdmin = null;
        public bool DebugWindowOpened = false;
        public ToolStrip DebugToolStrip;
        private ToolStripButton debugButton;

        public IxvaraScreenBase(Size resolution)
        {
            this.PlayMediaDelegate = new PlayMediaDelegateType(PlayMediaMethod);
            this.StopMediaDelegate = new StopMediaDelegateType(StopMediaMethod);
            this.PlayCurrentAppDelegate = new PlayCurrentAppDelegateType(PlayCurrentAppMethod);

            this.StartPosition = FormStartPosition.Manual;
            this.BackColor = Color.Black;
            this.ClientSize = resolution;

            this.debugButton = new ToolStripButton();
            this.debugButton.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.debugButton.Text = "D";
            this.debugButton.ToolTipText = "Debug";
            this.debugButton.Click += new EventHandler(debugButton_Click);
            this.DebugToolStrip = new ToolStrip();
            this.DebugToolStrip.Dock = DockStyle.None;
            this.DebugToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            // 20 pixels wide: the project puts it at its right edge.
            this.DebugToolStrip.AutoSize = false;
            this.DebugToolStrip.Size = new Size(20, 25);
            this.DebugToolStrip.Padding = new Padding(0);
            this.DebugToolStrip.Location = new Point(0, 0);
            this.DebugToolStrip.Items.Add(this.debugButton);
            this.DebugToolStrip.Visible = false;
            this.Controls.Add(this.DebugToolStrip);
        }

        public abstract ViewerProject ParentProject { get; }

        public abstract void UpdateSettings();

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            HandleInt = this.Handle.ToInt32();
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            activeHandle = HandleInt;
        }

        protected override void OnDeactivate(EventArgs e)
        {
            base.OnDeactivate(e);
            activeHandle = 0;
        }

        /// <summary>
        /// The window in the foreground; where the system has no such call, the project window
        /// counts while it is active.
        /// </summary>
        public static int GetFgWindow()
        {
            try
            {
                return GetForegroundWindow().ToInt32();
            }
            catch (DllNotFoundException)
            {
                return activeHandle;
            }
            catch (EntryPointNotFoundException)
            {
                return activeHandle;
            }
        }

        #region Window handlers

        /// <summary>
        /// Closes the window, which ends the project's message loop.
        /// </summary>
        public void KillMe(object sender, EventArgs e)
        {
            try
            {
                if (this.DebugWindowOpened && Program.DebugWindow != null)
                {
                    Program.DebugWindow.Close();
                }
            }
            catch { }
            this.Close();
        }

        /// <summary>
        /// Ends the running project.
        /// </summary>
        public void InvokeProjectEnd(object sender, EventArgs e)
        {
            ProjectExecutor.Close();
        }

        /// <summary>
        /// Lets other windows, e.g. a started browser, come in front of the project.
        /// </summary>
        public void SetTopMostFalse(object sender, EventArgs e)
        {
            this.TopMost = false;
        }

        private void debugButton_Click(object sender, EventArgs e)
        {
            if (!this.DebugWindowOpened || Program.DebugWindow == null || Program.DebugWindow.IsDisposed)
            {
                Program.DebugWindow = new DebugWindow();
                this.DebugWindowOpened = true;
                Program.DebugWindow.Show();
            }
            else
            {
                Program.DebugWindow.BringToFront();
            }
        }

        #endregion

        #region Media

        /// <summary>
        /// Plays a file in the control with the remote index; a relative path is taken in the
        /// signage media folder, and the media type follows from the file extension.
        /// </summary>
        private void PlayMediaMethod(byte remoteIndex, string path, bool loop, bool stopPlaylist, string embedded, bool muteAudio)
        {
            try
            {
                if (Program.CurrentProject == null)
                {
                    return;
                }
                IxvaraControl control = Program.CurrentProject.FindObjectInProject(remoteIndex, true);
                if (control == null)
                {
                    return;
                }
                if (!Path.IsPathRooted(path))
                {
                    path = Path.Combine(Program.MySettings.PathDSFiles, path);
                }
                if (stopPlaylist)
                {
                    control.StopPlaybackIndividual(true, false, true);
                }
                DSMediaType type = GetMediaType(path);
                if (embedded == null && type == DSMediaType.Website)
                {
                    embedded = path;
                }
                else if (embedded == null && type == DSMediaType.Text)
                {
                    embedded = File.ReadAllText(path);
                }
                control.StartPlaybackIndividual(type, path, loop, embedded, muteAudio);
            }
            catch (Exception ex)
            {
                Program.WriteLog("PlayMediaMethod: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Stops what the control with this name shows.
        /// </summary>
        private void StopMediaMethod(string fieldName, bool alsoStopPlaylist, bool setImageToNull)
        {
            try
            {
                if (Program.CurrentProject == null)
                {
                    return;
                }
                IxvaraControl control = Program.CurrentProject.FindObjectInProject(fieldName);
                if (control != null)
                {
                    control.StopPlaybackIndividual(alsoStopPlaylist, setImageToNull, true);
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("StopMediaMethod: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Starts the playlist of a signage appointment in the control named by its field.
        /// </summary>
        private void PlayCurrentAppMethod(DSCurrentAppointment appointment)
        {
            try
            {
                if (Program.CurrentProject == null || appointment == null)
                {
                    return;
                }
                IxvaraControl control = Program.CurrentProject.FindObjectInProject(appointment.FieldName);
                if (control != null)
                {
                    control.PlayAppointment(appointment);
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("PlayCurrentAppMethod: " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// The library's type of the file, except that on a screen a web page shows as a website
        /// and a text file as text.
        /// </summary>
        private static DSMediaType GetMediaType(string path)
        {
            if (Path.GetExtension(path).ToLower() == ".txt")
                return DSMediaType.Text;
            DSMediaType type = DigitalSignage.Forms.DSFileTransfer.MediaTypeOf(path);
            return type == DSMediaType.HTML ? DSMediaType.Website : type;
        }

        #endregion
    }
}

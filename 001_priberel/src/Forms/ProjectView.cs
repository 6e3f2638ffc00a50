/*
 * Shows the main window, which lists project folders as preview tiles and lets the user run,
 * delete or choose a startup project. It also opens the settings, connection and information
 * views, and four of its handlers first pass an admin-password gate. The constructor may launch
 * the startup project straight away, then builds the tile list. A 5000 ms timer rebuilds the list
 * when the control server asks for it or when a folder's write time changes. Every project run
 * goes through ExecuteProject, which ends any running project and hands the path to
 * ProjectExecutor. Closing the window saves its bounds and settings, shuts down the connections
 * and kills the process.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net.NetworkInformation;
using System.Management;
using SharedLibrary;
using SharedLibrary.Components;
using SharedLibrary.Controls;
using priberel.Helper;
using priberel.Controls;


namespace priberel.Forms
{
    /// <summary>
    /// Zusammenfassung für ProjectView.
    /// </summary>
    public class ProjectView : System.Windows.Forms.Form
    {
        #region Windows-Designer-Variablen
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Fires every 5000 ms once the constructor enables it, and calls UpdateProjectList each
        /// time.
        /// </summary>
        private System.Windows.Forms.Timer projectListTimer = new System.Windows.Forms.Timer();

        /// <summary>
        /// Snapshot from the last unforced check, mapping each folder name to its last write time.
        /// ProjectsChanged compares against it and then replaces it.
        /// </summary>
        private Dictionary<string, DateTime> projects = new Dictionary<string, DateTime>();
        /// <summary>
        /// Full paths of the subfolders of Program.PathProjects, one tile per entry.
        /// </summary>
        private List<string> projectPaths = new List<string>();

        /// <summary>
        /// Title of the selected tile. An empty string means nothing is selected, and the Play,
        /// Delete and startup buttons are disabled.
        /// </summary>
        private string selectedProjectName = "";

        public ProjectView()
        {
            SplashScreen.SetStatus(RM.GetString("SETTINGS") + "..." + RM.GetString("PROGRAM"));

            InitializeComponent();

            // Saving Minimized here matters because OnLoadForm reads the window state back from
            // Properties.Settings and would otherwise undo it.
            if (Program.MySettings.StartMinimized)
            {
                this.WindowState = FormWindowState.Minimized;
                Properties.Settings.Default.WindowState = this.WindowState.ToString();
            }

            if (Program.MySettings.StartupProject != "")
            {
                selectedProjectName = Program.MySettings.StartupProject;

                // Project files follow the pattern <projects>\<name>\<name>.ixvara. For example,
                // "Lobby" becomes ...\Lobby\Lobby.ixvara.
                ExecuteProject(Program.PathProjects + @"\" + selectedProjectName + @"\" + selectedProjectName + ".ixvara");
            }

            // Passing null clears selectedProjectName and disables the buttons, so the window
            // opens with no tile selected, even after a startup project has been launched.
            projectSelector1_ItemClicked_1(null);

            projectPaths = LoadProjectPaths();

            // Forced, so the list is built at once without calling ProjectsChanged. That also
            // leaves the projects snapshot empty.
            UpdateProjectList(true);

            projectListTimer.Interval = 5000;
            projectListTimer.Tick += new EventHandler(projectListTimer_Tick);
            projectListTimer.Enabled = true;

            SplashScreen.CloseForm();


            // Pressing F1 on this form opens help topic 100038, looked up by topic id.
            Program.HelpProvider.SetHelpKeyword(this, "100038");
            Program.HelpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);


            this.BringToFront();
        }


        /// <summary>
        /// Reports whether the set of project folders or any folder's write time differs from the
        /// last snapshot. It then stores the new snapshot. Example: old {A:t1, B:t2}, new {A:t1,
        /// C:t3}. The counts match, but B is missing, so the result is true. The first unforced
        /// call compares against an empty dictionary and reports a change whenever any folder
        /// exists.
        /// </summary>
        private bool ProjectsChanged()
        {
            bool result = false;

            try
            {
                Dictionary<string, DateTime> tmpProjects = new Dictionary<string, DateTime>();

                if (Directory.Exists(Program.PathProjects))
                {
                    foreach (string tmpPath in Directory.GetDirectories(Program.PathProjects))
                    {
                        DirectoryInfo direcInfo = new DirectoryInfo(tmpPath);

                        tmpProjects.Add(direcInfo.Name, direcInfo.LastWriteTime);
                    }
                }

                // A different count already proves a change, so the per-key check is skipped.
                if (tmpProjects.Count != projects.Count)
                {
                    result = true;
                }

                if (!result)
                {
                    foreach (string key in projects.Keys)
                    {
                        if (tmpProjects.ContainsKey(key))
                        {
                            if (tmpProjects[key] != projects[key])
                            {
                                result = true;
                            }
                        }
                        else
                        {
                            result = true;
                        }
                    }
                }

                // Skipped if an exception is thrown earlier. In that case the snapshot stays as it
                // was and the method returns whatever result had been reached, false if
                // enumeration failed.
                projects = tmpProjects;
            }
            catch
            { }


            return result;
        }


        /// <summary>
        /// Returns the immediate subfolders only, without recursion. The list is empty when the
        /// projects folder does not exist.
        /// </summary>
        private List<string> LoadProjectPaths()
        {
            List<string> tmpProjectPaths = new List<string>();

            if (Directory.Exists(Program.PathProjects))
            {
                foreach (string tmpPath in Directory.GetDirectories(Program.PathProjects))
                {
                    tmpProjectPaths.Add(tmpPath);
                }
            }

            return tmpProjectPaths;
        }


        private void projectListTimer_Tick(object sender, EventArgs e)
        {
            // A project received or deleted by the control server forces a rebuild.
            bool force = Program.UpdateProjectList;
            // The flag is cleared before the rebuild, so a request that arrives during the rebuild
            // is handled on the next tick.
            Program.UpdateProjectList = false;
            UpdateProjectList(force);
        }


        /// <summary>
        /// When force is true, ProjectsChanged is not called at all, because the || operator stops
        /// after the first true operand.
        /// </summary>
        private void UpdateProjectList(bool force)
        {
            if (force || ProjectsChanged())
            {
                projectPaths = LoadProjectPaths();


                // Layout is suspended while tiles are cleared and re-added, and resumed once at
                // the end.
                this.SuspendLayout();


                projectSelector1.Clear();


                // The standard client tile always comes first and gets the title "Digital Signage
                // Client". Its path starts from Program.MySettings.PathProjects, not
                // Program.PathProjects. Play builds a .ixvara path for it, and ExecuteProject
                // accepts that path through IsStandardProject even though the file does not exist.
                AddProjectToList(Program.MySettings.PathProjects + @"\Digital Signage Client");


                foreach (string path in projectPaths)
                {
                    AddProjectToList(path);
                }


                this.ResumeLayout();
            }


            // This check runs on every call, even when nothing was rebuilt. With no tiles it
            // disables the buttons and clears the stored startup project.
            if (projectSelector1.Controls.Count == 0)
            {
                btnPlay.Enabled = btnDelete.Enabled = btnSelectAsStartupProject.Enabled
                    = btnSelectAsStartupProject.Checked = false;

                Program.MySettings.StartupProject = "";
            }
        }


        /// <summary>
        /// Builds one tile with a thumbnail or a default image, the folder name as title, and the
        /// folder's last write time. The tile is marked selected if it matches the current
        /// selection.
        /// </summary>
        private void AddProjectToList(string path)
        {
            priberel.Controls.ProjectPreview preview = new priberel.Controls.ProjectPreview();


            if (File.Exists(path + @"\preview.png"))
            {
                // The file is read through a stream that is closed here. Only the 120x90
                // thumbnail is kept, so preview.png can still be replaced or the folder deleted.
                using (Stream stream = File.OpenRead(path + @"\preview.png"))
                using (Image tmp = Image.FromStream(stream))
                {
                    preview.PreviewImage = tmp.GetThumbnailImage(120, 90, null, new IntPtr());
                }
            }
            else
            {
                preview.PreviewImage = priberel.Properties.Resources.Image2;
            }

            // The title is the last path segment. For "C:\P\Lobby" the index is 4, which gives
            // Substring(5, 5) = "Lobby". A path with no (back)slash gives index -1, so the whole
            // string is used.
            int index = path.LastIndexOfAny(new char[] { '\\', '/' });
            preview.Title = path.Substring(index + 1, path.Length - index - 1);

            // A folder that does not exist, for example the standard client's folder, gets an
            // empty date line instead of an exception.
            if (System.IO.Directory.Exists(path))
            {
                DateTime dateTime = new DirectoryInfo(path).LastWriteTime;

                preview.DateTime = dateTime.ToShortDateString() + ", " + dateTime.ToShortTimeString();
            }
            else
            {
                preview.DateTime = "";
            }

            projectSelector1.AddProjectPreview(preview);

            // After a rebuild this marks the previously selected project's tile as selected again.
            // It is set after the tile has been added to the selector.
            if (preview.Title == selectedProjectName)
            {
                preview.Selected = true;
            }
        }


        /// <summary>
        /// Restores the bounds and window state that OnFormClosing saved. The state is stored as
        /// the enum name, such as "Maximized". Any unmatched string falls back to Normal.
        /// </summary>
        private void OnLoadForm(object sender, EventArgs e)
        {
            this.DesktopBounds = new Rectangle(Properties.Settings.Default.AppLocation,
                Properties.Settings.Default.Size);


            if (Properties.Settings.Default.WindowState == FormWindowState.Maximized.ToString())
            {
                this.WindowState = FormWindowState.Maximized;
            }
            else if (Properties.Settings.Default.WindowState == FormWindowState.Minimized.ToString())
            {
                this.WindowState = FormWindowState.Minimized;
            }
            else
            {
                this.WindowState = FormWindowState.Normal;
            }
        }


        /// <summary>
        /// Ends the program: settings are saved first, then the running project, server and
        /// multicast links are released and the log is flushed. All of this happens before the
        /// process is killed, because Kill runs no further cleanup.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            Properties.Settings.Default.AppLocation = this.DesktopBounds.Location;
            // Negative coordinates are clamped to 0. For example, a window at (-8, -8) is saved at
            // (0, 0), so the next start places it on screen.
            if (this.DesktopBounds.Location.X < 0)
            {
                Properties.Settings.Default.AppLocation = new Point(0,
                    Properties.Settings.Default.AppLocation.Y);
            }
            if (this.DesktopBounds.Location.Y < 0)
            {
                Properties.Settings.Default.AppLocation = new Point(Properties.Settings.Default.AppLocation.X,
                    0);
            }

            Properties.Settings.Default.Size = this.DesktopBounds.Size;
            // Each dimension is saved as at least 240. For example, 200x500 becomes 240x500.
            if (Properties.Settings.Default.Size.Width < 240)
            {
                Properties.Settings.Default.Size = new Size(240, Properties.Settings.Default.Size.Height);
            }
            if (Properties.Settings.Default.Size.Height < 240)
            {
                Properties.Settings.Default.Size = new Size(Properties.Settings.Default.Size.Width, 240);
            }

            Properties.Settings.Default.WindowState = this.WindowState.ToString();
            Program.MySettings.Save();


            if (Program.CurrentProject != null)
            {
                Program.CurrentProject.Dispose();
            }


            if (Program.Server != null)
            {
                Program.Server.Disconnect();
            }

            if (Program.Multicast != null)
            {
                Program.Multicast.Disconnect();
            }

            Program.WriteLog("Program ended on " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
            EventLogger.FlushAll();

            try
            {
                // If Kill throws, Application.Exit is used instead.
                Process.GetCurrentProcess().Kill();
            }
            catch
            {
                Application.Exit();
            }
        }


        private void btnPlay_Click(object sender, EventArgs e)
        {
            // Uses the folder-name pattern <projects>\<name>\<name>.ixvara. With no selection the
            // name is empty, so the path points at no file.
            ExecuteProject(Program.PathProjects + @"\" + selectedProjectName + @"\" + selectedProjectName + ".ixvara");
        }

        /// <summary>
        /// Admin gate, repeated in four handlers: an empty admin password lets everyone through.
        /// Otherwise the user passes if the password was already entered, or if the prompt returns
        /// OK.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            bool allowed = true;

            if (Program.MySettings.AdminPassword != "")
            {
                allowed = false;

                if (!Program.MySettings.AdminPasswordEntered)
                {
                    using (PasswordPrompt pP = new PasswordPrompt())
                    {
                        if (pP.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            allowed = true;
                        }
                    }
                }
                else
                {
                    allowed = true;
                }
            }

            if (allowed)
            {
                // No is the default button, so pressing Enter does not delete anything.
                if (MessageBox.Show(RM.GetString("QUESTION_SURE"), "Delete Project", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                {
                    try
                    {
                        // The deletion is logged before it runs, so a failed delete is still
                        // logged. A failure is swallowed and skips the forced refresh, so the
                        // timer picks up any partial change later.
                        EventLogger.Log("USER;Project deleted: " + selectedProjectName);
                        Directory.Delete(Program.PathProjects + @"\" + selectedProjectName, true);
                        UpdateProjectList(true);
                    }
                    catch
                    { }
                }
            }
        }

        private void btnProperties_Click(object sender, EventArgs e)
        {
            bool allowed = true;

            if (Program.MySettings.AdminPassword != "")
            {
                allowed = false;

                if (!Program.MySettings.AdminPasswordEntered)
                {
                    using (PasswordPrompt pP = new PasswordPrompt())
                    {
                        if (pP.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            allowed = true;
                        }
                    }
                }
                else
                {
                    allowed = true;
                }
            }

            if (allowed)
            {
                // The view is created once, stored on Program, docked over the whole form and
                // brought to the front. Later clicks only show it again.
                if (Program.PropertiesView == null)
                {
                    SuspendLayout();

                    Program.PropertiesView = new PropertiesViewControl();
                    this.Controls.Add(Program.PropertiesView);
                    Program.PropertiesView.BringToFront();
                    Program.PropertiesView.Dock = DockStyle.Fill;

                    ResumeLayout();
                }

                Program.PropertiesView.Show();
            }
        }

        private void btnConnections_Click(object sender, EventArgs e)
        {
            bool allowed = true;

            if (Program.MySettings.AdminPassword != "")
            {
                allowed = false;

                if (!Program.MySettings.AdminPasswordEntered)
                {
                    using (PasswordPrompt pP = new PasswordPrompt())
                    {
                        if (pP.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            allowed = true;
                        }
                    }
                }
                else
                {
                    allowed = true;
                }
            }

            if (allowed)
            {
                // Same lazy, one-time creation as the settings view, with keyboard focus moved to
                // the new view.
                if (Program.ConnectionView == null)
                {
                    SuspendLayout();

                    Program.ConnectionView = new ConnectionViewControl();
                    this.Controls.Add(Program.ConnectionView);
                    Program.ConnectionView.BringToFront();
                    Program.ConnectionView.Dock = DockStyle.Fill;
                    Program.ConnectionView.Focus();

                    ResumeLayout();
                }

                Program.ConnectionView.Show();
            }
        }

        private void btnInformation_Click(object sender, EventArgs e)
        {
            bool allowed = true;

            if (Program.MySettings.AdminPassword != "")
            {
                allowed = false;

                if (!Program.MySettings.AdminPasswordEntered)
                {
                    using (PasswordPrompt pP = new PasswordPrompt())
                    {
                        if (pP.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            allowed = true;
                        }
                    }
                }
                else
                {
                    allowed = true;
                }
            }

            if (allowed)
            {
                // Same lazy, one-time creation as the connection view.
                if (Program.InformationView == null)
                {
                    this.SuspendLayout();

                    Program.InformationView = new InformationViewControl();
                    this.Controls.Add(Program.InformationView);
                    Program.InformationView.BringToFront();
                    Program.InformationView.Dock = DockStyle.Fill;
                    Program.InformationView.Focus();

                    this.ResumeLayout();
                }

                Program.InformationView.Show();
            }
        }

        /// <summary>
        /// Also wired to label6's Click, so clicking the label toggles the startup flag as well.
        /// </summary>
        private void btnSelectAsStartup_Click(object sender, EventArgs e)
        {
            bool allowed = true;

            if (Program.MySettings.AdminPassword != "")
            {
                allowed = false;

                if (!Program.MySettings.AdminPasswordEntered)
                {
                    using (PasswordPrompt pP = new PasswordPrompt())
                    {
                        if (pP.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            allowed = true;
                        }
                    }
                }
                else
                {
                    allowed = true;
                }
            }

            if (allowed)
            {
                // Toggles the checkbox. Checked stores the selected name as the startup project,
                // and unchecked stores an empty string, which means no startup project.
                if (selectedProjectName != "")
                {
                    btnSelectAsStartupProject.Checked = !btnSelectAsStartupProject.Checked;

                    if (btnSelectAsStartupProject.Checked)
                    {
                        Program.MySettings.StartupProject = selectedProjectName;
                        EventLogger.Log("USER;Startup project selected: " + selectedProjectName);
                    }
                    else
                    {
                        Program.MySettings.StartupProject = "";
                        EventLogger.Log("USER;Startup project set to 'no startup project'.");
                    }
                }
            }
        }


        /// <summary>
        /// May be called from any thread. Off the UI thread it queues itself with BeginInvoke and
        /// returns at once, and the queued call reruns the path stored in
        /// ProjectExecutor.ProjectPath.
        /// </summary>
        public void RestartCurrentProject()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(
                    new MethodInvoker(delegate()
                    {
                        RestartCurrentProject();
                    }));

                return;
            }


            ExecuteProject(priberel.AppCode.ProjectExecutor.ProjectPath);
        }


        /// <summary>
        /// Runs a project file, or the standard client even without a file. Any running project is
        /// ended first, with a fixed 2000 ms pause. A missing file that is not the standard client
        /// does nothing, but settings are still saved and a collection is still forced.
        /// </summary>
        public void ExecuteProject(string projectPath)
        {
            GC.Collect();
            Program.MySettings.Save();

            // The standard client is started even though it has no .ixvara file.
            if (File.Exists(projectPath) || IsStandardProject(projectPath))
            {
                Program.LastPageIndex = 0;

                if (Program.CurrentScreen != null)
                {
                    // Set only when a screen exists, just before that project is ended.
                    Program.SuppressProjectFinalize = true;
                    EndCurrentRunningProject();
                    Thread.Sleep(2000);
                }

                this.Update();
                Thread.Sleep(100);


                // Without a license, outside debug mode, the run still goes ahead after a
                // demo-mode notice. The text depends on whether wireless adapters were counted. A
                // negative count shows no message.
                if ((Program.License == null) && !Program.InDebugMode)
                {
                    if (Program.WirelessAdapterCount > 0)
                    {
                        MessageBox.Show(RM.GetString("NO_LICENSE") + "\r\n" + RM.GetString("DEMO_MODE"),
                                RM.GetString("LICENSE"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk,
                                MessageBoxDefaultButton.Button1);
                    }
                    else if (Program.WirelessAdapterCount == 0)
                    {
                        MessageBox.Show(RM.GetString("WRONG_LICENSE_NO_ADAPTER_FOUND") + "\r\n"
                                    + RM.GetString("DEMO_MODE"), RM.GetString("LICENSE"), MessageBoxButtons.OK,
                                MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                    }
                }


                // The path is stored before Run, and RestartCurrentProject reads it later.
                priberel.AppCode.ProjectExecutor.ProjectPath = projectPath;
                priberel.AppCode.ProjectExecutor.Run();
            }
        }


        /// <summary>
        /// True when the path contains "Digital Signage Client" after position 0. "C:\P\Digital
        /// Signage Client\x" gives index 5, so true. A path that begins with the phrase gives 0, so
        /// false.
        /// </summary>
        bool IsStandardProject(string projectPath)
        {
            return projectPath.IndexOf("Digital Signage Client") > 0;
        }


        /// <summary>
        /// Ends the current project.
        /// </summary>
        public void EndCurrentRunningProject()
        {
            // Does nothing when no project is running. If Close throws, the user is shown a
            // localized error message instead.
            if (priberel.AppCode.ProjectExecutor.IsRunning)
            {
                try
                {
                    priberel.AppCode.ProjectExecutor.Close();
                }
                catch (Exception)
                {
                    Program.ErrorOccured(RM.GetString("CANNOT_END_PROJECT"));
                }
            }
        }


        /// <summary>
        /// The selector's click handler. Null clears the selection and disables the buttons. A tile
        /// enables them, and the checkbox reflects whether its title equals the stored startup
        /// project.
        /// </summary>
        private void projectSelector1_ItemClicked_1(priberel.Controls.ProjectPreview selected)
        {
            if (selected == null)
            {
                btnPlay.Enabled = btnDelete.Enabled = btnSelectAsStartupProject.Enabled =
                    btnSelectAsStartupProject.Checked = false;
                selectedProjectName = "";
            }
            else
            {
                btnPlay.Enabled = btnDelete.Enabled = btnSelectAsStartupProject.Enabled = true;
                selectedProjectName = selected.Title;
                btnSelectAsStartupProject.Checked = (selectedProjectName == Program.MySettings.StartupProject);
            }
        }


        /// <summary>
        /// Plays selectedProjectName rather than the tile passed in, so it relies on the click
        /// handler having already set that name.
        /// </summary>
        private void projectSelector1_ItemDoubleClicked(priberel.Controls.ProjectPreview selected)
        {
            if (selected != null)
            {
                btnPlay_Click(null, null);
            }
        }


        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Bereinigt die verwendeten Ressourcen.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer's component container only on an explicit Dispose call, not
            // from the finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectView));
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnInformation = new System.Windows.Forms.Button();
            this.btnConnections = new System.Windows.Forms.Button();
            this.btnProperties = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnPlay = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnSelectAsStartupProject = new SharedLibrary.Controls.MyCheckbox();
            this.label6 = new System.Windows.Forms.Label();
            this.projectSelector1 = new priberel.Controls.ProjectSelector();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // panel2
            // 
            this.panel2.AccessibleDescription = null;
            this.panel2.AccessibleName = null;
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.BackgroundImage = null;
            this.panel2.Controls.Add(this.btnInformation);
            this.panel2.Controls.Add(this.btnConnections);
            this.panel2.Controls.Add(this.btnProperties);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Font = null;
            this.panel2.Name = "panel2";
            // 
            // btnInformation
            // 
            this.btnInformation.AccessibleDescription = null;
            this.btnInformation.AccessibleName = null;
            resources.ApplyResources(this.btnInformation, "btnInformation");
            this.btnInformation.BackgroundImage = null;
            this.btnInformation.Font = null;
            this.btnInformation.ForeColor = System.Drawing.Color.White;
            this.btnInformation.Image = global::priberel.Properties.Resources.information;
            this.btnInformation.Name = "btnInformation";
            this.btnInformation.UseVisualStyleBackColor = false;
            this.btnInformation.Click += new System.EventHandler(this.btnInformation_Click);
            // 
            // btnConnections
            // 
            this.btnConnections.AccessibleDescription = null;
            this.btnConnections.AccessibleName = null;
            resources.ApplyResources(this.btnConnections, "btnConnections");
            this.btnConnections.BackgroundImage = null;
            this.btnConnections.Font = null;
            this.btnConnections.ForeColor = System.Drawing.Color.White;
            this.btnConnections.Image = global::priberel.Properties.Resources.workstation_network;
            this.btnConnections.Name = "btnConnections";
            this.btnConnections.UseVisualStyleBackColor = false;
            this.btnConnections.Click += new System.EventHandler(this.btnConnections_Click);
            // 
            // btnProperties
            // 
            this.btnProperties.AccessibleDescription = null;
            this.btnProperties.AccessibleName = null;
            resources.ApplyResources(this.btnProperties, "btnProperties");
            this.btnProperties.BackgroundImage = null;
            this.btnProperties.Font = null;
            this.btnProperties.ForeColor = System.Drawing.Color.White;
            this.btnProperties.Image = global::priberel.Properties.Resources.preferences1;
            this.btnProperties.Name = "btnProperties";
            this.btnProperties.UseVisualStyleBackColor = false;
            this.btnProperties.Click += new System.EventHandler(this.btnProperties_Click);
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Font = null;
            this.label5.Name = "label5";
            // 
            // label4
            // 
            this.label4.AccessibleDescription = null;
            this.label4.AccessibleName = null;
            resources.ApplyResources(this.label4, "label4");
            this.label4.Font = null;
            this.label4.Name = "label4";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Font = null;
            this.label3.Name = "label3";
            // 
            // label7
            // 
            this.label7.AccessibleDescription = null;
            this.label7.AccessibleName = null;
            resources.ApplyResources(this.label7, "label7");
            this.label7.Font = null;
            this.label7.Name = "label7";
            // 
            // panel1
            // 
            this.panel1.AccessibleDescription = null;
            this.panel1.AccessibleName = null;
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BackgroundImage = null;
            this.panel1.Font = null;
            this.panel1.Name = "panel1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.AccessibleDescription = null;
            this.pictureBox1.AccessibleName = null;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BackgroundImage = null;
            this.pictureBox1.Font = null;
            this.pictureBox1.Image = global::priberel.Properties.Resources.window_black1;
            this.pictureBox1.ImageLocation = null;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // btnPlay
            // 
            this.btnPlay.AccessibleDescription = null;
            this.btnPlay.AccessibleName = null;
            resources.ApplyResources(this.btnPlay, "btnPlay");
            this.btnPlay.BackgroundImage = null;
            this.btnPlay.Font = null;
            this.btnPlay.ForeColor = System.Drawing.Color.White;
            this.btnPlay.Image = global::priberel.Properties.Resources.media_play_green;
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.UseVisualStyleBackColor = false;
            this.btnPlay.Click += new System.EventHandler(this.btnPlay_Click);
            // 
            // label2
            // 
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.label2.Name = "label2";
            // 
            // btnDelete
            // 
            this.btnDelete.AccessibleDescription = null;
            this.btnDelete.AccessibleName = null;
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.BackgroundImage = null;
            this.btnDelete.Font = null;
            this.btnDelete.ForeColor = System.Drawing.Color.White;
            this.btnDelete.Image = global::priberel.Properties.Resources.delete;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSelectAsStartupProject
            // 
            this.btnSelectAsStartupProject.AccessibleDescription = null;
            this.btnSelectAsStartupProject.AccessibleName = null;
            resources.ApplyResources(this.btnSelectAsStartupProject, "btnSelectAsStartupProject");
            this.btnSelectAsStartupProject.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectAsStartupProject.BackgroundImage = null;
            this.btnSelectAsStartupProject.Checked = false;
            this.btnSelectAsStartupProject.CheckedImage = ((System.Drawing.Image)(resources.GetObject("btnSelectAsStartupProject.CheckedImage")));
            this.btnSelectAsStartupProject.Name = "btnSelectAsStartupProject";
            this.btnSelectAsStartupProject.UncheckedImage = ((System.Drawing.Image)(resources.GetObject("btnSelectAsStartupProject.UncheckedImage")));
            this.btnSelectAsStartupProject.Click += new System.EventHandler(this.btnSelectAsStartup_Click);
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.label6.Click += new System.EventHandler(this.btnSelectAsStartup_Click);
            // 
            // projectSelector1
            // 
            this.projectSelector1.AccessibleDescription = null;
            this.projectSelector1.AccessibleName = null;
            resources.ApplyResources(this.projectSelector1, "projectSelector1");
            this.projectSelector1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(77)))), ((int)(((byte)(83)))), ((int)(((byte)(97)))));
            this.projectSelector1.BackgroundImage = null;
            this.projectSelector1.Font = null;
            this.projectSelector1.Name = "projectSelector1";
            this.projectSelector1.SelectedProject = null;
            this.projectSelector1.ItemDoubleClicked += new priberel.Controls.ProjectSelector.DoubleClicked(this.projectSelector1_ItemDoubleClicked);
            this.projectSelector1.ItemClicked += new priberel.Controls.ProjectSelector.Clicked(this.projectSelector1_ItemClicked_1);
            // 
            // ProjectView
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(63)))), ((int)(((byte)(77)))));
            this.BackgroundImage = null;
            this.Controls.Add(this.projectSelector1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnPlay);
            this.Controls.Add(this.btnSelectAsStartupProject);
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "ProjectView";
            this.Load += new System.EventHandler(this.OnLoadForm);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        private PictureBox pictureBox1;
        private Label label1;
        private Panel panel2;
        private Label label5;
        private Label label4;
        private Label label3;
        private Label label7;
        /// <summary>
        /// Checked means the selected project is the startup project. The constructor launches that
        /// project at the next start.
        /// </summary>
        private MyCheckbox btnSelectAsStartupProject;
        private Panel panel1;
        private ProjectSelector projectSelector1;
        private Button btnPlay;
        private Label label2;
        private Button btnDelete;
        private Button btnProperties;
        private Button btnConnections;
        private Button btnInformation;
        private Label label6;
    }
}

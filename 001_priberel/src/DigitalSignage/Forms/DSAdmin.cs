using System;
using System.Drawing;
using System.Windows.Forms;
using priberel.DigitalSignage.Controls;
using priberel.DigitalSignage.Database;

namespace priberel.DigitalSignage.Forms
{
    /// <summary>
    /// The digital signage admin console. An operator logs in with user name and password
    /// against the operators of the signage database (Program.DigitalSignageDBAdmin); then the
    /// tabs his group may use are shown: media and schedule for every operator, displays and
    /// monitoring with display rights, operators with operator rights, system with system rights.
    /// Opened admin-only, the console shows only the administration tabs and refuses operators
    /// without any admin right.
    /// </summary>
    public class DSAdmin : System.Windows.Forms.Form
    {
        private bool adminOnly;
        private DSBackend db;
        private DSOperator currentUser;
        private DSOperatorGroup currentUsersGroup;

        private Panel panelLogin;
        private Label labelTitle;
        private Label labelUser;
        private Label labelPassword;
        private Label labelLoginMessage;
        private TextBox textUser;
        private TextBox textPassword;
        private Button btnLogin;
        private Button btnCancel;

        private TabControl tabControl;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lblCurrentUser;
        private ToolStripStatusLabel lblSpring;
        private ToolStripButton btnLogout;

        private DSTabMediaContent tabMediaContent;
        private DSTabScheduleAdmin tabScheduleAdmin;
        private DSTabSlaveAdmin tabSlaveAdmin;
        private DSTabOperatorAdmin tabOperatorAdmin;
        private DSTabMonitoring tabMonitoring;
        private DSTabSystem tabSystem;

        public DSAdmin(bool adminOnly)
        {
            this.adminOnly = adminOnly;
            InitializeComponent();
            ShowLogin();
        }

        /// <summary>
        /// The logged-in operator; null while nobody is logged in.
        /// </summary>
        public DSOperator CurrentUser
        {
            get { return currentUser; }
        }

        #region Login

        private void ShowLogin()
        {
            tabControl.Visible = statusStrip.Visible = false;
            panelLogin.Visible = true;
            labelLoginMessage.Text = "";
            textPassword.Text = "";
            this.AcceptButton = btnLogin;
            this.CancelButton = btnCancel;
            CenterLoginPanel();
            if (textUser.Text.Length > 0)
                textPassword.Select();
            else
                textUser.Select();
        }

        /// <summary>
        /// Connects the admin link to the signage database when it is missing or lost.
        /// </summary>
        private bool ConnectDatabase()
        {
            if (Program.DigitalSignageDBAdmin == null || !Program.DigitalSignageDBAdmin.Connected)
            {
                try
                {
                    Program.ConnectDigitalSignageDB(DSMode.Admin);
                }
                catch (Exception ex)
                {
                    Program.WriteLog("DSAdmin: " + ex.Message);
                }
            }
            db = Program.DigitalSignageDBAdmin;
            return db != null && db.Connected;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            labelLoginMessage.Text = "";
            string username = textUser.Text.Trim();
            if (username.Length == 0)
            {
                labelLoginMessage.Text = "Please enter your user name.";
                textUser.Select();
                return;
            }

            this.Cursor = Cursors.WaitCursor;
            try
            {
                if (!ConnectDatabase())
                {
                    labelLoginMessage.Text = "No connection to the digital signage database.";
                    return;
                }

                DSOperator op = db.OperatorAt(username, textPassword.Text);
                if (op == null)
                {
                    labelLoginMessage.Text = "Wrong user name or password.";
                    textPassword.Text = "";
                    textPassword.Select();
                    return;
                }

                DSOperatorGroup group = db.OperatorGroupAt(op.GroupID);
                if (group == null)
                {
                    labelLoginMessage.Text = "The user belongs to no operator group.";
                    return;
                }

                if (adminOnly && !(group.SystemAdmin || group.OperatorAdmin || group.DisplayAdmin))
                {
                    labelLoginMessage.Text = "Only administrators may log in here.";
                    textPassword.Text = "";
                    return;
                }

                currentUser = op;
                currentUsersGroup = group;
                db.UpdateOperator(op.ID, DateTime.Now);
                ShowTabs();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnLogout_Click(object sender, EventArgs e)
        {
            RemoveTabs();
            currentUser = null;
            currentUsersGroup = null;
            ShowLogin();
        }

        #endregion

        #region Tabs

        private void ShowTabs()
        {
            RemoveTabs();
            panelLogin.Visible = false;
            this.AcceptButton = null;
            this.CancelButton = null;

            if (!adminOnly)
            {
                tabMediaContent = CreateTab<DSTabMediaContent>("Media");
                tabScheduleAdmin = CreateTab<DSTabScheduleAdmin>("Schedule");
            }
            if (currentUsersGroup.DisplayAdmin)
                tabSlaveAdmin = CreateTab<DSTabSlaveAdmin>("Displays");
            if (currentUsersGroup.OperatorAdmin)
                tabOperatorAdmin = CreateTab<DSTabOperatorAdmin>("Operators");
            if (currentUsersGroup.DisplayAdmin)
                tabMonitoring = CreateTab<DSTabMonitoring>("Monitoring");
            if (currentUsersGroup.SystemAdmin)
                tabSystem = CreateTab<DSTabSystem>("System");

            // Each tab reads the backend, the operator and his group.
            RunOnTab(tabMediaContent, delegate { tabMediaContent.Init(currentUser, currentUsersGroup); });
            RunOnTab(tabScheduleAdmin, delegate { tabScheduleAdmin.Init(currentUser, currentUsersGroup); });
            RunOnTab(tabSlaveAdmin, delegate { tabSlaveAdmin.Init(currentUser, currentUsersGroup); });
            RunOnTab(tabOperatorAdmin, delegate { tabOperatorAdmin.Init(currentUser, currentUsersGroup); });
            RunOnTab(tabMonitoring, delegate { tabMonitoring.Init(currentUser, currentUsersGroup); });
            RunOnTab(tabSystem, delegate { tabSystem.Init(currentUser, currentUsersGroup); });

            string fullName = ((currentUser.Firstname ?? "") + " " + (currentUser.Lastname ?? "")).Trim();
            lblCurrentUser.Text = currentUser.Username + (fullName.Length > 0 ? " (" + fullName + ")" : "") +
                ", " + currentUsersGroup.Groupname;

            tabControl.Visible = statusStrip.Visible = true;
            if (tabControl.TabPages.Count > 0)
            {
                tabControl.SelectedIndex = 0;
                UpdateSelectedTab();
            }
        }

        /// <summary>
        /// Builds a tab and puts it on its own page; a tab that cannot be built is left out
        /// (null) and logged.
        /// </summary>
        private T CreateTab<T>(string text) where T : UserControl, new()
        {
            T tab;
            try
            {
                tab = new T();
            }
            catch (Exception ex)
            {
                // new T() reports the constructor's own exception as inner exception.
                Exception cause = ex.InnerException ?? ex;
                Program.WriteLog("DSAdmin " + typeof(T).Name + ": " + cause.Message);
                return null;
            }
            TabPage page = new TabPage(text);
            tab.Dock = DockStyle.Fill;
            page.Controls.Add(tab);
            tabControl.TabPages.Add(page);
            return tab;
        }

        private void RemoveTabs()
        {
            while (tabControl.TabPages.Count > 0)
            {
                TabPage page = tabControl.TabPages[0];
                tabControl.TabPages.RemoveAt(0);
                page.Dispose();
            }
            tabMediaContent = null;
            tabScheduleAdmin = null;
            tabSlaveAdmin = null;
            tabOperatorAdmin = null;
            tabMonitoring = null;
            tabSystem = null;
        }

        private void RunOnTab(UserControl tab, MethodInvoker action)
        {
            if (tab == null)
                return;
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Program.WriteLog("DSAdmin " + tab.Name + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Reloads the contents of the tab being shown, when it could be initialized.
        /// </summary>
        private void UpdateSelectedTab()
        {
            if (tabControl.SelectedTab == null || tabControl.SelectedTab.Controls.Count == 0)
                return;
            Control tab = tabControl.SelectedTab.Controls[0];

            if (tab == tabMediaContent && tabMediaContent.Initialized)
                RunOnTab(tabMediaContent, delegate { tabMediaContent.UpdateContent(); });
            else if (tab == tabScheduleAdmin && tabScheduleAdmin.Initialized)
                RunOnTab(tabScheduleAdmin, delegate { tabScheduleAdmin.UpdateContent(); });
            else if (tab == tabSlaveAdmin && tabSlaveAdmin.Initialized)
                RunOnTab(tabSlaveAdmin, delegate { tabSlaveAdmin.UpdateContent(); });
            else if (tab == tabOperatorAdmin && tabOperatorAdmin.Initialized)
                RunOnTab(tabOperatorAdmin, delegate { tabOperatorAdmin.UpdateContent(); });
            else if (tab == tabMonitoring && tabMonitoring.Initialized)
                RunOnTab(tabMonitoring, delegate { tabMonitoring.UpdateContent(); });
            else if (tab == tabSystem && tabSystem.Initialized)
                RunOnTab(tabSystem, delegate { tabSystem.UpdateContent(); });
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSelectedTab();
        }

        #endregion

        private void CenterLoginPanel()
        {
            panelLogin.Location = new Point(
                Math.Max(0, (this.ClientSize.Width - panelLogin.Width) / 2),
                Math.Max(0, (this.ClientSize.Height - panelLogin.Height) / 3));
        }

        private void DSAdmin_Resize(object sender, EventArgs e)
        {
            CenterLoginPanel();
        }

        private void DSAdmin_FormClosed(object sender, FormClosedEventArgs e)
        {
            RemoveTabs();
        }

        private void InitializeComponent()
        {
            this.panelLogin = new Panel();
            this.labelTitle = new Label();
            this.labelUser = new Label();
            this.labelPassword = new Label();
            this.labelLoginMessage = new Label();
            this.textUser = new TextBox();
            this.textPassword = new TextBox();
            this.btnLogin = new Button();
            this.btnCancel = new Button();
            this.tabControl = new TabControl();
            this.statusStrip = new StatusStrip();
            this.lblCurrentUser = new ToolStripStatusLabel();
            this.lblSpring = new ToolStripStatusLabel();
            this.btnLogout = new ToolStripButton();
            this.panelLogin.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new Font(this.Font.FontFamily, 12F, FontStyle.Bold);
            this.labelTitle.Location = new Point(12, 12);
            this.labelTitle.Size = new Size(296, 24);
            this.labelTitle.Text = "Digital Signage Login";
            // 
            // labelUser
            // 
            this.labelUser.Location = new Point(12, 52);
            this.labelUser.Size = new Size(90, 20);
            this.labelUser.Text = "User name";
            this.labelUser.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textUser
            // 
            this.textUser.Location = new Point(108, 52);
            this.textUser.Size = new Size(200, 20);
            this.textUser.Name = "textUser";
            this.textUser.TabIndex = 0;
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new Point(12, 82);
            this.labelPassword.Size = new Size(90, 20);
            this.labelPassword.Text = "Password";
            this.labelPassword.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // textPassword
            // 
            this.textPassword.Location = new Point(108, 82);
            this.textPassword.Size = new Size(200, 20);
            this.textPassword.Name = "textPassword";
            this.textPassword.UseSystemPasswordChar = true;
            this.textPassword.TabIndex = 1;
            // 
            // labelLoginMessage
            // 
            this.labelLoginMessage.ForeColor = Color.Firebrick;
            this.labelLoginMessage.Location = new Point(12, 110);
            this.labelLoginMessage.Size = new Size(296, 32);
            this.labelLoginMessage.Name = "labelLoginMessage";
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new Point(152, 148);
            this.btnLogin.Size = new Size(75, 25);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Text = "Log in";
            this.btnLogin.TabIndex = 2;
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(233, 148);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // panelLogin
            // 
            this.panelLogin.BorderStyle = BorderStyle.FixedSingle;
            this.panelLogin.Size = new Size(322, 188);
            this.panelLogin.Name = "panelLogin";
            this.panelLogin.Controls.Add(this.labelTitle);
            this.panelLogin.Controls.Add(this.labelUser);
            this.panelLogin.Controls.Add(this.textUser);
            this.panelLogin.Controls.Add(this.labelPassword);
            this.panelLogin.Controls.Add(this.textPassword);
            this.panelLogin.Controls.Add(this.labelLoginMessage);
            this.panelLogin.Controls.Add(this.btnLogin);
            this.panelLogin.Controls.Add(this.btnCancel);
            // 
            // tabControl
            // 
            this.tabControl.Dock = DockStyle.Fill;
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndexChanged += new EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // statusStrip
            // 
            this.lblSpring.Spring = true;
            this.btnLogout.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnLogout.Text = "Log out";
            this.btnLogout.Click += new EventHandler(this.btnLogout_Click);
            this.statusStrip.Items.AddRange(new ToolStripItem[] { this.lblCurrentUser, this.lblSpring, this.btnLogout });
            this.statusStrip.Name = "statusStrip";
            // 
            // DSAdmin
            // 
            this.ClientSize = new Size(1024, 700);
            this.MinimumSize = new Size(400, 300);
            this.Controls.Add(this.panelLogin);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.statusStrip);
            this.Name = "DSAdmin";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = adminOnly ? "Digital Signage Administration" : "Digital Signage";
            this.Resize += new EventHandler(this.DSAdmin_Resize);
            this.FormClosed += new FormClosedEventHandler(this.DSAdmin_FormClosed);
            this.panelLogin.ResumeLayout(false);
            this.panelLogin.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

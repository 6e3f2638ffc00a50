using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SharedLibrary.Components;
using priberel;
using priberel.DigitalSignage;
using priberel.DigitalSignage.Database;
using priberel.DigitalSignage.Forms;

namespace priberel.DigitalSignage.Controls
{
    public class DSTabOperatorAdmin : System.Windows.Forms.UserControl
    {
        private DSBackend db;
        private DSOperator currentUser;
        private DSOperatorGroup currentUsersGroup;

        private bool initialized = false;
        public bool Initialized {
            get { return initialized; }
            set { initialized = value; }
        }

        public DSTabOperatorAdmin()
        {
            InitializeComponent();
            panelOperatorDetails.Location = panelGroupRights.Location;
        }

        public void Init(DSOperator currentUser, DSOperatorGroup currentUsersGroup)
        {
            this.db = Program.DigitalSignageDBAdmin;
            this.currentUser = currentUser;
            this.currentUsersGroup = currentUsersGroup;

            if (db != null &&
                currentUser != null &&
                currentUsersGroup != null)
            {
                initialized = true;
            }
        }

        public void UpdateContent()
        {
            if (treeViewOperators.SelectedNode != null &&
                treeViewOperators.SelectedNode.Tag != null)
            {
                this.UpdateOperatorList(uint.Parse(treeViewOperators.SelectedNode.Tag.ToString()), treeViewOperators.SelectedNode.Level);
            }
            else
            {
                UpdateOperatorList(0, 0);
            }
        }

        private void UpdateOperatorList(uint id, int level)
        {
            try
            {
                treeViewOperators.Nodes.Clear();
                foreach (TreeNode node in db.OperatorGroupsAsTreeNode.Nodes)
                {
                    treeViewOperators.Nodes.Add(node);
                }

                // Select new object
                if (level == 0)
                {
                    SelectOperatorGroup(id);
                }
                else
                {
                    SelectOperator(id);
                }
            }
            catch (Exception) {}
        }

        private void SelectOperatorGroup(uint id)
        {
            if (id > 0)
            {
                foreach (TreeNode node in treeViewOperators.Nodes)
                {
                    if (node.Tag.ToString() == id.ToString())
                    {
                        SelectOperatorNode(node);
                        break;
                    }
                }
            }
            else
            {
                if (treeViewOperators.Nodes.Count > 0)
                {
                    SelectOperatorNode(treeViewOperators.Nodes[0]);
                }
            }
        }

        private void SelectOperator(uint id)
        {
            foreach (TreeNode node in treeViewOperators.Nodes)
            {
                foreach (TreeNode subNode in node.Nodes)
                {
                    if (subNode.Tag.ToString() == id.ToString())
                    {
                        SelectOperatorNode(subNode);
                        return;
                    }
                }
            }
        }

        #region Show properties (Operator or Group)
        private void ShowOperatorGroupProperties(uint id)
        {
            panelGroupRights.Visible = true;
            panelOperatorDetails.Visible = false;

            DSOperatorGroup group = db.OperatorGroupAt(id);

            this.txtGroupname.Text = group.Groupname;

            chkAppointmentAdd.Checked = group.AppointmentAdd;
            chkAppointmentDelete.Checked = group.AppointmentDelete;
            chkAppointmentEdit.Checked = group.AppointmentEdit;

            chkMediaAdd.Checked = group.MediaAdd;
            chkMediaDelete.Checked = group.MediaDelete;
            chkMediaMove.Checked = group.MediaMove;

            chkFolderAdd.Checked = group.FolderAdd;
            chkFolderDelete.Checked = group.FolderDelete;
            chkFolderMove.Checked = group.FolderMove;

            chkSystemEdit.Checked = group.SystemAdmin;
            chkUserEdit.Checked = group.OperatorAdmin;
            chkDisplayEdit.Checked = group.DisplayAdmin;
        }

        private void ShowOperatorProperties(uint id)
        {
            panelGroupRights.Visible = false;
            panelOperatorDetails.Visible = true;

            DSOperator op = db.OperatorAt(id);

            this.txtUsername.Text = op.Username;

            this.txtFirstname.Text = op.Firstname;
            this.txtLastname.Text = op.Lastname;
            this.txteMail.Text = op.Email;

            this.labelCreationDate.Text = op.CreationDate.ToShortDateString();
            this.labelLastOperationDate.Text = op.LastOperationDate.ToShortDateString();
            this.labelCountMediaobjects.Text = db.CountMediaObjects(id).ToString();
            this.labelCountAppointments.Text = db.CountAppointments(id).ToString();
        }
        private void SelectOperatorNode(TreeNode node)
        {
            if (treeViewOperators.SelectedNode != node)
            {
                treeViewOperators.SelectedNode = node;

                if (treeViewOperators.SelectedNode != null)
                {
                    treeViewOperators.SelectedNode.Expand();
                    treeViewOperators.LabelEdit = false;

                    uint id = uint.Parse(treeViewOperators.SelectedNode.Tag.ToString());

                    if (treeViewOperators.SelectedNode.Level == 0)
                        ShowOperatorGroupProperties(id);
                    else
                        ShowOperatorProperties(id);
                }
                else
                {
                    panelGroupRights.Visible = panelOperatorDetails.Visible = false;
                }
            }
            else
            {
                if (treeViewOperators.SelectedNode != null)
                {
                    treeViewOperators.LabelEdit = true;
                    treeViewOperators.SelectedNode.BeginEdit();
                }
            }
        }
        #endregion

        #region Main treeView
        private void treeViewOperators_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                if (e.Label.Length > 0)
                {
                    uint id = uint.Parse(e.Node.Tag.ToString());

                    //  Group
                    if (e.Node.Level == 0)
                    {
                        if (db.UpdateOperatorGroup(id, e.Label))
                        {
                            ShowOperatorGroupProperties(id);
                        }
                        else
                        {
                            e.CancelEdit = true;
                            MessageBox.Show(RM.GetString("ERROR_NAME"));
                            e.Node.BeginEdit();
                        }
                    }

                    //  Operator
                    else
                    {
                        if (db.UpdateOperator(id, e.Label))
                        {
                            ShowOperatorProperties(id);
                        }
                        else
                        {
                            e.CancelEdit = true;
                            MessageBox.Show(RM.GetString("ERROR_USER_EXISTS1") + e.Label + RM.GetString("ERROR_USER_EXISTS2"));
                            e.Node.BeginEdit();
                        }
                    }
                }
                else
                {
                    /* Cancel label edit */
                    e.CancelEdit = true;
                    MessageBox.Show("Invalid name!\r\nName must not be empty.");
                    e.Node.BeginEdit();
                }
            }
        }

        private void treeViewOperators_MouseDown(object sender, MouseEventArgs e)
        {
            this.SelectOperatorNode(treeViewOperators.GetNodeAt(e.Location));
        }
        #endregion

        #region Context menu
        private void ctxMenuOperators_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.btnAddOperatorgroup.Visible = (treeViewOperators.SelectedNode == null);
            this.btnAddOperator.Visible = this.btnRemoveOperator.Visible = this.btnRemoveOperatorgroup.Visible = false;

            if (treeViewOperators.SelectedNode != null)
            {
                this.btnRemoveOperatorgroup.Visible = this.btnAddOperator.Visible = (treeViewOperators.SelectedNode.Level == 0);
                this.btnRemoveOperator.Visible = (treeViewOperators.SelectedNode.Level == 1);
            }
        }

        private void btnAddOperatorgroup_Click(object sender, EventArgs e)
        {
            uint nextGroup = db.InsertOperatorGroup(RM.GetString("NEW_GROUP"), true, true, true, true, true, true, true, true, true, true, true, true);
            this.UpdateOperatorList(nextGroup, 0);
        }

        private void btnRemoveOperatorgroup_Click(object sender, EventArgs e)
        {
            DialogResult rslt = MessageBox.Show(RM.GetString("QUESTION_SURE"), RM.GetString("DELETE_GROUP"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (rslt == DialogResult.Yes)
            {
                TreeNode nextSelected = treeViewOperators.SelectedNode;
                uint groupToRemove = uint.Parse(nextSelected.Tag.ToString());

                if (groupToRemove.Equals(currentUsersGroup.ID))
                {
                    MessageBox.Show(RM.GetString("ERROR_DELETE_USERGROUP"));
                }
                else
                {
                    uint selectedGroup = 0;
                    if (nextSelected.NextNode != null)
                    {
                        selectedGroup = uint.Parse(nextSelected.NextNode.Tag.ToString());
                    }
                    else if (nextSelected.PrevNode != null)
                    {
                        selectedGroup = uint.Parse(nextSelected.PrevNode.Tag.ToString());
                    }

                    db.DeleteOperatorGroup(groupToRemove);

                    this.UpdateOperatorList(selectedGroup, 0);
                }
            }
        }

        private void btnAddOperator_Click(object sender, EventArgs e)
        {
            using (DSAddOperator addOperator = new DSAddOperator(uint.Parse(treeViewOperators.SelectedNode.Tag.ToString())))
            {
                DialogResult rslt = addOperator.ShowDialog(this);

                if (rslt == DialogResult.OK)
                {
                    uint data = addOperator.OperatorId;

                    this.UpdateOperatorList(data, 1);
                }
            }
        }

        private void btnRemoveOperator_Click(object sender, EventArgs e)
        {
            DialogResult rslt = MessageBox.Show(RM.GetString("QUESTION_SURE"), RM.GetString("DELETE_OPERATOR"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (rslt == DialogResult.Yes)
            {
                TreeNode nextSelected = treeViewOperators.SelectedNode;
                uint opToRemove = uint.Parse(nextSelected.Tag.ToString());

                if (opToRemove.Equals(currentUser.ID))
                {
                    MessageBox.Show(RM.GetString("ERROR_DELETE_USER"));
                }
                else
                {
                    uint selectedUser = 0;
                    uint selectedGroup = 0;

                    if (nextSelected.NextNode != null)
                    {
                        selectedUser = uint.Parse(nextSelected.NextNode.Tag.ToString());
                    }
                    else if (nextSelected.PrevNode != null)
                    {
                        selectedUser = uint.Parse(nextSelected.PrevNode.Tag.ToString());
                    }
                    else
                    {
                        selectedGroup = uint.Parse(nextSelected.Parent.Tag.ToString());
                    }

                    if (db.DeleteOperator(opToRemove))
                    {
                        if (selectedUser != 0)
                        {
                            this.UpdateOperatorList(selectedUser, 1);
                        }
                        else
                        {
                            this.UpdateOperatorList(selectedGroup, 0);
                        }
                    }
                    else
                    {
                        MessageBox.Show(RM.GetString("ERROR_DELETE_USER"));
                    }
                }
            }
        }

        private void btnResetPassword_Click(object sender, EventArgs e)
        {
            uint id = uint.Parse(treeViewOperators.SelectedNode.Parent.Tag.ToString());
            string name = treeViewOperators.SelectedNode.Text;

            DSOperator op = db.OperatorAt(id, name);

            using (NewPassword wnd = new NewPassword(op.ID, op.Username))
            {
                wnd.ShowDialog(this);
            }
        }
        #endregion

        #region Operator / Group rights
        private string groupNameBefore = "";

        private void txtGroupname_Enter(object sender, EventArgs e)
        {
            this.groupNameBefore = this.txtGroupname.Text;
        }

        private void txtGroupname_Leave(object sender, EventArgs e)
        {
            if (txtGroupname.Text != null && txtGroupname.Text.Length > 0)
            {
                if (groupNameBefore != txtGroupname.Text)
                {
                    uint id = uint.Parse(this.treeViewOperators.SelectedNode.Tag.ToString());

                    if (db.UpdateOperatorGroup(id, this.txtGroupname.Text))
                    {
                        UpdateOperatorList(id, 0);
                    }
                    else
                    {
                        MessageBox.Show(RM.GetString("ERROR_NAME"));
                        txtGroupname.SelectAll();
                    }
                }
            }
            else
            {
                txtGroupname.Text = groupNameBefore;
            }
        }

        private string usernameBefore = "";
        private string firstnameBefore = "";
        private string lastnameBefore = "";

        private void txtUsername_Enter(object sender, EventArgs e)
        {
            this.usernameBefore = this.txtUsername.Text;
        }

        private void txtUsername_Leave(object sender, EventArgs e)
        {
            if (txtUsername.Text != null && txtUsername.Text.Length > 0)
            {
                uint id = uint.Parse(this.treeViewOperators.SelectedNode.Tag.ToString());

                if (txtUsername.Text != usernameBefore)
                {
                    if (db.UpdateOperator(id, this.txtUsername.Text))
                    {
                        UpdateOperatorList(id, 1);
                    }
                    else
                    {
                        MessageBox.Show(RM.GetString("ERROR_NAME"));
                        txtUsername.SelectAll();
                    }
                }
            }
            else
            {
                txtUsername.Text = usernameBefore;
            }
        }

        private void txtFirstname_Enter(object sender, EventArgs e)
        {
            this.firstnameBefore = this.txtFirstname.Text;
        }

        private void txtFirstname_Leave(object sender, EventArgs e)
        {
            if (txtFirstname.Text != null && txtFirstname.Text.Length > 0)
            {
                if (txtFirstname.Text != firstnameBefore)
                {
                    db.UpdateOperator(uint.Parse(this.treeViewOperators.SelectedNode.Tag.ToString()), this.txtFirstname.Text, this.txtLastname.Text);
                }
            }
            else
            {
                txtFirstname.Text = firstnameBefore;
            }
        }

        private void txtLastname_Enter(object sender, EventArgs e)
        {
            this.lastnameBefore = this.txtLastname.Text;
        }

        private void txtLastname_Leave(object sender, EventArgs e)
        {
            if (txtLastname.Text != null && txtLastname.Text.Length > 0)
            {
                if (txtLastname.Text != lastnameBefore)
                {
                    db.UpdateOperator(uint.Parse(this.treeViewOperators.SelectedNode.Tag.ToString()), this.txtFirstname.Text, this.txtLastname.Text);
                }
            }
            else
            {
                txtLastname.Text = lastnameBefore;
            }
        }

        private void checkBoxGroup_CheckedChanged(object sender, EventArgs e)
        {
            uint id = uint.Parse(this.treeViewOperators.SelectedNode.Tag.ToString());
            db.UpdateOperatorGroup(id, 
                                        this.txtGroupname.Text,
                                        this.chkMediaAdd.Checked,
                                        this.chkMediaDelete.Checked,
                                        this.chkMediaMove.Checked, 
                                        this.chkAppointmentAdd.Checked,
                                        this.chkAppointmentDelete.Checked,
                                        this.chkAppointmentEdit.Checked,
                                        this.chkSystemEdit.Checked, 
                                        this.chkUserEdit.Checked, 
                                        this.chkDisplayEdit.Checked,
                                        this.chkFolderAdd.Checked,
                                        this.chkFolderMove.Checked,
                                        this.chkFolderDelete.Checked);
        }
        #endregion


        #region Automatic Generated Code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSTabOperatorAdmin));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.treeViewOperators = new System.Windows.Forms.TreeView();
            this.ctxMenuOperators = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnAddOperator = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemoveOperator = new System.Windows.Forms.ToolStripMenuItem();
            this.btnAddOperatorgroup = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemoveOperatorgroup = new System.Windows.Forms.ToolStripMenuItem();
            this.icons16 = new System.Windows.Forms.ImageList(this.components);
            this.panelOperatorDetails = new System.Windows.Forms.Panel();
            this.txteMail = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelCountAppointments = new System.Windows.Forms.Label();
            this.labelCountMediaobjects = new System.Windows.Forms.Label();
            this.labelLastOperationDate = new System.Windows.Forms.Label();
            this.labelCreationDate = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.txtLastname = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtFirstname = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.btnResetPassword = new System.Windows.Forms.Button();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.panelGroupRights = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.chkAppointmentDelete = new System.Windows.Forms.CheckBox();
            this.chkAppointmentEdit = new System.Windows.Forms.CheckBox();
            this.chkAppointmentAdd = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.chkMediaDelete = new System.Windows.Forms.CheckBox();
            this.chkMediaMove = new System.Windows.Forms.CheckBox();
            this.chkMediaAdd = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.chkFolderDelete = new System.Windows.Forms.CheckBox();
            this.chkFolderMove = new System.Windows.Forms.CheckBox();
            this.chkFolderAdd = new System.Windows.Forms.CheckBox();
            this.chkSystemEdit = new System.Windows.Forms.CheckBox();
            this.chkUserEdit = new System.Windows.Forms.CheckBox();
            this.chkDisplayEdit = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtGroupname = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.ctxMenuOperators.SuspendLayout();
            this.panelOperatorDetails.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelGroupRights.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer2
            // 
            this.splitContainer2.AccessibleDescription = null;
            this.splitContainer2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.BackgroundImage = null;
            this.splitContainer2.Font = null;
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.AccessibleDescription = null;
            this.splitContainer2.Panel1.AccessibleName = null;
            resources.ApplyResources(this.splitContainer2.Panel1, "splitContainer2.Panel1");
            this.splitContainer2.Panel1.BackgroundImage = null;
            this.splitContainer2.Panel1.Controls.Add(this.treeViewOperators);
            this.splitContainer2.Panel1.Font = null;
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.AccessibleDescription = null;
            this.splitContainer2.Panel2.AccessibleName = null;
            resources.ApplyResources(this.splitContainer2.Panel2, "splitContainer2.Panel2");
            this.splitContainer2.Panel2.BackgroundImage = null;
            this.splitContainer2.Panel2.Controls.Add(this.panelOperatorDetails);
            this.splitContainer2.Panel2.Controls.Add(this.panelGroupRights);
            this.splitContainer2.Panel2.Font = null;
            // 
            // treeViewOperators
            // 
            this.treeViewOperators.AccessibleDescription = null;
            this.treeViewOperators.AccessibleName = null;
            resources.ApplyResources(this.treeViewOperators, "treeViewOperators");
            this.treeViewOperators.BackgroundImage = null;
            this.treeViewOperators.ContextMenuStrip = this.ctxMenuOperators;
            this.treeViewOperators.Font = null;
            this.treeViewOperators.FullRowSelect = true;
            this.treeViewOperators.HideSelection = false;
            this.treeViewOperators.ImageList = this.icons16;
            this.treeViewOperators.LabelEdit = true;
            this.treeViewOperators.Name = "treeViewOperators";
            this.treeViewOperators.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewOperators.Nodes"))),
            ((System.Windows.Forms.TreeNode)(resources.GetObject("treeViewOperators.Nodes1")))});
            this.treeViewOperators.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.treeViewOperators_AfterLabelEdit);
            this.treeViewOperators.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeViewOperators_MouseDown);
            // 
            // ctxMenuOperators
            // 
            this.ctxMenuOperators.AccessibleDescription = null;
            this.ctxMenuOperators.AccessibleName = null;
            resources.ApplyResources(this.ctxMenuOperators, "ctxMenuOperators");
            this.ctxMenuOperators.BackgroundImage = null;
            this.ctxMenuOperators.Font = null;
            this.ctxMenuOperators.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddOperator,
            this.btnRemoveOperator,
            this.btnAddOperatorgroup,
            this.btnRemoveOperatorgroup});
            this.ctxMenuOperators.Name = "ctxMenuOperators";
            this.ctxMenuOperators.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenuOperators_Opening);
            // 
            // btnAddOperator
            // 
            this.btnAddOperator.AccessibleDescription = null;
            this.btnAddOperator.AccessibleName = null;
            resources.ApplyResources(this.btnAddOperator, "btnAddOperator");
            this.btnAddOperator.BackgroundImage = null;
            this.btnAddOperator.Image = global::priberel.Properties.Resources.user_add;
            this.btnAddOperator.Name = "btnAddOperator";
            this.btnAddOperator.ShortcutKeyDisplayString = null;
            this.btnAddOperator.Click += new System.EventHandler(this.btnAddOperator_Click);
            // 
            // btnRemoveOperator
            // 
            this.btnRemoveOperator.AccessibleDescription = null;
            this.btnRemoveOperator.AccessibleName = null;
            resources.ApplyResources(this.btnRemoveOperator, "btnRemoveOperator");
            this.btnRemoveOperator.BackgroundImage = null;
            this.btnRemoveOperator.Image = global::priberel.Properties.Resources.user_delete;
            this.btnRemoveOperator.Name = "btnRemoveOperator";
            this.btnRemoveOperator.ShortcutKeyDisplayString = null;
            this.btnRemoveOperator.Click += new System.EventHandler(this.btnRemoveOperator_Click);
            // 
            // btnAddOperatorgroup
            // 
            this.btnAddOperatorgroup.AccessibleDescription = null;
            this.btnAddOperatorgroup.AccessibleName = null;
            resources.ApplyResources(this.btnAddOperatorgroup, "btnAddOperatorgroup");
            this.btnAddOperatorgroup.BackgroundImage = null;
            this.btnAddOperatorgroup.Image = global::priberel.Properties.Resources.users3_add;
            this.btnAddOperatorgroup.Name = "btnAddOperatorgroup";
            this.btnAddOperatorgroup.ShortcutKeyDisplayString = null;
            this.btnAddOperatorgroup.Click += new System.EventHandler(this.btnAddOperatorgroup_Click);
            // 
            // btnRemoveOperatorgroup
            // 
            this.btnRemoveOperatorgroup.AccessibleDescription = null;
            this.btnRemoveOperatorgroup.AccessibleName = null;
            resources.ApplyResources(this.btnRemoveOperatorgroup, "btnRemoveOperatorgroup");
            this.btnRemoveOperatorgroup.BackgroundImage = null;
            this.btnRemoveOperatorgroup.Image = global::priberel.Properties.Resources.users3_delete;
            this.btnRemoveOperatorgroup.Name = "btnRemoveOperatorgroup";
            this.btnRemoveOperatorgroup.ShortcutKeyDisplayString = null;
            this.btnRemoveOperatorgroup.Click += new System.EventHandler(this.btnRemoveOperatorgroup_Click);
            // 
            // icons16
            // 
            this.icons16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icons16.ImageStream")));
            this.icons16.TransparentColor = System.Drawing.Color.Magenta;
            this.icons16.Images.SetKeyName(0, "");
            this.icons16.Images.SetKeyName(1, "");
            this.icons16.Images.SetKeyName(2, "users3.png");
            this.icons16.Images.SetKeyName(3, "user.png");
            // 
            // panelOperatorDetails
            // 
            this.panelOperatorDetails.AccessibleDescription = null;
            this.panelOperatorDetails.AccessibleName = null;
            resources.ApplyResources(this.panelOperatorDetails, "panelOperatorDetails");
            this.panelOperatorDetails.BackgroundImage = null;
            this.panelOperatorDetails.Controls.Add(this.txteMail);
            this.panelOperatorDetails.Controls.Add(this.label1);
            this.panelOperatorDetails.Controls.Add(this.groupBox1);
            this.panelOperatorDetails.Controls.Add(this.txtLastname);
            this.panelOperatorDetails.Controls.Add(this.label14);
            this.panelOperatorDetails.Controls.Add(this.txtFirstname);
            this.panelOperatorDetails.Controls.Add(this.label10);
            this.panelOperatorDetails.Controls.Add(this.btnResetPassword);
            this.panelOperatorDetails.Controls.Add(this.txtUsername);
            this.panelOperatorDetails.Controls.Add(this.label11);
            this.panelOperatorDetails.Controls.Add(this.label5);
            this.panelOperatorDetails.Font = null;
            this.panelOperatorDetails.Name = "panelOperatorDetails";
            // 
            // txteMail
            // 
            this.txteMail.AccessibleDescription = null;
            this.txteMail.AccessibleName = null;
            resources.ApplyResources(this.txteMail, "txteMail");
            this.txteMail.BackgroundImage = null;
            this.txteMail.Font = null;
            this.txteMail.Name = "txteMail";
            // 
            // label1
            // 
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.label1.Name = "label1";
            // 
            // groupBox1
            // 
            this.groupBox1.AccessibleDescription = null;
            this.groupBox1.AccessibleName = null;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.BackgroundImage = null;
            this.groupBox1.Controls.Add(this.labelCountAppointments);
            this.groupBox1.Controls.Add(this.labelCountMediaobjects);
            this.groupBox1.Controls.Add(this.labelLastOperationDate);
            this.groupBox1.Controls.Add(this.labelCreationDate);
            this.groupBox1.Controls.Add(this.label17);
            this.groupBox1.Controls.Add(this.label18);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Font = null;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // labelCountAppointments
            // 
            this.labelCountAppointments.AccessibleDescription = null;
            this.labelCountAppointments.AccessibleName = null;
            resources.ApplyResources(this.labelCountAppointments, "labelCountAppointments");
            this.labelCountAppointments.Font = null;
            this.labelCountAppointments.Name = "labelCountAppointments";
            // 
            // labelCountMediaobjects
            // 
            this.labelCountMediaobjects.AccessibleDescription = null;
            this.labelCountMediaobjects.AccessibleName = null;
            resources.ApplyResources(this.labelCountMediaobjects, "labelCountMediaobjects");
            this.labelCountMediaobjects.Font = null;
            this.labelCountMediaobjects.Name = "labelCountMediaobjects";
            // 
            // labelLastOperationDate
            // 
            this.labelLastOperationDate.AccessibleDescription = null;
            this.labelLastOperationDate.AccessibleName = null;
            resources.ApplyResources(this.labelLastOperationDate, "labelLastOperationDate");
            this.labelLastOperationDate.Font = null;
            this.labelLastOperationDate.Name = "labelLastOperationDate";
            // 
            // labelCreationDate
            // 
            this.labelCreationDate.AccessibleDescription = null;
            this.labelCreationDate.AccessibleName = null;
            resources.ApplyResources(this.labelCreationDate, "labelCreationDate");
            this.labelCreationDate.Font = null;
            this.labelCreationDate.Name = "labelCreationDate";
            // 
            // label17
            // 
            this.label17.AccessibleDescription = null;
            this.label17.AccessibleName = null;
            resources.ApplyResources(this.label17, "label17");
            this.label17.Font = null;
            this.label17.Name = "label17";
            // 
            // label18
            // 
            this.label18.AccessibleDescription = null;
            this.label18.AccessibleName = null;
            resources.ApplyResources(this.label18, "label18");
            this.label18.Font = null;
            this.label18.Name = "label18";
            // 
            // label16
            // 
            this.label16.AccessibleDescription = null;
            this.label16.AccessibleName = null;
            resources.ApplyResources(this.label16, "label16");
            this.label16.Font = null;
            this.label16.Name = "label16";
            // 
            // label15
            // 
            this.label15.AccessibleDescription = null;
            this.label15.AccessibleName = null;
            resources.ApplyResources(this.label15, "label15");
            this.label15.Font = null;
            this.label15.Name = "label15";
            // 
            // txtLastname
            // 
            this.txtLastname.AccessibleDescription = null;
            this.txtLastname.AccessibleName = null;
            resources.ApplyResources(this.txtLastname, "txtLastname");
            this.txtLastname.BackgroundImage = null;
            this.txtLastname.Font = null;
            this.txtLastname.Name = "txtLastname";
            this.txtLastname.Leave += new System.EventHandler(this.txtLastname_Leave);
            this.txtLastname.Enter += new System.EventHandler(this.txtLastname_Enter);
            // 
            // label14
            // 
            this.label14.AccessibleDescription = null;
            this.label14.AccessibleName = null;
            resources.ApplyResources(this.label14, "label14");
            this.label14.Font = null;
            this.label14.Name = "label14";
            // 
            // txtFirstname
            // 
            this.txtFirstname.AccessibleDescription = null;
            this.txtFirstname.AccessibleName = null;
            resources.ApplyResources(this.txtFirstname, "txtFirstname");
            this.txtFirstname.BackgroundImage = null;
            this.txtFirstname.Font = null;
            this.txtFirstname.Name = "txtFirstname";
            this.txtFirstname.Leave += new System.EventHandler(this.txtFirstname_Leave);
            this.txtFirstname.Enter += new System.EventHandler(this.txtFirstname_Enter);
            // 
            // label10
            // 
            this.label10.AccessibleDescription = null;
            this.label10.AccessibleName = null;
            resources.ApplyResources(this.label10, "label10");
            this.label10.Font = null;
            this.label10.Name = "label10";
            // 
            // btnResetPassword
            // 
            this.btnResetPassword.AccessibleDescription = null;
            this.btnResetPassword.AccessibleName = null;
            resources.ApplyResources(this.btnResetPassword, "btnResetPassword");
            this.btnResetPassword.BackgroundImage = null;
            this.btnResetPassword.Font = null;
            this.btnResetPassword.Name = "btnResetPassword";
            this.btnResetPassword.UseVisualStyleBackColor = true;
            this.btnResetPassword.Click += new System.EventHandler(this.btnResetPassword_Click);
            // 
            // txtUsername
            // 
            this.txtUsername.AccessibleDescription = null;
            this.txtUsername.AccessibleName = null;
            resources.ApplyResources(this.txtUsername, "txtUsername");
            this.txtUsername.BackgroundImage = null;
            this.txtUsername.Font = null;
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Leave += new System.EventHandler(this.txtUsername_Leave);
            this.txtUsername.Enter += new System.EventHandler(this.txtUsername_Enter);
            // 
            // label11
            // 
            this.label11.AccessibleDescription = null;
            this.label11.AccessibleName = null;
            resources.ApplyResources(this.label11, "label11");
            this.label11.Font = null;
            this.label11.Name = "label11";
            // 
            // label5
            // 
            this.label5.AccessibleDescription = null;
            this.label5.AccessibleName = null;
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // panelGroupRights
            // 
            this.panelGroupRights.AccessibleDescription = null;
            this.panelGroupRights.AccessibleName = null;
            resources.ApplyResources(this.panelGroupRights, "panelGroupRights");
            this.panelGroupRights.BackgroundImage = null;
            this.panelGroupRights.Controls.Add(this.groupBox4);
            this.panelGroupRights.Controls.Add(this.groupBox3);
            this.panelGroupRights.Controls.Add(this.groupBox2);
            this.panelGroupRights.Controls.Add(this.chkSystemEdit);
            this.panelGroupRights.Controls.Add(this.chkUserEdit);
            this.panelGroupRights.Controls.Add(this.chkDisplayEdit);
            this.panelGroupRights.Controls.Add(this.label9);
            this.panelGroupRights.Controls.Add(this.txtGroupname);
            this.panelGroupRights.Controls.Add(this.label6);
            this.panelGroupRights.Controls.Add(this.label3);
            this.panelGroupRights.Font = null;
            this.panelGroupRights.Name = "panelGroupRights";
            // 
            // groupBox4
            // 
            this.groupBox4.AccessibleDescription = null;
            this.groupBox4.AccessibleName = null;
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.BackgroundImage = null;
            this.groupBox4.Controls.Add(this.chkAppointmentDelete);
            this.groupBox4.Controls.Add(this.chkAppointmentEdit);
            this.groupBox4.Controls.Add(this.chkAppointmentAdd);
            this.groupBox4.Font = null;
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // chkAppointmentDelete
            // 
            this.chkAppointmentDelete.AccessibleDescription = null;
            this.chkAppointmentDelete.AccessibleName = null;
            resources.ApplyResources(this.chkAppointmentDelete, "chkAppointmentDelete");
            this.chkAppointmentDelete.BackgroundImage = null;
            this.chkAppointmentDelete.Font = null;
            this.chkAppointmentDelete.Name = "chkAppointmentDelete";
            this.chkAppointmentDelete.UseVisualStyleBackColor = true;
            this.chkAppointmentDelete.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // chkAppointmentEdit
            // 
            this.chkAppointmentEdit.AccessibleDescription = null;
            this.chkAppointmentEdit.AccessibleName = null;
            resources.ApplyResources(this.chkAppointmentEdit, "chkAppointmentEdit");
            this.chkAppointmentEdit.BackgroundImage = null;
            this.chkAppointmentEdit.Font = null;
            this.chkAppointmentEdit.Name = "chkAppointmentEdit";
            this.chkAppointmentEdit.UseVisualStyleBackColor = true;
            this.chkAppointmentEdit.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // chkAppointmentAdd
            // 
            this.chkAppointmentAdd.AccessibleDescription = null;
            this.chkAppointmentAdd.AccessibleName = null;
            resources.ApplyResources(this.chkAppointmentAdd, "chkAppointmentAdd");
            this.chkAppointmentAdd.BackgroundImage = null;
            this.chkAppointmentAdd.Font = null;
            this.chkAppointmentAdd.Name = "chkAppointmentAdd";
            this.chkAppointmentAdd.UseVisualStyleBackColor = true;
            this.chkAppointmentAdd.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // groupBox3
            // 
            this.groupBox3.AccessibleDescription = null;
            this.groupBox3.AccessibleName = null;
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.BackgroundImage = null;
            this.groupBox3.Controls.Add(this.chkMediaDelete);
            this.groupBox3.Controls.Add(this.chkMediaMove);
            this.groupBox3.Controls.Add(this.chkMediaAdd);
            this.groupBox3.Font = null;
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // chkMediaDelete
            // 
            this.chkMediaDelete.AccessibleDescription = null;
            this.chkMediaDelete.AccessibleName = null;
            resources.ApplyResources(this.chkMediaDelete, "chkMediaDelete");
            this.chkMediaDelete.BackgroundImage = null;
            this.chkMediaDelete.Font = null;
            this.chkMediaDelete.Name = "chkMediaDelete";
            this.chkMediaDelete.UseVisualStyleBackColor = true;
            this.chkMediaDelete.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // chkMediaMove
            // 
            this.chkMediaMove.AccessibleDescription = null;
            this.chkMediaMove.AccessibleName = null;
            resources.ApplyResources(this.chkMediaMove, "chkMediaMove");
            this.chkMediaMove.BackgroundImage = null;
            this.chkMediaMove.Font = null;
            this.chkMediaMove.Name = "chkMediaMove";
            this.chkMediaMove.UseVisualStyleBackColor = true;
            this.chkMediaMove.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // chkMediaAdd
            // 
            this.chkMediaAdd.AccessibleDescription = null;
            this.chkMediaAdd.AccessibleName = null;
            resources.ApplyResources(this.chkMediaAdd, "chkMediaAdd");
            this.chkMediaAdd.BackgroundImage = null;
            this.chkMediaAdd.Font = null;
            this.chkMediaAdd.Name = "chkMediaAdd";
            this.chkMediaAdd.UseVisualStyleBackColor = true;
            this.chkMediaAdd.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.AccessibleDescription = null;
            this.groupBox2.AccessibleName = null;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.BackgroundImage = null;
            this.groupBox2.Controls.Add(this.chkFolderDelete);
            this.groupBox2.Controls.Add(this.chkFolderMove);
            this.groupBox2.Controls.Add(this.chkFolderAdd);
            this.groupBox2.Font = null;
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // chkFolderDelete
            // 
            this.chkFolderDelete.AccessibleDescription = null;
            this.chkFolderDelete.AccessibleName = null;
            resources.ApplyResources(this.chkFolderDelete, "chkFolderDelete");
            this.chkFolderDelete.BackgroundImage = null;
            this.chkFolderDelete.Font = null;
            this.chkFolderDelete.Name = "chkFolderDelete";
            this.chkFolderDelete.UseVisualStyleBackColor = true;
            this.chkFolderDelete.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // chkFolderMove
            // 
            this.chkFolderMove.AccessibleDescription = null;
            this.chkFolderMove.AccessibleName = null;
            resources.ApplyResources(this.chkFolderMove, "chkFolderMove");
            this.chkFolderMove.BackgroundImage = null;
            this.chkFolderMove.Font = null;
            this.chkFolderMove.Name = "chkFolderMove";
            this.chkFolderMove.UseVisualStyleBackColor = true;
            this.chkFolderMove.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // chkFolderAdd
            // 
            this.chkFolderAdd.AccessibleDescription = null;
            this.chkFolderAdd.AccessibleName = null;
            resources.ApplyResources(this.chkFolderAdd, "chkFolderAdd");
            this.chkFolderAdd.BackgroundImage = null;
            this.chkFolderAdd.Font = null;
            this.chkFolderAdd.Name = "chkFolderAdd";
            this.chkFolderAdd.UseVisualStyleBackColor = true;
            this.chkFolderAdd.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // chkSystemEdit
            // 
            this.chkSystemEdit.AccessibleDescription = null;
            this.chkSystemEdit.AccessibleName = null;
            resources.ApplyResources(this.chkSystemEdit, "chkSystemEdit");
            this.chkSystemEdit.BackgroundImage = null;
            this.chkSystemEdit.Font = null;
            this.chkSystemEdit.Name = "chkSystemEdit";
            this.chkSystemEdit.UseVisualStyleBackColor = true;
            this.chkSystemEdit.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // chkUserEdit
            // 
            this.chkUserEdit.AccessibleDescription = null;
            this.chkUserEdit.AccessibleName = null;
            resources.ApplyResources(this.chkUserEdit, "chkUserEdit");
            this.chkUserEdit.BackgroundImage = null;
            this.chkUserEdit.Font = null;
            this.chkUserEdit.Name = "chkUserEdit";
            this.chkUserEdit.UseVisualStyleBackColor = true;
            this.chkUserEdit.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // chkDisplayEdit
            // 
            this.chkDisplayEdit.AccessibleDescription = null;
            this.chkDisplayEdit.AccessibleName = null;
            resources.ApplyResources(this.chkDisplayEdit, "chkDisplayEdit");
            this.chkDisplayEdit.BackgroundImage = null;
            this.chkDisplayEdit.Font = null;
            this.chkDisplayEdit.Name = "chkDisplayEdit";
            this.chkDisplayEdit.UseVisualStyleBackColor = true;
            this.chkDisplayEdit.CheckedChanged += new System.EventHandler(this.checkBoxGroup_CheckedChanged);
            // 
            // label9
            // 
            this.label9.AccessibleDescription = null;
            this.label9.AccessibleName = null;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Font = null;
            this.label9.Name = "label9";
            // 
            // txtGroupname
            // 
            this.txtGroupname.AccessibleDescription = null;
            this.txtGroupname.AccessibleName = null;
            resources.ApplyResources(this.txtGroupname, "txtGroupname");
            this.txtGroupname.BackgroundImage = null;
            this.txtGroupname.Font = null;
            this.txtGroupname.Name = "txtGroupname";
            this.txtGroupname.Leave += new System.EventHandler(this.txtGroupname_Leave);
            this.txtGroupname.Enter += new System.EventHandler(this.txtGroupname_Enter);
            // 
            // label6
            // 
            this.label6.AccessibleDescription = null;
            this.label6.AccessibleName = null;
            resources.ApplyResources(this.label6, "label6");
            this.label6.Font = null;
            this.label6.Name = "label6";
            // 
            // label3
            // 
            this.label3.AccessibleDescription = null;
            this.label3.AccessibleName = null;
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // DSTabOperatorAdmin
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.splitContainer2);
            this.Name = "DSTabOperatorAdmin";
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.ctxMenuOperators.ResumeLayout(false);
            this.panelOperatorDetails.ResumeLayout(false);
            this.panelOperatorDetails.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelGroupRights.ResumeLayout(false);
            this.panelGroupRights.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TreeView treeViewOperators;
        private System.Windows.Forms.Panel panelOperatorDetails;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label labelCountAppointments;
        private System.Windows.Forms.Label labelCountMediaobjects;
        private System.Windows.Forms.Label labelLastOperationDate;
        private System.Windows.Forms.Label labelCreationDate;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtLastname;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtFirstname;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button btnResetPassword;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panelGroupRights;
        private System.Windows.Forms.CheckBox chkSystemEdit;
        private System.Windows.Forms.CheckBox chkUserEdit;
        private System.Windows.Forms.CheckBox chkDisplayEdit;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtGroupname;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ContextMenuStrip ctxMenuOperators;
        private System.Windows.Forms.ToolStripMenuItem btnAddOperator;
        private System.Windows.Forms.ToolStripMenuItem btnRemoveOperator;
        private System.Windows.Forms.ToolStripMenuItem btnAddOperatorgroup;
        private System.Windows.Forms.ToolStripMenuItem btnRemoveOperatorgroup;
        public System.Windows.Forms.ImageList icons16;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkFolderDelete;
        private System.Windows.Forms.CheckBox chkFolderMove;
        private System.Windows.Forms.CheckBox chkFolderAdd;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox chkAppointmentDelete;
        private System.Windows.Forms.CheckBox chkAppointmentEdit;
        private System.Windows.Forms.CheckBox chkAppointmentAdd;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox chkMediaDelete;
        private System.Windows.Forms.CheckBox chkMediaMove;
        private System.Windows.Forms.CheckBox chkMediaAdd;
        private System.Windows.Forms.TextBox txteMail;
        private System.Windows.Forms.Label label1;

        #endregion
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;
using SharedLibrary.Components;
using priberel.AppCode;

namespace priberel.Forms
{
    /// <summary>
    /// Lists the connections of the running project with their address and state. The list is
    /// refreshed every 2 s while the view is visible.
    /// </summary>
    public class ConnectionViewControl : BaseViewControl
    {
        private Panel panelBack;
        private Button btnBack;
        private ListView listViewConnections;
        private ColumnHeader columnName;
        private ColumnHeader columnType;
        private ColumnHeader columnAddress;
        private ColumnHeader columnState;
        private Timer refreshTimer = new Timer();

        public ConnectionViewControl()
        {
            this.panelBack = new Panel();
            this.btnBack = new Button();
            this.listViewConnections = new ListView();
            this.columnName = new ColumnHeader();
            this.columnType = new ColumnHeader();
            this.columnAddress = new ColumnHeader();
            this.columnState = new ColumnHeader();
            this.panelBack.SuspendLayout();
            this.SuspendLayout();

            this.btnBack.Location = new Point(8, 6);
            this.btnBack.Size = new Size(90, 28);
            this.btnBack.Text = "Back";
            this.btnBack.ForeColor = Color.Black;
            this.btnBack.Name = "btnBack";
            this.btnBack.Click += new EventHandler(btnBack_Click);

            this.panelBack.Controls.Add(this.btnBack);
            this.panelBack.Dock = DockStyle.Bottom;
            this.panelBack.Height = 40;
            this.panelBack.Name = "panelBack";

            this.columnName.Text = "Name";
            this.columnName.Width = 180;
            this.columnType.Text = "Type";
            this.columnType.Width = 140;
            this.columnAddress.Text = "Address";
            this.columnAddress.Width = 160;
            this.columnState.Text = "State";
            this.columnState.Width = 160;

            this.listViewConnections.Columns.AddRange(new ColumnHeader[] { this.columnName, this.columnType, this.columnAddress, this.columnState });
            this.listViewConnections.Dock = DockStyle.Fill;
            this.listViewConnections.FullRowSelect = true;
            this.listViewConnections.View = View.Details;
            this.listViewConnections.Name = "listViewConnections";

            this.Controls.Add(this.listViewConnections);
            this.Controls.Add(this.panelBack);
            this.Controls.SetChildIndex(this.listViewConnections, 0);
            this.BackColor = Color.FromArgb(57, 63, 77);
            this.ForeColor = Color.White;
            this.Icon = global::priberel.Properties.Resources.workstation_network;
            this.Name = "ConnectionViewControl";
            this.VisibleChanged += new EventHandler(ConnectionViewControl_VisibleChanged);
            this.panelBack.ResumeLayout(false);
            this.ResumeLayout(false);

            Title = RM.GetString("CONNECTIONS");

            refreshTimer.Interval = 2000;
            refreshTimer.Tick += new EventHandler(refreshTimer_Tick);

            UpdateConnections();
        }

        private void ConnectionViewControl_VisibleChanged(object sender, EventArgs e)
        {
            refreshTimer.Enabled = this.Visible;
            if (this.Visible)
            {
                UpdateConnections();
            }
        }

        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            UpdateConnections();
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Rebuilds the list from the controllers of the running project; empty when no project runs.
        /// </summary>
        private void UpdateConnections()
        {
            listViewConnections.BeginUpdate();
            listViewConnections.Items.Clear();

            try
            {
                ViewerProject project = Program.CurrentProject;
                if (project != null && project.Controllers != null)
                {
                    foreach (ConnectionController controller in project.Controllers.ToArray())
                    {
                        string address;
                        if (controller.COMPortName != null && controller.COMPortName != "" && (controller.IP == null || controller.IP == ""))
                        {
                            address = controller.COMPortName;
                        }
                        else
                        {
                            address = controller.IP + ":" + controller.Port;
                        }

                        ListViewItem item = new ListViewItem(controller.Name);
                        item.SubItems.Add(controller.DeviceType.ToString());
                        item.SubItems.Add(address);
                        item.SubItems.Add(controller.ConnectionText);
                        listViewConnections.Items.Add(item);
                    }
                }
            }
            catch (Exception)
            {
            }

            listViewConnections.EndUpdate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                refreshTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

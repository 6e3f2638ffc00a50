using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Picks one of the given variable names and the value to give it.
    /// </summary>
    public class NewVariableValue : Form
    {
        private Label labelName;
        private Label labelValue;
        private ComboBox comboVariables;
        private TextBox txtValue;
        private Button btnOK;
        private Button btnCancel;

        public NewVariableValue(List<string> variableNames)
        {
            InitializeComponent();
            if (variableNames != null)
            {
                foreach (string name in variableNames)
                    comboVariables.Items.Add(name);
            }
            if (comboVariables.Items.Count > 0)
                comboVariables.SelectedIndex = 0;
            btnOK.Enabled = comboVariables.SelectedIndex >= 0;
        }

        public string VariableName
        {
            get { return comboVariables.SelectedItem == null ? "" : comboVariables.SelectedItem.ToString(); }
        }

        public string VariableValue
        {
            get { return txtValue.Text; }
        }

        private void comboVariables_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnOK.Enabled = comboVariables.SelectedIndex >= 0;
        }

        private void InitializeComponent()
        {
            this.labelName = new Label();
            this.labelValue = new Label();
            this.comboVariables = new ComboBox();
            this.txtValue = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labelName
            // 
            this.labelName.Location = new Point(12, 15);
            this.labelName.Size = new Size(80, 20);
            this.labelName.Text = "Variable";
            this.labelName.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // comboVariables
            // 
            this.comboVariables.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboVariables.Location = new Point(98, 15);
            this.comboVariables.Size = new Size(250, 21);
            this.comboVariables.TabIndex = 0;
            this.comboVariables.SelectedIndexChanged += new EventHandler(this.comboVariables_SelectedIndexChanged);
            // 
            // labelValue
            // 
            this.labelValue.Location = new Point(12, 45);
            this.labelValue.Size = new Size(80, 20);
            this.labelValue.Text = "New value";
            this.labelValue.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // txtValue
            // 
            this.txtValue.Location = new Point(98, 45);
            this.txtValue.Size = new Size(250, 20);
            this.txtValue.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(192, 80);
            this.btnOK.Size = new Size(75, 25);
            this.btnOK.Text = "OK";
            this.btnOK.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(273, 80);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 3;
            // 
            // NewVariableValue
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(360, 117);
            this.Controls.Add(this.labelName);
            this.Controls.Add(this.comboVariables);
            this.Controls.Add(this.labelValue);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewVariableValue";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Change variable";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

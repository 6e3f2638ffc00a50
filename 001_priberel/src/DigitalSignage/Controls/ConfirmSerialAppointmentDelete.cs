using System;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Asks what to delete (or, through ConfirmSerialAppointmentMove, to move) when the appointment
    /// belongs to a series: Yes for the whole series, No for only this appointment, Cancel for nothing.
    /// </summary>
    public class ConfirmSerialAppointmentDelete : Form
    {
        private Label labelQuestion;
        private Button btnSeries;
        private Button btnSingle;
        private Button btnCancel;

        public ConfirmSerialAppointmentDelete()
            : this("Delete")
        {
        }

        protected ConfirmSerialAppointmentDelete(string action)
        {
            InitializeComponent(action);
        }

        private void InitializeComponent(string action)
        {
            this.labelQuestion = new Label();
            this.btnSeries = new Button();
            this.btnSingle = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // labelQuestion
            // 
            this.labelQuestion.Location = new Point(12, 12);
            this.labelQuestion.Size = new Size(366, 48);
            this.labelQuestion.Text = "This appointment is part of a series.\r\n" + action + " the whole series or only this appointment?";
            // 
            // btnSeries
            // 
            this.btnSeries.DialogResult = DialogResult.Yes;
            this.btnSeries.Location = new Point(12, 70);
            this.btnSeries.Size = new Size(118, 25);
            this.btnSeries.Text = "Whole series";
            this.btnSeries.TabIndex = 0;
            // 
            // btnSingle
            // 
            this.btnSingle.DialogResult = DialogResult.No;
            this.btnSingle.Location = new Point(136, 70);
            this.btnSingle.Size = new Size(118, 25);
            this.btnSingle.Text = "Only this one";
            this.btnSingle.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(260, 70);
            this.btnCancel.Size = new Size(118, 25);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TabIndex = 2;
            // 
            // form
            // 
            this.AcceptButton = this.btnSeries;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(390, 107);
            this.Controls.Add(this.labelQuestion);
            this.Controls.Add(this.btnSeries);
            this.Controls.Add(this.btnSingle);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = GetType().Name;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = action + " appointment";
            this.ResumeLayout(false);
        }
    }
}

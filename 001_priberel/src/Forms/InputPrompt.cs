/*
 * Modal text prompt: it fills the label and text box from its arguments, and GetInput shows it
 * over Program.CurrentScreen. GetInput returns the typed text only when the OK button closed the
 * dialog; otherwise it returns the default.
 */
using System;

namespace priberel.Forms
{
	public partial class InputPrompt : System.Windows.Forms.Form
	{
		public string value;

		public InputPrompt(string label, string default_input)
		{
			InitializeComponent();
			this.label1.Text = label;
			this.input.Text = default_input;
		}

		public static string GetInput(string label, string default_input)
		{
			// Any other way of closing, such as the title bar's close box, gives a result other
			// than OK, so the default comes back; the using block disposes the form either way.
			using (InputPrompt InputPrompt = new InputPrompt(label, default_input))
				if (InputPrompt.ShowDialog(Program.CurrentScreen) == System.Windows.Forms.DialogResult.OK)
					return InputPrompt.value;
			return default_input;			
		}

		private void button_ok_Click(object sender, EventArgs e)
		{
			value = this.input.Text;
			// Setting DialogResult on a modal form ends ShowDialog, and GetInput then reads value.
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
		}

		#region BCG Framework

		private void OnExecuteCommand(object sender, BCGSoft.Controls.Shared.ExecuteCommandEventArgs e)
		{
			// Only the command whose ID matches CustomizeButtonID is handled; any other command is
			// ignored.
			if (e.CommandID == commandBarManager1.CustomizeButtonID)	// default management
			{
				commandBarManager1.ShowCustomizeDialog();	// default implementation
				return;
			}
		} //  OnExecuteCommand

		private void OnUpdateCmdUIHandler(object sender, BCGSoft.ControlBars.UpdateCmdUIEventArgs e)
		{

		} // OnUpdateCmdUIHandler

		#endregion

		#region Event Handlers

		private void OnLoadForm(object sender, EventArgs e)
		{

		} // OnLoadForm

		private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{

		} // OnFormClosing

		#endregion
	}
}

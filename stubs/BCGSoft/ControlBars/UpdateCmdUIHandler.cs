// Stand-in for the BCGSoft control library: handler that updates the state of a command's items (not the vendor's code).
namespace BCGSoft.ControlBars
{
	public delegate void UpdateCmdUIHandler(object sender, UpdateCmdUIEventArgs e);
}

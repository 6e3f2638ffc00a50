// Stand-in for the BCGSoft control library: handler of a command run from a command bar (not the vendor's code).
namespace BCGSoft.Controls.Shared
{
	public delegate void ExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e);
}

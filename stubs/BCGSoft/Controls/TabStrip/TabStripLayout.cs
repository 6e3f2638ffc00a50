// Stand-in for the BCGSoft control library: how a tab control lays out its tab strip (not the vendor's code).
namespace BCGSoft.Controls.TabStrip
{
	public enum TabStripLayout
	{
		ControlPanel = 0
	}
}

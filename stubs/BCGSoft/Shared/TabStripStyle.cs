// Stand-in for the BCGSoft control library: look of a tab strip (not the vendor's code).
namespace BCGSoft.Shared
{
	public enum TabStripStyle
	{
		OutlookLike = 8
	}
}

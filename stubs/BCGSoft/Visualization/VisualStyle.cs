// Stand-in for the BCGSoft control library: visual styles a control can be drawn in (not the vendor's code).
using System;

namespace BCGSoft.Visualization
{
	[Flags]
	public enum VisualStyle
	{
		Way2000 = 0,
		Office2003 = 1,
		VS2005 = 2,
		Explorer = 4,
		WindowsXP = 8
	}
}

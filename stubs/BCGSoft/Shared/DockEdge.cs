// Stand-in for the BCGSoft control library: edges of a form where command bars may dock (not the vendor's code).
using System;

namespace BCGSoft.Shared
{
	[Flags]
	public enum DockEdge
	{
		Left = 1,
		Top = 2,
		Right = 4,
		Bottom = 8,
		Custom = 16
	}
}

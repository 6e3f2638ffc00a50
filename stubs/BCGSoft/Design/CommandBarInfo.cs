// Stand-in for the BCGSoft control library: where a command bar is placed on its form (not the vendor's code).
using BCGSoft.Shared;

namespace BCGSoft.Design.Shared
{
	public class CommandBarInfo
	{
		private bool mFloating;
		private int mRow;
		private DockEdge mEdge;

		public CommandBarInfo(bool floating, int row, DockEdge edge)
		{
			mFloating = floating;
			mRow = row;
			mEdge = edge;
		}

		public bool Floating
		{
			get { return mFloating; }
		}

		public int Row
		{
			get { return mRow; }
		}

		public DockEdge Edge
		{
			get { return mEdge; }
		}
	}
}

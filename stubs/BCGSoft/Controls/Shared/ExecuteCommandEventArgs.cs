// Stand-in for the BCGSoft control library: names the command a command bar item ran (not the vendor's code).
using System;

namespace BCGSoft.Controls.Shared
{
	public class ExecuteCommandEventArgs : EventArgs
	{
		private int mCommandID;

		public ExecuteCommandEventArgs(int commandID)
		{
			mCommandID = commandID;
		}

		public int CommandID
		{
			get { return mCommandID; }
		}
	}
}

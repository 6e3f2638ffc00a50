// Stand-in for the BCGSoft control library: lets a handler set the state of one command's items
// before they are shown (not the vendor's code).
using System;

namespace BCGSoft.ControlBars
{
	public class UpdateCmdUIEventArgs : EventArgs
	{
		private int mCommandID;
		private bool mEnabled;
		private bool mChecked;

		public UpdateCmdUIEventArgs(int commandID, bool enabled, bool isChecked)
		{
			mCommandID = commandID;
			mEnabled = enabled;
			mChecked = isChecked;
		}

		public int CommandID
		{
			get { return mCommandID; }
		}

		public bool Enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public bool Checked
		{
			get { return mChecked; }
			set { mChecked = value; }
		}
	}
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using priberel.AppCode;
using priberel.Controls;
using SharedLibrary.Code;
namespace priberel.EIB
{
	/// <summary>
	/// The last known value of one group address ("main/middle/sub") with the screen controls
	/// linked to it. Type is the value size as the protocols count it: 2 one bit, 3 one byte,
	/// 4 two bytes, 5 text.
	/// </summary>
	public class EIBGroupAddress
	{
		public string Address;
		public int Type;
		public string Value;
		public long LastWriteTime;
		public List<IxvaraControl> LinkedObjects = new List<IxvaraControl>();
		/// <summary>
		/// Shows Value on every linked control; it must run on the UI thread, so the protocols
		/// pass it to BeginInvoke of the screen.
		/// </summary>
		public MethodInvoker UpdateLinkedObjectsDelegate;
		public EIBGroupAddress(int _Type, string _Address, string _Value)
		{
			this.Type = _Type;
			this.Address = _Address;
			this.Value = _Value;
			this.LastWriteTime = DateTime.Now.Ticks;
			this.UpdateLinkedObjectsDelegate = new MethodInvoker(this.UpdateLinkedObjects);
		}
		/// <summary>
		/// Indicators go on for any value other than 0; every other control takes the value as a
		/// status, as a status command reading this address would set it. The unit some
		/// translators append is cut off first.
		/// </summary>
		private void UpdateLinkedObjects()
		{
			string status = (this.Value == null) ? "" : this.Value.Trim();
			int space = status.IndexOf(' ');
			if (this.Type != 5 && space > 0)
			{
				status = status.Substring(0, space);
			}
			for (int i = 0; i < this.LinkedObjects.Count; i++)
			{
				IxvaraControl control = this.LinkedObjects[i];
				try
				{
					if (control is IIndicator)
					{
						((IIndicator)control).StateIsOn = !status.Equals("0");
					}
					else
					{
						new CommandExecutor(new List<IxvaraCommand>(), control, new List<CommandTrigger>()).SetStatus(status);
					}
				}
				catch (Exception ex)
				{
					Program.WriteLog("Error in EIBGroupAddress.UpdateLinkedObjects for " + this.Address + ": " + ex.Message);
				}
			}
		}
	}
}

/*
 * Announces this device on a multicast group and forwards messages from the group to the UI. The
 * base class does the socket work. This subclass builds the alive message from the device name,
 * the local address and a fixed field, and resends it every 10 s while connected. It posts each
 * received message to the current form with BeginInvoke. Connect starts Main on a below-normal
 * thread when multicast is enabled, and Disconnect announces a manual leave before closing.
 */
using System.Net.Sockets;
using System;
using System.Threading;
using System.Windows.Forms;

namespace priberel.Helper
{
	public class MulticastClient : SharedLibrary.Network.Multicast
	{
		public MulticastClient(string ip, int port)
			: base (ip, port, false)
		{
			// The group is joined on the interface of the address the alive message announces.
			System.Net.IPAddress address;
			// If LocalIPAddress does not parse, localAddress keeps the base class's value.
			if (System.Net.IPAddress.TryParse(Program.LocalIPAddress, out address))
				this.localAddress = address;
		}

		protected override void RegenerateAliveMessage()
		{
			SharedLibrary.Network.NetworkMessage networkMessage = 
				new SharedLibrary.Network.NetworkMessage(new System.Collections.Generic.List<string> { Program.MySettings.DeviceName, 
																										Program.LocalIPAddress, 
																										"6" }, 
					SharedLibrary.Network.NetworkMessageFlag.MYALIVE_ANSWER_DEVICE);

			// The encoded bytes are kept in aliveMessageBytes for the alive sends.
			this.aliveMessageBytes = networkMessage.GetBytes();

			networkMessage = null;
		}

		protected override void AliveSendMethod()
		{
			while (this.Connected)
			{
				this.SendAliveMessage();
				Thread.Sleep(10000);
			}
		}

		protected override void HandleMessage(string msgString)
		{
			try
			{
				Form f = null;
				// The current screen is preferred over the project view; with neither, the message
				// is dropped, and any failure posting to the form is ignored.
				if (Program.CurrentScreen != null)
					f = Program.CurrentScreen;
				else
					f = Program.ProjectView;

				if (f == null)
					return;

				f.BeginInvoke(Program.MulticastMessageDelegate, new SharedLibrary.Network.NetworkMessage(msgString));
			}
			catch { }
		}

		protected override void Error()
		{
			base.Error();
			// Each error is followed by a 5 s pause on the calling thread.
			Thread.Sleep(5000);
		}

		public override void Main()
		{
			// Runs the base loop only when the wireless watchdog is off or the wireless link is
			// up; otherwise it goes straight to Error.
			if (!Program.WirelessWatchdogStatus || Program.WirelessStatus)
				base.Main();
			else
				this.Error();
		}

		public void Connect()
		{
			Program.MulticastDevices.Clear();

			if (Program.MySettings.MulticastEnabled)
			{
				try
				{
					this.multicastThread = new Thread(this.Main);
					this.multicastThread.Priority = ThreadPriority.BelowNormal;
					this.multicastThread.Start();
				}
				catch (Exception)
				{
					System.Windows.Forms.MessageBox.Show(SharedLibrary.Components.RM.GetString("MULTICAST_ERROR"));
				}
			}
			else
			{
				// With multicast disabled, Connect still sends the leave message and closes.
				this.Disconnect();
			}
		}

		public void Disconnect()
		{
			SharedLibrary.Network.NetworkMessage networkMessage = 
				new SharedLibrary.Network.NetworkMessage(new System.Collections.Generic.List<string> { Program.MySettings.DeviceName },
					SharedLibrary.Network.NetworkMessageFlag.MANUAL); //MANUAL DISCONNECT

			// The leave message goes out before Close, while the socket is still open.
			base.Send(networkMessage.GetBytes());
			networkMessage = null;

			this.Close();
			this.multicastThread = null;

			Program.MulticastDevices.Clear();
		}
	}
}

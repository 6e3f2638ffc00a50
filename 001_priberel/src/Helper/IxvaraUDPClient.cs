/*
 * Connects the app to one networked device over UDP by pairing a device protocol object with a
 * pair of sockets. The constructor picks the protocol from the device type, copies controller
 * settings into it and links it back to this connection. In some cases Main opens a connected
 * transmitter and a bound receiver, then polls both without end. For the five protocols that
 * handle their own transport, or when no address is set, Main only initializes the protocol. Send
 * wraps outgoing bytes through the protocol, and Close shuts the protocol down and releases both
 * sockets.
 */
using System.Threading;
using System.Text;
using System.Net;
using System;
using System.Net.Sockets;
using SharedLibrary.Devices;
using priberel.DeviceProtocols;
using System.Diagnostics;

namespace priberel.Helper
{
    internal class IxvaraUDPClient : priberel.AppCode.DeviceConnection
    {
        /// <summary>
        /// Connected to the device's Port plus remotePortOffset, and Send writes only through this
        /// socket; it stays null until Main opens it, and for the five protocols that get no
        /// sockets.
        /// </summary>
        private Socket transmitter = null;
        /// <summary>
        /// Bound to the local listening port; Receive reads it together with the transmitter.
        /// </summary>
        private Socket receiver = null;

		/// <summary>
		/// Added to Port to give the receiver's bind port, unless useLocalEndPoint makes the
		/// receiver reuse the transmitter's local endpoint instead.
		/// </summary>
		private int localPortOffset;
		private int remotePortOffset;
		private bool useLocalEndPoint;

		public IxvaraUDPClient(priberel.AppCode.ConnectionController controller, DeviceProtocolType protocolType, string ip, int port, int remotePortOffset, int localPortOffset, bool useLocalEndPoint)
        {
			this.remotePortOffset = remotePortOffset;
			this.localPortOffset = localPortOffset;
			this.IP = ip;
            this.Port = port;
			this.Controller = controller;
			this.useLocalEndPoint = useLocalEndPoint;

			// Each device type gets its own protocol object, and several copy settings from the
			// controller before use. Any type not listed falls back to the raw protocol, and the
			// LAN types from ScMasterLan2 through SCLanSwitchIn share one protocol class.
			switch (protocolType)
			{
				case DeviceProtocolType.ScMaster16:
					this.DeviceProtocol = new DeviceProtocolSCMaster16(); break;
				case DeviceProtocolType.ScMaster4:
					this.DeviceProtocol = new DeviceProtocolSCMaster4(); break;
				case DeviceProtocolType.ScMasterLite:
					this.DeviceProtocol = new DeviceProtocolSCMasterLite(); break;
				case DeviceProtocolType.Web:
					this.DeviceProtocol = new DeviceProtocolWebResource(); break;
				case DeviceProtocolType.WingsPlatinum:
					this.DeviceProtocol = new DeviceProtocolWingsPlatinum(); break;
				case DeviceProtocolType.EIB:
					this.DeviceProtocol = new DeviceProtocolSiemensN146();
					((DeviceProtocolSiemensN146)this.DeviceProtocol).SenderAddress = controller.EIBSenderAddress;
					break;
				case DeviceProtocolType.EIB_Simple:
					this.DeviceProtocol = new DeviceProtocolSiemensN148();
					((DeviceProtocolSiemensN148)this.DeviceProtocol).SenderAddress = controller.EIBSenderAddress;
					break;
				case DeviceProtocolType.ABB:
					this.DeviceProtocol = new DeviceProtocolABB();
					((DeviceProtocolABB)this.DeviceProtocol).SenderAddress = controller.EIBSenderAddress;
					break;
				case DeviceProtocolType.MIX16x4:
					this.DeviceProtocol = new DeviceProtocolMIX16x4(); break;
				case DeviceProtocolType.IR:
					this.DeviceProtocol = new DeviceProtocolIR(); break;
				case DeviceProtocolType.SCNetModule:
					this.DeviceProtocol = new DeviceProtocolSCNetModule(); break;
				case DeviceProtocolType.SCPCControl:
					this.DeviceProtocol = new DeviceProtocolSCPCControl(); break;
				case DeviceProtocolType.SCPlayer:
					this.DeviceProtocol = new DeviceProtocolSCMediaEnginePlayer(); break;
				case DeviceProtocolType.Ixvara:
					this.DeviceProtocol = new DeviceProtocolIxvara(); break;
				case DeviceProtocolType.Calendar:
					this.DeviceProtocol = new DeviceProtocolOutlookCalendar();
					((DeviceProtocolOutlookCalendar)this.DeviceProtocol).Profile = controller.OutlookProfile;
					((DeviceProtocolOutlookCalendar)this.DeviceProtocol).Password = controller.OutlookPassword;
					((DeviceProtocolOutlookCalendar)this.DeviceProtocol).Folder = controller.OutlookFolder;
					((DeviceProtocolOutlookCalendar)this.DeviceProtocol).RefreshInterval = controller.OutlookRefreshInterval;
					((DeviceProtocolOutlookCalendar)this.DeviceProtocol).UseMinutesFilter = controller.OutloolUseMinutesFilter;
					((DeviceProtocolOutlookCalendar)this.DeviceProtocol).MinutesFilterValue = controller.OutlookMinutesFilterValue;
					((DeviceProtocolOutlookCalendar)this.DeviceProtocol).MinutesFilterValueAfterBegin = controller.OutlookMinutesFilterValueAfterBegin;
					((DeviceProtocolOutlookCalendar)this.DeviceProtocol).DaysInFuture = controller.OutlookDaysInFuture;
					((DeviceProtocolOutlookCalendar)this.DeviceProtocol).SaveAppointmentsLocally = controller.OutlookSaveAppointmentsLocally;
					break;
				case DeviceProtocolType.ScMasterLan2:
				case DeviceProtocolType.ScMasterLan:
				case DeviceProtocolType.ScMasterLanD3:
				case DeviceProtocolType.LANMSTR: case DeviceProtocolType.RELAYGW: case DeviceProtocolType.SCLanSwitchIn:
					this.DeviceProtocol = new DeviceProtocolSCLan();
					((DeviceProtocolSCLan)this.DeviceProtocol).PortReceiving = controller.ReceivePort;
					((DeviceProtocolSCLan)this.DeviceProtocol).AutoPoll = controller.AutomaticRequest;
					break;
				case DeviceProtocolType.RSSFeed:
					this.DeviceProtocol = new DeviceProtocolRSSFeed();
					((DeviceProtocolRSSFeed)this.DeviceProtocol).URL = controller.RSSURL;
					((DeviceProtocolRSSFeed)this.DeviceProtocol).RDF = controller.RDFFormat;
					break;
				case DeviceProtocolType.UPnP:
					this.DeviceProtocol = new DeviceProtocolUPnP(); break;
				default:
					this.DeviceProtocol = new DeviceProtocolRaw(); break;
			}

			// Set after the switch so every protocol, including the raw fallback, reaches Send and
			// the endpoints through this connection.
			this.DeviceProtocol.Connection = this;

			// RemoteEnd stays null for an empty address or a negative port, and Main then treats
			// the device as special; a non-empty address that is malformed makes IPAddress.Parse
			// throw here.
			if ((ip != null) && (ip.Length > 0) && (port > -1))
				this.RemoteEnd = new IPEndPoint(IPAddress.Parse(ip), port);

		}

		public override void Main()
        {

			try
            {
				if ((this.IP != null) && (this.IP.Length > 0) && (this.RemoteEnd != null))
                {
					// The endpoint is refreshed from IP and Port on each start and keeps the base
					// port, while the socket below targets Port plus remotePortOffset.
					this.RemoteEnd.Address = IPAddress.Parse(this.IP);
					this.RemoteEnd.Port = this.Port;

					// Protocols of these five types get no sockets here and are only initialized.
					if (!(
							(this.DeviceProtocol.GetType() == typeof(DeviceProtocolABB)) ||
							(this.DeviceProtocol.GetType() == typeof(DeviceProtocolWebResource)) ||
							(this.DeviceProtocol.GetType() == typeof(DeviceProtocolOutlookCalendar)) ||
							(this.DeviceProtocol.GetType() == typeof(DeviceProtocolSCLan)) ||
							(this.DeviceProtocol.GetType() == typeof(DeviceProtocolRSSFeed))
						))
					{
						//Ixvara device
						this.transmitter = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
						this.receiver = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

						// Example: Port 5000 with remotePortOffset 1 and localPortOffset 2 sends
						// to 5001 and, without useLocalEndPoint, receives on 5002.
						IPEndPoint remoteEP = new IPEndPoint(IPAddress.Parse(this.IP), this.Port + this.remotePortOffset);

						// Set before Bind so the receiver may take a port already in use, such as
						// the transmitter's own local port when useLocalEndPoint is true.
						this.receiver.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);

						this.receiver.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 32768);
						this.transmitter.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 32768);
						this.receiver.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 32768);
						this.transmitter.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 32768);

						// Connect on a UDP socket fixes its local endpoint, so it must come before
						// LocalEndPoint is read below.
						this.transmitter.Connect((EndPoint)remoteEP);


						IPEndPoint localEP = null;

						if (this.useLocalEndPoint)
							localEP = (IPEndPoint)this.transmitter.LocalEndPoint;
						else
							localEP = new IPEndPoint(IPAddress.Any, this.Port + this.localPortOffset);

						this.receiver.Bind((EndPoint)localEP);

						// Where the device reaches this host, on the receiver's port: a KNX gateway
						// answers to this endpoint.
						this.LocalEnd = new IPEndPoint(((IPEndPoint)this.transmitter.LocalEndPoint).Address, localEP.Port);

						// Initialization runs after both sockets exist, so a protocol that sends
						// during startup already has a transmitter.
						this.DeviceProtocol.Initialize();


						// Receive never returns, so this thread keeps polling until it is aborted.
						this.Receive();
					}
					else
					{
						//Special device
						this.DeviceProtocol.Initialize();
					}
				}
				else
				{
					//Special device
					this.DeviceProtocol.Initialize();
				}
			}
			catch (ThreadAbortException)
			{
				// An abort ends up here, including one raised inside Receive, because the runtime
				// rethrows it past Receive's own catch; the sockets are then freed.
				this.Close();
			}
			catch (Exception ex)
			{

				// The log line is skipped once ErrorOccured is set, but Error() runs on every
				// failure.
				if (!this.ErrorOccured)
					Program.WriteLog("Error in IxvaraUDPClient.Main for device " + this.DeviceProtocol.ToString() + ": " + ex.Message + "\r\n" + ex.StackTrace);

				this.Error();
            }
        }

        /// <summary>
        /// Polls both sockets without blocking: each datagram goes to the protocol, then to the
        /// logger, then into LastReceivedString, and the loop sleeps 10 ms between passes.
        /// Exceptions in a pass are dropped and polling goes on.
        /// </summary>
        private void Receive()
        {
			while (true)
			{
				try
				{
					// A reply from the peer's own address and port goes to the connected
					// transmitter, not to the receiver bound beside it, so both are read.
					foreach (Socket socket in new Socket[] { this.receiver, this.transmitter })
					while ((socket != null) && (socket.Available > 0))
					{
						// Available sizes the buffer, but n may be smaller, so only n bytes are
						// copied before processing.
						byte[] input = new byte[socket.Available];

						int n = socket.Receive(input);

						byte[] inputReceived = new byte[n];
						Array.Copy(input, inputReceived, n);

						this.DeviceProtocol.ProcessInput(inputReceived);

						// EIB_Simple traffic is never passed to the logger.
						if (this.Controller.DeviceType != DeviceProtocolType.EIB_Simple)
						{
							try
							{
								if (this.Controller.Logger != null)
									this.Controller.Logger.BeginInvoke(this.Controller.Logger.ReceivedDelegate, inputReceived);
							}
							catch (Exception)
							{
								// A failing logger is dropped, so later datagrams skip logging.
								this.Controller.Logger = null;
							}
						}

						// Only payloads under 1000 bytes are kept as text; larger ones leave
						// LastReceivedString at its previous value.
						if (inputReceived.Length < 1000)
							this.Controller.LastReceivedString = Encoding.ASCII.GetString(inputReceived, 0, inputReceived.Length);

						inputReceived = null;
						input = null;
					}
				}
				catch
				{
				}

				Thread.Sleep(10);
			}
        }

		/// <summary>
		/// Wraps the payload through the protocol when asked, then sends it on the connected
		/// transmitter. With no transmitter the bytes are still wrapped but not sent. A socket
		/// error or a disposed socket calls Error instead of propagating.
		/// </summary>
		public override void Send(byte[] toSend, bool wrapProtocol)
        {

			// Only one Send on this connection runs at a time.
			lock (this)
			{
				try
				{
					if (toSend != null)
					{
						if (wrapProtocol)
							toSend = this.DeviceProtocol.ProcessOutput(toSend);

						if (this.transmitter != null)
						{
							lock (this.transmitter)
							{
								this.transmitter.Send(toSend);

								if (this.Controller.DeviceType != DeviceProtocolType.EIB_Simple)
								{
									try
									{
										if (this.Controller.Logger != null)
											this.Controller.Logger.BeginInvoke(this.Controller.Logger.SentDelegate, toSend);
									}
									catch
									{
										this.Controller.Logger = null;
									}
								}
							}
						}
					}
				}
				catch (ThreadAbortException)
				{
					this.Close();
				}
				catch (SocketException)
				{
					this.Error();
				}
				catch (ObjectDisposedException)
				{
					this.Error();
				}
			}
		}

		/// <summary>
		/// Shutdown errors are ignored so the sockets are still closed, and Connected is cleared in
		/// finally whatever happens.
		/// </summary>
		public override void Close()
        {
			try
			{
				this.DeviceProtocol.Shutdown();
			}
			catch
			{
			}

			try
			{
				if (this.transmitter != null)
				{
					this.transmitter.Close();
					// Nulling the field makes a later Send skip the send step.
					this.transmitter = null;
				}
				if (this.receiver != null)
				{
					this.receiver.Close();
					this.receiver = null;
				}
			}
			catch
			{
			}
			finally
            {
				this.Connected = false;
            }
		}
	}
}

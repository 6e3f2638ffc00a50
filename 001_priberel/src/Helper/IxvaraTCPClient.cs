/*
 * Connects as a TCP client to a device at IP and Port and relays bytes between the socket and a
 * device protocol object. The constructor chooses the protocol; the set differs from the serial
 * client and includes the SCLan, UPnP and iTach variants. Main rebuilds the endpoint, checks the
 * wireless condition, connects, initializes the protocol and blocks in Receive. When the peer
 * closes, Receive throws a SocketException, which Main turns into a localized message. Send writes
 * only while the socket, the protocol and the Connected flag all allow it, and Close clears the
 * socket so that Main must run again.
 */
using System;
using System.Net.Sockets;
using priberel.AppCode;
using priberel.DeviceProtocols;
using SharedLibrary.Components;
using SharedLibrary.Devices;

namespace priberel.Helper
{
    class IxvaraTCPClient : DeviceConnection
    {
        /// <summary>
        /// A new socket is created on each call to Main, and Close sets it back to null.
        /// </summary>
        private Socket client;

        public IxvaraTCPClient(ConnectionController controller, DeviceProtocolType protocolType, string ip, int port)
        {
            this.IP = ip;
            this.Port = port;
            this.Controller = controller;
            // Unlisted types, including SCNetModule and SCRemote, fall back to DeviceProtocolRaw
            // here.
            switch (protocolType)
            {
                case DeviceProtocolType.SCMaster16:
                    this.DeviceProtocol = new DeviceProtocolSCMaster16();
                    break;
                case DeviceProtocolType.SCMaster4:
                    this.DeviceProtocol = new DeviceProtocolSCMaster4();
                    break;
                case DeviceProtocolType.SCMasterLite:
                    this.DeviceProtocol = new DeviceProtocolSCMasterLite();
                    break;
                case DeviceProtocolType.WebResource:
                    this.DeviceProtocol = new DeviceProtocolWebResource();
                    break;
                case DeviceProtocolType.WingsPlatinum:
                    this.DeviceProtocol = new DeviceProtocolWingsPlatinum();
                    break;
                case DeviceProtocolType.ABB:
                    this.DeviceProtocol = new DeviceProtocolABB();
                    break;
                case DeviceProtocolType.MIX16x4:
                    this.DeviceProtocol = new DeviceProtocolMIX16x4();
                    break;
                case DeviceProtocolType.IR:
                    this.DeviceProtocol = new DeviceProtocolIR();
                    break;
                case DeviceProtocolType.SCPCControl:
                    this.DeviceProtocol = new DeviceProtocolSCPCControl();
                    break;
                case DeviceProtocolType.SCMediaEnginePlayer:
                    this.DeviceProtocol = new DeviceProtocolSCMediaEnginePlayer();
                    break;
                case DeviceProtocolType.IxvaraHA:
                    this.DeviceProtocol = new DeviceProtocolIxvara();
                    break;
                // The three SCLan variants share one protocol class, which is given the
                // controller's ReceivePort and AutomaticRequest settings.
                case DeviceProtocolType.SCLan:
                case DeviceProtocolType.SCLanV2:
                case DeviceProtocolType.SCLanV2Plus:
                    this.DeviceProtocol = new DeviceProtocolSCLan();
                    ((DeviceProtocolSCLan)this.DeviceProtocol).PortReceiving = controller.ReceivePort;
                    ((DeviceProtocolSCLan)this.DeviceProtocol).AutoPoll = controller.AutomaticRequest;
                    break;
                case DeviceProtocolType.UPnP:
                    this.DeviceProtocol = new DeviceProtocolUPnP();
                    break;
                case DeviceProtocolType.ITachRelay:
                    this.DeviceProtocol = new DeviceProtocolITachRelay();
                    break;
                case DeviceProtocolType.ITachIR:
                    this.DeviceProtocol = new DeviceProtocolITachIR();
                    break;
                case DeviceProtocolType.HDPlayerLite:
                    this.DeviceProtocol = new DeviceProtocolHDPlayer();
                    break;
                default:
                    this.DeviceProtocol = new DeviceProtocolRaw();
                    break;
            }
            this.DeviceProtocol.Connection = this;
            // IPAddress.Parse accepts only literal addresses, so a host name such as "printer"
            // makes the constructor throw a FormatException.
            this.RemoteEnd = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(ip), port);
        }

        public override void Main()
        {
            // Netzwerkverbindung herstellen

            // IP aktualisieren
            this.RemoteEnd.Address = System.Net.IPAddress.Parse(this.IP);
            // IP and Port are applied again before each connect, so changes made after
            // construction take effect on the next call to Main.
            this.RemoteEnd.Port = Port;

            // A connect is attempted when the wireless watchdog is off, or when it is on and
            // WirelessStatus is true. Otherwise the NO_WIRELESS_CONNECTION exception is thrown and
            // lands in the general catch below, which calls Error.
            try
            {
                // WLAN gefordert?
                if (!Program.WirelessWatchdogStatus || Program.WirelessStatus)
                {
                    // The socket uses InterNetwork, so only IPv4 endpoints can be reached.
                    this.client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    this.client.Connect(this.RemoteEnd);
                    this.DeviceProtocol.Initialize();
                    this.Connected = true;
                    // A successful connect clears any message left over from an earlier failure.
                    ErrorMessage = "";
                    this.Receive();
                }
                else
                {
                    throw new Exception(RM.GetString("NO_WIRELESS_CONNECTION"));
                }
            }
            catch (System.Threading.ThreadAbortException)
            {

            }
            catch (System.Net.Sockets.SocketException)
            {
                // Connected tells the two cases apart. If it is true, an established link was
                // lost, for example when the peer closed and Receive threw ConnectionReset, and
                // Error is called. If it is false, Connect itself failed, and only the message is
                // set.
                if (this.Connected)
                {
                    this.ErrorMessage = RM.GetString("CONNECTION_ABORTED");
                    this.Error();
                }
                else
                {
                    this.ErrorMessage = RM.GetString("CONNECTION_NOT_AVAILABLE");
                }
            }
            catch (Exception ex)
            {
                // The method name is added as a prefix so the source of the failure is visible in
                // ErrorMessage.
                ErrorMessage = "IxvaraTCPClient.Main: " + ex.Message;
                this.Error();
            }
        }

        /// <summary>
        /// Empfängt Daten
        /// </summary>
        private void Receive()
        {
            // Each pass reads at most 1024 bytes, so a longer message reaches ProcessInput in
            // pieces. For example, 2500 bytes that arrive together come as 1024, 1024 and 452.
            while (true)
            {
                // Daten empfangen
                byte[] receiveBytes = new byte[1024];
                int bytes;
                // Receive blocks; a return of 0 means the peer closed, and the connection is then
                // treated as aborted.
                bytes = this.client.Receive(receiveBytes, 0, receiveBytes.Length, SocketFlags.None);

                if (bytes > 0)
                {
                    // The data is copied into an array of exactly the received length, so the
                    // protocol, the logger and LastReceivedString see only real data.
                    byte[] l = new byte[bytes];
                    Array.Copy(receiveBytes, l, bytes);
                    this.DeviceProtocol.ProcessInput(l);
                    // logging
                    try
                    {
                        if (Controller.Logger != null)
                            Controller.Logger.BeginInvoke(Controller.Logger.ReceivedDelegate, new object[] {l});
                    }
                    catch
                    {
                        Controller.Logger = null;
                    }
                    // As in the serial client, only chunks under 1000 bytes update
                    // LastReceivedString.
                    if (l.Length < 1000)
                        Controller.LastReceivedString = System.Text.Encoding.ASCII.GetString(l, 0, l.Length);

                    l = null;
                }
                else throw new SocketException((int)SocketError.ConnectionReset);

                receiveBytes = null;
            }
        }


        /// <summary>
        /// Verbindung schließen
        /// </summary>
        public override void Close()
        {
            // Verbindung schließen
            this.Connected = false;
            // Connected is cleared before closing, so later Send calls fail their guard and skip
            // writing.
            try
            {
                if (this.client != null)
                    this.client.Close();
                this.DeviceProtocol.Shutdown();
            }
            catch
            {

            }
            // The socket reference is cleared even if Close threw, so Send does nothing until Main
            // connects again.
            this.client = null;

        }

        /// <summary>
        /// Befehl senden
        /// </summary>
        /// <param name="byteData">Daten</param>
        /// <param name="wrapProtocol">Interne Verarbeitung einschalten</param>
        public override void Send(byte[] byteData, bool wrapProtocol)
        {
            try
            {
                // If any of these checks fails, the data is dropped silently and Connected is left
                // as it is.
                if (this.client != null && this.DeviceProtocol != null && this.Connected)
                {
                    // When the socket reports it is no longer connected, the flag follows it.
                    if (this.client.Connected)
                    {
                        if (wrapProtocol)
                        {
                            // Kommando an Device-Protokoll weitergeben
                            byteData = this.DeviceProtocol.ProcessOutput(byteData);
                        }
                        // A null result from ProcessOutput means there is nothing to send.
                        if (byteData != null)
                        {
                            this.client.Send(byteData, 0, byteData.Length, SocketFlags.None);
                            // logging
                            try
                            {
                            if (Controller.Logger != null)
                                Controller.Logger.BeginInvoke(Controller.Logger.SentDelegate, new object[] { byteData });
                            }
                            catch
                            {
                                Controller.Logger = null;
                            }
                        }
                    }
                    else
                        this.Connected = false;
                }
            }
            catch (System.Threading.ThreadAbortException)
            {

            }
            catch (System.Net.Sockets.SocketException)
            {
                // Unlike Main, Send calls Error on every socket failure; the Connected flag only
                // chooses which message is shown.
                if (this.Connected)
                {
                    this.ErrorMessage = RM.GetString("CONNECTION_ABORTED");
                }
                else
                {
                    this.ErrorMessage = RM.GetString("CONNECTION_NOT_AVAILABLE");
                }
                this.Error();
            }
            catch (Exception ex)
            {
                // The prefix names Send as the source of the failure.
                ErrorMessage = "IxvaraTCPClient.Send: " + ex.Message;
                this.Error();
            }
        }
    }
}

/*
 * Listens on Port, serves one accepted TCP client at a time and relays its bytes through a device
 * protocol object. Main loops without end. Each pass starts a listener, waits for a client,
 * records the client's IP, initializes the protocol and enters Receive. When the client
 * disconnects, Receive calls Close and returns, which stops the listener so the next pass starts
 * fresh. Failures are logged while ErrorOccured is false, passed to Error, and then the loop
 * retries. Receive holds a lock on this instance and, after each chunk, sends a fixed two-byte
 * command through the protocol.
 */
using System;
using System.Net.Sockets;
using priberel.AppCode;
using priberel.DeviceProtocols;
using SharedLibrary.Devices;

namespace priberel.Helper
{
    class IxvaraTCPServer : DeviceConnection
    {
        /// <summary>
        /// A new listener is created on each pass of Main, and Close stops it.
        /// </summary>
        private TcpListener server;
        /// <summary>
        /// This is the single accepted client socket that Receive, Send and Close all use.
        /// </summary>
        private Socket handler;

        public IxvaraTCPServer(ConnectionController controller, DeviceProtocolType protocolType, int port)
        {
            this.Port = port;
            this.Controller = controller;
            // Unlisted types fall back to DeviceProtocolRaw; SCFunction does not fall back and
            // leaves DeviceProtocol unassigned by this switch.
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
                case DeviceProtocolType.WingsPlatinum:
                    this.DeviceProtocol = new DeviceProtocolWingsPlatinum();
                    break;
                case DeviceProtocolType.MIX16x4:
                    this.DeviceProtocol = new DeviceProtocolMIX16x4();
                    break;
                case DeviceProtocolType.IR:
                    this.DeviceProtocol = new DeviceProtocolIR();
                    break;
                case DeviceProtocolType.WebResource:
                    this.DeviceProtocol = new DeviceProtocolWebResource();
                    break;
                case DeviceProtocolType.SCNetModule:
                    this.DeviceProtocol = new DeviceProtocolSCNetModule();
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
                case DeviceProtocolType.SCFunction:
                    break;
                default:
                    this.DeviceProtocol = new DeviceProtocolRaw();
                    break;
            }
            this.DeviceProtocol.Connection = this;
        }
        public override void Main()
        {
            while (true)
            {
                try 
                {
                    ErrorMessage = "";
                    // Creating the listener from a port alone makes it listen on every local IPv4
                    // address.
                    this.server = new System.Net.Sockets.TcpListener(Port);
                    this.server.Start();
                    // This blocks until a client connects. Only this one socket is served; the
                    // next accept happens when the loop starts again after Receive returns.
                    this.handler = this.server.AcceptSocket();
                    // IP is set to the connected client's address, not to a configured address.
                    this.IP = ((System.Net.IPEndPoint)handler.RemoteEndPoint).Address.ToString();
                    this.DeviceProtocol.Initialize();
                    this.Connected = true;
                    ErrorMessage = "";
                    this.Receive();
                }
                catch (System.Threading.ThreadAbortException ex)
                {
                    // The abort is logged together with any inner exception, and then Close runs.
                    // ThreadAbortException is raised again at the end of this catch, so the loop
                    // does not continue.
                    Program.WriteLog("\r\n\r\nException in TCP Server:\r\n" +
                        ex.Message + "\r\n" + ex.StackTrace);
                    if (ex.InnerException != null)
                        Program.WriteLog("\r\n\r\nException in TCP Server:\r\n" +
                        ex.InnerException.Message + "\r\n" + ex.InnerException.StackTrace);
                    this.Close();
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    // The 500 ms pause stops a repeating failure, such as a port already in use,
                    // from retrying in a tight loop.
                    System.Threading.Thread.Sleep(500);
                    // Logging happens only while ErrorOccured is false, but ErrorMessage and Error
                    // are updated on every socket failure.
                    if (!ErrorOccured)
                    {
                        Program.WriteLog("\r\n\r\nException in TCP Server:\r\n" +
                            se.Message + "\r\n" + se.StackTrace);
                        if (se.InnerException != null)
                            Program.WriteLog("\r\n\r\nException in TCP Server:\r\n" +
                                se.InnerException.Message + "\r\n" + se.InnerException.StackTrace);
                    }
                    
                    ErrorMessage = "IxvaraTCPServer.Main: " + se.Message;
                    this.Error();

                }
                catch (Exception ex)
                {
                    // General exceptions retry without a pause, and ErrorMessage keeps the empty
                    // value set at the start of the pass.
                    if (!ErrorOccured)
                    {
                        Program.WriteLog("\r\n\r\nException in TCP Server:\r\n" +
                            ex.Message + "\r\n" + ex.StackTrace);
                        if (ex.InnerException != null)
                            Program.WriteLog("\r\n\r\nException in TCP Server:\r\n" +
                                ex.InnerException.Message + "\r\n" + ex.InnerException.StackTrace);
                    }
                    this.Error();

                }
            }
        }

        private void Receive()
        {
            // Every pass allocates a new 262144-byte buffer, so one read can take up to that many
            // bytes.
            while (true)
            {
                // Daten empfangen (für Controller, normale Verarbeitung interessiert hier intern nicht)
                byte[] receiveBytes = new byte[262144];
                int bytes = 0;
                // The lock is held while Receive blocks and during the reply Send, so any other
                // code that locks this instance waits until data arrives.
                lock (this)
                {
                    bytes = handler.Receive(receiveBytes, 0, receiveBytes.Length, SocketFlags.None);

                    if (bytes > 0)
                    {
                        byte[] l = new byte[bytes];
                        System.Array.Copy(receiveBytes, l, l.Length);
                        // Exceptions from ProcessInput are swallowed, so one bad chunk does not
                        // end the loop, and LastReceivedString is still updated afterwards.
                        try
                        {
                            this.DeviceProtocol.ProcessInput(l);
                            // logging
                            try
                            {
                                if (Controller.Logger != null)
                                    Controller.Logger.BeginInvoke(Controller.Logger.ReceivedDelegate, new object[] { l });
                            }
                            catch
                            {
                                Controller.Logger = null;
                            }
                        }
                        catch (Exception)
                        {

                        }
                        

                        // Only chunks under 1000 bytes replace LastReceivedString, decoded as
                        // ASCII.
                        if (l.Length < 1000)
                            Controller.LastReceivedString = System.Text.Encoding.ASCII.GetString(l, 0, l.Length);

                        l = null;
                    }
                    else
                    {
                        // The client closed the connection; release it so Main accepts the next one.
                        this.Close();
                        return;
                    }

                    // After every read that returned data, a fixed two-byte command is passed
                    // through the protocol and sent.
                    this.Send(new byte[]{ 0x28, 0x00}, true);
                }

                receiveBytes = null;
            }
        }

        /// <summary>
        /// Each step has its own try, so a failure while closing the client socket does not skip
        /// the protocol shutdown or the listener stop.
        /// </summary>
        public override void Close()
        {
            try
            {
                if (this.handler != null) this.handler.Close();
            }
            catch
            {; }
            try
            {
                this.DeviceProtocol.Shutdown();

            }
            catch
            {; }
            
            try
            {
                // Connected is cleared only when a listener exists.
                if (this.server != null)
                {
                    this.Connected = false;
                    if (this.server != null) this.server.Stop();
                }
            }
            catch
            {; }
        }

        public override void Send(byte[] byteData, bool wrapProtocol)
        {
            try
            {
                // When no client is connected the data is dropped, and Connected is not touched.
                if (this.handler != null && this.handler.Connected)
                {
                        if (wrapProtocol)
                        {
                            // packet überschreiben
                            byteData = this.DeviceProtocol.ProcessOutput(byteData);
                        }
                        this.handler.Send(byteData, 0, byteData.Length, SocketFlags.None);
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
            catch (Exception ex)
            {
                // Send failures are only written to the log; Error is not called and Connected
                // stays unchanged.
                Program.WriteLog("Exception on TCPServer:Send(): " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }
    }
}

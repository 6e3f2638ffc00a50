/*
 * Drives a device over a single outgoing TCP connection to the connection's IP and port.
 * Initialize connects the socket, marks the connection live and starts a background thread. That
 * thread pings the IP every two seconds and sets Connected from the reply, so Connected follows
 * reachability rather than socket state. ProcessOutput writes bytes straight to the socket, logs
 * them, forwards them to the controller's logger if there is one and returns null. Shutdown clears
 * Connected, stops the ping thread and closes the socket.
 */
using priberel.AppCode;
using priberel.Helper;
using System.Net.Sockets;
using System.Threading;
using System.Net.NetworkInformation;
using System.Net;

namespace priberel.DeviceProtocols
{
    public class DeviceProtocolITachIR: DeviceProtocol
    {
        private Socket transmitter = null;
        private Thread connectionCheckThread = null;

        /// <summary>
        /// Connect throws if the endpoint cannot be reached; Connected is then left as it was and
        /// no ping thread is started.
        /// </summary>
        public override void Initialize()
        {
            transmitter = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint endpoint = new IPEndPoint(IPAddress.Parse(this.Connection.IP), this.Connection.Port);
            transmitter.Connect(endpoint);
            this.Connection.Connected=true;

            connectionCheckThread = new Thread(ConnectionThreadProc);
            connectionCheckThread.IsBackground = true;
            connectionCheckThread.Start();
        }

        /// <summary>
        /// Loops until the thread is aborted. A ping that throws is swallowed and leaves Connected
        /// at its last value.
        /// </summary>
        void ConnectionThreadProc()
        {
            while (true)
            {
                try
                {
                    bool status = false;
                    using (Ping ping = new Ping())
                    {
                        PingReply pingReply = ping.Send(this.Connection.IP);
                        status = (pingReply.Status == IPStatus.Success);
                    }
                    Connection.Connected = status;
                }
                catch { /*tho shalt not crash on exceptions with ping*/ }

                System.Threading.Thread.Sleep(2000);
            }
        }


        public override byte[] ProcessOutput(byte[] bytes_out)
        {
            // Before Initialize or after Shutdown the socket is null, so the bytes are dropped
            // without error.
            if ( transmitter != null )
            {
                transmitter.Send(bytes_out, bytes_out.Length, SocketFlags.None);
                try
                {
                    EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);

                    if ( Connection.Controller.Logger != null )
                    {
                        Connection.Controller.Logger.BeginInvoke(Connection.Controller.Logger.SentDelegate, new object[] { bytes_out });
                    }
                }
                catch
                {
                    // If invoking the logger fails, the reference is cleared so later sends skip
                    // it instead of failing again.
                    Connection.Controller.Logger = null;
                }
            }
            // Returns null because the bytes have already been sent here, whereas the HD player
            // protocol hands them back.
            return null;
        }

        public override void ProcessInput(byte[] bytes_out)
        {
            EventLogger.Log("RECEIVED;" + Connection.Controller.Name, bytes_out);
        }

        public override void Shutdown()
        {
            Connection.Connected = false;
            try
            {
                if (connectionCheckThread != null)
                    connectionCheckThread.Abort();
            }
            catch { }

            if (transmitter != null)
            {
                transmitter.Close();
                transmitter = null;
            }
        }
    }
}

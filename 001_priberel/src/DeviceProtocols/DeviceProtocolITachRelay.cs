/*
 * Drives a relay device over TCP with the same two-second ping thread and the same send, log and
 * logger forwarding as the IR protocol. In addition, Initialize wraps the outgoing socket in a
 * StreamReader and starts a background thread that reads the device's replies line by line until
 * the stream ends. A second socket is created in Initialize and closed in Shutdown. Shutdown
 * aborts both threads before closing the sockets. ProcessInput logs only non-empty input.
 */
using System;
using priberel.AppCode;
using priberel.Helper;
using System.Net.Sockets;
using System.Net;
using System.Threading;
using System.IO;
using System.Net.NetworkInformation;

namespace priberel.DeviceProtocols
{
    public class DeviceProtocolITachRelay: DeviceProtocol
    {
        private Socket transmitter = null;
        private Socket receiver = null;
        private Thread readerThread = null;
        private Thread connectionCheckThread = null;

        /// <summary>
        /// Connect throws if the device is unreachable; in that case Connected is not set and
        /// neither thread starts.
        /// </summary>
        public override void Initialize()
        {
            transmitter = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            receiver = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            IPEndPoint transmitEndPoint = new IPEndPoint(IPAddress.Parse(Connection.IP), Connection.Port);
            IPEndPoint receiverEndPoint = new IPEndPoint(IPAddress.Any, Connection.Port);

            transmitter.Connect(transmitEndPoint);
            Connection.Connected = true;
            // The reader reads from the transmitter socket, so the device's replies arrive on the
            // same connection the commands are sent on.
            StreamReader reader = new StreamReader(new NetworkStream(transmitter));
            readerThread = new Thread(ReaderThreadProc);
            readerThread.IsBackground = true;
            // The reader is passed as the thread's start state and cast back in ReaderThreadProc.
            readerThread.Start(reader);

            connectionCheckThread = new Thread(ConnectionThreadProc);
            connectionCheckThread.IsBackground = true;
            connectionCheckThread.Start();
        }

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

        /// <summary>
        /// Blocks on ReadLine and ends when the remote side closes the stream, which yields null.
        /// It also ends when reading throws, as happens after Shutdown aborts the thread or closes
        /// the socket.
        /// </summary>
        void ReaderThreadProc(object state)
        {
            StreamReader reader = (StreamReader)state;
            try
            {
                while (true)
                {
                    string comaListOfRelays = reader.ReadLine();
                    if (comaListOfRelays == null)
                        break;

                    string[] tokens = comaListOfRelays.Split(',');
                }
            }
            catch { }
        }

        public override byte[] ProcessOutput(byte[] bytes_out)
        {
            // A null socket, before Initialize or after Shutdown, means the bytes are silently
            // dropped.
            if (transmitter != null)
            {
                transmitter.Send(bytes_out, bytes_out.Length, SocketFlags.None);
                try
                {
                    EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);

                    if (Connection.Controller.Logger != null)
                    {
                        Connection.Controller.Logger.BeginInvoke(Connection.Controller.Logger.SentDelegate, new object[] { bytes_out });
                    }
                }
                catch
                {
                    // A failing logger is dropped so that later sends do not keep invoking it.
                    Connection.Controller.Logger = null;
                }
            }
            return null;
        }

        public override void ProcessInput(byte[] bytes_out)
        {
            try
            {
                // Null or zero-length input is ignored, and any exception raised while logging is
                // swallowed.
                if (bytes_out != null && bytes_out.Length > 0)
                {
                    EventLogger.Log("RECEIVED;" + Connection.Controller.Name, bytes_out);
                }
            }
            catch { }
        }

        public override void Shutdown()
        {
            Connection.Connected = false;
            // Each abort has its own try, so a failure stopping one thread still lets the other
            // thread be stopped and both sockets be closed.
            try
            {
                if (readerThread != null)
                    readerThread.Abort();
            }
            catch { }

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
            if (receiver != null)
            {
                receiver.Close();
                receiver = null;
            }
        }

        /// <summary>
        /// Polls the receiver socket every 100 ms for as long as Connected is true. It drains
        /// whatever is available in chunks of up to 1024 bytes and copies each chunk into an array
        /// of exactly the received length; for example, 37 bytes read yield a 37-byte array. That
        /// array is passed to the logger and then to ProcessInput.
        /// </summary>
        private void Receive()
        {
            while (Connection.Connected)
            {
                try
                {
                    while (receiver.Available > 0)
                    {
                        byte[] received_bytes = new byte[1024];
                        int iNoOfBytes = receiver.Receive(received_bytes);
                        byte[] processed_bytes = new byte[iNoOfBytes];
                        Array.Copy(received_bytes, processed_bytes, iNoOfBytes);
                        received_bytes = null;

                        try
                        {
                            if (Connection.Controller.Logger != null)
                            {
                                Connection.Controller.Logger.BeginInvoke(Connection.Controller.Logger.ReceivedDelegate, new object[] { processed_bytes });
                            }
                        }
                        catch
                        {
                            // As in ProcessOutput, a logger that fails to invoke is cleared rather
                            // than retried.
                            Connection.Controller.Logger = null;
                        }

                        ProcessInput(processed_bytes);
                        processed_bytes = null;
                    }
                    Thread.Sleep(100);
                }
                catch (SocketException ex)
                {
                    // Socket errors are rethrown and end the loop; any other exception is ignored
                    // and polling goes on.
                    throw ex;
                }
                catch { }
            }
        }
    }
}

using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SharedLibrary.Network
{
    /// <summary>
    /// UDP multicast member: Main joins the group on the port, starts AliveSendMethod on its own
    /// thread and passes every received message text ("[MSG(" ... "MSG]") to HandleMessage until
    /// Close. Send and SendAliveMessage send to the group. A failure while connected calls Error.
    /// </summary>
    public abstract class Multicast
    {
        protected string multicastAddress;
        protected int port;
        protected bool loopback;

        /// <summary>
        /// address of the interface the group is joined and sent on; Any lets the system choose
        /// </summary>
        protected IPAddress localAddress = IPAddress.Any;

        /// <summary>
        /// the encoded alive message; RegenerateAliveMessage fills it
        /// </summary>
        protected byte[] aliveMessageBytes;

        /// <summary>
        /// the thread that runs Main; set by the derived class that starts it
        /// </summary>
        protected Thread multicastThread;

        private Thread aliveThread;
        private UdpClient client;
        private IPEndPoint groupEndPoint;
        private volatile bool connected;
        private volatile bool closing;
        private readonly object sync = new object();

        /// <param name="multicastAddress">group address, e.g. 239.1.2.3</param>
        /// <param name="port">port of the group</param>
        /// <param name="loopback">whether messages sent by this station are received by it too</param>
        protected Multicast(string multicastAddress, int port, bool loopback)
        {
            this.multicastAddress = multicastAddress;
            this.port = port;
            this.loopback = loopback;
        }

        public bool Connected
        {
            get { return connected; }
        }

        /// <summary>
        /// builds aliveMessageBytes
        /// </summary>
        protected abstract void RegenerateAliveMessage();

        /// <summary>
        /// runs on its own thread while connected, e.g. sending the alive message in intervals
        /// </summary>
        protected abstract void AliveSendMethod();

        /// <summary>
        /// called on the receiving thread with the text of each message
        /// </summary>
        protected abstract void HandleMessage(string msgString);

        /// <summary>
        /// joins the group and receives until Close; call it on its own thread
        /// </summary>
        public virtual void Main()
        {
            closing = false;
            try
            {
                IPAddress group = IPAddress.Parse(multicastAddress);
                UdpClient udp = new UdpClient();
                udp.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                udp.Client.Bind(new IPEndPoint(IPAddress.Any, port));
                udp.JoinMulticastGroup(group, localAddress);
                if (!localAddress.Equals(IPAddress.Any))
                    udp.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, localAddress.GetAddressBytes());
                udp.MulticastLoopback = loopback;
                lock (sync)
                {
                    client = udp;
                    groupEndPoint = new IPEndPoint(group, port);
                }
                connected = true;

                RegenerateAliveMessage();
                aliveThread = new Thread(AliveSendMethod);
                aliveThread.IsBackground = true;
                aliveThread.Priority = ThreadPriority.BelowNormal;
                aliveThread.Start();

                string pending = "";
                while (connected)
                {
                    IPEndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                    byte[] data = udp.Receive(ref remote);
                    if (data == null || data.Length == 0)
                        continue;
                    pending += Encoding.UTF8.GetString(data);
                    int start = pending.IndexOf(NetworkMessage.Start);
                    while (start > -1)
                    {
                        int end = pending.IndexOf(NetworkMessage.End, start);
                        if (end < 0)
                            break;
                        string message = pending.Substring(start, end + NetworkMessage.End.Length - start);
                        pending = pending.Substring(end + NetworkMessage.End.Length);
                        HandleMessage(message);
                        start = pending.IndexOf(NetworkMessage.Start);
                    }
                    if (start < 0)
                        pending = "";
                    else if (start > 0)
                        pending = pending.Substring(start);
                }
            }
            catch (ThreadAbortException)
            {
                CloseSocket();
            }
            catch (Exception)
            {
                if (!closing)
                    Error();
            }
        }

        /// <summary>
        /// leaves the group; the base closes the socket
        /// </summary>
        protected virtual void Error()
        {
            CloseSocket();
        }

        /// <summary>
        /// sends the bytes to the group; without an open socket nothing is sent
        /// </summary>
        public void Send(byte[] bytes)
        {
            if (bytes == null)
                return;
            lock (sync)
            {
                if (client == null || groupEndPoint == null)
                    return;
                try
                {
                    client.Send(bytes, bytes.Length, groupEndPoint);
                }
                catch (Exception)
                {
                }
            }
        }

        public void SendAliveMessage()
        {
            if (aliveMessageBytes == null)
                RegenerateAliveMessage();
            Send(aliveMessageBytes);
        }

        /// <summary>
        /// stops receiving and alive messages and closes the socket
        /// </summary>
        public void Close()
        {
            closing = true;
            CloseSocket();
        }

        private void CloseSocket()
        {
            connected = false;
            lock (sync)
            {
                if (client != null)
                {
                    try
                    {
                        if (groupEndPoint != null)
                            client.DropMulticastGroup(groupEndPoint.Address);
                    }
                    catch (Exception)
                    {
                    }
                    try
                    {
                        client.Close();
                    }
                    catch (Exception)
                    {
                    }
                    client = null;
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace priberel.DeviceProtocols {
    /// <summary>
    /// One UDP socket on a receive port, shared by every LAN module that answers on that port.
    /// Each datagram goes to the module whose address (DeviceProtocolSCLan.Address) is the
    /// sender's; datagrams from other senders are dropped.
    /// </summary>
    public class LANListener {
        public int Port;
        public List<DeviceProtocolSCLan> Devices = new List<DeviceProtocolSCLan>();

        private Socket receiver;
        private Thread receiveThread;

        public LANListener(int port) {
            this.Port = port;
        }

        /// <summary>
        /// Binds the port on all interfaces (shared with other sockets) and starts receiving on a
        /// background thread. Opening an open listener does nothing.
        /// </summary>
        public void Open() {
            lock (this) {
                if (receiver != null) {
                    return;
                }
                receiver = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                receiver.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
                receiver.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 32768);
                receiver.Bind(new IPEndPoint(IPAddress.Any, Port));
                receiveThread = new Thread(Receive);
                receiveThread.Priority = ThreadPriority.BelowNormal;
                receiveThread.IsBackground = true;
                receiveThread.Start();
            }
        }

        public void Close() {
            lock (this) {
                Socket socket = receiver;
                receiver = null;
                if (socket != null) {
                    try {
                        socket.Close();
                    } catch {
                    }
                }
                // Closing the socket ends the blocking receive, so the thread ends by itself; the
                // abort only covers a thread busy in a device.
                if (receiveThread != null && receiveThread != Thread.CurrentThread) {
                    try {
                        receiveThread.Abort();
                    } catch {
                    }
                }
                receiveThread = null;
            }
        }

        private void Receive() {
            byte[] buffer = new byte[2048];
            while (true) {
                Socket socket = receiver;
                if (socket == null) {
                    return;
                }
                EndPoint remote = new IPEndPoint(IPAddress.Any, 0);
                int count;
                try {
                    count = socket.ReceiveFrom(buffer, ref remote);
                } catch (ObjectDisposedException) {
                    return;
                } catch (SocketException) {
                    if (receiver == null) {
                        return;
                    }
                    continue;
                }
                if (count <= 0) {
                    continue;
                }
                byte[] received = new byte[count];
                Array.Copy(buffer, received, count);
                // The same packing of the sender's IPv4 bytes as DeviceProtocolSCLan.Address.
                long sender = BitConverter.ToInt32(((IPEndPoint)remote).Address.GetAddressBytes(), 0);
                DeviceProtocolSCLan[] devices;
                lock (Devices) {
                    devices = Devices.ToArray();
                }
                foreach (DeviceProtocolSCLan device in devices) {
                    if (device.Address == sender) {
                        try {
                            device.ProcessInput(received);
                        } catch (Exception ex) {
                            Program.WriteLog("Error in LANListener.Receive on port " + Port + ": " + ex.Message);
                        }
                    }
                }
            }
        }
    }
}

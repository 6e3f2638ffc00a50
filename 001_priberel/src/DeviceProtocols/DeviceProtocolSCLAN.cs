/*
 * Drives a DMX LAN device over UDP: outgoing frames leave through a connected socket, and replies
 * arrive through a LANListener shared by every device on the same receiving port. A master
 * controller runs a thread that pushes the 512-byte SendValues buffer when flagged and sends a
 * keepalive otherwise. Other controllers poll on a timer whenever no reply has refreshed the
 * values within SCSecond.Second ticks. ProcessInput copies reply payloads into ReturnValues, and
 * the lock on this instance serialises that work with the send loop.
 */
using System;
using priberel.Helper;
using System.Net;
using System.Threading;
using SharedLibrary.Helper;
using System.Net.Sockets;
using System.Windows.Forms;
using SharedLibrary.Devices;
using SharedLibrary;

namespace priberel.DeviceProtocols {
    public class DeviceProtocolSCLan : DeviceProtocol {
        private System.Threading.Timer AutoPollTimer;
        /// <summary>
        /// Tick count of the last reply that filled ReturnValues; starting at 0 makes the first
        /// timer callback send a request.
        /// </summary>
        private long LastValueUpdate = 0;
        private Thread DMXSendThread;
        private Socket Transmitter;

        LANListener listener;

        public int PortReceiving;
        public long Address;
        /// <summary>
        /// Channel values that DMXSend transmits as one 513-byte frame: 0xA0 followed by all 512
        /// bytes.
        /// </summary>
        public byte[] SendValues = new byte[512];
        public byte[] ReturnValues = new byte[512];
        public bool AutoPoll = true;
        /// <summary>
        /// Setting this queues one full SendValues frame; DMXSend clears it under the lock once the
        /// frame is sent.
        /// </summary>
        public bool DMXValueChanged = false;

        #region Overrides

        public override void Initialize() {
            if (Connection.GetType() == typeof(IxvaraUDPClient)) {
                //Search the list of listeners and find out whether or not this protocol can connect to an existing one
                listener = Program.CurrentProject.FindLanListener(PortReceiving);
                // A new listener is registered with the project before Open, so later devices on
                // the same port find it and join it instead of binding again.
                if (listener == null) {
                    listener = new LANListener(PortReceiving);
                    listener.Devices.Add(this);
                    Program.CurrentProject.LanListeners.Add(listener);
                    listener.Open();
                } else {
                    if (listener.Devices.IndexOf(this) == -1) {
                        listener.Devices.Add(this);
                    }
                }
                Transmitter = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                IPEndPoint sourceEndPoint = new IPEndPoint(IPAddress.Parse(Connection.IP), Connection.Port);
                // Packs the four IPv4 address bytes into an integer in machine byte order.
                Address = BitConverter.ToInt32(sourceEndPoint.Address.GetAddressBytes(), 0);
                Transmitter.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 32768);
                Transmitter.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 32768);
                Transmitter.Connect(sourceEndPoint);
            }
            // Master controllers stream values; all other controllers only poll, and only when
            // AutoPoll is set.
            if (Connection.Controller.DeviceType == DeviceProtocolType.LANMSTR) {
                DMXSendThread = new Thread(DMXSend);
                DMXSendThread.Start();
            } else {
                if (AutoPoll) {
                    // The first callback fires after 500 ms, then every 500 ms after that.
                    AutoPollTimer = new System.Threading.Timer(AutoUpdate, null, 500, 500);
                }
            }
            Connection.Connected = true;
        }

        private void DMXSend() {
            int count = 0;
            while (true) {
                // count runs 1,2,3,4,5,0 and repeats, so when no change is pending the 0xAA
                // keepalive goes out once every six passes.
                count++;
                if (count > 5) {
                    count = 0;
                }
                lock (this) {
                    if (DMXValueChanged) {
                        byte[] send = new byte[SendValues.Length + 1];
                        send[0] = 0xA0;
                        Array.Copy(SendValues, 0, send, 1, SendValues.Length);
                        Connection.Send(send, true);
                        DMXValueChanged = false;
                    } else if (count == 4) {
                        Connection.Send(new byte[] { 0xAA }, true);
                    }
                    // The sleep happens inside the lock, so ProcessInput waits while the loop
                    // pauses for SendInterval.
                    Thread.Sleep(Connection.Controller.SendInterval);
                }
            }
        }

        public void AutoUpdate(object o) {
            // Requests values only when no reply has updated ReturnValues within SCSecond.Second
            // ticks, so a steady flow of replies suppresses polling.
            if (DateTime.Now.Ticks >= LastValueUpdate + SCSecond.Second) {
                Connection.Send(new byte[] { 0xA0, 0x00 }, true);
            }
        }

        public override byte[] ProcessOutput(byte[] bytes_out) {
            // Transmitter is created only in the UDP branch of Initialize; for other connections
            // nothing is sent here and the bytes are simply returned.
            if (Transmitter != null && bytes_out != null) {
                lock (Transmitter) {
                    Transmitter.Send(bytes_out);
                    try {
                        EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
                        if (Connection.Controller.Logger != null) {
                            Connection.Controller.Logger.BeginInvoke(Connection.Controller.Logger.SentDelegate, bytes_out);
                        }
                    } catch {
                        // A logger that throws is dropped, so later sends skip it.
                        Connection.Controller.Logger = null;
                    }
                }
            }
            return bytes_out;
        }

        public override void ProcessInput(byte[] received) {
            EventLogger.Log("RECEIVED;" + Connection.Controller.Name, received);
            lock (this) {
                if (received != null && received.Length > 0) {
                    switch (received[0]) {
                        // Value replies: in polling mode the payload starts at byte 2, and in
                        // master mode at byte 1. For example, the polling reply A1 xx 10 20 sets
                        // ReturnValues[0] to 0x10 and ReturnValues[1] to 0x20. The copy is capped
                        // at 512 bytes.
                        case 0xA1:
                        case 0xA6:
                            if (DMXSendThread == null) {
                                if (received.Length >= 2) {
                                    Array.Copy(received, 2, ReturnValues, 0, Math.Min(received.Length - 2, ReturnValues.Length));
                                    LastValueUpdate = System.DateTime.Now.Ticks;
                                }
                            } else {
                                Array.Copy(received, 1, ReturnValues, 0, Math.Min(received.Length - 1, ReturnValues.Length));
                                LastValueUpdate = System.DateTime.Now.Ticks;
                            }
                            break;
                        case 0xA3:
                            // Single-channel update: A3 05 FF sets ReturnValues[5] to 0xFF. The
                            // channel byte is at most 255, so it always fits the 512-entry array.
                            if (received.Length >= 3 && received[1] < ReturnValues.Length) {
                                ReturnValues[received[1]] = received[2];
                            }
                            break;
                    }
                }
                try {
                    if (Connection.Controller.Logger != null) {
                        Connection.Controller.Logger.BeginInvoke(Connection.Controller.Logger.ReceivedDelegate, received);
                    }
                } catch {
                    Connection.Controller.Logger = null;
                }
            }
        }

        public override void Shutdown() {
            // Each resource is released in its own try, so one failure does not stop the rest from
            // closing.
            try {
                if (DMXSendThread != null) {
                    DMXSendThread.Abort();
                }
                DMXSendThread = null;
            } catch {
            }
            try {
                if (AutoPollTimer != null) {
                    AutoPollTimer.Dispose();
                }
                AutoPollTimer = null;
            } catch {
            }
            try {
                if (Transmitter != null) {
                    Transmitter.Close();
                }
                Transmitter = null;
            } catch {
            }
            try {
                if (listener != null) {
                    listener.Close();
                }
                listener = null;
            } catch {
            }
        }
        #endregion Overrides
    }
}

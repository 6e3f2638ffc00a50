/*
 * Holds device settings that persist through ISerializable and, for network devices, runs a
 * background connection that sends raw bytes and raises an event for incoming data. Start parses
 * the address and launches a thread running Main. Main opens either a TcpClient stream (for
 * DeviceITachIR) or a pair of TCP or UDP sockets, then stays inside Receive until Stop aborts the
 * thread or the stream ends. Send writes through that same stream or transmitter socket, so it
 * only has an effect once Main has connected. Each serializable class writes its fields in
 * GetObjectData, base data first, under keys that its protected deserialization constructor reads
 * back.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.IO;
using System.IO.Ports;

namespace SharedLibrary.Devices
{
    #region IxvaraNetworkDevice
    /// <summary>
    /// GetObjectData writes only the six settings, so threads, sockets, the stream and the alive
    /// flag are never serialized and start empty after loading.
    /// </summary>
    [Serializable]
    public abstract class IxvaraNetworkDevice : IxvaraDevice, ISerializable
    {
        #region Events
        public delegate void BytesReceived(byte[] bytes);
        /// <summary>
        /// Raised from the connection thread for each block or line read, so handlers run on that
        /// thread, not on the thread that called Start.
        /// </summary>
        public event BytesReceived BytesReceivedEvent;
        #endregion

        #region Properties

        /// <summary>
        /// Remote port that Main connects to; Main also uses it for the local bind when ReceivePort
        /// is 0 or less.
        /// </summary>
        private int sendPort;
        public int SendPort
        {
            get { return sendPort; }
            set { sendPort = value; }
        }

        private int receivePort;
        public int ReceivePort
        {
            get { return receivePort; }
            set { receivePort = value; }
        }

        private int sendInterval;
        public int SendInterval
        {
            get { return sendInterval; }
            set { sendInterval = value; }
        }

        /// <summary>
        /// Start and Main both parse this with IPAddress.Parse. Text that isn't an address literal
        /// makes Start store the parse message in ErrorMessage and stay stopped.
        /// </summary>
        private string ipAddress = "0.0.0.0";
        public string IPAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }

        /// <summary>
        /// Main builds datagram sockets for UDP and stream sockets for every other value, Serial
        /// included.
        /// </summary>
        private DeviceSocketType protocol = DeviceSocketType.TCP;
        public DeviceSocketType Protocol
        {
            get { return protocol; }
            set { protocol = value; }
        }

        private Thread readerThread;
        private bool useLocalEndPoint;
        public bool UseLocalEndPoint
        {
            get { return useLocalEndPoint; }
            set { useLocalEndPoint = value; }
        }

        /// <summary>
        /// Start sets this just before starting the thread and Stop clears it first. Each method
        /// does nothing when the flag already has its target value, so repeated calls are ignored.
        /// </summary>
        private bool alive;
        /// <summary>
        /// Becomes true after Main connects and binds the socket pair. It becomes false when Main
        /// or Send catches a socket, abort or disposed error.
        /// </summary>
        private bool connected;

        /// <summary>
        /// Runs Main, and through it Receive, for the whole session.
        /// </summary>
        private Thread connectionThread;
        /// <summary>
        /// Start builds this only when an address is set and SendPort is not negative; Main does
        /// nothing unless it is non-null.
        /// </summary>
        private IPEndPoint remoteEnd;
        /// <summary>
        /// For UDP, transmitter sends and receiver (bound locally) is read; for TCP, transmitter is
        /// both written and read.
        /// </summary>
        private Socket transmitter, receiver;
        private int localPortOffset, remotePortOffset;
        /// <summary>
        /// Copy of the last block read from a socket, visible to subclasses; the iTach path never
        /// fills it.
        /// </summary>
        protected byte[] bytes;

        #endregion

        #region Communication

        // for iTach IR
        private System.Net.Sockets.TcpClient iTachIRClient;
        /// <summary>
        /// Stream of iTachIRClient, read by Receive and written by Send; both are null outside a
        /// session.
        /// </summary>
        private NetworkStream iTachStream;

        /// <summary>
        /// Only acts while alive; aborting the threads ends the blocking reads, and the transmitter
        /// and receiver sockets are closed here.
        /// </summary>
        public void Stop()
        {
            if (alive)
            {
                alive = false;
                if (iTachStream != null)
                {
                    // Closing the stream while Receive is blocked in Read makes that Read fail,
                    // and the iTach loop's catch then returns.
                    iTachStream.Close();
                    iTachStream = null;
                }
                if (iTachIRClient != null)
                {
                    iTachIRClient.Close();
                    iTachIRClient = null;
                }
                if (connectionThread != null)
                {
                    // Abort raises ThreadAbortException in Main or Receive, which Main catches to
                    // clear connected.
                    connectionThread.Abort();
                    connectionThread = null;
                }
                if (readerThread != null)
                { 
                    readerThread.Abort();
                    readerThread = null;
                }
                if (transmitter != null)
                {
                    // Fields are nulled so that Send falls through to doing nothing and a later
                    // Start builds fresh sockets.
                    transmitter.Close();
                    transmitter = null;
                }
                if (receiver != null)
                {
                    receiver.Close();
                    receiver = null;
                }
            }
        }

        public void Start()
        {
            // Ignored while a session is alive; call Stop first to reconnect with changed
            // settings.
            if (!alive)
            {
                try {
                // The condition covers only the endpoint assignment below. The thread is created
                // and started either way, and Main then finds remoteEnd null and exits without
                // connecting. A SendPort above 65535 makes the IPEndPoint constructor throw, which
                // the catch records.
                if (IPAddress != null && IPAddress.Length > 0 && SendPort > -1)
                    remoteEnd = new IPEndPoint(System.Net.IPAddress.Parse(IPAddress), SendPort);
                    connectionThread = new Thread(Main);
                    // The thread takes the caller's UI culture, so exception messages stored in
                    // ErrorMessage come out in the same language.
                    connectionThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    connectionThread.Priority = ThreadPriority.Normal;
                    if (connectionThread != null)
                    {
                        // Only reached when everything above succeeded; an earlier exception
                        // leaves alive false, so Start can be retried.
                        alive = true;
                        connectionThread.Start();
                    }
                }
                catch (Exception ex) {
                    // Parse errors and out-of-range ports end up here, and no thread is started.
                    ErrorMessage = ex.Message;
                }
            }
        }

        /// <summary>
        /// Connection thread body. It waits 500 ms, opens the connection chosen by device type and
        /// protocol, then hands the thread to Receive for the rest of the session.
        /// </summary>
        private void Main()
        {
            Thread.Sleep(500);

            try
            {
                if (IPAddress != null && IPAddress.Length > 0 && remoteEnd != null)
                {
                    // TcpClient connects inside its constructor, resolving IPAddress as a host
                    // name or address. This path does not change connected.
                    if (this is DeviceITachIR)
                    {
                        iTachIRClient = new TcpClient(IPAddress, SendPort);
                        iTachStream = iTachIRClient.GetStream();

                        Receive();
                    }
                    else
                    {
                        // remoteEnd is refreshed from the current settings, but the Connect below
                        // uses the separate remote endpoint built next.
                        remoteEnd.Address = System.Net.IPAddress.Parse(IPAddress);
                        remoteEnd.Port = SendPort;

                        if (Protocol == DeviceSocketType.UDP)
                        {
                            transmitter = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                            receiver = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                        }
                        else
                        {
                            transmitter = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                            receiver = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        }

                        // The port offsets are never assigned here, so remote uses SendPort and
                        // local the ReceivePort set, or SendPort when none is set.
                        var remote = new IPEndPoint(System.Net.IPAddress.Parse(IPAddress), SendPort + remotePortOffset);
                        // Example: SendPort 4998 with ReceivePort 0 binds locally to 4998; with
                        // ReceivePort 5000 it binds to 5000.
                        var local = new IPEndPoint(System.Net.IPAddress.Any, (ReceivePort > 0 ? ReceivePort : SendPort) + localPortOffset);
                        // SendPort and ReceivePort are rewritten on every connect, so saved
                        // settings reflect the ports actually used.
                        SendPort = remote.Port;
                        ReceivePort = local.Port;

                        // ReuseAddress has to be set before Bind to take effect. Both sockets get
                        // 32768-byte send and receive buffers.
                        receiver.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
                        receiver.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 32768);
                        transmitter.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveBuffer, 32768);
                        receiver.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 32768);
                        transmitter.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendBuffer, 32768);

                        // For UDP, Connect only fixes the default destination for Send, with no
                        // handshake. For TCP it blocks until the device accepts, or throws a
                        // SocketException that ends the thread through the catch below.
                        transmitter.Connect(remote);
                        // For TCP the receiver is bound but never listens or connects; Receive
                        // reads from transmitter instead.
                        receiver.Bind(local);

                        connected = true;
                        // On the socket path Receive loops until the thread is aborted, so Main
                        // does not return from a successful connect on its own.
                        Receive();
                    }
                }
                else
                    connected = false;
            }
            catch (ThreadAbortException) {
                // ThreadAbortException is raised again at the end of any catch block in Receive,
                // so an abort from Stop reaches this handler whether it hit the sleep, the connect
                // or the reading loop.
                connected = false; 
            }
            catch (SocketException ex) {
                // A refused or failed connect records its message and ends the thread, but alive
                // stays true, so Stop must be called before Start tries again.
                ErrorMessage = ex.Message;
                connected= false; }
        }

        /// <summary>
        /// The iTach branch builds CRLF-ended ASCII lines from the stream and raises each one. The
        /// other branch polls the socket and forwards raw blocks.
        /// </summary>
        private void Receive()
        {
            // for iTach IR device
            if (this is DeviceITachIR)
            {
                // Read information from client TCP stream
                Byte[] frame = new byte[256];
                // oldData holds the latest chunk as text; data holds the line being built across
                // chunks.
                string oldData = string.Empty;
                string data = string.Empty;

                try {
                while (true)
                {
                    // Read blocks until data arrives; a value of 0 means the peer closed the
                    // stream, and reading then stops.
                    int bytes = iTachStream.Read(frame, 0, frame.Length);
                    if (bytes == 0)
                        return;
                    // The local bytes hides the field of the same name. ASCII decoding turns any
                    // byte above 127 into '?'.
                    oldData = System.Text.Encoding.ASCII.GetString(frame, 0, bytes);

                    // if data contains sendir than set data 
                    if (oldData.Contains("sendir"))
                    {
                        data = oldData;
                    }
                    // else if data contains IR reset data
                    else if (oldData.Contains("IR"))
                    {
                        data = "";
                    }
                    // else append data at the end
                    else
                    {
                        data += oldData;
                    }

                    // Contains is case-sensitive, so a chunk with lowercase "sendir" passes this
                    // test, while a chunk with uppercase IR is never emitted. A chunk containing
                    // "sendir" also discards any partial text gathered before it.
                    if (!oldData.Contains("IR")) // data containing "sendir..." to start is read
                    {
                        // Example: chunks "abc" then "def\r\n" give data "abc", then "abcdef\r\n".
                        // The CRLF is found and stripped, and "abcdef" is stored and raised. A
                        // chunk holding two lines is raised as one string with both CRLFs removed.
                        if (oldData.Contains("\r\n"))
                        {

                            // replace the end "\r\n" with empty string
                            data = data.Replace("\r\n", "");

                            System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();
                            byte[] newBytes = asen.GetBytes(data);
                            // Set before handlers run, so they can read it as well as the bytes.
                            LastReceivedString = data;

                            if (BytesReceivedEvent != null)
                            {
                                BytesReceivedEvent(newBytes);
                            }
                            data = string.Empty;
                        }
                    }
                }

                // because of Abort was exception and crash of application Catch was added
                }
                catch {
                    // Any read failure, including one caused by Stop closing the stream, ends the
                    // iTach branch; it never falls through to the socket code below.
                    return;
                }
            }
            

            // Reached only by non-iTach devices. UDP data arrives on the bound receiver, while TCP
            // data comes back on the connected transmitter.
            var source = Protocol == DeviceSocketType.UDP ? receiver : transmitter;
            while (true)
            {
                // Every exception is swallowed and the loop continues after the sleep, including
                // ones thrown by event handlers or by a socket closed in Stop. Only a thread abort
                // ends the loop.
                try
                {
                    // Available is polled rather than blocking in Receive, so the 10 ms sleep sets
                    // the polling rate when nothing is waiting.
                    while (source.Available > 0)
                    {
                        // The buffer is sized to what is queued now. For UDP one Receive returns
                        // one datagram, and count trims the copy to what actually arrived.
                        var frame = new Byte[source.Available];

                        var count = source.Receive(frame);
                        // A fresh array per block means a handler that keeps an earlier array sees
                        // its contents unchanged by later reads.
                        bytes = new Byte[count];
                        Array.Copy(frame, bytes, count);

                        // Example: a 1200-byte block is raised to handlers but leaves
                        // LastReceivedString unchanged; a 20-byte block updates both.
                        if (bytes.Length < 1000)
                            LastReceivedString = System.Text.Encoding.ASCII.GetString(bytes, 0, bytes.Length);

                        if (BytesReceivedEvent != null)
                            BytesReceivedEvent(bytes);
                    }
                }
                catch
                {
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Writes raw bytes on whatever connection Main opened, and does nothing before a
        /// connection exists or after Stop. Socket, abort and disposed errors clear connected
        /// instead of propagating; other exceptions reach the caller.
        /// </summary>
        public void Send(byte[] toSend)
        {
            try
            {
                if (this is DeviceITachIR)
                {
                    if (iTachIRClient != null && iTachStream != null)
                    {
                        // replace sendir,"ci"X:2:1 with sendir,"ci"X:1:right output number
                        // because now we allways send infrared to output 1
                        System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();
                        // Example: with IROutput 3, "sendir,2:1,..." becomes "sendir,1:3,...", and
                        // text without that exact prefix is sent unchanged. The ASCII round trip
                        // turns bytes above 127 into '?'.
                        string test = asen.GetString(toSend);
                        test = test.Replace("sendir,2:1", "sendir,1:" + ((DeviceITachIR)this).IROutput);
                        toSend = asen.GetBytes(test);

                        iTachStream.Write(toSend, 0, toSend.Length);
                    }
                }
                else if (transmitter != null)
                    transmitter.Send(toSend);
            }
            catch (ThreadAbortException) { connected = false; }
            catch (SocketException ) { connected = false; }
            catch (ObjectDisposedException ) { connected = false; }
        }
        #endregion

        #region ISerializable Members
        /// <summary>
        /// Chains with an empty name, no icon and image index 0.
        /// </summary>
        public IxvaraNetworkDevice() : this("", null, 0) { }
        public IxvaraNetworkDevice(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
        }

        /// <summary>
        /// deserialization constructor for xml and binary deserialization.
        /// </summary>
        /// <param name="info">Serialization info (value queue)</param>
        /// <param name="ctxt">Streaming context</param>
        protected IxvaraNetworkDevice(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // Each value is read in its own try, so data lacking a key still loads, taking the
            // same default as the field initializer.
            try { sendPort = info.GetInt32("SendPort"); } catch { sendPort = 0; }
            try { receivePort = info.GetInt32("ReceivePort"); } catch { receivePort = 0; }
            try { sendInterval = info.GetInt32("SendInterval"); } catch { sendInterval = 0; }
            try { ipAddress = info.GetString("IPAddress"); } catch { ipAddress = "0.0.0.0"; }
            try { protocol = (DeviceSocketType)info.GetValue("Protocol", typeof(DeviceSocketType)); } catch { protocol = DeviceSocketType.TCP; }
            try { useLocalEndPoint = info.GetBoolean("UseLocalEndPoint"); } catch { useLocalEndPoint = false; }
        }
        /// <summary>
        /// filling the provided serialization info object with this data.
        /// </summary>
        /// <param name="info">Serialization info object</param>
        /// <param name="ctxt">streaming context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // Base data goes first, and each key must match the name the constructor above reads.
            base.GetObjectData(info, ctxt);

            info.AddValue("SendPort", sendPort);
            info.AddValue("ReceivePort", receivePort);
            info.AddValue("SendInterval", sendInterval);
            info.AddValue("IPAddress", ipAddress);
            info.AddValue("Protocol", protocol);
            info.AddValue("UseLocalEndPoint", useLocalEndPoint);
        }

        public override string ToString()
        {
            // Example: display name Amp, SendPort 4998 and TCP give "Amp: " plus the address, then
            // ":4998(TCP)", then IsActiveString.
            return this.DisplayName + ": " + ipAddress + ":" + sendPort.ToString() + "(" + protocol.ToString() + ")" + IsActiveString;
        }

        /// <summary>
        /// Start and Main overwrite this with the last caught exception message and never reset it.
        /// </summary>
        public string ErrorMessage = "";
        /// <summary>
        /// Holds the latest text from Receive: a whole CRLF-stripped line for iTach IR, or the
        /// ASCII decoding of a socket block under 1000 bytes.
        /// </summary>
        public string LastReceivedString = "";

        #endregion
    }
    #endregion

    #region DeviceITachBase
    /// <summary>
    /// Plain iTach network device that defaults to TCP on port 4998, offers no commands, and is
    /// identified by type, address and send port.
    /// </summary>
    [Serializable]
    public class DeviceITachBase : IxvaraNetworkDevice, ISerializable
    {
        #region Constructors
        public DeviceITachBase() : this("", null, 0) {}

        public DeviceITachBase(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
            // Deserialization uses the other constructor, so saved port values are not replaced by
            // these defaults.
            this.Protocol = DeviceSocketType.TCP;
            this.ReceivePort = this.SendPort = 4998;
        }

        /// <summary>
        /// Leaves deviceType unchanged.
        /// </summary>
        protected override void SetDeviceType()
        {
            // do nothing
        }

        /// <summary>
        /// Copies the shared settings through an object initializer. SendInterval, UseLocalEndPoint
        /// and connection state are not copied, so the clone starts unconnected.
        /// </summary>
        public override IxvaraDevice Clone()
        {
            return new DeviceITachBase(name, icon, imageIndex)
            {
                description = description,
                displayName = displayName,
                isActive = isActive,
                IPAddress = IPAddress,
                Protocol = Protocol,
                ReceivePort = ReceivePort,
                SendPort = SendPort
            };
        }
        #endregion

        #region ISerializable members

        protected DeviceITachBase(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }

        #endregion

        protected override System.Collections.Generic.List<Code.IxvaraCommand> CreateCommandsCollection()
        {
            System.Collections.Generic.List<Code.IxvaraCommand> list = new System.Collections.Generic.List<Code.IxvaraCommand>();

            return list;
        }

        public override string ToString()
        {
            return this.DisplayName + ": " + this.IPAddress + ":" + this.SendPort.ToString() + "(" + this.Protocol.ToString() + ")" + this.IsActiveString;
        }

        /// <summary>
        /// Returns only the full runtime type name, such as "SharedLibrary.Devices.DeviceITachBase"
        /// for this class.
        /// </summary>
        public override object[] Properties2ObjectArray()
        {
            return new object[]
            {
                this.GetType().ToString(),
            };
        }

        /// <summary>
        /// Matches any DeviceITachBase, subclasses included, that has the same deviceType,
        /// IPAddress text and SendPort. IR and relay devices differ through the deviceType their
        /// SetDeviceType assigns. Addresses compare as exact strings.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is DeviceITachBase)
            {
                DeviceITachBase other = (DeviceITachBase)obj;
                if (other.deviceType == this.deviceType &&
                    other.IPAddress == this.IPAddress &&
                    other.SendPort == this.SendPort)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// Reports "TCP" as fixed text along with the send port; the receive port is not listed.
        /// </summary>
        public override System.Collections.Generic.Dictionary<string, string> GetConfigurationInfo()
        {
            return new System.Collections.Generic.Dictionary<string, string> 
            {
                { "Protocol", "TCP" },
                { "IP address", this.IPAddress },
                { "Port", this.SendPort.ToString()}
            };
        }
    }
    #endregion

    #region DeviceITachIR

    /// <summary>
    /// iTach device for which IxvaraNetworkDevice uses a TcpClient stream, line-based receiving and
    /// output rewriting in Send.
    /// </summary>
    [Serializable]
    public class DeviceITachIR : DeviceITachBase, ISerializable
    {
        #region Constructors
        public DeviceITachIR() : this("", null, 0) { }

        public DeviceITachIR(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        { 
        }
        #endregion

        #region ISerializable members

        protected DeviceITachIR(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // Data saved without IROutput loads with output 1, matching the field's initializer.
            try { this.irOutput = info.GetInt32("IROutput"); }
            catch { this.irOutput = 1; }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            info.AddValue("IROutput", this.irOutput);
        }

        #endregion

        #region Additional properties

        /// <summary>
        /// Output number that Send writes into outgoing sendir commands.
        /// </summary>
        private int irOutput = 1;
        public int IROutput 
        {
            get { return this.irOutput; }
            set { this.irOutput = value; }
        }
        #endregion

        #region Device Type
        protected override void SetDeviceType()
        {
            this.deviceType = DeviceProtocolType.iTachIR;
        }
        #endregion

        #region Clone

        /// <summary>
        /// Copies address, send port and output, plus a Clone() of each non-null custom command
        /// into a new list. Protocol and ReceivePort keep the constructor values TCP and 4998.
        /// </summary>
        public override IxvaraDevice Clone()
        {
            DeviceITachIR clone = new DeviceITachIR(name, icon, imageIndex);
            // clone base properties
            clone.description = description;
            clone.displayName = displayName;
            clone.isActive = isActive;

            // clone network properties
            clone.IPAddress = IPAddress;
            clone.SendPort = SendPort;

            // clone device-specific
            clone.irOutput = irOutput;

            // clone custom commands
            clone.CustomCommands = new System.Collections.Generic.List<Code.IxvaraCommand>();
            // A null source list gives the clone an empty list, and null entries are dropped.
            if (this.CustomCommands != null)
            {
                foreach (Code.IxvaraCommand command in this.CustomCommands)
                {
                    if (command != null)
                    {
                        clone.CustomCommands.Add((Code.IxvaraCommand)command.Clone());
                    }
                }
            }

            return clone;
        }
        #endregion

        protected override System.Collections.Generic.List<Code.IxvaraCommand> CreateCommandsCollection()
        {
            System.Collections.Generic.List<Code.IxvaraCommand> list = new System.Collections.Generic.List<Code.IxvaraCommand>();

            return list;
        }

    }

    #endregion

    #region DeviceITachRelay

    /// <summary>
    /// iTach relay device that offers one SetChannelValue command.
    /// </summary>
    [Serializable]
    public class DeviceITachRelay : DeviceITachBase, ISerializable
    {
        #region Constructors
        public DeviceITachRelay() : this("", null, 0) { }

        public DeviceITachRelay(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
            // Repeats the values DeviceITachBase already sets.
            this.Protocol = DeviceSocketType.TCP;
            this.ReceivePort = this.SendPort = 4998;
        }
        #endregion

        #region ISerializable members

        protected DeviceITachRelay(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);

        }

        #endregion

        #region Device Type
        protected override void SetDeviceType()
        {
            this.deviceType = DeviceProtocolType.iTachRelay;
        }
        #endregion

        #region Clone

        /// <summary>
        /// Copies base and address settings and the send port; custom commands are not carried
        /// over.
        /// </summary>
        public override IxvaraDevice Clone()
        {
            DeviceITachRelay clone = new DeviceITachRelay(name, icon, imageIndex);
            // clone base properties
            clone.description = description;
            clone.displayName = displayName;
            clone.isActive = isActive;

            // clone network properties
            clone.IPAddress = IPAddress;
            clone.SendPort = SendPort;

            return clone;
        }
        #endregion

        protected override System.Collections.Generic.List<Code.IxvaraCommand> CreateCommandsCollection()
        {
            System.Collections.Generic.List<Code.IxvaraCommand> list = new System.Collections.Generic.List<Code.IxvaraCommand>();

            // One send command, SetChannelValue, with byte list {1, 0, 0} and two byte parameters.
            // OutputRelay defaults to 1 with 1 and 3 given for its MinMax control; Value defaults
            // to 0 with 0 and 1.
            var command = new Code.IxvaraEvent(this, "SetChannelValue", new List<Byte>() {1, 0, 0}, 0,
                                                new List<Code.IxvaraCommandParameter>() {
                                                new Code.IxvaraCommandParameter(1, "OutputRelay", 1 ,
                                                    Code.ParameterType.Byte, 1, 3, Code.ControlType.MinMax ),
                                                new Code.IxvaraCommandParameter(2, "Value", 0 ,
                                                    Code.ParameterType.Byte, 0, 1, Code.ControlType.MinMax )
                                                },
                                                Code.CommandType.Send);
            // Offered on buttons, media and labels for the listed triggers.
            command.AllowedObjectTypes = new Code.Properties.ObjectType[] { 
                Code.Properties.ObjectType.Button, Code.Properties.ObjectType.Media, Code.Properties.ObjectType.Label };
            command.AllowedTriggerTypes = new Code.CommandTrigger[] { 
                Code.CommandTrigger.OnButtonDown, Code.CommandTrigger.OnButtonUp, 
                Code.CommandTrigger.OnClick, Code.CommandTrigger.OnDoubleClick, 
                Code.CommandTrigger.OnExit, Code.CommandTrigger.OnHoldDown, 
                Code.CommandTrigger.OnLoad, 
                Code.CommandTrigger.OnTimer, Code.CommandTrigger.OnChange };
            list.Add(command);

            return list;
        }
    }
    #endregion

    #region DeviceEMail
    /// <summary>
    /// Stores host, port, account and sender as strings and offers one SendEMail command; it has no
    /// connection logic here.
    /// </summary>
    [Serializable]
    public class DeviceEMail : IxvaraDevice, ISerializable
    {
        #region Constructors
        public DeviceEMail() : this("", null, 0) { }

        public DeviceEMail(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
        }

        #endregion

        #region ISerializable members

        protected DeviceEMail(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // Unlike the network classes, these reads have no fallback, so data missing any of
            // these keys fails to load with a SerializationException.
            Host = info.GetString("Host");
            Port = info.GetString("Port");
            Username = info.GetString("Username");
            Password = info.GetString("Password");
            From = info.GetString("From");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);

            info.AddValue("Host", Host);
            info.AddValue("Port", Port);
            info.AddValue("Username", Username);
            info.AddValue("Password", Password);
            info.AddValue("From", From);
        }

        #endregion

        /// <summary>
        /// Copies every setting, the password included.
        /// </summary>
        public override IxvaraDevice Clone()
        {
            return new DeviceEMail(name, icon, imageIndex)
            {
                description = description,
                displayName = displayName,
                isActive = isActive,
                Host = Host,
                Port = Port,
                Username = Username,
                Password = Password,
                From = From
            };
        }

        /// <summary>
        /// Compares host, port, username and sender but not the password, so two devices that
        /// differ only in password are equal.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other is DeviceEMail)
            {
                DeviceEMail otherDevice = (DeviceEMail)other;
                if (otherDevice.Host == Host &&
                    otherDevice.Port == Port &&
                    otherDevice.Username == Username &&
                    otherDevice.From == From)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        // properties for email
        private string host = "";
        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        /// <summary>
        /// Kept as text, unlike the integer ports of network devices; nothing here parses it.
        /// </summary>
        private string port = "";
        public string Port
        {
            get { return port; }
            set { port = value; }
        }

        private string username = "";
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        private string password = "";
        public string Password
        {
            get { return password; }
            set { password = value; }
        }

        private string from = "";
        public string From
        {
            get { return from; }
            set { from = value; }
        }

        protected override System.Collections.Generic.List<Code.IxvaraCommand> CreateCommandsCollection()
        {
            System.Collections.Generic.List<Code.IxvaraCommand> list = new System.Collections.Generic.List<Code.IxvaraCommand>();

            // SendEMail takes To, Subject, Body and Attachment as text, and the Attachment control
            // also accepts a URL.
            var command = new Code.IxvaraEvent(this, "SendEMail", new List<Byte>() { 1, 0 }, 0,
                                                new List<Code.IxvaraCommandParameter>() {
                                                new Code.IxvaraCommandParameter(1, "To", "" ,
                                                    Code.ParameterType.String, Code.ControlType.ChooseSystemVariableOrText ),
                                                new Code.IxvaraCommandParameter(1, "Subject", "" ,
                                                    Code.ParameterType.String, Code.ControlType.ChooseSystemVariableOrText ),
                                                new Code.IxvaraCommandParameter(2, "Body", "" ,
                                                    Code.ParameterType.String, Code.ControlType.ChooseSystemVariableOrText ),
                                                new Code.IxvaraCommandParameter(3, "Attachment", "" ,
                                                    Code.ParameterType.String, Code.ControlType.ChooseSystemVariableTextOrUrl )
                                                },
                                                Code.CommandType.Send);
            // Textfield is allowed here in addition to the object types the relay command permits.
            command.AllowedObjectTypes = new Code.Properties.ObjectType[] { 
                Code.Properties.ObjectType.Button,
                Code.Properties.ObjectType.Media, 
                Code.Properties.ObjectType.Label,
                Code.Properties.ObjectType.Textfield};
            command.AllowedTriggerTypes = new Code.CommandTrigger[] { 
                Code.CommandTrigger.OnButtonDown, Code.CommandTrigger.OnButtonUp, 
                Code.CommandTrigger.OnClick, Code.CommandTrigger.OnDoubleClick, 
                Code.CommandTrigger.OnExit, Code.CommandTrigger.OnHoldDown, 
                Code.CommandTrigger.OnLoad, 
                Code.CommandTrigger.OnTimer, 
                Code.CommandTrigger.OnChange };
            list.Add(command);

            return list;
        }

        protected override void SetDeviceType()
        {
            this.deviceType = DeviceProtocolType.EMail;
        }

        public override object[] Properties2ObjectArray()
        {
            return new object[]
            {
                this.GetType().ToString(),
            };
        }

        /// <summary>
        /// The password appears only as a fixed mask, so configuration listings do not show its
        /// value.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationInfo()
        {
            return new Dictionary<string, string> 
            {
                {"Host", this.Host},
                {"Port", this.Port},
                {"Username", this.Username},
                {"Password", "*****" },
                {"From", this.From }
            };
        }

        /// <summary>
        /// Example: display name Mail, host and port "25" give "Mail: " plus the host, then ":25",
        /// then IsActiveString.
        /// </summary>
        public override string ToString()
        {
            return this.displayName + ": " + this.Host + ":" + this.Port + IsActiveString;
        }
    }
    #endregion

    #region IxvaraNetworkAndRS232Device
    /// <summary>
    /// Adds serial line settings to a network device. They are stored and serialized here, and
    /// ToString shows either the port name or the network address depending on Protocol.
    /// </summary>
    [Serializable]
    public abstract class IxvaraNetworkAndRS232Device : IxvaraNetworkDevice, ISerializable
    {
        #region Constructors
        public IxvaraNetworkAndRS232Device() : this("", null, 0) { }

        public IxvaraNetworkAndRS232Device(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
        }
        #endregion

        #region Properties
        private string portName = "";
        public string PortName
        {
            get { return portName; }
            set { portName = value; }
        }

        /// <summary>
        /// Defaults are 9600 baud, even parity, 8 data bits and one stop bit.
        /// </summary>
        private int baudRate = 9600;
        public int BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }

        private Parity parity = Parity.Even;
        public Parity Parity
        {
            get { return parity; }
            set { parity = value; }
        }

        private int dataBits = 8;
        public int DataBits
        {
            get { return dataBits; }
            set { dataBits = value; }
        }

        private StopBits stopBits = StopBits.One;
        public StopBits StopBits
        {
            get { return stopBits; }
            set { stopBits = value; }
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// deserialization constructor for xml and binary deserialization.
        /// </summary>
        /// <param name="info">Serialization info (value queue)</param>
        /// <param name="ctxt">Streaming context</param>
        protected IxvaraNetworkAndRS232Device(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            // Separate try blocks per key mean data without serial keys loads with the same
            // defaults as the initializers.
            try { portName = info.GetString("PortName"); } catch { portName = ""; }
            try { baudRate = info.GetInt32("BaudRate"); } catch { baudRate = 9600; }
            try { parity = (Parity)info.GetValue("Parity", typeof(Parity)); } catch { parity = Parity.Even; }
            try { dataBits = info.GetInt32("DataBits"); } catch { dataBits = 8; }
            try { stopBits = (StopBits)info.GetValue("StopBits", typeof(StopBits)); } catch { stopBits = StopBits.One; }
        }
        /// <summary>
        /// filling the provided serialization info object with this data.
        /// </summary>
        /// <param name="info">Serialization info object</param>
        /// <param name="ctxt">streaming context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);

            info.AddValue("PortName", portName);
            info.AddValue("BaudRate", baudRate);
            info.AddValue("Parity", parity);
            info.AddValue("DataBits", dataBits);
            info.AddValue("StopBits", stopBits);
        }
        #endregion

        public override string ToString()
        {
            // Serial devices show DisplayName, PortName and the active text; any other protocol
            // uses the network form with address and port.
            if (this.Protocol == DeviceSocketType.Serial)
                return this.DisplayName + ": " + this.portName + IsActiveString;
            else
                return base.ToString();
        }
    }
    #endregion

    #region IxvaraWebDevice
    /// <summary>
    /// Stores proxy, port and optional credentials for web access and serializes them; nothing here
    /// makes requests.
    /// </summary>
    [Serializable]
    public abstract class IxvaraWebDevice : IxvaraDevice, ISerializable
    {
        #region Constructors
        public IxvaraWebDevice() : this("", null, 0) { }

        public IxvaraWebDevice(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
        }
        #endregion

        #region Properties
        private string proxy = "";
        public string Proxy
        {
            get { return proxy; }
            set { proxy = value; }
        }

        private int port;
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        private bool authRequired;
        public bool AuthentificationRequired
        {
            get { return authRequired; }
            set { authRequired = value; }
        }

        private string username = "";
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        private string password = "";
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
        #endregion

        #region ISerializable Members

        /// <summary>
        /// deserialization constructor for xml and binary deserialization.
        /// </summary>
        /// <param name="info">Serialization info (value queue)</param>
        /// <param name="ctxt">Streaming context</param>
        protected IxvaraWebDevice(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {

            // All five reads share one try, so the first missing key stops the rest. Fields read
            // before it keep their values, and later ones keep their initializers. Example: data
            // with Proxy and Port but no AuthentificationRequired loads both and leaves the flag
            // false and the credentials empty.
            try
            {
                proxy = info.GetString("Proxy");
                port = info.GetInt32("Port");
                authRequired = info.GetBoolean("AuthentificationRequired");
                username = info.GetString("Username");
                password = info.GetString("Password");
            }
            catch
            {
            }
        }
        /// <summary>
        /// filling the provided serialization info object with this data.
        /// </summary>
        /// <param name="info">Serialization info object</param>
        /// <param name="ctxt">streaming context</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);

            // Key names, including the spelling of AuthentificationRequired, must match the
            // constructor above.
            info.AddValue("Proxy", proxy);
            info.AddValue("Port", port);
            info.AddValue("AuthentificationRequired", authRequired);
            info.AddValue("Username", username);
            info.AddValue("Password", password);
        }
        #endregion

    }
    #endregion

}

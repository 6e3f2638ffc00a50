/*
 * Manages one device's connection: it copies the device settings, builds a UDP, TCP or serial
 * connection in Start, runs its Main loop on a background thread and tears it down in Stop.
 * Outgoing telegrams pass through Send, which sends at once or queues them in a 256-slot ring
 * buffer that a thread-pool timer drains every SendInterval ms under the same lock. The alive flag
 * and the connection's own Connected state together drive ConnectionText and the
 * ConnectionStateChangedEvent that observers listen to. An optional Windows Forms timer restarts
 * the connection periodically. Start must run before Send has any effect.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using priberel.EIB;
using System.Data;
using priberel.Helper;
using priberel.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using SharedLibrary.Code;
using SharedLibrary.Components;
using SharedLibrary.Devices;
using SharedLibrary.Helper;
using Microsoft.Win32;
using priberel.AppCode;
using System.Timers;

namespace priberel.AppCode
{
    /// <summary>
    /// Owns the connection object and its thread; Dispose stops both and releases the reconnect
    /// timer.
    /// </summary>
    public class ConnectionController : IDisposable
    {
        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// Runs Connection.Main; it is set only in Start and cleared in Stop.
        /// </summary>
        private Thread connectionThread = null;
        /// <summary>
        /// Exists only for user devices with a positive reconnect interval; otherwise it stays
        /// null.
        /// </summary>
        private System.Windows.Forms.Timer reconnect = null;
        /// <summary>
        /// Seconds; Start multiplies it by 1000 for the timer interval.
        /// </summary>
        private int reconnectTimeout = 30020;

        /// <summary>
        /// While non-empty, ErrorMessage returns this text instead of the connection's message.
        /// </summary>
        private string statusMessageOverride = null;

        // Send Interval Stuff
        private byte[][] sendBuffer = null;
        /// <summary>
        /// Next free slot in sendBuffer; it wraps to 0 after the last slot.
        /// </summary>
        private int writePointer = 0;
        /// <summary>
        /// Next slot to send from the queue; it wraps like writePointer.
        /// </summary>
        private int readPointer = 0;
        /// <summary>
        /// DateTime ticks of the most recent send. Send compares against it to decide whether the
        /// interval has passed.
        /// </summary>
        private long lastSendTime = 0;
        /// <summary>
        /// Both flags are needed because equal pointers mean either an empty or a full queue.
        /// </summary>
        private bool sendBufferEmpty = false;
        private bool sendBufferFull = false;
        /// <summary>
        /// Drains the queue on a thread-pool thread; it is null whenever no drain is pending.
        /// </summary>
        private System.Threading.Timer sendBufferCallbackTimer = null;
        private const int SendBufferSize = 256;

        /// <summary>
        /// Backing field of Alive; ConnectionText reads it directly.
        /// </summary>
        private bool alive;

        // Public variables
        public DeviceConnection Connection = null;
        /// <summary>
        /// Stays UDP unless the constructor finds an internal or network device.
        /// </summary>
        public DeviceSocketType SocketType = DeviceSocketType.UDP;
        public DeviceProtocolType DeviceType;
        public int Port;
        public string IP;
        public bool UseLocalEndPoint = false;
        public int BaudRate;
        public Parity Parity;
        public StopBits StopBits;
        public int DataBits;
        public string COMPortName;
        public bool IsMaster;
        public string WebProxyHost;
        public int WebProxyPort;
        public bool AuthentificationRequired;
        public string WebUserName;
        public string WebPassword;
        public int ReceivePort;
        public bool AutomaticRequest;
        public string RSSURL;
        public bool RDFFormat;
        public string OutlookProfile;
        public string OutlookPassword;
        public string OutlookFolder;
        public int OutlookRefreshInterval;

        public bool OutloolUseMinutesFilter;
        public uint OutlookMinutesFilterValue;
        public uint OutlookMinutesFilterValueAfterBegin;
        public uint OutlookDaysInFuture;

        public bool OutlookSaveAppointmentsLocally;
        public EIBAddress EIBSenderAddress = null;
        public int[] ButtonAssociations;

        public byte[] CurrentlySendingBuffer = null;
        /// <summary>
        /// Collected and read outside this class; nothing here adds to it.
        /// </summary>
        public List<IxvaraCommand> AwaitedResponses = null;

        public bool DisconnectAfterEachEvent = false;
        public bool ReconnectBeforeUsage = false;
        public int ReconnectBeforeUsageWaitTime = 0;
        public bool ReconnectAfterUsage = false;

        public string LastReceivedString;
        public int SendInterval;
        public string Name;
        public bool IsActive;
        public string[][] OutputObjects = null;


        // logging the raw byte data transerred 
        public DebugWindowDeviceProtocol Logger = null;

        /// <summary>
        /// Observers receive the controller's Name and the current ConnectionText.
        /// </summary>
        public delegate void ConnectionStateChanged(string name, string connectionState);
        public event ConnectionStateChanged ConnectionStateChangedEvent;
        /// <summary>
        /// Forwards the connection's own state changes, adding this controller's name and the
        /// recomputed text.
        /// </summary>
        private void Connection_ConnectionStateChangedEvent()
        {
            if (this.ConnectionStateChangedEvent != null)
                ConnectionStateChangedEvent(this.Name, this.ConnectionText);
        }

        /// <summary>
        /// Takes the connection settings of the device: socket type, address and ports, serial
        /// port, web, RSS and Outlook settings, the EIB sender address and the reconnect options.
        /// Serial devices get the COMPort socket type that Start opens a serial client for. Remote
        /// buttons are associated with the project's macro functions by their remote index.
        /// Nothing is opened here; Start builds the connection and its protocol.
        /// </summary>
        public ConnectionController(IxvaraDevice device, SharedLibrary.Code.Properties.ProjectProperties props)
        {
            this.Name = device.DisplayName;
            this.IsActive = device.IsActive;
            this.DeviceType = device.DeviceType;
            // The built-in device has no connection: the viewer carries out its commands itself.
            if (device is DeviceOwnDevice)
                this.SocketType = DeviceSocketType.INTERNAL;
            this.AwaitedResponses = new List<IxvaraCommand>();
            this.sendBuffer = new byte[SendBufferSize][];
            // The queue starts empty, so the drain callback sends nothing until Send stores a
            // telegram.
            this.sendBufferEmpty = true;
            // Devices without an address or profile have none (""), which the licence count skips.
            this.IP = this.OutlookProfile = "";

            if (device is IxvaraNetworkDevice)
            {
                IxvaraNetworkDevice networkDevice = (IxvaraNetworkDevice)device;
                // Network settings override the INTERNAL type set above if a device is both.
                this.SocketType = (networkDevice.Protocol == DeviceSocketType.Serial) ? DeviceSocketType.COMPort : networkDevice.Protocol;
                this.IP = networkDevice.IPAddress;
                this.Port = networkDevice.SendPort;
                this.ReceivePort = networkDevice.ReceivePort;
                this.SendInterval = networkDevice.SendInterval;
                this.UseLocalEndPoint = networkDevice.UseLocalEndPoint;
            }
            if (device is IxvaraNetworkAndRS232Device)
            {
                IxvaraNetworkAndRS232Device serialDevice = (IxvaraNetworkAndRS232Device)device;
                this.COMPortName = serialDevice.PortName;
                this.BaudRate = serialDevice.BaudRate;
                this.Parity = serialDevice.Parity;
                this.DataBits = serialDevice.DataBits;
                this.StopBits = serialDevice.StopBits;
            }
            if (device is IxvaraWebDevice)
            {
                IxvaraWebDevice webDevice = (IxvaraWebDevice)device;
                this.WebProxyHost = webDevice.Proxy;
                this.WebProxyPort = webDevice.Port;
                this.AuthentificationRequired = webDevice.AuthentificationRequired;
                this.WebUserName = webDevice.Username;
                this.WebPassword = webDevice.Password;
            }
            if (device is DeviceRSSFeed)
            {
                this.RSSURL = ((DeviceRSSFeed)device).WebAddress;
                this.RDFFormat = ((DeviceRSSFeed)device).RDFFormat;
            }
            if (device is DeviceOutlookCalendar)
            {
                DeviceOutlookCalendar calendar = (DeviceOutlookCalendar)device;
                this.OutlookProfile = calendar.Profile;
                this.OutlookPassword = calendar.Password;
                this.OutlookFolder = calendar.Subfolder;
                this.OutlookRefreshInterval = calendar.RefreshRateInMinutes;
                this.OutloolUseMinutesFilter = calendar.UseMinutesFilter;
                this.OutlookMinutesFilterValue = calendar.MinutesFilterValue;
                this.OutlookMinutesFilterValueAfterBegin = calendar.MinutesFilterValueAfterBegin;
                this.OutlookDaysInFuture = calendar.DaysInFuture;
                this.OutlookSaveAppointmentsLocally = calendar.SaveAppointmentsLocally;
            }
            string physicalAddress = null;
            if (device is DeviceSiemensN146)
                physicalAddress = ((DeviceSiemensN146)device).PhysicalAddress;
            else if (device is DeviceSiemensN148)
                physicalAddress = ((DeviceSiemensN148)device).PhysicalAddress;
            else if (device is DeviceABBIPGateway)
                physicalAddress = ((DeviceABBIPGateway)device).PhysicalAddress;
            // A null, empty or blank address leaves EIBSenderAddress null without trying to parse
            // it.
            if (physicalAddress != null && physicalAddress.Trim().Length > 0)
            {
                // An address that does not parse leaves the sender unset; the frames then carry
                // 0.0.0, which the gateway replaces by its own address.
                try
                {
                    this.EIBSenderAddress = new EIBAddress(physicalAddress);
                }
                catch (Exception)
                {
                    this.EIBSenderAddress = null;
                }
            }
            if (device is DeviceLANDMX512InOut)
                this.AutomaticRequest = ((DeviceLANDMX512InOut)device).AutomaticRequest;
            if (device is DeviceTouchControlRemote)
            {
                DeviceTouchControlRemote remote = (DeviceTouchControlRemote)device;
                this.IsMaster = remote.IsMaster;
                if (remote.OutputObjects != null)
                {
                    // Copies each inner list into an array; a null inner list becomes an empty
                    // array, so indexing by output never meets null.
                    this.OutputObjects = new string[remote.OutputObjects.Count][];
                    for (int i = 0; i < remote.OutputObjects.Count; i++)
                        this.OutputObjects[i] = (remote.OutputObjects[i] != null) ? remote.OutputObjects[i].ToArray() : new string[0];
                }
            }
            if (device is DeviceUserDevice)
            {
                DeviceUserDevice userDevice = (DeviceUserDevice)device;
                this.ReconnectBeforeUsage = userDevice.ReconnectBeforeUsage;
                this.ReconnectAfterUsage = userDevice.ReconnectAfterUsage;
                this.ReconnectBeforeUsageWaitTime = userDevice.ReconnectBeforeUsageWaitTime;
                // The interval is in seconds; Start arms the timer, and each tick restarts the
                // connection.
                if (userDevice.ReconnectInterval > 0)
                {
                    // Worked value: a setting of 60 gives a 60000 ms tick in Start, plus this
                    // controller's index in the project.
                    this.reconnectTimeout = userDevice.ReconnectInterval;
                    this.reconnect = new System.Windows.Forms.Timer();
                    this.reconnect.Tick += new EventHandler(Reconnect_Tick);
                }
            }

            // Button n of a remote runs the macro function whose remote index is n; buttons
            // without one map to -1, which runs nothing.
            if (props != null && props.MacroFunctions != null)
            {
                // Worked example: remote indexes 0, 3 and 1 on functions 0, 1 and 2 give buttons =
                // 3 and the array [2, -1, 1]. Index 0 is skipped.
                int buttons = 0;
                foreach (MacroFunction function in props.MacroFunctions)
                    buttons = Math.Max(buttons, function.RemoteIndex);
                this.ButtonAssociations = new int[buttons];
                for (int i = 0; i < buttons; i++)
                    this.ButtonAssociations[i] = -1;
                // If two functions share a remote index, the lower function index keeps the
                // button, because a slot is filled only while it still holds -1.
                for (int i = 0; i < props.MacroFunctions.Count; i++)
                {
                    // No function has a remote index larger than buttons, so RemoteIndex - 1
                    // always falls inside the array.
                    if (props.MacroFunctions[i].RemoteIndex > 0 && this.ButtonAssociations[props.MacroFunctions[i].RemoteIndex - 1] == -1)
                        this.ButtonAssociations[props.MacroFunctions[i].RemoteIndex - 1] = i;
                }
            }
        }

        ~ConnectionController()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stops the connection first, so the thread and send timer are gone before the reconnect
        /// timer is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                Stop();
                // The try also covers devices that never created a reconnect timer.
                try
                {
                    reconnect.Dispose();
                }
                catch (Exception)
                { }
                    reconnect = null;
            }
            disposed = true;
        }

        /// <summary>
        /// Each tick restarts the connection completely. Start re-arms the timer with the same
        /// interval.
        /// </summary>
        private void Reconnect_Tick(object sender, EventArgs e)
        {
            Stop();
            Start();
        }
        
        /// <summary>
        /// Setting it raises ConnectionStateChangedEvent only when the value actually changes.
        /// Start sets it just before the thread starts, and Stop clears it first.
        /// </summary>
        public bool Alive
        {
            get
            {
                return alive;
            }
            set
            {
                if (alive != value)
                {
                    alive = value;
                    if (ConnectionStateChangedEvent != null)
                        ConnectionStateChangedEvent(Name, ConnectionText);
                }
            }
        }

        /// <summary>
        /// Worked trace: an active device that is alive and connected yields the ACTIVE text plus
        /// "/" plus the CONNECTED text. An active device that is not alive keeps the INACTIVE
        /// prefix and still gets the connected or disconnected suffix. An inactive device yields
        /// only the INACTIVE text.
        /// </summary>
        public string ConnectionText
        {
            get
            {
                String connText = RM.GetString("INACTIVE"); ;
                if (IsActive)
                {
                    if (alive)
                        connText = RM.GetString("ACTIVE");
                    if (Connected)
                        connText += "/" + RM.GetString("CONNECTED");
                    else
                        connText += "/" + RM.GetString("DISCONNECTED");
                }
                return connText;
            }
        }
        
        /// <summary>
        /// Reads false when no connection exists or the connection throws. The setter changes the
        /// connection only if its state differs, and then raises the state event.
        /// </summary>
        public bool Connected
        {
            get
            {
                try
                {
                    if (Connection != null)
                        return Connection.Connected;
                }
                catch (Exception)
                {
                }
                return false;
            }
            set
            {
                try
                {
                    if (Connection != null && Connection.Connected != value)
                    {
                        Connection.Connected = value;
                        if (ConnectionStateChangedEvent != null)
                            ConnectionStateChangedEvent(Name, ConnectionText);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns an empty string rather than null when there is no override and no connection.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                if (this.statusMessageOverride != null && this.statusMessageOverride.Length > 0)
                    return this.statusMessageOverride;
                try
                {
                    if (this.Connection != null)
                    {
                        return this.Connection.ErrorMessage;
                    }
                }
                catch (Exception)
                { }
                return "";
            }
        }

        public void Start()
        {
            // Nothing starts without a licence unless the program runs in debug mode. It also does
            // nothing for an inactive device or one that is already alive.
            if (Program.License != null || Program.InDebugMode)
            {
                if (!Alive && IsActive)
                {
                    try
                    {
                        // Only the UDP client receives these two flags. ELTAKO_KNX is always
                        // master; AKE is master or the alternative-destroying side depending on
                        // IsMaster.
                        int Master = 0, DestroyAlteratives = 0;
                        switch (DeviceType)
                        {
                            case DeviceProtocolType.EIB:
                                // This is set permanently on the controller, so it also holds
                                // after a later Stop and Start.
                                this.UseLocalEndPoint = true;
                                break;
                            case DeviceProtocolType.ELTAKO_KNX:
                                Master = 1;
                                break;
                            case DeviceProtocolType.AKE:
                                if (IsMaster)
                                    Master = 1;
                                else
                                    DestroyAlteratives = 1;
                                break;
                        }
                        // INTERNAL and any other socket type build no connection. In that case no
                        // thread starts and Alive stays false, though the reconnect timer below is
                        // still armed.
                        switch (SocketType)
                        {
                            case DeviceSocketType.UDP:
                                this.Connection = new priberel.Helper.IxvaraUDPClient(this,
                                    this.DeviceType,
                                    this.IP,
                                    this.Port,
                                    DestroyAlteratives,
                                    Master,
                                    this.UseLocalEndPoint);
                                break;
                            case DeviceSocketType.TCP:
                                // EIB and master AKE devices listen as a TCP server on Port. All
                                // other TCP devices connect out to IP and Port.
                                if (DeviceType == DeviceProtocolType.EIB)
                                    Connection = new priberel.Helper.IxvaraTCPServer(this, DeviceType, Port);
                                else if (DeviceType == DeviceProtocolType.AKE)
                                {
                                    if (IsMaster)
                                        Connection = new priberel.Helper.IxvaraTCPServer(this, DeviceType, Port);
                                    else
                                        Connection = new priberel.Helper.IxvaraTCPClient(this, DeviceType, IP, Port);
                                }
                                else
                                    Connection = new priberel.Helper.IxvaraTCPClient(this, DeviceType, IP, Port);
                                break;
                            case DeviceSocketType.COMPort:
                                Connection = new priberel.Helper.IxvaraSerialClient(this,
                                    DeviceType,
                                    COMPortName,
                                    BaudRate,
                                    Parity,
                                    DataBits,
                                    StopBits);
                                break;
                        }
                        if (Connection != null)
                        {
                            Connection.ConnectionStateChangedEvent += new DeviceConnection.ConnectionStateChanged(Connection_ConnectionStateChangedEvent);
                            // The thread is created here but started only after Alive is set, so
                            // code running in Main already sees the controller as alive.
                            connectionThread = new Thread(new ThreadStart(Connection.Main));
                            connectionThread.Priority = ThreadPriority.BelowNormal;
                        }
                        if (connectionThread != null)
                        {
                            Alive = true;
                            connectionThread.Start();
                        }
                        if (reconnect != null)
                        {
                            if (Program.CurrentProject != null)
                                reconnect.Interval = ((reconnectTimeout * 1000) + Program.CurrentProject.Controllers.IndexOf(this));
                            else
                                reconnect.Interval = (reconnectTimeout * 1000);
                            reconnect.Enabled = true;
                        }
                    }
                    catch
                    {
                        // Stop acts only if Alive was already set, so a failure while building the
                        // connection leaves nothing to undo.
                        Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless Alive is set. It keeps the queued telegrams and pointers, so they
        /// are sent after a later Start once Send creates a new drain timer.
        /// </summary>
        public void Stop()
        {
            if (this.Alive)
            {
                try
                {
                    if (sendBufferCallbackTimer != null)
                        sendBufferCallbackTimer.Dispose();
                }
                catch
                { }
                sendBufferCallbackTimer = null;
                try
                {
                    // Clearing Alive first makes Send and the drain callback stop using the
                    // connection before it is closed.
                    this.Alive = false;
                    if (reconnect != null)
                        reconnect.Enabled = false;
                    if (this.Connection != null)
                        this.Connection.Close();
                    if (this.connectionThread != null)
                        this.connectionThread.Abort();
                    this.connectionThread = null;
                    this.Connection = null;
                }
                catch
                {
                    // If closing throws, the thread is still aborted and cleared, but Connection
                    // keeps its old object until the next Start replaces it.
                    try
                    {
                        if (this.connectionThread != null)
                            this.connectionThread.Abort();
                        this.connectionThread = null;
                    }
                    catch
                    {
                    }
                }
            }
        }
        
        /// <summary>
        /// Has an event handler signature so it can be wired to a timer or control event. It acts
        /// only on a running controller.
        /// </summary>
        public void KillAndRestart(object o, EventArgs e)
        {
            if (this.connectionThread != null && this.Alive)
            {
                // While Stop and Start run, ErrorMessage shows the CONNECTING text instead of the
                // connection's own message.
                this.statusMessageOverride = RM.GetString("CONNECTING");
                this.Stop();
                this.Start();
                // ELTAKO and KNX devices have the project's EIB cache rebuilt after the restart.
                if (this.DeviceType == DeviceProtocolType.ELTAKO || this.DeviceType == DeviceProtocolType.KNX)
                    Program.CurrentProject.CreateAllEIBCache(null);
                this.statusMessageOverride = null;
            }
        }

        public void Send(byte[] toSend)
        {
            // Uses the same lock as SendBufferCallbackMethod, so the pointers and flags never
            // change while the drain is running.
            lock (this)
            {
                // UDP sends do not require a connected state. For other socket types, telegrams
                // given while disconnected are discarded, not queued.
                if (this.Alive && ((this.Connected) || this.SocketType == DeviceSocketType.UDP))
                {
                    // A telegram bypasses the queue only when the queue is empty and the interval
                    // since the last send has passed. Otherwise it goes behind the queued ones,
                    // which keeps their order. A SendInterval of 0 always sends at once.
                    if (SendInterval == 0 || (this.writePointer == this.readPointer && !this.sendBufferFull
                        && DateTime.Now.Ticks > this.lastSendTime + this.SendInterval * SCSecond.Millisecond))
                    {
                        this.Connection.Send(toSend, true);
                        this.lastSendTime = DateTime.Now.Ticks;
                    }
                    else
                    {
                        // A telegram arriving while all 256 slots are taken is not stored.
                        if (!this.sendBufferFull)
                        {
                            this.sendBuffer[this.writePointer] = toSend;
                            this.writePointer++;
                            if (this.writePointer >= this.sendBuffer.Length)
                                this.writePointer = 0;
                            // Reaching readPointer after a write means the ring has wrapped around
                            // onto unsent data.
                            if (this.writePointer == this.readPointer)
                                this.sendBufferFull = true;
                            this.sendBufferEmpty = false;
                        }
                        // The drain timer fires first after SendInterval ms and then every
                        // SendInterval ms. It disposes itself once the buffer is empty, so the
                        // next queued telegram creates a new one; Stop() disposes it too and keeps
                        // the queue, so a full queue also creates one.
                        if (this.sendBufferCallbackTimer == null)
                            this.sendBufferCallbackTimer = new System.Threading.Timer(
                                new TimerCallback(this.SendBufferCallbackMethod), null, this.SendInterval, this.SendInterval);
                    }
                }
            }
        }

        /// <summary>
        /// Sends one queued telegram per tick, oldest first. It runs on a thread-pool thread, hence
        /// the lock.
        /// </summary>
        private void SendBufferCallbackMethod(object state)
        {
            lock (this)
            {
                if (!this.sendBufferEmpty)
                {
                    // If the connection is down, the telegram is still taken off the queue, so it
                    // is dropped rather than retried.
                    if (this.Alive && ((this.Connected) || this.SocketType == DeviceSocketType.UDP))
                    {
                        this.Connection.Send(this.sendBuffer[this.readPointer], true);
                        this.lastSendTime = DateTime.Now.Ticks;
                    }
                    this.readPointer++;
                    if (this.readPointer >= this.sendBuffer.Length)
                        this.readPointer = 0;
                    // Example: with one telegram queued at slot 5, readPointer moves from 5 to 6,
                    // equals writePointer, and the queue is marked empty.
                    if (this.writePointer == this.readPointer)
                        this.sendBufferEmpty = true;
                    this.sendBufferFull = false;
                }
                // This check runs even when nothing was sent, so a timer that finds an empty queue
                // removes itself on its first tick.
                if (this.sendBufferEmpty)
                {
                    try
                    {
                        this.sendBufferCallbackTimer.Dispose();
                    }
                    catch (Exception)
                    { }
                    this.sendBufferCallbackTimer = null;
                }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using priberel.AppCode;
using priberel.Helper;
using priberel.Jukebox;
using SharedLibrary.Helper;

namespace priberel.DeviceProtocols
{
    /// <summary>
    /// Show control of a Wings Platinum player. Messages are framed as in the PC control
    /// protocol: START, length, escaped bytes (a two-byte flag, then the body), STOP. Each command
    /// sent is a flag with its parameters; the player answers a request with the same flag. The
    /// protocol sends an alive message and asks for the application status, locator position and
    /// current timeline every 500 ms, and asks for version and timeline list whenever the player
    /// answers again (the list request is flag 80; the player answers with 80, which clears the
    /// list, then one 81 per timeline). The player counts as answering while the last alive
    /// answer is no older than SCSecond.Second ticks; over UDP that is the connection state. A
    /// change of the application status from Play to Stopped ends the current timeline.
    /// </summary>
    public class DeviceProtocolWingsPlatinum : DeviceProtocol
    {
        public const byte START_BYTE = 255;
        public const byte STOP_BYTE = 254;
        public const byte SPECIAL_BYTE = 253;

        public const byte MSG_ALIVE = 40;
        public const byte MSG_FADER = 37;
        public const byte MSG_AUDIO_CHANNEL = 38;
        public const byte MSG_SWITCH = 74;
        public const byte MSG_APPLICATION_STATUS = 76;
        public const byte MSG_TEXT = 77;
        public const byte MSG_IMAGE = 78;
        public const byte MSG_TIMELINES_CLEAR = 80;
        public const byte MSG_TIMELINE = 81;
        public const byte MSG_APPLICATION_VERSION = 86;
        public const byte MSG_LOCATOR_POSITION = 88;
        public const byte MSG_CURRENT_TIMELINE = 89;
        public const byte MSG_SLAVE_NAME = 90;
        public const byte MSG_SLAVE_IP = 91;
        public const byte MSG_COMPUTER_STATUS = 92;

        private const int POLL_INTERVAL = 500;

        /// <summary>
        /// -1 unknown, 0 stopped, 1 play, 2 pause, 3 record, 4 record pause, 5 busy.
        /// </summary>
        public int ApplicationStatus = -1;
        /// <summary>
        /// Version of the player application, e.g. 4.1; 0 while not known.
        /// </summary>
        public double Version;
        public string RevisionString = "";
        public List<WingsPlatinumTimeline> Timelines = new List<WingsPlatinumTimeline>();
        /// <summary>
        /// Index into Timelines of the timeline playing; -1 for none.
        /// </summary>
        public int CurrentTimeline = -1;
        /// <summary>
        /// Duration and start offset of the timeline playing, in seconds.
        /// </summary>
        public double CurrentTimelineDuration;
        public double CurrentTimelineOffset;
        /// <summary>
        /// Position of the locator in seconds.
        /// </summary>
        public double LocatorPosition;
        public bool LoopCurrentTimeline;
        /// <summary>
        /// Set when the next end of a timeline comes from stopping it for another one, so that it
        /// does not continue a playlist or loop.
        /// </summary>
        public bool IgnoreOnFinish;
        public WingsPlatinumPlaylist CurrentPlayingPlaylist;
        /// <summary>
        /// A command that could not be sent while disconnected; it goes out once the player
        /// answers again.
        /// </summary>
        public byte[] SendOnNextConnect;

        private List<WingsPlatinumSlave> slaves = new List<WingsPlatinumSlave>();
        private long lastAliveTimestamp;
        private bool wasConnected;
        private Thread threadPoll;

        private short msg_flag;
        private int msg_length;
        private List<byte> msg_body = new List<byte>();
        private bool msg_ok;
        private bool msg_escaped;
        private WingsReadMode msg_read_mode = WingsReadMode.Normal;

        private readonly byte[] MESSAGE_ALIVE = { 0x28, 0x00 };

        public override void Initialize()
        {
            this.lastAliveTimestamp = 0;
            this.wasConnected = false;
            this.msg_read_mode = WingsReadMode.Normal;
            this.msg_escaped = false;
            this.threadPoll = new Thread(new ThreadStart(this.Poll));
            this.threadPoll.Priority = ThreadPriority.BelowNormal;
            this.threadPoll.IsBackground = true;
            this.threadPoll.Start();
        }

        public override byte[] ProcessOutput(byte[] bytes_out)
        {
            EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
            return this.WriteMessage(bytes_out);
        }

        /// <summary>
        /// Byte-by-byte state machine: START opens a frame, then length, then the two-byte flag,
        /// then the body. STOP completes the frame only when the bytes read (flag included) match
        /// the length byte, which holds the length modulo 256 so that images may be longer.
        /// SPECIAL_BYTE escapes the byte after it by flipping bit 7; a frame may span several
        /// reads.
        /// </summary>
        public override void ProcessInput(byte[] bytes_in)
        {
            EventLogger.Log("RECEIVED;" + Connection.Controller.Name, bytes_in);
            for (int i = 0; i < bytes_in.Length; i++)
            {
                byte bRead = bytes_in[i];
                if (!this.msg_escaped && bRead == SPECIAL_BYTE)
                {
                    this.msg_escaped = true;
                    continue;
                }
                if (this.msg_escaped)
                {
                    bRead = (byte)(bRead ^ 0x80);
                    this.msg_escaped = false;
                }
                else if (bRead == STOP_BYTE)
                {
                    if (this.msg_ok && this.msg_read_mode == WingsReadMode.MsgOpenExpectBody && (this.msg_body.Count & 0xff) == this.msg_length)
                        this.FinalizeInputProcessing();
                    this.msg_ok = false;
                    this.msg_read_mode = WingsReadMode.Normal;
                    continue;
                }
                else if (bRead == START_BYTE)
                {
                    this.msg_read_mode = WingsReadMode.MsgOpenExpectLength;
                    this.msg_ok = true;
                    continue;
                }

                switch (this.msg_read_mode)
                {
                    case WingsReadMode.MsgOpenExpectLength:
                        this.msg_length = bRead;
                        this.msg_body.Clear();
                        this.msg_read_mode = WingsReadMode.MsgOpenExpectFlag;
                        break;
                    case WingsReadMode.MsgOpenExpectFlag:
                        // The flag counts towards the length; its second byte switches to the
                        // body.
                        this.msg_body.Add(bRead);
                        if (this.msg_body.Count == 2)
                        {
                            this.msg_flag = (short)(this.msg_body[0] | (this.msg_body[1] << 8));
                            this.msg_read_mode = WingsReadMode.MsgOpenExpectBody;
                        }
                        break;
                    case WingsReadMode.MsgOpenExpectBody:
                        this.msg_body.Add(bRead);
                        break;
                }
            }
        }

        public override void Shutdown()
        {
            if (this.threadPoll != null)
            {
                try
                {
                    this.threadPoll.Abort();
                }
                catch (Exception) { }
                this.threadPoll = null;
            }
            Connection.Connected = false;
        }

        /// <summary>
        /// The player with this computer ID as last reported; an unknown ID gives an entry with
        /// status -1 and no name, and from then on its status, name and IP are asked for.
        /// </summary>
        public WingsPlatinumSlave FindSlave(long id)
        {
            lock (this.slaves)
            {
                foreach (WingsPlatinumSlave slave in this.slaves)
                {
                    if (slave.ID == id)
                        return slave;
                }
                WingsPlatinumSlave unknown = new WingsPlatinumSlave(id, -1, "", "");
                this.slaves.Add(unknown);
                return unknown;
            }
        }

        /// <summary>
        /// Refreshes the playback viewer on the screen's thread.
        /// </summary>
        public void UpdatePlaybackViewer()
        {
            try
            {
                if (Program.CurrentScreen != null && Program.CurrentProject != null && Program.CurrentProject.UpdatePlaybackViewerDelegate != null)
                    Program.CurrentScreen.BeginInvoke(Program.CurrentProject.UpdatePlaybackViewerDelegate);
            }
            catch (Exception ex)
            {
                Program.WriteLog("Error in DeviceProtocolWingsPlatinum.UpdatePlaybackViewer: " + ex.Message);
            }
        }

        private void UpdateJukebox()
        {
            try
            {
                if (Program.CurrentScreen != null && Program.CurrentProject != null && Program.CurrentProject.UpdateJukeboxDelegate != null)
                    Program.CurrentScreen.BeginInvoke(Program.CurrentProject.UpdateJukeboxDelegate);
            }
            catch (Exception ex)
            {
                Program.WriteLog("Error in DeviceProtocolWingsPlatinum.UpdateJukebox: " + ex.Message);
            }
        }

        private void InvokeOnScreen(MethodInvoker method)
        {
            if (Program.CurrentScreen != null)
                Program.CurrentScreen.BeginInvoke(method);
        }

        /// <summary>
        /// Handles one complete message; msg_body holds the flag in bytes 0 and 1 and the data
        /// after it. Data shorter than a message needs is ignored.
        /// </summary>
        private void FinalizeInputProcessing()
        {
            byte[] body = this.msg_body.ToArray();
            int length = body.Length;
            try
            {
                switch (this.msg_flag)
                {
                    case MSG_ALIVE:
                        this.lastAliveTimestamp = DateTime.Now.Ticks;
                        break;
                    case MSG_APPLICATION_STATUS:
                        if (length >= 3)
                            this.SetApplicationStatus((sbyte)body[2]);
                        break;
                    case MSG_APPLICATION_VERSION:
                        // Version in hundredths (410 is 4.1), then the revision text.
                        if (length >= 4)
                        {
                            this.Version = BitConverter.ToUInt16(body, 2) / 100.0;
                            this.RevisionString = Encoding.ASCII.GetString(body, 4, length - 4).TrimEnd('\0');
                        }
                        break;
                    case MSG_LOCATOR_POSITION:
                        // Milliseconds.
                        if (length >= 6)
                            this.LocatorPosition = BitConverter.ToInt32(body, 2) / 1000.0;
                        break;
                    case MSG_CURRENT_TIMELINE:
                        if (length >= 3)
                            this.CurrentTimeline = this.FindTimelineIndex(body[2]);
                        break;
                    case MSG_TIMELINES_CLEAR:
                        lock (this.Timelines)
                        {
                            this.Timelines = new List<WingsPlatinumTimeline>();
                        }
                        this.UpdateJukebox();
                        break;
                    case MSG_TIMELINE:
                        // Remote index, duration and start offset in milliseconds, then the name.
                        if (length >= 11)
                        {
                            int remoteIndex = body[2];
                            double duration = BitConverter.ToUInt32(body, 3) / 1000.0;
                            double offset = BitConverter.ToUInt32(body, 7) / 1000.0;
                            string name = Encoding.Default.GetString(body, 11, length - 11).TrimEnd('\0');
                            lock (this.Timelines)
                            {
                                int index = this.FindTimelineIndex(remoteIndex);
                                if (index >= 0)
                                {
                                    this.Timelines[index].Name = name;
                                    this.Timelines[index].Duration = duration;
                                    this.Timelines[index].OffsetStart = offset;
                                }
                                else
                                    this.Timelines.Add(new WingsPlatinumTimeline(remoteIndex, duration, name, offset));
                            }
                            this.UpdateJukebox();
                        }
                        break;
                    case MSG_COMPUTER_STATUS:
                        if (length >= 7)
                            this.FindSlave(BitConverter.ToInt32(body, 2)).Status = body[6];
                        break;
                    case MSG_SLAVE_NAME:
                        if (length >= 6)
                            this.FindSlave(BitConverter.ToInt32(body, 2)).Name = Encoding.Default.GetString(body, 6, length - 6).TrimEnd('\0');
                        break;
                    case MSG_SLAVE_IP:
                        if (length >= 6)
                            this.FindSlave(BitConverter.ToInt32(body, 2)).IP = Encoding.ASCII.GetString(body, 6, length - 6).TrimEnd('\0');
                        break;
                    case MSG_TEXT:
                        // Remote index, text flag (1 bold, 2 italic), then the text and its
                        // terminator.
                        if (length >= 4 && Program.CurrentProject != null && Program.CurrentProject.WingsData != null)
                        {
                            byte remote_index = body[2];
                            byte text_flag = body[3];
                            byte[] text = new byte[length - 4];
                            Array.Copy(body, 4, text, 0, text.Length);
                            WingsData data = Program.CurrentProject.WingsData;
                            this.InvokeOnScreen(delegate { data.SetTextDelegate(text, remote_index, text_flag); });
                        }
                        break;
                    case MSG_IMAGE:
                        if (length >= 3 && Program.CurrentProject != null && Program.CurrentProject.WingsData != null)
                        {
                            byte remote_index = body[2];
                            byte[] image = new byte[length - 3];
                            Array.Copy(body, 3, image, 0, image.Length);
                            WingsData data = Program.CurrentProject.WingsData;
                            this.InvokeOnScreen(delegate { data.SetImageDelegate(image, remote_index); });
                        }
                        break;
                    case MSG_FADER:
                    case MSG_AUDIO_CHANNEL:
                        // Index, then the level 0..32767.
                        if (length >= 5 && Program.CurrentProject != null)
                        {
                            int index = body[2];
                            int value = BitConverter.ToInt16(body, 3);
                            short flag = this.msg_flag;
                            this.InvokeOnScreen(delegate
                            {
                                if (flag == MSG_FADER)
                                {
                                    if (Program.CurrentProject.FaderValues != null && index < Program.CurrentProject.FaderValues.Count && Program.CurrentProject.FaderValues[index] != null)
                                        Program.CurrentProject.FaderValues[index].SetValue(value, null);
                                }
                                else if (Program.CurrentProject.AudioChannelValues != null && index < Program.CurrentProject.AudioChannelValues.Length && Program.CurrentProject.AudioChannelValues[index] != null)
                                    Program.CurrentProject.AudioChannelValues[index].SetValue(value, null);
                            });
                        }
                        break;
                    case MSG_SWITCH:
                        if (length >= 4 && Program.CurrentProject != null)
                        {
                            int index = body[2];
                            short value = body[3];
                            this.InvokeOnScreen(delegate
                            {
                                if (Program.CurrentProject.SwitchValues != null && index < Program.CurrentProject.SwitchValues.Count && Program.CurrentProject.SwitchValues[index] != null)
                                    Program.CurrentProject.SwitchValues[index].SetValue(value, null);
                            });
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("Error in DeviceProtocolWingsPlatinum.FinalizeInputProcessing (flag " + this.msg_flag + "): " + ex.Message);
            }
        }

        /// <summary>
        /// Going from Play to Stopped is the end of the timeline playing: unless the end is to be
        /// ignored, the timeline continues its playlist, appointment loop or own loop.
        /// </summary>
        private void SetApplicationStatus(int status)
        {
            int oldStatus = this.ApplicationStatus;
            this.ApplicationStatus = status;
            if (oldStatus == 1 && status == 0)
            {
                if (this.IgnoreOnFinish)
                {
                    this.IgnoreOnFinish = false;
                }
                else
                {
                    WingsPlatinumTimeline finished = null;
                    lock (this.Timelines)
                    {
                        if (this.CurrentTimeline >= 0 && this.CurrentTimeline < this.Timelines.Count)
                            finished = this.Timelines[this.CurrentTimeline];
                    }
                    if (finished != null)
                        finished.OnFinish();
                }
                this.UpdatePlaybackViewer();
            }
            else if (oldStatus != 1 && status == 1)
            {
                this.UpdatePlaybackViewer();
            }
        }

        private int FindTimelineIndex(int remoteIndex)
        {
            for (int i = 0; i < this.Timelines.Count; i++)
            {
                if (this.Timelines[i].RemoteIndex == remoteIndex)
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// Sends alive and status requests and, each time the player answers again, asks for
        /// version and timelines and sends a waiting command; while it answers, the status of the
        /// known players is asked for too.
        /// </summary>
        private void Poll()
        {
            while (true)
            {
                try
                {
                    Connection.Send(MESSAGE_ALIVE, true);
                    bool connected = this.lastAliveTimestamp >= (DateTime.Now.Ticks - SCSecond.Second);
                    // Over UDP only the answers show that the player is there; TCP and serial
                    // connections keep their own state, as they would drop every send while
                    // marked disconnected.
                    if (Connection.GetType() == typeof(IxvaraUDPClient))
                        Connection.Connected = connected;
                    if (connected)
                    {
                        if (!this.wasConnected)
                        {
                            Connection.Send(new byte[] { MSG_APPLICATION_VERSION, 0 }, true);
                            Connection.Send(new byte[] { MSG_TIMELINES_CLEAR, 0 }, true);
                            byte[] pending = this.SendOnNextConnect;
                            this.SendOnNextConnect = null;
                            if (pending != null)
                                Connection.Send(pending, true);
                        }
                        Connection.Send(new byte[] { MSG_APPLICATION_STATUS, 0 }, true);
                        Connection.Send(new byte[] { MSG_LOCATOR_POSITION, 0 }, true);
                        Connection.Send(new byte[] { MSG_CURRENT_TIMELINE, 0 }, true);
                        List<long> ids = new List<long>();
                        lock (this.slaves)
                        {
                            foreach (WingsPlatinumSlave slave in this.slaves)
                                ids.Add(slave.ID);
                        }
                        foreach (long id in ids)
                        {
                            byte[] idBytes = BitConverter.GetBytes((int)id);
                            foreach (short request in new short[] { MSG_COMPUTER_STATUS, MSG_SLAVE_NAME, MSG_SLAVE_IP })
                                Connection.Send(new byte[] { (byte)request, 0, idBytes[0], idBytes[1], idBytes[2], idBytes[3] }, true);
                        }
                    }
                    else if (this.wasConnected)
                    {
                        this.ApplicationStatus = -1;
                    }
                    this.wasConnected = connected;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Program.WriteLog("Error in DeviceProtocolWingsPlatinum.Poll: " + ex.Message);
                }
                Thread.Sleep(POLL_INTERVAL);
            }
        }

        /// <summary>
        /// START, the length modulo 256, the data, STOP; START, STOP and SPECIAL_BYTE within length
        /// and data are escaped as SPECIAL_BYTE and the byte with bit 7 flipped.
        /// </summary>
        private byte[] WriteMessage(byte[] data)
        {
            List<byte> send_data = new List<byte>(data.Length * 2 + 4);
            send_data.Add(START_BYTE);
            byte[] content = new byte[data.Length + 1];
            content[0] = (byte)data.Length;
            Array.Copy(data, 0, content, 1, data.Length);
            foreach (byte write_byte in content)
            {
                switch (write_byte)
                {
                    case START_BYTE:
                    case STOP_BYTE:
                    case SPECIAL_BYTE:
                        send_data.Add(SPECIAL_BYTE);
                        send_data.Add((byte)(write_byte ^ 0x80));
                        break;
                    default:
                        send_data.Add(write_byte);
                        break;
                }
            }
            send_data.Add(STOP_BYTE);
            return send_data.ToArray();
        }
    }
}

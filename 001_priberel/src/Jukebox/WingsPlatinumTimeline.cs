/*
 * Represents one timeline on a remote player and drives its playback through a connection
 * controller taken from the current project. Play sends a start command, or queues it until the
 * connection returns. It also records on the protocol object which timeline, duration and offset
 * are running. When playback ends, OnFinish chooses the next playlist entry, optionally after a
 * delay that pauses the scheduler, or else a repeat for a looping appointment or a looping
 * protocol.
 */
using System;
using System.Collections.Generic;
using priberel.Helper;
using priberel.AppCode;
using System.Windows.Forms;
using priberel.DeviceProtocols;
using System.Threading;

namespace priberel.Jukebox
{
    /// <summary>
    /// Clas for a Player
    /// </summary>
    public class WingsPlatinumTimeline
    {

        /// <summary>
        /// Index on player
        /// </summary>
        public int RemoteIndex;
        public double Duration;
        public string Name;

        private bool innerAvailable = true;

        public ListViewItem ListViewItem;
        public WingsPlatinumPlaylist ParentPlaylist;
        public Appointment ParentAppointment;
        public double OffsetStart;
        public bool Loop;
        /// <summary>
        /// One-shot delay timer for the wait between timelines; it stays referenced here until
        /// ContinueDelayedOnFinish disposes it.
        /// </summary>
        public System.Threading.Timer Timer;

        public WingsPlatinumTimeline()
        {
        }

        public WingsPlatinumTimeline(int RemoteIndex, double Duration, string Name, double offset)
        {
            this.RemoteIndex = RemoteIndex;
            this.Duration = Duration;
            this.Name = Name;
            this.OffsetStart = offset;
        }

        public void UpdateListViewItem()
        {
            if (ListViewItem == null)
            {
                // Columns are name, remaining length (Duration minus OffsetStart) and remote
                // index; 91 is the image index.
                ListViewItem = new ListViewItem(new string[] { Name, ParseTime(Duration - OffsetStart), "" + RemoteIndex }, 91);
            }
            else
            {
                ListViewItem.SubItems[0].Text = Name;
                ListViewItem.SubItems[1].Text = ParseTime(Duration - OffsetStart);
                ListViewItem.SubItems[2].Text = "" + RemoteIndex;
            }
        }

        public bool Available
        {
            get
            {
                return innerAvailable;
            }
            set
            {
                innerAvailable = value;
                UpdateListViewItem();
            }
        }

        public string DurationString
        {
            get
            {
                return ParseTime(Duration);
            }
        }

        public static string ParseTime(double p)
        {
            // 3725.7 gives 1 hour, 2 minutes and 5 seconds, so "01:02:05"; each part is padded to
            // two digits, and 100 hours or more keep all digits.
            int hours = (int)Math.Floor(p / 3600.0);
            int minutes = (int)Math.Floor(p / 60.0) - hours * 60;
            int seconds = (int)(p - hours * 3600 - minutes * 60);

            string sectext = "" + seconds;
            if (sectext.Length == 1)
                sectext = "0" + sectext;

            string mintext = "" + minutes;
            if (mintext.Length == 1)
                mintext = "0" + mintext;

            string hourtext = "" + hours;
            if (hourtext.Length == 1)
                hourtext = "0" + hourtext;

            return hourtext + ":" + mintext + ":" + sectext;
        }

        public WingsPlatinumTimeline Clone()
        {
            // Copies only the constructor values and ParentPlaylist; ListViewItem, Timer, Loop and
            // ParentAppointment start empty in the copy.
            return new WingsPlatinumTimeline(RemoteIndex, Duration, Name, OffsetStart) { ParentPlaylist = ParentPlaylist };
        }

        /// <summary>
        /// Plays Timeline at remote player
        /// </summary>
        public void Play(bool called_from_playlist)
        {
            DeviceProtocolWingsPlatinum Protocol = null;
            try
            {
                if (WingsController != null)
                {
                    Protocol = (DeviceProtocolWingsPlatinum)WingsController.Connection.DeviceProtocol;

                    // When connected the command goes out at once and any queued one is dropped;
                    // otherwise it is stored for the protocol to send on the next connect.
                    if (WingsController.Connected)
                    {
                        // Bytes are 0x19, 0x00, remote index, start marker, 0x00; the casts keep
                        // only the low byte of each value.
                        WingsController.Send(new byte[] { 0x19, 0x00, (byte)this.RemoteIndex, (byte)Program.CurrentProject.Properties.JukeboxStartMarker, 0x00 });
                        Protocol.SendOnNextConnect = null;
                    }
                    else
                        Protocol.SendOnNextConnect = (new byte[] { 0x19, 0x00, (byte)this.RemoteIndex, (byte)Program.CurrentProject.Properties.JukeboxStartMarker, 0x00 });

                    // First protocol timeline with the same RemoteIndex, or -1; with -1 the next
                    // line's indexing throws and the catch leaves CurrentTimeline at -1.
                    Protocol.CurrentTimeline = FindTimelineIndex(((DeviceProtocolWingsPlatinum)WingsController.Connection.DeviceProtocol).Timelines);
                    Protocol.Timelines[((DeviceProtocolWingsPlatinum)WingsController.Connection.DeviceProtocol).CurrentTimeline].ParentPlaylist = ParentPlaylist;
                    Protocol.CurrentTimelineDuration = this.Duration;
                    Protocol.CurrentTimelineOffset = this.OffsetStart;
                    // A standalone play detaches the protocol from any running playlist.
                    if(!called_from_playlist)
                        Protocol.CurrentPlayingPlaylist = null;
                }
                else
                    throw new Exception();
            }
            catch
            {
                // With no controller, Protocol is still null here and nothing changes.
                if (Protocol != null)
                    Protocol.CurrentTimeline = -1;
            }
        }

        public void ContinueDelayedOnFinish(Object state)
        {
            if (Timer != null)
            {
                Timer.Dispose();
                Timer = null;
            }
            // Runs on a thread-pool thread when the wait elapses; the scheduler pause set in
            // OnFinish is lifted only after PlayNext returns.
            ParentPlaylist.PlayNext();
            
            Program.CurrentProject.SchedulerPaused = false;
        }

        public void OnFinish()
        {
            if (Program.CurrentProject.CalendarExecutionEnabled)
            {
                if (ParentPlaylist != null)
                {
                    if (ParentPlaylist.Stopped == false)
                    {
                        // The value is the timer's due time in milliseconds; a positive value
                        // pauses the scheduler and defers PlayNext to ContinueDelayedOnFinish.
                        if (Program.CurrentProject.Properties.WaitTimeBetweenTLs > 0)
                        {
                            Program.CurrentProject.SchedulerPaused = true;
                            Timer = new System.Threading.Timer(ContinueDelayedOnFinish, null, Program.CurrentProject.Properties.WaitTimeBetweenTLs, Timeout.Infinite);
                        }
                        else
                            ParentPlaylist.PlayNext();
                    }
                }
                else
                    if (ParentAppointment != null && ParentAppointment.Loop == true)
                {
                    // Only minutes of the day are compared, and at least one minute must remain:
                    // with an end of 14:30 (870), a finish at 14:28 gives 869 and replays, while
                    // 14:29 gives 870 and stops.
                    int end_minutes_day = ParentAppointment.EndDate.Hour * 60 + ParentAppointment.EndDate.Minute;
                    int now_minutes_day = DateTime.Now.Hour * 60 + DateTime.Now.Minute + 1;

                    if (now_minutes_day < end_minutes_day)
                        Play(false);
                }
                else
                    if (WingsController != null)
                {
                    // Reached only with no playlist and no looping appointment.
                    if (((DeviceProtocolWingsPlatinum)WingsController.Connection.DeviceProtocol).LoopCurrentTimeline == true)
                        Play(false);
                }
            }
        }

        private int FindTimelineIndex(List<WingsPlatinumTimeline> tls)
        {
            for (int a = 0; a < tls.Count; a++)
            {
                if (tls[a].RemoteIndex == RemoteIndex)
                    return a;
            }
            return -1;
        }

        public ConnectionController WingsController
        {
            get
            {
                try
                {
                    // Any failure, such as no current project or an index outside the list,
                    // returns null.
                    return Program.CurrentProject.Controllers[Program.CurrentProject.Properties.WingsPlatinumConnectionIndex];
                }
                catch { }
                return null;
            }
        }
    }
}

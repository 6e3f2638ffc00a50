/*
 * Keeps a named list of timelines for one playback connection, shows it as a ListView row with its
 * name and total duration, and plays the timelines one by one. Play starts the timeline at
 * CurrentPlayingIndex through the protocol of the project's configured controller, and registers
 * this playlist as the protocol's CurrentPlayingPlaylist. PlayNext and PlayPrev shift the index
 * and call Play again. Running past the last timeline calls OnFinish, which clears that
 * registration and then restarts the list or runs the project's playlist-end macro.
 * WingsController and WingsProtocol are looked up again on every access.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using priberel.AppCode;
using priberel.Helper;


namespace priberel.Jukebox
{
    public class WingsPlatinumPlaylist
    {
        public string ProjectName = "";
        public int ConnectionIndex;
        public string Name = "";
        public ListViewItem ListViewItem;
        public List<WingsPlatinumTimeline> Timelines = new List<WingsPlatinumTimeline>();
        /// <summary>
        /// Values 0 to Count-1 play that timeline. Negative values make Play do nothing, and Count
        /// or more means the list has finished.
        /// </summary>
        public int CurrentPlayingIndex;
        public Appointment ParentAppointment;
        public bool Stopped = false;

        public WingsPlatinumPlaylist() { }
        public WingsPlatinumPlaylist(string ProjectName, int ConnectionIndex, string PlaylistName)
        {
            this.ProjectName = ProjectName;
            this.ConnectionIndex = ConnectionIndex;
            this.Name = PlaylistName;
        }

        public string DurationString
        {
            get
            {
                return ParseTime(DurationSum);

            }
        }

        public void UpdateListViewItem()
        {
            if (ListViewItem == null)
            {

                // The second constructor argument is the image index into the ListView's image
                // list.
                this.ListViewItem = new ListViewItem(new string[]{
                this.Name,
                this.ParseTime(this.DurationSum)},
                53);
            }
            else
            {
                this.ListViewItem.SubItems[0].Text = this.Name;
                this.ListViewItem.SubItems[1].Text = ParseTime(DurationSum);
            }
        }

        /// <summary>
        /// Adds up each timeline's Duration, so an empty list gives 0 and displays as "00:00:00".
        /// </summary>
        public double DurationSum
        {
            get
            {
                double value = 0;
                for (int i = 0; i < this.Timelines.Count; i++)
                {
                    value += this.Timelines[i].Duration;
                }
                return value;
            }
        }

        /// <summary>
        /// Fractions are truncated. For example, 3725.9 gives 1 hour, floor(62.098)-60 = 2 minutes
        /// and (int)(3725.9-3600-120) = 5 seconds, shown as "01:02:05". Only single digits are
        /// padded, so 100 hours or more shows three digits.
        /// </summary>
        private string ParseTime(double p)
        {
            // ore
            int ore = (int)Math.Floor(p / 3600);
            // minuti
            int minuti = (int)(Math.Floor(p / 60) - ore * 60);
            // secondi
            int secondi = (int)(p - ore * 3600 - minuti * 60);

            string stringore = ore.ToString();
            if (stringore.Length == 1)
            {
                stringore = "0" + stringore;
            }
            string stringminuti = minuti.ToString();
            if (stringminuti.Length == 1)
            {
                stringminuti = "0" + stringminuti;
            }

            string stringsecondi = secondi.ToString();
            if (stringsecondi.Length == 1)
            {
                stringsecondi = "0" + stringsecondi;
            }

            return stringore + ":" + stringminuti + ":" + stringsecondi;

        }
        public void Play(bool reset)
        {
            if (reset)
                this.Reset();
            // An empty list or a negative index does nothing, and an index at or past the end
            // finishes the playlist.
            if (Timelines.Count > 0 && CurrentPlayingIndex > -1)
            {
                if (CurrentPlayingIndex < Timelines.Count)
                {
                    // Without a protocol nothing is played and OnFinish is not called.
                    if (WingsProtocol != null)
                    {
                        // Sets the protocol's IgnoreOnFinish flag whenever ApplicationStatus is
                        // non-zero, before this playlist registers itself.
                        if (WingsProtocol.ApplicationStatus != 0)
                        {
                            WingsProtocol.IgnoreOnFinish = true;
                        }
                        WingsProtocol.CurrentPlayingPlaylist = this;
                        Timelines[CurrentPlayingIndex].Play(true);
                    }
                }
                else
                {
                    OnFinish();
                }
            }
        }

        public DeviceProtocols.DeviceProtocolWingsPlatinum WingsProtocol
        {
            get
            {
                // The cast throws InvalidCastException if the controller's connection uses a
                // different protocol type.
                if (WingsController != null)
                    return (DeviceProtocols.DeviceProtocolWingsPlatinum)WingsController.Connection.DeviceProtocol;
                else
                    return null;
            }
        }

        public ConnectionController WingsController
        {
            get
            {
                // Any failure in the lookup, such as no current project or an index out of range,
                // returns null.
                try
                {
                    return Program.CurrentProject.Controllers[Program.CurrentProject.Properties.WingsPlatinumConnectionIndex];
                }
                catch { }
                return null;
            }
        }

        public void Stop()
        {
            // Does nothing when no controller is found. Otherwise every timeline's timer is
            // disposed before the two-byte command is sent.
            if (WingsController != null)
            {
                this.DisposeAllDelayTimers();
                WingsController.Send(new byte[]{
                    (byte)60,
                (byte)0x00});
            }
        }
        private void OnFinish()
        {
            if (WingsProtocol != null)
            {
                WingsProtocol.CurrentPlayingPlaylist = null;
            }

            // An appointment's Loop takes precedence over the protocol's LoopCurrentTimeline, and
            // the macro runs only when neither of them loops.
            if (ParentAppointment != null && ParentAppointment.Loop)
            {
                this.Play(true);
            }
            else
            {
                if (WingsProtocol != null && WingsProtocol.LoopCurrentTimeline)
                {
                    this.Play(true);
                }
                // Playback has ended: the project's playlist-end macro function runs.
                else if (Program.CurrentProject != null && Program.CurrentProject.Properties.PlaylistEndMacroFunctionIndex > -1)
                {
                    Program.CurrentProject.MacroFunctionDelegate(Program.CurrentProject.Properties.PlaylistEndMacroFunctionIndex, false);
                }
            }
        }

        private void DisposeAllDelayTimers()
        {
            for (int i = 0; i < this.Timelines.Count; i++)
            {
                try
                {
                    // A timeline whose Timer is null throws here, and the empty catch skips it.
                    this.Timelines[i].Timer.Dispose();
                    this.Timelines[i].Timer = null;
                }
                catch { }
            }
        }

        public void PlayNext()
        {
            // There is no bounds check here; Play handles an index that has moved past either end.
            this.CurrentPlayingIndex++;
            this.Play(false);
        }
        public void PlayPrev()
        {
            CurrentPlayingIndex--;
            Play(false);
        }
        public void Reset()
        {
            CurrentPlayingIndex = 0;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using priberel.Controls.WF;
using priberel.Helper;
using priberel.Jukebox;
using SharedLibrary.Code;
using SharedLibrary.Devices;
using Xunit;
using static Tests.Jukebox.JukeboxRig;

namespace Tests.Jukebox
{
    [Collection("Program.CurrentProject")]
    public class JukeboxPlaybackTests
    {
        /// <summary>A playlist of the player's shows, by their remote indexes.</summary>
        static WingsPlatinumPlaylist Playlist(JukeboxRig rig, string name, params int[] shows)
        {
            WingsPlatinumPlaylist playlist = new WingsPlatinumPlaylist(rig.Project.Name, 0, name);
            foreach (int show in shows)
            {
                WingsPlatinumTimeline timeline = rig.Project.ParentWP.Timelines[show - 1].Clone();
                timeline.ParentPlaylist = playlist;
                playlist.Timelines.Add(timeline);
            }
            rig.Project.WingsPlaylists.Add(playlist);
            return playlist;
        }

        static Appointment Appointment(string title, DateTime start, DateTime end)
        {
            Appointment a = new Appointment();
            a.StartDate = start;
            a.EndDate = end;
            a.Title = title;
            return a;
        }

        [Fact]
        public void PlaylistEditorBuildsAndSavesAPlaylistOfThePlayersShowsThatTheViewerPlays()
        {
            using (JukeboxRig rig = new JukeboxRig(connect: true))
            {
                WFPagePlaylistEditor editor = rig.Project.PlaylistEditor;
                // ListView selections need window handles, as on the shown screen.
                foreach (Control c in editor.Controls)
                    Assert.NotEqual(IntPtr.Zero, c.Handle);
                editor.LoadXML();
                editor.UpdateShows();
                ListView shows = Field<ListView>(editor, "listShows");
                ListView entries = Field<ListView>(editor, "listSelectedPlaylist");
                Assert.Equal(new[] { "Intro", "Main", "Finale" }, new[] { shows.Items[0].Text, shows.Items[1].Text, shows.Items[2].Text });

                editor.NewClicked();
                WingsPlatinumPlaylist playlist = Assert.Single(rig.Project.WingsPlaylists);
                Assert.Equal("Playlist0", playlist.Name);
                shows.Items[0].Selected = shows.Items[2].Selected = true;
                editor.MoveClicked();
                entries.Items[1].Selected = true;
                editor.UpClicked();
                Assert.Equal(new[] { "Finale", "Intro" }, playlist.Timelines.ConvertAll(t => t.Name).ToArray());
                Assert.Equal("00:04:00", playlist.DurationString);

                // Saved with each step; a damaged Playlists.xml is read from its backup.
                File.WriteAllText(rig.RuntimeFile("Playlists.xml"), "damaged");
                editor.LoadXML();
                WingsPlatinumPlaylist read = Assert.Single(rig.Project.WingsPlaylists);
                Assert.Equal(new[] { "Finale", "Intro" }, read.Timelines.ConvertAll(t => t.Name).ToArray());
                Assert.Equal(new[] { 3, 1 }, read.Timelines.ConvertAll(t => t.RemoteIndex).ToArray());
                Assert.Same(read, read.Timelines[0].ParentPlaylist);

                // The playback viewer offers it beside the shows and plays it with its button.
                WFPagePlaybackViewer viewer = rig.Project.PlaybackViewer;
                ComboBox combo = Field<ComboBox>(viewer, "comboAvailablePlaylistsAndTimelines");
                viewer.UpdateSelectList();
                Assert.Equal(new object[] { "Playlist0", "Intro", "Main", "Finale" }, new List<object>(combo.Items.Cast<object>()).ToArray());
                combo.SelectedIndex = 0;
                Call(Field<WFButton>(viewer, "btnPlay"), "ExecuteSpecialButtonEvents");
                WaitFor(() => rig.Peer.Playing == 3);
                Assert.Same(read, rig.Project.ParentWP.CurrentPlayingPlaylist);

                // A duplicate is saved as well.
                Field<ListView>(editor, "listAvailablePlaylists").Items[0].Selected = true;
                editor.DuplicateClicked();
                editor.LoadXML();
                Assert.Equal(new[] { "Playlist0", "Playlist00" }, rig.Project.WingsPlaylists.ConvertAll(p => p.Name).ToArray());
            }
        }

        [Fact]
        public void SchedulerStartsTheDueAppointmentAndTheViewerShowsWhatPlaysAndWhatIsNext()
        {
            using (JukeboxRig rig = new JukeboxRig(connect: true))
            {
                Playlist(rig, "Evening", 1, 2);
                Appointment due = Appointment("Evening", DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(30));
                rig.Project.JukeboxAppointments.Add(due);
                rig.Project.JukeboxAppointments.Add(Appointment("Evening", DateTime.Now.AddHours(2), DateTime.Now.AddHours(3)));

                Call(rig.Project, "SchedulerCheckAppointments");
                Assert.Same(due, rig.Project.CurrentStartAppointment);
                WaitFor(() => rig.Peer.Playing == 1);
                rig.Run(ControlCommands.APPOINTMENT_GET_NAME);
                Assert.Equal("Evening", rig.Label.Text);

                WFPagePlaybackViewer viewer = rig.Project.PlaybackViewer;
                ListView list = Field<ListView>(viewer, "listSelectedPlaylist");
                rig.Project.UpdatePlaybackViewerDelegate();
                Assert.Equal(new[] { "Intro", "Main" }, new[] { list.Items[0].Text, list.Items[1].Text });
                Assert.True(list.Items[0].Selected && list.Items[0].Font.Bold);
                Assert.Equal(Color.Gray, list.Items[1].ForeColor);

                // The player ends the show: the playlist goes on with the next one.
                WaitFor(() => rig.Project.ParentWP.ApplicationStatus == 1);
                rig.Peer.Status = 0;
                WaitFor(() => rig.Peer.Playing == 2);
                rig.Project.UpdatePlaybackViewerDelegate();
                Assert.True(list.Items[1].Selected && list.Items[1].Font.Bold);

                // A later check does not start the running appointment again.
                int plays = rig.Peer.Received(0x19).Count;
                Call(rig.Project, "SchedulerCheckAppointments");
                Assert.Equal(plays, rig.Peer.Received(0x19).Count);
            }
        }

        [Fact]
        public void SchedulerStartsTheDueAppointmentWithoutTheShowControlConnection()
        {
            using (JukeboxRig rig = new JukeboxRig())
            {
                Appointment due = Appointment("Evening", DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(30));
                rig.Project.JukeboxAppointments.Add(due);
                Call(rig.Project, "SchedulerCheckAppointments");
                Assert.True(due.StartEventsExecuted);
                Assert.Same(due, rig.Project.CurrentStartAppointment);
            }
        }

        [Fact]
        public void SchedulerStartsASeriesOnItsWeekdayOnlyBeforeItExpires()
        {
            using (JukeboxRig rig = new JukeboxRig(connect: true))
            {
                Playlist(rig, "Evening", 1);
                // A series runs by its times of day within one day, so it spans today from 00:00 to
                // 23:59; in the day's last minute no series starts, so the test waits for the next day.
                DateTime now = DateTime.Now;
                if (now.TimeOfDay >= new TimeSpan(23, 59, 0))
                    System.Threading.Thread.Sleep(now.Date.AddDays(1).AddMilliseconds(100) - now);
                DateTime start = DateTime.Today.AddDays(-7);
                Appointment series = Appointment("Evening", start, start.AddHours(23).AddMinutes(59));
                series.Series = true;
                typeof(Appointment).GetField(DateTime.Today.DayOfWeek.ToString()).SetValue(series, true);
                series.ExpirationDateUsed = true;
                series.ExpirationDate = DateTime.Today;
                rig.Project.JukeboxAppointmentSeries.Add(series);

                Call(rig.Project, "SchedulerCheckAppointmentsSeries");
                Assert.False(series.StartEventsExecuted);

                series.ExpirationDate = DateTime.Today.AddDays(1);
                Call(rig.Project, "SchedulerCheckAppointmentsSeries");
                Assert.Same(series, rig.Project.CurrentStartAppointment);
                WaitFor(() => rig.Peer.Playing == 1);
            }
        }

        [Fact]
        public void OverlappingAppointmentsStartOnceEachAndTheLaterOneKeepsThePlayer()
        {
            using (JukeboxRig rig = new JukeboxRig(connect: true))
            {
                Playlist(rig, "Evening", 1);
                Appointment first = Appointment("Evening", DateTime.Now.AddMinutes(-10), DateTime.Now.AddMinutes(10));
                Appointment second = Appointment("Main", DateTime.Now.AddMinutes(-5), DateTime.Now.AddMinutes(20));
                rig.Project.JukeboxAppointments.AddRange(new[] { first, second });

                Call(rig.Project, "SchedulerCheckAppointments");
                WaitFor(() => rig.Peer.Received(0x19).Count == 2);
                Assert.Equal(new[] { 1, 2 }, rig.Peer.Received(0x19).ConvertAll(m => (int)m[2]).ToArray());
                Assert.Same(second, rig.Project.CurrentStartAppointment);
                Assert.Null(rig.Project.ParentWP.CurrentPlayingPlaylist);

                // The first one ends while the second still runs: nothing is stopped or restarted.
                first.EndDate = DateTime.Now.AddSeconds(-20);
                Call(rig.Project, "SchedulerCheckAppointments");
                Assert.True(first.EndEventsExecuted);
                System.Threading.Thread.Sleep(600);
                Assert.Equal(2, rig.Peer.Received(0x19).Count);
                Assert.Empty(rig.Peer.Received(60));
                Assert.Equal(2, rig.Peer.Playing);
            }
        }

        [Fact]
        public void PlaylistAndTimelineCommandsDriveThePlayer()
        {
            using (JukeboxRig rig = new JukeboxRig(connect: true))
            {
                Playlist(rig, "Evening", 1, 2);
                rig.Run(ControlCommands.CONTROL_PLAYLIST_PLAY, "Evening");
                WaitFor(() => rig.Peer.Playing == 1);
                rig.Run(ControlCommands.CONTROL_GET_PLAYLIST_NAME);
                Assert.Equal("Evening", rig.Label.Text);

                rig.Run(ControlCommands.CONTROL_PLAYLIST_NEXT);
                WaitFor(() => rig.Peer.Playing == 2);

                rig.Run(ControlCommands.CONTROL_PLAYLIST_STOP);
                WaitFor(() => rig.Peer.Received(60).Count == 1);
                rig.Run(ControlCommands.CONTROL_GET_PLAYLIST_NAME);
                Assert.Equal("", rig.Label.Text);

                rig.Run(ControlCommands.CONTROL_TIMELINE_PLAY, "Finale");
                WaitFor(() => rig.Peer.Playing == 3);
                // The player's own replies: version and the show it reports as current.
                WaitFor(() => rig.Project.ParentWP.CurrentTimeline == 2);
                Assert.Equal(4.1, rig.Project.ParentWP.Version, 3);
                Assert.Equal("r7", rig.Project.ParentWP.RevisionString);
                // The catalogue's version query reaches the version through the dispatch.
                SystemVariable version = new SystemVariable();
                IxvaraCommand query = new DeviceWingsPlatinum("Wings", null, 0).CreateCommand("GetApplicationVersion");
                query.Trigger = CommandTrigger.OnClick;
                new CommandExecutor(new List<IxvaraCommand> { query }, version, new List<CommandTrigger> { CommandTrigger.OnClick }).Start(false);
                WaitFor(() => "4.1r7" == "" + version.Value);

                // A text the player sends shows in the label with its remote index.
                Assert.NotEqual(IntPtr.Zero, rig.Project.Screen.Handle);
                Program.CurrentScreen = rig.Project.Screen;
                Call(rig.Project, "AssignIncomingEvents");
                rig.Peer.Send(77, new byte[] { 5, 0, (byte)'O', (byte)'n', 0 });
                WaitFor(() => rig.Label.Text == "On");
            }
        }

        [Fact]
        public void NextAppointmentCommandsListSinglesAndSeriesOccurrencesInOrder()
        {
            using (JukeboxRig rig = new JukeboxRig())
            {
                DateTime tomorrow = DateTime.Today.AddDays(1);
                rig.Project.JukeboxAppointments.Add(Appointment("Past", DateTime.Now.AddHours(-3), DateTime.Now.AddHours(-2)));
                rig.Project.JukeboxAppointments.Add(Appointment("Morning", tomorrow.AddHours(9), tomorrow.AddHours(10)));
                Appointment weekly = Appointment("Weekly", DateTime.Today.AddHours(12), DateTime.Today.AddHours(13));
                weekly.Series = true;
                typeof(Appointment).GetField(tomorrow.AddDays(1).DayOfWeek.ToString()).SetValue(weekly, true);
                rig.Project.JukeboxAppointmentSeries.Add(weekly);

                List<byte> next = new List<byte> { ControlCommands.APPOINTMENT_GET_START, 1 };
                rig.Run(next, 0, "Name");
                Assert.Equal("Morning", rig.Label.Text);
                rig.Run(next, 1, "Date");
                Assert.Equal(tomorrow.AddDays(1).ToShortDateString(), rig.Label.Text);
                rig.Run(next, 2, "StartTime");
                Assert.Equal(tomorrow.AddDays(8).AddHours(12).ToShortTimeString(), rig.Label.Text);
                rig.Run(next, 1, "Duration");
                Assert.Equal("60 min", rig.Label.Text);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using priberel.Controls;
using priberel.Controls.WF;
using priberel.DigitalSignage.Controls;
using priberel.Helper;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Code.Templates;
using Tests.MainWindow;
using Xunit;
using static Tests.Jukebox.JukeboxRig;

namespace Tests.Jukebox
{
    [Collection("Program.CurrentProject")]
    public class JukeboxTests
    {
        static DateTime Today(int hour, int minute)
        {
            return DateTime.Today.AddHours(hour).AddMinutes(minute);
        }

        [Fact]
        public void JukeboxPagesAreBuiltOnlyWithTheJukeboxLicence()
        {
            using (JukeboxRig plain = new JukeboxRig(jukeboxLicence: false))
            {
                Assert.All(plain.Project.Pages, p => Assert.Equal(typeof(WFPage), p.GetType()));
                Assert.Null(plain.Project.JukeboxCalendar);
            }
            using (JukeboxRig rig = new JukeboxRig())
            {
                Assert.IsType<WFPageCalendar>(rig.Project.Pages[1]);
                Assert.IsType<WFPagePlaylistEditor>(rig.Project.Pages[2]);
                Assert.IsType<WFPagePlaybackViewer>(rig.Project.Pages[3]);
                Assert.Same(rig.Project.Pages[1], rig.Project.JukeboxCalendar);
            }
        }

        [Fact]
        public void SingleAppointmentIsAddedEditedMovedAndDeletedAndSaved()
        {
            using (JukeboxRig rig = new JukeboxRig())
            {
                WFPageCalendar page = rig.Project.JukeboxCalendar;
                CalendarView view = Field<CalendarView>(page, "calendarView");
                rig.Project.WingsPlaylists.Add(new priberel.Jukebox.WingsPlatinumPlaylist(rig.Project.Name, 0, "Evening"));
                page.LoadXML();

                // Add: a double click on a free time span.
                Call(view, "SelectTimeSpan", Today(9, 0), Today(10, 0));
                Call(view, "OnDoubleClick", EventArgs.Empty);
                Appointment a = Assert.Single(rig.Project.JukeboxAppointments);
                Assert.Equal(Today(9, 0), a.StartDate);
                Assert.True(File.Exists(rig.RuntimeFile("Calendar.xml")));

                // Edit: playlist, begin, end and loop through the page's own controls.
                Call(view, "SelectAppointment", a);
                Field<ComboBox>(page, "comboPlaylists").SelectedIndex = 0;
                Field<DateTimePicker>(page, "timeBegin").Value = Today(8, 30);
                Call(Field<Control>(page, "chkLoop"), "OnClick", EventArgs.Empty);
                Field<DateTimePicker>(page, "timeEnd").Value = Today(23, 59);
                Assert.Equal("Evening", a.Title);
                Assert.True(a.PlaylistOrTimelineSet);
                Assert.Equal(Today(8, 30), a.StartDate);
                Assert.Equal(Today(23, 59).AddSeconds(59), a.EndDate);
                Assert.True(a.Loop);

                // Move: dragged to the next day, as the draw tool does.
                a.StartDate = a.StartDate.AddDays(1);
                a.EndDate = a.EndDate.AddDays(1);
                Call(view, "RaiseAppointmentMove", a);

                rig.Project.JukeboxAppointments = new List<Appointment>();
                page.LoadXML();
                Appointment read = Assert.Single(rig.Project.JukeboxAppointments);
                Assert.Equal(new object[] { "Evening", Today(8, 30).AddDays(1), true },
                    new object[] { read.Title, read.StartDate, read.Loop });

                // Delete the selected one.
                Call(view, "SelectAppointment", read);
                Call(view, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                page.LoadXML();
                Assert.Empty(rig.Project.JukeboxAppointments);
            }
        }
            [Fact]
        public void SeriesExpandsOnItsWeekdaysSkipsExcludedDaysStopsAtExpiryAndMovesAsAWhole()
        {
            using (JukeboxRig rig = new JukeboxRig())
            {
                WFPageCalendar page = rig.Project.JukeboxCalendar;
                CalendarView view = Field<CalendarView>(page, "calendarView");
                DateTime monday = DateTime.Today.AddDays(8 - (int)DateTime.Today.DayOfWeek).AddHours(18);
                Appointment series = new Appointment();
                series.StartDate = monday;
                series.EndDate = monday.AddHours(1);
                series.Series = series.Monday = series.Wednesday = true;
                series.ExcludedDays = " " + monday.AddDays(2).ToShortDateString() + " ";
                series.ExpirationDateUsed = true;
                series.ExpirationDate = monday.Date.AddDays(14);
                rig.Project.JukeboxAppointmentSeries.Add(series);
                page.LoadXML();

                List<Appointment> shown = (List<Appointment>)Call(view, "OnResolveAppointments", monday.Date.AddDays(-7), monday.Date.AddDays(60));
                Assert.Equal(new[] { monday, monday.AddDays(7), monday.AddDays(9) }, shown.ConvertAll(a => a.StartDate).ToArray());
                Assert.All(shown, a => Assert.Same(series, a.ParentSeriesAppointment));

                // Dragging one occurrence moves the time of the whole series, not its dates.
                Appointment copy = shown[1];
                copy.StartDate = copy.StartDate.AddHours(2);
                copy.EndDate = copy.EndDate.AddHours(2);
                Call(view, "RaiseAppointmentMove", copy);
                Assert.Equal(monday.AddHours(2), series.StartDate);

                rig.Project.JukeboxAppointmentSeries = new List<Appointment>();
                page.LoadXML();
                Appointment read = Assert.Single(rig.Project.JukeboxAppointmentSeries);
                Assert.Equal(new object[] { monday.AddHours(2), "13", series.ExcludedDays, series.ExpirationDate },
                    new object[] { read.StartDate, read.Weekdays, read.ExcludedDays, read.ExpirationDate });
                shown = (List<Appointment>)Call(view, "OnResolveAppointments", monday.Date, monday.Date.AddDays(60));
                Assert.Equal(3, shown.Count);

                // Deleting an occurrence: "No" leaves out only that day, "Yes" the whole series.
                Call(view, "SelectAppointment", shown[1]);
                AnswerNextMessageBox("No");
                Call(view, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                shown = (List<Appointment>)Call(view, "OnResolveAppointments", monday.Date, monday.Date.AddDays(60));
                Assert.Equal(new[] { monday.AddHours(2), monday.AddDays(9).AddHours(2) }, shown.ConvertAll(a => a.StartDate).ToArray());
                Call(view, "SelectAppointment", shown[0]);
                AnswerNextMessageBox("Yes");
                Call(view, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                page.LoadXML();
                Assert.Empty(rig.Project.JukeboxAppointmentSeries);
            }
        }

        [Fact]
        public void CalendarEditIsSavedWhenTheProjectEndsAndReadAtTheNextStart()
        {
            string root = Kit.Init();
            try
            {
                string path = Kit.WriteProject("Evenings", p =>
                    p.Pages.Add(new PageCalendarProperties("Calendar", new System.Drawing.Size(400, 300), 2, new ControlTemplateLabel())));
                Appointment saved = new Appointment();
                saved.StartDate = Today(9, 0).AddDays(1);
                saved.EndDate = Today(10, 0).AddDays(1);
                new CalendarXMLReaderWriter().WriteXML(new List<Appointment> { saved }, new List<Appointment>(),
                    Path.Combine(Path.Combine(Path.Combine(root, "Runtime Storage"), "Evenings"), "Calendar.xml"));
                Program.License = new LicenseModelAdvanced();
                Program.LicenseJukebox = new LicenseModelJukebox();
                Func<WFProject> start = () =>
                {
                    ProjectExecutor.ProjectPath = path;
                    ProjectExecutor.Run();
                    // The calendar is read by the project's start, before its scheduler runs.
                    WaitFor(() => Program.CurrentProject != null && Field<System.Threading.Thread>(Program.CurrentProject, "scheduler") != null, 15000);
                    return (WFProject)Program.CurrentProject;
                };

                WFProject project = start();
                WFPageCalendar page = project.JukeboxCalendar;
                page.Invoke(new MethodInvoker(() =>
                {
                    project.WingsPlaylists.Add(new priberel.Jukebox.WingsPlatinumPlaylist(project.Name, 0, "Evening"));
                    page.UpdatePlaylistsAndTimelines();
                    Call(Field<CalendarView>(page, "calendarView"), "SelectAppointment", Assert.Single(project.JukeboxAppointments));
                    Field<ComboBox>(page, "comboPlaylists").SelectedIndex = 0;
                }));
                Kit.EndProject();

                Assert.Equal("Evening", Assert.Single(start().JukeboxAppointments).Title);
            }
            finally
            {
                Kit.EndProject();
                Kit.Cleanup(root);
            }
        }

        [Fact]
        public void DamagedCalendarFileFallsBackToItsBackup()
        {
            string dir = Path.Combine(Path.GetTempPath(), "priberel-calendar-" + Path.GetRandomFileName());
            string file = Path.Combine(dir, "Calendar.xml");
            try
            {
                Appointment a = new Appointment();
                a.StartDate = Today(7, 15);
                a.EndDate = Today(8, 0);
                a.Color = System.Drawing.Color.Red;
                Appointment s = new Appointment();
                s.Series = s.Friday = true;
                CalendarXMLReaderWriter writer = new CalendarXMLReaderWriter();
                Assert.True(writer.WriteXML(new List<Appointment> { a }, new List<Appointment> { s }, file));
                Assert.True(File.Exists(file + ".backup"));

                File.WriteAllText(file, "<CalendarXML><Appointments><anyType");
                CalendarXMLReaderWriter reader = new CalendarXMLReaderWriter();
                Assert.True(reader.ReadXML(file));
                Appointment read = Assert.Single(reader.Appointments);
                Assert.Equal(new object[] { a.StartDate, a.EndDate, a.Color.ToArgb() }, new object[] { read.StartDate, read.EndDate, read.Color.ToArgb() });
                Assert.Equal("5", Assert.Single(reader.AppointmentSeries).Weekdays);
                // The main file is restored from the backup.
                Assert.Equal(File.ReadAllText(file + ".backup"), File.ReadAllText(file));
            }
            finally
            {
                try { Directory.Delete(dir, true); } catch (Exception) { }
            }
        }
    }
}

using System;
using System.Collections.Generic;
using priberel;
using priberel.AppCode;
using priberel.DeviceProtocols;
using Redemption;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.Devices
{
    /// <summary>The Outlook calendar device on the in-memory Redemption mailbox, read through the viewer's own commands.</summary>
    [Collection("Devices")]
    public class CalendarTests : ProjectTest
    {

        static RDOAppointmentItem Add(RDOItems items, string subject, DateTime start, DateTime end, string location)
        {
            RDOAppointmentItem a = (RDOAppointmentItem)items.Add("IPM.Appointment");
            a.Subject = subject;
            a.Start = start;
            a.End = end;
            a.Location = location;
            return a;
        }

        static string Run(IxvaraCommand cmd)
        {
            SystemVariable shown = new SystemVariable();
            shown.Value = "";
            new CommandExecutor(new List<IxvaraCommand> { cmd }, shown, new List<CommandTrigger> { cmd.Trigger }).Start(false);
            return "" + shown.Value;
        }

        [Fact]
        public void AppointmentsOfTheProfileReachTheCalendarCommands()
        {
            // The mailbox of a profile of its own, filled as a mail client would through a session.
            string profile = "Room" + Guid.NewGuid().ToString("N");
            RDOSessionClass mail = new RDOSessionClass();
            mail.Logon(profile, "", false, true, null, true);
            RDOItems items = mail.GetDefaultFolder(rdoDefaultFolders.olFolderCalendar).Items;
            DateTime now = DateTime.Now;
            Add(items, "Board meeting", now.AddMinutes(-10), now.AddMinutes(50), "Room 1").Categories = "Red;Blue";
            Add(items, "Lunch", now.AddHours(2), now.AddHours(3), "Room 1");
            Add(items, "Holiday", now.Date.AddDays(-1), now.Date.AddDays(1), "Room 1").AllDayEvent = true;
            Add(items, "Over", now.AddHours(-2), now.AddHours(-1), "Room 1");
            Add(items, "Next month", now.AddDays(30), now.AddDays(30).AddHours(1), "Room 1");
            mail.Logoff();

            ProjectProperties props = Props();
            DeviceOutlookCalendar device = new DeviceOutlookCalendar("Cal", null, 0);
            device.Profile = profile;
            device.SaveAppointmentsLocally = false;
            props.Devices.Add(device);
            Open(props);

            ConnectionController c = project.Controllers[0];
            c.Start();
            DeviceProtocolOutlookCalendar calendar = (DeviceProtocolOutlookCalendar)c.Connection.DeviceProtocol;
            Assert.True(Kit.Until(() => c.Connected && calendar.SortedOutlookAppointments.Length > 0, 5000), "calendar not read: " + c.ErrorMessage);
            // Ended ones and those beyond DaysInFuture (10) are not read; the rest sorted by start.
            Assert.Equal(new[] { "Holiday", "Board meeting", "Lunch" }, Array.ConvertAll(calendar.SortedOutlookAppointments, a => a.Subject));

            // The catalogue's commands as a text field or variable carries them (all-day events left out by default).
            IxvaraCommand name = device.CreateCommand("GetNextAppointmentName");
            name.ConnectionIndex = 0;
            name.Trigger = CommandTrigger.OnChange;
            Assert.Equal("Board meeting", Run(name));
            IxvaraCommand categories = device.CreateCommand("GetNextAppointmentCategories");
            categories.ConnectionIndex = 0;
            categories.Trigger = CommandTrigger.OnChange;
            Assert.Equal("Red;Blue", Run(categories));
            IxvaraCommand active = device.CreateCommand("GetNextAppointmentActive");
            active.ConnectionIndex = 0;
            active.Trigger = CommandTrigger.OnChange;
            Assert.Equal("1", Run(active));

            // Offset 1 is the next one; with IncludeAllDayEvent the all-day event comes first; a category filter picks by category.
            name.Parameters[0].Value = 1;
            Assert.Equal("Lunch", Run(name));
            name.Parameters[0].Value = 0;
            name.Parameters[2].Value = true;
            Assert.Equal("Holiday", Run(name));
            name.Parameters[2].Value = false;
            name.Parameters[4].Value = "Blue";
            Assert.Equal("Board meeting", Run(name));
            name.Parameters[4].Value = "!Red";
            Assert.Equal("Lunch", Run(name));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using priberel.Controls.WF;
using priberel.DigitalSignage;
using priberel.DigitalSignage.Database;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using Xunit;

namespace Tests.Signage
{
    [Collection("Signage")]
    public class CheckerTests
    {
        static uint NewDisplay(DSBackend db)
        {
            uint display = db.InsertDisplay("Entrance", db.InsertSlaveGroup("Lobby", 0));
            Program.MySettings.DSDisplayID = display;
            Program.MySettings.DSAutoDelete = false;
            Program.MySettings.DSSyncTime = false;
            Program.MySettings.DSAutomaticPageJumps = false;
            Program.DigitalSignageDisplay = db.DisplayAt(display);
            Program.LocalIPAddress = "127.0.0.1";
            Program.LocalMACAddress = "00:11:22:33:44:55";
            return display;
        }

        /// <summary>
        /// A running two-page project with the media field "Media1", the variable "Temp" and macro 1, as the display shows it.
        /// </summary>
        static WFProject RunProject()
        {
            ProjectProperties props = new ProjectProperties();
            props.Name = "Signage";
            props.Pages.Add(new PageProperties("Start", new Size(320, 240), 10));
            props.Pages.Add(new PageProperties("Second", new Size(320, 240), 20));
            ControlPropertiesMedia media = new ControlPropertiesMedia(160, 120, 10, 10);
            media.Id = 1;
            media.Name = "Media1";
            props.Pages[0].Controls.Add(media);
            SystemVariable temp = new SystemVariable();
            temp.Name = "Temp";
            temp.Value = "0";
            props.SystemVariables.Add(temp);
            MacroFunction macro = new MacroFunction();
            macro.Name = "Macro";
            macro.RemoteIndex = 1;
            props.MacroFunctions.Add(macro);
            WFProject project = new WFProject(props);
            Program.CurrentProject = project;
            Program.CurrentScreen = project.Screen;
            Assert.NotEqual(IntPtr.Zero, project.Screen.Handle);
            return project;
        }

        static uint Appointment(DSBackend db, uint display, string field, DateTime start, DateTime end, uint playlist)
        {
            uint app = db.InsertAppointment(start, end, false, Color.Blue, Color.Black, false, start, DateTime.Now, field, 1, 0, "");
            Assert.True(db.AssignPlaylistToMediafield(app, display, field, playlist, false));
            return app;
        }

        static void Pump(Func<bool> done)
        {
            DateTime until = DateTime.Now.AddSeconds(8);
            do
            {
                Application.DoEvents();
                Thread.Sleep(20);
            } while (!done() && DateTime.Now < until);
        }

        [Fact]
        public void StartRegistersTheDisplayAndStopReleasesIt()
        {
            DSBackend db = SignageServers.FreshDatabase();
            uint display = NewDisplay(db);
            DigitalSignageChecker checker = new DigitalSignageChecker();

            checker.Start();
            DSDisplay registered = db.DisplayAt(display);
            checker.Stop();

            Assert.True(registered.Connected);
            Assert.Equal("127.0.0.1", registered.IPAddress);
            Assert.Equal("00:11:22:33:44:55", registered.MACAddress);
            Assert.Equal(Dns.GetHostName(), registered.ComputerName);
            Assert.False(db.DisplayAt(display).Connected);
        }

        [Fact]
        public void RemoteCommandsRunInTheirQueuedOrder()
        {
            DSBackend db = SignageServers.FreshDatabase();
            uint display = NewDisplay(db);
            WFProject project = RunProject();
            List<string> seen = new List<string>();
            project.ButtonClickDelegate = delegate(int index)
            {
                seen.Add("button " + index + " temp " + project.Properties.FindSystemVariable("Temp").Value + " page " + project.Pages.IndexOf(project.CurrentPage));
            };
            db.InsertRemoteCommand(display, RemoteCommandType.ChangeVariable, "Temp#25");
            db.InsertRemoteCommand(display, RemoteCommandType.ExecuteButton, "3");
            db.InsertRemoteCommand(display, RemoteCommandType.ExecuteMacro, "1");
            db.InsertRemoteCommand(display, RemoteCommandType.JumpToPage, "1");
            db.InsertRemoteCommand(display, RemoteCommandType.JumpToPage, "0", DateTime.Now.AddHours(1));
            db.InsertRemoteCommand(display, RemoteCommandType.JumpToPage, "0", DateTime.Now.AddMinutes(-5));
            DigitalSignageChecker checker = new DigitalSignageChecker();
            try
            {
                checker.Start();
                Pump(() => project.Pages.IndexOf(project.CurrentPage) == 1 && db.RemoteCommandBySlave(display).Count == 1);
            }
            finally
            {
                checker.Stop();
                project.Screen.Dispose();
            }

            // The variable was set before the button ran, the button before the page jump.
            Assert.Equal(new[] { "button 3 temp 25 page 0" }, seen.ToArray());
            Assert.Equal(1, project.Pages.IndexOf(project.CurrentPage));
            // All ran and left the queue; the one five minutes overdue was dropped unrun, and the one
            // due in an hour waits for its time.
            Assert.True(db.RemoteCommandBySlave(display)[0].ExecutionTime > DateTime.Now);
        }

        [Fact]
        public void AppointmentsStartInTheirTimeAndStopAfterIt()
        {
            DSBackend db = SignageServers.FreshDatabase();
            uint display = NewDisplay(db);
            WFProject project = RunProject();
            List<string> played = new List<string>();
            List<string> stopped = new List<string>();
            project.Screen.PlayCurrentAppDelegate = delegate(DSCurrentAppointment app) { played.Add(app.FieldName); };
            project.Screen.StopMediaDelegate = delegate(string field, bool alsoPlaylist, bool image) { stopped.Add(field); };
            uint playlist = db.InsertUnnamedPlaylist(0, 1, DateTime.Now);
            DateTime now = DateTime.Now;
            DateTime end = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second).AddSeconds(6);
            Appointment(db, display, "Media1", now.AddMinutes(-1), end, playlist);
            Appointment(db, display, "Media2", now.AddHours(1), now.AddHours(2), playlist);
            DigitalSignageChecker checker = new DigitalSignageChecker();
            try
            {
                SignageServers.Set(checker, "currentAppointments", db.CurrentAppointments(display));
                SignageServers.Call(checker, "StartAppointments");
                SignageServers.Call(checker, "StartAppointments");
                Pump(() => played.Count > 0);
                Assert.Equal(new[] { "Media1" }, played.ToArray());

                SignageServers.Call(checker, "EndAppointments");
                Application.DoEvents();
                Assert.Empty(stopped);

                Thread.Sleep(end - DateTime.Now + TimeSpan.FromMilliseconds(100));
                SignageServers.Call(checker, "EndAppointments");
                Pump(() => stopped.Count > 0);
            }
            finally
            {
                project.Screen.Dispose();
            }

            Assert.Equal(new[] { "Media1" }, stopped.ToArray());
            Assert.Equal(new[] { "Media1" }, played.ToArray());
        }

        static DSMediaobject NewImage(DSBackend db, uint folder, string name)
        {
            DSMediaobject image = new DSMediaobject(0);
            image.MediaName = name;
            image.FullName = name;
            image.CreationDate = DateTime.Now;
            image.Type = DSMediaType.Image;
            image.FatherFolderId = folder;
            image.OperatorId = 1;
            Assert.True(db.InsertMediaObject(image));
            return db.MediaObjectAt(name, folder);
        }

        static List<DSCurrentAppointment> NextHour(DSBackend db, uint display, uint folder, string image)
        {
            uint playlist = db.InsertUnnamedPlaylist(0, 1, DateTime.Now);
            db.InsertPlaylistEntry(playlist, new DSPlaylistEntry(NewImage(db, folder, image).ID, 0, 5000, false, 10, 1000, false));
            Appointment(db, display, "Media1", DateTime.Now.AddMinutes(30), DateTime.Now.AddMinutes(40), playlist);
            return (List<DSCurrentAppointment>)SignageServers.Call(db, "NextAppointments", display, 1u);
        }

        [Fact]
        public void AppointmentShowsThePictureOfItsPlaylistInTheMediaField()
        {
            DSBackend db = SignageServers.FreshDatabase();
            string share = SignageServers.UseStorage(db, TransferMode.SharedFolder);
            uint display = NewDisplay(db);
            uint folder = db.InsertFolder("Pictures", 0);
            Assert.True(new FileStorageShared { Database = db }.CreateFolder("Pictures", 0));
            using (Bitmap red = new Bitmap(8, 8))
            {
                using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
                red.Save(Path.Combine(share, "Pictures", "red.png"));
            }
            uint playlist = db.InsertUnnamedPlaylist(0, 1, DateTime.Now);
            db.InsertPlaylistEntry(playlist, new DSPlaylistEntry(NewImage(db, folder, "red.png").ID, 0, 5000, false, 10, 1000, false));
            Appointment(db, display, "Media1", DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(10), playlist);
            WFProject project = RunProject();
            WFMediaNew screen = (WFMediaNew)project.FindObjectInProject("Media1");
            DigitalSignageChecker checker = new DigitalSignageChecker();
            try
            {
                SignageServers.Set(checker, "currentAppointments", db.CurrentAppointments(display));
                SignageServers.Call(checker, "StartAppointments");
                Pump(() => screen.Image != null);

                Assert.NotNull(screen.Image);
                Assert.Equal(Color.Red.ToArgb(), ((Bitmap)screen.Image).GetPixel(4, 4).ToArgb());
            }
            finally
            {
                project.Screen.Dispose();
            }
        }

        [Fact]
        public void PrefetchCopiesMediaFromTheShareOnlyWhenChanged()
        {
            DSBackend db = SignageServers.FreshDatabase();
            string share = SignageServers.UseStorage(db, TransferMode.SharedFolder);
            uint display = NewDisplay(db);
            uint folder = db.InsertFolder("Pictures", 0);
            Assert.True(new FileStorageShared { Database = db }.CreateFolder("Pictures", 0));
            string source = Path.Combine(share, "Pictures", "logo.png");
            File.WriteAllText(source, "first");
            DateTime stamp = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(source, stamp);
            List<DSCurrentAppointment> next = NextHour(db, display, folder, "logo.png");
            DigitalSignageChecker checker = new DigitalSignageChecker();
            string local = Path.Combine(Program.MySettings.PathDSFiles, "Pictures", "logo.png");

            SignageServers.Call(checker, "DownloadNewAndModifiedFiles", next);
            Assert.Equal("first", File.ReadAllText(local));

            File.WriteAllText(local, "kept");
            File.SetLastWriteTimeUtc(local, stamp);
            SignageServers.Call(checker, "DownloadNewAndModifiedFiles", next);
            Assert.Equal("kept", File.ReadAllText(local));

            File.WriteAllText(source, "second");
            File.SetLastWriteTimeUtc(source, stamp.AddMinutes(1));
            SignageServers.Call(checker, "DownloadNewAndModifiedFiles", next);
            Assert.Equal("second", File.ReadAllText(local));
        }

        [Fact]
        public void PrefetchDownloadsMediaByFtp()
        {
            DSBackend db = SignageServers.FreshDatabase();
            SignageServers.UseStorage(db, TransferMode.FTP);
            uint display = NewDisplay(db);
            string folderName = "Pics" + DateTime.Now.Ticks;
            uint folder = db.InsertFolder(folderName, 0);
            FileStorageFTP ftp = new FileStorageFTP();
            ftp.Database = db;
            // Mono's FtpWebRequest answers PWD without entering the path, so FileStorageFTP.CreateFolder
            // takes every folder for existing there; the folder is made directly.
            FtpWebRequest mkdir = (FtpWebRequest)WebRequest.Create("ftp://" + SignageServers.FtpAddress + "/" + folderName);
            mkdir.Method = WebRequestMethods.Ftp.MakeDirectory;
            mkdir.Credentials = new NetworkCredential(SignageServers.FtpUser, SignageServers.FtpUser);
            mkdir.GetResponse().Close();
            string upload = Path.Combine(Program.CommonAppDataPath, "logo.png");
            File.WriteAllText(upload, "picture");
            Assert.True(ftp.InsertMedia(new FileInfo(upload), folder), "upload");
            List<DSCurrentAppointment> next = NextHour(db, display, folder, "logo.png");

            SignageServers.Call(new DigitalSignageChecker(), "DownloadNewAndModifiedFiles", next);

            Assert.Equal("picture", File.ReadAllText(Path.Combine(Program.MySettings.PathDSFiles, folderName, "logo.png")));
            Assert.True(ftp.DeleteMedia(db.MediaObjectAt("logo.png", folder).ID), "delete file");
            Assert.True(ftp.DeleteFolder(folder), "delete folder");
        }
    }
}

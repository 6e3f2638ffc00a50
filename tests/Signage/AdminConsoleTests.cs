using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using priberel;
using priberel.DigitalSignage;
using priberel.DigitalSignage.Database;
using priberel.DigitalSignage.Forms;
using SharedLibrary.Code.Properties;
using Xunit;

namespace Tests.Signage
{
    /// <summary>
    /// The console's jobs through the backend, storages and dialogs its tabs call.
    /// </summary>
    [Collection("Signage")]
    public class AdminConsoleTests
    {
        static DSMediaobject Media(DSBackend db, string name, DSMediaType type, uint folder)
        {
            DSMediaobject media = new DSMediaobject(0);
            media.MediaName = media.FullName = name;
            media.CreationDate = DateTime.Now;
            media.Type = type;
            media.FatherFolderId = folder;
            media.OperatorId = 1;
            return media;
        }

        [Fact]
        public void LogInRefusesAWrongPassword()
        {
            DSBackend db = SignageServers.FreshDatabase();
            Assert.NotEqual(0u, db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "anna@example.org"));
            using (DSAdmin admin = new DSAdmin(false))
            {
                ((TextBox)SignageServers.Get(admin, "textUser")).Text = "anna";
                ((TextBox)SignageServers.Get(admin, "textPassword")).Text = "wrong";

                SignageServers.Call(admin, "btnLogin_Click", null, EventArgs.Empty);

                Assert.Null(admin.CurrentUser);
                Assert.Equal("Wrong user name or password.", ((Label)SignageServers.Get(admin, "labelLoginMessage")).Text);
            }
            Assert.Equal("anna", db.OperatorAt("anna", "secret").Username);
            // the stored value itself is no password
            string stored = BitConverter.ToString(System.Security.Cryptography.SHA1.Create().ComputeHash(System.Text.Encoding.UTF8.GetBytes("secret"))).Replace("-", "").ToLower();
            Assert.Null(db.OperatorAt("anna", stored));
        }

        [Fact]
        public void MediaLibraryKeepsFilesUrlsTextsAndFolders()
        {
            DSBackend db = SignageServers.FreshDatabase();
            string share = SignageServers.UseStorage(db, TransferMode.SharedFolder);
            FileStorageShared storage = new FileStorageShared { Database = db };
            uint pictures = db.InsertFolder("Pictures", 0);
            uint archive = db.InsertFolder("Archive", pictures);
            Assert.True(storage.CreateFolder("Pictures", 0));
            Assert.True(storage.CreateFolder("Archive", pictures));
            string file = Path.Combine(Program.CommonAppDataPath, "logo.png");
            File.WriteAllText(file, "png");
            Assert.True(storage.InsertMedia(new FileInfo(file), pictures));
            Assert.True(db.InsertMediaObject(Media(db, "logo.png", DSMediaType.Image, pictures)));
            DSMediaobject site = Media(db, "Home", DSMediaType.Website, pictures);
            site.WebsiteUrl = "http://127.0.0.1/";
            Assert.True(db.InsertMediaObject(site));
            DSMediaobject text = Media(db, "Welcome", DSMediaType.Text, pictures);
            text.TextobjectText = "Welcome to the lobby";
            Assert.True(db.InsertMediaObject(text));

            uint logo = db.MediaObjectAt("logo.png", pictures).ID;
            Assert.True(storage.MoveMedia(logo, archive));
            Assert.True(db.UpdateMediaObject("logo.png", pictures, archive));

            Assert.Equal(new[] { "Home", "Welcome" }, db.MediaObjctsInFolder(pictures).Select(m => m.MediaName).OrderBy(n => n).ToArray());
            Assert.Equal("http://127.0.0.1/", db.MediaObjectAt("Home", pictures).WebsiteUrl);
            Assert.Equal("Welcome to the lobby", db.MediaObjectAt("Welcome", pictures).TextobjectText);
            Assert.True(File.Exists(Path.Combine(share, "Pictures", "Archive", "logo.png")));
            Assert.Equal("Archive", db.SubFolders(pictures).Single().FolderName);

            Assert.True(storage.DeleteFolder(archive));
            Assert.True(db.DeleteFolder(archive));
            Assert.False(Directory.Exists(Path.Combine(share, "Pictures", "Archive")));
            Assert.Empty(db.SubFolders(pictures));

            // A name too long for its column fails and is logged, not taken for a command that touched no rows.
            int logged = SignageServers.ReadLog().Length;
            Assert.Equal(0u, db.InsertFolder(new string('a', 300), 0));
            Assert.Contains("InsertFolder", SignageServers.ReadLog().Substring(logged));
        }

        [Fact]
        public void FtpUploaderStoresAFileOnTheServer()
        {
            DSBackend db = SignageServers.FreshDatabase();
            SignageServers.UseStorage(db, TransferMode.FTP);
            string name = "clip" + DateTime.Now.Ticks + ".mp4";
            string file = Path.Combine(Program.CommonAppDataPath, name);
            File.WriteAllText(file, "video");

            SignageServers.Call(typeof(FileStorageFTP).Assembly.GetType("priberel.DigitalSignage.FtpUploader"), "Upload", new Uri("ftp://" + SignageServers.FtpAddress + "/" + name), file, SignageServers.FtpUser, SignageServers.FtpUser, null, null);

            FileStorageFTP ftp = new FileStorageFTP { Database = db };
            Assert.True(ftp.FileExists("/" + name));
            string back = Path.Combine(Program.CommonAppDataPath, "back.mp4");
            Assert.True(ftp.DownloadMedia(name, back, true));
            Assert.Equal("video", File.ReadAllText(back));
            Assert.True(ftp.DeleteMedia(name));
            Assert.False(ftp.FileExists("/" + name));
        }

        [Fact]
        public void GroupsTakeAnImportedProjectAndHoldTheirDisplays()
        {
            DSBackend db = SignageServers.FreshDatabase();
            string share = SignageServers.UseStorage(db, TransferMode.SharedFolder);
            uint building = db.InsertSlaveGroup("Building", 0);
            uint lobby = db.InsertSlaveGroup("Lobby", building);
            uint hall = db.InsertSlaveGroup("Hall", building);
            uint display = db.InsertDisplay("Entrance", lobby);
            ProjectProperties project = new ProjectProperties();
            project.Name = "Welcome";
            string file = Path.Combine(Program.CommonAppDataPath, "Welcome.tcpd");
            Assert.True(project.Serialize(file));
            FileStorageShared storage = new FileStorageShared { Database = db };

            Assert.True(storage.InsertMedia(file, Path.Combine(share, "Welcome.tcpd")));
            Assert.True(db.UpdateSlaveGroupProject(lobby, "Welcome"));
            Assert.True(db.UpdateDisplay(display, hall));
            Assert.True(db.UpdateDisplay("Door", "Entrance", hall));

            Assert.Equal(new[] { "Hall", "Lobby" }, db.SubSlaveGroupsAt(building).Select(g => g.Groupname).OrderBy(n => n).ToArray());
            Assert.Equal("Door", db.DisplaysAt(hall).Single().DisplayName);
            Assert.Empty(db.DisplaysAt(lobby));
            Assert.Equal(new[] { Path.Combine(share, "Welcome.tcpd") }, storage.GetProjectNames(share));
            Assert.Equal("Welcome", storage.LoadProjectProperties(share, db.DisplayGroupAt(lobby).ProjectName).Name);
        }

        [Fact]
        public void RemoteCommandsCanBeRescheduledAndWithdrawn()
        {
            DSBackend db = SignageServers.FreshDatabase();
            uint display = db.InsertDisplay("Entrance", db.InsertSlaveGroup("Lobby", 0));
            DateTime at = new DateTime(2030, 5, 6, 7, 8, 9);
            Assert.True(db.InsertRemoteCommand(display, RemoteCommandType.JumpToPage, "2", at));
            Assert.True(db.InsertRemoteCommand(display, RemoteCommandType.ExecuteButton, "4"));
            DSRemoteControl jump = db.RemoteCommandBySlave(display)[0];

            Assert.True(db.UpdateRemoteCommand(jump.ID, RemoteCommandType.ChangeVariable, "Temp#3", at.AddHours(1)));
            Assert.True(db.DeleteRemoteCommand(db.RemoteCommandBySlave(display)[1].ID));

            DSRemoteControl left = db.RemoteCommandBySlave(display).Single();
            Assert.Equal(RemoteCommandType.ChangeVariable, left.CommandType);
            Assert.Equal("Temp#3", left.Parameters);
            Assert.True(left.UseDate);
            Assert.Equal(at.AddHours(1), left.ExecutionTime);
        }

        [Fact]
        public void SeriesRepeatsOnTheChosenWeekdaysUntilItsEnd()
        {
            DSBackend db = SignageServers.FreshDatabase();
            uint display = db.InsertDisplay("Entrance", db.InsertSlaveGroup("Lobby", 0));
            uint playlist = db.InsertUnnamedPlaylist(0, 1, DateTime.Now);
            // Monday 2030-01-07, 09:00 to 17:30, each Monday and Wednesday after it up to Monday 2030-01-21 noon.
            DSAppointment first = db.AppointmentAt(db.InsertAppointment(new DateTime(2030, 1, 7, 9, 0, 0), new DateTime(2030, 1, 7, 17, 30, 0), false, Color.Blue, Color.Black, true, new DateTime(2030, 1, 21, 12, 0, 0), DateTime.Now, "Weekly", 1, 0, ""));
            Assert.True(db.AssignPlaylistToMediafield(first.ID, display, "Media1", playlist, false));
            DSSeriesDialog dialog = (DSSeriesDialog)FormatterServices.GetUninitializedObject(typeof(DSSeriesDialog));
            SignageServers.Set(dialog, "appointment", first);
            foreach (string day in new[] { "monday", "tuesday", "wednesday", "thursday", "friday", "saturday", "sunday" })
            {
                SignageServers.Set(dialog, day, new CheckBox { Checked = day == "monday" || day == "wednesday" });
            }
            SignageServers.Set(dialog, "radioEndDate", new RadioButton { Checked = true });
            SignageServers.Set(dialog, "dateTimePickerEndDate", new DateTimePicker { Value = new DateTime(2030, 1, 21, 12, 0, 0) });

            SignageServers.Call(dialog, "InsertSerieAppointments");
            foreach (DSAppointment child in dialog.ChildAppointments)
            {
                Assert.True(db.CopyAppointment(first.ID, db.InsertAppointment(child)));
            }

            Assert.Equal(new[] { new DateTime(2030, 1, 9, 9, 0, 0), new DateTime(2030, 1, 14, 9, 0, 0), new DateTime(2030, 1, 16, 9, 0, 0), new DateTime(2030, 1, 21, 9, 0, 0) },
                db.ChildAppointmentDates(first.ID).OrderBy(d => d).ToArray());
            Assert.All(db.ChildAppointmentIds(first.ID), id => Assert.Equal(new DateTime(2030, 1, 1, 17, 30, 0).TimeOfDay, db.AppointmentAt(id).EndDate.TimeOfDay));
            Assert.All(db.ChildAppointmentIds(first.ID), id => Assert.Equal(display, db.DisplaysByAppointmentID(id).Single().ID));
        }

        [Fact]
        public void SchedulesHoldPlaylistsDurationsAndFilterByDay()
        {
            DSBackend db = SignageServers.FreshDatabase();
            uint display = db.InsertDisplay("Entrance", db.InsertSlaveGroup("Lobby", 0));
            uint folder = db.InsertFolder("Pictures", 0);
            Assert.True(db.InsertMediaObject(Media(db, "a.png", DSMediaType.Image, folder)));
            Assert.True(db.InsertMediaObject(Media(db, "b.png", DSMediaType.Image, folder)));
            uint playlist = db.InsertUnnamedPlaylist(0, 1, DateTime.Now);
            Assert.True(db.UpdatePlaylistName(playlist, "Morning"));
            Assert.True(db.InsertPlaylistEntry(playlist, new DSPlaylistEntry(db.MediaObjectAt("b.png", folder).ID, 1, 8000, false, 8, 500, false)));
            Assert.True(db.InsertPlaylistEntry(playlist, new DSPlaylistEntry(db.MediaObjectAt("a.png", folder).ID, 0, 5000, true, 5, 250, true)));
            uint monday = db.InsertAppointment(new DateTime(2030, 1, 7, 8, 0, 0), new DateTime(2030, 1, 7, 9, 0, 0), false, Color.Blue, Color.Black, false, DateTime.Now, DateTime.Now, "Morning", 1, 0, "Start");
            db.InsertAppointment(new DateTime(2030, 1, 8, 8, 0, 0), new DateTime(2030, 1, 8, 9, 0, 0), false, Color.Blue, Color.Black, false, DateTime.Now, DateTime.Now.AddSeconds(1), "Tuesday", 1, 0, "");
            Assert.True(db.AssignPlaylistToMediafield(monday, display, "Media1", playlist, true));
            Assert.True(db.SlaveSetUpdated(display, true));

            Assert.Equal("Morning", db.NamedPlaylists.Single().PlaylistName);
            List<DSPlaylistEntry> entries = db.PlaylistEntriesAt(playlist);
            Assert.Equal(new[] { "a.png", "b.png" }, entries.Select(e => db.MediaObjectAt(e.MediaObjectID).MediaName).ToArray());
            Assert.Equal(new long[] { 5000, 8000 }, entries.Select(e => e.DurationInMilliseconds).ToArray());
            Assert.True(entries[0].LoopMedia && entries[0].MuteAudio);
            Assert.Equal(playlist, db.PlaylistOfMediafield(monday, display, "Media1"));
            Assert.True(db.PlaylistOfMediafieldIsRandom(monday, display, "Media1"));
            Assert.Equal(new[] { monday }, db.AppointmentsWithin(new DateTime(2030, 1, 7), new DateTime(2030, 1, 7)).Select(a => a.ID).ToArray());
            Assert.Equal("Start", db.AppointmentAt(monday).StartPageName);
            Assert.True(db.SlaveHasUpdated(display));

            // A medium listed twice keeps both places when an entry before them is deleted.
            uint twice = db.MediaObjectAt("a.png", folder).ID;
            Assert.True(db.InsertPlaylistEntry(playlist, new DSPlaylistEntry(twice, 2, 3000, false, 1, 0, false)));
            Assert.True(db.DeleteFromPlaylist(playlist, db.MediaObjectAt("b.png", folder).ID, 1));
            Assert.Equal(new[] { 0, 1 }, db.PlaylistEntriesAt(playlist).Select(e => e.Ordernumber).ToArray());
        }

        [Fact]
        public void OperatorGroupsGrantRightsAndPasswordsChange()
        {
            DSBackend db = SignageServers.FreshDatabase();
            uint editors = db.InsertOperatorGroup("Editors", true, false, true, true, false, true, false, false, true, true, false, false);
            uint op = db.InsertOperator("bert", "one", "Bert", "Roth", editors, "");

            Assert.True(db.SetOperatorPassword(op, "two"));
            Assert.True(db.UpdateOperator(op, "Berta", "Roth"));

            DSOperatorGroup group = db.OperatorGroupAt(editors);
            Assert.True(group.MediaAdd && group.MediaMove && group.AppointmentAdd && group.AppointmentEdit && group.DisplayAdmin && group.FolderAdd);
            Assert.False(group.MediaDelete || group.AppointmentDelete || group.SystemAdmin || group.OperatorAdmin || group.FolderMove || group.FolderDelete);
            Assert.Null(db.OperatorAt("bert", "one"));
            Assert.Equal("Berta", db.OperatorAt("bert", "two").Firstname);
            Assert.Equal(new[] { "bert" }, db.OperatorsAt(editors).Select(o => o.Username).ToArray());
            Assert.True(db.DeleteOperator(op));
            Assert.Empty(db.OperatorsAt(editors));
        }

        [Fact]
        public void MonitoringShowsTransfersAndDropsSilentDisplays()
        {
            DSBackend db = SignageServers.FreshDatabase();
            uint display = db.InsertDisplay("Entrance", db.InsertSlaveGroup("Lobby", 0));
            DSBackend displayDb = Program.DigitalSignageDBDisplay;
            Assert.True(db.UpdateDisplayConnectionState(display, "127.0.0.1", "00:11:22:33:44:55", "player"));
            uint transfer = (uint)SignageServers.Call(displayDb, "BeginTransfer", DSMode.Display, "clip.mp4", display);

            Assert.Equal(1, db.CountDownloads);
            Assert.Equal("clip.mp4", db.Transfers.Single().Filename);
            Assert.Equal(display, db.Transfers.Single().SlaveId);
            SignageServers.Call(displayDb, "EndTransfer", transfer);
            Assert.Empty(db.Transfers);

            // A display silent for more than 30 seconds counts as gone.
            SignageServers.Call(db, "UpdateConnectionState", display);
            Assert.True(db.DisplayAt(display).Connected);
            using (MySql.Data.MySqlClient.MySqlConnection c = new MySql.Data.MySqlClient.MySqlConnection("Server=127.0.0.1;Port=3306;Database=digitalsignage;Uid=digitalsignage;Pwd=;"))
            {
                c.Open();
                new MySql.Data.MySqlClient.MySqlCommand("update slave set lastActivity = NOW() - INTERVAL 1 MINUTE", c).ExecuteNonQuery();
            }
            SignageServers.Call(db, "UpdateConnectionState", display);
            Assert.False(db.DisplayAt(display).Connected);
        }

        [Fact]
        public void SystemSettingsChooseTheStorageAndResetEmptiesTheDatabase()
        {
            DSBackend db = SignageServers.FreshDatabase();
            DSSettings settings = DSSettings.Load();
            settings.TransferMode = TransferMode.FTP;
            settings.FTPSettings.Address = SignageServers.FtpAddress;
            settings.FTPSettings.User = SignageServers.FtpUser;
            settings.DefaultPageDuration = 15;
            settings.SaveToDatabase();
            db.InsertOperator("anna", "secret", "Anna", "Berg", 1, "");
            db.InsertDisplay("Entrance", db.InsertSlaveGroup("Lobby", 0));

            DSSettings read = Program.DigitalSignageDBDisplay.Settings;
            Assert.Equal(TransferMode.FTP, read.TransferMode);
            Assert.Equal(SignageServers.FtpAddress, read.FTPSettings.Address);
            Assert.Equal(15u, Program.DigitalSignageDBDisplay.DefaultPageDuration);

            Assert.True(db.ResetDatabase());
            Assert.Equal("admin", db.Operators.Single().Username);
            Assert.Empty(db.SlaveGroups);
            Assert.Equal(TransferMode.SharedFolder, db.Settings.TransferMode);
        }
    }
}

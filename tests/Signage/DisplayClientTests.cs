using System;
using System.Drawing;
using System.IO;
using MySql.Data.MySqlClient;
using priberel;
using priberel.AppCode;
using priberel.DigitalSignage;
using priberel.DigitalSignage.Database;
using SharedLibrary.Code.Properties;
using Xunit;

namespace Tests.Signage
{
    [Collection("Signage")]
    public class DisplayClientTests
    {
        static uint NewDisplay(DSBackend db, string project)
        {
            uint group = db.InsertSlaveGroup("Lobby", 0);
            Assert.True(db.UpdateSlaveGroupProject(group, project));
            uint display = db.InsertDisplay("Entrance", group);
            Program.MySettings.DSDisplayID = display;
            return display;
        }

        static void SaveProject(string path, string name)
        {
            ProjectProperties project = new ProjectProperties();
            project.Name = name;
            project.Pages.Add(new PageProperties("Start", new Size(800, 600), 10));
            Assert.True(project.Serialize(path));
        }

        static ProjectProperties Download()
        {
            return (ProjectProperties)SignageServers.Call(new ProjectExecutor(), "DownloadDigitalSignageDisplayProject");
        }

        static string LocalProject
        {
            get { return Path.Combine(Program.CommonAppDataPath, "DSSlaveProject", "SlaveProject.tcpd"); }
        }

        [Fact]
        public void ConnectUpgradesAnOlderSchema()
        {
            DSBackend db = SignageServers.FreshDatabase();
            string conn = "Server=127.0.0.1;Port=3306;Database=digitalsignage;Uid=digitalsignage;Pwd=;";
            using (MySqlConnection c = new MySqlConnection(conn))
            {
                c.Open();
                new MySqlCommand("ALTER TABLE slave DROP COLUMN screenshotPath; ALTER TABLE app_field_playlist DROP COLUMN isRandom; DROP TABLE remotecontrol;", c).ExecuteNonQuery();
            }

            Program.ConnectDigitalSignageDB(DSMode.Display);

            using (MySqlConnection c = new MySqlConnection(conn))
            {
                c.Open();
                Assert.Equal(1L, new MySqlCommand("select count(*) from information_schema.columns where table_schema='digitalsignage' and table_name='slave' and column_name='screenshotPath'", c).ExecuteScalar());
                Assert.Equal(1L, new MySqlCommand("select count(*) from information_schema.columns where table_schema='digitalsignage' and table_name='app_field_playlist' and column_name='isRandom'", c).ExecuteScalar());
                Assert.Equal(1L, new MySqlCommand("select count(*) from information_schema.tables where table_schema='digitalsignage' and table_name='remotecontrol'", c).ExecuteScalar());
            }
        }

        [Fact]
        public void MissingDisplayGivesItsError()
        {
            SignageServers.FreshDatabase();
            Program.MySettings.DSDisplayID = 4711;

            Exception e = Assert.ThrowsAny<Exception>(() => Download());

            Assert.Equal(global::SharedLibrary.Components.RM.GetString("DS_ERROR_DISPLAY"), e.Message);
        }

        [Fact]
        public void SharedFolderProjectIsCopiedOnlyWhenChanged()
        {
            DSBackend db = SignageServers.FreshDatabase();
            string share = SignageServers.UseStorage(db, TransferMode.SharedFolder);
            NewDisplay(db, "Lobby");
            string source = Path.Combine(share, "Lobby.tcpd");
            SaveProject(source, "First");
            DateTime stamp = new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(source, stamp);

            Assert.Equal("First", Download().Name);

            // Same time stamp as the share's copy: the local file is kept.
            SaveProject(LocalProject, "Local");
            File.SetLastWriteTimeUtc(LocalProject, stamp);
            Assert.Equal("Local", Download().Name);

            SaveProject(source, "Second");
            File.SetLastWriteTimeUtc(source, stamp.AddMinutes(1));
            Assert.Equal("Second", Download().Name);
        }

        [Fact]
        public void FtpProjectIsDownloadedAgainWhenChanged()
        {
            DSBackend db = SignageServers.FreshDatabase();
            SignageServers.UseStorage(db, TransferMode.FTP);
            NewDisplay(db, "Lobby");
            FileStorageFTP ftp = new FileStorageFTP();
            ftp.Database = db;
            string upload = Path.Combine(Program.CommonAppDataPath, "Lobby.tcpd");
            SaveProject(upload, "First");
            Assert.True(ftp.InsertMedia(upload, "Lobby.tcpd"));

            Assert.Equal("First", Download().Name);

            // The kept copy is compared by its creation time, which Mono on Linux cannot set, so
            // here every start downloads again; a changed file must come through.
            System.Threading.Thread.Sleep(1100);
            SaveProject(upload, "Second");
            Assert.True(ftp.InsertMedia(upload, "Lobby.tcpd"));
            Assert.Equal("Second", Download().Name);
        }
    }
}

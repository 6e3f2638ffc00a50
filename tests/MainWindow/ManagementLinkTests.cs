using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using ICSharpCode.SharpZipLib.Tar;
using priberel;
using priberel.AppCode;
using priberel.Helper;
using SharedLibrary.Network;
using Xunit;

namespace Tests.MainWindow
{
    [Collection("MainWindow")]
    public class ManagementLinkTests : IDisposable
    {
        readonly string root;
        readonly FakeManager manager = new FakeManager();

        public ManagementLinkTests()
        {
            root = Kit.Init();
            Program.MySettings.ServerIP = "127.0.0.1";
            Program.MySettings.ServerPort = manager.Port;
            Program.MySettings.DeviceName = "Panel-T";
            Program.Server = new ControlServer();
            Program.Server.Connect();
            manager.Accept();
        }

        public void Dispose()
        {
            Kit.EndProject();
            Program.Server.Disconnect();
            Program.Server = null;
            manager.Dispose();
            Kit.Cleanup(root);
        }

        [Fact]
        public void IdentifiesItselfAndReadsMessagesSplitOverSeveralReads()
        {
            NetworkMessage ident = manager.WaitFor(m => m.Type == NetworkMessageFlag.IdentTransmission);
            Assert.Equal("Panel-T", ident.Body[1]);
            Assert.Equal("Idle", ident.Body[3]);

            // Two unlock codes (wrong ones) arrive cut in three pieces.
            manager.Send("[MSG(14)1111");
            System.Threading.Thread.Sleep(200);
            manager.Send("2222MSG][MSG(15)33");
            System.Threading.Thread.Sleep(200);
            manager.Send("44MSG]");

            Assert.True(Kit.WaitFor(() => Program.MySettings.UnlockKeyJukebox == "3344"));
            Assert.Equal("11112222", Program.MySettings.UnlockKey);
            Program.CheckUnlockCodeAndSetLicense();
            Assert.Null(Program.License);
            Assert.Null(Program.LicenseJukebox);
        }

        [Fact]
        public void ProjectTarGoesIntoANewAndThenAnExistingProjectFolder()
        {
            Transfer("Demo", "first.txt");
            Assert.True(File.Exists(Path.Combine(Program.PathProjects, "Demo", "first.txt")));
            Assert.Contains("Demo", Program.Projects.Split(';'));

            File.WriteAllText(Path.Combine(Program.PathProjects, "Demo", "stale.txt"), "old");
            Transfer("Demo", "second.txt");
            Assert.True(File.Exists(Path.Combine(Program.PathProjects, "Demo", "second.txt")));
            Assert.False(File.Exists(Path.Combine(Program.PathProjects, "Demo", "stale.txt")));
            Assert.False(File.Exists(Path.Combine(Program.PathProjects, "transfer.tar")));

            // The new project is listed in the identification the panel sends afterwards.
            manager.Send(NetworkMessageFlag.RequestIdent);
            manager.WaitFor(m => m.Type == NetworkMessageFlag.IdentTransmission && m.Body[5] == "Demo");
        }

        string Diag()
        {
            string log = Path.Combine(root, "errorlog.txt");
            string t = File.Exists(log) ? File.ReadAllText(log) : "";
            foreach (NetworkMessage m in manager.Messages()) t += "\n" + m.ToString();
            return t;
        }

        void Transfer(string name, string fileName)
        {
            int begins = manager.Count(NetworkMessageFlag.RemoteBeginProject);
            int requests = manager.Count(NetworkMessageFlag.RequestFile);
            int ends = manager.Count(NetworkMessageFlag.TransferEnd);
            int statuses = manager.Messages().FindAll(m => m.Type == NetworkMessageFlag.StatusInformation && m.Body.Count == 0).Count;

            MemoryStream tarBytes = new MemoryStream();
            using (TarOutputStream tar = new TarOutputStream(tarBytes, Encoding.UTF8))
            {
                byte[] content = Encoding.UTF8.GetBytes("content of " + fileName);
                TarEntry entry = TarEntry.CreateTarEntry(fileName);
                entry.Size = content.Length;
                tar.PutNextEntry(entry);
                tar.Write(content, 0, content.Length);
                tar.CloseEntry();
            }
            byte[] bytes = tarBytes.ToArray();
            StringBuilder md5 = new StringBuilder();
            foreach (byte b in MD5.Create().ComputeHash(bytes))
                md5.Append(b.ToString());

            manager.Send(NetworkMessageFlag.RemoteBeginProject, name);
            Assert.True(Kit.WaitFor(() => manager.Count(NetworkMessageFlag.RemoteBeginProject) > begins), Diag());
            manager.Send(NetworkMessageFlag.RemoteFileList, "transfer.tar", bytes.Length.ToString(), md5.ToString());
            Assert.True(Kit.WaitFor(() => manager.Count(NetworkMessageFlag.RequestFile) > requests));
            manager.Send(bytes);
            Assert.True(Kit.WaitFor(() => manager.Count(NetworkMessageFlag.TransferEnd) > ends), "file not taken");
            manager.Send(NetworkMessageFlag.TransferEnd);
            Assert.True(Kit.WaitFor(() => manager.Messages().FindAll(m => m.Type == NetworkMessageFlag.StatusInformation && m.Body.Count == 0).Count > statuses));
        }

        [Fact]
        public void RunsEndsAndDeletesProjectsAndReportsItsStatus()
        {
            Kit.WriteProject("Hall");

            manager.Send(NetworkMessageFlag.ProjectRun, "Hall");
            Assert.True(Kit.WaitFor(() => Program.CurrentScreen != null && Program.CurrentScreen.IsHandleCreated), Diag());
            manager.WaitFor(m => m.Type == NetworkMessageFlag.IdentTransmission && m.Body[3] == "Running");
            manager.Send(NetworkMessageFlag.RequestIdent);
            manager.WaitFor(m => m.Type == NetworkMessageFlag.IdentTransmission && m.Body[3] == "Running" && m.Body[6] == "Hall");

            manager.Send(NetworkMessageFlag.ProjectEnd);
            // the status is set back after IsRunning
            Assert.True(Kit.WaitFor(() => !ProjectExecutor.IsRunning && Program.Server.Status == ServerStatus.Idle));

            manager.Send(NetworkMessageFlag.ProjectRun, "Hall");
            Assert.True(Kit.WaitFor(() => Program.CurrentScreen != null && Program.CurrentScreen.IsHandleCreated));
            manager.Send(NetworkMessageFlag.RemoteDeleteProject, "Hall");
            Assert.True(Kit.WaitFor(() => !Directory.Exists(Path.Combine(Program.PathProjects, "Hall")) && !ProjectExecutor.IsRunning));
        }

        [Fact]
        public void SavesSettingsAndResetsOnRequest()
        {
            int saves = Kit.SettingsSaves;
            manager.Send(NetworkMessageFlag.SaveSettings);
            Assert.True(Kit.WaitFor(() => Kit.SettingsSaves == saves + 1));

            // The reset saves the settings, then asks Windows to restart (not possible here: logged).
            manager.Send(NetworkMessageFlag.ResetDevice);
            string log = Path.Combine(root, "errorlog.txt");
            Assert.True(Kit.WaitFor(() => File.Exists(log) && File.ReadAllText(log).Contains("Reset of the device failed")));
            Assert.Equal(saves + 2, Kit.SettingsSaves);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using priberel.Controls;
using priberel.Forms;
using SharedLibrary.Code;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.MainWindow
{
    [Collection("MainWindow")]
    public class ProjectViewTests : IDisposable
    {
        readonly string root;

        public ProjectViewTests()
        {
            root = Kit.Init();
        }

        public void Dispose()
        {
            Kit.EndProject();
            Program.ProjectView = null;
            Program.PropertiesView = null;
            Program.ConnectionView = null;
            Program.InformationView = null;
            Kit.Cleanup(root);
        }

        static ProjectView Open()
        {
            ProjectView view = new ProjectView();
            Program.ProjectView = view;
            view.Show();
            Application.DoEvents();
            return view;
        }

        static List<string> Titles(ProjectView view)
        {
            List<string> titles = new List<string>();
            ProjectSelector selector = Kit.Field<ProjectSelector>(view, "projectSelector1");
            Kit.Find<ProjectPreview>(selector, p => { titles.Add(p.Title); return false; });
            return titles;
        }

        static void Select(ProjectView view, string title)
        {
            ProjectSelector selector = Kit.Field<ProjectSelector>(view, "projectSelector1");
            Kit.Click(Kit.Find<ProjectPreview>(selector, p => p.Title == title));
        }

        [Fact]
        public void AdminPasswordGuardsTheButtonsAndAWrongOneIsRefused()
        {
            Program.MySettings.AdminPassword = "secret";
            Kit.OnSta(() =>
            {
                using (ProjectView view = Open())
                {
                    bool warned = false, stayedOpen = false;
                    Kit.WhenShown(f => f is PasswordPrompt, prompt =>
                    {
                        Kit.Field<TextBox>(prompt, "txtPassword").Text = "wrong";
                        Kit.WhenShown(Kit.IsMessageBox, box => { warned = true; Kit.Press(box, "OK"); });
                        Kit.Click(Kit.Field<Button>(prompt, "btnOK"));
                        stayedOpen = prompt.Visible && prompt.DialogResult != DialogResult.OK;
                        Kit.Click(Kit.Field<Button>(prompt, "btnCancel"));
                    });
                    Kit.Click(Kit.Field<Button>(view, "btnProperties"));
                    Assert.Null(Kit.DialogFailure);
                    Assert.True(warned && stayedOpen);
                    Assert.Null(Program.PropertiesView);
                    Assert.False(Program.MySettings.AdminPasswordEntered);

                    Kit.WhenShown(f => f is PasswordPrompt, prompt =>
                    {
                        Kit.Field<TextBox>(prompt, "txtPassword").Text = "secret";
                        Kit.Click(Kit.Field<Button>(prompt, "btnOK"));
                    });
                    Kit.Click(Kit.Field<Button>(view, "btnConnections"));
                    Assert.NotNull(Program.ConnectionView);
                    Assert.True(Program.MySettings.AdminPasswordEntered);
                }
            });
        }

        [Fact]
        public void PlaysSelectsTheStartupProjectDeletesAndRefreshesTheList()
        {
            Kit.WriteProject("Alpha");
            string beta = Path.GetDirectoryName(Kit.WriteProject("Beta"));
            using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(240, 180))
            {
                using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(picture))
                    g.Clear(System.Drawing.Color.Red);
                picture.Save(Path.Combine(beta, "preview.png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            Kit.OnSta(() =>
            {
                using (ProjectView view = Open())
                {
                    Assert.Contains("Alpha", Titles(view));
                    // A project's preview.png is its thumbnail.
                    ProjectSelector selector = Kit.Field<ProjectSelector>(view, "projectSelector1");
                    System.Drawing.Bitmap thumbnail = (System.Drawing.Bitmap)Kit.Find<ProjectPreview>(selector, p => p.Title == "Beta").PreviewImage;
                    Assert.Equal(new System.Drawing.Size(120, 90), thumbnail.Size);
                    Assert.Equal(System.Drawing.Color.Red.ToArgb(), thumbnail.GetPixel(60, 45).ToArgb());
                    Select(view, "Alpha");
                    Kit.Click(Kit.Field<Control>(view, "btnSelectAsStartupProject"));
                    Assert.Equal("Alpha", Program.MySettings.StartupProject);

                    Kit.Click(Kit.Field<Button>(view, "btnPlay"));
                    Assert.True(Kit.WaitFor(() => Program.ActiveProject == "Alpha" && Program.CurrentScreen != null));
                    Kit.EndProject();

                    // The list follows the projects folder.
                    Kit.WriteProject("Gamma");
                    Kit.Call(view, "projectListTimer_Tick", null, EventArgs.Empty);
                    Assert.Contains("Gamma", Titles(view));

                    Select(view, "Beta");
                    Kit.WhenShown(Kit.IsMessageBox, box => Kit.Press(box, "Yes"));
                    Kit.Click(Kit.Field<Button>(view, "btnDelete"));
                    Assert.Null(Kit.DialogFailure);
                    Assert.False(Directory.Exists(Path.Combine(Program.PathProjects, "Beta")));
                    Assert.DoesNotContain("Beta", Titles(view));
                }

                // At the next start the startup project starts by itself.
                using (ProjectView view = Open())
                {
                    Assert.True(Kit.WaitFor(() => Program.ActiveProject == "Alpha"));
                    Kit.EndProject();
                }
            });
        }

        [Fact]
        public void ProjectClosedAtOnceLeavesNoSchedulerOnTheDisposedProject()
        {
            Kit.WriteProject("Alpha");
            // The test host ignores exceptions on background threads; the program dies of them.
            Exception unhandled = null;
            UnhandledExceptionEventHandler record = (sender, e) => unhandled = (Exception)e.ExceptionObject;
            AppDomain.CurrentDomain.UnhandledException += record;
            try
            {
                Kit.OnSta(() =>
                {
                    using (ProjectView view = Open())
                    {
                        Select(view, "Alpha");
                        Kit.Click(Kit.Field<Button>(view, "btnPlay"));
                        Assert.True(Kit.WaitFor(() => Program.CurrentScreen != null && Program.CurrentScreen.IsHandleCreated));
                        ViewerProject project = Program.CurrentProject;
                        Kit.EndProject();

                        // The start-up waits 2 s for the devices before it walks the pages and starts the scheduler.
                        Assert.False(Kit.WaitFor(() => unhandled != null || Kit.Field<System.Threading.Thread>(project, "scheduler") != null, 4000));
                        Assert.False(ProjectExecutor.IsRunning);
                        Assert.True(view.Visible);
                    }
                });
            }
            finally
            {
                AppDomain.CurrentDomain.UnhandledException -= record;
            }
            Assert.Null(unhandled);
        }

        [Fact]
        public void PropertiesPageSavesItsSettings()
        {
            Program.MySettings.DSSyncTime = false;
            Program.MySettings.DSAutoDeleteInDays = 5;
            Kit.OnSta(() =>
            {
                using (ProjectView view = Open())
                {
                    Kit.Click(Kit.Field<Button>(view, "btnProperties"));
                    PropertiesViewControl page = Program.PropertiesView;
                    Assert.True(page.Visible);
                    Kit.Field<CheckBox>(page, "chkTimeSync").Checked = true;
                    Kit.Field<NumericUpDown>(page, "numericUpDownDeleteDays").Value = 17;
                    int saves = Kit.SettingsSaves;
                    Kit.Click(Kit.Field<Button>(page, "btnBack"));
                    Assert.False(page.Visible);
                    Assert.Equal(saves + 1, Kit.SettingsSaves);
                }
            });
            Assert.True(Program.MySettings.DSSyncTime);
            Assert.Equal(17, Program.MySettings.DSAutoDeleteInDays);
        }

        [Fact]
        public void InformationPageShowsTheMachineAndStoresAndChecksAnUnlockCode()
        {
            Program.LocalIPAddress = "127.0.0.1";
            Program.LocalMACAddress = "00:11:22:33:44:55";
            Program.MySettings.DeviceID = "00112233";
            Program.MySettings.UnlockKey = "";
            Program.CheckUnlockCodeAndSetLicense();
            Kit.OnSta(() =>
            {
                using (ProjectView view = Open())
                {
                    Kit.Click(Kit.Field<Button>(view, "btnInformation"));
                    InformationViewControl page = Program.InformationView;
                    Application.DoEvents();
                    Assert.Equal("127.0.0.1", Kit.Field<Label>(page, "labelIPAddress").Text);
                    Assert.Equal("00:11:22:33:44:55", Kit.Field<Label>(page, "labelMACAddress").Text);
                    Assert.Equal("00112233", Kit.Field<TextBox>(page, "txtHardwareID").Text);
                    Assert.Equal(Program.LicenseInfo, Kit.Field<Label>(page, "labelLicenseInfo").Text);

                    // A wrong code is stored, checked and refused.
                    Kit.Field<TextBox>(page, "txtUnlockCode").Text = "123456789";
                    bool refused = false;
                    Kit.WhenShown(Kit.IsMessageBox, box => { refused = true; Kit.Press(box, "OK"); });
                    Kit.Click(Kit.Field<Button>(page, "btnSaveActivationCodes"));
                    Assert.True(refused);
                    page.Hide();
                }
            });
            Assert.Equal("123456789", Program.MySettings.UnlockKey);
            Assert.Null(Program.License);
        }

        [Fact]
        public void ConnectionsPageListsTheRunningProjectsConnections()
        {
            TcpListener device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            try
            {
                int port = ((IPEndPoint)device.LocalEndpoint).Port;
                Kit.WriteProject("Hall", p =>
                {
                    DeviceUserDevice amp = new DeviceUserDevice("Amp", null, 0);
                    amp.IPAddress = "127.0.0.1";
                    amp.SendPort = port;
                    amp.Protocol = DeviceSocketType.TCP;
                    p.Devices.Add(amp);
                });
                // Behind the licence gate: the test sets the licence in its own call.
                Program.License = new LicenseModelPremium();
                Kit.OnSta(() =>
                {
                    using (ProjectView view = Open())
                    {
                        view.ExecuteProject(Path.Combine(Program.PathProjects, "Hall", "Hall.ixvara"));
                        Assert.True(Kit.WaitFor(() => Program.CurrentProject != null && Program.CurrentProject.Controllers.Count == 1 && Program.CurrentProject.Controllers[0].Connected));
                        Kit.Click(Kit.Field<Button>(view, "btnConnections"));
                        ListView list = Kit.Field<ListView>(Program.ConnectionView, "listViewConnections");
                        ListViewItem item = Assert.Single(list.Items.Cast<ListViewItem>());
                        Assert.Equal("Amp", item.Text);
                        Assert.Equal("127.0.0.1:" + port, item.SubItems[2].Text);
                        Assert.Contains(global::SharedLibrary.Components.RM.GetString("CONNECTED"), item.SubItems[3].Text);
                        Kit.EndProject();
                    }
                });
            }
            finally
            {
                device.Stop();
            }
        }
    }
}

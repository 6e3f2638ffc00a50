using System;
using System.Drawing;
using System.Threading;
using priberel;
using priberel.AppCode;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Components;
using SharedLibrary.Devices;
using Xunit;
using static Tests.Viewer.ViewerSession;

namespace Tests.Viewer
{
    /// <summary>
    /// Rules a project start rests on: licence limits, scaling to the screen, screensaver page.
    /// </summary>
    [Collection("Viewer")]
    public class StartRulesTests
    {
        static T OnSta<T>(Func<T> work)
        {
            T result = default(T);
            Exception error = null;
            Thread thread = new Thread(() => { try { result = work(); } catch (Exception ex) { error = ex; } });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(10000));
            if (error != null)
            {
                throw error;
            }
            return result;
        }

        /// <summary>
        /// Builds the project as Execute does and checks it against the licence; the message of a
        /// refusal is returned, "" when it passes.
        /// </summary>
        static string Check(ProjectProperties project, LicenseModel license)
        {
            Program.License = license;
            try
            {
                return OnSta(() =>
                {
                    WFProject built = new WFProject(project);
                    try
                    {
                        return ProjectExecutor.CheckProjectToLicense(built) ? "" : "no licence";
                    }
                    catch (Exception ex)
                    {
                        return ex.Message;
                    }
                    finally
                    {
                        built.Screen.Dispose();
                    }
                });
            }
            finally
            {
                Program.License = null;
            }
        }

        static ProjectProperties WithDevices(params string[] ips)
        {
            ProjectProperties project = NewProject("Limits", Page("One"));
            foreach (string ip in ips)
            {
                DeviceUserDevice device = new DeviceUserDevice("Dev " + ip, null, 0);
                device.IPAddress = ip;
                project.Devices.Add(device);
            }
            return project;
        }

        [Fact]
        public void LicenceLimitsConnectionsCountingSharedEndpointsOnce()
        {
            string refused = RM.GetString("LICENSE_RESTRICT") + " 2 " + RM.GetString("CONNECTIONS");
            // Own device and five devices, two on one address: 6 - 1 shared - 3 = 2, within Lite's 2.
            Assert.Equal("", Check(WithDevices("10.0.0.1", "10.0.0.2", "10.0.0.2", "10.0.0.3", "10.0.0.4"), new LicenseModelLite()));
            Assert.Equal(refused, Check(WithDevices("10.0.0.1", "10.0.0.2", "10.0.0.5", "10.0.0.3", "10.0.0.4"), new LicenseModelLite()));
            Assert.Equal("no licence", Check(WithDevices("10.0.0.1"), null));
        }

        [Fact]
        public void LicenceLimitsActivePages()
        {
            ProjectProperties project = NewProject("Pages", Page("1"), Page("2"), Page("3"), Page("4"), Page("5"), Page("6"));
            Assert.Equal(RM.GetString("LICENSE_RESTRICT") + " 5 " + RM.GetString("PAGES"), Check(project, new LicenseModelLite()));
            project.Pages[5].IsActive = false;
            Assert.Equal("", Check(project, new LicenseModelLite()));
        }

        [Fact]
        public void FullScreenProjectIsScaledToTheScreen()
        {
            ControlPropertiesButton button = new ControlPropertiesButton(100, 40, 10, 20);
            ProjectProperties project = NewProject("Scaled", Page("One", button));
            project.Resolution = new Size(320, 240);
            project.Pages[0].Size = project.Resolution;
            Rectangle screen = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            double factor = Math.Min(screen.Width / 320d, screen.Height / 240d);
            Program.MySettings.ScreenFullscreen = true;
            try
            {
                WFProject running = Start(project);
                Assert.Equal(factor, Program.ZoomValue);
                Assert.Equal(new Size((int)(320 * factor), (int)(240 * factor)), running.Properties.Resolution);
                ControlProperties scaled = running.Pages[0].IxvaraControls[0].Properties;
                Assert.Equal(new Rectangle((int)Math.Round(10 * factor), (int)Math.Round(20 * factor), (int)Math.Round(100 * factor), (int)Math.Round(40 * factor)),
                    new Rectangle(scaled.RealLocation, scaled.RealSize));
            }
            finally
            {
                Stop();
                Program.MySettings.ScreenFullscreen = false;
                Program.ZoomValue = 1;
            }
        }

        [Fact]
        public void ScreensaverPageShowsAfterTheWaitTime()
        {
            ProjectProperties project = NewProject("Saver", Page("Start"), Page("Other"), Page("Saver"));
            project.UseScreensaverPage = true;
            project.ScreensaverPageIndex = 2;
            project.ScreensaverWaitSeconds = 3;
            WFProject running = Start(project);
            try
            {
                Assert.Same(running.Pages[0], running.CurrentPage);
                WaitUntil(() => running.CurrentPage == running.Pages[2], 8000);
            }
            finally
            {
                Stop();
            }
        }
    }
}

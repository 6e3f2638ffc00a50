using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using priberel.Forms;
using SharedLibrary.Code;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.MainWindow
{
    [Collection("MainWindow")]
    public class DebugWindowTests : IDisposable
    {
        readonly string root;

        public DebugWindowTests()
        {
            root = Kit.Init();
        }

        public void Dispose()
        {
            Kit.EndProject();
            Program.DebugWindow = null;
            Kit.Cleanup(root);
        }

        static T OnScreen<T>(Func<T> read)
        {
            return (T)Program.CurrentScreen.Invoke(read);
        }

        [Fact]
        public void DebugStripOpensTheLiveListsAndADeviceProtocolWindow()
        {
            TcpListener device = new TcpListener(IPAddress.Loopback, 0);
            device.Start();
            try
            {
                int port = ((IPEndPoint)device.LocalEndpoint).Port;
                string path = Kit.WriteProject("Dbg", p =>
                {
                    DeviceUserDevice amp = new DeviceUserDevice("Amp", null, 0);
                    amp.IPAddress = "127.0.0.1";
                    amp.SendPort = port;
                    amp.Protocol = DeviceSocketType.TCP;
                    p.Devices.Add(amp);
                    SystemVariable temp = new SystemVariable();
                    temp.Name = "Temp";
                    temp.Value = "21";
                    p.SystemVariables.Add(temp);
                    IxvaraTimer clock = new IxvaraTimer();
                    clock.Name = "Clock";
                    clock.Interval = 60000;
                    p.Timers.Add(clock);
                });
                // Debug mode is set in this test's own call only.
                Program.InDebugMode = true;
                ProjectExecutor.ProjectPath = path;
                ProjectExecutor.Run();
                Assert.True(Kit.WaitFor(() => Program.CurrentScreen != null && Program.CurrentScreen.IsHandleCreated));
                IxvaraScreenBase screen = Program.CurrentScreen;
                Assert.True(OnScreen(() => screen.DebugToolStrip.Visible));

                screen.Invoke(new MethodInvoker(() => screen.DebugToolStrip.Items[0].PerformClick()));
                DebugWindow window = Program.DebugWindow;
                Assert.NotNull(window);
                ListView devices = Kit.Field<ListView>(window, "listViewDevices");
                ListView variables = Kit.Field<ListView>(window, "listViewVariables");
                ListView timers = Kit.Field<ListView>(window, "listViewTimers");
                Assert.Equal("Amp", OnScreen(() => devices.Items[0].Text));
                Assert.Equal("21", OnScreen(() => variables.Items["Temp"].SubItems[1].Text));
                Assert.Equal(1, OnScreen(() => timers.Items.Count));

                // The lists follow the running project.
                string connected = global::SharedLibrary.Components.RM.GetString("CONNECTED");
                Assert.True(Kit.WaitFor(() => OnScreen(() => devices.Items[0].SubItems[1].Text).EndsWith("/" + connected)));
                Program.CurrentProject.Properties.FindSystemVariable("Temp").Value = "22";
                IxvaraTimer timer = Program.CurrentProject.Properties.Timers[0];
                timer.Disable(false);
                timer.Enable();
                Assert.True(Kit.WaitFor(() => OnScreen(() => variables.Items["Temp"].SubItems[1].Text) == "22"));
                Assert.True(Kit.WaitFor(() => OnScreen(() => timers.Items["Clock"].SubItems[1].Text) == "Enabled"));

                // Double-clicking the device opens its protocol window.
                screen.Invoke(new MethodInvoker(() =>
                {
                    devices.Items[0].Selected = true;
                    typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(devices, new object[] { EventArgs.Empty });
                }));
                object logger = Program.CurrentProject.Controllers[0].Logger;
                DebugWindowDeviceProtocol protocol = Assert.IsType<DebugWindowDeviceProtocol>(logger);
                Assert.Equal("Amp", OnScreen(() => protocol.Text));
                Assert.True(OnScreen(() => protocol.Visible));
            }
            finally
            {
                Kit.EndProject();
                device.Stop();
            }
        }
    }
}

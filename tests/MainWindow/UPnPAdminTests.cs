using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using priberel.Controls.WF;
using priberel.Forms;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using UPNPLib;
using Xunit;

namespace Tests.MainWindow
{
    [Collection("MainWindow")]
    public class UPnPAdminTests : IDisposable
    {
        readonly string root;

        public UPnPAdminTests()
        {
            root = Kit.Init();
        }

        public void Dispose()
        {
            Kit.EndProject();
            Program.UPnPAdmin = null;
            Kit.Cleanup(root);
        }

        const string Didl = "<DIDL-Lite xmlns=\"urn:schemas-upnp-org:metadata-1-0/DIDL-Lite/\" xmlns:dc=\"http://purl.org/dc/elements/1.1/\">"
            + "<container id=\"7\" parentID=\"0\"><dc:title>Music</dc:title></container>"
            + "<item id=\"8\" parentID=\"0\"><dc:title>Song</dc:title><dc:creator>Band</dc:creator>"
            + "<res size=\"3145728\" duration=\"0:03:00.000\">http://127.0.0.1/song.mp3</res></item></DIDL-Lite>";

        [Fact]
        public void BrowsesAServerAndControlsARenderer()
        {
            List<string> actions = new List<string>();
            UPnPDeviceFinderClass.Announce(new UPnPDevice("Library", "urn:schemas-upnp-org:device:MediaServer:1", new[] {
                new UPnPService("urn:schemas-upnp-org:service:ContentDirectory:1", (string name, object inArgs, ref object outArgs) =>
                {
                    lock (actions) actions.Add(name + ":" + ((object[])inArgs)[0]);
                    outArgs = new object[] { Didl, 2, 2, 1 };
                    return null;
                }) }));
            UPnPDeviceFinderClass.Announce(new UPnPDevice("Speaker", "urn:schemas-upnp-org:device:MediaRenderer:1", new[] {
                new UPnPService("urn:schemas-upnp-org:service:AVTransport:1", (string name, object inArgs, ref object outArgs) =>
                {
                    object[] a = (object[])inArgs;
                    lock (actions) actions.Add(name + (name == "SetAVTransportURI" ? ":" + a[1] : ""));
                    if (name == "GetPositionInfo")
                        outArgs = new object[] { 1, "0:03:00", "", "", "0:01:30", "0:01:30", 0, 0 };
                    else if (name == "GetTransportInfo")
                        outArgs = new object[] { "PLAYING", "OK", "1" };
                    else if (name == "GetCurrentTransportActions")
                        outArgs = new object[] { "Play,Pause,Stop" };
                    return null;
                }),
                new UPnPService("urn:schemas-upnp-org:service:RenderingControl:1", (string name, object inArgs, ref object outArgs) =>
                {
                    if (name == "GetVolume")
                        outArgs = new object[] { 40 };
                    return null;
                }) }));

            string path = Kit.WriteProject("Media", p =>
            {
                DeviceUPnP upnp = new DeviceUPnP("UPnP", null, 0);
                p.Devices.Add(upnp);
                // A button whose command is the device's "UPnPAdministrator".
                IxvaraCommand remote = upnp.CreateCommand("UPnPAdministrator");
                remote.ConnectionIndex = 0;
                remote.Trigger = CommandTrigger.OnClick;
                ControlPropertiesButton button = new ControlPropertiesButton(100, 40, 10, 10);
                button.Commands.Add(remote);
                p.Pages[0].Controls.Add(button);
            });
            // Behind the licence gate: the test sets the licence in its own call.
            Program.License = new LicenseModelPremium();
            ProjectExecutor.ProjectPath = path;
            ProjectExecutor.Run();
            Assert.True(Kit.WaitFor(() => Program.CurrentScreen != null && Program.CurrentScreen.IsHandleCreated
                && Program.CurrentProject.UPnPDeviceConnection != null && Program.CurrentProject.UPnPDeviceConnection.Renderers.Count == 1));

            // The button is clicked on the page; its command opens the window.
            Program.CurrentScreen.Invoke(new MethodInvoker(() =>
            {
                WFPage page = (WFPage)Program.CurrentProject.CurrentPage;
                page.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, 60, 30, 0));
                page.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 60, 30, 0));
                page.OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, 60, 30, 0));
            }));
            Assert.True(Kit.WaitFor(() => Program.UPnPAdmin != null && Program.UPnPAdmin.Visible));

            Program.CurrentScreen.Invoke(new MethodInvoker(() =>
            {
                UPnPAdmin admin = Program.UPnPAdmin;
                ListView renderers = Kit.Field<ListView>(admin, "renderers");
                TreeView servers = Kit.Field<TreeView>(admin, "servers");
                ListView files = Kit.Field<ListView>(admin, "files");
                Assert.Equal("Speaker", renderers.Items[0].Text);
                Assert.Equal("Library", servers.Nodes[0].Text);
                Application.DoEvents();

                // The renderer's state is shown.
                Assert.Equal(50, Kit.Field<ProgressBar>(admin, "media_progress").Value);
                Assert.Equal(40, Kit.Field<TrackBar>(admin, "volume_bar").Value);
                Assert.Contains("PLAYING", Kit.Field<Label>(admin, "label_status2").Text);

                // Browsing the server lists its folder and its file.
                servers.SelectedNode = servers.Nodes[0];
                DoubleClick(servers);
                Assert.Equal("Music", servers.Nodes[0].Nodes[0].Text);
                Assert.Equal(new[] { "Song", "Band", "3 MB", "0:03:00" }, new[] { files.Items[0].SubItems[0].Text, files.Items[0].SubItems[1].Text, files.Items[0].SubItems[2].Text, files.Items[0].SubItems[3].Text });

                // Double-clicking the file plays it on the renderer; the buttons control it.
                files.Items[0].Selected = true;
                DoubleClick(files);
                Kit.Click(Kit.Field<Button>(admin, "button_pause"));
            }));
            lock (actions)
            {
                Assert.Contains("Browse:0", actions);
                int load = actions.IndexOf("SetAVTransportURI:http://127.0.0.1/song.mp3");
                Assert.True(load >= 0 && actions.IndexOf("Play", load) > load && actions.IndexOf("Pause", load) > load, string.Join(",", actions));
                // the chosen file plays: no Next skips past it
                Assert.DoesNotContain("Next", actions);
            }
        }

        static void DoubleClick(Control control)
        {
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { EventArgs.Empty });
        }
    }
}

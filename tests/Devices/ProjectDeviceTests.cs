using System;
using priberel;
using priberel.AppCode;
using priberel.DeviceProtocols;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.Devices
{
    /// <summary>Device jobs that need the running project (its controllers, screen, listeners).</summary>
    [Collection("Devices")]
    public class ProjectDeviceTests : ProjectTest
    {

        static IxvaraDevice User(string ip, bool active = true)
        {
            DeviceUserDevice d = new DeviceUserDevice("Amp", null, 0);
            d.IPAddress = ip;
            d.IsActive = active;
            return d;
        }

        static IxvaraDevice Calendar(string profile)
        {
            DeviceOutlookCalendar d = new DeviceOutlookCalendar("Cal", null, 0);
            d.Profile = profile;
            return d;
        }

        [Fact]
        public void LicenceCountsSharedEndpointsOnceAndSkipsInactiveDevices()
        {
            ProjectProperties props = Props();
            props.Devices.AddRange(new[]
            {
                User("127.0.0.1"), User("127.0.0.1"), User("127.0.0.1", false),
                Calendar("Office"), Calendar("Office"), Calendar("Home"),
                new DeviceWebResource("Web", null, 0),
            });
            Open(props);
            Program.License = new LicenseModelLite();
            // 7 controllers, one inactive, two repeated endpoints: 6 - 2 - 3 = 1 of Lite's 2.
            Assert.True(ProjectExecutor.CheckProjectToLicense(project));

            // Two more devices without an endpoint each count: 8 - 2 - 3 = 3 exceeds 2.
            props.Devices.Add(new DeviceWebResource("Web2", null, 0));
            props.Devices.Add(new DeviceRSSFeed("News", null, 0));
            project.Screen.Dispose();
            Open(props);
            Program.License = new LicenseModelLite();
            Exception e = Assert.ThrowsAny<Exception>(() => ProjectExecutor.CheckProjectToLicense(project));
            Assert.Contains(" 2 ", e.Message);

            Program.License = null;
            Assert.False(ProjectExecutor.CheckProjectToLicense(project));
        }

        [Fact]
        public void IncomingTelegramUpdatesTheLinkedControlThroughTheCache()
        {
            UdpPeer bus = new UdpPeer(0, Kit.Group);
            ProjectProperties props = Props();
            DeviceSiemensN146 knx = Kit.Net(new DeviceSiemensN146("KNX", null, 0), DeviceSocketType.UDP, bus.Port);
            knx.IPAddress = Kit.Group;
            props.Devices.Add(knx);
            // A label whose KNX command (default EIB, value 2) shows group address 3/1/1.
            ControlPropertiesLabel label = new ControlPropertiesLabel(100, 30, 10, 10);
            label.Id = 5;
            IxvaraCommand command = new IxvaraCommand();
            command.ConnectionIndex = 0;
            command.Values.Add(2);
            command.Parameters.Add(new IxvaraCommandParameter { Value = "3/1/1" });
            command.Parameters.Add(new IxvaraCommandParameter { Value = "1 Bit" });
            label.Commands.Add(command);
            props.Pages[0].Controls.Add(label);
            Open(props);

            ConnectionController c = project.Controllers[0];
            c.Start();
            Assert.True(Kit.Until(() => c.Connected));
            project.CreateAllEIBCache(null);

            bus.SendTo(Kit.Bytes("06 10 05 30 00 11 29 00 BC E0 11 01 19 01 01 00 81"), new System.Net.IPEndPoint(System.Net.IPAddress.Parse(Kit.Group), bus.Port));
            bus.Dispose();
            priberel.Controls.IxvaraControl shown = project.Pages[0].IxvaraControls[0];
            Assert.True(Kit.Until(() => { System.Windows.Forms.Application.DoEvents(); return shown.Text == "1"; }), "label shows '" + shown.Text + "'");
        }

        [Fact]
        public void AbbGatewayTakesAControlsGroupWrite()
        {
            using (UdpPeer gateway = new UdpPeer(0, Kit.Group))
            {
                ProjectProperties props = Props();
                DeviceABBIPGateway abb = Kit.Net(new DeviceABBIPGateway("ABB", null, 0), DeviceSocketType.UDP, gateway.Port);
                abb.IPAddress = Kit.Group;
                abb.PhysicalAddress = "1.1.9";
                props.Devices.Add(abb);
                Open(props);
                ConnectionController c = project.Controllers[0];
                c.Start();
                Assert.True(Kit.Until(() => c.Connected));

                // the catalogue's write, as a control's command fires it
                IxvaraCommand write = abb.CreateCommand("GroupAddressWrite");
                write.Parameters[0].Value = "4/2/10";
                write.Parameters[1].Value = "1 Byte";
                write.Parameters[2].Value = "50";
                write.Trigger = CommandTrigger.OnClick;
                new CommandExecutor(new System.Collections.Generic.List<IxvaraCommand> { write }, new System.Collections.Generic.List<CommandTrigger> { CommandTrigger.OnClick }).Start(false);
                Assert.Equal("29-00-BC-E0-11-09-22-0A-02-00-80-32", Kit.Hex(gateway.Receive()));
            }
        }

        [Fact]
        public void LanDmxModuleStreamsValuesAndItsListenerTakesReplies()
        {
            using (UdpPeer module = new UdpPeer())
            {
                int replyPort = Kit.FreePort();
                ProjectProperties props = Props();
                DeviceLANDMX512InOut dmx = Kit.Net(new DeviceLANDMX512InOut("DMX", null, 0), DeviceSocketType.UDP, module.Port);
                dmx.ReceivePort = replyPort;
                dmx.SendInterval = 20;
                props.Devices.Add(dmx);
                Open(props);
                ConnectionController c = project.Controllers[0];
                c.Start();
                Assert.True(Kit.Until(() => c.Connected));
                DeviceProtocolSCLan lan = (DeviceProtocolSCLan)c.Connection.DeviceProtocol;
                Assert.NotNull(project.FindLanListener(replyPort));

                // Idle, the module gets its keep-alive; a fader's value goes out as the whole universe.
                Assert.Equal("AA", Kit.Hex(module.Receive()));
                lan.SendValues[0] = 0x7F;
                lan.SendValues[511] = 0x01;
                lan.DMXValueChanged = true;
                byte[] universe = module.Receive(b => b.Length > 1);
                Assert.Equal(513, universe.Length);
                Assert.Equal("A0-7F-00", Kit.Hex(universe).Substring(0, 8));
                Assert.Equal(0x01, universe[512]);

                // Replies reach the listener on the receive port; short or unknown ones change nothing.
                using (System.Net.Sockets.UdpClient reply = new System.Net.Sockets.UdpClient())
                {
                    System.Net.IPEndPoint to = new System.Net.IPEndPoint(System.Net.IPAddress.Loopback, replyPort);
                    foreach (string r in new[] { "A3 05", "B7 01 02", "A1 11 22", "A3 05 33" })
                    {
                        byte[] b = Kit.Bytes(r);
                        reply.Send(b, b.Length, to);
                    }
                }
                Assert.True(Kit.Until(() => lan.ReturnValues[5] == 0x33));
                Assert.Equal(0x11, lan.ReturnValues[0]);
                Assert.Equal(0x22, lan.ReturnValues[1]);
                Assert.Equal(0x00, lan.ReturnValues[2]);
            }
        }

        [Fact]
        public void LanRelayModuleSwitchesTheRelayOfAButtonsCommand()
        {
            using (UdpPeer module = new UdpPeer())
            {
                ProjectProperties props = Props();
                DeviceLANRelay8Out relays = Kit.Net(new DeviceLANRelay8Out("Relays", null, 0), DeviceSocketType.UDP, module.Port);
                relays.ReceivePort = Kit.FreePort();
                props.Devices.Add(relays);
                Open(props);
                ConnectionController c = project.Controllers[0];
                c.Start();
                Assert.True(Kit.Until(() => c.Connected));

                IxvaraCommand set = relays.CreateCommand("SetRelay");
                set.ConnectionIndex = 0;
                set.Parameters[0].Value = 2;
                set.Parameters[1].Value = 1;
                new CommandExecutor(new System.Collections.Generic.List<IxvaraCommand> { set }, new System.Collections.Generic.List<CommandTrigger> { set.Trigger }).Start(false);
                Assert.Equal("setstate,1:2,1\r", System.Text.Encoding.ASCII.GetString(module.Receive(b => b[0] == (byte)'s')));
            }
        }

        [Fact]
        public void Mix16x4ReadsItsZonesOnConnectFramesCommandsWithChecksumAndMovesFaders()
        {
            using (TcpPeer mixer = new TcpPeer())
            {
                ProjectProperties props = Props();
                props.Devices.Add(Kit.Net(new DeviceMIX16x4("Mixer", null, 0), DeviceSocketType.TCP, mixer.Port));
                // Zone 0 uses channel 3: on connect the zone (16) and the channel parameters are asked for.
                props.MIX16x4ZonChas = new System.Collections.Generic.List<System.Collections.Generic.List<int>> { new System.Collections.Generic.List<int> { 3 } };
                // A fader for the fader level (7) of zone 0, channel 3.
                ControlPropertiesFader fader = new ControlPropertiesFader(30, 150, 10, 10);
                fader.MaxValue = 255;
                IxvaraCommand level = new IxvaraCommand();
                level.ConnectionIndex = 0;
                level.Values.AddRange(new byte[] { 0, 3, 7 });
                fader.Commands.Add(level);
                props.Pages[0].Controls.Add(fader);
                Open(props);
                ConnectionController c = project.Controllers[0];
                c.Start();
                mixer.Accept();
                Assert.Equal("02-01-00-10-08-00-1B", Kit.Hex(mixer.Read(7)));
                Assert.Equal("02-01-00-03-08-00-0E", Kit.Hex(mixer.Read(7)));
                Assert.True(Kit.Until(() => c.Connected));

                // The mixer's answer for the channel (gain, fader, bass, treble) moves the fader.
                project.CreateAllEIBCache(null);
                mixer.Send(Kit.Bytes("02 01 00 03 08 0A 50 0B 0C 77"));
                priberel.Controls.IxvaraControl shown = project.Pages[0].IxvaraControls[0];
                Assert.True(Kit.Until(() => { System.Windows.Forms.Application.DoEvents(); return shown.Properties.Value == 0x50; }), "fader at " + shown.Properties.Value);

                // A fader's command (zone 1, channel 5, fader, value 64): STX, device, command, sum.
                c.Send(new byte[] { 0x01, 0x05, 0x02, 0x40 });
                Assert.Equal("02-01-01-05-02-40-4B", Kit.Hex(mixer.Read(7)));
                // Other lengths are not the mixer's commands and pass unchanged.
                c.Send(new byte[] { 0x09, 0x09 });
                Assert.Equal("09-09", Kit.Hex(mixer.Read(2)));
            }
        }

        [Fact]
        public void HdPlayerGetsItsKeyCommands()
        {
            using (TcpPeer player = new TcpPeer())
            {
                ProjectProperties props = Props();
                DeviceHDPlayerLite device = Kit.Net(new DeviceHDPlayerLite("Player", null, 0), DeviceSocketType.TCP, player.Port);
                props.Devices.Add(device);
                Open(props);
                ConnectionController c = project.Controllers[0];
                c.Start();
                player.Accept();
                Assert.True(Kit.Until(() => c.Connected));
                Assert.IsType<DeviceProtocolHDPlayer>(c.Connection.DeviceProtocol);

                // The catalogue's first two commands are the player's start and stop keys.
                foreach (string name in new[] { "Power", "Setup" })
                {
                    IxvaraCommand command = device.CreateCommand(name);
                    command.ConnectionIndex = 0;
                    new CommandExecutor(new System.Collections.Generic.List<IxvaraCommand> { command }, new System.Collections.Generic.List<CommandTrigger> { command.Trigger }).Start(false);
                }
                Assert.Equal("q\r\n~\r\n", System.Text.Encoding.ASCII.GetString(player.Read(6)));
            }
        }

        [Fact]
        public void RssFeedIsReadAndItsHeadlinesReachVariables()
        {
            using (HttpPeer web = new HttpPeer())
            {
                web.ContentType = "application/rss+xml";
                web.Body = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>News</title>"
                    + "<item><title>First</title><description>One</description></item>"
                    + "<item><title>Second</title><description>Two</description></item></channel></rss>";
                ProjectProperties props = Props();
                DeviceRSSFeed feed = new DeviceRSSFeed("News", null, 0);
                feed.WebAddress = web.Url("/feed.xml");
                props.Devices.Add(feed);
                Open(props);
                ConnectionController c = project.Controllers[0];
                c.Start();
                Assert.True(Kit.Until(() => c.Connected), "feed not read: " + c.ErrorMessage);

                SystemVariable ticker = new SystemVariable();
                ticker.Value = "";
                Kit.Step("GetAllRSSHeadlines", ticker, 0, 5, " | ", false);
                Assert.Equal("First | Second", ticker.Value);
                Kit.Step("GetNextRSSItemText", ticker, 0, 1);
                Assert.Equal("Two", ticker.Value);
            }
        }

        [Fact]
        public void WebResourceFetchesTextIntoVariablesAndSendsRequests()
        {
            using (HttpPeer web = new HttpPeer())
            {
                web.Body = "21.5 C";
                ProjectProperties props = Props();
                props.Devices.Add(new DeviceWebResource("Weather", null, 0));
                Open(props);
                ConnectionController c = project.Controllers[0];
                c.Start();
                Assert.True(Kit.Until(() => c.Connected));
                DeviceProtocolWebResource protocol = (DeviceProtocolWebResource)c.Connection.DeviceProtocol;

                // The GetText command fills its variable with the page's text (handed over on the screen's thread).
                SystemVariable outside = new SystemVariable();
                protocol.GetText(web.Url("/temp"), null, outside, "n/a");
                Assert.True(Kit.Until(() => { System.Windows.Forms.Application.DoEvents(); return "21.5 C".Equals(outside.Value); }), "variable: " + outside.Value);

                // A command's SendHTTPRequest text calls the address it names.
                c.Send(System.Text.Encoding.ASCII.GetBytes("SendHTTPRequest " + web.Url("/relay?on=1")));
                Assert.True(Kit.Until(() => { lock (web.Requests) return web.Requests.Exists(r => r.StartsWith("GET /relay?on=1 ")); }), string.Join(";", web.Requests));
                // The next GetText runs once that request is done; its result shows both have ended.
                SystemVariable again = new SystemVariable();
                Assert.True(Kit.Until(() =>
                {
                    System.Windows.Forms.Application.DoEvents();
                    if (web.Requests.Count < 3) protocol.GetText(web.Url("/temp"), null, again, "n/a");
                    return "21.5 C".Equals(again.Value);
                }), "again: " + again.Value + " / " + string.Join(";", web.Requests));
            }
        }

        static IxvaraCommand SendTo(int connection, string text, CommandTrigger trigger)
        {
            IxvaraCommand command = new IxvaraCommand();
            command.ConnectionIndex = connection;
            command.Trigger = trigger;
            command.Values.AddRange(System.Text.Encoding.ASCII.GetBytes(text));
            return command;
        }

        [Fact]
        public void PeerPanelClicksButtonsAndRunsMacrosRemotely()
        {
            using (UdpPeer panel = new UdpPeer())
            using (TcpPeer player = new TcpPeer())
            {
                ProjectProperties props = Props();
                // A project file's device of type Ixvara (no device class of the editor carries it).
                DeviceOwnApplication peer = Kit.Net(new DeviceOwnApplication("Panel", null, 0), DeviceSocketType.UDP, panel.Port);
                peer.UseLocalEndPoint = true;
                Kit.Typed(peer, DeviceProtocolType.Ixvara);
                props.Devices.Add(peer);
                props.Devices.Add(Kit.Net(new DeviceMasterLite("Player", null, 0), DeviceSocketType.TCP, player.Port));
                ControlPropertiesLabel button = new ControlPropertiesLabel(80, 30, 10, 10);
                button.Id = 3;
                button.RemoteIndex = 7;
                button.Commands.Add(SendTo(1, "PLAY", CommandTrigger.ButtonClickObjectIndex));
                props.Pages[0].Controls.Add(button);
                MacroFunction macro = new MacroFunction();
                macro.Name = "Stop";
                macro.RemoteIndex = 4;
                macro.Commands.Add(SendTo(1, "STOP", CommandTrigger.Executed));
                props.MacroFunctions.Add(macro);
                Open(props);
                project.Controllers[1].Start();
                player.Accept();
                ConnectionController c = project.Controllers[0];
                c.Start();

                // The panels exchange alive messages; the link is up while the other answers.
                Assert.Equal("FF-02-28-00-FE", Kit.Hex(panel.Receive()));
                panel.Reply(Kit.Bytes("FF 02 28 00 FE"));
                Assert.True(Kit.Until(() => c.Connected));

                // A bad datagram is ignored; a remote click presses control 7, a remote macro runs macro 4.
                panel.Reply(Kit.Bytes("FF FE"));
                panel.Reply(Kit.Bytes("FF 03 51 00 07 FE"));
                Assert.True(Kit.Until(() => { System.Windows.Forms.Application.DoEvents(); return player.Client.Available >= 4; }));
                Assert.Equal("PLAY", System.Text.Encoding.ASCII.GetString(player.Read(4)));
                panel.Reply(Kit.Bytes("FF 03 2E 00 04 FE"));
                Assert.True(Kit.Until(() => { System.Windows.Forms.Application.DoEvents(); return player.Client.Available >= 4; }));
                Assert.Equal("STOP", System.Text.Encoding.ASCII.GetString(player.Read(4)));

                // A command to the peer panel goes out framed.
                c.Send(new byte[] { 0x51, 0x00, 0xFF });
                Assert.Equal("FF-03-51-00-FD-7F-FE", Kit.Hex(panel.Receive(b => b.Length != 5)));
            }
        }

        /// <summary>Frames data as the panels do: FF, length, data with FF/FE/FD escaped, FE.</summary>
        static byte[] Frame(byte[] data)
        {
            System.Collections.Generic.List<byte> f = new System.Collections.Generic.List<byte> { 0xFF, (byte)data.Length };
            foreach (byte b in data)
            {
                if (b == 0xFF || b == 0xFE || b == 0xFD) { f.Add(0xFD); f.Add((byte)(b ^ 0x80)); }
                else f.Add(b);
            }
            f.Add(0xFE);
            return f.ToArray();
        }

        static byte[] Unframe(byte[] frame)
        {
            System.Collections.Generic.List<byte> data = new System.Collections.Generic.List<byte>();
            for (int i = 2; i < frame.Length - 1; i++)
                data.Add(frame[i] == 0xFD ? (byte)(frame[++i] ^ 0x80) : frame[i]);
            return data.ToArray();
        }

        [Fact]
        public void PeerPanelFilesGoBothWaysOverTheAnnouncedPorts()
        {
            // The file goes out on the panel's port + 10000, sent as a 16-bit value: a UDP port below 22000
            // whose TCP port + 10000 is free too.
            UdpPeer panel = null;
            for (int p = 15000 + new Random().Next(5000); panel == null; p++)
            {
                try
                {
                    System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Any, p + 10000);
                    probe.Start();
                    probe.Stop();
                    panel = new UdpPeer(p);
                }
                catch (System.Net.Sockets.SocketException) { }
            }
            // The viewer sends files of its content lists (and media) folder.
            Program.PATH = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "t11b-" + Guid.NewGuid().ToString("N"));
            string file = System.IO.Path.Combine(Program.PATH, "ContentLists", "Sent.tclist");
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
            byte[] content = new byte[70000];
            new Random(5).NextBytes(content);
            System.IO.File.WriteAllBytes(file, content);
            using (panel)
            {
                try
                {
                    ProjectProperties props = Props();
                    DeviceOwnApplication peer = Kit.Net(new DeviceOwnApplication("Panel", null, 0), DeviceSocketType.UDP, panel.Port);
                    peer.UseLocalEndPoint = true;
                    Kit.Typed(peer, DeviceProtocolType.Ixvara);
                    props.Devices.Add(peer);
                    Open(props);
                    ConnectionController c = project.Controllers[0];
                    c.Start();
                    panel.Receive();
                    panel.Reply(Kit.Bytes("FF 02 28 00 FE"));
                    Assert.True(Kit.Until(() => c.Connected));

                    // The panel asks for the file by name (0x83); the viewer announces it (0x82): name, path,
                    // port and length, then serves it on that port.
                    byte[] name = System.Text.Encoding.Default.GetBytes(file);
                    byte[] ask = new byte[4 + name.Length];
                    ask[0] = 0x83;
                    BitConverter.GetBytes((short)name.Length).CopyTo(ask, 2);
                    name.CopyTo(ask, 4);
                    panel.Reply(Frame(ask));
                    byte[] offer = Unframe(panel.Receive(b => b.Length > 5 && b[2] == 0x82));
                    int n1 = BitConverter.ToInt16(offer, 2);
                    Assert.EndsWith(System.IO.Path.GetFileName(file), System.Text.Encoding.Default.GetString(offer, 4, n1));
                    int n2 = BitConverter.ToInt16(offer, 4 + n1);
                    int port = BitConverter.ToInt16(offer, 6 + n1 + n2);
                    Assert.Equal(panel.Port + 10000, port);
                    Assert.Equal(content.Length, BitConverter.ToInt64(offer, 8 + n1 + n2));

                    System.Net.Sockets.TcpClient download = null;
                    Assert.True(Kit.Until(() => { download = new System.Net.Sockets.TcpClient("127.0.0.1", port); return true; }), "no file listener");
                    download.ReceiveTimeout = 3000;
                    System.IO.MemoryStream got = new System.IO.MemoryStream();
                    download.GetStream().CopyTo(got);
                    Assert.Equal(content, got.ToArray());
                    download.Close();
                    DeviceProtocolIxvara ixvara = (DeviceProtocolIxvara)c.Connection.DeviceProtocol;
                    Assert.True(Kit.Until(() => !ixvara.FileSending));

                    // The other way: the panel offers a content list (0x82) and the viewer fetches it from the
                    // panel's port into its ContentLists folder.
                    System.Net.Sockets.TcpListener serve = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, Kit.FreePort() % 20000 + 10000);
                    serve.Start();
                    byte[] listName = System.Text.Encoding.Default.GetBytes("Playlist.tclist");
                    byte[] give = new byte[18 + listName.Length];
                    give[0] = 0x82;
                    BitConverter.GetBytes((short)listName.Length).CopyTo(give, 2);
                    listName.CopyTo(give, 4);
                    BitConverter.GetBytes((short)((System.Net.IPEndPoint)serve.LocalEndpoint).Port).CopyTo(give, 6 + listName.Length);
                    BitConverter.GetBytes((long)content.Length).CopyTo(give, 8 + listName.Length);
                    panel.Reply(Frame(give));
                    using (System.Net.Sockets.TcpClient upload = serve.AcceptTcpClient())
                        upload.GetStream().Write(content, 0, content.Length);
                    serve.Stop();
                    string arrived = System.IO.Path.Combine(Program.PATH, "ContentLists", "Playlist.tclist");
                    Assert.True(Kit.Until(() => System.IO.File.Exists(arrived)), "no " + arrived);
                    Assert.Equal(content, System.IO.File.ReadAllBytes(arrived));
                }
                finally
                {
                    System.IO.Directory.Delete(Program.PATH, true);
                    Program.PATH = "";
                }
            }
        }
    }
}

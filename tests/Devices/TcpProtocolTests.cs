using System;
using System.Text;
using System.Threading;
using priberel;
using priberel.AppCode;
using SharedLibrary.Code.Properties;
using SharedLibrary.Components;
using priberel.DeviceProtocols;
using SharedLibrary.Code;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.Devices
{
    [Collection("Devices")]
    public class TcpProtocolTests : IDisposable
    {
        public void Dispose() { Kit.StopAll(); }

        [Fact]
        public void RawDeviceSendsCommandAndAwaitedReplyReachesVariable()
        {
            using (TcpPeer peer = new TcpPeer())
            {
                ConnectionController c = Kit.Start(Kit.Net(new DeviceUserDevice("Amp", null, 0), DeviceSocketType.TCP, peer.Port));
                peer.Accept();
                Assert.True(Kit.Until(() => c.Connected));

                SystemVariable volume = Kit.AwaitReply(c, "VOL=%1;");

                c.Send(Encoding.ASCII.GetBytes("GET VOL\r"));
                Assert.Equal("GET VOL\r", Encoding.ASCII.GetString(peer.Read(8)));

                // A reply that does not match (a partial one) leaves the command waiting.
                peer.Send(Encoding.ASCII.GetBytes("VOL"));
                Assert.True(Kit.Until(() => c.LastReceivedString == "VOL"));
                Assert.Single(c.AwaitedResponses);
                peer.Send(Encoding.ASCII.GetBytes("VOL=42;"));
                Assert.True(Kit.Until(() => volume.Value != null && volume.Value.ToString() == "42"), "reply did not reach the variable: " + volume.Value);
                Assert.True(Kit.Until(() => c.AwaitedResponses.Count == 0));

                // Bytes before the reply's fixed text are not part of the value.
                volume = Kit.AwaitReply(c, "VOL=%1;");
                peer.Send(Encoding.ASCII.GetBytes("\r\nVOL=7;"));
                Assert.True(Kit.Until(() => volume.Value != null && volume.Value.ToString() == "7"), "reply did not reach the variable: " + volume.Value);
            }
        }

        [Fact]
        public void MasterModulesMediaPlayerAndIRTransPassBytesThroughBothWays()
        {
            IxvaraDevice[] devices = { new DeviceMasterLite("Lite", null, 0), new DeviceMaster4("M4", null, 0), new DeviceMaster16("M16", null, 0),
                Kit.Typed(new DeviceNetModule("Player", null, 0), DeviceProtocolType.SCMediaEnginePlayer), new DeviceIRTrans("IR", null, 0) };
            foreach (IxvaraNetworkDevice device in devices)
            {
                using (TcpPeer peer = new TcpPeer())
                {
                    ConnectionController c = Kit.Start(Kit.Net(device, DeviceSocketType.TCP, peer.Port));
                    peer.Accept();
                    Assert.True(Kit.Until(() => c.Connected), device.DisplayName);
                    Assert.Contains(c.Connection.DeviceProtocol.GetType().Name, new[] { "DeviceProtocolSCMasterLite", "DeviceProtocolSCMaster4", "DeviceProtocolSCMaster16", "DeviceProtocolSCMediaEnginePlayer", "DeviceProtocolIR" });
                    c.Send(new byte[] { 0x10, 0x02, 0x05, 0xFF });
                    Assert.Equal("10-02-05-FF", Kit.Hex(peer.Read(4)));
                    peer.Send(new byte[] { 0x41, 0x42 });
                    Assert.True(Kit.Until(() => c.LastReceivedString == "AB"));
                    c.Stop();
                    Assert.False(c.Connected);
                }
            }
        }

        [Fact]
        public void PCControlFramesEscapesAndFollowsAliveMessages()
        {
            using (TcpPeer peer = new TcpPeer())
            {
                ConnectionController c = Kit.Start(Kit.Net(new DevicePCControl("PC", null, 0), DeviceSocketType.TCP, peer.Port));
                peer.Accept();
                // The PC answers with alive messages of its own; while they come, the link is up.
                bool answering = true;
                System.Threading.Thread alive = new System.Threading.Thread(() =>
                {
                    while (answering) { try { peer.Send(Kit.Bytes("FF 02 28 00 FE")); } catch { } System.Threading.Thread.Sleep(100); }
                });
                alive.Start();
                try
                {
                    Assert.True(Kit.Until(() => c.Connected), "alive answer not seen");
                    // The viewer sends its alive message framed (start, length, body, stop), and a
                    // command's bytes that collide with the frame bytes are escaped.
                    c.Send(new byte[] { 0x05, 0xFF, 0xFE, 0xFD });
                    bool sawAlive = false;
                    Assert.True(Kit.Until(() =>
                    {
                        byte[] frame = peer.Read(5);
                        if (Kit.Hex(frame) == "FF-02-28-00-FE") { sawAlive = true; return false; }
                        return Kit.Hex(Concat(frame, peer.Read(5))) == "FF-04-05-FD-7F-FD-7E-FD-7D-FE";
                    }));
                    Assert.True(Kit.Until(() => sawAlive || Kit.Hex(peer.Read(5)) == "FF-02-28-00-FE"));
                }
                finally { answering = false; alive.Join(); }
                // No alive answer any more: the link counts as down.
                Assert.True(Kit.Until(() => !c.Connected));
            }
        }

        [Fact]
        public void ConnectionComesBackAfterThePeerDrops()
        {
            using (TcpPeer peer = new TcpPeer())
            {
                System.Collections.Generic.List<string> states = new System.Collections.Generic.List<string>();
                ConnectionController c = Kit.Start(Kit.Net(new DeviceUserDevice("Amp", null, 0), DeviceSocketType.TCP, peer.Port), null,
                    controller => controller.ConnectionStateChangedEvent += (name, state) => { lock (states) states.Add(name + ":" + state); });
                peer.Accept();
                Assert.True(Kit.Until(() => c.Connected));
                string up = "Amp:" + RM.GetString("ACTIVE") + "/" + RM.GetString("CONNECTED");
                string down = "Amp:" + RM.GetString("ACTIVE") + "/" + RM.GetString("DISCONNECTED");
                Assert.True(Kit.Until(() => { lock (states) return states.Contains(up); }));
                peer.Drop();
                Assert.True(Kit.Until(() => !c.Connected));
                // The controller waits 5.5 s before it restarts the connection.
                peer.Accept(9000);
                Assert.True(Kit.Until(() => c.Connected));
                c.Send(new byte[] { 0x31 });
                Assert.Equal("31", Kit.Hex(peer.Read(1)));
                // A peer that closes the link in order is also seen to go, and the link comes back.
                peer.Client.Shutdown(System.Net.Sockets.SocketShutdown.Both);
                peer.Client.Close();
                Assert.True(Kit.Until(() => !c.Connected));
                peer.Accept(9000);
                Assert.True(Kit.Until(() => c.Connected));
                // The state was reported on the way: up, down, up again (the event follows the flag).
                Assert.True(Kit.Until(() =>
                {
                    lock (states)
                    {
                        int first = states.IndexOf(up), lost = states.IndexOf(down, first + 1);
                        return first >= 0 && lost > first && states.LastIndexOf(up) > lost;
                    }
                }), string.Join(", ", states));
            }
        }

        [Fact]
        public void WingsPlatinumPollsAndParsesSplitEscapedAndBadFrames()
        {
            using (TcpPeer wings = new TcpPeer())
            {
                ConnectionController c = Kit.Start(Kit.Net(new DeviceWingsPlatinum("Wings", null, 0), DeviceSocketType.TCP, wings.Port));
                wings.Accept();
                DeviceProtocolWingsPlatinum protocol = (DeviceProtocolWingsPlatinum)c.Connection.DeviceProtocol;
                Assert.True(wings.Expect("FF-02-28-00-FE"));
                // Once Wings answers alive, the viewer asks for its version.
                wings.Send(Kit.Bytes("FF 02 28 00 FE"));
                Assert.True(wings.Expect("FF-02-56-00-FE"));

                // The version answer comes in two pieces.
                wings.Send(Kit.Bytes("FF 06 56 00 F4"));
                Thread.Sleep(50);
                wings.Send(Kit.Bytes("01 52 32 FE"));
                Assert.True(Kit.Until(() => protocol.Version == 5.0 && protocol.RevisionString == "R2"));

                // A frame whose length does not match is dropped; the next one counts.
                wings.Send(Kit.Bytes("FF 09 4C 00 01 FE FF 03 4C 00 01 FE"));
                Assert.True(Kit.Until(() => protocol.ApplicationStatus == 1));
                // A timeline whose duration holds a frame byte comes escaped (FD 7E = FE).
                wings.Send(Kit.Bytes("FF 10 51 00 03 FD 7E 01 00 00 00 00 00 00 49 6E 74 72 6F FE"));
                Assert.True(Kit.Until(() => protocol.Timelines.Count == 1));
                Assert.Equal("Intro", protocol.Timelines[0].Name);
                Assert.Equal(0.51, protocol.Timelines[0].Duration, 3);

                // A timeline's go command goes out framed.
                c.Send(new byte[] { 0x19, 0x00, 0x03, 0x01, 0x00 });
                Assert.True(wings.Expect("FF-05-19-00-03-01-00-FE"));
            }
        }

        [Fact]
        public void TcpServerLinkTakesTheDevicesConnectionAndAnswersAlive()
        {
            int port = Kit.FreePort();
            // A gateway set to TCP waits for its device to connect.
            ConnectionController c = Kit.Start(Kit.Net(new DeviceSiemensN146("Gateway", null, 0), DeviceSocketType.TCP, port));
            using (System.Net.Sockets.TcpClient device = new System.Net.Sockets.TcpClient())
            {
                Assert.True(Kit.Until(() => { try { device.Connect(System.Net.IPAddress.Loopback, port); return true; } catch { return false; } }));
                System.Net.Sockets.Socket s = device.Client;
                s.ReceiveTimeout = 3000;
                Assert.True(Kit.Until(() => c.Connected));
                s.Send(Encoding.ASCII.GetBytes("hello"));
                Assert.True(Kit.Until(() => c.LastReceivedString == "hello"));
                byte[] alive = new byte[2];
                Assert.Equal(2, s.Receive(alive));
                Assert.Equal("28-00", Kit.Hex(alive));
                c.Send(new byte[] { 0x07 });
                byte[] one = new byte[1];
                Assert.Equal(1, s.Receive(one));
                Assert.Equal(0x07, one[0]);
            }
        }

        [Fact]
        public void WithoutLicenceNoConnectionOpens()
        {
            using (TcpPeer peer = new TcpPeer())
            {
                Kit.Licensed();
                Program.License = null;
                ConnectionController c = new ConnectionController(Kit.Net(new DeviceUserDevice("Amp", null, 0), DeviceSocketType.TCP, peer.Port), new ProjectProperties());
                c.Start();
                Assert.False(c.Alive);
                Assert.Null(c.Connection);
                Assert.False(peer.Pending(300));
            }
        }

        [Fact]
        public void CommandsWithinTheSendIntervalAreQueuedAndSpaced()
        {
            using (TcpPeer peer = new TcpPeer())
            {
                DeviceUserDevice device = Kit.Net(new DeviceUserDevice("Amp", null, 0), DeviceSocketType.TCP, peer.Port);
                device.SendInterval = 150;
                ConnectionController c = Kit.Start(device);
                peer.Accept();
                Assert.True(Kit.Until(() => c.Connected));
                System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                c.Send(new byte[] { 0x01 });
                c.Send(new byte[] { 0x02 });
                c.Send(new byte[] { 0x03 });
                Assert.Equal("01", Kit.Hex(peer.Read(1)));
                Assert.Equal("02", Kit.Hex(peer.Read(1)));
                long second = watch.ElapsedMilliseconds;
                Assert.Equal("03", Kit.Hex(peer.Read(1)));
                long third = watch.ElapsedMilliseconds;
                // a late reader only makes these larger
                Assert.True(second >= 100 && third >= 250, second + "/" + third);
            }
        }

        static byte[] Concat(byte[] a, byte[] b)
        {
            byte[] r = new byte[a.Length + b.Length];
            a.CopyTo(r, 0);
            b.CopyTo(r, a.Length);
            return r;
        }
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using priberel;
using priberel.AppCode;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.Devices
{
    /// <summary>
    /// Serial links over a socat pseudo-terminal pair. The test host preloads Devices/ptymodem.c
    /// (built and set by Tests.csproj), without which Mono's serial port cannot open a pty.
    /// </summary>
    [Collection("Devices")]
    public class SerialProtocolTests : ProjectTest
    {
        PtyPair pty;

        public override void Dispose()
        {
            base.Dispose();
            if (pty != null)
                pty.Dispose();
        }

        static T OnSerial<T>(T device, string port) where T : IxvaraNetworkAndRS232Device
        {
            device.Protocol = DeviceSocketType.Serial;
            device.PortName = port;
            return device;
        }

        [Fact]
        public void UserDeviceSendsCommandAndAwaitedReplyReachesVariable()
        {
            pty = new PtyPair();
            ConnectionController c = Kit.Start(OnSerial(new DeviceUserDevice("Amp", null, 0), pty.ViewerPath));
            Assert.True(Kit.Until(() => c.Connected), "the serial port did not open");
            Assert.Equal("DeviceProtocolRaw", c.Connection.DeviceProtocol.GetType().Name);

            SystemVariable volume = Kit.AwaitReply(c, "VOL=%1;");

            c.Send(Encoding.ASCII.GetBytes("GET VOL\r"));
            Assert.True(Kit.Until(() => pty.Received == "GET VOL\r"), "peer got: " + pty.Received);
            pty.Write(Encoding.ASCII.GetBytes("VOL=42;"));
            Assert.True(Kit.Until(() => c.LastReceivedString == "VOL=42;"));
            Assert.True(Kit.Until(() => volume.Value != null && volume.Value.ToString() == "42"), "reply did not reach the variable: " + volume.Value);
        }

        [Fact]
        public void RemoteButtonRunsTheMacroOfItsRemoteIndexAndUnknownButtonsNone()
        {
            pty = new PtyPair();
            using (TcpPeer amp = new TcpPeer())
            {
                ProjectProperties props = Props();
                props.Devices.Add(OnSerial(new DeviceTouchControlRemote("Remote", null, 0), pty.ViewerPath));
                props.Devices.Add(Kit.Net(new DeviceUserDevice("Amp", null, 0), DeviceSocketType.TCP, amp.Port));
                props.MacroFunctions.Add(Macro("Off", 0, "OFF"));
                props.MacroFunctions.Add(Macro("Play", 3, "PLAY"));
                Open(props);
                project.Controllers[1].Start();
                amp.Accept();
                ConnectionController remote = project.Controllers[0];
                remote.Start();
                Assert.True(Kit.Until(() => remote.Connected), "the serial port did not open");

                // Button 2 has no macro, button 9 is beyond every remote index: nothing runs.
                // Button 3 runs the macro whose remote index is 3. Start and stop bytes frame the number.
                pty.Write(Kit.Bytes("FF 00 00 02 FE"));
                Thread.Sleep(300);
                pty.Write(Kit.Bytes("FF 00 00 09 FE"));
                Thread.Sleep(300);
                pty.Write(Kit.Bytes("FF 00 00 03 FE"));
                Assert.True(Kit.Until(() => { System.Windows.Forms.Application.DoEvents(); return amp.Client.Available >= 4; }), "no macro ran");
                Assert.Equal("PLAY", Encoding.ASCII.GetString(amp.Read(4)));
                Thread.Sleep(300);
                Assert.Equal(0, amp.Client.Available);
            }
        }

        static MacroFunction Macro(string name, int remoteIndex, string sendToAmp)
        {
            MacroFunction macro = new MacroFunction();
            macro.Name = name;
            macro.RemoteIndex = remoteIndex;
            IxvaraCommand command = new IxvaraCommand();
            command.ConnectionIndex = 1;
            command.Trigger = CommandTrigger.Executed;
            command.Values.AddRange(Encoding.ASCII.GetBytes(sendToAmp));
            macro.Commands.Add(command);
            return macro;
        }
    }

    /// <summary>A socat pseudo-terminal pair: the viewer opens one end, the test is the device on the other.</summary>
    sealed class PtyPair : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "priberel-pty-" + Guid.NewGuid().ToString("N"));
        readonly Process socat;
        readonly FileStream peer;
        readonly List<byte> received = new List<byte>();
        public readonly string ViewerPath;

        public PtyPair()
        {
            Directory.CreateDirectory(dir);
            ViewerPath = Path.Combine(dir, "viewer");
            string peerPath = Path.Combine(dir, "device");
            ProcessStartInfo info = new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + ViewerPath + " pty,raw,echo=0,link=" + peerPath);
            info.UseShellExecute = false;
            try { socat = Process.Start(info); }
            catch (Win32Exception e) { throw new InvalidOperationException("the serial tests need socat: " + e.Message); }
            Assert.True(Kit.Until(() => File.Exists(ViewerPath) && File.Exists(peerPath)), "socat made no pty pair");
            peer = new FileStream(peerPath, FileMode.Open, FileAccess.ReadWrite);
            Thread reader = new Thread(Read);
            reader.IsBackground = true;
            reader.Start();
        }

        void Read()
        {
            byte[] buffer = new byte[256];
            try
            {
                int n;
                while ((n = peer.Read(buffer, 0, buffer.Length)) > 0)
                    lock (received)
                        for (int i = 0; i < n; i++)
                            received.Add(buffer[i]);
            }
            catch { }
        }

        public string Received { get { lock (received) return Encoding.ASCII.GetString(received.ToArray()); } }

        public void Write(byte[] data)
        {
            peer.Write(data, 0, data.Length);
            peer.Flush();
        }

        public void Dispose()
        {
            try { socat.Kill(); socat.WaitForExit(); } catch { }
            try { peer.Dispose(); } catch { }
            try { Directory.Delete(dir, true); } catch { }
        }
    }
}

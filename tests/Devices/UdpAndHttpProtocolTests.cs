using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using priberel.AppCode;
using priberel.DeviceProtocols;
using SharedLibrary.Code;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.Devices
{
    [Collection("Devices")]
    public class UdpAndHttpProtocolTests : IDisposable
    {
        public void Dispose() { Kit.StopAll(); }

        [Fact]
        public void NetModuleTalksOverUdp()
        {
            using (UdpPeer module = new UdpPeer())
            {
                DeviceNetModule device = Kit.Net(new DeviceNetModule("Net", null, 0), DeviceSocketType.UDP, module.Port);
                device.UseLocalEndPoint = true;
                ConnectionController c = Kit.Start(device);
                Assert.True(Kit.Until(() => c.Connected));
                Assert.IsType<DeviceProtocolSCNetModule>(c.Connection.DeviceProtocol);
                c.Send(new byte[] { 0x21, 0x03, 0x80 });
                Assert.Equal("21-03-80", Kit.Hex(module.Receive()));
                module.Reply(Encoding.ASCII.GetBytes("ok"));
                Assert.True(Kit.Until(() => c.LastReceivedString == "ok"));
            }
        }

        [Fact]
        public void ITachModulesGetTheirCodesOnTheirOwnConnection()
        {
            IxvaraNetworkDevice[] devices = { new DeviceITachIR("IR", null, 0), new DeviceITachRelay("Relay", null, 0) };
            string[] codes = { "sendir,1:1,1,38000,1,1,20,20\r", "setstate,1:2,1\r" };
            for (int i = 0; i < devices.Length; i++)
            {
                using (TcpPeer itach = new TcpPeer())
                {
                    ConnectionController c = Kit.Start(Kit.Net(devices[i], DeviceSocketType.TCP, itach.Port));
                    // The link and the protocol each open a connection; codes go on the protocol's.
                    Socket link = itach.Accept();
                    Socket codesLine = itach.Accept();
                    Assert.True(Kit.Until(() => c.Connected));
                    c.Send(Encoding.ASCII.GetBytes(codes[i]));
                    Assert.Equal(codes[i], Encoding.ASCII.GetString(itach.Read(codes[i].Length, codesLine)));
                    Assert.Equal(0, link.Available);
                }
            }
        }

        [Fact]
        public void DeviceLinkListensOnItsReceivePort()
        {
            DeviceUserDevice device = Kit.Net(new DeviceUserDevice("Amp", null, 0), DeviceSocketType.UDP, Kit.FreePort());
            int receivePort = Kit.FreePort();
            device.ReceivePort = receivePort;
            device.Start();
            try
            {
                using (UdpClient peer = new UdpClient())
                    Assert.True(Kit.Until(() => { peer.Send(new byte[] { 0x6F, 0x6B }, 2, new IPEndPoint(IPAddress.Loopback, receivePort)); return device.LastReceivedString == "ok"; }));
                Assert.Equal(receivePort, device.ReceivePort);
            }
            finally
            {
                device.Stop();
            }
        }
    }
}

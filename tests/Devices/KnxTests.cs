using System;
using System.Net;
using priberel.AppCode;
using priberel.DeviceProtocols;
using SharedLibrary.Code;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.Devices
{
    [Collection("Devices")]
    public class KnxTests : IDisposable
    {
        public void Dispose() { Kit.StopAll(); }

        static string Body(byte[] frame, int from) { return Kit.Hex(frame).Substring(from * 3); }

        /// <summary>The return address (HPAI) of a connect request: where the gateway answers.</summary>
        static IPEndPoint Hpai(byte[] connect)
        {
            return new IPEndPoint(new IPAddress(new[] { connect[8], connect[9], connect[10], connect[11] }), (connect[12] << 8) | connect[13]);
        }

        [Fact]
        public void N148TunnelConnectsWritesAcksIncomingKeepsAliveAndDisconnects()
        {
            using (UdpPeer gateway = new UdpPeer())
            {
                DeviceSiemensN148 device = Kit.Net(new DeviceSiemensN148("KNX", null, 0), DeviceSocketType.UDP, gateway.Port);
                device.UseLocalEndPoint = true;
                device.PhysicalAddress = "1.1.5";
                ConnectionController c = Kit.Start(device);

                // Connect request: header, two HPAIs, CRI for a link-layer tunnel.
                byte[] connect = gateway.Receive();
                Assert.Equal("06-10-02-05-00-1A", Kit.Hex(connect).Substring(0, 17));
                Assert.Equal("04-04-02-00", Body(connect, 22));
                Assert.False(c.Connected);
                // The gateway answers from its own port to the HPAI, as KNXnet/IP gateways do.
                IPEndPoint viewer = Hpai(connect);
                gateway.SendTo(Kit.Bytes("06 10 02 06 00 14 15 00 08 01 7F 00 00 01 0E 57 04 04 11 FF"), viewer);
                Assert.True(Kit.Until(() => c.Connected));
                DeviceProtocolSiemensN148 knx = (DeviceProtocolSiemensN148)c.Connection.DeviceProtocol;
                Assert.Equal(0x15, knx.ChannelID);

                // A switch's command writes 1 to 1/2/3: tunnelling request on channel 0x15, sequence 0.
                SystemVariable status = new SystemVariable();
                Kit.Step("GroupAddressWrite", status, knx, "1/2/3", "1 Bit", "1");
                byte[] write = gateway.Receive();
                Assert.Equal("06-10-04-20-00-15-04-15-00-00-11-00-BC-E0-11-05-0A-03-01-00-81", Kit.Hex(write));
                gateway.SendTo(Kit.Bytes("06 10 04 21 00 0A 04 15 00 00"), viewer);

                // An incoming telegram (sequence 7) writes 0x2A to 1/2/3 as 1 byte: acked with its own
                // sequence, and the cache holds the value for the next status read.
                gateway.SendTo(Kit.Bytes("06 10 04 20 00 16 04 15 07 00 29 00 BC E0 11 01 0A 03 02 00 80 2A"), viewer);
                byte[] ack = gateway.Receive(b => b[2] == 0x04 && b[3] == 0x21);
                Assert.Equal("06-10-04-21-00-0A-04-15-07-00", Kit.Hex(ack));
                Assert.True(Kit.Until(() =>
                {
                    Kit.Step("GroupAddressRead", status, knx, "1/2/3", false);
                    return status.Value != null && status.Value.ToString().Trim() == "42";
                }), "cache value: " + status.Value);

                // The sent telegram was acked, so the connection stays.
                Assert.True(c.Connected);

                // A minute after connecting, the heartbeat asks for the channel's state.
                gateway.Socket.ReceiveTimeout = 65000;
                Assert.StartsWith("06-10-02-07-00-10-15-00", Kit.Hex(gateway.Receive(b => b[2] == 0x02 && b[3] == 0x07)));
                gateway.SendTo(Kit.Bytes("06 10 02 08 00 08 15 00"), viewer);
                Assert.True(c.Connected);

                // The gateway closes the channel: the viewer confirms and connects anew.
                gateway.SendTo(Kit.Bytes("06 10 02 09 00 10 15 00 08 01 7F 00 00 01 0E 57"), viewer);
                Assert.Equal("06-10-02-0A-00-08-15-00", Kit.Hex(gateway.Receive(b => b[2] == 0x02 && b[3] == 0x0A)));
                Assert.True(Kit.Until(() => !c.Connected));
                gateway.Socket.ReceiveTimeout = 9000;
                viewer = Hpai(gateway.Receive(b => b[2] == 0x02 && b[3] == 0x05));
                gateway.SendTo(Kit.Bytes("06 10 02 06 00 14 16 00 08 01 7F 00 00 01 0E 57 04 04 11 FF"), viewer);
                Assert.True(Kit.Until(() => c.Connected));

                // Stopping sends the disconnect request for the new channel.
                c.Stop();
                byte[] disconnect = gateway.Receive(b => b[2] == 0x02 && b[3] == 0x09);
                Assert.Equal("16-00", Kit.Hex(disconnect).Substring(18, 5));
            }
        }

        [Fact]
        public void N146RoutingWritesReadsAndCachesIncomingTelegrams()
        {
            UdpPeer router = new UdpPeer(0, Kit.Group);
            int port = router.Port;
            DeviceSiemensN146 device = Kit.Net(new DeviceSiemensN146("Routing", null, 0), DeviceSocketType.UDP, port);
            device.IPAddress = Kit.Group;
            device.PhysicalAddress = "1.1.7";
            ConnectionController c = Kit.Start(device);
            Assert.True(Kit.Until(() => c.Connected));
            object knx = c.Connection.DeviceProtocol;
            Assert.Equal("DeviceProtocolSiemensN146", knx.GetType().Name);

            // A slider's command writes 21.5 as a 2-byte float to 2/0/1: a routing indication.
            SystemVariable status = new SystemVariable();
            Kit.Step("GroupAddressWrite", status, knx, "2/0/1", "2 Byte", "21.5");
            Assert.Equal("06-10-05-30-00-13-29-00-BC-E0-11-07-10-01-03-00-80-0C-33", Kit.Hex(router.Receive()));
            // A status read of an address not yet cached asks the bus.
            Kit.Step("GroupAddressRead", status, knx, "2/0/1", true);
            Assert.Equal("06-10-05-30-00-11-29-00-BC-E0-11-07-10-01-01-00-00", Kit.Hex(router.Receive()));

            // Telegrams from the bus, which the router passes to the group: a cut-off one and one of
            // another protocol are dropped, a whole one lands in the cache that status reads answer from.
            foreach (string telegram in new[] { "06 10 05 30 00 13 29 00 BC", "07 20 05 30 00 08 01 02", "06 10 05 30 00 13 29 00 BC E0 11 01 10 01 03 00 80 0C 33" })
                router.SendTo(Kit.Bytes(telegram), new IPEndPoint(IPAddress.Parse(Kit.Group), port));
            router.Dispose();
            Assert.True(Kit.Until(() =>
            {
                Kit.Step("GroupAddressRead", status, knx, "2/0/1", false);
                return status.Value != null && status.Value.ToString().Trim().StartsWith("21.5");
            }), "cache value: " + status.Value);
            Assert.True(c.Connected);
        }

        [Fact]
        public void AbbGatewayWritesAndCachesBusTelegrams()
        {
            UdpPeer gateway = new UdpPeer(0, Kit.Group);
            int port = gateway.Port;
            DeviceABBIPGateway device = Kit.Net(new DeviceABBIPGateway("ABB", null, 0), DeviceSocketType.UDP, port);
            device.IPAddress = Kit.Group;
            device.PhysicalAddress = "1.1.9";
            ConnectionController c = Kit.Start(device);
            Assert.True(Kit.Until(() => c.Connected));
            DeviceProtocolABB abb = (DeviceProtocolABB)c.Connection.DeviceProtocol;

            // A dimmer's command writes 50 as one byte to 4/2/10: a plain cEMI frame.
            SystemVariable status = new SystemVariable();
            Kit.Step("GroupAddressWrite", status, abb, "4/2/10", "1 Byte", "50");
            Assert.Equal("29-00-BC-E0-11-09-22-0A-02-00-80-32", Kit.Hex(gateway.Receive()));

            // From the bus, passed to the group by the gateway: a cut-off frame is dropped, a whole
            // one fills the cache.
            foreach (string telegram in new[] { "29 00 BC E0 11 01", "29 00 BC E0 11 01 22 0A 02 00 80 4B" })
                gateway.SendTo(Kit.Bytes(telegram), new IPEndPoint(IPAddress.Parse(Kit.Group), port));
            gateway.Dispose();
            Assert.True(Kit.Until(() =>
            {
                Kit.Step("GroupAddressRead", status, abb, "4/2/10", false);
                return status.Value != null && status.Value.ToString().Trim() == "75";
            }), "cache value: " + status.Value);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using priberel;
using priberel.Forms;
using priberel.Helper;
using Xunit;

namespace Tests.MainWindow
{
    [Collection("MainWindow")]
    public class MulticastTests : IDisposable
    {
        readonly string root;

        public MulticastTests()
        {
            root = Kit.Init();
        }

        public void Dispose()
        {
            Program.ProjectView = null;
            Program.Multicast = null;
            Kit.Cleanup(root);
        }

        [Fact]
        public void AnnouncesItselfAndListsTheOtherStationsOnTheLoopbackInterface()
        {
            const string group = "239.255.42.1";
            int port = 46000 + new Random().Next(2000);
            Program.LocalIPAddress = "127.0.0.1";
            Program.MySettings.DeviceName = "Panel-T";
            Program.MySettings.MulticastEnabled = true;

            // The other station: joined to the group on 127.0.0.1.
            UdpClient peer = new UdpClient();
            peer.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            peer.Client.Bind(new IPEndPoint(IPAddress.Any, port));
            peer.JoinMulticastGroup(IPAddress.Parse(group), IPAddress.Loopback);
            peer.Client.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.Loopback.GetAddressBytes());
            peer.Client.ReceiveTimeout = 200;
            StringBuilder heard = new StringBuilder();
            Func<string, bool> peerHeard = text =>
            {
                try
                {
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    heard.Append(Encoding.UTF8.GetString(peer.Receive(ref from)));
                }
                catch (SocketException) { }
                return heard.ToString().Contains(text);
            };
            IPEndPoint groupEnd = new IPEndPoint(IPAddress.Parse(group), port);
            Action<string> peerSays = text => { byte[] b = Encoding.UTF8.GetBytes(text); peer.Send(b, b.Length, groupEnd); };

            try
            {
                Kit.OnSta(() =>
                {
                    using (ProjectView view = new ProjectView())
                    {
                        Program.ProjectView = view;
                        view.Show();
                        MulticastClient client = new MulticastClient(group, port);
                        Program.Multicast = client;
                        client.Connect();
                        Assert.True(Kit.WaitFor(() => peerHeard("[MSG(5)Panel-T|127.0.0.1|6MSG]"), 5000));

                        peerSays("[MSG(5)Foyer|127.0.0.9|6MSG]");
                        Assert.True(Kit.WaitFor(() => Program.MulticastDevices.Contains("Foyer"), 5000));
                        peerSays("[MSG(4)FoyerMSG]");
                        Assert.True(Kit.WaitFor(() => !Program.MulticastDevices.Contains("Foyer"), 5000));

                        client.Disconnect();
                        Assert.True(Kit.WaitFor(() => peerHeard("[MSG(4)Panel-TMSG]"), 5000));
                        Assert.False(client.Connected);
                    }
                });
            }
            finally
            {
                peer.Close();
            }
        }
    }
}

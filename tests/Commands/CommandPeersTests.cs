using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using priberel;
using priberel.AppCode;
using priberel.Controls;
using SharedLibrary.Code;
using Xunit;

namespace Tests.Commands
{
    /// <summary>
    /// Commands that reach peers on 127.0.0.1: SMTP, HTTP, UDP and a TCP device.
    /// </summary>
    [Collection("Running project")]
    public class CommandPeersTests
    {
        private readonly CommandsFixture fixture;
        private readonly RunningProject run;

        public CommandPeersTests(CommandsFixture fixture)
        {
            this.fixture = fixture;
            this.run = fixture.Run;
        }

        [Fact]
        public void EMailCommandSendsOverSmtp()
        {
            string received = null;
            Thread server = new Thread(delegate() { received = ServeOneMail(fixture.Smtp); });
            server.IsBackground = true;
            server.Start();
            run.Variable("Temp").Value = "31";

            run.Click(run.Command(RunningProject.Mail, "SendEMail", "ops@example.org", "Alarm", "Temp is %Temp%", ""));

            Assert.True(server.Join(10000), "no mail arrived " + run.ErrorLog);
            Assert.Contains("RCPT TO:<ops@example.org>", received);
            Assert.Contains("Subject: Alarm", received);
            Assert.Contains("Temp is 31", received);
        }

        [Fact]
        public void RssItemsAreFetchedOverHttpIntoTextFields()
        {
            ConnectionController feedController = run.Project.Controllers[RunningProject.Rss];
            Program.License = new LicenseModelPremium();
            feedController.IsActive = true;
            try
            {
                feedController.Start();
                RunningProject.WaitFor(() => feedController.Connected, "feed download " + run.ErrorLog);

                IxvaraControl field = run.Find(RunningProject.FieldId);
                IxvaraCommand headline = run.Command(RunningProject.Rss, "GetNextItemHeadline", 1);
                IxvaraCommand all = run.Command(RunningProject.Rss, "GetAllHeadlines", 10, " | ", false);
                new CommandExecutor(new List<IxvaraCommand>() { headline }, field, new List<CommandTrigger>() { CommandTrigger.OnClicked }).Start(false);
                Assert.Equal("Second headline", field.Text);
                new CommandExecutor(new List<IxvaraCommand>() { all }, run.Variable("Text"), new List<CommandTrigger>() { CommandTrigger.OnClicked }).Start(false);
                Assert.Equal("First headline | Second headline", "" + run.Variable("Text").Value);
            }
            finally
            {
                feedController.Stop();
                feedController.IsActive = false;
                Program.License = null;
            }
        }

        [Fact]
        public void WakeOnLanSendsTheMagicPacket()
        {
            using (UdpClient peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                peer.Client.ReceiveTimeout = 5000;
                IxvaraCommand wake = run.Command(RunningProject.Own, "WakeOnLan", "00:11:22:AA:bb:0C");
                wake.Parameters.Add(new IxvaraCommandParameter(2, "Address", "127.0.0.1", ParameterType.String));
                wake.Parameters.Add(new IxvaraCommandParameter(3, "Port", ((IPEndPoint)peer.Client.LocalEndPoint).Port, ParameterType.Decimal));

                run.Click(wake);

                IPEndPoint from = null;
                byte[] packet = peer.Receive(ref from);
                Assert.Equal(102, packet.Length);
                Assert.Equal(new byte[] { 255, 255, 255, 255, 255, 255 }, Slice(packet, 0));
                for (int i = 1; i <= 16; i++)
                    Assert.Equal(new byte[] { 0x00, 0x11, 0x22, 0xAA, 0xBB, 0x0C }, Slice(packet, i * 6));
            }
        }

        [Fact]
        public void ConnectionCommandsReachTheControllersAndRepliesFillTheControls()
        {
            RunningProject.Bounded(ConnectAndReply);
        }

        private void ConnectAndReply()
        {
            ConnectionController amp = run.Project.Controllers[RunningProject.Tcp];
            Program.License = new LicenseModelPremium();
            try
            {
                run.Click(run.Command(RunningProject.Own, "Connect", RunningProject.Tcp));
                Socket first = Accept();
                RunningProject.WaitFor(() => amp.Connected, "connected");

                // a reply awaited by the command comes back into the text field
                IxvaraControl field = run.Find(RunningProject.FieldId);
                IxvaraCommand ask = new IxvaraCommand(run.Props.Devices[RunningProject.Tcp], "AskVolume", new List<byte>(Encoding.ASCII.GetBytes("VOL?")), RunningProject.Tcp, new List<IxvaraCommandParameter>(), CommandType.Get);
                ask.Trigger = CommandTrigger.OnClicked;
                ask.ReturnCommandReceive = new IxvaraCommand(null, "VolumeReply", new List<byte>(Encoding.ASCII.GetBytes("VOL=#")), RunningProject.Tcp,
                    new List<IxvaraCommandParameter>() { new IxvaraCommandParameter('#', "Volume", "", ParameterType.VARIABLE_TEXT) }, CommandType.Get);
                new CommandExecutor(new List<IxvaraCommand>() { ask }, field, new List<CommandTrigger>() { CommandTrigger.OnClicked }).Start(false);
                Assert.Equal("VOL?", Read(first));
                Thread.Sleep(200);
                first.Send(Encoding.ASCII.GetBytes("VOL=42"));
                RunningProject.WaitFor(() => field.Text == "42", "reply in the field [" + field.Text + "]" + run.ErrorLog);

                run.Click(run.Command(RunningProject.Own, "Reconnect", RunningProject.Tcp));
                Assert.Equal("", Read(first));
                Socket second = Accept();

                run.Click(run.Command(RunningProject.Own, "DisconnectAll"));
                Assert.Equal("", Read(second));
                RunningProject.WaitFor(() => !amp.Alive && !run.Project.ConnectionsEnabled, "all disconnected");

                run.Click(run.Command(RunningProject.Own, "ReconnectAll"));
                Socket third = Accept();
                RunningProject.WaitFor(() => amp.Connected && run.Project.ConnectionsEnabled, "all reconnected");

                run.Click(run.Command(RunningProject.Own, "Disconnect", RunningProject.Tcp));
                Assert.Equal("", Read(third));
            }
            finally
            {
                foreach (ConnectionController controller in run.Project.Controllers)
                    controller.Stop();
                Program.License = null;
            }
        }

        private Socket Accept()
        {
            Assert.True(fixture.Device.Server.Poll(8000000, SelectMode.SelectRead), "no connection " + run.ErrorLog);
            Socket socket = fixture.Device.AcceptSocket();
            socket.ReceiveTimeout = 8000;
            return socket;
        }

        private static string Read(Socket socket)
        {
            byte[] buffer = new byte[256];
            int count;
            try
            {
                count = socket.Receive(buffer);
            }
            catch (SocketException)
            {
                count = 0;
            }
            return Encoding.ASCII.GetString(buffer, 0, count);
        }

        private static byte[] Slice(byte[] bytes, int start)
        {
            byte[] part = new byte[6];
            Array.Copy(bytes, start, part, 0, 6);
            return part;
        }

        /// <summary>
        /// A minimal SMTP server for one mail; returns the dialogue it received.
        /// </summary>
        private static string ServeOneMail(TcpListener listener)
        {
            StringBuilder dialogue = new StringBuilder();
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
            using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII))
            {
                client.ReceiveTimeout = 8000;
                writer.NewLine = "\r\n";
                writer.AutoFlush = true;
                writer.WriteLine("220 test ready");
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    dialogue.AppendLine(line);
                    string verb = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line;
                    if (verb == "DATA")
                    {
                        writer.WriteLine("354 go ahead");
                        while ((line = reader.ReadLine()) != null && line != ".")
                            dialogue.AppendLine(line);
                        writer.WriteLine("250 queued");
                    }
                    else if (verb == "QUIT")
                    {
                        writer.WriteLine("221 bye");
                        break;
                    }
                    else
                        writer.WriteLine("250 ok");
                }
            }
            return dialogue.ToString();
        }
    }
}

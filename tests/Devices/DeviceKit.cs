using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using priberel;
using priberel.AppCode;
using priberel.Helper;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.Devices
{
    // Device tests share Program's statics (licence, current project), so they run one at a time.
    [CollectionDefinition("Devices", DisableParallelization = true)]
    public class DevicesCollection { }

    /// <summary>Shared helpers: licence, controllers as ViewerProject makes them, local peers, polling.</summary>
    static class Kit
    {
        public static readonly List<ConnectionController> Started = new List<ConnectionController>();

        /// <summary>Sets the licence in the test's own call (never a key) and the program's value processor.</summary>
        public static void Licensed()
        {
            Program.License = new LicenseModelPremium();
            if (Program.ValueProcessor == null)
                Program.ValueProcessor = new ValueProcessor();
        }

        public static T Net<T>(T device, DeviceSocketType socket, int port) where T : IxvaraNetworkDevice
        {
            device.IPAddress = "127.0.0.1";
            device.SendPort = port;
            device.Protocol = socket;
            return device;
        }

        /// <summary>A device as a project file may carry it with a type no editor device class sets.</summary>
        public static T Typed<T>(T device, DeviceProtocolType type) where T : IxvaraDevice
        {
            typeof(IxvaraDevice).GetField("deviceType", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(device, type);
            return device;
        }

        /// <summary>Builds the controller the way ViewerProject does and starts it behind the licence.</summary>
        public static ConnectionController Start(IxvaraDevice device, ProjectProperties props = null, Action<ConnectionController> beforeStart = null)
        {
            Licensed();
            ConnectionController controller = new ConnectionController(device, props ?? new ProjectProperties());
            if (beforeStart != null)
                beforeStart(controller);
            controller.Start();
            lock (Started) Started.Add(controller);
            return controller;
        }

        public static void StopAll()
        {
            lock (Started)
            {
                foreach (ConnectionController c in Started)
                    try { c.Stop(); } catch { }
                Started.Clear();
            }
        }

        public static bool Until(Func<bool> condition, int timeoutMs = 3000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < timeoutMs)
            {
                try { if (condition()) return true; } catch { }
                Thread.Sleep(10);
            }
            return condition();
        }

        /// <summary>Runs one of CommandExecutor's steps (e.g. GroupAddressWrite) as a command of a variable does.</summary>
        public static void Step(string step, SystemVariable target, params object[] all)
        {
            CommandExecutor executor = new CommandExecutor(new List<IxvaraCommand>(), target, new List<CommandTrigger>());
            Type[] types = new Type[all.Length];
            for (int i = 0; i < all.Length; i++)
                types[i] = all[i].GetType();
            MethodInfo m = typeof(CommandExecutor).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance, null, types, null);
            try { m.Invoke(executor, all); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        /// <summary>What a command with a return command registers: the awaited text with the placeholder %1, into a variable.</summary>
        public static SystemVariable AwaitReply(ConnectionController c, string awaitedText)
        {
            SystemVariable target = new SystemVariable();
            IxvaraCommand awaited = new IxvaraCommand();
            awaited.ValuesToWaitFor.AddRange(System.Text.Encoding.ASCII.GetBytes(awaitedText));
            IxvaraCommandParameter p = new IxvaraCommandParameter();
            p.Placeholder = "%1";
            p.ValueType = ParameterType.VARIABLE_TEXT;
            awaited.Parameters.Add(p);
            awaited.ReturnCommandSender = target;
            awaited.ReturnCommandTimestamp = DateTime.Now.Ticks;
            awaited.ReturnCommandTimeout = 3000;
            c.AwaitedResponses.Add(awaited);
            return target;
        }

        /// <summary>The multicast group of the KNX routing tests, joined on the loopback interface.</summary>
        public const string Group = "239.255.42.3";

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static string Hex(byte[] b)
        {
            return BitConverter.ToString(b);
        }

        public static byte[] Bytes(string hex)
        {
            string[] parts = hex.Split('-', ' ');
            byte[] b = new byte[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                b[i] = Convert.ToByte(parts[i], 16);
            return b;
        }
    }

    /// <summary>A test that opens a running project, so Program's current project and screen exist.</summary>
    public abstract class ProjectTest : IDisposable
    {
        protected WFProject project;

        public virtual void Dispose()
        {
            Kit.StopAll();
            if (project != null)
            {
                // The calendar protocol's Shutdown releases COM objects, which the stand-in's are not: it throws.
                foreach (ConnectionController c in project.Controllers)
                    try { c.Stop(); } catch { }
                project.Screen.Dispose();
            }
            Program.CurrentProject = null;
            Program.CurrentScreen = null;
        }

        protected WFProject Open(ProjectProperties props)
        {
            Kit.Licensed();
            project = new WFProject(props);
            Program.CurrentProject = project;
            Program.CurrentScreen = project.Screen;
            // Work handed to the screen's thread (BeginInvoke) needs the window to exist.
            IntPtr handle = project.Screen.Handle;
            return project;
        }

        protected static ProjectProperties Props()
        {
            ProjectProperties props = new ProjectProperties();
            props.Pages.Add(new PageProperties("Start", new System.Drawing.Size(800, 600), 10));
            return props;
        }
    }

    /// <summary>A device on 127.0.0.1 that the viewer connects to over TCP.</summary>
    sealed class TcpPeer : IDisposable
    {
        readonly TcpListener listener;
        public Socket Client;
        public readonly int Port;

        public TcpPeer(int port = 0)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public bool Pending(int waitMs) { return listener.Server.Poll(waitMs * 1000, SelectMode.SelectRead); }

        public Socket Accept(int timeoutMs = 3000)
        {
            Assert.True(listener.Server.Poll(timeoutMs * 1000, SelectMode.SelectRead), "no connection to the peer");
            Client = listener.AcceptSocket();
            Client.ReceiveTimeout = timeoutMs;
            return Client;
        }

        /// <summary>Reads until count bytes came, or the timeout.</summary>
        public byte[] Read(int count, Socket s = null)
        {
            s = s ?? Client;
            byte[] buffer = new byte[count];
            int got = 0;
            while (got < count)
            {
                int n = s.Receive(buffer, got, count - got, SocketFlags.None);
                if (n == 0) break;
                got += n;
            }
            Array.Resize(ref buffer, got);
            return buffer;
        }

        /// <summary>Reads frames ending with stop until one's hex equals wanted (others, e.g. polls, are skipped).</summary>
        public bool Expect(string wanted, byte stop = 0xFE)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 3000)
            {
                List<byte> frame = new List<byte>();
                byte[] one = new byte[1];
                while (Client.Receive(one) == 1)
                {
                    frame.Add(one[0]);
                    if (one[0] == stop) break;
                }
                if (Kit.Hex(frame.ToArray()) == wanted) return true;
            }
            return false;
        }

        public void Send(byte[] data) { Client.Send(data); }

        public void Drop()
        {
            // A reset, as a device that loses power mid-session.
            Client.LingerState = new LingerOption(true, 0);
            Client.Close();
        }

        public void Dispose()
        {
            try { if (Client != null) Client.Close(); } catch { }
            listener.Stop();
        }
    }

    /// <summary>A UDP device on 127.0.0.1, or a member of a multicast group on the loopback interface.</summary>
    sealed class UdpPeer : IDisposable
    {
        public readonly Socket Socket;
        public IPEndPoint LastSender;

        public UdpPeer(int port = 0, string group = null)
        {
            Socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            Socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            Socket.Bind(new IPEndPoint(group == null ? IPAddress.Loopback : IPAddress.Any, port));
            if (group != null)
            {
                Socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(IPAddress.Parse(group), IPAddress.Loopback));
                Socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, IPAddress.Loopback.GetAddressBytes());
            }
            Socket.ReceiveTimeout = 3000;
        }

        public int Port { get { return ((IPEndPoint)Socket.LocalEndPoint).Port; } }

        public byte[] Receive()
        {
            byte[] buffer = new byte[2048];
            EndPoint from = new IPEndPoint(IPAddress.Any, 0);
            int n = Socket.ReceiveFrom(buffer, ref from);
            LastSender = (IPEndPoint)from;
            Array.Resize(ref buffer, n);
            return buffer;
        }

        /// <summary>Receives until a datagram passes the filter (others, e.g. keep-alives, are skipped).</summary>
        public byte[] Receive(Func<byte[], bool> wanted)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < Socket.ReceiveTimeout)
            {
                byte[] b = Receive();
                if (wanted(b)) return b;
            }
            throw new TimeoutException("no matching datagram");
        }

        public void SendTo(byte[] data, IPEndPoint to) { Socket.SendTo(data, to); }

        /// <summary>Answers the last sender from the port it listens on, as a device does.</summary>
        public void Reply(byte[] data) { Socket.SendTo(data, LastSender); }

        public void Dispose() { Socket.Close(); }
    }

    /// <summary>A web server on 127.0.0.1 answering every request with one body; it records request lines.</summary>
    sealed class HttpPeer : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        public readonly List<string> Requests = new List<string>();
        public string Body = "";
        public string ContentType = "text/plain";

        public HttpPeer()
        {
            listener.Start();
            Thread t = new Thread(Serve);
            t.IsBackground = true;
            t.Start();
        }

        public string Url(string path) { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + path; }

        void Serve()
        {
            try
            {
                while (true)
                {
                    using (Socket s = listener.AcceptSocket())
                    {
                        s.ReceiveTimeout = 3000;
                        string head = "";
                        byte[] b = new byte[4096];
                        while (!head.Contains("\r\n\r\n"))
                        {
                            int n = s.Receive(b);
                            if (n == 0) break;
                            head += System.Text.Encoding.ASCII.GetString(b, 0, n);
                        }
                        lock (Requests) Requests.Add(head.Split('\r')[0]);
                        byte[] body = System.Text.Encoding.UTF8.GetBytes(Body);
                        s.Send(System.Text.Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: " + ContentType + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
                        s.Send(body);
                        s.Shutdown(SocketShutdown.Both);
                    }
                }
            }
            catch { }
        }

        public void Dispose() { listener.Stop(); }
    }
}

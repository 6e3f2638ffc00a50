using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using priberel;
using priberel.AppCode;
using priberel.Controls;
using priberel.Helper;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Code.Templates;
using SharedLibrary.Devices;

namespace Tests.Jukebox
{
    /// <summary>
    /// A Wings Platinum player on 127.0.0.1 as the protocol expects it: frames of START, length,
    /// flag and body, STOP, with START/STOP/SPECIAL escaped. It answers alive, status, version,
    /// current timeline and the timeline list, and plays what it is told to play.
    /// </summary>
    public sealed class WingsPeer : IDisposable
    {
        readonly TcpListener listener;
        readonly Thread thread;
        readonly List<byte[]> received = new List<byte[]>();
        Socket client;
        public volatile int Status;
        public volatile int Playing = -1;
        public readonly string[] Shows = { "Intro", "Main", "Finale" };

        public WingsPeer()
        {
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            thread = new Thread(Run) { IsBackground = true };
            thread.Start();
        }

        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        /// <summary>Bodies (flag first) received with this flag.</summary>
        public List<byte[]> Received(byte flag)
        {
            lock (received)
                return received.FindAll(m => m[0] == flag);
        }

        public void Clear()
        {
            lock (received) received.Clear();
        }

        void Run()
        {
            try
            {
                client = listener.AcceptSocket();
                List<byte> frame = null;
                bool escaped = false;
                byte[] buffer = new byte[4096];
                int n;
                while ((n = client.Receive(buffer)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        byte b = buffer[i];
                        if (escaped) { frame.Add((byte)(b ^ 0x80)); escaped = false; }
                        else if (b == 255) frame = new List<byte>();
                        else if (b == 254 && frame != null) { Handle(frame.GetRange(1, frame.Count - 1).ToArray()); frame = null; }
                        else if (b == 253) escaped = true;
                        else if (frame != null) frame.Add(b);
                    }
                }
            }
            catch (Exception) { }
        }

        void Handle(byte[] m)
        {
            lock (received) received.Add(m);
            switch (m[0])
            {
                case 40: Send(40, new byte[0]); break;
                case 76: Send(76, new byte[] { (byte)Status }); break;
                case 86: Send(86, new byte[] { 0x9a, 0x01, (byte)'r', (byte)'7' }); break;
                case 89: if (Playing >= 0) Send(89, new byte[] { (byte)Playing }); break;
                case 80:
                    Send(80, new byte[0]);
                    for (int i = 0; i < Shows.Length; i++)
                    {
                        List<byte> body = new List<byte> { (byte)(i + 1) };
                        body.AddRange(BitConverter.GetBytes((uint)((i + 1) * 60000)));
                        body.AddRange(BitConverter.GetBytes((uint)0));
                        body.AddRange(Encoding.ASCII.GetBytes(Shows[i]));
                        Send(81, body.ToArray());
                    }
                    break;
                case 0x19: Playing = m[2]; Status = 1; break;
                case 60: Status = 0; break;
            }
        }

        public void Send(byte flag, byte[] body)
        {
            List<byte> data = new List<byte> { (byte)(body.Length + 2), flag, 0 };
            data.AddRange(body);
            List<byte> wire = new List<byte> { 255 };
            foreach (byte b in data)
            {
                if (b >= 253) { wire.Add(253); wire.Add((byte)(b ^ 0x80)); }
                else wire.Add(b);
            }
            wire.Add(254);
            lock (this) client.Send(wire.ToArray());
        }

        public void Dispose()
        {
            listener.Stop();
            try { if (client != null) client.Close(); } catch (Exception) { }
        }
    }

    /// <summary>
    /// A project made in the test: a start page with a label (id 50, remote index 5), the calendar, playlist editor
    /// and playback viewer pages, a Wings Platinum device (connection 0) and an internal device
    /// for the control commands (connection 1). The licences are set here, in the test's own call.
    /// </summary>
    public sealed class JukeboxRig : IDisposable
    {
        public readonly WFProject Project;
        public readonly WingsPeer Peer;
        public readonly string Dir;

        public JukeboxRig(bool jukeboxLicence = true, bool connect = false)
        {
            Dir = Path.Combine(Path.GetTempPath(), "priberel-jukebox-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Dir);
            Program.CommonAppDataPath = Dir;
            Program.License = new LicenseModelAdvanced();
            Program.LicenseJukebox = jukeboxLicence ? new LicenseModelJukebox() : null;
            if (Program.ValueProcessor == null)
                Program.ValueProcessor = new ValueProcessor();

            ProjectProperties props = new ProjectProperties();
            props.Name = "Jukebox" + Path.GetFileNameWithoutExtension(Dir);
            Size size = new Size(800, 600);
            PageProperties start = new PageProperties("Start", size, 1);
            ControlPropertiesLabel label = new ControlPropertiesLabel(200, 30, 10, 10);
            label.Id = 50;
            label.RemoteIndex = 5;
            start.Controls.Add(label);
            props.Pages.Add(start);
            props.Pages.Add(new PageCalendarProperties("Calendar", size, 2, new ControlTemplateLabel()));
            props.Pages.Add(new PagePlaylistEditorProperties("Editor", size, 3, new ControlTemplateLabel(), new ControlTemplateButton()));
            props.Pages.Add(new PagePlaybackViewerProperties("Viewer", size, 4, new ControlTemplateLabel(), new ControlTemplateButton()));

            if (connect)
                Peer = new WingsPeer();
            DeviceWingsPlatinum wings = new DeviceWingsPlatinum("Wings", null, 0);
            wings.Protocol = DeviceSocketType.TCP;
            wings.IPAddress = "127.0.0.1";
            wings.SendPort = Peer != null ? Peer.Port : 1;
            props.Devices.Add(wings);
            props.Devices.Add(new DeviceOwnDevice("Control", null, 0));
            props.WingsPlatinumConnectionIndex = 0;

            Project = new WFProject(props);
            Program.CurrentProject = Project;
            if (connect)
            {
                Project.Controllers[0].Start();
                WaitFor(() => Project.ParentWP != null && Project.ParentWP.Timelines.Count == 3);
            }
        }

        public IxvaraControl Label { get { return Project.FindObjectInProject(50, false); } }

        public string RuntimeFile(string name)
        {
            return Path.Combine(Path.Combine(Path.Combine(Dir, "Runtime Storage"), Project.Name), name);
        }

        public static void WaitFor(Func<bool> condition, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                if (DateTime.Now > end)
                    throw new TimeoutException("condition not met in " + ms + " ms");
                Thread.Sleep(50);
                System.Windows.Forms.Application.DoEvents();
            }
        }

        /// <summary>Runs one command the way a control's click does, with the label as parent.</summary>
        public void Run(byte command, params object[] parameters)
        {
            Run(new List<byte> { command }, parameters);
        }

        public void Run(List<byte> values, params object[] parameters)
        {
            IxvaraCommand cmd = new IxvaraCommand();
            cmd.Name = "Jukebox";
            cmd.ConnectionIndex = 1;
            cmd.Trigger = CommandTrigger.OnClick;
            cmd.Values = values;
            foreach (object p in parameters)
                cmd.Parameters.Add(new IxvaraCommandParameter { Value = p });
            new CommandExecutor(new List<IxvaraCommand> { cmd }, Label, new List<CommandTrigger> { CommandTrigger.OnClick }).Start(false);
        }

        /// <summary>
        /// Clicks the button with this text in the next message box that opens on this thread
        /// (the box runs its own modal loop, in which the timer ticks).
        /// </summary>
        public static void AnswerNextMessageBox(string button)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            DateTime end = DateTime.Now.AddSeconds(5);
            timer.Tick += delegate
            {
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
                {
                    foreach (System.Windows.Forms.Control c in form.Controls)
                    {
                        if (c is System.Windows.Forms.Button && c.Text.Replace("&", "") == button)
                        {
                            timer.Dispose();
                            ((System.Windows.Forms.Button)c).PerformClick();
                            return;
                        }
                    }
                }
                if (DateTime.Now > end)
                    timer.Dispose();
            };
            timer.Start();
        }

        public static object Call(object target, string name, params object[] args)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (m != null)
                    return m.Invoke(target, args);
            }
            throw new MissingMethodException(target.GetType().Name, name);
        }

        public static T Field<T>(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (f != null)
                    return (T)f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public void Dispose()
        {
            try { Project.Dispose(); } catch (Exception) { }
            Project.Screen.Dispose();
            if (Peer != null)
                Peer.Dispose();
            Program.CurrentProject = null;
            Program.CurrentScreen = null;
            Program.License = null;
            Program.LicenseJukebox = null;
            try { Directory.Delete(Dir, true); } catch (Exception) { }
        }
    }
}

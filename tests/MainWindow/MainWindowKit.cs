using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using priberel;
using priberel.Helper;
using SharedLibrary.Code.Properties;
using SharedLibrary.Network;
using Xunit;

namespace Tests.MainWindow
{
    [CollectionDefinition("MainWindow", DisableParallelization = true)]
    public class MainWindowCollection { }

    /// <summary>
    /// Shared set-up: Program's folders point at a temporary folder, settings are never written
    /// to disk (each save is counted and cancelled), waits are bounded; Cleanup puts back the
    /// settings and Program fields the tests change.
    /// </summary>
    static class Kit
    {
        public static int SettingsSaves;
        static bool hooked;
        static bool active;

        static readonly string[] SettingNames = { "PathProjects", "StartupProject", "AdminPassword", "AdminPasswordEntered",
            "ScreenFullscreen", "UseDongle", "EventLoggerActive", "ServerIP", "ServerPort", "DeviceName", "DeviceID",
            "MulticastEnabled", "UnlockKey", "UnlockKeyJukebox", "DSSyncTime", "DSAutoDeleteInDays" };
        static readonly string[] ProgramFields = { "CommonAppDataPath", "PATH", "PathProjects", "PathUpdates", "WirelessAdapterCount",
            "License", "LicenseJukebox", "LicenseInfo", "InDebugMode", "LocalIPAddress", "LocalMACAddress" };
        static readonly Dictionary<string, object> saved = new Dictionary<string, object>();

        public static string Init()
        {
            saved.Clear();
            foreach (string name in SettingNames)
                saved["S:" + name] = Program.MySettings[name];
            foreach (string name in ProgramFields)
                saved["P:" + name] = typeof(Program).GetField(name).GetValue(null);

            string root = Path.Combine(Path.GetTempPath(), "priberel-mw-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(root, "Projects"));
            Program.CommonAppDataPath = Program.PATH = root;
            Program.MySettings.PathProjects = Program.PathProjects = Path.Combine(root, "Projects");
            Program.PathUpdates = Path.Combine(root, "Updates");
            Program.MySettings.StartupProject = "";
            Program.MySettings.AdminPassword = "";
            Program.MySettings.AdminPasswordEntered = false;
            Program.MySettings.ScreenFullscreen = false;
            Program.MySettings.UseDongle = false;
            Program.MySettings.EventLoggerActive = false;
            Program.WirelessAdapterCount = -1;
            Program.License = Program.LicenseJukebox = null;
            Program.InDebugMode = false;
            Program.PropertiesView = null;
            Program.ConnectionView = null;
            Program.InformationView = null;
            DialogFailure = null;
            if (Program.ValueProcessor == null)
                Program.ValueProcessor = new ValueProcessor();
            if (!hooked)
            {
                hooked = true;
                Program.MySettings.SettingsSaving += delegate(object s, System.ComponentModel.CancelEventArgs e)
                {
                    if (!active)
                        return;
                    Interlocked.Increment(ref SettingsSaves);
                    e.Cancel = true;
                };
            }
            active = true;
            return root;
        }

        public static void Cleanup(string root)
        {
            active = false;
            foreach (string name in SettingNames)
                Program.MySettings[name] = saved["S:" + name];
            foreach (string name in ProgramFields)
                typeof(Program).GetField(name).SetValue(null, saved["P:" + name]);
            try { Directory.Delete(root, true); } catch { }
        }

        /// <summary>Writes PathProjects\name\name.ixvara with one page and returns its path.</summary>
        public static string WriteProject(string name, Action<ProjectProperties> fill = null)
        {
            ProjectProperties project = new ProjectProperties();
            project.Name = name;
            project.Resolution = new Size(400, 300);
            project.Pages.Add(new PageProperties("Start", new Size(400, 300), 1));
            if (fill != null)
                fill(project);
            string folder = Path.Combine(Program.PathProjects, name);
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, name + ".ixvara");
            Assert.True(project.Serialize(file));
            return file;
        }

        /// <summary>Waits up to ms for the condition, pumping this thread's messages meanwhile.</summary>
        public static bool WaitFor(Func<bool> condition, int ms = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                if (condition())
                    return true;
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>Runs the body on an STA thread (as the program's UI thread) and rethrows its failure.</summary>
        public static void OnSta(Action body)
        {
            Exception failure = null;
            Thread ui = new Thread(() =>
            {
                try { body(); }
                catch (Exception ex) { failure = ex; }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(ui.Join(45000), "UI thread did not end");
            if (failure != null)
                throw new Exception("UI thread failed", failure);
        }

        /// <summary>The running project screen ended, then all project state cleared.</summary>
        public static void EndProject()
        {
            if (priberel.AppCode.ProjectExecutor.IsRunning)
            {
                priberel.AppCode.ProjectExecutor.Close();
                WaitFor(() => !priberel.AppCode.ProjectExecutor.IsRunning, 10000);
            }
        }

        public static Exception DialogFailure;

        /// <summary>
        /// Answers the next window that matches (a modal dialog or message box): a timer on this
        /// thread looks for it while the dialog's own message loop runs.
        /// </summary>
        public static void WhenShown(Func<Form, bool> match, Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            DateTime end = DateTime.Now.AddSeconds(10);
            timer.Tick += delegate
            {
                List<Form> open = new List<Form>();
                foreach (Form f in Application.OpenForms)
                    open.Add(f);
                foreach (Form f in open)
                {
                    if (f.Visible && match(f))
                    {
                        timer.Stop();
                        timer.Dispose();
                        try { answer(f); }
                        catch (Exception ex) { DialogFailure = ex; }
                        return;
                    }
                }
                if (DateTime.Now > end)
                    timer.Stop();
            };
            timer.Start();
        }

        public static bool IsMessageBox(Form f)
        {
            return f.GetType().Name == "MessageBoxForm";
        }

        /// <summary>Presses the message box button with the given text (Yes, No, OK).</summary>
        public static void Press(Form messageBox, string text)
        {
            Button button = Find<Button>(messageBox, b => b.Text.Replace("&", "") == text);
            Assert.NotNull(button);
            Click(button);
        }

        /// <summary>Clicks the control as a user would (its Click handlers run; also when it is not on screen).</summary>
        public static void Click(Control control)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(owner);
        }

        public static void Call(object owner, string method, params object[] args)
        {
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        public static T FindForm<T>() where T : Form
        {
            foreach (Form f in Application.OpenForms)
                if (f is T)
                    return (T)f;
            return null;
        }

        public static T Find<T>(Control parent, Func<T, bool> match = null) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T t = c as T;
                if (t != null && (match == null || match(t)))
                    return t;
                T inner = Find<T>(c, match);
                if (inner != null)
                    return inner;
            }
            return null;
        }
    }

    /// <summary>
    /// The management server as the test plays it: one connection on 127.0.0.1, whatever the
    /// panel sends is kept as text.
    /// </summary>
    sealed class FakeManager : IDisposable
    {
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        Socket peer;
        readonly StringBuilder received = new StringBuilder();
        Thread reader;

        public FakeManager()
        {
            listener.Start();
        }

        public int Port
        {
            get { return ((IPEndPoint)listener.LocalEndpoint).Port; }
        }

        public void Accept()
        {
            IAsyncResult ar = listener.BeginAcceptSocket(null, null);
            Assert.True(ar.AsyncWaitHandle.WaitOne(10000), "panel did not connect");
            peer = listener.EndAcceptSocket(ar);
            reader = new Thread(Read);
            reader.IsBackground = true;
            reader.Start();
        }

        void Read()
        {
            byte[] buffer = new byte[65536];
            try
            {
                int n;
                while ((n = peer.Receive(buffer)) > 0)
                    lock (received)
                        received.Append(Encoding.UTF8.GetString(buffer, 0, n));
            }
            catch { }
        }

        public List<NetworkMessage> Messages()
        {
            string text;
            lock (received)
                text = received.ToString();
            List<NetworkMessage> result = new List<NetworkMessage>();
            int start = text.IndexOf(NetworkMessage.Start);
            while (start > -1)
            {
                int end = text.IndexOf(NetworkMessage.End, start);
                if (end < 0)
                    break;
                result.Add(new NetworkMessage(text.Substring(start, end + NetworkMessage.End.Length - start)));
                start = text.IndexOf(NetworkMessage.Start, end);
            }
            return result;
        }

        public NetworkMessage WaitFor(Func<NetworkMessage, bool> match, int ms = 10000)
        {
            NetworkMessage found = null;
            Kit.WaitFor(() => (found = Messages().Find(m => match(m))) != null, ms);
            Assert.True(found != null, "panel did not send the expected message");
            return found;
        }

        public int Count(NetworkMessageFlag type)
        {
            return Messages().FindAll(m => m.Type == type).Count;
        }

        public void Send(string text)
        {
            Send(Encoding.UTF8.GetBytes(text));
        }

        public void Send(NetworkMessageFlag type, params string[] body)
        {
            Send(new NetworkMessage(new List<string>(body), type).GetBytes());
        }

        public void Send(byte[] bytes)
        {
            peer.Send(bytes);
        }

        public void Dispose()
        {
            try { if (peer != null) peer.Close(); } catch { }
            listener.Stop();
        }
    }
}

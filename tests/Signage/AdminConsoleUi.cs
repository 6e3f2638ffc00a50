using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using priberel.DigitalSignage.Database;
using priberel.Helper;
using priberel.DigitalSignage.Forms;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.Signage
{
    /// <summary>
    /// The admin console as the program opens it: a project on screen whose own device runs the
    /// signage-admin command (255, 15), which opens DSAdmin on the screen; then an operator logs in.
    /// </summary>
    sealed class AdminConsoleUi : IDisposable
    {
        public readonly DSBackend Db;
        public readonly string Share;
        public WFProject Project;
        public DSAdmin Admin;

        public AdminConsoleUi()
        {
            Db = SignageServers.FreshDatabase();
            Share = SignageServers.UseStorage(Db, TransferMode.SharedFolder);
            // The schedule shows the whole week of today.
            Program.MySettings.DSDaysInView = 7;
        }

        /// <summary>Runs the signage-admin command of the project's own device and waits for the console.</summary>
        public DSAdmin Open(bool adminOnly)
        {
            if (Program.ValueProcessor == null)
                Program.ValueProcessor = new ValueProcessor();
            ProjectProperties props = new ProjectProperties();
            props.Name = "Console";
            PageProperties start = new PageProperties("Start", new Size(320, 240), 1);
            ControlPropertiesButton button = new ControlPropertiesButton(80, 30, 10, 10);
            button.Id = 1;
            start.Controls.Add(button);
            props.Pages.Add(start);
            props.Devices.Add(new DeviceOwnDevice("Own", null, 0));
            Project = new WFProject(props);
            Program.CurrentProject = Project;
            Program.CurrentScreen = Project.Screen;
            Assert.NotEqual(IntPtr.Zero, Project.Screen.Handle);

            IxvaraCommand command = new IxvaraCommand();
            command.Name = "SignageAdmin";
            command.ConnectionIndex = 0;
            command.Trigger = CommandTrigger.OnClick;
            command.Values = new List<byte> { 255, 15 };
            command.Parameters.Add(new IxvaraCommandParameter { Value = adminOnly });
            new CommandExecutor(new List<IxvaraCommand> { command }, Project.FindObjectInProject(1, false), new List<CommandTrigger> { CommandTrigger.OnClick }).Start(false);
            WaitFor(() => Project.Screen.DSAdmin != null && Project.Screen.DSAdmin.Visible, "the console");
            Admin = Project.Screen.DSAdmin;
            return Admin;
        }

        /// <summary>Opens the console and logs this operator in through the log-in panel.</summary>
        public DSAdmin LogIn(string user, string password, bool adminOnly = false)
        {
            if (Admin == null)
                Open(adminOnly);
            ((TextBox)SignageServers.Get(Admin, "textUser")).Text = user;
            ((TextBox)SignageServers.Get(Admin, "textPassword")).Text = password;
            ((Button)SignageServers.Get(Admin, "btnLogin")).PerformClick();
            Pump();
            return Admin;
        }

        /// <summary>The tab control on the page with this title; fails with the error log when it is missing.</summary>
        public T Tab<T>(string title) where T : Control
        {
            TabControl tabs = (TabControl)SignageServers.Get(Admin, "tabControl");
            foreach (TabPage page in tabs.TabPages)
            {
                if (page.Text == title)
                {
                    tabs.SelectedTab = page;
                    Pump();
                    Assert.True(page.Controls.Count == 1 && page.Controls[0] is T, title + " tab not built: " + ErrorLog);
                    return (T)page.Controls[0];
                }
            }
            Assert.Fail("no tab " + title + ": " + ErrorLog);
            return null;
        }

        public static T Field<T>(object target, string name)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                System.Reflection.FieldInfo f = t.GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null)
                    return (T)f.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }

        public string ErrorLog
        {
            get
            {
                string log = Path.Combine(Program.CommonAppDataPath, "errorlog.txt");
                return File.Exists(log) ? File.ReadAllText(log) : "";
            }
        }

        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        public static void WaitFor(Func<bool> condition, string what, int ms = 8000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting for " + what);
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Answers the modal dialogs that open from now on, one after another: each step gets the
        /// dialog and returns true when it has answered it. Every dialog answered is listed in
        /// Seen (its title, or its type name when it has none, and a message box's text). After
        /// the time given, any dialog still open is closed, so a test never hangs on one.
        /// </summary>
        public static List<string> Answer(int ms, params Func<Form, bool>[] steps)
        {
            List<string> seen = new List<string>();
            Queue<Func<Form, bool>> queue = new Queue<Func<Form, bool>>(steps);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            timer.Tick += delegate
            {
                if (queue.Count == 0)
                {
                    timer.Dispose();
                    return;
                }
                // The dialog on top: the last modal one open.
                Form top = null;
                foreach (Form open in Application.OpenForms)
                {
                    if (open.Modal && open.Visible)
                        top = open;
                }
                foreach (Form form in top != null ? new[] { top } : new Form[0])
                {
                    if (DateTime.Now > end)
                    {
                        form.Close();
                        return;
                    }
                    System.Reflection.FieldInfo text = form.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    string what = (form.Text.Length > 0 ? form.Text : form.GetType().Name) + (text != null ? ": " + text.GetValue(form) : "");
                    if (queue.Peek()(form))
                    {
                        seen.Add(what);
                        queue.Dequeue();
                    }
                    return;
                }
                if (DateTime.Now > end)
                    timer.Dispose();
            };
            timer.Start();
            return seen;
        }

        /// <summary>A step that clicks the button with this text.</summary>
        public static Func<Form, bool> Click(string button)
        {
            return delegate(Form form)
            {
                Button found = FindButton(form.Controls, button);
                if (found == null)
                    return false;
                found.PerformClick();
                return true;
            };
        }

        static Button FindButton(Control.ControlCollection controls, string text)
        {
            foreach (Control c in controls)
            {
                if (c is Button && c.Text.Replace("&", "") == text)
                    return (Button)c;
                Button inner = FindButton(c.Controls, text);
                if (inner != null)
                    return inner;
            }
            return null;
        }

        public void Dispose()
        {
            if (Admin != null && !Admin.IsDisposed)
                Admin.Dispose();
            if (Project != null)
                Project.Screen.Dispose();
            Program.CurrentProject = null;
            Program.CurrentScreen = null;
        }
    }
}

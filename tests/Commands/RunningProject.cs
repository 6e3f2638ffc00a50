using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using priberel.Controls;
using priberel.Helper;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;
using Xunit;

namespace Tests.Commands
{
    /// <summary>
    /// A project built here and run as the program runs it: a WFProject whose screen runs its
    /// message loop on its own STA thread, with Program.CurrentProject and CurrentScreen set.
    /// Devices: 0 own device, 1 logic, 2 e-mail, 3 RSS feed, 4 TCP device (test listeners on
    /// 127.0.0.1 are given to the constructor by the test class).
    /// </summary>
    public sealed class RunningProject : IDisposable
    {
        public const int Own = 0, Logic = 1, Mail = 2, Rss = 3, Tcp = 4;
        public const int ButtonId = 1, FieldId = 2, FaderId = 3, IndicatorId = 4, LabelId = 5, MediaId = 6, BrowserId = 7, OtherPageFieldId = 8, SwitchId = 9;

        public readonly string DataPath = Path.Combine(Path.GetTempPath(), "priberel-commands-" + Path.GetRandomFileName());
        public readonly ProjectProperties Props;
        public WFProject Project;
        private readonly Thread ui;

        public RunningProject(int smtpPort, string rssUrl, int tcpPort)
        {
            Directory.CreateDirectory(DataPath);
            Program.CommonAppDataPath = DataPath;
            Program.PathProjects = DataPath;
            Program.ValueProcessor = new ValueProcessor();
            Program.MySettings.EventLoggerActive = false;

            Props = new ProjectProperties();
            Props.Name = "Commands";
            Props.Resolution = new Size(640, 480);
            PageProperties start = new PageProperties("Start", Props.Resolution, 10);
            start.Controls.Add(Control(new ControlPropertiesButton(80, 30, 10, 10), ButtonId, "Button"));
            start.Controls.Add(Control(new ControlPropertiesTextfield(200, 30, 10, 50), FieldId, "Field"));
            ControlPropertiesFader fader = new ControlPropertiesFader(30, 150, 300, 10);
            fader.MinValue = 0;
            fader.MaxValue = 100;
            start.Controls.Add(Control(fader, FaderId, "Fader"));
            start.Controls.Add(Control(new ControlPropertiesIndicator(30, 30, 350, 10), IndicatorId, "Lamp"));
            start.Controls.Add(Control(new ControlPropertiesLabel(100, 30, 10, 90), LabelId, "Label"));
            start.Controls.Add(Control(new ControlPropertiesMedia(160, 120, 10, 130), MediaId, "Media"));
            start.Controls.Add(Control(new ControlPropertiesWebbrowser(160, 120, 200, 130), BrowserId, "Browser"));
            start.Controls.Add(Control(new ControlPropertiesButton(80, 30, 400, 10), SwitchId, "Switch"));
            Props.Pages.Add(start);
            PageProperties second = new PageProperties("Second", Props.Resolution, 20);
            second.Controls.Add(Control(new ControlPropertiesTextfield(200, 30, 10, 10), OtherPageFieldId, "Other"));
            Props.Pages.Add(second);

            Props.Devices.Add(new DeviceOwnDevice("Own", null, 0));
            Props.Devices.Add(new DeviceLogic("Logic", null, 0));
            DeviceEMail mail = new DeviceEMail("Mail", null, 0);
            mail.Host = "127.0.0.1";
            mail.Port = "" + smtpPort;
            mail.From = "panel@example.org";
            Props.Devices.Add(mail);
            DeviceRSSFeed rss = new DeviceRSSFeed("News", null, 0);
            rss.WebAddress = rssUrl;
            // switched on only by the feed test, so "all" connection commands leave it alone
            rss.IsActive = false;
            Props.Devices.Add(rss);
            DeviceUserDevice tcp = new DeviceUserDevice("Amp", null, 0);
            tcp.Protocol = DeviceSocketType.TCP;
            tcp.IPAddress = "127.0.0.1";
            tcp.SendPort = tcpPort;
            tcp.ReconnectInterval = 0;
            Props.Devices.Add(tcp);

            foreach (string name in new[] { "Temp", "Result", "Count", "Text", "Flag" })
            {
                SystemVariable variable = new SystemVariable();
                variable.Name = name;
                variable.Value = "0";
                Props.SystemVariables.Add(variable);
            }

            IxvaraTimer timer = new IxvaraTimer();
            timer.Name = "Tick";
            timer.Interval = 100;
            IxvaraCommand count = Code(Own, new byte[] { 203, 0 }, "Count", 1, true);
            count.Trigger = CommandTrigger.OnTimer;
            timer.Commands.Add(count);
            Props.Timers.Add(timer);

            ManualResetEvent ready = new ManualResetEvent(false);
            Exception failure = null;
            ui = new Thread(delegate()
            {
                try
                {
                    Project = new WFProject(Props);
                    Program.CurrentProject = Project;
                    Program.CurrentScreen = Project.Screen;
                    Project.Screen.Show();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
                ready.Set();
                if (failure == null)
                    Application.Run(Project.Screen);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(ready.WaitOne(20000), "screen did not start");
            if (failure != null)
                throw failure;
        }

        private static ControlProperties Control(ControlProperties control, int id, string name)
        {
            control.Id = id;
            control.Name = name;
            control.Text = "";
            return control;
        }

        public IxvaraControl Find(int id)
        {
            return Project.FindObjectInProject(id, false);
        }

        public SystemVariable Variable(string name)
        {
            return Props.FindSystemVariable(name);
        }

        /// <summary>
        /// A command of the device at that index, from its catalogue when it names it, else built
        /// from its code bytes.
        /// </summary>
        public IxvaraCommand Command(int device, string name, params object[] parameterValues)
        {
            IxvaraCommand command = Props.Devices[device].CreateCommand(name);
            Assert.True(command != null, "catalogue has no " + name);
            for (int i = 0; i < parameterValues.Length; i++)
                command.Parameters[i].Value = parameterValues[i];
            command.ConnectionIndex = device;
            command.Trigger = CommandTrigger.OnClicked;
            return command;
        }

        public IxvaraCommand Code(int device, byte[] code, params object[] parameterValues)
        {
            List<IxvaraCommandParameter> parameters = new List<IxvaraCommandParameter>();
            foreach (object value in parameterValues)
                parameters.Add(new IxvaraCommandParameter(0, "P" + parameters.Count, value, ParameterType.String));
            IxvaraCommand command = new IxvaraCommand(Props.Devices[device], "Code" + code[0], code.ToList(), device, parameters, CommandType.Send);
            command.Trigger = CommandTrigger.OnClicked;
            return command;
        }

        /// <summary>
        /// Puts the commands on the button and clicks it the way the button does.
        /// </summary>
        public void Click(params IxvaraCommand[] commands)
        {
            IxvaraControl button = Find(ButtonId);
            button.Properties.Commands.Clear();
            button.Properties.Commands.AddRange(commands);
            button.ExecuteEvents(new List<CommandTrigger>() { CommandTrigger.OnClicked });
        }

        public void OnUi(MethodInvoker action)
        {
            Project.Screen.Invoke(action);
        }

        /// <summary>
        /// Runs a test body that waits on modal dialogs or sockets, failing instead of hanging.
        /// </summary>
        public static void Bounded(ThreadStart body, int timeoutMs = 30000)
        {
            Exception failure = null;
            Thread thread = new Thread(delegate()
            {
                try
                {
                    body();
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            thread.IsBackground = true;
            thread.Start();
            Assert.True(thread.Join(timeoutMs), "test body did not finish");
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        public static void WaitFor(Func<bool> condition, string what, int timeoutMs = 8000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!condition())
            {
                if (DateTime.Now > end)
                    Assert.Fail("timed out waiting for " + what);
                Thread.Sleep(20);
            }
        }

        public string ErrorLog
        {
            get
            {
                string path = Path.Combine(DataPath, "errorlog.txt");
                return File.Exists(path) ? File.ReadAllText(path) : "";
            }
        }

        public void Dispose()
        {
            Program.License = null;
            try
            {
                foreach (ConnectionController controller in Project.Controllers)
                    controller.Stop();
                Project.Screen.BeginInvoke(new MethodInvoker(Project.Screen.Close));
            }
            catch (Exception)
            {
            }
            ui.Join(5000);
            Program.CurrentProject = null;
            Program.CurrentScreen = null;
            try
            {
                Directory.Delete(DataPath, true);
            }
            catch (Exception)
            {
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using priberel;
using priberel.Controls;
using priberel.Controls.WF;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using Xunit;

namespace Tests.Commands
{
    /// <summary>
    /// Test peers on 127.0.0.1 and the running project they are wired into.
    /// </summary>
    public sealed class CommandsFixture : IDisposable
    {
        public readonly TcpListener Smtp = new TcpListener(IPAddress.Loopback, 0);
        public readonly HttpListener Http = new HttpListener();
        public readonly TcpListener Device = new TcpListener(IPAddress.Loopback, 0);
        public readonly string RssUrl;
        public readonly RunningProject Run;

        public CommandsFixture()
        {
            Smtp.Start();
            Device.Start();
            int httpPort = FreePort();
            RssUrl = "http://127.0.0.1:" + httpPort + "/feed/";
            Http.Prefixes.Add(RssUrl);
            Http.Start();
            Thread server = new Thread(ServeFeed);
            server.IsBackground = true;
            server.Start();
            Run = new RunningProject(((IPEndPoint)Smtp.LocalEndpoint).Port, RssUrl, ((IPEndPoint)Device.LocalEndpoint).Port);
        }

        /// <summary>
        /// Answers every request with the same two-item feed until the listener closes.
        /// </summary>
        private void ServeFeed()
        {
            byte[] feed = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>News</title><link>http://127.0.0.1/</link><description>d</description>"
                + "<item><title>First headline</title><description>First text</description></item>"
                + "<item><title>Second headline</title><description>Second text</description></item></channel></rss>");
            try
            {
                while (true)
                {
                    HttpListenerContext context = Http.GetContext();
                    context.Response.ContentType = "application/rss+xml";
                    context.Response.OutputStream.Write(feed, 0, feed.Length);
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        public void Dispose()
        {
            Run.Dispose();
            Smtp.Stop();
            Device.Stop();
            Http.Close();
        }
    }

    [CollectionDefinition("Running project", DisableParallelization = true)]
    public class RunningProjectCollection : ICollectionFixture<CommandsFixture>
    {
    }

    [Collection("Running project")]
    public class CommandEngineTests
    {
        private readonly CommandsFixture fixture;
        private readonly RunningProject run;

        public CommandEngineTests(CommandsFixture fixture)
        {
            this.fixture = fixture;
            this.run = fixture.Run;
        }

        [Fact]
        public void OwnDeviceCommandsChangeTheControlsAndThePage()
        {
            IxvaraControl field = run.Find(RunningProject.FieldId);
            IxvaraControl fader = run.Find(RunningProject.FaderId);
            IxvaraControl label = run.Find(RunningProject.LabelId);
            IxvaraControl lamp = run.Find(RunningProject.IndicatorId);
            run.Click(
                run.Code(RunningProject.Own, new byte[] { 151, 3 }, RunningProject.FieldId, "Hello", false),
                run.Code(RunningProject.Own, new byte[] { 151, 2 }, RunningProject.FieldId, " world", true),
                run.Code(RunningProject.Own, new byte[] { 151, 5 }, RunningProject.FaderId, 42),
                run.Code(RunningProject.Own, new byte[] { 151, 0 }, RunningProject.IndicatorId, 20, 25),
                run.Code(RunningProject.Own, new byte[] { 151, 1 }, RunningProject.IndicatorId, 120, 40),
                run.Code(RunningProject.Own, new byte[] { 202, 0 }, RunningProject.FaderId),
                run.Code(RunningProject.Own, new byte[] { 215, 0 }, RunningProject.LabelId),
                run.Code(RunningProject.Own, new byte[] { 151, 7 }, RunningProject.IndicatorId, "1"),
                run.Code(RunningProject.Own, new byte[] { 151, 4 }, RunningProject.SwitchId, true),
                run.Code(RunningProject.Own, new byte[] { 152, 0 }, 1));

            RunningProject.WaitFor(() => run.Props.ActivePageIndex == 1, "page jump " + run.ErrorLog);
            Assert.Same(run.Project.Pages[1], run.Project.CurrentPage);
            Assert.Equal("Hello world", field.Text);
            Assert.Equal(42, fader.Value);
            Assert.False(fader.Enabled);
            Assert.False(label.Visible);
            Assert.Equal(new Rectangle(20, 25, 120, 40), new Rectangle(lamp.Properties.RealLocation, lamp.Properties.RealSize));
            Assert.Equal(1, run.Props.ActivePageIndex);
            Assert.True(((IIndicator)lamp).StateIsOn);
            Assert.Equal(ObjectStatus.Down, run.Find(RunningProject.SwitchId).Properties.MouseStatus);
        }

        [Fact]
        public void OwnDeviceCommandsLoadIntoControlsRunFilesAndSaveTheScreen()
        {
            string image = Path.Combine(run.DataPath, "red.png");
            using (Bitmap bitmap = new Bitmap(8, 8))
                bitmap.Save(image, System.Drawing.Imaging.ImageFormat.Png);
            string shot = Path.Combine(run.DataPath, "shot.png");
            string script = Path.Combine(run.DataPath, "run.sh");
            string touched = Path.Combine(run.DataPath, "ran.txt");
            File.WriteAllText(script, "#!/bin/sh\necho ran > '" + touched + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x '" + script + "'").WaitForExit();

            run.Click(
                run.Code(RunningProject.Own, new byte[] { 255, 6 }, RunningProject.LabelId, "from a command"),
                run.Code(RunningProject.Own, new byte[] { 255, 5 }, RunningProject.MediaId, image),
                run.Code(RunningProject.Own, new byte[] { 255, 38 }, 0, 0, 50, 40, shot),
                run.Command(RunningProject.Own, "RunLocalFile", script, 0, ""));

            RunningProject.WaitFor(() => File.Exists(touched) && File.Exists(shot), "file run and screen saved " + run.ErrorLog);
            Assert.Equal("from a command", run.Find(RunningProject.LabelId).Text);
            using (Image saved = Image.FromFile(shot))
                Assert.Equal(new Size(50, 40), saved.Size);
            RunningProject.WaitFor(() => ((priberel.Controls.IMedia)run.Find(RunningProject.MediaId)).LastImageCreationTime == File.GetLastWriteTime(image), "image in media field " + run.ErrorLog);
        }

        [Fact]
        public void MediaFolderPlaysItsPicturesOneAfterAnotherInTheMediaField()
        {
            string folder = Path.Combine(run.DataPath, "folder");
            Directory.CreateDirectory(folder);
            foreach (Color color in new[] { Color.Blue, Color.Red })
            {
                using (Bitmap bitmap = new Bitmap(8, 8))
                {
                    using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(color);
                    bitmap.Save(Path.Combine(folder, color.Name + ".png"), System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            WFMediaNew media = (WFMediaNew)run.Find(RunningProject.MediaId);
            ((ControlPropertiesMedia)media.Properties).ImageDuration = 1000;
            string dsFiles = Program.MySettings.PathDSFiles;
            // Set as the program's start sets it; the folder's pictures lie outside it.
            Program.MySettings.PathDSFiles = run.DataPath + "\\DSFiles";
            Func<int> shown = () =>
            {
                int argb = 0;
                run.OnUi(delegate { if (media.Image != null) argb = ((Bitmap)media.Image).GetPixel(4, 4).ToArgb(); });
                return argb;
            };
            try
            {
                run.Click(run.Code(RunningProject.Own, new byte[] { 255, 31 }, RunningProject.MediaId, folder, false));
                RunningProject.WaitFor(() => shown() == Color.Blue.ToArgb(), "first picture " + run.ErrorLog);
                RunningProject.WaitFor(() => shown() == Color.Red.ToArgb(), "second picture " + run.ErrorLog);
            }
            finally
            {
                Program.MySettings.PathDSFiles = dsFiles;
            }
        }

        [Fact]
        public void SystemVariablesAreAssignedSavedLoadedAndShown()
        {
            IxvaraCommand show = run.Code(RunningProject.Own, new byte[] { 151, 3 }, RunningProject.OtherPageFieldId, "%Temp% C", false);
            show.Trigger = CommandTrigger.Executed;
            try
            {
                run.Click(
                    run.Code(RunningProject.Own, new byte[] { 203, 0 }, "Temp", "21", false),
                    run.Code(RunningProject.Own, new byte[] { 203, 0 }, "Temp", "4", true),
                    run.Code(RunningProject.Own, new byte[] { 203, 1 }, "Temp", "one", true),
                    run.Code(RunningProject.Own, new byte[] { 203, 0 }, "Text", "abc", false),
                    run.Code(RunningProject.Own, new byte[] { 203, 2 }, "all", true),
                    run.Code(RunningProject.Own, new byte[] { 203, 0 }, "Temp", "0", false),
                    run.Code(RunningProject.Own, new byte[] { 203, 0 }, "Text", "", false),
                    run.Code(RunningProject.Own, new byte[] { 203, 0 }, "Flag", "saved", false));
                RunningProject.WaitFor(() => "" + run.Variable("Flag").Value == "saved", "variable commands " + run.ErrorLog);
                // each change runs the variable's commands on a thread of its own: only the load's change is shown
                run.Variable("Temp").Commands.Add(show);
                run.Click(
                    run.Code(RunningProject.Own, new byte[] { 203, 3 }, "Temp", "one"),
                    run.Code(RunningProject.Own, new byte[] { 203, 0 }, "Flag", "loaded", false));
                RunningProject.WaitFor(() => "" + run.Variable("Flag").Value == "loaded", "load " + run.ErrorLog);
                Assert.Equal("25", "" + run.Variable("Temp").Value);
                Assert.Equal("", "" + run.Variable("Text").Value);
                RunningProject.WaitFor(() => run.Find(RunningProject.OtherPageFieldId).Text == "25 C", "field showing the variable");

                run.Click(run.Code(RunningProject.Own, new byte[] { 203, 4 }, "all"), run.Code(RunningProject.Own, new byte[] { 203, 0 }, "Flag", "all", false));
                RunningProject.WaitFor(() => "" + run.Variable("Flag").Value == "all", "load all");
                Assert.Equal("abc", "" + run.Variable("Text").Value);
            }
            finally
            {
                run.Variable("Temp").Commands.Clear();
            }
        }

        [Fact]
        public void IfClauseRunsItsCommandsOnlyWhenTrue()
        {
            IxvaraCommand ifHot = run.Command(RunningProject.Logic, "IfClause", "%Temp%", ">", "30");
            ifHot.MakroCommands.Add(Assign("Result", "hot", CommandTrigger.OnIfClauseTrue));
            IxvaraCommand ifText = run.Command(RunningProject.Logic, "IfClause", "abc", "==", "abc");
            ifText.MakroCommands.Add(Assign("Text", "same", CommandTrigger.OnIfClauseTrue));

            run.Variable("Result").Value = "none";
            run.Variable("Temp").Value = "25";
            run.Click(ifHot, ifText);
            RunningProject.WaitFor(() => "" + run.Variable("Text").Value == "same", "string comparison branch " + run.ErrorLog);
            Thread.Sleep(200);
            Assert.Equal("none", "" + run.Variable("Result").Value);

            run.Variable("Temp").Value = "31.5";
            run.Click(ifHot);
            RunningProject.WaitFor(() => "" + run.Variable("Result").Value == "hot", "numeric branch " + run.ErrorLog);
        }

        [Fact]
        public void MathWithBadInputLeavesTheOutputAndTheNextCommandsRun()
        {
            run.Variable("Temp").Value = "7";
            run.Variable("Result").Value = "old";
            List<IxvaraCommand> commands = new List<IxvaraCommand>() {
                Math("%Temp%", "*", "abc", "Result"),
                Math("%Temp%", "/", "0", "Result"),
                Math("%Temp%", "*", "1,5", "Count"),
                Math("Temp", "+", "x", "Text") };

            // as a timer runs them: without a parent control, a failing command is only logged
            new priberel.AppCode.CommandExecutor(commands, new List<CommandTrigger>() { CommandTrigger.TimerTicked }).Start(false);

            Assert.Equal("7x", "" + run.Variable("Text").Value);
            Assert.Equal("old", "" + run.Variable("Result").Value);
            Assert.Equal("10.5", ("" + run.Variable("Count").Value).Replace(',', '.'));
            Assert.Contains("not a number operation", run.ErrorLog);
        }

        [Fact]
        public void TimerTicksWhileEnabledAndStopsWhenDisabled()
        {
            IxvaraTimer timer = run.Props.Timers[0];
            run.Variable("Count").Value = 0;
            run.Click(run.Code(RunningProject.Own, new byte[] { 196, 0 }, 0));
            RunningProject.WaitFor(() => run.Variable("Count").Int >= 2, "two ticks " + run.ErrorLog);
            run.Click(run.Code(RunningProject.Own, new byte[] { 197, 0 }, 0));
            RunningProject.WaitFor(() => timer.Status == "Disabled", "timer disabled");
            Thread.Sleep(150);
            // a tick that came before the stop may still be running its commands
            priberel.AppCode.CommandExecutor tick = run.Project.timerExecutors[timer.Name];
            RunningProject.WaitFor(() => !tick.IsRunning, "last tick");
            int count = run.Variable("Count").Int;
            Thread.Sleep(300);
            Assert.Equal(count, run.Variable("Count").Int);
        }

        [Fact]
        public void ScheduledCommandsFireOnTheirDayAndMinuteOnce()
        {
            // the schedule is for this minute: a minute that turns before the check matches none
            if (DateTime.Now.Second >= 58)
                Thread.Sleep(2500);
            DateTime now = DateTime.Now;
            ScheduledOperations due = Schedule(now, (int)now.DayOfWeek, "due");
            ScheduledOperations otherDay = Schedule(now, ((int)now.DayOfWeek + 1) % 7, "other day");
            ScheduledOperations otherMinute = Schedule(now.AddMinutes(2), (int)now.DayOfWeek, "other minute");
            run.Props.ScheduledCommands.AddRange(new[] { due, otherDay, otherMinute });
            System.Reflection.MethodInfo check = typeof(priberel.AppCode.ViewerProject).GetMethod("SchedulerCheckCommands", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            try
            {
                run.Variable("Text").Value = "";
                check.Invoke(run.Project, null);
                RunningProject.WaitFor(() => "" + run.Variable("Text").Value != "", "scheduled command " + run.ErrorLog);
                Assert.True(due.Executed || DateTime.Now.Minute != now.Minute);
                run.Variable("Text").Value = "";
                check.Invoke(run.Project, null);
                Thread.Sleep(300);
                if (DateTime.Now.Minute == now.Minute)
                    Assert.Equal("", "" + run.Variable("Text").Value);
                Assert.False(otherDay.Executed || otherMinute.Executed);
            }
            finally
            {
                foreach (ScheduledOperations s in new[] { due, otherDay, otherMinute })
                    run.Props.ScheduledCommands.Remove(s);
            }
        }

        [Fact]
        public void SchedulerThreadFiresTheCommandsAtTheirTime()
        {
            DateTime now = DateTime.Now;
            // the thread looks first 10 s after its start
            ScheduledOperations early = Schedule(now.AddSeconds(10), (int)now.AddSeconds(10).DayOfWeek, "fired");
            ScheduledOperations late = Schedule(now.AddSeconds(13), (int)now.AddSeconds(13).DayOfWeek, "fired");
            run.Props.ScheduledCommands.AddRange(new[] { early, late });
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            try
            {
                run.Variable("Text").Value = "";
                run.Project.SchedulerStart();
                RunningProject.WaitFor(() => "" + run.Variable("Text").Value == "fired", "the scheduler thread " + run.ErrorLog, 16000);
            }
            finally
            {
                typeof(priberel.AppCode.ViewerProject).GetMethod("SchedulerStop", flags).Invoke(run.Project, null);
                run.Props.ScheduledCommands.Remove(early);
                run.Props.ScheduledCommands.Remove(late);
            }
        }

        [Fact]
        public void TriggersSelectTheCommandsThatRun()
        {
            IxvaraControl fader = run.Find(RunningProject.FaderId);
            IxvaraCommand onClick = Assign("Text", "clicked", CommandTrigger.OnClicked);
            IxvaraCommand onExit = Assign("Result", "exit", CommandTrigger.OnExit);
            IxvaraCommand disabled = Assign("Flag", "disabled", CommandTrigger.OnClicked);
            disabled.Enabled = false;
            IxvaraCommand at50 = Assign("Count", "50", CommandTrigger.OnValueChanged);
            at50.SpecialValueTrigger = 50;
            run.Variable("Result").Value = "none";
            run.Variable("Flag").Value = "none";
            run.Variable("Count").Value = "none";
            run.Variable("Text").Value = "";

            IxvaraCommand key = Assign("Temp", "key", CommandTrigger.OnDoubleClick);
            key.HardwareButtonCode = 100;
            run.Variable("Temp").Value = "none";
            List<IxvaraCommand> commands = new List<IxvaraCommand>() { at50, onClick, onExit, disabled, key };
            run.OnUi(delegate { fader.Value = 40; });
            new priberel.AppCode.CommandExecutor(commands, fader, new List<CommandTrigger>() { CommandTrigger.OnClicked, CommandTrigger.OnValueChanged }).Start(false);
            Assert.Equal("clicked", "" + run.Variable("Text").Value);
            Assert.Equal("none", "" + run.Variable("Result").Value);
            Assert.Equal("none", "" + run.Variable("Flag").Value);
            Assert.Equal("none", "" + run.Variable("Count").Value);

            run.OnUi(delegate { fader.Value = 50; });
            new priberel.AppCode.CommandExecutor(commands, fader, new List<CommandTrigger>() { CommandTrigger.OnExit }).Start(false);
            Assert.Equal("exit", "" + run.Variable("Result").Value);
            Assert.Equal("50", "" + run.Variable("Count").Value);
            Assert.Equal("none", "" + run.Variable("Temp").Value);

            // a hardware key runs the commands carrying its code
            run.Variable("Result").Value = "none";
            run.Project.ExecuteEvents(commands, (CommandTrigger)100);
            RunningProject.WaitFor(() => "" + run.Variable("Temp").Value == "key", "hardware key command");
            Assert.Equal("none", "" + run.Variable("Result").Value);
        }

        [Fact]
        public void WebBrowserCommandsZoomTheBrowser()
        {
            IWebbrowser browser = (IWebbrowser)run.Find(RunningProject.BrowserId);
            object hosted = browser.GetType().GetField("browser", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(browser);
            run.Click(
                run.Code(RunningProject.Own, new byte[] { 229, 0 }, RunningProject.BrowserId, 150),
                run.Code(RunningProject.Own, new byte[] { 230, 0 }, RunningProject.BrowserId, 20),
                run.Code(RunningProject.Own, new byte[] { 231, 0 }, RunningProject.BrowserId, 30),
                run.Code(RunningProject.Own, new byte[] { 203, 0 }, "Flag", "zoomed", false));
            RunningProject.WaitFor(() => "" + run.Variable("Flag").Value == "zoomed", "browser commands " + run.ErrorLog);
            Assert.Equal(140, ((priberel.Controls.WF.MyBrowser)hosted).ZoomFactor);
        }

        [Fact]
        public void AskIfSureRunsTheCommandOnlyOnYes()
        {
            RunningProject.Bounded(AskTwice);
        }

        private void AskTwice()
        {
            List<System.Windows.Forms.Form> asked = new List<System.Windows.Forms.Form>();
            foreach (System.Windows.Forms.DialogResult answer in new[] { System.Windows.Forms.DialogResult.No, System.Windows.Forms.DialogResult.Yes })
            {
                run.Variable("Flag").Value = "none";
                IxvaraCommand guarded = Assign("Flag", "done", CommandTrigger.OnClicked);
                guarded.AskIfSure = true;
                run.Click(guarded, Assign("Result", answer.ToString(), CommandTrigger.OnClicked));

                System.Windows.Forms.Form question = null;
                RunningProject.WaitFor(() => (question = FindQuestion(asked)) != null, "the question " + run.ErrorLog);
                asked.Add(question);
                // answered again until the box takes it: an answer given before its modal loop starts is reset
                RunningProject.WaitFor(delegate
                {
                    try
                    {
                        question.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate { question.DialogResult = answer; }));
                    }
                    catch (Exception)
                    {
                    }
                    Thread.Sleep(100);
                    return "" + run.Variable("Result").Value == answer.ToString();
                }, "the commands after the question");
                Assert.Equal(answer == System.Windows.Forms.DialogResult.Yes ? "done" : "none", "" + run.Variable("Flag").Value);
            }
        }

        private static System.Windows.Forms.Form FindQuestion(List<System.Windows.Forms.Form> asked)
        {
            try
            {
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
                {
                    if (form.GetType().Name == "MessageBoxForm" && form.Visible && form.IsHandleCreated && !asked.Contains(form))
                        return form;
                }
            }
            catch (InvalidOperationException)
            {
            }
            return null;
        }

        [Fact]
        public void MacroFunctionsRunFromCommandsAndAtPlaylistEnd()
        {
            MacroFunction macro = new MacroFunction();
            macro.Name = "Lights";
            macro.Commands.Add(run.Code(RunningProject.Own, new byte[] { 203, 0 }, "Count", 1, true));
            macro.Commands[0].Trigger = CommandTrigger.Executed;
            run.Props.MacroFunctions.Add(macro);
            try
            {
                run.Variable("Count").Value = 0;
                run.Click(run.Code(RunningProject.Own, new byte[] { 255, 4 }, run.Props.MacroFunctions.Count - 1));
                RunningProject.WaitFor(() => run.Variable("Count").Int == 1, "macro from a command " + run.ErrorLog);

                run.Props.PlaylistEndMacroFunctionIndex = run.Props.MacroFunctions.Count - 1;
                priberel.Jukebox.WingsPlatinumPlaylist playlist = new priberel.Jukebox.WingsPlatinumPlaylist();
                playlist.Timelines.Add(new priberel.Jukebox.WingsPlatinumTimeline());
                playlist.CurrentPlayingIndex = 1;
                playlist.Play(false);
                RunningProject.WaitFor(() => run.Variable("Count").Int == 2, "playlist-end macro " + run.ErrorLog);
            }
            finally
            {
                run.Props.PlaylistEndMacroFunctionIndex = -1;
                run.Props.MacroFunctions.Remove(macro);
            }
        }

        private IxvaraCommand Assign(string variable, string value, CommandTrigger trigger)
        {
            IxvaraCommand command = run.Code(RunningProject.Own, new byte[] { 203, 0 }, variable, value, false);
            command.Trigger = trigger;
            return command;
        }

        private IxvaraCommand Math(string input1, string op, string input2, string output)
        {
            IxvaraCommand command = run.Command(RunningProject.Logic, "PerformMathematicalOperation", input1, op, input2, output);
            command.Trigger = CommandTrigger.OnTimer;
            return command;
        }

        private ScheduledOperations Schedule(DateTime at, int weekday, string text)
        {
            ScheduledOperations schedule = new ScheduledOperations();
            schedule.Name = text;
            schedule.Hours = at.Hour;
            schedule.Minutes = at.Minute;
            schedule.Weekdays.Add("" + weekday);
            schedule.Commands.Add(Assign("Text", text, CommandTrigger.OnTimer));
            return schedule;
        }
    }
}

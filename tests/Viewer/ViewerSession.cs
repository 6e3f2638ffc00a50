using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using priberel;
using priberel.AppCode;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;

namespace Tests.Viewer
{
    /// <summary>
    /// Plays project files the way the picker does: saved into a temp projects folder, started
    /// with ProjectExecutor.Run on its own screen thread, driven through that thread.
    /// </summary>
    public static class ViewerSession
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "priberel-viewer-" + Path.GetRandomFileName());

        static ViewerSession()
        {
            Directory.CreateDirectory(Path.Combine(Root, "projects"));
            Program.PathProjects = Path.Combine(Root, "projects");
            Program.CommonAppDataPath = Root;
            Program.ValueProcessor = new priberel.Helper.ValueProcessor();
            Program.MySettings.ScreenFullscreen = false;
            Program.MySettings.HideTaskbar = false;
            Program.MySettings.HideCursor = false;
            Program.MySettings.AllowKeyboardInput = true;
        }

        public static string Save(ProjectProperties project)
        {
            string folder = Path.Combine(Program.PathProjects, project.Name);
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, project.Name + ".ixvara");
            if (!project.Serialize(path))
            {
                throw new IOException("not saved: " + path);
            }
            return path;
        }

        /// <summary>
        /// Starts the saved project and waits until its screen is shown.
        /// </summary>
        public static WFProject Start(ProjectProperties project)
        {
            string path = Save(project);
            ProjectExecutor.ProjectPath = path;
            ProjectExecutor.Run();
            WaitUntil(() => Program.CurrentScreen != null && Program.CurrentScreen.IsHandleCreated && Program.CurrentScreen.Visible
                && Program.CurrentProject != null && Program.CurrentProject.Name == project.Name);
            return (WFProject)Program.CurrentProject;
        }

        public static void Stop()
        {
            ProjectExecutor.Close();
            WaitUntil(() => !ProjectExecutor.IsRunning);
        }

        public static T OnScreen<T>(Func<T> work)
        {
            return (T)Program.CurrentScreen.Invoke(work);
        }

        public static void OnScreen(Action work)
        {
            Program.CurrentScreen.Invoke(work);
        }

        public static void WaitUntil(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException("condition not met in " + milliseconds + " ms");
                }
                Thread.Sleep(20);
            }
        }

        public static ProjectProperties NewProject(string name, params PageProperties[] pages)
        {
            ProjectProperties project = new ProjectProperties();
            project.Name = name;
            project.Resolution = new Size(640, 480);
            project.Devices.Add(new DeviceOwnDevice("Own", null, 0));
            project.Pages.AddRange(pages);
            return project;
        }

        public static PageProperties Page(string name, params ControlProperties[] controls)
        {
            PageProperties page = new PageProperties(name, new Size(640, 480), 10);
            page.Controls.AddRange(controls);
            return page;
        }

        /// <summary>
        /// An own-device command as the designer stores it: code bytes, parameters, trigger.
        /// </summary>
        public static IxvaraCommand Command(CommandTrigger trigger, byte[] values, params object[] parameters)
        {
            List<IxvaraCommandParameter> list = new List<IxvaraCommandParameter>();
            foreach (object value in parameters)
            {
                list.Add(new IxvaraCommandParameter(0, "P" + list.Count, value, ParameterType.String));
            }
            IxvaraCommand command = new IxvaraCommand(null, "Cmd", new List<byte>(values), 0, list, CommandType.Send);
            command.Trigger = trigger;
            return command;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Xunit;

namespace Tests.Startup
{
    public class ProgramExitTest
    {
        /// <summary>
        /// The program runs as a user starts it (README), with its own empty home; its main window
        /// gets the close request a window manager sends for the close box.
        /// </summary>
        [Fact]
        public void SessionLinesAreInTheEventLogAfterTheMainWindowCloses()
        {
            string home = Path.Combine(Path.GetTempPath(), "priberel-exit-" + Path.GetRandomFileName());
            Directory.CreateDirectory(home);
            // The data folders the program tries, in its order: the common one, else the user's own.
            List<string> logs = new List<string>();
            foreach (string root in new string[] { Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Path.Combine(home, ".local", "share") })
                for (int i = 1; i <= 10; i++)
                    logs.Add(Path.Combine(root, "AV Daldetor", "PribeRel", "events" + i + ".log"));
            Dictionary<string, long> before = new Dictionary<string, long>();
            foreach (string log in logs)
                before[log] = File.Exists(log) ? new FileInfo(log).Length : 0;

            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "priberel.exe") + "\"");
            start.UseShellExecute = false;
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
            start.EnvironmentVariables.Remove("XDG_DATA_HOME");
            IntPtr display = XOpenDisplay(null);
            Assert.NotEqual(IntPtr.Zero, display);
            List<IntPtr> open = Windows(display, "PribeRel");
            using (Process program = Process.Start(start))
            {
                try
                {
                    Assert.True(CloseNewWindow(display, "PribeRel", open, 60000), "main window not found");
                    Assert.True(program.WaitForExit(30000), "program did not end");
                }
                finally
                {
                    XCloseDisplay(display);
                    if (!program.HasExited)
                        program.Kill();
                }
            }

            string written = "";
            foreach (string log in logs)
            {
                if (File.Exists(log) && new FileInfo(log).Length > before[log])
                    using (FileStream stream = File.OpenRead(log))
                    {
                        stream.Position = before[log];
                        written += new StreamReader(stream).ReadToEnd();
                    }
            }
            try { Directory.Delete(home, true); } catch { }
            Assert.Contains("SYSTEM;Program started", written);
        }

        [StructLayout(LayoutKind.Sequential, Size = 192)]
        struct XClientMessageEvent
        {
            public int type;
            public IntPtr serial;
            public int send_event;
            public IntPtr display;
            public IntPtr window;
            public IntPtr message_type;
            public int format;
            public IntPtr data0;
            public IntPtr data1;
        }

        [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")] static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
        [DllImport("libX11.so.6")] static extern int XFree(IntPtr data);
        [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XClientMessageEvent e);
        [DllImport("libX11.so.6")] static extern int XFlush(IntPtr display);

        /// <summary>The top-level windows of the title on this display.</summary>
        static List<IntPtr> Windows(IntPtr display, string title)
        {
            List<IntPtr> found = new List<IntPtr>();
            IntPtr root, parent, children, name;
            int count;
            XQueryTree(display, XDefaultRootWindow(display), out root, out parent, out children, out count);
            for (int i = 0; i < count; i++)
            {
                IntPtr window = Marshal.ReadIntPtr(children, i * IntPtr.Size);
                if (XFetchName(display, window, out name) == 0)
                    continue;
                if (Marshal.PtrToStringAnsi(name) == title)
                    found.Add(window);
                XFree(name);
            }
            if (children != IntPtr.Zero)
                XFree(children);
            return found;
        }

        /// <summary>Waits for a window of the title that was not open before and sends it WM_DELETE_WINDOW.</summary>
        static bool CloseNewWindow(IntPtr display, string title, List<IntPtr> before, int ms)
        {
            for (DateTime end = DateTime.Now.AddMilliseconds(ms); DateTime.Now < end; Thread.Sleep(250))
            {
                foreach (IntPtr window in Windows(display, title))
                {
                    if (before.Contains(window))
                        continue;
                    XClientMessageEvent close = new XClientMessageEvent();
                    close.type = 33; // ClientMessage
                    close.window = window;
                    close.message_type = XInternAtom(display, "WM_PROTOCOLS", false);
                    close.format = 32;
                    close.data0 = XInternAtom(display, "WM_DELETE_WINDOW", false);
                    XSendEvent(display, window, false, IntPtr.Zero, ref close);
                    XFlush(display);
                    return true;
                }
            }
            return false;
        }
    }
}

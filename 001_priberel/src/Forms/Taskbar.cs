using System;
using priberel.Helper;

namespace priberel.Forms
{
    /// <summary>
    /// Hides and shows the Windows taskbar and its start button, so a full-screen project covers
    /// the whole screen. Where there is no Windows taskbar this is only logged.
    /// </summary>
    public static class Taskbar
    {
        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;

        public static void Hide()
        {
            SetTaskbarVisible(false);
        }

        public static void Show()
        {
            SetTaskbarVisible(true);
        }

        private static void SetTaskbarVisible(bool visible)
        {
            try
            {
                int taskbar = MyPInvoke.FindWindow("Shell_TrayWnd", "");
                int startButton = MyPInvoke.FindWindow("Button", null);
                if (taskbar != 0)
                {
                    MyPInvoke.ShowWindow(taskbar, visible ? SW_SHOW : SW_HIDE);
                }
                if (startButton != 0)
                {
                    MyPInvoke.ShowWindow(startButton, visible ? SW_SHOW : SW_HIDE);
                }
            }
            catch (DllNotFoundException ex)
            {
                Program.WriteLog("Taskbar: " + ex.Message);
            }
            catch (EntryPointNotFoundException ex)
            {
                Program.WriteLog("Taskbar: " + ex.Message);
            }
        }
    }
}

/*
 * Wraps a few user32 calls and uses them to switch the desktop work area between the full primary
 * screen and a saved size. Fullscreen keeps the earlier work area and a 0/1 status flag in a
 * registry key under the current user, so both last beyond the process. Enabling saves the area
 * only when the flag is 0, and disabling restores it only when the flag is 1.
 */
using System;
using System.Runtime.InteropServices;

namespace priberel.Helper
{
    public class MyPInvoke
    {
		/// <summary>
		/// Opened, or created if missing, once when the class is first used.
		/// </summary>
		private static Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\AV Daldetor\\PribeRel"); 
		
		public const int SPI_SETWORKAREA = 47;
        public const int SPI_GETWORKAREA = 48;
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        public static MyPInvoke.RECT rectDesktopNew;
        public static MyPInvoke.RECT rectDesktop;

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string strclassName, string strWindowName);

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo")]
        public static extern bool SystemParametersInfo(int uiAction, int uiParam, ref MyPInvoke.RECT pvParam, int fWinIni);

        [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
        public static extern IntPtr GetWindowRect(IntPtr hWnd, //Window handle
                                                  ref RECT rect); //Rectangle structure

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern bool ShowWindow(int hwnd, int nCmdShow);

        //SetRect
        [DllImport("user32.dll", EntryPoint = "SetRect")]
        public static extern bool SetRect(ref RECT lprc, int xLeft, int yTop, int xRight, int yBottom);

		[DllImport("user32.dll", EntryPoint = "EnableWindow")]
		public static extern bool EnableWindow (int hwnd, bool enabled);
		
        // Full screen without taskbar (hide/show)
        public static void Fullscreen(bool enabled)
        {
			int hwnd = MyPInvoke.FindWindow("Shell_TrayWnd", "");

			// 0 means the normal area is active; 1 means the full-screen area is applied and the
			// earlier one is stored.
			int status = (int)MyPInvoke.regkey.GetValue("WindowsWorkingAreaStatus", 0);

            // Disabling while the flag is 0 matches no branch and changes nothing.
            if (enabled && (status == 0))
            {
                //Remember old area
                MyPInvoke.SystemParametersInfo(MyPInvoke.SPI_GETWORKAREA, 0, ref MyPInvoke.rectDesktop, 0);
				// Stored as top,right,bottom,left; for example a 1920 by 1040 area at the origin
				// is saved as 0,1920,1040,0.
				regkey.SetValue("WindowsWorkingArea", rectDesktop.top + "," + rectDesktop.right + "," + rectDesktop.bottom + "," + rectDesktop.left);

                //Set new work area
                MyPInvoke.SetRect(
                            ref MyPInvoke.rectDesktopNew,
                            0,
                            0,
                            System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width,
                            System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height
                            );
                MyPInvoke.SystemParametersInfo(MyPInvoke.SPI_SETWORKAREA, 0, ref MyPInvoke.rectDesktopNew, 0);

				regkey.SetValue("WindowsWorkingAreaStatus", 1);
            }
            else if (enabled)
            {
                // Already full screen: the area is applied again without overwriting the stored
                // original, so a later restore still returns to the first saved area.
                MyPInvoke.SetRect(
                           ref MyPInvoke.rectDesktopNew,
                           0,
                           0,
                           System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width,
                           System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height
                           );
                MyPInvoke.SystemParametersInfo(MyPInvoke.SPI_SETWORKAREA, 0, ref MyPInvoke.rectDesktopNew, 0);
            }
            else if (!enabled && (status == 1))
            {
                //Restore old work area
				string[] parts = ((string)(regkey.GetValue("WindowsWorkingArea", System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height + ",0," + System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height + ",0"))).Split(new char[] { ',' });
                try
                {
                    // SetRect takes left, top, right, bottom, so the parts are read at indices 3,
                    // 0, 1, 2. Traced: 0,1920,1040,0 gives left 0, top 0, right 1920, bottom 1040.
                    // If parsing fails, rectDesktop keeps its current value and that value is
                    // applied.
                    SetRect(ref rectDesktop, int.Parse(parts[3]), int.Parse(parts[0]), int.Parse(parts[1]), int.Parse(parts[2]));
                }
                catch (Exception)
                {
                }
                MyPInvoke.SystemParametersInfo(MyPInvoke.SPI_SETWORKAREA, 0, ref MyPInvoke.rectDesktop, 0);

				//Remember the new state
				regkey.SetValue("WindowsWorkingAreaStatus", 0);
			}
        }
    }
}

/*
 * Wraps operating-system actions: setting the clock through the Win32 SetSystemTime call, issuing
 * the WMI Win32Shutdown method with caller-chosen flags, capturing the whole virtual desktop as a
 * bitmap, and requesting suspend or hibernate. Each method is static and stands alone, with no
 * shared state. SetNewSystemTime catches and logs its own failures, while Shutdown reports a
 * nonzero WMI return code as an exception.
 */
using System;
using System.Runtime.InteropServices;
using System.Management;
using System.Windows.Forms;
using System.Drawing;

namespace priberel.Helper
{
	public class ComputerOperations
	{

        /// <summary>
        /// The sequential layout of eight 16-bit fields must match the native SYSTEMTIME order,
        /// including wDayOfWeek sitting between month and day, or the kernel call reads the wrong
        /// values.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEMTIME
        {
            public short wYear;
            public short wMonth;
            public short wDayOfWeek;
            public short wDay;
            public short wHour;
            public short wMinute;
            public short wSecond;
            public short wMilliseconds;
        }

        [DllImport("kernel32.dll")]
        static extern bool SetSystemTime(ref SYSTEMTIME lpSystemTime);
       
        /// <summary>
		/// Retrieves information about the current available memory.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern void GlobalMemoryStatus(out MemoryStatus stat);
        
        public static void SetNewSystemTime(DateTime newTime)
        {
            try
            {
                SYSTEMTIME updatedTime = new SYSTEMTIME();
                // SetSystemTime expects UTC, so the time is converted before its parts are copied
                // into the struct.
                newTime = newTime.ToUniversalTime();

                updatedTime.wYear = (short)newTime.Year;
                updatedTime.wMonth = (short)newTime.Month;
                updatedTime.wDay = (short)newTime.Day;
                // DayOfWeek counts Sunday as 0, the same numbering SYSTEMTIME uses.
                updatedTime.wDayOfWeek = (short)newTime.DayOfWeek;
                updatedTime.wHour = (short)newTime.Hour;
                updatedTime.wMinute = (short)newTime.Minute;
                updatedTime.wSecond = (short)newTime.Second;
                updatedTime.wMilliseconds = (short)newTime.Millisecond;

                SetSystemTime(ref updatedTime);

                newTime = DateTime.UtcNow;//just to force it to be considered UTC
                string utcString = newTime.ToShortTimeString();
                string localString = newTime.ToLocalTime().ToShortTimeString();
            }
            catch (Exception exc)
            {
                // Exceptions from the conversion or the native call are logged rather than
                // rethrown, so callers never see a failure.
                Program.WriteLog("SetSystemTime failed: " + exc);
            }
        }

		public static void Shutdown(ShutDown option)
		{
			// note that virtualised processes cannot shutdown host OS

			// get the operating system management class
			using (ManagementClass win32OperatingSystemMngtClass = new ManagementClass("Win32_OperatingSystem"))
			{
				// enable the shutdown privilige
				win32OperatingSystemMngtClass.Scope.Options.EnablePrivileges = true;

				// A nonzero return code from Win32Shutdown becomes a Win32Exception, which also
				// ends the loop over instances.
				foreach (ManagementObject win32OperatingSystem in win32OperatingSystemMngtClass.GetInstances())
				{
					ManagementBaseObject methodParameter;

					// obtain in-parameters for the method
					methodParameter = win32OperatingSystem.GetMethodParameters("Win32Shutdown");

					// set the input parameter values
					methodParameter["Flags"] = option;
					methodParameter["Reserved"] = 0;

					// execute the method and obtain the return values
					ManagementBaseObject result = win32OperatingSystem.InvokeMethod("Win32Shutdown", methodParameter, null);

					// handle the error
					int returnCode = Convert.ToInt32(result.Properties["returnValue"].Value);

					if (returnCode != 0)
					{
						throw new System.ComponentModel.Win32Exception(returnCode);
					}
				}
			}
		}

        public static Bitmap ScreenShot()
        {
            Rectangle size = Rectangle.Empty;
            // Starting from Rectangle.Empty, the union also takes in the origin. Screens at
            // (-1920,0,1920,1080) and (0,0,1920,1080) give (-1920,0,3840,1080).
            foreach (Screen screen in Screen.AllScreens)
            {
                size = Rectangle.Union(size, screen.Bounds);
            }

            Bitmap bitmap = new Bitmap(size.Width, size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics graphics = Graphics.FromImage(bitmap);
            // Copying from the union's top-left corner puts monitors left of or above the primary
            // one at bitmap position (0,0). The caller owns the returned bitmap and must dispose
            // it.
            graphics.CopyFromScreen(size.X, size.Y, 0, 0, size.Size, CopyPixelOperation.SourceCopy);
            graphics.Dispose();
            return bitmap;
        }

        public static void SetPowerState(PowerState state)
        {
            // Because force is false, Windows sends a suspend request to applications rather than
            // forcing it. Wake events stay enabled.
            Application.SetSuspendState(state, false, false);
        }
    }
}

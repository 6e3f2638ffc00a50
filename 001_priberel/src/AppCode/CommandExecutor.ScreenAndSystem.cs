using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Diagnostics;
using System.Globalization;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using priberel.Controls;
using priberel.Controls.WF;
using priberel.Forms;
using priberel.Helper;

namespace priberel.AppCode
{
    public partial class CommandExecutor : ICommandExecutor
    {
        /// <summary>
        /// Property codes passed through SetObjectPropertyDelegate to SetObjectPropertyMethod.
        /// </summary>
        private enum ObjectPropertyType
        {
            Position,
            Size,
            Text,
            TextAppend,
            ButtonPressed,
            Value,
            IndicatorStatus,
            Enabled
        }

        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_MONITORPOWER = 0xF170;
        private const uint SPI_SETSCREENSAVEACTIVE = 0x0011;
        private const uint SPIF_UPDATEINIFILE_SENDCHANGE = 0x0003;
        private const int ENUM_CURRENT_SETTINGS = -1;
        private const int DM_DISPLAYORIENTATION = 0x00000080;
        private const int DM_PELSWIDTH = 0x00080000;
        private const int DM_PELSHEIGHT = 0x00100000;
        private const uint NLED_COUNT_INFO_ID = 0;
        private const uint NLED_SETTINGS_INFO_ID = 2;
        private const string AudioAlias = "ixvaraaudio";

        private static IAudioControl mSystemAudioControl;
        private static IntPtr mWakeupTimerHandle = IntPtr.Zero;
        private static bool mAudioPaused = false;
        private static bool mAudioOpen = false;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public int dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NLED_COUNT_INFO
        {
            public uint cLeds;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NLED_SETTINGS_INFO
        {
            public uint LedNum;
            public int OffOnBlink;
            public int TotalCycleTime;
            public int OnTime;
            public int OffTime;
            public int MetaCycleOn;
            public int MetaCycleOff;
        }

        [DllImport("winmm.dll", EntryPoint = "mciSendString", CharSet = CharSet.Auto)]
        private static extern int MciSendString(string command, StringBuilder returnValue, int returnLength, IntPtr hwndCallback);

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]
        private static extern bool SystemParametersInfoSet(uint uiAction, uint uiParam, IntPtr pvParam, uint fWinIni);

        [DllImport("user32.dll", EntryPoint = "EnumDisplaySettings", CharSet = CharSet.Ansi)]
        private static extern bool EnumDisplaySettings(string deviceName, int modeNum, ref DEVMODE devMode);

        [DllImport("user32.dll", EntryPoint = "ChangeDisplaySettings", CharSet = CharSet.Ansi)]
        private static extern int ChangeDisplaySettings(ref DEVMODE devMode, int flags);

        [DllImport("kernel32.dll", EntryPoint = "CreateWaitableTimer", SetLastError = true)]
        private static extern IntPtr CreateWaitableTimer(IntPtr timerAttributes, bool manualReset, string timerName);

        [DllImport("kernel32.dll", EntryPoint = "SetWaitableTimer", SetLastError = true)]
        private static extern bool SetWaitableTimer(IntPtr timer, ref long dueTime, int period, IntPtr completionRoutine, IntPtr argToCompletionRoutine, bool resume);

        [DllImport("kernel32.dll", EntryPoint = "CloseHandle", SetLastError = true)]
        private static extern bool CloseWaitableTimerHandle(IntPtr handle);

        [DllImport("coredll.dll", EntryPoint = "NLedGetDeviceInfo", SetLastError = true)]
        private static extern bool NLedGetDeviceInfo(uint nInfoId, ref NLED_COUNT_INFO info);

        [DllImport("coredll.dll", EntryPoint = "NLedSetDevice", SetLastError = true)]
        private static extern bool NLedSetDevice(uint nDeviceId, ref NLED_SETTINGS_INFO info);

        #region Screen thread helpers

        /// <summary>
        /// Runs the action on the screen's UI thread and waits for it, so the command list keeps
        /// its order. Without a screen, or on the UI thread already, it runs directly. Exceptions
        /// come back to the caller.
        /// </summary>
        private void RunOnScreenThread(MethodInvoker action)
        {
            if (Program.CurrentScreen != null && Program.CurrentScreen.InvokeRequired)
                Program.CurrentScreen.Invoke(action);
            else
                action();
        }

        private void InvokeSetObjectProperty(int objectId, ObjectPropertyType property, object value)
        {
            if (Program.CurrentScreen != null && Program.CurrentScreen.InvokeRequired)
                Program.CurrentScreen.Invoke(this.SetObjectPropertyDelegate, objectId, (int)property, value);
            else
                this.SetObjectPropertyDelegate(objectId, (int)property, value);
        }

        private IxvaraControl FindControlOrThrow(int objectId)
        {
            IxvaraControl t = Program.CurrentProject.FindObjectInProject(objectId, false);
            if (t == null)
                throw new Exception(SharedLibrary.Components.RM.GetString("INVALID_OBJECT"));
            return t;
        }

        #endregion

        #region ObjectMethods

        private void SetObjectPosition(int objectId, int x, int y)
        {
            InvokeSetObjectProperty(objectId, ObjectPropertyType.Position, new Point(x, y));
        }

        private void SetObjectSize(int objectId, int width, int height)
        {
            InvokeSetObjectProperty(objectId, ObjectPropertyType.Size, new Size(width, height));
        }

        /// <summary>
        /// With append the text is added to the end of the current text, e.g. digits typed on a
        /// keypad; otherwise it replaces it.
        /// </summary>
        private void SetObjectText(int objectId, string text, bool append)
        {
            InvokeSetObjectProperty(objectId, append ? ObjectPropertyType.TextAppend : ObjectPropertyType.Text, text);
        }

        private void SetButtonPressed(int objectId, bool pressed)
        {
            InvokeSetObjectProperty(objectId, ObjectPropertyType.ButtonPressed, pressed);
        }

        private void SetObjectValue(int objectId, int value)
        {
            InvokeSetObjectProperty(objectId, ObjectPropertyType.Value, value);
        }

        private void SetIndicatorStatus(int objectId, string status)
        {
            InvokeSetObjectProperty(objectId, ObjectPropertyType.IndicatorStatus, status);
        }

        private void ObjectEnable(int objectId, bool enabled)
        {
            InvokeSetObjectProperty(objectId, ObjectPropertyType.Enabled, enabled);
        }

        /// <summary>
        /// Runs on the screen's UI thread. An unknown object throws, which the command loop
        /// reports under the command's name.
        /// </summary>
        private void SetObjectPropertyMethod(int ObjectId, int ObjectProperty, object ObjectValue)
        {
            IxvaraControl t = FindControlOrThrow(ObjectId);

            switch ((ObjectPropertyType)ObjectProperty)
            {
                case ObjectPropertyType.Position:
                    // Left and Top move hosted windows too and repaint the old and new area.
                    t.Left = ((Point)ObjectValue).X;
                    t.Top = ((Point)ObjectValue).Y;
                    break;
                case ObjectPropertyType.Size:
                    t.Width = ((Size)ObjectValue).Width;
                    t.Height = ((Size)ObjectValue).Height;
                    break;
                case ObjectPropertyType.Text:
                    if (t is ITextfield)
                        ((ITextfield)t).Text = (string)ObjectValue;
                    else
                        t.Text = (string)ObjectValue;
                    break;
                case ObjectPropertyType.TextAppend:
                    if (t is ITextfield)
                        ((ITextfield)t).Text = ((ITextfield)t).Text + (string)ObjectValue;
                    else
                        t.Text = t.Text + (string)ObjectValue;
                    break;
                case ObjectPropertyType.ButtonPressed:
                    if (t is IButton)
                    {
                        ((IButton)t).UpdateValueMethod((bool)ObjectValue ? 1 : 0);
                    }
                    else
                    {
                        t.Status = (bool)ObjectValue ? ObjectStatus.Down : ObjectStatus.Normal;
                        t.Invalidate();
                    }
                    break;
                case ObjectPropertyType.Value:
                    if (t is IButton)
                        ((IButton)t).UpdateValueMethod((int)ObjectValue);
                    else if (t is IIndicator)
                        ((IIndicator)t).StateIsOn = (int)ObjectValue != 0;
                    else
                        t.Value = (int)ObjectValue;
                    break;
                case ObjectPropertyType.IndicatorStatus:
                    bool on = ParseOnOff((string)ObjectValue);
                    if (t is IIndicator)
                        ((IIndicator)t).StateIsOn = on;
                    else if (t is IButton)
                        ((IButton)t).UpdateValueMethod(on ? 1 : 0);
                    else
                        t.Value = on ? 1 : 0;
                    break;
                case ObjectPropertyType.Enabled:
                    t.Enabled = (bool)ObjectValue;
                    break;
            }
        }

        /// <summary>
        /// "1", any other non-zero number, "true" and "on" mean on; everything else means off.
        /// </summary>
        private bool ParseOnOff(string status)
        {
            if (status == null)
                return false;
            status = status.Trim();
            double number;
            if (double.TryParse(status, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
                return number != 0;
            return status.Equals("true", StringComparison.OrdinalIgnoreCase) || status.Equals("on", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Target of ObjectVisibleDelegate, queued on the screen's UI thread. It runs after the
        /// command has moved on, so a missing object is logged rather than thrown.
        /// </summary>
        private void ObjectVisibleMethod(int object_id, bool visible)
        {
            IxvaraControl t = Program.CurrentProject.FindObjectInProject(object_id, false);
            if (t != null)
            {
                // The setter repaints the control's area.
                t.Visible = visible;
                // Hosted windows (browser, ticker) are real child controls and are toggled too.
                if (t is IWebbrowser)
                    ((IWebbrowser)t).SetVisible(visible);
                else if (t is WFTextfield)
                    ((WFTextfield)t).SetVisible(visible);
            }
            else
                Program.WriteLog("ObjectVisible: object " + object_id + " does not exist");
        }

        private void TimerEnable(int timerIndex)
        {
            RunOnScreenThread(delegate { this.TimerStatusDelegate(timerIndex, true); });
        }

        private void TimerDisable(int timerIndex)
        {
            RunOnScreenThread(delegate { this.TimerStatusDelegate(timerIndex, false); });
        }

        /// <summary>
        /// Runs the macro function with this remote index, or the one at this position in the
        /// list when no remote index matches. It runs to its end before the next command.
        /// </summary>
        private void MacroFunctionExecute(int index)
        {
            bool isRemoteIndex = Program.CurrentProject.Properties.FindMacroFunction(index) != null;
            Program.CurrentProject.MacroFunctionDelegate(index, isRemoteIndex);
        }

        /// <summary>
        /// Shows the project's message box over the whole screen; it closes on its OK button.
        /// </summary>
        private void MessageBox(string text)
        {
            if (Program.CurrentScreen == null)
                return;

            RunOnScreenThread(delegate
            {
                MyMessageBox box = new MyMessageBox(text, true);
                box.Location = new Point(0, 0);
                Program.CurrentScreen.Controls.Add(box);
                box.BringToFront();
                box.Show();
            });
        }

        #endregion

        #region Web browser and media

        private IWebbrowser FindWebbrowser(int objectId)
        {
            IxvaraControl t = FindControlOrThrow(objectId);
            if (!(t is IWebbrowser))
                throw new Exception(SharedLibrary.Components.RM.GetString("INVALID_OBJECT"));
            return (IWebbrowser)t;
        }

        private void WebBrowserSetURL(int objectId, string url)
        {
            IWebbrowser browser = FindWebbrowser(objectId);
            RunOnScreenThread(delegate { browser.SetURL(url); });
        }

        private void WebBrowserBack(int objectId)
        {
            IWebbrowser browser = FindWebbrowser(objectId);
            RunOnScreenThread(delegate { browser.BrowseBack(); });
        }

        private void WebBrowserForward(int objectId)
        {
            IWebbrowser browser = FindWebbrowser(objectId);
            RunOnScreenThread(delegate { browser.BrowseForward(); });
        }

        private void WebBrowserStop(int objectId)
        {
            IWebbrowser browser = FindWebbrowser(objectId);
            RunOnScreenThread(delegate { browser.Stop(); });
        }

        private void WebBrowserRefresh(int objectId)
        {
            IWebbrowser browser = FindWebbrowser(objectId);
            RunOnScreenThread(delegate { browser.Refresh(); });
        }

        private void WebBrowserZoomTo(int objectId, int zoomFactorInPercent)
        {
            IWebbrowser browser = FindWebbrowser(objectId);
            RunOnScreenThread(delegate { browser.ZoomTo(zoomFactorInPercent); });
        }

        /// <summary>
        /// A negative step zooms out (CONTROL_URL_ZOOM_BY_NEG passes the step negated).
        /// </summary>
        private void WebBrowserZoomBy(int objectId, int step)
        {
            IWebbrowser browser = FindWebbrowser(objectId);
            RunOnScreenThread(delegate { browser.ZoomByStep(step); });
        }

        private void MediaControlAction(int objectId, ControlAction action)
        {
            IxvaraControl t = FindControlOrThrow(objectId);
            if (!(t is WFMediaNew))
                throw new Exception(SharedLibrary.Components.RM.GetString("INVALID_OBJECT"));
            RunOnScreenThread(delegate { ((WFMediaNew)t).MediaControl(action); });
        }

        private void VideoPlay(int objectId)
        {
            MediaControlAction(objectId, ControlAction.Play);
        }

        private void VideoPause(int objectId)
        {
            MediaControlAction(objectId, ControlAction.Pause);
        }

        /// <summary>
        /// Stops what the field plays (video, presentation, browser) and keeps its image.
        /// </summary>
        private void VideoStop(int objectId)
        {
            IxvaraControl t = FindControlOrThrow(objectId);
            RunOnScreenThread(delegate { t.StopPlaybackIndividual(false, false, true); });
        }

        private void VideoNext(int objectId)
        {
            MediaControlAction(objectId, ControlAction.Next);
        }

        private void VideoPrevious(int objectId)
        {
            MediaControlAction(objectId, ControlAction.Prev);
        }

        #endregion

        #region Audio

        /// <summary>
        /// A bare file name is looked up among the project's audio files and in the project
        /// folder.
        /// </summary>
        private string ResolveAudioFile(string file)
        {
            if (File.Exists(file))
                return file;

            string fileName = Path.GetFileName(file);
            foreach (string audioFile in Program.CurrentProject.Properties.AudioFiles)
            {
                if (Path.GetFileName(audioFile).Equals(fileName, StringComparison.OrdinalIgnoreCase) && File.Exists(audioFile))
                    return audioFile;
            }

            string inProjectFolder = Program.PathProjects + "\\" + Program.CurrentProject.Name + "\\" + fileName;
            if (File.Exists(inProjectFolder))
                return inProjectFolder;

            return file;
        }

        /// <summary>
        /// MCI plays every format and can pause. MCI devices belong to the thread that opened
        /// them, so all MCI calls run on the screen's UI thread. A wave file that MCI refuses is
        /// played with PlaySound instead.
        /// </summary>
        private void PlayAudio(string file)
        {
            string path = ResolveAudioFile(file);
            int result = 0;

            RunOnScreenThread(delegate
            {
                if (mAudioOpen)
                {
                    MciSendString("close " + AudioAlias, null, 0, IntPtr.Zero);
                    mAudioOpen = false;
                }
                mAudioPaused = false;

                result = MciSendString("open \"" + path + "\" type mpegvideo alias " + AudioAlias, null, 0, IntPtr.Zero);
                if (result == 0)
                {
                    mAudioOpen = true;
                    result = MciSendString("play " + AudioAlias, null, 0, IntPtr.Zero);
                }
            });

            if (result != 0)
            {
                if (path.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
                {
                    if (!PlaySound(path, 0, PlaySoundFlags.SND_ASYNC | PlaySoundFlags.SND_FILENAME | PlaySoundFlags.SND_NODEFAULT))
                        throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }
                else
                    throw new Exception("PlayAudio: MCI error " + result + " for " + path);
            }
        }

        private void StopAudio()
        {
            RunOnScreenThread(delegate
            {
                if (mAudioOpen)
                {
                    MciSendString("stop " + AudioAlias, null, 0, IntPtr.Zero);
                    MciSendString("close " + AudioAlias, null, 0, IntPtr.Zero);
                    mAudioOpen = false;
                }
                mAudioPaused = false;
            });
            // A null sound stops a wave file that PlaySound is playing.
            PlaySound(null, 0, PlaySoundFlags.SND_SYNC);
        }

        /// <summary>
        /// Pauses the playing sound; a second call resumes it.
        /// </summary>
        private void PauseAudio()
        {
            RunOnScreenThread(delegate
            {
                if (mAudioOpen)
                {
                    if (mAudioPaused)
                        MciSendString("resume " + AudioAlias, null, 0, IntPtr.Zero);
                    else
                        MciSendString("pause " + AudioAlias, null, 0, IntPtr.Zero);
                    mAudioPaused = !mAudioPaused;
                }
            });
        }

        /// <summary>
        /// Master volume in percent. Vista and later use the endpoint volume, older systems the
        /// mixer. One instance serves every executor.
        /// </summary>
        private static IAudioControl SystemAudioControl
        {
            get
            {
                lock (typeof(CommandExecutor))
                {
                    if (mSystemAudioControl == null)
                    {
                        if (Environment.OSVersion.Version.Major >= 6)
                            mSystemAudioControl = new AudioControlVista();
                        else
                            mSystemAudioControl = new AudioControlXP();
                    }
                    return mSystemAudioControl;
                }
            }
        }

        private void SetVolume(int volumeLevel)
        {
            SystemAudioControl.Volume = Math.Max(0, Math.Min(100, volumeLevel));
        }

        /// <summary>
        /// Step and limit are on the 0..10 scale of the command, e.g. step 1 takes 70% to 60%.
        /// </summary>
        private void VolumeDecrease(int step, int minVolume)
        {
            int volume = SystemAudioControl.Volume - step * 10;
            volume = Math.Max(volume, minVolume * 10);
            SetVolume(volume);
        }

        private void VolumeIncrease(int step, int maxVolume)
        {
            int volume = SystemAudioControl.Volume + step * 10;
            volume = Math.Min(volume, maxVolume * 10);
            SetVolume(volume);
        }

        #endregion

        #region System

        /// <summary>
        /// Parameter 0 is the MAC address (":" "-" "." or no separators). An optional parameter 1
        /// names the target address (default: broadcast) and parameter 2 the UDP port (default
        /// 9).
        /// </summary>
        private void WakeOnLan(ref List<IxvaraCommandParameter> parameters)
        {
            string mac = ("" + parameters[0].Value).Trim();
            string hex = mac.Replace(":", "").Replace("-", "").Replace(".", "").Replace(" ", "");
            if (hex.Length != 12)
                throw new FormatException("Invalid MAC address: " + mac);

            byte[] macBytes = new byte[6];
            for (int i = 0; i < 6; i++)
                macBytes[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);

            // The magic packet: six 0xFF bytes followed by the MAC address sixteen times.
            byte[] packet = new byte[6 + 16 * 6];
            for (int i = 0; i < 6; i++)
                packet[i] = 0xFF;
            for (int i = 0; i < 16; i++)
                Array.Copy(macBytes, 0, packet, 6 + i * 6, 6);

            IPAddress target = IPAddress.Broadcast;
            if (parameters.Count > 1 && parameters[1].Value != null && ("" + parameters[1].Value).Trim() != "")
            {
                string address = ("" + parameters[1].Value).Trim();
                if (!IPAddress.TryParse(address, out target))
                {
                    target = null;
                    foreach (IPAddress hostAddress in Dns.GetHostAddresses(address))
                    {
                        if (hostAddress.AddressFamily == AddressFamily.InterNetwork)
                        {
                            target = hostAddress;
                            break;
                        }
                    }
                    if (target == null)
                        throw new ArgumentException("WakeOnLan: no IPv4 address for " + address);
                }
            }
            int port = 9;
            if (parameters.Count > 2 && parameters[2].Value != null && ("" + parameters[2].Value).Trim() != "")
                port = int.Parse("" + parameters[2].Value);

            using (UdpClient client = new UdpClient())
            {
                client.EnableBroadcast = true;
                client.Send(packet, packet.Length, new IPEndPoint(target, port));
            }
            EventLogger.Log("SYSTEM;WakeOnLan;" + mac);
        }

        private void ReconnectAll()
        {
            for (int i = 0; i < Program.CurrentProject.Controllers.Count; i++)
            {
                Program.CurrentProject.Controllers[i].Stop();
            }
            for (int i = 0; i < Program.CurrentProject.Controllers.Count; i++)
            {
                Thread.Sleep(100);
                Program.CurrentProject.Controllers[i].Start();
            }
            Program.CurrentProject.ConnectionsEnabled = true;
        }

        /// <summary>
        /// Renews the DHCP lease of every IP-enabled DHCP adapter, so the adapter binds anew.
        /// </summary>
        private void RebindNetworkAdapter()
        {
            using (ManagementClass adapterConfigurations = new ManagementClass("Win32_NetworkAdapterConfiguration"))
            {
                foreach (ManagementObject adapter in adapterConfigurations.GetInstances())
                {
                    using (adapter)
                    {
                        if (adapter["IPEnabled"] is bool && (bool)adapter["IPEnabled"] &&
                            adapter["DHCPEnabled"] is bool && (bool)adapter["DHCPEnabled"])
                        {
                            adapter.InvokeMethod("ReleaseDHCPLease", null);
                            adapter.InvokeMethod("RenewDHCPLease", null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mode is "Shutdown", "Restart" or "Hibernate". An empty name, "." or this machine's
        /// name acts on this computer.
        /// </summary>
        private void RemoteShutdown(string computerName, string mode)
        {
            string name = (computerName ?? "").Trim().TrimStart('\\');
            foreach (char c in name)
            {
                // Only host name characters are passed on to the command line.
                if (!(char.IsLetterOrDigit(c) || c == '-' || c == '.' || c == '_'))
                    throw new ArgumentException("Invalid computer name: " + computerName);
            }

            bool local = name == "" || name == "." || name.Equals("localhost", StringComparison.OrdinalIgnoreCase) ||
                         name.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase);
            string target = local ? "" : @" /m \\" + name;

            switch ((mode ?? "").Trim().ToLower())
            {
                case "restart":
                    Process.Start("shutdown", "/r" + target + " /t 0 /f");
                    break;
                case "hibernate":
                    if (local)
                    {
                        ComputerOperations.SetPowerState(PowerState.Hibernate);
                    }
                    else
                    {
                        // shutdown.exe cannot hibernate another machine, so it is started there
                        // through WMI.
                        ManagementScope scope = new ManagementScope(@"\\" + name + @"\root\cimv2");
                        scope.Connect();
                        using (ManagementClass process = new ManagementClass(scope, new ManagementPath("Win32_Process"), null))
                        {
                            process.InvokeMethod("Create", new object[] { "shutdown /h /f" });
                        }
                    }
                    break;
                default:
                    Process.Start("shutdown", "/s" + target + " /t 0 /f");
                    break;
            }
            EventLogger.Log("SYSTEM;RemoteShutdown;" + name + ";" + mode);
        }

        /// <summary>
        /// Arms a waitable timer that wakes the machine after the given minutes, then suspends or
        /// hibernates. The handle is kept open, since closing it would cancel the timer.
        /// </summary>
        private void SetWakeupTimer(string mode, int sleepDurationInMinutes)
        {
            lock (typeof(CommandExecutor))
            {
                if (mWakeupTimerHandle != IntPtr.Zero)
                {
                    CloseWaitableTimerHandle(mWakeupTimerHandle);
                    mWakeupTimerHandle = IntPtr.Zero;
                }

                IntPtr handle = CreateWaitableTimer(IntPtr.Zero, true, null);
                if (handle == IntPtr.Zero)
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

                // A negative due time is relative, in 100 ns units.
                long dueTime = -(long)sleepDurationInMinutes * 60L * 10000000L;
                if (!SetWaitableTimer(handle, ref dueTime, 0, IntPtr.Zero, IntPtr.Zero, true))
                {
                    int error = Marshal.GetLastWin32Error();
                    CloseWaitableTimerHandle(handle);
                    throw new System.ComponentModel.Win32Exception(error);
                }
                mWakeupTimerHandle = handle;
            }

            EventLogger.Log("SYSTEM;WakeupTimer;" + mode + ";" + sleepDurationInMinutes);
            if ((mode ?? "").Trim().Equals("Hibernate", StringComparison.OrdinalIgnoreCase))
                ComputerOperations.SetPowerState(PowerState.Hibernate);
            else
                ComputerOperations.SetPowerState(PowerState.Suspend);
        }

        private void ScreensaverEnable(bool enabled)
        {
            if (!SystemParametersInfoSet(SPI_SETSCREENSAVEACTIVE, enabled ? 1u : 0u, IntPtr.Zero, SPIF_UPDATEINIFILE_SENDCHANGE))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// Target of SetDisplayStatusDelegate, queued on the screen's UI thread: turns the monitor
        /// off, or wakes it.
        /// </summary>
        private void SetDisplayStatusMethod(bool turnOff)
        {
            if (Program.CurrentScreen != null)
            {
                try
                {
                    SendMessage(Program.CurrentScreen.Handle.ToInt32(), WM_SYSCOMMAND, SC_MONITORPOWER, turnOff ? 2 : -1);
                }
                catch (Exception ex)
                {
                    Program.WriteLog("SetDisplayStatus: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Orientation 0..3 (0, 90, 180, 270 degrees); a value given in degrees is accepted too.
        /// Width and height are swapped when changing between landscape and portrait.
        /// </summary>
        private void SetScreenOrientation(int orientation)
        {
            int newOrientation = orientation >= 4 ? (orientation / 90) % 4 : Math.Max(0, orientation);

            DEVMODE dm = new DEVMODE();
            dm.dmDeviceName = new string(new char[32]);
            dm.dmFormName = new string(new char[32]);
            dm.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
            if (!EnumDisplaySettings(null, ENUM_CURRENT_SETTINGS, ref dm))
                throw new Exception("SetScreenOrientation: the display settings cannot be read");

            if ((dm.dmDisplayOrientation % 2) != (newOrientation % 2))
            {
                int width = dm.dmPelsWidth;
                dm.dmPelsWidth = dm.dmPelsHeight;
                dm.dmPelsHeight = width;
            }
            dm.dmDisplayOrientation = newOrientation;
            dm.dmFields = DM_DISPLAYORIENTATION | DM_PELSWIDTH | DM_PELSHEIGHT;

            int result = ChangeDisplaySettings(ref dm, 0);
            if (result != 0)
                throw new Exception("SetScreenOrientation: ChangeDisplaySettings returned " + result);
        }

        /// <summary>
        /// Fullscreen stretches the work area over the taskbar and maximizes the borderless
        /// screen; leaving it restores the work area and the frame the settings ask for.
        /// </summary>
        private void SetFullscreenStatus(bool fullscreen)
        {
            MyPInvoke.Fullscreen(fullscreen);
            if (Program.CurrentScreen == null)
                return;

            RunOnScreenThread(delegate
            {
                Form screen = Program.CurrentScreen;
                if (fullscreen)
                {
                    screen.FormBorderStyle = FormBorderStyle.None;
                    // Normal first, so the maximized size follows the new work area.
                    screen.WindowState = FormWindowState.Normal;
                    screen.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    screen.WindowState = FormWindowState.Normal;
                    screen.FormBorderStyle = Program.MySettings.ShowFrame ? FormBorderStyle.FixedDialog : FormBorderStyle.None;
                }
            });
        }

        /// <summary>
        /// State 0 = off, 1 = on, 2 = blink (notification LED API of the device).
        /// </summary>
        private void SetLEDState(int ledNumber, int state)
        {
            NLED_SETTINGS_INFO settings = new NLED_SETTINGS_INFO();
            settings.LedNum = (uint)ledNumber;
            settings.OffOnBlink = state;
            if (!NLedSetDevice(NLED_SETTINGS_INFO_ID, ref settings))
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
        }

        /// <summary>
        /// The vibrator is the last notification LED of the device. It runs for the given
        /// milliseconds.
        /// </summary>
        private void Vibrate(int durationMs)
        {
            NLED_COUNT_INFO count = new NLED_COUNT_INFO();
            if (!NLedGetDeviceInfo(NLED_COUNT_INFO_ID, ref count) || count.cLeds == 0)
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());

            int vibrator = (int)count.cLeds - 1;
            SetLEDState(vibrator, 1);
            try
            {
                if (durationMs > 0)
                    Thread.Sleep(durationMs);
            }
            finally
            {
                SetLEDState(vibrator, 0);
            }
        }

        /// <summary>
        /// Starts a file, program or folder. When a macro function is given, it runs once the
        /// program has ended: the process named processName if given, otherwise the started one.
        /// The wait runs on its own thread, so the following commands are not held up.
        /// </summary>
        private void RunLocalFile(string file, int functionAfter, string processName)
        {
            try
            {
                if (Program.CurrentScreen != null)
                {
                    // The screen may be top most, which would hide the started program.
                    Program.CurrentScreen.BeginInvoke(new EventHandler(Program.CurrentScreen.SetTopMostFalse));
                    Thread.Sleep(200);
                }
            }
            catch (Exception)
            {
            }

            ProcessStartInfo startInfo = new ProcessStartInfo(file);
            startInfo.UseShellExecute = true;
            if (Path.IsPathRooted(file) && File.Exists(file))
                startInfo.WorkingDirectory = Path.GetDirectoryName(file);

            Process process = Process.Start(startInfo);
            EventLogger.Log("SYSTEM;RunLocalFile;" + file);

            if (functionAfter > 0)
            {
                string name = (processName ?? "").Trim();
                if (name.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                    name = name.Substring(0, name.Length - 4);

                Thread waitThread = new Thread(delegate()
                {
                    try
                    {
                        if (name != "")
                        {
                            // Give the program time to appear, then wait until no process of
                            // that name is left.
                            for (int i = 0; i < 100 && Process.GetProcessesByName(name).Length == 0; i++)
                                Thread.Sleep(100);
                            while (Process.GetProcessesByName(name).Length > 0)
                                Thread.Sleep(1000);
                        }
                        else if (process != null)
                        {
                            process.WaitForExit();
                        }
                        MacroFunctionExecute(functionAfter);
                    }
                    catch (Exception ex)
                    {
                        Program.WriteLog("RunLocalFile: " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                });
                waitThread.IsBackground = true;
                waitThread.Start();
            }
        }

        private void MinimizeMainWindow()
        {
            Form mainWindow = Program.ProjectView;
            if (mainWindow != null && !mainWindow.IsDisposed)
            {
                mainWindow.Invoke((MethodInvoker)delegate
                {
                    mainWindow.WindowState = FormWindowState.Minimized;
                });
            }
        }

        private void MinimizeIxvaraProject()
        {
            if (Program.CurrentScreen == null)
                return;

            RunOnScreenThread(delegate
            {
                Form screen = Program.CurrentScreen;
                screen.TopMost = false;
                // Shown in the taskbar so the minimized project can be brought back.
                screen.ShowInTaskbar = true;
                screen.WindowState = FormWindowState.Minimized;
            });
        }

        /// <summary>
        /// Opens the UPnP media remote over the screen, created once and reused after it was
        /// hidden.
        /// </summary>
        private void UPnPAdmin()
        {
            RunOnScreenThread(delegate
            {
                if (Program.UPnPAdmin == null || Program.UPnPAdmin.IsDisposed)
                {
                    Program.UPnPAdmin = new priberel.Forms.UPnPAdmin();
                    if (Program.CurrentScreen != null)
                        Program.UPnPAdmin.Owner = Program.CurrentScreen;
                }
                Program.UPnPAdmin.Show();
                Program.UPnPAdmin.BringToFront();
                Program.UPnPAdmin.Start();
            });
        }

        /// <summary>
        /// Sends the learned IR code text ("sendir,...") to the iTach, ending it with a carriage
        /// return as the iTach expects.
        /// </summary>
        private void SendiTachIRCommand(int connectionIndex, byte[] values)
        {
            string code = Encoding.ASCII.GetString(values).TrimEnd('\0', '\n');
            if (!code.EndsWith("\r"))
                code += "\r";
            Program.CurrentProject.Controllers[connectionIndex].Send(Encoding.ASCII.GetBytes(code));
        }

        #endregion

        #region Screen capture and files

        /// <summary>
        /// Captures a part of the project screen; x and y are relative to the screen's client
        /// area. A width or height of 0 takes the whole client area.
        /// </summary>
        private Bitmap CaptureScreenArea(int x, int y, int width, int height)
        {
            Point origin = new Point(x, y);
            Size size = new Size(width, height);

            if (Program.CurrentScreen != null)
            {
                RunOnScreenThread(delegate
                {
                    if (width <= 0 || height <= 0)
                    {
                        origin = Program.CurrentScreen.PointToScreen(new Point(0, 0));
                        size = Program.CurrentScreen.ClientSize;
                    }
                    else
                        origin = Program.CurrentScreen.PointToScreen(new Point(x, y));
                });
            }
            else if (width <= 0 || height <= 0)
            {
                origin = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Location;
                size = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Size;
            }

            Bitmap bitmap = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.CopyFromScreen(origin, new Point(0, 0), size, CopyPixelOperation.SourceCopy);
            }
            return bitmap;
        }

        /// <summary>
        /// Prints the captured area on the default printer, scaled to fit the page margins.
        /// </summary>
        private void PrintPartOfScreen(int x, int y, int width, int height)
        {
            this.printMemoryImage = CaptureScreenArea(x, y, width, height);
            PrintPageEventHandler handler = new PrintPageEventHandler(printDocument_PrintPage);
            this.printDocument.PrintPage += handler;
            try
            {
                this.printDocument.Print();
            }
            finally
            {
                this.printDocument.PrintPage -= handler;
                this.printMemoryImage.Dispose();
                this.printMemoryImage = null;
            }
        }

        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle bounds = e.MarginBounds;
            float scale = Math.Min(1f, Math.Min((float)bounds.Width / this.printMemoryImage.Width, (float)bounds.Height / this.printMemoryImage.Height));
            e.Graphics.DrawImage(this.printMemoryImage, bounds.X, bounds.Y, this.printMemoryImage.Width * scale, this.printMemoryImage.Height * scale);
            e.HasMorePages = false;
        }

        /// <summary>
        /// A relative file name is put into the application data folder.
        /// </summary>
        private string DataFilePath(string fileName, string defaultExtension)
        {
            if (Path.GetExtension(fileName) == "")
                fileName += defaultExtension;
            if (!Path.IsPathRooted(fileName))
                fileName = Program.CommonAppDataPath + "\\" + fileName;
            string directory = Path.GetDirectoryName(fileName);
            if (directory != "" && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            return fileName;
        }

        /// <summary>
        /// The image format follows the extension (png when there is none).
        /// </summary>
        private void SavePartOfScreen(int x, int y, int width, int height, string fileName)
        {
            string path = DataFilePath(fileName, ".png");
            ImageFormat format = ImageFormat.Png;
            switch (Path.GetExtension(path).ToLower())
            {
                case ".jpg":
                case ".jpeg":
                    format = ImageFormat.Jpeg;
                    break;
                case ".bmp":
                    format = ImageFormat.Bmp;
                    break;
                case ".gif":
                    format = ImageFormat.Gif;
                    break;
                case ".tif":
                case ".tiff":
                    format = ImageFormat.Tiff;
                    break;
            }

            using (Bitmap bitmap = CaptureScreenArea(x, y, width, height))
            {
                bitmap.Save(path, format);
            }
        }

        /// <summary>
        /// Writes the text of a text field or label to a file; with append it is added as a new
        /// line at the end.
        /// </summary>
        private void SaveTextfieldContent(int objectId, string fileName, bool append)
        {
            IxvaraControl t = FindControlOrThrow(objectId);
            string text = t is ITextfield ? ((ITextfield)t).Text : t.Text;
            string path = DataFilePath(fileName, ".txt");

            if (append)
                File.AppendAllText(path, text + "\r\n", Encoding.Default);
            else
                File.WriteAllText(path, text, Encoding.Default);
        }

        #endregion

        #region Variables

        /// <summary>
        /// Variable files hold one "name=value" line per variable and are kept in the project's
        /// runtime storage folder; a name without extension gets ".txt", no name means
        /// "Variables.txt".
        /// </summary>
        private string VariableFilePath(string fileName)
        {
            if (fileName == null || fileName.Trim() == "")
                fileName = "Variables";
            fileName = fileName.Trim();
            if (Path.GetExtension(fileName) == "")
                fileName += ".txt";
            if (!Path.IsPathRooted(fileName))
                fileName = Program.CommonAppDataPath + "\\Runtime Storage\\" + Program.CurrentProject.Name + "\\" + fileName;
            return fileName;
        }

        private string VariableFileLine(SystemVariable variable)
        {
            // Line breaks would split the entry, so they are stored as spaces.
            string value = variable.Value == null ? "" : variable.Value.ToString();
            return variable.Name + "=" + value.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
        }

        private void WriteVariableLines(string path, List<string> lines)
        {
            string directory = Path.GetDirectoryName(path);
            if (directory != "" && !Directory.Exists(directory))
                Directory.CreateDirectory(directory);
            File.WriteAllLines(path, lines.ToArray(), Encoding.UTF8);
        }

        /// <summary>
        /// Stores one variable. With overwriteFile the file is written anew with only this
        /// variable; otherwise its line is replaced, or added when the file does not have it yet.
        /// </summary>
        private void SaveVariable(string variableName, string fileName, bool overwriteFile)
        {
            SystemVariable variable = Program.CurrentProject.Properties.FindSystemVariable(variableName);
            if (variable == null)
            {
                Program.WriteLog("SaveVariable: variable " + variableName + " does not exist");
                return;
            }

            string path = VariableFilePath(fileName);
            List<string> lines = new List<string>();
            if (!overwriteFile && File.Exists(path))
                lines.AddRange(File.ReadAllLines(path, Encoding.UTF8));

            // Searching with "=" keeps "Var1" from matching the line of "Var10".
            int index = FindVariableLineIndex(lines.ToArray(), variable.Name + "=");
            if (index > -1)
                lines[index] = VariableFileLine(variable);
            else
                lines.Add(VariableFileLine(variable));

            WriteVariableLines(path, lines);
            EventLogger.Log("VARIABLE;" + variable.Name + ";Saved to " + path);
        }

        /// <summary>
        /// Stores every system variable of the project, with the same overwrite rule as
        /// SaveVariable.
        /// </summary>
        private void SaveAllVariables(string fileName, bool overwriteFile)
        {
            string path = VariableFilePath(fileName);
            List<string> lines = new List<string>();
            if (!overwriteFile && File.Exists(path))
                lines.AddRange(File.ReadAllLines(path, Encoding.UTF8));

            foreach (SystemVariable variable in Program.CurrentProject.Properties.SystemVariables)
            {
                int index = FindVariableLineIndex(lines.ToArray(), variable.Name + "=");
                if (index > -1)
                    lines[index] = VariableFileLine(variable);
                else
                    lines.Add(VariableFileLine(variable));
            }

            WriteVariableLines(path, lines);
            EventLogger.Log("VARIABLE;*;Saved to " + path);
        }

        /// <summary>
        /// Sets a variable and logs the change when the event log is on. A missing variable is
        /// only logged.
        /// </summary>
        private void SetSystemVariableValue(SystemVariable variable, object newValue)
        {
            if (variable == null)
            {
                Program.WriteLog("SetSystemVariableValue: the system variable does not exist");
                return;
            }

            if (Program.MySettings.EventLoggerActive && (variable.Value == null || !variable.Value.Equals(newValue)))
                EventLogger.Log("VARIABLE;" + variable.Name + ";Changed from " + variable.Value + " to " + newValue);

            variable.Value = newValue;
        }

        /// <summary>
        /// Operator is one of + - * / %. Each input is a variable name or a literal. Numbers are
        /// read with the current culture first, then with the other decimal separator; "+" on
        /// text joins the two strings. The result goes to the output variable, or to the control
        /// of that name when there is no such variable.
        /// </summary>
        private void PerformMathematicalOperation(string input1, string mathOperator, string input2, string output)
        {
            string text1 = ResolveOperand(input1);
            string text2 = ResolveOperand(input2);
            double number1, number2;
            bool numeric = TryParseNumber(text1, out number1) & TryParseNumber(text2, out number2);

            object result;
            if (!numeric)
            {
                if (mathOperator.Trim() != "+")
                    throw new FormatException("PerformMathematicalOperation: '" + text1 + "' " + mathOperator + " '" + text2 + "' is not a number operation");
                result = text1 + text2;
            }
            else
            {
                double value;
                switch (mathOperator.Trim())
                {
                    case "+":
                        value = number1 + number2;
                        break;
                    case "-":
                        value = number1 - number2;
                        break;
                    case "*":
                        value = number1 * number2;
                        break;
                    case "/":
                        if (number2 == 0)
                            throw new DivideByZeroException();
                        value = number1 / number2;
                        break;
                    case "%":
                        if (number2 == 0)
                            throw new DivideByZeroException();
                        value = number1 % number2;
                        break;
                    default:
                        throw new ArgumentException("PerformMathematicalOperation: unknown operator " + mathOperator);
                }

                // Whole results are stored as int, as the value processor does.
                if (value == Math.Floor(value) && value >= int.MinValue && value <= int.MaxValue)
                    result = (int)value;
                else
                    result = value.ToString(CultureInfo.CurrentCulture);
            }

            SystemVariable destination = null;
            foreach (SystemVariable variable in Program.CurrentProject.Properties.SystemVariables)
            {
                if (variable.Name.ToLower().Equals(output.Replace("%", "").Trim().ToLower()))
                {
                    destination = variable;
                    break;
                }
            }

            if (destination != null)
            {
                SetSystemVariableValue(destination, result);
            }
            else
            {
                IxvaraControl control = Program.CurrentProject.FindObjectInProject(output);
                if (control != null)
                    InvokeSetObjectProperty(control.Properties.Id, ObjectPropertyType.Text, "" + result);
                else
                    Program.WriteLog("PerformMathematicalOperation: output " + output + " does not exist");
            }
        }

        private string ResolveOperand(string input)
        {
            if (input == null)
                return "";
            string name = input.Replace("%", "").Trim();
            foreach (SystemVariable variable in Program.CurrentProject.Properties.SystemVariables)
            {
                if (variable.Name.ToLower().Equals(name.ToLower()))
                    return variable.Value == null ? "" : variable.Value.ToString();
            }
            return input;
        }

        private bool TryParseNumber(string text, out double number)
        {
            text = text.Trim();
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                return true;
            string swapped = text.Contains(",") ? text.Replace(',', '.') : text.Replace('.', ',');
            return double.TryParse(swapped, NumberStyles.Float, CultureInfo.CurrentCulture, out number);
        }

        #endregion

        #region Jukebox appointments

        /// <summary>
        /// Single appointments of the calendar that have not ended yet.
        /// </summary>
        private List<Appointment> NextJukeboxAppointments()
        {
            List<Appointment> next = new List<Appointment>();
            DateTime now = DateTime.Now;
            foreach (Appointment appointment in Program.CurrentProject.JukeboxAppointments.ToArray())
            {
                if (appointment.EndDate > now)
                    next.Add(appointment);
            }
            return next;
        }

        /// <summary>
        /// The coming occurrences of the series appointments, from today for up to 356 days as the
        /// calendar shows them: on the series' weekdays, not on excluded days, and ending before
        /// the expiration date. Occurrences that have ended are left out.
        /// </summary>
        private List<Appointment> NextJukeboxSerialAppointments()
        {
            List<Appointment> next = new List<Appointment>();
            DateTime now = DateTime.Now;

            foreach (Appointment series in Program.CurrentProject.JukeboxAppointmentSeries.ToArray())
            {
                DateTime firstDay = series.StartDate.Date > now.Date ? series.StartDate.Date : now.Date;
                TimeSpan startTime = series.StartDate.TimeOfDay;
                TimeSpan endTime = series.EndDate.TimeOfDay;

                for (int i = 0; i < 356; i++)
                {
                    DateTime day = firstDay.AddDays(i);
                    if (series.ExpirationDateUsed && day.CompareTo(series.ExpirationDate) >= 0)
                        break;
                    if (series.Weekdays.IndexOf(((int)day.DayOfWeek).ToString()) == -1)
                        continue;
                    if (series.IsExcluded(day))
                        continue;

                    DateTime start = day.Add(startTime);
                    DateTime end = day.Add(endTime);
                    if (end <= start)
                        end = end.AddDays(1);
                    if (end <= now)
                        continue;

                    Appointment occurrence = new Appointment();
                    occurrence.StartDate = start;
                    occurrence.EndDate = end;
                    occurrence.Title = series.Title;
                    occurrence.Loop = series.Loop;
                    occurrence.ParentSeriesAppointment = series;
                    next.Add(occurrence);
                }
            }
            return next;
        }

        #endregion
    }
}

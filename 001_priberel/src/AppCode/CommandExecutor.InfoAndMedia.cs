using System;
using System.Collections.Generic;
using System.Text;
using SharedLibrary.Code;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

using System.Threading;
using SharedLibrary.Devices;
using priberel.Controls;

using priberel.Controls.WF;
using priberel.Helper;
using priberel.DigitalSignage.Database;
using SharedLibrary.Code.Properties;
using SharedLibrary.Components;
using ObjectType = SharedLibrary.Code.Properties.ObjectType;

namespace priberel.AppCode
{
    public partial class CommandExecutor : ICommandExecutor
    {
        private const uint SPI_GETSCREENSAVEACTIVE = 0x0010;
        private const int GWL_STYLE = -16;
        private const int WS_CHILD = 0x40000000;
        private const int WS_CAPTION = 0x00C00000;
        private const int WS_THICKFRAME = 0x00040000;

        [DllImport("user32.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]
        private static extern bool SystemParametersInfoGetBool(uint uiAction, uint uiParam, ref bool pvParam, uint fWinIni);

        [DllImport("user32.dll", EntryPoint = "SetParent", SetLastError = true)]
        private static extern IntPtr SetParentWindow(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("user32.dll", EntryPoint = "MoveWindow", SetLastError = true)]
        private static extern bool MoveChildWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowStyle(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowStyle(IntPtr hWnd, int nIndex, int dwNewLong);

        private delegate void MediaPlayback(IxvaraControl control, DSMediaType type, string path, bool loop, string embedded, bool muteAudio);
        private delegate void AppointmentPlayback(IxvaraControl control, DSCurrentAppointment appointment);
        private delegate void ImageSlideshow(IxvaraControl control, byte[][] images, DateTime lastModified);
        private delegate void OverlayClear(IxvaraControl control);
        private delegate void WindowToFront(Form window);
        private delegate void AdminOpen(bool adminOnly);
        private delegate void ExecutableEmbed(IxvaraControl control, IntPtr windowHandle);

        private static readonly Random randomNumbers = new Random();
        private static NetworkProfile currentNetworkProfile = null;
        private static Dictionary<int, Process> embeddedExecutables = new Dictionary<int, Process>();

        private static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };
        private static readonly string[] mediaExtensions = { ".avi", ".mpg", ".mpeg", ".mp4", ".m4v", ".wmv", ".mov", ".mkv", ".flv", ".vob", ".mp3", ".wav", ".wma", ".ogg", ".jpg", ".jpeg", ".png", ".bmp", ".gif" };

        #region Result reporting

        /// <summary>
        /// Writes a getter result into the parent: text fields take it as text, status bars as
        /// value, everything else (labels, sliders, indicators "1"/"0", system variables) goes
        /// through SetStatus.
        /// </summary>
        private void ReportGetterResult(string text)
        {
            if (text == null)
                text = "";
            if (parentControl != null)
            {
                switch (parentControl.Properties.ObjectType)
                {
                    case ObjectType.Textfield:
                        parentControl.Text = text;
                        return;
                    case ObjectType.Statusbar:
                        try
                        {
                            parentControl.Value = (int)Math.Round(double.Parse(text));
                        }
                        catch (Exception)
                        {
                        }
                        return;
                }
            }
            SetStatus(text);
        }

        /// <summary>
        /// Same as ReportGetterResult(text), but indicators and on/off buttons show the state. A
        /// system variable receives 1/0, or the text when variableTakesText is set (for numeric
        /// results such as a signal strength).
        /// </summary>
        private void ReportGetterResult(string text, bool state, bool variableTakesText)
        {
            if (parentControl != null)
            {
                switch (parentControl.Properties.ObjectType)
                {
                    case ObjectType.Indicator:
                        SetStatus(state);
                        return;
                    case ObjectType.SWITCH:
                        SetStatus(state ? "1" : "0");
                        return;
                }
                ReportGetterResult(text);
            }
            else if (parentSystemVariable != null)
            {
                if (variableTakesText)
                    SetStatus(text);
                else
                    SetStatus(state);
            }
        }

        /// <summary>
        /// Indicator status collected by the getters of one run is applied once at the end: the
        /// indicator is on only if every collected status was on (several connection states on
        /// one lamp light it only when all are up). The list is emptied for the next run.
        /// </summary>
        private void FinalizeIndicatorStatusUpdate()
        {
            if (TemporaryIndicatorStatus.Count == 0)
                return;
            try
            {
                if (parentControl != null && parentControl is IIndicator)
                {
                    bool stateIsOn = true;
                    foreach (bool status in TemporaryIndicatorStatus)
                    {
                        stateIsOn = stateIsOn && status;
                    }
                    ((IIndicator)parentControl).StateIsOn = stateIsOn;
                }
            }
            catch (Exception ex)
            {
                Program.WriteLog("FinalizeIndicatorStatusUpdate: " + ex.Message);
            }
            finally
            {
                TemporaryIndicatorStatus.Clear();
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Runs the delegate on the screen's UI thread (queued, returns at once). Without a screen
        /// it runs on the calling thread.
        /// </summary>
        private void RunOnScreen(Delegate method, params object[] args)
        {
            if (Program.CurrentScreen != null && !Program.CurrentScreen.IsDisposed)
                Program.CurrentScreen.BeginInvoke(method, args);
            else
                method.DynamicInvoke(args);
        }

        private ConnectionController FindController(int connectionIndex)
        {
            if (connectionIndex >= 0 && connectionIndex < Program.CurrentProject.Controllers.Count)
                return Program.CurrentProject.Controllers[connectionIndex];
            Program.WriteLog("Connection at position " + connectionIndex + " does not exist. Total connection count: " + Program.CurrentProject.Controllers.Count);
            return null;
        }

        private ControlPropertiesChart FindChartProperties(int objectId)
        {
            ControlPropertiesChart chart = FindControlOrThrow(objectId).Properties as ControlPropertiesChart;
            if (chart == null)
                throw new Exception(RM.GetString("INVALID_OBJECT"));
            return chart;
        }

        private static bool HasExtension(string path, string[] extensions)
        {
            string extension = Path.GetExtension(path).ToLower();
            return Array.IndexOf(extensions, extension) > -1;
        }

        /// <summary>
        /// Media type of a file by its extension; unknown extensions are played as video.
        /// </summary>
        private static DSMediaType MediaTypeOfFile(string path)
        {
            if (HasExtension(path, imageExtensions))
                return DSMediaType.Image;
            switch (Path.GetExtension(path).ToLower())
            {
                case ".pdf":
                    return DSMediaType.PDF;
                case ".swf":
                    return DSMediaType.SWF;
                case ".ppt":
                case ".pptx":
                case ".pps":
                case ".ppsx":
                    return DSMediaType.PPT;
                case ".txt":
                    return DSMediaType.Text;
                case ".htm":
                case ".html":
                    return DSMediaType.Website;
                case ".m3u":
                case ".pls":
                case ".wpl":
                case ".asx":
                    return DSMediaType.Playlist;
                case ".exe":
                    return DSMediaType.Executable;
                default:
                    return DSMediaType.Video;
            }
        }

        private static string OnOffText(bool on, string onKey, string offKey)
        {
            return on ? RM.GetString(onKey) : RM.GetString(offKey);
        }

        /// <summary>
        /// Expands the placeholders of a date format: %H hour (00-23), %I hour (1-12), %M minute,
        /// %S second, %d day, %m month, %Y year, %y two-digit year, %p a.m./p.m., %A weekday,
        /// %B month name, %% a percent sign. Other text is copied.
        /// </summary>
        private string FormatDateTime(string format, DateTime now)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < format.Length; i++)
            {
                if (format[i] == '%' && i + 1 < format.Length)
                {
                    i++;
                    switch (format[i])
                    {
                        case 'H': result.Append(Expand(now.Hour)); break;
                        case 'I': result.Append(Hour12(now.Hour)); break;
                        case 'M': result.Append(Expand(now.Minute)); break;
                        case 'S': result.Append(Expand(now.Second)); break;
                        case 'd': result.Append(Expand(now.Day)); break;
                        case 'm': result.Append(Expand(now.Month)); break;
                        case 'Y': result.Append(now.Year); break;
                        case 'y': result.Append(Expand(now.Year % 100)); break;
                        case 'p': result.Append(GetAMorPM()); break;
                        case 'A': result.Append(now.ToString("dddd")); break;
                        case 'B': result.Append(now.ToString("MMMM")); break;
                        case '%': result.Append('%'); break;
                        default:
                            result.Append('%').Append(format[i]);
                            break;
                    }
                }
                else
                    result.Append(format[i]);
            }
            return result.ToString();
        }

        #endregion

        #region System variables

        /// <summary>
        /// Assigns value to the named variable. With addToValue the value is added to the current
        /// one: numerically when both are numbers, otherwise as appended text.
        /// </summary>
        private void AssignSystemVariable(string variableName, object value, bool addToValue)
        {
            SystemVariable variable = Program.CurrentProject.Properties.FindSystemVariable(variableName);
            if (variable == null)
            {
                Program.WriteLog("System variable '" + variableName + "' does not exist.");
                return;
            }

            object newValue = value;
            if (addToValue && variable.Value != null)
            {
                string current = variable.Value.ToString();
                string addition = value == null ? "" : value.ToString();
                long currentInt, additionInt;
                double currentNumber, additionNumber;
                if (long.TryParse(current, out currentInt) && long.TryParse(addition, out additionInt))
                    newValue = currentInt + additionInt;
                else if (double.TryParse(current, out currentNumber) && double.TryParse(addition, out additionNumber))
                    newValue = currentNumber + additionNumber;
                else
                    newValue = current + addition;
            }
            SetSystemVariableValue(variable, newValue);
        }

        private void GetSystemVariable(string variableName)
        {
            SystemVariable variable = Program.CurrentProject.Properties.FindSystemVariable(variableName);
            if (variable == null)
            {
                Program.WriteLog("System variable '" + variableName + "' does not exist.");
                return;
            }
            ReportGetterResult(variable.Value == null ? "" : variable.Value.ToString());
        }

        /// <summary>
        /// Reads the "name=value" lines of the file written by SaveVariable / SaveAllVariables. A
        /// missing file gives no lines.
        /// </summary>
        private string[] ReadVariableLines(string fileName)
        {
            string path = VariableFilePath(fileName);
            if (!File.Exists(path))
            {
                Program.WriteLog("Variable file '" + path + "' does not exist.");
                return new string[0];
            }
            return File.ReadAllLines(path, Encoding.UTF8);
        }

        /// <summary>
        /// Each line holds "name=value"; the value is everything after the first '='.
        /// </summary>
        private void LoadVariableFromLine(string line)
        {
            int separator = line.IndexOf('=');
            if (separator <= 0)
                return;
            SystemVariable variable = Program.CurrentProject.Properties.FindSystemVariable(line.Substring(0, separator));
            if (variable != null)
                SetSystemVariableValue(variable, line.Substring(separator + 1));
        }

        private void LoadVariable(string variableName, string fileName)
        {
            string[] lines = ReadVariableLines(fileName);
            // FindVariableLineIndex matches by prefix, so the exact "name=" is searched for first.
            int index = FindVariableLineIndex(lines, variableName + "=");
            if (index > -1)
                LoadVariableFromLine(lines[index]);
            else
                Program.WriteLog("System variable '" + variableName + "' not found in '" + fileName + "'.");
        }

        private void LoadAllVariables(string fileName)
        {
            foreach (string line in ReadVariableLines(fileName))
            {
                LoadVariableFromLine(line);
            }
        }

        private void GenerateRandomNumber(int minimum, int maximum)
        {
            if (minimum > maximum)
            {
                int temp = minimum;
                minimum = maximum;
                maximum = temp;
            }
            int number;
            lock (randomNumbers)
            {
                // Every whole number from minimum to maximum, both included, is equally likely.
                number = (int)(minimum + (long)(randomNumbers.NextDouble() * ((long)maximum - minimum + 1)));
            }
            ReportGetterResult(number.ToString());
        }

        private void GetDateTime(string format)
        {
            ReportGetterResult(FormatDateTime(format, DateTime.Now));
        }

        private void GetObjectValue(int objectId)
        {
            IxvaraControl control = FindControlOrThrow(objectId);
            switch (control.Properties.ObjectType)
            {
                case ObjectType.Textfield:
                case ObjectType.Label:
                    ReportGetterResult(control.Text);
                    break;
                default:
                    ReportGetterResult(control.Value.ToString());
                    break;
            }
        }

        #endregion

        #region Window and application

        private void Close()
        {
            ProjectExecutor.Close();
        }

        private void ButtonExecute(int objectId)
        {
            if (Program.CurrentScreen != null)
                Program.CurrentScreen.BeginInvoke(Program.CurrentProject.ButtonClickObjectIndexDelegate, objectId);
            else
                Program.CurrentProject.ButtonClickObjectIndexDelegate(objectId);
        }

        /// <summary>
        /// Brings the main program window forward; each form is handled on its own UI thread.
        /// </summary>
        private void BringMainWindowToFront()
        {
            if (Program.ProjectView != null && !Program.ProjectView.IsDisposed)
                Program.ProjectView.BeginInvoke(new WindowToFront(WindowToFrontMethod), Program.ProjectView);
        }

        /// <summary>
        /// Brings the running project screen forward.
        /// </summary>
        private void BringToFront()
        {
            if (Program.CurrentScreen != null && !Program.CurrentScreen.IsDisposed)
                Program.CurrentScreen.BeginInvoke(new WindowToFront(WindowToFrontMethod), Program.CurrentScreen);
        }

        private void WindowToFrontMethod(Form window)
        {
            if (window.WindowState == FormWindowState.Minimized)
            {
                // The project screen goes back to the window state its settings ask for.
                if (ReferenceEquals(window, Program.CurrentScreen) && Program.MySettings.ScreenFullscreen)
                    window.WindowState = FormWindowState.Maximized;
                else
                    window.WindowState = FormWindowState.Normal;
            }
            window.Show();
            window.BringToFront();
            window.Activate();
            try
            {
                SetForegroundWindow(window.Handle);
            }
            catch (Exception ex)
            {
                Program.WriteLog("BringToFront: " + ex.Message);
            }
        }

        private void GetScreensaverEnabled()
        {
            bool active = false;
            SystemParametersInfoGetBool(SPI_GETSCREENSAVEACTIVE, 0, ref active, 0);
            ReportGetterResult(OnOffText(active, "ENABLED", "DISABLED"), active, false);
        }

        #endregion

        #region Connections

        private void ConnectAll()
        {
            // Started one after another with a short pause, as the project start does.
            foreach (ConnectionController controller in Program.CurrentProject.Controllers)
            {
                Thread.Sleep(100);
                controller.Start();
            }
            Program.CurrentProject.ConnectionsEnabled = true;
        }

        private void DisconnectAll()
        {
            foreach (ConnectionController controller in Program.CurrentProject.Controllers)
            {
                controller.Stop();
            }
            Program.CurrentProject.ConnectionsEnabled = false;
        }

        private void ConnectionConnect(int connectionIndex)
        {
            ConnectionController controller = FindController(connectionIndex);
            if (controller != null)
                controller.Start();
        }

        private void ConnectionDisconnect(int connectionIndex)
        {
            ConnectionController controller = FindController(connectionIndex);
            if (controller != null)
                controller.Stop();
        }

        private void ConnectionReconnect(int connectionIndex)
        {
            ConnectionController controller = FindController(connectionIndex);
            if (controller != null)
            {
                controller.Stop();
                controller.Start();
            }
        }

        private void GetConnectionState(int connectionIndex)
        {
            ConnectionController controller = FindController(connectionIndex);
            if (controller != null)
            {
                bool connected = controller.Connected;
                ReportGetterResult(OnOffText(connected, "CONNECTED", "DISCONNECTED"), connected, false);
            }
        }

        private void GetLastReceivedString(int connectionIndex)
        {
            ConnectionController controller = FindController(connectionIndex);
            if (controller != null)
                ReportGetterResult(controller.LastReceivedString);
        }

        private void GetLastErrorOrWarning(int connectionIndex)
        {
            ConnectionController controller = FindController(connectionIndex);
            if (controller != null)
                ReportGetterResult(controller.ErrorMessage);
        }

        /// <summary>
        /// Points the control server link at ip:port (kept in the settings) and connects anew.
        /// </summary>
        private void ControlServerConnect(string ip, int port)
        {
            Program.MySettings.ServerIP = ip;
            Program.MySettings.ServerPort = port;
            Program.MySettings.Save();

            if (Program.Server == null)
                Program.Server = new ControlServer();
            if (Program.Server.Connected)
                Program.Server.Disconnect();
            Program.Server.Connect();
        }

        private void ControlServerDisconnect()
        {
            if (Program.Server != null)
                Program.Server.Disconnect();
        }

        private void GetControlServerStatus()
        {
            bool connected = Program.Server != null && Program.Server.Connected;
            ReportGetterResult(OnOffText(connected, "CONNECTED", "DISCONNECTED"), connected, false);
        }

        private void GetControlServerIP()
        {
            ReportGetterResult(Program.MySettings.ServerIP);
        }

        private void GetControlServerName()
        {
            ReportGetterResult(Program.MySettings.ServerName);
        }

        private void GetMulticastStatus()
        {
            bool connected = Program.MySettings.MulticastEnabled && Program.Multicast != null && Program.Multicast.Connected;
            ReportGetterResult(OnOffText(connected, "CONNECTED", "DISCONNECTED"), connected, false);
        }

        /// <summary>
        /// The multicast group the station announces itself in.
        /// </summary>
        private void GetMulticastAddress()
        {
            ReportGetterResult(Program.MulticastIP);
        }

        /// <summary>
        /// Lists the stations announced over multicast, one per line.
        /// </summary>
        private void GetMulticastDevices()
        {
            StringBuilder devices = new StringBuilder();
            if (Program.MulticastDevices != null)
            {
                lock (Program.MulticastDevices)
                {
                    foreach (string device in Program.MulticastDevices)
                    {
                        if (devices.Length > 0)
                            devices.Append("\r\n");
                        devices.Append(device);
                    }
                }
            }
            ReportGetterResult(devices.ToString());
        }

        private void GetDigitalSignageConnectionState()
        {
            bool connected = Program.DigitalSignageDBDisplay != null && Program.DigitalSignageDBDisplay.Connected;
            ReportGetterResult(OnOffText(connected, "CONNECTED", "DISCONNECTED"), connected, false);
        }

        /// <summary>
        /// Minutes until the display's next appointment as kept by the signage checker: 0 while
        /// one runs, -1 when none is known.
        /// </summary>
        private void GetDigitalSignageTimeToNextAppointment()
        {
            if (Program.DigitalSignageDBDisplay != null)
                ReportGetterResult(Program.DigitalSignageDBDisplay.TimeToNextAppointment.ToString());
            else
                ReportGetterResult("-1");
        }

        #endregion

        #region Machine information

        private void GetBatteryState()
        {
            IxvaraPowerStatus powerStatus = new IxvaraPowerStatus();
            // 255 means the charge is unknown, e.g. on a machine without battery.
            string percent = powerStatus.BatteryLifePercent == 255 ? "" : powerStatus.BatteryLifePercent.ToString();
            bool batteryOk = (powerStatus.BatteryFlag & (IxvaraPowerStatus._BatteryFlag.Low | IxvaraPowerStatus._BatteryFlag.Critical)) == 0
                || powerStatus.BatteryFlag == IxvaraPowerStatus._BatteryFlag.Unknown
                || powerStatus.ACLineStatus == IxvaraPowerStatus._ACLineStatus.Online;
            ReportGetterResult(percent, batteryOk, true);
        }

        private void GetWirelessStrength()
        {
            double strength = new MachineInfo().GetWirelessStrength();
            ReportGetterResult(((int)Math.Round(strength)).ToString(), Program.WirelessStatus && strength > 0, true);
        }

        private void GetMemoryUsage()
        {
            MemoryStatus memoryStatus;
            ComputerOperations.GlobalMemoryStatus(out memoryStatus);
            ReportGetterResult(((int)memoryStatus.MemoryLoad).ToString());
        }

        private void GetMacAddress()
        {
            string mac = Program.LocalMACAddress;
            if (string.IsNullOrEmpty(mac))
            {
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (adapter.OperationalStatus == OperationalStatus.Up && adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        byte[] bytes = adapter.GetPhysicalAddress().GetAddressBytes();
                        if (bytes.Length == 0)
                            continue;
                        string[] parts = new string[bytes.Length];
                        for (int i = 0; i < bytes.Length; i++)
                            parts[i] = bytes[i].ToString("X2");
                        mac = string.Join(":", parts);
                        break;
                    }
                }
            }
            ReportGetterResult(mac);
        }

        private void GetLocalIP()
        {
            string ip = Program.LocalIPAddress;
            if (string.IsNullOrEmpty(ip))
            {
                foreach (IPAddress address in Dns.GetHostAddresses(Dns.GetHostName()))
                {
                    if (address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(address))
                    {
                        ip = address.ToString();
                        break;
                    }
                }
            }
            ReportGetterResult(ip);
        }

        private static bool AdapterIsUp(bool wireless)
        {
            foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback || adapter.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                    continue;
                if ((adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) == wireless && adapter.OperationalStatus == OperationalStatus.Up)
                    return true;
            }
            return false;
        }

        private void GetWlanAdapterStatus()
        {
            bool up = AdapterIsUp(true);
            ReportGetterResult(OnOffText(up, "CONNECTED", "DISCONNECTED"), up, false);
        }

        private void GetLANAdapterStatus()
        {
            bool up = AdapterIsUp(false);
            ReportGetterResult(OnOffText(up, "CONNECTED", "DISCONNECTED"), up, false);
        }

        private void GetWatchdogStatus()
        {
            bool active = Program.WirelessWatchdogStatus;
            ReportGetterResult(OnOffText(active, "ENABLED", "DISABLED"), active, false);
        }

        private void GetCurrentNetworkProfile()
        {
            ReportGetterResult(currentNetworkProfile != null ? currentNetworkProfile.Name : "");
        }

        /// <summary>
        /// Loads "&lt;name&gt;.xml" (a serialized NetworkProfile) from the NetworkProfiles folder
        /// and applies it to its adapter with netsh: address, DNS and, for a wireless profile, the
        /// WLAN profile and connection. The watchdog setting follows the profile.
        /// </summary>
        private void LoadNetworkProfile(string profileName)
        {
            string path = profileName;
            if (!Path.IsPathRooted(path))
                path = Program.CommonAppDataPath + "\\NetworkProfiles\\" + profileName;
            if (!path.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
                path += ".xml";

            NetworkProfile profile;
            using (FileStream stream = File.OpenRead(path))
            {
                profile = (NetworkProfile)new XmlSerializer(typeof(NetworkProfile)).Deserialize(stream);
            }
            if (string.IsNullOrEmpty(profile.Name))
                profile.Name = Path.GetFileNameWithoutExtension(path);

            string adapter = profile.NetworkAdapter;
            if (!string.IsNullOrEmpty(adapter))
            {
                if (profile.DHCP)
                {
                    RunNetsh("interface ip set address name=\"" + adapter + "\" source=dhcp");
                    RunNetsh("interface ip set dns name=\"" + adapter + "\" source=dhcp");
                }
                else
                {
                    RunNetsh("interface ip set address name=\"" + adapter + "\" static " + profile.IP + " " + profile.Subnet +
                        (string.IsNullOrEmpty(profile.Gateway) ? "" : " " + profile.Gateway + " 1"));
                    if (!string.IsNullOrEmpty(profile.DNS1))
                        RunNetsh("interface ip set dns name=\"" + adapter + "\" static " + profile.DNS1);
                    if (!string.IsNullOrEmpty(profile.DNS2))
                        RunNetsh("interface ip add dns name=\"" + adapter + "\" " + profile.DNS2 + " index=2");
                }
            }

            if (!string.IsNullOrEmpty(profile.NetworkSSID))
            {
                string profileFile = Path.Combine(Path.GetTempPath(), "wlan_" + profile.Name + ".xml");
                File.WriteAllText(profileFile, BuildWlanProfile(profile), Encoding.UTF8);
                try
                {
                    string onInterface = string.IsNullOrEmpty(adapter) ? "" : " interface=\"" + adapter + "\"";
                    RunNetsh("wlan add profile filename=\"" + profileFile + "\"" + onInterface);
                    RunNetsh("wlan connect name=\"" + profile.NetworkSSID + "\" ssid=\"" + profile.NetworkSSID + "\"" + onInterface);
                }
                finally
                {
                    // The file holds the network key in plain text.
                    File.Delete(profileFile);
                }
            }

            currentNetworkProfile = profile;
            Program.WirelessWatchdogStatus = profile.ConnectionWatchdogActivated;
            EventLogger.Log("SYSTEM;Network profile loaded;" + profile.Name);
        }

        /// <summary>
        /// WLAN profile document for "netsh wlan add profile": infrastructure (ESS) or ad hoc
        /// (IBSS), authentication and cipher from NetworkAuthMode (WPA2, WPA, WEP or open).
        /// </summary>
        private static string BuildWlanProfile(NetworkProfile profile)
        {
            string mode = (profile.NetworkAuthMode ?? "").ToUpper();
            string authentication = "open", encryption = "none", keyType = "passPhrase";
            if (mode.Contains("WPA2"))
            {
                authentication = "WPA2PSK";
                encryption = "AES";
            }
            else if (mode.Contains("WPA"))
            {
                authentication = "WPAPSK";
                encryption = "TKIP";
            }
            else if (mode.Contains("WEP") || mode.Contains("SHARED"))
            {
                authentication = mode.Contains("SHARED") ? "shared" : "open";
                encryption = "WEP";
                keyType = "networkKey";
            }
            string ssid = System.Security.SecurityElement.Escape(profile.NetworkSSID);

            StringBuilder xml = new StringBuilder();
            xml.Append("<?xml version=\"1.0\"?>\r\n");
            xml.Append("<WLANProfile xmlns=\"http://www.microsoft.com/networking/WLAN/profile/v1\">\r\n");
            xml.Append("<name>" + ssid + "</name>\r\n");
            xml.Append("<SSIDConfig><SSID><name>" + ssid + "</name></SSID></SSIDConfig>\r\n");
            xml.Append("<connectionType>" + (profile.NetworkInfrastructure ? "ESS" : "IBSS") + "</connectionType>\r\n");
            xml.Append("<connectionMode>" + (profile.NetworkInfrastructure ? "auto" : "manual") + "</connectionMode>\r\n");
            xml.Append("<MSM><security>\r\n");
            xml.Append("<authEncryption><authentication>" + authentication + "</authentication><encryption>" + encryption + "</encryption><useOneX>false</useOneX></authEncryption>\r\n");
            if (encryption != "none" && !string.IsNullOrEmpty(profile.NetworkKey))
                xml.Append("<sharedKey><keyType>" + keyType + "</keyType><protected>false</protected><keyMaterial>" + System.Security.SecurityElement.Escape(profile.NetworkKey) + "</keyMaterial></sharedKey>\r\n");
            xml.Append("</security></MSM>\r\n");
            xml.Append("</WLANProfile>\r\n");
            return xml.ToString();
        }

        private static void RunNetsh(string arguments)
        {
            Process proc = new Process();
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.FileName = "netsh";
            proc.StartInfo.Arguments = arguments;
            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.UseShellExecute = false;
            proc.Start();
            string output = proc.StandardOutput.ReadToEnd();
            proc.WaitForExit();
            if (proc.ExitCode != 0)
                Program.WriteLog("netsh " + arguments + " failed (" + proc.ExitCode + "): " + output);
        }

        #endregion

        #region Charts

        private void GetChart12HourMin(int objectId)
        {
            ReportGetterResult(FindChartProperties(objectId).HourMin12.ToString());
        }

        private void GetChart12HourMax(int objectId)
        {
            ReportGetterResult(FindChartProperties(objectId).HourMax12.ToString());
        }

        private void GetChart24HourMin(int objectId)
        {
            ReportGetterResult(FindChartProperties(objectId).HourMin24.ToString());
        }

        private void GetChart24HourMax(int objectId)
        {
            ReportGetterResult(FindChartProperties(objectId).HourMax24.ToString());
        }

        private void GetChartWeekMin(int objectId)
        {
            ReportGetterResult(FindChartProperties(objectId).WeekMin.ToString());
        }

        private void GetChartWeekMax(int objectId)
        {
            ReportGetterResult(FindChartProperties(objectId).WeekMax.ToString());
        }

        #endregion

        #region Media fields

        /// <summary>
        /// Opens the digital signage administration on the screen's UI thread, or brings the one
        /// already open to the front.
        /// </summary>
        private void DigitalSignageAdmin(bool adminOnly)
        {
            RunOnScreen(new AdminOpen(DigitalSignageAdminMethod), adminOnly);
        }

        private void DigitalSignageAdminMethod(bool adminOnly)
        {
            if (Program.CurrentScreen.DSAdmin == null || Program.CurrentScreen.DSAdmin.IsDisposed)
            {
                Program.CurrentScreen.DSAdmin = new priberel.DigitalSignage.Forms.DSAdmin(adminOnly);
                if (Program.MySettings.TopMost)
                    Program.CurrentScreen.DSAdmin.TopMost = true;
                Program.CurrentScreen.DSAdmin.Show();
            }
            else
            {
                if (Program.CurrentScreen.DSAdmin.WindowState == FormWindowState.Minimized)
                    Program.CurrentScreen.DSAdmin.WindowState = FormWindowState.Normal;
                Program.CurrentScreen.DSAdmin.Show();
                Program.CurrentScreen.DSAdmin.BringToFront();
                Program.CurrentScreen.DSAdmin.Activate();
            }
        }

        private void ClearOverlayDrawing(int objectId)
        {
            RunOnScreen(new OverlayClear(ClearOverlayDrawingMethod), FindControlOrThrow(objectId));
        }

        private void ClearOverlayDrawingMethod(IxvaraControl control)
        {
            if (control.Properties.OverlayImage != null)
            {
                control.Properties.OverlayImage.Dispose();
                control.Properties.OverlayImage = null;
            }
            control.Invalidate();
        }

        /// <summary>
        /// Plays a medium in a field the way a signage appointment does: the field's current
        /// playback is stopped, then the new one started, on the screen's UI thread.
        /// </summary>
        private void PlayMediaInObject(int objectId, DSMediaType type, string path, bool loop, string embedded, bool muteAudio)
        {
            IxvaraControl control = FindControlOrThrow(objectId);
            RunOnScreen(new MediaPlayback(PlayMediaInObjectMethod), control, type, path, loop, embedded, muteAudio);
        }

        private void PlayMediaInObjectMethod(IxvaraControl control, DSMediaType type, string path, bool loop, string embedded, bool muteAudio)
        {
            try
            {
                // Fields without playback of their own (labels) simply show a text.
                if (type == DSMediaType.Text && !(control is ITextfield) && !(control is IMedia))
                {
                    control.Text = embedded;
                    return;
                }
                control.StopPlaybackIndividual(true, true, false);
                control.StartPlaybackIndividual(type, path, loop, embedded, muteAudio);
            }
            catch (Exception ex)
            {
                Program.WriteLog("Play " + type + " '" + path + "' in " + control.Properties.Name + ": " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows an image file; media fields get it directly as their image (read into memory so
        /// the file stays free), other fields through their playback.
        /// </summary>
        private void LoadImageToObject(int objectId, string path)
        {
            IxvaraControl control = FindControlOrThrow(objectId);
            if (control is IMedia)
            {
                byte[][] images = new byte[][] { File.ReadAllBytes(path) };
                RunOnScreen(new ImageSlideshow(ImageSlideshowMethod), control, images, File.GetLastWriteTime(path));
            }
            else
                PlayMediaInObject(objectId, DSMediaType.Image, path, false, "", true);
        }

        /// <summary>
        /// Shows every image of the folder (sorted by name) as a looping slideshow.
        /// </summary>
        private void LoadImageFolderToObject(int objectId, string folder)
        {
            IxvaraControl control = FindControlOrThrow(objectId);
            if (!(control is IMedia))
                throw new Exception(RM.GetString("INVALID_OBJECT"));

            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles(folder))
            {
                if (HasExtension(file, imageExtensions))
                    files.Add(file);
            }
            files.Sort(StringComparer.OrdinalIgnoreCase);

            byte[][] images = new byte[files.Count][];
            DateTime lastModified = DateTime.MinValue;
            for (int i = 0; i < files.Count; i++)
            {
                images[i] = File.ReadAllBytes(files[i]);
                DateTime modified = File.GetLastWriteTime(files[i]);
                if (modified > lastModified)
                    lastModified = modified;
            }
            RunOnScreen(new ImageSlideshow(ImageSlideshowMethod), control, images, lastModified);
        }

        private void ImageSlideshowMethod(IxvaraControl control, byte[][] images, DateTime lastModified)
        {
            IMedia media = (IMedia)control;
            // Whatever the field plays (browser, viewer, playlist) ends first, and the loop is
            // switched off before the images change, as the other image commands do.
            control.StopPlaybackIndividual(true, false, false);
            media.EnableImageLoop = false;
            // Cleared so the pictures are shown even when the same files were shown before.
            media.LastImageCreationTime = DateTime.MinValue;
            media.UpdateImagesFromByteArray(images, lastModified);
            control.Invalidate();
        }

        private void LoadTextToObject(int objectId, string text)
        {
            PlayMediaInObject(objectId, DSMediaType.Text, "", false, text, true);
        }

        private void LoadVideoToObject(int objectId, string path, bool loop, bool muteAudio)
        {
            PlayMediaInObject(objectId, DSMediaType.Video, path, loop, "", muteAudio);
        }

        /// <summary>
        /// zoom is a factor (1 = 100 %). A factor other than 1 is given to the PDF viewer as the
        /// "#zoom=" open parameter of the document address; it also travels as embedded text.
        /// </summary>
        private void LoadPDFToObject(int objectId, string path, bool loop, string zoom)
        {
            double factor;
            if (double.TryParse(zoom, out factor) && factor > 0 && factor != 1 && File.Exists(path))
                path = new Uri(Path.GetFullPath(path)).AbsoluteUri + "#zoom=" + (int)Math.Round(factor * 100);
            PlayMediaInObject(objectId, DSMediaType.PDF, path, loop, zoom, true);
        }

        private void LoadSWFToObject(int objectId, string path)
        {
            PlayMediaInObject(objectId, DSMediaType.SWF, path, true, "", false);
        }

        private void LoadPPTToObject(int objectId, string path, bool loop)
        {
            PlayMediaInObject(objectId, DSMediaType.PPT, path, loop, "", true);
        }

        /// <summary>
        /// Live video of capture channel channelIndex: the channel's capture settings (from the
        /// program settings) are the path, the channel number the embedded text.
        /// </summary>
        private void LoadLiveVideoToObject(int objectId, bool muteAudio, int channelIndex)
        {
            string settings = "";
            if (Program.MySettings.LiveVideoChannels != null && channelIndex >= 0 && channelIndex < Program.MySettings.LiveVideoChannels.Count)
                settings = Program.MySettings.LiveVideoChannels[channelIndex].ToString();
            PlayMediaInObject(objectId, DSMediaType.Live, settings, false, channelIndex.ToString(), muteAudio);
        }

        /// <summary>
        /// Plays folder\file (or file alone when it is a full path) with the playback its
        /// extension asks for; text files show their content.
        /// </summary>
        private void LoadSelectedFileToObject(int objectId, string folder, string file, bool loop, bool muteAudio)
        {
            string path = Path.IsPathRooted(file) || string.IsNullOrEmpty(folder) ? file : Path.Combine(folder, file);
            DSMediaType type = MediaTypeOfFile(path);
            switch (type)
            {
                case DSMediaType.Image:
                    LoadImageToObject(objectId, path);
                    break;
                case DSMediaType.Text:
                    PlayMediaInObject(objectId, DSMediaType.Text, path, loop, File.ReadAllText(path, Encoding.Default), muteAudio);
                    break;
                case DSMediaType.Executable:
                    LoadExecutableToObject(objectId, path, "", 0);
                    break;
                case DSMediaType.Playlist:
                    LoadPlaylistToObject(objectId, path, loop);
                    break;
                default:
                    PlayMediaInObject(objectId, type, path, loop, "", muteAudio);
                    break;
            }
        }

        /// <summary>
        /// Plays every media file of the folder in name order, as PlayFileSequenceInObject plays
        /// them.
        /// </summary>
        private void LoadMediaFolderToObject(int objectId, string folder, bool loop)
        {
            List<string> files = new List<string>();
            foreach (string file in Directory.GetFiles(folder))
            {
                if (HasExtension(file, mediaExtensions))
                    files.Add(Path.GetFullPath(file));
            }
            files.Sort(StringComparer.OrdinalIgnoreCase);
            PlayFileSequenceInObject(objectId, files, loop, false);
        }

        /// <summary>
        /// Entries of an M3U or PLS playlist file; relative entries are taken from the
        /// playlist's folder.
        /// </summary>
        private static List<string> ReadPlaylistFile(string playlistFile)
        {
            List<string> files = new List<string>();
            string folder = Path.GetDirectoryName(Path.GetFullPath(playlistFile));
            bool pls = Path.GetExtension(playlistFile).ToLower() == ".pls";
            foreach (string rawLine in File.ReadAllLines(playlistFile, Encoding.Default))
            {
                string line = rawLine.Trim();
                if (pls)
                {
                    // PLS entries look like "File1=C:\media\clip.mp4".
                    if (!line.StartsWith("File", StringComparison.OrdinalIgnoreCase) || line.IndexOf('=') < 0)
                        continue;
                    line = line.Substring(line.IndexOf('=') + 1).Trim();
                }
                else if (line.StartsWith("#"))
                    continue;
                if (line == "")
                    continue;
                if (line.Contains("://"))
                    files.Add(line);
                else
                    files.Add(Path.IsPathRooted(line) ? line : Path.Combine(folder, line));
            }
            return files;
        }

        /// <summary>
        /// Plays files (full paths or addresses) one after another through the field's own
        /// playlist playback, as a signage playlist plays: each picture for the field's image
        /// duration; any other file as a video, which the playback gives the field's image
        /// duration when more entries follow; from the start again when loop is set.
        /// </summary>
        private void PlayFileSequenceInObject(int objectId, List<string> files, bool loop, bool muteAudio)
        {
            IxvaraControl control = FindControlOrThrow(objectId);
            int imageDuration = 5000;
            if (control.Properties is ControlPropertiesMedia && ((ControlPropertiesMedia)control.Properties).ImageDuration > 0)
                imageDuration = ((ControlPropertiesMedia)control.Properties).ImageDuration;

            DSCurrentAppointment appointment = new DSCurrentAppointment();
            appointment.PlaylistEntries = new List<DSPlaylistEntry>();
            foreach (string file in files)
            {
                bool picture = HasExtension(file, imageExtensions);
                DSPlaylistEntry entry = new DSPlaylistEntry(0, appointment.PlaylistEntries.Count, picture ? imageDuration : 0, false, 0, 0, muteAudio);
                entry.MediaObject = new DSMediaobject(0);
                entry.MediaObject.FullName = file;
                entry.MediaObject.Type = picture ? DSMediaType.Image : DSMediaType.Video;
                appointment.PlaylistEntries.Add(entry);
            }
            appointment.LoopPlaylistEntries = loop;

            RunOnScreen(new AppointmentPlayback(PlayAppointmentMethod), control, appointment);
        }

        /// <summary>
        /// A playlist file (M3U, PLS, or one the player reads itself) is played in the field. Any
        /// other name is looked up among the digital signage playlists: its entries' media are
        /// fetched into the local signage folder and the list is played in the field like an
        /// appointment lasting until the next command.
        /// </summary>
        private void LoadPlaylistToObject(int objectId, string playlistName, bool loop)
        {
            IxvaraControl control = FindControlOrThrow(objectId);
            if (File.Exists(playlistName))
            {
                string extension = Path.GetExtension(playlistName).ToLower();
                if (extension == ".m3u" || extension == ".m3u8" || extension == ".pls")
                    PlayFileSequenceInObject(objectId, ReadPlaylistFile(playlistName), loop, false);
                else
                    PlayMediaInObject(objectId, DSMediaType.Video, playlistName, loop, "", false);
                return;
            }

            if (Program.DigitalSignageDBDisplay == null)
                Program.ConnectDigitalSignageDB(DSMode.Display);
            DSBackend db = Program.DigitalSignageDBDisplay;
            if (!db.Connected)
                db.Connect(DSMode.Display);

            DSCurrentAppointment appointment = new DSCurrentAppointment();
            lock (db)
            {
                DSPlaylist playlist = db.PlaylistByName(playlistName);
                if (playlist == null)
                    throw new Exception("Playlist '" + playlistName + "' not found.");

                appointment.PlaylistId = playlist.ID;
                appointment.PlaylistEntries = db.PlaylistEntriesAt(playlist.ID);
                if (appointment.PlaylistEntries == null)
                    appointment.PlaylistEntries = new List<DSPlaylistEntry>();
                foreach (DSPlaylistEntry entry in appointment.PlaylistEntries)
                {
                    if (entry.MediaObject == null)
                        entry.MediaObject = db.MediaObjectAt(entry.MediaObjectID);
                }
            }
            appointment.AppointmentId = 0;
            appointment.DateTimeStart = DateTime.Now;
            appointment.DateTimeEnd = DateTime.MaxValue;
            appointment.FieldName = control.Properties.Name;
            appointment.SlaveId = Program.MySettings.DSDisplayID;
            appointment.LoopPlaylistEntries = loop;
            appointment.StartPageName = "";
            appointment.IsRandom = false;

            foreach (DSPlaylistEntry entry in appointment.PlaylistEntries)
            {
                DownloadSignageMedia(db, entry.MediaObject);
            }

            RunOnScreen(new AppointmentPlayback(PlayAppointmentMethod), control, appointment);
        }

        private void PlayAppointmentMethod(IxvaraControl control, DSCurrentAppointment appointment)
        {
            try
            {
                control.StopPlaybackIndividual(true, true, false);
                control.PlayAppointment(appointment);
            }
            catch (Exception ex)
            {
                Program.WriteLog("Play playlist in " + control.Properties.Name + ": " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies a file medium (image, PDF, video, SWF, PPT) from the signage storage (shared
        /// folder or FTP) into the local signage folder when it is not there yet.
        /// </summary>
        private void DownloadSignageMedia(DSBackend db, DSMediaobject mediaObject)
        {
            if (mediaObject == null)
                return;
            if (mediaObject.Type != DSMediaType.Image && mediaObject.Type != DSMediaType.PDF && mediaObject.Type != DSMediaType.Video &&
                mediaObject.Type != DSMediaType.SWF && mediaObject.Type != DSMediaType.PPT)
                return;

            string targetPath = Program.MySettings.PathDSFiles + mediaObject.FolderPath;
            if (File.Exists(targetPath + mediaObject.FullName))
                return;

            try
            {
                priberel.DigitalSignage.IFileStorage storage;
                string sourcePath;
                DSSettings settings;
                lock (db)
                    settings = db.Settings;
                if (settings.TransferMode == priberel.DigitalSignage.Database.TransferMode.SharedFolder)
                {
                    sourcePath = settings.PathSharedFolder + mediaObject.FolderPath;
                    storage = new priberel.DigitalSignage.FileStorageShared();
                }
                else
                {
                    sourcePath = mediaObject.FolderPath;
                    storage = new priberel.DigitalSignage.FileStorageFTP();
                }
                storage.Database = db;

                if (!Directory.Exists(targetPath))
                    Directory.CreateDirectory(targetPath);
                if (storage.FileExists(sourcePath + mediaObject.FullName))
                    storage.DownloadMedia(sourcePath + mediaObject.FullName, targetPath + mediaObject.FullName, true);
            }
            catch (Exception ex)
            {
                Program.WriteLog("DownloadSignageMedia(" + mediaObject.FolderPath + mediaObject.FullName + "): " + ex.Message);
            }
        }

        /// <summary>
        /// Starts the program and docks its main window into the field: a host panel is laid over
        /// the field on its page and the window becomes its borderless child. startDelay is the
        /// time in ms the program gets before its window is looked for. A program started
        /// earlier for the same field is ended first.
        /// </summary>
        private void LoadExecutableToObject(int objectId, string path, string arguments, UInt16 startDelay)
        {
            IxvaraControl control = FindControlOrThrow(objectId);

            lock (embeddedExecutables)
            {
                Process previous;
                if (embeddedExecutables.TryGetValue(objectId, out previous))
                {
                    try
                    {
                        if (!previous.HasExited)
                            previous.Kill();
                    }
                    catch (Exception)
                    {
                    }
                    embeddedExecutables.Remove(objectId);
                }
            }

            ProcessStartInfo startInfo = new ProcessStartInfo(path, arguments);
            if (Path.IsPathRooted(path))
                startInfo.WorkingDirectory = Path.GetDirectoryName(path);
            Process process = Process.Start(startInfo);
            if (process == null)
                return;
            lock (embeddedExecutables)
                embeddedExecutables[objectId] = process;

            Thread.Sleep(startDelay);
            try
            {
                process.WaitForInputIdle(10000);
            }
            catch (Exception)
            {
            }
            // The main window may appear only after the message loop runs; wait up to 10 s.
            DateTime until = DateTime.Now.AddSeconds(10);
            process.Refresh();
            while (!process.HasExited && process.MainWindowHandle == IntPtr.Zero && DateTime.Now < until)
            {
                Thread.Sleep(100);
                process.Refresh();
            }
            if (process.HasExited || process.MainWindowHandle == IntPtr.Zero)
            {
                Program.WriteLog("LoadExecutableToObject: no window of '" + path + "' to show in " + control.Properties.Name);
                return;
            }
            RunOnScreen(new ExecutableEmbed(EmbedExecutableMethod), control, process.MainWindowHandle);
        }

        private void EmbedExecutableMethod(IxvaraControl control, IntPtr windowHandle)
        {
            Control page = (Control)control.ParentPage;
            string hostName = "executableHost" + control.Properties.Id;
            foreach (Control old in page.Controls.Find(hostName, false))
            {
                page.Controls.Remove(old);
                old.Dispose();
            }

            Panel host = new Panel();
            host.Name = hostName;
            host.Location = control.Properties.RealLocation;
            host.Size = control.Properties.RealSize;
            page.Controls.Add(host);
            host.BringToFront();

            SetParentWindow(windowHandle, host.Handle);
            int style = GetWindowStyle(windowHandle, GWL_STYLE);
            SetWindowStyle(windowHandle, GWL_STYLE, (style & ~(WS_CAPTION | WS_THICKFRAME)) | WS_CHILD);
            MoveChildWindow(windowHandle, 0, 0, host.Width, host.Height, true);
        }

        #endregion
    }
}

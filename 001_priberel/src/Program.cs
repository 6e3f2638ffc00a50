using System;
using System.IO;
using System.Drawing;
using System.Threading;
using System.Diagnostics;
using System.Globalization;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

using Redemption;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Components;
using priberel.AppCode;
using priberel.Forms;
using priberel.Helper;
using priberel.DigitalSignage.Database;

namespace priberel
{
    /// <summary>
    /// Start of the viewer and the state shared by all of its parts: settings, paths, machine
    /// facts, licence, the control server link, the multicast client and the running project.
    /// </summary>
    public static class Program
    {
        public const string MulticastIP = "239.255.42.1";
        public const int MulticastPort = 6001;

        public delegate void DeleteProjectHandler(string projectName);
        public delegate void MulticastMessageHandler(SharedLibrary.Network.NetworkMessage networkMessage);

        private static object logLock = new object();

        #region settings and paths
        public static Properties.Settings MySettings = Properties.Settings.Default;

        public static string CommonAppDataPath = "";
        public static string PathProjects = "";
        public static string PathUpdates = "";
        public static string PathUpdateFile = "";
        public static string PATH = "";
        #endregion

        #region machine facts
        public static string LocalIPAddress = "";
        public static string LocalMACAddress = "";
        public static string LANStatusText = "";
        public static int WirelessAdapterCount = -1;
        public static bool WirelessStatus;
        public static string WirelessStatusText = "";
        public static bool WirelessWatchdogStatus;
        #endregion

        #region licence
        public static LicenseModel License;
        public static LicenseModel LicenseJukebox;
        public static string LicenseInfo = "";
        public static bool InDebugMode;

        public static SentinelKeysLicense MySentinelKey;
        public static bool DongleFound;
        public static string DongleSerialNumber = "";
        public static string DongleStatusString = "";
        #endregion

        #region running project
        public static ViewerProject CurrentProject;
        public static IxvaraScreenBase CurrentScreen;
        public static ValueProcessor ValueProcessor;
        public static bool SuppressProjectFinalize;
        public static int LastPageIndex;
        public static string LastPageTransition = "";
        public static double ZoomValue = 1;
        public static Dictionary<int, DateTime> LastPasswordRequest = new Dictionary<int, DateTime>();
        public static bool HardwareButtonTest;
        #endregion

        #region windows and views
        public static ProjectView ProjectView;
        public static PropertiesViewControl PropertiesView;
        public static ConnectionViewControl ConnectionView;
        public static InformationViewControl InformationView;
        public static DebugWindow DebugWindow;
        public static UPnPAdmin UPnPAdmin;
        public static int OpenedProtocolWindows;
        public static HelpProvider HelpProvider = new HelpProvider();
        #endregion

        #region network
        public static ControlServer Server;
        public static MulticastClient Multicast;
        public static List<string> MulticastDevices = new List<string>();
        public static bool UpdateProjectList;
        public static Delegate ProjectDeleteDelegate = new DeleteProjectHandler(DeleteProject);
        public static Delegate MulticastMessageDelegate = new MulticastMessageHandler(ProcessMulticastMessage);
        #endregion

        #region digital signage
        public static DSBackend DigitalSignageDBDisplay;
        public static DSBackend DigitalSignageDBAdmin;
        public static DSDisplay DigitalSignageDisplay;
        public static ProjectProperties LastSignageProject;
        public static List<uint> DSNotSelectedSlaves = new List<uint>();
        #endregion

        #region outlook
        public static IRDOSession session;

        /// <summary>
        /// One Redemption session shared by all Outlook calendar connections, created on first use.
        /// </summary>
        public static IRDOSession Session
        {
            get
            {
                if (session == null)
                {
                    session = new RDOSessionClass();
                }
                return session;
            }
        }
        #endregion

        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // The admin password counts as entered only for the session in which it was typed.
            MySettings.AdminPasswordEntered = false;

            try
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(MySettings.Language);
                Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            }
            catch (Exception)
            {
            }

            CreatePaths();

            SplashScreen.ShowSplashScreen();
            SplashScreen.SetStatus(RM.GetString("SETTINGS") + "...");

            WriteLog("Program started on " + DateTime.Now.ToShortDateString() + " at " + DateTime.Now.ToShortTimeString());
            EventLogger.Log("SYSTEM;Program started");

            string helpFile = Application.StartupPath + "\\priberel.chm";
            if (File.Exists(helpFile))
            {
                HelpProvider.HelpNamespace = helpFile;
            }
            ValueProcessor = new ValueProcessor();

            ReadMachineFacts();

            if (MySettings.UseDongle)
            {
                FindDongle();
            }
            else
            {
                CheckUnlockCodeAndSetLicense();
            }

            Server = new ControlServer();
            Server.Connect();

            try
            {
                Multicast = new MulticastClient(MulticastIP, MulticastPort);
                Multicast.Connect();
            }
            catch (Exception ex)
            {
                WriteLog("Multicast: " + ex.Message);
            }

            ProjectView = new ProjectView();
            Application.Run(ProjectView);
        }

        /// <summary>
        /// The data folder lies below the common application data folder; where that cannot be
        /// written, below the user's own application data folder. Missing folders are created.
        /// </summary>
        private static void CreatePaths()
        {
            string[] roots = new string[] {
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) };

            foreach (string root in roots)
            {
                try
                {
                    string path = root + "\\AV Daldetor\\PribeRel";
                    Directory.CreateDirectory(path);
                    CommonAppDataPath = path;
                    break;
                }
                catch (Exception)
                {
                }
            }

            if (MySettings.PathProjects == "")
            {
                MySettings.PathProjects = CommonAppDataPath + "\\Projects";
            }
            if (MySettings.PathDSFiles == "")
            {
                MySettings.PathDSFiles = CommonAppDataPath + "\\DSFiles";
            }

            PathProjects = MySettings.PathProjects;
            PathUpdates = CommonAppDataPath + "\\Updates";
            PathUpdateFile = PathUpdates + "\\PribeRelUpdate.msi";
            PATH = CommonAppDataPath;

            foreach (string path in new string[] { PathProjects, PathUpdates, MySettings.PathDSFiles, PATH + "\\ContentLists" })
            {
                try
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                }
                catch (Exception ex)
                {
                    WriteLog("Cannot create folder " + path + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Device id, addresses and adapter state of this machine. The device id, from which the
        /// unlock codes are derived, is read from the network adapter on every start.
        /// </summary>
        private static void ReadMachineFacts()
        {
            MachineInfo machineInfo = new MachineInfo();

            string deviceId = machineInfo.GetMacAddressOfRealtek();
            if (deviceId == "")
            {
                deviceId = machineInfo.GetMACAddressesWoAXIS();
            }
            MySettings.DeviceID = deviceId;

            LocalIPAddress = "";
            LocalMACAddress = "";
            WirelessAdapterCount = -1;
            try
            {
                int wireless = 0;
                foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        wireless++;
                    }

                    if (LocalIPAddress == "" && adapter.OperationalStatus == OperationalStatus.Up
                        && adapter.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    {
                        foreach (UnicastIPAddressInformation address in adapter.GetIPProperties().UnicastAddresses)
                        {
                            if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                LocalIPAddress = address.Address.ToString();
                                LocalMACAddress = FormatMACAddress(adapter.GetPhysicalAddress().GetAddressBytes());
                                break;
                            }
                        }
                    }
                }
                WirelessAdapterCount = wireless;
            }
            catch (Exception ex)
            {
                WriteLog("Reading the network adapters failed: " + ex.Message);
            }

            if (LocalIPAddress == "")
            {
                LocalIPAddress = "127.0.0.1";
            }

            LANStatusText = MachineInfo.AnyNetworkAdapterConnected ? RM.GetString("CONNECTED") : RM.GetString("DISCONNECTED");

            if (WirelessAdapterCount > 0)
            {
                machineInfo.GetWirelessStrength();
            }
        }

        private static string FormatMACAddress(byte[] bytes)
        {
            string result = "";
            for (int i = 0; i < bytes.Length; i++)
            {
                if (i > 0)
                {
                    result += ":";
                }
                result += bytes[i].ToString("X2");
            }
            return result;
        }

        #region licence
        /// <summary>
        /// Sets License and LicenseJukebox to the models whose unlock code, derived from this
        /// machine's device id (with a dongle: its serial number), equals the stored unlock code;
        /// null where none matches.
        /// </summary>
        public static void CheckUnlockCodeAndSetLicense()
        {
            string deviceId = MySettings.DeviceID;
            if (MySettings.UseDongle)
            {
                deviceId = DongleFound ? DongleSerialNumber : "";
            }

            License = FindLicenseModel(MySettings.UnlockKey, deviceId, false);
            LicenseJukebox = FindLicenseModel(MySettings.UnlockKeyJukebox, deviceId, true);

            if (License == null && LicenseJukebox == null)
            {
                LicenseInfo = RM.GetString("NO_LICENSE");
            }
            else if (LicenseJukebox == null)
            {
                LicenseInfo = License.Name;
            }
            else if (License == null)
            {
                LicenseInfo = LicenseJukebox.Name;
            }
            else
            {
                LicenseInfo = License.Name + ", " + LicenseJukebox.Name;
            }

            EventLogger.Log("SYSTEM;License: " + LicenseInfo);
        }

        /// <summary>
        /// The viewer licence models (or the jukebox ones) whose unlock code for the device id
        /// equals the given code; null when none does.
        /// </summary>
        internal static LicenseModel FindLicenseModel(string unlockCode, string deviceId, bool jukebox)
        {
            long code;
            if (deviceId == null || deviceId == "" || unlockCode == null || !long.TryParse(unlockCode.Trim(), out code))
            {
                return null;
            }

            LicenseModel[] models;
            if (jukebox)
            {
                models = new LicenseModel[] { new LicenseModelJukebox(), new LicenseModelJukeboxDemo() };
            }
            else
            {
                models = new LicenseModel[] { new LicenseModelPremium(), new LicenseModelPro(), new LicenseModelAdvanced(),
                    new LicenseModelLite(), new LicenseModelLiteDS(), new LicenseModelDemo() };
            }

            foreach (LicenseModel model in models)
            {
                if (model.Key(deviceId) == code)
                {
                    return model;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks for the dongle. When found, its serial number and its stored unlock codes are
        /// taken; the licence is checked again either way.
        /// </summary>
        public static void FindDongle()
        {
            try
            {
                if (MySentinelKey == null)
                {
                    MySentinelKey = new SentinelKeysLicense();
                }

                int status = MySentinelKey.SFNTGetLicense(SentinelKeysLicense.DEVELOPERID, SentinelKeysLicense.SOFTWARE_KEY,
                    SentinelKeysLicense.LICENSEID, 0);

                if (status == 0)
                {
                    DongleFound = true;
                    DongleSerialNumber = MySentinelKey.SFNTReadString(SentinelKeysLicense.SP_SERIAL_STRING);

                    string unlockCode = MySentinelKey.SFNTReadString(SentinelKeysLicense.SP_UNLOCKCODE1_STRING);
                    string unlockCodeJukebox = MySentinelKey.SFNTReadString(SentinelKeysLicense.SP_UNLOCKCODE2_STRING);
                    if (unlockCode != "")
                    {
                        MySettings.UnlockKey = unlockCode;
                    }
                    if (unlockCodeJukebox != "")
                    {
                        MySettings.UnlockKeyJukebox = unlockCodeJukebox;
                    }

                    DongleStatusString = RM.GetString("CONNECTED");
                }
                else
                {
                    DongleFound = false;
                    DongleSerialNumber = "";
                    DongleStatusString = RM.GetString("DISCONNECTED");
                }
            }
            catch (Exception ex)
            {
                DongleFound = false;
                DongleSerialNumber = "";
                DongleStatusString = RM.GetString("DONGLE_ERROR_API");
                WriteLog("Dongle: " + ex.Message);
            }

            CheckUnlockCodeAndSetLicense();
        }
        #endregion

        #region digital signage
        /// <summary>
        /// Creates the database link of the given mode: MySQL when a MySQL server is set, else
        /// the local SQL Server database. The link is created even when it cannot connect.
        /// </summary>
        public static void ConnectDigitalSignageDB(DSMode mode)
        {
            DSBackend backend;
            if (MySettings.DSMySQLServer != "")
            {
                backend = new DSBackendMySql();
            }
            else
            {
                backend = new DSBackendMSSql();
            }

            if (mode == DSMode.Admin)
            {
                DigitalSignageDBAdmin = backend;
            }
            else
            {
                DigitalSignageDBDisplay = backend;
            }

            backend.Connect(mode);
        }
        #endregion

        #region log, errors and device control
        /// <summary>
        /// Appends a timestamped entry to errorlog.txt in the data folder.
        /// </summary>
        public static void WriteLog(string message)
        {
            try
            {
                lock (logLock)
                {
                    File.AppendAllText(CommonAppDataPath + "\\errorlog.txt",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + "\r\n");
                }
            }
            catch (Exception)
            {
            }
        }

        public static void ErrorOccured(string message)
        {
            WriteLog(message);
            MessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Drops the link to the control server.
        /// </summary>
        public static void Disconnect()
        {
            if (Server != null)
            {
                Server.Disconnect();
            }
        }

        public static void SaveSettingsStatic()
        {
            MySettings.Save();
        }

        /// <summary>
        /// Restarts the computer after saving the settings and the event log.
        /// </summary>
        public static void ResetDevice()
        {
            EventLogger.Log("SYSTEM;Device reset");
            MySettings.Save();
            EventLogger.FlushAll();

            try
            {
                ComputerOperations.Shutdown(ShutDown.Reboot);
            }
            catch (Exception ex)
            {
                WriteLog("Reset of the device failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts the downloaded installer and ends the program so that it can be replaced.
        /// </summary>
        public static void DoUpdate()
        {
            try
            {
                EventLogger.Log("SYSTEM;Update started: " + PathUpdateFile);
                Process.Start("msiexec", "/i \"" + PathUpdateFile + "\"");
            }
            catch (Exception ex)
            {
                ErrorOccured(ex.Message);
                return;
            }

            if (ProjectView != null)
            {
                ProjectView.BeginInvoke(new MethodInvoker(ProjectView.Close));
            }
            else
            {
                MySettings.Save();
                EventLogger.FlushAll();
                Environment.Exit(0);
            }
        }

        public static Image CopyImage(Bitmap source)
        {
            return new Bitmap(source);
        }
        #endregion

        #region control server facts
        /// <summary>
        /// Names of the project folders, separated by ';'.
        /// </summary>
        public static string Projects
        {
            get
            {
                string result = "";
                try
                {
                    foreach (string path in Directory.GetDirectories(PathProjects))
                    {
                        if (result != "")
                        {
                            result += ";";
                        }
                        result += new DirectoryInfo(path).Name;
                    }
                }
                catch (Exception)
                {
                }
                return result;
            }
        }

        public static string ActiveProject
        {
            get
            {
                ViewerProject project = CurrentProject;
                return project != null ? project.Name : "";
            }
        }

        private static void DeleteProject(string projectName)
        {
            try
            {
                if (CurrentProject != null && CurrentProject.Name == projectName)
                {
                    ProjectExecutor.Close();
                }

                Directory.Delete(PathProjects + "\\" + projectName, true);
                EventLogger.Log("SYSTEM;Project deleted: " + projectName);
                UpdateProjectList = true;
            }
            catch (Exception ex)
            {
                WriteLog("Project " + projectName + " cannot be deleted: " + ex.Message);
            }
        }

        /// <summary>
        /// Keeps the list of the other stations that announce themselves by multicast.
        /// </summary>
        private static void ProcessMulticastMessage(SharedLibrary.Network.NetworkMessage networkMessage)
        {
            if (networkMessage.Body == null || networkMessage.Body.Count == 0)
            {
                return;
            }

            string name = networkMessage.Body[0];

            lock (MulticastDevices)
            {
                if (networkMessage.Type == SharedLibrary.Network.NetworkMessageFlag.MYALIVE_ANSWER_DEVICE)
                {
                    bool own = networkMessage.Body.Count > 1 && networkMessage.Body[1] == LocalIPAddress;
                    if (!own && !MulticastDevices.Contains(name))
                    {
                        MulticastDevices.Add(name);
                    }
                }
                else if (networkMessage.Type == SharedLibrary.Network.NetworkMessageFlag.MANUAL)
                {
                    MulticastDevices.Remove(name);
                }
            }
        }
        #endregion

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            WriteLog(e.Exception.ToString());
        }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            WriteLog(e.ExceptionObject.ToString());
        }
    }
}

using System;
using System.IO;
using System.Reflection;
using priberel;
using priberel.DigitalSignage;
using priberel.DigitalSignage.Database;
using Xunit;

namespace Tests.Signage
{
    /// <summary>
    /// The signage tests share the static database links of Program, so they run one after another.
    /// </summary>
    [CollectionDefinition("Signage", DisableParallelization = true)]
    public class SignageCollection { }

    /// <summary>
    /// Links to the MariaDB and FTP servers that .ci/run starts (see the README): the database and user
    /// of the settings' defaults on 127.0.0.1:3306, the FTP server on 127.0.0.1:2121 (signage/signage).
    /// </summary>
    static class SignageServers
    {
        public const string FtpAddress = "127.0.0.1:2121";
        public const string FtpUser = "signage";

        /// <summary>
        /// Connects both links and recreates every table from the schema script, so each test starts on
        /// empty tables with the script's rows only.
        /// </summary>
        public static DSBackend FreshDatabase()
        {
            Program.CommonAppDataPath = Path.Combine(Path.GetTempPath(), "priberel-signage-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Program.CommonAppDataPath);
            Program.MySettings.PathDSFiles = Program.CommonAppDataPath + "\\DSFiles";
            Program.CurrentProject = null;
            Program.CurrentScreen = null;
            Program.DigitalSignageDisplay = null;
            foreach (DSMode mode in new[] { DSMode.Admin, DSMode.Display })
            {
                Program.ConnectDigitalSignageDB(mode);
            }
            DSBackend db = Program.DigitalSignageDBAdmin;
            if (!db.Connected || !Program.DigitalSignageDBDisplay.Connected)
            {
                throw new InvalidOperationException("No MariaDB at " + Program.MySettings.DSMySQLServer + ":" + Program.MySettings.DSMySQLPort +
                    " (database and user '" + Program.MySettings.DSMySQLDB + "'); .ci/run starts it. " + ReadLog());
            }
            Assert.True(db.ResetDatabase());
            return db;
        }

        internal static string ReadLog()
        {
            string log = Path.Combine(Program.CommonAppDataPath, "errorlog.txt");
            return File.Exists(log) ? File.ReadAllText(log) : "";
        }

        /// <summary>
        /// Points the system settings at the FTP server or a fresh shared folder (returned).
        /// </summary>
        public static string UseStorage(DSBackend db, TransferMode mode)
        {
            DSSettings settings = db.Settings;
            settings.TransferMode = mode;
            settings.PathSharedFolder = Path.Combine(Program.CommonAppDataPath, "share");
            Directory.CreateDirectory(settings.PathSharedFolder);
            settings.FTPSettings.Address = FtpAddress;
            settings.FTPSettings.LogonType = LogonType.Normal;
            settings.FTPSettings.User = FtpUser;
            settings.FTPSettings.Password = FtpUser;
            settings.FTPSettings.UseProxy = false;
            db.Settings = settings;
            if (mode == TransferMode.FTP)
            {
                try
                {
                    using (new System.Net.Sockets.TcpClient("127.0.0.1", 2121)) { }
                }
                catch (Exception e)
                {
                    throw new InvalidOperationException("No FTP server at " + FtpAddress + "; .ci/run starts it.", e);
                }
            }
            return settings.PathSharedFolder;
        }

        public static object Call(object target, string name, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo method = null;
            for (Type t = type; method == null && t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == args.Length)
                    {
                        method = m;
                        break;
                    }
                }
            }
            try
            {
                return method.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static object Get(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static void Set(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }
    }
}

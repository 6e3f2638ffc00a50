/*
 * Describes a device driven by an external driver file, reached over a network or a serial line,
 * with settings for when to reconnect. Its command list is not fixed: the Commands getter loads
 * the driver file on every read and turns its functions into events, while
 * CreateCommandsCollection yields an empty list. The deserialization constructor restores the
 * reconnect and driver settings, with defaults for data saved without them, and GetObjectData
 * writes them back under matching keys. Setting a different driver file name raises the
 * DriverEdited flag.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using System.Net;
using System.IO;
using System.Drawing;

namespace SharedLibrary.Devices {
    [Serializable]
    public class DeviceUserDevice : IxvaraNetworkAndRS232Device, ISerializable {
        #region Constructors
        public DeviceUserDevice()
            : this("", null, 0) {
        }

        /// <summary>
        /// New devices start with send port 4000, send interval 60 and receive port 0, replacing
        /// whatever the base constructor set.
        /// </summary>
        public DeviceUserDevice(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex) {
            SendPort = 4000;
            SendInterval = 60;
            ReceivePort = 0;
        }

        /// <summary>
        /// Each key is read in its own try block. A missing key throws, and the catch substitutes
        /// the same default as the matching field initializer.
        /// </summary>
        protected DeviceUserDevice(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt) {
            try {
                ReconnectInterval = info.GetInt32("ReconnectInterval");
            }
            catch {
                ReconnectInterval = 24 * 60 * 60;
            }
            try {
                // The key "ReconnectOnUsage" holds ReconnectBeforeUsage; GetObjectData writes the
                // same name, so the two must change together.
                ReconnectBeforeUsage = info.GetBoolean("ReconnectOnUsage");
            }
            catch {
                ReconnectBeforeUsage = false;
            }

            try {
                ReconnectAfterUsage = info.GetBoolean("ReconnectAfterUsage");
            }
            catch {
                ReconnectAfterUsage = false;
            }

            try {
                ReconnectBeforeUsageWaitTime = info.GetInt32("ReconnectBeforeUsageWaitTime");
            }
            catch {
                ReconnectBeforeUsageWaitTime = 500;
            }
            try {
                // DriverFilename is set through its property, so a loaded name that differs from
                // the field's initial value leaves DriverEdited true after loading.
                DriverFilename = info.GetString("DriverFilename");
            }
            catch {
                DriverFilename = "";
            }
            try {
                DriverName = info.GetString("DriverName");
            }
            catch {
                DriverName = "";
            }
        }

        /// <summary>
        /// DriverEdited is not written, so after loading it comes from the DriverFilename setter
        /// rather than from saved data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
            base.GetObjectData(info, ctxt);
            info.AddValue("ReconnectInterval", this.reconnectInterval);
            info.AddValue("ReconnectOnUsage", this.reconnectBeforeUsage);
            info.AddValue("DriverFilename", this.driverFilename);
            info.AddValue("DriverName", this.driverName);
            info.AddValue("ReconnectBeforeUsageWaitTime", this.reconnectBeforeUsageWaitTime);
            info.AddValue("ReconnectAfterUsage", this.reconnectAfterUsage);
        }
        #endregion

        private void TCDeviceUserDevice_DriverFileChangedEvent(string driverName) {
            DisplayName = driverName;
        }

        /// <summary>
        /// Clone also goes through the DriverFilename setter, so the copy's DriverEdited flag
        /// depends on its file name and not on the original's flag.
        /// </summary>
        public override IxvaraDevice Clone() {
            DeviceUserDevice ret = new DeviceUserDevice(this.name, this.icon, this.imageIndex);
            ret.description = this.description;
            ret.displayName = this.displayName;
            ret.isActive = this.isActive;
            ret.Protocol = this.Protocol;
            ret.BaudRate = this.BaudRate;
            ret.DataBits = this.DataBits;
            ret.IPAddress = this.IPAddress;
            ret.UseLocalEndPoint = this.UseLocalEndPoint;
            ret.Parity = this.Parity;
            ret.PortName = this.PortName;
            ret.ReceivePort = this.ReceivePort;
            ret.SendInterval = this.SendInterval;
            ret.SendPort = this.SendPort;
            ret.StopBits = this.StopBits;
            ret.DriverFilename = this.DriverFilename;
            ret.DriverName = this.DriverName;
            ret.ReconnectInterval = this.ReconnectInterval;
            ret.ReconnectBeforeUsage = this.ReconnectBeforeUsage;
            ret.ReconnectAfterUsage = this.ReconnectAfterUsage;
            ret.ReconnectBeforeUsageWaitTime = this.reconnectBeforeUsageWaitTime;
            return ret;
        }

        /// <summary>
        /// Compares protocol, IP address, serial port name, receive port, local end point use and
        /// all four reconnect settings; driver file, driver name and send port take no part.
        /// </summary>
        public override bool Equals(object other) {
            if (other is DeviceUserDevice) {
                DeviceUserDevice otherDev = (DeviceUserDevice)other;
                if (this.Protocol == otherDev.Protocol && this.IPAddress == otherDev.IPAddress
                    && this.PortName == otherDev.PortName && this.ReceivePort == otherDev.ReceivePort 
                    && this.ReconnectInterval == otherDev.ReconnectInterval && this.ReconnectBeforeUsage == otherDev.ReconnectBeforeUsage
                    && this.ReconnectAfterUsage == otherDev.ReconnectAfterUsage && this.ReconnectBeforeUsageWaitTime == otherDev.ReconnectBeforeUsageWaitTime
                    && this.UseLocalEndPoint == otherDev.UseLocalEndPoint)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Commands are loaded fresh from the driver file on every read, bypassing
        /// CreateCommandsCollection. A missing file or a failed load gives an empty list; a
        /// function that fails to convert raises its error.
        /// </summary>
        public override List<IxvaraCommand> Commands {
            get {
                List<IxvaraCommand> retList = new List<IxvaraCommand>();
                // File.Exists also returns false for a null or empty path, so a device with no
                // driver set gives an empty list without calling the loader.
                if (!File.Exists(DriverFilename))
                    return retList;
                // The file is parsed again on each access, so every read returns new command
                // objects that reflect the file's current content.
                SerialDriver drv = SerialDriver.LoadFromFile(DriverFilename);
                if (drv != null)
                    foreach (IxvaraCommand c in drv.GenerateEvents())
                        retList.Add(c);
                return retList;
            }
        }

        /// <summary>
        /// Returns an empty list, because this device's commands come from the Commands getter
        /// instead.
        /// </summary>
        protected override List<IxvaraCommand> CreateCommandsCollection() {
            List<IxvaraCommand> retList = new List<IxvaraCommand>();
            retList.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2) { return c1.DisplayName.CompareTo(c2.DisplayName); });
            return retList;
        }

        protected override void SetDeviceType() {
            deviceType = DeviceProtocolType.Raw;
        }

        #region Properties and methods
        string driverFilename = "";
        public string DriverFilename {
            get {
                return driverFilename;
            }
            set {
                // Assigning the same name again leaves DriverEdited unchanged. Only a real change
                // raises the flag, and only the DriverEdited setter clears it.
                if (driverFilename != value) {
                    driverFilename = value;
                    driverEdited = true;
                }
            }
        }

        string driverName = "";
        public string DriverName {
            get {
                return driverName;
            }
            set {
                driverName = value;
            }
        }

        bool driverEdited = false;
        public bool DriverEdited {
            get {
                return driverEdited;
            }
            set {
                driverEdited = value;
            }
        }

        /// <summary>
        /// 24 * 60 * 60 = 86400, which is also the value used when loaded data lacks the key.
        /// </summary>
        int reconnectInterval = 24 * 60 * 60;
        public int ReconnectInterval {
            get {
                return reconnectInterval;
            }
            set {
                reconnectInterval = value;
            }
        }

        bool reconnectBeforeUsage = false;
        public bool ReconnectBeforeUsage {
            get {
                return reconnectBeforeUsage;
            }
            set {
                reconnectBeforeUsage = value;
            }
        }

        bool reconnectAfterUsage = false;
        public bool ReconnectAfterUsage {
            get {
                return reconnectAfterUsage;
            }
            set {
                reconnectAfterUsage = value;
            }
        }

        /// <summary>
        /// 500 is also the value used when loaded data lacks the key.
        /// </summary>
        int reconnectBeforeUsageWaitTime = 500;
        public int ReconnectBeforeUsageWaitTime {
            get {
                return reconnectBeforeUsageWaitTime;
            }
            set {
                reconnectBeforeUsageWaitTime = value;
            }
        }

        public override object[] Properties2ObjectArray() {
            return new object[] { this.GetType().ToString() };
        }

        /// <summary>
        /// The driver name row always comes first. TCP and None add network and reconnect rows, and
        /// any other protocol adds the serial settings instead.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationInfo() {
            Dictionary<string, string> retDict = new Dictionary<string, string>();
            retDict.Add("Driver name", driverName);
            if (Protocol == DeviceSocketType.TCP || Protocol == DeviceSocketType.None) {
                retDict.Add("Protocol", Protocol.ToString());
                retDict.Add("IP", IPAddress);
                retDict.Add("Port", SendPort.ToString());
                retDict.Add("Send interval", SendInterval.ToString() + " ms");
                retDict.Add("Reconnect interval", reconnectInterval.ToString() + " ms");
                retDict.Add("Reconnect before every usage", ReconnectBeforeUsage.ToString());
                retDict.Add("Reconnect before usage wait time", ReconnectBeforeUsageWaitTime.ToString());
                retDict.Add("Reconnect after every usage", ReconnectAfterUsage.ToString());
            }
            else {
                retDict.Add("Port number", PortName);
                retDict.Add("Baud rate", BaudRate.ToString());
                retDict.Add("Data bits", DataBits.ToString());
                retDict.Add("Parity", Parity.ToString());
                retDict.Add("Stop bits", StopBits.ToString());
            }

            return retDict;
        }
        #endregion
    }
}

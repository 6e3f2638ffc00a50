/*
 * Describes a remote touch-control device reached over a network or a serial line, with a master
 * flag and a list of output objects. The deserialization constructor restores both, defaulting to
 * master and an empty list for data saved without them, and GetObjectData writes them under the
 * same keys. Two Send commands, one for macro functions and one for buttons, each take a single
 * byte parameter in the range 0 to 255. GetConfigurationInfo shows either network or serial
 * settings depending on the protocol, followed by one row per output object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using System.Net;
using System.Drawing;

namespace SharedLibrary.Devices {
    [Serializable]
    public class DeviceTouchControlRemote : IxvaraNetworkAndRS232Device, ISerializable {
        #region Constructors
        public DeviceTouchControlRemote()
            : this("", null, 0) {
        }

        public DeviceTouchControlRemote(string name, Image image, int imageIndex)
            : base(name, image, imageIndex) {
        }

        /// <summary>
        /// Each key is read separately. A missing key makes the read throw, and the catch keeps
        /// loading with a default: master, or an empty list.
        /// </summary>
        protected DeviceTouchControlRemote(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt) {
            try {
                IsMaster = (bool)info.GetBoolean("IsMaster");
            }
            catch {
                isMaster = true;
            }

            try {
                OutputObjects = (List<List<string>>)info.GetValue("OutputObjects", typeof(List<List<string>>));
            }
            catch {
                OutputObjects = new List<List<string>>();
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
            base.GetObjectData(info, ctxt);
            info.AddValue("IsMaster", IsMaster);
            info.AddValue("OutputObjects", OutputObjects);
        }
        #endregion

        /// <summary>
        /// Copies the network, serial and device fields onto a new instance. OutputObjects is
        /// assigned by reference, so the clone and the original share one list and an edit to
        /// either shows in both.
        /// </summary>
        public override IxvaraDevice Clone() {
            DeviceTouchControlRemote ret = new DeviceTouchControlRemote(this.name, this.icon, this.imageIndex);
            ret.description = this.description;
            ret.displayName = this.displayName;
            ret.isActive = this.isActive;
            ret.BaudRate = this.BaudRate;
            ret.DataBits = this.DataBits;
            ret.IPAddress = this.IPAddress;
            ret.IsMaster = this.IsMaster;
            ret.Parity = this.Parity;
            ret.PortName = this.PortName;
            ret.Protocol = this.Protocol;
            ret.ReceivePort = this.ReceivePort;
            ret.SendInterval = this.SendInterval;
            ret.SendPort = this.SendPort;
            ret.StopBits = this.StopBits;
            ret.IsMaster = this.IsMaster;
            ret.OutputObjects = this.OutputObjects;
            return ret;
        }

        /// <summary>
        /// Devices are equal when protocol, IP address, port name and receive port all match; send
        /// port, master flag and output objects are not compared.
        /// </summary>
        public override bool Equals(object other) {
            if (other is DeviceTouchControlRemote) {
                DeviceTouchControlRemote otherDev = (DeviceTouchControlRemote)other;
                if (this.Protocol == otherDev.Protocol && this.IPAddress == otherDev.IPAddress
                    && this.PortName == otherDev.PortName && this.ReceivePort == otherDev.ReceivePort)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Both commands allow the same object and trigger types and differ only in their leading
        /// byte and their parameter name.
        /// </summary>
        protected override List<IxvaraCommand> CreateCommandsCollection() {
            List<IxvaraCommand> retList = new List<IxvaraCommand>();

            IxvaraCommand cmd = new IxvaraEvent(this, "MacroFunctionExecute", new List<byte>() { 0x2E, 0x00, 0x00, 0x00, 0x00 }, 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter(2, "FunctionRI", 0, ParameterType.Byte, 0x00, 0xFF, ControlType.MinMax) }, CommandType.Send);
            cmd.AllowedObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield };
            cmd.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer };
            retList.Add(cmd);

            cmd = new IxvaraEvent(this, "ButtonExecute", new List<byte>() { 0x51, 0x00, 0x00, 0x00, 0x00 }, 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter(2, "ButtonRI", 0, ParameterType.Byte, 0x00, 0xFF, ControlType.MinMax) }, CommandType.Send);
            cmd.AllowedObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield };
            cmd.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer };
            retList.Add(cmd);

            retList.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2) { return c1.DisplayName.CompareTo(c2.DisplayName); });

            return retList;
        }

        protected override void SetDeviceType() {
            deviceType = DeviceProtocolType.SCTouchControlRemote;
        }

        #region Properties and methods
        /// <summary>
        /// Defaults to true, which is also the value used when loaded data lacks the flag.
        /// </summary>
        private bool isMaster = true;
        public bool IsMaster {
            get {
                return isMaster;
            }
            set {
                isMaster = value;
            }
        }

        private List<List<string>> outputObjects = new List<List<string>>();
        /// <summary>
        /// <list type="stringlist">
        /// Remote index, Object type, Name
        /// </list>
        /// </summary>
        public List<List<string>> OutputObjects {
            get {
                return outputObjects;
            }
            set {
                this.outputObjects = value;
            }
        }

        public override object[] Properties2ObjectArray() {
            return new object[] { this.GetType().ToString() };
        }

        public override Dictionary<string, string> GetConfigurationInfo() {
            Dictionary<string, string> retDict = new Dictionary<string, string>();
            retDict.Add("Is master", isMaster.ToString());
            // TCP and None show network settings. Any other protocol value, UDP included, falls to
            // the serial branch and shows port name, baud rate and framing.
            if (Protocol == DeviceSocketType.TCP || Protocol == DeviceSocketType.None) {
                retDict.Add("Protocol", Protocol.ToString());
                // The IP row is left out only for a TCP master. For example, TCP with isMaster
                // true shows no IP, TCP with isMaster false shows it, and None always shows it.
                if (Protocol != DeviceSocketType.TCP || !isMaster)
                    retDict.Add("IP", IPAddress);
                retDict.Add("Port", SendPort.ToString());
                retDict.Add("Send interval", SendInterval.ToString() + " ms");
            }
            else {
                retDict.Add("Port number", PortName);
                retDict.Add("Baud rate", BaudRate.ToString());
                retDict.Add("Data bits", DataBits.ToString());
                retDict.Add("Parity", Parity.ToString());
                retDict.Add("Stop bits", StopBits.ToString());
            }

            retDict.Add("Output fields", "");
            // Each entry must hold at least three strings (index, type, name), otherwise get[2]
            // throws. Each entry's key carries its position, so every output object gets its own key.
            int outputNo = 0;
            foreach (List<string> get in outputObjects) {
                outputNo++;
                // Example: a first entry {"4", "Button", "Start"} becomes key "\t1. Remote index"
                // with the value "4, Object type: Button, Name: Start".
                retDict.Add("\t" + outputNo + ". Remote index", get[0] + ", Object type: " + get[1] + ", Name: " + get[2]);
            }

            return retDict;
        }
        #endregion
    }
}

/*
 * Describes a UDP network device whose main data is a set of group addresses, kept both as a tree
 * and as flat strings, together with a physical address. The deserialization constructor restores
 * the saved fields. When the flat string list is absent, it rebuilds that list by walking the
 * saved tree, and GetObjectData writes the same three keys back. For XML, the tree is held through
 * a MyTreeNode mirror that the GroupAddresses property fills on set and reads lazily on get. Three
 * commands (write, read and link) are offered sorted by display name, and Clone copies the tree
 * and the list so the copy can be edited on its own.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Windows.Forms;
using SharedLibrary;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using System.Drawing;
using SharedLibrary.Helper;

namespace SharedLibrary.Devices {
    [Serializable]
    public class DeviceSiemensN148 : IxvaraNetworkDevice, ISerializable {
        #region Constructors
        public DeviceSiemensN148()
            : this("", null, 0) {
        }

        /// <summary>
        /// Protocol is set after the base constructor runs, so every instance built here uses UDP;
        /// that includes those made through the parameterless constructor and through Clone.
        /// </summary>
        public DeviceSiemensN148(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex) {
            Protocol = DeviceSocketType.UDP;
        }

        /// <summary>
        /// Each value is read in its own try block so that data saved without a key still loads:
        /// GetValue throws for a missing name, and the catch supplies a default instead of failing
        /// the whole load.
        /// </summary>
        protected DeviceSiemensN148(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt) {
            try {
                GroupAddresses = (TreeNode)info.GetValue("GroupAddresses", typeof(TreeNode));
            }
            catch {
                GroupAddresses = null;
            }
            try {
                GroupAddressesAsStrings = (List<string>)info.GetValue("GroupAddressesAsStrings", typeof(List<string>));
            }
            catch (Exception) {
                // Reached when no flat list was saved, and the list is then rebuilt from the tree;
                // a missing tree leaves it empty. Only the first blank-separated word of each
                // parent node text is used as that level's number.
                GroupAddressesAsStrings = new List<string>();
                if (GroupAddresses != null) {
                    foreach (TreeNode h1 in GroupAddresses.Nodes) {
                        string highLevelKnx = h1.Text;
                        foreach (TreeNode h2 in h1.Nodes) {
                            string middleLevelKnx = h2.Text;
                            if (h2.Nodes != null && h2.Nodes.Count > 0) {//GA saved in format "[gaAsText] [gaDescription]"
                                foreach (TreeNode h3 in h2.Nodes) {
                                    string lowLevelKnx = h3.Text;

                                    // Example: parent texts "1 Lighting" and "2 Floor" with child
                                    // "3 Switch kitchen" give "1/2/3:Switch kitchen". If the child
                                    // text has no blank, IndexOf gives -1 and Remove(0, 0) keeps
                                    // the whole text, so "7" becomes "1/2/7:7".
                                    int posBlank = lowLevelKnx.IndexOf(' ');
                                    string gaNumber = lowLevelKnx.Split(' ')[0];
                                    string gaDescription = lowLevelKnx.Remove(0, posBlank + 1);
                                    string convert = highLevelKnx.Split(' ')[0] + "/" + middleLevelKnx.Split(' ')[0] + "/" + gaNumber + ":" + gaDescription;
                                    GroupAddressesAsStrings.Add(convert);
                                }
                            }
                            else {//GA saved in two-level format
                                // A middle node without children is itself the address, so "1
                                // Lighting" over "5 Dimmer" gives "1/5:Dimmer".
                                string gaNumber = middleLevelKnx.Split(' ')[0];
                                int posBlank = middleLevelKnx.IndexOf(' ');
                                string gaDescription = middleLevelKnx.Remove(0, posBlank + 1);
                                string convert = highLevelKnx.Split(' ')[0] + "/" + gaNumber + ":" + gaDescription;
                                GroupAddressesAsStrings.Add(convert);
                            }
                        }
                    }
                }
            }
            try {
                PhysicalAddress = info.GetString("PhysicalAddress");
            }
            catch {
                PhysicalAddress = "";
            }
            // Protocol is set to UDP again once loading is done, so loaded devices end up on UDP
            // just like new ones.
            Protocol = DeviceSocketType.UDP;
        }

        /// <summary>
        /// Key names must match the ones the deserialization constructor reads; a renamed key would
        /// make loading fall back to the defaults.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
            base.GetObjectData(info, ctxt);
            info.AddValue("GroupAddresses", GroupAddresses);
            info.AddValue("GroupAddressesAsStrings", GroupAddressesAsStrings);
            info.AddValue("PhysicalAddress", PhysicalAddress);
        }
        #endregion

        /// <summary>
        /// Builds the write, read and link commands, each with its own leading byte in the byte
        /// list and its own allowed object and trigger types.
        /// </summary>
        protected override List<IxvaraCommand> CreateCommandsCollection() {
            List<IxvaraCommand> retList = new List<IxvaraCommand>();
            IxvaraCommand cmd = new IxvaraEvent(this, "GroupAddressWrite", new List<byte>() { 0x00, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter(2, "GroupAddress", "", ParameterType.String, ControlType.ChooseAddress)
                                                                                                                  , new IxvaraCommandParameter(3, "ValueType", "1 Bit|3 Bit|1 Byte|2 Byte|String", ParameterType.String, ControlType.StringList)
                                                                                                                  , new IxvaraCommandParameter(4, "BusValue", "0", ParameterType.String) }, CommandType.Send);
            cmd.AllowedObjectTypes = new SharedLibrary.Code.Properties.ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Indicator, ObjectType.Statusbar, ObjectType.Button, ObjectType.Fader, ObjectType.Media, ObjectType.Label };
            cmd.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnHoldDown, CommandTrigger.OnIndicatorOff, CommandTrigger.OnIndicatorOn, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer, CommandTrigger.OnChange };
            retList.Add(cmd);

            // The read command is the only one here that is given a value range, 0 to 255, set
            // just below.
            cmd = new IxvaraEvent(this, "GroupAddressRead", new List<byte>() { 0x01, 0, 0, 0, 0 }, 0
                                , new List<IxvaraCommandParameter>() { new IxvaraCommandParameter(2, "GroupAddress", "", ParameterType.String, ControlType.ChooseAddress)
                                                                  , new IxvaraCommandParameter(3, "RequestUpdate", false, ParameterType.Byte, ControlType.Boolean) }, CommandType.Get);
            cmd.MinValue = 0;
            cmd.MaxValue = 255;
            cmd.AllowedObjectTypes = new SharedLibrary.Code.Properties.ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Indicator, ObjectType.Statusbar, ObjectType.Fader };
            cmd.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange, CommandTrigger.OnTimer };
            retList.Add(cmd);

            cmd = new IxvaraEvent(this, "GroupAddressLink", new List<byte>() { 0x02, 0, 0, 0, 0 }, 0
                                , new List<IxvaraCommandParameter>() { new IxvaraCommandParameter(1, "GroupAddress", "", ParameterType.String, ControlType.ChooseAddress)
                                                                  , new IxvaraCommandParameter(2, "ValueType", "1 Bit|3 Bit|1 Byte|2 Byte|String", ParameterType.String, ControlType.StringList)
                                                                  , new IxvaraCommandParameter(3, "BusValueWrite", true, ParameterType.Byte, ControlType.Boolean) }, CommandType.Link);
            cmd.AllowedObjectTypes = new SharedLibrary.Code.Properties.ObjectType[] { ObjectType.Button, ObjectType.Fader };
            cmd.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnHoldDown, CommandTrigger.OnIndicatorOff, CommandTrigger.OnIndicatorOn, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer, CommandTrigger.OnChange };
            retList.Add(cmd);

            // Sorting orders the commands alphabetically by DisplayName, whatever order they were
            // added in.
            retList.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2) { return c1.DisplayName.CompareTo(c2.DisplayName); });
            return retList;
        }

        protected override void SetDeviceType() {
            deviceType = DeviceProtocolType.EIBN148;
        }

        /// <summary>
        /// Copies the configuration fields onto a new instance. The tree is cloned through
        /// TreeNode.Clone and the list is rebuilt string by string, so changes to the clone's group
        /// addresses do not reach the original. Protocol is not copied, but it comes out as UDP
        /// from the constructor.
        /// </summary>
        public override IxvaraDevice Clone() {
            DeviceSiemensN148 ret = new DeviceSiemensN148(name, icon, imageIndex);
            ret.description = description;
            ret.displayName = displayName;
            ret.isActive = isActive;
            ret.SendPort = SendPort;
            ret.PhysicalAddress = PhysicalAddress;
            if (GroupAddresses != null) {
                ret.GroupAddresses = (TreeNode)GroupAddresses.Clone();
            }

            if (GroupAddressesAsStrings != null) {
                ret.GroupAddressesAsStrings = new List<string>();
                foreach (string s in GroupAddressesAsStrings) {
                    ret.GroupAddressesAsStrings.Add(s);
                }
            }
            ret.IPAddress = IPAddress;
            return ret;
        }

        /// <summary>
        /// Two devices count as equal when their IP address and send port match; name, physical
        /// address and group addresses are not compared.
        /// </summary>
        public override bool Equals(object other) {
            if (other is DeviceSiemensN148) {
                DeviceSiemensN148 otherDev = (DeviceSiemensN148)other;
                if (IPAddress == otherDev.IPAddress 
                    && SendPort == otherDev.SendPort)
                    return true;
            }

            return false;
        }

        private TreeNode groupAddresses;
        private List<string> groupAddressesAsStrings = new List<string>();
        /// <summary>
        /// XmlIgnore keeps the WinForms tree out of XML serialization, which goes through
        /// GroupAddressesForXML instead. When only the mirror is set, as after XML loading, the
        /// getter builds the tree from it on the first read.
        /// </summary>
        [XmlIgnore]
        public TreeNode GroupAddresses {
            get {
                if (groupAddresses == null && groupAddressesForXML != null)
                    groupAddresses = groupAddressesForXML.AsTreeNode();
                return groupAddresses;
            }
            // Assigning a non-null tree also rebuilds the XML mirror, so both forms describe the
            // same addresses.
            set {
                groupAddresses = value;
                if (value != null)
                    this.groupAddressesForXML = MyTreeNode.FromTreeNode(groupAddresses);
            }
        }
        private MyTreeNode groupAddressesForXML;
        public MyTreeNode GroupAddressesForXML {
            get {
                return this.groupAddressesForXML;
            }
            set {
                this.groupAddressesForXML = value;
            }
        }

        /// <summary>
        /// Holds entries in the form "main/middle/sub:description" or "main/sub:description", as
        /// built in the deserialization constructor.
        /// </summary>
        public List<string> GroupAddressesAsStrings {
            get {
                return groupAddressesAsStrings;
            }
            set {
                groupAddressesAsStrings = value;
            }
        }

        private string physicalAddress = "";
        public string PhysicalAddress {
            get {
                return physicalAddress;
            }
            set {
                physicalAddress = value;
            }
        }

        #region Standard methods
        public override object[] Properties2ObjectArray() {
            return new object[] { this.GetType().ToString() };
        }

        /// <summary>
        /// Builds the label and value rows shown for the device; the physical address row appears
        /// only when an address has been set.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationInfo() {
            Dictionary<string, string> retDict = new Dictionary<string, string>();
            retDict.Add("IP address", IPAddress);
            retDict.Add("Port", SendPort.ToString());
            if (physicalAddress != "")
                retDict.Add("Physical address", physicalAddress);
            return retDict;
        }

        /// <summary>
        /// Joins display name, IP address and send port as "name: ip:port" and then appends
        /// IsActiveString.
        /// </summary>
        public override string ToString() {
            return displayName + ": "
                + IPAddress + ":"
                + SendPort.ToString()
                + IsActiveString;
        }
        #endregion
    }
}

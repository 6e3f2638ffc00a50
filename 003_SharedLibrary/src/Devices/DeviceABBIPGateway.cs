/*
 * Describes a UDP multicast gateway device. Both constructors point the device at one fixed
 * multicast address, and its send port is a fixed base port plus a project ID; the constructors
 * and the ProjectID setter keep that port in step. It offers three bus commands (write, read and
 * link), each keyed by a group address. Known group addresses are kept in three forms: a WinForms
 * TreeNode for the UI, a MyTreeNode mirror for XML serialization that the GroupAddresses property
 * keeps in step, and a flat string list. Binary loading goes through the protected constructor,
 * which tolerates missing entries and rebuilds the string list from the tree when the list is
 * absent.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Helper;

namespace SharedLibrary.Devices
{
    [Serializable]
    public class DeviceABBIPGateway : IxvaraNetworkDevice, ISerializable
    {
        #region constructors

        /// <summary>
        /// initializes a new instance of the DeviceABBIPGateway class.<br></br>
        /// this constructor is using for initialize a device with no properties.<br></br>
        /// for every other empty data.
        /// </summary>
        public DeviceABBIPGateway()
            : this("", null, 0) { }

        /// <summary>
        /// Base values with no setter. ProjectID is added to fixedPort to get SendPort, so with the
        /// default projectID of 1 a new device sends to port 51001.
        /// </summary>
        private string fixedMulticastIPAddress = "239.192.39.238";
        private int fixedPort = 51000;
        private int projectID = 1;

        /// <summary>
        /// The tree shown in the UI: area nodes, then line nodes, then optional child nodes. Each
        /// node's text is split at the first space, and only the first word counts as the address
        /// part.
        /// </summary>
        private TreeNode groupAddresses;
        /// <summary>
        /// XmlSerializer skips the TreeNode property, so the tree is saved and loaded through this
        /// mirror; the GroupAddresses getter and setter keep the two in step.
        /// </summary>
        private MyTreeNode groupAddressesForXML;

        /// <summary>
        /// initializes a new instance of the DeviceABBIPGateway class.<br></br>
        /// multicast device, (for ABB devices).<br></br>
        /// uses static multicast ip (239.192.39.238), static port (51000) and a projectID.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="icon">icon of the device</param>
        /// <param name="imageIndex">index of the icon in the imageList</param>        
        public DeviceABBIPGateway(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
            // Field initializers have already run at this point, so the port is 51000 + 1 = 51001
            // until ProjectID is changed.
            SendPort = fixedPort + projectID;
            IPAddress = fixedMulticastIPAddress;
            Protocol = DeviceSocketType.UDP;
        }

        /// <summary>
        /// deserialization constructor
        /// </summary>
        protected DeviceABBIPGateway(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            try
            {
                try
                {
                    // Assigned through the property, so the XML mirror is rebuilt as well; a
                    // missing or unreadable entry leaves no tree.
                    GroupAddresses = (TreeNode)info.GetValue("GroupAddresses", typeof(TreeNode));
                }
                catch
                {
                    GroupAddresses = null;
                }
                // Streams without the flat list get it rebuilt from the tree, if there is one. A
                // childless line yields "area/line:rest", and each child node yields
                // "area/line/node:rest".
                try { GroupAddressesAsStrings = (List<string>)info.GetValue("GroupAddressesAsStrings", typeof(List<string>)); }
                catch
                {
                    GroupAddressesAsStrings = new List<string>();
                    if (GroupAddresses != null)
                    foreach (TreeNode area in GroupAddresses.Nodes)
                    {
                        string areaString = area.Text;
                        foreach (TreeNode line in area.Nodes)
                        {
                            string lineString = line.Text;
                            if (line.Nodes == null || line.Nodes.Count == 0)
                            {
                                // Example: area "1 Lighting" with the childless line "3 Hall"
                                // gives name "3", address "Hall" and the entry "1/3:Hall". For a
                                // text with no space, IndexOf returns -1, so Remove(0, 0) keeps
                                // the whole text as the address.
                                string name = lineString.Split(' ')[0];
                                string address = lineString.Remove(0, lineString.IndexOf(' ') + 1);
                                string groupAddress = areaString.Split(' ')[0] + "/" + name.Split(' ')[0] + ":" + address;
                                GroupAddressesAsStrings.Add(groupAddress);
                            }
                            else
                            {
                                foreach (TreeNode node in line.Nodes)
                                {
                                    string nodeString = node.Text;
                                    string name = nodeString.Split(' ')[0];
                                    string address = nodeString.Remove(0, nodeString.IndexOf(' ') + 1);
                                    // Example: area "1 Lighting", line "2 Floor" and node "5
                                    // Ceiling" give "1/2/5:Ceiling".
                                    string groupAddress = areaString.Split(' ')[0] + "/" + lineString.Split(' ')[0] + "/" + name + ":" + address;
                                    GroupAddressesAsStrings.Add(groupAddress);
                                }
                            }
                        }
                    }
                }

                try { PhysicalAddress = info.GetString("PhysicalAddress"); }
                catch { PhysicalAddress = ""; }

                // Assigning through the property also sets SendPort. A missing ID falls back to 0,
                // which gives port 51000.
                try { ProjectID = info.GetInt32("ProjectID"); }
                catch { ProjectID = 0; }

                // Address, port and protocol are recomputed from the fixed values, whatever the
                // base constructor read. For example, ProjectID 3 gives port 51003.
                IPAddress = FixedIPAddress;
                SendPort = FixedPort + ProjectID;
                Protocol = DeviceSocketType.UDP;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// serialization
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // The keys written here must match the names that the protected constructor reads
            // back; the base class writes its own entries first.
            base.GetObjectData(info, ctxt);
            info.AddValue("GroupAddresses", GroupAddresses);
            info.AddValue("GroupAddressesAsStrings", GroupAddressesAsStrings);
            info.AddValue("PhysicalAddress", PhysicalAddress);
            info.AddValue("ProjectID", ProjectID);
        }

        /// <summary>
        /// creates a list of all ethernetCommands that this device understand.
        /// </summary>
        /// <returns></returns>
        protected override List<IxvaraCommand> CreateCommandsCollection()
        {
            // Builds three commands whose five-byte lists differ only in the first byte (0 write,
            // 1 read, 2 link). Their parameters carry the indices 2 and 3, plus 4 for write and
            // link.
            List<IxvaraCommand> commands = new List<IxvaraCommand>();

            //Send
            IxvaraCommand command = new IxvaraEvent(this, "GroupAddressWrite",
                new List<byte> {0, 0, 0, 0, 0},
                0,
                new List<IxvaraCommandParameter>()
                                {
                                    new IxvaraCommandParameter( 2, "GroupAddress", "", ParameterType.String, ControlType.ChooseAddress),
                                    new IxvaraCommandParameter( 3, "ValueType", "1 Bit|3 Bit|1 Byte|2 Byte|String", ParameterType.String, ControlType.StringList ),
                                    new IxvaraCommandParameter( 4, "BusValue", "0", ParameterType.String),
                                },
                CommandType.Send);
            // Write can be bound to these eight object types and fired by the eleven triggers
            // below.
            command.AllowedObjectTypes = new ObjectType[]
                                         {
                                          ObjectType.Textfield, ObjectType.SystemVariable,
                                          ObjectType.Indicator, ObjectType.Statusbar,
                                          ObjectType.Button, ObjectType.Fader,
                                          ObjectType.Media, ObjectType.Label,
                                         };
            command.AllowedTriggerTypes = new CommandTrigger[]
                                          {
                                              CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp,
                                              CommandTrigger.OnClick, CommandTrigger.OnDoubleClick,
                                              CommandTrigger.OnHoldDown, CommandTrigger.OnIndicatorOff,
                                              CommandTrigger.OnIndicatorOn, CommandTrigger.OnLoad,
                                              CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer,
                                              CommandTrigger.OnChange,                                              
                                          };
            commands.Add(command);
            
            //Read
            command = new IxvaraEvent(this, "GroupAddressRead",
                 new List<byte> { 1, 0, 0, 0, 0 },
                 0,
                 new List<IxvaraCommandParameter>() 
                                {
                                    new IxvaraCommandParameter( 2, "GroupAddress", "", ParameterType.String, ControlType.ChooseAddress),
                                    new IxvaraCommandParameter( 3, "RequestUpdate", false, ParameterType.Byte, ControlType.Boolean),
                                },
                CommandType.Get);
            // Read values are bounded to 0..255. Reads are limited to display-type objects and
            // fire only on OnChange or OnTimer.
            command.MinValue = 0;
            command.MaxValue = 255;
            command.AllowedObjectTypes = new ObjectType[]
                                         {
                                          ObjectType.Textfield, ObjectType.SystemVariable,
                                          ObjectType.Indicator, ObjectType.Statusbar,
                                          ObjectType.Fader,
                                         };

            command.AllowedTriggerTypes = new CommandTrigger[]
                                         {
                                          CommandTrigger.OnChange, CommandTrigger.OnTimer,                                          
                                         };
            commands.Add(command);
          
            //Link
            command = new IxvaraEvent(this, "GroupAddressLink",
                 new List<byte> { 2, 0, 0, 0, 0 },
                 0,
                 new List<IxvaraCommandParameter>() 
                                {
                                    new IxvaraCommandParameter( 2, "GroupAddress", "", ParameterType.String, ControlType.ChooseAddress),
                                    new IxvaraCommandParameter( 3, "ValueType", "1 Bit|3 Bit|1 Byte|2 Byte|String", ParameterType.String, ControlType.StringList ),
                                    new IxvaraCommandParameter( 4, "BusValueWrite", true, ParameterType.Byte, ControlType.Boolean ),
                                },
                CommandType.Link);
            // Link is limited to buttons and faders but accepts the same eleven triggers as write.
            command.AllowedObjectTypes = new ObjectType[]
                                         {
                                          ObjectType.Button, ObjectType.Fader,                                          
                                         };

            command.AllowedTriggerTypes = new CommandTrigger[]
                                         {
                                        CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, 
                                        CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, 
                                        CommandTrigger.OnHoldDown, CommandTrigger.OnIndicatorOff, 
                                        CommandTrigger.OnIndicatorOn, CommandTrigger.OnLoad,
                                        CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer,
                                        CommandTrigger.OnChange,
                                         };
            commands.Add(command);

            //Sort commands by displayname
            commands.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2) {return c1.DisplayName.CompareTo(c2.DisplayName);});
            
            // The list is returned in DisplayName order, not in the order it was built.
            return commands;
        }

        /// <summary>
        /// sets the deviceType property
        /// </summary>
        protected override void SetDeviceType()
        {
            // Called from the base constructor before this class's constructor body runs, so it
            // only assigns a constant.
            deviceType = DeviceProtocolType.ABBIPGateway;
        }

        /// <summary>
        /// creates a new instance of this device with the same options set.
        /// </summary>
        /// <returns>this device clone</returns>
        public override IxvaraDevice Clone()
        {
            // Goes through the public constructor, so SendPort, IPAddress and Protocol are
            // recomputed. The ProjectID assignment below then updates SendPort again.
            DeviceABBIPGateway clone = new DeviceABBIPGateway(this.name, this.icon, this.imageIndex);
            clone.description = this.description;
            clone.displayName = this.displayName;
            clone.isActive = this.isActive;
            if (GroupAddresses != null)
                clone.GroupAddresses = (TreeNode)this.GroupAddresses.Clone();
            if (GroupAddressesAsStrings != null)
            {
                // A new list, so adding to or removing from the clone's list leaves this device's
                // list unchanged; the strings are shared, and strings are immutable.
                clone.GroupAddressesAsStrings = new List<string>();
                foreach (string ga in GroupAddressesAsStrings)
                    clone.GroupAddressesAsStrings.Add(ga);
            }
            clone.ProjectID = this.ProjectID;
            clone.PhysicalAddress = this.PhysicalAddress;
            return clone;    
        }

        /// <summary>
        /// overriden Equals method from the objectclass
        /// </summary>
        /// <param name="other">the otherdevice to that this instance will be cpmpared</param>
        /// <returns>true if both object are equl, false otherwise</returns>
        public override bool Equals(object other)
        {
            if (other is DeviceABBIPGateway)
            {
                DeviceABBIPGateway otherDevice = (DeviceABBIPGateway)other;
                // Name, display name and group addresses play no part here. The fixed address and
                // port have no setter, so two gateways compare equal when their ProjectIDs match.
                if (this.FixedIPAddress.Equals(otherDevice.FixedIPAddress) && this.FixedPort == otherDevice.FixedPort && this.ProjectID == otherDevice.ProjectID)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// overriden ToString method that returns the display name of this device
        /// </summary>
        /// <returns>a string with the display name</returns>
        public override string ToString()
        {
            // Shows the computed port, for example "Gateway: 51001" or "Gateway: 51001 -
            // inactive".
            return this.DisplayName + ": " + (this.fixedPort + this.projectID) + IsActiveString;
        }

        /// <summary>
        /// the fixed ip address that only contains static, standard ip address of known abb ip devices.
        /// </summary>
        public string FixedIPAddress
        {
            get { return fixedMulticastIPAddress; }
        }
        /// <summary>
        /// the fixed port of this device that is set to 51000.
        /// </summary>
        public int FixedPort
        {
            get { return fixedPort; }
        }
        /// <summary>
        /// the project id of this devcie which will be added to the fixed port.
        /// </summary>
        public int ProjectID
        {
            get { return projectID; }
            set
            {
                projectID = value;
                // Keeps SendPort in step with the ID: ProjectID 5 gives 51005.
                SendPort = fixedPort + projectID;
            }
        }

        [XmlIgnore()]
        public TreeNode GroupAddresses
        {
            get
            {
                // After XML loading only the mirror is set, so the tree is built from it on the
                // first read and then cached.
                if (groupAddresses == null)
                    if (groupAddressesForXML != null)
                        groupAddresses = groupAddressesForXML.AsTreeNode();

                return groupAddresses;
            }
            set
            {
                groupAddresses = value;
                // Assigning null clears the tree but keeps the mirror, so the next get rebuilds
                // the tree from the mirror.
                if (value != null)
                    groupAddressesForXML = MyTreeNode.FromTreeNode(groupAddresses);
            }
        }

        /// <summary>
        /// Public read/write so XmlSerializer can store and restore the tree. Setting it does not
        /// replace a tree that is already cached in groupAddresses.
        /// </summary>
        public MyTreeNode GroupAddressesForXML
        {
            get
            {
                return groupAddressesForXML;
            }
            set
            {
                groupAddressesForXML = value;
            }
        }

        /// <summary>
        /// Flat "area/line:text" or "area/line/node:text" entries. The list starts empty, and the
        /// deserialization constructor and Clone replace it with a new list.
        /// </summary>
        private List<string> groupAddressesAsStrings = new List<string>();
        public List<string> GroupAddressesAsStrings
        {
            get { return groupAddressesAsStrings; }
            set { groupAddressesAsStrings = value; }
        }

        private string physicalAddress = "";
        public string PhysicalAddress
        {
            get { return physicalAddress; }
            set { physicalAddress = value; }
        }


        public override object[] Properties2ObjectArray()
        {
            // Returns only the runtime type name, "SharedLibrary.Devices.DeviceABBIPGateway".
            return new object[] { this.GetType().ToString() };
        }

        public override Dictionary<string, string> GetConfigurationInfo()
        {
            Dictionary<string, string> infos = new Dictionary<string, string>();
            infos.Add("Multicast ip address (fixed)", fixedMulticastIPAddress);
            infos.Add("Project ID", projectID.ToString());
            // The physical address row appears only when an address has been set.
            if (physicalAddress != "")
                infos.Add("Physical address", physicalAddress);
            return infos;
        }
    }
}

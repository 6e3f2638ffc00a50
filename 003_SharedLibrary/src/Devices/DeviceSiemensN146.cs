/*
 * Describes a UDP multicast bus device that writes, reads and links group addresses, and keeps a
 * tree of group addresses for choosing targets. The property setters copy its multicast address
 * and port into the base IPAddress and SendPort, so the network layer sends to whatever is set
 * here. The address tree is held as a TreeNode for the UI and as a MyTreeNode copy for XML, with a
 * lazy conversion between them, plus a flat string list. Binary serialization stores all three,
 * and when the list is missing the constructor rebuilds it from the tree. Clone copies the tree
 * and the list instead of sharing them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using System.Xml.Serialization;
using System.Runtime.Serialization;

using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using SharedLibrary.Helper;

namespace SharedLibrary.Devices
{
	[Serializable]
	public class DeviceSiemensN146 : IxvaraNetworkDevice, ISerializable
	{
        public DeviceSiemensN146() : this("", null, 0) { }

        #region Fields

        /// <summary>
        /// Default multicast target, also restored on deserialization when the entry is absent.
        /// </summary>
        private string multicastAddress = "224.0.23.12";
		private int port = 3671;

		/// <summary>
		/// Working form of the address tree; it may be null until the getter first rebuilds it from
		/// the XML form.
		/// </summary>
		private TreeNode groupAddresses;
		/// <summary>
		/// Serializable copy of the tree, refreshed whenever a non-null tree is assigned.
		/// </summary>
		private MyTreeNode groupAddressesForXML;

		/// <summary>
		/// Flat address list whose entries look like area/line:name or area/line/address:name, as
		/// built in the serialization constructor.
		/// </summary>
		private List<string> groupAddressesAsStrings = new List<string>();

		private string physicalAddress = "";

        #endregion

        /// <summary>
        /// Goes through the property getters, so IPAddress and SendPort start at the default
        /// multicast address and port.
        /// </summary>
        public DeviceSiemensN146(string name, Image icon, int imageIndex) : base(name, icon, imageIndex)
		{
			this.IPAddress = MulticastAddress;
			this.SendPort = this.Port;
			this.Protocol = DeviceSocketType.UDP;
		}

		/// <summary>
		/// The tree is restored first because the fallback for the string list walks it.
		/// </summary>
		protected DeviceSiemensN146(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
		{
			try {
				this.GroupAddresses = (TreeNode) info.GetValue("GroupAddresses", typeof(TreeNode));
			}
			catch {
				this.GroupAddresses = null;
			}
			
			try {
				this.GroupAddressesAsStrings = (List<string>) info.GetValue("GroupAddressesAsStrings", typeof(List<string>));
			}
			catch (Exception) {
				// Reached when the stream has no string list. The loop walks area, then line, then
				// an optional third level, taking the text before the first space as the address
				// part and the rest as the name. For example, area "1 Light", line "2 Floor" and
				// child "3 Lamp" give "1/2/3:Lamp"; a childless line "5 Hall" under the same area
				// gives "1/5:Hall".
				this.GroupAddressesAsStrings = new List<string>();
				if (this.GroupAddresses != null) {
					
					foreach (TreeNode area in this.GroupAddresses.Nodes) {
						string _area = area.Text;
						foreach (TreeNode line in area.Nodes) {
							string _line = line.Text;
							
							if (line.Nodes == null || line.Nodes.Count == 0) {
								string _address = _line.Split(' ')[0];
								// If the text has no space, IndexOf returns -1, nothing is
								// removed, and the name is the whole text.
								string _name = _line.Remove(0, _line.IndexOf(' ') + 1);
							
								string _groupaddress = _area.Split(' ')[0] + "/" + _address + ":" + _name;
								this.GroupAddressesAsStrings.Add(_groupaddress);								
							} else {
								
								foreach (TreeNode n in line.Nodes) {
									string _nodeText = n.Text;
									
									string _address = _nodeText.Split(' ')[0];
									string _name = _nodeText.Remove(0, _nodeText.IndexOf(' ') + 1);
								
									string _groupaddress = _area.Split(' ')[0] + "/" + _line.Split(' ')[0] + "/" + _address + ":" + _name;
									this.GroupAddressesAsStrings.Add(_groupaddress);
								}
							}
						}
					}
				}
			}
			
			// Each remaining field falls back to its default on its own, and the setters also
			// update IPAddress and SendPort.
			try {
				this.MulticastAddress = info.GetString("MulticastAddress");
			}
			catch {
				this.MulticastAddress = "224.0.23.12";
			}

			try {
				this.PhysicalAddress = info.GetString("PhysicalAddress");
			}
			catch {
				this.PhysicalAddress = "";
			}
			
			try {
				this.Port = info.GetInt32("Port");
			}
			catch {
				this.Port = 3671;
			}
			
			// Applies the multicast endpoint and UDP again after every field is read, so they
			// override whatever the base constructor restored.
			this.IPAddress = this.MulticastAddress;
			this.Protocol = DeviceSocketType.UDP;
		}

		/// <summary>
		/// Stores both the TreeNode and the flat list; the keys must match those read in the
		/// serialization constructor.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);

            info.AddValue("GroupAddresses", this.GroupAddresses);
            info.AddValue("GroupAddressesAsStrings", this.GroupAddressesAsStrings);
			
            info.AddValue("MulticastAddress", this.MulticastAddress);
            info.AddValue("PhysicalAddress", this.PhysicalAddress);
			info.AddValue("Port", this.Port);
		}
		
		/// <summary>
		/// Defines a write (Send), a read (Get) and a link command, each naming its target through
		/// a ChooseAddress parameter. Write and link offer the same value types as one
		/// pipe-separated list.
		/// </summary>
		protected override List<IxvaraCommand> CreateCommandsCollection()
		{
			List<IxvaraCommand> commands = new List<IxvaraCommand>();
			
			IxvaraCommand actualCommand;

			//GroupAddressWrite
			actualCommand = new IxvaraEvent(this, "GroupAddressWrite", new List<byte>() { 0x00, 0x00, 0x00, 0x00, 0x00 }, //00 00 ga_h ga_l format value
										  0, 
                                          new List<IxvaraCommandParameter>()
                                          {
											new IxvaraCommandParameter(2, "GroupAddress", "", ParameterType.String, ControlType.ChooseAddress),
                                            new IxvaraCommandParameter(3, "ValueType", "1 Bit|3 Bit|1 Byte|2 Byte|String", ParameterType.String, ControlType.StringList),
											new IxvaraCommandParameter(4, "BusValue", "0", ParameterType.String)
                                          }, CommandType.Send);

            actualCommand.AllowedObjectTypes = new ObjectType[]
            {
				ObjectType.Textfield,    	
				ObjectType.SystemVariable,   
				ObjectType.Indicator,
				ObjectType.Statusbar,
                ObjectType.Button,	
                ObjectType.Fader,
                ObjectType.Media,	
                ObjectType.Label
            };

            actualCommand.AllowedTriggerTypes = new CommandTrigger[]
            {
                CommandTrigger.OnButtonDown,
                CommandTrigger.OnButtonUp,
                CommandTrigger.OnClick,
                CommandTrigger.OnDoubleClick,  
                CommandTrigger.OnHoldDown,
                CommandTrigger.OnIndicatorOff,
                CommandTrigger.OnIndicatorOn,
                CommandTrigger.OnLoad,
                CommandTrigger.OnSpecialValue,
                CommandTrigger.OnTimer,
                CommandTrigger.OnChange
            };

			commands.Add(actualCommand);

			//GroupAddressRead
			actualCommand = new IxvaraEvent(this, "GroupAddressRead", new List<byte>() { 0x01, 0x00, 0x00, 0x00, 0x00 },     //01 00 ga_h ga_l value
										  0, 
                                          new List<IxvaraCommandParameter>()
                                          {
											new IxvaraCommandParameter(2, "GroupAddress", "", ParameterType.String, ControlType.ChooseAddress),
											new IxvaraCommandParameter(3, "RequestUpdate", false, ParameterType.Byte, ControlType.Boolean)
                                          }, CommandType.Get);

			// Bounds the read command's value to 0 through 255.
			actualCommand.MinValue = 0x00;
			actualCommand.MaxValue = 0xFF;

            actualCommand.AllowedObjectTypes = new ObjectType[]
            {
				ObjectType.Textfield,    	
				ObjectType.SystemVariable,   
				ObjectType.Indicator,
				ObjectType.Statusbar,
				ObjectType.Fader
            };

            actualCommand.AllowedTriggerTypes = new CommandTrigger[]
            {
				CommandTrigger.OnChange,
				CommandTrigger.OnTimer
            };

			commands.Add(actualCommand);

			//GroupAddressLink
			actualCommand = new IxvaraEvent(this, "GroupAddressLink", new List<byte>() { 0x02, 0x00, 0x00, 0x00, 0x00 }, //02 00 ga_h ga_l format value
										  0, 
                                          new List<IxvaraCommandParameter>()
                                          {
											new IxvaraCommandParameter(1, "GroupAddress", "", ParameterType.String, ControlType.ChooseAddress),
											new IxvaraCommandParameter(2, "ValueType", "1 Bit|3 Bit|1 Byte|2 Byte|String", ParameterType.String, ControlType.StringList),
											new IxvaraCommandParameter(3, "BusValueWrite", true, ParameterType.Byte, ControlType.Boolean)
                                          }, CommandType.Link);

            // A link can be attached only to buttons and faders, while the write command also
            // accepts display objects.
            actualCommand.AllowedObjectTypes = new ObjectType[]
            {               	
                ObjectType.Button,	
                ObjectType.Fader
            };

            actualCommand.AllowedTriggerTypes = new CommandTrigger[]
            {
                CommandTrigger.OnButtonDown,
                CommandTrigger.OnButtonUp,
                CommandTrigger.OnClick,
                CommandTrigger.OnDoubleClick,  
                CommandTrigger.OnHoldDown,
                CommandTrigger.OnIndicatorOff,
                CommandTrigger.OnIndicatorOn,
                CommandTrigger.OnLoad,
                CommandTrigger.OnSpecialValue,
                CommandTrigger.OnTimer,
                CommandTrigger.OnChange
            };

			commands.Add(actualCommand);

			// Sorted by DisplayName before returning, so the order above does not matter.
			commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));

			return commands;
		}
		
        protected override void SetDeviceType()
        {
            this.deviceType = DeviceProtocolType.EIB;
        }
		
		/// <summary>
		/// Port and MulticastAddress go through their setters, so the clone's SendPort and
		/// IPAddress match them. The tree is copied with TreeNode.Clone, which copies the child
		/// nodes too, and the strings go into a new list, so editing the clone leaves the source
		/// untouched. A null tree or list leaves the constructor state in the clone: a null tree or
		/// an empty list.
		/// </summary>
		public override IxvaraDevice Clone()
		{
			DeviceSiemensN146 _retVal = new DeviceSiemensN146(this.name, this.icon, this.imageIndex);
            _retVal.description = this.description;
            _retVal.isActive = this.isActive;
            _retVal.displayName = this.displayName;

            _retVal.Port = this.Port;
			_retVal.PhysicalAddress = this.PhysicalAddress;
			
            if (this.GroupAddresses != null)
            	_retVal.GroupAddresses = (TreeNode)this.GroupAddresses.Clone();
            
            if (this.GroupAddressesAsStrings != null) {
            	_retVal.GroupAddressesAsStrings = new List<string>();
				foreach (string _ges in this.GroupAddressesAsStrings) {
					string _s = _ges;
            		_retVal.GroupAddressesAsStrings.Add(_s);
				}
            }

            _retVal.MulticastAddress = this.MulticastAddress;			
            
            return _retVal;
		}

		/// <summary>
		/// Equal when both are this type with the same multicast address and port; group addresses
		/// and the physical address are ignored.
		/// </summary>
		public override bool Equals(object other)
		{
			if (other is DeviceSiemensN146) {
				DeviceSiemensN146 _o = (DeviceSiemensN146) other;
				if (this.MulticastAddress == _o.MulticastAddress && this.Port == _o.Port)
					return true;
			}
			return false;
		}

		#region Public properties

		/// <summary>
		/// Also sets IPAddress, keeping the base endpoint in step.
		/// </summary>
		public string MulticastAddress 
		{
			get {
				return multicastAddress;
			}
			set
			{
				multicastAddress = value;
				this.IPAddress = value;
			}
		}

		/// <summary>
		/// Also sets SendPort, so the base send port always equals this value.
		/// </summary>
		public int Port 
		{
			get {
				return port;
			}
			set {
				port = value;
				this.SendPort = value;
			}
		}

		/// <summary>
		/// Kept out of XML because the tree is stored through GroupAddressesForXML. A read converts
		/// the XML form once and caches the result. Assigning null clears only the TreeNode, so the
		/// next read rebuilds it from the XML form still held.
		/// </summary>
		[XmlIgnore()]
		public TreeNode GroupAddresses 
		{
			get
			{
				if (groupAddresses == null && groupAddressesForXML != null) {
					this.groupAddresses = groupAddressesForXML.AsTreeNode();
				}
				return groupAddresses;
			}
			set {
				groupAddresses = value;
				
				if (value != null) {
					this.groupAddressesForXML = MyTreeNode.FromTreeNode(this.groupAddresses);
				}
			}
		}

		/// <summary>
		/// XML-facing copy of the tree; assigning it does not replace a TreeNode already cached.
		/// </summary>
		public MyTreeNode GroupAddressesForXML {
			get { return groupAddressesForXML; }
			set { groupAddressesForXML = value; }
		}

		public List<string> GroupAddressesAsStrings 
		{
			get { return groupAddressesAsStrings; }
			set { groupAddressesAsStrings = value; }
		}

		public string PhysicalAddress 
		{
			get { return physicalAddress; }
			set { physicalAddress = value; }
		}	
		
		#endregion		

		public override object[] Properties2ObjectArray()
		{
			return new object[] { 
				this.GetType().ToString()
			};
		}
		
		/// <summary>
		/// The physical address is listed only when it is not empty.
		/// </summary>
		public override Dictionary<string, string> GetConfigurationInfo()
		{
			Dictionary<string, string> _retVal = new Dictionary<string, string>();
			_retVal.Add("Multicast address", this.multicastAddress);
			_retVal.Add("Port", this.port.ToString());
			
			if (this.physicalAddress != "")
				_retVal.Add("Physical address", this.physicalAddress);
			return _retVal;
		}

		public override string ToString()
		{
			return this.displayName + ": " + this.multicastAddress + ":" + this.port.ToString() + this.IsActiveString;
		}
	}
}

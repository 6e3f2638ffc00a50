/*
 * Models a module driven over TCP, UDP or a serial port whose commands are ASCII text templates
 * with three-letter placeholders, and serves as the base of DeviceMIX16x4. The constructor zeroes
 * ReceivePort. Equals treats two modules as the same device when protocol, IP address, port name
 * and receive port all match. GetConfigurationInfo picks network or serial settings for display
 * according to the protocol. CreateCommandsCollection returns five channel commands sorted by
 * display name.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using SharedLibrary.Code.Properties;
using SharedLibrary.Code;
using System.Drawing;


namespace SharedLibrary.Devices
{
	/// <summary>
	/// Deserialization uses the protected (info, ctxt) constructor, and it and GetObjectData only
	/// delegate to the base, so this class stores no state of its own.
	/// </summary>
	[Serializable()]
	public class DeviceNetModule : IxvaraNetworkAndRS232Device, ISerializable
	{
		public DeviceNetModule()
			: this("", null, 0)
		{ }

		/// <summary>
		/// ReceivePort is assigned after the base constructor has finished, so it overrides any
		/// value the base sets.
		/// </summary>
		public DeviceNetModule(string name, Image icon, int imageIndex)
			: base(name, icon, imageIndex)
		{
			ReceivePort = 0;
		}

		protected DeviceNetModule(SerializationInfo info, StreamingContext ctxt)
			: base(info, ctxt)
		{ }

		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);
		}

		/// <summary>
		/// Always constructs a DeviceNetModule, so a subclass that does not override Clone would be
		/// copied as this base type. DeviceMIX16x4 does override it.
		/// </summary>
		public override IxvaraDevice Clone()
		{

			return new DeviceNetModule(this.name, icon, imageIndex)
			{
				description = this.description,
				displayName = this.displayName,
				isActive = this.isActive,
				Protocol = this.Protocol,
				BaudRate = this.BaudRate,
				DataBits = this.DataBits,
				IPAddress = this.IPAddress,
				Parity = this.Parity,
				PortName = this.PortName,
				ReceivePort = this.ReceivePort,
				SendInterval = this.SendInterval,
				SendPort = this.SendPort,
				StopBits = this.StopBits
			};
		}

		/// <summary>
		/// Compares only the connection identity. Name, display name, send port, baud rate and the
		/// other serial settings are ignored, so two modules differing only in those compare equal.
		/// </summary>
		public override bool Equals(object other)
		{
			bool result = false;
			// The is test accepts subclasses and rejects null, so a DeviceMIX16x4 can equal a
			// DeviceNetModule with the same settings, and Equals(null) returns false.
			if (other is DeviceNetModule)
			{
				DeviceNetModule otherDevice = (DeviceNetModule)other;
				if (this.Protocol == otherDevice.Protocol)
				{
					// IPAddress and PortName are compared with the string == operator, which
					// matches by value and is case-sensitive.
					if (this.IPAddress == otherDevice.IPAddress &&
						this.PortName == otherDevice.PortName &&
						this.ReceivePort == otherDevice.ReceivePort)
						result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Defines all commands supported by the IxvaraDevice for use in Editor
		/// </summary>
		protected override List<IxvaraCommand> CreateCommandsCollection()
		{
			// Each template is the ASCII bytes of a fixed string. The parameter keys "ccc", "xxx"
			// and "ttt" appear literally inside those strings, and each is three characters wide,
			// which fits the largest declared values 512, 255 and 999.
			List<IxvaraCommand> commands = new List<IxvaraCommand>();

			
			//aN0.CCC-VVV#			
			IxvaraCommand command = new IxvaraEvent(this, "OutputChannelDecrement",
				new List<byte>(Encoding.ASCII.GetBytes("aN0.ccc-xxx#")), 
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region Channel
					new IxvaraCommandParameter("ccc","Channel", (int)1, 
						ParameterType.Decimal, (int)1, (int)512,  
						ControlType.MinMax),
					#endregion

					#region ChannelValue
					new IxvaraCommandParameter("xxx","ChannelValue", (int)0, 
						ParameterType.Decimal, (int)0, (int)255,  
						ControlType.MinMax),
					#endregion

				},
				CommandType.Send);

			
			command.AllowedObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Media, ObjectType.Label };
			command.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer };
			commands.Add(command);

			// Adds a third placeholder, FadeTime, ranging 0..999, after the "." in the template.
			command = new IxvaraEvent(this, "OutputChannelFade",
				new List<byte>(Encoding.ASCII.GetBytes("aN0.ccc<xxx.ttt#")),
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region Channel
					new IxvaraCommandParameter("ccc","Channel", (int)1, 
						ParameterType.Decimal, (int)1, (int)512,  
						ControlType.MinMax),
					#endregion

					#region ChannelValue
					new IxvaraCommandParameter("xxx","ChannelValue", (int)0, 
						ParameterType.Decimal, (int)0, (int)255,  
						ControlType.MinMax),
					#endregion
					
					#region FadeTime
					new IxvaraCommandParameter("ttt","FadeTime", (int)0, 
						ParameterType.Decimal, (int)0, (int)999,  
						ControlType.MinMax),					
					#endregion
				},
				CommandType.Send);
			command.AllowedObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Media, ObjectType.Label };
			command.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer };
			commands.Add(command);

			// Identical to the decrement command except that "+" separates the channel from the
			// value.
			command = new IxvaraEvent(this, "OutputChannelIncrement",
				new List<byte>(Encoding.ASCII.GetBytes("aN0.ccc+xxx#")),
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region Channel
					new IxvaraCommandParameter("ccc","Channel", (int)1, 
						ParameterType.Decimal, (int)1, (int)512,  
						ControlType.MinMax),
					#endregion

					#region ChannelValue
					new IxvaraCommandParameter("xxx","ChannelValue", (int)0, 
						ParameterType.Decimal, (int)0, (int)255,  
						ControlType.MinMax),
					#endregion

				},
				CommandType.Send);

			command.AllowedObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Media, ObjectType.Label };
			command.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer };
			commands.Add(command);

			// Uses the same text template as OutputChannelSet. It differs in being a Link command
			// whose trailing range 0, 255 matches its ChannelValueLink parameter.
			command = new IxvaraEvent(this, "OutputChannelLink",
				new List<byte>(Encoding.ASCII.GetBytes("aN0.ccc:xxx#")),
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region Channel
					new IxvaraCommandParameter("ccc","Channel", (int)1, 
						ParameterType.Decimal, (int)1, (int)512,  
						ControlType.MinMax),
					#endregion

					#region ChannelValueLink
					new IxvaraCommandParameter("xxx","ChannelValueLink", (int)0, 
						ParameterType.Decimal, (int)0, (int)255,  
						ControlType.MinMax),
					#endregion

				},
				CommandType.Link, 0, 255);

			// Restricted to faders and the OnChange trigger, like the mixer's link commands.
			command.AllowedObjectTypes = new ObjectType[] { ObjectType.Fader };
			command.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(command);

			// Declared after the Link command, but the sort below decides the final order.
			command = new IxvaraEvent(this, "OutputChannelSet",
				new List<byte>(Encoding.ASCII.GetBytes("aN0.ccc:xxx#")),
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region Channel
					new IxvaraCommandParameter("ccc","Channel", (int)1, 
						ParameterType.Decimal, (int)1, (int)512,  
						ControlType.MinMax),
					#endregion

					#region ChannelValue
					new IxvaraCommandParameter("xxx","ChannelValue", (int)0, 
						ParameterType.Decimal, (int)0, (int)255,  
						ControlType.MinMax),
					#endregion

				},
				CommandType.Send);
			command.AllowedObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Media, ObjectType.Label };
			command.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer };
			commands.Add(command);
			// Orders the five commands by DisplayName, so the construction order above has no
			// effect on what callers see.
			commands.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2) { return c1.DisplayName.CompareTo(c2.DisplayName); });

			return commands;
		}
		/// <summary>
		/// Subclasses override this value; DeviceMIX16x4 replaces it with MIX16x4.
		/// </summary>
		protected override void SetDeviceType()
		{
			this.deviceType = DeviceProtocolType.SCNetModule;		
		}

		/// <summary>
		/// Creates an object that contains the properties of the device
		/// </summary>
		/// <returns>An object array that contains the properties of the device</returns>
		public override object[] Properties2ObjectArray()
		{
			// Create the object array
			object[] values = new object[]
			{
				this.GetType().ToString(),
			};
			// Returns GetType() of the actual instance, so a subclass that did not override this
			// method would report its own type name here.
			return values;
		}

		/// <summary>
		/// Returns display-ready label and value pairs in a new dictionary on each call.
		/// </summary>
		public override Dictionary<string, string> GetConfigurationInfo()
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			// Only TCP and UDP take the network branch; any other protocol value falls through to
			// the serial settings.
			if (this.Protocol == DeviceSocketType.TCP || this.Protocol == DeviceSocketType.UDP)
			{
				result.Add("Protocol", this.Protocol.ToString());
				result.Add("IP", this.IPAddress);
				result.Add("Port", this.SendPort.ToString());
				// SendInterval is shown with a " ms" suffix, for example 50 becomes "50 ms".
				result.Add("Send interval", this.SendInterval.ToString() + " ms");
			}
			else
			{
				// Serial entries report PortName, baud rate, data bits, parity and stop bits, each
				// through ToString, so enum values appear by name.
				result.Add("Port number", this.PortName);
				result.Add("Baud rate", this.BaudRate.ToString());
				result.Add("Data bits", this.DataBits.ToString());
				result.Add("Parity", this.Parity.ToString());
				result.Add("Stop bits", this.StopBits.ToString());
			}
			return result;
		}
	}
}

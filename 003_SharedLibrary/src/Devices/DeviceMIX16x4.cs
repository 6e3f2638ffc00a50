/*
 * Describes a mixer device that keeps the network and serial transport settings of DeviceNetModule
 * but replaces its command catalog with fixed four-byte binary templates. CreateCommandsCollection
 * builds each command from a template, a list of byte-sized parameters and a command type, then
 * restricts where it can be placed in the editor. Send commands go on buttons, media and labels
 * under nine triggers. Link commands go only on faders firing OnChange. Serialization adds no
 * state of its own, and Clone copies the transport settings into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SharedLibrary.Code.Properties;
using SharedLibrary.Code;
using System.Drawing;


namespace SharedLibrary.Devices
{
	/// <summary>
	/// Because the class implements ISerializable, deserialization goes through the protected
	/// (info, ctxt) constructor. That constructor and GetObjectData both only delegate to the base,
	/// so a field added here must be written and read in both places or it will be lost on a save
	/// and load round trip.
	/// </summary>
	[Serializable()]
	public class DeviceMIX16x4 : DeviceNetModule, ISerializable
	{
		/// <summary>
		/// Chains to the main constructor with an empty name, no icon and image index 0.
		/// </summary>
		public DeviceMIX16x4()
			: this("", null, 0)
		{ }

		/// <summary>
		/// The DeviceNetModule constructor runs after its own base and sets ReceivePort to 0, so a
		/// new mixer also starts with a receive port of 0.
		/// </summary>
		public DeviceMIX16x4(string name, Image icon, int imageIndex)
			: base(name, icon, imageIndex)
		{ }

		protected DeviceMIX16x4(SerializationInfo info, StreamingContext ctxt)
			: base(info, ctxt)
		{ }

		/// <summary>
		/// Nothing beyond the base state is written, which matches the deserialization constructor
		/// reading nothing extra.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);
		}

		/// <summary>
		/// Returns a DeviceMIX16x4 rather than the base type, so the copy keeps this class's
		/// command catalog and device type.
		/// </summary>
		public override IxvaraDevice Clone()
		{
			DeviceMIX16x4 original = this;
			// The object initializer copies only the listed settings after the (name, icon,
			// imageIndex) constructor has run. Any other field keeps the value that constructor
			// gives it, and ReceivePort is overwritten with the original's value, replacing the 0
			// set by DeviceNetModule.
			return new DeviceMIX16x4(name, icon, imageIndex)
			{
				description = original.description,
				displayName = original.displayName,
				Protocol = original.Protocol,
				isActive = original.isActive,
				BaudRate = original.BaudRate,
				DataBits = original.DataBits,
				IPAddress = original.IPAddress,
				Parity = original.Parity,
				PortName = original.PortName,
				ReceivePort = original.ReceivePort,
				SendInterval = original.SendInterval,
				SendPort = original.SendPort,
				StopBits = original.StopBits
			};
		}

		/// <summary>
		/// Defines all commands supported by the IxvaraDevice for use in Editor
		/// </summary>
		protected override List<IxvaraCommand> CreateCommandsCollection()
		{
			// A new list is built on every call, so callers each get their own collection. The
			// IxvaraEvent objects inside it are created here as well.
			List<IxvaraCommand> commands = new List<IxvaraCommand>();

			// The two object-type arrays and two trigger arrays declared below are each assigned
			// by reference to several commands. Changing an element of one array changes it for
			// every command that shares it.
			IxvaraCommand command;
			// The object types a command is valid for
			ObjectType[] asiObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Media, ObjectType.Label };
			// The object types a fader command is valid for
			ObjectType[] faderObjectTypes = new ObjectType[] { ObjectType.Fader };
			// The triggers a command is valid for
			CommandTrigger[] asiTriggers = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer };
			// The triggers a command is valid for
			CommandTrigger[] faderTriggers = new CommandTrigger[] { CommandTrigger.OnChange };

			// Every template in this method is four bytes, and all but the third byte (index 2)
			// are zero. SelectInput uses 0x00 there and takes only a zone (ZON, 0x00..0x03) and a
			// channel (CHA, 0x00..0x0F), with no value parameter.
			command = new IxvaraEvent(this, "SelectInput",
				new List<byte>()
				{
					0x00,
					0x00,
					0x00,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Send);
			// Send commands are placeable on buttons, media and labels under any of the nine
			// listed triggers.
			command.AllowedObjectTypes = asiObjectTypes;
			command.AllowedTriggerTypes = asiTriggers;
			commands.Add(command);

			// The Channel, Zone and Gain commands use the third template byte as their family
			// marker (0x03 here). Their parameters are numbered 0, 1 and 3, skipping 2, so none of
			// them is declared on that marker byte. VAL spans the full byte, 0x00..0xFF.
			command = new IxvaraEvent(this, "SetChannelBass",
				new List<byte>()
				{
					0x00,
					0x00,
					0x03,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
										
					#region VAL
					new IxvaraCommandParameter(3, 
					"VAL",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0xFF, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Send);
			command.AllowedObjectTypes = asiObjectTypes;
			command.AllowedTriggerTypes = asiTriggers;
			commands.Add(command);

			// Shares its template and marker 0x03 with SetChannelBass but is a Link command. Its
			// ChannelValue is declared 0x03..0x0B with 0x03 as the second byte argument, and the
			// trailing pair repeats that range in the same low-to-high order.
			command = new IxvaraEvent(this, "SetChannelBassLink",
				new List<byte>()
				{
					0x00,
					0x00,
					0x03,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
										
					#region ChannelValue
					new IxvaraCommandParameter(3, 
					"ChannelValue",
					(byte)0x00, 
					ParameterType.Byte, 
					0x03, 
					(byte)0x0B, 
					(byte)0x03, 
					ControlType.MinMaxHex),
					#endregion

				},
				CommandType.Link, 0x03, 0x0B);
			// Link commands are limited to faders and fire only on OnChange, so they cannot be
			// attached to buttons.
			command.AllowedObjectTypes = faderObjectTypes;
			command.AllowedTriggerTypes = faderTriggers;
			commands.Add(command);

			// Channel fader commands use marker 0x07, with the same ZON, CHA and full-range VAL
			// layout as the other channel Send commands.
			command = new IxvaraEvent(this, "SetChannelFader",
				new List<byte>()
				{
					0x00,
					0x00,
					0x07,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
										
					#region VAL
					new IxvaraCommandParameter(3, 
					"VAL",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0xFF, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Send);
			command.AllowedObjectTypes = asiObjectTypes;
			command.AllowedTriggerTypes = asiTriggers;
			commands.Add(command);

			// ChannelValue is declared 0x00..0x28, but the trailing pair is given as 0x28 then
			// 0x00, the reverse of the order used by the bass, gain and treble links.
			// SetZoneVolumeLink uses the same reversed pair.
			command = new IxvaraEvent(this, "SetChannelFaderLink",
				new List<byte>()
				{
					0x00,
					0x00,
					0x07,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
										
					#region ChannelValue
					new IxvaraCommandParameter(3, 
					"ChannelValue",
					(byte)0x00, 
					ParameterType.Byte, 
					0x00, 
					(byte)0x28, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Link, 0x28, 0x00);
			command.AllowedObjectTypes = faderObjectTypes;
			command.AllowedTriggerTypes = faderTriggers;
			commands.Add(command);

			// Gain commands use marker 0x01, and VAL again spans 0x00..0xFF.
			command = new IxvaraEvent(this, "SetChannelGain",
				new List<byte>()
				{
					0x00,
					0x00,
					0x01,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region VAL
					new IxvaraCommandParameter(3, 
					"VAL",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0xFF, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Send);
			command.AllowedObjectTypes = asiObjectTypes;
			command.AllowedTriggerTypes = asiTriggers;
			commands.Add(command);

			// The gain link's ChannelValue is narrower than the Send variant's VAL, 0x00..0x0F,
			// and the trailing pair 0x00, 0x0F matches it in low-to-high order.
			command = new IxvaraEvent(this, "SetChannelGainLink",
				new List<byte>()
				{
					0x00,
					0x00,
					0x01,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region ChannelValue
					new IxvaraCommandParameter(3, 
					"ChannelValue",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Link, 0x00, 0x0F);
			command.AllowedObjectTypes = faderObjectTypes;
			command.AllowedTriggerTypes = faderTriggers;
			commands.Add(command);

			// Treble commands use marker 0x05 and mirror the bass Send layout.
			command = new IxvaraEvent(this, "SetChannelTreble",
				new List<byte>()
				{
					0x00,
					0x00,
					0x05,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
										
					#region VAL
					new IxvaraCommandParameter(3, 
					"VAL",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0xFF, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Send);
			command.AllowedObjectTypes = asiObjectTypes;
			command.AllowedTriggerTypes = asiTriggers;
			commands.Add(command);

			// Same 0x03..0x0B parameter range and trailing pair as SetChannelBassLink, differing
			// only in the marker byte 0x05.
			command = new IxvaraEvent(this, "SetChannelTrebleLink",
				new List<byte>()
				{
					0x00,
					0x00,
					0x05,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
										
					#region ChannelValue
					new IxvaraCommandParameter(3, 
					"ChannelValue",
					(byte)0x00, 
					ParameterType.Byte, 
					0x03, 
					(byte)0x0B, 
					(byte)0x03, 
					ControlType.MinMaxHex),
					#endregion

				},
				CommandType.Link, 0x03, 0x0B);
			command.AllowedObjectTypes = faderObjectTypes;
			command.AllowedTriggerTypes = faderTriggers;
			commands.Add(command);

			// Zone bass uses marker 0x04. Unlike its Link counterpart, this Send command still
			// declares a CHA parameter alongside ZON and VAL.
			command = new IxvaraEvent(this, "SetZoneBass",
				new List<byte>()
				{
					0x00,
					0x00,
					0x04,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
										
					#region VAL
					new IxvaraCommandParameter(3, 
					"VAL",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0xFF, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Send);
			command.AllowedObjectTypes = asiObjectTypes;
			command.AllowedTriggerTypes = asiTriggers;
			commands.Add(command);

			// Declares only ZON and ChannelValue, with no channel. ChannelValue spans 0x00..0x06,
			// and the trailing pair 0x00, 0x06 repeats that range.
			command = new IxvaraEvent(this, "SetZoneBassLink",
				new List<byte>()
				{
					0x00,
					0x00,
					0x04,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region ChannelValue
					new IxvaraCommandParameter(3, 
					"ChannelValue",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x06, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Link, 0x00, 0x06);
			command.AllowedObjectTypes = faderObjectTypes;
			command.AllowedTriggerTypes = faderTriggers;
			commands.Add(command);

			// Zone treble uses marker 0x06 and, like SetZoneBass, declares ZON, CHA and VAL.
			command = new IxvaraEvent(this, "SetZoneTreble",
				new List<byte>()
				{
					0x00,
					0x00,
					0x06,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region CHA
					new IxvaraCommandParameter(1, 
					"CHA",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x0F, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
										
					#region VAL
					new IxvaraCommandParameter(3, 
					"VAL",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0xFF, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Send);
			command.AllowedObjectTypes = asiObjectTypes;
			command.AllowedTriggerTypes = asiTriggers;
			commands.Add(command);

			// Mirrors SetZoneBassLink: ZON plus a ChannelValue of 0x00..0x06, under marker 0x06.
			command = new IxvaraEvent(this, "SetZoneTrebleLink",
				new List<byte>()
				{
					0x00,
					0x00,
					0x06,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region ChannelValue
					new IxvaraCommandParameter(3, 
					"ChannelValue",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x06, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Link, 0x00, 0x06);
			command.AllowedObjectTypes = faderObjectTypes;
			command.AllowedTriggerTypes = faderTriggers;
			commands.Add(command);

			// Zone volume uses marker 0x02 and takes only a zone and a full-range VAL, with no
			// channel parameter.
			command = new IxvaraEvent(this, "SetZoneVolume",
				new List<byte>()
				{
					0x00,
					0x00,
					0x02,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region VAL
					new IxvaraCommandParameter(3, 
					"VAL",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0xFF, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Send);
			command.AllowedObjectTypes = asiObjectTypes;
			command.AllowedTriggerTypes = asiTriggers;
			commands.Add(command);

			// As with the fader link, this maps the fader onto 0x28 down to 0x00. The parameter is
			// declared 0x00..0x28, as with the fader link.
			command = new IxvaraEvent(this, "SetZoneVolumeLink",
				new List<byte>()
				{
					0x00,
					0x00,
					0x02,
					0x00
				},
				0,
				new List<IxvaraCommandParameter>()
				{    
					#region ZON
					new IxvaraCommandParameter(0, 
					"ZON",
					(byte)0x00, 
					ParameterType.Byte, 
					0, 
					(byte)0x03, 
					(byte)0x00, 
					ControlType.MinMaxHex),
					#endregion

					#region ChannelValue
					new IxvaraCommandParameter(3, 
					"ChannelValue",
					(byte)0x00, 
					ParameterType.Byte, 
					0x00, 
					(byte)0x28,
					(byte)0x28,
					ControlType.MinMaxHex),
					#endregion
				},
				CommandType.Link, 0x28, 0x00);
			// In this command's ChannelValue, the byte argument after the maximum is 0x28. The
			// other link parameters pass their minimum in that position.
			command.AllowedObjectTypes = faderObjectTypes;
			command.AllowedTriggerTypes = faderTriggers;
			commands.Add(command);

			// Sorting by DisplayName makes the returned order independent of the order in which
			// the commands are built above. For example, SelectInput ends up before SetChannelBass
			// if the display names follow the command names.
			commands.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2) { return c1.DisplayName.CompareTo(c2.DisplayName); });

			// The caller receives the sorted list of all fourteen commands built above.
			return commands;
		}

		/// <summary>
		/// Overrides the base's SCNetModule value, so this subclass reports itself as MIX16x4.
		/// </summary>
		protected override void SetDeviceType()
		{
			this.deviceType = DeviceProtocolType.MIX16x4;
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
				this.GetType().ToString()
			};
			// Holds only the runtime type's full name. No transport setting such as IP address or
			// port is included, so these must be kept elsewhere if needed.
			return values;
		}
	}
}

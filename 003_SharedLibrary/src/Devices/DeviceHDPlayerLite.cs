/*
 * Defines a device type that layers a fixed catalogue of one-byte send commands over the settings
 * and serialization it inherits from DeviceNetModule. The constructors and the serialization pair
 * only pass through to the base class, because the type adds no state of its own. Clone copies the
 * inherited settings property by property into a fresh instance. CreateCommandsCollection builds
 * 29 events with consecutive opcodes from 0x00 to 0x1C, two of which carry a parameter, and
 * returns them sorted by display name rather than by opcode. SetDeviceType and
 * Properties2ObjectArray tag the instance with its protocol type and its runtime type name.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.Serialization;

using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
	/// <summary>
	/// Marked serializable and implementing ISerializable, so the binary formatter goes through the
	/// protected constructor and GetObjectData below. Both of those defer entirely to the base
	/// class, because no fields are declared here.
	/// </summary>
	[Serializable()]
	public class DeviceHDPlayerLite : DeviceNetModule, ISerializable
	{
		/// <summary>
		/// Parameterless constructor that chains to the three-argument one with an empty name, a
		/// null icon and image index 0. Any defaults a caller needs must be set afterwards.
		/// </summary>
		public DeviceHDPlayerLite() : this("", null, 0)
		{
		}

		/// <summary>
		/// Hands name, icon and image index straight to DeviceNetModule. Nothing else is
		/// initialised here, so every other setting starts at whatever the base gives it.
		/// </summary>
		public DeviceHDPlayerLite(string name, Image icon, int imageIndex) : base(name, icon, imageIndex)
		{
		}

		/// <summary>
		/// Deserialization constructor called by the formatter. It restores only what the base
		/// class wrote, which matches GetObjectData writing nothing extra. A field added to this
		/// class would have to be read here and written there, or it would be lost on a save and
		/// load round trip.
		/// </summary>
		protected DeviceHDPlayerLite(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
		{
		}

		/// <summary>
		/// Writes only the base class data, keeping the stream symmetric with the protected
		/// constructor above.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);
		}

		/// <summary>
		/// Creates a new instance from name, icon and image index, then assigns each remaining
		/// setting explicitly. A setting not named in this method keeps the value the constructor
		/// gives it, so a property added to the base needs its own line here to survive cloning.
		/// The icon is passed as the same Image reference held by this instance.
		/// </summary>
		public override IxvaraDevice Clone()
		{
			DeviceHDPlayerLite device = new DeviceHDPlayerLite(this.name, this.icon, this.imageIndex);
			// Descriptive fields and the active flag are copied before the connection settings,
			// and none of these assignments depend on one another.
			device.description = this.description;
			device.displayName = this.displayName;
			device.isActive = this.isActive;
			// Protocol is copied together with both the serial-style settings (BaudRate, DataBits,
			// Parity, PortName, StopBits) and the network-style settings (IPAddress, ReceivePort,
			// SendPort). A clone therefore keeps every value whichever protocol is selected.
			device.Protocol = this.Protocol;
			device.BaudRate = this.BaudRate;
			device.DataBits = this.DataBits;
			device.IPAddress = this.IPAddress;
			device.Parity = this.Parity;
			device.PortName = this.PortName;
			device.ReceivePort = this.ReceivePort;
			device.SendInterval = this.SendInterval;
			device.SendPort = this.SendPort;
			device.StopBits = this.StopBits;
			return device;
		}

		/// <summary>
		/// Builds a new list on every call, so callers never share event objects between calls or
		/// between device instances. Each event is constructed with this device as owner, a
		/// one-element byte list holding its opcode, and CommandType.Send. Opcodes run without gaps
		/// from 0x00 (Power) to 0x1C (Right). A new command should take the next free value, 0x1D,
		/// and repeat the same object-type and trigger setup.
		/// </summary>
		protected override List<IxvaraCommand> CreateCommandsCollection()
		{
			List<IxvaraCommand> list = new List<IxvaraCommand>();
			// The single variable ixvaraEvent is reassigned for each command. Every instance is
			// added to the list before the next assignment, so the list ends up holding 29
			// distinct objects.
			IxvaraEvent ixvaraEvent = new IxvaraEvent(this, "Power", new List<byte>()
			{
				0x00
			}, CommandType.Send);
			// Every event in this method gets these same four object types. A fresh array is
			// allocated each time, so changing one event's array leaves the others untouched.
			ixvaraEvent.AllowedObjectTypes = new ObjectType[] 
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			// The same eight triggers are allowed for every event. As with the object types, each
			// event owns its own array instance.
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[] 
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// Setup takes opcode 0x01, one above Power. Each following block raises the opcode by
			// exactly one.
			ixvaraEvent = new IxvaraEvent(this, "Setup", new List<byte>() { 0x01 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "TVMode", new List<byte>() { 0x02 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// NTSC_PAL is opcode 0x03. The underscore is part of the name as passed and does not
			// split it into two commands.
			ixvaraEvent = new IxvaraEvent(this, "NTSC_PAL", new List<byte>() { 0x03 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// VolumeUp, VolumeDown and VolumeMute take the consecutive opcodes 0x04, 0x05 and
			// 0x06.
			ixvaraEvent = new IxvaraEvent(this, "VolumeUp", new List<byte>() { 0x04 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "VolumeDown", new List<byte>() { 0x05 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "VolumeMute", new List<byte>() { 0x06 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "Search", new List<byte>() { 0x07 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "AutoDownload", new List<byte>() { 0x08 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "Info", new List<byte>() { 0x09 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// Play is opcode 0x0A, the first value past 9. The hex literals continue the same
			// sequence rather than restarting at 0x10.
			ixvaraEvent = new IxvaraEvent(this, "Play", new List<byte>() { 0x0A }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// Uses the longer IxvaraEvent constructor. After the opcode 0x0B it passes 0 and a
			// list with one Decimal parameter named Index, built from the values 2, 0, 0 and 999.
			// How those values shape the bytes sent is decided inside IxvaraCommandParameter and
			// IxvaraEvent. This event and PlayByTitle are the only two in the list that take a
			// parameter.
			ixvaraEvent = new IxvaraEvent(this, "PlayByIndex", new List<byte>() { 0x0B }, 0, new List<IxvaraCommandParameter>()
			{
				new IxvaraCommandParameter(2, "Index", 0, ParameterType.Decimal, 0, 999)
			}, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// Same longer constructor with opcode 0x0C. Its single parameter is a String named
			// Title with an empty string as its value argument, and unlike Index it is given no
			// numeric arguments.
			ixvaraEvent = new IxvaraEvent(this, "PlayByTitle", new List<byte>() { 0x0C }, 0, new List<IxvaraCommandParameter>()
			{
				new IxvaraCommandParameter(2, "Title", "", ParameterType.String)
			}, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "RepeatVideo", new List<byte>() { 0x0D }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// PauseOrSingleStep maps both actions named in it to the one opcode 0x0E. The device
			// receives a single byte whichever action the user means.
			ixvaraEvent = new IxvaraEvent(this, "PauseOrSingleStep", new List<byte>() { 0x0E }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "Stop", new List<byte>() { 0x0F }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// PlayNext and PlayPrevious continue the sequence at 0x10 and 0x11, immediately after
			// Stop at 0x0F.
			ixvaraEvent = new IxvaraEvent(this, "PlayNext", new List<byte>() { 0x10 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "PlayPrevious", new List<byte>() { 0x11 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// Forward, Rewind and Slow are 0x12, 0x13 and 0x14. Forward and Rewind send one opcode
			// each with no speed parameter.
			ixvaraEvent = new IxvaraEvent(this, "Forward", new List<byte>() { 0x12 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "Rewind", new List<byte>() { 0x13 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);
			
			ixvaraEvent = new IxvaraEvent(this, "Slow", new List<byte>() { 0x14 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "Autoplay", new List<byte>() { 0x15 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// Enter, Clear and Return are 0x16, 0x17 and 0x18, directly after Autoplay at 0x15.
			ixvaraEvent = new IxvaraEvent(this, "Enter", new List<byte>() { 0x16 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "Clear", new List<byte>() { 0x17 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "Return", new List<byte>() { 0x18 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// The four direction commands Up, Down, Left and Right close the catalogue with 0x19
			// to 0x1C.
			ixvaraEvent = new IxvaraEvent(this, "Up", new List<byte>() { 0x19 }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "Down", new List<byte>() { 0x1A }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "Left", new List<byte>() { 0x1B }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			ixvaraEvent = new IxvaraEvent(this, "Right", new List<byte>() { 0x1C }, CommandType.Send);
			ixvaraEvent.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield
			};
			ixvaraEvent.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			list.Add(ixvaraEvent);

			// Sorts the list in place by DisplayName using string.CompareTo, which compares
			// culture-sensitively. The order seen by callers is therefore alphabetical, not by
			// opcode. For example, if display names equal the names given here, Down (0x1A) comes
			// before Enter (0x16) and Power (0x00) lands among the P entries. List.Sort is not
			// stable, so two events with equal display names may come back in either order. A null
			// DisplayName on the left operand would throw a NullReferenceException.
			list.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2)
			{
				return c1.DisplayName.CompareTo(c2.DisplayName);
			});

			// Returns the sorted list. The events were never reordered before the sort, so their
			// insertion order has no effect on the result.
			return list;
		}

		/// <summary>
		/// Stores DeviceProtocolType.HDPlayerLite in the inherited deviceType field, marking
		/// instances of this class with that protocol type.
		/// </summary>
		protected override void SetDeviceType()
		{
			deviceType = DeviceProtocolType.HDPlayerLite;
		}

		/// <summary>
		/// Returns a one-element array holding only the runtime type's full name, for example
		/// "SharedLibrary.Devices.DeviceHDPlayerLite". Because GetType is used, a derived class
		/// would report its own name here without overriding this method. None of the connection
		/// settings copied in Clone appear in this array.
		/// </summary>
		public override object[] Properties2ObjectArray()
		{
			return new object[] { this.GetType().ToString() };
		}
	}
}

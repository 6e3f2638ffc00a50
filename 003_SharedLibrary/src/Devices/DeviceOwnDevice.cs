/*
 * Describes one device type that carries no settings of its own and mainly supplies a fixed
 * catalogue of commands. CreateCommandsCollection builds every command as an IxvaraEvent with a
 * byte list, an optional parameter list and a Send or Get kind, limits which object types and
 * triggers may use it, and returns the list sorted by display name. Serialization, cloning and the
 * configuration info only pass through base-class state: this class stores nothing extra. Equality
 * is by type alone, so any two instances count as the same device.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// Marked [Serializable] and also implementing ISerializable, so the formatter calls
    /// GetObjectData to write and the protected constructor below to read; both must stay in step
    /// if a field is ever added here.
    /// </summary>
    [Serializable]
	public class DeviceOwnDevice : IxvaraDevice, ISerializable
	{
		#region Constructors
		/// <summary>
		/// Leaves every field to the base class defaults; the three-argument constructor is the one
		/// Clone uses.
		/// </summary>
		public DeviceOwnDevice()
		{
		}
	
		public DeviceOwnDevice(string name, Image icon, int imageIndex) : base(name, icon, imageIndex)
		{
		}
	
		/// <summary>
		/// Reads nothing itself because GetObjectData writes nothing beyond the base data, so the
		/// base constructor restores the whole object.
		/// </summary>
		protected DeviceOwnDevice(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
		{
		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			// Only the base fields are written; a field added to this class would be lost on a
			// round trip unless it is written here and read in the constructor above.
			base.GetObjectData(info, ctxt);
		}
		#endregion
		
		
		#region public Methods
		
		/// <summary>
		/// Builds a new instance from name, icon and imageIndex, then copies description,
		/// displayName and isActive through the initializer; any other field keeps whatever the
		/// constructor gives it rather than this object's value.
		/// </summary>
		public override IxvaraDevice Clone()
		{
			return new DeviceOwnDevice(this.name, this.icon, this.imageIndex) {
				description = this.description,
				displayName = this.displayName,
				isActive = this.isActive
			};
		}
		
		
		/// <summary>
		/// Compares by type only: any DeviceOwnDevice equals any other, whatever its name or state,
		/// and the is-check yields false for null or for any other type.
		/// </summary>
		public override bool Equals(object other)
		{
			// A type derived from DeviceOwnDevice also passes this check, so an instance of such a
			// subclass compares equal to a plain one.
			if (other is DeviceOwnDevice) {
				return true;
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Called through the base class to fill the command list; it creates fresh command objects
		/// on every call, so callers get no shared instances between calls.
		/// </summary>
		protected override List<IxvaraCommand> CreateCommandsCollection()
		{
			// Collects every command below and is sorted by display name before being returned.
			List<IxvaraCommand> commands = new List<IxvaraCommand>();
			// Reused for each command in turn; each instance is added to the list before the
			// variable is overwritten.
			IxvaraCommand command;
			
			// Setup command trigger
			// ----------------------------------------------------
			ObjectType[] allowedObjectsForEvent = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label };
			// Objects that can display a value, used for most Get commands; some getters replace
			// it with a narrower array of their own.
			ObjectType[] allowedObjectsForGetter = new[] { ObjectType.Textfield, ObjectType.Indicator, ObjectType.SystemVariable };
			
			// The default trigger set for Send commands; it has no OnChange, so most send commands
			// cannot fire from a value change.
			CommandTrigger[] allowedTriggersForEvent = new[] {
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer
			};
			
			// Same as the event set plus OnChange, used only by ScreensaverEnable, VolumeDecrease,
			// VolumeIncrease and RemoteShutdown.
			CommandTrigger[] allowedTriggersForEventWithChanges = new[] {
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer,
				CommandTrigger.OnChange
			};
			
			// Getters may only be bound to OnChange, never to clicks, timers or load.
			CommandTrigger[] allowedTriggersForGetter = new[] {
				CommandTrigger.OnChange
			};
			
			
			// Connections
			// ----------------------------------------------------
			command = new IxvaraEvent(this, "Connect", new List<byte> { 218, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(1, "ConnectionID", 0, ParameterType.Byte, ControlType.ChooseDevice)
				}, CommandType.Send);
			// Every assignment clones the shared local array so each command owns its own copy;
			// without the clone, changing one command's allowed types later would change every
			// command that shares the array.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			// A null parameter list is passed for commands that take no parameters.
			command = new IxvaraEvent(this, "ConnectAll", new List<byte> { 163, 0 }, 0, null, CommandType.Send);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "ControlServerConnect", new List<byte> { 216, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(1, "IP", "127.0.0.1", ParameterType.String, ControlType.IPAddress),
					new IxvaraCommandParameter(1, "Port", 4050, ParameterType.Decimal, 1000, 60000, ControlType.MinMax)
				}, CommandType.Send);
			// AllowedObjectTypes is not set for this command, so it keeps whatever value
			// IxvaraEvent gives it by default. Only the triggers are limited.
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			// Port is a Decimal parameter with default 4050, held to the range 1000 to 60000 by
			// the MinMax control.
			commands.Add(command);
			
			command = new IxvaraEvent(this, "ControlServerDisconnect", new List<byte> { 217, 0 }, 0, null, CommandType.Send);
			// Like ControlServerConnect, this command sets only triggers and leaves
			// AllowedObjectTypes at the IxvaraEvent default.
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "Disconnect", new List<byte> { 219, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(1, "ConnectionID", 0, ParameterType.Byte, ControlType.ChooseDevice)
				}, CommandType.Send);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "DisconnectAll", new List<byte> { 164, 0 }, 0, null, CommandType.Send);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "ExecuteLocalCommand", new List<byte> { 200, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(0, "Path", "", ParameterType.String, ControlType.ChooseSystemVariableTextOrUrl),
					new IxvaraCommandParameter(0, "Arguments", "", ParameterType.String)
				}, CommandType.Send);
			// Path and Arguments both default to an empty string.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			
			// Getter
			// ----------------------------------------------------
			command = new IxvaraEvent(this, "GetBatteryState", new List<byte> { 170, 0, 0 }, 0, null, CommandType.Get);
			// Getters take the Get kind and the getter arrays; several byte lists here are three
			// bytes long where most send commands use two.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForGetter.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetConnectionState", new List<byte> { 150, 0, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(1, "ConnectionID", 0, ParameterType.Byte, ControlType.ChooseDevice)
				}, CommandType.Get);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForGetter.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetControlServerIP", new List<byte> { 175, 0 }, 0, null, CommandType.Get);
			// A new single-element array is built inline, so no Clone is needed; only a Textfield
			// can show this value.
			command.AllowedObjectTypes = new[] { ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetControlServerName", new List<byte> { 176, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = new[] { ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetControlServerStatus", new List<byte> { 173, 0 }, 0, null, CommandType.Get);
			// Status getters allow an Indicator as well as a Textfield, unlike the text-only
			// getters around them.
			command.AllowedObjectTypes = new[] { ObjectType.Indicator, ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetCurrentNetworkProfile", new List<byte> { 184, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = new[] { ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetDateTime", new List<byte> { 194, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(0, "FormatedString", "%H:%M:%S %d.%m.%Y", ParameterType.String)
				}, CommandType.Get);
			// The format string default is passed as a plain string parameter with no special
			// control type.
			command.AllowedObjectTypes = new[] { ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetLANAdapterStatus", new List<byte> { 223, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForGetter.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetLocalIP", new List<byte> { 174, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = new[] { ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetMacAddress", new List<byte> { 167, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = new[] { ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetMemoryUsage", new List<byte> { 166, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForGetter.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetMulticastAddress", new List<byte> { 186, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = new[] { ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetMulticastDevices", new List<byte> { 210, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = new[] { ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetMulticastStatus", new List<byte> { 187, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = new[] { ObjectType.Indicator, ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetScreensaverStatus", new List<byte> { 255, 14 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForGetter.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetWatchdogStatus", new List<byte> { 169, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = new[] { ObjectType.Indicator, ObjectType.Textfield };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetWiFiStrength", new List<byte> { 160, 0, 0 }, 0, null, CommandType.Get);
			// The widest getter list: it adds Statusbar, which no other command in this method
			// allows.
			command.AllowedObjectTypes = new[] { ObjectType.Indicator, ObjectType.Textfield, ObjectType.Statusbar, ObjectType.SystemVariable };
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "GetWlanAdapterStatus", new List<byte> { 168, 0 }, 0, null, CommandType.Get);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForGetter.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForGetter.Clone();
			commands.Add(command);
			
			
			// System
			// ----------------------------------------------------
			command = new IxvaraEvent(this, "HardReset", new List<byte> { 193, 0 }, 0, null, CommandType.Send);
			// System commands use the same event object and trigger sets as the connection
			// commands.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "Idle", new List<byte> { 180, 0 }, 0, null, CommandType.Send);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "ProgramClose", new List<byte> { 153, 0 }, 0, null, CommandType.Send);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "Reconnect", new List<byte> { 220, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(1, "ConnectionID", 0, ParameterType.Byte, ControlType.ChooseDevice)
				}, CommandType.Send);
			// Takes the same single ConnectionID parameter as Connect and Disconnect.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "ReconnectAll", new List<byte> { 165, 0 }, 0, null, CommandType.Send);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "RunLocalFile", new List<byte> { 195, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(0, "DirectoryOrFilename", "", ParameterType.String, ControlType.ChooseSystemVariableTextOrUrl),
					new IxvaraCommandParameter(1, "FunctionAfter", 0, ParameterType.Byte, ControlType.ChooseMacroFunction),
					new IxvaraCommandParameter(2, "ProcessName", "", ParameterType.String, ControlType.ChooseSystemVariableOrText)
				}, CommandType.Send);
			// Neither allowed objects nor allowed triggers are set here, so both keep the defaults
			// of IxvaraEvent. This is unlike the other send commands in this method.
			commands.Add(command);
			
			command = new IxvaraEvent(this, "ScreensaverEnable", new List<byte> { 255, 13 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(1, "Enabled", false, ParameterType.Byte, ControlType.Boolean)
				}, CommandType.Send);
			// The Enabled parameter is given a bool default while its type is Byte, and the
			// command accepts OnChange through the extended trigger set.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEventWithChanges.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "DisplayTurnOff", new List<byte> { 182, 1 }, 0, null, CommandType.Send);
			// DisplayTurnOff and DisplayTurnOn share the first byte and differ only in the second.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "DisplayTurnOn", new List<byte> { 182, 2 }, 0, null, CommandType.Send);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "SetFullscreen", new List<byte> { 178, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(0, "FullscreenMode", false, ParameterType.Byte, ControlType.Boolean)
				}, CommandType.Send);
			// FullscreenMode follows the same pattern as Enabled above: a bool default on a Byte
			// parameter with a Boolean control.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "SetVolume", new List<byte> { 172, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(1, "VolumeLevel", 0, ParameterType.Byte, 0, 100, ControlType.MinMax)
				}, CommandType.Send);
			// VolumeLevel defaults to 0 and the MinMax control holds it between 0 and 100.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "SetWakeupTimer", new List<byte> { 255, 36 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(0, "Mode", "Suspend|Hibernate", ParameterType.String, ControlType.StringList),
					new IxvaraCommandParameter(0, "SleepDurationInMinutes", 720, ParameterType.Decimal, 1, 10080, ControlType.MinMax)
				}, CommandType.Send);
			// Mode is passed as one pipe-separated string for a StringList control, and
			// SleepDurationInMinutes defaults to 720 within 1 to 10080.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "SoftReset", new List<byte> { 192, 0 }, 0, null, CommandType.Send);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "Suspend", new List<byte> { 179, 0 }, 0, null, CommandType.Send);
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "VolumeDecrease", new List<byte> { 255, 23 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(3, "Step", 1, ParameterType.Byte, 0, 10, ControlType.MinMax),
					new IxvaraCommandParameter(3, "MinVolume", 0, ParameterType.Byte, 0, 10, ControlType.MinMax)
				}, CommandType.Send);
			// Step defaults to 1 and MinVolume to 0, both limited to 0 through 10, which is a
			// smaller scale than the 0 to 100 of SetVolume.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEventWithChanges.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "VolumeIncrease", new List<byte> { 255, 24 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(3, "Step", 1, ParameterType.Byte, 0, 10, ControlType.MinMax),
					new IxvaraCommandParameter(3, "MaxVolume", 10, ParameterType.Byte, 0, 10, ControlType.MinMax)
				}, CommandType.Send);
			// MaxVolume defaults to 10, the top of its 0 to 10 range.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEventWithChanges.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "Wait", new List<byte> { 190, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(1, "WaitTime", 0, ParameterType.Decimal, 0, 32767, ControlType.MinMax)
				}, CommandType.Send);
			// Wait is the only command that accepts OnSpecialValue; it also allows OnChange and,
			// like ControlServerConnect, sets no object types.
			command.AllowedTriggerTypes = new[] {
				CommandTrigger.OnButtonDown,
				CommandTrigger.OnButtonUp,
				CommandTrigger.OnClick,
				CommandTrigger.OnChange,
				CommandTrigger.OnDoubleClick,
				CommandTrigger.OnExit,
				CommandTrigger.OnHoldDown,
				CommandTrigger.OnLoad,
				CommandTrigger.OnTimer,
				CommandTrigger.OnSpecialValue
			};
			// WaitTime is a Decimal limited to 0 through 32767.
			commands.Add(command);
			
			command = new IxvaraEvent(this, "WakeOnLan", new List<byte> { 149, 0, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(1, "MACAddress", "00:00:00:00:00:00", ParameterType.String, ControlType.MACAddress)
				}, CommandType.Send);
			// The MAC address parameter defaults to an all-zero address and uses the MACAddress
			// control.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEvent.Clone();
			commands.Add(command);
			
			command = new IxvaraEvent(this, "RemoteShutdown", new List<byte> { 255, 28, 0 }, 0,
				new List<IxvaraCommandParameter> {
					new IxvaraCommandParameter(1, "Computername", "", ParameterType.String, ControlType.Text),
					new IxvaraCommandParameter(2, "ShutdownMode", "Shutdown|Hibernate|Restart", ParameterType.String, ControlType.StringList)
				}, CommandType.Send);
			// ShutdownMode offers three choices in one pipe-separated string; Computername
			// defaults to empty text.
			command.AllowedObjectTypes = (ObjectType[])allowedObjectsForEvent.Clone();
			command.AllowedTriggerTypes = (CommandTrigger[])allowedTriggersForEventWithChanges.Clone();
			commands.Add(command);
			
			
			// Sort by name
			// ----------------------------------------------------
			commands.Sort(
				(c1, c2) =>
					c1.DisplayName.CompareTo(c2.DisplayName));
			
			
			// The result is ordered by display name, not by the order the commands are built in
			// above. The sort calls CompareTo on each command's DisplayName, so every command
			// needs a non-null DisplayName, and List.Sort is not stable, so two commands with
			// equal names may come out in either order.
			return commands;
		}
		
		
		protected override void SetDeviceType()
		{
			// Fixes the protocol type for this class; no constructor argument can change it.
			this.deviceType = DeviceProtocolType.OwnDevice;
		}
		
		
		public override object[] Properties2ObjectArray()
		{
			// The only value is the runtime type name, so a subclass would report its own type
			// here rather than DeviceOwnDevice.
			return new object[]
			{
				GetType().ToString()
			};
		}
		
		
		public override Dictionary<string, string> GetConfigurationInfo()
		{
			// No configuration entries exist for this device, and callers receive null rather than
			// an empty dictionary.
			return null;
		}


		public override string ToString()
		{
			// Returns the display name, which stays null when the parameterless constructor was
			// used and nothing set it.
			return displayName;
		}
		
		#endregion
	}
}

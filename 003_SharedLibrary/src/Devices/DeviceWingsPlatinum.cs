/*
 * Builds a catalogue of named commands for a network-module device, each pairing a byte template
 * with optional typed parameters and with the object kinds and triggers it may be attached to. The
 * class derives from DeviceNetModule and implements ISerializable. Construction, binary
 * serialization and cloning go through the base class, and this class adds only a default SendPort
 * of 5151 and its own device type. CreateCommandsCollection fills a list one command at a time,
 * reusing one local variable, and returns the list sorted by display name. Clone rebuilds an
 * instance through the public constructor and then copies the generic and connection settings
 * across, while Properties2ObjectArray exposes only the runtime type name for data binding.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// Device definition for the Wings Platinum network module.
    /// </summary>
    [Serializable()]
    public class DeviceWingsPlatinum : DeviceNetModule, ISerializable
    {
        /// <summary>
        /// The parameterless constructor chains to the three-argument one with an empty name, a
        /// null icon and image index 0, so it also ends with SendPort at 5151 once the base
        /// constructor has run.
        /// </summary>
        public DeviceWingsPlatinum() : this("", null, 0){}
        /// <summary>
        /// The base constructor runs before this body, so the SendPort assignment below replaces
        /// any port value the base constructor may have set.
        /// </summary>
        public DeviceWingsPlatinum(string name, Image icon, int imageIndex) : base(name, icon, imageIndex)
        {
            // set device specific properties
            this.SendPort = 5151;
        }
        
        /// <summary>
        /// This is the deserialization constructor used by the ISerializable pattern. It restores
        /// state only through the base constructor and does not run the 5151 assignment, so
        /// SendPort here depends only on what the base constructor restores from the
        /// SerializationInfo.
        /// </summary>
        protected DeviceWingsPlatinum(SerializationInfo info, StreamingContext ctxt) : base(info,ctxt)
        {
        }
        
        /// <summary>
        /// Nothing of this class's own is written; all stored data comes from DeviceNetModule. A
        /// field added to this class must be written here and read back in the protected
        /// constructor above, or it is lost on a save-and-load round trip.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // You can use this space to add custom serialization code
            // If you change it, don't forget to call the base method.
            base.GetObjectData(info,ctxt);
        }
        
        
        /// <summary>
        /// Returns a new device object rather than this one. The public constructor runs first and
        /// sets SendPort to 5151, then the object initializer assigns the listed members in order,
        /// so the later SendPort = this.SendPort replaces that default: a source with SendPort 6000
        /// yields a clone with 6000. Only members named in the initializer are carried over, and
        /// anything else keeps what the constructor gives it.
        /// </summary>
        public override IxvaraDevice Clone()
        {
            // Clone all generic properties
            DeviceWingsPlatinum d = new DeviceWingsPlatinum(this.name, this.icon, this.imageIndex)
            {
                description = this.description,
                displayName = this.displayName,
                isActive = this.isActive,
                Protocol = this.Protocol,

                // clone device specific properties
                BaudRate = this.BaudRate,
                DataBits = this.DataBits,
                IPAddress = this.IPAddress,
                Parity = this.Parity,
                PortName = this.PortName,
                ReceivePort = this.ReceivePort,
                SendInterval = this.SendInterval,
                SendPort = this.SendPort,
                StopBits = this.StopBits,

        };


            // The initializer also copies isActive and Protocol, so a clone of an inactive device
            // comes back inactive with the same protocol.
            return d;
        }

        /// <summary>
        /// Each block follows the same order. It creates an IxvaraEvent with this device, a name
        /// string and a byte template, plus an optional parameter list and a command type. It then
        /// sets which object types and triggers may use the command and adds it to the list.
        /// Because one local variable is reassigned for every block, a property set after the next
        /// constructor call would land on the next command. The list is sorted before it is
        /// returned, so the order of the blocks here does not change the result.
        /// </summary>
        protected override List<SharedLibrary.Code.IxvaraCommand> CreateCommandsCollection()
        {
            // A new list is built on each call.
            List<SharedLibrary.Code.IxvaraCommand> commands = new List<SharedLibrary.Code.IxvaraCommand>();
            // Declared as the base command type so that each IxvaraEvent fits; every block below
            // replaces it before configuring it.
            SharedLibrary.Code.IxvaraCommand command;

            // In every template the first byte differs from command to command and all following
            // bytes start at zero, and templates for commands with parameters are longer than the
            // two-byte ones without. This link command has one byte-typed channel parameter that
            // defaults to 1 within 0 to 250. It also passes two extra trailing arguments, 0 and
            // 0x7fff, which the plain send commands omit.
            command = new IxvaraEvent(this, "AudioChannelLink", new List<byte>() { 38, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "AudioChannel", 1, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Link, 0, 0x7fff);
            // Only faders may use this command, and only with the OnChange trigger. The send
            // commands below instead accept button, media, label and text-field objects with eight
            // listed triggers.
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Fader};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            // This is a parameterless send command: it has a two-byte template and passes null as
            // its parameter list, as every command here without user input does.
            command = new IxvaraEvent(this, "Continue", new List<byte>() { 7, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            // A new trigger array is built in every block, so replacing one command's triggers
            // never changes another's.
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // This RemoteIndex parameter has the same single-byte shape as in the port and trigger
            // commands further down. Here, though, its minimum and default are both 0 and the
            // template is four bytes long.
            command = new IxvaraEvent(this, "CPFieldExecute", new List<byte>() { 52, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "RemoteIndex", 0, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // The page index is typed Long with a range of 0 to int.MaxValue, and its template has
            // six bytes. LocateTimecode follows the same pattern.
            command = new IxvaraEvent(this, "CPSelectPage", new List<byte>() { 51, 0, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "ControlPanelPageIndex", 0, ParameterType.Long, 0, int.MaxValue, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // Parameterless send commands such as this one differ only in their name and the first
            // byte of their template.
            command = new IxvaraEvent(this, "End", new List<byte>() { 20, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "Escape", new List<byte>() { 2, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // This follows the AudioChannelLink shape, but the Fader parameter has a minimum of 1
            // instead of 0 and receives an extra -1 constructor argument.
            command = new IxvaraEvent(this, "FaderLink", new List<byte>() { 37, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
                                    {
                                    	new IxvaraCommandParameter(2, "Fader", 1, ParameterType.Byte, 1, 250, -1, ControlType.MinMax)
                                    }, CommandType.Link, 0, 0x7fff);
	        // ModifyValue is set to -1 again after construction on Parameters[0], which is the
	        // Fader parameter. Adding a parameter ahead of it would move this setting onto a
	        // different parameter. SwitchLink repeats the same step.
	        command.Parameters[0].ModifyValue = -1;
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Fader};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            // Get commands use CommandType.Get and accept only the OnChange trigger. Most target
            // text fields or system variables rather than buttons.
            command = new IxvaraEvent(this, "GetApplicationStatus", new List<byte>() { 76, 0 }, 0, null, CommandType.Get);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Textfield, ObjectType.SystemVariable};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            // GetApplicationVersion is the only Get command limited to text fields alone, without
            // system variables.
            command = new IxvaraEvent(this, "GetApplicationVersion", new List<byte>() { 86, 0 }, 0, null, CommandType.Get);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            // Here the ComputerID parameter gets 1 as its first argument, where send-command
            // parameters use 2 or 3. It is typed Decimal with a range of 0 to 999999, and the
            // template stays at two bytes even though a parameter is present.
            command = new IxvaraEvent(this, "GetComputerStatus", new List<byte>() { 92, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(1, "ComputerID", 0, ParameterType.Decimal, 0, 999999, ControlType.MinMax)
			                        }, CommandType.Get);
            // Indicator is allowed here, which no other Get command in the list permits.
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Indicator};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            // This is the only command in the catalogue that allows Statusbar objects.
            command = new IxvaraEvent(this, "GetCurrentLocatorPosition", new List<byte>() { 88, 0 }, 0, null, CommandType.Get);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Textfield, ObjectType.Statusbar, ObjectType.SystemVariable};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            // These parameterless Get commands differ only in their name and the first byte of
            // their template.
            command = new IxvaraEvent(this, "GetCurrentTimeline", new List<byte>() { 89, 0 }, 0, null, CommandType.Get);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Textfield, ObjectType.SystemVariable};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "GetLastErrorOrWarning", new List<byte>() { 84, 0 }, 0, null, CommandType.Get);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Textfield, ObjectType.SystemVariable};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "GetLoopEnabled", new List<byte>() { 87, 0 }, 0, null, CommandType.Get);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Textfield, ObjectType.SystemVariable};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            // GetSlaveIP uses the same ComputerID shape as GetComputerStatus, built as a separate
            // instance, so the commands never share a parameter object.
            command = new IxvaraEvent(this, "GetSlaveIP", new List<byte>() { 91, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(1, "ComputerID", 0, ParameterType.Decimal, 0, 999999, ControlType.MinMax)
			                        }, CommandType.Get);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Textfield, ObjectType.SystemVariable};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "GetSlaveName", new List<byte>() { 90, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(1, "ComputerID", 0, ParameterType.Decimal, 0, 999999, ControlType.MinMax)
			                        }, CommandType.Get);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Textfield, ObjectType.SystemVariable};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnChange};
            commands.Add(command);
            
            // Home, like End, Escape and Continue, is a parameterless send with the full object
            // and trigger sets.
            command = new IxvaraEvent(this, "Home", new List<byte>() { 19, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // TimelineRI and MarkerRI are byte parameters with first arguments 2 and 3, both
            // ranging from 0 to 250 with default 0. MultiModeStart, Play, Presentation,
            // PresentationPause and Scrub reuse this exact pair with a five-byte template.
            command = new IxvaraEvent(this, "Locate", new List<byte>() { 6, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "TimelineRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax),
			                        	new IxvaraCommandParameter(3, "MarkerRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // Timecode is a Long parameter from 0 to int.MaxValue on a six-byte template, the same
            // shape as CPSelectPage rather than Locate above.
            command = new IxvaraEvent(this, "LocateTimecode", new List<byte>() { 59, 0, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "Timecode", 0, ParameterType.Long, 0, int.MaxValue, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // The Loop parameter is a Boolean control whose default is true while its type is
            // Byte. This overload takes no minimum or maximum.
            command = new IxvaraEvent(this, "LoopEnable", new List<byte>() { 85, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "Loop", (bool)true, ParameterType.Byte, ControlType.Boolean)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // Unlike the other marker commands, MarkerNext does not list Textfield among its
            // allowed object types.
            command = new IxvaraEvent(this, "MarkerNext", new List<byte>() { 9, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "MarkerPrev", new List<byte>() { 10, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "MarkerToggle", new List<byte>() { 11, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // MultiModeStart differs from Locate and Play only in its name and the first byte of
            // its template.
            command = new IxvaraEvent(this, "MultiModeStart", new List<byte>() { 4, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "TimelineRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax),
			                        	new IxvaraCommandParameter(3, "MarkerRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // The three network commands are parameterless sends with the full object and trigger
            // sets.
            command = new IxvaraEvent(this, "NetworkConnect", new List<byte>() { 63, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "NetworkDisconnect", new List<byte>() { 64, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "NetworkReconnect", new List<byte>() { 65, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "Pause", new List<byte>() { 3, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // The PC power commands are ordinary parameterless sends, so any of the eight
            // triggers, OnLoad and OnTimer included, can fire them from a button, media, label or
            // text field.
            command = new IxvaraEvent(this, "PCLogOff", new List<byte>() { 30, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "PCReboot", new List<byte>() { 29, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "PCShutDown", new List<byte>() { 31, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "PCSwitchOff", new List<byte>() { 32, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // The window commands for the application are also parameterless sends with no
            // restrictions beyond the common object and trigger sets.
            command = new IxvaraEvent(this, "PlatinumMaximize", new List<byte>() { 69, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "PlatinumMinimize", new List<byte>() { 68, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // Restart, Restore and Terminate share the same parameterless shape as the minimize
            // and maximize commands.
            command = new IxvaraEvent(this, "PlatinumRestart", new List<byte>() { 27, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "PlatinumRestore", new List<byte>() { 70, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "PlatinumTerminate", new List<byte>() { 28, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "Play", new List<byte>() { 5, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "TimelineRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax),
			                        	new IxvaraCommandParameter(3, "MarkerRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // PortDisable sets allowed object types but no AllowedTriggerTypes, so its triggers
            // stay at whatever the IxvaraEvent constructor leaves. It also omits Textfield, unlike
            // PortEnable below. Its three-byte template and RemoteIndex range of 1 to 250 match
            // PortEnable.
            command = new IxvaraEvent(this, "PortDisable", new List<byte>() { 44, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "RemoteIndex", 1, ParameterType.Byte, 1, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label};
            commands.Add(command);
            
            // PortEnable has the same parameter as PortDisable, with minimum and default 1, but
            // also allows text fields and sets the eight triggers.
            command = new IxvaraEvent(this, "PortEnable", new List<byte>() { 43, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "RemoteIndex", 1, ParameterType.Byte, 1, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // The three all-ports commands take no index and behave as parameterless sends.
            command = new IxvaraEvent(this, "PortsConnectAll", new List<byte>() { 48, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "PortsDisconnectAll", new List<byte>() { 49, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "PortsReconnectAll", new List<byte>() { 50, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // Presentation and PresentationPause reuse the TimelineRI and MarkerRI pair on a
            // five-byte template.
            command = new IxvaraEvent(this, "Presentation", new List<byte>() { 25, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "TimelineRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax),
			                        	new IxvaraCommandParameter(3, "MarkerRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "PresentationPause", new List<byte>() { 26, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "TimelineRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax),
			                        	new IxvaraCommandParameter(3, "MarkerRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "Record", new List<byte>() { 18, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "Reset", new List<byte>() { 1, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // SchedulerStart and SchedulerStop differ only in their name and the first byte of
            // their template.
            command = new IxvaraEvent(this, "SchedulerStart", new List<byte>() { 34, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "SchedulerStop", new List<byte>() { 35, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "Scrub", new List<byte>() { 87, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "TimelineRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax),
			                        	new IxvaraCommandParameter(3, "MarkerRI", 0, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "Stop", new List<byte>() { 60, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // Unlike the fader and audio links, SwitchLink is typed CommandType.Send and is
            // limited to buttons with the eight triggers. It still passes extra trailing
            // arguments, here 0 and 1. Its Switch parameter mirrors the Fader parameter, with
            // minimum 1 and the extra -1 argument.
            command = new IxvaraEvent(this, "SwitchLink", new List<byte>() { 74, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "Switch", 1, ParameterType.Byte, 1, 250, -1, ControlType.MinMax)
			                        }, CommandType.Send, 0, 1);
	        // This sets the same post-construction ModifyValue of -1 on the only parameter, as
	        // FaderLink does.
	        command.Parameters[0].ModifyValue = -1;
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // The trigger commands use a five-byte template with a RemoteIndex that defaults to 1
            // but allows 0, one lower than the port commands allow.
            command = new IxvaraEvent(this, "TriggerDisable", new List<byte>() { 83, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "RemoteIndex", 1, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "TriggerEnable", new List<byte>() { 82, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "RemoteIndex", 1, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // TriggerExecute has the same parameter shape as TriggerEnable and TriggerDisable;
            // only the name and the first template byte tell the three apart.
            command = new IxvaraEvent(this, "TriggerExecute", new List<byte>() { 46, 0, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "RemoteIndex", 1, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // TVChannel and VideoInput share one shape: a four-byte template and one byte
            // parameter named after the command, with default 1 and range 0 to 250.
            command = new IxvaraEvent(this, "TVChannel", new List<byte>() { 39, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "TVChannel", 1, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            command = new IxvaraEvent(this, "TVChannelNext", new List<byte>() { 61, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // Here the command is added to the list before its trigger array is assigned. The list
            // holds a reference to the same object, so the later assignment still reaches the
            // stored command, as long as the variable is not reassigned in between.
            command = new IxvaraEvent(this, "TVChannelPrev", new List<byte>() { 62, 0 }, 0, null, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            commands.Add(command);
	        command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            
            // This is the last command built. A new command block must come before the Sort call
            // to be included in the ordering.
            command = new IxvaraEvent(this, "VideoInput", new List<byte>() { 36, 0, 0, 0 }, 0, new List<IxvaraCommandParameter>()
			                        {
			                        	new IxvaraCommandParameter(2, "VideoInput", 1, ParameterType.Byte, 0, 250, ControlType.MinMax)
			                        }, CommandType.Send);
            command.AllowedObjectTypes = new ObjectType[] {ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield};
            command.AllowedTriggerTypes = new CommandTrigger[] {CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer};
            commands.Add(command);
            
            // Sorts the list in place by DisplayName using string.CompareTo, which compares with
            // the current culture, so the order can differ between cultures. List.Sort is not
            // stable, so two commands with equal display names may come out in either order. A
            // null DisplayName on the c1 side throws NullReferenceException.
            commands.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2)
            {
                // A negative result places c1 first, zero treats the names as equal, and a
                // positive result places c2 first.
                return c1.DisplayName.CompareTo(c2.DisplayName);
            });
            // Returns the same list object built above, now sorted, not a copy.
            return commands;
        }

        /// <summary>
        /// Sets the device type in the base class.
        /// </summary>
        protected override void SetDeviceType()
        {
            // Writes this device's protocol-type value into the inherited deviceType field.
            deviceType = DeviceProtocolType.WingsPlatinum;
        }


        // << DataBinding
        public override object[] Properties2ObjectArray()
        {
            // Returns a one-element array holding the runtime type's full name from
            // GetType().ToString(). For an instance of a subclass, this is the subclass name
            // rather than DeviceWingsPlatinum.
            return new object[] // Declare a new object collection
            {
                GetType().ToString(), // Holen der Geräteklasse
            };
        }
        // >> DataBinding
    }
}

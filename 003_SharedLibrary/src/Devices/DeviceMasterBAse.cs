/*
 * Builds the list of commands that a master-type network device offers in the editor, and supplies
 * the serialization and cloning hooks its device base class expects. CreateCommandsCollection
 * turns each command into an IxvaraEvent. Each event holds an ASCII byte template, named
 * placeholder parameters, and the object and trigger types that may fire it. The method returns
 * the list sorted by display name. The fixed-value and step commands share one pair of
 * allowed-type arrays, while every Link command is limited to faders that fire on change.
 * Serialization and Clone only pass through or copy base-class state, so DeviceMasterBase adds no
 * fields of its own.
 */
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Text;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// The class defines no fields, so the serialization constructor and GetObjectData only forward
    /// to DeviceNetModule. Any field added later must be written in GetObjectData and read back in
    /// the protected constructor, or it will be lost on a serialization round trip.
    /// </summary>
    [Serializable()]
    public class DeviceMasterBase : DeviceNetModule, ISerializable
    {
        #region Constructor

        /// <summary>
        /// Chains to the main constructor with an empty name, no icon and image index 0.
        /// </summary>
        public DeviceMasterBase()
            : this("", null, 0)
        {
        }

        public DeviceMasterBase(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
        }

        #endregion

        #region ISerializable Members & Constructor

        /// <summary>
        /// The formatter calls this when deserializing. It must keep exactly this signature for
        /// ISerializable deserialization to find it.
        /// </summary>
        protected DeviceMasterBase(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }

        #endregion

        /// <summary>
        /// Builds a new instance through the public constructor and copies description, displayName
        /// and isActive. The icon reference is passed on as is. Connection settings such as
        /// Protocol, BaudRate and PortName are not assigned here, whereas DeviceMasterLite.Clone
        /// assigns them.
        /// </summary>
        public override IxvaraDevice Clone()
        {
            return new DeviceMasterBase(this.name, this.icon, this.imageIndex)
            {
                description = this.description,
                displayName = this.displayName,
                isActive = this.isActive
            };
        }

        /// <summary>
        /// Each entry is an IxvaraEvent built from this device, a command name, the ASCII bytes of
        /// a template, a 0, an optional parameter list and a CommandType. Step commands such as
        /// MasterBassDn pass null instead of a list. Each parameter's first argument names its
        /// token in the template, for example "mmm", "ccc" and "xxx" in "aNmmm.ccc:xxx#". The list
        /// is sorted before it is returned, so new entries can be added anywhere in this method.
        /// </summary>
        protected override List<IxvaraCommand> CreateCommandsCollection()
        {
            List<IxvaraCommand> result = new List<IxvaraCommand>();

            IxvaraCommand ixvaraCommand;

            // These two arrays are created once, and the same instances are assigned to every Send
            // command below. Changing an element through one command's AllowedObjectTypes or
            // AllowedTriggerTypes therefore changes it for all of them.
            ObjectType[] allowedObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Media, ObjectType.Label };
            CommandTrigger[] allowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer };

            // Encoding.ASCII.GetBytes gives one byte per character, so "aB:xxx#" becomes a 7-byte
            // list that still contains the literal placeholder "xxx". The parameter with the same
            // name "xxx" is given the range 0 to 14.
            ixvaraCommand = new IxvaraEvent(this, "MasterBass", new List<byte>(Encoding.ASCII.GetBytes("aB:xxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "Bass", 7, ParameterType.Decimal, 0, 14, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "MasterBassDn", new List<byte>(Encoding.ASCII.GetBytes("aB-#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            // This is the Link variant of MasterBass, with the same template and parameter range.
            // It uses CommandType.Link and adds trailing arguments 0 and 14 that repeat the
            // parameter's range. It gets its own new arrays that allow only faders firing
            // OnChange. The other Link entries below follow the same pattern: 0–31 for volume and
            // 0–255 for channel value.
            ixvaraCommand = new IxvaraEvent(this, "MasterBassLink", new List<byte>(Encoding.ASCII.GetBytes("aB:xxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "BassLink", 7, ParameterType.Decimal, 0, 14, ControlType.MinMax) }, CommandType.Link, 0, 14)
            {
                AllowedObjectTypes = new ObjectType[] { ObjectType.Fader },
                AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange }
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "MasterBassUp", new List<byte>(Encoding.ASCII.GetBytes("aB+#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "MasterTreble", new List<byte>(Encoding.ASCII.GetBytes("aT:xxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "Treble", 7, ParameterType.Decimal, 0, 14, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "MasterTrebleDn", new List<byte>(Encoding.ASCII.GetBytes("aT-#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "MasterTrebleLink", new List<byte>(Encoding.ASCII.GetBytes("aT:xxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "TrebleLink", 7, ParameterType.Decimal, 0, 14, ControlType.MinMax) }, CommandType.Link, 0, 14)
            {
                AllowedObjectTypes = new ObjectType[] { ObjectType.Fader },
                AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange }
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "MasterTrebleUp", new List<byte>(Encoding.ASCII.GetBytes("aT+#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            // Volume uses 0 to 31 instead of the 0 to 14 used by bass and treble, and the argument
            // before ParameterType is 31 rather than 7.
            ixvaraCommand = new IxvaraEvent(this, "MasterVolume", new List<byte>(Encoding.ASCII.GetBytes("aV:xxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "Volume", 31, ParameterType.Decimal, 0, 31, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "MasterVolumeDn", new List<byte>(Encoding.ASCII.GetBytes("aV-#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "MasterVolumeLink", new List<byte>(Encoding.ASCII.GetBytes("aV:xxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "VolumeLink", 31, ParameterType.Decimal, 0, 31, ControlType.MinMax) }, CommandType.Link, 0, 31)
            {
                AllowedObjectTypes = new ObjectType[] { ObjectType.Fader },
                AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange }
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "MasterVolumeUp", new List<byte>(Encoding.ASCII.GetBytes("aV+#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            // Output channel commands take three placeholders in template order: module "mmm"
            // (0–125), channel "ccc" (0–512) and value "xxx" (0–255). Only the character between
            // "ccc" and "xxx" differs: '-', '+' or ':' for these commands, and '<' for the fade.
            ixvaraCommand = new IxvaraEvent(this, "OutputChannelDecrement", new List<byte>(Encoding.ASCII.GetBytes("aNmmm.ccc-xxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("mmm", "Module", 1, ParameterType.Decimal, 0, 125, ControlType.MinMax), new IxvaraCommandParameter("ccc", "Channel", 1, ParameterType.Decimal, 0, 512, ControlType.MinMax), new IxvaraCommandParameter("xxx", "ChannelValue", 0, ParameterType.Decimal, 0, 255, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            // Fade adds a fourth placeholder, "ttt", after a '.', with a range of 0 to 999.
            ixvaraCommand = new IxvaraEvent(this, "OutputChannelFade", new List<byte>(Encoding.ASCII.GetBytes("aNmmm.ccc<xxx.ttt#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("mmm", "Module", 1, ParameterType.Decimal, 0, 125, ControlType.MinMax), new IxvaraCommandParameter("ccc", "Channel", 1, ParameterType.Decimal, 0, 512, ControlType.MinMax), new IxvaraCommandParameter("xxx", "ChannelValue", 0, ParameterType.Decimal, 0, 255, ControlType.MinMax), new IxvaraCommandParameter("ttt", "FadeTime", 0, ParameterType.Decimal, 0, 999, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "OutputChannelIncrement", new List<byte>(Encoding.ASCII.GetBytes("aNmmm.ccc+xxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("mmm", "Module", 1, ParameterType.Decimal, 0, 125, ControlType.MinMax), new IxvaraCommandParameter("ccc", "Channel", 1, ParameterType.Decimal, 0, 512, ControlType.MinMax), new IxvaraCommandParameter("xxx", "ChannelValue", 0, ParameterType.Decimal, 0, 255, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            // In this Link entry, module and channel start at 1 instead of 0, and the value
            // parameter is built without a ControlType argument.
            ixvaraCommand = new IxvaraEvent(this, "OutputChannelLink", new List<byte>(Encoding.ASCII.GetBytes("aNmmm.ccc:xxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("mmm", "Module", 1, ParameterType.Decimal, 1, 125, ControlType.MinMax), new IxvaraCommandParameter("ccc", "Channel", 1, ParameterType.Decimal, 1, 512, ControlType.MinMax), new IxvaraCommandParameter("xxx", "ChannelValueLink", 0, ParameterType.Decimal, 0, 255) }, CommandType.Link, 0, 255)
            {
                AllowedObjectTypes = new ObjectType[] { ObjectType.Fader },
                AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange }
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "OutputChannelSet", new List<byte>(Encoding.ASCII.GetBytes("aNmmm.ccc:xxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("mmm", "Module", 1, ParameterType.Decimal, 0, 125, ControlType.MinMax), new IxvaraCommandParameter("ccc", "Channel", 1, ParameterType.Decimal, 0, 512, ControlType.MinMax), new IxvaraCommandParameter("xxx", "ChannelValue", 0, ParameterType.Decimal, 0, 255, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "PauseAllShows", new List<byte>(Encoding.ASCII.GetBytes("aP*#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "PauseAllShowsEnd", new List<byte>(Encoding.ASCII.GetBytes("aPE*#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            // The show commands identify the show by a single "xxx" placeholder with a range of 1
            // to 120. Among the ShowStart variants below, only the letter after "aS" differs: 'N',
            // 'A', 'E', 'I', 'B' or 'T'.
            ixvaraCommand = new IxvaraEvent(this, "PauseShow", new List<byte>(Encoding.ASCII.GetBytes("aPxxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "ShowNumber", 1, ParameterType.Decimal, 1, 120, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "PauseShowEnd", new List<byte>(Encoding.ASCII.GetBytes("aPExxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "ShowNumber", 1, ParameterType.Decimal, 1, 120, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "PauseToggle", new List<byte>(Encoding.ASCII.GetBytes("aP#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "ShowNumber", 1, ParameterType.Decimal, 1, 120, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            // PlayerStart is the only template in which a placeholder comes before the command
            // letter: "xxx" is the player number (1–8) and "yyy" is the track number (0–256).
            ixvaraCommand = new IxvaraEvent(this, "PlayerStart", new List<byte>(Encoding.ASCII.GetBytes("axxxPyyy#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "PlayerNumber", 1, ParameterType.Decimal, 1, 8, ControlType.MinMax), new IxvaraCommandParameter("yyy", "TrackNumber0", 1, ParameterType.Decimal, 0, 256, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "ShowStart", new List<byte>(Encoding.ASCII.GetBytes("aSNxxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "ShowNumber", 1, ParameterType.Decimal, 1, 120, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "ShowStartAdd", new List<byte>(Encoding.ASCII.GetBytes("aSAxxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "ShowNumber", 1, ParameterType.Decimal, 1, 120, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "ShowStartEnd", new List<byte>(Encoding.ASCII.GetBytes("aSExxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "ShowNumber", 1, ParameterType.Decimal, 1, 120, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "ShowStartInterrupt", new List<byte>(Encoding.ASCII.GetBytes("aSIxxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "ShowNumber", 1, ParameterType.Decimal, 1, 120, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "ShowStartRestart", new List<byte>(Encoding.ASCII.GetBytes("aSBxxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "ShowNumber", 1, ParameterType.Decimal, 1, 120, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "ShowStartTerminate", new List<byte>(Encoding.ASCII.GetBytes("aSTxxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "ShowNumber", 1, ParameterType.Decimal, 1, 120, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            // This command takes no parameters, so the template bytes ("aSS#", 4 bytes) are the
            // whole message; XTime and Yes below work the same way.
            ixvaraCommand = new IxvaraEvent(this, "ShowStop", new List<byte>(Encoding.ASCII.GetBytes("aSS#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "TrackStart", new List<byte>(Encoding.ASCII.GetBytes("aTKxxx#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "TrackNumber", 1, ParameterType.Decimal, 1, 256, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "TrackStop", new List<byte>(Encoding.ASCII.GetBytes("aTS#")), 0, new List<IxvaraCommandParameter>() { new IxvaraCommandParameter("xxx", "TrackNumber", 1, ParameterType.Decimal, 1, 256, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "XTime", new List<byte>(Encoding.ASCII.GetBytes("aX#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            ixvaraCommand = new IxvaraEvent(this, "Yes", new List<byte>(Encoding.ASCII.GetBytes("aY#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = allowedObjectTypes,
                AllowedTriggerTypes = allowedTriggerTypes
            };
            result.Add(ixvaraCommand);

            // List.Sort is not stable, so commands with equal DisplayName values may end up in
            // either order. string.CompareTo compares using the current culture.
            result.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2){
                return c1.DisplayName.CompareTo(c2.DisplayName);
            });

            // A new list with new events is built on every call, so 34 fresh commands are returned
            // each time.
            return result;
        }

        /// <summary>
        /// This only defers to the base class, so DeviceMasterBase sets no device type of its own.
        /// DeviceMasterLite overrides this method to set one.
        /// </summary>
        protected override void SetDeviceType()
        {
            base.SetDeviceType();
        }

        /// <summary>
        /// Returns a one-element array holding the full name of the runtime type, so a derived
        /// instance reports its own type name rather than DeviceMasterBase.
        /// </summary>
        public override object[] Properties2ObjectArray()
        {
            object[] settings = new object[1];
            settings[0] = this.GetType().ToString();

            return settings;
        }
    }
}

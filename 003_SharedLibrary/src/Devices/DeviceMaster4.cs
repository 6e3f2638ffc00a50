using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using System.Text;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    [Serializable]
    public class DeviceMaster4 : DeviceMaster16, ISerializable
    {
        public DeviceMaster4()
            : this("", null, 0)
        { }

        public DeviceMaster4(string name, Image icon, int imageIndex) : base(name, icon, imageIndex)
        {
        }

        protected DeviceMaster4(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        { }

        #region ISerializable

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }

        #endregion ISerializable

        protected override List<IxvaraCommand> CreateCommandsCollection()
        {
            // DeviceMaster16's list already holds the master base commands and the four card
            // volume commands, and this method adds twelve more.
            var commands = base.CreateCommandsCollection();
            IxvaraCommand newCommand;
            // No trigger list is set on these commands, so their allowed triggers are whatever
            // IxvaraEvent assigns by default, unlike the card commands in the base class.
            var objTypes = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label };

            // The Volume parameter is keyed xxx to match the placeholder in aL1:xxx#, with a range
            // of 0 to 31 and default 15.
            newCommand = new IxvaraEvent(this, "Line1Volume", new List<byte>(Encoding.ASCII.GetBytes("aL1:xxx#")), 0,
                new List<IxvaraCommandParameter> { new IxvaraCommandParameter("xxx", "Volume", 15, ParameterType.Decimal, 0, 31, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = objTypes
            };
            commands.Add(newCommand);

            // The step commands take a null parameter list, so their template is just the four
            // bytes of the prefix plus sign and #.
            newCommand = new IxvaraEvent(this, "Line1VolumeDn", new List<byte>(Encoding.ASCII.GetBytes("aL1-#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = objTypes
            };
            commands.Add(newCommand);

            // This uses the same bytes as Line1Volume but is offered only to faders and carries
            // the trailing 0 and 31 arguments. It is built as CommandType.Send with default 15.
            newCommand = new IxvaraEvent(this, "Line1VolumeLink", new List<byte>(Encoding.ASCII.GetBytes("aL1:xxx#")), 0,
                new List<IxvaraCommandParameter> { new IxvaraCommandParameter("xxx", "VolumeLink", 15, ParameterType.Decimal, 0, 31, ControlType.MinMax) }, CommandType.Send, 0, 31)
            {
                AllowedObjectTypes = new[] { ObjectType.Fader }
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "Line1VolumeUp", new List<byte>(Encoding.ASCII.GetBytes("aL1+#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = objTypes
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "Line2Volume", new List<byte>(Encoding.ASCII.GetBytes("aL2:xxx#")), 0,
                new List<IxvaraCommandParameter> { new IxvaraCommandParameter("xxx", "Volume", 15, ParameterType.Decimal, 0, 31, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = objTypes
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "Line2VolumeDn", new List<byte>(Encoding.ASCII.GetBytes("aL2-#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = objTypes
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "Line2VolumeLink", new List<byte>(Encoding.ASCII.GetBytes("aL2:xxx#")), 0,
                new List<IxvaraCommandParameter> { new IxvaraCommandParameter("xxx", "VolumeLink", 15, ParameterType.Decimal, 0, 31, ControlType.MinMax) }, CommandType.Send, 0, 31)
            {
                AllowedObjectTypes = new[] { ObjectType.Fader }
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "Line2VolumeUp", new List<byte>(Encoding.ASCII.GetBytes("aL2+#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = objTypes
            };
            commands.Add(newCommand);

            // The microphone commands use the shorter prefix aM, so aM:xxx# is seven bytes against
            // eight for aL1:xxx#.
            newCommand = new IxvaraEvent(this, "MicrophoneVolume", new List<byte>(Encoding.ASCII.GetBytes("aM:xxx#")), 0,
                new List<IxvaraCommandParameter> { new IxvaraCommandParameter("xxx", "Volume", 15, ParameterType.Decimal, 0, 31, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = objTypes
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "MicrophoneVolumeDn", new List<byte>(Encoding.ASCII.GetBytes("aM-#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = objTypes
            };
            commands.Add(newCommand);

            // As with the line link commands, this is a CommandType.Send fader command sharing its
            // bytes with MicrophoneVolume.
            newCommand = new IxvaraEvent(this, "MicrophoneVolumeLink", new List<byte>(Encoding.ASCII.GetBytes("aM:xxx#")), 0,
                new List<IxvaraCommandParameter> { new IxvaraCommandParameter("xxx", "VolumeLink", 15, ParameterType.Decimal, 0, 31, ControlType.MinMax) }, CommandType.Send, 0, 31)
            {
                AllowedObjectTypes = new[] { ObjectType.Fader }
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "MicrophoneVolumeUp", new List<byte>(Encoding.ASCII.GetBytes("aM+#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = objTypes
            };
            commands.Add(newCommand);

            // This sorts the full inherited-plus-new list, so the final order depends on display
            // names, not on where each Add call sits.
            commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));
            return commands;
        }

        protected override void SetDeviceType()
        {
            // This replaces DeviceMaster16's SCMaster16 so this subclass reports SCMaster4.
            deviceType = DeviceProtocolType.SCMaster4;
        }

        public override IxvaraDevice Clone()
        {
            // This constructs DeviceMaster4 directly; the inherited Clone would return a
            // DeviceMaster16 and lose this type's commands and device type.
            return new DeviceMaster4(name, icon, imageIndex)
            {
                description = description,
                displayName = displayName,
                isActive = isActive,
                Protocol = Protocol,
                BaudRate = BaudRate,
                DataBits = DataBits,
                IPAddress = IPAddress,
                Parity = Parity,
                PortName = PortName,
                ReceivePort = ReceivePort,
                SendInterval = SendInterval,
                SendPort = SendPort,
                StopBits = StopBits
            };
        }

        public override object[] Properties2ObjectArray()
        {
            // GetType gives the runtime type, so this returns SharedLibrary.Devices.DeviceMaster4,
            // the same string the inherited override would produce.
            object[] output = { this.GetType().ToString() };
            return output;
        }
    }
}

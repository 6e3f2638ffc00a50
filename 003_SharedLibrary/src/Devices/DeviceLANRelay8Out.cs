using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// Networked module with eight relay outputs; it reuses the DMX512 in/out base for its
    /// connection settings. Relay n is channel n (0..7), value 0 opens it and 1 closes it.
    /// </summary>
    [Serializable]
    public class DeviceLANRelay8Out : DeviceLANDMX512InOut, ISerializable
    {
        public DeviceLANRelay8Out()
            : this("", null, 0)
        { }

        public DeviceLANRelay8Out(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
            ReceivePort = 8918;
            AutomaticRequest = true;
        }

        protected DeviceLANRelay8Out(SerializationInfo info, StreamingContext ctxt)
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
            var commands = new List<IxvaraCommand>();
            IxvaraCommand newCommand;

            newCommand = new IxvaraEvent(this, "SetRelay", new List<byte> { 0xA3, 0x00, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(1, "OutputRelay", 0, ParameterType.Byte, 0, 7, -1, ControlType.MinMax),
                    new IxvaraCommandParameter(2, "RelayOn", true, ParameterType.Byte, ControlType.Boolean)
                }, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.SystemVariable },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer, CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "GetRelayState", new List<byte> { 0xA2, 0x00, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(2, "OutputRelay", 0, ParameterType.Byte, 0, 7, -1, ControlType.MinMax)
                }, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.SystemVariable, ObjectType.Textfield, ObjectType.Indicator },
                AllowedTriggerTypes = new[] { CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "UpdateAllChannels", new List<byte> { 0xA0, 0x00 }, 0, null, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer }
            };
            commands.Add(newCommand);

            commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));
            return commands;
        }

        protected override void SetDeviceType()
        {
            deviceType = DeviceProtocolType.RELAYGW;
        }

        public override IxvaraDevice Clone()
        {
            return new DeviceLANRelay8Out(name, icon, imageIndex)
            {
                description = description,
                displayName = displayName,
                Protocol = Protocol,
                isActive = isActive,
                AutomaticRequest = AutomaticRequest,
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
    }
}

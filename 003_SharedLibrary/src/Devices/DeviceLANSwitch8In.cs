/*
 * Describes an eight-input LAN switch device built on the DMX512 in/out LAN device. The
 * constructors set its receive port and turn on AutomaticRequest, and CreateCommandsCollection
 * supplies two byte-template commands for reading inputs. SetDeviceType tags the instance as
 * SCLanSwitchIn, and Clone copies its connection and serial settings into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    [Serializable]
    public class DeviceLANSwitch8In : DeviceLANDMX512InOut, ISerializable
    {
        public DeviceLANSwitch8In()
            : this("", null, 0)
        { }

        public DeviceLANSwitch8In(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
            // These are set after the base constructor runs, so they replace any defaults the base
            // assigned. The deserialization constructor does not repeat them and keeps whatever
            // base(info, ctxt) restores.
            ReceivePort = 8917;
            AutomaticRequest = true;
        }

        protected DeviceLANSwitch8In(SerializationInfo info, StreamingContext ctxt)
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

            // The parameter's position argument, 2, is the index of the last byte in the
            // three-byte template. Its range of 0 to 7 gives eight selectable values.
            newCommand = new IxvaraEvent(this, "GetChannelValue", new List<byte> { 0xA2, 0x00, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(2, "InputRelay", 0, ParameterType.Byte, 0, 7, -1, ControlType.MinMax)
                }, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.SystemVariable, ObjectType.Textfield },
                AllowedTriggerTypes = new[] { CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            // This command takes a null parameter list, so only the two fixed bytes make up its
            // template.
            newCommand = new IxvaraEvent(this, "UpdateAllChannels", new List<byte> { 0xA0, 0x00 }, 0, null, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer }
            };
            commands.Add(newCommand);

            // Sorting by DisplayName makes the list order depend on display names, not on the
            // order of the Add calls.
            commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));
            return commands;
        }

        protected override void SetDeviceType()
        {
            deviceType = DeviceProtocolType.SCLanSwitchIn;
        }

        public override IxvaraDevice Clone()
        {
            // The constructor sets ReceivePort to 8917 first, but the initializer then copies the
            // source's ReceivePort. A clone of a device moved to another port therefore keeps that
            // port.
            return new DeviceLANSwitch8In(name, icon, imageIndex)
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

        public override object[] Properties2ObjectArray()
        {
            // This returns a one-element array holding the runtime type's full name,
            // SharedLibrary.Devices.DeviceLANSwitch8In for an instance of this class.
            object[] output = { this.GetType().ToString() };
            return output;
        }
    }
}

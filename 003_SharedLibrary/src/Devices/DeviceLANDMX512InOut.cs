using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// Networked DMX512 in/out module. It streams the 512 output channels and reports the input
    /// channel values (0xA0 requests all channels, 0xA2 one channel, 0xA3 sets one channel);
    /// the LAN switch and relay modules reuse its connection settings.
    /// </summary>
    [Serializable]
    public class DeviceLANDMX512InOut : IxvaraNetworkAndRS232Device, ISerializable
    {
        public DeviceLANDMX512InOut()
            : this("", null, 0)
        { }

        public DeviceLANDMX512InOut(string name, Image icon)
            : this(name, icon, 0)
        { }

        public DeviceLANDMX512InOut(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
            Protocol = DeviceSocketType.UDP;
            SendPort = 8916;
            ReceivePort = 8916;
            SendInterval = 50;
        }

        #region ISerializable

        /// <summary>
        /// A stream without "AutomaticRequest" leaves it false.
        /// </summary>
        protected DeviceLANDMX512InOut(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            try { automaticRequest = info.GetBoolean("AutomaticRequest"); }
            catch { automaticRequest = false; }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
            info.AddValue("AutomaticRequest", automaticRequest);
        }

        #endregion ISerializable

        private bool automaticRequest;

        /// <summary>
        /// the channel values are requested from the module on their own in intervals
        /// </summary>
        public bool AutomaticRequest
        {
            get { return automaticRequest; }
            set { automaticRequest = value; }
        }

        protected override List<IxvaraCommand> CreateCommandsCollection()
        {
            var commands = new List<IxvaraCommand>();
            IxvaraCommand newCommand;

            // 0xA3 carries the channel index in byte 1 and the value in byte 2, as the module
            // reports single channels.
            newCommand = new IxvaraEvent(this, "SetChannelValue", new List<byte> { 0xA3, 0x00, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(1, "Channel", 0, ParameterType.Byte, 0, 255, -1, ControlType.MinMax),
                    new IxvaraCommandParameter(2, "ChannelValue", 0, ParameterType.Byte, 0, 255, ControlType.MinMax)
                }, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.Fader, ObjectType.Media, ObjectType.Label, ObjectType.SystemVariable },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer, CommandTrigger.OnValueChanged, CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "GetChannelValue", new List<byte> { 0xA2, 0x00, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(2, "Channel", 0, ParameterType.Byte, 0, 255, -1, ControlType.MinMax)
                }, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.SystemVariable, ObjectType.Textfield, ObjectType.Fader, ObjectType.Indicator },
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
            deviceType = DeviceProtocolType.LANMSTR;
        }

        public override IxvaraDevice Clone()
        {
            return new DeviceLANDMX512InOut(name, icon, imageIndex)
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
            object[] output = { this.GetType().ToString() };
            return output;
        }

        /// <summary>
        /// Network protocols list address, ports and interval; every other protocol is shown as
        /// serial.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationInfo()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (this.Protocol == DeviceSocketType.TCP || this.Protocol == DeviceSocketType.UDP)
            {
                result.Add("Protocol", this.Protocol.ToString());
                result.Add("IP", this.IPAddress);
                result.Add("Port", this.SendPort.ToString());
                result.Add("Receive port", this.ReceivePort.ToString());
                result.Add("Send interval", this.SendInterval.ToString() + " ms");
            }
            else
            {
                result.Add("Port number", this.PortName);
                result.Add("Baud rate", this.BaudRate.ToString());
                result.Add("Data bits", this.DataBits.ToString());
                result.Add("Parity", this.Parity.ToString());
                result.Add("Stop bits", this.StopBits.ToString());
            }
            result.Add("Automatic request", this.AutomaticRequest ? "yes" : "no");
            return result;
        }
    }
}

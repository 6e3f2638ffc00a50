using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// IRTrans infrared gateway on the network (or a serial port). Commands send a learned IR
    /// code as text, "snd remote,command" in the gateway's ASCII protocol.
    /// </summary>
    [Serializable]
    public class DeviceIRTrans : IxvaraNetworkAndRS232Device, ISerializable
    {
        public DeviceIRTrans()
            : this("", null, 0)
        { }

        public DeviceIRTrans(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
            Protocol = DeviceSocketType.TCP;
            SendPort = ReceivePort = 21000;
        }

        protected DeviceIRTrans(SerializationInfo info, StreamingContext ctxt)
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

            // "Asnd " is the IRTrans ASCII send request; remote and command names are filled in
            // for the placeholders and the line ends with CR.
            newCommand = new IxvaraEvent(this, "SendIRCode", new List<byte>(System.Text.Encoding.ASCII.GetBytes("Asnd rrr,ccc\r")), 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter("rrr", "Remote", "", ParameterType.String, ControlType.Text),
                    new IxvaraCommandParameter("ccc", "IRCommand", "", ParameterType.String, ControlType.Text)
                }, CommandType.Send)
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
            deviceType = DeviceProtocolType.IR;
        }

        public override IxvaraDevice Clone()
        {
            return new DeviceIRTrans(name, icon, imageIndex)
            {
                description = description,
                displayName = displayName,
                Protocol = Protocol,
                isActive = isActive,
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

        public override Dictionary<string, string> GetConfigurationInfo()
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            if (this.Protocol == DeviceSocketType.Serial)
            {
                result.Add("Port number", this.PortName);
                result.Add("Baud rate", this.BaudRate.ToString());
            }
            else
            {
                result.Add("Protocol", this.Protocol.ToString());
                result.Add("IP", this.IPAddress);
                result.Add("Port", this.SendPort.ToString());
            }
            return result;
        }
    }
}

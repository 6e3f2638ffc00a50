using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// An application of the user's own that the panel talks to over TCP or UDP with plain text:
    /// it sends text lines and passes received text on to variables and text fields.
    /// </summary>
    [Serializable]
    public class DeviceOwnApplication : IxvaraNetworkDevice, ISerializable
    {
        public DeviceOwnApplication()
            : this("", null, 0)
        { }

        public DeviceOwnApplication(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
            Protocol = DeviceSocketType.TCP;
            IPAddress = "127.0.0.1";
        }

        protected DeviceOwnApplication(SerializationInfo info, StreamingContext ctxt)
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

            newCommand = new IxvaraEvent(this, "SendText", new List<byte>(System.Text.Encoding.ASCII.GetBytes("xxx")), 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter("xxx", "Text", "", ParameterType.String, ControlType.ChooseSystemVariableOrText)
                }, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Fader },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer, CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "ReceiveText", new List<byte>(), 0, null, CommandType.Get)
            {
                AllowedObjectTypes = new[] { ObjectType.SystemVariable, ObjectType.Textfield, ObjectType.Label },
                AllowedTriggerTypes = new[] { CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));
            return commands;
        }

        protected override void SetDeviceType()
        {
            deviceType = DeviceProtocolType.Raw;
        }

        public override IxvaraDevice Clone()
        {
            return new DeviceOwnApplication(name, icon, imageIndex)
            {
                description = description,
                displayName = displayName,
                isActive = isActive,
                Protocol = Protocol,
                IPAddress = IPAddress,
                SendPort = SendPort,
                ReceivePort = ReceivePort,
                SendInterval = SendInterval
            };
        }

        public override object[] Properties2ObjectArray()
        {
            return new object[] { GetType().ToString() };
        }

        public override Dictionary<string, string> GetConfigurationInfo()
        {
            return new Dictionary<string, string>
            {
                { "Protocol", this.Protocol.ToString() },
                { "IP", this.IPAddress },
                { "Port", this.SendPort.ToString() }
            };
        }
    }
}

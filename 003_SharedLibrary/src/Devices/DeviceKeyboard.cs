using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// Keyboard or key pad of the panel itself. It has no connection settings; its events fire
    /// when the given key is pressed or released, so hardware keys can run commands.
    /// </summary>
    [Serializable]
    public class DeviceKeyboard : IxvaraDevice, ISerializable
    {
        public DeviceKeyboard()
        {
        }

        public DeviceKeyboard(string name, Image icon, int imageIndex) : base(name, icon, imageIndex)
        {
        }

        protected DeviceKeyboard(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        { }

        #region ISerializable

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }

        #endregion ISerializable

        public override IxvaraDevice Clone()
        {
            return new DeviceKeyboard(name, icon, imageIndex) { description = description, displayName = displayName, isActive = isActive };
        }

        protected override List<IxvaraCommand> CreateCommandsCollection()
        {
            var commands = new List<IxvaraCommand>();
            IxvaraCommand newCommand;

            // The key code is the value of System.Windows.Forms.Keys.
            newCommand = new IxvaraEvent(this, "KeyDown", new List<byte> { 0x01, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(1, "KeyCode", 0, ParameterType.Number32, 0, 0xFFFF, ControlType.MinMaxHex)
                }, CommandType.Get)
            {
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.SystemVariable },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "KeyUp", new List<byte> { 0x02, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(1, "KeyCode", 0, ParameterType.Number32, 0, 0xFFFF, ControlType.MinMaxHex)
                }, CommandType.Get)
            {
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.SystemVariable },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonUp, CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));
            return commands;
        }

        protected override void SetDeviceType()
        {
            this.deviceType = DeviceProtocolType.Raw;
        }

        public override object[] Properties2ObjectArray()
        {
            return new object[] { GetType().ToString() };
        }

        public override Dictionary<string, string> GetConfigurationInfo()
        {
            // nothing to configure
            return null;
        }

        public override string ToString()
        {
            return displayName + IsActiveString;
        }
    }
}

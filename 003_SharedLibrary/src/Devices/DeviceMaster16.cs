/*
 * Extends the master base device with sound-card volume commands: step up, step down, set to a
 * value, and a fader link. CreateCommandsCollection starts from the base class's list, appends
 * four ASCII-encoded commands and re-sorts the whole list by display name. Subclasses calling it
 * therefore receive both sets. SetDeviceType tags the device SCMaster16, and Clone copies the
 * connection and serial settings into a new instance.
 */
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
    public class DeviceMaster16 : DeviceMasterBase, ISerializable
    {
        public DeviceMaster16()
            : this("", null, 0)
        { }

        public DeviceMaster16(string name, Image icon, int imageIndex) : base(name, icon, imageIndex)
        {
        }

        protected DeviceMaster16(SerializationInfo info, StreamingContext ctxt)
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
            var commands = base.CreateCommandsCollection();
            IxvaraCommand newCommand;
            // objTypes and triggers are single arrays shared by reference by the three
            // button-style commands. Changing an element through one command would show in all
            // three.
            var objTypes = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label };
            var triggers = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer };

            // This template is the fixed four ASCII bytes of aC+# and takes no parameter list.
            newCommand = new IxvaraEvent(this, "CardVolumeUp", new List<byte>(Encoding.ASCII.GetBytes("aC+#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = objTypes,
                AllowedTriggerTypes = triggers
            };
            commands.Add(newCommand);

            newCommand = new IxvaraEvent(this, "CardVolumeDn", new List<byte>(Encoding.ASCII.GetBytes("aC-#")), 0, null, CommandType.Send)
            {
                AllowedObjectTypes = objTypes,
                AllowedTriggerTypes = triggers
            };
            commands.Add(newCommand);

            // The parameter key xxx matches the xxx placeholder text in aC:xxx#. Its value ranges
            // from 0 to 31 with default 15.
            newCommand = new IxvaraEvent(this, "CardVolume", new List<byte>(Encoding.ASCII.GetBytes("aC:xxx#")), 0,
                new List<IxvaraCommandParameter> { new IxvaraCommandParameter("xxx", "CardVolume", 15, ParameterType.Decimal, 0, 31, ControlType.MinMax) }, CommandType.Send)
            {
                AllowedObjectTypes = objTypes,
                AllowedTriggerTypes = triggers
            };
            commands.Add(newCommand);

            // This uses the same template as CardVolume, but is built as CommandType.Link with the
            // extra bounds 0 and 31. It is offered only to faders on OnChange, and its default is
            // the top of the range, 31.
            newCommand = new IxvaraEvent(this, "CardVolumeLink", new List<byte>(Encoding.ASCII.GetBytes("aC:xxx#")), 0,
                new List<IxvaraCommandParameter> { new IxvaraCommandParameter("xxx", "ValueLink", 31, ParameterType.Decimal, 0, 31, ControlType.MinMax) }, CommandType.Link, 0, 31)
            {
                AllowedObjectTypes = new[] { ObjectType.Fader },
                AllowedTriggerTypes = new[] { CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            // The re-sort covers the base commands and the four added here together, so they
            // interleave by display name.
            commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));
            return commands;
        }

        protected override void SetDeviceType()
        {
            deviceType = DeviceProtocolType.SCMaster16;
        }

        public override IxvaraDevice Clone()
        {
            // Connection and serial fields are copied onto a fresh instance through the
            // initializer; the command list is not among the copied members.
            return new DeviceMaster16(name, icon, imageIndex)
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
            object[] output = { this.GetType().ToString() };
            return output;
        }
    }
}

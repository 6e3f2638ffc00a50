/*
 * Defines a device without port or serial settings that contributes four logic commands: a
 * comparison, an arithmetic operation, substring extraction and leading-zero padding. Each command
 * is an IxvaraEvent whose parameters are filled from system variables, text, a choice list or
 * bounded numbers. All four accept the same eight object types and nine triggers. Clone copies
 * only the name, icon, image index, description, display name and active flag, and configuration
 * info is null.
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
    public class DeviceLogic : IxvaraDevice, ISerializable
    {
        /// <summary>
        /// This calls the base parameterless constructor instead of chaining to the three-argument
        /// one, so name and icon keep whatever the base default gives.
        /// </summary>
        public DeviceLogic()
        {
        }

        public DeviceLogic(string name, Image icon, int imageIndex) : base(name, icon, imageIndex)
        {
        }

        protected DeviceLogic(SerializationInfo info, StreamingContext ctxt)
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
            return new DeviceLogic(name, icon, imageIndex) { description = description, displayName = displayName, isActive = isActive };
        }

        /// <summary>
        /// Equality is by type only, so any two DeviceLogic instances compare equal whatever their
        /// names or fields. Null and other types compare unequal because the is test fails for
        /// them.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other is DeviceLogic)
                return true;
            return false;
        }

        protected override List<IxvaraCommand> CreateCommandsCollection()
        {
            var commands = new List<IxvaraCommand>();
            IxvaraCommand newCommand;

            // The first template byte differs per command (0x00 to 0x03), so no two of the four
            // commands share a template. Every parameter here is placed at position 1.
            newCommand = new IxvaraEvent(this, "IfClause", new List<byte> { 0x01, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(1, "Input1", "", ParameterType.String, ControlType.ChooseSystemVariableOrText),
                    new IxvaraCommandParameter(1, "Operator", "==|!=|<=|<|>=|>", ParameterType.String, ControlType.StringList),
                    new IxvaraCommandParameter(1, "Input2", "", ParameterType.String, ControlType.ChooseSystemVariableOrText)
                }, CommandType.Send)
            {
                // The trigger list includes OnChange, so these commands can also be attached to
                // value-changing objects such as system variables, text fields and faders.
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Fader, ObjectType.Statusbar, ObjectType.Indicator },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer, CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            // The operator choices are +, -, *, / and %. Output here accepts a system variable or
            // text, while Substring and AddLeadingZero restrict their Output to a system variable.
            newCommand = new IxvaraEvent(this, "PerformMathematicalOperation", new List<byte> { 0x00, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(1, "Input1", "", ParameterType.String, ControlType.ChooseSystemVariableOrText),
                    new IxvaraCommandParameter(1, "Operator", "+|-|*|/|%", ParameterType.String, ControlType.StringList),
                    new IxvaraCommandParameter(1, "Input2", "", ParameterType.String, ControlType.ChooseSystemVariableOrText),
                    new IxvaraCommandParameter(1, "Output", "", ParameterType.String, ControlType.ChooseSystemVariableOrText)

                }, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Fader, ObjectType.Statusbar, ObjectType.Indicator },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer, CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            // Position ranges from 0 to 1000 and Length from 1 to 999, so a length of zero is
            // outside the allowed range.
            newCommand = new IxvaraEvent(this, "Substring", new List<byte> { 0x02, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(1, "InputString", "", ParameterType.String, ControlType.ChooseSystemVariableOrText),
                    new IxvaraCommandParameter(1, "Position", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
                    new IxvaraCommandParameter(1, "Length", 1, ParameterType.Decimal, 1, 999, ControlType.MinMax),
                    new IxvaraCommandParameter(1, "Output", "", ParameterType.String, ControlType.ChooseSystemVariable)

                }, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Fader, ObjectType.Statusbar, ObjectType.Indicator },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer, CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            // TotalLength is a Byte bounded from 1 to 255 with default 1, so the requested length
            // can never exceed 255.
            newCommand = new IxvaraEvent(this, "AddLeadingZero", new List<byte> { 0x03, 0x00 }, 0,
                new List<IxvaraCommandParameter>
                {
                    new IxvaraCommandParameter(1, "Input", "", ParameterType.String, ControlType.ChooseSystemVariableOrText),
                    new IxvaraCommandParameter(1, "TotalLength", 1, ParameterType.Byte, 1, 255, ControlType.MinMax),
                    new IxvaraCommandParameter(1, "Output", "", ParameterType.String, ControlType.ChooseSystemVariable)

                }, CommandType.Send)
            {
                AllowedObjectTypes = new[] { ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Fader, ObjectType.Statusbar, ObjectType.Indicator },
                AllowedTriggerTypes = new[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer, CommandTrigger.OnChange }
            };
            commands.Add(newCommand);

            // After sorting, the four commands appear by display name regardless of the order they
            // were added in.
            commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));
            return commands;
        }

        protected override void SetDeviceType()
        {
            deviceType = DeviceProtocolType.Logic;
        }

        public override object[] Properties2ObjectArray()
        {
            object[] output = { this.GetType().ToString() };
            return output;
        }

        /// <summary>
        /// Callers receive null, not an empty dictionary, so any code enumerating the result must
        /// check for null first.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationInfo()
        {
            return null; //Logic has no configuration!
        }

        /// <summary>
        /// Text conversions of this device, such as in list controls, show DisplayName rather than
        /// the type name.
        /// </summary>
        public override string ToString()
        {
            return this.DisplayName;
        }
    }
}

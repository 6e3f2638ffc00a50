/*
 * Describes a network device reached over UDP that offers a single send command, PcTriggerExecute,
 * with one Index parameter. The parameterless constructor chains to the named one, which fixes the
 * protocol, ports and send interval. Serialization adds no fields of its own, so all state
 * persists through the base class. Equality, cloning and the configuration summary all rest on the
 * IP address and send port.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
	[Serializable]
	public class DevicePCControl : IxvaraNetworkDevice, ISerializable
	{
        /// <summary>
        /// Chains with an empty name, no icon and image index 0, so the defaults set in the named
        /// constructor apply here too.
        /// </summary>
        public DevicePCControl() : this("", null, 0) { }

        /// <summary>
        /// Sets UDP, send port 6161, receive port 0 and a send interval of 50, which
        /// GetConfigurationInfo reports in milliseconds; IPAddress is left as the base class sets
        /// it.
        /// </summary>
        public DevicePCControl(string name, Image icon, int imageIndex) : base(name, icon, imageIndex)
		{
			this.Protocol = DeviceSocketType.UDP;
			this.SendPort = 6161;
			this.ReceivePort = 0;
			this.SendInterval = 50;
		}

		/// <summary>
		/// Reads no extra entries; IP, ports and interval all come back from the base
		/// deserialization.
		/// </summary>
		protected DevicePCControl(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
		{

		}
		
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);
		}

		/// <summary>
		/// The object initializer runs after the constructor, so the copied IP, send port and
		/// interval override its defaults; protocol and receive port keep the constructor values.
		/// </summary>
		public override IxvaraDevice Clone()
		{
			return new DevicePCControl(this.name, this.icon, this.imageIndex)
			{
				description = this.description,
				isActive = this.isActive,
				displayName = this.displayName,

				IPAddress = this.IPAddress,
				SendPort = this.SendPort,
				SendInterval = this.SendInterval
			};
		}
		
		/// <summary>
		/// Name, interval and active state play no part, and an object of any other type is never
		/// equal.
		/// </summary>
		public override bool Equals(object other)
		{
			if (other is DevicePCControl) {
				DevicePCControl _o = (DevicePCControl) other;
				if (this.IPAddress == _o.IPAddress && this.SendPort == _o.SendPort)
					return true;
			}
			return false;
		}

        protected override List<IxvaraCommand> CreateCommandsCollection()
        {
			List<IxvaraCommand> commands = new List<IxvaraCommand>();
			
			IxvaraCommand actualCommand;
			
			#region Commands
			
			//PcTriggerExecute
			actualCommand = new IxvaraEvent(this, "PcTriggerExecute", new List<byte>() { 0x2E, 0x00, 0x00, 0x00, 0x00 }, //2E 00 [VALUE]
			                              0,
			                              new List<IxvaraCommandParameter>()
			                              {
			                                  new IxvaraCommandParameter(2, "Index", 0, ParameterType.Byte, 0, 0xFA, ControlType.MinMax)
			                              }, CommandType.Send);
			
            actualCommand.AllowedObjectTypes = new ObjectType[]
            {
                ObjectType.Button,
                ObjectType.Label,
                ObjectType.Media
            };

            actualCommand.AllowedTriggerTypes = new CommandTrigger[]
            {
                CommandTrigger.OnButtonDown,
                CommandTrigger.OnButtonUp,
                CommandTrigger.OnClick,
                CommandTrigger.OnDoubleClick,                
                CommandTrigger.OnExit,
                CommandTrigger.OnHoldDown,
                CommandTrigger.OnLoad,
                CommandTrigger.OnSpecialValue,
                CommandTrigger.OnTimer
            };
			commands.Add(actualCommand);
			
			#endregion
			
			// Sorts by DisplayName using culture-aware string comparison; with a single command
			// the order stays as built.
			commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));

            return commands;
		}

        protected override void SetDeviceType()
        {
            this.deviceType = DeviceProtocolType.SCPCControl;
        }

        /// <summary>
        /// Returns a one-element array holding only the full type name.
        /// </summary>
        public override object[] Properties2ObjectArray()
        {
            return new object[] {
                this.GetType().ToString()
            };
        }

        /// <summary>
        /// The protocol entry is a fixed text; the interval gets a unit suffix, so 50 is shown as
        /// "50 ms".
        /// </summary>
        public override Dictionary<string, string> GetConfigurationInfo()
        {
            Dictionary<string, string> _retVal = new Dictionary<string, string>();
            _retVal.Add("Protocol", "UDP");
            _retVal.Add("IP", this.IPAddress);
            _retVal.Add("Port", this.SendPort.ToString());
            _retVal.Add("Send interval", this.SendInterval.ToString() + " ms");

            return _retVal;
        }
    }
}

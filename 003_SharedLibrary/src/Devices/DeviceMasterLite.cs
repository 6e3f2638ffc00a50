/*
 * Specialises the master device as the SCMasterLite protocol type. It reuses the inherited command
 * list unchanged. Unlike the base class, it sets its own device type and copies the connection
 * settings when cloned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code;

namespace SharedLibrary.Devices
{
    [Serializable()]
    public class DeviceMasterLite : DeviceMasterBase, ISerializable
    {
        #region Constructor

        public DeviceMasterLite()
            : this("", null, 0)
        {
        }

        public DeviceMasterLite(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex)
        {
        }

        #endregion

        #region ISerializable Members & Constructor

        protected DeviceMasterLite(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }

        #endregion

        /// <summary>
        /// Returns the inherited list unchanged, so this device exposes the same 34 commands.
        /// </summary>
        protected override List<IxvaraCommand> CreateCommandsCollection()
        {
            return base.CreateCommandsCollection();
        }

        /// <summary>
        /// Assigns the type directly without calling the base implementation.
        /// </summary>
        protected override void SetDeviceType()
        {
            this.deviceType = DeviceProtocolType.SCMasterLite;
        }

        /// <summary>
        /// Copies the same descriptive fields as the base Clone, plus Protocol, SendInterval, the
        /// serial port settings (PortName, BaudRate, DataBits, Parity, StopBits), IPAddress,
        /// SendPort and ReceivePort.
        /// </summary>
        public override IxvaraDevice Clone()
        {
            return new DeviceMasterLite(this.name, this.icon, this.imageIndex)
            {
                description = this.description,
                displayName = this.displayName,
                isActive = this.isActive,

                Protocol = this.Protocol,
                BaudRate = this.BaudRate,
                DataBits = this.DataBits,
                IPAddress = this.IPAddress,
                Parity = this.Parity,
                PortName = this.PortName,
                ReceivePort = this.ReceivePort,
                SendInterval = this.SendInterval,
                SendPort = this.SendPort,
                StopBits = this.StopBits,
            };
        }

        public override object[] Properties2ObjectArray()
        {
            object[] settings = new object[1];
            settings[0] = this.GetType().ToString();

            return settings;
        }
    }
}

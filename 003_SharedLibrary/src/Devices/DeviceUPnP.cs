/*
 * Describes a UPnP device that has no settings of its own. It serializes only what the base class
 * holds and offers a single Send command with a fixed byte list and no parameters. Any two
 * instances compare equal. GetConfigurationInfo returns null rather than a dictionary, so callers
 * that show configuration must handle null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using System.Drawing;

namespace SharedLibrary.Devices {
    [Serializable]
    public class DeviceUPnP : IxvaraDevice, ISerializable {
        #region Constructors
        public DeviceUPnP()
            : this("", null, 0) {
        }

        public DeviceUPnP(string name, Image icon, int imageIndex)
            : base(name, icon, imageIndex) {
        }

        protected DeviceUPnP(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt) {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
            base.GetObjectData(info, ctxt);
        }
        #endregion

        /// <summary>
        /// Only base fields are copied, since the class declares none of its own.
        /// </summary>
        public override IxvaraDevice Clone() {
            DeviceUPnP ret = new DeviceUPnP(this.name, this.icon, this.imageIndex);
            ret.description = this.description;
            ret.displayName = this.displayName;
            ret.isActive = this.isActive;
            return ret;
        }

        /// <summary>
        /// Equality depends only on the type, so two UPnP devices with different names or
        /// descriptions still count as equal.
        /// </summary>
        public override bool Equals(object other) {
            if (other is DeviceUPnP)
                return true;
            return false;
        }

        protected override List<IxvaraCommand> CreateCommandsCollection() {
            List<IxvaraCommand> retList = new List<IxvaraCommand>();

            // A null parameter list is passed, so this command carries no values for the user to
            // set.
            IxvaraCommand cmd = new IxvaraEvent(this, "UPnPAdministrator", new List<byte>() { 0x01, 0x00 }, 0, null, CommandType.Send);
            cmd.AllowedObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Media, ObjectType.Label, ObjectType.Fader };
            cmd.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnTimer, CommandTrigger.OnChange };
            retList.Add(cmd);

            return retList;
        }

        protected override void SetDeviceType() {
            deviceType = DeviceProtocolType.UPnP;
        }

        #region Properties and methods
        public override object[] Properties2ObjectArray() {
            return new object[] { this.GetType().ToString() };
        }

        public override Dictionary<string, string> GetConfigurationInfo() {
            return null;
        }

        /// <summary>
        /// Shows only the display name with the active-state suffix, as there is no address or port
        /// to show.
        /// </summary>
        public override string ToString() {
            return displayName + IsActiveString;
        }
        #endregion
    }
}

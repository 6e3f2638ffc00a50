/*
 * Defines a serializable web-resource device that offers image, text and HTTP-request commands to
 * screen objects, and that clones, compares and describes its proxy and login settings.
 * Serialization is left to the base class, because GetObjectData and the protected constructor
 * only pass through. CreateCommandsCollection builds a fresh, sorted command list each time it
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    [Serializable]
    public class DeviceWebResource : IxvaraWebDevice, ISerializable
    {
        /// <summary>
        /// Chains to the main constructor with an empty name, no icon and image index 0.
        /// </summary>
        public DeviceWebResource() : this("", null, 0) { }

        public DeviceWebResource(string name, Image icon, int imageIndex) :
            base(name, icon, imageIndex) { }

        /// <summary>
        /// Deserialization constructor that pairs with GetObjectData; this type writes no fields of
        /// its own, so the base restores all state.
        /// </summary>
        protected DeviceWebResource(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt) { }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }

        /// <summary>
        /// The copy is built through the public constructor, and the object initializer then sets
        /// the remaining settings, password included, so the clone matches this device under
        /// Equals.
        /// </summary>
        public override IxvaraDevice Clone()
        {
            return new DeviceWebResource(name, icon, imageIndex)
            {
                description = this.description,
                displayName = this.displayName,
                isActive = this.isActive,
                AuthentificationRequired = this.AuthentificationRequired,
                Password = this.Password,
                Port = this.Port,
                Proxy = this.Proxy,
                Username = this.Username
            };
        }

        public override bool Equals(object other)
        {
            // Two web resource devices compare equal when their display name, proxy, port and login
            // settings match.
            DeviceWebResource d = other as DeviceWebResource;
            if (d == null) return false;

            // Name, description, icon and active state are not compared, so devices that differ
            // only in those fields count as equal.
            return object.Equals(displayName, d.displayName)
                && object.Equals(Proxy, d.Proxy)
                && object.Equals(Port, d.Port)
                && object.Equals(AuthentificationRequired, d.AuthentificationRequired)
                && object.Equals(Username, d.Username)
                && object.Equals(Password, d.Password);
        }

        protected override List<IxvaraCommand> CreateCommandsCollection()
        {
            List<IxvaraCommand> list = new List<IxvaraCommand>();

            //Events
            IxvaraCommand ev = new IxvaraEvent(this, "GetImage", new List<byte>(Encoding.Default.GetBytes("GetImage xxx zzz")), 0,
                new List<IxvaraCommandParameter>() {
                    new IxvaraCommandParameter("xxx", "URL", "", ParameterType.String),
                    new IxvaraCommandParameter("yyy", "UpdateInterval", 1000, ParameterType.Decimal, 1, 32767, ControlType.MinMax),
                    new IxvaraCommandParameter("zzz", "AlternativeText", "", ParameterType.String)
                }, CommandType.Get);
            // GetImage can be bound only to Media objects and fires only on change.
            ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Media };
            ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
            list.Add(ev);

            ev = new IxvaraEvent(this, "GetText", new List<byte>(Encoding.Default.GetBytes("GetText xxx zzz")), 0,
                new List<IxvaraCommandParameter>() {
                    new IxvaraCommandParameter("xxx", "URL", "", ParameterType.String),
                    new IxvaraCommandParameter("yyy", "UpdateInterval", 1000, ParameterType.Decimal, 1, 32767, ControlType.MinMax),
                    new IxvaraCommandParameter("zzz", "AlternativeText", "", ParameterType.String)
                }, CommandType.Get);
            // GetText is the same command shape as GetImage but is limited to Textfield objects.
            ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield };
            ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
            list.Add(ev);

            // SendHTTPRequest takes only a URL and is a Send command, unlike the two Get events
            // above.
            ev = new IxvaraEvent(this, "SendHTTPRequest", new List<byte>(Encoding.Default.GetBytes("SendHTTPRequest xxx")), 0,
                new List<IxvaraCommandParameter>() {
                    new IxvaraCommandParameter("xxx", "URL", "", ParameterType.String)
                }, CommandType.Send);
            ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Label, ObjectType.Media };
            ev.AllowedTriggerTypes = new CommandTrigger[] { 
                CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, 
                CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer };
            list.Add(ev);

            // Sorting by DisplayName with string CompareTo makes the returned order independent of
            // the order the commands were added in.
            list.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2) { return c1.DisplayName.CompareTo(c2.DisplayName); });

            return list;
        }

        protected override void SetDeviceType()
        {
            this.deviceType = DeviceProtocolType.WebResource;
        }

        public override object[] Properties2ObjectArray()
        {
            // Returns only the runtime type name, for example
            // "SharedLibrary.Devices.DeviceWebResource", and no settings.
            return new object[] { this.GetType().ToString() };
        }

        public override System.Collections.Generic.Dictionary<string, string> GetConfigurationInfo()
        {
            Dictionary<string, string> info = new Dictionary<string, string>();

            // Port is listed only together with a proxy, so a port without a proxy does not
            // appear.
            if (Proxy != "")
            {
                info.Add("Proxy", Proxy);
                info.Add("Port", Port.ToString());
            }

            if (AuthentificationRequired)
            {
                // The password is never shown; the entry holds the username followed by a fixed
                // masked marker.
                info.Add("Authentification", Username + ", ***** (password)");
            }

            return info;
        }

        public override string ToString()
        {
            // Appends the base class's active-state text to the display name.
            return displayName + this.IsActiveString;
        }
    }
}

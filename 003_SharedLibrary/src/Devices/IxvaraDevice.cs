using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SharedLibrary.Code;


namespace SharedLibrary.Devices
{
    /// <summary>
    /// represents the base class for every ixvara device.
    /// every derivation has to implement the abstract methodes and the abstract properties.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DeviceABBIPGateway))]
    [XmlInclude(typeof(DeviceEMail))]
    [XmlInclude(typeof(DeviceHDPlayerLite))]
    [XmlInclude(typeof(DeviceIRTrans))]
    [XmlInclude(typeof(DeviceITachBase))]
    [XmlInclude(typeof(DeviceITachIR))]
    [XmlInclude(typeof(DeviceITachRelay))]
    [XmlInclude(typeof(DeviceKeyboard))]
    [XmlInclude(typeof(DeviceLANDMX512InOut))]
    [XmlInclude(typeof(DeviceLANRelay8Out))]
    [XmlInclude(typeof(DeviceLANSwitch8In))]
    [XmlInclude(typeof(DeviceLogic))]
    [XmlInclude(typeof(DeviceMaster16))]
    [XmlInclude(typeof(DeviceMaster4))]
    [XmlInclude(typeof(DeviceMasterBase))]
    [XmlInclude(typeof(DeviceMasterLite))]
    [XmlInclude(typeof(DeviceMIX16x4))]
    [XmlInclude(typeof(DeviceNetModule))]
    [XmlInclude(typeof(DeviceOutlookCalendar))]
    [XmlInclude(typeof(DeviceOwnApplication))]
    [XmlInclude(typeof(DeviceOwnDevice))]
    [XmlInclude(typeof(DevicePCControl))]
    [XmlInclude(typeof(DeviceRSSFeed))]
    [XmlInclude(typeof(DeviceSiemensN146))]
    [XmlInclude(typeof(DeviceSiemensN148))]
    [XmlInclude(typeof(DeviceTouchControlRemote))]
    [XmlInclude(typeof(DeviceUPnP))]
    [XmlInclude(typeof(DeviceUserDevice))]
    [XmlInclude(typeof(DeviceWebResource))]
    [XmlInclude(typeof(DeviceWingsPlatinum))]
    public abstract class IxvaraDevice : ISerializable, IComparable, IEquatable<IxvaraDevice>
    {
        #region constructors

        /// <summary>
        /// Parameterless constructor chains to the main one with an empty name, no icon and image
        /// index 0, so SetDeviceType still runs.
        /// </summary>
        public IxvaraDevice()
            : this("", null, 0) { } 

        /// <summary>
        /// initializes a new instance of the IxvaraDevice class.
        /// </summary>
        /// <param name="name">the name of the device</param>
        /// <param name="icon">the icon of the device</param>
        /// <param name="imageIndex">the index of the image</param>
        public IxvaraDevice(string name, Image icon, int imageIndex)
        {
            // Name and display name start out equal; only DisplayName can be changed afterwards,
            // since Name has no setter.
            this.name = this.displayName = name;
            this.icon = icon;
            this.imageIndex = imageIndex;
            // SetDeviceType is abstract and runs from the base constructor, before the derived
            // constructor body, so an override must not rely on fields that the derived
            // constructor sets.
            SetDeviceType();
        }

        /// <summary>
        /// Each value is read on its own so older or partial streams still load. A missing entry
        /// falls back to a default: empty lists and strings, no icon, DeviceType Raw, image index
        /// 0, and IsActive true. SetDeviceType is not called here, so deviceType comes only from
        /// the stream or that fallback.
        /// </summary>
        protected IxvaraDevice(SerializationInfo info, StreamingContext ctxt)
        {
            try { commands = (List<IxvaraCommand>)info.GetValue("Commands", typeof(List<IxvaraCommand>)); }
            catch { commands = new List<IxvaraCommand>(); }
            try { description = info.GetString("Description"); }
            catch { description = ""; }
            // Assigned through the DisplayName property so a derived setter would apply; the
            // fallback is "", not the name.
            try { DisplayName = info.GetString("DisplayName"); }
            catch { DisplayName = ""; }
            try { icon = (Image)info.GetValue("Icon", typeof(Image)); }
            catch { icon = null; }
            try { name = info.GetString("Name"); }
            catch { name = ""; }
            try { deviceType = (DeviceProtocolType)info.GetValue("DeviceType", typeof(DeviceProtocolType)); }
            catch { deviceType = DeviceProtocolType.Raw; }
            try { imageIndex = info.GetInt32("ImageIndex"); }
            catch { imageIndex = 0; }
            try { CustomCommands = (List<IxvaraCommand>)info.GetValue("CustomCommands", typeof(List<IxvaraCommand>)); }
            catch { CustomCommands = new List<IxvaraCommand>(); }
            try { isActive = info.GetBoolean("IsActive"); }
            catch { isActive = true; }
        }

        /// <summary>
        /// Each derived device decides which settings its copy carries over.
        /// </summary>
        public abstract IxvaraDevice Clone();

        #endregion

        #region fields and properties

        protected List<IxvaraCommand> commands;
        protected List<IxvaraCommand> customCommands;
        protected Image icon;
        protected int imageIndex;
        protected DeviceProtocolType deviceType;

        /// <summary>
        /// the name of the device
        /// </summary>
        protected string name = "";

        /// <summary>
        /// the name that is visible to the user for this device
        /// </summary>
        protected string displayName = "";

        /// <summary>
        /// the desription of the device
        /// </summary>
        protected string description = "device description goes here";

        /// <summary>
        /// defines if this device is down at the moment.<br></br>
        /// if a device is not active all commands that are bound to this device will not be executed.
        /// </summary>
        protected bool isActive = true;
        #endregion

        #region public methods and properties

        public string Name
        {
            get { return name; }
        }

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public Image Icon
        {
            get { return icon; }
            set { icon = value; }
        }

        /// <summary>
        /// index of the image in the imageList
        /// </summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set { imageIndex = value; }
        }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }
        public string IsActiveString
        {
            get
            {
                if (isActive == false)
                    return " - inactive";
                else
                    return "";
            }
        }

        /// <summary>
        /// a quick, short description of this device
        /// </summary>
        public string Description
        {
            get { return description; }
        }

        /// <summary>
        /// devicetype of this IxvaraDevice instance.
        /// </summary>
        public DeviceProtocolType DeviceType
        {
            get { return deviceType; }
        }

        /// <summary>
        /// creates a new commands collection for this device.<br></br>
        /// use this method if the consctructor of the device class set a property after object creation<br></br>
        /// and the commands should be reloaded
        /// </summary>
        public void RefreshCommandsCollection()
        {
            // Replaces the list entirely, dropping any reordering done by the OrderBy methods.
            commands = CreateCommandsCollection();
        }

        /// <summary>
        /// a list of all commands that can be executed on this device and setup on the ethernet task.<br></br>
        /// those command are used on the ethernet task for binding to button and so on.
        /// </summary>
        public virtual List<IxvaraCommand> Commands
        {
            // Built lazily on first access, so a device created without deserialized commands gets
            // its full command set from CreateCommandsCollection.
            get
            {
                if (commands == null)
                    commands = CreateCommandsCollection();
                return commands;
            }
        }

        public List<IxvaraCommand> CustomCommands
        {
            get
            {
                if (customCommands == null)
                    customCommands = new List<IxvaraCommand>();
                return customCommands;
            }
            set
            {
                customCommands = value;
            }
        }

        /// <summary>
        /// Looks up a command by display name or by internal name, checking built-in commands
        /// before custom ones, so on a duplicate name the built-in command wins. Returns a clone so
        /// the caller can set parameters without changing the template; returns null when nothing
        /// matches.
        /// </summary>
        public IxvaraCommand CreateCommand(string commandName)
        {
            if (Commands != null)
            {
                foreach (IxvaraCommand com in Commands)
                {
                    if (com.DisplayName == commandName || com.Name == commandName)
                        return (IxvaraCommand)com.Clone();
                }
            }
            if (CustomCommands != null)
            {
                foreach (IxvaraCommand com in CustomCommands)
                {
                    if (com.DisplayName == commandName || com.Name == commandName)
                        return (IxvaraCommand)com.Clone();
                }
            }
            return null;
        }

        /// <summary>
        /// orders the commands by the command types
        /// </summary>
        public void OrderByType()
        {
            // Sorts the cached list in place; List.Sort is not stable, so commands with equal
            // types may change relative order.
            if (Commands != null && Commands.Count > 0)
                Commands.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2) { return c1.CommandType.CompareTo(c2.CommandType); });
        }

        /// <summary>
        /// orders the commands by their displaynames
        /// </summary>
        public void OrderByDisplayName()
        {
            if (Commands != null && Commands.Count > 0)
                Commands.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2) { return c1.DisplayName.CompareTo(c2.DisplayName); });
        }

        public void OrderByDisplayNameDescending()
        {
            if (Commands != null && Commands.Count > 0)
                Commands.Sort(delegate(IxvaraCommand c1, IxvaraCommand c2) { return c2.DisplayName.CompareTo(c1.DisplayName); });
        }

        /// <summary>
        /// Two devices count as equal when they have the same device type and display name,
        /// regardless of name, commands or settings. GetHashCode is not overridden here, so hashed
        /// collections may not honour this equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is IxvaraDevice)
            {
                IxvaraDevice other = (IxvaraDevice)obj;
                if (other.DeviceType.Equals(DeviceType) && other.DisplayName.Equals(DisplayName))
                    return true;
            }
            return false;
        }

        #endregion

        #region protected methods

        /// <summary>
        /// creates a list of all ethernetCommands that can be used with this device.
        /// </summary>
        /// <returns>a list of all ethernetCommands</returns>
        protected abstract List<IxvaraCommand> CreateCommandsCollection();

        /// <summary>
        /// sets the correct deviceType after the device was created
        /// </summary>
        protected abstract void SetDeviceType();

        #endregion

        #region serialization

        /// <summary>
        /// Commands and CustomCommands are written through their properties, so a null list is
        /// first built or replaced by an empty one and never stored as null.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("Commands", this.Commands);
            info.AddValue("Description", this.Description);
            info.AddValue("DisplayName", this.DisplayName);
            info.AddValue("Icon", this.Icon);
            info.AddValue("Name", this.Name);
            info.AddValue("DeviceType", this.DeviceType);
            info.AddValue("ImageIndex", this.ImageIndex);
            info.AddValue("CustomCommands", this.CustomCommands);
            info.AddValue("IsActive", this.IsActive);
        }

        #endregion

        #region IComparable Member

        /// <summary>
        /// Orders by display name only; anything that is not an IxvaraDevice sorts before this
        /// device.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is IxvaraDevice)
            {
                IxvaraDevice other = (IxvaraDevice)obj;
                return this.DisplayName.CompareTo(other.DisplayName);
            }
            else return -1;
        }

        #endregion

        #region IEquatable Member

        /// <summary>
        /// Uses the same rule as Equals(object) and returns false for null.
        /// </summary>
        public bool Equals(IxvaraDevice other)
        {
            if (other != null && other.DeviceType.Equals(DeviceType) && other.DisplayName.Equals(DisplayName))
                return true;
            return false;
        }

        #endregion
        /// <summary>
        /// Each derived device supplies its own property array, text form and configuration
        /// summary.
        /// </summary>
        public abstract object[] Properties2ObjectArray();
        public abstract override string ToString();
        public abstract Dictionary<string, string> GetConfigurationInfo();
    }
}

// Stand-in for the UPnP device class of the Windows UPnP COM library (UPNPLib): a device keeps
// the name, type and services it was made with (not the vendor's code).

using System.Collections.Generic;

namespace UPNPLib
{
    public class UPnPDevice : IUPnPDevice
    {
        private string friendlyName;
        private string type;
        private UPnPServices services;

        public UPnPDevice(string friendlyName, string type, IEnumerable<UPnPService> services)
        {
            this.friendlyName = friendlyName;
            this.type = type;
            this.services = new UPnPServices(services);
        }

        public string FriendlyName
        {
            get { return friendlyName; }
        }

        /// <summary>
        /// The device type URN, e.g. "urn:schemas-upnp-org:device:MediaRenderer:1".
        /// </summary>
        public string Type
        {
            get { return type; }
        }

        public UPnPServices Services
        {
            get { return services; }
        }
    }
}

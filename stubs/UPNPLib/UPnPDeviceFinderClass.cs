// Stand-in for the device finder of the Windows UPnP COM library (UPNPLib). There is no SSDP
// search here: the finder only finds the devices that were announced to it with Announce, so by
// default it finds none (not the vendor's code).

using System.Collections.Generic;

namespace UPNPLib
{
    public class UPnPDeviceFinderClass
    {
        private static List<UPnPDevice> announcedDevices = new List<UPnPDevice>();

        /// <summary>
        /// Makes a device findable by every finder, as if it answered on the network.
        /// </summary>
        public static void Announce(UPnPDevice device)
        {
            lock (announcedDevices)
            {
                if (!announcedDevices.Contains(device))
                    announcedDevices.Add(device);
            }
        }

        /// <summary>
        /// Returns the announced devices of the given type; "upnp:rootdevice" and "ssdp:all"
        /// match every device. The flags are accepted and unused, as the search is synchronous.
        /// </summary>
        public UPnPDevices FindByType(string bstrTypeURI, int dwFlags)
        {
            List<UPnPDevice> found = new List<UPnPDevice>();
            lock (announcedDevices)
            {
                foreach (UPnPDevice device in announcedDevices)
                {
                    if (bstrTypeURI == "upnp:rootdevice" || bstrTypeURI == "ssdp:all" || device.Type == bstrTypeURI)
                        found.Add(device);
                }
            }
            return new UPnPDevices(found);
        }
    }
}

// Stand-in for the device collection of the Windows UPnP COM library (UPNPLib): a plain list of
// the devices a search found (not the vendor's code).

using System.Collections;
using System.Collections.Generic;

namespace UPNPLib
{
    public class UPnPDevices : IUPnPDevices
    {
        private List<UPnPDevice> devices;

        public UPnPDevices(List<UPnPDevice> devices)
        {
            this.devices = devices;
        }

        public IEnumerator GetEnumerator()
        {
            return devices.GetEnumerator();
        }
    }
}

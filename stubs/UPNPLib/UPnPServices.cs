// Stand-in for the service collection of the Windows UPnP COM library (UPNPLib): a plain list of
// the services a device was given (not the vendor's code).

using System.Collections;
using System.Collections.Generic;

namespace UPNPLib
{
    public class UPnPServices : IUPnPServices
    {
        private List<UPnPService> services = new List<UPnPService>();

        public UPnPServices(IEnumerable<UPnPService> services)
        {
            if (services != null)
                this.services.AddRange(services);
        }

        public IEnumerator GetEnumerator()
        {
            return services.GetEnumerator();
        }
    }
}

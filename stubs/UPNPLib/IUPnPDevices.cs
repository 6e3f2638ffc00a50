// Stand-in for the device collection interface of the Windows UPnP COM library (UPNPLib)
// (not the vendor's code).

using System.Collections;

namespace UPNPLib
{
    public interface IUPnPDevices : IEnumerable
    {
    }
}

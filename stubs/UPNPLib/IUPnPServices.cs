// Stand-in for the service collection interface of the Windows UPnP COM library (UPNPLib)
// (not the vendor's code).

using System.Collections;

namespace UPNPLib
{
    public interface IUPnPServices : IEnumerable
    {
    }
}

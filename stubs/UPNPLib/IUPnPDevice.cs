// Stand-in for the UPnP device interface of the Windows UPnP COM library (UPNPLib)
// (not the vendor's code).

namespace UPNPLib
{
    public interface IUPnPDevice
    {
        string FriendlyName { get; }
        string Type { get; }
        UPnPServices Services { get; }
    }
}

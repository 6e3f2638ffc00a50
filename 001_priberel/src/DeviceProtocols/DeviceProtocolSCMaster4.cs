/*
 * Inherits all SCMasterLite protocol behaviour unchanged and declares no members of its own.
 */
namespace priberel.DeviceProtocols {
    public class DeviceProtocolSCMaster4 : DeviceProtocolSCMasterLite {
    }
}

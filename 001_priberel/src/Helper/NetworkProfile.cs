/*
 * Plain data holder for one network profile: adapter, SSID, key, authentication and infrastructure
 * mode, watchdog flag, DHCP flag, and static IP, subnet, gateway and two DNS entries.
 */
namespace priberel.Helper
{
    using System.Windows.Forms;

    public class NetworkProfile
    {
        public string Name;
        public string NetworkAdapter;
        public string NetworkAuthMode;
        public string NetworkSSID;
        public string NetworkKey;
        public bool NetworkInfrastructure;
        public bool ConnectionWatchdogActivated;
        public string IP;
        public string Subnet;
        public string Gateway;
        public bool DHCP;
        public string DNS1;
        public string DNS2;
    }
}

// Stand-in for the CoreAudioApi wrapper of the Windows Core Audio endpoint API: finds the default endpoint (not the vendor's code).
using System.Collections.Generic;

namespace CoreAudioApi
{
    /// <summary>
    /// Hands out the default endpoint of a direction and role. The stand-in has one in-memory
    /// endpoint per direction and role, the same object on every call, so a volume set through
    /// one enumerator is seen through all others.
    /// </summary>
    public class MMDeviceEnumerator
    {
        private static readonly Dictionary<string, MMDevice> defaultDevices = new Dictionary<string, MMDevice>();

        public MMDevice GetDefaultAudioEndpoint(EDataFlow dataFlow, ERole role)
        {
            string key = dataFlow + "/" + role;
            lock (defaultDevices)
            {
                MMDevice device;
                if (!defaultDevices.TryGetValue(key, out device))
                {
                    device = new MMDevice();
                    defaultDevices.Add(key, device);
                }
                return device;
            }
        }
    }
}

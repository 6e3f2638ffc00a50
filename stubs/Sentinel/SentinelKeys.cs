// Stand-in for the Sentinel Keys dongle API: there is no dongle on this machine, so every call reports that no key is attached (not the vendor's code).
namespace Sentinel
{
    /// <summary>
    /// Calls of the dongle API. Each returns a status; StatusSuccess only when a dongle answers,
    /// which never happens here.
    /// </summary>
    public static class SentinelKeys
    {
        public const int StatusSuccess = 0;
        public const int StatusUnitNotFound = 3;
        public const int StatusInvalidHandle = 4;

        /// <summary>
        /// Asks the attached dongles for the licence; the handle is set only on success.
        /// </summary>
        public static int GetLicense(uint developerId, byte[] softwareKey, uint licenseId, uint flags, out int licenseHandle)
        {
            licenseHandle = 0;
            return StatusUnitNotFound;
        }

        public static int ReadString(int licenseHandle, uint cell, out string value)
        {
            value = "";
            return StatusInvalidHandle;
        }

        public static int CounterDecrement(int licenseHandle, uint cell, uint decrement)
        {
            return StatusInvalidHandle;
        }
    }
}

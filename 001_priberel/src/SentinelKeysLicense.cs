/// <summary>
/// Wraps access to a Sentinel dongle licence. SFNTGetLicense must succeed first: it stores a handle
/// and a flag, and the counter and string calls check that flag before touching the dongle. Status
/// codes from the Sentinel calls are returned unchanged.
/// </summary>
public class SentinelKeysLicense {
    public const uint LICENSEID                 = 0u;
    public const uint DEVELOPERID               = 0u;
    public const uint SP_SERIAL_STRING          = 42u;
    public const uint SP_LAUNCHES_COUNTER       = 43u;
    public const uint SP_WRONGPASSWORDS_COUNTER = 15u;
    public const uint SP_UNLOCKCODE_STRING      = 11u;
    public const uint SP_UNLOCKCODE1_STRING     = 12u;
    public const uint SP_UNLOCKCODE2_STRING     = 13u;
    public const uint SP_DONGLETYPE_STRING      = 14u;
    public const int  SP_SOFTWARE_KEY_LEN       = 112;
    //---------------------------------------
    public SentinelKeysLicense() {
    }
    //---------------------------------------
    public static byte[] SOFTWARE_KEY = new byte[SP_SOFTWARE_KEY_LEN];
    //---------------------------------------
    private int licenseHandle;
    private bool licenseObtained;
    //---------------------------------------
    /// <summary>
    /// Obtains the licence from an attached dongle; 0 means success.
    /// </summary>
    public int SFNTGetLicense(uint developerId, byte[] softwareKey, uint licenseId, uint flags) {
        int status = Sentinel.SentinelKeys.GetLicense(developerId, softwareKey, licenseId, flags, out licenseHandle);
        // A later failed call clears the flag, so the other methods stop using a handle left over
        // from an earlier success.
        licenseObtained = (status == Sentinel.SentinelKeys.StatusSuccess);
        return status;
    }
    //---------------------------------------
    /// <summary>
    /// Decrements a counter cell of the dongle whose licence was obtained; 0 means success.
    /// </summary>
    public int SFNTCounterDecrement(int cell, int decrement) {
        if (!licenseObtained) {
            // Without a licence no call reaches the dongle, and the caller gets the invalid-handle
            // status instead.
            return Sentinel.SentinelKeys.StatusInvalidHandle;
        }
        // Negative ints wrap when cast to uint; for example, -1 becomes 4294967295.
        return Sentinel.SentinelKeys.CounterDecrement(licenseHandle, (uint)cell, (uint)decrement);
    }
    //---------------------------------------
    /// <summary>
    /// Reads a string cell of the dongle; "" when it cannot be read.
    /// </summary>
    public string SFNTReadString(uint cell) {
        string value = "";
        // A missing licence and a failed read both return "", so an empty result does not show
        // which of the two happened.
        if (!licenseObtained || Sentinel.SentinelKeys.ReadString(licenseHandle, cell, out value) != Sentinel.SentinelKeys.StatusSuccess) {
            return "";
        }
        return value;
    }
}

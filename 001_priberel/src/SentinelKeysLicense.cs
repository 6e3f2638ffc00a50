/// <summary>
/// Holds licence constants only. Every member is const or static, so the constructor does nothing.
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
    /// <summary>
    /// Sets the length of the static SOFTWARE_KEY array.
    /// </summary>
    public const int  SP_SOFTWARE_KEY_LEN       = 112;
    //---------------------------------------
    public SentinelKeysLicense() {
    }
    //---------------------------------------
    public static byte[] SOFTWARE_KEY = new byte[SP_SOFTWARE_KEY_LEN];
}

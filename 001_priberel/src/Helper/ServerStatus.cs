/*
 * Server states numbered 101 to 106, so a default value of 0 matches no member.
 */
namespace priberel.Helper
{
    public enum ServerStatus
    {
        Disconnecting = 106,
        Idle = 103,
        Initializing = 101,
        Loading = 102,
        Running = 104,
        Unknown = 105
    }
}

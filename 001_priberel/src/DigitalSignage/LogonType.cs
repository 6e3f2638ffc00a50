/*
 * Logon kinds; Anonymous is 0, so an unset value means anonymous.
 */
namespace priberel.DigitalSignage
{
    public enum LogonType
    {
        Account = 4,
        Anonymous = 0,
        AskForPassword = 2,
        Interactice = 3,
        Normal = 1
    }
}

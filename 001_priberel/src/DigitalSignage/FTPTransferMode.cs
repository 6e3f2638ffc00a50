/*
 * FTP connection modes: Default is 0, Active is 1 and Passive is 2.
 */
namespace priberel.DigitalSignage
{
    public enum FTPTransferMode
    {
        Active = 1,
        Default = 0,
        Passive = 2
    }
}

/*
 * Transfer protocols whose numbers don't follow the listed order; SFTP is 1.
 */
namespace priberel.DigitalSignage
{
    public enum ProtocolType
    {
        FTP = 0,
        FTPS = 2,
        FTPES = 3,
        SFTP = 1
    }
}

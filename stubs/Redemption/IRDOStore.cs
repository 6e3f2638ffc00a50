// Stand-in for the Redemption library (Outlook/Exchange MAPI session): a message store (mailbox) (not the vendor's code).
namespace Redemption
{
    public interface IRDOStore
    {
        IRDOFolder GetDefaultFolder(rdoDefaultFolders folderType);
    }
}

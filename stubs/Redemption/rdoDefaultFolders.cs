// Stand-in for the Redemption library (Outlook/Exchange MAPI session): default folders of a message store (not the vendor's code).
namespace Redemption
{
    public enum rdoDefaultFolders
    {
        olFolderCalendar = 9
    }
}

// Stand-in for the Redemption library (Outlook/Exchange MAPI session): a folder of a message store (not the vendor's code).
namespace Redemption
{
    public interface IRDOFolder
    {
        RDOItems Items { get; }
    }
}

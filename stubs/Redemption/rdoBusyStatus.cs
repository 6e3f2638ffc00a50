// Stand-in for the Redemption library (Outlook/Exchange MAPI session): busy status of an appointment (not the vendor's code).
namespace Redemption
{
    public enum rdoBusyStatus
    {
        olFree = 0,
        olTentative = 1,
        olBusy = 2,
        olOutOfOffice = 3
    }
}

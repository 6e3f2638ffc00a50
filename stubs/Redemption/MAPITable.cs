// Stand-in for the Redemption library (Outlook/Exchange MAPI session): table view of a folder's items (not the vendor's code).
namespace Redemption
{
    /// <summary>
    /// Restricts the columns read from a folder's items. The in-memory stand-in always has every
    /// property at hand, so it only keeps the column list it is given.
    /// </summary>
    public class MAPITable
    {
        private string columns = "";

        public string Columns
        {
            get { return columns; }
            set { columns = value ?? ""; }
        }
    }
}

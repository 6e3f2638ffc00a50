// Stand-in for the Redemption library (Outlook/Exchange MAPI session): a folder kept in memory (not the vendor's code).
namespace Redemption
{
    public class RDOFolder : IRDOFolder
    {
        private readonly string folderPath;
        private readonly RDOItems items = new RDOItems();

        internal RDOFolder(string folderPath)
        {
            this.folderPath = folderPath;
        }

        /// <summary>
        /// Path as GetFolderFromPath takes it, e.g. \Profile\Calendar.
        /// </summary>
        public string FolderPath
        {
            get { return folderPath; }
        }

        public RDOItems Items
        {
            get { return items; }
        }
    }
}

// Stand-in for the Redemption library (Outlook/Exchange MAPI session): a mailbox kept in memory (not the vendor's code).
using System;
using System.Collections.Generic;

namespace Redemption
{
    /// <summary>
    /// A mailbox with its default folders, created on first use. Mailboxes are kept for the life
    /// of the process under their name, so every session that opens the same profile or shared
    /// mailbox sees the same items.
    /// </summary>
    public class RDOStore : IRDOStore
    {
        private static readonly Dictionary<string, RDOStore> stores = new Dictionary<string, RDOStore>(StringComparer.OrdinalIgnoreCase);

        private readonly string name;
        private readonly Dictionary<rdoDefaultFolders, RDOFolder> folders = new Dictionary<rdoDefaultFolders, RDOFolder>();

        private RDOStore(string name)
        {
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        internal static RDOStore Open(string name)
        {
            lock (stores)
            {
                RDOStore store;
                if (!stores.TryGetValue(name, out store))
                {
                    store = new RDOStore(name);
                    stores.Add(name, store);
                }
                return store;
            }
        }

        /// <summary>
        /// The folder with the given path in any open mailbox, or null.
        /// </summary>
        internal static IRDOFolder FindFolder(string path)
        {
            lock (stores)
            {
                foreach (RDOStore store in stores.Values)
                {
                    lock (store.folders)
                    {
                        foreach (RDOFolder folder in store.folders.Values)
                        {
                            if (string.Equals(folder.FolderPath, path, StringComparison.OrdinalIgnoreCase))
                                return folder;
                        }
                    }
                }
            }
            return null;
        }

        public IRDOFolder GetDefaultFolder(rdoDefaultFolders folderType)
        {
            lock (folders)
            {
                RDOFolder folder;
                if (!folders.TryGetValue(folderType, out folder))
                {
                    string folderName = folderType == rdoDefaultFolders.olFolderCalendar ? "Calendar" : folderType.ToString();
                    folder = new RDOFolder("\\\\" + name + "\\" + folderName);
                    folders.Add(folderType, folder);
                }
                return folder;
            }
        }
    }
}

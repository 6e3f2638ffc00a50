// Stand-in for the Redemption library (Outlook/Exchange MAPI session): a session on the in-memory mailboxes (not the vendor's code).
using System;

namespace Redemption
{
    /// <summary>
    /// Session whose logon opens the in-memory mailbox named after the profile (an empty profile
    /// name opens the mailbox "Default"). The password is not checked. Folders can only be reached
    /// while logged on.
    /// </summary>
    public class RDOSessionClass : IRDOSession
    {
        private RDOStore store;

        public bool LoggedOn
        {
            get { return store != null; }
        }

        public void Logon(string profileName, string password, bool showDialog, bool newSession, object parentWindowHandle, bool noMailbox)
        {
            store = RDOStore.Open(string.IsNullOrEmpty(profileName) ? "Default" : profileName);
        }

        public void Logoff()
        {
            store = null;
        }

        public IRDOFolder GetDefaultFolder(rdoDefaultFolders folderType)
        {
            CheckLoggedOn();
            return store.GetDefaultFolder(folderType);
        }

        /// <summary>
        /// The folder with the given path (see RDOFolder.FolderPath); a path that names no folder
        /// throws, as in the library.
        /// </summary>
        public IRDOFolder GetFolderFromPath(string folderPath)
        {
            CheckLoggedOn();
            IRDOFolder folder = RDOStore.FindFolder(folderPath);
            if (folder == null)
                throw new ArgumentException("Could not open the folder " + folderPath + ".");
            return folder;
        }

        public IRDOStore GetSharedMailbox(string name)
        {
            CheckLoggedOn();
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("No mailbox name given.");
            return RDOStore.Open(name);
        }

        private void CheckLoggedOn()
        {
            if (store == null)
                throw new InvalidOperationException("The session is not logged on.");
        }
    }
}

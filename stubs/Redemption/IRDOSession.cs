// Stand-in for the Redemption library (Outlook/Exchange MAPI session): a MAPI session (not the vendor's code).
namespace Redemption
{
    public interface IRDOSession
    {
        bool LoggedOn { get; }

        void Logon(string profileName, string password, bool showDialog, bool newSession, object parentWindowHandle, bool noMailbox);

        void Logoff();

        IRDOFolder GetDefaultFolder(rdoDefaultFolders folderType);

        IRDOFolder GetFolderFromPath(string folderPath);

        IRDOStore GetSharedMailbox(string name);
    }
}

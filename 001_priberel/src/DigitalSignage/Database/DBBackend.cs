/*
 * Enumerations for digital-signage media kinds, operating mode, remote command kinds and file
 * transfer mode.
 */
using System.IO;
using System.Security.Cryptography;
using System.Windows.Forms;
using priberel.AppCode;
using priberel.Helper;
using SharedLibrary.Code.Properties;

namespace priberel.DigitalSignage.Database
{
    /// <summary>
    /// Numbering starts at 1, so a default-initialized value (0) matches no member, and None is 12,
    /// not 0.
    /// </summary>
    public enum DSMediaType
    {
        Video = 1,
        Playlist = 2,
        Text = 3,
        Live = 4,
        RSS = 5,
        Website = 6,
        Stream = 7,
        Image = 8,
        PDF = 9,
        SWF = 10,
        PPT = 11,
        None = 12,
        Executable = 13,
        HTML = 14,
        Channel = 15
    }

    public enum DSMode
    {
        Admin = 0,
        Display = 1,
    }

    /// <summary>
    /// Values are implicit and run 0 to 6 in declaration order, so reordering members changes their
    /// numbers.
    /// </summary>
    public enum RemoteCommandType
    {
        ExecuteMacro,
        ExecuteButton,
        ChangeVariable,
        JumpToPage,
		Shutdown,
		Restart,
		Wakeup
    }

    /// <summary>
    /// This is distinct from priberel.Helper.TransferMode, so code that imports both namespaces
    /// must qualify the name.
    /// </summary>
    public enum TransferMode
    {
        SharedFolder,
        FTP
    }
}

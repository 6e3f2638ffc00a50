/*
 * Plain container for FTP connection parameters as public fields, with empty strings for the text
 * values and proxy use switched on by default.
 */
namespace priberel.DigitalSignage
{
    public class FTPSettings
    {
        public string Address = "";
        public LogonType LogonType = LogonType.Normal;
        public string User = "";
        public string Password = "";
        public string Account = "";
        public int Port;
        public ProtocolType ServerProtocolType;
        public FTPTransferMode TransferMode;
        public bool UseProxy = true;
        public int LimitParallelConnections;

        public FTPSettings() { }

        /// <summary>
        /// Returns a field-by-field copy of all ten fields, so later changes to the copy leave the
        /// original untouched; the strings are shared, but strings are immutable.
        /// </summary>
        public FTPSettings Clone()
        {
            return new FTPSettings() { 
                Address = this.Address,
                Account = this.Account,
                LimitParallelConnections = this.LimitParallelConnections,
                LogonType = this.LogonType,
                Password = this.Password,
                Port = this.Port,
                ServerProtocolType = this.ServerProtocolType,
                TransferMode = this.TransferMode,
                UseProxy = this.UseProxy,
                User = this.User,
            };
        }
    }
}

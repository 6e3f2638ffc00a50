using System;
using System.Linq;

namespace priberel.DigitalSignage.Database
{
    /// <summary>
    /// Represents the settings which are stored in the database.
    /// </summary>
    public class DSSettings
    {
        /// <summary>
        /// The path to the shared folder.
        /// </summary>
        public string PathSharedFolder = "";
        /// <summary>
        /// The FTP setting.
        /// </summary>
        public FTPSettings FTPSettings = new FTPSettings();
        /// <summary>
        /// Specifies which transfer mode will be used.
        /// </summary>
        public TransferMode TransferMode;
        /// <summary>
        /// Specifies if the slave applications should be restarted on any action or not.
        /// </summary>
        public bool RestartViewers;
        /// <summary>
        /// The version of the settings.
        /// </summary>
        public int Version = 1;
        /// <summary>
        /// The timestamp of the last update of the system.
        /// </summary>
        public DateTime LastUpdated;
        /// <summary>
        /// Set only through the constructor; no setter is exposed.
        /// </summary>
        private string id = "";
        public DSSettings(string id)
        {
            this.id = id;
        }
        /// <summary>
        /// The id of the setting.
        /// </summary>
        public string ID { get { return id; } }
        /// <summary>
        /// Saves the settings to the database.
        /// </summary>
        public void SaveToDatabase()
        {
            // Saving just replaces the shared settings instance held by
            // Program.DigitalSignageDBAdmin with this object.
            Program.DigitalSignageDBAdmin.Settings = this;
            return;
        }
        /// <summary>
        /// Loads the setting from the database.
        /// </summary>
        /// <returns>The loaded setting.</returns>
        public static DSSettings Load()
        {
            // Returns the shared instance, not a copy, so changes made to it are seen by every
            // other holder.
            return Program.DigitalSignageDBAdmin.Settings;
        }
        /// <summary>
        /// The deault page duration in seconds.
        /// </summary>
        public uint DefaultPageDuration;
        /// <summary>
        /// The default fade duration in milliseconds.
        /// </summary>
        public uint DefaultFadeDuration;
    }
}

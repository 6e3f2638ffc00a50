/*
 * Holds one display's data: a numeric ID, name, connection flag, IP and MAC address, computer
 * name, group ID, last activity time and screenshot path, all set by the constructor. Only ID is
 * read-only; every other value has a plain getter and setter with no checks, so nulls and any
 * DateTime are stored as given.
 */
using System;
namespace priberel.DigitalSignage.Database
{
    public class DSDisplay
    {
        private uint id;
        private String slavename;
        private Boolean connected;
        private uint slaveGroupId;
        private string ipAddress;
        private DateTime lastActivity;
        private String macAddress, computerName;
        private String screenshotPath;

        /// <summary>
        /// Parameter order differs from field order; groupId comes after ipAddress, so arguments
        /// must follow this signature, not the field list.
        /// </summary>
        public DSDisplay(uint id, String name, Boolean connected, string ipAddress, uint groupId, DateTime lastActivity, String macAddress, String computerName, String screenshotPath)
        {
            this.id = id;
            this.slavename = name;
            this.slaveGroupId = groupId;
            this.ipAddress = ipAddress;
            this.connected = connected;
            this.lastActivity = lastActivity;
            this.macAddress = macAddress;
            this.computerName = computerName;
            this.screenshotPath = screenshotPath;
        }

        public uint ID
        {
            get { return id; }
        }

        /// <summary>
        /// DisplayName is stored in the slavename field and DisplayGroupId in slaveGroupId, so
        /// property and field names differ.
        /// </summary>
        public String DisplayName
        {
            get { return slavename; }
            set { slavename = value; }
        }

        public String IPAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }

        public Boolean Connected
        {
            get { return connected; }
            set { connected = value; }
        }

        public uint DisplayGroupId
        {
            get { return slaveGroupId; }
            set { slaveGroupId = value; }
        }

        public DateTime LastActivity
        {
            get { return lastActivity; }
            set { lastActivity = value; }
        }

        public String MACAddress
        {
            get { return macAddress; }
            set { macAddress = value; }
        }

        public String ComputerName
        {
            get { return computerName; }
            set { computerName = value; }
        }

        public string ScreenshotPath
        {
            get
            {
                return screenshotPath;
            }
            set
            {
                screenshotPath = value;
            }
        }
    }
}

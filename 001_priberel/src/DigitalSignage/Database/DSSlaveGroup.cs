/*
 * Holds a display group: ID, name, parent group ID, a project name, and a resolution width and
 * height stored as short values. ID is fixed after construction; the rest can be changed through
 * properties without checks.
 */
using System;
namespace priberel.DigitalSignage.Database
{
    public class DSSlaveGroup
    {
        private uint id;
        private String groupname;
        private uint fatherSlaveGroupId;
        private String projectName;
        private short resolutionWidth;
        private short resolutionHeight;

        /// <summary>
        /// Width comes before height and both are short, so swapped arguments still compile; short
        /// also caps each at 32767.
        /// </summary>
        public DSSlaveGroup(uint id, String name, uint fatherId, short resolutionWidth, short resolutionHeight, String projectName)
        {
            this.id = id;
            this.groupname = name;
            this.fatherSlaveGroupId = fatherId;
            this.resolutionHeight = resolutionHeight;
            this.resolutionWidth = resolutionWidth;
            this.projectName = projectName;
        }

        public uint ID
        {
            get { return id; }
        }

        public String Groupname
        {
            get { return groupname; }
            set { groupname = value; }
        }

        public uint FatherSlaveGroupId
        {
            get { return fatherSlaveGroupId; }
            set { fatherSlaveGroupId = value; }
        }

        public short ResolutionWidth
        {
            get
            {
                return resolutionWidth;
            }
            set
            {
                resolutionWidth = value;
            }
        }

        public short ResolutionHeight
        {
            get
            {
                return resolutionHeight;
            }
            set
            {
                resolutionHeight = value;
            }
        }

        public String ProjectName
        {
            get
            {
                return projectName;
            }
            set
            {
                projectName = value;
            }
        }

        /// <summary>
        /// A group named "Lobby" gives "DSSlaveGroup: Lobby" wherever ToString is called.
        /// </summary>
        public override string ToString()
        {
            return "DSSlaveGroup: " + Groupname;
        }
    }
}

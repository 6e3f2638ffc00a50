/*
 * Holds a folder's ID, name and parent folder ID; only ID is fixed after construction, and name
 * and parent can be changed without checks.
 */
using System;
namespace priberel.DigitalSignage.Database
{
    public class DSFolder
    {
        private uint id;
        private String folderName;
        private uint fatherFolderId;

        public DSFolder(uint id, String name, uint fatherID)
        {
            this.id = id;
            this.folderName = name;
            this.fatherFolderId = fatherID;
        }

        public uint ID
        {
            get { return id; }
        }

        public String FolderName
        {
            get { return folderName; }
            set { folderName = value; }
        }

        public uint FatherFolderId
        {
            get { return fatherFolderId; }
            set { this.fatherFolderId = value; }
        }
    }
}

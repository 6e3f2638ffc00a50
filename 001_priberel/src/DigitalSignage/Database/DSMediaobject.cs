/*
 * Holds one media item as public fields with no checks: names, creation date, size, type, folder
 * and operator IDs, page count, duration, and URL and text values. The URL and text values start
 * as empty strings and the duration at zero. Only the ID comes from the constructor and cannot
 * change.
 */
using System;
using System.Windows.Forms;
namespace priberel.DigitalSignage.Database
{
    public class DSMediaobject
    {
        private uint id;

        public String MediaName;
        public String FullName;
        public DateTime CreationDate;
        public long FileSize;
        public DSMediaType Type;
        public uint FatherFolderId;
        public uint OperatorId;
        public int PageCount;
        public TimeSpan Duration = new TimeSpan(0);
        public String StreamUrl = "";
        public String RSSUrl = "";
        public String WebsiteUrl = "";
        public String TextobjectText = "";
        public String FolderPath = "";

        public DSMediaobject(uint id)
        {
            this.id = id;
        }

        public uint ID
        {
            get { return id; }
        }
    }
}

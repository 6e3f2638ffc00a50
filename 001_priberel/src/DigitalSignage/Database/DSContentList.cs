/*
 * Named list of file entries that can be written to and read back from XML through XmlSerializer.
 * It can also refresh each entry's size and modification time from disk. In each Files entry,
 * index 0 is a path, index 1 a size in bytes as text and index 2 a UTC file time as text.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace priberel.DigitalSignage.Database
{
    public class DSContentList
    {
        public String Name = "";
        public String[][] Files = new String[0][];

        public long FileSizeSum = 0;
        public int FileErrors = 0;

        public DSContentList()
        {
            
        }

        public bool SaveToFile()
        {
            try
            {
                // The old file is removed first, with errors ignored, because
                // FileMode.OpenOrCreate does not truncate: shorter XML written over a longer file
                // would leave old bytes at the end.
                File.Delete(FileName);
            }
            catch (Exception )
            {
            }
            Directory.CreateDirectory(Directory.GetParent(FileName).FullName);
            using (Stream s = System.IO.File.Open(FileName, FileMode.OpenOrCreate, FileAccess.Write))
            {
                XmlSerializer ser = new XmlSerializer(typeof(DSContentList));
                ser.Serialize(s, this);
            }
            return System.IO.File.Exists(FileName);
        }

        public String FileName
        {
            get { return ""; }
        }


        /// <summary>
        /// Returns null when the path does not exist; read or XML errors are not caught and reach
        /// the caller.
        /// </summary>
        public static DSContentList LoadFromFile(String path)
        {
            DSContentList mc = null;
            if (File.Exists(path))
            {
                using (Stream s = System.IO.File.Open(path, FileMode.Open, FileAccess.Read))
                {
                    XmlSerializer ser = new XmlSerializer(typeof(DSContentList));
                    mc = (DSContentList)ser.Deserialize(s);
                }
            }
            else
            {
                return null;
            }
            return mc;
        }

        internal void ReloadContentInformation()
        {
            FileSizeSum = 0;
            FileErrors = 0;
            // An existing file's entry needs three elements and a missing file's entry two, or
            // IndexOutOfRangeException is thrown. A missing file gets size "0" and counts as an
            // error, while its time text keeps its old value.
            for ( int i = 0; i < Files.Length; i++ ) {
                if ( File.Exists( Files[i][0] ) ) {
                    long fs = new FileInfo(Files[i][0]).Length;
                    Files[i][1] = "" + fs;
                    Files[i][2] = "" + File.GetLastWriteTimeUtc(Files[i][0]).ToFileTimeUtc();
                    FileSizeSum += fs;
                }
                else
                {
                    Files[i][1] = "0";
                    FileErrors++;
                }
            }
        }
    }
}

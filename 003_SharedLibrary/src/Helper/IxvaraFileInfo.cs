using System;
using System.Collections.Generic;
using System.Globalization;

namespace SharedLibrary.Helper
{
    /// <summary>
    /// A file of a transfer: name, size in bytes and MD5 (the hash bytes as decimal numbers
    /// written one after another, as the transfer partner computes it).
    /// </summary>
    [Serializable]
    public class IxvaraFileInfo
    {
        public string FileName;
        public long FileSize;
        public string MD5;

        public IxvaraFileInfo(string fileName, long fileSize, string md5)
        {
            this.FileName = fileName;
            this.FileSize = fileSize;
            this.MD5 = md5;
        }

        /// <summary>
        /// Reads a file list sent as consecutive triples of name, size and MD5; an incomplete last
        /// triple is left out.
        /// </summary>
        public static List<IxvaraFileInfo> FromStringArray(IList<string> items)
        {
            List<IxvaraFileInfo> result = new List<IxvaraFileInfo>();
            if (items == null)
                return result;
            for (int i = 0; i + 2 < items.Count; i += 3)
            {
                long size;
                long.TryParse(items[i + 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out size);
                result.Add(new IxvaraFileInfo(items[i], size, items[i + 2]));
            }
            return result;
        }

        /// <summary>
        /// total size of all files in bytes
        /// </summary>
        public static double SumBytes(List<IxvaraFileInfo> files)
        {
            double sum = 0;
            if (files != null)
            {
                foreach (IxvaraFileInfo file in files)
                    sum += file.FileSize;
            }
            return sum;
        }

        public override string ToString()
        {
            return FileName;
        }
    }
}

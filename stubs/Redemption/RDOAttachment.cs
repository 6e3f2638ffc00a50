// Stand-in for the Redemption library (Outlook/Exchange MAPI session): one attachment of an item, kept in memory (not the vendor's code).
namespace Redemption
{
    public class RDOAttachment
    {
        private readonly byte[] data;
        private readonly string fileName;

        internal RDOAttachment(byte[] data, string fileName)
        {
            this.data = data;
            this.fileName = fileName;
        }

        public string FileName
        {
            get { return fileName; }
        }

        /// <summary>
        /// The attachment's content as a byte array (a copy).
        /// </summary>
        public object AsArray
        {
            get { return data.Clone(); }
        }
    }
}

// Stand-in for the Redemption library (Outlook/Exchange MAPI session): a message store item (not the vendor's code).
using System;

namespace Redemption
{
    /// <summary>
    /// An item of a folder with the properties every item type has.
    /// </summary>
    public class RDOMail
    {
        private string subject;
        private string body;
        private string categories;
        private RDOAttachments attachments = new RDOAttachments();
        private DateTime lastModificationTime = DateTime.Now;

        public string Subject
        {
            get { return subject; }
            set { subject = value; Touch(); }
        }

        public string Body
        {
            get { return body; }
            set { body = value; Touch(); }
        }

        public string Categories
        {
            get { return categories; }
            set { categories = value; Touch(); }
        }

        public RDOAttachments Attachments
        {
            get { return attachments; }
        }

        public DateTime LastModificationTime
        {
            get { return lastModificationTime; }
        }

        protected void Touch()
        {
            lastModificationTime = DateTime.Now;
        }

        /// <summary>
        /// Copies the common properties onto another item; attachments are shared.
        /// </summary>
        protected void CopyTo(RDOMail other)
        {
            other.subject = subject;
            other.body = body;
            other.categories = categories;
            other.attachments = attachments;
            other.lastModificationTime = lastModificationTime;
        }
    }
}

// Stand-in for the Redemption library (Outlook/Exchange MAPI session): the attachments of an item, kept in memory (not the vendor's code).
using System;
using System.Collections.Generic;
using System.IO;

namespace Redemption
{
    /// <summary>
    /// Attachments of an item; like the library, the indexer counts from 1.
    /// </summary>
    public class RDOAttachments
    {
        private readonly List<RDOAttachment> items = new List<RDOAttachment>();

        public int Count
        {
            get { return items.Count; }
        }

        public RDOAttachment this[int index]
        {
            get
            {
                if (index < 1 || index > items.Count)
                    throw new ArgumentOutOfRangeException("index");
                return items[index - 1];
            }
        }

        /// <summary>
        /// Adds an attachment from a byte array or from the path of a file, whose content is read
        /// at once.
        /// </summary>
        public RDOAttachment Add(object source)
        {
            RDOAttachment attachment;
            if (source is byte[])
                attachment = new RDOAttachment((byte[])((byte[])source).Clone(), "");
            else if (source is string)
                attachment = new RDOAttachment(File.ReadAllBytes((string)source), Path.GetFileName((string)source));
            else
                throw new ArgumentException("An attachment is added from a byte array or a file path.");
            items.Add(attachment);
            return attachment;
        }
    }
}

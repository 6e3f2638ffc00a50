// Stand-in for the Redemption library (Outlook/Exchange MAPI session): the items of a folder, kept in memory (not the vendor's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Redemption
{
    /// <summary>
    /// Items of a folder in the order they were added.
    /// </summary>
    public class RDOItems : IEnumerable
    {
        private readonly List<RDOMail> items = new List<RDOMail>();
        private readonly MAPITable mapiTable = new MAPITable();

        public MAPITable MAPITable
        {
            get { return mapiTable; }
        }

        public int Count
        {
            get
            {
                lock (items)
                    return items.Count;
            }
        }

        /// <summary>
        /// Creates a new item in the folder: "IPM.Appointment" gives a calendar item, any other
        /// message class a plain item.
        /// </summary>
        public RDOMail Add(object type)
        {
            RDOMail item;
            if (type != null && type.ToString().StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase))
                item = new RDOAppointmentItem();
            else
                item = new RDOMail();
            lock (items)
                items.Add(item);
            return item;
        }

        /// <summary>
        /// Enumerates a snapshot, so items may be added while a reader walks the folder.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            lock (items)
                return new List<RDOMail>(items).GetEnumerator();
        }
    }
}

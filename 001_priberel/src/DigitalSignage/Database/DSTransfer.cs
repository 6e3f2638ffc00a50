/*
 * Holds counters for one transfer to a slave: item and byte totals, remaining counts, file
 * counters, a transferring flag and the last activity time.
 */
using System;

namespace priberel.DigitalSignage.Database
{
    /// <summary>
    /// Represents a byte transfer to this slave.
    /// </summary>
    public class DSTransfer
    {
        private uint id;
        public int Type;
        public string Filename = "";
        public bool Transferring;
        public int NumTotal;
        public int BytesTotal;
        public int NumLeft;
        public int BytesLeft;
        public int FileTotal;
        public int FileLeft;
        public DateTime LastActivity = new DateTime(2000, 1, 1, 9, 0, 0);
        public uint SlaveId;

        /// <summary>
        /// Only the id is set here; counters start at zero and LastActivity at its fixed initial
        /// value.
        /// </summary>
        public DSTransfer(uint id)
        {
            this.id = id;
        }
    }
}

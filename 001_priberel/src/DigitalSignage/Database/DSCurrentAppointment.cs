/*
 * Describes what a player is currently showing: appointment and playlist ids, time window, field
 * name, slave id, start page, loop and random flags, and the playlist entries. Equals compares all
 * of these, the entries one by one in order, so a change in any of them makes two snapshots
 * unequal.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace priberel.DigitalSignage.Database
{
    /// <summary>
    /// Class to manage the actually played appointment.
    /// </summary>
    public class DSCurrentAppointment
    {
        public uint AppointmentId;
        public uint PlaylistId;
        public DateTime DateTimeStart;
        public DateTime DateTimeEnd;
        public string FieldName;
        public uint SlaveId;
        public List<DSPlaylistEntry> PlaylistEntries;
        public bool LoopPlaylistEntries;
        public string StartPageName;
        public bool IsRandom;

        /// <summary>
        /// Checks if the compared object is equal to this object.
        /// </summary>
        /// <param name="obj">An entry.</param>
        /// <returns>True if equals, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a DSCurrentAppointment, including null, falls through to
            // false.
            if (obj is DSCurrentAppointment)
            {
                DSCurrentAppointment entry = (DSCurrentAppointment)obj;
                // Each field must match before the next is checked; the first mismatch skips
                // straight to the final return false.
                if (entry.AppointmentId == this.AppointmentId)
                    if (entry.PlaylistId == this.PlaylistId)
                        if (entry.DateTimeStart == this.DateTimeStart)
                            if (entry.DateTimeEnd == this.DateTimeEnd)
                                if (entry.FieldName == this.FieldName)
                                    if (entry.SlaveId == this.SlaveId)
                                        if (entry.LoopPlaylistEntries == this.LoopPlaylistEntries)
                                            if (entry.StartPageName == this.StartPageName)
                                                if (entry.IsRandom == this.IsRandom)
                                                    if (entry.PlaylistEntries != null && this.PlaylistEntries != null)
                                                    {
                                                        // Entry lists of different length are unequal; equal
                                                        // lengths are compared pairwise with
                                                        // DSPlaylistEntry.Equals, which ignores the attached
                                                        // MediaObject, and order matters, so entries A,B
                                                        // against B,A give false.
                                                        if (entry.PlaylistEntries.Count == this.PlaylistEntries.Count)
                                                        {
                                                            bool returnValue = true;
                                                            for (int i = 0; i < entry.PlaylistEntries.Count; i++)
                                                            {
                                                                if (!entry.PlaylistEntries[i].Equals(this.PlaylistEntries[i]))
                                                                {
                                                                    returnValue = false;
                                                                    break;
                                                                }
                                                            }

                                                            return returnValue;
                                                        }
                                                    }
                                                    else if (entry.PlaylistEntries == null && this.PlaylistEntries == null)
                                                        return true;
            }
            // Reached on a type mismatch, any differing field, differing entry counts, or when
            // exactly one side has a null entry list; both lists null counts as equal.
            return false;
        }
    }
}

/*
 * Holds a playlist's database row: id, name, total duration in milliseconds, creator id and
 * creation date, each copied in by the constructor.
 */
using System;

namespace priberel.DigitalSignage.Database
{
    /// <summary>
    /// Represents a playlist, which can be assigned to an appointment.
    /// </summary>
    public class DSPlaylist
    {
        /// <summary>
        /// The id is fixed at construction; ID is the only property without a setter, while name,
        /// duration, creator and date can be changed afterwards.
        /// </summary>
        private uint id;
        private string playlistName;
        private long durationInMilliseconds;
        private uint creatorId;
        private DateTime creationDate;

        public DSPlaylist(uint id, string name, long duration, uint creatorId, DateTime creationDate)
        {
            this.id = id;
            playlistName = name;
            durationInMilliseconds = duration;
            this.creatorId = creatorId;
            this.creationDate = creationDate;
        }

        public uint ID
        { get { return id; } }
        public string PlaylistName
        { get { return playlistName; } set { playlistName = value; } }
        public long DurationInMilliseconds
        { get { return durationInMilliseconds; } set { durationInMilliseconds = value; } }
        public uint CreatorID
        { get { return creatorId; } set { creatorId = value; } }
        public DateTime CreationDate
        { get { return creationDate; } set { creationDate = value; } }
    }
}

namespace priberel.DigitalSignage.Database
{
    /// <summary>
    /// Represents an entry of a playlist.
    /// </summary>
    public class DSPlaylistEntry
    {
        /// <summary>
        /// The ID of the mediaobject.
        /// </summary>
        private uint mediaObjectID;
        /// <summary>
        /// The order number of the mediaobject.
        /// </summary>
        public int Ordernumber;
        /// <summary>
        /// The duration how long the mediaobject should be presented.
        /// </summary>
        public long DurationInMilliseconds;
        /// <summary>
        /// Wether or not the mediaobject should be looped, if the time is not over.
        /// </summary>
        public bool LoopMedia;
        /// <summary>
        /// How long the page should be viewern.
        /// </summary>
        public uint PageDuration;
        /// <summary>
        /// How long the fading should last.
        /// </summary>
        public uint FadeDuration;
        /// <summary>
        /// The assigned mediaobject.
        /// </summary>
        public DSMediaobject MediaObject;
        /// <summary>
        /// If the audio will be mute.
        /// </summary>
        public bool MuteAudio;

        /// <summary>
        /// The media object itself is not passed in; MediaObject stays null until assigned.
        /// </summary>
        public DSPlaylistEntry(uint mediaObjectID, int order, long duration, bool loop, uint pageDuration, uint fadeDuration, bool muteAudio)
        {
            this.mediaObjectID = mediaObjectID;
            this.Ordernumber = order;
            this.DurationInMilliseconds = duration;
            this.LoopMedia = loop;
            this.PageDuration = pageDuration;
            this.FadeDuration = fadeDuration;
            this.MuteAudio = muteAudio;
        }

        /// <summary>
        /// Returns the mediaobject id.
        /// </summary>
        public uint MediaObjectID
        {
            get { return mediaObjectID; }
        }

        /// <summary>
        /// Returns a clone of the playlist entry.
        /// </summary>
        /// <returns>A cloned playlist entry.</returns>
        public DSPlaylistEntry Clone()
        {
            // MediaObject is shared by reference, not cloned, so both entries point at the same
            // media object.
            return new DSPlaylistEntry(mediaObjectID, Ordernumber, DurationInMilliseconds, LoopMedia, PageDuration, FadeDuration, MuteAudio) { MediaObject = this.MediaObject };
        }

        /// <summary>
        /// Checks if the compared object is equal to this object.
        /// </summary>
        /// <param name="obj">An entry.</param>
        /// <returns>True if equals, false otherwise.</returns>
        public override bool Equals(object obj)
        {
            // Any non-entry argument, including null, falls through to false.
            if (obj is DSPlaylistEntry)
            {
                DSPlaylistEntry entry = (DSPlaylistEntry)obj;
                // MediaObject is left out of the comparison, so entries count as equal by ID and
                // settings even when different objects are attached.
                if (entry.DurationInMilliseconds == this.DurationInMilliseconds)
                    if (entry.FadeDuration == this.FadeDuration)
                        if (entry.LoopMedia == this.LoopMedia)
                            if (entry.mediaObjectID == this.mediaObjectID)
                                if (entry.Ordernumber == this.Ordernumber)
                                    if (entry.PageDuration == this.PageDuration)
                                        if (entry.MuteAudio == this.MuteAudio)
                                            return true;
            }
            return false;
        }
    }
}

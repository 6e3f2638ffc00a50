// Stand-in for the Vlc.DotNet media library (Vlc.DotNet.Core): the list of media a player plays in turn (not the vendor's code).
using System.Collections.Generic;
using Vlc.DotNet.Core.Medias;

namespace Vlc.DotNet.Core
{
    /// <summary>
    /// Media queued for a player; the first item is the one played.
    /// </summary>
    public class MediaLibrary
    {
        private List<FileMedia> mediaItems = new List<FileMedia>();

        public List<FileMedia> MediaItems
        {
            get { return mediaItems; }
        }
    }
}

// Stand-in for the Vlc.DotNet player manager (Vlc.DotNet.Core): keeps the play state of its media library; decodes nothing (not the vendor's code).
using System;
using Vlc.DotNet.Core.Medias;

namespace Vlc.DotNet.Core
{
    /// <summary>
    /// Plays the first medium of its library. The stand-in only records what is playing (or
    /// paused) and reports each change through StateChanged.
    /// </summary>
    public class VlcManager
    {
        private MediaLibrary mediaLibrary = new MediaLibrary();
        private FileMedia currentMedia;
        private bool playing;
        private bool paused;

        public event EventHandler StateChanged;

        public MediaLibrary MediaLibrary
        {
            get { return mediaLibrary; }
        }

        public FileMedia CurrentMedia
        {
            get { return currentMedia; }
        }

        public bool IsPlaying
        {
            get { return playing; }
        }

        public bool IsPaused
        {
            get { return paused; }
        }

        /// <summary>
        /// Starts the first medium of the library; with startPaused it is loaded but held at its
        /// start. An empty library plays nothing.
        /// </summary>
        public void Play(bool startPaused)
        {
            if (mediaLibrary.MediaItems.Count == 0)
            {
                Stop();
                return;
            }
            currentMedia = mediaLibrary.MediaItems[0];
            playing = !startPaused;
            paused = startPaused;
            OnStateChanged();
        }

        public void Stop()
        {
            bool changed = playing || paused || currentMedia != null;
            playing = false;
            paused = false;
            currentMedia = null;
            if (changed)
                OnStateChanged();
        }

        protected void OnStateChanged()
        {
            EventHandler handler = StateChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}

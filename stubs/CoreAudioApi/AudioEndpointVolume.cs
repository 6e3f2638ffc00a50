// Stand-in for the CoreAudioApi wrapper of the Windows Core Audio endpoint API: endpoint volume kept in memory (not the vendor's code).
using System;

namespace CoreAudioApi
{
    /// <summary>
    /// Master volume and mute of one endpoint. The stand-in keeps both in memory (no sound
    /// device is touched) and, like the real endpoint, notifies every change.
    /// </summary>
    public class AudioEndpointVolume
    {
        private readonly object sync = new object();
        private float masterVolumeLevelScalar = 1.0f;
        private bool mute = false;

        public event AudioEndpointVolumeNotificationDelegate OnVolumeNotification;

        /// <summary>
        /// Master volume from 0 to 1; values outside are clipped.
        /// </summary>
        public float MasterVolumeLevelScalar
        {
            get
            {
                lock (sync)
                    return masterVolumeLevelScalar;
            }
            set
            {
                float clipped = Math.Max(0f, Math.Min(1f, value));
                bool changed;
                lock (sync)
                {
                    changed = clipped != masterVolumeLevelScalar;
                    masterVolumeLevelScalar = clipped;
                }
                if (changed)
                    Notify();
            }
        }

        public bool Mute
        {
            get
            {
                lock (sync)
                    return mute;
            }
            set
            {
                bool changed;
                lock (sync)
                {
                    changed = value != mute;
                    mute = value;
                }
                if (changed)
                    Notify();
            }
        }

        private void Notify()
        {
            AudioEndpointVolumeNotificationDelegate handler = OnVolumeNotification;
            if (handler != null)
                handler(new AudioVolumeNotificationData(MasterVolumeLevelScalar, Mute));
        }
    }
}

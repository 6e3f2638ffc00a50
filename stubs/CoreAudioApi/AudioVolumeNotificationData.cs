// Stand-in for the CoreAudioApi wrapper of the Windows Core Audio endpoint API: data of a volume change notification (not the vendor's code).
namespace CoreAudioApi
{
    /// <summary>
    /// Volume and mute state of an endpoint right after a change.
    /// </summary>
    public class AudioVolumeNotificationData
    {
        private readonly float masterVolume;
        private readonly bool muted;

        public AudioVolumeNotificationData(float masterVolume, bool muted)
        {
            this.masterVolume = masterVolume;
            this.muted = muted;
        }

        /// <summary>
        /// Master volume as a scalar from 0 to 1.
        /// </summary>
        public float MasterVolume
        {
            get { return masterVolume; }
        }

        public bool Muted
        {
            get { return muted; }
        }
    }
}

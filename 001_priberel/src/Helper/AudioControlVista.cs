/*
 * Exposes the default playback endpoint's master volume as an integer from 0 to 100. The
 * constructor hooks the endpoint's volume notifications and seeds a cached value. Reading Volume
 * returns that cache, while setting it writes to the device and lets the notification handler
 * refresh the cache.
 */
#region Using Directives

using System;
using Vist = CoreAudioApi;

#endregion
namespace priberel.Helper
{
    /// <summary>
    /// Encapsulates data and Methods for accessing Volume controls.
    /// </summary>
    public class AudioControlVista : IAudioControl
    {
        #region Private Data

        private Vist.MMDevice device;
        /// <summary>
        /// Cached master volume in percent, written only by the constructor and the notification
        /// handler.
        /// </summary>
        private Int32 volume;


        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AudioControlVista()
        {
            Vist.MMDeviceEnumerator devEnum = new Vist.MMDeviceEnumerator();
            this.device = devEnum.GetDefaultAudioEndpoint(Vist.EDataFlow.Render, Vist.ERole.Multimedia);

            //hook event
            this.device.AudioEndpointVolume.OnVolumeNotification +=
                new Vist.AudioEndpointVolumeNotificationDelegate(AudioEndpointVolume_OnVolumeNotification);
            //get master volume and preset to volume field
            this.volume = (int)(this.device.AudioEndpointVolume.MasterVolumeLevelScalar * 100);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Value of master volume.
        /// </summary>
        public Int32 Volume
        {
            get { return this.volume; }
            set
            {
                // Maps percent to the 0.0–1.0 scalar, so 50 becomes 0.5; the cached field is not
                // changed here.
                this.device.AudioEndpointVolume.MasterVolumeLevelScalar = (float)(value / 100.0);
            }
        }

        #endregion

        #region Event Handling

        private void AudioEndpointVolume_OnVolumeNotification(Vist.AudioVolumeNotificationData data)
        {
            // Rounds to two decimals before scaling, so a notified 0.456 gives 46, whereas the
            // constructor truncates 0.456 to 45.
            this.volume = (int)(Math.Round(data.MasterVolume, 2) * 100);
        }
        #endregion
    }
}

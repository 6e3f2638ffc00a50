// Stand-in for the CoreAudioApi wrapper of the Windows Core Audio endpoint API: an audio endpoint device (not the vendor's code).
namespace CoreAudioApi
{
    /// <summary>
    /// An audio endpoint with its volume control.
    /// </summary>
    public class MMDevice
    {
        private readonly AudioEndpointVolume audioEndpointVolume = new AudioEndpointVolume();

        internal MMDevice()
        {
        }

        public AudioEndpointVolume AudioEndpointVolume
        {
            get { return audioEndpointVolume; }
        }
    }
}

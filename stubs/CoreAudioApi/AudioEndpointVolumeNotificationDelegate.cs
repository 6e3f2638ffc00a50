// Stand-in for the CoreAudioApi wrapper of the Windows Core Audio endpoint API: volume change callback (not the vendor's code).
namespace CoreAudioApi
{
    public delegate void AudioEndpointVolumeNotificationDelegate(AudioVolumeNotificationData data);
}

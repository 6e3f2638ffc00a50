// Stand-in for the CoreAudioApi wrapper of the Windows Core Audio endpoint API: role of an audio endpoint (not the vendor's code).
namespace CoreAudioApi
{
    public enum ERole
    {
        Console = 0,
        Multimedia = 1,
        Communications = 2
    }
}

// Stand-in for the CoreAudioApi wrapper of the Windows Core Audio endpoint API: direction of an audio endpoint (not the vendor's code).
namespace CoreAudioApi
{
    public enum EDataFlow
    {
        Render = 0,
        Capture = 1,
        All = 2
    }
}

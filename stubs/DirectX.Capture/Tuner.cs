// Stand-in for the DirectX.Capture library (DirectShow video/audio capture): keeps the chosen devices and settings, captures nothing (not the vendor's code).
namespace DirectX.Capture
{
    /// <summary>
    /// The TV tuner of a capture device.
    /// </summary>
    public class Tuner
    {
        public int Channel;
    }
}

// Stand-in for the DirectX.Capture library (DirectShow video/audio capture): keeps the chosen devices and settings, captures nothing (not the vendor's code).
namespace DirectX.Capture
{
    /// <summary>
    /// The capture devices of this machine. Without DirectShow no device is found, so both
    /// lists stay empty.
    /// </summary>
    public class Filters
    {
        public FilterCollection VideoInputDevices = new FilterCollection();
        public FilterCollection AudioInputDevices = new FilterCollection();
    }
}

// Stand-in for the DirectX.Capture library (DirectShow video/audio capture): keeps the chosen devices and settings, captures nothing (not the vendor's code).
namespace DirectX.Capture
{
    /// <summary>
    /// A capture device.
    /// </summary>
    public class Filter
    {
        public string Name;

        public Filter(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

// Stand-in for the DirectX.Capture library (DirectShow video/audio capture): keeps the chosen devices and settings, captures nothing (not the vendor's code).
namespace DirectX.Capture
{
    /// <summary>
    /// An input of a capture device (e.g. composite or S-Video, line in).
    /// </summary>
    public class Source
    {
        public string Name;

        public Source(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

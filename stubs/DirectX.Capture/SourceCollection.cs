// Stand-in for the DirectX.Capture library (DirectShow video/audio capture): keeps the chosen devices and settings, captures nothing (not the vendor's code).
using System.Collections.Generic;

namespace DirectX.Capture
{
    /// <summary>
    /// The inputs of a capture device.
    /// </summary>
    public class SourceCollection : List<Source>
    {
    }
}

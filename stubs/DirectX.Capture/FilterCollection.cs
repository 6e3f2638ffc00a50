// Stand-in for the DirectX.Capture library (DirectShow video/audio capture): keeps the chosen devices and settings, captures nothing (not the vendor's code).
using System.Collections.Generic;

namespace DirectX.Capture
{
    /// <summary>
    /// The capture devices of one kind.
    /// </summary>
    public class FilterCollection : List<Filter>
    {
    }
}

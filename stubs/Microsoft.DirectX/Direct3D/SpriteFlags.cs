// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
using System;

namespace Microsoft.DirectX.Direct3D
{
    [Flags]
    public enum SpriteFlags
    {
        None = 0,
        AlphaBlend = 1
    }
}

// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
using System;

namespace Microsoft.DirectX.Direct3D
{
    [Flags]
    public enum DrawTextFormat
    {
        None = 0,
        Top = 0,
        Left = 0,
        Center = 1,
        Right = 2,
        VerticalCenter = 4,
        Bottom = 8
    }
}

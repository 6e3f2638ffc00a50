// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
namespace Microsoft.DirectX.Direct3D
{
    public enum Pool
    {
        Default,
        Managed,
        SystemMemory
    }
}

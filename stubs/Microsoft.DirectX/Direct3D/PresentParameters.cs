// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// How a device presents its back buffer.
    /// </summary>
    public class PresentParameters
    {
        public Format BackBufferFormat = Format.Unknown;
        public SwapEffect SwapEffect = SwapEffect.Discard;
        public bool Windowed = true;
        public bool EnableAutoDepthStencil = false;
        public DepthFormat AutoDepthStencilFormat = DepthFormat.Unknown;
        public PresentInterval PresentationInterval = PresentInterval.Default;
    }
}

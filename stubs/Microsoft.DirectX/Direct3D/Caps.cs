// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// Capabilities reported for an adapter.
    /// </summary>
    public class Caps
    {
        private DeviceCaps deviceCaps;

        public Caps(DeviceCaps deviceCaps)
        {
            this.deviceCaps = deviceCaps;
        }

        public DeviceCaps DeviceCaps
        {
            get { return deviceCaps; }
        }
    }
}

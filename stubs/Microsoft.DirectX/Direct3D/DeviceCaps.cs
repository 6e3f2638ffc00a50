// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// Capabilities of a device; the GDI+ stand-in has no hardware transform and lighting.
    /// </summary>
    public class DeviceCaps
    {
        private bool supportsHardwareTransformAndLight;

        public DeviceCaps(bool supportsHardwareTransformAndLight)
        {
            this.supportsHardwareTransformAndLight = supportsHardwareTransformAndLight;
        }

        public bool SupportsHardwareTransformAndLight
        {
            get { return supportsHardwareTransformAndLight; }
        }
    }
}

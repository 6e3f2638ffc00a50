// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// Entry point for adapter queries.
    /// </summary>
    public static class Manager
    {
        private static AdapterListCollection adapters = new AdapterListCollection();

        public static AdapterListCollection Adapters
        {
            get { return adapters; }
        }

        /// <summary>
        /// GDI+ does all work in software, so hardware transform and lighting is never reported.
        /// </summary>
        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            if (adapter != Adapters.Default.Adapter)
            {
                throw new InvalidCallException("Unknown adapter " + adapter + ".");
            }
            return new Caps(new DeviceCaps(false));
        }
    }
}

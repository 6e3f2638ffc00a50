// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// The display adapters; the stand-in knows only the default one (ordinal 0).
    /// </summary>
    public class AdapterListCollection
    {
        private AdapterInformation defaultAdapter = new AdapterInformation(0);

        public AdapterInformation Default
        {
            get { return defaultAdapter; }
        }
    }
}

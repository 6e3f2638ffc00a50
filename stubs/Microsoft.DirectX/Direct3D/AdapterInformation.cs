// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// One display adapter, identified by its ordinal.
    /// </summary>
    public class AdapterInformation
    {
        private int adapter;

        public AdapterInformation(int adapter)
        {
            this.adapter = adapter;
        }

        public int Adapter
        {
            get { return adapter; }
        }
    }
}

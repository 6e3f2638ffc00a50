// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
using System;

namespace Microsoft.DirectX
{
    /// <summary>
    /// Locked memory of a resource, reached through its raw address.
    /// </summary>
    public class GraphicsStream
    {
        private IntPtr internalDataPointer;

        public GraphicsStream(IntPtr pointer)
        {
            internalDataPointer = pointer;
        }

        public IntPtr InternalDataPointer
        {
            get { return internalDataPointer; }
        }
    }
}

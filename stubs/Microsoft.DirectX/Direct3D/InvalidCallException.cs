// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
using System;

namespace Microsoft.DirectX.Direct3D
{
    /// <summary>
    /// Thrown when a call does not fit the device state, e.g. drawing outside a scene or after the
    /// render window is gone.
    /// </summary>
    public class InvalidCallException : Exception
    {
        public InvalidCallException()
            : base("Invalid call.")
        {
        }

        public InvalidCallException(string message)
            : base(message)
        {
        }
    }
}

// Stand-in for Managed DirectX (Direct3D) used by the text ticker: draws with GDI+ into the render window (not the vendor's code).
namespace Microsoft.DirectX
{
    /// <summary>
    /// A point in 3D space; the 2D stand-in renderer uses X and Y only.
    /// </summary>
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static Vector3 Empty
        {
            get { return new Vector3(0f, 0f, 0f); }
        }
    }
}

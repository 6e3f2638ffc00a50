// Stand-in for the zalneria node/port/value publishing library: the data type of a port's values
// (bit width, 0 for text, and sign) (not the vendor's code).

namespace zalneria
{
    public class c_datatype
    {
        public int mBits;
        public bool mSigned;

        public c_datatype(int bits, bool signed)
        {
            mBits = bits;
            mSigned = signed;
        }
    }
}

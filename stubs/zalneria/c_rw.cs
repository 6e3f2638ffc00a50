// Stand-in for the zalneria node/port/value publishing library: the access mode a port is
// published with (not the vendor's code).

namespace zalneria
{
    public class c_rw
    {
        public e_readWrite mReadWrite;

        public c_rw(e_readWrite readWrite)
        {
            mReadWrite = readWrite;
        }
    }
}

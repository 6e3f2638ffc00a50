// Stand-in for the zalneria node/port/value publishing library: the address a port is published
// under in its node (not the vendor's code).

namespace zalneria
{
    public class c_addressRange
    {
        public ushort port;
    }
}

// Stand-in for the zalneria node/port/value publishing library: access mode of a port
// (not the vendor's code).

namespace zalneria
{
    public enum e_readWrite
    {
        read,
        read_write
    }
}

namespace priberel.AppCode
{
    /// <summary>
    /// First code byte of the KNX/EIB gateway commands.
    /// </summary>
    public static class KnxCommand
    {
        public const byte KNX_GROUP_ADDRESS_WRITE = 0x00;
        public const byte KNX_GROUP_ADDRESS_READ = 0x01;
        public const byte KNX_VALUE_REFERENCING = 0x02;
    }
}

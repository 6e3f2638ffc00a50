using System.Runtime.InteropServices;

namespace priberel.Helper
{
    /// <summary>
    /// The Win32 MEMORYSTATUS structure filled by GlobalMemoryStatus. MemoryLoad is the percentage
    /// of physical memory in use.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MemoryStatus
    {
        public uint Length;
        public uint MemoryLoad;
        public uint TotalPhys;
        public uint AvailPhys;
        public uint TotalPageFile;
        public uint AvailPageFile;
        public uint TotalVirtual;
        public uint AvailVirtual;
    }
}

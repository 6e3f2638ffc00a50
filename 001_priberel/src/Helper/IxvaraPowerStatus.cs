/*
 * Takes one snapshot of the system power state through GetSystemPowerStatus in the constructor.
 * The properties only read that snapshot, so a fresh reading needs a new instance.
 */
using System.Runtime.InteropServices;

namespace priberel.Helper
{
    public class IxvaraPowerStatus
    {
        /// <summary>
        /// Field order and sizes must match the native SYSTEM_POWER_STATUS, which the call fills in
        /// sequence; reordering fields would misplace every value.
        /// </summary>
        internal struct SystemPowerStatus
        {
            public _ACLineStatus ACLineStatus;
            public _BatteryFlag BatteryFlag;
            public byte BatteryLifePercent;
            public byte Reserved1;
            public uint BatteryLifeTime;
            public uint BatteryFullLifeTime;
        }

        SystemPowerStatus _sps;

        [DllImport("kernel32", EntryPoint = "GetSystemPowerStatus")]
        static extern bool GetSystemPowerStatus(out SystemPowerStatus sps);

        public IxvaraPowerStatus()
        {
            GetSystemPowerStatus(out _sps);
        }

        public _ACLineStatus ACLineStatus { get { return _sps.ACLineStatus; } }
        public _BatteryFlag BatteryFlag { get { return _sps.BatteryFlag; } }

        public byte BatteryLifePercent { get { return _sps.BatteryLifePercent; } }

        public uint BatteryLifeTime { get { return _sps.BatteryLifeTime; } }
        public uint BatteryFullLifeTime { get { return _sps.BatteryFullLifeTime; } }

        public enum _ACLineStatus : byte
        {
            Offline = 0,
            Online = 1,
            Unknown = 255
        }
        /// <summary>
        /// Battery states can combine, so 9 is High (1) plus Charging (8), a value that matches no
        /// single member.
        /// </summary>
        public enum _BatteryFlag : byte
        {
            High = 1,
            Low = 2,
            Critical = 4,
            Charging = 8,
            NoSystemBattery = 128,
            Unknown = 255
        }
    }
}

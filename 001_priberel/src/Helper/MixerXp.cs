using System;
using System.Runtime.InteropServices;

namespace priberel.Helper
{
    /// <summary>
    /// Master volume through the winmm mixer API (Windows XP and earlier, where the Core Audio
    /// endpoint API is missing). Volume is in percent, 0 to 100, scaled onto the speaker line's
    /// volume control range. Any failure of the mixer calls gives -1 from getVolume and leaves the
    /// volume unchanged in setVolume.
    /// </summary>
    public class MixerXp
    {
        private const int MMSYSERR_NOERROR = 0;
        private const int MAXPNAMELEN = 32;
        private const int MIXER_LONG_NAME_CHARS = 64;
        private const int MIXER_SHORT_NAME_CHARS = 16;
        private const int MIXER_GETLINEINFOF_COMPONENTTYPE = 0x00000003;
        private const int MIXER_GETLINECONTROLSF_ONEBYTYPE = 0x00000002;
        private const int MIXER_GETCONTROLDETAILSF_VALUE = 0x00000000;
        private const int MIXER_SETCONTROLDETAILSF_VALUE = 0x00000000;
        private const int MIXERLINE_COMPONENTTYPE_DST_SPEAKERS = 0x00000004;
        private const int MIXERCONTROL_CONTROLTYPE_VOLUME = 0x50030001;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MIXERLINE
        {
            public int cbStruct;
            public int dwDestination;
            public int dwSource;
            public int dwLineID;
            public int fdwLine;
            public IntPtr dwUser;
            public int dwComponentType;
            public int cChannels;
            public int cConnections;
            public int cControls;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_SHORT_NAME_CHARS)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_LONG_NAME_CHARS)]
            public string szName;
            public int dwType;
            public int dwDeviceID;
            public short wMid;
            public short wPid;
            public int vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAXPNAMELEN)]
            public string szPname;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MIXERCONTROL
        {
            public int cbStruct;
            public int dwControlID;
            public int dwControlType;
            public int fdwControl;
            public int cMultipleItems;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_SHORT_NAME_CHARS)]
            public string szShortName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MIXER_LONG_NAME_CHARS)]
            public string szName;
            public int lMinimum;
            public int lMaximum;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] boundsReserved;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public int[] metrics;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MIXERLINECONTROLS
        {
            public int cbStruct;
            public int dwLineID;
            public int dwControl;
            public int cControls;
            public int cbmxctrl;
            public IntPtr pamxctrl;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MIXERCONTROLDETAILS
        {
            public int cbStruct;
            public int dwControlID;
            public int cChannels;
            public IntPtr item;
            public int cbDetails;
            public IntPtr paDetails;
        }

        [DllImport("winmm.dll", CharSet = CharSet.Ansi)]
        private static extern int mixerOpen(out IntPtr phmx, int uMxId, IntPtr dwCallback, IntPtr dwInstance, int fdwOpen);

        [DllImport("winmm.dll", CharSet = CharSet.Ansi)]
        private static extern int mixerClose(IntPtr hmx);

        [DllImport("winmm.dll", CharSet = CharSet.Ansi, EntryPoint = "mixerGetLineInfoA")]
        private static extern int mixerGetLineInfo(IntPtr hmxobj, ref MIXERLINE pmxl, int fdwInfo);

        [DllImport("winmm.dll", CharSet = CharSet.Ansi, EntryPoint = "mixerGetLineControlsA")]
        private static extern int mixerGetLineControls(IntPtr hmxobj, ref MIXERLINECONTROLS pmxlc, int fdwControls);

        [DllImport("winmm.dll", CharSet = CharSet.Ansi, EntryPoint = "mixerGetControlDetailsA")]
        private static extern int mixerGetControlDetails(IntPtr hmxobj, ref MIXERCONTROLDETAILS pmxcd, int fdwDetails);

        [DllImport("winmm.dll", CharSet = CharSet.Ansi, EntryPoint = "mixerSetControlDetails")]
        private static extern int mixerSetControlDetails(IntPtr hmxobj, ref MIXERCONTROLDETAILS pmxcd, int fdwDetails);

        /// <summary>
        /// Finds the volume control of the speaker destination line of the open mixer.
        /// </summary>
        private static bool GetVolumeControl(IntPtr mixer, out MIXERCONTROL control)
        {
            control = new MIXERCONTROL();

            MIXERLINE line = new MIXERLINE();
            line.cbStruct = Marshal.SizeOf(typeof(MIXERLINE));
            line.dwComponentType = MIXERLINE_COMPONENTTYPE_DST_SPEAKERS;
            if (mixerGetLineInfo(mixer, ref line, MIXER_GETLINEINFOF_COMPONENTTYPE) != MMSYSERR_NOERROR)
                return false;

            int controlSize = Marshal.SizeOf(typeof(MIXERCONTROL));
            MIXERLINECONTROLS lineControls = new MIXERLINECONTROLS();
            lineControls.cbStruct = Marshal.SizeOf(typeof(MIXERLINECONTROLS));
            lineControls.dwLineID = line.dwLineID;
            lineControls.dwControl = MIXERCONTROL_CONTROLTYPE_VOLUME;
            lineControls.cControls = 1;
            lineControls.cbmxctrl = controlSize;
            lineControls.pamxctrl = Marshal.AllocCoTaskMem(controlSize);
            try
            {
                MIXERCONTROL empty = new MIXERCONTROL();
                empty.cbStruct = controlSize;
                Marshal.StructureToPtr(empty, lineControls.pamxctrl, false);
                if (mixerGetLineControls(mixer, ref lineControls, MIXER_GETLINECONTROLSF_ONEBYTYPE) != MMSYSERR_NOERROR)
                    return false;
                control = (MIXERCONTROL)Marshal.PtrToStructure(lineControls.pamxctrl, typeof(MIXERCONTROL));
                return true;
            }
            finally
            {
                Marshal.FreeCoTaskMem(lineControls.pamxctrl);
            }
        }

        private static MIXERCONTROLDETAILS CreateDetails(MIXERCONTROL control, IntPtr value)
        {
            MIXERCONTROLDETAILS details = new MIXERCONTROLDETAILS();
            details.cbStruct = Marshal.SizeOf(typeof(MIXERCONTROLDETAILS));
            details.dwControlID = control.dwControlID;
            details.cChannels = 1;
            details.item = IntPtr.Zero;
            details.cbDetails = sizeof(int);
            details.paDetails = value;
            return details;
        }

        /// <summary>
        /// Current master volume in percent, or -1 when the mixer cannot be read.
        /// </summary>
        public static int getVolume()
        {
            IntPtr mixer;
            if (mixerOpen(out mixer, 0, IntPtr.Zero, IntPtr.Zero, 0) != MMSYSERR_NOERROR)
                return -1;
            IntPtr value = Marshal.AllocCoTaskMem(sizeof(int));
            try
            {
                MIXERCONTROL control;
                if (!GetVolumeControl(mixer, out control))
                    return -1;
                MIXERCONTROLDETAILS details = CreateDetails(control, value);
                if (mixerGetControlDetails(mixer, ref details, MIXER_GETCONTROLDETAILSF_VALUE) != MMSYSERR_NOERROR)
                    return -1;
                long raw = (uint)Marshal.ReadInt32(value);
                long range = (long)(uint)control.lMaximum - (uint)control.lMinimum;
                if (range <= 0)
                    return 0;
                return (int)Math.Round((raw - (uint)control.lMinimum) * 100.0 / range);
            }
            finally
            {
                Marshal.FreeCoTaskMem(value);
                mixerClose(mixer);
            }
        }

        /// <summary>
        /// Sets the master volume; the percentage is clipped to 0..100.
        /// </summary>
        public static void setVolume(int volume)
        {
            volume = Math.Max(0, Math.Min(100, volume));
            IntPtr mixer;
            if (mixerOpen(out mixer, 0, IntPtr.Zero, IntPtr.Zero, 0) != MMSYSERR_NOERROR)
                return;
            IntPtr value = Marshal.AllocCoTaskMem(sizeof(int));
            try
            {
                MIXERCONTROL control;
                if (!GetVolumeControl(mixer, out control))
                    return;
                long minimum = (uint)control.lMinimum;
                long range = (long)(uint)control.lMaximum - minimum;
                long raw = minimum + (long)Math.Round(range * volume / 100.0);
                Marshal.WriteInt32(value, unchecked((int)(uint)raw));
                MIXERCONTROLDETAILS details = CreateDetails(control, value);
                mixerSetControlDetails(mixer, ref details, MIXER_SETCONTROLDETAILSF_VALUE);
            }
            finally
            {
                Marshal.FreeCoTaskMem(value);
                mixerClose(mixer);
            }
        }
    }
}

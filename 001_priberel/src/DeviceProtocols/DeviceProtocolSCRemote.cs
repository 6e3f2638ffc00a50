/*
 * Maps button presses from a remote to project macro functions. Each received message yields a
 * button number, and ButtonAssociations translates that number into a macro function index. The
 * matching commands then run through a CommandExecutor, and malformed input is silently ignored.
 */
using System;
using System.Collections.Generic;
using priberel.Helper;
using SharedLibrary;
using priberel.AppCode;
using SharedLibrary.Code;

namespace priberel.DeviceProtocols {
    public class DeviceProtocolSCRemote : DeviceProtocol {
        public int[] ButtonAssociations;

        public const int MAX_MESSAGE_BYTES = 100;
        public const byte START_BYTE = 0xFF;
        public const byte STOP_BYTE = 0xFE;
        public const byte SPECIAL_BYTE = 0xFD;

        public override void Initialize() {
            // For serial connections, DTR is raised and RTS lowered on the port.
            if (Connection.GetType() == typeof(IxvaraSerialClient)) {
                ((IxvaraSerialClient)Connection).Client.DtrEnable = true;
                ((IxvaraSerialClient)Connection).Client.RtsEnable = false;
            }
        }

        public override byte[] ProcessOutput(byte[] bytes_out) {
            EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
            return bytes_out;
        }

        public override void ProcessInput(byte[] bytes_in) {
            EventLogger.Log("RECEIVED;" + Connection.Controller.Name, bytes_in);
            try {
                // A five-byte message framed by START_BYTE and STOP_BYTE carries the button number in byte 3; other
                // messages carry it in byte 2. Button numbers start at 1.
                if (bytes_in.Length == 5 && bytes_in[0] == START_BYTE && bytes_in[4] == STOP_BYTE) {
                    // For example, FF 00 00 03 FE selects button 3 and runs ButtonAssociations[2].
                    // A button byte of 0, a too-short message or a missing mapping throws, and the
                    // catch below swallows it.
                    MacroFunctionExecute(ButtonAssociations[bytes_in[3] - 1]);
                } else {
                    MacroFunctionExecute(ButtonAssociations[bytes_in[2] - 1]);
                }
            } catch (Exception) {
            }
        }

        void MacroFunctionExecute(int p) {
            // Does nothing when no project is loaded or when p falls outside 0..Count-1.
            if (Program.CurrentProject != null && Program.CurrentProject.Properties.MacroFunctions.Count > p && p >= 0) {
                CommandExecutor executor = new CommandExecutor(Program.CurrentProject.Properties.MacroFunctions[p].Commands, new List<CommandTrigger> { CommandTrigger.MacroFunctionTrigger });
                executor.Start(false);
            }
        }

        public override void Shutdown() {
        }
    }
}

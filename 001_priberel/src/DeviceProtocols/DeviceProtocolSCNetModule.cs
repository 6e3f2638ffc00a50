/*
 * Pass-through device protocol: it marks the connection up on Initialize and down on Shutdown. It
 * logs traffic in both directions and returns outgoing bytes untouched.
 */
using priberel.Helper;

namespace priberel.DeviceProtocols {
    public class DeviceProtocolSCNetModule : DeviceProtocol {
        public override void Initialize() {
            Connection.Connected = true;
        }

        /// <summary>
        /// The caller gets back the same array it passed in.
        /// </summary>
        public override byte[] ProcessOutput(byte[] bytes_out) {
            EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
            return bytes_out;
        }

        public override void ProcessInput(byte[] bytes_out) {
            EventLogger.Log("RECEIVED;" + Connection.Controller.Name, bytes_out);
        }

        public override void Shutdown() {
            Connection.Connected = false;
        }
    }
}

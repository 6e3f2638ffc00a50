/*
 * Handles a device without opening any socket. Initialize and Shutdown only set the connection's
 * Connected flag. ProcessOutput logs the outgoing bytes and returns them unchanged for the caller,
 * and incoming bytes are ignored.
 */
using priberel.AppCode;
using priberel.Helper;
using System.Net.Sockets;
using System.Management;

namespace priberel.DeviceProtocols
{
    public class DeviceProtocolHDPlayer: DeviceProtocol
    {
        public override void Initialize()
        {
            Connection.Connected = true;
        }

        public override byte[] ProcessOutput(byte[] bytes_out)
        {   
            EventLogger.Log("SENT;" + Connection.Controller.Name,bytes_out);
            return bytes_out;
        }

        public override void ProcessInput(byte[] bytes_out)
        {

        }

        public override void Shutdown()
        {
            Connection.Connected = false; 
        }
    }
}

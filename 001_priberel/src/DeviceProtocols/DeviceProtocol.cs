/*
 * Defines what every device protocol provides around a shared connection: setup, handling of
 * outgoing bytes, handling of incoming bytes and teardown.
 */
using priberel.AppCode;

namespace priberel.DeviceProtocols
{
    public abstract class DeviceProtocol
    {
        public DeviceConnection Connection;

        public abstract void Initialize();
        public abstract byte[] ProcessOutput(byte[] bytes_out);
        public abstract void ProcessInput(byte[] bytes_out);
        public abstract void Shutdown();
    }
}

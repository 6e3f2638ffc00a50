/*
 * Defines the base that device protocols extend: it holds the Connection and Project, requires
 * Initialize, and gives ProcessOutput (returning null), ProcessInput and Shutdown empty defaults.
 */
using priberel.Devices;
namespace priberel.DeviceProtocols
{
    public abstract class DeviceProtocol
    {
        public byte[] MESSAGE_ANTI_BLOCKING = { 0xFF, 0xFF }; 

        public Connection Connection;
        public Project Project;

        public abstract void Initialize();  
             
        public virtual byte[] ProcessOutput(byte[] bytes_in)
        {
            return null;
        }

        public virtual void ProcessInput(byte[] bytes_out)
        {            
        }

        public virtual void Shutdown()
        {            
        }
    }
}

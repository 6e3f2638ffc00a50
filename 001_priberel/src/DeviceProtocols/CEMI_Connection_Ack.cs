namespace priberel.DeviceProtocols
{
    /// <summary>
    /// Acknowledge of a KNXnet/IP tunnelling request (service type 0x0421): the connection header
    /// (length 4, channel ID, sequence counter of the acknowledged request, status).
    /// </summary>
    public class CEMI_Connection_Ack
    {
        private int serviceType;
        private int channelID;
        private int sequenceCounter;
        private int status;

        public CEMI_Connection_Ack(int serviceType, int channelID, int sequenceCounter, int status)
        {
            this.serviceType = serviceType;
            this.channelID = channelID;
            this.sequenceCounter = sequenceCounter;
            this.status = status;
        }

        public byte[] toByteArray()
        {
            return EIBnetIPPacket.BuildFrame(this.serviceType, new byte[] { 4, (byte)this.channelID, (byte)this.sequenceCounter, (byte)this.status });
        }
    }
}

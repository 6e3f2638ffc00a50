namespace priberel.DeviceProtocols
{
    /// <summary>
    /// KNXnet/IP DISCONNECT_RESPONSE (0x020A): channel ID and status (0 = no error).
    /// </summary>
    public class DisconnectResponse
    {
        public const int SERVICE_TYPE = 0x20a;

        private short channelID;
        private int status;

        public DisconnectResponse(short channelID, int status)
        {
            this.channelID = channelID;
            this.status = status;
        }

        public byte[] toByteArray()
        {
            return EIBnetIPPacket.BuildFrame(SERVICE_TYPE, new byte[] { (byte)this.channelID, (byte)this.status });
        }
    }
}

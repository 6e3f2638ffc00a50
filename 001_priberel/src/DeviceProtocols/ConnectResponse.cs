namespace priberel.DeviceProtocols
{
    /// <summary>
    /// Body of a KNXnet/IP CONNECT_RESPONSE (0x0206): channel ID, status (0 = accepted), then the
    /// gateway's data endpoint and the connection response data.
    /// </summary>
    public class ConnectResponse
    {
        private short channelID;

        public ConnectResponse(byte[] body)
        {
            if ((body != null) && (body.Length >= 2))
            {
                this.channelID = body[0];
            }
            else
            {
                throw new System.Exception("Connect response too short");
            }
        }

        public short getChannelID()
        {
            return this.channelID;
        }
    }
}

namespace priberel.DeviceProtocols
{
    using System;
    using System.Net;

    /// <summary>
    /// KNXnet/IP CONNECTIONSTATE_REQUEST (0x0207): channel ID, a reserved byte and the control
    /// endpoint of this machine. Sent at least once a minute to keep the tunnel open.
    /// </summary>
    public class ConnectionStateRequest
    {
        public const int SERVICE_TYPE = 0x207;

        private byte channelID;
        private IPEndPoint endPoint;

        public ConnectionStateRequest(byte channelID, IPEndPoint endPoint)
        {
            this.channelID = channelID;
            this.endPoint = endPoint;
        }

        public byte[] toByteArray()
        {
            byte[] hpai = EIBnetIPPacket.BuildHPAI(this.endPoint);
            byte[] body = new byte[2 + hpai.Length];
            body[0] = this.channelID;
            body[1] = 0;
            Array.Copy(hpai, 0, body, 2, hpai.Length);
            return EIBnetIPPacket.BuildFrame(SERVICE_TYPE, body);
        }
    }
}

namespace priberel.DeviceProtocols
{
    using System;
    using System.Net;

    /// <summary>
    /// KNXnet/IP DISCONNECT_REQUEST (0x0209): channel ID, a reserved byte and the control endpoint
    /// of this machine.
    /// </summary>
    public class DisconnectRequest
    {
        public const int SERVICE_TYPE = 0x209;

        private short channelID;
        private IPEndPoint endPoint;

        public DisconnectRequest(short channelID, IPEndPoint endPoint)
        {
            this.channelID = channelID;
            this.endPoint = endPoint;
        }

        public byte[] toByteArray()
        {
            byte[] hpai = EIBnetIPPacket.BuildHPAI(this.endPoint);
            byte[] body = new byte[2 + hpai.Length];
            body[0] = (byte)this.channelID;
            body[1] = 0;
            Array.Copy(hpai, 0, body, 2, hpai.Length);
            return EIBnetIPPacket.BuildFrame(SERVICE_TYPE, body);
        }
    }
}

namespace priberel.DeviceProtocols
{
    using System;
    using System.Net;

    /// <summary>
    /// KNXnet/IP CONNECT_REQUEST (0x0205): control and data endpoint of this machine, both the
    /// given endpoint, and the connection request information (length, connection type, options).
    /// </summary>
    public class ConnectRequest
    {
        public const int SERVICE_TYPE = 0x205;

        private short connectionTypeCode;
        private short[] connectionOptions;
        private IPEndPoint endPoint;

        public ConnectRequest(short connectionTypeCode, short[] connectionOptions, IPEndPoint endPoint)
        {
            this.connectionTypeCode = connectionTypeCode;
            this.connectionOptions = (connectionOptions != null) ? connectionOptions : new short[0];
            this.endPoint = endPoint;
        }

        /// <summary>
        /// For a tunnelling connection the request information is 04 04 02 00 (tunnel on the link
        /// layer).
        /// </summary>
        public byte[] toByteArray()
        {
            byte[] hpai = EIBnetIPPacket.BuildHPAI(this.endPoint);
            byte[] body = new byte[(2 * hpai.Length) + 2 + this.connectionOptions.Length];
            Array.Copy(hpai, 0, body, 0, hpai.Length);
            Array.Copy(hpai, 0, body, hpai.Length, hpai.Length);
            int cri = 2 * hpai.Length;
            body[cri] = (byte)(2 + this.connectionOptions.Length);
            body[cri + 1] = (byte)this.connectionTypeCode;
            for (int i = 0; i < this.connectionOptions.Length; i++)
            {
                body[cri + 2 + i] = (byte)this.connectionOptions[i];
            }
            return EIBnetIPPacket.BuildFrame(SERVICE_TYPE, body);
        }
    }
}

namespace priberel.DeviceProtocols
{
    using System;
    using System.Net;

    /// <summary>
    /// A KNXnet/IP frame: the 6-byte header (header length 6, protocol version 0x10, service type,
    /// total length, all big-endian) followed by the body. A datagram that is no such frame gives
    /// service type 0 and an empty body.
    /// </summary>
    public class EIBnetIPPacket
    {
        public const int HEADER_LENGTH = 6;
        public const int PROTOCOL_VERSION = 0x10;

        private int serviceType;
        private byte[] body;

        public EIBnetIPPacket(byte[] data, int length)
        {
            this.body = new byte[0];
            if ((data != null) && (length >= HEADER_LENGTH) && (data.Length >= length) && (data[0] == HEADER_LENGTH) && (data[1] == PROTOCOL_VERSION))
            {
                this.serviceType = (data[2] << 8) | data[3];
                // The total length in the header wins over a longer datagram.
                int total = (data[4] << 8) | data[5];
                if ((total < HEADER_LENGTH) || (total > length))
                {
                    total = length;
                }
                this.body = new byte[total - HEADER_LENGTH];
                Array.Copy(data, HEADER_LENGTH, this.body, 0, this.body.Length);
            }
        }

        public int getServiceType()
        {
            return this.serviceType;
        }

        public byte[] getBody()
        {
            return this.body;
        }

        /// <summary>
        /// Puts the header in front of the body.
        /// </summary>
        internal static byte[] BuildFrame(int serviceType, byte[] body)
        {
            int total = HEADER_LENGTH + body.Length;
            byte[] frame = new byte[total];
            frame[0] = HEADER_LENGTH;
            frame[1] = PROTOCOL_VERSION;
            frame[2] = (byte)((serviceType >> 8) & 0xff);
            frame[3] = (byte)(serviceType & 0xff);
            frame[4] = (byte)((total >> 8) & 0xff);
            frame[5] = (byte)(total & 0xff);
            Array.Copy(body, 0, frame, HEADER_LENGTH, body.Length);
            return frame;
        }

        /// <summary>
        /// Host address protocol information for UDP: length 8, protocol 1, the IPv4 address and
        /// port the gateway is to answer to, the endpoint on which the viewer receives.
        /// </summary>
        internal static byte[] BuildHPAI(IPEndPoint endPoint)
        {
            byte[] ip = endPoint.Address.GetAddressBytes();
            return new byte[] { 8, 1, ip[0], ip[1], ip[2], ip[3], (byte)((endPoint.Port >> 8) & 0xff), (byte)(endPoint.Port & 0xff) };
        }
    }
}

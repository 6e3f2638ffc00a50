namespace priberel.DeviceProtocols
{
    using System;
    using priberel.EIB;

    /// <summary>
    /// A cEMI L_Data frame: message code, additional info length (0), control field 1, control
    /// field 2, source address, destination address, length of the APDU after its first byte, and
    /// the APDU (TPCI/APCI bytes and data). This class carries the frame bare, as the IP gateway
    /// takes it; CEMI_L_DATA2 and CEMI_L_DATA3 wrap it for KNXnet/IP routing and tunnelling.
    /// </summary>
    public class CEMI_L_DATA
    {
        public const int L_DATA_REQ = 0x11;
        public const int L_DATA_IND = 0x29;
        public const int L_DATA_CON = 0x2e;
        /// <summary>
        /// Standard frame, not repeated, broadcast, low priority.
        /// </summary>
        public const int CONTROL1_DEFAULT = 0xbc;
        /// <summary>
        /// Hop count 6; bit 7 marks a group destination.
        /// </summary>
        public const int CONTROL2_HOPCOUNT = 0x60;

        protected int messageCode;
        protected int control1;
        protected int control2;
        protected EIBAddress sourceAddress;
        protected EIBAddress destinationAddress;
        protected byte[] apdu;

        /// <summary>
        /// Reads the frame from a received datagram. A KNXnet/IP header in front (routing
        /// indication, or tunnelling request with its connection header) is skipped.
        /// </summary>
        public CEMI_L_DATA(byte[] frame)
        {
            int offset = 0;
            if ((frame.Length >= EIBnetIPPacket.HEADER_LENGTH) && (frame[0] == EIBnetIPPacket.HEADER_LENGTH) && (frame[1] == EIBnetIPPacket.PROTOCOL_VERSION))
            {
                offset = EIBnetIPPacket.HEADER_LENGTH;
                int serviceType = (frame[2] << 8) | frame[3];
                // Tunnelling requests and device configuration requests carry a connection
                // header whose first byte is its length.
                if ((serviceType == 0x420) || (serviceType == 0x310))
                {
                    offset += frame[offset];
                }
            }
            if (frame.Length < offset + 10)
            {
                throw new Exception("cEMI frame too short");
            }
            this.messageCode = frame[offset];
            // Skip the additional information.
            offset += 2 + frame[offset + 1];
            if (frame.Length < offset + 8)
            {
                throw new Exception("cEMI frame too short");
            }
            this.control1 = frame[offset];
            this.control2 = frame[offset + 1];
            this.sourceAddress = new EIBAddress(new byte[] { frame[offset + 2], frame[offset + 3] }, false);
            this.destinationAddress = new EIBAddress(new byte[] { frame[offset + 4], frame[offset + 5] }, (this.control2 & 0x80) != 0);
            int length = frame[offset + 6] + 1;
            if (frame.Length < offset + 7 + length)
            {
                throw new Exception("cEMI frame shorter than its length field");
            }
            this.apdu = new byte[length];
            Array.Copy(frame, offset + 7, this.apdu, 0, length);
        }

        /// <summary>
        /// Builds a frame from sourceAddress to destinationAddress carrying the APDU. A message
        /// code that is no L_Data code (the callers pass 0x10) gives the default of the carrier:
        /// L_Data.ind for this class and routing, L_Data.req for tunnelling.
        /// </summary>
        public CEMI_L_DATA(int messageCode, EIBAddress sourceAddress, EIBAddress destinationAddress, byte[] apdu)
        {
            if ((messageCode == L_DATA_REQ) || (messageCode == L_DATA_IND) || (messageCode == L_DATA_CON))
            {
                this.messageCode = messageCode;
            }
            else
            {
                this.messageCode = this.getDefaultMessageCode();
            }
            this.control1 = CONTROL1_DEFAULT;
            this.control2 = CONTROL2_HOPCOUNT | (destinationAddress.isGroup ? 0x80 : 0);
            // Without a configured sender the gateway puts in its own address (0.0.0).
            this.sourceAddress = (sourceAddress != null) ? sourceAddress : new EIBAddress(new byte[] { 0, 0 }, false);
            this.destinationAddress = destinationAddress;
            this.apdu = apdu;
        }

        protected virtual int getDefaultMessageCode()
        {
            return L_DATA_IND;
        }

        public byte[] getData()
        {
            return this.apdu;
        }

        public EIBAddress getSourceAddress()
        {
            return this.sourceAddress;
        }

        public EIBAddress getDestinationAddress()
        {
            return this.destinationAddress;
        }

        /// <summary>
        /// The bare cEMI frame.
        /// </summary>
        public virtual byte[] toByteArray()
        {
            return this.getCEMIBytes();
        }

        protected byte[] getCEMIBytes()
        {
            byte[] frame = new byte[9 + this.apdu.Length];
            byte[] source = this.sourceAddress.toByteArray();
            byte[] destination = this.destinationAddress.toByteArray();
            frame[0] = (byte)this.messageCode;
            frame[1] = 0;
            frame[2] = (byte)this.control1;
            frame[3] = (byte)this.control2;
            frame[4] = source[0];
            frame[5] = source[1];
            frame[6] = destination[0];
            frame[7] = destination[1];
            frame[8] = (byte)(this.apdu.Length - 1);
            Array.Copy(this.apdu, 0, frame, 9, this.apdu.Length);
            return frame;
        }
    }
}

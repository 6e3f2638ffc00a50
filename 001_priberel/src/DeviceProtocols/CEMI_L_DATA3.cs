namespace priberel.DeviceProtocols
{
    using System;
    using priberel.EIB;

    /// <summary>
    /// A cEMI L_Data frame sent as KNXnet/IP TUNNELLING_REQUEST (0x0420) on the tunnel of the
    /// given protocol: the connection header carries its channel ID and the next sequence
    /// counter, which is taken when the frame is built.
    /// </summary>
    public class CEMI_L_DATA3 : CEMI_L_DATA
    {
        private DeviceProtocolSiemensN148 protocol;

        public CEMI_L_DATA3(byte[] frame, DeviceProtocolSiemensN148 protocol)
            : base(frame)
        {
            this.protocol = protocol;
        }

        public CEMI_L_DATA3(int messageCode, EIBAddress sourceAddress, EIBAddress destinationAddress, byte[] apdu, DeviceProtocolSiemensN148 protocol)
            : base(messageCode, sourceAddress, destinationAddress, apdu)
        {
            this.protocol = protocol;
        }

        protected override int getDefaultMessageCode()
        {
            return L_DATA_REQ;
        }

        public override byte[] toByteArray()
        {
            byte[] cemi = this.getCEMIBytes();
            byte[] body = new byte[4 + cemi.Length];
            body[0] = 4;
            body[1] = this.protocol.ChannelID;
            body[2] = (byte)this.protocol.Sequence;
            body[3] = 0;
            Array.Copy(cemi, 0, body, 4, cemi.Length);
            return EIBnetIPPacket.BuildFrame(0x420, body);
        }
    }
}

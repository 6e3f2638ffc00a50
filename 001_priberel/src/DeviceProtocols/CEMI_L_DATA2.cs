namespace priberel.DeviceProtocols
{
    using priberel.EIB;

    /// <summary>
    /// A cEMI L_Data frame sent as KNXnet/IP ROUTING_INDICATION (0x0530), as IP routers take it
    /// on their multicast group.
    /// </summary>
    public class CEMI_L_DATA2 : CEMI_L_DATA
    {
        public const int SERVICE_TYPE = 0x530;

        public CEMI_L_DATA2(byte[] frame)
            : base(frame)
        {
        }

        public CEMI_L_DATA2(int messageCode, EIBAddress sourceAddress, EIBAddress destinationAddress, byte[] apdu)
            : base(messageCode, sourceAddress, destinationAddress, apdu)
        {
        }

        public override byte[] toByteArray()
        {
            return EIBnetIPPacket.BuildFrame(SERVICE_TYPE, this.getCEMIBytes());
        }
    }
}

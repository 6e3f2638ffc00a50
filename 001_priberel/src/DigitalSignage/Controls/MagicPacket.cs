using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

namespace priberel.DigitalSignage.Controls
{
    /// <summary>
    /// Wake-on-LAN packet for one MAC address: six 0xFF bytes followed by the MAC address sixteen
    /// times, sent as UDP broadcast to port 9.
    /// </summary>
    public class MagicPacket
    {
        private const int port = 9;
        private byte[] macAddress;

        /// <summary>
        /// The MAC address may be written with ":", "-", "." or no separators.
        /// </summary>
        public MagicPacket(string macAddress)
        {
            string hex = ("" + macAddress).Trim().Replace(":", "").Replace("-", "").Replace(".", "").Replace(" ", "");
            if (hex.Length != 12)
                throw new FormatException("Invalid MAC address: " + macAddress);

            this.macAddress = new byte[6];
            for (int i = 0; i < 6; i++)
                this.macAddress[i] = byte.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber);
        }

        public void WakeUp()
        {
            byte[] packet = new byte[6 + 16 * 6];
            for (int i = 0; i < 6; i++)
                packet[i] = 0xFF;
            for (int i = 0; i < 16; i++)
                Array.Copy(macAddress, 0, packet, 6 + i * 6, 6);

            using (UdpClient client = new UdpClient())
            {
                client.EnableBroadcast = true;
                client.Send(packet, packet.Length, new IPEndPoint(IPAddress.Broadcast, port));
            }
        }
    }
}

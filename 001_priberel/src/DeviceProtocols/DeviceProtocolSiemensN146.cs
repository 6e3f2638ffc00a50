/*
 * Exchanges EIB telegrams over UDP multicast and keeps the latest value seen for each group
 * address. Initialize opens two sockets on the multicast group and sets Connection.Connected to
 * true. It then calls Receive, which loops on the calling thread until Connected is false. Receive
 * passes each datagram to the controller's logger and to ProcessInput, which picks a translator
 * from the cEMI data length and updates or adds an entry in GroupAddresses. ProcessOutput sends
 * raw bytes and logs a text form built by DecodeEIBMessage.
 */
using System;
using System.Collections.Generic;

using System.Net.Sockets;
using System.Text;
using System.Net;
using priberel.Helper;
using System.Threading;
using priberel.EIB;

namespace priberel.DeviceProtocols
{
    class DeviceProtocolSiemensN146 : DeviceProtocol
    {
        /// <summary>
        /// The transmitter is connected to the group endpoint for sending, and the receiver is
        /// bound locally for listening; Shutdown sets both to null.
        /// </summary>
        private Socket transmitter, receiver;

        /// <summary>
        /// Entries are keyed by a "main/middle/sub" string and searched linearly. The list is only
        /// created in Initialize, so lookups before that fall into the catch and return null or "".
        /// </summary>
        public List<EIBGroupAddress> GroupAddresses;
        public EIBAddress SenderAddress;

        /// <summary>
        /// Does not return while Connection.Connected stays true, because Receive runs
        /// synchronously at its end.
        /// </summary>
        public override void Initialize()
        {
            GroupAddresses = new List<EIBGroupAddress>();
            
            transmitter = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            receiver = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                        
            // Connection.IP must parse as an address, or Parse throws. It is both the send
            // destination and the multicast group joined below.
            IPAddress ip = IPAddress.Parse(Connection.IP);
            IPEndPoint transmitter_ip = new IPEndPoint(ip, Connection.Port);
            IPEndPoint receiver_ip = new IPEndPoint(IPAddress.Any, Connection.Port);

            transmitter.Connect(transmitter_ip);
            transmitter.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(ip));
            // A time-to-live of 5 lets the datagrams cross up to five router hops.
            transmitter.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 5);

            // ReuseAddress must be set before Bind so that other sockets on this host can bind the
            // same port.
            receiver.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
            receiver.Bind(receiver_ip);
            // IPAddress.Any as the local interface lets the system choose which interface joins
            // the group.
            receiver.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(ip, IPAddress.Any));

            // Must be set before Receive is called, or its loop exits at once.
            Connection.Connected = true;

            Receive();
        }

        /// <summary>
        /// Sends the whole array and always returns null. Nothing is sent before Initialize or
        /// after Shutdown, because transmitter is null then.
        /// </summary>
        public override byte[] ProcessOutput(byte[] bytes_out)
        {
            if (transmitter != null)
            {
                transmitter.Send(bytes_out, bytes_out.Length, SocketFlags.None);

                try
                {
                    EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
                    // DecodeEIBMessage returns the raw input when parsing fails, so the
                    // description may be the telegram bytes read as text.
                    byte[] bytes_decoded = (byte[])this.DecodeEIBMessage(bytes_out);
                    string description = Encoding.Default.GetString(bytes_decoded);
                    EventLogger.Log("SENT_DECODED;" + Connection.Controller.Name + ";" + description.Replace("\r\n", ", "));

                    if (Connection.Controller.Logger != null)
                        Connection.Controller.Logger.BeginInvoke(Connection.Controller.Logger.SentDelegate, DecodeEIBMessage(bytes_out));
                }
                catch
                {
                    // Any failure in logging, including EventLogger, clears the controller's
                    // logger, so later sends and receives skip it.
                    Connection.Controller.Logger = null;
                }
            }
            return null;
        }

        /// <summary>
        /// All exceptions are swallowed, so a telegram that fails to parse is dropped without
        /// notice.
        /// </summary>
        public override void ProcessInput(byte[] bytes_out)
        {
            try
            {
                if (bytes_out != null && bytes_out.Length > 0)
                {
                    // Log incoming packets
                    EventLogger.Log("RECEIVED;" + Connection.Controller.Name, bytes_out);
                    byte[] bytes_decoded = (byte[])this.DecodeEIBMessage(bytes_out);
                    string description = Encoding.Default.GetString(bytes_decoded);
                    EventLogger.Log("RECEIVED_DECODED;" + Connection.Controller.Name + ";" + description.Replace("\r\n", ", "));

                    CEMI_L_DATA2 cemi = new CEMI_L_DATA2(bytes_out);
                    byte[] data = cemi.getData();
                    PointPDUXlator pointXlator = null;

                    int type = 0;
                    // The data length picks the translator and the stored Type, as in
                    // DecodeEIBMessage. 2 gives Boolean with type 2 (labelled "1 Bit"), 3 gives
                    // 8-bit unsigned with type 3, and 4 gives 2-byte float with type 4. 5 gives no
                    // translator, so the telegram is ignored. 6 gives 4-byte unsigned, and any
                    // other length gives ASCII string with type 5.
                    switch (data.Length)
                    {
                        case 2:
                            pointXlator = new PointPDUXlator_Boolean();
                            ((PointPDUXlator_Boolean)pointXlator).pointType_Minor = PointPDUXlator_Boolean.DPT_NONE;
                            type = 2;
                            break;
                        case 3:
                            pointXlator = new PointPDUXlator_8BitUnsigned();
                            ((PointPDUXlator_8BitUnsigned)pointXlator).pointType_Minor = PointPDUXlator_8BitUnsigned.DPT_NONE;
                            type = 3;
                            break;
                        case 4:
                            pointXlator = new PointPDUXlator_2ByteFloat();
                            ((PointPDUXlator_2ByteFloat)pointXlator).pointType_Minor = PointPDUXlator_2ByteFloat.DPT_NONE;
                            type = 4;
                            break;
                        case 5:
                            pointXlator = null;
                            break;
                        case 6:
                            pointXlator = new PointPDUXlator_4ByteUnsigned();
                            // type is not set in this case, so 4-byte values are stored with Type
                            // 0.
                            pointXlator.pointType_Minor = PointPDUXlator_4ByteUnsigned.DPT_VALUE_4_UCOUNT;
                            break;
                        default:
                            pointXlator = new PointPDUXlator_String();
                            ((PointPDUXlator_String)pointXlator).pointType_Minor = PointPDUXlator_String.DPT_String_ASCII;
                            type = 5;
                            break;
                    }

                    if (pointXlator != null)
                    {
                        pointXlator.setAPDUByteArray(data);

                        // A service type of 0, which DecodeEIBMessage labels Read, is skipped.
                        // Values above zero, such as 0x40 (Response) and 0x80 (Write), update the
                        // store.
                        if (pointXlator.getServiceType() > 0) // Only read and write packets
                        {
                            EIBAddress address = new EIBAddress(cemi.getDestinationAddress().toByteArray(), true);
                            // For example, main group 1, middle group 2 and subgroup 3 give the
                            // key "1/2/3".
                            string group_address = address.getMainGroup() + "/" + address.getMiddleGroup() + "/" + address.getSubGroup8();
                            EIBGroupAddress gadr = FindGroupAddress(group_address);
                            string value = pointXlator.getASDUasString();

                            if (gadr != null)
                            {                                
                                bool changed = false;
                                // Compares the value as a string with the stored one. Only a
                                // different string counts as a change.
                                if (!value.Equals(gadr.Value))
                                    changed = true;

                                gadr.Type = type;
                                gadr.Value = pointXlator.getASDUasString();
                                // The time is stored in DateTime ticks and is refreshed even when
                                // the value is unchanged.
                                gadr.LastWriteTime = DateTime.Now.Ticks;

                                // BeginInvoke runs the linked-object update on the screen's UI
                                // thread. This happens only when the value changed and at least
                                // one object is linked.
                                if (changed && (gadr.LinkedObjects.Count > 0))
                                    Program.CurrentScreen.BeginInvoke(gadr.UpdateLinkedObjectsDelegate);
                            }
                            else
                                GroupAddresses.Add(new EIBGroupAddress(type, group_address, value));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shutdown does not change Connection.Connected, which is the only condition that ends the
        /// Receive loop.
        /// </summary>
        public override void Shutdown()
        {
            if (transmitter != null)
            {
                transmitter.Close();
                transmitter = null;
            }
            if (receiver != null)
            {
                receiver.Close();
                receiver = null;
            }
        }

        /// <summary>
        /// Polls the socket: it drains every datagram already waiting, then sleeps. A new telegram
        /// can therefore wait up to about 100 ms before it is handled.
        /// </summary>
        private void Receive()
        {
            while (Connection.Connected)
            {
                try
                {
                    while (receiver.Available > 0)
                    {
                        byte[] bytes = new byte[1024];
                        int number = receiver.Receive(bytes);
                        byte[] new_bytes = new byte[number];

                        // Trimming to the received count matters because ProcessInput and
                        // DecodeEIBMessage choose a translator from the data length.
                        Array.Copy(bytes, new_bytes, number);
                        bytes = null;

                        try
                        {
                            if (Connection.Controller.Logger != null)
                                Connection.Controller.Logger.BeginInvoke(Connection.Controller.Logger.ReceivedDelegate, DecodeEIBMessage(new_bytes));
                        }
                        catch
                        {
                            Connection.Controller.Logger = null;
                        }

                        ProcessInput(new_bytes);
                        new_bytes = null;
                    }
                    Thread.Sleep(100);
                }
                catch (SocketException ex)
                {
                    // A SocketException leaves the loop and propagates out of Receive and
                    // Initialize. Any other exception is ignored and polling continues.
                    throw ex;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Always returns a byte[], which callers cast: either a multi-line description encoded
        /// with Encoding.Default, or the input bytes unchanged when parsing fails or the data
        /// length is 5.
        /// </summary>
        private object DecodeEIBMessage(byte[] bytes)
        {
            try
            {
                string typeDescription = string.Empty;

                CEMI_L_DATA2 cemi = new CEMI_L_DATA2(bytes);
                byte[] data = cemi.getData();
                PointPDUXlator pointXlator = null;

                // Uses the same length-to-translator mapping as ProcessInput. The labels here
                // describe what each length is shown as.
                switch (data.Length)
                {
                    case 2:
                        typeDescription = "1 Bit";
                        pointXlator = new PointPDUXlator_Boolean();
                        ((PointPDUXlator_Boolean)pointXlator).pointType_Minor = PointPDUXlator_Boolean.DPT_NONE;
                        break;
                    case 3:
                        typeDescription = "1 Byte";
                        pointXlator = new PointPDUXlator_8BitUnsigned();
                        ((PointPDUXlator_8BitUnsigned)pointXlator).pointType_Minor = PointPDUXlator_8BitUnsigned.DPT_NONE;
                        break;
                    case 4:
                        typeDescription = "2 Byte";
                        pointXlator = new PointPDUXlator_2ByteFloat();
                        ((PointPDUXlator_2ByteFloat)pointXlator).pointType_Minor = PointPDUXlator_2ByteFloat.DPT_NONE;
                        break;
                    case 5:
                        pointXlator = null;
                        break;
                    case 6:
                        typeDescription = "3 Bit";
                        pointXlator = new PointPDUXlator_4ByteUnsigned();
                        pointXlator.pointType_Minor = PointPDUXlator_4ByteUnsigned.DPT_VALUE_4_UCOUNT;
                        break;
                    default:
                        typeDescription = "String";
                        pointXlator = new PointPDUXlator_String();
                        ((PointPDUXlator_String)pointXlator).pointType_Minor = PointPDUXlator_String.DPT_String_ASCII;
                        break;
                }

                if (pointXlator != null)
                {
                    pointXlator.setAPDUByteArray(data);

                    int serviceType = pointXlator.getServiceType();
                    string packetType = "Unknown";
                    // Service type values other than 0x00, 0x40 and 0x80 are reported as
                    // "Unknown".
                    switch (serviceType)
                    {
                        case 0x00:
                            packetType = "Read";
                            break;
                        case 0x40:
                            packetType = "Response";
                            break;
                        case 0x80:
                            packetType = "Write";
                            break;
                    }

                    // Each field ends with "\r\n", which the EventLogger callers turn into ", " to
                    // keep one record per log line.
                    string txt = "From Address: " + cemi.getSourceAddress().toString() + "\r\n";
                    txt += "To Address: " + cemi.getDestinationAddress().toString() + "\r\n";

                    string name = cemi.getDestinationAddress().toString();
                    if (name != null)
                        txt += "To Name: " + name.ToString() + "\r\n";

                    txt += "Service Type: " + packetType + "\r\n";
                    if (typeDescription != string.Empty)
                        txt += "Data: " + pointXlator.getASDUasString() + " (" + typeDescription + ")" + "\r\n\r\n";
                    else
                        txt += "Data: " + pointXlator.getASDUasString() + "\r\n\r\n";

                    // Encoding.Default is the same encoding the callers use to turn these bytes
                    // back into text.
                    return System.Text.Encoding.Default.GetBytes(txt);
                }
            }
            catch
            {
            }
            return bytes;
        }

        /// <summary>
        /// Returns the first entry whose Address string matches exactly, or null if none matches.
        /// </summary>
        internal EIBGroupAddress FindGroupAddress(string group_address)
        {
            try
            {
                for (int i = 0; i < GroupAddresses.Count; i++)
                {
                    if (GroupAddresses[i].Address.Equals(group_address))
                        return GroupAddresses[i];
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns "" when the address is not found, so a missing address cannot be told apart from
        /// an empty value.
        /// </summary>
        internal string GetGroupAddressValue(string group_address)
        {
            try
            {
                for (int i = 0; i < GroupAddresses.Count; i++)
                {
                    if (GroupAddresses[i].Address.Equals(group_address))
                        return GroupAddresses[i].Value;
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// Returns true only when both arrays are non-null, have the same length and match byte for
        /// byte. Two null arrays give false.
        /// </summary>
        private bool CompareByteArrays(byte[] bytes1, byte[] bytes2)
        {
            if ((bytes1 != null) && (bytes2 != null) && (bytes1.Length == bytes2.Length))
            {
                for (int i = 0; i < bytes1.Length; i++)
                {
                    if (bytes1[i] != bytes2[i])
                        return false;
                }
                return true;
            }
            return false;
        }
    }
}

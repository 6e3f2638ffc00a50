/*
 * Runs a KNXnet/IP (EIBnet/IP) tunnelling session with a gateway. Initialize sends a connect
 * request. ProcessInput reacts to each frame: a connect response stores ChannelID and starts a
 * keep-alive thread, a disconnect request is answered and reported as an error, a tunnelling ack
 * cancels the acknowledgement timer, and a tunnelling request is acknowledged and decoded into the
 * GroupAddresses cache. ProcessOutput sends a frame and arms a 2-second timer that reports a
 * connection error unless an ack arrives. Initialize must run before ProcessInput, because
 * GroupAddresses is created there.
 */
namespace priberel.DeviceProtocols
{
    using priberel.EIB;
    using priberel.Helper;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Threading;

    public class DeviceProtocolSiemensN148 : DeviceProtocol
    {
        /// <summary>
        /// Supplies the connection type code and options for the connect request, so the gateway
        /// opens a tunnelling channel.
        /// </summary>
        private CEMIConnectionTypeInfoContainer connection = new TunnellingConnectionType();
        /// <summary>
        /// Backing counter for Sequence. Shutdown resets it to 0.
        /// </summary>
        private int innerSequence;
        public List<EIBGroupAddress> GroupAddresses;
        /// <summary>
        /// Assigned by the gateway in the connect response. Later disconnect, ack and
        /// connection-state frames carry it.
        /// </summary>
        public byte ChannelID;
        public EIBAddress SenderAddress;
        private Thread threadAliveSend;
        /// <summary>
        /// Non-null only between a send and either the tunnelling ack or the 2-second timeout.
        /// </summary>
        private Timer waitForAck;

        /// <summary>
        /// Returns false if either array is null. Returns true only when both arrays have the same
        /// length and equal bytes at each index.
        /// </summary>
        private bool CompareByteArrays(byte[] bytes1, byte[] bytes2)
        {
            if ((bytes1 != null) && (bytes2 != null))
            {
                if (bytes1.Length != bytes2.Length)
                {
                    return false;
                }
                for (int i = 0; i < bytes1.Length; i++)
                {
                    if (bytes1[i] != bytes2[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        private void CreateAliveThread()
        {
            // The keep-alive loop lives on its own thread so that its 60-second sleeps never block
            // frame processing.
            this.threadAliveSend = new Thread(new ThreadStart(this.SendAliveMessage));
            this.threadAliveSend.Priority = ThreadPriority.Highest;
            this.threadAliveSend.Start();
        }

        /// <summary>
        /// Returns a human-readable description, as bytes in Encoding.Default, of the telegram's
        /// addresses, service and value. It returns the input bytes unchanged if parsing throws or
        /// the data length has no translator.
        /// </summary>
        private object DecodeEIBMessage(byte[] bytes)
        {
            try
            {
                string str = string.Empty;
                CEMI_L_DATA3 cemi_l_data = new CEMI_L_DATA3(bytes, this);
                byte[] data = cemi_l_data.getData();
                PointPDUXlator xlator = null;
                // The APDU length chooses the translator. Length 2 carries a small value inside
                // the service byte, while lengths 3 and 4 add one or two data bytes.
                switch (data.Length)
                {
                    case 2:
                        str = "1 Bit";
                        xlator = new PointPDUXlator_Boolean();
                        ((PointPDUXlator_Boolean)xlator).pointType_Minor = PointPDUXlator_Boolean.DPT_NONE;
                        break;

                    case 3:
                        str = "1 Byte";
                        xlator = new PointPDUXlator_8BitUnsigned();
                        ((PointPDUXlator_8BitUnsigned)xlator).pointType_Minor = PointPDUXlator_8BitUnsigned.DPT_NONE;
                        break;

                    case 4:
                        str = "2 Byte";
                        xlator = new PointPDUXlator_2ByteFloat();
                        ((PointPDUXlator_2ByteFloat)xlator).pointType_Minor = PointPDUXlator_2ByteFloat.DPT_NONE;
                        break;

                    // A 5-byte APDU leaves the translator null, so the raw bytes are returned at
                    // the end.
                    case 5:
                        xlator = null;
                        break;

                    case 6:
                        str = "3 Bit";
                        xlator = new PointPDUXlator_4ByteUnsigned();
                        xlator.pointType_Minor = PointPDUXlator_4ByteUnsigned.DPT_VALUE_4_UCOUNT;
                        break;

                    default:
                        str = "String";
                        xlator = new PointPDUXlator_String();
                        ((PointPDUXlator_String)xlator).pointType_Minor = PointPDUXlator_String.DPT_String_ASCII;
                        break;
                }
                if (xlator != null)
                {
                    xlator.setAPDUByteArray(data);
                    string str2 = "From Address: " + cemi_l_data.getSourceAddress().toString() + "\r\n",
                                  address = "To Address: " + cemi_l_data.getDestinationAddress().toString() + "\r\n";
                    string telegram_info = cemi_l_data.getDestinationAddress().toString();
                    if (telegram_info != null)
                    {
                        str2 = str2 + address + "To Name: " + telegram_info + "\r\n";
                    }
                    else
                    {
                        str2 = str2 + address;
                    }
                    string str4 = "Unknown";
                    // The service bits map to the KNX group services: 0x00 read, 0x40 response,
                    // 0x80 write.
                    switch (xlator.getServiceType())
                    {
                        case 0:
                            str4 = "Read";
                            break;

                        case 0x40:
                            str4 = "Response";
                            break;

                        case 0x80:
                            str4 = "Write";
                            break;
                    }
                    str2 = str2 + "Service Type: " + str4 + "\r\n";
                    if (str != string.Empty)
                    {
                        return Encoding.Default.GetBytes(str2 + "Data: " + xlator.getASDUasString() + " (" + str + ")\r\n\r\n");
                    }
                    return Encoding.Default.GetBytes(str2 + "Data: " + xlator.getASDUasString() + "\r\n\r\n");
                }
            }
            catch (Exception)
            {
            }
            // Reached on any parse exception, or when no translator was chosen.
            return bytes;
        }

        /// <summary>
        /// Linear search on the "main/middle/sub" string. If the list is null, the exception is
        /// absorbed and null is returned.
        /// </summary>
        internal EIBGroupAddress FindGroupAddress(string group_address)
        {
            try
            {
                for (int i = 0; i < this.GroupAddresses.Count; i++)
                {
                    if (this.GroupAddresses[i].Address.Equals(group_address))
                    {
                        return this.GroupAddresses[i];
                    }
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns "" when the address is not cached or the list is null.
        /// </summary>
        internal string GetGroupAddressValue(string group_address)
        {
            try
            {
                for (int i = 0; i < this.GroupAddresses.Count; i++)
                {
                    if (this.GroupAddresses[i].Address.Equals(group_address))
                    {
                        return this.GroupAddresses[i].Value;
                    }
                }
            }
            catch (Exception)
            {
            }
            return "";
        }

        /// <summary>
        /// Clears the group address cache before connecting. The channel exists only once the
        /// connect response (0x206) is handled in ProcessInput.
        /// </summary>
        public override void Initialize()
        {
            this.GroupAddresses = new List<EIBGroupAddress>();
            ConnectRequest request = new ConnectRequest(this.connection.getConnectionTypeCode(), this.connection.getConnectionOptions(), base.Connection.LocalEnd);
            base.Connection.Send(request.toByteArray(), false);
        }

        /// <summary>
        /// Every non-empty frame is logged raw and decoded, then dispatched on its KNXnet/IP
        /// service type.
        /// </summary>
        public override void ProcessInput(byte[] bytes_out)
        {
            if ((bytes_out != null) && (bytes_out.Length != 0))
            {
                EventLogger.Log("RECEIVED;" + base.Connection.Controller.Name, bytes_out);
                byte[] array = (byte[])this.DecodeEIBMessage(bytes_out);
                string str = Encoding.Default.GetString(array);
                EventLogger.Log("RECEIVED_DECODED;" + base.Connection.Controller.Name + ";" + str.Replace("\r\n", ", "));
                EIBnetIPPacket packet = new EIBnetIPPacket(bytes_out, bytes_out.Length);
                // A CONNECT_RESPONSE marks the connection as up and starts the 60-second
                // keep-alive.
                if (packet.getServiceType() == 0x206)
                {
                    ConnectResponse response = new ConnectResponse(packet.getBody());
                    this.ChannelID = (byte)response.getChannelID();
                    base.Connection.Connected = true;
                    this.CreateAliveThread();
                }
                else if (packet.getServiceType() == 0x209)
                {
                    // For a DISCONNECT_REQUEST from the gateway, a disconnect response is sent
                    // first, then the connection is reported as failed.
                    DisconnectResponse response2 = new DisconnectResponse((short)this.ChannelID, 0);
                    base.Connection.Send(response2.toByteArray(), false);
                    base.Connection.Error();
                }
                else if (packet.getServiceType() == 0x421)
                {
                    // A TUNNELLING_ACK for the last sent frame stops the 2-second timeout.
                    this.DisposeWaitForTimer();
                }
                else if (packet.getServiceType() == 0x420)
                {
                    // Each TUNNELLING_REQUEST is acknowledged with the sequence counter it
                    // carried. That counter is byte 8, after the 6-byte header plus the length and
                    // channel bytes.
                    CEMI_Connection_Ack ack = new CEMI_Connection_Ack(0x421, this.ChannelID, bytes_out[8], 0);
                    base.Connection.Send(ack.toByteArray(), false);
                    CEMI_L_DATA3 cemi_l_data = new CEMI_L_DATA3(bytes_out, this);
                    byte[] data = cemi_l_data.getData();
                    PointPDUXlator xlator = null;
                    int log_type = 0;
                    // Same length mapping as DecodeEIBMessage. Here log_type records the kind in
                    // the cache, and it stays 0 for 6-byte data.
                    switch (data.Length)
                    {
                        case 2:
                            xlator = new PointPDUXlator_Boolean();
                            ((PointPDUXlator_Boolean)xlator).pointType_Minor = PointPDUXlator_Boolean.DPT_NONE;
                            log_type = 2;
                            break;

                        case 3:
                            xlator = new PointPDUXlator_8BitUnsigned();
                            ((PointPDUXlator_8BitUnsigned)xlator).pointType_Minor = PointPDUXlator_8BitUnsigned.DPT_NONE;
                            log_type = 3;
                            break;

                        case 4:
                            xlator = new PointPDUXlator_2ByteFloat();
                            ((PointPDUXlator_2ByteFloat)xlator).pointType_Minor = PointPDUXlator_2ByteFloat.DPT_NONE;
                            log_type = 4;
                            break;

                        case 6:
                            xlator = new PointPDUXlator_4ByteUnsigned();
                            xlator.pointType_Minor = PointPDUXlator_4ByteUnsigned.DPT_VALUE_4_UCOUNT;
                            break;

                        default:
                            xlator = new PointPDUXlator_String();
                            ((PointPDUXlator_String)xlator).pointType_Minor = PointPDUXlator_String.DPT_String_ASCII;
                            log_type = 5;
                            break;
                    }
                    if (xlator != null)
                    {
                        xlator.setAPDUByteArray(data);
                    }
                    // Only responses (0x40) and writes (0x80) update the cache. Read requests
                    // carry no value.
                    if (xlator.getServiceType() > 0)
                    {
                        EIBAddress destinationAddress = new EIBAddress(cemi_l_data.getDestinationAddress().toByteArray(), true);
                        // Formats the destination as a three-level group address, for example main
                        // 1, middle 2, sub 3 gives "1/2/3".
                        string telegram_ga = destinationAddress.getMainGroup() + "/" + destinationAddress.getMiddleGroup() + "/" + destinationAddress.getSubGroup8();
                        EIBGroupAddress address2 = this.FindGroupAddress(telegram_ga);
                        string telegram_value = xlator.getASDUasString();
                        if (address2 != null)
                        {
                            bool flag = false;
                            if (!telegram_value.Equals(address2.Value))
                            {
                                flag = true;
                            }
                            address2.Type = log_type;
                            address2.Value = xlator.getASDUasString();
                            address2.LastWriteTime = DateTime.Now.Ticks;
                            // Linked screen objects are refreshed only when the value changed.
                            // BeginInvoke queues the update on the screen's UI thread instead of
                            // running it on this receive path.
                            if (flag && (address2.LinkedObjects.Count > 0))
                            {
                                Program.CurrentScreen.BeginInvoke(address2.UpdateLinkedObjectsDelegate);
                            }
                        }
                        else
                        {
                            // The first telegram for an unknown address adds it to the cache with
                            // its type and value.
                            this.GroupAddresses.Add(new EIBGroupAddress(log_type, telegram_ga, telegram_value));
                        }
                        try
                        {
                            if (base.Connection.Controller.Logger != null)
                            {
                                base.Connection.Controller.Logger.BeginInvoke(base.Connection.Controller.Logger.ReceivedDelegate, new object[] { this.DecodeEIBMessage(bytes_out) });
                            }
                        }
                        catch
                        {
                            // If the logger call throws, the logger is dropped so later telegrams
                            // skip it.
                            base.Connection.Controller.Logger = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The first connection-state request goes out 60 seconds after connecting. The loop
        /// notices Connected turning false only after its current sleep ends.
        /// </summary>
        private void SendAliveMessage()
        {
            ConnectionStateRequest request = new ConnectionStateRequest(this.ChannelID, base.Connection.LocalEnd);
            while (base.Connection.Connected)
            {
                Thread.Sleep(60000);
                base.Connection.Send(request.toByteArray(), false);
            }
        }

        /// <summary>
        /// Returns its input unchanged. Send and logging exceptions are absorbed, so a failed send
        /// is reported only through the ack timeout or the connection itself.
        /// </summary>
        public override byte[] ProcessOutput(byte[] bytes_out)
        {
            try
            {
                base.Connection.Send(bytes_out, false);
                this.StartWaitForTimer();
                try
                {
                    EventLogger.Log("SENT;" + base.Connection.Controller.Name, bytes_out);
                    byte[] array = (byte[])this.DecodeEIBMessage(bytes_out);
                    string str = Encoding.Default.GetString(array);
                    EventLogger.Log("SENT_DECODED;" + base.Connection.Controller.Name + ";" + str.Replace("\r\n", ", "));
                    if (base.Connection.Controller.Logger != null)
                    {
                        base.Connection.Controller.Logger.BeginInvoke(base.Connection.Controller.Logger.SentDelegate, new object[] { this.DecodeEIBMessage(bytes_out) });
                    }
                }
                catch
                {
                    base.Connection.Controller.Logger = null;
                }
            }
            catch
            {
            }
            return bytes_out;
        }

        public override void Shutdown()
        {
            // The disconnect is sent only while connected. The sequence is reset so a new session
            // numbers from 0, and the keep-alive thread is aborted rather than left to finish its
            // sleep.
            DisconnectRequest request = new DisconnectRequest((short)this.ChannelID, base.Connection.LocalEnd);
            if (base.Connection.Connected)
            {
                base.Connection.Send(request.toByteArray(), false);
            }
            this.innerSequence = 0;
            if (this.threadAliveSend != null)
            {
                this.threadAliveSend.Abort();
            }
        }

        private void StartWaitForTimer()
        {
            if (this.waitForAck == null)
            {
                // One-shot timer: due in 2000 ms with period -1. It is created only when none is
                // pending, so back-to-back sends keep the first deadline.
                this.waitForAck = new Timer(new TimerCallback(this.WaitForAckMethod), null, 0x7d0, -1);
            }
        }

        private void DisposeWaitForTimer()
        {
            try
            {
                // If no timer is pending, the exception from disposing null is absorbed, so a
                // stray ack is harmless.
                this.waitForAck.Dispose();
                this.waitForAck = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread 2 seconds after a send with no ack. It clears the timer
        /// before reporting the error.
        /// </summary>
        private void WaitForAckMethod(object o)
        {
            this.DisposeWaitForTimer();
            base.Connection.Error();
        }

        /// <summary>
        /// Each read returns the next counter under a lock, from 0 to 255 and then back to 0. For
        /// example, an innerSequence of 255 becomes 256 and returns 255. The next read exceeds 256,
        /// resets to 1 and returns 0.
        /// </summary>
        public int Sequence
        {
            get
            {
                lock (this)
                {
                    this.innerSequence++;
                    if (this.innerSequence > 0x100)
                    {
                        this.innerSequence = 1;
                    }
                    return (this.innerSequence - 1);
                }
            }
        }
    }
}

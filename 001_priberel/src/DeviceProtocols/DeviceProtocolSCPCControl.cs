/*
 * Frames outgoing data as START, length, escaped payload and STOP, and parses incoming data along
 * one of three paths. A message whose flag is 77 carries a remote index and a file name. A short
 * complete frame is handled as an alive message, and anything else goes through a byte-by-byte
 * state machine. The parser state lives in fields, so a frame split across calls carries on at the
 * next ProcessInput. Initialize starts two background threads: one sends MESSAGE_ALIVE every 250
 * ms, and the other sets Connection.Connected from how recently lastAliveTimestamp was refreshed.
 */
using System;
using System.Threading;
using System.Text;
using priberel.Helper;
using SharedLibrary.Helper;
using SharedLibrary.Code;

namespace priberel.DeviceProtocols
{
    public class DeviceProtocolSCPCControl : DeviceProtocol
    {
        public const int MAX_MESSAGE_BYTES = 100;
        /// <summary>
        /// Framing bytes. Any payload byte equal to one of them is sent as SPECIAL_BYTE followed by
        /// the byte XOR 0x80, so 255 travels as 253, 127.
        /// </summary>
        public const byte START_BYTE = 255;
        public const byte STOP_BYTE = 254;
        public const byte SPECIAL_BYTE = 253;

        /// <summary>
        /// Time in ticks of the last sign of life from the remote. It is written by the parser and
        /// read by the check thread.
        /// </summary>
        long lastAliveTimestamp;

        /// <summary>
        /// Working state for WriteMessage and the parser. The msg_* fields and body_bytes persist
        /// between calls, and the state machine relies on that to finish frames that arrive in
        /// pieces.
        /// </summary>
        byte write_byte;
        long bytes;
        byte[] send_data;
        long i;
        long send_bytes;
        long message_bytes;
        short msg_flag;
        int msg_length;
        byte[] msg_body;
        byte msg_remote_index;
        byte msg_text_flag;
        int body_bytes;
        bool msg_ok;
        string msg_filename;
        PCControlReadMode msg_read_mode;

        byte[] MESSAGE_ALIVE = { 0x28, 0x00 };
        Thread threadAliveSend;
        Thread threadAliveCheck;

        /// <summary>
        /// Both threads are background threads, so they do not keep the process alive. Connected is
        /// not set here, and the check thread decides it within 250 ms.
        /// </summary>
        public override void Initialize()
        {
            threadAliveSend = new Thread(SendAliveMessage);
            threadAliveSend.Priority = ThreadPriority.BelowNormal;
            threadAliveSend.IsBackground = true;
            threadAliveSend.Start();

            threadAliveCheck = new Thread(CheckForAliveMessage);
            threadAliveCheck.Priority = ThreadPriority.BelowNormal;
            threadAliveCheck.IsBackground = true;
            threadAliveCheck.Start();
        }

        public override void ProcessInput(byte[] bytes_in)
        {
            EventLogger.Log("RECEIVED;" + Connection.Controller.Name, bytes_in);

            // SCPCControl 2.1.19 and higher: Messages with remote index itself >>06<<
            // Beware of the backslash that defines EOL. Remotes that do not run the lates SCPCControl version do not support 06 as input
            if (bytes_in.Length > 10 && BitConverter.ToInt16(bytes_in, 2) == 77)
            {
                // Pushes the alive time two seconds into the future, so the connection stays up a
                // little longer after such a message.
                lastAliveTimestamp = DateTime.Now.Ticks + (TimeSpan.TicksPerSecond * 2);

                int declared_length = bytes_in[1];
                // A declared length below 4 would give a negative name length, and one past the
                // input would read beyond it. Both are dropped.
                if (declared_length < 4 || declared_length + 3 > bytes_in.Length) return;

                msg_length = declared_length;
                msg_flag = BitConverter.ToInt16(bytes_in, 2);
                msg_remote_index = bytes_in[4];
                msg_text_flag = bytes_in[5];
                // Max. remote index is 18 (not for communication, but for role). File names length is simply the message length - 4 bytes due to MSG_NEW_IN
                msg_filename = (Encoding.ASCII.GetString(bytes_in, 6, msg_length - 4));
                // Example: with 20 input bytes and a declared length of 8, the name is bytes 6-9,
                // and the body is 20 - 4 - 7 = 9 bytes copied from offset 10, which leaves out the
                // last byte.
                msg_body = new byte[bytes_in.Length - msg_filename.Length - 7];

                // Messages with remote index 0 are read but not finalized. FinalizeInputProcessing
                // acts only on flag 40, so for other flags the timestamp set above is the only
                // effect.
                if (msg_remote_index != 0)
                {
                    if (msg_body.Length > 0) Array.Copy(bytes_in, 6 + msg_filename.Length, msg_body, 0, msg_body.Length);
                    msg_ok = true;
                    FinalizeInputProcessing();
                }
            }
            else
            {
                // Alive
                if (bytes_in.Length > 0 && bytes_in.Length < 10 && bytes_in[0] == START_BYTE && bytes_in[bytes_in.Length - 1] == STOP_BYTE)
                {
                    // The declared length must fit within the frame minus 2. The body is copied
                    // from offset 2, so it starts with the two flag bytes. WriteMessage turns
                    // MESSAGE_ALIVE into 255, 2, 0x28, 0, 254, whose flag reads as 40 on a
                    // little-endian machine.
                    if (bytes_in.Length >= 4 && bytes_in[1] <= bytes_in.Length - 2)
                    {
                        msg_length = bytes_in[1];
                        msg_flag = BitConverter.ToInt16(bytes_in, 2);
                        msg_body = new byte[msg_length];
                        msg_ok = true;

                        if (msg_body.Length > 0)
                        {
                            Array.Copy(bytes_in, 2, msg_body, 0, msg_body.Length);
                        }
                        FinalizeInputProcessing();
                    }
                }
                // Other commands
                else
                {
                    // Walks each byte, driven by msg_read_mode. START opens a frame, then come the
                    // length, the flag and the body, and STOP closes it.
                    for (var i = 0; i < bytes_in.Length; i++)
                    {
                        byte bRead = bytes_in[i];

                        switch (bRead)
                        {
                            case STOP_BYTE:
                                {
                                    msg_read_mode = PCControlReadMode.Normal;

                                    // The frame is accepted only if nothing marked it bad and the
                                    // number of body bytes received equals the declared length.
                                    // Otherwise it is dropped silently.
                                    if (msg_ok == true && msg_length == body_bytes)
                                    {
                                        FinalizeInputProcessing();
                                    }
                                }
                                break;
                            case START_BYTE:
                                {
                                    msg_read_mode = PCControlReadMode.MsgOpenExpectLength;
                                    msg_ok = true;
                                }
                                break;

                            default:
                                {
                                    // The escaped byte is restored in place, which changes the
                                    // caller's array. An escape byte at the very end of the buffer
                                    // abandons the current frame.
                                    if (bytes_in[i] == SPECIAL_BYTE)
                                    {
                                        if (i + 1 >= bytes_in.Length)
                                        {
                                            msg_ok = false;
                                            msg_read_mode = PCControlReadMode.Normal;
                                            break;
                                        }
                                        i++;
                                        bytes_in[i] = (byte)(bytes_in[i] ^ 0x80);
                                    }

                                    switch (msg_read_mode)
                                    {
                                        case PCControlReadMode.MsgOpenExpectLength:
                                            {
                                                msg_length = bytes_in[i];
                                                msg_body = new byte[msg_length];
                                                body_bytes = 0;
                                                msg_read_mode = PCControlReadMode.MsgOpenExpectFlag;
                                            }
                                            break;
                                        // Both flag bytes must be in this buffer and the declared
                                        // length must be at least 2. The flag bytes are also
                                        // stored as the first two body bytes and count toward
                                        // msg_length.
                                        case PCControlReadMode.MsgOpenExpectFlag:
                                            {
                                                if (i + 1 >= bytes_in.Length || msg_length < 2)
                                                {
                                                    msg_ok = false;
                                                    msg_read_mode = PCControlReadMode.Normal;
                                                    break;
                                                }

                                                msg_flag = BitConverter.ToInt16(bytes_in, i);

                                                msg_body[body_bytes++] = bytes_in[i++];
                                                msg_body[body_bytes++] = bytes_in[i];

                                                msg_read_mode = PCControlReadMode.MsgOpenExpectBody;
                                            }
                                            break;
                                        case PCControlReadMode.MsgOpenExpectBody:
                                            {
                                                // Bytes beyond the declared length mark the frame
                                                // bad, so a later STOP does not finalize it.
                                                if (body_bytes < msg_length) msg_body[body_bytes++] = bytes_in[i];
                                                else
                                                {
                                                    msg_ok = false;
                                                    msg_read_mode = PCControlReadMode.Normal;
                                                }
                                            }
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        public override byte[] ProcessOutput(byte[] bytes_out)
        {
            EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
            return WriteMessage(bytes_out);
        }

        public override void Shutdown()
        {
            threadAliveCheck.Abort();
            threadAliveSend.Abort();
        }

        /// <summary>
        /// Only flag 40 (alive) has an effect here, and it refreshes lastAliveTimestamp to now.
        /// </summary>
        void FinalizeInputProcessing()
        {
            if (msg_ok == true)
            {
                switch (msg_flag)
                {
                    case 40: // Alive
                        lastAliveTimestamp = DateTime.Now.Ticks;
                        break;
                }
            }
        }

        /// <summary>
        /// Example: data { 0xFF, 0x01 } becomes 255, 2, 253, 0x7F, 0x01, 254. That is 6 of the 7
        /// bytes allocated, and only the used bytes are copied into the returned array.
        /// </summary>
        byte[] WriteMessage(byte[] data)
        {
            bytes = data.Length;
            // Buffer sized for the worst case: START, length, every data byte escaped, and the
            // trailing STOP byte.
            send_data = new byte[3 + 2 * bytes];
            i = 0;
            send_bytes = 0;
            message_bytes = 0;


            send_data[send_bytes++] = START_BYTE; //MSG_START
            send_data[send_bytes++] = (byte)bytes;  // MSG_LENGTH

            for (i = 0; i < bytes; i++)
            {
                write_byte = data[message_bytes++];

                switch (write_byte)
                {
                    case START_BYTE:
                    case STOP_BYTE:
                    case SPECIAL_BYTE:
                        {
                            // Escape
                            send_data[send_bytes++] = SPECIAL_BYTE;
                            send_data[send_bytes++] = (byte)(write_byte ^ 0x80);
                        }
                        break;
                    default:
                        send_data[send_bytes++] = write_byte;
                        break;
                }
            }

            send_data[send_bytes++] = STOP_BYTE; // MSG_POST

            byte[] returnValue = new byte[send_bytes];
            Array.Copy(send_data, returnValue, returnValue.Length);

            return returnValue;
        }

        /// <summary>
        /// Sends the alive message every 250 ms until Shutdown aborts the thread.
        /// </summary>
        void SendAliveMessage()
        {
            while (true)
            {
                Connection.Send(MESSAGE_ALIVE, true);
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// The connection counts as up while the last alive time is no older than SCSecond.Second
        /// ticks. Because the flag-77 path sets the time two seconds ahead, those messages keep it
        /// up longer.
        /// </summary>
        void CheckForAliveMessage()
        {
            while (true)
            {
                if (lastAliveTimestamp >= (DateTime.Now.Ticks-(SCSecond.Second)))
                {
                    Connection.Connected = true;
                }
                else
                {
                    Connection.Connected = false;
                }

                Thread.Sleep(250);
            }
        }
    }
}

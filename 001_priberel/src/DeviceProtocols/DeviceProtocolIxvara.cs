/*
 * Implements a framed byte protocol for a device connection. Outgoing payloads are wrapped in
 * start and stop bytes with escaping. Incoming data is split into messages and dispatched by a
 * two-byte flag. ProcessInput accepts three input shapes: header-length frames (buffered across
 * calls in tmp_buffer), short unescaped frames, and an escaped byte stream decoded by a state
 * machine whose state lives in fields between calls; each complete message is handed to
 * FinalizeInputProcessing. For UDP connections, Initialize starts one loop that sends an alive
 * message every 250 ms and another that sets Connection.Connected from the time of the last alive
 * received. File transfers run on side threads over a separate TCP socket: the sender listens on a
 * port it announces in a 0x82 message, and the receiver connects and writes through a .tmp file.
 */
using System;

using System.Threading;
using System.Net.Sockets;
using System.Net;
using priberel.Helper;
using System.Text;
using System.IO;
using System.Data;
using SharedLibrary.Helper;

namespace priberel.DeviceProtocols
{
    public class DeviceProtocolIxvara : DeviceProtocol
    {
        /// <summary>
        /// Loops started by Initialize for UDP connections only, so both stay null on other
        /// connection types; Shutdown aborts them inside try blocks for that reason.
        /// </summary>
        private Thread ThreadAliveSend, ThreadAliveCheck;
        /// <summary>
        /// Payload for flag 0x28, the alive message. It has no framing of its own; ProcessOutput
        /// adds the framing.
        /// </summary>
        private byte[] MESSAGE_ALIVE = { 0x28, 0x00 };

        /// <summary>
        /// Set by a 0x84 message: "IDLE" when the peer reports zero files to transfer, "BUSY"
        /// otherwise, and empty until the first such message.
        /// </summary>
        public string Status = "";

        public const int MAX_MESSAGE_BYTES = 100;
        public const byte START_BYTE = 0xFF;
        public const byte STOP_BYTE = 0xFE;
        public const byte SPECIAL_BYTE = 0xFD;

        /// <summary>
        /// DateTime ticks of the last alive seen. CheckForAliveMessage compares it with the current
        /// time, and the header-frame branch of ProcessInput sets it ahead of now.
        /// </summary>
        private long LastAliveTimestamp = 0;

        /// <summary>
        /// Clears any previous transfer first. The alive loops start only when Connection's runtime
        /// type is exactly IxvaraUDPClient; a subclass would not match GetType() == typeof(...).
        /// </summary>
        public override void Initialize()
        {
            ResetFileTransfer();

            if (Connection.GetType() == typeof(Helper.IxvaraUDPClient))
            {
                ThreadAliveSend = new Thread(SendALiveMessage);
                ThreadAliveSend.Priority = ThreadPriority.BelowNormal;
                ThreadAliveSend.Start();

                ThreadAliveCheck = new Thread(CheckForAliveMessage);
                ThreadAliveCheck.Priority = ThreadPriority.BelowNormal;
                ThreadAliveCheck.Start();
            }
        }

        /// <summary>
        /// Zeroes the transfer counters, aborts both transfer threads, and closes the socket and
        /// listener. Each teardown step has its own try block, so a null field or an already
        /// finished thread cannot stop the steps after it.
        /// </summary>
        private void ResetFileTransfer()
        {
            FilesToTransferCurrent = 0;
            filename = "";
            path = "";
            length = 0;
            BytesToTransferCurrent = 0;
            FilesToTransferCurrent = 0;
            TotalBytes = 0;
            FileSending = false;
            FileReceiving = false;

            try
            {
                SendFileThread.Abort();
            }
            catch (Exception)
            {
            }
            try
            {
                DownloadThread.Abort();
            }
            catch (Exception)
            {
            }
            try
            {
                Client.Disconnect(false);
            }
            catch (Exception)
            {
            }
            try
            {
                Listener.Stop();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs until aborted, sending the alive payload every 250 ms.
        /// </summary>
        private void SendALiveMessage()
        {
            while (true)
            {                               
                Connection.Send(MESSAGE_ALIVE, true);
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Runs until aborted. Every 250 ms it marks the connection as connected only if an alive
        /// arrived within SCSecond.Second ticks of now; otherwise it marks it disconnected.
        /// </summary>
        private void CheckForAliveMessage()
        {
            while (true)
            {
                if (LastAliveTimestamp >= DateTime.Now.Ticks - SCSecond.Second)               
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

        /// <summary>
        /// Logs the raw payload before it is framed, so the log shows unescaped bytes.
        /// </summary>
        public override byte[] ProcessOutput(byte[] bytes_out)
        {
            // Log outgoing packets
            EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);

            return write_message(bytes_out);
        }

        /// <summary>
        /// Builds FF, a length byte, the escaped data, then FE. Any data byte equal to FF, FE or FD
        /// becomes FD followed by the byte XOR 0x80. The buffer is sized 3 + 2n for the case where
        /// every byte is escaped, then trimmed to the bytes actually written. Example: {0x28, 0xFF}
        /// gives FF 02 28 FD 7F FE.
        /// </summary>
        byte[] write_message(byte[] data)
        {
            int lenght = data.Length;

            // Start packet + Datalenght + (data * 2) + stop packet
            byte[] output = new byte[3 + 2 * lenght];
            int output_position = 0;
            long input_position = 0;

            // Add start packet
            output[output_position++] = 0xFF;

            // Add data length
            output[output_position++] = (byte)lenght;

            // Add data
            for (int i = 0; i < lenght; i++)
            {
                // read data to send from the buffer
                byte current = data[input_position];
                input_position++;

                if ((current == START_BYTE) || (current == STOP_BYTE) || (current == SPECIAL_BYTE))
                {
                    output[output_position++] = 0xFD;
                    output[output_position++] = (byte)(current ^ 0x80);
                }
                else
                {
                    output[output_position++] = current;
                }
            }

            // Add stop packet
            output[output_position++] = 0xFE;

            byte[] msg = new byte[output_position];
            Array.Copy(output, msg, msg.Length);
            return msg;
        }

        /// <summary>
        /// Parse state kept between ProcessInput calls, so a frame split across several inputs
        /// continues where it stopped. msg_body holds the flag bytes at indices 0 and 1, and
        /// FinalizeInputProcessing reads the payload from index 2.
        /// </summary>
        int msg_length = 0;
        byte[] msg_body;
        byte msg_ri_or_clear_flag = 0;
        byte msg_text_flag = 0;
        int body_bytes;
        int msg_body_length = 0;
        bool msg_ok;
        short msg_flag;
        string msg_filename;
        WingsReadMode msg_read_mode = WingsReadMode.Normal;
        /// <summary>
        /// Unfinished header-framed data. It is prepended to the next input and is cleared at the
        /// end of every ProcessInput call that does not return early.
        /// </summary>
        byte[] tmp_buffer;

        public override void ProcessInput(byte[] bytes_in)
        {
            // Log incoming packets
            EventLogger.Log("RECEIVED;" + Connection.Controller.Name, bytes_in);

            int end_position = -1;
            // Takes the header-frame branch when bytes 2–3, read with BitConverter, equal 0x4D, or
            // when earlier data is waiting. An input shorter than four bytes makes this read
            // throw.
            if ((BitConverter.ToInt16(bytes_in, 2) == 0x4D) || (tmp_buffer != null))
            {
                // 20,000,000 ticks is two seconds, so the alive check keeps reporting connected
                // for two seconds beyond its usual window after this data.
                LastAliveTimestamp = DateTime.Now.Ticks + 20000000L;

                if (tmp_buffer != null)
                {
                    byte[] buffer = new byte[bytes_in.Length + tmp_buffer.Length];
                    Array.Copy(tmp_buffer, buffer, tmp_buffer.Length);
                    Array.Copy(bytes_in, 0, buffer, tmp_buffer.Length, bytes_in.Length);
                    bytes_in = buffer;
                }

                // The header takes 10 bytes: length, two flag bytes, two flag bytes of its own,
                // then a four-byte body length at offset 6. Shorter data is stored and the method
                // waits for more.
                if (bytes_in.Length < 10)
                {
                    tmp_buffer = bytes_in;
                    return;
                }

                msg_length = bytes_in[1];
                msg_flag = BitConverter.ToInt16(bytes_in, 2);
                msg_ri_or_clear_flag = bytes_in[4];
                msg_text_flag = bytes_in[5];

                msg_body_length = BitConverter.ToInt32(bytes_in, 6);

                // If the declared body does not fit in what has arrived so far, everything is
                // buffered for the next call.
                if (msg_body_length + 10 > bytes_in.Length)
                {
                    tmp_buffer = bytes_in;
                    return;
                }

                // Bodies of 1 MiB (1,048,576 bytes) or more are not parsed. Smaller ones take a
                // name of msg_length − 8 bytes from offset 10, and the rest of the body follows
                // it.
                if (msg_body_length < 1048576)
                {
                    msg_filename = Encoding.Default.GetString(bytes_in, 10, msg_length - 8);
                    msg_body = new byte[msg_body_length - msg_filename.Length - 1];

                    if (msg_body.Length > 0)
                        Array.Copy(bytes_in, 10 + msg_filename.Length, msg_body, 0, msg_body.Length - 1);

                    msg_ok = true;

                    FinalizeInputProcessing();

                    int new_position = msg_body_length + 10;
                    // Looks for the next FF after this header and body; the end of the method
                    // feeds it back in as a new input.
                    end_position = Array.IndexOf(bytes_in, (byte)0xFF, new_position);
                }                                
            }
            else if ((bytes_in.Length < 10) && (bytes_in[0] == 0xFF) && (bytes_in[bytes_in.Length - 1] == 0xFE))
            {
                msg_length = bytes_in[1];
                msg_flag = BitConverter.ToInt16(bytes_in, 2);
                msg_body = new byte[msg_length];
                msg_ok = true;

                if (msg_body.Length > 0)
                    Array.Copy(bytes_in, 2, msg_body, 0, msg_body.Length);

                FinalizeInputProcessing();
            }
            else
            {
                // Escaped stream decoding. FF opens a frame, the next byte is the length, then two
                // flag bytes, then body bytes until msg_length is reached. FE closes the frame and
                // finalizes it only if exactly msg_length bytes were collected.
                bool msg_received = false;
                for (int position = 0; position < bytes_in.Length; position++)
                {
                    if (msg_received) break;

                    switch (bytes_in[position])
                    {
                        case 0xFE:
                            msg_read_mode = WingsReadMode.Normal;

                            // If we're in the middle of reading a message..
                            if (msg_ok && (msg_length == body_bytes))
                            {
                                FinalizeInputProcessing();

                                // if there are more messages afterwords, process them
                                end_position = Array.IndexOf(bytes_in, (byte)0xFF, position);
                                if (end_position > -1)
                                    msg_received = true;
                            }
                            break;

                        case 0xFF:
                            msg_read_mode = WingsReadMode.MsgOpenExpectLength;
                            msg_ok = true;
                            break;

                        default:
                            // FD is an escape marker. The next byte is restored in place by XOR
                            // 0x80 and then fed through the current read mode like any other byte.
                            // For example, FD 7F yields FF as data.
                            if (bytes_in[position] == (byte)0xFD)
                            {
                                position++;
                                // if the next byte is a special byte. Insert as it is.
                                bytes_in[position] = (byte)((byte)bytes_in[position] ^ (byte)0x80);
                            }

                            switch (msg_read_mode)
                            {
                                case WingsReadMode.MsgOpenExpectLength:
                                    msg_length = bytes_in[position];
                                    msg_body = new byte[msg_length];
                                    body_bytes = 0;
                                    msg_read_mode = WingsReadMode.MsgOpenExpectFlag;
                                    break;

                                case WingsReadMode.MsgOpenExpectFlag:
                                    // The two flag bytes are also stored as the first two body
                                    // bytes, matching how write_message counts them in the length.
                                    msg_flag = BitConverter.ToInt16(bytes_in, position);
                                    msg_body[body_bytes++] = bytes_in[position++];
                                    msg_body[body_bytes++] = bytes_in[position];
                                    msg_read_mode = WingsReadMode.MsgOpenExpectBody;
                                    break;

                                case WingsReadMode.MsgOpenExpectBody:
                                    // A byte past the declared length marks the frame as bad, so
                                    // the closing FE will not finalize it.
                                    if (body_bytes < msg_length)                                         
                                        msg_body[body_bytes++] = bytes_in[position];                                        
                                    else
                                    {
                                        msg_ok = false;
                                        msg_read_mode = WingsReadMode.Normal;
                                    }
                                    break;
                            }
                        break;
                    }
                }
            }

            // Reached on every path except the two "wait for more" returns, so buffered data is
            // dropped once a message has been parsed.
            tmp_buffer = null;

            if ((end_position > -1) && (bytes_in.Length > end_position))
            {
                // if there are more messages afterwords, process them
                byte[] temp = new byte[bytes_in.Length - end_position];
                Array.Copy(bytes_in, end_position, temp, 0, temp.Length);
                ProcessInput(temp);
            }
        }

        /// <summary>
        /// Acts only on frames marked valid. Handlers for UI actions post to the current screen
        /// with BeginInvoke, so they run later on that screen's thread rather than on the receiving
        /// thread.
        /// </summary>
        private void FinalizeInputProcessing()
        {
            if (msg_ok)
            {
                switch (msg_flag)
                {
                    case 0x28:
                        // Received Alive message from device
                        LastAliveTimestamp = DateTime.Now.Ticks;
                        break;

                    case 0x51:
                        // Buttons on frontend
                        if (msg_body.Length > 0)
                        {
                            // Payload byte 2 is the first byte after the flag and is passed on as
                            // the button number.
                            Program.CurrentScreen.BeginInvoke(Program.CurrentProject.ButtonClickDelegate, (int)msg_body[2]);
                        }
                        break;

                    case 0x2E:                        
                        // Process control function
                        if (msg_body.Length > 0)
                        {
                            Program.CurrentScreen.BeginInvoke(Program.CurrentProject.MacroFunctionDelegate, (int)msg_body[2], true);
                        }                        
                        break;

                    case 0x82:
                        // The body layout mirrors what SendFile builds: flag, two-byte name length
                        // and name, two-byte path length and path, two-byte port, then an
                        // eight-byte file length. The offsets use the decoded strings' Length, so
                        // they match byte positions only when each character is one byte.
                        if (msg_body.Length > 0)
                        {
                            // Receiving a file
                            short n1 = BitConverter.ToInt16(msg_body, 2);
                            string filename = Encoding.Default.GetString(msg_body, 4, n1);
                            short n2 = BitConverter.ToInt16(msg_body, 4 + filename.Length);
                            string path = Encoding.Default.GetString(msg_body, 4 + filename.Length + 2, n2);
                            short port = BitConverter.ToInt16(msg_body, 4 + filename.Length + 2 + path.Length);
                            long length = BitConverter.ToInt64(msg_body, 4 + filename.Length + 2 + path.Length + 2);

                            DownloadFile(filename, path, port, length);
                        }
                        break;

                    // Remote request for a local file. It is served only if the file exists under
                    // the media folder or PATH\ContentLists. The name sent is the file name with
                    // its parent directory removed, and the parent directory is passed as the
                    // path.
                    case 0x83:
                        if (msg_body.Length > 0)
                        {
                            // Sending a file
                            short n = BitConverter.ToInt16(msg_body, 2);
                            string filename2 = Encoding.Default.GetString(msg_body, 4, n);

                            // Only files of the media and content list folders are sent.
                            if (File.Exists(filename2) && (IsInsideFolder(Program.MySettings.PathDSFiles, filename2) || IsInsideFolder(Program.PATH + @"\ContentLists", filename2)))
                                SendFile(filename2.Replace(Directory.GetParent(filename2).FullName + @"\", ""), filename2, Directory.GetParent(filename2).FullName);
                        }
                        break;

                    case 0x84:
                        if (msg_body.Length > 0)
                        {
                        FilesToTransferSum = BitConverter.ToInt16(msg_body, 2);
                        BytesToTransferSum = BitConverter.ToInt64(msg_body, 4);

                        if (FilesToTransferSum == 0)
                            Status = "IDLE";
                        else
                            Status = "BUSY";
                        }
                        break;
                    // Request for the file tree. It is answered through SendFileTree, which is
                    // skipped while another send is running.
                    case 0x85:
                        SendFileTree();
                        break;
                    case 0x86:
                        if (msg_body.Length > 0)
                            {
                            // Play media file
                            Byte ri = msg_body[2];
                            // Byte 2 carries the number given to PlayFile, and every byte after it
                            // is the file name, as PlayFile lays them out.
                            string filename = Encoding.Default.GetString(msg_body, 3, msg_body.Length - 3);
                            Program.CurrentScreen.BeginInvoke(Program.CurrentScreen.PlayMediaDelegate, ri, filename, true, true, null, true);
                            }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Only one outgoing transfer runs at a time, so this request is ignored while FileSending
        /// is set.
        /// </summary>
        private void SendFileTree()
        {
            if (!FileSending)
            {
                if (File.Exists(Program.PATH + @"\ContentLists\FileTree.tctree"))
                    this.SendFile("FileTree.tctree", Program.PATH + @"\ContentLists\FileTree.tctree", "");
            }
        }

        /// <summary>
        /// Handed from DownloadFile to the DoDownload thread. A new call replaces them, so they
        /// must keep this call's values until that thread has read them.
        /// </summary>
        private string filename, path;
        private long length;

        private void DownloadFile(string filename, string path, short port, long length)
        {
            this.filename = filename;
            this.path = path;
            this.port = (int)port;
            this.length = length;

            DownloadThread = new Thread(DoDownload);
            DownloadThread.Start();
        }

        /// <summary>
        /// Connects to the peer's listening port and strips any directory from the name. It then
        /// chooses the target folder: the media folder plus the path after its first three
        /// characters, or PATH when no path is given. An early return inside the try still runs the
        /// finally block, which closes the socket.
        /// </summary>
        private void DoDownload()
        {
            try
            {
                Client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                Client.Connect(IPAddress.Parse(Connection.IP), port);

                string filename_temp = filename;
                byte[] buffer = new byte[655360];

                if (filename_temp.IndexOf("\\") > -1)
                    filename_temp = filename.Replace(Directory.GetParent(filename) + @"\", "");

                string filepath;
                string basepath;
                if (path.Length > 0)
                {
                    basepath = Program.MySettings.PathDSFiles;
                    filepath = basepath + @"\" + path.Substring(3);
                }
                else
                {
                    basepath = Program.PATH;
                    filepath = Program.PATH;
                }

                // Content lists and file trees always go to PATH\ContentLists, and a file tree
                // gets the controller's name added. For example, "FileTree.tctree" becomes
                // "FileTree" + Name + ".tctree".
                if (filename_temp.ToLower().EndsWith(".tclist") || filename_temp.ToLower().EndsWith(".tctree"))
                {
                    filepath = Program.PATH + @"\ContentLists";
                    basepath = filepath;
                    filename_temp = filename_temp.Replace("FileTree", "FileTree" + Connection.Controller.Name);
                }

                // Both the temporary name and the final name must resolve inside the chosen base
                // folder; otherwise nothing is written.
                if (!IsInsideFolder(basepath, filepath + @"\" + filename_temp + ".tmp") ||
                    !IsInsideFolder(basepath, filepath + @"\" + filename_temp.Replace("ds_config.xml", "ds_config_" + Program.CurrentProject.Name + ".xml")))
                    return;

                try
                {
                    File.Delete(filepath + @"\" + filename_temp + ".tmp");
                }
                catch (Exception)
                {
                }

                if (!Directory.Exists(filepath))
                    Directory.CreateDirectory(filepath);

                using (FileStream fs = File.Open(filepath + @"\" + filename_temp + ".tmp", FileMode.OpenOrCreate, FileAccess.Write))
                {
                    // Receives until the file on disk reaches the announced length. A receive of
                    // zero bytes ends the download and leaves the .tmp file in place.
                    while (fs.Length < length)
                    {
                        int bytesRead = Client.Receive(buffer);
                        if (bytesRead > 0)
                            fs.Write(buffer, 0, bytesRead);
                        else
                            return;
                    }
                }

                // The existing target is deleted first because File.Move fails when the
                // destination already exists. A received ds_config.xml is stored under the current
                // project's name.
                try
                {
                    File.Delete(filepath + @"\" + filename_temp.Replace("ds_config.xml", "ds_config_" + Program.CurrentProject.Name + ".xml"));
                }
                catch (Exception)
                {   
                }

                File.Move(filepath + @"\" + filename_temp + ".tmp", filepath + @"\" + filename_temp.Replace("ds_config.xml", "ds_config_" + Program.CurrentProject.Name + ".xml"));
            }
            catch (Exception)            
            {                
            }
            finally
            {
                try
                {
                    Client.Disconnect(false);
                }
                catch (Exception)
                {
                }

                Client = null;
                DownloadThread = null;
            }
        }

        /// <summary>
        /// Normalizes the folder to end with a separator before the prefix test. For example,
        /// folder D:\Media gives root D:\Media\, so D:\MediaOld\a.mp4 fails while
        /// D:\Media\sub\..\a.mp4 resolves to D:\Media\a.mp4 and passes. The comparison ignores
        /// case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string file)
        {
            string root = Path.GetFullPath(folder + @"\");
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                root += Path.DirectorySeparatorChar;
            return Path.GetFullPath(file).StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Bytes divided by 1,048,576 and rounded to two decimals. For example, 1,572,864 bytes
        /// gives 1.5.
        /// </summary>
        public double MBytesToTransferCurrent
        {
            get
            {
                return Math.Round((double)BytesToTransferCurrent / 1048576, 2);
            }
        }

        public double MBytesToTransferSum
        {
            get
            {
                return Math.Round((double)(BytesToTransferSum) / 1048576, 2);
            }
        }

        /// <summary>
        /// Flag bytes 85 00, which the peer answers like the 0x85 case handled in
        /// FinalizeInputProcessing.
        /// </summary>
        internal void RequestFileTree()
        {
            byte[] data = new byte[2]
            {
                0x85,
                0x00
            };
            Connection.Send(data, true);
        }

        /// <summary>
        /// Layout matches what the 0x86 case parses: flag 86 00, one byte for ri, then the encoded
        /// name. The buffer is sized from the string's length, so the name must encode to one byte
        /// per character.
        /// </summary>
        internal void PlayFile(int ri, string p)
        {
            var buffer = new byte[3 + p.Length];
            buffer[0] = 0x86;
            buffer[1] = 0x00;
            buffer[2] = (byte)ri;
            byte[] playback = Encoding.Default.GetBytes(p);
            Array.Copy(playback, 0, buffer, 3, playback.Length);
            Connection.Send(buffer, true);
        }

        /// <summary>
        /// Asks the peer for a file with flag 0x83, a two-byte name length and the name. The peer
        /// answers by announcing a transfer with flag 0x82.
        /// </summary>
        internal void AskForFile(string filename)
        {
            byte[] msg_filename = Encoding.Default.GetBytes(filename);
            byte[] lenght = BitConverter.GetBytes((short)filename.Length);

            byte[] buffer = new byte[4 + filename.Length];
            buffer[0] = 0x83;
            buffer[1] = 0x00;
            buffer[2] = lenght[0];
            buffer[3] = lenght[1];
            Array.Copy(msg_filename, 0, buffer, 4, msg_filename.Length);
            Connection.Send(buffer, true);
        }

        /// <summary>
        /// Stops the alive loops before resetting transfer state. ResetFileTransfer aborts the
        /// transfer threads again and closes any open socket and listener.
        /// </summary>
        public override void Shutdown()
        {
            try
            {
                ThreadAliveCheck.Abort();
            }
            catch (Exception)
            {                
            }

            try
            {
                ThreadAliveSend.Abort();
            }
            catch (Exception)
            {
            }

            try
            {
                SendFileThread.Abort();
            }
            catch (Exception)
            {
            }

            ResetFileTransfer();
        }

        #region File transfer

        /// <summary>
        /// Per-transfer resources. A send sets up the listener and socket in DoSendFile, a download
        /// sets up the socket in DoDownload, and each method's finally block clears them.
        /// </summary>
        private TcpListener Listener = null;
        private Socket Client = null;
        private Thread SendFileThread = null;

        private string SourcePath;
        private int port;

        /// <summary>
        /// Guard that allows one outgoing transfer at a time. SendFile sets it, and DoSendFile's
        /// finally block clears it, as does the catch in SendFile.
        /// </summary>
        public bool FileSending = false;
        private long BytesToTransferCurrent = 0;
        public int FilesToTransferCurrent = 0;

        private long BytesToTransferSum = 0;
        public int FilesToTransferSum = 0;

        private long TotalBytes = 0;

        /// <summary>
        /// Starts the listener thread before sending the 0x82 announcement. The announced port is
        /// the connection port plus 10000, so 5000 becomes 15000. The announcement carries the
        /// name, the path, the port and the eight-byte file size, which is also kept in TotalBytes
        /// for progress.
        /// </summary>
        internal void SendFile(string filename, string source, string path)
        {
            try
            {
                if (Connection.Connected && !FileSending)
                {                                       
                    FilesToTransferCurrent = 1;
                    FileSending = true;
                    SourcePath = source;
                    port = Connection.Port + 10000;
                    SendFileThread = new Thread(DoSendFile);
                    SendFileThread.Start();

                    byte[] msg_filename = Encoding.Default.GetBytes(filename);
                    byte[] msg_path = Encoding.Default.GetBytes(path);

                    byte[] lenght_filename = BitConverter.GetBytes((short)filename.Length);
                    byte[] lenght_path = BitConverter.GetBytes((short)path.Length);
                    byte[] actual_port = BitConverter.GetBytes((short)port);
                    
                    byte[] buffer = new byte[4 + filename.Length + 2 + path.Length + 2 + 8];
                    buffer[0] = 0x82;
                    buffer[1] = 0x00;
                    buffer[2] = lenght_filename[0];
                    buffer[3] = lenght_filename[1];
                    Array.Copy(msg_filename, 0, buffer, 4, msg_filename.Length);
                    buffer[4 + msg_filename.Length] = lenght_path[0];
                    buffer[4 + msg_filename.Length + 1] = lenght_path[1];
                    Array.Copy(msg_path, 0, buffer, 4 + msg_filename.Length + 2, msg_path.Length);
                    buffer[4 + msg_filename.Length + 2 + msg_path.Length] = actual_port[0];
                    buffer[4 + msg_filename.Length + 2 + msg_path.Length + 1] = actual_port[1];

                    byte[] bytes_length = new byte[8];
                    long l = new FileInfo(source).Length;
                    bytes_length = BitConverter.GetBytes(l);
                    TotalBytes = l;
                    buffer[4 + msg_filename.Length + 2 + msg_path.Length + 2] = bytes_length[0];
                    buffer[4 + msg_filename.Length + 2 + msg_path.Length + 3] = bytes_length[1];
                    buffer[4 + msg_filename.Length + 2 + msg_path.Length + 4] = bytes_length[2];
                    buffer[4 + msg_filename.Length + 2 + msg_path.Length + 5] = bytes_length[3];
                    buffer[4 + msg_filename.Length + 2 + msg_path.Length + 6] = bytes_length[4];
                    buffer[4 + msg_filename.Length + 2 + msg_path.Length + 7] = bytes_length[5];
                    buffer[4 + msg_filename.Length + 2 + msg_path.Length + 8] = bytes_length[6];
                    buffer[4 + msg_filename.Length + 2 + msg_path.Length + 9] = bytes_length[7];

                    Connection.Send(buffer, true);
                }
            }
            catch (Exception)
            {
                BytesToTransferCurrent = 0;
                FilesToTransferCurrent = 0;
                FileSending = false;
            }            
        }

        /// <summary>
        /// Accepts one connection on the announced port and streams the file in 640 KiB
        /// (655,360-byte) chunks. BytesToTransferCurrent holds the bytes still to send after each
        /// chunk. The finally block releases the socket and listener and clears FileSending for the
        /// next transfer.
        /// </summary>
        private void DoSendFile()
        {
            try
            {
                byte[] buffer = new byte[655360];
                Listener = new TcpListener(port);
                Listener.Start();
                Client = Listener.AcceptSocket();

                long total_bytes_sent = 0;
                using (FileStream fs = File.Open(SourcePath, FileMode.Open, FileAccess.Read))
                {
                    while (total_bytes_sent < fs.Length)
                    {
                        int bytes_readed = fs.Read(buffer, 0, buffer.Length);
                        if (bytes_readed > 0)
                        {
                            total_bytes_sent += Client.Send(buffer, bytes_readed, SocketFlags.None);

                            // update status
                            BytesToTransferCurrent = TotalBytes - total_bytes_sent;
                        }
                    }
                }
            }
            catch(Exception)
            {
            }
            finally
            {
                try
                {
                    Client.Close();
                    Listener.Stop();
                }
                catch (Exception)
                {
                }

                Client = null;
                Listener = null;

                BytesToTransferCurrent = 0;
                FilesToTransferCurrent = 0;
                FileSending = false;
            }
        }

        public bool FileReceiving = false;
        private Thread DownloadThread = null;

        /// <summary>
        /// Sends flag 0x84 with a two-byte file count and an eight-byte total. The peer's 0x84
        /// handler stores them as FilesToTransferSum and BytesToTransferSum and sets Status from
        /// the count.
        /// </summary>
        internal void SendFileTransferInfo(short NumberOfFilesNeeded, long KBytesNeeded)
        {
            byte[] lenght_files = BitConverter.GetBytes(NumberOfFilesNeeded);
            byte[] lenght_kbytes = BitConverter.GetBytes(KBytesNeeded);

            byte[] buffer = new byte[2 + 10];
            buffer[0] = 0x84;
            buffer[1] = 0x00;
            buffer[2] = lenght_files[0];
            buffer[3] = lenght_files[1];
            buffer[4] = lenght_kbytes[0];
            buffer[5] = lenght_kbytes[1];
            buffer[6] = lenght_kbytes[2];
            buffer[7] = lenght_kbytes[3];
            buffer[8] = lenght_kbytes[4];
            buffer[9] = lenght_kbytes[5];
            buffer[10] = lenght_kbytes[6];            
            buffer[11] = lenght_kbytes[7];
            Connection.Send(buffer, true);
        }

        #endregion
    }
}

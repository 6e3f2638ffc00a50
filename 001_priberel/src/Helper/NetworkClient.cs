/*
 * Runs a TCP client that connects to a configured server, announces this device and polls the
 * socket, parsing text frames between "[MSG(" and "MSG]" into NetworkMessage commands. Transfers
 * set a target folder and a file list, and each file is requested in turn. While BinaryOut is
 * open, received bytes go to that file instead of the text parser. A finished file is checked
 * against its MD5 and size and is requested again on mismatch. An empty list sends TransferEnd,
 * and an incoming TransferEnd extracts the project archive or installs the update according to
 * TransferMode. Any exception escaping a handler ends the connection.
 */
namespace priberel.Helper
{
    using ICSharpCode.SharpZipLib.Tar;
    using priberel;
    using priberel.AppCode;
    using SharedLibrary.Components;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// IPAddress, Port and Name must be set before Main. IPAddress must parse as a literal IP
    /// address, otherwise the connect attempt fails into the general error path of StartClient.
    /// </summary>
    public class NetworkClient
    {
        private string innerStatusText = "";
        /// <summary>
        /// Decoded text buffer. ProcessDataReceived cuts frames out of it, and it is cleared after
        /// every chunk handled while a file is current.
        /// </summary>
        private string sb = "";
        /// <summary>
        /// Text of the frame most recently cut out of sb.
        /// </summary>
        private string data2 = "";
        /// <summary>
        /// Name of the project in transfer; ExtractProject unpacks into a folder of this name under
        /// FileSaveToPath.
        /// </summary>
        private string ProjectBeingLoaded;
        private Socket client;
        private string myIP;
        /// <summary>
        /// bytes and BytesRead hold the last received chunk. ProcessDataReceived replaces them with
        /// the text left after its frames, and StartClient then writes that as file data.
        /// </summary>
        private byte[] bytes;
        /// <summary>
        /// Working copy of sb during parsing; after the loop it holds the unparsed remainder.
        /// </summary>
        private string data;
        /// <summary>
        /// Files still to be received. The head entry is the one requested and written next, and it
        /// is removed only after its checksum and size match.
        /// </summary>
        private List<SharedLibrary.Helper.IxvaraFileInfo> Filelist;
        /// <summary>
        /// fBytesTotal and fBytesLoaded count the current file; pBytesTotal and pBytesLoaded count
        /// the whole transfer for ProgressAll.
        /// </summary>
        private double fBytesTotal;
        private double fBytesLoaded;
        /// <summary>
        /// Non-null while a file is being received; StartClient counts and writes incoming bytes
        /// only while it is set.
        /// </summary>
        private SharedLibrary.Helper.IxvaraFileInfo CurrentFile;
        private double pBytesTotal;
        private double pBytesLoaded;
        private int BytesRead;
        /// <summary>
        /// Folder that received files are written to: Program.PathProjects for projects,
        /// Program.PathUpdates for updates, and empty after TransferEnd.
        /// </summary>
        private string FileSaveToPath;
        /// <summary>
        /// Decides what the TransferEnd handler does: extract a project, install an update, or
        /// nothing.
        /// </summary>
        private TransferMode TransferMode;
        public string IPAddress;
        public int Port;
        public bool Connected;
        public string Name;
        /// <summary>
        /// When non-null, incoming bytes skip text parsing and are appended here. BeginFileTransfer
        /// opens it, and it is closed when the file completes or the transfer ends.
        /// </summary>
        public Stream BinaryOut;
        public string Project2Execute;
        public bool ErrorOccured;
        /// <summary>
        /// Percentages from 0 to 100 for the whole transfer and for the current file. They are
        /// static, so every instance shares one pair.
        /// </summary>
        public static int ProgressAll;
        public static int ProgressFile;

        public NetworkClient()
        {
            this.Filelist = new List<SharedLibrary.Helper.IxvaraFileInfo>();
            this.Project2Execute = "";
            this.FileSaveToPath = "";
        }

        /// <summary>
        /// Unpacks transfer.tar from FileSaveToPath into a subfolder named after
        /// ProjectBeingLoaded. A missing archive or running out of memory ends it silently; other
        /// exceptions reach the caller after cleanup. Deleting the archive and an Export folder is
        /// always attempted afterwards. The folder goes only if it is empty, since Directory.Delete
        /// without the recursive flag refuses non-empty folders.
        /// </summary>
        private void ExtractProject()
        {
            this.StatusText = RM.GetString("EXTRACTING");
            Stream inputStream = null;
            TarArchive archive = null;
            try
            {
                inputStream = File.OpenRead(this.FileSaveToPath + @"\transfer.tar");
                archive = TarArchive.CreateInputTarArchive(inputStream);
                archive.ExtractContents(this.FileSaveToPath + @"\" + this.ProjectBeingLoaded);
            }
            catch (OutOfMemoryException)
            {
                return;
            }
            catch (FileNotFoundException)
            {
                return;
            }
            finally
            {
                // The archive and stream are closed before deletion because the open read stream
                // would make File.Delete below fail.
                if (archive != null)
                {
                    archive.CloseArchive();
                    archive = null;
                }
                if (inputStream != null)
                {
                    inputStream.Close();
                    inputStream = null;
                }
                try
                {
                    File.Delete(this.FileSaveToPath + @"\transfer.tar");
                }
                catch (Exception)
                {
                }
                try
                {
                    Directory.Delete(this.FileSaveToPath + @"\Export");
                }
                catch (Exception)
                {
                }
                GC.Collect();
            }
        }

        /// <summary>
        /// Runs StartClient on the calling thread and returns only after the connection has ended
        /// or failed.
        /// </summary>
        public void Main()
        {
            this.StartClient();
        }

        /// <summary>
        /// Sends an IdentTransmission with twelve fields in fixed order: local IP, name, port,
        /// status, product name, projects, active project, device ID, unlock key, product version,
        /// startup project and jukebox unlock key. myIP is only filled once StartClient has
        /// connected.
        /// </summary>
        public void SendIdentMessage()
        {
            SharedLibrary.Network.NetworkMessage item = new SharedLibrary.Network.NetworkMessage(new List<string>(new string[] { 
				this.myIP, this.Name, this.Port.ToString(), this.Status.ToString(), Application.ProductName, Program.Projects, Program.ActiveProject, Program.MySettings.DeviceID, Program.MySettings.UnlockKey, Application.ProductVersion, 
				Program.MySettings.StartupProject, Program.MySettings.UnlockKeyJukebox
			}), SharedLibrary.Network.NetworkMessageFlag.IdentTransmission);
            this.Send(item);
        }

        /// <summary>
        /// Stores the status in Program.Server through Status before announcing it, so the ident
        /// carries the new value.
        /// </summary>
        public void SendIdentMessage(ServerStatus status)
        {
            this.Status = status;
            this.SendIdentMessage();
        }
        /// <summary>
        /// Sends one free-text status line; the TransferEnd handler sends an empty one to clear it.
        /// </summary>
        public void SendStatusMessage(string error)
        {
            SharedLibrary.Network.NetworkMessage item = new SharedLibrary.Network.NetworkMessage(new List<string>(new string[] { error }), SharedLibrary.Network.NetworkMessageFlag.StatusInformation);
            this.Send(item);
        }

        /// <summary>
        /// Streams a file under the application folder to the server as raw bytes, with no message
        /// frame. The name is resolved relative to Application.StartupPath. A path outside that
        /// folder, or the folder itself, raises FileNotFoundException, which passes through the
        /// receive loop and ends the connection.
        /// </summary>
        public void SendFile(string name)
        {
            try
            {
                if (!IsInFolder(Application.StartupPath, Application.StartupPath + @"\" + name))
                {
                    throw new FileNotFoundException(RM.GetString("FILE_NOT_FOUND"), name);
                }
                // FileShare.ReadWrite lets the file be read while another process has it open for
                // writing.
                using (FileStream fs = File.Open(Application.StartupPath + @"\" + name, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    long size = fs.Length;
                    long bytesSent = 0L;
                    int toBeSent = 0;
                    // Size is rounded to whole kilobytes; for example, 1600 bytes gives 1.5625,
                    // shown as 2KB.
                    this.StatusText = string.Concat(new object[] { name, " ", (int)Math.Round((double)(((double)fs.Length) / 1024.0)), "KB" });
                    // Loops until the length taken at open has been sent, in reads of at most
                    // 0x2000 (8192) bytes; a 102400-byte file takes 12 full chunks and one of
                    // 4096.
                    while (bytesSent < size)
                    {
                        byte[] buffer = new byte[0x2000];
                        toBeSent = fs.Read(buffer, 0, buffer.Length);
                        this.client.Send(buffer, 0, toBeSent, SocketFlags.None);
                        bytesSent += toBeSent;
                    }
                    this.StatusText = "";
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Prepares a project transfer: records the name, switches to Project mode, reports Loading
        /// and targets Program.PathProjects. Both the project folder and its .tar must resolve
        /// inside that folder, otherwise UnauthorizedAccessException ends the connection. Stale
        /// copies of both are removed, and deletion failures are ignored. No file is requested
        /// here; requests start once a RemoteFileList message supplies the files.
        /// </summary>
        public void BeginProjectTransfer(string name)
        {
            EventLogger.Log("SYSTEM;Begin project transfer for project " + name);
            this.TransferMode = TransferMode.Project;
            this.ProjectBeingLoaded = name;
            this.StatusText = RM.GetString("TRANSFER_START");
            Program.UpdateProjectList = false;
            this.SendIdentMessage(ServerStatus.Loading);
            // Whole-transfer counters restart here; pBytesTotal stays 0 until RemoteFileList sums
            // the listed sizes.
            this.pBytesTotal = 0.0;
            this.pBytesLoaded = 0.0;
            this.FileSaveToPath = Program.PathProjects;
            // Both names are checked before anything is deleted, so only paths that resolve inside
            // the projects folder are removed below.
            if (!IsInFolder(this.FileSaveToPath, this.FileSaveToPath + @"\" + name) || !IsInFolder(this.FileSaveToPath, this.FileSaveToPath + @"\" + name + ".tar"))
            {
                throw new UnauthorizedAccessException(RM.GetString("FILE_NOT_FOUND") + ": " + name);
            }
            if (File.Exists(this.FileSaveToPath + @"\" + name + ".tar"))
            {
                try
                {
                    File.Delete(this.FileSaveToPath + @"\" + name + ".tar");
                }
                catch
                {
                }
            }
            if (Directory.Exists(this.FileSaveToPath + @"\" + name))
            {
                try
                {
                    Directory.Delete(this.FileSaveToPath + @"\" + name, true);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Starts an update of one file with a given size and MD5 into Program.PathUpdates, removes
        /// an old copy and requests the file at once. A name outside that folder skips the deletion
        /// here, and BeginFileTransfer then rejects it with UnauthorizedAccessException.
        /// </summary>
        public void BeginUpdate(string name, int size, string md5)
        {
            EventLogger.Log("SYSTEM;Begin remote update with file " + name);
            this.TransferMode = TransferMode.Update;
            this.StatusText = RM.GetString("TRANSFER_START");
            Program.UpdateProjectList = false;
            this.SendIdentMessage(ServerStatus.Loading);
            this.FileSaveToPath = Program.PathUpdates;
            this.Filelist = new List<SharedLibrary.Helper.IxvaraFileInfo>();
            this.Filelist.Add(new SharedLibrary.Helper.IxvaraFileInfo(name, size, md5));
            this.pBytesTotal = size;
            this.pBytesLoaded = 0.0;
            if (IsInFolder(this.FileSaveToPath, this.FileSaveToPath + @"\" + name) && File.Exists(this.FileSaveToPath + @"\" + name))
            {
                try
                {
                    File.Delete(this.FileSaveToPath + @"\" + name);
                }
                catch
                {
                }
            }
            this.RequestCurrentFile();
        }

        /// <summary>
        /// Advances a transfer: it requests the head of Filelist, or sends TransferEnd when nothing
        /// is left.
        /// </summary>
        public void CheckFilelist()
        {
            if (this.Filelist.Count > 0)
            {
                this.RequestCurrentFile();
            }
            else
            {
                this.EndTransfer();
            }
        }

        /// <summary>
        /// Resets the per-file counters and opens the target with FileMode.Create, which truncates
        /// any existing file of that name, including a failed earlier attempt. The name must
        /// resolve strictly inside FileSaveToPath. The check runs before the folder is created, so
        /// a rejected name creates nothing.
        /// </summary>
        public void BeginFileTransfer(SharedLibrary.Helper.IxvaraFileInfo file)
        {
            EventLogger.Log("SYSTEM;Begin file transfer for file " + file.FileName);
            this.fBytesLoaded = 0.0;
            this.fBytesTotal = file.FileSize;
            if (!IsInFolder(this.FileSaveToPath, this.FileSaveToPath + @"\" + file.FileName))
            {
                throw new UnauthorizedAccessException(RM.GetString("FILE_NOT_FOUND") + ": " + file.FileName);
            }
            if (!Directory.Exists(this.FileSaveToPath))
            {
                Directory.CreateDirectory(this.FileSaveToPath);
            }
            this.BinaryOut = File.Open(this.FileSaveToPath + @"\" + file.FileName, FileMode.Create);
        }

        /// <summary>
        /// Closes any open output and clears CurrentFile, so the receive loop stops treating bytes
        /// as file data. It then zeroes progress and sends TransferEnd. Filelist and TransferMode
        /// are left unchanged; the incoming TransferEnd handler acts on TransferMode.
        /// </summary>
        public void EndTransfer()
        {
            EventLogger.Log("SYSTEM;End transfer");
            this.fBytesLoaded = 0.0;
            this.fBytesTotal = 0.0;
            NetworkClient.ProgressAll = 0;
            NetworkClient.ProgressFile = 0;
            if (this.BinaryOut != null)
            {
                this.BinaryOut.Close();
            }
            this.BinaryOut = null;
            this.CurrentFile = null;
            SharedLibrary.Network.NetworkMessage item = new SharedLibrary.Network.NetworkMessage(new List<string>(), SharedLibrary.Network.NetworkMessageFlag.TransferEnd);
            this.Send(item);
        }

        /// <summary>
        /// Can be called more than once; later calls find Connected false and client null, and only
        /// adjust the status.
        /// </summary>
        public void Stop()
        {
            if (this.Connected)
            {
                // The flag is cleared before sending Disconnect. If that send fails, Send calls
                // Stop again, and the cleared flag makes the second call skip sending, so the two
                // calls do not recurse.
                this.Connected = false;
                this.Send(new SharedLibrary.Network.NetworkMessage(new List<string>(), SharedLibrary.Network.NetworkMessageFlag.Disconnect));
            }
            // A running project keeps status Running after the connection drops; any other status
            // becomes Idle.
            if (this.Status != ServerStatus.Running)
            {
                this.Status = ServerStatus.Idle;
            }
            if (this.client != null)
            {
                try
                {
                    this.client.Close();
                    this.client = null;
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Writes only when a connected socket exists and otherwise drops the data silently. Any
        /// socket error shuts the connection down through Stop.
        /// </summary>
        public void Send(byte[] byteData)
        {
            try
            {
                if ((this.client != null) && this.client.Connected)
                {
                    this.client.Send(byteData, 0, byteData.Length, SocketFlags.None);
                }
            }
            catch (Exception)
            {
                this.Stop();
            }
        }

        /// <summary>
        /// Logs the type and serialized bytes, then sends them through the raw overload, sharing
        /// its silent drop and error handling.
        /// </summary>
        public void Send(SharedLibrary.Network.NetworkMessage msg)
        {
            EventLogger.Log("SYSTEM;Send network message of type" + msg.Type.ToString(), msg.GetBytes());
            this.Send(msg.GetBytes());
        }

        /// <summary>
        /// Connects, announces the status, then polls every 50 ms until the peer closes or the
        /// socket goes away. Each chunk is text for the frame parser or, while a file is open, raw
        /// file data counted toward progress. Completed files are verified before the next is
        /// requested. Errors are reported to the server while connected, then end in Stop and
        /// Program.Disconnect. The finally block closes the socket and the output file on every
        /// exit.
        /// </summary>
        private void StartClient()
        {
            try
            {
                // With the wireless watchdog on and no wireless link, the attempt fails at once
                // through the general error path.
                if (Program.WirelessWatchdogStatus && !Program.WirelessStatus)
                {
                    throw new Exception(RM.GetString("NO_WIRELESS_CONNECTION"));
                }
                this.ErrorOccured = false;
                this.sb = "";
                this.StatusText = RM.GetString("CONNECTING") + " " + this.IPAddress + ":" + this.Port;
                IPEndPoint remoteEP = new IPEndPoint(System.Net.IPAddress.Parse(this.IPAddress), this.Port);
                this.client = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // Receive buffer of 0x100000 bytes, which is 1 MiB.
                this.client.ReceiveBufferSize = 0x100000;
                this.client.Connect(remoteEP);
                // LocalEndPoint renders as address:port, so the text before the first colon is the
                // local IPv4 address used in ident messages.
                this.myIP = this.client.LocalEndPoint.ToString();
                this.myIP = this.myIP.Substring(0, this.myIP.IndexOf(":"));
                if (this.Status != ServerStatus.Running)
                {
                    this.Status = ServerStatus.Idle;
                }
                Program.UpdateProjectList = false;
                this.SendIdentMessage(this.Status);
                this.StatusText = RM.GetString("READY");
                // Connected turns true only after the first ident is sent. Stop and the error
                // handlers use it to decide whether the server can still be told anything.
                this.Connected = true;
                this.SendIdentMessage(this.Status);
                while ((this.client != null) && this.client.Connected)
                {
                    // Poll in read mode returning true with nothing available means the peer
                    // closed the connection, so the loop ends.
                    if (this.client.Poll(0, SelectMode.SelectRead) && (this.client.Available == 0))
                    {
                        break;
                    }
                    if (this.client.Available > 0)
                    {
                        this.bytes = null;
                        // The array is sized to what is waiting, but Receive may return fewer
                        // bytes, so BytesRead rather than the array length is used from here on.
                        this.bytes = new byte[this.client.Available];
                        this.BytesRead = this.client.Receive(this.bytes, 0, this.bytes.Length, SocketFlags.None);
                        if (this.BytesRead > 0)
                        {
                            // Without an open output file the chunk is text. It is appended to sb
                            // and parsed only once sb holds a "[MSG(" before a "MSG]"; incomplete
                            // frames wait in sb for later chunks.
                            if (this.BinaryOut == null)
                            {
                                this.sb = this.sb + Encoding.UTF8.GetString(this.bytes, 0, this.BytesRead);
                                if ((this.sb.IndexOf("[MSG(") > -1) && ((this.sb.IndexOf("MSG]") > -1) && (this.sb.IndexOf("[MSG(") < this.sb.IndexOf("MSG]"))))
                                {
                                    // Parsing may open a file. In that case this.bytes is replaced
                                    // with the text left after the frames, and the block below
                                    // writes it as the first file data.
                                    this.ProcessDataReceived();
                                }
                            }
                            // With a current file, the chunk counts as file data even if it was
                            // also parsed above. That is why sb is cleared at the end of this
                            // block, so the same text is not parsed again.
                            if (this.CurrentFile != null)
                            {
                                this.StatusText = RM.GetString("RECEIVING") + ": \"" + this.CurrentFile.FileName + "\" " + ((int)Math.Ceiling((double)(this.fBytesTotal / 1024.0))) + " KB";
                                if (this.BinaryOut != null)
                                {
                                    this.BinaryOut.Write(this.bytes, 0, this.BytesRead);
                                }
                                this.fBytesLoaded += this.BytesRead;
                                this.pBytesLoaded += this.BytesRead;
                                // For example, 3000000 of 12000000 bytes gives 25. Values above
                                // 100 are capped, since pBytesLoaded keeps counting when a file is
                                // requested again.
                                int num = (int)Math.Round((double)((this.pBytesLoaded / this.pBytesTotal) * 100.0));
                                int num2 = (int)Math.Round((double)((this.fBytesLoaded / this.fBytesTotal) * 100.0));
                                if (num <= 100)
                                {
                                    NetworkClient.ProgressAll = num;
                                }
                                else
                                {
                                    NetworkClient.ProgressAll = 100;
                                }
                                if (num2 <= 100)
                                {
                                    NetworkClient.ProgressFile = num2;
                                }
                                else
                                {
                                    NetworkClient.ProgressFile = 100;
                                }
                                // The file counts as complete once at least its declared size has
                                // arrived. The whole last chunk was written, so extra bytes make
                                // the length check fail and the file is requested again.
                                if (this.fBytesLoaded >= this.fBytesTotal)
                                {
                                    bool flag = false;
                                    if (this.BinaryOut != null)
                                    {
                                        this.BinaryOut.Flush();
                                        this.BinaryOut.Close();
                                        this.BinaryOut = null;
                                        Stream stream = null;
                                        try
                                        {
                                            // Reopens the file and hashes its contents; both the
                                            // digest in ByteArray2String form and the length must
                                            // match the file-list entry.
                                            stream = File.Open(this.FileSaveToPath + @"\" + this.CurrentFile.FileName, FileMode.Open);
                                            byte[] buffer2 = new byte[stream.Length];
                                            stream.Read(buffer2, 0, (int)stream.Length);
                                            if (this.ByteArray2String(MD5.Create().ComputeHash(buffer2)).Equals(this.CurrentFile.MD5) && (buffer2.Length == this.CurrentFile.FileSize))
                                            {
                                                flag = true;
                                                // Only a verified file leaves the list;
                                                // CheckFilelist then requests the next file or ends
                                                // the transfer.
                                                this.Filelist.Remove(this.CurrentFile);
                                                this.CheckFilelist();
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                        finally
                                        {
                                            if (stream != null)
                                            {
                                                stream.Close();
                                                stream = null;
                                            }
                                        }
                                    }
                                    // On a mismatch or any read error, the same file is requested
                                    // again and recreated from empty.
                                    if (!flag)
                                    {
                                        this.RequestCurrentFile();
                                    }
                                }
                                this.sb = "";
                            }
                        }
                    }
                    // Data that arrives during this pause waits in the socket buffer until the
                    // next poll.
                    Thread.Sleep(50);
                }
                this.Stop();
            }
            catch (ThreadAbortException)
            {
                // An aborted thread leaves without reporting; the finally block still closes the
                // socket and the file.
                return;
            }
            catch (OutOfMemoryException)
            {
                // Out of memory is reported while the server can still hear. The client then stops
                // and asks the program to disconnect, ignoring any disconnect failure.
                if (this.Connected)
                {
                    this.SendStatusMessage(RM.GetString("ERROR_MEMORY"));
                }
                this.Stop();
                this.StatusText = RM.GetString("ERROR_MEMORY");
                this.ErrorOccured = true;
                this.Stop();
                try
                {
                    Program.Disconnect();
                }
                catch (Exception)
                {
                }
            }
            catch (Exception exception)
            {
                if (this.Connected)
                {
                    this.SendStatusMessage(exception.Message);
                }
                // Only the first error is written to the log while Program.Server.LogErrorWritten
                // is unset; this code never clears the flag.
                if (!Program.Server.LogErrorWritten)
                {
                    Program.WriteLog(exception.Message + "\r\n" + exception.StackTrace + "\r\n" + exception.ToString());
                    Program.Server.LogErrorWritten = true;
                }
                this.Stop();
                this.StatusText = exception.Message;
                this.ErrorOccured = true;
                try
                {
                    Program.Disconnect();
                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // Runs on every exit path, including thread abort, so neither the socket nor a
                // half-written file stays open.
                if (this.client != null)
                {
                    this.client.Close();
                    this.client = null;
                }
                if (this.BinaryOut != null)
                {
                    this.BinaryOut.Close();
                    this.BinaryOut = null;
                }
            }
        }

        /// <summary>
        /// Cuts each complete frame out of sb in order of its start marker, turns it into a
        /// NetworkMessage and dispatches on its type. A trailing incomplete frame stops the loop
        /// and stays in sb. Replace removes every identical copy of a frame, so repeated identical
        /// messages in one buffer run once. Handler exceptions are not caught here and end the
        /// connection in StartClient.
        /// </summary>
        private void ProcessDataReceived()
        {
            while ((this.sb.Length > 0) && (this.sb.IndexOf("[MSG(") > -1))
            {
                this.data = this.sb;
                int index = this.data.IndexOf("[MSG(");
                // The end marker is searched from the start marker on. The frame runs through the
                // four characters of "MSG]"; for example, a start at 10 and an end marker at 40
                // give length 34.
                int num6 = this.data.IndexOf("MSG]", index);
                if (num6 < 0)
                {
                    break;
                }
                this.data2 = this.data.Substring(index, (num6 + 4) - index);
                this.data = this.data.Replace(this.data2, "");
                this.sb = this.data;
                SharedLibrary.Network.NetworkMessage networkMessage = new SharedLibrary.Network.NetworkMessage(this.data2);
                switch (networkMessage.Type)
                {
                    case SharedLibrary.Network.NetworkMessageFlag.IdentTransmission:
                        // The first field holds space-separated addresses. The first one with a
                        // dot and no colon, an IPv4 form, becomes ServerIP, falling back to
                        // loopback. A port that is not an integer throws and ends the connection.
                        if (networkMessage.Body.Count == 3)
                        {
                            string[] strArray = networkMessage.Body[0].Split(new char[] { ' ' });
                            string ipAddress = "127.0.0.1";
                            foreach (string str in strArray)
                            {
                                if (str.Contains(".") && !str.Contains(":"))
                                {
                                    ipAddress = str;
                                    break;
                                }
                            }
                            Program.MySettings.ServerIP = ipAddress;
                            Program.MySettings.ServerName = networkMessage.Body[1];
                            Program.MySettings.ServerPort = int.Parse(networkMessage.Body[2]);
                        }
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.RemoteDeleteProject:
                        if (networkMessage.Body.Count == 1)
                        {
                            // Deletion needs a name that resolves strictly inside the projects
                            // folder and exists. It runs on the UI thread of CurrentScreen, or of
                            // ProjectView if there is no screen; with neither, nothing happens.
                            if (IsInFolder(Program.PathProjects, Program.PathProjects + @"\" + networkMessage.Body[0]) && Directory.Exists(Program.PathProjects + @"\" + networkMessage.Body[0]))
                            {
                                EventLogger.Log("SYSTEM;Received network message of type 'Delete project' for project " + networkMessage.Body[0]);
                                if (Program.CurrentScreen != null)
                                {
                                    Program.CurrentScreen.BeginInvoke(Program.ProjectDeleteDelegate, new object[] { networkMessage.Body[0] });
                                }
                                else if (Program.ProjectView != null)
                                {
                                    Program.ProjectView.BeginInvoke(Program.ProjectDeleteDelegate, new object[] { networkMessage.Body[0] });
                                }
                            }
                            else
                            {
                                this.SendStatusMessage(RM.GetString("FILE_NOT_FOUND") + ": " + networkMessage.Body[0]);
                            }
                        }
                        break;

                    // Prepares the project folder and echoes the message back; files follow once
                    // RemoteFileList arrives.
                    case SharedLibrary.Network.NetworkMessageFlag.RemoteBeginProject:
                        if (networkMessage.Body.Count == 1)
                        {
                            Program.UpdateProjectList = false;
                            this.SendIdentMessage(ServerStatus.Loading);
                            this.BeginProjectTransfer(networkMessage.Body[0]);
                            this.Send(networkMessage);
                            this.StatusText = RM.GetString("FILELIST");
                        }
                        break;

                    // Replaces the pending list with the parsed entries and uses their summed
                    // sizes as the whole-transfer total. It then requests the first file, or ends
                    // at once if parsing yields no files.
                    case SharedLibrary.Network.NetworkMessageFlag.RemoteFileList:
                        if (networkMessage.Body.Count > 0)
                        {
                            Program.UpdateProjectList = false;
                            this.SendIdentMessage(ServerStatus.Loading);
                            this.Filelist = new List<SharedLibrary.Helper.IxvaraFileInfo>();
                            this.Filelist = SharedLibrary.Helper.IxvaraFileInfo.FromStringArray(networkMessage.Body);
                            this.pBytesTotal = SharedLibrary.Helper.IxvaraFileInfo.SumBytes(this.Filelist);
                            this.CheckFilelist();
                        }
                        break;

                    // In every mode the client afterwards returns to Idle and sends an empty
                    // status line.
                    case SharedLibrary.Network.NetworkMessageFlag.TransferEnd:
                        NetworkClient.ProgressAll = 0;
                        NetworkClient.ProgressFile = 0;
                        switch (this.TransferMode)
                        {
                            // UpdateProjectList is set whenever ExtractProject returns, including
                            // its silent return for a missing archive.
                            case TransferMode.Project:
                                this.SendStatusMessage(RM.GetString("EXTRACTING"));
                                try
                                {
                                    this.ExtractProject();
                                    Program.UpdateProjectList = true;
                                }
                                catch (Exception ex)
                                {
                                    // A failed extraction is reported, as a failed update is, and the list stays as it is.
                                    Program.ErrorOccured(RM.GetString("ERROR_PROJECT_LOAD") + ": " + ex.Message);
                                }
                                break;

                            case TransferMode.Update:
                                if (Directory.Exists(this.FileSaveToPath))
                                {
                                    // A downloaded file whose name contains PribeRelUpdate.msi but
                                    // differs from the fixed path is copied over the fixed name,
                                    // overwriting any older copy.
                                    foreach (string str2 in Directory.GetFiles(this.FileSaveToPath))
                                    {
                                        if (str2.Contains("PribeRelUpdate.msi") && !str2.Equals(this.FileSaveToPath + @"\PribeRelUpdate.msi"))
                                        {
                                            File.Copy(str2, this.FileSaveToPath + @"\PribeRelUpdate.msi", true);
                                            if (!str2.Equals("PribeRelUpdate.msi"))
                                            {
                                                File.Delete(str2);
                                            }
                                        }
                                    }
                                }
                                // The update starts only when the fixed-name installer exists;
                                // otherwise an update error is reported.
                                if (File.Exists(this.FileSaveToPath + @"\PribeRelUpdate.msi"))
                                {
                                    Program.DoUpdate();
                                }
                                else
                                {
                                    Program.ErrorOccured(RM.GetString("ERROR_UPDATE"));
                                }
                                break;
                        }
                        // Cleared after either branch, so a later TransferEnd without a new
                        // transfer only reports Idle.
                        this.TransferMode = TransferMode.None;
                        this.FileSaveToPath = "";
                        this.StatusText = RM.GetString("READY");
                        this.SendIdentMessage(ServerStatus.Idle);
                        this.SendStatusMessage("");
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.ProjectRun:
                        // The project name must resolve to name\name.ixvara inside the projects
                        // folder; an empty body does nothing.
                        if ((networkMessage.Body.Count > 0) && !IsInFolder(Program.MySettings.PathProjects, Program.MySettings.PathProjects + "\\" + networkMessage.Body[0] + "\\" + networkMessage.Body[0] + ".ixvara"))
                        {
                            this.SendStatusMessage(RM.GetString("FILE_NOT_FOUND") + ": " + networkMessage.Body[0]);
                        }
                        else if (networkMessage.Body.Count > 0)
                        {
                            // A running project is closed first. If closing fails, an error is
                            // shown and the new project is started anyway.
                            if (ProjectExecutor.IsRunning)
                            {
                                try
                                {
                                    ProjectExecutor.Close();
                                }
                                catch (Exception)
                                {
                                    Program.ErrorOccured(RM.GetString("CANNOT_END_PROJECT"));
                                }
                            }
                            this.Project2Execute = networkMessage.Body[0];
                            EventLogger.Log("SYSTEM;Received network message of type 'project run' for project " + this.Project2Execute);
                            ProjectExecutor.ProjectPath = Program.MySettings.PathProjects + "\\" + this.Project2Execute + "\\" + this.Project2Execute + ".ixvara";
                            ProjectExecutor.Run();
                            this.SendIdentMessage(ServerStatus.Running);
                        }
                        break;

                    // Errors while ending a project are logged rather than propagated, so the
                    // connection survives them.
                    case SharedLibrary.Network.NetworkMessageFlag.ProjectEnd:
                        try
                        {
                            EventLogger.Log("SYSTEM;Received network message of type 'project end'");
                            if (ProjectExecutor.IsRunning)
                            {
                                ProjectExecutor.Close();
                            }
                            Program.UpdateProjectList = false;
                            this.SendIdentMessage(ServerStatus.Idle);
                        }
                        catch (Exception exception)
                        {
                            Program.WriteLog("NetworkClient.ProcessDataReceived(): " + exception.Message + "\r\n" + exception.StackTrace);
                        }
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.Disconnect:
                        EventLogger.Log("SYSTEM;Received network message of type 'Quit'");
                        Program.Disconnect();
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.RequestIdent:
                        // Replies with the current status; the Status getter turns Unknown into
                        // Idle.
                        this.SendIdentMessage(this.Status);
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.UnlockKey:
                        if (networkMessage.Body.Count > 0)
                        {
                            EventLogger.Log("SYSTEM;Received network message of type 'unlock key'");
                            Program.MySettings.UnlockKey = networkMessage.Body[0];
                        }
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.UnlockKeyJukebox:
                        if (networkMessage.Body.Count > 0)
                        {
                            EventLogger.Log("SYSTEM;Received network message of type 'unlock key jukebox'");
                            Program.MySettings.UnlockKeyJukebox = networkMessage.Body[0];
                        }
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.BeginUpdate:
                        // Needs exactly name, size and MD5. A size that is not an integer throws
                        // and ends the connection. BeginUpdate sends its RequestFile before the
                        // echo below.
                        if (networkMessage.Body.Count == 3)
                        {
                            Program.UpdateProjectList = false;
                            this.SendIdentMessage(ServerStatus.Loading);
                            this.BeginUpdate(networkMessage.Body[0], int.Parse(networkMessage.Body[1]), networkMessage.Body[2]);
                            this.Send(networkMessage);
                            this.StatusText = RM.GetString("WAIT_FOR_UPDATE");
                        }
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.RequestDeviceList:
                        this.SendDeviceFileList();
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.ResetDevice:
                        EventLogger.Log("SYSTEM;Received network message of type 'reset device'");
                        Program.ResetDevice();
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.SaveSettings:
                        EventLogger.Log("SYSTEM;Received network message of type 'save settings'");
                        Program.SaveSettingsStatic();
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.RequestFile:
                        // The reply is raw file bytes from SendFile, not a framed message.
                        if (networkMessage.Body.Count == 1)
                        {
                            this.SendFile(networkMessage.Body[0]);
                        }
                        break;

                    case SharedLibrary.Network.NetworkMessageFlag.ResetStartupProject:
                        // Stores the name without checking that the project exists, and sets
                        // UpdateProjectList.
                        if (networkMessage.Body.Count == 1)
                        {
                            EventLogger.Log("SYSTEM;Received network message of type 'set startup project' with project name " + networkMessage.Body[0]);
                            Program.MySettings.StartupProject = networkMessage.Body[0];
                            Program.UpdateProjectList = true;
                        }
                        break;
                }
            }
            // The unparsed remainder becomes the current chunk, so when a handler has opened a
            // file, StartClient writes this text as its first bytes. For example, a buffer holding
            // one frame followed by 100 characters leaves those 100 characters.
            this.bytes = Encoding.UTF8.GetBytes(this.data);
            this.BytesRead = this.bytes.Length;
        }

        /// <summary>
        /// Lists every .txt file in Program.CommonAppDataPath as three body entries: the name
        /// relative to that folder, the length in bytes, and the MD5 in ByteArray2String form. Two
        /// files give six entries; none gives an empty body.
        /// </summary>
        private void SendDeviceFileList()
        {
            string[] files = Directory.GetFiles(Program.CommonAppDataPath, "*.txt");
            string[] strArray2 = new string[files.Length * 3];
            long length = 0L;
            int index = 0;
            for (int i = 0; i < files.Length; i++)
            {
                using (FileStream stream = File.Open(files[i], FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    length = stream.Length;
                    files[i] = files[i].Replace(Program.CommonAppDataPath + @"\", "");
                    strArray2[index] = files[i];
                    strArray2[index + 1] = length.ToString();
                    byte[] buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, (int)stream.Length);
                    strArray2[index + 2] = this.ByteArray2String(MD5.Create().ComputeHash(buffer)) ?? "";
                }
                index += 3;
            }
            List<string> item = new List<string>();
            item.AddRange(strArray2);
            SharedLibrary.Network.NetworkMessage message = new SharedLibrary.Network.NetworkMessage(item, SharedLibrary.Network.NetworkMessageFlag.ResponseDeviceList);
            this.Send(message);
        }


        /// <summary>
        /// Returns true only when path resolves strictly below folder. Both are made absolute,
        /// slashes become backslashes and the root gets one trailing backslash, then a
        /// case-insensitive prefix test runs. For example, folder C:\P with path C:\P\..\X resolves
        /// to C:\X and fails, and C:\P itself fails for not being longer than C:\P\. An empty
        /// folder means the current drive root, and any resolution exception returns false.
        /// </summary>
        private static bool IsInFolder(string folder, string path)
        {
            try
            {
                string root = Path.GetFullPath(string.IsNullOrEmpty(folder) ? @"\" : folder).Replace('/', '\\').TrimEnd('\\') + @"\";
                string full = Path.GetFullPath(path).Replace('/', '\\');
                return (full.Length > root.Length) && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Joins the decimal value of each byte with no separator; for example, bytes 1, 200 and 15
        /// give "120015". File-list MD5 values must use this form to match.
        /// </summary>
        private string ByteArray2String(byte[] src)
        {
            string str = "";
            for (int i = 0; i < src.Length; i++)
            {
                str = str + src[i].ToString();
            }
            return str;
        }

        /// <summary>
        /// Makes the list head current, opens its output file and asks the server for it; an empty
        /// list does nothing. Opening first means a rejected name throws before any request is
        /// sent.
        /// </summary>
        private void RequestCurrentFile()
        {
            if (this.Filelist.Count > 0)
            {
                this.CurrentFile = this.Filelist[0];
                this.BeginFileTransfer(this.CurrentFile);
                SharedLibrary.Network.NetworkMessage item = new SharedLibrary.Network.NetworkMessage(new List<string>(new string[] { this.Filelist[0].FileName }), SharedLibrary.Network.NetworkMessageFlag.RequestFile);
                this.Send(item);
            }
        }


        /// <summary>
        /// Reads and writes Program.Server.Status, so the status is shared with the rest of the
        /// program; an Unknown value becomes Idle on read.
        /// </summary>
        public ServerStatus Status
        {
            get
            {
                if (Program.Server.Status == ServerStatus.Unknown)
                {
                    Program.Server.Status = ServerStatus.Idle;
                }
                return Program.Server.Status;
            }
            set
            {
                Program.Server.Status = value;
            }
        }
        /// <summary>
        /// The setter always ends with the given value stored; the comparison only skips rewriting
        /// an equal one.
        /// </summary>
        public string StatusText
        {
            get
            {
                return this.innerStatusText;
            }
            set
            {
                if (this.innerStatusText == null)
                {
                    this.innerStatusText = value;
                }
                else if (!this.innerStatusText.Equals(value))
                {
                    this.innerStatusText = value;
                }
            }
        }
    }
}

/*
 * Loads a device driver description from a sectioned text file of key=value lines, keeps its
 * connection settings and a list of SCSerialDriverFunction entries, and can write it back with
 * Save or pass it through ISerializable. LoadFromFile sends each trimmed line to ReadHeader or
 * ReadParameter, which share the ReadMode and tmp_Function fields. A bracketed header switches
 * between driver settings and a new function, and the pending function joins Functions when the
 * next header or the end of the file arrives. GenerateEvents then turns each function in turn into
 * an IxvaraEvent. Its Send text is reduced from quoted text and hex tokens to raw characters,
 * split at #pause( macros, and given typed parameters by ProcessSendPart and GenerateParameter.
 * ReceiveAck and ExecuteAck are built into return events by ProcessReturnEvent.
 */
using SharedLibrary.Code;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// Marked serializable and implementing ISerializable, so a formatter calls GetObjectData to
    /// write the fields under fixed key names and calls the protected constructor below to read
    /// them back. The key strings in both places must stay identical.
    /// </summary>
    [Serializable()]
    public class SerialDriver : System.Runtime.Serialization.ISerializable
    {
        #region Variables
        /// <summary>
        /// Header fields filled by ReadParameter from the driver section of the file. FileName is
        /// not read from the file; LoadFromFile derives it from the path.
        /// </summary>
        public string Name = "";
        public string Version = "";
        public string Date = "";
        public string Author = "";
        public string Comment = "";
        public string FileName = "";

        /// <summary>
        /// Completed functions in file order. A function stays in tmp_Function while its section is
        /// being read, and it is only appended here when the next function header or the end of the
        /// file is reached.
        /// </summary>
        public List<SCSerialDriverFunction> Functions;

        // Serial Settings
        public string Databits = "";
        public string Parity = "";
        public string Baudrate = "";
        // Network Settings
        public string Network = "";
        /// <summary>
        /// Network holds the raw value of the Network key. Save treats exactly "1" as network mode
        /// and otherwise writes the serial settings.
        /// </summary>
        public string NetworkIP = "";
        public string NetworkPort = "";
        public string ReconnectInterval = "";
        /// <summary>
        /// NetworkProtocol is not read under its own name. ReadParameter sets it to "UDP" or "TCP"
        /// from the NetworkUDP key, and LoadFromFile falls back to "TCP" when it is still empty
        /// after parsing.
        /// </summary>
        public string NetworkProtocol = "";
        public string Stopbits = "";
        #endregion
        #region Konstruktor

        /// <summary>
        /// Creates an empty driver with a new Functions list and every text setting set to an empty
        /// string. LoadFromFile relies on this when it checks NetworkProtocol.Length after parsing.
        /// </summary>
        public SerialDriver()
        {
            this.Functions = new List<SCSerialDriverFunction>();
            this.Name = "";
            this.Version = "";
            this.Date = "";
            this.Author = "";
            this.Comment = "";
            this.FileName = "";
            this.Databits = "";
            this.Parity = "";
            this.Baudrate = "";
            this.Network = "";
            this.NetworkIP = "";
            this.NetworkPort = "";
            this.ReconnectInterval = "";
            this.NetworkProtocol = "";
            this.Stopbits = "";
        }

        /// <summary>
        /// Reads the core keys without a guard, so a stream lacking Name, Version, Date, Author,
        /// Comment or Functions makes GetValue throw out of this constructor. Field initializers
        /// still run for this constructor, so keys read in the guarded blocks below stay empty
        /// strings when they are absent.
        /// </summary>
        protected SerialDriver(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext ctxt)
        {
            //Get the values from info and assign them to the appropriate properties
            this.Name = (string)info.GetValue("Name", typeof(string));
            this.Version = (string)info.GetValue("Version", typeof(string));
            this.Date = (string)info.GetValue("Date", typeof(string));
            this.Author = (string)info.GetValue("Author", typeof(string));
            this.Comment = (string)info.GetValue("Comment", typeof(string));
            this.Functions = (List<SCSerialDriverFunction>)info.GetValue("Functions", typeof(List<SCSerialDriverFunction>));

            // FileName has its own guard, so streams written without this key still load, with
            // FileName left empty.
            try
            {
                this.FileName = (string)info.GetValue("FileName", typeof(string));
            }
            catch (Exception) { }


            // Serial Settings for _Old driver, to be less compatible is better than not to be compatible
            try
            {
                // All nine settings share one guard, and GetValue throws on the first missing key,
                // so the block stops there. For example, a stream whose first absent key is
                // Network gets Databits, Parity and Baudrate, but Network and every setting after
                // it stay empty.
                this.Databits = (string)info.GetValue("Databits", typeof(string));
                this.Parity = (string)info.GetValue("Parity", typeof(string));
                this.Baudrate = (string)info.GetValue("Baudrate", typeof(string));
                this.Network = (string)info.GetValue("Network", typeof(string));
                this.NetworkIP = (string)info.GetValue("NetworkIP", typeof(string));
                this.NetworkPort = (string)info.GetValue("NetworkPort", typeof(string));
                this.ReconnectInterval = (string)info.GetValue("ReconnectInterval", typeof(string));
                this.NetworkProtocol = (string)info.GetValue("NetworkProtocol", typeof(string));
                this.Stopbits = (string)info.GetValue("Stopbits", typeof(string));
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Writes every public setting, the Functions list and FileName under the names the
        /// deserialization constructor reads. Renaming a key here without renaming it there sends
        /// the value into the guarded blocks, where it is skipped, or makes the core reads throw.
        /// </summary>
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext ctxt)
        {
            //Add the values to the SerializationInfo
            info.AddValue("Name", this.Name);
            info.AddValue("Version", this.Version);
            info.AddValue("Date", this.Date);
            info.AddValue("Author", this.Author);
            info.AddValue("Comment", this.Comment);
            // Functions is stored as one value, so the formatter must be able to serialize the
            // list together with each of its elements.
            info.AddValue("Functions", this.Functions);
            // Serial Settings
            info.AddValue("Databits", this.Databits);
            info.AddValue("Parity", this.Parity);
            info.AddValue("Baudrate", this.Baudrate);
            info.AddValue("Network", this.Network);
            info.AddValue("NetworkIP", this.NetworkIP);
            info.AddValue("NetworkPort", this.NetworkPort);
            info.AddValue("ReconnectInterval", this.ReconnectInterval);
            info.AddValue("NetworkProtocol", this.NetworkProtocol);
            info.AddValue("Stopbits", this.Stopbits);
            info.AddValue("FileName", this.FileName);
        }
        #endregion
        #region static methods
        /// <summary>
        /// Parses a driver file into a new SerialDriver. It returns null for an empty filename or
        /// on any failure, because the outer catch swallows I/O errors as well as the exception
        /// built by the inner catch. The line-numbered message therefore never reaches the caller.
        /// </summary>
        public static SerialDriver LoadFromFile(string filename)
        {
            try
            {
                if (filename == "") return null;

                SerialDriver new_driver = new SerialDriver();
                // FileName is the bare name: the parent directory plus a backslash and every
                // ".ptd" are cut out, so a path ending in \Projector.ptd yields "Projector".
                new_driver.FileName = filename.Replace(System.IO.Directory.GetParent(filename) + "\\", "").Replace(".ptd", "");

                // Read the File
                FileStream fs = File.Open(filename, FileMode.Open);
                // The whole file is read into one buffer, sized from the stream length, before
                // decoding.
                byte[] file = new byte[fs.Length];
                fs.Read(file, 0, file.Length);
                fs.Close();

                // The text is decoded with Encoding.Default. Carriage returns are then dropped and
                // the text is split at line feeds, so CRLF and LF files give the same lines.
                string[] lines = Encoding.Default.GetString(file).Replace("\r", "").Split(new Char[] { '\n' });

                // Process file
                int linecounter = 1;
                // checkline holds the current trimmed line so the error message below can quote
                // it.
                string checkline = null;
                try
                {
                    foreach (string line in lines)
                    {
                        checkline = line.Trim();
                        // Blank or whitespace-only lines are skipped, but linecounter still counts
                        // them, so the reported number matches the line in the file.
                        if (checkline.Length > 0)
                        {

                            // Header check
                            if (checkline.StartsWith("["))
                            {
                                // A line is a header only when its trimmed text begins with '['.
                                // Every other non-empty line is treated as a key=value pair for
                                // whichever section ReadHeader selected last.
                                new_driver.ReadHeader(checkline);
                            }
                            else
                            {
                                new_driver.ReadParameter(checkline);
                            }
                        }
                        // The counter is raised after processing, so while a line is being handled
                        // it holds that line's 1-based number.
                        linecounter++;
                    }
                    // Add the last function that was tmp by now
                    if (new_driver.tmp_Function != null) new_driver.Functions.Add(new_driver.tmp_Function);
                    // The last function section has no later header to flush it, so it was
                    // appended just before this check. A file without a NetworkUDP key leaves
                    // NetworkProtocol empty, and it gets "TCP" here.
                    if (new_driver.NetworkProtocol.Length == 0)
                    {
                        new_driver.NetworkProtocol = "TCP";
                    }
                    return new_driver;
                }
                catch (Exception ex)
                {
                    throw new System.Exception("Line " + linecounter + ":" + ex.Message + "\r\n" + checkline);
                }
            }
            catch
            {
                return null;
            }
        }
        #endregion
        #region Read Functions
        /// <summary>
        /// Parsing state shared by ReadHeader and ReadParameter. It starts in header mode, so
        /// key=value lines before any bracketed section are stored as driver settings.
        /// </summary>
        private SerialDriverReadMode ReadMode = SerialDriverReadMode.ReadDriverHeader;
        /// <summary>
        /// Splits one key=value line and stores the value in a driver field or in tmp_Function,
        /// depending on ReadMode. Keys are compared after lowercasing but are not trimmed, so a
        /// space before '=' leaves the key unmatched. Values are kept exactly as written. Lines
        /// without '=' and unknown keys are ignored, and a key given twice keeps its last value.
        /// </summary>
        private void ReadParameter(string line)
        {
            try
            {
                string[] newline_parts = line.Split(new Char[] { '=' });

                //Syntax Fehler in der CNV Datei
                if (newline_parts.Length > 2)
                {
                    // Only the first '=' separates key from value. The remaining pieces are joined
                    // back with '=', so Send=A=B gives the value "A=B".
                    for (int i = 2; i < newline_parts.Length; i++)
                    {
                        newline_parts[1] += "=" + newline_parts[i];
                    }

                    // Cutting the array to two entries lets the length check below accept the
                    // rejoined line.
                    newline_parts = new string[2] { newline_parts[0], newline_parts[1] };
                }


                // Split parameter values
                if (newline_parts.Length == 2)
                {
                    switch (this.ReadMode)
                    {
                        case SerialDriverReadMode.ReadDriverHeader:     // Read driver settings

                            switch (newline_parts[0].ToLower())
                            {
                                case "name":
                                    this.Name = newline_parts[1];
                                    break;
                                case "version":
                                    this.Version = newline_parts[1];
                                    break;
                                case "date":
                                    this.Date = newline_parts[1];
                                    break;
                                case "author":
                                    this.Author = newline_parts[1];
                                    break;
                                case "comment":
                                    this.Comment = newline_parts[1];
                                    break;
                                case "databits":
                                    this.Databits = newline_parts[1];
                                    break;
                                case "parity":
                                    this.Parity = newline_parts[1];
                                    break;
                                case "baudrate":
                                    this.Baudrate = newline_parts[1];
                                    break;
                                case "network":
                                    this.Network = newline_parts[1];
                                    break;
                                case "networkip":
                                    this.NetworkIP = newline_parts[1];
                                    break;
                                case "networkport":
                                    this.NetworkPort = newline_parts[1];
                                    break;
                                case "reconnectinterval":
                                    this.ReconnectInterval = newline_parts[1];
                                    break;
                                case "networkudp":
                                    // NetworkUDP is a flag: exactly "1" selects UDP, and any other
                                    // value, including "true" or "01", selects TCP.
                                    if (newline_parts[1].Equals("1")) this.NetworkProtocol = "UDP";
                                    else this.NetworkProtocol = "TCP";
                                    break;
                                case "stopbits":
                                    this.Stopbits = newline_parts[1];
                                    break;
                            }
                            break;


                        case SerialDriverReadMode.ReadDriverBody:   // Read functions                          
                            // In body mode tmp_Function already exists, because the ReadHeader
                            // branch that switches to this mode also creates it.
                            switch (newline_parts[0].ToLower())
                            {
                                case "id":
                                    this.tmp_Function.ID = newline_parts[1];
                                    break;
                                case "subid":
                                    this.tmp_Function.SubID = newline_parts[1];
                                    break;
                                case "shortname":
                                    this.tmp_Function.ShortName = newline_parts[1];
                                    break;
                                case "info":
                                    this.tmp_Function.Info = newline_parts[1];
                                    break;
                                case "par1":
                                    this.tmp_Function.Par1 = newline_parts[1];
                                    break;
                                case "par2":
                                    this.tmp_Function.Par2 = newline_parts[1];
                                    break;
                                case "par3":
                                    this.tmp_Function.Par3 = newline_parts[1];
                                    break;
                                case "par4":
                                    this.tmp_Function.Par4 = newline_parts[1];
                                    break;
                                case "par5":
                                    this.tmp_Function.Par5 = newline_parts[1];
                                    break;
                                case "par6":
                                    this.tmp_Function.Par6 = newline_parts[1];
                                    break;
                                case "par7":
                                    this.tmp_Function.Par7 = newline_parts[1];
                                    break;
                                case "par8":
                                    this.tmp_Function.Par8 = newline_parts[1];
                                    break;
                                case "par9":
                                    this.tmp_Function.Par9 = newline_parts[1];
                                    break;
                                case "par10":
                                    this.tmp_Function.Par10 = newline_parts[1];
                                    break;
                                case "send":
                                    this.tmp_Function.Send = newline_parts[1];
                                    break;
                                case "receiveack":
                                    this.tmp_Function.ReceiveAck = newline_parts[1];
                                    break;
                                case "executeack":
                                    this.tmp_Function.ExecuteAck = newline_parts[1];
                                    break;
                                case "ret1":
                                    this.tmp_Function.Ret1 = newline_parts[1];
                                    break;
                                case "ret2":
                                    this.tmp_Function.Ret2 = newline_parts[1];
                                    break;
                                case "ret3":
                                    this.tmp_Function.Ret3 = newline_parts[1];
                                    break;
                                case "ret4":
                                    this.tmp_Function.Ret4 = newline_parts[1];
                                    break;
                                case "ret5":
                                    this.tmp_Function.Ret5 = newline_parts[1];
                                    break;
                                case "ret6":
                                    this.tmp_Function.Ret6 = newline_parts[1];
                                    break;
                                case "ret7":
                                    this.tmp_Function.Ret7 = newline_parts[1];
                                    break;
                                case "ret8":
                                    this.tmp_Function.Ret8 = newline_parts[1];
                                    break;
                                case "ret9":
                                    this.tmp_Function.Ret9 = newline_parts[1];
                                    break;
                                case "ret10":
                                    this.tmp_Function.Ret10 = newline_parts[1];
                                    break;
                                case "receivetimeout":
                                case "recivetimeout": //Spelling mistake, corrected for compatibility reasons
                                    try
                                    {
                                        // Each numeric key falls back to 0 when int.Parse fails,
                                        // so a malformed number never stops loading. Save later
                                        // leaves out a timeout or retry count of 0.
                                        this.tmp_Function.ReceiveTimeout = int.Parse(newline_parts[1]);
                                    }
                                    catch
                                    {
                                        this.tmp_Function.ReceiveTimeout = 0;
                                    }
                                    break;
                                case "executetimeout":
                                    try
                                    {
                                        this.tmp_Function.ExecuteTimeout = int.Parse(newline_parts[1]);
                                    }
                                    catch
                                    {
                                        this.tmp_Function.ExecuteTimeout = 0;
                                    }
                                    break;
                                case "icon":
                                    try
                                    {
                                        this.tmp_Function.Icon = int.Parse(newline_parts[1]);
                                    }
                                    catch
                                    {
                                        this.tmp_Function.Icon = 0;
                                    }
                                    break;
                                case "retries":
                                    try
                                    {
                                        this.tmp_Function.Retries = int.Parse(newline_parts[1]);
                                    }
                                    catch
                                    {
                                        this.tmp_Function.Retries = 0;
                                    }
                                    break;

                            }
                            break;
                    }
                }
            }
            catch (Exception)
            {
                // Any other failure inside this method is rethrown with a fixed message, which
                // LoadFromFile prefixes with the line number.
                throw new System.Exception("Invalid Parameters");
            }
        }
        /// <summary>
        /// The function whose section is being read. It is null until the first function header.
        /// </summary>
        private SCSerialDriverFunction tmp_Function = null;
        /// <summary>
        /// Handles a bracketed line. Every '[' and ']' is removed. "Driver" in any case returns to
        /// header mode, and any other name starts a new function after the previous one is flushed
        /// into Functions.
        /// </summary>
        private void ReadHeader(string line)
        {
            line = line.Replace("[", "").Replace("]", "");
            switch (line.ToLower())
            {
                case "driver":
                    this.ReadMode = SerialDriverReadMode.ReadDriverHeader;
                    break;

                default:
                    this.ReadMode = SerialDriverReadMode.ReadDriverBody;

                    // Add last function to the functionlist
                    if (this.tmp_Function != null)
                        this.Functions.Add(this.tmp_Function);

                    // Generate the new function and fill with default values
                    this.tmp_Function = new SCSerialDriverFunction();

                    // Check if we have a group and a command name together
                    string[] funktion_parts = line.Split(new char[] { ':' });
                    // One colon splits group and name, so [Power:On] gives group "Power" and name
                    // "On". With no colon the whole text is the name. With two or more colons only
                    // the text before the first colon is kept as the name, so [A:B:C] gives "A".
                    if (funktion_parts.Length == 2)
                    {
                        this.tmp_Function.GroupName = funktion_parts[0];
                        this.tmp_Function.Name = funktion_parts[1];
                    }
                    else
                    {
                        this.tmp_Function.Name = funktion_parts[0];
                    }
                    break;
            }
        }
        #endregion
        #region Convert Serial to IxvaraEvents
        /// <summary>
        /// Builds one command per function, in list order. Each starts as a Send command named
        /// "Group:Name" or just Name. Its Send text is normalized and then either turned into macro
        /// sub-commands or processed directly. A non-empty ReceiveAck or ExecuteAck adds a return
        /// event, and if that event has any Ret parameters the command becomes a Get. An exception
        /// in any function stops the whole list.
        /// </summary>
        public List<IxvaraCommand> GenerateEvents()
        {
            List<IxvaraCommand> events = new List<IxvaraCommand>();

                for (int i = 0; i < this.Functions.Count; i++)
                {
                    try
                    {
                        IxvaraEvent new_event = new IxvaraEvent();
                        // A missing or empty group gives just the function name, matching how
                        // ReadHeader stores headers without a colon.
                        if (this.Functions[i].GroupName != null && this.Functions[i].GroupName != "")
                        {
                            new_event.Name = this.Functions[i].GroupName + ":" + this.Functions[i].Name;
                        }
                        else
                        {
                            new_event.Name = this.Functions[i].Name;
                        }

                        new_event.CommandType = CommandType.Send;
                        new_event.Description = this.Functions[i].Info;
                        // new_event starts with an empty parameter list. In the macro case that
                        // list stays empty, because the parameters go to each part instead.
                        new_event.Parameters = new List<IxvaraCommandParameter>();
                        //Normalize Strings
                        #region Normalize Strings
                        char[] charssend = this.Functions[i].Send.ToCharArray();
                        string send = "";
                        // This first pass pads quotes with spaces, so the later split on spaces
                        // sees each quoted text as separate tokens. wasSpaceSign starts true,
                        // which means the next quote is taken as an opening one.
                        bool wasSpaceSign = true;
                        for (int c = 0; c < charssend.Length; c++)
                        {
                            // For Send 0x01"Hello"0x0D, the opening quote follows '1' and becomes
                            // space-plus-quote, and the closing quote is followed by '0' and
                            // becomes quote-plus-space, giving 0x01 "Hello" 0x0D. A quote next to
                            // a space, at the very start, or closing at the very end is copied as
                            // is and only flips the open/closed state.
                            if (charssend[c] == (char)34)
                            {
                                if (wasSpaceSign == true & c > 0 && charssend[c - 1] != (char)32)
                                {
                                    send += " \"";
                                    wasSpaceSign = false;
                                }
                                else if (wasSpaceSign == false & c > 0 && c + 1 < charssend.Length && charssend[c + 1] != (char)32)
                                {
                                    send += "\" ";
                                    wasSpaceSign = true;
                                }
                                else
                                {
                                    send += "\"";
                                    wasSpaceSign = !wasSpaceSign;
                                }
                            }
                            else
                            {
                                send += charssend[c].ToString();
                            }
                        }

                        // The padded text is split at single spaces. Repeated spaces give empty
                        // tokens, which add nothing outside quotes but add a space inside them.
                        string[] send_parts = send.Split(new char[] { (char)32 });
                        string modified_send = "";


                        // Text must be beween "", spaces can be in send
                        bool textmode = false;
                        // Tokens are joined without separators unless they are inside quotes. In
                        // the example, 0x01 and 0x0D go through HexEncoding and Encoding.Default
                        // into characters, and "Hello" opens and closes in one token, so its
                        // quotes are removed and the text is added. "Hello World" spans two
                        // tokens: the first turns textmode on, and the second ends with a quote,
                        // turns it off and is added after a space.
                        for (int i2 = 0; i2 < send_parts.Length; i2++)
                        {
                            send_parts[i2] = send_parts[i2].Trim();
                            if (send_parts[i2].StartsWith("\""))
                            {
                                textmode = true;
                                if (send_parts[i2].EndsWith("\""))
                                {
                                    textmode = false;
                                }
                                send_parts[i2] = send_parts[i2].Replace("\"", "");
                                modified_send += send_parts[i2];
                            }
                            else if (textmode)
                            {
                                // Inside quotes every token is kept as text, even one that looks
                                // like hex, and only a token ending in a quote closes the text. An
                                // unclosed quote keeps the rest of the Send text as text.
                                if (send_parts[i2].EndsWith("\""))
                                {
                                    textmode = false;
                                    send_parts[i2] = send_parts[i2].Replace("\"", "");
                                }
                                modified_send += " " + send_parts[i2];
                            }
                            else
                            {
                                // Outside quotes, a token is treated as hex when it starts with 0x
                                // or $, starts with h or H, or ends with h or H, checked in that
                                // order. Every h and H in such a token is removed, so any unquoted
                                // word beginning or ending with h is converted as hex. Other
                                // tokens, including #pause(...) and typed placeholders, are copied
                                // unchanged.
                                if (send_parts[i2].StartsWith("0x"))
                                {
                                    // Hex Zahlen _Old Style
                                    int hex_count = 0;
                                    modified_send += Encoding.Default.GetString(SharedLibrary.Helper.HexEncoding.GetBytes(send_parts[i2].Replace("0x", ""), out hex_count));
                                }
                                else if (send_parts[i2].StartsWith("$"))
                                {
                                    // Hex Zahlen _Old Style
                                    int hex_count = 0;
                                    modified_send += Encoding.Default.GetString(SharedLibrary.Helper.HexEncoding.GetBytes(send_parts[i2].Replace("$", ""), out hex_count));
                                }
                                else if (send_parts[i2].StartsWith("h") || send_parts[i2].StartsWith("H"))
                                {
                                    // Hex Zahlen neuer Style
                                    int hex_count = 0;
                                    modified_send += Encoding.Default.GetString(SharedLibrary.Helper.HexEncoding.GetBytes(send_parts[i2].Replace("h", "").Replace("H", ""), out hex_count));
                                }
                                else if (send_parts[i2].EndsWith("h") || send_parts[i2].EndsWith("H"))
                                {
                                    // Hex Zahlen neuer Style 2
                                    int hex_count = 0;
                                    modified_send += Encoding.Default.GetString(SharedLibrary.Helper.HexEncoding.GetBytes(send_parts[i2].Replace("h", "").Replace("H", ""), out hex_count));
                                }
                                else
                                {
                                    modified_send += send_parts[i2];
                                }
                            }
                        }
                        #endregion
                        //MACRO COMMANDS !!!
                        #region MACRO COMMANDS!!
                        List<string> macros = new List<string>() { };

                        // Macro handling only starts when #pause( occurs, matched in any case.
                        // Otherwise the normalized text goes straight to ProcessSendPart on
                        // new_event.
                        if (modified_send.ToLower().IndexOf("#pause(") > -1)
                        {
                            #region Search in the modified_send for the macroSearch command
                            int currentpos = 0;
                            // Walks the text and cuts it into plain parts and pause parts. For
                            // ABC#pause(500)DEF the marker is at 3, so "ABC" is added. The first
                            // ')' after it is at 13, giving the 11-character part #pause(500).
                            // currentpos then moves to 14, and the remaining "DEF" is added after
                            // the loop, for three parts.
                            while (modified_send.ToLower().IndexOf("#pause(", currentpos) > -1)
                            {
                                string prepart = modified_send.Substring(currentpos, modified_send.ToLower().IndexOf("#pause(", currentpos) - currentpos);
                                if (prepart.Length > 0)
                                {
                                    macros.Add(prepart);
                                }
                                // The ')' is searched in the original text starting from the
                                // marker, so each pause part ends at the first closing parenthesis
                                // after its marker.
                                string pausepart = modified_send.Substring(modified_send.ToLower().IndexOf("#pause(", currentpos), (modified_send.IndexOf(")", modified_send.ToLower().IndexOf("#pause(", currentpos)) - modified_send.ToLower().IndexOf("#pause(", currentpos)) + 1);

                                macros.Add(pausepart);
                                currentpos = modified_send.ToLower().IndexOf("#pause(", currentpos) + pausepart.Length;
                            }
                            // Text after the last pause becomes a final part. Text that ends with
                            // a pause adds nothing here.
                            if (currentpos < modified_send.Length)
                            {
                                macros.Add(modified_send.Substring(currentpos));
                            }
                            #endregion

                            // Each part becomes its own command, cloned from new_event after its
                            // name, type and description were set. The clone's macro list is
                            // cleared and it gets a new parameter list of its own.
                            new_event.MakroCommands = new List<IxvaraCommand>(macros.Count);
                            for (int m = 0; m < macros.Count; m++)
                            {
                                IxvaraCommand newevent = (IxvaraCommand)new_event.Clone();
                                newevent.MakroCommands = null;
                                newevent.Parameters = new List<IxvaraCommandParameter>();

                                // Every non-pause part receives all of the function's non-empty
                                // Par parameters, whether or not that part contains their
                                // placeholders.
                                ProcessSendPart(this.Functions[i], newevent, macros[m]);

                                new_event.MakroCommands.Add(newevent);
                            }
                        }
                        else
                        {
                            ProcessSendPart(this.Functions[i], new_event, modified_send);
                        }

                        #endregion
                        //Macro commands end
                        // Process ReceiveAck, lese am Device 
                        #region Receive ACK
                        if (this.Functions[i].ReceiveAck != null && this.Functions[i].ReceiveAck != "")
                        {
                            // The receive acknowledgement uses ReceiveTimeout, and the execute
                            // acknowledgement below uses ExecuteTimeout. Either return event with
                            // at least one Ret parameter makes the command a Get, and the later
                            // execute check never sets it back to Send.
                            new_event.ReturnCommandReceive = this.ProcessReturnEvent(this.Functions[i], this.Functions[i].ReceiveAck, this.Functions[i].ReceiveTimeout);

                            if (new_event.ReturnCommandReceive != null)
                            {
                                if (new_event.ReturnCommandReceive.Parameters.Count > 0)
                                {
                                    new_event.CommandType = CommandType.Get;
                                }
                            }
                        }

                        #endregion
                        // Process ExecuteAck
                        #region Execute ACK
                        if (this.Functions[i].ExecuteAck != null && this.Functions[i].ExecuteAck != "")
                        {
                            new_event.ReturnCommandExecute = this.ProcessReturnEvent(this.Functions[i], this.Functions[i].ExecuteAck, this.Functions[i].ExecuteTimeout);

                            if (new_event.ReturnCommandExecute != null)
                            {
                                if (new_event.ReturnCommandExecute.Parameters.Count > 0)
                                {
                                    new_event.CommandType = CommandType.Get;
                                }
                            }
                        }
                        #endregion

                        // The icon number is copied unchanged from the function.
                        new_event.DriverIcon = this.Functions[i].Icon;
                        events.Add((IxvaraCommand)new_event);
                    }
                    catch (Exception ex)
                    {
                        // Any failure in one function aborts the loop and reaches the caller,
                        // naming the function and its send pattern.
                        throw new Exception(Components.RM.GetString("ERROR") + ": " + this.Functions[i].Name + "\r\n" + this.Functions[i].Send + "\r\n" + ex.Message);
                    }
                }
            // The list holds the functions in the same order as Functions, and it is empty when
            // there are none.
            return events;
        }
        /// <summary>
        /// Generate a Receive/execute-confirmation event
        /// </summary>
        private IxvaraEvent ProcessReturnEvent(SCSerialDriverFunction function, string ReceiveValue, int Timeout)
        {
            // Builds the expected reply pattern. The text is normalized as in GenerateEvents, the
            // types of the (Ret1) to (Ret10) placeholders are read from it, type tags are removed,
            // and the remaining bytes become Values with one parameter for each placeholder found.
            IxvaraEvent new_event = new IxvaraEvent();
            new_event.Parameters = new List<IxvaraCommandParameter>();
            // The timeout is stored unchanged, so a missing or unparsable timeout key gives 0
            // here.
            new_event.ReturnCommandTimeout = Timeout;

            #region Normalize Strings
            // Same quote padding and token rules as the Send text in GenerateEvents. A change to
            // one copy needs the same change in the other, so that replies and commands stay
            // encoded alike.
            char[] charssend = ReceiveValue.ToCharArray();
            string send = "";
            bool wasSpaceSign = true;
            for (int c = 0; c < charssend.Length; c++)
            {
                if (charssend[c] == (char)34)
                {
                    if (wasSpaceSign == true & c > 0 && charssend[c - 1] != (char)32)
                    {
                        send += " \"";
                        wasSpaceSign = false;
                    }
                    else if (wasSpaceSign == false & c > 0 && c + 1 < charssend.Length && charssend[c + 1] != (char)32)
                    {
                        send += "\" ";
                        wasSpaceSign = true;
                    }
                    else
                    {
                        send += "\"";
                        wasSpaceSign = !wasSpaceSign;
                    }
                }
                else
                {
                    send += charssend[c].ToString();
                }
            }

            string[] send_parts = send.Split(new char[] { (char)32 });
            string modified_send = "";


            // Text must be beween "", spaces can be in send
            bool textmode = false;
            for (int i = 0; i < send_parts.Length; i++)
            {
                send_parts[i] = send_parts[i].Trim();
                if (send_parts[i].StartsWith("\""))
                {
                    textmode = true;
                    if (send_parts[i].EndsWith("\""))
                    {
                        textmode = false;
                    }
                    send_parts[i] = send_parts[i].Replace("\"", "");
                    modified_send += send_parts[i];
                }
                else if (textmode)
                {
                    if (send_parts[i].EndsWith("\""))
                    {
                        textmode = false;
                        send_parts[i] = send_parts[i].Replace("\"", "");
                    }
                    modified_send += " " + send_parts[i];
                }
                else
                {
                    if (send_parts[i].StartsWith("0x"))
                    {
                        // Hex Zahlen _Old Style
                        int hex_count = 0;
                        modified_send += Encoding.Default.GetString(SharedLibrary.Helper.HexEncoding.GetBytes(send_parts[i].Replace("0x", ""), out hex_count));
                    }
                    else if (send_parts[i].StartsWith("$"))
                    {
                        // Hex Zahlen _Old Style
                        int hex_count = 0;
                        modified_send += Encoding.Default.GetString(SharedLibrary.Helper.HexEncoding.GetBytes(send_parts[i].Replace("$", ""), out hex_count));
                    }
                    else if (send_parts[i].StartsWith("h") || send_parts[i].StartsWith("H"))
                    {
                        // Hex Zahlen neuer Style
                        int hex_count = 0;
                        modified_send += Encoding.Default.GetString(SharedLibrary.Helper.HexEncoding.GetBytes(send_parts[i].Replace("h", "").Replace("H", ""), out hex_count));
                    }
                    else if (send_parts[i].EndsWith("h") || send_parts[i].EndsWith("H"))
                    {
                        // Hex Zahlen neuer Style 2
                        int hex_count = 0;
                        modified_send += Encoding.Default.GetString(SharedLibrary.Helper.HexEncoding.GetBytes(send_parts[i].Replace("h", "").Replace("H", ""), out hex_count));
                    }
                    else
                    {
                        modified_send += send_parts[i];
                    }
                }
            }
            #endregion

            // Every Ret placeholder starts as a used String parameter. The checks below narrow the
            // type or drop placeholders that are absent from the text.
            ParameterType Ret1Type = ParameterType.String;
            ParameterType Ret2Type = ParameterType.String;
            ParameterType Ret3Type = ParameterType.String;
            ParameterType Ret4Type = ParameterType.String;
            ParameterType Ret5Type = ParameterType.String;
            ParameterType Ret6Type = ParameterType.String;
            ParameterType Ret7Type = ParameterType.String;
            ParameterType Ret8Type = ParameterType.String;
            ParameterType Ret9Type = ParameterType.String;
            ParameterType Ret10Type = ParameterType.String;


            bool willUseRet1 = true;
            bool willUseRet2 = true;
            bool willUseRet3 = true;
            bool willUseRet4 = true;
            bool willUseRet5 = true;
            bool willUseRet6 = true;
            bool willUseRet7 = true;
            bool willUseRet8 = true;
            bool willUseRet9 = true;
            bool willUseRet10 = true;


            int mode = 1;


            #region Check Ret1-Ret10 in send
            // For each placeholder the first matching prefix wins, in the order decimal, byte,
            // word, long, compared in lower case. "#word(Ret1)" gives a Word parameter, (Ret1)
            // without a prefix stays a used String, and a placeholder missing from the text is
            // dropped. "(ret10)" does not contain "(ret1)", so Ret1 and Ret10 are told apart.
            if (modified_send.ToLower().IndexOf("decimal(ret1)") > -1)
            {
                Ret1Type = ParameterType.Decimal;
            }
            else if (modified_send.ToLower().IndexOf("byte(ret1)") > -1)
            {
                Ret1Type = ParameterType.Byte;
            }
            else if (modified_send.ToLower().IndexOf("word(ret1)") > -1)
            {
                Ret1Type = ParameterType.Word;
            }
            else if (modified_send.ToLower().IndexOf("long(ret1)") > -1)
            {
                Ret1Type = ParameterType.Long;
            }
            else if (modified_send.ToLower().Contains("(ret1)") == false)
            {
                willUseRet1 = false;
            }

            if (modified_send.ToLower().IndexOf("decimal(ret2)") > -1)
            {
                Ret2Type = ParameterType.Decimal;
            }
            else if (modified_send.ToLower().IndexOf("byte(ret2)") > -1)
            {
                Ret2Type = ParameterType.Byte;
            }
            else if (modified_send.ToLower().IndexOf("word(ret2)") > -1)
            {
                Ret2Type = ParameterType.Word;
            }
            else if (modified_send.ToLower().IndexOf("long(ret2)") > -1)
            {
                Ret2Type = ParameterType.Long;
            }
            else if (modified_send.ToLower().Contains("(ret2)") == false)
            {
                willUseRet2 = false;
            }

            if (modified_send.ToLower().IndexOf("decimal(ret3)") > -1)
            {
                Ret3Type = ParameterType.Decimal;
            }
            else if (modified_send.ToLower().IndexOf("byte(ret3)") > -1)
            {
                Ret3Type = ParameterType.Byte;
            }
            else if (modified_send.ToLower().IndexOf("word(ret3)") > -1)
            {
                Ret3Type = ParameterType.Word;
            }
            else if (modified_send.ToLower().IndexOf("long(ret3)") > -1)
            {
                Ret3Type = ParameterType.Long;
            }
            else if (modified_send.ToLower().Contains("(ret3)") == false)
            {
                willUseRet3 = false;
            }

            if (modified_send.ToLower().IndexOf("decimal(ret4)") > -1)
            {
                Ret4Type = ParameterType.Decimal;
            }
            else if (modified_send.ToLower().IndexOf("byte(ret4)") > -1)
            {
                Ret4Type = ParameterType.Byte;
            }
            else if (modified_send.ToLower().IndexOf("word(ret4)") > -1)
            {
                Ret4Type = ParameterType.Word;
            }
            else if (modified_send.ToLower().IndexOf("long(ret4)") > -1)
            {
                Ret4Type = ParameterType.Long;
            }
            else if (modified_send.ToLower().Contains("(ret4)") == false)
            {
                willUseRet4 = false;
            }


            if (modified_send.ToLower().IndexOf("decimal(ret5)") > -1)
            {
                Ret5Type = ParameterType.Decimal;
            }
            else if (modified_send.ToLower().IndexOf("byte(ret5)") > -1)
            {
                Ret5Type = ParameterType.Byte;
            }
            else if (modified_send.ToLower().IndexOf("word(ret5)") > -1)
            {
                Ret5Type = ParameterType.Word;
            }
            else if (modified_send.ToLower().IndexOf("long(ret5)") > -1)
            {
                Ret5Type = ParameterType.Long;
            }
            else if (modified_send.ToLower().Contains("(ret5)") == false)
            {
                willUseRet5 = false;
            }


            if (modified_send.ToLower().IndexOf("decimal(ret6)") > -1)
            {
                Ret6Type = ParameterType.Decimal;
            }
            else if (modified_send.ToLower().IndexOf("byte(ret6)") > -1)
            {
                Ret6Type = ParameterType.Byte;
            }
            else if (modified_send.ToLower().IndexOf("word(ret6)") > -1)
            {
                Ret6Type = ParameterType.Word;
            }
            else if (modified_send.ToLower().IndexOf("long(ret6)") > -1)
            {
                Ret6Type = ParameterType.Long;
            }
            else if (modified_send.ToLower().Contains("(ret6)") == false)
            {
                willUseRet6 = false;
            }

            if (modified_send.ToLower().IndexOf("decimal(ret7)") > -1)
            {
                Ret7Type = ParameterType.Decimal;
            }
            else if (modified_send.ToLower().IndexOf("byte(ret7)") > -1)
            {
                Ret7Type = ParameterType.Byte;
            }
            else if (modified_send.ToLower().IndexOf("word(ret7)") > -1)
            {
                Ret7Type = ParameterType.Word;
            }
            else if (modified_send.ToLower().IndexOf("long(ret7)") > -1)
            {
                Ret7Type = ParameterType.Long;
            }
            else if (modified_send.ToLower().Contains("(ret7)") == false)
            {
                willUseRet7 = false;
            }


            if (modified_send.ToLower().IndexOf("decimal(ret8)") > -1)
            {
                Ret8Type = ParameterType.Decimal;
            }
            else if (modified_send.ToLower().IndexOf("byte(ret8)") > -1)
            {
                Ret8Type = ParameterType.Byte;
            }
            else if (modified_send.ToLower().IndexOf("word(ret8)") > -1)
            {
                Ret8Type = ParameterType.Word;
            }
            else if (modified_send.ToLower().IndexOf("long(ret8)") > -1)
            {
                Ret8Type = ParameterType.Long;
            }
            else if (modified_send.ToLower().Contains("(ret8)") == false)
            {
                willUseRet8 = false;
            }

            if (modified_send.ToLower().IndexOf("decimal(ret9)") > -1)
            {
                Ret9Type = ParameterType.Decimal;
            }
            else if (modified_send.ToLower().IndexOf("byte(ret9)") > -1)
            {
                Ret9Type = ParameterType.Byte;
            }
            else if (modified_send.ToLower().IndexOf("word(ret9)") > -1)
            {
                Ret9Type = ParameterType.Word;
            }
            else if (modified_send.ToLower().IndexOf("long(ret9)") > -1)
            {
                Ret9Type = ParameterType.Long;
            }
            else if (modified_send.ToLower().Contains("(ret9)") == false)
            {
                willUseRet9 = false;
            }


            if (modified_send.ToLower().IndexOf("decimal(ret10)") > -1)
            {
                Ret10Type = ParameterType.Decimal;
            }
            else if (modified_send.ToLower().IndexOf("byte(ret10)") > -1)
            {
                Ret10Type = ParameterType.Byte;
            }
            else if (modified_send.ToLower().IndexOf("word(ret10)") > -1)
            {
                Ret10Type = ParameterType.Word;
            }
            else if (modified_send.ToLower().IndexOf("long(ret10)") > -1)
            {
                Ret10Type = ParameterType.Long;
            }
            else if (modified_send.ToLower().Contains("(ret10)") == false)
            {
                willUseRet10 = false;
            }
            #endregion
            // Only the type tags are removed, in all-lowercase and capitalized spellings, and
            // #data is removed too. The placeholder itself stays, so "#word(Ret1)" leaves "(Ret1)"
            // in Values for the parameter's Placeholder to match. Other spellings such as #WORD
            // stay in the text.
            modified_send = modified_send.Replace("#decimal", "");
            modified_send = modified_send.Replace("#Decimal", "");
            modified_send = modified_send.Replace("#byte", "");
            modified_send = modified_send.Replace("#Byte", "");
            modified_send = modified_send.Replace("#data", "");
            modified_send = modified_send.Replace("#Data", "");
            modified_send = modified_send.Replace("#word", "");
            modified_send = modified_send.Replace("#Word", "");
            modified_send = modified_send.Replace("#long", "");
            modified_send = modified_send.Replace("#Long", "");

            if (mode != 0)
            {
                // Values holds the reply pattern as Encoding.Default bytes, placeholders included.
                new_event.Values = new List<byte>(Encoding.Default.GetBytes(modified_send));

                #region Ret1-Ret10 in send

                if (willUseRet1 == true)
                {
                    // GenerateParameter builds its placeholder as "(ParN)", so Label and
                    // Placeholder are overwritten right after: the label with the raw Ret text
                    // from the file and the placeholder with "(RetN)".
                    new_event.Parameters.Add(GenerateParameter(function.Ret1, 1, Ret1Type));
                    new_event.Parameters[new_event.Parameters.Count - 1].Label = function.Ret1;
                    new_event.Parameters[new_event.Parameters.Count - 1].Placeholder = "(Ret1)";
                }

                if (willUseRet2 == true)
                {
                    new_event.Parameters.Add(GenerateParameter(function.Ret2, 2, Ret2Type));
                    new_event.Parameters[new_event.Parameters.Count - 1].Label = function.Ret2;
                    new_event.Parameters[new_event.Parameters.Count - 1].Placeholder = "(Ret2)";
                }

                if (willUseRet3 == true)
                {
                    new_event.Parameters.Add(GenerateParameter(function.Ret3, 3, Ret3Type));
                    new_event.Parameters[new_event.Parameters.Count - 1].Label = function.Ret3;
                    new_event.Parameters[new_event.Parameters.Count - 1].Placeholder = "(Ret3)";
                }

                if (willUseRet4 == true)
                {
                    new_event.Parameters.Add(GenerateParameter(function.Ret4, 3, Ret4Type));
                    new_event.Parameters[new_event.Parameters.Count - 1].Label = function.Ret4;
                    new_event.Parameters[new_event.Parameters.Count - 1].Placeholder = "(Ret4)";
                }
                if (willUseRet5 == true)
                {
                    new_event.Parameters.Add(GenerateParameter(function.Ret5, 3, Ret5Type));
                    new_event.Parameters[new_event.Parameters.Count - 1].Label = function.Ret5;
                    new_event.Parameters[new_event.Parameters.Count - 1].Placeholder = "(Ret5)";
                }
                if (willUseRet6 == true)
                {
                    new_event.Parameters.Add(GenerateParameter(function.Ret6, 3, Ret6Type));
                    new_event.Parameters[new_event.Parameters.Count - 1].Label = function.Ret6;
                    new_event.Parameters[new_event.Parameters.Count - 1].Placeholder = "(Ret6)";
                }
                if (willUseRet7 == true)
                {
                    new_event.Parameters.Add(GenerateParameter(function.Ret7, 3, Ret7Type));
                    new_event.Parameters[new_event.Parameters.Count - 1].Label = function.Ret7;
                    new_event.Parameters[new_event.Parameters.Count - 1].Placeholder = "(Ret7)";
                }
                if (willUseRet8 == true)
                {
                    new_event.Parameters.Add(GenerateParameter(function.Ret8, 3, Ret8Type));
                    new_event.Parameters[new_event.Parameters.Count - 1].Label = function.Ret8;
                    new_event.Parameters[new_event.Parameters.Count - 1].Placeholder = "(Ret8)";
                }
                if (willUseRet9 == true)
                {
                    new_event.Parameters.Add(GenerateParameter(function.Ret9, 3, Ret9Type));
                    new_event.Parameters[new_event.Parameters.Count - 1].Label = function.Ret9;
                    new_event.Parameters[new_event.Parameters.Count - 1].Placeholder = "(Ret9)";
                }
                if (willUseRet10 == true)
                {
                    new_event.Parameters.Add(GenerateParameter(function.Ret10, 3, Ret10Type));
                    new_event.Parameters[new_event.Parameters.Count - 1].Label = function.Ret10;
                    new_event.Parameters[new_event.Parameters.Count - 1].Placeholder = "(Ret10)";
                }

                #endregion
            }
            else
            {
                new_event = null;
            }
            return new_event;
        }

        /// <summary>
        /// Fills one command from a piece of normalized Send text. Null or empty text, or a null
        /// command, leaves the command untouched. A piece starting with #pause( becomes a Wait
        /// command. Any other piece gets its Par types from the text, has its type tags stripped,
        /// gets Values set to its bytes, and receives one parameter per non-empty Par field.
        /// </summary>
        private void ProcessSendPart(SCSerialDriverFunction function, IxvaraCommand insert, string modified_send)
        {
            if (modified_send != null && modified_send.Length > 0 && insert != null)
            {

                //SPECIAL Commands
                if ((modified_send.ToLower().StartsWith("#pause(") == true))//Wait command
                {
                    // The pause piece gets a fixed two-byte value, the name "Wait", connection
                    // index 0 and one Decimal parameter named WaitTime.
                    insert.Values = new List<byte>() { 0xbe, 0x00 };
                    insert.Name = "Wait";
                    insert.ConnectionIndex = 0;
                    insert.CommandType = CommandType.Send;
                    insert.Parameters = new List<IxvaraCommandParameter>() { 
                        new IxvaraCommandParameter(1, "WaitTime", 0, ParameterType.Decimal)
                    };
                    // The number between the parentheses becomes the wait value, so #pause(500)
                    // gives 500. Text that is not an integer makes Int32.Parse throw, and
                    // GenerateEvents reports that error with the function name.
                    insert.Parameters[0].Value = Int32.Parse(modified_send.ToLower().Replace("#pause(", "").Replace(")", ""));
                }
                else
                {//Normal Command

                    // Normal commands get connection index -1, while Wait commands get 0.
                    insert.ConnectionIndex = -1;
                    ParameterType Par1Type = ParameterType.String;
                    ParameterType Par2Type = ParameterType.String;
                    ParameterType Par3Type = ParameterType.String;
                    ParameterType Par4Type = ParameterType.String;
                    ParameterType Par5Type = ParameterType.String;
                    ParameterType Par6Type = ParameterType.String;
                    ParameterType Par7Type = ParameterType.String;
                    ParameterType Par8Type = ParameterType.String;
                    ParameterType Par9Type = ParameterType.String;
                    ParameterType Par10Type = ParameterType.String;


                    #region Check Par1-Par10 in send
                    // Uses the same prefix order as the Ret placeholders, but here the check only
                    // sets a type. Which Par parameters get added depends on the function's
                    // fields, not on whether a placeholder occurs in the text.
                    if (modified_send.ToLower().IndexOf("decimal(par1)") > -1)
                    {
                        Par1Type = ParameterType.Decimal;
                    }
                    else if (modified_send.ToLower().IndexOf("byte(par1)") > -1)
                    {
                        Par1Type = ParameterType.Byte;
                    }
                    else if (modified_send.ToLower().IndexOf("word(par1)") > -1)
                    {
                        Par1Type = ParameterType.Word;
                    }
                    else if (modified_send.ToLower().IndexOf("long(par1)") > -1)
                    {
                        Par1Type = ParameterType.Long;
                    }
                    else
                    {
                        Par1Type = ParameterType.String;
                    }


                    if (modified_send.ToLower().IndexOf("decimal(par2)") > -1)
                    {
                        Par2Type = ParameterType.Decimal;
                    }
                    else if (modified_send.ToLower().IndexOf("byte(par2)") > -1)
                    {
                        Par2Type = ParameterType.Byte;
                    }
                    else if (modified_send.ToLower().IndexOf("word(par2)") > -1)
                    {
                        Par2Type = ParameterType.Word;
                    }
                    else if (modified_send.ToLower().IndexOf("long(par2)") > -1)
                    {
                        Par2Type = ParameterType.Long;
                    }
                    else
                    {
                        Par2Type = ParameterType.String;
                    }


                    if (modified_send.ToLower().IndexOf("decimal(par3)") > -1)
                    {
                        Par3Type = ParameterType.Decimal;
                    }
                    else if (modified_send.ToLower().IndexOf("byte(par3)") > -1)
                    {
                        Par3Type = ParameterType.Byte;
                    }
                    else if (modified_send.ToLower().IndexOf("word(par3)") > -1)
                    {
                        Par3Type = ParameterType.Word;
                    }
                    else if (modified_send.ToLower().IndexOf("long(par3)") > -1)
                    {
                        Par3Type = ParameterType.Long;
                    }
                    else
                    {
                        Par3Type = ParameterType.String;
                    }


                    if (modified_send.ToLower().IndexOf("decimal(par4)") > -1)
                    {
                        Par4Type = ParameterType.Decimal;
                    }
                    else if (modified_send.ToLower().IndexOf("byte(par4)") > -1)
                    {
                        Par4Type = ParameterType.Byte;
                    }
                    else if (modified_send.ToLower().IndexOf("word(par4)") > -1)
                    {
                        Par4Type = ParameterType.Word;
                    }
                    else if (modified_send.ToLower().IndexOf("long(par4)") > -1)
                    {
                        Par4Type = ParameterType.Long;
                    }
                    else
                    {
                        Par4Type = ParameterType.String;
                    }


                    if (modified_send.ToLower().IndexOf("decimal(par5)") > -1)
                    {
                        Par5Type = ParameterType.Decimal;
                    }
                    else if (modified_send.ToLower().IndexOf("byte(par5)") > -1)
                    {
                        Par5Type = ParameterType.Byte;
                    }
                    else if (modified_send.ToLower().IndexOf("word(par5)") > -1)
                    {
                        Par5Type = ParameterType.Word;
                    }
                    else if (modified_send.ToLower().IndexOf("long(par5)") > -1)
                    {
                        Par5Type = ParameterType.Long;
                    }
                    else
                    {
                        Par5Type = ParameterType.String;
                    }


                    if (modified_send.ToLower().IndexOf("decimal(par6)") > -1)
                    {
                        Par6Type = ParameterType.Decimal;
                    }
                    else if (modified_send.ToLower().IndexOf("byte(par6)") > -1)
                    {
                        Par6Type = ParameterType.Byte;
                    }
                    else if (modified_send.ToLower().IndexOf("word(par6)") > -1)
                    {
                        Par6Type = ParameterType.Word;
                    }
                    else if (modified_send.ToLower().IndexOf("long(par6)") > -1)
                    {
                        Par6Type = ParameterType.Long;
                    }
                    else
                    {
                        Par6Type = ParameterType.String;
                    }


                    if (modified_send.ToLower().IndexOf("decimal(par7)") > -1)
                    {
                        Par7Type = ParameterType.Decimal;
                    }
                    else if (modified_send.ToLower().IndexOf("byte(par7)") > -1)
                    {
                        Par7Type = ParameterType.Byte;
                    }
                    else if (modified_send.ToLower().IndexOf("word(par7)") > -1)
                    {
                        Par7Type = ParameterType.Word;
                    }
                    else if (modified_send.ToLower().IndexOf("long(par7)") > -1)
                    {
                        Par7Type = ParameterType.Long;
                    }
                    else
                    {
                        Par7Type = ParameterType.String;
                    }


                    if (modified_send.ToLower().IndexOf("decimal(par8)") > -1)
                    {
                        Par8Type = ParameterType.Decimal;
                    }
                    else if (modified_send.ToLower().IndexOf("byte(par8)") > -1)
                    {
                        Par8Type = ParameterType.Byte;
                    }
                    else if (modified_send.ToLower().IndexOf("word(par8)") > -1)
                    {
                        Par8Type = ParameterType.Word;
                    }
                    else if (modified_send.ToLower().IndexOf("long(par8)") > -1)
                    {
                        Par8Type = ParameterType.Long;
                    }
                    else
                    {
                        Par8Type = ParameterType.String;
                    }


                    if (modified_send.ToLower().IndexOf("decimal(par9)") > -1)
                    {
                        Par9Type = ParameterType.Decimal;
                    }
                    else if (modified_send.ToLower().IndexOf("byte(par9)") > -1)
                    {
                        Par9Type = ParameterType.Byte;
                    }
                    else if (modified_send.ToLower().IndexOf("word(par9)") > -1)
                    {
                        Par9Type = ParameterType.Word;
                    }
                    else if (modified_send.ToLower().IndexOf("long(par9)") > -1)
                    {
                        Par9Type = ParameterType.Long;
                    }
                    else
                    {
                        Par9Type = ParameterType.String;
                    }


                    if (modified_send.ToLower().IndexOf("decimal(par10)") > -1)
                    {
                        Par10Type = ParameterType.Decimal;
                    }
                    else if (modified_send.ToLower().IndexOf("byte(par10)") > -1)
                    {
                        Par10Type = ParameterType.Byte;
                    }
                    else if (modified_send.ToLower().IndexOf("word(par10)") > -1)
                    {
                        Par10Type = ParameterType.Word;
                    }
                    else if (modified_send.ToLower().IndexOf("long(par10)") > -1)
                    {
                        Par10Type = ParameterType.Long;
                    }
                    else
                    {
                        Par10Type = ParameterType.String;
                    }
                    #endregion

                    // Tags are removed only in the spellings listed, which leaves "(ParN)" in the
                    // bytes.
                    modified_send = modified_send.Replace("#decimal", "");
                    modified_send = modified_send.Replace("#Decimal", "");
                    modified_send = modified_send.Replace("#byte", "");
                    modified_send = modified_send.Replace("#Byte", "");
                    modified_send = modified_send.Replace("#data", "");
                    modified_send = modified_send.Replace("#Data", "");
                    modified_send = modified_send.Replace("#word", "");
                    modified_send = modified_send.Replace("#Word", "");
                    modified_send = modified_send.Replace("#long", "");
                    modified_send = modified_send.Replace("#Long", "");

                    insert.Values = new List<byte>(Encoding.Default.GetBytes(modified_send));
                    // Parameters are appended from Par1 to Par10 and empty fields are skipped.
                    // With only Par1 and Par3 set, the list holds two entries, whose placeholders
                    // are (Par1) and (Par3).
                    if (function.Par1 != null && function.Par1 != "")
                    {
                        insert.Parameters.Add(this.GenerateParameter(function.Par1, 1, Par1Type));
                    }

                    if (function.Par2 != null && function.Par2 != "")
                    {
                        insert.Parameters.Add(this.GenerateParameter(function.Par2, 2, Par2Type));
                    }

                    if (function.Par3 != null && function.Par3 != "")
                    {
                        insert.Parameters.Add(this.GenerateParameter(function.Par3, 3, Par3Type));
                    }

                    if (function.Par4 != null && function.Par4 != "")
                    {
                        insert.Parameters.Add(this.GenerateParameter(function.Par4, 4, Par4Type));
                    }

                    if (function.Par5 != null && function.Par5 != "")
                    {
                        insert.Parameters.Add(this.GenerateParameter(function.Par5, 5, Par5Type));
                    }

                    if (function.Par6 != null && function.Par6 != "")
                    {
                        insert.Parameters.Add(this.GenerateParameter(function.Par6, 6, Par6Type));
                    }

                    if (function.Par7 != null && function.Par7 != "")
                    {
                        insert.Parameters.Add(this.GenerateParameter(function.Par7, 7, Par7Type));
                    }

                    if (function.Par8 != null && function.Par8 != "")
                    {
                        insert.Parameters.Add(this.GenerateParameter(function.Par8, 8, Par8Type));
                    }

                    if (function.Par9 != null && function.Par9 != "")
                    {
                        insert.Parameters.Add(this.GenerateParameter(function.Par9, 9, Par9Type));
                    }

                    if (function.Par10 != null && function.Par10 != "")
                    {
                        insert.Parameters.Add(this.GenerateParameter(function.Par10, 10, Par10Type));
                    }
                }
            }
        }

        /// <summary>
        /// Turns a Par or Ret text into a parameter with placeholder "(ParN)", a name, a default
        /// and a range. Only texts containing DATA, NUMBER or VALUE, in any case, are examined
        /// further. All others keep the type passed in, -255 for both bounds, a default of 0 and
        /// the whole text as the name.
        /// </summary>
        private IxvaraCommandParameter GenerateParameter(string par, int n, ParameterType type)
        {
            int min_val = -255;
            int max_val = -255;
            object defaultvalue = 0;
            string parameter_name = par;

            // Check for String
            if (par.ToUpper().IndexOf("DATA") > -1 || par.ToUpper().IndexOf("NUMBER") > -1 || par.ToUpper().IndexOf("VALUE") > -1)
            {
                // Further parsing needs either a parenthesized list with a comma inside, as in
                // Number(0,100), or any comma together with DATA, as in Data,Text. A text that
                // matches only through VALUE reaches neither branch below and keeps the defaults.
                if (((par.IndexOf("(") > -1 && par.IndexOf(",") > par.IndexOf("(") && par.IndexOf(")") > par.IndexOf(","))) || (par.IndexOf(",") > -1 && par.ToUpper().IndexOf("DATA") > -1))
                {
                    // DataType String
                    if (par.ToUpper().IndexOf("DATA") > -1)
                    {
                        // DATA forces a String parameter with an empty default, replacing the type
                        // taken from the send text.
                        type = ParameterType.String;
                        min_val = -255;
                        max_val = -255;
                        defaultvalue = "";

                        // Parameternamen im DATA-Parameter berücksichtigen
                        try
                        {
                            // The name is whatever follows the first comma after the closing
                            // parenthesis, or after the first comma when there is no parenthesized
                            // list, so Data,Text gives "Text". If no comma follows the
                            // parenthesis, IndexOf returns -1, and Substring(0) keeps the whole
                            // text.
                            if (par.IndexOf("(") > -1 && par.IndexOf(",") > par.IndexOf("(") && par.IndexOf(")") > par.IndexOf(","))
                            {
                                parameter_name = par.Substring(parameter_name.IndexOf(",", par.IndexOf(")")) + 1);
                            }
                            else
                            {
                                parameter_name = par.Substring(parameter_name.IndexOf(",") + 1);
                            }
                        }
                        catch (Exception)
                        {
                            parameter_name = par;
                        }
                    }

                    // Numbertype with min and max
                    else if (par.ToUpper().IndexOf("NUMBER") > -1)
                    {
                        try
                        {
                            // Number(0,100),Volume traces like this: the text before the first ')'
                            // is Number(0,100, and removing Number( leaves 0,100, so the minimum
                            // is 0, the maximum is 100 and the default is 0. Only number( and
                            // Number( are stripped, so NUMBER(0,100) does not parse and goes to
                            // the catch below.
                            string[] parts = par.Substring(0, par.IndexOf(")")).Replace("number(", "").Replace("Number(", "").Replace(")", "").Split(new char[] { ',' });
                            min_val = int.Parse(parts[0].Trim());
                            max_val = int.Parse(parts[1].Trim());
                            defaultvalue = min_val;

                            // Parameternamen im DATA-Parameter berücksichtigen
                            try
                            {
                                if (par.IndexOf("(") > -1 && par.IndexOf(",") > par.IndexOf("(") && par.IndexOf(")") > par.IndexOf(","))
                                {
                                    // In the same example the comma after ')' is at 13, so the
                                    // name becomes "Volume".
                                    parameter_name = par.Substring(parameter_name.IndexOf(",", par.IndexOf(")")) + 1);
                                }
                                else
                                {
                                    parameter_name = par.Substring(parameter_name.IndexOf(",") + 1);
                                }
                            }
                            catch (Exception)
                            {
                                parameter_name = par;
                            }
                        }
                        catch (Exception)
                        {
                            // A range that does not parse resets the bounds, default and name to
                            // the values used for unparsed texts. The type passed in is kept.
                            min_val = -255;
                            max_val = -255;
                            parameter_name = par;
                            defaultvalue = 0;
                        }
                    }
                }
            }

            if (parameter_name != null && parameter_name.Length > 0)
            {
                // The name is trimmed, so "Number(0,100), Volume" still yields "Volume".
                parameter_name = parameter_name.Trim();
            }

            // The placeholder is built from n, so callers building Ret parameters overwrite it
            // afterwards.
            return new IxvaraCommandParameter("(Par" + n + ")", parameter_name, defaultvalue, type, min_val, max_val);
        }

        /// <summary>
        /// Writes the driver as text in the layout LoadFromFile reads: a [Driver] section and a
        /// blank line, then one section per function, each followed by a blank line. An existing
        /// file is replaced, and a write error closes the file and is rethrown to the caller.
        /// </summary>
        public void Save(string driverFilename)
        {
            List<string> output = new List<string>();
            output.Add("[Driver]");
            output.Add("Name=" + this.Name);
            output.Add("Version=" + this.Version);
            output.Add("Date=" + this.Date);
            output.Add("Author=" + this.Author);
            output.Add("Comment=" + this.Comment);
            // Exactly "1" writes the network keys, with NetworkUDP=1 only when the protocol is
            // "UDP". Any other Network value writes Network=0 and the serial keys.
            // ReconnectInterval is not among the written keys, so it is empty after a saved file
            // is loaded again.
            if (this.Network == "1")
            {
                output.Add("Network=1");
                if (this.NetworkProtocol == "UDP")
                {
                    output.Add("NetworkUDP=1");
                }
                else
                {
                    output.Add("NetworkUDP=0");
                }
                output.Add("NetworkIP=" + this.NetworkIP);
                output.Add("NetworkPort=" + this.NetworkPort);
            }
            else
            {
                output.Add("Network=0");
                output.Add("Baudrate=" + this.Baudrate);
                output.Add("Databits=" + this.Databits);
                output.Add("Stopbits=" + this.Stopbits);
                output.Add("Parity=" + this.Parity);
            }
            output.Add("");

            foreach (SCSerialDriverFunction function in this.Functions)
            {
                string functionHeader = "";
                // The header uses the [Group:Name] form that ReadHeader splits. A group that is
                // blank after trimming gives [Name].
                if (function.GroupName.Trim() != "")
                {
                    functionHeader = "[" + function.GroupName + ":" + function.Name + "]";
                }
                else
                {
                    functionHeader = "[" + function.Name + "]";
                }
                output.Add(functionHeader);
                // Text fields are written only when they are not blank, while Icon, ID and SubID
                // are always written. Trim is called on each text field, so these fields must not
                // be null here.
                if (function.ShortName.Trim() != "")
                    output.Add("ShortName=" + function.ShortName);
                output.Add("Icon=" + function.Icon);
                if (function.Info.Trim() != "")
                    output.Add("Info=" + function.Info);
                output.Add("ID=" + function.ID);
                output.Add("SubID=" + function.SubID);
                if (function.Par1.Trim() != "")
                    output.Add("Par1=" + function.Par1);
                if (function.Par2.Trim() != "")
                    output.Add("Par2=" + function.Par2);
                if (function.Par3.Trim() != "")
                    output.Add("Par3=" + function.Par3);
                if (function.Par4.Trim() != "")
                    output.Add("Par4=" + function.Par4);
                if (function.Par5.Trim() != "")
                    output.Add("Par5=" + function.Par5);
                if (function.Par6.Trim() != "")
                    output.Add("Par6=" + function.Par6);
                if (function.Par7.Trim() != "")
                    output.Add("Par7=" + function.Par7);
                if (function.Par8.Trim() != "")
                    output.Add("Par8=" + function.Par8);
                if (function.Par9.Trim() != "")
                    output.Add("Par9=" + function.Par9);
                if (function.Par10.Trim() != "")
                    output.Add("Par10=" + function.Par10);
                if (function.Send.Trim() != "")
                    output.Add("Send=" + function.Send);
                if (function.ReceiveAck.Trim() != "")
                    output.Add("ReceiveAck=" + function.ReceiveAck);
                // Counts of 0 or below are left out, matching the 0 that ReadParameter stores for
                // missing or unreadable numbers.
                if (function.ReceiveTimeout > 0)
                    output.Add("ReceiveTimeout=" + function.ReceiveTimeout);
                if (function.ExecuteAck.Trim() != "")
                    output.Add("ExecuteAck=" + function.ExecuteAck);
                if (function.ExecuteTimeout > 0)
                    output.Add("ExecuteTimeout=" + function.ExecuteTimeout);
                if (function.Retries > 0)
                    output.Add("Retries=" + function.Retries);
                if (function.Ret1.Trim() != "")
                    output.Add("Ret1=" + function.Ret1);
                if (function.Ret2.Trim() != "")
                    output.Add("Ret2=" + function.Ret2);
                if (function.Ret3.Trim() != "")
                    output.Add("Ret3=" + function.Ret3);
                if (function.Ret4.Trim() != "")
                    output.Add("Ret4=" + function.Ret4);
                if (function.Ret5.Trim() != "")
                    output.Add("Ret5=" + function.Ret5);
                if (function.Ret6.Trim() != "")
                    output.Add("Ret6=" + function.Ret6);
                if (function.Ret7.Trim() != "")
                    output.Add("Ret7=" + function.Ret7);
                if (function.Ret8.Trim() != "")
                    output.Add("Ret8=" + function.Ret8);
                if (function.Ret9.Trim() != "")
                    output.Add("Ret9=" + function.Ret9);
                if (function.Ret10.Trim() != "")
                    output.Add("Ret10=" + function.Ret10);
                output.Add("");
            }

            StreamWriter file = null;
            try
            {
                // A StreamWriter opened with append set to false replaces any existing file of
                // that name.
                file = new StreamWriter(driverFilename, false);
                foreach (string line in output)
                {
                    file.WriteLine(line);
                }
                file.Close();
            }
            catch
            {
                // The catch closes a partly written file before rethrowing, so the file handle is
                // released, and the exception reaches the caller unchanged.
                if (file != null)
                    file.Close();
                throw;
            }
        }
        #endregion
    }
}

/*
 * Buffers timestamped event lines in memory and writes them to rotating log files under the common
 * application data path. Log only queues lines while settings exist and logging is active. Once
 * the buffer holds more than 100 lines, the oldest 100 go to Flush, which picks the file from the
 * settings index and moves to the next index when the file passes about 10 MB. FlushAll writes
 * whatever remains.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace priberel.Helper
{
    public static class EventLogger
    {
        /// <summary>
        /// Shared buffer; additions and removals lock on this list.
        /// </summary>
        private static List<string> lines = new List<string>();

        private static string filename = "events";
        private static string currentFilename = "";

        public static void Log(string line)
        {
            if (Program.MySettings != null)
                if (Program.MySettings.EventLoggerActive)
                {
                    if (line != null)
                        if (line != "")
                        {
                            DateTime a = DateTime.Now;
                            // Each file line becomes date;time;text, using the current culture's
                            // short date and long time formats.
                            string line_ext = a.ToShortDateString() + ";" + a.ToLongTimeString() + ";";
                            if (lines == null)
                                lines = new List<string>();
                            lock (lines)
                            {
                                lines.Add(line_ext + line);
                            }

                            // The check runs after the lock is released; the 101st line triggers a
                            // flush of 100, leaving one queued.
                            if (lines.Count > 100)
                                Flush(100);
                        }
                }
        }

        public static void Log(string line, byte[] bytes)
        {
            if (Program.MySettings != null)
                if (Program.MySettings.EventLoggerActive)
                {
                    if (line != null)
                        if (line != "")
                        {
                            string hex = "";
                            if ((bytes != null) && (bytes.Length > 0))
                            {
                                foreach (byte b in bytes)
                                {
                                    // Each byte becomes two uppercase hex digits and a space, so
                                    // {0x0A, 0xFF} gives "0A FF ".
                                    string r = b.ToString("X");
                                    if (r.Length < 2)
                                        r = "0" + r;
                                    hex += r + " ";
                                }
                            }
                            // Null or empty byte arrays log the text alone, otherwise text;hex;
                            // the call goes back through Log, which adds the timestamp.
                            if (hex != "")
                                Log("" + line + ";" + hex);
                            else
                                Log("" + line);
                        }
                }
        }

        private static void Flush(int amount)
        {
            StreamWriter stream = null;
            try
            {
                string[] _lines = new string[amount];
                lock (lines)
                {
                    // Takes the oldest lines under the lock, so lines added meanwhile stay queued
                    // for a later flush.
                    lines.CopyTo(0, _lines, 0, amount);
                    lines.RemoveRange(0, amount);
                }

                currentFilename = Program.CommonAppDataPath + "\\" + filename + Program.MySettings.EventLoggerIndex + ".log";
                
                if (!File.Exists(currentFilename))
                   stream = new StreamWriter(currentFilename);
                else
                {
                    FileInfo result = new FileInfo(currentFilename);
                    // Past 10,240,000 bytes the index advances, wrapping to 1 after
                    // EventLoggerMax, and is saved. The next file is then created anew,
                    // overwriting what it held.
                    if (result.Length > 10240000)
                    {
                        Program.MySettings.EventLoggerIndex++;
                        if (Program.MySettings.EventLoggerIndex > Program.MySettings.EventLoggerMax)
                            Program.MySettings.EventLoggerIndex = 1;
                        Program.MySettings.Save();

                        currentFilename = Program.CommonAppDataPath + "\\" + filename + Program.MySettings.EventLoggerIndex + ".log";
                        stream = new StreamWriter(currentFilename);
                    }
                    else
                       stream = File.AppendText(currentFilename);
                }

                foreach (string str in _lines)
                    stream.WriteLine(str);

                stream.Close();
            }
            catch
            {
                if (stream != null)
                {
                    try
                    {
                        stream.Close();
                    }
                    catch { }
                }
            }
        }

        public static void FlushAll()
        {
            if (Program.MySettings.EventLoggerActive)
            {
                Flush(lines.Count);
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;

namespace SharedLibrary.Code
{
    /// <summary>
    /// Helpers shared by all parts: event log, colour text form, and the string resources as
    /// Components.RM / Components.RMParameters.
    /// </summary>
    public static class Components
    {
        private const string EventSource = "Application";

        /// <summary>
        /// Writes the message to the application event log (as an error or as information) and
        /// to the trace listeners. A log that cannot be written is skipped.
        /// </summary>
        public static void WriteToEventLog(string message, bool isError)
        {
            Trace.WriteLine(message);
            try
            {
                EventLog.WriteEntry(EventSource, message, isError ? EventLogEntryType.Error : EventLogEntryType.Information);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Writes a colour as "#AARRGGBB".
        /// </summary>
        public static string Color2String(Color color)
        {
            return "#" + color.ToArgb().ToString("X8");
        }

        /// <summary>
        /// Reads a colour written by Color2String; also takes "#RRGGBB" and colour names.
        /// Empty or unreadable text gives Color.Empty.
        /// </summary>
        public static Color String2Color(string text)
        {
            if (string.IsNullOrEmpty(text))
                return Color.Empty;
            text = text.Trim();
            try
            {
                if (text.StartsWith("#") && text.Length == 9)
                    return Color.FromArgb(int.Parse(text.Substring(1), NumberStyles.HexNumber));
                return ColorTranslator.FromHtml(text);
            }
            catch (Exception)
            {
                return Color.Empty;
            }
        }

        public static class RM
        {
            public static string GetString(string key)
            {
                return global::SharedLibrary.Components.RM.GetString(key);
            }
        }

        public static class RMParameters
        {
            public static string GetString(string key)
            {
                return global::SharedLibrary.Components.RMParameters.GetString(key);
            }
        }
    }
}

using System;
using System.IO;

namespace priberel.Helper
{
    /// <summary>
    /// Reads values of an INI file: "[Section]" lines and "Key=Value" lines below them.
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// Returns the value of the key in the section, or "" when the file, the section or the
        /// key does not exist. Section and key names are compared without regard to case.
        /// </summary>
        public static string ReadValue(string filename, string section, string key)
        {
            if (!File.Exists(filename))
            {
                return "";
            }

            bool inSection = false;
            foreach (string rawLine in File.ReadAllLines(filename))
            {
                string line = rawLine.Trim();

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line.Substring(1, line.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && !line.StartsWith(";"))
                {
                    int index = line.IndexOf('=');
                    if (index > 0 && string.Equals(line.Substring(0, index).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(index + 1);
                    }
                }
            }
            return "";
        }
    }
}

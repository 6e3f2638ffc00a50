using System;
using System.Collections.Generic;
using System.Text;

namespace SharedLibrary.Helper
{
    /// <summary>
    /// Converts between bytes and their hexadecimal text (two upper-case digits a byte, no
    /// separators).
    /// </summary>
    public static class HexEncoding
    {
        /// <summary>
        /// Reads pairs of hex digits; every other character is skipped. An odd last digit is
        /// dropped. discarded is the number of characters that were skipped.
        /// </summary>
        public static byte[] GetBytes(string hexString, out int discarded)
        {
            discarded = 0;
            if (hexString == null)
                return new byte[0];
            StringBuilder digits = new StringBuilder(hexString.Length);
            foreach (char c in hexString)
            {
                if (Uri.IsHexDigit(c))
                    digits.Append(c);
                else
                    discarded++;
            }
            if (digits.Length % 2 != 0)
            {
                discarded++;
                digits.Length = digits.Length - 1;
            }
            byte[] bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)((Uri.FromHex(digits[2 * i]) << 4) | Uri.FromHex(digits[2 * i + 1]));
            return bytes;
        }

        public static string ToString(byte b)
        {
            return b.ToString("X2");
        }

        public static string ToString(byte[] bytes)
        {
            if (bytes == null)
                return "";
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                sb.Append(b.ToString("X2"));
            return sb.ToString();
        }

        public static string ToString(List<byte> bytes)
        {
            if (bytes == null)
                return "";
            return ToString(bytes.ToArray());
        }
    }
}

/*
 * Holds a DVB tuning setup and round-trips it through a pipe-separated string whose first field is
 * a fixed "DVB" tag.
 */
using System;

namespace priberel.Helper
{
    public class DVBSettings
    {
        /*
         * DVB|DVB_T|674000|591|59132|32000
         */
        public string DVBType = "DVB-T";
        public int DVBFrequency = 650000;
        public int DVBProgram = 10105;
        public int DVBBandwidth = 8;
        public int DVBSymbolrate = 1000;

        public override string ToString()
        {
            // With the defaults this yields "DVB|DVB-T|650000|10105|8|1000".
            return "DVB|" + this.DVBType + "|" + this.DVBFrequency + "|" + DVBProgram + "|" + DVBBandwidth + "|" + DVBSymbolrate;
        }

        public static DVBSettings FromString(string settings)
        {
            try
            {
                DVBSettings result = new DVBSettings();
                // Field 0 is skipped and extra fields are ignored; fewer than six fields, a
                // non-integer number or a null string throw, and the method returns null.
                string[] vals = settings.Split('|');

                result.DVBType = vals[1];
                result.DVBFrequency = int.Parse(vals[2]);
                result.DVBProgram = int.Parse(vals[3]);
                result.DVBBandwidth = int.Parse(vals[4]);
                result.DVBSymbolrate = int.Parse(vals[5]);

                return result;
            }
            catch
            {
                return null;
            }
        }
    }
}

/*
 * Holds a DirectShow capture setup (video and audio inputs, channel, frame size, frame rate and
 * format) and round-trips it through a pipe-separated string whose first field is a fixed
 * "DirectShow" tag.
 */
using System;

namespace priberel.Helper
{
    public class LiveVideoSettings
    {
        /*
         * DirectShow|Auto Device Selection|0|0|Soundmax Digital Audio (WDM)|0|720|576|25
         */

        public string VideoInput = "";
        public int VideoSourceIndex = -1;
        public int VideoChannel = 0;
        public string AudioInput = "";
        public int AudioSourceIndex = -1;
        public int VideoSizeH = 720;
        public int VideoSizeV = 576;
        public double VideoFrames = 25;
        public string VideoFormat = "";

        public override string ToString()
        {
            // Text fields are written as they stand, so none may contain '|', or the fields after
            // it shift on parsing.
            return "DirectShow|" + VideoInput+ "|" + VideoSourceIndex + "|" + VideoChannel + "|" + AudioInput + 
                "|" + AudioSourceIndex + "|" + VideoSizeH + "|" + VideoSizeV + "|" + VideoFrames + "|" + VideoFormat;
        }

        public static LiveVideoSettings FromString(string settings)
        {
            try
            {
                LiveVideoSettings result = new LiveVideoSettings();
                // Needs at least ten fields, read from index 1 to 9; missing fields or unparsable
                // numbers throw and yield null.
                string[] vals = settings.Split('|');
                
                result.VideoInput = vals[1];
                result.VideoSourceIndex = int.Parse(vals[2]);
                result.VideoChannel = int.Parse(vals[3]);
                result.AudioInput = vals[4];
                result.AudioSourceIndex = int.Parse(vals[5]);
                result.VideoSizeH = int.Parse(vals[6]);
                result.VideoSizeV = int.Parse(vals[7]);
                // The frame rate is written and parsed in the current culture's number format, so
                // 25 reads back unchanged while 29.97 depends on the decimal separator.
                result.VideoFrames = double.Parse(vals[8]);
                result.VideoFormat = vals[9];

                return result;
            }
            catch
            {
                return null;
            }
        }
    }
}

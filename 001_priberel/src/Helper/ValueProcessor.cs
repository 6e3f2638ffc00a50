/*
 * Turns command templates into byte payloads, and decodes received bytes back into controls and
 * system variables. ProcessValue walks the parameter list in order. For each parameter it takes a
 * literal, the caller's objectValue or a looked-up system variable, adds ModifyValue, and converts
 * the result to bytes by its ParameterType. It then splices those bytes into the template, either
 * by text replacement or by overwriting bytes at a fixed offset, with ParseHexContainingString
 * expanding inline 0xNN escapes in text parameters. UpdateObjectWithData goes the other way,
 * decoding bytes through ConvertValueToInt and ConvertValueToString and assigning the result to
 * its target.
 */
using System;
using System.Collections.Generic;
using System.Text;
using priberel.Controls;
using SharedLibrary.Code;

namespace priberel.Helper
{
    public class ValueProcessor
    {
        /// <summary>
        /// Elabora un valore modificando un array di byte predefinito in base ad una serie di parametri.        
        /// </summary>        
        /// <param name="val">Value array to process</param>
        /// <param name="parameters">Parameters to replace</param>
        /// <returns>Processed value with messages</returns>
        public byte[] ProcessValue(List<Byte> val, List<IxvaraCommandParameter> parameters, int objectValue)
        {
            // ProcessValue and UpdateObjectWithData both lock on the instance, so calls made on
            // one ValueProcessor do not interleave.
            lock (this)
            {
                try
                {
                    byte[] send_bytes = null;
                    int numeric_result = 0;
                    // The BYTE, INT16 and INT32 branches overwrite param.Value with the computed
                    // number so they can share one parse step; this copy lets the finally block
                    // put the caller's value back.
                    object noalter_value = null;

                    // With a null parameter list the template bytes come back unchanged.
                    if (parameters != null)
                    {
                        for (int i = 0; i < parameters.Count; i++)
                        {
                            IxvaraCommandParameter param = parameters[i];
                            noalter_value = param.Value;
                            try
                            {

                            // Each parameter runs inside its own try/finally but has no catch, so
                            // an exception stops the loop and goes to the outer handler.
                            switch (param.ValueType)
                            {
                                case ParameterType.VARIABLE_TEXT:
                                    // A parameter counts as variable when its label is "[Value]"
                                    // or its value is wrapped in percent signs, for example
                                    // "%Volume%"; anything else is sent as literal text.
                                    if (param.Label.Equals("[Value]") || ((param.Value + "").StartsWith("%") && (param.Value + "").EndsWith("%")))
                                    {
                                       
                                        // "%Value%", or the label "[Value]" or "%Value%", selects
                                        // the objectValue passed in by the caller; any other
                                        // %name% is looked up as a system variable by its full
                                        // text, percent signs included.
                                        if ((param.Value + "").Equals("%Value%") || param.Label.Equals("[Value]") || param.Label.Equals("%Value%"))
                                        {
                                            numeric_result = objectValue;                                            
                                        }
                                        else
                                        {
                                            numeric_result = Program.CurrentProject.Properties.FindSystemVariable(param.Value + "").Int;
                                        }

                                        // ModifyValue is an offset added after the lookup: with
                                        // objectValue 42 and ModifyValue 1, the text sent is "43",
                                        // which is the two bytes for '4' and '3'.
                                        numeric_result += param.ModifyValue;

                                        if (numeric_result.ToString().Contains("0x"))
                                        {
                                            send_bytes = ParseHexContainingString(numeric_result.ToString());
                                        }
                                        else
                                        {
                                            send_bytes = System.Text.Encoding.Default.GetBytes(numeric_result.ToString());
                                        }
                                    }
                                    else if (param.Value.ToString().Contains("0x"))
                                    {
                                        send_bytes = ParseHexContainingString(param.Value.ToString());                                        
                                    }                                    
                                    else
                                    {
                                        send_bytes = System.Text.Encoding.Default.GetBytes(param.Value.ToString());
                                    }
                                    break;
                                case ParameterType.VARIABLE_BIGINT:

                                    if (param.Label.Equals("[Value]") || ((param.Value + "").StartsWith("%") && (param.Value + "").EndsWith("%")))
                                    {

                                        if ((param.Value + "").Equals("%Value%") || param.Label.Equals("[Value]") || param.Label.Equals("%Value%"))
                                        {
                                            numeric_result = objectValue;
                                        }
                                        else
                                        {
                                            numeric_result = Program.CurrentProject.Properties.FindSystemVariable(param.Value + "").Int;
                                        }

                                        numeric_result += param.ModifyValue;

                                        send_bytes = System.Text.Encoding.Default.GetBytes(numeric_result.ToString());
                                    }
                                    else
                                    {
                                        // BIGINT travels as decimal text, the same as TEXT, so a
                                        // value of 300 becomes the three characters "300", not a
                                        // binary integer.
                                        send_bytes = System.Text.Encoding.Default.GetBytes(param.Value.ToString());
                                    }
                                    break;

                                case ParameterType.BYTE:
                                    send_bytes = new byte[1];

                                    if (param.Label.Equals("[Value]") || ((param.Value + "").StartsWith("%") && (param.Value + "").EndsWith("%")))
                                    {

                                        if ((param.Value + "").Equals("%Value%") || param.Label.Equals("[Value]") || param.Label.Equals("%Value%"))
                                        {
                                            numeric_result = objectValue;
                                        }
                                        else
                                        {
                                            numeric_result = Program.CurrentProject.Properties.FindSystemVariable(param.Value + "").Int;
                                        }

                                        numeric_result += param.ModifyValue;

                                        // The computed number is written into param.Value so that
                                        // the shared parse below can read it; the finally block
                                        // restores the original.
                                        param.Value = numeric_result;
                                    }                                   

                                    // Convert.ToByte accepts only 0 to 255. A value such as 300 or
                                    // -1 throws OverflowException, which the outer catch logs, and
                                    // the remaining parameters are skipped.
                                    send_bytes = new byte[] { Convert.ToByte(int.Parse(param.Value + "")) };

                                    break;

                                case ParameterType.INT16:

                                    send_bytes = new byte[2];

                                    if (param.Label.Equals("[Value]") || ((param.Value + "").StartsWith("%") && (param.Value + "").EndsWith("%")))
                                    {

                                        if ((param.Value + "").Equals("%Value%") || param.Label.Equals("[Value]") || param.Label.Equals("%Value%"))
                                        {
                                            numeric_result = objectValue;
                                        }
                                        else
                                        {
                                            numeric_result = Program.CurrentProject.Properties.FindSystemVariable(param.Value + "").Int;
                                        }

                                        numeric_result += param.ModifyValue;

                                        param.Value = numeric_result;
                                    }

                                    // BitConverter uses the machine's byte order, so on a
                                    // little-endian machine 300 becomes 0x2C 0x01. Values outside
                                    // the Int16 range throw in Convert.ToInt16.
                                    send_bytes = BitConverter.GetBytes(Convert.ToInt16(int.Parse(param.Value + "")));
                                    break;

                                case ParameterType.INT32:

                                    send_bytes = new byte[4];

                                    if (param.Label.Equals("[Value]") || ((param.Value + "").StartsWith("%") && (param.Value + "").EndsWith("%")))
                                    {

                                        if ((param.Value + "").Equals("%Value%") || param.Label.Equals("[Value]") || param.Label.Equals("%Value%"))
                                        {
                                            numeric_result = objectValue;
                                        }
                                        else
                                        {
                                            numeric_result = Program.CurrentProject.Properties.FindSystemVariable(param.Value + "").Int;
                                        }

                                        numeric_result += param.ModifyValue;

                                        param.Value = numeric_result;
                                    }

                                    // This produces four bytes in machine byte order; on a
                                    // little-endian machine 1 becomes 0x01 0x00 0x00 0x00.
                                    send_bytes = BitConverter.GetBytes(Convert.ToInt32(int.Parse(param.Value + "")));
                                    break;
                            }

                            // The placeholder's runtime type chooses the splice. A string is
                            // replaced as text wherever it occurs, and an int is a byte offset
                            // into the template.
                            if (send_bytes != null)
                            {
                                if (param.Placeholder.GetType() == typeof(string))
                                {
                                    //replace string
                                    string replacedstring = Encoding.Default.GetString(val.ToArray(), 0, val.Count);
                                    // Replace changes every occurrence: template "SET VOL=%V%"
                                    // with placeholder "%V%" and bytes "43" becomes "SET VOL=43".
                                    // The list is then rebuilt because the length can change.
                                    replacedstring = replacedstring.Replace((string)param.Placeholder, Encoding.Default.GetString(send_bytes, 0, send_bytes.Length));
                                    val = new List<byte>();
                                    val.AddRange(Encoding.Default.GetBytes(replacedstring));
                                }
                                else if (param.Placeholder.GetType() == typeof(int))
                                {
                                    //values to replace, bytes                                  
                                    for (int j = 0; j < send_bytes.Length; j++)
                                    {
                                        // The bytes are written in place starting at the offset,
                                        // so the template length stays the same. An offset plus
                                        // length beyond the end throws
                                        // ArgumentOutOfRangeException, and the outer catch handles
                                        // it.
                                        val[(int)param.Placeholder + j] = send_bytes[j];
                                    }
                                }
                            }

                            }
                            finally
                            {
                                // This runs even when conversion throws, so the parameter's stored
                                // value never keeps the computed number.
                                param.Value = noalter_value;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // After a failure the template is returned as it stands, holding the
                    // substitutions made by the earlier parameters only.
                    Program.WriteLog("ValueProcessor.ProcessValue(): " + exc.Message + "\r\n" + exc.StackTrace);
                }

                return val.ToArray();
            }
        }

       /// <summary>
       /// The input is scanned one character at a time. "0x" followed by two hex digits becomes one
       /// byte, and every other character is encoded on its own with Encoding.Default.
       /// </summary>
       private byte[] ParseHexContainingString(string parameterValue)
        {
            List<Byte> ret = new List<Byte>();

            try
            {
                for (int i = 0; i < parameterValue.Length; i++)
                {
                    char c = parameterValue[i];

                    // The bound guarantees three characters after the '0', for the 'x' and two
                    // digits. A "0x" too near the end is copied as plain text.
                    if (c.Equals('0') && i < parameterValue.Length - 3)
                    {
                        i++;
                        char c2 = parameterValue[i];

                        if (c2.Equals('x'))
                        {
                            i++;
                            char c3 = parameterValue[i];
                            i++;
                            char c4 = parameterValue[i];

                            // Both digits are parsed as base 16, so "0x41" yields 0x41. A non-hex
                            // pair such as "0xZZ" throws FormatException and falls back to the
                            // catch.
                            byte r = Convert.ToByte(c3.ToString() + c4.ToString(), 16);
                            ret.Add(r);
                        }
                        else
                        {
                            // Stepping back lets the loop read the character after this '0' again
                            // on the next pass; here only the '0' itself is emitted.
                            i--;
                            ret.AddRange(Encoding.Default.GetBytes(c.ToString()));
                        }
                    }
                    else
                    {
                        ret.AddRange(Encoding.Default.GetBytes(c.ToString()));
                    }
                }
            }
            catch
            {
                // On any parse error the whole string is sent as plain text, and bytes already
                // built are discarded: "0x4G" becomes four text bytes.
                return System.Text.Encoding.Default.GetBytes(parameterValue.ToString());
            }

            return ret.ToArray();
        }

       /// <summary>
       /// Modifica un oggetto selezionato in base ad un valore ricevuto
       /// </summary>
       /// <param name="obj">Oggetto da modificare</param>
       /// <param name="parsed_value">Valore da cui modificare</param>
       /// <param name="value_type">Tipologia di dato ricevuto</param>
       public void UpdateObjectWithData(object obj, byte[] parsed_value, ParameterType value_type)
       {
            lock (this)
            {
                // A null target or null data leaves everything unchanged.
                if (obj != null && parsed_value != null)
                {
                    // This is an exact type check; any other object, including a subclass, is cast
                    // to IxvaraControl.
                    if (obj.GetType() == typeof(SystemVariable))
                    {
                        // If the bytes cannot be read as a number, for example non-numeric text,
                        // the variable gets the decoded string instead.
                        try
                        {
                            ((SystemVariable)obj).Value = ConvertValueToInt(parsed_value, value_type);
                        }
                        catch (Exception)
                        {
                            ((SystemVariable)obj).Value = ConvertValueToString(parsed_value, value_type);
                        }
                    }
                    else
                    {
                        // A target that is not a SystemVariable must be an IxvaraControl, or this
                        // cast throws. Object types with no case below are left unchanged.
                        switch (((IxvaraControl)obj).Properties.ObjectType)
                        {
                            case SharedLibrary.Code.Properties.ObjectType.BUTTON:
                                // For buttons and switches, data that cannot be decoded sets the
                                // value to 0.
                                try
                                {
                                    ((IxvaraControl)obj).Value = ConvertValueToInt(parsed_value, value_type);
                                }
                                catch (Exception)
                                {
                                    ((IxvaraControl)obj).Value = 0;
                                }
                                break;
                            case SharedLibrary.Code.Properties.ObjectType.TEXTBOX:                                
                                ((IxvaraControl)obj).Text = ConvertValueToString(parsed_value, value_type);
                                break;
                            case SharedLibrary.Code.Properties.ObjectType.SWITCH:
                                try
                                {
                                    ((IxvaraControl)obj).Value = ConvertValueToInt(parsed_value, value_type);
                                }
                                catch (Exception)
                                {
                                    ((IxvaraControl)obj).Value = 0;
                                }
                                break;
                            case SharedLibrary.Code.Properties.ObjectType.INDICATOR:
                                //stato led
                                int indicator_value = 1;

                                try
                                {
                                    indicator_value = ConvertValueToInt(parsed_value, value_type);
                                }
                                catch { }

                                if (indicator_value != 0)
                                {
                                    ((IIndicator)obj).StateIsOn = true;                                    
                                }
                                else
                                {
                                    ((IIndicator)obj).StateIsOn = false;
                                }
                                break;
                        }
                    }
                }
            }
        }

       public static string MillisecondsToTime(long milliSeconds)
       {
           // 125004 ms gives a TotalMinutes of about 2.08, seconds 5 and milliseconds 4, so the
           // result is "2:05.004".
           TimeSpan tsduration = new TimeSpan((milliSeconds) * TimeSpan.TicksPerMillisecond);

           // Minutes are truncated from TotalMinutes and never wrap into hours: 3723000 ms gives
           // "62:03.000".
           string minutes = ((int)tsduration.TotalMinutes).ToString();
           string seconds = tsduration.Seconds.ToString();
           if (seconds.Length == 1)
           {
               seconds = "0" + seconds;
           }

           string milliseconds = tsduration.Milliseconds.ToString();

           // Milliseconds are padded to three digits, so 4 becomes "004" and 40 becomes "040".
           while (milliseconds.Length < 3)
           {
               milliseconds = "0" + milliseconds;
           }

           return minutes + ":" + seconds + "." + milliseconds;

       }

       /// <summary>
       /// Recupera un intero dall'array di byte ricevuti
       /// </summary>
       /// <param name="parsed_value">Array di valori</param>
       /// <param name="value_type">Tipologia di dato</param>
       /// <returns>Valore convertito in intero</returns>
       private static int ConvertValueToInt(byte[] parsed_value, ParameterType value_type)
       {
            int iInt = 0;
            switch (value_type)
            {
                case ParameterType.BYTE:
                    // Only the first byte is read. An empty array throws IndexOutOfRangeException,
                    // which the callers catch.
                    iInt = (int)parsed_value[0];
                    break;

                case ParameterType.VARIABLE_TEXT:                
                case ParameterType.VARIABLE_BIGINT:
                    // Text is decoded and parsed as a decimal integer, so "43" gives 43.
                    // Non-numeric text throws FormatException, and the callers use that to fall
                    // back.
                    iInt = int.Parse(System.Text.Encoding.Default.GetString(parsed_value, 0, parsed_value.Length) ?? "");
                    break;

                case ParameterType.INT32:
                    // This reads four bytes from offset 0 in machine byte order. A shorter array
                    // throws ArgumentException.
                    iInt = BitConverter.ToInt32(parsed_value, 0);
                    break;

                case ParameterType.INT16:
                    iInt = BitConverter.ToInt16(parsed_value, 0);
                    break;
            }

            // Types with no case here return 0.
            return iInt;


       }

       /// <summary>
       /// Recupero di una stringa dall'array di valori ricevuti
       /// </summary>
       /// <param name="parsed_value">Array di valori</param>
       /// <param name="value_type">Tipologia di dato</param>
       /// <returns>Valore stringa</returns>
       private static string ConvertValueToString(byte[] parsed_value, ParameterType value_type)
       {
           // Unlike ConvertValueToInt, this method swallows every decoding error and returns an
           // empty string, so a short or empty array leaves the target blank.
           try
           {
               string sString = "";
               switch (value_type)
               {
                   case ParameterType.BYTE:
                       sString = parsed_value[0] + "";
                       break;                   

                   case ParameterType.VARIABLE_TEXT:
                   case ParameterType.VARIABLE_BIGINT:
                       sString = System.Text.Encoding.Default.GetString(parsed_value, 0, parsed_value.Length) ?? "";
                       break;

                   case ParameterType.INT32:
                       sString = (BitConverter.ToInt32(parsed_value, 0)).ToString();
                       break;

                   case ParameterType.INT16:
                       sString = (BitConverter.ToInt16(parsed_value, 0)).ToString();
                       break;
               }

               return sString;
           }
           catch (Exception)
           {                
           }

           return "";
       }
    }
}

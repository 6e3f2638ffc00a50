/*
 * Holds one function of a serial device driver as plain public fields: identifiers and names, up
 * to ten parameter strings, the string to send, the expected acknowledgements with their timeouts,
 * up to ten return-value strings, a retry count and an icon index. GetObjectData writes it out,
 * and the protected constructor reads it back. That constructor treats GroupName, Name, ShortName,
 * Info, Par1 to Par3 and Send as required and reads every other entry inside try blocks, so
 * streams lacking those entries load with the field defaults.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace SharedLibrary.Devices
{
    /// <summary>
    /// a function of the ixvara serial device driver
    /// </summary>
    [Serializable]
    public class SCSerialDriverFunction : ISerializable
    {
        /// <summary>
        /// Icon defaults to 0. Retries and the two timeouts have no initializer, so they stay 0
        /// whenever their entries are missing.
        /// </summary>
        public int Icon = 0;
        public int Retries;
        public int ReceiveTimeout;
        public int ExecuteTimeout;

        /// <summary>
        /// Leaves every string empty and every number 0, so a function can be built in code and
        /// filled in field by field.
        /// </summary>
        public SCSerialDriverFunction()
        {
        }

        /// <summary>
        /// Field initializers run before this body, so any key skipped by a caught exception keeps
        /// its default.
        /// </summary>
        protected SCSerialDriverFunction(SerializationInfo info, StreamingContext ctxt)
        {
            try { ID = info.GetString("ID"); } catch { }
            try { SubID = info.GetString("SubID"); } catch { }
            try { Retries = info.GetInt32("Retries"); } catch { }
            // These reads sit outside any try block: if a stream lacks one of these keys, GetValue
            // throws a SerializationException and the whole object fails to load.
            GroupName = (string)info.GetValue("GroupName", typeof(System.String));
            Name = (string)info.GetValue("Name", typeof(System.String));
            ShortName = (string)info.GetValue("ShortName", typeof(System.String));
            Info = (string)info.GetValue("Info", typeof(System.String));
            Par1 = (string)info.GetValue("Par1", typeof(System.String));
            Par2 = (string)info.GetValue("Par2", typeof(System.String));
            Par3 = (string)info.GetValue("Par3", typeof(System.String));
            // Par4 to Par10 are read as one block: if Par4 is missing, Par5 to Par10 are skipped
            // too and stay empty, even when they are present.
            try
            {
                Par4 = (string)info.GetValue("Par4", typeof(System.String));
                Par5 = (string)info.GetValue("Par5", typeof(System.String));
                Par6 = (string)info.GetValue("Par6", typeof(System.String));
                Par7 = (string)info.GetValue("Par7", typeof(System.String));
                Par8 = (string)info.GetValue("Par8", typeof(System.String));
                Par9 = (string)info.GetValue("Par9", typeof(System.String));
                Par10 = (string)info.GetValue("Par10", typeof(System.String));
            }
            catch (Exception) { }
            Send = (string)info.GetValue("Send", typeof(System.String));
            try { Icon = (int)info.GetValue("Icon", typeof(System.Int32)); }
            catch (Exception) { }
            try
            {
                // The first three return values are stored under ReturnValue1 to ReturnValue3, not
                // under the Ret4 to Ret10 pattern. A missing ReceiveAck or ReceiveTimeout also
                // skips those three.
                ReceiveAck = (string)info.GetValue("ReceiveAck", typeof(System.String));
                ReceiveTimeout = (int)info.GetValue("ReceiveTimeout", typeof(System.Int32));
                Ret1 = (string)info.GetValue("ReturnValue1", typeof(System.String));
                Ret2 = (string)info.GetValue("ReturnValue2", typeof(System.String));
                Ret3 = (string)info.GetValue("ReturnValue3", typeof(System.String));
            }
            catch (Exception) { }
            try
            {
                // Read as one block: if Ret4 is missing, Ret5 to Ret10 keep their empty defaults.
                Ret4 = (string)info.GetValue("Ret4", typeof(System.String));
                Ret5 = (string)info.GetValue("Ret5", typeof(System.String));
                Ret6 = (string)info.GetValue("Ret6", typeof(System.String));
                Ret7 = (string)info.GetValue("Ret7", typeof(System.String));
                Ret8 = (string)info.GetValue("Ret8", typeof(System.String));
                Ret9 = (string)info.GetValue("Ret9", typeof(System.String));
                Ret10 = (string)info.GetValue("Ret10", typeof(System.String));
            }
            catch (Exception) { }

            try
            {
                // A missing ExecuteAck leaves ExecuteTimeout at 0 as well.
                ExecuteAck = (string)info.GetValue("ExecuteAck", typeof(System.String));
                ExecuteTimeout = (int)info.GetValue("ExecuteTimeout", typeof(System.Int32));
            }
            catch (Exception) { }
        }

        public string GroupName = "";
        public string ID = "";
        public string SubID = "";
        public string Name = "";
        public string ShortName = "";
        public string Info = "";
        public string Par1 = "";
        public string Par2 = "";
        public string Par3 = "";
        public string Par4 = "";
        public string Par5 = "";
        public string Par6 = "";
        public string Par7 = "";
        public string Par8 = "";
        public string Par9 = "";
        public string Par10 = "";

        public string Send = "";
        public string ReceiveAck = "";
        public string ExecuteAck = "";
        public string Ret1 = "";
        public string Ret2 = "";
        public string Ret3 = "";
        public string Ret4 = "";
        public string Ret5 = "";
        public string Ret6 = "";
        public string Ret7 = "";
        public string Ret8 = "";
        public string Ret9 = "";
        public string Ret10 = "";      

        /// <summary>
        /// Writes every field, including those the constructor treats as optional, under the same
        /// keys the constructor reads, so renaming a key here requires the same change there.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("ID", ID);
            info.AddValue("SubID", SubID);
            info.AddValue("Retries", Retries);
            info.AddValue("GroupName", GroupName);
            info.AddValue("Name", Name);
            info.AddValue("ShortName", ShortName);
            info.AddValue("Info", Info);
            info.AddValue("Par1", Par1);
            info.AddValue("Par2", Par2);
            info.AddValue("Par3", Par3);
            info.AddValue("Par4", Par4);
            info.AddValue("Par5", Par5);
            info.AddValue("Par6", Par6);
            info.AddValue("Par7", Par7);
            info.AddValue("Par8", Par8);
            info.AddValue("Par9", Par9);
            info.AddValue("Par10", Par10);
            info.AddValue("Send", Send);
            info.AddValue("Icon", Icon);
            info.AddValue("ReceiveAck", ReceiveAck);
            info.AddValue("ReceiveTimeout", ReceiveTimeout);
            info.AddValue("ReturnValue1", Ret1);
            info.AddValue("ReturnValue2", Ret2);
            info.AddValue("ReturnValue3", Ret3);
            info.AddValue("Ret4", Ret4);
            info.AddValue("Ret5", Ret5);
            info.AddValue("Ret6", Ret6);
            info.AddValue("Ret7", Ret7);
            info.AddValue("Ret8", Ret8);
            info.AddValue("Ret9", Ret9);
            info.AddValue("Ret10", Ret10);
            info.AddValue("ExecuteAck", ExecuteAck);
            info.AddValue("ExecuteTimeout", ExecuteTimeout);
        }
    }
}

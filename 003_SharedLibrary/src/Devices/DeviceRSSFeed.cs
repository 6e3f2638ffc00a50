/*
 * Describes a web device that reads a feed from a stored address, optionally in RDF format, and
 * offers four Get commands for headlines, item text and item images. The two feed settings sit in
 * private fields behind plain properties. GetObjectData writes them, and the serialization
 * constructor reads them back, falling back to a default for each missing entry. Clone carries the
 * base web settings (proxy, port, credentials) as well as the feed settings, while Equals compares
 * only the web address. GetConfigurationInfo and ToString build text summaries from the same
 * state.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using System.Xml.Serialization;
using System.Runtime.Serialization;

using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
    [Serializable]
    public class DeviceRSSFeed : IxvaraWebDevice, ISerializable
    {
        public DeviceRSSFeed() : this("", null, 0) { }

        #region Fields

        /// <summary>
        /// Feed location, empty until set; the only value Equals compares.
        /// </summary>
        private string webAddress = "";
        /// <summary>
        /// When true, ToString appends an RDF marker, and the configuration summary reports the
        /// flag.
        /// </summary>
        private bool rdfFormat = false;

        #endregion

        public DeviceRSSFeed(string name, Image icon, int imageIndex) : base(name, icon, imageIndex)
        {

        }

		/// <summary>
		/// Each entry is read in its own try because GetString and GetBoolean throw when the name
		/// is absent; a stream lacking either entry still loads, with an empty address or false.
		/// </summary>
		protected DeviceRSSFeed(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
		{
            try
            {
                this.WebAddress = info.GetString("WebAddress");
            }
            catch
            {
                this.WebAddress = "";
            }

            try
            {
                this.RDFFormat = info.GetBoolean("RDFFormat");
            }
            catch
            {
                this.RDFFormat = false;
            }
		}

		/// <summary>
		/// The keys must match those read in the serialization constructor; renaming one here makes
		/// later loads fall back to defaults without any error.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);

            info.AddValue("WebAddress", this.WebAddress);
            info.AddValue("RDFFormat", this.RDFFormat);
		}

		/// <summary>
		/// Returns an independent instance; the initializer copies the proxy, port and credential
		/// settings from the base and both feed settings, overriding what the constructor set.
		/// </summary>
		public override IxvaraDevice Clone()
		{
			return new DeviceRSSFeed(this.name, this.icon, this.imageIndex)
			{
				description = this.description, 
				isActive = this.isActive,
				displayName = this.displayName,

                AuthentificationRequired = this.AuthentificationRequired,
                Password = this.Password,
                Port = this.Port,
                Proxy = this.Proxy,
                Username = this.Username,

                WebAddress = this.WebAddress,
                RDFFormat = this.RDFFormat
			};
		}

		/// <summary>
		/// Feeds with equal WebAddress are equal regardless of proxy, credentials or RDF flag; an
		/// object of any other type is never equal.
		/// </summary>
		public override bool Equals(object other)
		{
			if (other is DeviceRSSFeed) {
				DeviceRSSFeed _o = (DeviceRSSFeed) other;
				if (this.WebAddress == _o.WebAddress)
					return true;
			}
			return false;
		}

        /// <summary>
        /// Builds a new list on each call with four Get commands, each allowed only on OnChange,
        /// and returns them sorted by DisplayName.
        /// </summary>
        protected override List<IxvaraCommand> CreateCommandsCollection()
        {
            List<IxvaraCommand> commands = new List<IxvaraCommand>();

            IxvaraCommand actualCommand;

            #region Commands

            //GetAllHeadlines int maxCount string separator
            actualCommand = new IxvaraEvent(this, "GetAllHeadlines", new List<byte>() { 0x03, 0x00 },     // 03 00 maxCount --> separator ... [LEN] 
                                        0,
                                        new List<IxvaraCommandParameter>()
                                        {
                                            new IxvaraCommandParameter(1, "MaxCount", 1000, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
                                            new IxvaraCommandParameter(1, "Separator", " - ", ParameterType.String),
                                            new IxvaraCommandParameter(2, "LineBreak", false, ParameterType.Byte, ControlType.Boolean)
                                        }, CommandType.Get);

            // The headline list can be shown only in text fields or system variables.
            actualCommand.AllowedObjectTypes = new ObjectType[]
            {
                ObjectType.Textfield,
                ObjectType.SystemVariable                
            };

            actualCommand.AllowedTriggerTypes = new CommandTrigger[]
            {
                CommandTrigger.OnChange
            };

            commands.Add(actualCommand);

            // GetNextItemHeadline
            actualCommand = new IxvaraEvent(this, "GetNextItemHeadline", new List<byte>() { 0x00, 0x00 },   // 00 00 offset
                                        0,
                                        new List<IxvaraCommandParameter>()
                                        {
                                            new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
                                        }, CommandType.Get);

            // The three Offset commands share one parameter shape and differ only in their leading
            // byte and in where their result may be shown.
            actualCommand.AllowedObjectTypes = new ObjectType[]
            {
                ObjectType.Textfield,
                ObjectType.SystemVariable                
            };

            actualCommand.AllowedTriggerTypes = new CommandTrigger[]
            {
                CommandTrigger.OnChange
            };

            commands.Add(actualCommand);

            // GetNextItemImage
            actualCommand = new IxvaraEvent(this, "GetNextItemImage", new List<byte>() { 0x02, 0x00 },      // 02 00 offset
                                        0,
                                        new List<IxvaraCommandParameter>()
                                        {
                                            new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
                                        }, CommandType.Get);

            // Images are the only result bound to Media objects; the headline and text commands
            // stay on text fields and system variables.
            actualCommand.AllowedObjectTypes = new ObjectType[]
            {
                ObjectType.Media             
            };

            actualCommand.AllowedTriggerTypes = new CommandTrigger[]
            {
                CommandTrigger.OnChange
            };

            commands.Add(actualCommand);
			
			// GetNextItemText
			actualCommand = new IxvaraEvent(this, "GetNextItemText", new List<byte>() { 0x01, 0x00 },      // 01 00 offset
			                              0,
			                              new List<IxvaraCommandParameter>()
			                              {
			                                  new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
			                              }, CommandType.Get);
			
			actualCommand.AllowedObjectTypes = new ObjectType[]
			{
				ObjectType.Textfield,
                ObjectType.SystemVariable                
			};
			
			actualCommand.AllowedTriggerTypes = new CommandTrigger[]
			{
				CommandTrigger.OnChange
			};
			
			commands.Add(actualCommand);

			#endregion

			// Sorting makes the returned order independent of the order in which the commands are
			// added above.
			commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));		
            
            return commands;
        }

        protected override void SetDeviceType()
        {
            this.deviceType = DeviceProtocolType.RSSFeed;
        }

        #region Public properties

        public string WebAddress
        {
            get { return webAddress; }
            set { webAddress = value; }
        }

        public bool RDFFormat
        {
            get { return rdfFormat; }
            set { rdfFormat = value; }
        }

        #endregion
        
        public override object[] Properties2ObjectArray()
        {
            return new object[] { 
                this.GetType().ToString()
            };
        }

        /// <summary>
        /// Entries are added in a fixed order: address, then proxy and its port, then the RDF flag,
        /// then credentials.
        /// </summary>
        public override Dictionary<string, string> GetConfigurationInfo()
        {
            Dictionary<string, string> _retVal = new Dictionary<string, string>();
            _retVal.Add("Web address", webAddress);
            
            // The proxy and its port are listed only when Proxy is not the empty string.
            if (this.Proxy != "") {
            _retVal.Add("Proxy", this.Proxy);
            _retVal.Add("Port", this.Port.ToString());
			}
            // Written with bool.ToString, so the value reads "True" or "False".
            _retVal.Add("Use RDF format", rdfFormat.ToString());
			
			// Credentials are listed only when authentication is required, and the password is
			// replaced by asterisks so it never appears in the summary.
			if (this.AuthentificationRequired) {
            _retVal.Add("Authentification", this.Username + ", ***** (password)");
			}

            return _retVal;
        }

        /// <summary>
        /// With display name News and RDF on, the result is "News: ", the address, " (RDF)", then
        /// IsActiveString.
        /// </summary>
        public override string ToString()
        {
            string _retVal = this.displayName + ": " + webAddress;

            if (rdfFormat)
                _retVal += " (RDF)";

            return _retVal + this.IsActiveString;
        }
    }
}

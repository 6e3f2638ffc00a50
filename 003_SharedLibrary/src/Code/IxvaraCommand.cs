/*
 * Describes one device command: its byte payload, parameters, nested macro commands and optional
 * return commands. It also handles binary serialization, cloning and equality for that command.
 * GetObjectData writes fields under fixed keys that the protected constructor reads back, so both
 * lists of names must stay in step. Display text comes from the RMCommands lookup keyed by Name,
 * falling back to Name itself. Clone and Equals both walk MakroCommands recursively, so nested
 * macros are copied and compared at every depth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using SharedLibrary.Components;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;

namespace SharedLibrary.Code
{
	/// <summary>
	/// A device command with its trigger, values, parameters and macro commands.
	/// </summary>
	[Serializable]
	[XmlInclude(typeof(IxvaraEvent))]
	public class IxvaraCommand: ICloneable, ISerializable
	{
		#region Fields
		/// <summary>
		/// Name is both an identity field compared in Equals and the key for the RMCommands lookups
		/// behind DisplayName and Description.
		/// </summary>
		public string Name = "";
		public string Notes = "";
		public bool Enabled = true;
		public bool AskIfSure = false;
		public int SpecialValueTrigger = 0;
		public int HardwareButtonCode = 0;
		/// <summary>
		/// The default range is 0 to 100. Equals treats commands with different ranges as
		/// different, and the eight-argument constructor overrides both bounds.
		/// </summary>
		public int MinValue = 0;
		public int MaxValue = 100;
		public int ConnectionIndex = 0;
		public int DriverIcon = 0;
		public int ReturnCommandRet = 0;
		public int ReturnCommandTimeout = 0;
		/// <summary>
		/// GetObjectData does not write ReturnCommandTimestamp or ReturnCommandSender, so both
		/// reset after a serialization round trip. Clone copies the timestamp but leaves the sender
		/// null.
		/// </summary>
		public long ReturnCommandTimestamp = 0;
		public object ReturnCommandSender;
		public IxvaraCommand ReturnCommandReceive;
		public IxvaraCommand ReturnCommandExecute;

		public CommandTrigger Trigger = CommandTrigger.OnClick;
		public CommandType CommandType;

		/// <summary>
		/// Values is compared element by element in Equals and copied byte by byte in Clone, so a
		/// clone can change its payload without touching the source.
		/// </summary>
		public List<byte> Values = new List<byte>();
		public List<byte> ValuesToWaitFor = new List<byte>();
		public List<IxvaraCommandParameter> Parameters = new List<IxvaraCommandParameter>();
		public List<IxvaraCommand> MakroCommands = new List<IxvaraCommand>();

		/// <summary>
		/// Clone assigns these three arrays by reference. Changing an element on a clone therefore
		/// changes the source too, while replacing the whole array does not.
		/// </summary>
		public Platform[] AllowedPlatforms = new Platform[] { Platform.XP, Platform.CE };
		public ObjectType[] AllowedObjectTypes = new ObjectType[] { ObjectType.Button, ObjectType.Fader, ObjectType.Media, ObjectType.Indicator, ObjectType.Keyboard, ObjectType.Label, ObjectType.Statusbar, ObjectType.Textfield };
		/// <summary>
		/// This default list lacks OnIfClauseTrue, OnIndicatorOff, OnIndicatorOn and
		/// AfterMediaPlayback, although String2Trigger can return them.
		/// </summary>
		public CommandTrigger[] AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnButtonDown, CommandTrigger.OnButtonUp, CommandTrigger.OnChange, CommandTrigger.OnClick, CommandTrigger.OnDoubleClick, CommandTrigger.OnExit, CommandTrigger.OnHoldDown, CommandTrigger.OnLoad, CommandTrigger.OnSpecialValue, CommandTrigger.OnTimer };

		/// <summary>
		/// While this is true, Clone copies Description, and reading it may run the resource lookup
		/// in its getter.
		/// </summary>
		private bool readDescriptionFromRM = true;
		/// <summary>
		/// An empty value means the description is not yet resolved, so the Description getter then
		/// tries the RMCommands lookup.
		/// </summary>
		private string description = "";
		#endregion

		#region Init
		public IxvaraCommand()
		{ }

		/// <summary>
		/// The lists are stored as given, not copied, so later changes the caller makes to values
		/// or parameters show up in this command.
		/// </summary>
		public IxvaraCommand(IxvaraDevice father, string name, List<byte> values, int connection, List<IxvaraCommandParameter> parameters, CommandType type)
			: this()
		{
			CommandType = type;
			Name = name;
			Values = values;
			ConnectionIndex = connection;
			Parameters = parameters;
		}

		public IxvaraCommand(IxvaraDevice father, string name, List<byte> values, int connection, List<IxvaraCommandParameter> parameters, CommandType type, int min, int max)
			: this(father, name, values, connection, parameters, type)
		{
			MinValue = min;
			MaxValue = max;
		}
		#endregion

		#region Serialization DeSerialization
		/// <summary>
		/// Reads the keys written by GetObjectData. A missing or mistyped key throws out of the
		/// outer try, which swallows it, so every field read after that point keeps its initializer
		/// value. For example, a stream lacking "Name" still yields a command, but with Name,
		/// Notes, Parameters and all later fields at their defaults.
		/// </summary>
		protected IxvaraCommand(SerializationInfo info, StreamingContext ctxt)
		{
			try
			{
				AllowedObjectTypes = (ObjectType[])info.GetValue("AllowedObjectTypes", typeof(ObjectType[]));
				AllowedPlatforms = (Platform[])info.GetValue("AllowedPlatforms", typeof(Platform[]));
				AllowedTriggerTypes = (CommandTrigger[])info.GetValue("AllowedTriggerTypes", typeof(CommandTrigger[]));
				AskIfSure = info.GetBoolean("AskIfSure");
				CommandType = (CommandType)info.GetValue("CommandType", typeof(CommandType));
				ConnectionIndex = info.GetInt32("ConnectionIndex");
				Description = info.GetString("Description");
				DriverIcon = info.GetInt32("DriverIcon");
				Enabled = info.GetBoolean("Enabled");
				MakroCommands = (List<IxvaraCommand>)info.GetValue("MakroCommands", typeof(List<IxvaraCommand>));
				MaxValue = info.GetInt32("MaxValue");
				MinValue = info.GetInt32("MinValue");
				Name = info.GetString("Name");
				Notes = info.GetString("Notes");
				Parameters = (List<IxvaraCommandParameter>)info.GetValue("Parameters", typeof(List<IxvaraCommandParameter>));
				ReturnCommandExecute = (IxvaraCommand)info.GetValue("ReturnCommandExecute", typeof(IxvaraCommand));
				ReturnCommandReceive = (IxvaraCommand)info.GetValue("ReturnCommandReceive", typeof(IxvaraCommand));
				ReturnCommandRet = info.GetInt32("ReturnCommandRet");
				ReturnCommandTimeout = info.GetInt32("ReturnCommandTimeout");
				SpecialValueTrigger = info.GetInt32("SpecialValueTrigger");
				Trigger = (CommandTrigger)info.GetValue("Trigger", typeof(CommandTrigger));
				Values = (List<byte>)info.GetValue("Values", typeof(List<byte>));
				ValuesToWaitFor = (List<byte>)info.GetValue("ValuesToWaitFor", typeof(List<byte>));
				// HardwareButtonCode gets its own try so that a stream without this key still
				// loads, with the code falling back to 0.
				try
				{
					// optional for backward compatability
					HardwareButtonCode = info.GetInt32("HardwareButtonCode");
				}
				catch
				{
					HardwareButtonCode = 0;
				}
			}
			catch { }
		}
		/// <summary>
		/// Writes exactly the keys the protected constructor reads. A new field needs a key added
		/// here and a read added there under the same name.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("AllowedObjectTypes", AllowedObjectTypes);
			info.AddValue("AllowedPlatforms", AllowedPlatforms);
			info.AddValue("AllowedTriggerTypes", AllowedTriggerTypes);
			info.AddValue("AskIfSure", AskIfSure);
			info.AddValue("CommandType", CommandType);
			info.AddValue("ConnectionIndex", ConnectionIndex);
			info.AddValue("Description", Description);
			info.AddValue("DriverIcon", DriverIcon);
			info.AddValue("Enabled", Enabled);
			info.AddValue("HardwareButtonCode", HardwareButtonCode);
			info.AddValue("MakroCommands", MakroCommands);
			info.AddValue("MaxValue", MaxValue);
			info.AddValue("MinValue", MinValue);
			info.AddValue("Name", Name);
			info.AddValue("Notes", Notes);
			info.AddValue("Parameters", Parameters);
			info.AddValue("ReturnCommandExecute", ReturnCommandExecute);
			info.AddValue("ReturnCommandReceive", ReturnCommandReceive);
			info.AddValue("ReturnCommandRet", ReturnCommandRet);
			info.AddValue("ReturnCommandTimeout", ReturnCommandTimeout);
			info.AddValue("SpecialValueTrigger", SpecialValueTrigger);
			info.AddValue("Trigger", Trigger);
			info.AddValue("Values", Values);
			info.AddValue("ValuesToWaitFor", ValuesToWaitFor);
		}
		#endregion

		#region getter&setter
		/// <summary>
		/// Falls back to Name when the lookup returns null or an empty string, so a command without
		/// a resource entry shows its raw name.
		/// </summary>
		public string DisplayName
		{
			get
			{
				string s = RMCommands.GetString(Name);
				if (s != null && s != "")
				{
					return s;
				}
				else { return Name; }
			}
		}

		public string Description
		{
			set
			{
				description = value;
			}
			// The result is cached only when the lookup returns text. A null result becomes "" and
			// the lookup runs again on the next read, and setting "" through the setter also
			// re-enables the lookup.
			get
			{
				if (description == "")
				{
					description = RMCommands.GetString(Name + "_DESC");
					if (description == null) { description = ""; }
				}
				return description;
			}
		}

		/// <summary>
		/// returns the string of the command trigger in english.
		/// </summary>
		public static string Trigger2String(CommandTrigger trigger)
		{
			return trigger.ToString();
		}

		/// <summary>
		/// Matches exact, case-sensitive enum names; for example, "OnTimer" returns OnTimer.
		/// Anything unrecognised, such as "onclick" or "", returns OnClick, and a null argument
		/// throws.
		/// </summary>
		public static CommandTrigger String2Trigger(string trigger_string)
		{
			if (trigger_string.Equals(CommandTrigger.OnClick.ToString()))
			{
				return CommandTrigger.OnClick;
			}
			if (trigger_string.Equals(CommandTrigger.OnLoad.ToString()))
			{
				return CommandTrigger.OnLoad;
			}
			if (trigger_string.Equals(CommandTrigger.OnExit.ToString()))
			{
				return CommandTrigger.OnExit;
			}
			if (trigger_string.Equals(CommandTrigger.OnChange.ToString()))
			{
				return CommandTrigger.OnChange;
			}
			if (trigger_string.Equals(CommandTrigger.OnDoubleClick.ToString()))
			{
				return CommandTrigger.OnDoubleClick;
			}
			if (trigger_string.Equals(CommandTrigger.OnSpecialValue.ToString()))
			{
				return CommandTrigger.OnSpecialValue;
			}
			if (trigger_string.Equals(CommandTrigger.OnButtonDown.ToString()))
			{
				return CommandTrigger.OnButtonDown;
			}
			if (trigger_string.Equals(CommandTrigger.OnButtonUp.ToString()))
			{
				return CommandTrigger.OnButtonUp;
			}
			if (trigger_string.Equals(CommandTrigger.OnHoldDown.ToString()))
			{
				return CommandTrigger.OnHoldDown;
			}
			if (trigger_string.Equals(CommandTrigger.OnTimer.ToString()))
			{
				return CommandTrigger.OnTimer;
			}
			if (trigger_string.Equals(CommandTrigger.OnIfClauseTrue.ToString()))
			{
				return CommandTrigger.OnIfClauseTrue;
			}
			if (trigger_string.Equals(CommandTrigger.OnIndicatorOff.ToString()))
			{
				return CommandTrigger.OnIndicatorOff;
			}
			if (trigger_string.Equals(CommandTrigger.OnIndicatorOn.ToString()))
			{
				return CommandTrigger.OnIndicatorOn;
			}
			if (trigger_string.Equals(CommandTrigger.AfterMediaPlayback.ToString()))
			{
				return CommandTrigger.AfterMediaPlayback;
			}

			return CommandTrigger.OnClick;
		}

		/// <summary>
		/// Joins platform names with commas and no spaces. The default array gives "XP,CE" and an
		/// empty array gives "".
		/// </summary>
		internal string GetAllowedPlatforms()
		{
			string re = "";
			for (int t = 0; t < AllowedPlatforms.Length; t++)
			{
				re += AllowedPlatforms[t].ToString();
				if (t < AllowedPlatforms.Length - 1) { re += ","; }
			}
			return re;
		}


		#endregion

		/// <summary>
		/// Returns the text after the first colon of the first entry that starts with addr; for
		/// example, addr "1/2" on ["1/2/3:Hall"] gives "Hall". Because the match is by prefix, list
		/// order decides when several entries share a start. An entry without a colon is returned
		/// whole, since IndexOf gives -1. A null list or no match gives null.
		/// </summary>
		protected string FindGroupAddressName(string[] list,string addr)
		{
			if (list != null)
			{
				for (int t = 0; t < list.Length; t++)
				{
					if (list[t].StartsWith(addr))
					{
						return list[t].Substring(list[t].IndexOf(":") + 1);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// With HardwareButtonCode 7 and DisplayName "Power" this gives "7: Power (T)", where T is
		/// the CommandType name. A zero code drops the prefix.
		/// </summary>
		public override string ToString()
		{
			string re = "";
			if (HardwareButtonCode != 0) { re = re + HardwareButtonCode.ToString() + ": "; }
			re=re+ DisplayName + " (" + CommandType + ")";
			return re;
		}

		/// <summary>
		/// Compares only the keyword fields, so Notes, Description, Enabled and the return commands
		/// are ignored.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is IxvaraCommand)
			{
				IxvaraCommand cmd = (IxvaraCommand)obj;
				// do not compare the free text, only keyword commands
				bool sure = false;
				if (cmd.CommandType == CommandType && cmd.ConnectionIndex.Equals(ConnectionIndex) && cmd.MaxValue == MaxValue && cmd.MinValue == MinValue && cmd.HardwareButtonCode == HardwareButtonCode && cmd.Name == Name && cmd.Trigger == Trigger)
				{
					sure = true;
					// Parameters and Values are checked in order only when both commands have a
					// Parameters list. If either list is null, neither is compared.
					if (cmd.Parameters != null && Parameters != null)
					{
						if (cmd.Parameters.Count != Parameters.Count) { return false; }
						for (int t = 0; t < Parameters.Count; t++)
						{
							if (!cmd.Parameters[t].Equals(Parameters[t]))
							{
								return false;
							}
						}
						if (cmd.Values.Count != Values.Count) { return false; }
						for (int t = 0; t < Values.Count; t++)
						{
							if (!cmd.Values[t].Equals(Values[t]))
							{
								return false;
							}
						}
					}
					// Macros are compared only when the other command has some, so against a
					// command with none, this command's macros are not looked at. Each pair of
					// macros is compared through Equals recursively.
					if (cmd.MakroCommands.Count > 0)
					{
						if (cmd.MakroCommands.Count != MakroCommands.Count) { return false; }
						for (int t = 0; t < MakroCommands.Count; t++)
						{
							if (!cmd.MakroCommands[t].Equals(MakroCommands[t]))
							{
								return false;
							}
						}
					}
					return sure;
				}
			}
			return false;
		}



		#region ICloneable Members

		/// <summary>
		/// Builds a copy with new lists, cloning each macro, return command and parameter in turn.
		/// Nested macros are therefore copied at every depth.
		/// </summary>
		public object Clone()
		{
			IxvaraCommand cmd = new IxvaraCommand();
			cmd.AllowedObjectTypes = AllowedObjectTypes;
			cmd.AllowedPlatforms = AllowedPlatforms;
			cmd.AllowedTriggerTypes = AllowedTriggerTypes;
			cmd.AskIfSure = AskIfSure;
			cmd.CommandType = CommandType;
			cmd.ConnectionIndex = ConnectionIndex;
			cmd.DriverIcon = DriverIcon;
			if (readDescriptionFromRM) { cmd.Description = Description; }
			cmd.Enabled = Enabled;
			cmd.HardwareButtonCode = HardwareButtonCode;
			if (MakroCommands != null)
			{
				cmd.MakroCommands = new List<IxvaraCommand>(MakroCommands.Count);
				for (int t = 0; t < MakroCommands.Count; t++)
				{
					cmd.MakroCommands.Add(((IxvaraCommand)MakroCommands[t].Clone()));
				}
			}
			else
			{
				MakroCommands = new List<IxvaraCommand>();
			}
			cmd.MaxValue = MaxValue;
			cmd.MinValue = MinValue;
			cmd.Name = Name;
			cmd.Notes = Notes;
			cmd.ReturnCommandRet = ReturnCommandRet;
			cmd.ReturnCommandTimeout = ReturnCommandTimeout;
			cmd.ReturnCommandTimestamp = ReturnCommandTimestamp;
			cmd.SpecialValueTrigger = SpecialValueTrigger;
			cmd.Trigger = Trigger;
			// Copies bytes into fresh lists rather than sharing Values and ValuesToWaitFor with
			// the source.
			cmd.Values = new List<byte>();
			foreach (byte b in Values)
			{
				cmd.Values.Add(b);
			}
			cmd.ValuesToWaitFor = new List<byte>();
			foreach (byte b in ValuesToWaitFor)
			{
				cmd.ValuesToWaitFor.Add(b);
			}
			if (ReturnCommandReceive != null)
			{
				cmd.ReturnCommandReceive = (IxvaraCommand)ReturnCommandReceive.Clone();
			}
			else
			{
				cmd.ReturnCommandReceive = null;
			}
			if (ReturnCommandExecute != null)
			{
				cmd.ReturnCommandExecute = (IxvaraCommand)ReturnCommandExecute.Clone();
			}
			else
			{
				cmd.ReturnCommandExecute = null;
			}
			// A null Parameters list stays null on the copy, and Equals then skips both Parameters
			// and Values for it.
			if (Parameters != null)
			{
				cmd.Parameters = new List<IxvaraCommandParameter>(Parameters.Count);
				for (int t = 0; t < Parameters.Count; t++)
				{
					cmd.Parameters.Add(((IxvaraCommandParameter)Parameters[t].Clone()));
				}
			}
			else
			{
				cmd.Parameters = null;
			}
			return cmd;
		}

		#endregion
	}
}

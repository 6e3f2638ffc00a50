/*
 * Holds the settings of a calendar device and describes the fourteen read-only events it offers to
 * screen objects. The settings live in private fields behind plain properties and move through
 * four paths that must stay in step. The serialization constructor and GetObjectData persist them
 * by key, Clone copies them into a new instance, and GetConfigurationInfo turns a subset into
 * display text. CreateCommandsCollection builds the event list, in which every event shares one
 * parameter set and differs only in name, code and allowed object types. Equality rests on the
 * profile and subfolder alone.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;

namespace SharedLibrary.Devices
{
	/// <summary>
	/// Marking the class Serializable while also implementing ISerializable makes the runtime
	/// formatter call GetObjectData to write and the protected constructor to read, instead of
	/// copying fields on its own.
	/// </summary>
	[Serializable]
	public class DeviceOutlookCalendar : IxvaraDevice, ISerializable
	{
		/// <summary>
		/// The field initializers are the values a newly built instance starts with. The
		/// deserialization constructor keeps its own fallback value for each key and does not read
		/// these.
		/// </summary>
		private string profile = "";
		private string password = "";
		private string subfolder = "";
		/// <summary>
		/// Within this class it is only turned into text by GetConfigurationInfo, and the setter
		/// accepts any int, including zero and negatives.
		/// </summary>
		private int refreshRateInMinutes = 1;
		private bool useMinutesFilter = false;
		/// <summary>
		/// This is the number of minutes before. It pairs with minutesFilterValueAfterBegin for the
		/// minutes after, and both appear in the configuration text only while useMinutesFilter is
		/// true.
		/// </summary>
		private uint minutesFilterValue = 15;
		private uint minutesFilterValueAfterBegin = 60;
		/// <summary>
		/// Shown as "N day(s)" in the configuration text. Being uint, it cannot be set negative.
		/// </summary>
		private uint daysInFuture = 10;
		private bool saveAppointmentsLocally = true;

		/// <summary>
		/// Delegates to the main constructor with an empty name, no icon and image index 0, so a
		/// parameterless instance still gets the field defaults.
		/// </summary>
		public DeviceOutlookCalendar() : this("", null, 0) { }
		public DeviceOutlookCalendar(string name, Image icon, int imageIndex)
			: base(name, icon, imageIndex) { }

		/// <summary>
		/// Runs the base constructor first so inherited state is restored, then reads each setting
		/// in its own try block. A stream that lacks a key, or holds it as another type, throws
		/// only for that key, and the catch puts back a fixed fallback while the other settings
		/// still load. For example, a stream without DaysInFuture yields 10, and one without
		/// MinutesFilterValueAfterBegin yields 30.
		/// </summary>
		protected DeviceOutlookCalendar(SerializationInfo info, StreamingContext ctxt)
			: base(info, ctxt)
		{
			try { Password = info.GetString("Password"); }
			catch { Password = ""; }
			try { Profile = info.GetString("Profile"); }
			catch { Profile = ""; }
			try { RefreshRateInMinutes = info.GetInt32("RefreshRateInMinutes"); }
			catch { RefreshRateInMinutes = 1; }
			try { Subfolder = info.GetString("Subfolder"); }
			catch { Subfolder = ""; }
			try { UseMinutesFilter = info.GetBoolean("UseMinutesFilter"); }
			catch { UseMinutesFilter = false; }
			try { MinutesFilterValue = info.GetUInt32("MinutesFilterValue"); }
			catch { MinutesFilterValue = 15; }
			try { DaysInFuture = info.GetUInt32("DaysInFuture"); }
			catch { DaysInFuture = 10; }
			try { MinutesFilterValueAfterBegin = info.GetUInt32("MinutesFilterValueAfterBegin"); }
			catch { MinutesFilterValueAfterBegin = 30; }
			try { SaveAppointmentsLocally = info.GetBoolean("SaveAppointmentsLocally"); }
			catch { SaveAppointmentsLocally = true; }
		}

		/// <summary>
		/// Writes base state first, then one entry per setting. Each key string must match the one
		/// the serialization constructor reads, because a mismatch is swallowed there and the
		/// setting quietly takes its fallback.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);
			info.AddValue("Password", Password);
			info.AddValue("Profile", Profile);
			info.AddValue("RefreshRateInMinutes", RefreshRateInMinutes);
			info.AddValue("Subfolder", Subfolder);
			info.AddValue("UseMinutesFilter", UseMinutesFilter);
			info.AddValue("MinutesFilterValue", MinutesFilterValue);
			info.AddValue("DaysInFuture", DaysInFuture);
			info.AddValue("MinutesFilterValueAfterBegin", MinutesFilterValueAfterBegin);
			info.AddValue("SaveAppointmentsLocally", SaveAppointmentsLocally);
		}

		/// <summary>
		/// Builds a new instance through the main constructor, then copies the inherited
		/// description, display name and active flag plus every setting. A setting added to the
		/// class but not listed here leaves clones holding the field default.
		/// </summary>
		public override IxvaraDevice Clone()
		{
			return new DeviceOutlookCalendar(name, icon, imageIndex)
			{
				description = description,
				displayName = displayName,
				isActive = isActive,
				Profile = Profile,
				Password = Password,
				RefreshRateInMinutes = RefreshRateInMinutes,
				Subfolder = Subfolder,
				UseMinutesFilter = UseMinutesFilter,
				MinutesFilterValue = MinutesFilterValue,
				MinutesFilterValueAfterBegin = MinutesFilterValueAfterBegin,
				DaysInFuture = DaysInFuture,
				SaveAppointmentsLocally = SaveAppointmentsLocally
			};
		}

		/// <summary>
		/// Two objects match when both are of this type and have equal Profile and Subfolder
		/// strings. Name, password, refresh rate and filters are ignored, so two differently named
		/// devices on the same profile and subfolder compare equal, while null or any other type
		/// gives false.
		/// </summary>
		public override bool Equals(object other)
		{
			if (other is DeviceOutlookCalendar)
			{
				var dev = (DeviceOutlookCalendar)other;
				if (this.Profile == dev.Profile &&
					this.Subfolder == dev.Subfolder)
					return true;
			}
			return false;
		}

		#region Device Properties

		/// <summary>
		/// These properties pass values straight through with no validation. Serialization and
		/// cloning go through them, but GetConfigurationInfo and ToString read the fields directly.
		/// </summary>
		public string Profile
		{
			get { return this.profile; }
			set { this.profile = value; }
		}

		/// <summary>
		/// Stored and serialized as the plain string it is given. GetConfigurationInfo leaves it
		/// out of the display text.
		/// </summary>
		public string Password
		{
			get { return this.password; }
			set { this.password = value; }
		}

		public string Subfolder
		{
			get { return this.subfolder; }
			set { this.subfolder = value; }
		}

		public int RefreshRateInMinutes
		{
			get { return this.refreshRateInMinutes; }
			set { this.refreshRateInMinutes = value; }
		}

		public bool UseMinutesFilter
		{
			get { return this.useMinutesFilter; }
			set { this.useMinutesFilter = value; }
		}

		public uint MinutesFilterValue
		{
			get { return this.minutesFilterValue; }
			set { this.minutesFilterValue = value; }
		}

		public uint DaysInFuture
		{
			get { return this.daysInFuture; }
			set { this.daysInFuture = value; }
		}

		public uint MinutesFilterValueAfterBegin
		{
			get { return this.minutesFilterValueAfterBegin; }
			set { this.minutesFilterValueAfterBegin = value; }
		}

		/// <summary>
		/// Round-trips through serialization and Clone but does not appear in GetConfigurationInfo.
		/// </summary>
		public bool SaveAppointmentsLocally
		{
			get { return this.saveAppointmentsLocally; }
			set { this.saveAppointmentsLocally = value; }
		}

		#endregion

		/// <summary>
		/// Builds fourteen get-events that share the same five parameters. Offset is a decimal
		/// limited to 0 through 1000 with a min/max control and, like Location, takes 1 as its
		/// first argument. IncludeAllDayEvent, IncludeBlankLocations and Categories take 2 as their
		/// first argument. Every event fires on change only.
		/// </summary>
		protected override List<IxvaraCommand> CreateCommandsCollection()
		{
			var commands = new List<IxvaraCommand>();
			// One variable is reused for each event. Every assignment creates a fresh object, so
			// setting properties on a later event does not touch entries already in the list.
			IxvaraCommand ev = null;

			// Each code is two bytes with a zero second byte. Across this method the first bytes
			// cover 0x00 to 0x0D, and no two events share a code.
			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentActive",
				new List<byte>() { 0x07, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			// Besides text fields and system variables, this event may also feed an Indicator.
			// GetNextAppointmentStatus and GetNextAppointmentText get the same wider set, and
			// every other event except the image one allows only the first two.
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Indicator };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentAttendees",
				new List<byte>() { 0x06, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentDateEnd",
				new List<byte>() { 0x05, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentDateStart",
				new List<byte>() { 0x04, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentLocation",
				new List<byte>() { 0x0A, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentName",
				new List<byte>() { 0x00, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentImage",
				new List<byte>() { 0x02, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			// This is the only event bound to Media objects, and it allows no other object type.
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Media };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentStatus",
				new List<byte>() { 0x01, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Indicator };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentText",
				new List<byte>() { 0x03, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable, ObjectType.Indicator };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentTimeEnd",
				new List<byte>() { 0x09, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentTimeStart",
				new List<byte>() { 0x08, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentTimeStartRelative",
				new List<byte>() { 0x0B, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentOrganizer",
				new List<byte>() { 0x0C, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			ev = new IxvaraEvent(
				this,
				"GetNextAppointmentCategories",
				new List<byte>() { 0x0D, 0x00 },
				0,
				new List<IxvaraCommandParameter>() {
					new IxvaraCommandParameter(1, "Offset", 0, ParameterType.Decimal, 0, 1000, ControlType.MinMax),
					new IxvaraCommandParameter(1, "Location", "", ParameterType.String),
					new IxvaraCommandParameter(2, "IncludeAllDayEvent", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "IncludeBlankLocations", false, ParameterType.Byte, ControlType.Boolean),
					new IxvaraCommandParameter(2, "Categories", "", ParameterType.String)},
				CommandType.Get);
			ev.AllowedObjectTypes = new ObjectType[] { ObjectType.Textfield, ObjectType.SystemVariable };
			ev.AllowedTriggerTypes = new CommandTrigger[] { CommandTrigger.OnChange };
			commands.Add(ev);

			// Sorting by DisplayName at the end makes the returned order independent of the order
			// the events are added above, so build order and codes need not line up.
			// String.CompareTo compares using the current culture.
			commands.Sort((c1, c2) => c1.DisplayName.CompareTo(c2.DisplayName));
			return commands;
		}

		protected override void SetDeviceType()
		{
			// Sets the inherited deviceType to the calendar protocol value and reads none of the
			// settings.
			deviceType = DeviceProtocolType.OutlookCalendar;
		}

		public override object[] Properties2ObjectArray()
		{
			// Returns a one-element array holding only the full runtime type name, such as
			// SharedLibrary.Devices.DeviceOutlookCalendar, with none of the settings.
			return new object[] { this.GetType().ToString() };
		}

		/// <summary>
		/// Builds display text straight from the fields. Every key is a distinct literal, so
		/// Dictionary.Add never meets a duplicate, and the password is left out.
		/// </summary>
		public override Dictionary<string, string> GetConfigurationInfo()
		{
			var info = new Dictionary<string, string>();
			info.Add("Profile", this.profile);
			info.Add("Subfolder", this.subfolder);
			// With a refresh rate of 5, the value reads "every 5 minute(s)".
			info.Add("Refresh rate", "every " + this.refreshRateInMinutes + " minute(s)");
			// The filter entry exists only while the filter is on. With the field defaults of 15
			// and 60, it reads "15 minute(s) before, 60 minute(s) after".
			if (this.useMinutesFilter)
				info.Add("Minutes filter", this.minutesFilterValue.ToString() + " minute(s) before, " + this.minutesFilterValueAfterBegin.ToString() + " minute(s) after");

			info.Add("Days in Future", this.daysInFuture.ToString() + " day(s)");
			return info;
		}

		public override string ToString()
		{
			// Reads the fields directly. A display name of Calendar with profile Work gives
			// "Calendar: Work" followed by whatever IsActiveString returns.
			return this.displayName + ": " + this.profile + IsActiveString;
		}
	}
}

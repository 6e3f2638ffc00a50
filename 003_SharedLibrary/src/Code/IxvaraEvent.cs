/*
 * Gives device events the same data, constructors and serialization as IxvaraCommand by deriving
 * from it and adding no fields. The XmlInclude on the base class lets XML serialization handle
 * IxvaraEvent objects where an IxvaraCommand is expected.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using SharedLibrary.Components;
using SharedLibrary.Code.Properties;
using SharedLibrary.Devices;

namespace SharedLibrary.Code
{
	[Serializable]
	public class IxvaraEvent : IxvaraCommand, ISerializable
	{
		#region Init
		public IxvaraEvent()
			: base()
		{ }

		/// <summary>
		/// Uses connection index 0 and a fresh empty parameter list.
		/// </summary>
		public IxvaraEvent(IxvaraDevice father, string name, List<byte> values, CommandType type)
			: base(father, name, values, 0, new List<IxvaraCommandParameter>(), type)
		{ }

		public IxvaraEvent(IxvaraDevice father, string name, List<byte> values, int connection, List<IxvaraCommandParameter> parameters, CommandType type)
			: base(father, name, values, connection, parameters, type)
		{ }

		public IxvaraEvent(IxvaraDevice father, string name, List<byte> values, int connection, List<IxvaraCommandParameter> parameters, CommandType type, int min, int max)
			: base(father, name, values, connection, parameters, type, min, max)
		{ }
		#endregion

		#region Serialization DeSerialization
		/// <summary>
		/// ISerializable deserialization needs this constructor on the type itself, but all field
		/// reading happens in the base constructor.
		/// </summary>
		protected IxvaraEvent(SerializationInfo info, StreamingContext ctxt)
			: base(info, ctxt)
		{ }
		/// <summary>
		/// Because the class lists ISerializable again, interface calls reach this method instead
		/// of the base one. It writes the same keys, so events and commands share one stream
		/// layout.
		/// </summary>
		public new void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);
		}
		#endregion
	}
}

using System;
using System.Runtime.Serialization;
using SharedLibrary.Components;

namespace SharedLibrary.Code
{
	/// <summary>
	/// Serializable class to hold a command parameter.
	/// </summary>
	[Serializable]
	public class IxvaraCommandParameter : ICloneable, ISerializable
	{
		public string Label = "";

		public object Placeholder;

		public object Value;

		public ControlType ControlType = ControlType.Text;

		public ParameterType ValueType;

		public int MinValue;

		public int MaxValue;

        /// <summary>
        /// A magic number to change values `from` and `to`.
        /// </summary>
		public int ModifyValue;

        /// <summary>
        /// The value to be displayed, ie. Value - ModifyValue
        /// </summary>
        public object DisplayValue
        {
            get
            {
                if (Value.GetType() == typeof(int))
                {
                    return (int)Value - ModifyValue;
                }
                else
                {
                    return Value;
                }
            }
        }

		/// <summary>
		/// default constructor
		/// </summary>
		public IxvaraCommandParameter():this(null, "", null, ParameterType.Byte)
		{}

		/// <summary>
		/// Constructor using label, value and parametertype.
		/// </summary>
        /// <param name="placeHolder">the placeholder</param>
		/// <param name="label">display label for this parameter</param>
		/// <param name="value">value of this parameter</param>
		/// <param name="valueType">value type of this parameter</param>
		public IxvaraCommandParameter(object placeHolder, string label, object value, ParameterType valueType)
		{
            this.Placeholder = placeHolder;
			this.Label = label;
			this.Value = value;
			this.ValueType = valueType;
		}

        /// <summary>
        /// Constructor using label, value, parametertype and ControlType.
        /// </summary>
        /// <param name="placeHolder">the placeholder</param>
        /// <param name="label">display label for this parameter</param>
        /// <param name="value">value of this parameter</param>
        /// <param name="valueType">value type of this parameter</param>
        /// <param name="controlType">the display type of the parameter</param>
        public IxvaraCommandParameter(object placeHolder, string label, object value, ParameterType valueType, ControlType controlType)
            : this(placeHolder, label, value, valueType)
        {
            this.ControlType = controlType;
        }

        /// <summary>
        /// Constructor using label, value, parametertype and minimum/maximum value.
        /// </summary>
        /// <param name="placeHolder">the placeholder</param>
        /// <param name="label">display label for this parameter</param>
        /// <param name="Value">value of this parameter</param>
        /// <param name="valueType">value type of this parameter</param>
        /// <param name="minValue">minimum value for this parameter</param>
        /// <param name="maxValue">maximum value for this parameter</param>
        public IxvaraCommandParameter(object placeHolder, string label, object Value, ParameterType valueType, int minValue, int maxValue)
            : this(placeHolder, label, Value, valueType)
        {
            this.MinValue = minValue;
            this.MaxValue = maxValue;
        }

        /// <summary>
        /// Constructor using label, value, parametertype, minimum/maximum value and ControlType.
        /// </summary>
        /// <param name="placeHolder">the placeholder</param>
        /// <param name="label">display label for this parameter</param>
        /// <param name="Value">value of this parameter</param>
        /// <param name="valueType">value type of this parameter</param>
        /// <param name="minValue">minimum value for this parameter</param>
        /// <param name="maxValue">maximum value for this parameter</param>
        /// <param name="controlType">the display type of the parameter</param>
        public IxvaraCommandParameter(object placeHolder, string label, object Value, ParameterType valueType, int minValue, int maxValue, ControlType controlType)
            : this(placeHolder, label, Value, valueType, minValue, maxValue)
        {
            this.ControlType = controlType;
        }

		/// <summary>
		/// Constructor using label, value, parametertype, minimum/maximum value and modify value.
		/// </summary>
        /// <param name="placeHolder">the placeholder</param>
		/// <param name="label">display label for this parameter</param>
		/// <param name="value">value of this parameter</param>
		/// <param name="valueType">value type of this parameter</param>
		/// <param name="minValue">minimum value for this parameter</param>
		/// <param name="maxValue">maximum value for this parameter</param>
		/// <param name="modifyValue">modify value for this parameter</param>
		public IxvaraCommandParameter(object placeHolder, string label, object value, ParameterType valueType, int minValue, int maxValue, int modifyValue) 
            : this(placeHolder, label, value, valueType, minValue, maxValue)
		{
			this.ModifyValue = modifyValue;
		}

        /// <summary>
        /// Constructor using label, value, parametertype, minimum/maximum value, modfy value and ControlType.
        /// </summary>
        /// <param name="placeHolder">the placeholder</param>
        /// <param name="label">display label for this parameter</param>
        /// <param name="value">value of this parameter</param>
        /// <param name="valueType">value type of this parameter</param>
        /// <param name="minValue">minimum value for this parameter</param>
        /// <param name="maxValue">maximum value for this parameter</param>
        /// <param name="modifyValue">modify value for this parameter</param>
        /// <param name="controlType">the display type of the parameter</param>
        public IxvaraCommandParameter(object placeHolder, string label, object value, ParameterType valueType, int minValue, int maxValue, int modifyValue, ControlType controlType)
            : this(placeHolder, label, value, valueType, minValue, maxValue, modifyValue)
        {
            this.ControlType = controlType;
        }

		#region ISerializable

		/// <summary>
		/// Serialization constructor, required by ISerializable for correct deserialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="ctxt"></param>
		protected IxvaraCommandParameter(SerializationInfo info, StreamingContext ctxt)
		{
			try
			{
				Label = info.GetString("Label");
				MaxValue = info.GetInt32("MaxValue");
				MinValue = info.GetInt32("MinValue");
				ModifyValue = info.GetInt32("ModifyValue");
				Placeholder = info.GetValue("Placeholder", typeof(object));
				Value = info.GetValue("Value", typeof(object));
				ValueType = (ParameterType) info.GetValue("ValueType", typeof(ParameterType));

                try
                {
                    ControlType = (ControlType) info.GetValue("ControlType", typeof(ControlType));
                }
                catch
                {
                    ControlType = ControlType.Text;
                }
			}
			catch (Exception)
			{}
		}

        /// <summary>
        /// The setting's display name. If there exists a preconfigured entry
        /// with a matching name in a RM, the name will be looked up in that list instead.
        /// </summary>
        public string DisplayName {
            get {
                string name = Components.RMParameters.GetString(this.Label as string);

                if (name != null && name != "")
                {
                    return name;
                }
                else
                {
                    return this.Label as string;
                }
            }
        }

        /// <summary>
        /// The description from the RM.
        /// </summary>
        public string Description {
            get
            {
                return Components.RMParameters.GetString((Label as string) + "_DESC");
            }
        }

		/// <summary>
		/// GetObjectData is required by ISerializable for correct serialization
		/// </summary>
		/// <param name="info"></param>
		/// <param name="ctxt"></param>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("Label", Label);
			info.AddValue("MaxValue", MaxValue);
			info.AddValue("MinValue", MinValue);
			info.AddValue("ModifyValue", ModifyValue);
			info.AddValue("Placeholder", Placeholder);
			info.AddValue("Value", Value);
			info.AddValue("ValueType", ValueType);
            info.AddValue("ControlType", ControlType);
		}

		#endregion

		#region Object overrides + IClonable

		public override string ToString()
		{
			return DisplayValue.ToString();
		}

		public override bool Equals(object obj)
		{
			if (obj is IxvaraCommandParameter)
			{
				IxvaraCommandParameter p = (IxvaraCommandParameter) obj;
				
				if (p.Label == Label &&
					p.MaxValue == MaxValue &&
					p.MinValue == MinValue &&
					p.ModifyValue == ModifyValue &&
					object.Equals(p.Value, Value) &&
					p.ValueType == ValueType)
				{
					return true;
				}
			}

			return false;
		}

		public object Clone()
		{
			return new IxvaraCommandParameter(this.Placeholder, this.Label, this.Value, this.ValueType, this.MinValue, this.MaxValue, this.ModifyValue, this.ControlType);
		}

		#endregion
	}
}

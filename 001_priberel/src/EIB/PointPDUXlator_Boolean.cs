/*
 * Converts a one-bit value for a set of boolean minor types. Each minor type is a four-entry
 * array: key, name, label for 0 and label for 1. The static map is filled on the first
 * construction and shared by every instance, and the keyed constructor selects a minor type or
 * throws. Text is turned into 0 or 1 by matching these labels, and the stored bit is turned back
 * into a label. getAPDUByteArray folds the bit into the low bits of a two-byte frame.
 */
using System;
namespace priberel.EIB
{
	public class PointPDUXlator_Boolean : PointPDUXlator
	{
		/// <summary>
		/// Index 2 is shown when the bit is 0 and index 3 when it is 1.
		/// </summary>
		public static string[] DPT_SWITCH = new string[]
		{
			"1.001",
			"DPT_Switch",
			"Off",
			"On"
		};
		public static string[] DPT_BOOL = new string[]
		{
			"1.002",
			"DPT_Bool",
			"False",
			"True"
		};
		public static string[] DPT_ENABLE = new string[]
		{
			"1.003",
			"DPT_Enable",
			"Disable",
			"Enable"
		};
		public static string[] DPT_RAMP = new string[]
		{
			"1.004",
			"DPT_Ramp",
			"No ramp",
			"Ramp"
		};
		public static string[] DPT_ALARM = new string[]
		{
			"1.005",
			"DPT_Alarm",
			"No alarm",
			"alarm"
		};
		public static string[] DPT_BINARYVALUE = new string[]
		{
			"1.006",
			"DPT_BinaryValue",
			"Low",
			"High"
		};
		public static string[] DPT_STEP = new string[]
		{
			"1.007",
			"DPT_Step",
			"Decrease",
			"Increase"
		};
		public static string[] DPT_UPDOWN = new string[]
		{
			"1.008",
			"DPT_UpDown",
			"Up",
			"Down"
		};
		public static string[] DPT_OPENCLOSE = new string[]
		{
			"1.009",
			"DPT_OpenClose",
			"Open",
			"Close"
		};
		public static string[] DPT_START = new string[]
		{
			"1.010",
			"DPT_Start",
			"Stop",
			"Start"
		};
		public static string[] DPT_STATE = new string[]
		{
			"1.011",
			"DPT_State",
			"Inactive",
			"Active"
		};
		public static string[] DPT_INVERT = new string[]
		{
			"1.012",
			"DPT_Invert",
			"Not inverted",
			"Inverted"
		};
		public static string[] DPT_DIMSENDSTYLE = new string[]
		{
			"1.013",
			"DPT_DimSendStyle",
			"Start/Stop",
			"Cyclicalli"
		};
		public static string[] DPT_INPUTSOURCE = new string[]
		{
			"1.014",
			"DPT_InputSource",
			"Fixed",
			"Calculated"
		};
		public static string[] DPT_NONE = new string[]
		{
			"1.000",
			"DPT_None",
			"0",
			"1"
		};
		/// <summary>
		/// Shared by all instances and populated once by initMap.
		/// </summary>
		private static EICLMap eiclMap = null;
		public PointPDUXlator_Boolean()
		{
			this.initMap();
			this.pdu = new short[1];
		}
		public PointPDUXlator_Boolean(string _PointType_Minor_Key)
		{
			this.initMap();
			this.pdu = new short[1];
			// Throws when the key is not one of the fifteen keys registered in initMap.
			this.pointType_Minor = PointPDUXlator_Boolean.eiclMap.get(_PointType_Minor_Key);
			if (this.pointType_Minor == null)
			{
				throw new System.Exception("Unknown service type");
			}
		}
		private void initMap()
		{
			if (PointPDUXlator_Boolean.eiclMap == null)
			{
				PointPDUXlator_Boolean.eiclMap = new EICLMap();
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_SWITCH[0], PointPDUXlator_Boolean.DPT_SWITCH);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_BOOL[0], PointPDUXlator_Boolean.DPT_BOOL);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_ENABLE[0], PointPDUXlator_Boolean.DPT_ENABLE);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_RAMP[0], PointPDUXlator_Boolean.DPT_RAMP);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_ALARM[0], PointPDUXlator_Boolean.DPT_ALARM);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_BINARYVALUE[0], PointPDUXlator_Boolean.DPT_BINARYVALUE);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_STEP[0], PointPDUXlator_Boolean.DPT_STEP);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_UPDOWN[0], PointPDUXlator_Boolean.DPT_UPDOWN);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_OPENCLOSE[0], PointPDUXlator_Boolean.DPT_OPENCLOSE);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_START[0], PointPDUXlator_Boolean.DPT_START);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_STATE[0], PointPDUXlator_Boolean.DPT_STATE);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_INVERT[0], PointPDUXlator_Boolean.DPT_INVERT);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_DIMSENDSTYLE[0], PointPDUXlator_Boolean.DPT_DIMSENDSTYLE);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_INPUTSOURCE[0], PointPDUXlator_Boolean.DPT_INPUTSOURCE);
				PointPDUXlator_Boolean.eiclMap.put(PointPDUXlator_Boolean.DPT_NONE[0], PointPDUXlator_Boolean.DPT_NONE);
			}
		}
		public void setASDUfromBoolean(bool _ASDU)
		{
			if (_ASDU)
			{
				this.pdu[0] = 1;
			}
			else
			{
				this.pdu[0] = 0;
			}
		}
		public override void setASDUfromString(string _ASDU)
		{
			// The comparison is exact and case-sensitive against entries 0 and 1 of what
			// getTypeValues returns for the current key. Any other text throws. pointType_Minor
			// must already be set.
			if (PointPDUXlator_Boolean.eiclMap.getTypeValues(this.pointType_Minor[0])[0].Equals(_ASDU))
			{
				this.pdu[0] = 0;
			}
			else
			{
				if (PointPDUXlator_Boolean.eiclMap.getTypeValues(this.pointType_Minor[0])[1].Equals(_ASDU))
				{
					this.pdu[0] = 1;
				}
				else
				{
					throw new System.Exception("Value not allowed with this Minor PointType");
				}
			}
		}
		public bool getASDUasBoolean()
		{
			bool result = true;
			// Only bit 0 is tested, so any odd value in pdu[0] reads as true.
			if (((int)this.pdu[0] & 1) == 0)
			{
				result = false;
			}
			return result;
		}
		public override string getASDUasString()
		{
			// For example, with DPT_UPDOWN and a stored 1, the result is "Down".
			string result = this.pointType_Minor[2];
			if (this.getASDUasBoolean())
			{
				result = this.pointType_Minor[3];
			}
			return result;
		}
		public override byte[] getAPDUByteArray()
		{
			// With service type 2 and bit 1, num is 128|1 = 129, giving bytes 0x00 and 0x81. With
			// other service types the frame carries no data bit but is still two bytes long.
			short num = (short)((int)this.servicetype << 6);
			if (this.servicetype == 2)
			{
				num |= this.pdu[0];
			}
			return new byte[]
			{
				(byte)(((int)num & 65280) >> 8),
				(byte)((int)num & 255)
			};
		}
		public override string getPointTypeMinor()
		{
			return this.pointType_Minor[0];
		}
		public override EICLMap getMinorTypes()
		{
			return PointPDUXlator_Boolean.eiclMap;
		}
	}
}

/*
 * Converts a one-byte unsigned value between a short or string and a one-byte payload in pdu[0].
 * For "5.001" the value is scaled from 0..100 onto 0..255, for "5.003" from 0..360 onto 0..255,
 * and other minor types pass through unchanged. Minor types are four-entry arrays registered once
 * in a static map that every instance shares. The keyed constructor selects one from that map and
 * throws if the key is unknown. The parameterless constructor does not set pointType_Minor, so the
 * scaled and string methods depend on it being set elsewhere.
 */
using System;
namespace priberel.EIB
{
	public class PointPDUXlator_8BitUnsigned : PointPDUXlator
	{
		/// <summary>
		/// Each minor-type array holds key, name, range text and unit. Index 0 is the map key, and
		/// index 3 is appended to getASDUasString output.
		/// </summary>
		public static string[] DPT_SCALING = new string[]
		{
			"5.001",
			"DPT_Scaling",
			"[0..100]",
			"%"
		};
		public static string[] DPT_ANGLE = new string[]
		{
			"5.003",
			"DPT_Angle",
			"[0..360]",
			"°"
		};
		public static string[] DPT_VALUE_1_UCOUNT = new string[]
		{
			"5.010",
			"DPT_Value_1_Ucount",
			"[0..255]",
			"counter pulses"
		};
		public static string[] DPT_NONE = new string[]
		{
			"5.000",
			"DPT_None",
			"[0..255]",
			""
		};
		/// <summary>
		/// Shared by all instances and filled by the first constructor call through initMap.
		/// </summary>
		private static EICLMap eiclMap = null;
		public PointPDUXlator_8BitUnsigned(string _PointType_Minor_Key)
		{
			this.initMap();
			this.pdu = new short[1];
			this.pointType_Minor = PointPDUXlator_8BitUnsigned.eiclMap.get(_PointType_Minor_Key);
			if (this.pointType_Minor == null)
			{
				throw new System.Exception("Minor Type not found");
			}
		}
		public PointPDUXlator_8BitUnsigned()
		{
			this.initMap();
			this.pdu = new short[1];
		}
		private void initMap()
		{
			if (PointPDUXlator_8BitUnsigned.eiclMap == null)
			{
				PointPDUXlator_8BitUnsigned.eiclMap = new EICLMap();
				PointPDUXlator_8BitUnsigned.eiclMap.put(PointPDUXlator_8BitUnsigned.DPT_SCALING[0], PointPDUXlator_8BitUnsigned.DPT_SCALING);
				PointPDUXlator_8BitUnsigned.eiclMap.put(PointPDUXlator_8BitUnsigned.DPT_ANGLE[0], PointPDUXlator_8BitUnsigned.DPT_ANGLE);
				PointPDUXlator_8BitUnsigned.eiclMap.put(PointPDUXlator_8BitUnsigned.DPT_VALUE_1_UCOUNT[0], PointPDUXlator_8BitUnsigned.DPT_VALUE_1_UCOUNT);
				PointPDUXlator_8BitUnsigned.eiclMap.put(PointPDUXlator_8BitUnsigned.DPT_NONE[0], PointPDUXlator_8BitUnsigned.DPT_NONE);
			}
		}
		public void setASDUfromShortUnscaled(short _ASDU)
		{
			// Keeps only the low 8 bits with no scaling, so 300 is stored as 44.
			this.pdu[0] = (short)((byte)_ASDU);
		}
		public void setASDUfromShort(short _ASDU)
		{
			try
			{
				if (this.pointType_Minor.Equals(PointPDUXlator_8BitUnsigned.DPT_SCALING))
				{
					// Truncates toward zero, so 50 percent becomes 50*255/100 = 127.5, stored as
					// 127.
					this.pdu[0] = (short)(((float)_ASDU * 255f) / 100f);
				}
				else
				{
					if (this.pointType_Minor.Equals(PointPDUXlator_8BitUnsigned.DPT_ANGLE))
					{
						// For example, 90 degrees becomes 90*255/360 = 63.75, stored as 63.
						this.pdu[0] = (short)(((float)_ASDU * 255f) / 360f);
					}
					else
					{
						if (this.pointType_Minor.Equals(PointPDUXlator_8BitUnsigned.DPT_VALUE_1_UCOUNT))
						{
							this.pdu[0] = (short)_ASDU;
						}
						else
						{
							this.pdu[0] = (short)_ASDU;
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				// Rethrows with only the message, so callers always see a plain Exception. This
				// includes the case where pointType_Minor was never set.
				throw new System.Exception(ex.Message);
			}
		}
		public override void setASDUfromString(string _ASDU)
		{
			// short.Parse throws on non-numeric text or on values outside the short range.
			this.setASDUfromShort(short.Parse(_ASDU));
		}
		public short getASDUasShort()
		{
			short result = 0;
			if (this.pointType_Minor.Equals(PointPDUXlator_8BitUnsigned.DPT_SCALING))
			{
				// The inverse scaling truncates too, so a stored 127 reads back as 49 rather than
				// 50.
				result = (short)((float)((int)this.pdu[0] & 255) * 100f / 255f);
			}
			else
			{
				if (this.pointType_Minor.Equals(PointPDUXlator_8BitUnsigned.DPT_ANGLE))
				{
					result = (short)((float)((int)this.pdu[0] & 255) * 360f / 255f);
				}
				else
				{
					if (this.pointType_Minor.Equals(PointPDUXlator_8BitUnsigned.DPT_VALUE_1_UCOUNT))
					{
						result = (short)((int)this.pdu[0] & 255);
					}
					else
					{
						result = (short)((int)this.pdu[0] & 255);
					}
				}
			}
			return result;
		}
		public short getASDUasShortUnscaled()
		{
			return (short)((int)this.pdu[0] & 255);
		}
		public override string getASDUasString()
		{
			// Appends the unit, for example "49 %" for scaling.
			return this.getASDUasShort() + " " + this.pointType_Minor[3];
		}
		public override byte[] getAPDUByteArray()
		{
			// The service type occupies bits 6 and up. Service type 2 gives 0x0080, sent as bytes
			// 0x00 and 0x80 followed by the payload byte. Any service type other than 0 or 2
			// returns null.
			short num = (short)((int)this.servicetype << 6);
			byte[] array = null;
			if (this.servicetype == 0)
			{
				array = new byte[2];
				array[0] = (byte)(((int)num & 65280) >> 8);
				array[1] = (byte)((int)num & 255);
			}
			if (this.servicetype == 2)
			{
				array = new byte[3];
				array[0] = (byte)(((int)num & 65280) >> 8);
				array[1] = (byte)((int)num & 255);
				array[2] = (byte)this.pdu[0];
			}
			return array;
		}
		public override string getPointTypeMinor()
		{
			return this.pointType_Minor[0];
		}
		public override EICLMap getMinorTypes()
		{
			return PointPDUXlator_8BitUnsigned.eiclMap;
		}
	}
}

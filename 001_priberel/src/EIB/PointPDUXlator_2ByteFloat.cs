using System;
using System.Globalization;
namespace priberel.EIB
{
	/// <summary>
	/// KNX datapoint type 9 (2-octet float): value = 0.01 * M * 2^E with a 12-bit two's
	/// complement mantissa M (sign in bit 15, the rest in bits 10..0) and a 4-bit exponent E in
	/// bits 14..11.
	/// </summary>
	public class PointPDUXlator_2ByteFloat : PointPDUXlator
	{
		public static string[] DPT_TEMPERATURE = new string[]
		{
			"9.001",
			"DPT_Value_Temp",
			"[-273..670760]",
			"°C"
		};
		public static string[] DPT_NONE = new string[]
		{
			"9.000",
			"DPT_None",
			"[-671088.64..670760.96]",
			""
		};
		/// <summary>
		/// Shared by every instance and filled once, by whichever constructor runs first.
		/// </summary>
		private static EICLMap eiclMap = null;
		/// <summary>
		/// Leaves pointType_Minor unset; it must be assigned before getASDUasString is used.
		/// </summary>
		public PointPDUXlator_2ByteFloat()
		{
			this.initMap();
			this.pdu = new short[2];
		}
		private void initMap()
		{
			if (PointPDUXlator_2ByteFloat.eiclMap == null)
			{
				PointPDUXlator_2ByteFloat.eiclMap = new EICLMap();
				PointPDUXlator_2ByteFloat.eiclMap.put(PointPDUXlator_2ByteFloat.DPT_TEMPERATURE[0], PointPDUXlator_2ByteFloat.DPT_TEMPERATURE);
				PointPDUXlator_2ByteFloat.eiclMap.put(PointPDUXlator_2ByteFloat.DPT_NONE[0], PointPDUXlator_2ByteFloat.DPT_NONE);
			}
		}
		/// <summary>
		/// Example: 21.5 is stored as 0x0C33 (M = 1075, E = 1). Values beyond the range are
		/// clamped to the largest or smallest value the format holds.
		/// </summary>
		public void setASDUfromFloat(double _ASDU)
		{
			double mantissa = Math.Round(_ASDU * 100.0);
			int exponent = 0;
			while ((mantissa < -2048.0 || mantissa > 2047.0) && exponent < 15)
			{
				exponent++;
				mantissa = Math.Round(_ASDU * 100.0 / (double)(1 << exponent));
			}
			if (mantissa > 2047.0)
			{
				mantissa = 2047.0;
			}
			if (mantissa < -2048.0)
			{
				mantissa = -2048.0;
			}
			int m = (int)mantissa;
			int raw = (exponent << 11) | (m & 2047);
			if (m < 0)
			{
				raw |= 32768;
			}
			this.pdu = new short[2];
			this.pdu[0] = (short)((raw >> 8) & 255);
			this.pdu[1] = (short)(raw & 255);
		}
		public double getASDUasFloat()
		{
			int raw = (((int)this.pdu[0] & 255) << 8) | ((int)this.pdu[1] & 255);
			int mantissa = raw & 2047;
			if ((raw & 32768) != 0)
			{
				mantissa -= 2048;
			}
			int exponent = (raw >> 11) & 15;
			return Math.Round(0.01 * (double)mantissa * (double)(1 << exponent), 2);
		}
		/// <summary>
		/// Accepts the number with the current culture's or an invariant decimal point, so both
		/// "21,5" and "21.5" work on a German system.
		/// </summary>
		public override void setASDUfromString(string _ASDU)
		{
			double value;
			if (!double.TryParse(_ASDU, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
				&& !double.TryParse(_ASDU, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			{
				throw new System.Exception("Value is no number: " + _ASDU);
			}
			this.setASDUfromFloat(value);
		}
		public override string getASDUasString()
		{
			return this.getASDUasFloat() + " " + this.pointType_Minor[3];
		}
		/// <summary>
		/// A read request is the two header bytes alone; a write or response adds the two value
		/// bytes.
		/// </summary>
		public override byte[] getAPDUByteArray()
		{
			short num = (short)((int)this.servicetype << 6);
			byte[] array;
			if (this.servicetype == 0)
			{
				array = new byte[2];
			}
			else
			{
				array = new byte[4];
				array[2] = (byte)this.pdu[0];
				array[3] = (byte)this.pdu[1];
			}
			array[0] = (byte)(((int)num & 65280) >> 8);
			array[1] = (byte)((int)num & 255);
			return array;
		}
		public override string getPointTypeMinor()
		{
			return this.pointType_Minor[0];
		}
		public override EICLMap getMinorTypes()
		{
			return PointPDUXlator_2ByteFloat.eiclMap;
		}
	}
}

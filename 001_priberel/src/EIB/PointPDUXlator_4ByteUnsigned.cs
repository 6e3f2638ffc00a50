using System;
namespace priberel.EIB
{
	/// <summary>
	/// KNX datapoint type 12 (4-octet unsigned value), most significant byte first.
	/// </summary>
	public class PointPDUXlator_4ByteUnsigned : PointPDUXlator
	{
		public static string[] DPT_VALUE_4_UCOUNT = new string[]
		{
			"12.001",
			"DPT_Value_4_Ucount",
			"[0..4294967295]",
			"counter pulses"
		};
		/// <summary>
		/// Shared by every instance and filled once, by whichever constructor runs first.
		/// </summary>
		private static EICLMap eiclMap = null;
		/// <summary>
		/// Leaves pointType_Minor unset; it must be assigned before getASDUasString is used.
		/// </summary>
		public PointPDUXlator_4ByteUnsigned()
		{
			this.initMap();
			this.pdu = new short[4];
		}
		private void initMap()
		{
			if (PointPDUXlator_4ByteUnsigned.eiclMap == null)
			{
				PointPDUXlator_4ByteUnsigned.eiclMap = new EICLMap();
				PointPDUXlator_4ByteUnsigned.eiclMap.put(PointPDUXlator_4ByteUnsigned.DPT_VALUE_4_UCOUNT[0], PointPDUXlator_4ByteUnsigned.DPT_VALUE_4_UCOUNT);
			}
		}
		public void setASDUfromUInt(uint _ASDU)
		{
			this.pdu = new short[4];
			this.pdu[0] = (short)((_ASDU >> 24) & 255);
			this.pdu[1] = (short)((_ASDU >> 16) & 255);
			this.pdu[2] = (short)((_ASDU >> 8) & 255);
			this.pdu[3] = (short)(_ASDU & 255);
		}
		public uint getASDUasUInt()
		{
			uint result = 0;
			for (int i = 0; i < 4; i++)
			{
				result = (result << 8) | (uint)((int)this.pdu[i] & 255);
			}
			return result;
		}
		public override void setASDUfromString(string _ASDU)
		{
			this.setASDUfromUInt(uint.Parse(_ASDU.Trim()));
		}
		public override string getASDUasString()
		{
			return this.getASDUasUInt() + " " + this.pointType_Minor[3];
		}
		/// <summary>
		/// A read request is the two header bytes alone; a write or response adds the four value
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
				array = new byte[6];
				for (int i = 0; i < 4; i++)
				{
					array[2 + i] = (byte)this.pdu[i];
				}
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
			return PointPDUXlator_4ByteUnsigned.eiclMap;
		}
	}
}

using System;
namespace priberel.EIB
{
	/// <summary>
	/// KNX datapoint type 3 (3-bit controlled): bit 3 is the direction (index 3 of the type entry
	/// when set, index 2 when clear) and bits 2..0 the step code, 0 meaning break. The 4 bits sit
	/// in the low bits of the second APDU byte.
	/// </summary>
	public class PointPDUXlator_3BitControlled : PointPDUXlator
	{
		public static string[] DPT_Control_Dimming = new string[]
		{
			"3.007",
			"DPT_Control_Dimming",
			"Decrease",
			"Increase"
		};
		public static string[] DPT_Control_Blinds = new string[]
		{
			"3.008",
			"DPT_Control_Blinds",
			"Up",
			"Down"
		};
		/// <summary>
		/// Shared by every instance and filled once, by whichever constructor runs first.
		/// </summary>
		private static EICLMap eiclMap = null;
		/// <summary>
		/// Leaves pointType_Minor unset; it must be assigned before the text methods are used.
		/// </summary>
		public PointPDUXlator_3BitControlled()
		{
			this.initMap();
			this.pdu = new short[1];
		}
		private void initMap()
		{
			if (PointPDUXlator_3BitControlled.eiclMap == null)
			{
				PointPDUXlator_3BitControlled.eiclMap = new EICLMap();
				PointPDUXlator_3BitControlled.eiclMap.put(PointPDUXlator_3BitControlled.DPT_Control_Dimming[0], PointPDUXlator_3BitControlled.DPT_Control_Dimming);
				PointPDUXlator_3BitControlled.eiclMap.put(PointPDUXlator_3BitControlled.DPT_Control_Blinds[0], PointPDUXlator_3BitControlled.DPT_Control_Blinds);
			}
		}
		public void setASDU(bool _Control, int _StepCode)
		{
			this.pdu[0] = (short)((_Control ? 8 : 0) | (_StepCode & 7));
		}
		public bool getControl()
		{
			return ((int)this.pdu[0] & 8) != 0;
		}
		public int getStepCode()
		{
			return (int)this.pdu[0] & 7;
		}
		/// <summary>
		/// Accepts the text getASDUasString gives ("Increase 3"), a signed step ("+3" increases by
		/// step code 3, "-3" decreases) or the plain 4-bit code ("11" is increase, step 3).
		/// </summary>
		public override void setASDUfromString(string _ASDU)
		{
			string text = _ASDU.Trim();
			string[] parts = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 2 && (parts[0].Equals(this.pointType_Minor[2]) || parts[0].Equals(this.pointType_Minor[3])))
			{
				int step = int.Parse(parts[1]);
				if (step < 0 || step > 7)
				{
					throw new System.Exception("Step code must be 0..7");
				}
				this.setASDU(parts[0].Equals(this.pointType_Minor[3]), step);
				return;
			}
			int value = int.Parse(text);
			if (text.StartsWith("+") || text.StartsWith("-"))
			{
				if (value < -7 || value > 7)
				{
					throw new System.Exception("Step code must be 0..7");
				}
				this.setASDU(value > 0, Math.Abs(value));
			}
			else
			{
				if (value < 0 || value > 15)
				{
					throw new System.Exception("Value must be 0..15");
				}
				this.pdu[0] = (short)value;
			}
		}
		public override string getASDUasString()
		{
			return (this.getControl() ? this.pointType_Minor[3] : this.pointType_Minor[2]) + " " + this.getStepCode();
		}
		/// <summary>
		/// For a write or response the 4 bits are ORed into the second header byte, so the APDU
		/// stays two bytes: increase with step 1 gives 0x00, 0x89.
		/// </summary>
		public override byte[] getAPDUByteArray()
		{
			short num = (short)((int)this.servicetype << 6);
			if (this.servicetype != 0)
			{
				num |= (short)((int)this.pdu[0] & 15);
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
			return PointPDUXlator_3BitControlled.eiclMap;
		}
	}
}

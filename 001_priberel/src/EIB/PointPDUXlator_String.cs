/*
 * Holds up to 14 characters of text for "16.000" (US-ASCII) or "16.001" (ISO-8859-1).
 * setASDUfromString stores the text in content. For service type 2, getAPDUByteArray encodes it
 * into a 16-byte frame: two header bytes, then 14 zero-padded character bytes. getASDUasString
 * instead decodes from pdu, which the keyed constructor sizes to one entry and the parameterless
 * constructor does not allocate.
 */
using System;
namespace priberel.EIB
{
	public class PointPDUXlator_String : PointPDUXlator
	{
		public static string[] DPT_String_ASCII = new string[]
		{
			"16.000",
			"ASCII"
		};
		public static string[] DPT_String_8859_1 = new string[]
		{
			"16.001",
			"ISO 8859-1"
		};
		private static EICLMap eiclMap = null;
		/// <summary>
		/// Set only by setASDUfromString, and it must be set before a service type 2 frame is
		/// built.
		/// </summary>
		private string content;
		private string charset;
		public PointPDUXlator_String(string _PointType_Minor_Key)
		{
			this.initMap();
			this.pdu = new short[1];
			this.pointType_Minor = PointPDUXlator_String.eiclMap.get(_PointType_Minor_Key);
			if (this.pointType_Minor == null)
			{
				throw new System.Exception("Unknown minor type");
			}
			if (_PointType_Minor_Key.Equals("16.001"))
			{
				this.charset = "ISO-8859-1";
			}
			else
			{
				this.charset = "US-ASCII";
			}
		}
		public PointPDUXlator_String()
		{
			this.initMap();
			this.charset = "US-ASCII";
		}
		private void initMap()
		{
			if (PointPDUXlator_String.eiclMap == null)
			{
				PointPDUXlator_String.eiclMap = new EICLMap();
				PointPDUXlator_String.eiclMap.put(PointPDUXlator_String.DPT_String_ASCII[0], PointPDUXlator_String.DPT_String_ASCII);
				PointPDUXlator_String.eiclMap.put(PointPDUXlator_String.DPT_String_8859_1[0], PointPDUXlator_String.DPT_String_8859_1);
			}
		}
		public override string getASDUasString()
		{
			int num;
			// Counts leading non-zero entries, capped at 14 and at the length of pdu. For example,
			// {72, 105, 0} gives 2 and decodes to "Hi".
			for (num = 0; num < 14 && num < this.pdu.Length && this.pdu[num] != 0; num++)
			{
			}
			byte[] array = new byte[num];
			for (int i = 0; i < num; i++)
			{
				array[i] = (byte)this.pdu[i];
			}
			if (this.charset.Equals("ISO-8859-1"))
			{
				// Each byte is one ISO-8859-1 character.
				return System.Text.Encoding.GetEncoding("ISO-8859-1").GetString(array);
			}
			if (this.charset.Equals("US-ASCII"))
			{
				return System.Text.Encoding.ASCII.GetString(array);
			}
			return "";
		}
		public override byte[] getAPDUByteArray()
		{
			short num = (short)((int)this.servicetype << 6);
			byte[] array = null;
			if (this.servicetype == 0)
			{
				array = new byte[2];
				array[0] = (byte)(((int)num & 65280) >> 8);
				array[1] = (byte)((int)num & 255);
			}
			else
			{
				if (this.servicetype == 2)
				{
					array = new byte[16];
					array[0] = (byte)(((int)num & 65280) >> 8);
					array[1] = (byte)((int)num & 255);
					byte[] array2;
					if (this.charset.Equals("ISO-8859-1"))
					{
						// Both encodings use one byte per character, so the 14-character limit
						// equals 14 bytes.
						array2 = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(this.content);
					}
					else
					{
						array2 = System.Text.Encoding.ASCII.GetBytes(this.content);
					}
					// All 14 data positions are always written. For example, "Hi" fills two bytes
					// followed by twelve zeros.
					for (int i = 0; i < 14; i++)
					{
						if (i < array2.Length)
						{
							array[2 + i] = array2[i];
						}
						else
						{
							array[2 + i] = 0;
						}
					}
				}
			}
			return array;
		}
		public override void setASDUfromString(string content)
		{
			// The length is checked in characters, before encoding.
			if (content.Length > 14)
			{
				throw new System.Exception("Maximum string length is 14");
			}
			this.content = content;
		}
		public override string getPointTypeMinor()
		{
			return this.pointType_Minor[0];
		}
		public override EICLMap getMinorTypes()
		{
			return PointPDUXlator_String.eiclMap;
		}
	}
}

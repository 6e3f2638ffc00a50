namespace priberel.EIB
{
	/// <summary>
	/// Translates the value of a group telegram between its APDU bytes and text. The APDU starts
	/// with the two bytes carrying TPCI and APCI; the APCI service is 0 read, 1 response, 2 write.
	/// Values of up to 6 bits sit in the low bits of the second byte, longer values follow it and
	/// are kept one byte per pdu entry.
	/// </summary>
	public abstract class PointPDUXlator
	{
		public short[] pdu;
		public string[] pointType_Minor;
		protected int servicetype;
		public void setServiceType(int _ServiceType)
		{
			this.servicetype = _ServiceType;
		}
		/// <summary>
		/// The service in its place in the second APDU byte: 0 read, 0x40 response, 0x80 write.
		/// </summary>
		public int getServiceType()
		{
			return this.servicetype << 6;
		}
		public virtual void setAPDUByteArray(byte[] _APDU)
		{
			if (_APDU == null || _APDU.Length < 2)
			{
				throw new System.Exception("APDU too short");
			}
			this.servicetype = ((_APDU[0] & 3) << 2) | ((_APDU[1] & 192) >> 6);
			if (_APDU.Length == 2)
			{
				this.pdu = new short[1];
				this.pdu[0] = (short)(_APDU[1] & 63);
			}
			else
			{
				this.pdu = new short[_APDU.Length - 2];
				for (int i = 0; i < this.pdu.Length; i++)
				{
					this.pdu[i] = (short)_APDU[i + 2];
				}
			}
		}
		public abstract byte[] getAPDUByteArray();
		public abstract string getASDUasString();
		public abstract void setASDUfromString(string _ASDU);
		public abstract string getPointTypeMinor();
		public abstract EICLMap getMinorTypes();
	}
}

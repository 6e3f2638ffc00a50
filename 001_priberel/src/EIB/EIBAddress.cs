using System;
namespace priberel.EIB
{
	/// <summary>
	/// A 16-bit KNX address. Group addresses are written main/middle/sub (5/3/8 bits, "1/2/3") or
	/// main/sub (5/11 bits, "1/515"); individual addresses area.line.device (4/4/8 bits,
	/// "1.1.250"). isGroup tells which of the two the address is.
	/// </summary>
	public class EIBAddress
	{
		private int address;
		public bool isGroup;
		/// <summary>
		/// Parses "1/2/3", "1/515", "1.1.250" or the plain number; throws on any other text or a
		/// part out of its range.
		/// </summary>
		public EIBAddress(string _Address)
		{
			string text = _Address.Trim();
			if (text.IndexOf('/') >= 0)
			{
				string[] parts = text.Split('/');
				this.isGroup = true;
				if (parts.Length == 3)
				{
					this.address = (EIBAddress.parsePart(parts[0], 31) << 11) | (EIBAddress.parsePart(parts[1], 7) << 8) | EIBAddress.parsePart(parts[2], 255);
				}
				else
				{
					if (parts.Length != 2)
					{
						throw new System.Exception("Invalid group address: " + _Address);
					}
					this.address = (EIBAddress.parsePart(parts[0], 31) << 11) | EIBAddress.parsePart(parts[1], 2047);
				}
			}
			else
			{
				if (text.IndexOf('.') >= 0)
				{
					string[] parts = text.Split('.');
					if (parts.Length != 3)
					{
						throw new System.Exception("Invalid individual address: " + _Address);
					}
					this.isGroup = false;
					this.address = (EIBAddress.parsePart(parts[0], 15) << 12) | (EIBAddress.parsePart(parts[1], 15) << 8) | EIBAddress.parsePart(parts[2], 255);
				}
				else
				{
					this.address = EIBAddress.parsePart(text, 65535);
				}
			}
		}
		/// <summary>
		/// Takes the address from the first two bytes, high byte first.
		/// </summary>
		public EIBAddress(byte[] _Address, bool _IsGroup)
		{
			this.address = ((int)_Address[0] << 8) | (int)_Address[1];
			this.isGroup = _IsGroup;
		}
		private static int parsePart(string part, int max)
		{
			int value = int.Parse(part.Trim());
			if (value < 0 || value > max)
			{
				throw new System.Exception("Address part " + part + " is out of range 0.." + max);
			}
			return value;
		}
		public string getMainGroup()
		{
			return ((this.address >> 11) & 31).ToString();
		}
		public string getMiddleGroup()
		{
			return ((this.address >> 8) & 7).ToString();
		}
		public string getSubGroup8()
		{
			return (this.address & 255).ToString();
		}
		public byte[] toByteArray()
		{
			return new byte[]
			{
				(byte)((this.address >> 8) & 255),
				(byte)(this.address & 255)
			};
		}
		/// <summary>
		/// "1/2/3" for a group address, "1.1.250" for an individual one.
		/// </summary>
		public string toString()
		{
			if (this.isGroup)
			{
				return this.getMainGroup() + "/" + this.getMiddleGroup() + "/" + this.getSubGroup8();
			}
			return ((this.address >> 12) & 15) + "." + ((this.address >> 8) & 15) + "." + (this.address & 255);
		}
		public override string ToString()
		{
			return this.toString();
		}
	}
}

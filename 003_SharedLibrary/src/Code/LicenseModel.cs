using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using SharedLibrary.Devices;

namespace SharedLibrary.Code
{
    /// <summary>
    /// A license model contains the license type, name, the maximum number of devices, pages and the max number of controls.
    /// license key calculation is performed too.
    /// </summary>
    public abstract class LicenseModel
    {
        #region definition
        /// <summary>
        /// current type of this license
        /// </summary>
        public LicenseType Type;
        /// <summary>
        /// comparable name to display, does not need to be unique
        /// </summary>
        public string Name;
        /// <summary>
        /// maximum number of connections to other devices
        /// </summary>
        public int MaxConnections;
        /// <summary>
        /// maximum number of pages in the software
        /// </summary>
        public int MaxPages;
        /// <summary>
        /// maximum number of controls (buttons,textfields,messageboxes)
        /// </summary>
        public int MaxControls;
        /// <summary>
        /// license models are capabale to exclude certain modules.
        /// </summary>
        public DeviceProtocolType[] ExludedDeviceTypes = new DeviceProtocolType[] { };

        /// <summary>
        /// generates a license key from a device id.
        /// </summary>
        public abstract long Key(string DeviceID);

        #region misc
        /// <summary>
        /// counts how often a value occurs in the byte array
        /// </summary>
        protected int CountOccurrence(byte[] src, int needle)
        {
            // Returns 0 for an empty array. Null throws.
            int occoured = 0;
            for (int t = 0; t < src.Length; t++)
            {
                if (src[t] == needle) { occoured++; }
            }
            return occoured;
        }
        /// <summary>
        /// adds the first byte once per element of the array
        /// </summary>
        protected int Sum(byte[] src)
        {
            // For a 16-byte MD5 hash this is always 16 * src[0], e.g. src[0] = 200 gives 3200.
            int occoured = 0;
            for (int t = 0; t < src.Length; t++)
            {
                occoured +=  src[0];
            }
            return occoured;
        }
        #endregion
    }
    #endregion
	/// <summary>
	/// Lite License calculation
	/// </summary>
	public class LicenseModelLite : LicenseModel
	{
		/// <summary>
		/// generates a license Model for the Lite driver
		/// </summary>
		public LicenseModelLite()
		{
			base.Type = LicenseType.Lite;
			base.Name = "Lite";
			MaxConnections = 2;
			MaxPages = 5;
		}
		/// <summary>
		/// calculates the key for the Lite license.
		/// </summary>
		public override long Key(string device_id)
		{
			// An empty id gives -1 and a null id throws. Every constant, salt, hash count and
			// concatenation order in these Key methods fixes the keys already issued, so changing
			// any of them invalidates them.
			if (device_id.Length > 0)
			{
				// ASCII encoding turns each non-ASCII character into '?', so ids differing only in
				// such characters get the same key.
				byte[] bytes = new MD5CryptoServiceProvider().ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(device_id));
				// The product is narrowed to int before being stored in the long.
				long calc = (int)(Math.Round(Math.Sqrt(Sum(bytes) * Sum(bytes) * (Sum(bytes) / 3.67) * 9 * Math.PI * (bytes[0] + 1))));
				// Adds how many of the 16 hash bytes have a value from 0 to 29, giving 0 to 16.
				for (int t = 0; t < 30; t++)
				{
					calc += CountOccurrence(bytes, t);
				}
				calc += bytes[0];
				// Digits are concatenated as strings, not added. Prefix 2, calc 1234, a count of 0
				// and byte 10 give 21234010. Mobile Basic uses the same prefix.
				return long.Parse(2 + calc.ToString() + CountOccurrence(bytes, 29) + bytes[0]);
			}
			return -1;

		}
	}

	/// <summary>
	/// Advanced License calculation
	/// </summary>
	public class LicenseModelAdvanced : LicenseModel
	{
		/// <summary>
		/// generate the license model for an advanced driver
		/// </summary>
		public LicenseModelAdvanced()
		{
            Type = LicenseType.Advanced;
            Name = "Advanced";
			MaxConnections = 5;
			MaxPages = 10;
		}

		/// <summary>
		/// gets the license code for the advanced license
		/// </summary>
		public override long Key(string device_id)
		{
			LicenseModelLite lite_model = new LicenseModelLite();
			if (device_id.Length > 0)
			{
				byte[] bytes = new MD5CryptoServiceProvider().ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(device_id));
				// Hashing the hash again makes these bytes differ from the single hash that Lite
				// uses.
				bytes = new MD5CryptoServiceProvider().ComputeHash(bytes);
				long calc = (int)(Math.Round(Math.Sqrt(Sum(bytes) * Sum(bytes) / 234.12) * 2 * Math.E * (bytes[0] + 9)));
				int t;
				for (t = 0; t < 30; t++)
				{
					calc += CountOccurrence(bytes, t);
				}
				calc += bytes[1];
				int i = 1;
				// Compares the raw calc with the complete Lite key, recomputed on every pass. i
				// doubles each round (1, 2, 4, …), changing which byte values are counted.
				while (lite_model.Key(device_id) == calc)
				{
					calc += CountOccurrence(bytes, i);
					calc += CountOccurrence(bytes, i + 1);
					calc += CountOccurrence(bytes, i + 3);
					calc += CountOccurrence(bytes, i + 4);
					calc += CountOccurrence(bytes, i + 5);
					i *= 2;
				}
				return long.Parse(3 + calc.ToString() + CountOccurrence(bytes, 0) + bytes[2]);
			}
			return -1;
		}
	}

	/// <summary>
	/// Pro License calculation
	/// </summary>
	public class LicenseModelPro : LicenseModel
	{
		/// <summary>
		/// generate the license model for a pro driver
		/// </summary>
		public LicenseModelPro()
		{
            Type = LicenseType.Pro;
            Name = "Pro";
			MaxConnections = 10;
			MaxPages = 20;
		}

		/// <summary>
		/// gets the license code for the pro license
		/// </summary>
		public override long Key(string device_id)
		{
			LicenseModelAdvanced adv_model = new LicenseModelAdvanced();
			if (device_id.Length > 0)
			{
				byte[] bytes = new MD5CryptoServiceProvider().ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(device_id));
				bytes = new MD5CryptoServiceProvider().ComputeHash(bytes);
				long calc = (int)(Math.Round(Math.Sqrt(Sum(bytes) * Sum(bytes) * (Sum(bytes) / 3.12) * 1 * 5 * Math.E * (bytes[0] + 1))));
				int t;
				for (t = 0; t < 30; t++)
				{
					calc += CountOccurrence(bytes, t);
				}
				calc += bytes[1];
				int i = 1;
				// Keeps the Pro value from equalling the Advanced key for the same id.
				while (adv_model.Key(device_id) == calc)
				{
					calc += CountOccurrence(bytes, i);
					calc += CountOccurrence(bytes, i + 2);
					calc += CountOccurrence(bytes, i + 3);
					calc += CountOccurrence(bytes, i + 4);
					calc += CountOccurrence(bytes, i + 5);
					i *= 2;
				}
				return long.Parse(1 + calc.ToString() + CountOccurrence(bytes, 0) + bytes[1]);
			}
			return -1;
		}
	}

	/// <summary>
	/// Premium License calculation
	/// </summary>
	public class LicenseModelPremium : LicenseModel
	{
		/// <summary>
		/// generate the license model for a premium driver
		/// </summary>
		public LicenseModelPremium()
		{
            Type = LicenseType.Premium;
            Name = "Premium";
			// Both limits are -1 rather than a positive count. MaxControls is left at 0.
			MaxConnections = -1;
			MaxPages = -1;
		}

		/// <summary>
		/// gets the license code for the premium license
		/// </summary>
		public override long Key(string device_id)
		{
			LicenseModelPro ase_model = new LicenseModelPro();
			if (device_id.Length > 0)
			{
				byte[] bytes = new MD5CryptoServiceProvider().ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(device_id));
				bytes = new MD5CryptoServiceProvider().ComputeHash(bytes);
				// Uses bytes[3] and counts values 1 to 49, where Pro uses bytes[0] and 0 to 29.
				long calc = (int)(Math.Round(Math.Sqrt(Sum(bytes) * Sum(bytes) * (Sum(bytes) / 1.12) * 1 * 2 * Math.E * (bytes[3] + 2))));
                int t;
				for (t = 1; t < 50; t++)
				{
					calc += CountOccurrence(bytes, t);
				}
				calc += bytes[1];
				int i = 1;
				while (ase_model.Key(device_id) == calc)
				{
					calc += CountOccurrence(bytes, i);
					calc += CountOccurrence(bytes, i + 2);
					calc += CountOccurrence(bytes, i + 3);
					calc += CountOccurrence(bytes, i + 1);
					calc += CountOccurrence(bytes, i + 5);
					i *= 2;
				}
				return long.Parse(4 + calc.ToString() + CountOccurrence(bytes, 0) + bytes[1]);
			}
			return -1;
		}
	}

	/// <summary>
	/// Lite-DS License calculation
	/// </summary>
	public class LicenseModelLiteDS : LicenseModel
	{
		/// <summary>
		/// generate the license model for a Lite-DS driver
		/// </summary>
		public LicenseModelLiteDS()
		{
            Type = LicenseType.LiteDS;
            Name = "Lite DS";
			MaxConnections = 3;
			MaxPages = 5;
		}

		/// <summary>
		/// gets the license code for the Lite-DS
		/// </summary>
		public override long Key(string device_id)
		{
			if (device_id.Length > 0)
			{
				// The id is wrapped in fixed text before hashing. Changing either string changes
				// every Lite DS key.
				byte[] bytes = new MD5CryptoServiceProvider().ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes("LITE_DS_SALT_PREFIX" + device_id + "LITE_DS_SALT_SUFFIX"));
				bytes = new MD5CryptoServiceProvider().ComputeHash(bytes);
				long calc = (int)(Math.Round(Math.Sqrt(Sum(bytes) * Sum(bytes) * (Sum(bytes) / 1.1468789789289722) * 10 * Math.E * Math.E * (bytes[0] + 1))));
				int t;
				for (t = 0; t < 30; t++)
				{
					calc += CountOccurrence(bytes, t);
				}
				calc += bytes[1];
				// A fixed extra sum is used here instead of a loop against another model's key.
				calc += CountOccurrence(bytes, 3);
				calc += CountOccurrence(bytes, 7);
				calc += CountOccurrence(bytes, 5);
				calc += CountOccurrence(bytes, 6);
				calc += CountOccurrence(bytes, 1);
				return long.Parse(9 + calc.ToString() + CountOccurrence(bytes, 0) + bytes[1]);
			}
			return -1;
		}
	}

	/// <summary>
	/// Jukebox License calculation
	/// </summary>
	public class LicenseModelJukebox : LicenseModel
	{
		/// <summary>
		/// generate the license model for a jukebox driver
		/// </summary>
		public LicenseModelJukebox()
		{
    		Type = LicenseType.Jukebox;
            Name = "Jukebox Standard";
		}
		/// <summary>
		/// gets the license code for the jukebox license
		/// </summary>
		public override long Key(string device_id)
		{
			if (device_id.Length > 0)
			{
				// Same scheme as Lite DS with different wrapping text and constants. Jukebox sets
				// no limits, so all three stay 0.
				byte[] bytes = new MD5CryptoServiceProvider().ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes("JUKEBOX_SALT_PREFIX" + device_id + "JUKEBOX_SALT_SUFFIX"));
				bytes = new MD5CryptoServiceProvider().ComputeHash(bytes);
				long calc = (int)(Math.Round(Math.Sqrt(Sum(bytes) * (Sum(bytes) / 20.14687897892897) * 10 * Math.E * (bytes[0] + 1))));
				int t;
				for (t = 0; t < 30; t++)
				{
					calc += CountOccurrence(bytes, t);
				}
				calc += bytes[1];
				calc += CountOccurrence(bytes, 3);
				calc += CountOccurrence(bytes, 7);
				calc += CountOccurrence(bytes, 5);
				calc += CountOccurrence(bytes, 6);
				calc += CountOccurrence(bytes, 1);
				return long.Parse(8 + calc.ToString() + CountOccurrence(bytes, 0) + bytes[1]);
			}
			return -1;
		}
	}
	/// <summary>
	/// Demo License calculation
	/// </summary>
	public class LicenseModelDemo : LicenseModel
	{
		/// <summary>
		/// generate the license model for a demo driver
		/// </summary>
		public LicenseModelDemo()
		{
            Type = LicenseType.Advanced;
            Name = "Demo";
			MaxConnections = -1;
			MaxPages = -1;
		}

		/// <summary>
		/// gets the fixed license code for the demo license
		/// </summary>
		public override long Key(string device_id)
		{			
			// Gives 12345 for every id, including an empty one, instead of -1. Jukebox Demo
			// returns the same value.
			return 12345;
		}
	}

	/// <summary>
	/// Jukebox Demo License calculation
	/// </summary>
	public class LicenseModelJukeboxDemo : LicenseModel
	{
		/// <summary>
		/// generate the license model for a jukebox demo driver
		/// </summary>
		public LicenseModelJukeboxDemo()
		{
            Type = LicenseType.Jukebox;
            Name = "Jukebox Demo";
		}

		/// <summary>
		/// gets the fixed license code for the jukebox demo license
		/// </summary>
		public override long Key(string device_id)
		{
			return 12345;
		}
	}



	
	/// <summary>
	/// Mobile Driver 
	/// </summary>
	public class LicenseModelMobileBasic : LicenseModel
	{
		/// <summary>
		/// generate the license model for an basic Mobile driver
		/// </summary>
		public LicenseModelMobileBasic()
		{
			base.Type = LicenseType.MobileBasic;
			base.Name = "Mobile Basic";
			// MaxPages is left at 0. The mobile models limit controls instead of pages.
			MaxConnections = 1;
			MaxControls = 36;
		}
		/// <summary>
		/// calculates the key for the Mobile Basic license.
		/// </summary>
		public override long Key(string device_id)
		{
			if (device_id.Length > 0)
			{
				byte[] bytes = new MD5CryptoServiceProvider().ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(device_id));
				// Same shape as Lite but with bytes[3] and different constants, so the two keys
				// differ even with the same leading 2.
				long calc = (int)(Math.Round(Math.Sqrt(Sum(bytes) * Sum(bytes) * (Sum(bytes) / 12.991106) * 4 * Math.PI * (bytes[3] + 1))));
				for (int t = 0; t < 30; t++)
				{
					calc += CountOccurrence(bytes, t);
				}
				calc += bytes[0];
				return long.Parse(2 + calc.ToString() + CountOccurrence(bytes, 29) + bytes[0]);
			}
			return -1;

		}
	}

	/// <summary>
	/// Mobile Standard License calculation
	/// </summary>
	public class LicenseModelMobileStandard : LicenseModel
	{
		/// <summary>
		/// generate the license model for a standard Mobile driver
		/// </summary>
		public LicenseModelMobileStandard()
		{
			Type = LicenseType.MobileStandard;
			Name = "Mobile Standard";
			MaxConnections = 2;
			MaxControls = 72;
		}

		/// <summary>
		/// gets the license code for the Mobile Standard license
		/// </summary>
		public override long Key(string device_id)
		{
			LicenseModelMobileBasic basic_model = new LicenseModelMobileBasic();
			if (device_id.Length > 0)
			{
				byte[] bytes = new MD5CryptoServiceProvider().ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(device_id));
				bytes = new MD5CryptoServiceProvider().ComputeHash(bytes);
				long calc = (int)(Math.Round(Math.Sqrt(Sum(bytes) * Sum(bytes) / 111.7366532) * 1 * 3 * Math.E * (bytes[0] + 9)));
				int t;
				for (t = 0; t < 30; t++)
				{
					calc += CountOccurrence(bytes, t);
				}
				calc += bytes[1];
				int i = 1;
				// Each mobile tier avoids the key of the tier below: Standard avoids Basic,
				// Extended avoids Standard, Unlimited avoids Extended.
				while (basic_model.Key(device_id) == calc)
				{
					calc += CountOccurrence(bytes, i);
					calc += CountOccurrence(bytes, i + 1);
					calc += CountOccurrence(bytes, i + 3);
					calc += CountOccurrence(bytes, i + 4);
					calc += CountOccurrence(bytes, i + 5);
					i *= 2;
				}
				return long.Parse(3 + calc.ToString() + CountOccurrence(bytes, 0) + bytes[2]);
			}
			return -1;
		}
	}

	/// <summary>
	/// Mobile Extended License calculation
	/// </summary>
	public class LicenseModelMobileExtended : LicenseModel
	{
		/// <summary>
		/// generate the license model for an extended Mobile driver
		/// </summary>
		public LicenseModelMobileExtended()
		{
			Type = LicenseType.MobileExtended;
			Name = "Mobile Extended";
			MaxConnections = 5;
			MaxControls = 144;
		}

		/// <summary>
		/// gets the license code for the Mobile Extended license
		/// </summary>
		public override long Key(string device_id)
		{
			LicenseModelMobileStandard standard_model = new LicenseModelMobileStandard();
			if (device_id.Length > 0)
			{
				byte[] bytes = new MD5CryptoServiceProvider().ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(device_id));
				bytes = new MD5CryptoServiceProvider().ComputeHash(bytes);
				long calc = (int)(Math.Round(Math.Sqrt(Sum(bytes) * Sum(bytes) * (Sum(bytes) / 14.320291) *7 * Math.E * (bytes[0] + 1))));
				int t;
				for (t = 0; t < 30; t++)
				{
					calc += CountOccurrence(bytes, t);
				}
				calc += bytes[1];
				int i = 1;
				while (standard_model.Key(device_id) == calc)
				{
					calc += CountOccurrence(bytes, i);
					calc += CountOccurrence(bytes, i + 2);
					calc += CountOccurrence(bytes, i + 3);
					calc += CountOccurrence(bytes, i + 4);
					calc += CountOccurrence(bytes, i + 5);
					i *= 2;
				}
				return long.Parse(1 + calc.ToString() + CountOccurrence(bytes, 0) + bytes[1]);
			}
			return -1;
		}
	}

	/// <summary>
	/// Mobile Unlimited License calculation
	/// </summary>
	public class LicenseModelMobileUnlimited : LicenseModel
	{
		/// <summary>
		/// generate the license model for an unlimited Mobile driver
		/// </summary>
		public LicenseModelMobileUnlimited()
		{
			Type = LicenseType.MobileUnlimited;
			Name = "Mobile Unlimited";
			MaxConnections = -1;
			MaxControls = -1;
		}

		/// <summary>
		/// gets the license code for the Mobile Unlimited license
		/// </summary>
		public override long Key(string device_id)
		{
			LicenseModelMobileExtended extended_model = new LicenseModelMobileExtended();
			if (device_id.Length > 0)
			{
				byte[] bytes = new MD5CryptoServiceProvider().ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(device_id));
				bytes = new MD5CryptoServiceProvider().ComputeHash(bytes);
				// Mirrors Premium: bytes[3] + 2 and counting values 1 to 49.
				long calc = (int)(Math.Round(Math.Sqrt(Sum(bytes) * Sum(bytes) * (Sum(bytes) / 3.2311298) * 1 * 3 * Math.E * (bytes[3] + 2))));
				int t;
				for (t = 1; t < 50; t++)
				{
					calc += CountOccurrence(bytes, t);
				}
				calc += bytes[1];
				int i = 1;
				while (extended_model.Key(device_id) == calc)
				{
					calc += CountOccurrence(bytes, i);
					calc += CountOccurrence(bytes, i + 2);
					calc += CountOccurrence(bytes, i + 3);
					calc += CountOccurrence(bytes, i + 1);
					calc += CountOccurrence(bytes, i + 5);
					i *= 2;
				}
				return long.Parse(4 + calc.ToString() + CountOccurrence(bytes, 0) + bytes[1]);
			}
			return -1;
		}
	}
}

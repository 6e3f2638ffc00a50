using System.Collections.Generic;
namespace priberel.EIB
{
	/// <summary>
	/// Table of the minor datapoint types of one translator, keyed by the type key ("5.001").
	/// Each entry is key, name, then the type's value texts (range and unit, or the labels of
	/// the two states).
	/// </summary>
	public class EICLMap
	{
		private Dictionary<string, string[]> map = new Dictionary<string, string[]>();
		public void put(string key, string[] value)
		{
			lock (this.map)
			{
				this.map[key] = value;
			}
		}
		/// <summary>
		/// Returns null for an unknown key.
		/// </summary>
		public string[] get(string key)
		{
			string[] result = null;
			if (key != null)
			{
				lock (this.map)
				{
					this.map.TryGetValue(key, out result);
				}
			}
			return result;
		}
		/// <summary>
		/// The value texts of the entry, i.e. everything after key and name: for "1.001" the
		/// labels "Off" and "On". Returns null for an unknown key.
		/// </summary>
		public string[] getTypeValues(string key)
		{
			string[] entry = this.get(key);
			if (entry == null)
			{
				return null;
			}
			string[] values = new string[entry.Length > 2 ? entry.Length - 2 : 0];
			System.Array.Copy(entry, 2, values, 0, values.Length);
			return values;
		}
	}
}

#region Using Directives

using System;
using System.Collections;

#endregion

namespace priberel.Helper
{
	/// <summary>
	/// This class holds a collection of RssItem.
	/// </summary>
	[Serializable]
	public class RssItems: CollectionBase
	{
		#region Properties

		/// <summary>
		/// Get RssItem.
		/// </summary>
		public RssItem this[int item]
		{
			get
			{
				// Indexes outside 0 to Count-1 throw, unlike Remove, which returns false.
				return (getItem(item));
			}
		}

		#endregion
		#region Methods

		/// <summary>
		/// Add a new RssItem to collection.
		/// </summary>
		/// <param name="rssItem">RssItem to add.</param>
		public void Add(RssItem rssItem)
		{
			List.Add(rssItem);
		}
		
		/// <summary>
		/// Remove a RssItem from collection.
		/// </summary>
		/// <param name="index">Index to remove.</param>
		/// <returns>True if removed.If specified index less then 0
		/// or grater then collection cont this function wil return false.</returns>
		public bool Remove(int index) 
		{
			// Check to see if there is a RssItem at the supplied index.
			if (index > Count - 1 || index < 0)
			{
				// Out-of-range indexes, including any index on an empty collection, return false
				// instead of throwing.
				return false;
			}
			else
			{
				List.RemoveAt(index);
				return true;
			}
		}
		
		/// <summary>
		/// Get RssItem by index.
		/// </summary>
		/// <param name="Index">Index.</param>
		/// <returns>Appropriate index object.</returns>
		private RssItem getItem(int Index) 
		{
			// Add accepts only RssItem, which this cast relies on.
			return (RssItem) List[Index];
		}
		#endregion
	}

}

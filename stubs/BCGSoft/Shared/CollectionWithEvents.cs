// Stand-in for the BCGSoft control library: a list that tells its owner when it changes (not the vendor's code).
using System;
using System.Collections;

namespace BCGSoft.Shared
{
	public class CollectionWithEvents : CollectionBase
	{
		/// <summary>
		/// Raised after an item was added, set or removed, or the list was cleared.
		/// </summary>
		public event EventHandler Changed;

		private int mUpdating;

		public object this[int index]
		{
			get { return List[index]; }
			set { List[index] = value; }
		}

		public int Add(object value)
		{
			return List.Add(value);
		}

		public void AddRange(ICollection values)
		{
			// One change notice for the whole range.
			mUpdating++;
			try
			{
				foreach (object value in values)
				{
					List.Add(value);
				}
			}
			finally
			{
				mUpdating--;
			}
			RaiseChanged();
		}

		protected override void OnInsertComplete(int index, object value)
		{
			RaiseChanged();
		}

		protected override void OnSetComplete(int index, object oldValue, object newValue)
		{
			RaiseChanged();
		}

		protected override void OnRemoveComplete(int index, object value)
		{
			RaiseChanged();
		}

		protected override void OnClearComplete()
		{
			RaiseChanged();
		}

		private void RaiseChanged()
		{
			if (mUpdating == 0 && Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}
	}
}

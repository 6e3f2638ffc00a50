// Stand-in for the BCGSoft control library: a month calendar bar with a list of selected dates and
// bold marked days, built on the WinForms MonthCalendar (not the vendor's code).
using System;
using System.Drawing;
using System.Windows.Forms;
using BCGSoft.Shared;

namespace BCGSoft.Controls.Shared
{
	public class CalendarBar : Control
	{
		/// <summary>
		/// Raised when the user changes the selection in the calendar, not when SelectedDates is
		/// changed by code.
		/// </summary>
		public event EventHandler ValueChanged;

		private MonthCalendar mCalendar;
		private CollectionWithEvents mSelectedDates;
		private DayOfWeek mFirstDayOfWeek;
		private bool mEnableMultipleSelection;
		private int mHorzMargin;
		private bool mSyncing;

		public CalendarBar()
		{
			mCalendar = new MonthCalendar();
			mCalendar.MaxSelectionCount = 1;
			mCalendar.DateChanged += new DateRangeEventHandler(OnCalendarDateChanged);
			Controls.Add(mCalendar);
			mFirstDayOfWeek = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
			mSelectedDates = new CollectionWithEvents();
			mSelectedDates.Changed += new EventHandler(OnSelectedDatesChanged);
		}

		/// <summary>
		/// The selected days (DateTime values). Changing the list selects the days from its
		/// earliest to its latest date in the calendar.
		/// </summary>
		public CollectionWithEvents SelectedDates
		{
			get { return mSelectedDates; }
		}

		public bool EnableMutipleSelection
		{
			get { return mEnableMultipleSelection; }
			set
			{
				mEnableMultipleSelection = value;
				// Six weeks: everything one month page can show.
				mCalendar.MaxSelectionCount = value ? 42 : 1;
			}
		}

		public bool EnableTodayButton
		{
			get { return mCalendar.ShowToday; }
			set
			{
				mCalendar.ShowToday = value;
				mCalendar.ShowTodayCircle = value;
			}
		}

		public bool EnableWeekNumbers
		{
			get { return mCalendar.ShowWeekNumbers; }
			set { mCalendar.ShowWeekNumbers = value; }
		}

		public DayOfWeek FirstDayOfWeek
		{
			get { return mFirstDayOfWeek; }
			set
			{
				mFirstDayOfWeek = value;
				// Day counts from Monday = 0, DayOfWeek from Sunday = 0.
				mCalendar.FirstDayOfWeek = (Day)(((int)value + 6) % 7);
			}
		}

		/// <summary>
		/// Space in pixels left and right of the calendar.
		/// </summary>
		public int HorzMargin
		{
			get { return mHorzMargin; }
			set
			{
				mHorzMargin = Math.Max(0, value);
				PerformLayout();
			}
		}

		public DateTime GetFirstDateInFirstDisplayedMonth()
		{
			return mCalendar.GetDisplayRange(true).Start.Date;
		}

		public DateTime GetLastDateInLastDisplayedMonth()
		{
			return mCalendar.GetDisplayRange(true).End.Date;
		}

		public void SetDateAsBold(DateTime date)
		{
			mCalendar.AddBoldedDate(date.Date);
			mCalendar.UpdateBoldedDates();
		}

		public void UnsetAllDatesAsBold()
		{
			mCalendar.RemoveAllBoldedDates();
			mCalendar.UpdateBoldedDates();
		}

		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);
			mCalendar.Bounds = new Rectangle(mHorzMargin, 0, Math.Max(0, ClientSize.Width - 2 * mHorzMargin), ClientSize.Height);
		}

		private void OnSelectedDatesChanged(object sender, EventArgs e)
		{
			if (mSyncing || mSelectedDates.Count == 0)
			{
				return;
			}
			DateTime first = DateTime.MaxValue;
			DateTime last = DateTime.MinValue;
			foreach (object value in mSelectedDates)
			{
				DateTime date = ((DateTime)value).Date;
				if (date < first)
				{
					first = date;
				}
				if (date > last)
				{
					last = date;
				}
			}
			if (!mEnableMultipleSelection)
			{
				last = first;
			}
			mSyncing = true;
			try
			{
				mCalendar.SetSelectionRange(first, last);
			}
			finally
			{
				mSyncing = false;
			}
		}

		private void OnCalendarDateChanged(object sender, DateRangeEventArgs e)
		{
			if (mSyncing)
			{
				return;
			}
			mSyncing = true;
			try
			{
				mSelectedDates.Clear();
				for (DateTime date = e.Start.Date; date <= e.End.Date; date = date.AddDays(1))
				{
					mSelectedDates.Add(date);
				}
			}
			finally
			{
				mSyncing = false;
			}
			if (ValueChanged != null)
			{
				ValueChanged(this, EventArgs.Empty);
			}
		}
	}
}

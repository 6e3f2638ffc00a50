/*
 * A Windows Forms control for managing scheduled appointments in a calendar day view. It loads the
 * appointments for the visible date range from the backend and drops those whose linked displays
 * are all excluded by the display filter. The calendar view pulls the remaining appointments
 * through its ResolveAppointments event. Init stores the backend, user and group that every
 * handler relies on, starts a minute clock kept in step with server time, and positions the view,
 * which triggers the first load. Context-menu commands and drag moves are gated by the group's
 * permission flags, write to the backend and then reload through UpdateContent.
 */
using priberel.DigitalSignage.Database;
using priberel.DigitalSignage.Forms;
using priberel.Helper;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using SharedLibrary.Components;
using System.Collections.Generic;
using priberel.Properties;
using SharedLibrary;

namespace priberel.DigitalSignage.Controls {
	/// <summary>
	/// Zusammenfassung für DSTabScheduleAdmin.
	/// </summary>
	public class DSTabScheduleAdmin : UserControl {
		#region Fields
		/// <summary>
		/// Created once; it is added to this control's Controls only on the first click of the
		/// filter button.
		/// </summary>
		private DisplayFilter displayFilter = new DisplayFilter();

		private DSBackend db;
		private DSOperator currentUser;
		private DSOperatorGroup currentUsersGroup;
		private Color defaultColor = Color.White;
		private Color defaultBorderColor = Color.DarkGray;
		private bool currentAppointmentChanged = false;
		/// <summary>
		/// The filtered subset of Appointments that the calendar view actually draws;
		/// ResolveAppointments reads only this list.
		/// </summary>
		private List<DSAppointment> m_appointments = new List<DSAppointment>();

		/// <summary>
		/// The unfiltered result of the last range query.
		/// </summary>
		public List<DSAppointment> Appointments = new List<DSAppointment>();

		/// <summary>
		/// Set to true only when Init receives a backend, a user and a group that are all non-null.
		/// </summary>
		private bool initialized = false;
		public bool Initialized {
			get {
				return initialized;
			}
			set {
				initialized = value;
			}
		}

		/// <summary>
		/// Ticks are aligned to whole minutes of server time, and tickCount counts them between
		/// resyncs.
		/// </summary>
		private System.Windows.Forms.Timer timerTimer = new System.Windows.Forms.Timer();
		private int tickCount;
		/// <summary>
		/// A local copy of server time that is advanced by one minute per tick, so the server is
		/// not queried every minute.
		/// </summary>
		private DateTime currentTime;
		/// <summary>
		/// Paste reads this clone, not the clipboard contents; the clipboard is only checked to see
		/// whether an appointment is present.
		/// </summary>
		private DSAppointment copiedAppointment;


		#endregion
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.Panel panelCalendar;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericUpDownDayCount;
		

		/// <summary>
		/// If setup throws, InitializeComponent is retried alone and any error is swallowed, so in
		/// that case the tick handler stays unhooked.
		/// </summary>
		public DSTabScheduleAdmin() {
			try {
				// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
				InitializeComponent();
				labelTime.Text = "";
				// The timer is configured here but not started until Init succeeds.
				timerTimer.Interval = 60000;
				timerTimer.Tick += new System.EventHandler(this.timerTimer_Tick);
			} catch {
				try {
					// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
					InitializeComponent();
				} catch {}
			}	
		}

		/// <summary>
		/// Every tenth tick the clock resyncs with the server. Example: server time 10:20:37 gives
		/// an interval of 60000 - 37000 = 23000 ms, so the next tick lands on 10:21:00.
		/// </summary>
		private void timerTimer_Tick(object sender, EventArgs e) {
			currentTime = currentTime.AddMinutes(1);
			labelTime.Text = currentTime.ToLongDateString() + ", " + currentTime.ToShortTimeString();
			// Restores a full minute after a shortened resync interval.
			timerTimer.Interval = 60000;
			tickCount++;
			if(tickCount == 10) {
				tickCount = 0;
				currentTime = db.GetServerTime();
				timerTimer.Interval = 60000 - currentTime.Second * 1000;
			}
		}

		/// <summary>
		/// The backend comes from Program rather than from a parameter. The clock starts only when
		/// all three values are present, but the view is positioned and the filter event is
		/// subscribed in every case.
		/// </summary>
		public void Init(DSOperator currentUser, DSOperatorGroup currentUsersGroup) {
			db = Program.DigitalSignageDBAdmin;
			this.currentUser = currentUser;
			this.currentUsersGroup = currentUsersGroup;
			if (db != null && currentUser != null && currentUsersGroup != null) {
				initialized = true;
				currentTime = db.GetServerTime();
				labelTime.Text = currentTime.ToLongDateString() + ", " + currentTime.ToShortTimeString();
				timerTimer.Interval = 60000 - currentTime.Second * 1000;
				timerTimer.Start();
				
			}
			// DayOfWeek runs from Sunday = 0 to Saturday = 6, so subtracting 1 counts days since
			// Monday, with Sunday mapped to 6. Example: on a Wednesday, 3 - 1 = 2, so the view
			// starts two days back, on Monday. Local time is used here, not server time.
			int dayOfWeek = (int)DateTime.Now.DayOfWeek - 1;
			if((int)DateTime.Now.DayOfWeek == 0) {
				dayOfWeek = 6; //sunday
			}
			dayViewSchedule.StartDate = DateTime.Now.AddDays(-dayOfWeek);
			UpdateDayViewStartDate(dayViewSchedule.StartDate);
			// If the stored count differs from the current value, ValueChanged fires, which
			// resizes the view and realigns it from the month bar's first selected date.
			this.numericUpDownDayCount.Value = Program.MySettings.DSDaysInView;
			this.displayFilter.FilterChangedEvent += new DisplayFilter.FilterChanged(displayFilter_FilterChangedEvent);
		}

		/// <summary>
		/// Loads appointments from StartDate up to StartDate plus the day count, and bolds every
		/// date in the displayed months that has an appointment. m_appointments must be cleared
		/// first because AssignAppointmentsToCalendar only appends to it.
		/// </summary>
		public void UpdateContent() {
			Appointments = db.AppointmentsWithin(dayViewSchedule.StartDate, dayViewSchedule.StartDate.AddDays((int)numericUpDownDayCount.Value));
			calendarBarMonth.UnsetAllDatesAsBold();
			foreach(DateTime dt in db.AppointmentsDates(calendarBarMonth.GetFirstDateInFirstDisplayedMonth(), calendarBarMonth.GetLastDateInLastDisplayedMonth())) {
				calendarBarMonth.SetDateAsBold(dt.Date);
			}
			m_appointments.Clear();
			AssignAppointmentsToCalendar(Appointments);
		}

		/// <summary>
		/// With 5 or more days shown, the start snaps back toward Monday, but never so far that
		/// Start falls outside the view. Example: 5 days with a Saturday start gives 5, which the
		/// loop lowers to 4, so the view runs Tuesday to Saturday. With fewer than 5 days, the view
		/// starts exactly on Start.
		/// </summary>
		private void UpdateDayViewStartDate(DateTime Start) {
			if (numericUpDownDayCount.Value >= 5) {
				int dayOfWeek = (int)Start.DayOfWeek - 1;
				if((int)Start.DayOfWeek == 0) {
					dayOfWeek = 6; //sunday
				}
				while(dayOfWeek >= numericUpDownDayCount.Value) {
					dayOfWeek--;
				}
				dayViewSchedule.StartDate = Start.AddDays(-dayOfWeek);
			}
			else {
				dayViewSchedule.StartDate = Start;
			}
			labelMonthYear.Text = dayViewSchedule.StartDate.ToString("MMMM") + " " + dayViewSchedule.StartDate.Year;
			// The month bar's selection is rebuilt so that it highlights exactly the days the view
			// shows.
			calendarBarMonth.SelectedDates.Clear();
			for(DateTime dt = dayViewSchedule.StartDate; dt < dayViewSchedule.StartDate.AddDays((int)numericUpDownDayCount.Value); dt = dt.AddDays(1)) {
				calendarBarMonth.SelectedDates.Add(dt);
			}
			UpdateContent();
		}

		/// <summary>
		/// An appointment is kept if at least one linked display is not listed in
		/// Program.DSNotSelectedSlaves, or if it has no linked displays. Any exception is
		/// swallowed, which leaves a partial list and skips the repaint.
		/// </summary>
		private void AssignAppointmentsToCalendar(List<DSAppointment> apps) {
			try {
				foreach(DSAppointment app in apps) {
					List<DSDisplay> displays = db.DisplaysByAppointmentID(app.ID);
					bool visible = false;
					foreach(DSDisplay display in displays) {
						if(!Program.DSNotSelectedSlaves.Contains(display.ID)) {
							visible = true;
							break;
						}
					}
					if(visible || displays == null || displays.Count == 0) {
						m_appointments.Add(app);
					}
				}
				// Repainting makes the view call ResolveAppointments again against the rebuilt
				// list.
				dayViewSchedule.Invalidate();
			}
			catch { }
		}

		/// <summary>
		/// Handles the copy command - copy the selected appointment to the clipboard
		/// </summary>
		private void AppointmentCopy() {
			// get the currently selected data
			if(dayViewSchedule.SelectedAppointment != null) {
				DSAppointment appointment = (DSAppointment)dayViewSchedule.SelectedAppointment;
				// For an occurrence of a series, the parent series appointment is fetched from the
				// backend and copied instead of the clicked occurrence. The true argument keeps
				// the clipboard data after the application exits.
				if(appointment.ParentSeriesAppointmentId != 0) {
					copiedAppointment = db.AppointmentAt(appointment.ParentSeriesAppointmentId).Clone();
					Clipboard.SetDataObject(copiedAppointment, true);
				} else {
					copiedAppointment = appointment.Clone();
					Clipboard.SetDataObject(copiedAppointment, true);
				}
			}
		}

		/// <summary>
		/// Handles the paste command
		/// </summary>
		private void AppointmentPaste() {
			// Pasting keeps the copied duration. Example: a copy running 09:00–10:30, pasted with
			// the selection at 14:00, becomes 14:00–15:30. If the selection start lies before the
			// view start (it is 0 ticks when nothing is selected), the original times are kept.
			if(Clipboard.GetDataObject().GetDataPresent(typeof(DSAppointment))) {
				IDataObject o = Clipboard.GetDataObject();
				DSAppointment app = copiedAppointment != null ? copiedAppointment.Clone() : null;
				if(app != null) {
					var ts = app.EndDate.Subtract(app.StartDate);
					if(dayViewSchedule.SelectionStart.CompareTo(dayViewSchedule.StartDate) >= 0) {
						app.StartDate = dayViewSchedule.SelectionStart;
						app.EndDate = app.StartDate.Add(ts);
					}
					var appId = db.InsertAppointment(app);
					// Only a positive id from the insert leads to the copy step and a reload.
					if(appId > 0) {
						db.CopyAppointment(app.ID, appId);
						UpdateContent();
					}
					
				}
			}
		}

		/// <summary>
		/// Handles the delete command
		/// </summary>
		private void AppointmentDelete() {
			// For a series occurrence, the dialog's Yes deletes the whole parent series, No
			// deletes only this occurrence, and any other result deletes nothing. The reload runs
			// in every case.
			if(dayViewSchedule.SelectedAppointment != null) {
				if(dayViewSchedule.SelectedAppointment.ParentSeriesAppointmentId != 0) {
					using(ConfirmSerialAppointmentDelete delete = new ConfirmSerialAppointmentDelete()) {
						DialogResult result = delete.ShowDialog(this);
						if(result == DialogResult.Yes) {
							db.DeleteAppointment(dayViewSchedule.SelectedAppointment.ParentSeriesAppointmentId);
						} else if(result == DialogResult.No) {
							db.DeleteAppointment(((DSAppointment)dayViewSchedule.SelectedAppointment).ID);
						}
					}
				} else {
					// Defaults to Yes, so an appointment without child appointments is deleted
					// without asking.
					DialogResult confirmation = DialogResult.Yes;
					if(db.CountChildAppointments(((DSAppointment)dayViewSchedule.SelectedAppointment).ID) > 0) {
						confirmation = DialogResult.No;
						if(MessageBox.Show(RM.GetString("QUESTION_SURE"), "Delete Series?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
							confirmation = DialogResult.Yes;
						}
					}
					if(confirmation == DialogResult.Yes) {
						db.DeleteAppointment(((DSAppointment)dayViewSchedule.SelectedAppointment).ID);
					}
				}
				UpdateContent();
				SaveData();
			}
		}

		/// <summary>
		/// An unlocked selection edits a clone of the appointment, or of its parent series. The
		/// backend is updated only on OK, and the view reloads only if that update succeeds. A
		/// locked selection does nothing. With no selection but a chosen time range, a new
		/// appointment is inserted first, so the dialog works on a stored record read back by id.
		/// Exceptions are swallowed.
		/// </summary>
		private void AppointmentDSProperties() {
			try {
				if(dayViewSchedule.SelectedAppointment != null && !dayViewSchedule.SelectedAppointment.Locked) {
					DSAppointment app = (DSAppointment)dayViewSchedule.SelectedAppointment;
					if(dayViewSchedule.SelectedAppointment.ParentSeriesAppointmentId != 0) {
						app = db.AppointmentAt(dayViewSchedule.SelectedAppointment.ParentSeriesAppointmentId);
					}
					using(DSAppointmentProperties2 dialog = new DSAppointmentProperties2(app.Clone(), currentUser, currentUsersGroup)) {
						if (Program.MySettings.TopMost)
						{
							dialog.TopMost = true;
						}
						if(dialog.ShowDialog(this) == DialogResult.OK) {
							if(db.UpdateAppointment(dialog.Appointment)) {
								UpdateContent();
							}
						}
					}
				} else if(dayViewSchedule.SelectedAppointment == null) {
					DSAppointment app = new DSAppointment();
					app.CreatorId = currentUser.ID;
					// The designer sets the selection to 0 ticks, which equals DateTime(1, 1, 1),
					// so this test means the user has marked a time range.
					if(dayViewSchedule.SelectionStart > new DateTime(1, 1, 1)) {
						app.StartDate = dayViewSchedule.SelectionStart;
						app.EndDate = dayViewSchedule.SelectionEnd;
						app.Color = defaultColor;
						app.BorderColor = defaultBorderColor;
						uint appId = db.InsertAppointment(app);
						app = db.AppointmentAt(appId);
						using(DSAppointmentProperties2 dialog = new DSAppointmentProperties2(app.Clone(), currentUser, currentUsersGroup)) {
							if (Program.MySettings.TopMost)
							{
								dialog.TopMost = true;
							}
							if (dialog.ShowDialog(this) == DialogResult.OK) {
								if (db.UpdateAppointment(dialog.Appointment)) {
									UpdateContent();
								}
							} else {
								// Cancelling removes the placeholder record that was inserted
								// before the dialog opened.
								db.DeleteAppointment(app.ID);
							}
						}
					}
				}
			} catch { }
		}

		/// <summary>
		/// Follows the same insert, edit and delete-on-cancel flow as AppointmentDSProperties, but
		/// uses the command dialog, which receives no user or group.
		/// </summary>
		private void CommandAppProperties() {
			try {
				if(dayViewSchedule.SelectedAppointment != null && !dayViewSchedule.SelectedAppointment.Locked) {
					DSAppointment app = (DSAppointment)dayViewSchedule.SelectedAppointment;
					if(dayViewSchedule.SelectedAppointment.ParentSeriesAppointmentId != 0) {
						app = db.AppointmentAt(dayViewSchedule.SelectedAppointment.ParentSeriesAppointmentId);
					}
					using(DSCommandAppProperties dialog = new DSCommandAppProperties(app.Clone())) {
						if (Program.MySettings.TopMost)
						{
							dialog.TopMost = true;
						}
						if(dialog.ShowDialog(this) == DialogResult.OK) {
							if(db.UpdateAppointment(dialog.Appointment)) {
								UpdateContent();
							}
						}
					}
				} else if(dayViewSchedule.SelectedAppointment == null) {
					DSAppointment app = new DSAppointment();
					app.CreatorId = currentUser.ID;
					if(dayViewSchedule.SelectionStart > new DateTime(1, 1, 1)) {
						app.StartDate = dayViewSchedule.SelectionStart;
						app.EndDate = dayViewSchedule.SelectionEnd;
						app.Color = defaultColor;
						app.BorderColor = defaultBorderColor;
						uint appId = db.InsertAppointment(app);
						app = db.AppointmentAt(appId);
						using(DSCommandAppProperties dialog = new DSCommandAppProperties(app.Clone())) {
							if (Program.MySettings.TopMost)
							{
								dialog.TopMost = true;
							}
							if(dialog.ShowDialog(this) == DialogResult.OK) {
								if (db.UpdateAppointment(dialog.Appointment)) {
									UpdateContent();
								}
							} else {
								db.DeleteAppointment(app.ID);
							}
						}
					}
				}
			} catch { }
		}

		/// <summary>
		/// Resizes the view, stores the count in the settings, and realigns the start from the
		/// month bar's first selected date.
		/// </summary>
		private void numericUpDownDayCount_ValueChanged(object sender, EventArgs e) {
			dayViewSchedule.DaysToShow = (int)numericUpDownDayCount.Value;
			dayViewSchedule.Invalidate();
			Program.MySettings.DSDaysInView = (int)numericUpDownDayCount.Value;
			if(calendarBarMonth.SelectedDates.Count > 0) {
				UpdateDayViewStartDate((DateTime)calendarBarMonth.SelectedDates[0]);
			}
		}

		/// <summary>
		/// Only the start date is tested, with both bounds inclusive, so an appointment that begins
		/// before args.StartDate is not returned even if it overlaps the range.
		/// </summary>
		private void dayViewSchedule_ResolveAppointments(object sender, ResolveAppointmentsEventArgs args) {
			List<Appointment> appointments = new List<Appointment>();
			foreach(Appointment app in m_appointments) {
				if(app.StartDate >= args.StartDate && app.StartDate <= args.EndDate) {
					appointments.Add(app);
				}
			}
			args.Appointments = appointments;
		}

		/// <summary>
		/// Without edit rights nothing is written, and the final reload redraws the stored data.
		/// </summary>
		private void dayViewSchedule_AppointmentMove(object sender, AppointmentEventArgs e) {
			if(currentUsersGroup.AppointmentEdit) {
				// The dialog's Yes moves the parent series, Cancel reloads and returns, and any
				// other result detaches this occurrence from its series and saves it as a
				// standalone appointment.
				if(e.Appointment.ParentSeriesAppointmentId != 0) {
					bool moveParent = false;
					using(ConfirmSerialAppointmentMove move = new ConfirmSerialAppointmentMove()) {
						DialogResult result = move.ShowDialog(this);
						if(result == DialogResult.Yes) {
							moveParent = true;
						} else if(result == DialogResult.Cancel) {
							UpdateContent();
							dayViewSchedule.Cursor = Cursors.Default;
							return;
						}
					}
					if(moveParent) {

						DSAppointment parent = db.AppointmentAt(dayViewSchedule.SelectedAppointment.ParentSeriesAppointmentId);
						DateTime start = dayViewSchedule.SelectedAppointment.StartDate;
						DateTime end = dayViewSchedule.SelectedAppointment.EndDate;
						// Keeps the parent's dates and takes the dropped times of day. Example: a
						// parent running 1 Mar 08:00 to 31 Mar 18:00, with the occurrence dropped
						// at 10:00–19:00, becomes 1 Mar 10:00 to 31 Mar 19:00.
						start = new DateTime(parent.StartDate.Year, parent.StartDate.Month, parent.StartDate.Day, start.Hour, start.Minute, start.Second);
						end = new DateTime(parent.EndDate.Year, parent.EndDate.Month, parent.EndDate.Day, end.Hour, end.Minute, end.Second);
						db.UpdateAppointment(parent.ID, start, end);
					} else {
						DSAppointment app = (DSAppointment)e.Appointment;
						app.IsSerie = false;
						app.ParentSeriesAppointmentId = 0;
						// Read before the update, so it still holds the stored times for
						// comparison.
						DSAppointment testApp = db.AppointmentAt(app.ID);
						db.UpdateAppointment(app);
						bool pushToSlave = false;
						// Displays are flagged only when the times changed and either the old or
						// the new span contains the current moment. Example: at 12:00, a move from
						// 09:00–11:00 to 13:00–14:00 flags nothing.
						if(testApp.StartDate != app.StartDate || testApp.EndDate != app.EndDate) {
							if((testApp.StartDate < DateTime.Now && testApp.EndDate > DateTime.Now) ||
								(app.StartDate < DateTime.Now && app.EndDate > DateTime.Now)) {
								pushToSlave = true;
							}
							if(pushToSlave && db.UpdateAppointment(app.ID, app.StartDate, app.EndDate)) {
								foreach(DSDisplay display in db.DisplaysByAppointmentID(app.ID)) {
									db.SlaveSetUpdated(display.ID, true);
								}
							}
						}
					}
				} else {
					// For a standalone appointment, new times are written only when they differ
					// from the stored ones, and displays are flagged only if that write succeeds
					// and the span test holds.
					DSAppointment app = (DSAppointment)e.Appointment;
					bool pushToSlave = true;
					DSAppointment testApp = db.AppointmentAt(app.ID);
					if(pushToSlave) {
						pushToSlave = false;
						if(testApp.StartDate != app.StartDate || testApp.EndDate != app.EndDate) {
							if((testApp.StartDate < DateTime.Now && testApp.EndDate > DateTime.Now) ||
								(app.StartDate < DateTime.Now && app.EndDate > DateTime.Now)) {
								pushToSlave = true;
							}
							if(db.UpdateAppointment(app.ID, app.StartDate, app.EndDate)) {
								if(pushToSlave) {
									foreach(DSDisplay display in db.DisplaysByAppointmentID(app.ID)) {
										db.SlaveSetUpdated(display.ID, true);
									}
								}
							}
						}
					} else {
						app = testApp;
					}
				}
			}
			// Runs on every path except Cancel, so the view always ends up showing backend data.
			UpdateContent();
			dayViewSchedule.Cursor = Cursors.Default;
		}

		private void dayViewSchedule_DoubleClick(object sender, EventArgs e) {
			if(currentUsersGroup.AppointmentEdit) {
				AppointmentDSProperties();
			}
		}

		private void dayViewSchedule_MouseUp(object sender, MouseEventArgs e) {
			if(currentAppointmentChanged) {
				UpdateContent();
			}
		}

		/// <summary>
		/// Visibility is set first from the selection, then cleared for each missing permission.
		/// The separators follow the items around them, and the color item is not gated by any
		/// permission.
		/// </summary>
		private void ctxMenuCalendar_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
			btnDeleteAppointment.Visible = btnSetAppointmentColor.Visible = btnEditAppointment.Visible = btnCutAppointment.Visible = btnCopyAppointment.Visible = (dayViewSchedule.SelectedAppointment != null);
			// Adding is offered only when nothing is selected and a time range has been marked.
			btnAppointmentAdd.Visible = (dayViewSchedule.SelectedAppointment == null && dayViewSchedule.SelectionStart > new DateTime(1, 1, 1));
			btnPasteAppointment.Visible = Clipboard.GetDataObject().GetDataPresent(typeof(DSAppointment));
			if(!currentUsersGroup.AppointmentEdit) {
				btnEditAppointment.Visible = false;
			}
			if(!currentUsersGroup.AppointmentAdd) {
				btnPasteAppointment.Visible = btnCopyAppointment.Visible = btnAppointmentAdd.Visible = false;
			}
			if(!currentUsersGroup.AppointmentDelete) {
				btnCutAppointment.Visible = btnDeleteAppointment.Visible = false;
			}
			toolStripSeparatorEdit.Visible = btnPasteAppointment.Visible || btnCutAppointment.Visible;
			toolStripSeparatorDelete.Visible = btnDeleteAppointment.Visible;
		}

		private void btnAppointmentAdd_Click(object sender, EventArgs e) {
			if(currentUsersGroup.AppointmentAdd) {
				AppointmentDSProperties();
			}
		}

		private void btnCommandAdd_Click(object sender, EventArgs e) {
			if(currentUsersGroup.AppointmentAdd) {
				CommandAppProperties();
			}
		}

		/// <summary>
		/// Cut is copy followed by delete, gated only on the delete permission, while Copy on its
		/// own requires the add permission.
		/// </summary>
		private void btnCutAppointment_Click(object sender, EventArgs e) {
			if(currentUsersGroup.AppointmentDelete) {
				AppointmentCopy();
				AppointmentDelete();
			}
		}

		private void btnCopyAppointment_Click(object sender, EventArgs e) {
			if(currentUsersGroup.AppointmentAdd) {
				AppointmentCopy();
			}
		}

		private void btnPasteAppointment_Click(object sender, EventArgs e) {
			if(currentUsersGroup.AppointmentAdd) {
				AppointmentPaste();
			}
		}

		private void btnDeleteAppointment_Click(object sender, EventArgs e) {
			if(currentUsersGroup.AppointmentDelete) {
				AppointmentDelete();
			}
		}

		/// <summary>
		/// For an occurrence, the color is written to the parent series, and the border color is
		/// saved unchanged.
		/// </summary>
		private void btnSetAppointmentColor_Click(object sender, EventArgs e) {
			if(dayViewSchedule.SelectedAppointment != null) {
				colorDialog.Color = dayViewSchedule.SelectedAppointment.Color;
				if(colorDialog.ShowDialog(this) == DialogResult.OK) {
					DSAppointment app = (DSAppointment)dayViewSchedule.SelectedAppointment;
					if(dayViewSchedule.SelectedAppointment.ParentSeriesAppointmentId != 0) {
						app = db.AppointmentAt(app.ParentSeriesAppointmentId);
					}
					app.Color = colorDialog.Color;
					db.UpdateAppointment(app.ID, app.Color, app.BorderColor);
					UpdateContent();
				}
			}
		}

		private void btnAppointmentProperties_Click(object sender, EventArgs e) {
			if(currentUsersGroup.AppointmentEdit) {
				AppointmentDSProperties();
			}
		}

		private void SaveData() { }

		private void SaveSelectedSlaves() { }

		public bool CheckIfFileTransferPossible() { return false; }

		private bool MustCopyFile(string p) { return true; }

		/// <summary>
		/// Any change of the month bar selection realigns the view from its first selected date.
		/// </summary>
		private void calendarBarMonth_ValueChanged(object sender, EventArgs e) {
			if(calendarBarMonth.SelectedDates.Count > 0) {
				UpdateDayViewStartDate((DateTime)calendarBarMonth.SelectedDates[0]);
			}
		}

		/// <summary>
		/// The first click resets the exclusion list, fills the display tree and places the filter
		/// below the button, flush with the right edge. Later clicks only toggle its visibility.
		/// </summary>
		private void btnFilter_Click(object sender, EventArgs e) {
			if(!this.Controls.Contains(this.displayFilter)) {
				Program.DSNotSelectedSlaves.Clear();
				this.displayFilter.FillDisplayTreeView();
				this.displayFilter.Location = new System.Drawing.Point(this.Size.Width - this.displayFilter.Size.Width, this.btnFilter.Location.Y + this.btnFilter.Size.Height);
				this.Controls.Add(this.displayFilter);
				this.displayFilter.BringToFront();
				this.displayFilter.Show();
			} else {
				if(this.displayFilter.Visible) {
					this.displayFilter.Hide();
				} else {
					this.displayFilter.Show();
				}
			}
		}

		/// <summary>
		/// A gold button and a visible Show All button signal that at least one display is
		/// excluded.
		/// </summary>
		private void displayFilter_FilterChangedEvent() {
			UpdateContent();
			if(Program.DSNotSelectedSlaves != null && Program.DSNotSelectedSlaves.Count > 0) {
				this.btnFilter.BackColor = System.Drawing.Color.Gold;
				this.btnShowAll.Visible = true;
			} else {
				this.btnFilter.BackColor = System.Drawing.Color.SkyBlue;
				this.btnShowAll.Visible = false;
			}
		}

		/// <summary>
		/// This handler itself neither reloads nor resets the button colors; it clears the
		/// exclusions and refills the tree.
		/// </summary>
		private void btnShowAll_Click(object sender, EventArgs e) {
			Program.DSNotSelectedSlaves.Clear();
			this.displayFilter.FillDisplayTreeView();
		}
		#region Vom Komponenten-Designer generierter Code

		/// <summary>
		/// Der Designer unterstützt diese Funktion nicht. Der Inhalt der Funktion
		/// muss nicht geändert werden.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			DrawTool drawTool5 = new DrawTool();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DSTabScheduleAdmin));
			this.dayViewSchedule = new CalendarView();
			this.ctxMenuCalendar = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.btnEditAppointment = new System.Windows.Forms.ToolStripMenuItem();
			this.btnSetAppointmentColor = new System.Windows.Forms.ToolStripMenuItem();
			this.btnAppointmentAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.btnCommandAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorEdit = new System.Windows.Forms.ToolStripSeparator();
			this.btnCutAppointment = new System.Windows.Forms.ToolStripMenuItem();
			this.btnCopyAppointment = new System.Windows.Forms.ToolStripMenuItem();
			this.btnPasteAppointment = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparatorDelete = new System.Windows.Forms.ToolStripSeparator();
			this.btnDeleteAppointment = new System.Windows.Forms.ToolStripMenuItem();
			this.panelCalendar = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.numericUpDownDayCount = new System.Windows.Forms.NumericUpDown();
			this.calendarBarMonth = new BCGSoft.Controls.Shared.CalendarBar();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.btnFilter = new System.Windows.Forms.Button();
			this.labelMonthYear = new System.Windows.Forms.Label();
			this.btnShowAll = new System.Windows.Forms.Button();
			this.labelTime = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.ctxMenuCalendar.SuspendLayout();
			this.panelCalendar.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDayCount)).BeginInit();
			this.SuspendLayout();
			// 
			// dayViewSchedule
			// 
			drawTool5.DayView = this.dayViewSchedule;
			this.dayViewSchedule.ActiveTool = drawTool5;
			this.dayViewSchedule.AllowDrop = true;
			this.dayViewSchedule.AllowInplaceEditing = false;
			this.dayViewSchedule.AmPmDisplay = false;
			this.dayViewSchedule.AppHeightMode = CalendarView.AppHeightDrawMode.TrueHeightAll;
			this.dayViewSchedule.ContextMenuStrip = this.ctxMenuCalendar;
			this.dayViewSchedule.DaysToShow = 7;
			resources.ApplyResources(this.dayViewSchedule, "dayViewSchedule");
			this.dayViewSchedule.MinHalfHourApp = false;
			this.dayViewSchedule.Name = "dayViewSchedule";
			this.dayViewSchedule.SelectionEnd = new System.DateTime(((long)(0)));
			this.dayViewSchedule.SelectionStart = new System.DateTime(((long)(0)));
			this.dayViewSchedule.StartDate = new System.DateTime(2009, 3, 9, 0, 0, 0, 0);
			this.dayViewSchedule.StartHour = 7;
			this.dayViewSchedule.TabStop = false;
			this.dayViewSchedule.WorkingHourEnd = 19;
			this.dayViewSchedule.WorkingHourStart = 7;
			this.dayViewSchedule.WorkingMinuteEnd = 0;
			this.dayViewSchedule.DoubleClick += new System.EventHandler(this.dayViewSchedule_DoubleClick);
			this.dayViewSchedule.AppointmentMove += new System.EventHandler<priberel.Helper.AppointmentEventArgs>(this.dayViewSchedule_AppointmentMove);
			this.dayViewSchedule.ResolveAppointments += new ResolveAppointmentsEventHandler(this.dayViewSchedule_ResolveAppointments);
			this.dayViewSchedule.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dayViewSchedule_MouseUp);
			// 
			// ctxMenuCalendar
			// 
			resources.ApplyResources(this.ctxMenuCalendar, "ctxMenuCalendar");
			this.ctxMenuCalendar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnEditAppointment,
            this.btnSetAppointmentColor,
            this.btnAppointmentAdd,
            this.btnCommandAdd,
            this.toolStripSeparatorEdit,
            this.btnCutAppointment,
            this.btnCopyAppointment,
            this.btnPasteAppointment,
            this.toolStripSeparatorDelete,
            this.btnDeleteAppointment});
			this.ctxMenuCalendar.Name = "context_menu_calendar";
			this.ctxMenuCalendar.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMenuCalendar_Opening);
			// 
			// btnEditAppointment
			// 
			resources.ApplyResources(this.btnEditAppointment, "btnEditAppointment");
			this.btnEditAppointment.Image = global::priberel.Properties.Resources.preferences1;
			this.btnEditAppointment.Name = "btnEditAppointment";
			this.btnEditAppointment.Click += new System.EventHandler(this.btnAppointmentProperties_Click);
			// 
			// btnSetAppointmentColor
			// 
			this.btnSetAppointmentColor.Image = global::priberel.Properties.Resources.color_wheel;
			this.btnSetAppointmentColor.Name = "btnSetAppointmentColor";
			resources.ApplyResources(this.btnSetAppointmentColor, "btnSetAppointmentColor");
			this.btnSetAppointmentColor.Click += new System.EventHandler(this.btnSetAppointmentColor_Click);
			// 
			// btnAppointmentAdd
			// 
			this.btnAppointmentAdd.Image = global::priberel.Properties.Resources.calendar_7_add;
			this.btnAppointmentAdd.Name = "btnAppointmentAdd";
			resources.ApplyResources(this.btnAppointmentAdd, "btnAppointmentAdd");
			this.btnAppointmentAdd.Click += new System.EventHandler(this.btnAppointmentAdd_Click);
			// 
			// btnCommandAdd
			// 
			this.btnCommandAdd.Image = global::priberel.Properties.Resources.clients_add;
			this.btnCommandAdd.Name = "btnCommandAdd";
			resources.ApplyResources(this.btnCommandAdd, "btnCommandAdd");
			this.btnCommandAdd.Click += new System.EventHandler(this.btnCommandAdd_Click);
			// 
			// toolStripSeparatorEdit
			// 
			this.toolStripSeparatorEdit.Name = "toolStripSeparatorEdit";
			resources.ApplyResources(this.toolStripSeparatorEdit, "toolStripSeparatorEdit");
			// 
			// btnCutAppointment
			// 
			this.btnCutAppointment.Image = global::priberel.Properties.Resources.cut;
			this.btnCutAppointment.Name = "btnCutAppointment";
			resources.ApplyResources(this.btnCutAppointment, "btnCutAppointment");
			this.btnCutAppointment.Click += new System.EventHandler(this.btnCutAppointment_Click);
			// 
			// btnCopyAppointment
			// 
			this.btnCopyAppointment.Image = global::priberel.Properties.Resources.copy1;
			this.btnCopyAppointment.Name = "btnCopyAppointment";
			resources.ApplyResources(this.btnCopyAppointment, "btnCopyAppointment");
			this.btnCopyAppointment.Click += new System.EventHandler(this.btnCopyAppointment_Click);
			// 
			// btnPasteAppointment
			// 
			this.btnPasteAppointment.Image = global::priberel.Properties.Resources.paste;
			this.btnPasteAppointment.Name = "btnPasteAppointment";
			resources.ApplyResources(this.btnPasteAppointment, "btnPasteAppointment");
			this.btnPasteAppointment.Click += new System.EventHandler(this.btnPasteAppointment_Click);
			// 
			// toolStripSeparatorDelete
			// 
			this.toolStripSeparatorDelete.Name = "toolStripSeparatorDelete";
			resources.ApplyResources(this.toolStripSeparatorDelete, "toolStripSeparatorDelete");
			// 
			// btnDeleteAppointment
			// 
			this.btnDeleteAppointment.Image = global::priberel.Properties.Resources.delete1;
			this.btnDeleteAppointment.Name = "btnDeleteAppointment";
			resources.ApplyResources(this.btnDeleteAppointment, "btnDeleteAppointment");
			this.btnDeleteAppointment.Click += new System.EventHandler(this.btnDeleteAppointment_Click);
			// 
			// panelCalendar
			// 
			resources.ApplyResources(this.panelCalendar, "panelCalendar");
			this.panelCalendar.Controls.Add(this.dayViewSchedule);
			this.panelCalendar.Name = "panelCalendar";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// numericUpDownDayCount
			// 
			resources.ApplyResources(this.numericUpDownDayCount, "numericUpDownDayCount");
			this.numericUpDownDayCount.Maximum = new decimal(new int[] {
            7,
            0,
            0,
            0});
			this.numericUpDownDayCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericUpDownDayCount.Name = "numericUpDownDayCount";
			this.numericUpDownDayCount.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
			this.numericUpDownDayCount.ValueChanged += new System.EventHandler(this.numericUpDownDayCount_ValueChanged);
			// 
			// calendarBarMonth
			// 
			resources.ApplyResources(this.calendarBarMonth, "calendarBarMonth");
			this.calendarBarMonth.EnableMutipleSelection = true;
			this.calendarBarMonth.EnableTodayButton = true;
			this.calendarBarMonth.EnableWeekNumbers = false;
			this.calendarBarMonth.FirstDayOfWeek = System.DayOfWeek.Monday;
			this.calendarBarMonth.HorzMargin = 22;
			this.calendarBarMonth.Name = "calendarBarMonth";
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 6, 8, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 3, 1, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 3, 1, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 26, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 26, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 18, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 18, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 17, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 17, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 15, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 15, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 15, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 15, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 15, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 15, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 13, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 13, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2010, 2, 13, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 12, 14, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 12, 14, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 9, 22, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 9, 22, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 9, 20, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 9, 20, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 9, 19, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 9, 19, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 3, 9, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 3, 10, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 3, 11, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 3, 12, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 3, 13, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 3, 14, 0, 0, 0, 0));
			this.calendarBarMonth.SelectedDates.Add(new System.DateTime(2009, 3, 15, 0, 0, 0, 0));
			this.calendarBarMonth.ValueChanged += new System.EventHandler(this.calendarBarMonth_ValueChanged);
			// 
			// openFileDialog
			// 
			this.openFileDialog.FileName = "openFileDialog1";
			// 
			// btnFilter
			// 
			resources.ApplyResources(this.btnFilter, "btnFilter");
			this.btnFilter.BackColor = System.Drawing.Color.SkyBlue;
			this.btnFilter.Name = "btnFilter";
			this.btnFilter.UseVisualStyleBackColor = false;
			this.btnFilter.Click += new System.EventHandler(this.btnFilter_Click);
			// 
			// labelMonthYear
			// 
			resources.ApplyResources(this.labelMonthYear, "labelMonthYear");
			this.labelMonthYear.Name = "labelMonthYear";
			// 
			// btnShowAll
			// 
			resources.ApplyResources(this.btnShowAll, "btnShowAll");
			this.btnShowAll.Name = "btnShowAll";
			this.btnShowAll.UseVisualStyleBackColor = false;
			this.btnShowAll.Click += new System.EventHandler(this.btnShowAll_Click);
			// 
			// labelTime
			// 
			resources.ApplyResources(this.labelTime, "labelTime");
			this.labelTime.ForeColor = System.Drawing.Color.Black;
			this.labelTime.Name = "labelTime";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// DSTabScheduleAdmin
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.labelTime);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.labelMonthYear);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.btnFilter);
			this.Controls.Add(this.numericUpDownDayCount);
			this.Controls.Add(this.btnShowAll);
			this.Controls.Add(this.panelCalendar);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.calendarBarMonth);
			this.Name = "DSTabScheduleAdmin";
			this.ctxMenuCalendar.ResumeLayout(false);
			this.panelCalendar.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownDayCount)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// The timer is not in the components container, so it has to be disposed here separately.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			if(disposing) {
				timerTimer.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The month bar whose selected dates mirror the days shown in the day view, and whose bold
		/// dates mark days that have appointments.
		/// </summary>
		private BCGSoft.Controls.Shared.CalendarBar calendarBarMonth;
		private ContextMenuStrip ctxMenuCalendar;
		private ToolStripSeparator toolStripSeparatorEdit;
		private ToolStripMenuItem btnCutAppointment;
		private ToolStripMenuItem btnCopyAppointment;
		private ToolStripMenuItem btnPasteAppointment;
		private ToolStripSeparator toolStripSeparatorDelete;
		private ToolStripMenuItem btnDeleteAppointment;
		private ToolStripMenuItem btnSetAppointmentColor;
		private OpenFileDialog openFileDialog;
		private ColorDialog colorDialog;
		private CalendarView dayViewSchedule;
		private Button btnFilter;
		private ToolStripMenuItem btnAppointmentAdd;
		private ToolStripMenuItem btnEditAppointment;
		private Label labelMonthYear;
		private Button btnShowAll;
		private Label labelTime;
		private Label label1;
		private Label label3;
		private ToolStripMenuItem btnCommandAdd;
		private ToolTip toolTip1;
	}
}

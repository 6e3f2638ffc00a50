/*
 * Reads appointments from an Outlook/MAPI calendar through Redemption and keeps them as a
 * start-sorted array that GetCurrentAppointment filters when asked. Initialize starts a waiting
 * thread. That thread claims the static outlookLoading flag under outlookLoadingLock, logs on if
 * needed, opens the calendar folder, releases the flag and starts the download thread. The
 * download thread first loads a local XML cache when SaveAppointmentsLocally is set. It then keeps
 * pulling single and recurring appointments inside the day window from Outlook, sorts them,
 * rewrites the cache and sleeps RefreshInterval minutes. Shutdown aborts both threads before
 * releasing the COM session objects.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Linq;
using Redemption;
using System.Runtime.InteropServices;
using priberel.AppCode;
using priberel.Helper;
using System.IO;
using SharedLibrary.Code;

namespace priberel.DeviceProtocols
{
	/// <summary>
	/// Calendar-backed protocol. Its output is only logged, and its data is read through
	/// GetCurrentAppointment rather than through ProcessInput.
	/// </summary>
	public class DeviceProtocolOutlookCalendar : DeviceProtocol
	{
		/// <summary>
		/// Reads and writes the Appointments.xml cache. After a successful ReadXML its Appointments
		/// list is taken over directly as the working list.
		/// </summary>
		readonly OutlookXMLReaderWriter outlookReaderWrite = new OutlookXMLReaderWriter();
		/// <summary>
		/// Set once by WaitForOutlookSlot to a folder found by path, a shared mailbox's calendar or
		/// the default calendar. It is read on every Outlook refresh and released in Shutdown.
		/// </summary>
		IRDOFolder calendarFolder;
		/// <summary>
		/// Static, so every instance of this protocol shares one lock and one flag. A set flag
		/// means some instance is logging on or downloading, and the others wait in 500 ms steps.
		/// </summary>
		static readonly object outlookLoadingLock = new object();
		static bool outlookLoading;
		public Thread WaitForOutlookSlotThread = null;
		public Thread DownloadAppointmentsThread = null;
		/// <summary>
		/// Minutes between Outlook downloads. The loop sleeps RefreshInterval * 60000 ms, so 1
		/// gives a one-minute pause.
		/// </summary>
		public int RefreshInterval = 1;
		/// <summary>
		/// Used by GetCurrentAppointment only when UseMinutesFilter is set. It skips appointments
		/// that start more than MinutesFilterValue minutes from now or that began more than
		/// MinutesFilterValueAfterBegin minutes ago.
		/// </summary>
		public uint MinutesFilterValue = 15;
		public uint MinutesFilterValueAfterBegin = 60;
		/// <summary>
		/// Replaced with a new array after each load, never changed in place. It starts empty, so
		/// GetCurrentAppointment returns null until the first load.
		/// </summary>
		public OfflineOutlookAppointment[] SortedOutlookAppointments = new OfflineOutlookAppointment[0];
        public string LastRun = "";
		/// <summary>
		/// The day window for downloads. With 10, any appointment that starts on day 10 from today
		/// or earlier is kept.
		/// </summary>
		public uint DaysInFuture = 10;
		public bool SaveAppointmentsLocally = true;

		public IRDOSession Session = null;
		public string Profile = null;
		public string Password = null;
		public string Folder = null;

		public bool UseMinutesFilter;

		/// <summary>
		/// Only stores the session and starts the waiting thread, so logon happens off the caller's
		/// thread. A failure here marks the connection down and reports it through
		/// Connection.Error.
		/// </summary>
		public override void Initialize()
		{
			try
			{
				Session = Program.Session;
				calendarFolder = null;

                WaitForOutlookSlotThread = new Thread(WaitForOutlookSlot);
				WaitForOutlookSlotThread.Priority = ThreadPriority.BelowNormal;
                WaitForOutlookSlotThread.Start();
			}
			catch (ThreadAbortException) { }
			catch (Exception ex)
			{
				Connection.Connected = false;
				Connection.ErrorMessage = "Initialize: " + ex.Message;
				Connection.Error();
			}
		}

		public override void ProcessInput(byte[] bytes_in)
		{

		}

		/// <summary>
		/// Outgoing bytes are logged and handed back unchanged, and no reply is awaited.
		/// </summary>
		public override byte[] ProcessOutput(byte[] bytes_out)
		{
			EventLogger.Log("SENT;" + Connection.Controller.Name, bytes_out);
			// No response needed
			return bytes_out;
		}

		/// <summary>
		/// Stops both threads before the folder and session are released. Abort on a thread that
		/// was never created throws, and that exception is swallowed, which covers a download
		/// thread that never started.
		/// </summary>
		public override void Shutdown()
		{
			Connection.Connected = false;

			try
			{
				DownloadAppointmentsThread.Abort();
			}
			catch (Exception) { }

			try
			{
				WaitForOutlookSlotThread.Abort();
			}
			catch (Exception) { }

			WaitForOutlookSlotThread = null;
			DownloadAppointmentsThread = null;

			try
			{
				Program.session.Logoff();
			}
			catch (Exception) { }
			
			// Drops the COM references to the folder and the sessions, then nulls them so no later
			// code uses released objects.
			if (calendarFolder != null) Marshal.ReleaseComObject(calendarFolder);
			calendarFolder = null;

            Marshal.ReleaseComObject(Session);
			Session = null;

            Marshal.ReleaseComObject(Program.session);
            Program.session = null;
		}

		/// <summary>
		/// Staggers start-up by the controller's list position times 100 ms, so index 3 waits 300
		/// ms. It then polls every 500 ms until it can claim the shared slot.
		/// </summary>
		void WaitForOutlookSlot()
		{
			try
			{
				if (Program.CurrentProject != null)
				{
					Thread.Sleep(Program.CurrentProject.Controllers.IndexOf(Connection.Controller) * 100);
				}

				while (true)
				{
					bool slotTaken;
					// Test and set happen under one lock, so two instances cannot both see the
					// flag clear and log on together.
					lock (outlookLoadingLock)
					{
						slotTaken = !outlookLoading;
						if (slotTaken) outlookLoading = true;
					}

					if (slotTaken)
					{
						// Logs on only when the session is not already logged on. If
						// ExchangeOverwriteSettings is set, the global profile, folder and
						// password replace this instance's values first.
						if (!Session.LoggedOn)
						{
							if (Program.MySettings.ExchangeOverwriteSettings)
							{
								Profile = Program.MySettings.ExchangeProfile;
								Folder = Program.MySettings.ExchangeSubfolder;
								Password = Program.MySettings.ExchangePassword;
							}

							Session.Logon(Profile, Password, false, true, null, true);
						}


						// Check if a Sub-Folder is set and if yes take this one instead of the Default Calendar
                        if (Folder != null && Folder.Length > 0)
						{
                            // The Folder value is tried first as a folder path. If that throws, it
                            // is taken as a shared mailbox name and that mailbox's default
                            // calendar is used.
                            try
                            {
                                calendarFolder = Session.GetFolderFromPath(Folder);
                            }
                            catch
                            {
                                IRDOStore mailbox = Session.GetSharedMailbox(Folder);
                                calendarFolder = mailbox.GetDefaultFolder(Redemption.rdoDefaultFolders.olFolderCalendar);
                            }
						}
						else
						{
							calendarFolder = Session.GetDefaultFolder(Redemption.rdoDefaultFolders.olFolderCalendar);
						}

						// The slot is released once the folder is open. The download thread sets
						// the flag again on its own while it talks to Outlook.
						outlookLoading = false;

						if (!Connection.Connected)
						{
							Connection.Connected = true;
						}

                        // The download thread starts only after calendarFolder is assigned. The
                        // break then ends this thread.
                        DownloadAppointmentsThread = new Thread(DownloadAppointmentsNew);
						DownloadAppointmentsThread.Priority = ThreadPriority.BelowNormal;
						DownloadAppointmentsThread.Start();

						break;
					}
					else Thread.Sleep(500);
				}
			}
			catch (ThreadAbortException) 
			{
				// Clears the shared flag on abort or error, so other instances do not wait on it
				// forever.
				outlookLoading = false;
			}
			catch (Exception ex)
			{
				outlookLoading = false;
				Connection.Connected = false;
				Connection.ErrorMessage = "WaitForOutlookSlot: \r\n" + ex.Message + "\r\n" + ex.StackTrace;
				Connection.Error();
			}
		}

		/// <summary>
		/// The first pass (with SaveAppointmentsLocally) loads only the cache and leaves
		/// processSavedLocally true, so it skips the sleep and the next pass downloads from Outlook
		/// whatever the flag says. Later passes run only while no other instance holds
		/// outlookLoading. With SaveAppointmentsLocally false, firstRun stays true, so every pass
		/// downloads without looking at the flag.
		/// </summary>
		void DownloadAppointmentsNew()
		{
			try
			{
				bool firstRun = true;
				bool processSavedLocally = true;

				while (true)
				{
					if (!outlookLoading || firstRun || processSavedLocally)
					{
						// A fresh list is built on every pass, so items deleted in Outlook drop
						// out at the next refresh.
						List<OfflineOutlookAppointment> outlookAppointments = new List<OfflineOutlookAppointment>();

						// New version, saves events locally (Runtime Storage) and if refresh interval is up: fetches them from outlook
						if (firstRun && SaveAppointmentsLocally)
						{
							// Read locally saved offline appointments
							firstRun = false;

							// Backslashes are removed from the Folder field itself so it becomes
							// one directory name. For example, Public\Rooms is stored under
							// Runtime Storage\<Profile>\PublicRooms\Appointments.xml.
							string path = "";

                            while (Folder != null && Folder.Contains("\\")) Folder = Folder.Replace("\\", "");
                            if (Folder != null && Folder.Length > 0)
                            {
                                path = Program.CommonAppDataPath + "\\Runtime Storage\\" + Profile + "\\" + Folder + "\\Appointments.xml";
                            }
                            else path = Program.CommonAppDataPath + "\\Runtime Storage\\" + Profile + "\\Appointments.xml";

							// A missing or unreadable cache leaves the list empty. Cached entries
							// whose End has already passed are removed before use.
							if (File.Exists(path) && outlookReaderWrite.ReadXML(path))
							{
								outlookAppointments = outlookReaderWrite.Appointments;
								outlookAppointments.RemoveAll(item => item.End < DateTime.Now);
							}
						}
						else
						{
                            // On interval run: Download outlook events
							processSavedLocally = false;

							// Raising the shared flag here makes the download loops of other
							// instances wait until this download ends.
							outlookLoading = true;

							RDOItems allItems = calendarFolder.Items;
							allItems.MAPITable.Columns = "Start, End, IsRecurring, Subject, Organizer, AllDayEvent, Body, BusyStatus, Location, LastModificationTime, OptionalAttendees, RequiredAttendees, Categories, Attachments";

							foreach (RDOMail item in allItems)
							{
								try
								{
									// Items that are not appointments make this cast throw, and
									// the outer catch skips just that item.
									RDOAppointmentItem appointment = (RDOAppointmentItem)item;

									// Keeps single appointments that have not ended and whose
									// start date is before midnight of day DaysInFuture+1. With
									// 10, the cutoff is the start of day 11.
									if (!appointment.IsRecurring && appointment.End > DateTime.Now && appointment.Start.Date < DateTime.Now.AddDays(DaysInFuture+1).Date)
									{
										OfflineOutlookAppointment currentAppointment = ConvertToOfflineAppointment(appointment);
										if (currentAppointment != null && !outlookAppointments.Contains(currentAppointment))
										{
											outlookAppointments.Add(currentAppointment);
										}
									}

									if (appointment.IsRecurring)
									{
										try
										{
											RDORecurrencePattern pattern = appointment.GetRecurrencePattern();
											// Only series with an end date are expanded.
											// Open-ended series add nothing, because their master
											// item fails the !IsRecurring test above.
											if (!pattern.NoEndDate)
											{
												// Occurrences are fetched one-based, so a pattern
												// with 5 occurrences asks for 1 to 5. Each one is
												// put through the same window test as single items.
												for (int i = pattern.Occurrences, ii = 1; ii < i + 1; ii++)
												{
													RDOAppointmentItem o = (RDOAppointmentItem)pattern.GetOccurence(ii);
													if (o != null && o.End > DateTime.Now && o.Start.Date < DateTime.Now.AddDays(DaysInFuture+1).Date)
													{
														OfflineOutlookAppointment currentAppointment = ConvertToOfflineAppointment(o);

                                                        // The series master is converted as well, so its
                                                        // attachments can be copied to any occurrence that
                                                        // has none of its own.
                                                        OfflineOutlookAppointment og = ConvertToOfflineAppointment(appointment);
                                                        if (og.Attachments != null && currentAppointment.Attachments == null) currentAppointment.Attachments = og.Attachments;
														if (currentAppointment != null && !outlookAppointments.Contains(currentAppointment))
														{
															outlookAppointments.Add(currentAppointment);
														}
													}
												}
											}
										}
										catch { } // Do not throw on events like "Birthday" which have the filter recurrence yet no valid pattern (cannot be read in its current state) -> Only occurence and all day event
									}
								}
								catch { } // Do not kill the whole process if one of the entries throws an exception while reading it
							}

							// Sorted by ascending Start. GetCurrentAppointment counts its offset
							// in this order, and the cache is written sorted, so the next start-up
							// reads it already ordered.
							outlookAppointments.Sort(delegate(OfflineOutlookAppointment app1, OfflineOutlookAppointment app2) { return app1.Start.CompareTo(app2.Start); });


							if (SaveAppointmentsLocally)
							{
								// Save updated list
								string path = "";
                                if (Folder != null && Folder.Length > 0)
								{

                                    while (Folder.Contains("\\")) Folder = Folder.Replace("\\", "");
                                    path = Program.CommonAppDataPath + "\\Runtime Storage\\" + Profile + "\\" + Folder + "\\Appointments.xml";
								}
								else path = Program.CommonAppDataPath + "\\Runtime Storage\\" + Profile + "\\Appointments.xml";

								outlookReaderWrite.WriteXML(outlookAppointments, path);
							}

							LastRun = DateTime.Now.ToString();
						}

						SortedOutlookAppointments = outlookAppointments.ToArray();

						outlookLoading = false;

						// Full interval is only for saved local calendar computation
						if (!processSavedLocally) Thread.Sleep(RefreshInterval * (1000 * 60));
					}
					else Thread.Sleep(500);
				}
			}
			catch (ThreadAbortException)
			{
				outlookLoading = false;
			}
			catch (Exception ex)
			{
				outlookLoading = false;
				Connection.Connected = false;
				Connection.ErrorMessage = "DownloadAppointmentsNew: \r\n" + ex.Message + "\r\n" + ex.StackTrace;
				Connection.Error();
			}


		}

		/// <summary>
		/// Copies one Redemption appointment into a detached OfflineOutlookAppointment, turning
		/// null strings into empty ones. It returns null when Subject is null or when reading the
		/// item throws.
		/// </summary>
		OfflineOutlookAppointment ConvertToOfflineAppointment(RDOAppointmentItem item)
		{
			try
			{
				OfflineOutlookAppointment appointment = new OfflineOutlookAppointment();

				if (item.Subject == null) return null;
					
				appointment.AllDayEvent = item.AllDayEvent;

				// Remove temporary placeholders
				string str = item.Body;
				if (str != null)
				{
					// Removes every <<...>> span, markers included, so "A<<x>>B" becomes "AB". A
					// "<<" with no closing ">>" after it stops the loop and keeps the rest of the
					// text.
					while (str.Contains("<<"))
					{
						int index = str.IndexOf("<<");
						int indexEnd = str.IndexOf(">>", index);

						if (indexEnd > 0) str = str.Substring(0, index) + str.Substring(indexEnd + 2);
						else break;
					}
				}
				appointment.Body = str != null ? str : "";

				appointment.BusyStatus = item.BusyStatus;
				appointment.End = item.End;
				appointment.Location = item.Location != null ? item.Location : "";
				appointment.ModifiedDate = item.LastModificationTime;
				appointment.OptionalAttendees = item.OptionalAttendees != null ? item.OptionalAttendees : "";
				if (item.Organizer != null)
				{
					appointment.Organizer = item.Organizer != null ? item.Organizer : "";
				}
				else appointment.Organizer = "";
				appointment.RequiredAttendees = item.RequiredAttendees != null ? item.RequiredAttendees : "";
				appointment.Start = item.Start;
				appointment.Subject = item.Subject != null ? item.Subject : "";
				appointment.Categories = item.Categories != null ? item.Categories : "";

                try
                {
                    // Slot j of Attachments is filled from atts[j + 1]. An attachment that fails
                    // to read leaves its slot null, and a failure in the collection itself leaves
                    // Attachments unset.
                    if (item.Attachments != null && item.Attachments.Count > 0)
                    {
                        RDOAttachments atts = item.Attachments;

                        appointment.Attachments = new byte[atts.Count][];
                        appointment.AttachmentModifiedDate = item.LastModificationTime;
						int i = 1;
                        for (int j = 0; j < atts.Count; j++)
                        {
                            try
                            {
                                RDOAttachment att = atts[j + i];

                                // The AsArray content is cast to byte[] and copied into a new
                                // array owned by the appointment.
                                Object xx = att.AsArray;

                                byte[] array = (byte[])xx;
								appointment.Attachments[j] = new byte[array.Length];
								Array.Copy(array, appointment.Attachments[j], array.Length);

                                array = null;
                            }
                            catch 
                            {
                                appointment.Attachments[j] = null;
                            }
                        }
                    }
                }
                catch { }
			
				return appointment;
			}
			catch { }

			return null;
		}

		/// <summary>
		/// Walks the sorted array and collects the indices of appointments that pass every filter.
		/// beginIndex becomes 0 at the first match, so the result is the offset-th match. With
		/// matches at 2, 5 and 7, offset 1 returns element 5, while offset 3 or -1 falls into the
		/// catch and returns null. location "" matches any location, otherwise the match ignores
		/// case. allday 1 admits all-day events, and blankLocation 1 admits empty locations.
		/// </summary>
		internal OfflineOutlookAppointment GetCurrentAppointment(int offset, string location, int allday, int blankLocation, string categories)
		{
			lock (this)
			{
				List<int> fromIndex = new List<int>();
				int beginIndex = -1;
                string[] categoryList = categories.Split(';');

                for (int i = 0; i < SortedOutlookAppointments.Length; i++)
                {
                    try
                    {
                        OfflineOutlookAppointment appointment = SortedOutlookAppointments[i];
                        bool filter = true;

                        if (UseMinutesFilter)
                        {
                            // Example with the defaults 15 and 60: a start 20 minutes ahead is
                            // excluded, one 30 minutes ago is kept, and one 90 minutes ago is
                            // excluded.
                            TimeSpan times = (appointment.Start - DateTime.Now);
                            if (times.TotalMinutes > MinutesFilterValue) filter = false;
                            if (times.TotalMinutes < 0 && times.TotalMinutes < (-MinutesFilterValueAfterBegin)) filter = false;
                        }

                        if (filter)
                        {
                            // Location filter without ; means old mode (one doesnt confuse the other)
                            if (location.Equals("") || (appointment.Location != null && appointment.Location.ToLower().Equals(location.ToLower())))
                            {
                                if (appointment.End.CompareTo(DateTime.Now) >= 0)
                                {
                                    if (!appointment.AllDayEvent || allday == 1)
                                    {
                                        if (appointment.Location.Length > 0 || blankLocation == 1)
                                        {
                                            bool ok = false;
                                            if (categories != "")
                                            {
                                                List<string> appointmentCategories = new List<string>();
                                                if (appointment.Categories != "")
                                                {
                                                    appointmentCategories.AddRange(appointment.Categories.Split(';'));
                                                }

                                                // A "!" anywhere in categories switches to exclusion
                                                // mode. An appointment passes unless one of its
                                                // categories equals a "!"-prefixed entry, and
                                                // entries without "!" are ignored. With
                                                // "!Private;Work", an appointment tagged Private
                                                // fails and an untagged one passes.
                                                if (categories.Contains("!"))
                                                {
                                                    if (appointmentCategories.Count == 0)
                                                    {
                                                        ok = true;
                                                    }
                                                    else
                                                    {
                                                        ok = true;
                                                        foreach (string category in categoryList)
                                                        {
                                                            if (category.Contains("!"))
                                                            {
                                                                string cat = category.Replace("!", "");
                                                                if (appointmentCategories.Contains(cat))
                                                                {
                                                                    ok = false;
                                                                    break;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (appointmentCategories.Count > 0)
                                                {
                                                    // In inclusion mode the appointment needs at least
                                                    // one category exactly equal to a listed one. An
                                                    // appointment with no categories never passes.
                                                    foreach (string category in categoryList)
                                                    {
                                                        if (appointmentCategories.Contains(category))
                                                        {
                                                            ok = true;
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            else ok = true;

                                            if (ok)
                                            {
                                                fromIndex.Add(i);
                                                if (beginIndex == -1)
                                                {
                                                    beginIndex = fromIndex.Count - 1;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch { }
				}

				try
				{
					if (beginIndex != -1) return SortedOutlookAppointments[fromIndex[beginIndex + offset]];
				}
				catch { }

				return null;
			}
		}
    }

    /// <summary>
    /// Detached copy of one appointment. It holds only strings, dates, flags and byte arrays, so no
    /// COM object stays referenced.
    /// </summary>
    public class OfflineOutlookAppointment
    {
        public string Subject;
        public byte[][] Attachments;
        public DateTime AttachmentModifiedDate;
        public DateTime ModifiedDate;
        public string RequiredAttendees;
        public string OptionalAttendees;
        public DateTime Start;
        public DateTime End;
        public rdoBusyStatus BusyStatus;
        public bool AllDayEvent;
        public string Location;
        public string Body;
        public string Organizer;
        public string Categories;

		/// <summary>
		/// Copies each attachment byte array on its own so the clone can be changed freely, while
		/// strings are shared. An empty Attachments array comes out as null in the clone.
		/// </summary>
		public OfflineOutlookAppointment Clone()
		{
			OfflineOutlookAppointment app = new OfflineOutlookAppointment();

			app.AllDayEvent = AllDayEvent;
			app.AttachmentModifiedDate = AttachmentModifiedDate;

			if (Attachments != null && Attachments.Length > 0)
			{
				app.Attachments = new byte[Attachments.Length][];
				for (int i = 0; i < Attachments.Length; i++)
				{
					app.Attachments[i] = Attachments[i] != null ? (byte[])Attachments[i].Clone() : null;
				}
			}

			app.Body = Body;
			app.BusyStatus = BusyStatus;
			app.End = End;
			app.Location = Location;
			app.ModifiedDate = ModifiedDate;
			app.OptionalAttendees = OptionalAttendees;
			app.Organizer = Organizer;
			app.RequiredAttendees = RequiredAttendees;
			app.Start = Start;
			app.Subject = Subject;
			app.Categories = Categories;

			return app;
		}
    }
}

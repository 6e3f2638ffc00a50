/*
 * Runs the display side of digital signage. Start checks that no other machine holds this
 * display's ID, registers the connection and launches a background polling thread; Stop
 * disconnects the display and aborts that thread. About every 10 seconds the thread runs queued
 * remote commands and reloads the display's current appointments from the database. It then stops
 * media for appointments that ended or vanished and starts those now due, downloading their media
 * files first. usedControls records which appointments have been started, and most database calls
 * lock the shared Program.DigitalSignageDBDisplay object while playback and page changes are
 * posted to the UI thread with BeginInvoke.
 */
using System;
using System.Collections.Generic;
using SharedLibrary.Code;
using System.Net;
using System.Windows.Forms;
using System.Threading;
using priberel.DigitalSignage.Database;
using System.ComponentModel;
using System.Diagnostics;
using priberel.Helper;
using System.IO;

namespace priberel.DigitalSignage
{
    public class DigitalSignageChecker
    {
        public const string MEDIA_TYPE_EMBEDDED_TEXT = "Text";
        public const string MEDIA_TYPE_LIVE = "Live Video / TV Tuner";
        public const string MEDIA_TYPE_RSS = "RSS Feed";
        public const string MEDIA_TYPE_WEB = "Web Content";
        public const string MEDIA_TYPE_STREAM = "Video Stream";

        DateTime lastUpdated = DateTime.Now;
        /// <summary>
        /// Appointments whose playback has been posted, matched by appointment ID and field name.
        /// StartAppointments skips entries found here; EndAppointment, the no-appointment path and
        /// a settings update remove them so playback can be posted again.
        /// </summary>
        List<StartedAppointment> usedControls = new List<StartedAppointment>();
        /// <summary>
        /// The appointment list from the previous database query, kept between passes so the next
        /// pass can tell which appointments disappeared. A failed query leaves it null, which
        /// EndAppointments and the copy step in DoCheck check for.
        /// </summary>
        List<DSCurrentAppointment> currentAppointments = new List<DSCurrentAppointment>();

        /// <summary>
        /// The polling thread running DoCheck; Stop aborts it and sets this field to null.
        /// </summary>
        System.Threading.Thread checkThread;

        /// <summary>
        /// Static switch shared by all instances: while false, the polling loop skips its whole
        /// body but still sleeps 10 seconds per pass. Start sets it back to true.
        /// </summary>
        public static Boolean EnableCalendarExecution = true;

        /// <summary>
        /// Page jumps go through this delegate with Control.BeginInvoke, so the jump runs on the
        /// screen's UI thread rather than on the polling thread.
        /// </summary>
        delegate void PageJump(int index, Boolean ForceAllowAccess, Boolean is_remote_index, string pageTransition);
        PageJump PageJumpDelegate;

        /// <summary>
        /// Key for a started appointment. Equality, used by List.Contains and List.Remove, compares
        /// only AppId and FieldName, so the same appointment in the same field counts as started
        /// whatever its start page.
        /// </summary>
        private class StartedAppointment
        {
            public uint AppId;
            public string FieldName;
            public string StartPageName;

            public StartedAppointment(uint id, string name, string startPageName)
            {
                this.AppId = id;
                this.FieldName = name;
                this.StartPageName = startPageName;
            }

            public override bool Equals(object obj)
            {
                if (obj is StartedAppointment)
                {
                    StartedAppointment item = (StartedAppointment)obj;
                    return item.FieldName == this.FieldName && item.AppId == this.AppId;
                }
                else return false;
            }
        }

        /// <summary>
        /// Housekeeping runs first (stale file deletion, clock sync, media folder creation), so it
        /// happens even when no display is set. If the database shows this display ID connected
        /// from another IP address, a message box appears and the thrown exception is caught below,
        /// logged, and the project executor is closed, so no polling thread starts.
        /// </summary>
        public void Start()
        {
            this.PageJumpDelegate = PageJumpMethod; 

            EnableCalendarExecution = true;
            if (Program.MySettings.DSAutoDelete) DeleteOldMediafiles();
            if (Program.MySettings.DSSyncTime) SynchronizeTimeWithDatabase();

            if (!Directory.Exists(Program.MySettings.PathDSFiles)) Directory.CreateDirectory(Program.MySettings.PathDSFiles);

            try
            {
                if (Program.DigitalSignageDisplay == null) return;

                lock (Program.DigitalSignageDBDisplay)
                {
                    Program.DigitalSignageDBDisplay.UpdateConnectionState(Program.DigitalSignageDisplay.ID);

                    DSDisplay display = Program.DigitalSignageDBDisplay.DisplayAt(Program.DigitalSignageDisplay.ID);
                    // A display marked connected from a different IP belongs to another machine; a
                    // connection from the local IP is treated as this machine reconnecting.
                    if (display != null && display.Connected && display.IPAddress != Program.LocalIPAddress)
                    {
                        MessageBox.Show("Display with name '" + display.DisplayName + "' already connected with the IP address " + display.IPAddress + "!");
                        throw new Exception("Display with ID " + display.ID + " and name " + display.DisplayName + " already connected with the IP address " + display.IPAddress + "!");
                    }

                    string hostName = Dns.GetHostName();
                    // Writes this machine's IP, MAC address and host name against the display ID;
                    // DoCheck repeats this call on every active pass.
                    Program.DigitalSignageDBDisplay.UpdateDisplayConnectionState(Program.DigitalSignageDisplay.ID, Program.LocalIPAddress, Program.LocalMACAddress, hostName);
                }

                // Begins with nothing marked as started, so the first pass posts every appointment
                // that is due.
                this.usedControls.Clear();

                this.checkThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.DoCheck));
                // Below-normal priority keeps the polling loop from competing with the UI thread
                // for CPU time.
                this.checkThread.Priority = System.Threading.ThreadPriority.BelowNormal;
                this.checkThread.Start();
            }
            catch (Exception exp)
            {
                Program.WriteLog("DigitalSignageChecker_Start(): \n\r" + exp.Message + "\n\r" + exp.StackTrace);
                AppCode.ProjectExecutor.Close();
            }
        }

        void PageJumpMethod(int index, Boolean ForceAllowAccess, Boolean is_remote_index, string pageTransition)
        {
            Program.CurrentProject.PageJumpMethod(index, ForceAllowAccess, is_remote_index, pageTransition);
        }

        /// <summary>
        /// Sets the local system clock to the database server's time; any failure is swallowed so
        /// startup continues.
        /// </summary>
        void SynchronizeTimeWithDatabase()
        {
            try
            {
                if (Program.DigitalSignageDBDisplay == null) return;
                ComputerOperations.SetNewSystemTime(Program.DigitalSignageDBDisplay.GetServerTime());
            }
            catch { }
        }

        /// <summary>
        /// Disconnects the display record only when the database shows it connected from this
        /// machine's IP, so stopping leaves a display held by another machine alone. Database
        /// errors are ignored so the thread is still aborted.
        /// </summary>
        public void Stop()
        {
            try
            {
                lock (Program.DigitalSignageDBDisplay)
                {
                    this.usedControls.Clear();
                    DSDisplay display = Program.DigitalSignageDBDisplay.DisplayAt(Program.DigitalSignageDisplay.ID);
                    string hostName = Dns.GetHostName();
                    if (display != null && display.Connected && display.IPAddress == Program.LocalIPAddress)
                        Program.DigitalSignageDBDisplay.DisconnectDisplay(Program.DigitalSignageDisplay.ID);
                }
            }
            catch { }

            if (this.checkThread != null)
            {
                // DoCheck loops with while (true) and has no exit of its own, so aborting the
                // thread is what ends it.
                this.checkThread.Abort();
                this.checkThread = null;
            }
        }

        /// <summary>
        /// Pass counter that schedules the periodic media prefetch.
        /// </summary>
        uint checkCount;
        /// <summary>
        /// Result of this pass's SlaveHasUpdated query; StartAppointments reads it to post
        /// appointments again even when they are already marked as started.
        /// </summary>
        Boolean updated;
        /// <summary>
        /// Display settings cached from the database, loaded lazily by DownloadFile and refreshed
        /// when the display reports an update; their TransferMode selects shared-folder or FTP
        /// downloads.
        /// </summary>
        DSSettings dsSettings = null;

        /// <summary>
        /// Reset at the start of each pass and set whenever an appointment is started or ended.
        /// StartAppointments makes its automatic page jump only when this is set, so the jump
        /// happens only on passes where playback changed.
        /// </summary>
        Boolean allowPageJump = false;

        /// <summary>
        /// Each pass reconnects if needed, runs remote commands, ends and starts appointments,
        /// updates the time to the next appointment and, every 12th pass, prefetches media. Any
        /// exception is logged, and the loop continues after the usual 10 second sleep.
        /// </summary>
        private void DoCheck()
        {
            this.checkCount = 0;

            string hostName = Dns.GetHostName();
            while (true)
            {
                this.checkCount++;

                this.allowPageJump = false;

                // Keeps the counter bounded: after 12000 the next increment resets it to 0.
                if (this.checkCount > 12000) this.checkCount = 0;

                // Nothing is done until a screen and a project are loaded and calendar execution
                // is enabled; the loop still sleeps and tries again.
                if (Program.CurrentScreen != null && Program.CurrentProject != null && EnableCalendarExecution)
                {
                    try
                    {
                        // Connects lazily on the first pass and reconnects whenever the connection
                        // has dropped. If it is still down, the pass waits here, because continue
                        // skips the sleep at the end of the loop.
                        if (Program.DigitalSignageDBDisplay == null) Program.ConnectDigitalSignageDB(DSMode.Display);

                        if (!Program.DigitalSignageDBDisplay.Connected)
                            Program.DigitalSignageDBDisplay.Connect(DSMode.Display);

                        if (!Program.DigitalSignageDBDisplay.Connected)
                        {
                            Thread.Sleep(10000);
                            continue;
                        }

                        // Refreshes this display's connection record with the local IP, MAC
                        // address and host name on every pass.
                        lock (Program.DigitalSignageDBDisplay)
                            Program.DigitalSignageDBDisplay.UpdateDisplayConnectionState(Program.DigitalSignageDisplay.ID, Program.LocalIPAddress, Program.LocalMACAddress, hostName);

                        List<DSRemoteControl> remoteComm = new List<DSRemoteControl>();

                        // Remote commands are fetched by the display ID from the settings.
                        lock (Program.DigitalSignageDBDisplay)
                            remoteComm = Program.DigitalSignageDBDisplay.RemoteCommandBySlave(Program.MySettings.DSDisplayID);

                        foreach (DSRemoteControl control in remoteComm)
                        {
                            Boolean startCommand = false;
                            Boolean deleteCommand = false;

                            // Dated commands run only from 1 second before their time until 60
                            // seconds after it. Commands more than 60 seconds overdue are deleted,
                            // and commands due later are left in the queue until their time.
                            if (control.UseDate)
                            {
                                TimeSpan diff = DateTime.Now.Subtract(control.ExecutionTime);

                                if (diff.TotalSeconds >= -1 && diff.TotalSeconds <= 60) startCommand = true;
                                else if (diff.TotalSeconds > 60) deleteCommand = true;
                            }
                            else startCommand = deleteCommand = true;
                            
                            if (startCommand)
                            {
                                try
                                {
                                    switch (control.CommandType)
                                    {
                                        case RemoteCommandType.ChangeVariable:
                                            // Parameters take the form name#value, and anything
                                            // that does not split into exactly two parts is
                                            // ignored. The value is assigned as a string:
                                            // "Volume#40" sets Volume to the text "40".
                                            string[] items = control.Parameters.Split('#');
                                            if (items.Length == 2)
                                            {
                                                String varName = items[0];
                                                Object newValue = items[1];
                                                SystemVariable activeVar = Program.CurrentProject.Properties.FindSystemVariable(varName);
                                                // If the lookup returns null for an unknown name,
                                                // SetSystemVariableValue throws; the catch below
                                                // absorbs it and the command is still deleted.
                                                SetSystemVariableValue(activeVar, newValue);
                                            }
                                            break;
                                        case RemoteCommandType.ExecuteButton:
                                            // The parameter is the button number, and the click is
                                            // posted to the UI thread. A non-numeric parameter
                                            // throws in int.Parse, and the command is dropped.
                                            int activeButton = int.Parse(control.Parameters);
                                            Program.CurrentScreen.BeginInvoke(Program.CurrentProject.ButtonClickDelegate, new object[] { activeButton });
                                            break;
                                        case RemoteCommandType.ExecuteMacro:
                                            int activeMacro = int.Parse(control.Parameters);

                                            // The macro runs only for a positive number and only
                                            // when the function found has a RemoteIndex equal to
                                            // that number; its executor is started from this
                                            // polling thread with a Button trigger.
                                            if (Program.CurrentProject != null && activeMacro > 0)
                                            {
                                                MacroFunction mf;
                                                mf = Program.CurrentProject.Properties.FindMacroFunction(activeMacro);

                                                if (mf.RemoteIndex == activeMacro)
                                                {
                                                    AppCode.CommandExecutor executor = new AppCode.CommandExecutor(mf.Commands, new List<CommandTrigger>(new CommandTrigger[] { CommandTrigger.Button }));
                                                    executor.Start(false);
                                                }
                                            }
                                            break;
                                        case RemoteCommandType.JumpToPage:
                                            int activePage = int.Parse(control.Parameters);
                                            // Only indexes inside the project's page list are
                                            // used, and out-of-range values are ignored. The jump
                                            // is posted to the UI thread with ForceAllowAccess
                                            // set.
                                            if (activePage >= 0 && activePage < Program.CurrentProject.Pages.Count)
                                            {
                                                Program.CurrentScreen.BeginInvoke(this.PageJumpDelegate, new object[] { int.Parse(control.Parameters), true, false, "-" });
                                            }
                                            break;
                                    }
                                }
                                catch { }

                                // Every started command is deleted, whether it succeeded or threw,
                                // so a failing command is not retried on later passes.
                                deleteCommand = true;
                            }

                            if (deleteCommand)
                                lock (Program.DigitalSignageDBDisplay)
                                    Program.DigitalSignageDBDisplay.DeleteRemoteCommand(control.ID);
                        }

                        // Stops appointments from the previous list whose window has closed or not
                        // yet begun, before that list is replaced.
                        EndAppointments();

                        // Copies the previous list because the query below replaces the field; the
                        // copy lets this pass find appointments the database no longer returns.
                        List<DSCurrentAppointment> oldApps = new List<DSCurrentAppointment>();
                        if (this.currentAppointments != null)
                            foreach (DSCurrentAppointment app in this.currentAppointments)
                                oldApps.Add(app);

                        lock (Program.DigitalSignageDBDisplay)
                            this.currentAppointments = Program.DigitalSignageDBDisplay.CurrentAppointments(Program.MySettings.DSDisplayID);

                        // A null result means the query failed; the pass is skipped after the
                        // same 10 second wait, because continue bypasses the sleep at the end.
                        if (this.currentAppointments == null)
                        {
                            Thread.Sleep(10000);
                            continue;
                        }

                        int sleepMilliseconds = 0;
                        // Appointments missing from the new list are stopped; Contains relies on
                        // DSCurrentAppointment's equality. Each stop adds 500 ms of waiting, so
                        // two removed appointments pause the pass for 1 second before anything new
                        // starts.
                        foreach (DSCurrentAppointment app in oldApps)
                            if (!this.currentAppointments.Contains(app))
                            {
                                EndAppointment(app);
                                sleepMilliseconds += 500;
                            }

                        if (sleepMilliseconds > 0) Thread.Sleep(sleepMilliseconds);

                        // With nothing current, TimeToNextAppointment becomes the whole minutes
                        // until the next appointment's start, rounded up, or -1 when none is
                        // returned. A start 90 seconds away gives 1.5 minutes, stored as 2.
                        if (this.currentAppointments.Count == 0)
                        {
                            List<DSCurrentAppointment> nextApps = new List<DSCurrentAppointment>();
                            lock (Program.DigitalSignageDBDisplay)
                                nextApps = Program.DigitalSignageDBDisplay.NextAppointments(Program.MySettings.DSDisplayID, 87600);

                            if (nextApps != null && nextApps.Count > 0)
                            {
                                TimeSpan span = nextApps[0].DateTimeStart - DateTime.Now;
                                // The cap keeps the cast to int from overflowing when the next
                                // start is extremely far away.
                                if (span.TotalMinutes > int.MaxValue)
                                    Program.DigitalSignageDBDisplay.TimeToNextAppointment = int.MaxValue;
                                else Program.DigitalSignageDBDisplay.TimeToNextAppointment = (int)Math.Ceiling(span.TotalMinutes);
                            }
                            else
                                Program.DigitalSignageDBDisplay.TimeToNextAppointment = -1;
                        }

                        // No current appointments but some still marked as started: stop them all
                        // and forget them. In every other case, including nothing current and
                        // nothing started, the pass checks for a settings update and runs
                        // StartAppointments.
                        if (this.currentAppointments.Count == 0 && this.usedControls.Count > 0)
                        {
                            StopAllPlayback();
                            this.usedControls.Clear();
                        }
                        else
                        {
                            lock (Program.DigitalSignageDBDisplay)
                            {
                                if (this.currentAppointments.Count != 0)
                                    Program.DigitalSignageDBDisplay.TimeToNextAppointment = 0;
                                
                                this.updated = Program.DigitalSignageDBDisplay.SlaveHasUpdated(Program.MySettings.DSDisplayID);

                                // An update from the server reloads the settings, clears the
                                // update flag so it is handled once, stops all playback and
                                // forgets the started appointments. With updated true,
                                // StartAppointments then posts every current appointment again.
                                if (this.updated)
                                {
                                    this.dsSettings = Program.DigitalSignageDBDisplay.Settings;
                                    Program.DigitalSignageDBDisplay.SlaveSetUpdated(Program.MySettings.DSDisplayID, false);
                                    StopAllPlayback();
                                    this.usedControls.Clear();
                                }
                            }

                            StartAppointments();
                        }

                        // Because 12000 and 0 are both multiples of 12, the passes on either side
                        // of the counter wrap both run this check.
                        if (this.checkCount % 12 == 0)
                        {
                            // Alle 2 Minuten auf neue Dateien prüfen

                            List<DSCurrentAppointment> checkApps = new List<DSCurrentAppointment>();
                            lock(Program.DigitalSignageDBDisplay)
                                checkApps = Program.DigitalSignageDBDisplay.NextAppointments(Program.MySettings.DSDisplayID, 1);
 
                            // Prefetches media for the returned appointments; DownloadFile skips
                            // files whose local copy has the same timestamp as the source.
                            if (checkApps.Count > 0)
                                DownloadNewAndModifiedFiles(checkApps);
                        }
                    }
                    catch (Exception ex)
                    {
                        Program.WriteLog("DoCheck() : " + ex.Message + "\r\n" + ex.StackTrace);
                    }
                }

                Thread.Sleep(10000);
            }
        }

        /// <summary>
        /// Logs a change only when the event logger is on and the new value differs by Equals.
        /// Remote values arrive as strings, so a Value holding the number 5 compared with "5" is
        /// logged as a change.
        /// </summary>
        void SetSystemVariableValue(SystemVariable var, object newValue)
        {
            if (Program.MySettings.EventLoggerActive && !var.Value.Equals(newValue))
                EventLogger.Log("VARIABLE;" + var.Name + ";Changed from " + var.Value.ToString() + " to " + newValue.ToString());

            var.Value = newValue;
        }

        /// <summary>
        /// Ends every cached appointment whose end time has passed or whose start is still ahead.
        /// It then sleeps 500 ms per ended appointment before the pass continues; three ended
        /// appointments give 1.5 seconds.
        /// </summary>
        void EndAppointments()
        {
            int sleepMilliseconds = 0;
            if (this.currentAppointments != null)
                foreach (DSCurrentAppointment app in this.currentAppointments)
                    if (app.DateTimeEnd.CompareTo(DateTime.Now) <= 0 || app.DateTimeStart.CompareTo(DateTime.Now) >= 0)
                    {
                        EndAppointment(app);

                        sleepMilliseconds += 500;
                    }

            if (sleepMilliseconds > 0) Thread.Sleep(sleepMilliseconds);
        }

        /// <summary>
        /// Posts a stop for the appointment's field to the UI thread and removes every started
        /// entry for that field, so a later appointment in that field can start. It also allows
        /// this pass to make an automatic page jump.
        /// </summary>
        void EndAppointment(DSCurrentAppointment app)
        {
            allowPageJump = true;
            Object[] dfitems = new Object[] { app.FieldName, true, true };
            Program.CurrentScreen.BeginInvoke(Program.CurrentScreen.StopMediaDelegate, dfitems);
            this.RemoveByFieldname(app.FieldName);
        }

        /// <summary>
        /// Sorting by start time puts the appointment with the latest start last, and that one
        /// decides the automatic page jump. Each appointment's media is downloaded synchronously
        /// before the start check, so a due appointment's files are in place before playback is
        /// posted.
        /// </summary>
        void StartAppointments()
        {
            this.currentAppointments.Sort(
                delegate(DSCurrentAppointment app1, DSCurrentAppointment app2)
                {
                    return app1.DateTimeStart.CompareTo(app2.DateTimeStart);
                }
             );

            foreach (DSCurrentAppointment app in this.currentAppointments)
            {
                DownloadNewAndModifiedFiles(new List<DSCurrentAppointment>(new DSCurrentAppointment[] { app }));

                StartedAppointment item = new StartedAppointment(app.AppointmentId, app.FieldName, app.StartPageName);

                // Posts only appointments inside their window, inclusive at both ends, that are
                // not yet marked as started or that follow a settings update.
                if (app.DateTimeStart.CompareTo(DateTime.Now) <= 0 && app.DateTimeEnd.CompareTo(DateTime.Now) >= 0)
                {
                    if (!this.usedControls.Contains(item) || this.updated)
                    {
                        StartAppointment(app);
                    }
                }
            }

            // After any start or stop in this pass, and when automatic jumps are enabled, the
            // display moves to the start page of the appointment with the latest start. An empty
            // page name means no jump, and a name matching no page jumps to index 0.
            if (Program.MySettings.DSAutomaticPageJumps && this.allowPageJump && this.currentAppointments.Count > 0)
            {
                DSCurrentAppointment app = this.currentAppointments[this.currentAppointments.Count - 1];
                if (app.StartPageName != "" && Program.CurrentProject.CurrentPage.Properties.Name != app.StartPageName)
                {
                    int index = 0;
                    for (int i = 0; i < Program.CurrentProject.Pages.Count; i++)
                        if (Program.CurrentProject.Pages[i].Properties.Name == app.StartPageName)
                        {
                            index = i;
                            break;
                        }

                    Program.CurrentScreen.BeginInvoke(this.PageJumpDelegate, new object[] { index, true, false, "-" });
                }
            }
        }

        /// <summary>
        /// Posts playback to the UI thread and records the appointment as started at once, before
        /// the UI has acted on it, so the next pass does not post it again.
        /// </summary>
        void StartAppointment(DSCurrentAppointment app)
        {
            allowPageJump = true;
            Object[] objects = new Object[] { app };
            Program.CurrentScreen.BeginInvoke(Program.CurrentScreen.PlayCurrentAppDelegate, objects);
            this.usedControls.Add(new StartedAppointment(app.AppointmentId, app.FieldName, app.StartPageName));
        }

        /// <summary>
        /// Removes every started entry with the given start page. Matches are collected first
        /// because removing from a List while a foreach is enumerating it throws.
        /// </summary>
        private void RemoveByPagename(string pagename)
        {
            string s = this.usedControls.Count + " before, ";

            List<StartedAppointment> removeItems = new List<StartedAppointment>();
            foreach (StartedAppointment app in this.usedControls)
                if (app.StartPageName == pagename)
                    removeItems.Add(app);

            foreach (StartedAppointment app in removeItems)
                this.usedControls.Remove(app);

            s += this.usedControls.Count.ToString() + " after";
        }

        /// <summary>
        /// Same two-step removal, keyed on field name; EndAppointment calls it.
        /// </summary>
        private void RemoveByFieldname(string fieldname)
        {
            string s = this.usedControls.Count + " before, ";

            List<StartedAppointment> removeItems = new List<StartedAppointment>();
            foreach (StartedAppointment app in this.usedControls)
                if (app.FieldName == fieldname)
                    removeItems.Add(app);

            foreach (StartedAppointment app in removeItems)
                this.usedControls.Remove(app);

            s += this.usedControls.Count.ToString() + " after";
        }

        /// <summary>
        /// Same two-step removal, keyed on appointment ID.
        /// </summary>
        private void RemoveByAppId(uint id)
        {
            string s = this.usedControls.Count + " before, ";

            List<StartedAppointment> removeItems = new List<StartedAppointment>();
            foreach (StartedAppointment app in this.usedControls)
                if (app.AppId == id)
                    removeItems.Add(app);

            foreach (StartedAppointment app in removeItems)
                this.usedControls.Remove(app);

            s += this.usedControls.Count.ToString() + " after";
        }

        /// <summary>
        /// Walks every playlist entry of the given appointments, loading the media object and
        /// caching it on the entry when it is absent. Only Image, PDF, Video, SWF and PPT media are
        /// downloaded; other types, null appointments and missing media objects are skipped.
        /// </summary>
        void DownloadNewAndModifiedFiles(List<DSCurrentAppointment> appointments)
        {
            if (appointments != null)
                foreach (DSCurrentAppointment app in appointments)
                    if (app != null)
                        foreach (DSPlaylistEntry entry in app.PlaylistEntries)
                        {
                            if (entry.MediaObject == null)
                                lock (Program.DigitalSignageDBDisplay)
                                {
                                    entry.MediaObject = Program.DigitalSignageDBDisplay.MediaObjectAt(entry.MediaObjectID);
                                }

                            DSMediaobject mediaobject = entry.MediaObject;

                            if (mediaobject != null)
                            {
                                if (mediaobject.Type == DSMediaType.Image || mediaobject.Type == DSMediaType.PDF ||
                                    mediaobject.Type == DSMediaType.Video || mediaobject.Type == DSMediaType.SWF ||
                                    mediaobject.Type == DSMediaType.PPT)
                                {
                                    // The folder path is built from the parent folder ID only
                                    // while it is empty, and is then cached on the media object.
                                    if (mediaobject.FolderPath == "")
                                        lock (Program.DigitalSignageDBDisplay)
                                            mediaobject.FolderPath = Program.DigitalSignageDBDisplay.BuildDirectoryPath("", mediaobject.FatherFolderId);

                                    this.DownloadFile(mediaobject.FolderPath, mediaobject.FullName);
                                }
                            }
                        }
        }

        /// <summary>
        /// Copies one media file from the shared folder or the FTP server, chosen by the cached
        /// TransferMode, into PathDSFiles plus the same relative path. A file is fetched when it is
        /// missing locally or when its timestamp differs from the source in either direction, so an
        /// older source file also replaces the local copy.
        /// </summary>
        void DownloadFile(string path, string filename)
        {
            if (this.dsSettings == null) this.dsSettings = Program.DigitalSignageDBDisplay.Settings;

            IFileStorage storage = null;
            string sourcePath = "", 
                targetPath = Program.MySettings.PathDSFiles + path;

            // Shared-folder sources are the shared root plus the relative path; FTP sources use
            // the relative path alone.
            if (dsSettings.TransferMode == Database.TransferMode.SharedFolder)
            {
                sourcePath = dsSettings.PathSharedFolder + path;
                storage = new FileStorageShared();
            }
            else
            {
                sourcePath = path;
                storage = new FileStorageFTP();
            }

            storage.Database = Program.DigitalSignageDBDisplay;

            Boolean download = false;
            if (!File.Exists(targetPath + filename)) download = true;
            else
            {
                FileInfo targetFile = new FileInfo(targetPath + filename);
                DateTime sourceTime = storage.CreationDate(sourcePath + filename);

                try
                {
                    // FTP sources are compared with the local creation time and shared-folder
                    // sources with the local last write time; only an exact match skips the
                    // download.
                    if (storage is FileStorageFTP)
                    {
                        if (targetFile.CreationTime.CompareTo(sourceTime) != 0) download = true;
                    }
                    else
                    {
                        if (targetFile.LastWriteTime.CompareTo(sourceTime) != 0) download = true;
                    }
                }
                catch
                {
                    // If the comparison throws, the existing local copy is kept.
                    download = false;
                }
            }

            if (download)
            {
                try
                {
                    if (!Directory.Exists(targetPath)) Directory.CreateDirectory(targetPath);

                    // Nothing is downloaded when the source file is missing; download errors are
                    // logged and the method returns normally.
                    if (storage.FileExists(sourcePath + filename))
                        storage.DownloadMedia(sourcePath + filename, targetPath + filename, true);
                }
                catch (Exception exp)
                {
                    Program.WriteLog("DownloadFile(" + path + filename + "):\r\n" + exp.Message + "\r\n" + exp.StackTrace);
                }
            }
        }

        /// <summary>
        /// Deletes files anywhere under PathDSFiles whose last access is at least
        /// DSAutoDeleteInDays days old; with 30, a file last accessed 30.5 days ago is removed.
        /// Paths are collected first and deleted afterwards, and files that cannot be read or
        /// deleted are skipped silently.
        /// </summary>
        private void DeleteOldMediafiles()
        {
            List<string> oldMediafiles = new List<string>();
            string[] mediafiles = new string[] { };
            
            if (Directory.Exists(Program.MySettings.PathDSFiles))
                mediafiles = Directory.GetFiles(Program.MySettings.PathDSFiles, "*.*", SearchOption.AllDirectories);

            if (mediafiles.Length != 0)
                foreach (string filename in mediafiles)
                {
                    try
                    {
                        FileInfo file = new FileInfo(filename);
                        if (DateTime.Now.Subtract(file.LastAccessTime).TotalDays >= Program.MySettings.DSAutoDeleteInDays)
                            oldMediafiles.Add(file.FullName);
                    }
                    catch { }
                }

            foreach (string filename in oldMediafiles)
                try
                {
                    if (File.Exists(filename)) File.Delete(filename);
                }
                catch { }
        }

        /// <summary>
        /// Posts a stop for every started field but leaves usedControls as it is; both callers
        /// clear it right after. A failure while posting is logged, and the remaining stops are not
        /// posted.
        /// </summary>
        void StopAllPlayback()
        {
            try
            {
                foreach (StartedAppointment app in this.usedControls)
                {
                    Object[] dfitems = new Object[] { app.FieldName, true, true };
                    Program.CurrentScreen.BeginInvoke(Program.CurrentScreen.StopMediaDelegate, dfitems);
                }
            }
            catch (Exception exp)
            {
                Program.WriteLog("StopAllPlayback():\r\n" + exp.Message + "\r\n" + exp.StackTrace);
            }

        }
    }
}

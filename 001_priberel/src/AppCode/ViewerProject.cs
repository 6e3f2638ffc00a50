/*
 * Runs one loaded project. It builds the pages, one connection controller per device, timers and
 * system variables from ProjectProperties, then starts, stops and disposes them. Start runs in a
 * fixed order: device connections, then every page's controls and the system variables published
 * as ports of a zalneria local node, then the EIB group-address cache and the fader, audio-channel
 * and switch linkages, then the on-load commands, the jukebox XML and a background scheduler
 * thread. StopProjectConnections undoes this, and Dispose calls it before disposing the pages. The
 * scheduler polls every ten seconds for time-of-day commands and calendar appointments. The public
 * delegate fields let other code request button clicks, macros and jukebox refreshes, and pass in
 * MIX16x4 feedback.
 */
using System;
using System.Collections.Generic;
using SharedLibrary.Code;
using SharedLibrary.Code.Properties;
using System.Windows.Forms;
using priberel.Controls.WF;
using priberel.Controls;
using System.Threading;
using priberel.EIB;
using priberel.DeviceProtocols;
using priberel.Helper;
using priberel.Forms;
using priberel.DigitalSignage;
using SharedLibrary.Devices;
using priberel.Jukebox;
using System.Runtime.InteropServices;

namespace priberel.AppCode
{
    /// <summary>
    /// Derived classes supply Run and Screen. The constructor only builds objects and subscribes to
    /// events, and nothing talks to devices until StartDynamicComponents or
    /// StartProjectConnectionsDelayed runs. Callers must call Dispose, or at least
    /// StopProjectConnections, to stop the scheduler thread and close connections.
    /// </summary>
    public abstract class ViewerProject : IDisposable
    {
        #region Properties
        /// <summary>
        /// Only the constructor starts these timers: debugTimer every 300 seconds in debug mode, or
        /// demoTimer every 60 seconds with a demo license. Both are wired to debugTimer_Tick.
        /// </summary>
        protected System.Windows.Forms.Timer debugTimer = new System.Windows.Forms.Timer();
        protected System.Windows.Forms.Timer demoTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Counts how many demo overlays have been shown. label_Click ends the project once this
        /// count is above 6.
        /// </summary>
        protected int debugTimerTickCount = 0;
        /// <summary>
        /// Holds DateTime ticks from when the last error dialog was closed. EventErrorOccurred uses
        /// it to show at most one dialog per ten seconds. It starts at 0, so the first error always
        /// gets a dialog.
        /// </summary>
        protected long EventErrorOccuredInThisRun = 0;
        /// <summary>
        /// Caches the position of the first UPnP controller in Controllers. The value -1 means none
        /// has been found yet, so the next read scans again.
        /// </summary>
        protected int upnpDeviceConnectionIndex = -1;
        protected Thread scheduler = null;
        protected Thread checkThread = null;
        protected List<IxvaraControl> objects2UpdateEIB;
        /// <summary>
        /// CreateAllEIBCache rebuilds this list of controls that have at least one command on a
        /// MIX16x4 connection, holding each control once. ProcessMIX16x4ParameterMethod walks it to
        /// apply incoming feedback.
        /// </summary>
        protected List<IxvaraControl> objects2UpdateMIX16x4;
        /// <summary>
        /// A one-shot timer created by StartProjectConnectionsDelayed.
        /// StartProjectConnections(object) disposes it and sets it to null once the delayed start
        /// has run.
        /// </summary>
        protected System.Threading.Timer connectionsStartAfterResumeTimer = null;
        protected List<IxvaraControl> pointerCache;
        protected ProjectProperties props;
        protected List<IPage> pages;
        protected IPage currentPage;
        protected List<ConnectionController> controllers;
        protected WFPageCalendar jukeboxCalendar;
        protected WFPagePlaylistEditor playlistEditor;
        protected WFPagePlaybackViewer playbackViewer;
        /// <summary>
        /// The calendar and playlist pages fill and replace these jukebox lists through the public
        /// properties below. The scheduler thread reads the two appointment lists every ten
        /// seconds.
        /// </summary>
        protected List<priberel.Jukebox.WingsPlatinumPlaylist> wingsPlaylists = new List<priberel.Jukebox.WingsPlatinumPlaylist>();
        protected List<Appointment> jukeboxAppointments = new List<Appointment>();
        protected List<Appointment> jukeboxAppointmentSeries = new List<Appointment>();
        /// <summary>
        /// Callers use these delegate fields to reach the private handlers. The constructor assigns
        /// all of them except PageJumpDelegate.
        /// </summary>
        public ProcessMIX16x4Parameter ProcessMIX16x4ParameterDelegate;
        public UpdatePlaybackViewer UpdatePlaybackViewerDelegate;
        public UpdateJukebox UpdateJukeboxDelegate;
        public ButtonClick ButtonClickDelegate;
        public ButtonClickObjectIndex ButtonClickObjectIndexDelegate;
        public PageJump PageJumpDelegate;
        public MacroFunctionExecute MacroFunctionDelegate;
        
        /// <summary>
        /// InitLinkages replaces these with fixed-size tables each time the node is rebuilt: 256
        /// fader slots, 256 switch slots and 12 audio channels. The slots start as null and are
        /// filled as linked controls are found.
        /// </summary>
        public List<FaderLinkage> FaderValues = new List<FaderLinkage>();
        public List<SwitchLinkage> SwitchValues = new List<SwitchLinkage>();
        public AudioChannelLinkage[] AudioChannelValues;
        public WingsData WingsData;


        /// <summary>
        /// Open LAN listeners. CloseAndClearAllLanListeners closes them and swaps in a new empty
        /// list, and FindLanListener looks them up by port.
        /// </summary>
        public List<LANListener> LanListeners = new List<LANListener>();
        /// <summary>
        /// StartProjectConnections sets this to true after the controllers are started, and
        /// StopProjectConnections sets it to false after they are stopped.
        /// </summary>
        public bool ConnectionsEnabled = true;
        /// <summary>
        /// Both appointment checks read this flag and do nothing while it is false.
        /// SchedulerPaused, by contrast, stops the scheduler loop from calling them at all, while
        /// scheduled commands keep running.
        /// </summary>
        public bool CalendarExecutionEnabled = true;
        /// <summary>
        /// Set to the appointment whose start events fired last, and cleared to null when any
        /// appointment's end events fire.
        /// </summary>
        public Appointment CurrentStartAppointment = null;
        public bool SchedulerPaused = false;

        /// <summary>
        /// Keyed by timer name. Each timer gets one cached executor, so a tick is skipped while the
        /// previous run of the same timer is still in progress.
        /// </summary>
        public Dictionary<string, CommandExecutor> timerExecutors = new Dictionary<string, CommandExecutor>();
        public Dictionary<string, List<IxvaraCommand>> timerCommands = new Dictionary<string, List<IxvaraCommand>>();
        /// <summary>
        /// Keyed by variable name, and only for variables with UseValueSource set. Each entry runs
        /// the variable's ValueSourceCommand when its timer ticks.
        /// </summary>
        public Dictionary<string, CommandExecutor> variableExecutors = new Dictionary<string, CommandExecutor>();

        public DigitalSignageChecker DSChecker = null;

        /// <summary>
        /// The page index in effect before the most recent successful PageJumpMethod call. The
        /// constructor starts it at the start page.
        /// </summary>
        public int LastPageIndex;

        #region zalneria
        zalneria.c_zalneria zalneria;
        zalneria.c_localNode localNode;

        /// <summary>
        /// Static, so it is shared by every project instance.
        /// EnableAllObjectTimersAndSystemVariables sets it once zalneriaInit has run, nothing here
        /// sets it back to false, and DisableAllObjectTimersAndSystemVariables calls exit only
        /// while it is true.
        /// </summary>
        private static bool zalneriaInitialized = false;


        #endregion

        #endregion
        #region Constructor and General Methods

        /// <summary>
        /// Builds the project's object graph from props, in an order later steps depend on: timers,
        /// controllers, pages (whose count the start-page clamp needs), system variables, then
        /// delegates. Duplicate timer names or duplicate value-source variable names make
        /// Dictionary.Add throw, which aborts construction.
        /// </summary>
        public ViewerProject(ProjectProperties props)
        {
            // The zalneria instance is taken from its static getInstance, and
            // EnableAllObjectTimersAndSystemVariables later passes it by ref to the local node.
            this.zalneria = global::zalneria.c_zalneria.getInstance();

            // Debug mode takes priority. A demo license only starts demoTimer when the program is
            // not in debug mode.
            if (Program.InDebugMode)
            {
                debugTimer = new System.Windows.Forms.Timer();
                debugTimer.Interval = 300 * 1000; //ms
                debugTimer.Tick += new EventHandler(debugTimer_Tick);
                debugTimer.Enabled = true;
            }
            else if (Program.License is LicenseModelDemo || Program.LicenseJukebox is LicenseModelJukeboxDemo)
            {
                demoTimer = new System.Windows.Forms.Timer();
                demoTimer.Interval = 60 * 1000; //ms 
                demoTimer.Tick += new EventHandler(debugTimer_Tick);
                demoTimer.Enabled = true;
            }

            // props must be stored before the loops below, because they read this.props.Timers.
            this.props = props;

            //TIMER with executers
            timerExecutors = new Dictionary<string, CommandExecutor>();
            timerCommands = new Dictionary<string, List<IxvaraCommand>>();
            // Each timer's tick event goes to timer_TimerTickedEvent, which looks up the executor
            // by timer.Name. The name therefore has to be unique and must not change after this
            // point.
            foreach (IxvaraTimer timer in this.props.Timers)
            {
                timer.TimerTickedEvent += new IxvaraTimer.TimerTicked(timer_TimerTickedEvent);
                timerExecutors.Add(timer.Name, new CommandExecutor(timer.Commands, new List<CommandTrigger>() { CommandTrigger.TimerTicked }));
                timerCommands.Add(timer.Name, timer.Commands);
            }

            // The controllers keep the same order as props.Devices, so a command's ConnectionIndex
            // and WingsPlatinumConnectionIndex can be used directly as indexes into this list.
            controllers = new List<ConnectionController>();
            foreach (IxvaraDevice device in props.Devices)
            {
                controllers.Add(new ConnectionController(device, props));
            }
            
            pages = new List<IPage>();
            foreach (PageProperties pageProperty in props.Pages)
            {
                IPage page;

                // The calendar, playback viewer and playlist editor page types are only created
                // with a jukebox license or in debug mode. Otherwise every page, including jukebox
                // pages, becomes a plain WFPage.
                if (Program.LicenseJukebox != null || Program.InDebugMode)
                {
                    if (pageProperty is PageCalendarProperties)
                    {
                        page = new WFPageCalendar(pageProperty);
                    }
                    else if (pageProperty is PagePlaybackViewerProperties)
                    {
                        // Besides being added to pages, the two jukebox pages are cached in their
                        // fields here. The calendar is found later by the lazy JukeboxCalendar
                        // getter.
                        page = playbackViewer = new WFPagePlaybackViewer(pageProperty, this.props.AllowPlaybackViewerListNavigation);
                    }
                    else if (pageProperty is PagePlaylistEditorProperties)
                    {
                        page = playlistEditor = new WFPagePlaylistEditor(pageProperty);
                    }
                    else
                    {
                        page = new WFPage(pageProperty);
                    }
                }
                else
                {
                    page = new WFPage(pageProperty);
                }


                pages.Add(page);
            }
            // An out-of-range start page is reset to the first page. For example, with 3 pages and
            // StartPageIndex 5 it becomes 0. With no pages at all, pages[0] throws.
            if (props.StartPageIndex < 0 || props.StartPageIndex >= pages.Count) props.StartPageIndex = 0;
            currentPage = pages[props.StartPageIndex];

            // Every system variable gets a value-changed handler, which runs the variable's
            // commands through ExecuteEvents. Only value-source variables also get a timer handler
            // and a cached executor.
            foreach (SystemVariable property in props.SystemVariables)
            {
                property.ValueChangedEvent += new SystemVariable.ValueChanged(SystemVariable_ValueChangedEvent);
                if (property.UseValueSource)
                {
                    this.variableExecutors.Add(property.Name, new CommandExecutor(new List<IxvaraCommand>() { property.ValueSourceCommand }, property, new List<CommandTrigger>() { CommandTrigger.TimerTicked }));
                    property.TimerTickedEvent += new SystemVariable.TimerTicked(SystemVariable_TimerTickedEvent);
                }
            }

            // ActivePageIndex and LastPageIndex both start at the clamped start page, so the first
            // page jump records the start page as the previous one.
            LastPageIndex = this.props.ActivePageIndex = this.props.StartPageIndex;

            //Delegates   
            this.ButtonClickDelegate = new ButtonClick(ButtonClickMethod);
            // These delegates are bound once here. Replacing a delegate field later changes what
            // callers invoke but not the handlers themselves.
            this.ButtonClickObjectIndexDelegate = new ButtonClickObjectIndex(ButtonClickObjectIndexMethod);
            this.MacroFunctionDelegate = new MacroFunctionExecute(MacroFunctionMethod);
            this.UpdateJukeboxDelegate = new UpdateJukebox(UpdateJukeboxControls);
            this.UpdatePlaybackViewerDelegate = new UpdatePlaybackViewer(UpdatePlaybackViewerMethod);
            this.ProcessMIX16x4ParameterDelegate = new ProcessMIX16x4Parameter(ProcessMIX16x4ParameterMethod);

            //System events
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);
        }

        void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    break;

                case Microsoft.Win32.PowerModes.StatusChange:
                    break;

                case Microsoft.Win32.PowerModes.Suspend:
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Starts the timer's cached executor only when it is not already running. A timer whose
        /// commands take longer than its interval therefore skips ticks instead of running several
        /// times at once.
        /// </summary>
        private void timer_TimerTickedEvent(string name)
        {
            if(timerExecutors[name] == null || !timerExecutors[name].IsRunning)
            {
                EventLogger.Log("TIMER;Ticked;" + name);
                timerExecutors[name].Start(true);
            }
        }

        /// <summary>
        /// Runs the variable's value-source command on its cached executor. The variable is looked
        /// up through Program.CurrentProject rather than this instance, and nothing runs if it is
        /// missing or has no ValueSourceCommand.
        /// </summary>
        void SystemVariable_TimerTickedEvent(string name)
        {
            SystemVariable var = Program.CurrentProject.Properties.FindSystemVariable(name);
            if (var != null && var.ValueSourceCommand != null)
            {
                if (variableExecutors[name] == null || !variableExecutors[name].IsRunning)
                {
                    this.variableExecutors[name].Start(true);
                }
            }
        }

        /// <summary>
        /// This event is throwen if an variable is changed
        /// </summary>
        void SystemVariable_ValueChangedEvent(string name, object value)
        {
            ExecuteEvents(name);
        }

        /// <summary>
        /// Creates a new executor on every call, so several value changes in a row can run the same
        /// commands at the same time. A failure, such as an exception from the executor, is
        /// reported through the rate-limited error dialog.
        /// </summary>
        public void ExecuteEvents(string variableName)
        {
            try
            {
                SystemVariable variable = Program.CurrentProject.Properties.FindSystemVariable(variableName);
                if (variable != null)
                {
                    // The trigger list holds only Executed, so only the variable's commands for
                    // that trigger are meant to run.
                    CommandExecutor executor = new CommandExecutor(variable.Commands, new List<CommandTrigger>() { CommandTrigger.Executed });
                    executor.Start(true);
                }
            }
            catch (Exception ex)
            {
                this.EventErrorOccurred("Ixvara", ex.Message);
            }
        }


        /// <summary>
        /// Shared by both the debug and demo timers. The condition is checked again on every tick,
        /// so the overlay only appears while the program is in debug mode without a license or
        /// under a demo license.
        /// </summary>
        private void debugTimer_Tick(object sender, EventArgs e)
        {
            if ((Program.License == null && Program.InDebugMode) || 
                (Program.License != null && Program.License is LicenseModelDemo) ||
                (Program.LicenseJukebox != null && Program.LicenseJukebox is LicenseModelJukeboxDemo))
            {
                // Each tick covers the whole screen with a docked white label. The screen stays
                // blocked until the label is clicked, and clicking is the only way to remove it.
                this.debugTimerTickCount++;
                System.Windows.Forms.Label au = new Label();
                au.Font = new System.Drawing.Font("Microsoft Sans Serif", 30);
                au.Text = "--- IXVARA PC DEMO VIEWER ---";
                au.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                au.ForeColor = System.Drawing.Color.Black;
                au.BackColor = System.Drawing.Color.White;

                au.AutoSize = false;
                au.Size = Program.CurrentScreen.Size;
                au.Location = new System.Drawing.Point(0, 0);
                au.Dock = DockStyle.Fill;
                au.Click += new EventHandler(label_Click);
                Program.CurrentScreen.Controls.Add(au);
                au.BringToFront();
                au.Show();

                // The timer is paused while the overlay is up, and label_Click turns it back on.
                this.debugTimer.Enabled = false;
            }
        }

        /// <summary>
        /// Removes the overlay and turns the timer back on. From the seventh overlay on (count
        /// above 6), a click also posts InvokeProjectEnd to the UI thread. For example, in debug
        /// mode that happens after about seven 300-second intervals plus the time each overlay
        /// stayed up.
        /// </summary>
        private void label_Click(object sender, EventArgs e)
        {
            if (this.debugTimerTickCount > 6)
                Program.CurrentScreen.BeginInvoke(new EventHandler(Program.CurrentScreen.InvokeProjectEnd));

            Program.CurrentScreen.Controls.Remove((Control)sender);
            this.debugTimer.Enabled = true;
        }


        internal void CreateBackgroundThreads()
        {
        }

        /// <summary>
        /// Runs on the caller's thread and blocks for at least two seconds, plus 100 ms per
        /// controller inside StartProjectConnections. The node must be set up before the on-load
        /// commands run, because they may write to published controls or variables.
        /// </summary>
        internal void StartDynamicComponents()
        {
            this.StartProjectConnections();
            // Gives the controllers that were just started time to connect before the on-load
            // commands send anything to them.
            Thread.Sleep(2000); //Wait for devices to start
            this.EnableAllObjectTimersAndSystemVariables();
            // On-load commands run with both the Load and OnLoad triggers, so commands stored
            // under either trigger are executed.
            this.ExecuteEvents(this.props.OnLoadCommands, new List<CommandTrigger>() { CommandTrigger.Load, CommandTrigger.OnLoad });
            this.LoadJukebox();
            this.SchedulerStart();
        }

        #endregion
        #region eventfunctions

        /// <summary>
        /// Scans every page on each read. The scheduler reads this every ten seconds, and each
        /// appointment check reads it again.
        /// </summary>
        public bool HasCalendar
        {
            get
            {
                for (int i = 0; i < Pages.Count; i++)
                {
                    if (Pages[i].Properties is PageCalendarProperties)
                        return true;
                }
                return false;
            }
        }

        public ProjectProperties Properties
        {
            get
            {
                return this.props;
            }
        }

        public string Name
        {
            get
            {
                return this.props.Name;
            }
        }

        public List<IPage> Pages
        {
            get
            {
                return this.pages;
            }
        }

        public IPage CurrentPage
        {
            get
            {
                return this.currentPage;
            }
        }

        /// <summary>
        /// Builds the list from Properties.Devices when the field is null, for example after
        /// Dispose has cleared it. Otherwise it returns the list the constructor built.
        /// </summary>
        public List<ConnectionController> Controllers
        {
            get
            {
                if (controllers == null)
                {
                    controllers = new List<ConnectionController>();
                    foreach (IxvaraDevice device in this.Properties.Devices)
                    {
                        controllers.Add(new ConnectionController(device, props));
                    }
                }
                return controllers;
            }
        }

        /// <summary>
        /// Cached on first use by finding the first WFPageCalendar among Pages. When there is none
        /// it stays null, so every later read scans the pages again.
        /// </summary>
        public WFPageCalendar JukeboxCalendar
        {
            get
            {
                if (this.jukeboxCalendar == null)
                {
                    foreach (WFPage page in this.Pages)
                    {
                        if (page is WFPageCalendar)
                        {
                            this.jukeboxCalendar = (WFPageCalendar)page;
                            break;
                        }
                    }                    
                }

                return this.jukeboxCalendar;
            }
        }

        public WFPagePlaylistEditor PlaylistEditor
        {
            get
            {
                if (this.playlistEditor == null)
                {
                    foreach (WFPage page in this.Pages)
                    {
                        if (page is WFPagePlaylistEditor)
                        {
                            this.playlistEditor = (WFPagePlaylistEditor)page;
                            break;
                        }
                    }
                }

                return this.playlistEditor;
            }
        }

        public WFPagePlaybackViewer PlaybackViewer
        {
            get
            {
                if (this.playbackViewer == null)
                {
                    foreach (WFPage page in this.Pages)
                    {
                        if (page is WFPagePlaybackViewer)
                        {
                            this.playbackViewer = (WFPagePlaybackViewer)page;
                            break;
                        }
                    }
                }

                return this.playbackViewer;
            }
        }

        /// <summary>
        /// Resolves the controller at WingsPlatinumConnectionIndex on every read. Any exception,
        /// such as an out-of-range index, a failed cast or a missing connection, gives null, which
        /// callers treat as "no such device".
        /// </summary>
        public DeviceProtocolWingsPlatinum ParentWP
        {
            get
            {
                try
                {
                    return (DeviceProtocolWingsPlatinum)this.Controllers[this.Properties.WingsPlatinumConnectionIndex].Connection.DeviceProtocol;
                }
                catch
                { }
                return null;
            }
        }

        public List<priberel.Jukebox.WingsPlatinumPlaylist> WingsPlaylists
        {
            get
            {
                return this.wingsPlaylists;
            }
            set
            {
                this.wingsPlaylists = value;
            }
        }

        public List<Appointment> JukeboxAppointments
        {
            get
            {
                return this.jukeboxAppointments;
            }
            set
            {
                this.jukeboxAppointments = value;
            }
        }

        public List<Appointment> JukeboxAppointmentSeries
        {
            get
            {
                return this.jukeboxAppointmentSeries;
            }
            set
            {
                this.jukeboxAppointmentSeries = value;
            }
        }



        /// <summary>
        /// Compares names case-insensitively via ToLower and returns the first match, or null. A
        /// null name throws from name.ToLower().
        /// </summary>
        public WingsPlatinumPlaylist FindPlaylist(string name)
        {
            foreach (priberel.Jukebox.WingsPlatinumPlaylist wp_playlist in this.WingsPlaylists)
            {
                if (wp_playlist.Name.ToLower().Equals(name.ToLower()))
                    return wp_playlist;
            }
            return null;
        }

        /// <summary>
        /// Searches the timelines of the device from ParentWP, with the same case-insensitive
        /// first-match rule as FindPlaylist. It returns null when there is no such device.
        /// </summary>
        public priberel.Jukebox.WingsPlatinumTimeline FindTimeline(string name)
        {
            if (this.ParentWP != null)
            {
                foreach (priberel.Jukebox.WingsPlatinumTimeline wp_timeline in this.ParentWP.Timelines)
                {
                    if (wp_timeline.Name.ToLower().Equals(name.ToLower()))
                        return wp_timeline;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the protocol of the first controller whose type is UPnPDevice and caches its
        /// index. Any exception resets the cache to -1 and returns null, so the next read scans
        /// again.
        /// </summary>
        public DeviceProtocolUPnP UPnPDeviceConnection
        {
            get
            {
                try
                {
                    // Only a miss leaves the index at -1 and falls through to return null. With no
                    // UPnP controller, every read therefore rescans the whole list.
                    if (this.upnpDeviceConnectionIndex == -1)
                    {
                        for (int i = 0; i < this.Controllers.Count; i++)
                        {
                            if (Controllers[i].DeviceType == DeviceProtocolType.UPnPDevice)
                            {
                                this.upnpDeviceConnectionIndex = i;
                                return (DeviceProtocolUPnP)Controllers[this.upnpDeviceConnectionIndex].Connection.DeviceProtocol;
                            }
                        }
                    }
                    else
                    {
                        return (DeviceProtocolUPnP)Controllers[this.upnpDeviceConnectionIndex].Connection.DeviceProtocol;
                    }
                }
                catch (Exception e) { this.upnpDeviceConnectionIndex = -1; }
                return null;
            }
        }

        /// <summary>
        /// Saves the calendar before the playlist editor and waits 250 ms after each save. Without
        /// either page nothing is saved and nothing waits.
        /// </summary>
        public void SaveJukebox()
        {
            //Wait for network update
            if (this.JukeboxCalendar != null)
            {
                this.JukeboxCalendar.SaveXML();
                Thread.Sleep(250);
            }

            if (this.PlaylistEditor != null)
            {
                this.PlaylistEditor.SaveXML();
                Thread.Sleep(250);
            }
        }

        /// <summary>
        /// Loads in the opposite order to SaveJukebox: the playlist editor first, then the
        /// calendar.
        /// </summary>
        public void LoadJukebox()
        {
            if (this.PlaylistEditor != null)
                this.PlaylistEditor.LoadXML();

            if (this.JukeboxCalendar != null)
                this.JukeboxCalendar.LoadXML();
        }

        /// <summary>
        /// Searches the current page first and then every page in order, so the current page wins
        /// when the same Id or RemoteIndex exists on several pages. The current page is searched a
        /// second time in the full scan, and the first match is returned.
        /// </summary>
        public IxvaraControl FindObjectInProject(int Id, bool is_remote_index)
        {
            // A remote index of 0 never matches a control. Such a lookup returns null without
            // searching.
            if (is_remote_index && Id == 0)
            {
                return null;
            }

            if (this != null && this.CurrentPage != null)
            {
                IPage page = this.CurrentPage;
                for (int i = 0; i < page.IxvaraControls.Count; i++)
                {
                    if (is_remote_index)
                    {
                        if (page.IxvaraControls[i].Properties.RemoteIndex == Id)
                        {
                            return page.IxvaraControls[i];
                        }
                    }
                    else
                    {
                        if (page.IxvaraControls[i].Properties.Id == Id)
                        {
                            return page.IxvaraControls[i];
                        }
                    }
                }
            }

            if (this != null && this.Pages != null && this.Pages.Count > 0)
            {
                for (int j = 0; j < this.Pages.Count; j++)
                {
                    for (int k = 0; k < this.Pages[j].IxvaraControls.Count; k++)
                    {
                        if (is_remote_index)
                        {
                            if (this.Pages[j].IxvaraControls[k].Properties.RemoteIndex == Id)
                            {
                                return this.Pages[j].IxvaraControls[k];
                            }
                        }
                        else
                        {
                            if (this.Pages[j].IxvaraControls[k].Properties.Id == Id)
                            {
                                return this.Pages[j].IxvaraControls[k];
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Matches Properties.Name with ==, which is an exact, case-sensitive comparison. It uses
        /// the same current-page-first order as the Id overload and returns null when nothing
        /// matches.
        /// </summary>
        public IxvaraControl FindObjectInProject(string name)
        {
            if (this != null && this.CurrentPage != null)
            {
                IPage page = this.CurrentPage;
                for (int i = 0; i < page.IxvaraControls.Count; i++)
                {
                    if (page.IxvaraControls[i].Properties.Name == name)
                    {
                        return page.IxvaraControls[i];
                    }
                }
            }

            if (this != null && this.Pages != null && this.Pages.Count > 0)
            {
                for (int j = 0; j < this.Pages.Count; j++)
                {
                    for (int k = 0; k < this.Pages[j].IxvaraControls.Count; k++)
                    {
                        if (this.Pages[j].IxvaraControls[k].Properties.Name == name)
                        {
                            return this.Pages[j].IxvaraControls[k];
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same search order as the two-argument overload, but a control also has to have the given
        /// ObjectType. An Id can therefore be reused by controls of different types.
        /// </summary>
        public IxvaraControl FindObjectInProject(int id, bool is_remote_index, ObjectType type)
        {
            if (is_remote_index && id == 0)
            {
                return null;
            }

            if (this != null && this.CurrentPage != null)
            {
                IPage page = this.CurrentPage;
                for (int i = 0; i < page.IxvaraControls.Count; i++)
                {
                    if (is_remote_index)
                    {
                        if (page.IxvaraControls[i].Properties.RemoteIndex == id && page.IxvaraControls[i].Properties.ObjectType == type)
                        {
                            return page.IxvaraControls[i];
                        }
                    }
                    else
                    {
                        if (page.IxvaraControls[i].Properties.Id == id && page.IxvaraControls[i].Properties.ObjectType == type)
                        {
                            return page.IxvaraControls[i];
                        }
                    }
                }
            }

            if (this != null && this.Pages != null && this.Pages.Count > 0)
            {
                for (int j = 0; j < this.Pages.Count; j++)
                {
                    for (int k = 0; k < this.Pages[j].IxvaraControls.Count; k++)
                    {
                        if (is_remote_index)
                        {
                            if (this.Pages[j].IxvaraControls[k].Properties.RemoteIndex == id && this.Pages[j].IxvaraControls[k].Properties.ObjectType == type)
                            {
                                return this.Pages[j].IxvaraControls[k];
                            }
                        }
                        else
                        {
                            if (this.Pages[j].IxvaraControls[k].Properties.Id == id && this.Pages[j].IxvaraControls[k].Properties.ObjectType == type)
                            {
                                return this.Pages[j].IxvaraControls[k];
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the first listener bound to the given port, or null.
        /// </summary>
        public LANListener FindLanListener(int port)
        {
            if (this.LanListeners != null)
            {
                for (int i = 0; i < this.LanListeners.Count; i++)
                {
                    if (this.LanListeners[i].Port == port)
                    {
                        return this.LanListeners[i];
                    }
                }
            }
            return null;
        }

        public void HideUPnPAdmin()
        {
            Program.UPnPAdmin.Hide();
        }

        #region create cache
        /// <summary>
        /// Rebuilds, from scratch, the group-address table of each controller whose type is
        /// ABBussDevice, SiemensN146 or SiemensN148, and the MIX16x4 control list. Every command of
        /// every control is checked. The parameter o is unused, so the method also fits thread-pool
        /// callbacks.
        /// </summary>
        public void CreateAllEIBCache(object o)
        {

            try
            {
                this.objects2UpdateMIX16x4 = new List<IxvaraControl>();
                // Every group-address list is cleared first, so running this again rebuilds the
                // table instead of adding duplicate entries.
                for (int i = 0; i < this.Controllers.Count; i++)
                {
                    if (this.Controllers[i].DeviceType == DeviceProtocolType.ABBussDevice)
                    {
                        ((DeviceProtocolABB)this.Controllers[i].Connection.DeviceProtocol).GroupAddresses = new List<EIB.EIBGroupAddress>();
                    }
                    else if (this.Controllers[i].DeviceType == DeviceProtocolType.SiemensN146)
                    {
                        ((DeviceProtocolSiemensN146)this.Controllers[i].Connection.DeviceProtocol).GroupAddresses = new List<EIB.EIBGroupAddress>();
                    }
                    else if (this.Controllers[i].DeviceType == DeviceProtocolType.SiemensN148)
                    {
                        ((DeviceProtocolSiemensN148)this.Controllers[i].Connection.DeviceProtocol).GroupAddresses = new List<EIB.EIBGroupAddress>();
                    }
                }

                for (int p = 0; p < this.Pages.Count; p++)
                {
                    for (int j = 0; j < this.Pages[p].IxvaraControls.Count; j++)
                    {

                        // An exception in any command, such as a bad ConnectionIndex, a missing
                        // parameter or an address EIBAddress cannot parse, is swallowed. It also
                        // skips the remaining commands of that control only.
                        try
                        {
                            for (int i = 0; i < this.Pages[p].IxvaraControls[j].Properties.Commands.Count; i++)
                            {
                                if (this.Controllers[this.Pages[p].IxvaraControls[j].Properties.Commands[i].ConnectionIndex].DeviceType == DeviceProtocolType.ABBussDevice)
                                {
                                    // Only commands with Values[0] equal to 2 create cache
                                    // entries. Other commands on the same connection are ignored
                                    // here.
                                    if (this.Pages[p].IxvaraControls[j].Properties.Commands[i].Values[0] == 2) //default-EIB
                                    {
                                        DeviceProtocolABB device = (DeviceProtocolABB)this.Controllers[this.Pages[p].IxvaraControls[j].Properties.Commands[i].ConnectionIndex].Connection.DeviceProtocol;
                                        byte[] sourcebytearray = new byte[2] { 0x00, 0x00 };
                                        EIBGroupAddress cached_addr;

                                        // Parameter 0 holds the group address. Anything after a
                                        // colon is dropped and only the first address is cached,
                                        // so "1/2/3:1/2/4" becomes "1/2/3".
                                        string ga = "" + this.Pages[p].IxvaraControls[j].Properties.Commands[i].Parameters[0].Value;

                                        if (ga.Contains(":"))
                                            ga = ga.Split(':')[0];

                                        EIBAddress eibaddr = new EIBAddress(ga);
                                        eibaddr.isGroup = true;
                                        // Rebuilding the address as main/middle/sub through
                                        // EIBAddress gives every spelling of the same address one
                                        // key, so FindGroupAddress finds entries created by other
                                        // controls.
                                        ga = eibaddr.getMainGroup() + "/" + eibaddr.getMiddleGroup() + "/" + eibaddr.getSubGroup8();

                                        // Maps the size string in parameter 1 to a type code: "1
                                        // Bit" gives 2, "1 Byte" gives 3, "2 Byte" and "3 Bit"
                                        // give 4, and any other text gives 5.
                                        int type = 2;

                                        switch (this.Pages[p].IxvaraControls[j].Properties.Commands[i].Parameters[1].Value.ToString())
                                        {
                                            case "1 Bit":
                                                type = 2;
                                                break;

                                            case "1 Byte":
                                                type = 3;
                                                break;

                                            case "2 Byte":
                                            case "3 Bit":
                                                type = 4;
                                                break;

                                            default:
                                                type = 5;
                                                break;
                                        }

                                        EIBGroupAddress addr;
                                        addr = new EIBGroupAddress(type, ga, "");

                                        // When the address already exists, the control is added to
                                        // its linked objects, the stored value is reset to empty,
                                        // and its type is overwritten by this command's type. The
                                        // last command processed for an address decides the type.
                                        // A control with two commands on the same address is
                                        // linked twice.
                                        cached_addr = device.FindGroupAddress(addr.Address);
                                        if (cached_addr != null)
                                        {
                                            cached_addr.Address = addr.Address;
                                            cached_addr.Value = "";
                                            cached_addr.LinkedObjects.Add(this.Pages[p].IxvaraControls[j]);
                                            cached_addr.Type = addr.Type;
                                            continue;
                                        }
                                        else
                                        {
                                            addr.LinkedObjects.Add(this.Pages[p].IxvaraControls[j]);
                                            device.GroupAddresses.Add(addr);
                                        }
                                    }
                                }
                                else if (this.Controllers[this.Pages[p].IxvaraControls[j].Properties.Commands[i].ConnectionIndex].DeviceType == DeviceProtocolType.SiemensN146)
                                {
                                    // Same caching steps as the branch above, for SiemensN146
                                    // connections.
                                    if (this.Pages[p].IxvaraControls[j].Properties.Commands[i].Values[0] == 2) //default-EIB
                                    {
                                        DeviceProtocolSiemensN146 device = (DeviceProtocolSiemensN146)this.Controllers[this.Pages[p].IxvaraControls[j].Properties.Commands[i].ConnectionIndex].Connection.DeviceProtocol;
                                        byte[] sourcebytearray = new byte[2] { 0x00, 0x00 };
                                        EIBGroupAddress cached_addr;

                                        string ga = "" + this.Pages[p].IxvaraControls[j].Properties.Commands[i].Parameters[0].Value;

                                        if (ga.Contains(":"))
                                            ga = ga.Split(':')[0];

                                        EIBAddress eibaddr = new EIBAddress(ga);
                                        eibaddr.isGroup = true;
                                        ga = eibaddr.getMainGroup() + "/" + eibaddr.getMiddleGroup() + "/" + eibaddr.getSubGroup8();

                                        int type = 2;

                                        switch (this.Pages[p].IxvaraControls[j].Properties.Commands[i].Parameters[1].Value.ToString())
                                        {
                                            case "1 Bit":
                                                type = 2;
                                                break;

                                            case "1 Byte":
                                                type = 3;
                                                break;

                                            case "2 Byte":
                                            case "3 Bit":
                                                type = 4;
                                                break;

                                            default:
                                                type = 5;
                                                break;
                                        }


                                        EIBGroupAddress addr;
                                        addr = new EIBGroupAddress(type, ga, "");

                                        cached_addr = device.FindGroupAddress(addr.Address);
                                        if (cached_addr != null)
                                        {
                                            cached_addr.Address = addr.Address;
                                            cached_addr.Value = "";
                                            cached_addr.LinkedObjects.Add(this.Pages[p].IxvaraControls[j]);
                                            cached_addr.Type = addr.Type;
                                            continue;
                                        }
                                        else
                                        {
                                            addr.LinkedObjects.Add(this.Pages[p].IxvaraControls[j]);
                                            device.GroupAddresses.Add(addr);
                                        }
                                    }
                                }
                                else if (this.Controllers[this.Pages[p].IxvaraControls[j].Properties.Commands[i].ConnectionIndex].DeviceType == DeviceProtocolType.SiemensN148)
                                {
                                    // Same caching steps again, for SiemensN148 connections.
                                    if (this.Pages[p].IxvaraControls[j].Properties.Commands[i].Values[0] == 2) //default-EIB
                                    {
                                        DeviceProtocolSiemensN148 device = (DeviceProtocolSiemensN148)this.Controllers[this.Pages[p].IxvaraControls[j].Properties.Commands[i].ConnectionIndex].Connection.DeviceProtocol;
                                        byte[] sourcebytearray = new byte[2] { 0x00, 0x00 };
                                        EIBGroupAddress cached_addr;

                                        string ga = "" + this.Pages[p].IxvaraControls[j].Properties.Commands[i].Parameters[0].Value;
                                        //Append : for feedback GA
                                        if (ga.Contains(":"))
                                            ga = ga.Split(':')[0];

                                        EIBAddress eibaddr = new EIBAddress(ga);
                                        eibaddr.isGroup = true;
                                        ga = eibaddr.getMainGroup() + "/" + eibaddr.getMiddleGroup() + "/" + eibaddr.getSubGroup8();

                                        int type = 2;

                                        switch (this.Pages[p].IxvaraControls[j].Properties.Commands[i].Parameters[1].Value.ToString())
                                        {
                                            case "1 Bit":
                                                type = 2;
                                                break;

                                            case "1 Byte":
                                                type = 3;
                                                break;

                                            case "2 Byte":
                                            case "3 Bit":
                                                type = 4;
                                                break;

                                            default:
                                                type = 5;
                                                break;
                                        }


                                        EIBGroupAddress addr;
                                        addr = new EIBGroupAddress(type, ga, "");

                                        cached_addr = device.FindGroupAddress(addr.Address);
                                        if (cached_addr != null)
                                        {
                                            cached_addr.Address = addr.Address;
                                            cached_addr.Value = "";
                                            cached_addr.LinkedObjects.Add(this.Pages[p].IxvaraControls[j]);
                                            cached_addr.Type = addr.Type;
                                            continue;
                                        }
                                        else
                                        {
                                            addr.LinkedObjects.Add(this.Pages[p].IxvaraControls[j]);
                                            device.GroupAddresses.Add(addr);
                                        }
                                    }
                                }
                                else if (this.Controllers[this.Pages[p].IxvaraControls[j].Properties.Commands[i].ConnectionIndex].DeviceType == DeviceProtocolType.MIX16x4 && !this.objects2UpdateMIX16x4.Contains(this.Pages[p].IxvaraControls[j]))
                                {
                                    // The Contains check keeps a control in the list at most once,
                                    // however many of its commands use a MIX16x4 connection.
                                    this.objects2UpdateMIX16x4.Add(this.Pages[p].IxvaraControls[j]);
                                }
                                
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        #endregion

        #endregion

        #region SetupConnections

        /// <summary>
        /// A one-shot System.Threading.Timer runs StartProjectConnections(object) once, 20 seconds
        /// from now, on a thread-pool thread. The object overload is chosen because TimerCallback
        /// takes one object argument.
        /// </summary>
        public void StartProjectConnectionsDelayed()
        {
            this.connectionsStartAfterResumeTimer = new System.Threading.Timer(this.StartProjectConnections, null, 20000, Timeout.Infinite);
        }

        /// <summary>
        /// Does nothing without a license unless the program is in debug mode. ConnectionsEnabled
        /// then keeps whatever value it had.
        /// </summary>
        private void StartProjectConnections()
        {
            if (Program.License != null || Program.InDebugMode)
            {
                // Only a digital-signage slave gets a DigitalSignageChecker.
                // StopProjectConnections stops it and clears it again.
                if (Program.CurrentProject.Properties.IsDigitalSignageSlave)
                {
                    DSChecker = new DigitalSignageChecker();
                    DSChecker.Start();
                }

                if (this.Controllers != null)
                {
                    for (int i = 0; i < this.Controllers.Count; i++)
                    {
                        // Waits 100 ms before each controller starts, so the start is spread out.
                        // For example, five devices add at least 500 ms.
                        Thread.Sleep(100);
                        this.Controllers[i].Start();
                    }
                }
                // After connecting, the jukebox pages refresh their playlist, show and timeline
                // lists, which may come from the devices just started.
                this.ConnectionsEnabled = true;
                this.UpdateJukeboxControls();
            }
        }

        /// <summary>
        /// Each page is refreshed only if it exists, so a project without jukebox pages skips this.
        /// </summary>
        private void UpdateJukeboxControls()
        {
            if (this.PlaylistEditor != null)
            {
                this.PlaylistEditor.UpdateAvailablePlaylists();
                this.PlaylistEditor.UpdateShows();
            }

            if (this.PlaybackViewer != null)
            {
                this.PlaybackViewer.UpdateSelectList();
            }

            if (this.JukeboxCalendar != null)
            {
                this.JukeboxCalendar.UpdatePlaylistsAndTimelines();
            }
        }

        private void UpdatePlaybackViewerMethod()
        {
            if (this.PlaybackViewer != null)
            {
                this.PlaybackViewer.UpdatePlaybackView();
            }
        }

        /// <summary>
        /// Callback for the delayed-start timer. It runs the whole start sequence on the
        /// thread-pool thread, then disposes and drops the timer so the next delayed start can
        /// create a new one.
        /// </summary>
        public void StartProjectConnections(object o)
        {
            this.StartDynamicComponents();

            Program.WriteLog("Reconnect after resume done");

            try
            {
                // The try guards the case where the timer field is already null. The field is
                // cleared either way.
                this.connectionsStartAfterResumeTimer.Dispose();
            }
            catch (Exception ex) { }
            this.connectionsStartAfterResumeTimer = null;
        }

        /// <summary>
        /// Undoes the start sequence: checker, published node and controls, scheduler, LAN
        /// listeners, then the device controllers. Each step runs even if an earlier one found
        /// nothing to do.
        /// </summary>
        public void StopProjectConnections()
        {
            // The checker is only stopped when the project is still a digital-signage slave. If
            // that setting changed after the start, the running checker is left alone.
            if (Program.CurrentProject.Properties.IsDigitalSignageSlave)
            {
                if (DSChecker != null)
                    DSChecker.Stop();
                DSChecker = null;
            }

            // Also shuts down zalneria (when it was initialized) and notifies every control, so
            // nothing is published once the device connections go away.
            this.DisableAllObjectTimersAndSystemVariables();
            this.SchedulerStop();
            this.CloseAndClearAllLanListeners();
            if (this.Controllers != null)
            {
                for (int i = 0; i < this.Controllers.Count; i++)
                {
                    this.Controllers[i].Stop();
                }
            }
            this.ConnectionsEnabled = false;
        }

        /// <summary>
        /// The (object, EventArgs) signature lets this be attached directly to UI or timer events.
        /// </summary>
        public void RestartProjectConnections(object o, EventArgs e)
        {
            this.RestartProjectConnections();
        }

        /// <summary>
        /// A restart stops everything, but only starts again with a license or in debug mode.
        /// Without one, connections stay stopped.
        /// </summary>
        public void RestartProjectConnections()
        {
            this.StopProjectConnections();
            if (Program.License != null || Program.InDebugMode)
                this.StartDynamicComponents();
        }

        /// <summary>
        /// Closes each listener and then swaps in a new empty list. Code still holding the old list
        /// keeps references to closed listeners.
        /// </summary>
        public void CloseAndClearAllLanListeners()
        {
            if (this.LanListeners != null)
            {
                for (int i = 0; i < this.LanListeners.Count; i++)
                {
                    this.LanListeners[i].Close();
                }
            }
            this.LanListeners = new List<LANListener>();
        }

        #endregion
       
        /// <summary>
        /// Writes each int into p_buf as one byte, keeping only the low 8 bits, so 300 is written
        /// as 44. The return value is the number of elements written, which here equals the number
        /// of bytes.
        /// </summary>
        private int array2pointer8(IntPtr p_buf, int[] array)
        {
            int len = array.Length;

            byte[] managedArray = new byte[len];

            if (array.Length >= len)
            {
                {
                    for (int i = 0; i < array.Length; ++i)
                        managedArray[i] = (byte)array[i];
                }

                Marshal.Copy(managedArray, 0, p_buf, len);
            }

            return len;
        }

        /// <summary>
        /// Writes each int as four bytes, most significant byte first (big-endian). The return
        /// value is the element count, not the byte count: three values fill 12 bytes and return 3.
        /// </summary>
        private int array2pointer32(IntPtr p_buf, int[] array)
        {
            int len = array.Length;

            int lenByte = len * 4;

            byte[] managedArray = new byte[lenByte];

            int j = 0;
            for (int i = 0; i < lenByte; i += 4)
            {
                  // For example, 0x01020304 is written as the bytes 01, 02, 03, 04, in that order.
                  managedArray[i]   = (byte)((array[j] >> 24) & 0xff);
                  managedArray[i + 1] = (byte)((array[j] >> 16) & 0xff);
                  managedArray[i + 2] = (byte)((array[j] >> 8) & 0xff);
                  managedArray[i + 3] = (byte)((array[j] & 0xff));

                ++j;
            }

            Marshal.Copy(managedArray, 0, p_buf, lenByte);

            return len;
        }

        /// <summary>
        /// Converts a received buffer into values. The high bits of datatype give the width of each
        /// value in bytes, and width 0 means text.
        /// </summary>
        private object[] pointer2ObjectArray(uint lenBuf, IntPtr p_buf, ushort datatype)
        {
            // For example, datatype 0x20 gives a width of 2 and datatype 0x05 gives 0, which is
            // text. Widths other than 0, 1, 2 or 4 make the method return null.
            int lvl = datatype >> 4;

            object[] val;

            if (lvl != 0)
            {
                // With a width of 2 and lenBuf 6, the buffer holds three values.
                val = new object[lenBuf / lvl];  // byte array
            }
            else
            {
                val = new object[1];
            }


            byte[] bufarray = new byte[(int)lenBuf];

            Marshal.Copy(p_buf, bufarray, 0, (int)lenBuf);

            int j = 0;
            if (lvl != 0)
            {
                // Multi-byte values are read most significant byte first, so bytes 01 00 give 256.
                for (uint i = 0; i < lenBuf; i += (uint)lvl)
                {
                    if (lvl == 1)
                        val[j] = ((int)bufarray[i]);
                    else if (lvl == 2)
                        val[j] = ((int)((bufarray[i] << 8) | (bufarray[i + 1])));
                    else if (lvl == 4)
                        val[j] = ((int)((bufarray[i] << 24) | (bufarray[i + 1] << 16) | (bufarray[i + 2] << 8) | (bufarray[i + 3])));
                    else
                        return null;
                    j++;
                }
            }
            else
            {
                try
                {
                    j = 0;
                    // Text is read as two-byte characters, high byte first. With an odd byte count
                    // the last byte is ignored.
                    char[] ch = new char[(int)(lenBuf / 2)];
                    for (uint i = 0; i < lenBuf && j < (lenBuf / 2); j++, i += 2)
                    {
                        ch[j] = (char)((int)((bufarray[i] << 8) | (bufarray[i + 1])));
                    }

                    // For an empty buffer, val keeps its single null element. Any exception while
                    // decoding text is swallowed and leaves val as it was at that point.
                    if (ch.Length != 0)
                    {
                        string str = new string(ch);
                        string[] seps = new string[1];
                        seps[0] = "\0";
                        // The text is split at every NUL character, so bytes 00 41 00 00 00 42
                        // become "A", NUL, "B" and give the two strings "A" and "B". A trailing
                        // NUL adds an empty string at the end.
                        string[] split = str.Split(seps, StringSplitOptions.None);

                        val = new object[split.Length];

                        j = 0;
                        foreach (string s in split)
                        {
                            val[j] = s.Replace("\0", "");
                            j++;
                        }
                    }
                    
                }
                catch
                {
                }

            }
            return val;
        }

        //
        // callback functions
        //
        private int addr2idx(int addr)
        {
            // Linear search over the local node's ports for the port whose address equals addr. It
            // returns that port's position, or -1 when no port has the address.
            int i = 0;

            for (i = 0; i < this.localNode.Count; ++i)
            {
                if (this.localNode[i].mAddressRange.port == addr)
                    return i;
            }

            return -1;
        }

        /// <summary>
        /// Read callback. It copies the values from start to stop, inclusive, from the port at addr
        /// into p_buf, one byte each. For example, start 2 and stop 5 write four bytes and return
        /// 4.
        /// </summary>
        public int channelCallbackRead8Bit(IntPtr p_buf, int start, int stop, ushort addr, ushort datatype)
        {
            int idx = addr2idx(addr);
            // An unknown port address, a negative start or stop before start returns 0 and writes
            // nothing.
            if (idx < 0 || start < 0 || stop < start)
                return 0;

            zalneria.c_localNodePort p = localNode[idx];

            int[] ar = new int[stop - start + 1];
            int j = 0;
            for (int i = start; i <= stop; ++i)
            {
                ar[j] = p.getValue(i);
                ++j;
            }

            return array2pointer8(p_buf, ar);
        }

        
        /// <summary>
        /// Same as the 8-bit read, but each value takes four big-endian bytes. The return value is
        /// still the number of values, not bytes.
        /// </summary>
        public int channelCallbackRead32Bit(IntPtr p_buf, int start, int stop, ushort addr, ushort datatype)
        {
            int idx = addr2idx(addr);
            if (idx < 0 || start < 0 || stop < start)
                return 0;

            zalneria.c_localNodePort p = localNode[idx];

            int[] ar = new int[stop - start + 1];
            int j = 0;
            for (int i = start; i <= stop; ++i)
            {
                ar[j] = p.getValue(i);
                ++j;
            }

            return array2pointer32(p_buf, ar);
        }


        /// <summary>
        /// Write callback. It decodes p_buf and stores the values from start to stop on the port at
        /// addr. It returns the range length whatever the decoding produced.
        /// </summary>
        public int channelCallbackWrite(IntPtr p_buf, int start, int stop, ushort addr, ushort datatype)
        {
            object[] val;
            int idx = addr2idx(addr);
            if (idx < 0 || start < 0 || stop < start)
                return 0;

            // The range length is also passed as the buffer's byte count, so start 0 and stop 3
            // with datatype 0x20 decode four bytes into two values.
            int len = stop - start + 1;

            zalneria.c_localNodePort p = localNode[idx];

            val = new object[len];
            val = pointer2ObjectArray((uint)len, p_buf, datatype);

            p.setValuesRange(start, stop, val);

            return len;
        }

        
        /// <summary>
        /// Rebuilds and publishes the zalneria local node. Each page becomes a page port with one
        /// child port per control type it uses, and the system variables share a single port at
        /// 0xfffe. It then initializes and announces zalneria, builds the EIB cache and linkages,
        /// and enables every system variable.
        /// </summary>
        public void EnableAllObjectTimersAndSystemVariables()
        {
            localNode = global::zalneria.c_localNode.getInstance(223, "Ixvara: " + Name, "Ixvara", "This is an Ixvara project", ref this.zalneria);
            // The node instance is shared, so it is cleared first. Ports from an earlier run would
            // otherwise stay published alongside the new ones.
            localNode.clear();

            zalneria.c_localNodePort pagePort = null;
            zalneria.c_localNodePort pageButtons = null;
            zalneria.c_localNodePort pageFaders = null;
            zalneria.c_localNodePort pageIndicators = null;
            zalneria.c_localNodePort pageKeyboards = null;
            zalneria.c_localNodePort pageStatusBars = null;
            zalneria.c_localNodePort pageTextFields = null;
            bool pageSet = false;

            // tmpCnt is the 1-based page position, used to create UniqueIDs. idChanged stays true
            // once any page needed an ID, so every later page is renumbered too.
            int tmpCnt = 0;
            bool idChanged = false;
            for (int i = 0; i < this.Pages.Count; i++)
            {
                IPage p = this.Pages[i];

                tmpCnt++;
                pageSet = false;

                if (p != null)
                {
                    pagePort = new zalneria.c_localNodePort("Page " + p.Properties.Name, "Page", "Page", new zalneria.c_rw(global::zalneria.e_readWrite.read), new zalneria.c_datatype(8, false), false, false, false);
                    pageButtons = new zalneria.c_localNodePort("Buttons", "Button", "Buttons", new zalneria.c_rw(global::zalneria.e_readWrite.read_write), new zalneria.c_datatype(8, false), false, true, false);
                    pageFaders = new zalneria.c_localNodePort("Faders", "Fader", "Fader", new zalneria.c_rw(global::zalneria.e_readWrite.read_write), new zalneria.c_datatype(32, false), false, false, false);
                    pageIndicators = new zalneria.c_localNodePort("Indicator", "Indicators", "Indicator", new zalneria.c_rw(global::zalneria.e_readWrite.read_write), new zalneria.c_datatype(8, false), true, true, true);
                    pageKeyboards = new zalneria.c_localNodePort("Keyboard", "Keyboard", "Keyboard", new zalneria.c_rw(global::zalneria.e_readWrite.read_write), new zalneria.c_datatype(8, false), false, true, true);
                    pageStatusBars = new zalneria.c_localNodePort("Statusbar", "Statusbar", "Statusbar", new zalneria.c_rw(global::zalneria.e_readWrite.read_write), new zalneria.c_datatype(32, false), true, false, true);
                    pageTextFields = new zalneria.c_localNodePort("Textfield", "Textfield", "Textfields", new zalneria.c_rw(global::zalneria.e_readWrite.read_write), new zalneria.c_datatype(0, false), false, true, true);


                    bool butflg = false;
                    bool indflg = false;
                    bool faderFlg = false;
                    bool keybordFlg = false;
                    bool statusFlg = false;
                    bool textFlg = false;

                    // For example, if pages 1 and 2 have their own IDs and page 3 has UniqueID 0,
                    // then page 3 becomes 30, page 4 becomes 40, and so on. Spacing IDs by 10
                    // leaves room for the offsets +1 to +6 used below.
                    if (p.Properties.UniqueID == 0 | idChanged)
                    {
                        idChanged = true;
                        p.Properties.UniqueID = (ushort)(tmpCnt * 10);
                    }

                    zalneria.c_localNodePort act = null;


                    // Every control is told the connection is starting, whatever its type. An
                    // exception from one control does not stop the others from being published.
                    foreach(IxvaraControl obj in p.IxvaraControls )
                    {
                        try
                        {
                            obj.OnConnectionStart();
                        }
                        catch { }

                        // Only faders, buttons, indicators, keyboards, status bars and text fields
                        // are published. Other control types are skipped.
                        switch (obj.Properties.ObjectType)
                        {
                            case  ObjectType.Fader: 
                                faderFlg = true;
                                act = pageFaders;
                                break;
                            case ObjectType.Button:
                                butflg = true;
                                act = pageButtons;
                                break;
                            case ObjectType.Indicator:
                                indflg = true;
                                act = pageIndicators;
                                break;
                            case ObjectType.Keyboard:
                                keybordFlg = true;
                                act = pageKeyboards;
                                break;
                            case ObjectType.StatusBar:
                                statusFlg = true;
                                act = pageStatusBars;
                                break;
                            case ObjectType.TextField:
                                textFlg = true;
                                act = pageTextFields;
                                break;
                            default:
                                act = null;
                                break;
                        }

                        if (null != act)
                        {
                            // The page port is added only once, before the first published
                            // control, and a page with no published controls gets no page port.
                            // All the type ports point at its address as parent.
                            if (false == pageSet)
                            {
                                localNode.addPort(pagePort, p.Properties.UniqueID);
                                pageSet = true;
                            }

                            act.parent = pagePort.address;

                            // The control's Id becomes the value's index within its type port. The
                            // control keeps a reference to its channel so it can report its own
                            // changes.
                            zalneria.c_localNodeValueIxvaraControl cv = new zalneria.c_localNodeValueIxvaraControl(obj.Properties.Name, "", obj, (int)obj.Properties.Id);

                            act.addValue(cv);
                            obj.setZalneriaChannel(ref cv);
                        }
                    }
                    // Each type port is added only if the page has at least one control of that
                    // type, at the page ID plus a fixed offset. For page ID 30 these are buttons
                    // 31, indicators 32, text fields 33, faders 34, status bars 35 and keyboards
                    // 36.
                    if (true == butflg)
                    {
                        localNode.addPort(pageButtons, (ushort)(p.Properties.UniqueID + 1));
                    }
                    if (true == indflg)
                    {
                        localNode.addPort(pageIndicators, (ushort)(p.Properties.UniqueID + 2));
                    }
                    if (true == textFlg)
                    {
                        localNode.addPort(pageTextFields, (ushort)(p.Properties.UniqueID + 3));
                    }
                    if (true == faderFlg)
                    {
                        localNode.addPort(pageFaders, (ushort)(p.Properties.UniqueID + 4));
                    }
                    if (true == statusFlg)
                    {
                        localNode.addPort(pageStatusBars, (ushort)(p.Properties.UniqueID + 5));
                    }
                    if (true == keybordFlg)
                    {
                        localNode.addPort(pageKeyboards, (ushort)(p.Properties.UniqueID + 6));
                    }
                }
            }

            // System variables are enabled here, not in the constructor, so their timers and value
            // sources only start with the connections. A variable that fails to enable is still
            // published.
            if (this.Properties.SystemVariables.Count > 0)
            {
                zalneria.c_localNodePort portsysvar = new zalneria.c_localNodePort("System Variables", "System Variables", "System Variables", new zalneria.c_rw(global::zalneria.e_readWrite.read_write), new zalneria.c_datatype(0, false), true, true, false);

                foreach (SystemVariable variable in this.Properties.SystemVariables)
                {
                    try
                    {
                        variable.Enable();
                    }
                    catch { }

                    zalneria.c_localNodeValue nv = new zalneria.c_localNodeValueIxvaraVariable(variable.Name, "", variable, variable.UniqueID);
                    variable.setZalneriaChannel(ref nv);

                    portsysvar.addValue(nv);
                }

                localNode.addPort(portsysvar, 0xfffe);
            }

            // initNode runs only after every port is added, so it sees the complete set of pages
            // and variables.
            localNode.initNode();

            if (!System.IO.Directory.Exists(Program.CommonAppDataPath + @"\zalneria"))
                System.IO.Directory.CreateDirectory(Program.CommonAppDataPath + @"\zalneria");

            // Each project gets its own configuration folder, named after the project, under
            // CommonAppDataPath\zalneria. Both levels are created if missing before zalneriaInit
            // reads from it.
            string zalneria_config_path = Program.CommonAppDataPath + @"\zalneria\" + Name + @"\";

            if (!System.IO.Directory.Exists(zalneria_config_path))
                System.IO.Directory.CreateDirectory(zalneria_config_path);

            this.zalneria.zalneriaInit(zalneria_config_path);
            zalneriaInitialized = true;

            this.zalneria.announceNewNode();

            // Waits half a second after announcing the node, before building the caches.
            Thread.Sleep(500);

            CreateAllEIBCache(null);
            AssignIncomingEvents();

        }

        /// <summary>
        /// Links faders and buttons to the linkage tables by the numbers in their link commands.
        /// The tables are rebuilt first, so running this again does not link a control twice.
        /// </summary>
        protected void AssignIncomingEvents()
        {
            this.InitLinkages();
            for (int p = 0; p < this.Pages.Count; p++)
            {
                WFPage page = null;
                // Only WFPage pages are scanned. Other IPage implementations have no linkages.
                if (this.Pages[p] is WFPage)
                {
                    page = (WFPage)this.Pages[p];
                }

                if (page != null)
                {
                    foreach (WFControl cntrl in page.IxvaraControls)
                    {
                        try
                        {
                            if (cntrl.Properties.ObjectType == ObjectType.Fader)
                            {
                                foreach (IxvaraCommand command in cntrl.Properties.Commands)
                                {
                                    // AudioChannelLink and FaderLink put the fader into a slot
                                    // chosen by parameter 0, creating the slot on first use. For
                                    // example, FaderLink "5" adds it to FaderValues[5], and
                                    // several faders can share a slot.
                                    if (command.Name.Equals("AudioChannelLink"))
                                    {
                                        // A number outside 0 to 11 for audio channels, or outside
                                        // 0 to 255 for faders and switches, or text that is not a
                                        // number, throws. The catch below then skips the rest of
                                        // that control's commands.
                                        int audioChannel = int.Parse(command.Parameters[0].Value.ToString());

                                        if (AudioChannelValues[audioChannel] == null)
                                        {
                                            AudioChannelValues[audioChannel] = new AudioChannelLinkage(audioChannel);
                                        }

                                        AudioChannelValues[audioChannel].AssociatedFaders.Add((WFFader)cntrl);
                                    }
                                    else if (command.Name.Equals("FaderLink"))
                                    {
                                        int fader = int.Parse(command.Parameters[0].Value.ToString());

                                        if (FaderValues[fader] == null)
                                        {
                                            FaderValues[fader] = new FaderLinkage(fader);
                                        }

                                        FaderValues[fader].AssociatedFaders.Add((WFFader)cntrl);
                                    }
                                }
                            }
                            if (cntrl.Properties.ObjectType == ObjectType.Button)
                            {
                                foreach (IxvaraCommand command in cntrl.Properties.Commands)
                                {
                                    // A SwitchLink command puts the button into the slot chosen by
                                    // parameter 0, in the same way as fader links.
                                    if (command.Name.Equals("SwitchLink"))
                                    {
                                        int switch_link = int.Parse(command.Parameters[0].Value.ToString());

                                        if (SwitchValues[switch_link] == null)
                                        {
                                            SwitchValues[switch_link] = new SwitchLinkage(switch_link);
                                        }

                                        SwitchValues[switch_link].AssociatedButtons.Add((WFButton)cntrl);
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// The lists are created with 256 null entries, not just a capacity of 256, so indexing a
        /// slot works before anything is added.
        /// </summary>
        private void InitLinkages()
        {
            this.AudioChannelValues = new AudioChannelLinkage[12];
            this.FaderValues = new List<FaderLinkage>(new FaderLinkage[256]);
            this.SwitchValues = new List<SwitchLinkage>(new SwitchLinkage[256]);
            this.WingsData = new WingsData();
        }



        /// <summary>
        /// Undoes EnableAllObjectTimersAndSystemVariables: zalneria is shut down, then every
        /// control, system variable and timer is stopped. An exception from one object is swallowed
        /// so the rest are still stopped.
        /// </summary>
        public void DisableAllObjectTimersAndSystemVariables()
        {
            if (zalneriaInitialized)
                zalneria.exit();

            // A null entry, as left by DisposeAllObjects, is skipped.
            foreach (IPage page in this.Pages)
            {
                if (page != null)
                {
                    foreach (IxvaraControl control in page.IxvaraControls)
                    {
                        try
                        {
                            control.OnConnectionStop();
                        }
                        catch { }
                    }
                }
            }

            foreach (SystemVariable variable in this.Properties.SystemVariables)
            {
                try
                {
                    variable.Disable();
                }
                catch { }
            }

            foreach (IxvaraTimer timer in this.Properties.Timers)
            {
                try
                {
                    timer.Disable(true);
                }
                catch { }
            }
        }



        /// <summary>
        /// Only acts when the device from ParentWP has ApplicationStatus 1 and the project is set
        /// to stop on the last show. The byte at index 2 carries the project's configured stop
        /// trigger.
        /// </summary>
        public void ExecuteWingsStopTriggerIfSet()
        {
            if (this.ParentWP != null && this.ParentWP.ApplicationStatus == 1 && this.Properties.CalendarStartEndAction == CalendarStartEndAction.StopOnLastShow)
            {
                byte[] b = { 0x2e, 0x00, 0x00, 0x00, 0x00 };
                b[2] = Program.CurrentProject.Properties.CalendarTriggerStop;
                Program.CurrentProject.ParentWP.Connection.Send(b, true);

                // Blocks the calling thread, normally the scheduler, for the configured number of
                // milliseconds so the device can react before new start events run.
                if (Program.CurrentProject.Properties.CalendarTriggerStopDuration > 0)
                { Thread.Sleep(Program.CurrentProject.Properties.CalendarTriggerStopDuration); }
            }
        }


        #region Events

        /// <summary>
        /// The hardware button number is cast straight to a CommandTrigger value, so button 3 runs
        /// the hardware commands stored under (CommandTrigger)3.
        /// </summary>
        internal void HardwareButtonPressed(int button)
        {
            EventLogger.Log("HARDWAREBUTTON;" + button);
            
            this.ExecuteEvents(this.Properties.HardwareCommands, (CommandTrigger)button);
        }

        /// <summary>
        /// Wraps a single trigger in a list.
        /// </summary>
        public void ExecuteEvents(List<IxvaraCommand> commands, CommandTrigger trigger)
        {
            this.ExecuteEvents(commands, new List<CommandTrigger>() { trigger });
        }

        /// <summary>
        /// Each call creates a new executor, so calls in quick succession may run at the same time.
        /// Failures go to the rate-limited error dialog.
        /// </summary>
        public void ExecuteEvents(List<IxvaraCommand> commands, List<CommandTrigger> triggers)
        {
            try
            {
                CommandExecutor executor = new CommandExecutor(commands, triggers);
                executor.Start(true);
            }
            catch (Exception ex)
            {
                this.EventErrorOccurred("Ixvara", ex.Message);
            }
        }

        /// <summary>
        /// Wird aufgerufen, wenn ein nicht gefangener Fehler bei der Ausfuehrung eines Events eintritt
        /// </summary>
        /// <param name="message">Die Fehlerbeschreibung, die angezeigt werden soll</param>
        public void EventErrorOccurred(string eventName, string message)
        {
            try
            {
                // 1E+08 ticks of 100 ns each make ten seconds, so at most one error dialog is
                // shown per ten seconds and errors in between are dropped. The stamp is taken
                // after the modal dialog closes, so the ten seconds count from dismissal.
                if (this.EventErrorOccuredInThisRun + 1E+08 <= DateTime.Now.Ticks)
                {
                    using (CustomMessageBox box = new CustomMessageBox(message, eventName, Program.CurrentProject.Properties.Resolution))
                    {
                        box.ShowDialog(Program.CurrentScreen);
                        this.EventErrorOccuredInThisRun = DateTime.Now.Ticks;
                    }
                }
            }
            catch (Exception) { }
        }

        #endregion

        #region Scheduler

        /// <summary>
        /// Stops any running scheduler first, so at most one scheduler thread runs per project. The
        /// thread runs at lowest priority, and any failure to start it is swallowed.
        /// </summary>
        public void SchedulerStart()
        {
            this.SchedulerStop();

            try
            {
                this.scheduler = new Thread(new ThreadStart(SchedulerCheck));
                this.scheduler.Priority = ThreadPriority.Lowest;
                this.scheduler.Start();
                GC.Collect();
            }
            catch { }
        }

        /// <summary>
        /// Returns the position of the first page with the given remote index. When none matches it
        /// returns 0, so an unknown remote index leads to the first page.
        /// </summary>
        private int GetPageIndexByRemoteIndex(int remoteIndex)
        {
            int i = 0;
            foreach (IPage page in Program.CurrentProject.Pages)
            {
                if (page.Properties.RemoteIndex == remoteIndex)
                {
                    return i;
                }
                i++;
            }
            return 0;
        }

        /// <summary>
        /// Aborts the scheduler thread and clears the field. StopProjectConnections and Dispose
        /// both call this, and the second call does nothing.
        /// </summary>
        private void SchedulerStop()
        {
            try
            {
                if (this.scheduler != null)
                {
                    this.scheduler.Abort();
                    this.scheduler = null;
                }
            }
            catch { }
        }

        private void Check()
        {
            Thread.Sleep(1000);
        }

        /// <summary>
        /// Scheduler thread body. It first waits ten seconds, then loops forever with a ten-second
        /// pause and only ends when aborted.
        /// </summary>
        private void SchedulerCheck()
        {
            Thread.Sleep(10 * 1000);

            while (true)
            {
                SchedulerCheckCommands();

                // Scheduled commands always run. Appointments are only checked when a calendar
                // page exists and the scheduler is not paused.
                if (this.HasCalendar && this.SchedulerPaused == false)
                {
                    SchedulerCheckAppointments();
                    SchedulerCheckAppointmentsSeries();
                }

                Thread.Sleep(10 * 1000);
            }
        }

        /// <summary>
        /// Fires each scheduled command once in the minute whose hour and minute match, on a listed
        /// weekday. Because the loop runs about six times a minute, the Executed flag blocks
        /// repeats and is cleared outside the matching minute.
        /// </summary>
        private void SchedulerCheckCommands()
        {
            for (int i = 0; i < this.Properties.ScheduledCommands.Count; i++)
            {
                int minute = DateTime.Now.Minute;
                int hour = DateTime.Now.Hour;
                // GetHashCode on DayOfWeek gives its number, 0 for Sunday to 6 for Saturday. It is
                // searched as a character in Weekdays, so Monday, 1, matches "12345".
                int day = DateTime.Now.DayOfWeek.GetHashCode();

                if (this.Properties.ScheduledCommands[i].Hours == hour && this.Properties.ScheduledCommands[i].Minutes == minute && this.Properties.ScheduledCommands[i].Weekdays.IndexOf("" + day) > -1)
                {
                    if (this.Properties.ScheduledCommands[i].Executed == false)
                    {
                        EventLogger.Log("SCHEDULEDCOMMAND;" + this.Properties.ScheduledCommands[i].Name);
                        CommandExecutor executor = new CommandExecutor(this.Properties.ScheduledCommands[i].Commands, new List<CommandTrigger>() { CommandTrigger.TimerTicked });
                        executor.Start(true);
                    
                        this.Properties.ScheduledCommands[i].Executed = true;
                    }
                }
                else
                {
                    this.Properties.ScheduledCommands[i].Executed = false;
                }
            }
        }

        /// <summary>
        /// One-off appointments. End events are handled before start events, so when one
        /// appointment ends as the next begins, CurrentStartAppointment ends up set to the new one.
        /// </summary>
        private void SchedulerCheckAppointments()
        {
            try
            {
                if (this.HasCalendar && this.CalendarExecutionEnabled)
                {
                    foreach (Appointment appointment in this.JukeboxAppointments)
                    {
                        double minutesTilEnd = (appointment.EndDate - DateTime.Now).TotalMinutes;

                        // End events fire when the end time passed less than a minute ago. A
                        // ten-second poll sees that window about six times, and EndEventsExecuted
                        // makes it fire once, then is cleared outside the window.
                        if (minutesTilEnd < 0 && minutesTilEnd > -1)
                        {
                            if (appointment.EndEventsExecuted == false)
                            {
                                this.CurrentStartAppointment = null;
                                appointment.ExecuteEndEvents();
                                appointment.EndEventsExecuted = true;
                            }
                        }
                        else
                        {
                            appointment.EndEventsExecuted = false;
                        }
                    }

                    foreach (Appointment appointment in this.JukeboxAppointments)
                    {
                        double minutesTilStart = (appointment.StartDate - DateTime.Now).TotalMinutes;
                        double minutesTilEnd = (appointment.EndDate - DateTime.Now).TotalMinutes;

                        // Start events fire once while the current time is between start and end.
                        // For example, an appointment from 10:00 to 11:00 first fires on the first
                        // poll after 10:00, and the flag is cleared again after 11:00.
                        if (minutesTilStart < 0 && minutesTilEnd > 0)
                        {
                            if (appointment.StartEventsExecuted == false)
                            {
                                // While the device from ParentWP reports ApplicationStatus 1, the
                                // stop trigger is sent before a new appointment's start events.
                                if (this.ParentWP != null && this.ParentWP.ApplicationStatus == 1)
                                    this.ExecuteWingsStopTriggerIfSet();

                                this.CurrentStartAppointment = appointment;
                                appointment.ExecuteStartEvents();
                                appointment.StartEventsExecuted = true;
                            }
                        }
                        else
                        {
                            appointment.StartEventsExecuted = false;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Program.WriteLog("SchedulerCheckAppointments " + exp.Message + "\r\n" + exp.StackTrace);
            }
        }

        /// <summary>
        /// Daily repeating appointments. They use only the time of day of StartDate and EndDate, on
        /// the weekdays in Weekdays, from StartDate onward, skipping excluded dates and, when
        /// ExpirationDateUsed is set, dates from ExpirationDate on.
        /// </summary>
        private void SchedulerCheckAppointmentsSeries()
        {
            try
            {
                if (this.HasCalendar && this.CalendarExecutionEnabled)
                {
                    int minute = DateTime.Now.Minute;
                    int hour = DateTime.Now.Hour;
                    // The weekday is read once before the loops, while hour and minute are re-read
                    // for each appointment.
                    DayOfWeek day = DateTime.Now.DayOfWeek;
                    int dayOfWeek = day.GetHashCode();
                    int timeOfDay = hour * 60 + minute;

                    foreach (Appointment appointment in this.JukeboxAppointmentSeries)
                    {
                        minute = DateTime.Now.Minute;
                        hour = DateTime.Now.Hour;
                        timeOfDay = hour * 60 + minute;
                        
                        if (DateTime.Now.CompareTo(appointment.StartDate) >= 0)
                        {
                            // End events are only considered for a series whose start events have
                            // fired. The check compares the EndDate hour and minute separately
                            // against the current hour and minute.
                            if (appointment.StartEventsExecuted == true &&
                                appointment.EndDate.Hour <= hour && appointment.EndDate.Minute <= minute && appointment.Weekdays.IndexOf("" + dayOfWeek) > -1 && !appointment.IsExcluded(DateTime.Now))
                            {
                                if (appointment.ExpirationDateUsed)
                                {
                                    // Today at midnight is compared with ExpirationDate, so a
                                    // series stops on its expiration day itself, not after it.
                                    DateTime tmpexpire = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                                    if (tmpexpire.CompareTo(appointment.ExpirationDate) >= 0)
                                        continue;
                                }

                                // After the end events, StartEventsExecuted is cleared so the
                                // series can start again on its next matching day.
                                if (appointment.EndEventsExecuted == false)
                                {
                                    this.CurrentStartAppointment = null;
                                    appointment.ExecuteEndEvents();
                                    appointment.EndEventsExecuted = true;

                                    if (appointment == this.CurrentStartAppointment) continue; //time overlap
                                    appointment.StartEventsExecuted = false;
                                }
                            }
                            else
                            {
                                appointment.EndEventsExecuted = false;
                            }
                        }
                    }

                    foreach (Appointment appointment in this.JukeboxAppointmentSeries)
                    {
                        minute = DateTime.Now.Minute;
                        hour = DateTime.Now.Hour;
                        timeOfDay = hour * 60 + minute;

                        if (DateTime.Now.CompareTo(appointment.StartDate) >= 0)
                        {
                            if (appointment.Weekdays.IndexOf("" + dayOfWeek) > -1 && !appointment.IsExcluded(DateTime.Now))
                            {
                                // Start and end are minutes since midnight. For 08:15 to 09:00
                                // they are 495 and 540, so at 08:30 (510) the series is active and
                                // its start events fire once.
                                int start = appointment.StartDate.Hour * 60 + appointment.StartDate.Minute;
                                int end = appointment.EndDate.Hour * 60 + appointment.EndDate.Minute;

                                if (start <= timeOfDay && end > timeOfDay)
                                {
                                    if (appointment.ExpirationDateUsed)
                                    {
                                        DateTime tmpexpire = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                                        if (tmpexpire.CompareTo(appointment.ExpirationDate) >= 0)
                                            continue;
                                    }

                                    if (appointment.StartEventsExecuted == false)
                                    {
                                        if (this.ParentWP != null && this.ParentWP.ApplicationStatus == 1)
                                            this.ExecuteWingsStopTriggerIfSet();

                                        this.CurrentStartAppointment = appointment;
                                        appointment.ExecuteStartEvents();
                                        appointment.StartEventsExecuted = true;
                                    }
                                }
                                else
                                {
                                    // Outside the active window the start flag is cleared, so the
                                    // next matching day fires again.
                                    appointment.StartEventsExecuted = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exp) 
            {
                Program.WriteLog("SchedulerCheckAppointmentsSeries " + exp.Message + "\r\n" + exp.StackTrace);
            }
        }

        
        #endregion

        

        /// <summary>
        /// Applies a MIX16x4 feedback message to every control collected by CreateAllEIBCache. The
        /// message length picks the layout: 7 bytes update both buttons and faders, 6 bytes update
        /// only faders.
        /// </summary>
        private void ProcessMIX16x4ParameterMethod(byte[] val)
        {
            if (this.objects2UpdateMIX16x4 != null)
            {
                for (int i = 0; i < this.objects2UpdateMIX16x4.Count; i++)
                {
                    if(this.objects2UpdateMIX16x4[i] is IButton)
                    {
                        if (val.Length == 7)
                        {
                            for (int j = 0; j < this.objects2UpdateMIX16x4[i].Properties.Commands.Count; j++)
                            {
                                // Only button commands whose Values[2] is 0 react. The button
                                // shows as pressed when parameter 1 equals val[4], val[5] plus 4,
                                // or val[6] plus 12. For example, val[5] = 2 matches a parameter
                                // of 6.
                                if (this.objects2UpdateMIX16x4[i].Properties.Commands[j].Values[2] == 0)
                                {
                                    byte ZOA = val[4];
                                    byte ZOE = val[5];
                                    byte ZFOE = val[6];
                                    
                                    // Buttons are only ever set to Pressed here, never released,
                                    // and they are not invalidated.
                                    if((int)this.objects2UpdateMIX16x4[i].Properties.Commands[j].Parameters[1].Value == ZOA)
                                    {
                                        this.objects2UpdateMIX16x4[i].Properties.MouseStatus = SharedLibrary.Code.Properties.ObjectStatus.Pressed;
                                    }
                                    else if ((int)this.objects2UpdateMIX16x4[i].Properties.Commands[j].Parameters[1].Value == (ZOE + 4))
                                    {
                                        this.objects2UpdateMIX16x4[i].Properties.MouseStatus = SharedLibrary.Code.Properties.ObjectStatus.Pressed;
                                    }
                                    else if ((int)this.objects2UpdateMIX16x4[i].Properties.Commands[j].Parameters[1].Value == (ZFOE + 12))
                                    {
                                        this.objects2UpdateMIX16x4[i].Properties.MouseStatus = SharedLibrary.Code.Properties.ObjectStatus.Pressed;
                                    }
                                }
                            }

                        }
                    }
                    else if (this.objects2UpdateMIX16x4[i] is IFader)
                    {
                        {
                            for (int j = 0; j < this.objects2UpdateMIX16x4[i].Properties.Commands.Count; j++)
                            {
                                // A 6-byte message is passed on by position: the zone, channel,
                                // gain, fader, bass and treble arguments take bytes 0 to 5, and
                                // the last three arguments are 0.
                                if (val.Length == 6)
                                {
                                    byte ZOA = val[0];
                                    byte ZOE = val[1];
                                    byte ZFOE = val[2];
                                    byte VOL = val[3];
                                    byte BAS = val[4];
                                    byte TRE = val[5];
                                    UpdateMix16x4Event((IxvaraControl)this.objects2UpdateMIX16x4[i], this.objects2UpdateMIX16x4[i].Properties.Commands[j], ZOA, ZOE, ZFOE, VOL, BAS, TRE, 0, 0, 0);
                                }
                                else if (val.Length == 7)
                                {
                                    // A 7-byte message is passed with the channel argument fixed
                                    // at 16 and gain at 0. Byte 0 becomes the zone, bytes 1, 2 and
                                    // 3 become the fader, bass and treble values, and bytes 4 to 6
                                    // fill the last three arguments.
                                    byte CHA = val[0];
                                    byte ZOA = val[1];
                                    byte ZOE = val[2];
                                    byte VOL = val[3];
                                    byte BAS = val[4];
                                    byte TRE = val[5];
                                    byte LIN = val[6];

                                    UpdateMix16x4Event(this.objects2UpdateMIX16x4[i], this.objects2UpdateMIX16x4[i].Properties.Commands[j], CHA, 16, 0, ZOA, ZOE, VOL, BAS, TRE, LIN);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the fader from whichever value the command selects and repaints it. The command's
        /// Values hold the zone at index 0, the channel at index 1 and the command kind at index 2.
        /// </summary>
        private void UpdateMix16x4Event(IxvaraControl fader, IxvaraCommand evt, byte ZON, byte CHA, byte GAIN, byte FADER, byte BASS, byte TREBLE, byte LINCS, byte BALCS, byte EXPCS)
        {
            if (evt.Values != null && evt.Values.Count > 1)
            {
                // Channel 16 always comes from a 7-byte message, or from a 6-byte message whose
                // byte 1 is 16. Here the fader only has to match the zone, and kinds 2, 4 and 6
                // select fader, bass and treble.
                if (evt.Values[0] == ZON && CHA == 16)
                {
                    switch (evt.Values[2])//command
                    {
                        case 3:
                        case 5:
                            break;

                        case 2:
                            // 248 shows the fader at its configured minimum, not at 248.
                            if (FADER == 248)
                                fader.Properties.Value = fader.Properties.MinValue;
                            else
                                fader.Properties.Value = FADER;
                            fader.Invalidate();
                            break;
                        case 4:
                            fader.Properties.Value = BASS;
                            fader.Invalidate();
                            break;
                        case 6:
                            fader.Properties.Value = TREBLE;
                            fader.Invalidate();
                            break;
                    }
                }
                else if (evt.Values[0] == ZON && evt.Values[1] == CHA)
                {
                    // For other channels both the zone and channel must match. Kinds 1, 3, 5 and 7
                    // then select gain, bass, treble and fader, while 2, 4 and 6 do nothing.
                    switch (evt.Values[2])
                    {
                        case 2:
                        case 4:
                        case 6:
                            break;
                        case 1:
                            fader.Properties.Value = GAIN;
                            fader.Invalidate();
                            break;
                        case 3:
                            fader.Properties.Value = BASS;
                            fader.Invalidate();
                            break;
                        case 5:
                            fader.Properties.Value = TREBLE;
                            fader.Invalidate();
                            break;
						case 7:
                            fader.Properties.Value = FADER;
                            fader.Invalidate();
							break;
                    }
                }
            }
        }

        /// <summary>
        /// A remote index is resolved through FindMacroFunction. Otherwise index is a position in
        /// MacroFunctions and is bounds-checked. An unknown macro does nothing.
        /// </summary>
        private void MacroFunctionMethod(int index, bool isRemoteIndex)
        {
            MacroFunction macroFunction = null;
            
            if (isRemoteIndex)
            {
                macroFunction = this.Properties.FindMacroFunction(index);
            }
            else
            {
                if (index >= 0 && index < this.Properties.MacroFunctions.Count)
                {
                    macroFunction = this.Properties.MacroFunctions[index];
                }
            }
            
            if (macroFunction != null)
            {
                CommandExecutor executor = new CommandExecutor(macroFunction.Commands, new List<CommandTrigger>() { CommandTrigger.Executed });
                executor.Start(false);
            }
        }


        /// <summary>
        /// Jumps only to an active page that exists and is not already shown. A password-protected
        /// page shows its password prompt instead unless ForceAllowAccess is set.
        /// </summary>
        public virtual void PageJumpMethod(int index, bool ForceAllowAccess, bool is_remote_index, string pageTransition)
        {
            if (Program.CurrentScreen != null)
            {
                if (is_remote_index)
                {
                    // An unknown remote index resolves to 0, so it jumps to the first page unless
                    // that page is already showing.
                    index = GetPageIndexByRemoteIndex(index);
                }

                if (index > -1 && index < Program.CurrentProject.Pages.Count && index != Program.CurrentProject.Pages.IndexOf(Program.CurrentProject.CurrentPage))
                {
                    if (Program.CurrentProject.Pages[index].Properties.IsActive)
                    {
                        if (ForceAllowAccess || Program.CurrentProject.Pages[index].Properties.Password == "")
                        {
                            Program.LastPageTransition = pageTransition;

                            // The previous ActivePageIndex is saved before currentPage changes, so
                            // LastPageIndex always points at the page being left.
                            this.LastPageIndex = Program.CurrentProject.Properties.ActivePageIndex;
                            this.currentPage = this.pages[index];

                            // The whole page area is repainted before the page is brought to the
                            // front, so the page does not show stale content.
                            this.currentPage.Refresh(new System.Drawing.Rectangle(0, 0, this.currentPage.Size.Width, this.currentPage.Size.Height));
                            this.currentPage.BringToFront();
                            this.currentPage.Show();

                            Program.CurrentProject.Properties.ActivePageIndex = index;
                        }
                        else
                        {
                            Program.CurrentProject.Pages[index].ShowPasswordInput(index, is_remote_index, Program.CurrentProject.Pages[index].Properties.Password, pageTransition);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Remote index 0 or below is ignored, matching FindObjectInProject's rule that remote
        /// index 0 never matches a control.
        /// </summary>
        private void ButtonClickMethod(int remote_index)
        {
            if (remote_index > 0)
            {
                IxvaraControl control = this.FindObjectInProject(remote_index, true);
                if (control != null)
                {
                    // Both click paths run the control's commands for the ButtonClickObjectIndex
                    // trigger. They differ only in how the control is found.
                    control.ExecuteEvents(CommandTrigger.ButtonClickObjectIndex);
                }
                control = null;
            }
        }

        /// <summary>
        /// Finds the control by its Id, searching the current page first.
        /// </summary>
        private void ButtonClickObjectIndexMethod(int index)
        {
            IxvaraControl control = this.FindObjectInProject(index, false);
            if (control != null)
            {
                control.ExecuteEvents(CommandTrigger.ButtonClickObjectIndex);
            }
            control = null;            
        }

        /// <summary>
        /// The finalizer only marks the object disposed. Connections and threads are released only
        /// through an explicit Dispose.
        /// </summary>
        ~ViewerProject()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Set once Dispose(bool) has run. Later calls skip the cleanup but still run GC.Collect.
        /// </summary>
        protected bool disposed;  // To detect redundant calls
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    try
                    {
                        // Stops connections before disposing the pages, so no device callback
                        // reaches a disposed control. The try swallows any failure, which leaves
                        // the later fields in this block uncleared.
                        this.StopProjectConnections();
                        this.DisposeAllObjects();
                        this.controllers = null;
                        this.AudioChannelValues = null;
                        this.FaderValues = null;
                        this.SwitchValues = null;
                        this.WingsData = null;
                        this.objects2UpdateEIB = null;
                        this.objects2UpdateMIX16x4 = null;
                        this.pointerCache = null;

                        // Aborts the check thread if one was started, then clears it.
                        if (this.checkThread != null)
                        {
                            this.checkThread.Abort();
                        }

                        this.SchedulerStop();

                        this.checkThread = null;
                    }
                    catch { }
                }

                disposed = true;
            }

            GC.Collect();
        }

        /// <summary>
        /// Disposes each page and leaves a null entry in its place, so Pages keeps its count but
        /// holds only nulls afterwards.
        /// </summary>
        internal void DisposeAllObjects()
        {
            if (this.Pages != null)
            {
                for (int i = 0; i < this.Pages.Count; i++)
                {
                    if (this.Pages[i] != null)
                    {
                        this.Pages[i].Dispose();
                    }

                    this.Pages[i] = null;
                }
            }
        }

        /// <summary>
        /// Registers every system variable with every control that has conditions to check. A
        /// control therefore gets one call per variable, and calling this twice registers each pair
        /// twice.
        /// </summary>
        public void SetVisibilityVariableListeners()
        {
            foreach (SystemVariable variable in this.props.SystemVariables)
            {
                foreach (IPage page in this.Pages)
                {
                    foreach (IxvaraControl obj in page.IxvaraControls)
                    {
                        if (obj.Properties.HasConditionsToCheck)
                        {
                            obj.SetVisibilityVariableListener(variable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Derived classes show the project's UI at the given screen location.
        /// </summary>
        public abstract void Run(System.Drawing.Point location);

        public abstract priberel.Forms.IxvaraScreenBase Screen { get; }



        #region class prototypes for delegates

        // Declare the delegate and specify the signature of the methods
        // that the delegate can use to call methods. 
        public delegate void ButtonClick(int remote_index);
        public delegate void ButtonClickObjectIndex(int index);
        public delegate void MacroFunctionExecute(int index, bool isRemoteIndex);
        public delegate void PageJump(int index, bool ForceAllowAccess, bool is_remote_index);
        /// <summary>
        /// Signature of ProcessMIX16x4ParameterMethod, which chooses the message layout by the
        /// array length.
        /// </summary>
        public delegate void ProcessMIX16x4Parameter(byte[] val);
        public delegate void UpdateJukebox();
        public delegate void UpdatePlaybackViewer();

        #endregion
    }
}

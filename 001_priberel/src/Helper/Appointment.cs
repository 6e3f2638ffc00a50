using System;
using System.Collections.Generic;
using System.Drawing;
using priberel.AppCode;
using priberel.Jukebox;
using SharedLibrary.Code;

namespace priberel.Helper
{
    /// <summary>
    /// A calendar entry: a single appointment from StartDate to EndDate, or (Series) a daily slot
    /// from the time of StartDate to the time of EndDate on the chosen weekdays, from the date of
    /// StartDate on, up to ExpirationDate when ExpirationDateUsed, skipping the dates listed in
    /// ExcludedDays. In the jukebox the title names the playlist or timeline to play; start and
    /// end may also carry commands.
    /// </summary>
    [Serializable]
    public class Appointment
    {
        protected string title;
        private DateTime startDate;
        private DateTime endDate;
        private Color color = Color.White;
        private Color borderColor = Color.Blue;
        private Color textColor = Color.Black;
        private string excludedDays = "";
        private DateTime expirationDate = DateTime.Today;
        private List<IxvaraCommand> startEvents = new List<IxvaraCommand>();
        private List<IxvaraCommand> endEvents = new List<IxvaraCommand>();
        [NonSerialized]
        private WingsPlatinumPlaylist playlist;
        [NonSerialized]
        private WingsPlatinumTimeline timeline;

        public bool AllDayEvent;
        public bool DrawBorder;
        public bool Locked;
        public bool Loop;
        public bool Series;
        public int Layer;
        public int ConflictCount;
        public string Group = "";
        public bool ExpirationDateUsed;
        public bool Monday;
        public bool Tuesday;
        public bool Wednesday;
        public bool Thursday;
        public bool Friday;
        public bool Saturday;
        public bool Sunday;
        public bool PlaylistOrTimelineSet;
        public bool StartEventsExecuted;
        public bool EndEventsExecuted;
        /// <summary>
        /// For an entry generated from a series for one day, the series it belongs to.
        /// </summary>
        public Appointment ParentSeriesAppointment;
        public uint ParentSeriesAppointmentId;

        public Appointment()
        {
            this.title = this.DefaultTitle;
            this.startDate = DateTime.Now;
            this.endDate = this.startDate.AddMinutes(30);
        }

        #region Properties

        /// <summary>
        /// Title of an appointment that has no playlist or timeline yet.
        /// </summary>
        public string DefaultTitle
        {
            get { return "No Playlist selected"; }
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value ?? "";
                OnTitleChanged();
            }
        }

        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        public DateTime EndDate
        {
            get { return endDate; }
            set { endDate = value; }
        }

        public DateTime ExpirationDate
        {
            get { return expirationDate; }
            set { expirationDate = value; }
        }

        public Color Color
        {
            get { return color; }
            set { color = value; }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        /// <summary>
        /// Short dates (DateTime.ToShortDateString) on which a series does not run, each as
        /// " date ".
        /// </summary>
        public string ExcludedDays
        {
            get { return excludedDays; }
            set { excludedDays = value ?? ""; }
        }

        /// <summary>
        /// Whether the day stands in ExcludedDays; the padding keeps 1/1 from matching inside 11/1.
        /// </summary>
        public bool IsExcluded(DateTime day)
        {
            return excludedDays.IndexOf(" " + day.ToShortDateString() + " ") > -1;
        }

        /// <summary>
        /// The weekdays of a series as digits of their DayOfWeek numbers, Sunday 0 to Saturday 6,
        /// e.g. "15" for Monday and Friday.
        /// </summary>
        public string Weekdays
        {
            get
            {
                string days = "";
                if (Sunday) days += (int)DayOfWeek.Sunday;
                if (Monday) days += (int)DayOfWeek.Monday;
                if (Tuesday) days += (int)DayOfWeek.Tuesday;
                if (Wednesday) days += (int)DayOfWeek.Wednesday;
                if (Thursday) days += (int)DayOfWeek.Thursday;
                if (Friday) days += (int)DayOfWeek.Friday;
                if (Saturday) days += (int)DayOfWeek.Saturday;
                return days;
            }
        }

        /// <summary>
        /// Commands run when the appointment starts.
        /// </summary>
        public List<IxvaraCommand> StartEvents
        {
            get { return startEvents; }
            set { startEvents = value; }
        }

        /// <summary>
        /// Commands run when the appointment ends.
        /// </summary>
        public List<IxvaraCommand> EndEvents
        {
            get { return endEvents; }
            set { endEvents = value; }
        }

        /// <summary>
        /// The jukebox playlist named by the title, if the current project has one.
        /// </summary>
        public WingsPlatinumPlaylist Playlist
        {
            get { return playlist; }
            set { playlist = value; }
        }

        /// <summary>
        /// The show control timeline named by the title, if there is no playlist of that name.
        /// </summary>
        public WingsPlatinumTimeline Timeline
        {
            get { return timeline; }
            set { timeline = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Orders appointments by their start.
        /// </summary>
        public static int MySortFunction(Appointment a, Appointment b)
        {
            if (a == null)
                return b == null ? 0 : -1;
            if (b == null)
                return 1;
            return a.StartDate.CompareTo(b.StartDate);
        }

        /// <summary>
        /// Looks up the playlist or timeline the title names and sets PlaylistOrTimelineSet.
        /// </summary>
        protected virtual void OnTitleChanged()
        {
            ResolvePlaylistOrTimeline();
            this.PlaylistOrTimelineSet = (this.playlist != null || this.timeline != null);
        }

        private void ResolvePlaylistOrTimeline()
        {
            this.playlist = null;
            this.timeline = null;
            if (Program.CurrentProject == null || string.IsNullOrEmpty(title) || title.Equals(DefaultTitle))
                return;
            try
            {
                if (Program.CurrentProject.WingsPlaylists != null)
                    this.playlist = Program.CurrentProject.FindPlaylist(title);
                if (this.playlist == null)
                    this.timeline = Program.CurrentProject.FindTimeline(title);
            }
            catch (Exception)
            {
                // A project without show control connection has no playlists or timelines.
            }
        }

        /// <summary>
        /// Runs the start commands, then plays the playlist or timeline the title names, with
        /// this appointment as its parent so a looping appointment repeats it.
        /// </summary>
        public void ExecuteStartEvents()
        {
            RunCommands(this.startEvents);

            ResolvePlaylistOrTimeline();
            if (this.playlist != null)
            {
                this.playlist.ParentAppointment = this;
                this.playlist.Play(true);
            }
            else if (this.timeline != null)
            {
                this.timeline.ParentAppointment = this;
                this.timeline.Play(false);
            }
        }

        /// <summary>
        /// Runs the end commands and detaches this appointment from what it started, so the show
        /// is not repeated for it any more.
        /// </summary>
        public void ExecuteEndEvents()
        {
            RunCommands(this.endEvents);

            if (this.playlist != null && this.playlist.ParentAppointment == this)
                this.playlist.ParentAppointment = null;
            if (this.timeline != null && this.timeline.ParentAppointment == this)
                this.timeline.ParentAppointment = null;
        }

        /// <summary>
        /// Runs every enabled command of the list in the background, whatever its trigger.
        /// </summary>
        private static void RunCommands(List<IxvaraCommand> commands)
        {
            if (commands == null || commands.Count == 0)
                return;

            List<CommandTrigger> triggers = new List<CommandTrigger>();
            foreach (IxvaraCommand command in commands)
            {
                if (command != null && !triggers.Contains(command.Trigger))
                    triggers.Add(command.Trigger);
            }
            CommandExecutor executor = new CommandExecutor(new List<IxvaraCommand>(commands), triggers);
            executor.Start(true);
        }

        #endregion
    }
}

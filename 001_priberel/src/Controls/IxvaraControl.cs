using System;
using System.Collections.Generic;
using System.Drawing;

namespace priberel.Controls
{
    using SharedLibrary.Code;
    using SharedLibrary.Code.Properties;
    using priberel.AppCode;
    using priberel.DigitalSignage.Database;

    /// <summary>
    /// Base of every control on a page. The control is not a window of its own: it keeps its
    /// properties, runs its commands for the triggers it gets, and the page draws its images.
    /// </summary>
    public abstract class IxvaraControl : IDisposable
    {
        protected ControlProperties props;
        private IPage parentPage;

        /// <summary>
        /// Polls a web resource for the text of a text field; created and stopped by the subclass.
        /// </summary>
        protected System.Windows.Forms.Timer updateWebResourceTimer = null;

        private System.Windows.Forms.Timer repeatTimer = null;
        private bool eventExecutionDisabled = false;
        private bool connectionStarted = false;
        private ObjectStatus mouseStatusBeforeMouseDown;
        private DateTime lastRSSUpdate = DateTime.Now.AddYears(-100);
        private zalneria.c_localNodeValueIxvaraControl zalneriaChannel = null;
        private List<SystemVariable> visibilityVariables = new List<SystemVariable>();

        private DSCurrentAppointment playingAppointment = null;
        private List<DSPlaylistEntry> playlistOrder = null;
        private int playlistIndex = -1;
        private System.Windows.Forms.Timer playlistTimer = null;
        private Random random = new Random();
        private bool disposed = false;

        public IxvaraControl(ControlProperties props, IPage parentPage)
        {
            this.props = props;
            this.parentPage = parentPage;
            this.mouseStatusBeforeMouseDown = props.MouseStatus;
        }

        #region Properties

        public ControlProperties Properties
        {
            get { return this.props; }
        }

        public IPage ParentPage
        {
            get { return this.parentPage; }
        }

        /// <summary>
        /// The look the page draws.
        /// </summary>
        public ObjectStatus Status
        {
            get { return this.props.MouseStatus; }
            set { this.props.MouseStatus = value; }
        }

        /// <summary>
        /// The status a switch keeps when the mouse is not down on it: Down while switched on,
        /// Normal while off. It tells a switch command whether the press switched on or off.
        /// </summary>
        public ObjectStatus MouseStatusBeforeMouseDown
        {
            get { return this.mouseStatusBeforeMouseDown; }
            set { this.mouseStatusBeforeMouseDown = value; }
        }

        /// <summary>
        /// Setting a different value redraws the control.
        /// </summary>
        public virtual int Value
        {
            get { return this.props.Value; }
            set
            {
                if (this.props.Value != value)
                {
                    this.props.Value = value;
                    this.Invalidate();
                    this.PublishToZalneria();
                }
            }
        }

        /// <summary>
        /// Setting a different text redraws the control.
        /// </summary>
        public virtual string Text
        {
            get { return this.props.Text; }
            set
            {
                if (this.props.Text != value)
                {
                    this.props.Text = value;
                    this.Invalidate();
                    this.PublishToZalneria();
                }
            }
        }

        public bool Visible
        {
            get { return this.props.Visible; }
            set
            {
                if (this.props.Visible != value)
                {
                    this.props.Visible = value;
                    this.Invalidate();
                }
            }
        }

        public bool Enabled
        {
            get { return this.props.Enabled; }
            set
            {
                if (this.props.Enabled != value)
                {
                    this.props.Enabled = value;
                    this.Invalidate();
                }
            }
        }

        public int Left
        {
            get { return this.props.RealLocation.X; }
            set { this.MoveTo(new Rectangle(new Point(value, this.Top), this.props.RealSize)); }
        }

        public int Top
        {
            get { return this.props.RealLocation.Y; }
            set { this.MoveTo(new Rectangle(new Point(this.Left, value), this.props.RealSize)); }
        }

        public int Width
        {
            get { return this.props.RealSize.Width; }
            set { this.MoveTo(new Rectangle(this.props.RealLocation, new Size(value, this.Height))); }
        }

        public int Height
        {
            get { return this.props.RealSize.Height; }
            set { this.MoveTo(new Rectangle(this.props.RealLocation, new Size(this.Width, value))); }
        }

        /// <summary>
        /// While set, triggers are ignored, e.g. during a long Load sequence.
        /// </summary>
        public bool EventExecutionDisabled
        {
            get { return this.eventExecutionDisabled; }
            set { this.eventExecutionDisabled = value; }
        }

        /// <summary>
        /// Time of the feed update last shown, so an unchanged feed is not drawn again.
        /// </summary>
        public DateTime LastRSSUpdate
        {
            get { return this.lastRSSUpdate; }
            set { this.lastRSSUpdate = value; }
        }

        /// <summary>
        /// Runs the OnHoldDown commands at the repeat interval while set, e.g. while a button is
        /// held down.
        /// </summary>
        public bool EnableRepeatTimer
        {
            get { return this.repeatTimer != null && this.repeatTimer.Enabled; }
            set
            {
                if (this.repeatTimer != null)
                {
                    this.repeatTimer.Enabled = value;
                }
            }
        }

        #endregion

        #region Drawing

        public virtual void Update()
        {
        }

        public abstract void Invalidate();

        /// <summary>
        /// Moves or resizes the control and repaints its old and new area.
        /// </summary>
        private void MoveTo(Rectangle bounds)
        {
            Rectangle old = new Rectangle(this.props.RealLocation, this.props.RealSize);
            if (old == bounds)
            {
                return;
            }
            this.props.RealLocation = bounds.Location;
            this.props.RealSize = bounds.Size;
            if (this.parentPage != null)
            {
                this.parentPage.Refresh(old);
            }
            this.Invalidate();
        }

        #endregion

        #region Events

        public void CreateRepeatTimer(int interval)
        {
            if (this.repeatTimer != null)
            {
                this.repeatTimer.Dispose();
            }
            this.repeatTimer = new System.Windows.Forms.Timer();
            this.repeatTimer.Interval = interval > 0 ? interval : 500;
            this.repeatTimer.Tick += new EventHandler(repeatTimer_Tick);
        }

        private void repeatTimer_Tick(object sender, EventArgs e)
        {
            this.ExecuteEvents(CommandTrigger.OnHoldDown);
        }

        public void ExecuteEvents(CommandTrigger trigger)
        {
            this.ExecuteEvents(new List<CommandTrigger>() { trigger });
        }

        /// <summary>
        /// Runs the commands of this control whose trigger is in the list, on their own thread.
        /// Nothing runs while execution is disabled, or while the control is hidden unless its
        /// properties allow that.
        /// </summary>
        public void ExecuteEvents(List<CommandTrigger> triggers)
        {
            this.ExecuteEvents(triggers, true);
        }

        private void ExecuteEvents(List<CommandTrigger> triggers, bool newThread)
        {
            if (this.eventExecutionDisabled || this.props.Commands == null || this.props.Commands.Count == 0)
            {
                return;
            }
            if (!this.props.Visible && !this.props.ExecuteEventsIfNotVisible)
            {
                return;
            }
            try
            {
                CommandExecutor executor = new CommandExecutor(this.props.Commands, this, triggers);
                executor.Start(newThread);
            }
            catch (Exception ex)
            {
                this.EventErrorOccurred(this.props.Name, ex.Message);
            }
        }

        /// <summary>
        /// Shows a command error to the user through the project.
        /// </summary>
        public void EventErrorOccurred(string eventName, string message)
        {
            Program.WriteLog("IxvaraControl " + this.props.Name + " " + eventName + ": " + message);
            if (Program.CurrentProject != null)
            {
                Program.CurrentProject.EventErrorOccurred(eventName, message);
            }
        }

        /// <summary>
        /// Called when the project's connections start: runs the Load commands.
        /// </summary>
        public virtual void OnConnectionStart()
        {
            this.connectionStarted = true;
            this.ExecuteEvents(new List<CommandTrigger>() { CommandTrigger.Load, CommandTrigger.OnLoad });
        }

        /// <summary>
        /// Called before the project's connections stop: stops timers and playback and, if the
        /// connections were started, runs the Exit commands at once, while they are still open.
        /// </summary>
        public virtual void OnConnectionStop()
        {
            this.EnableRepeatTimer = false;
            this.StopPlaylist();
            if (this.connectionStarted)
            {
                this.connectionStarted = false;
                this.ExecuteEvents(new List<CommandTrigger>() { CommandTrigger.OnExit }, false);
            }
        }

        #endregion

        #region Remote publishing and visibility conditions

        /// <summary>
        /// The node value this control is published under; the control writes its value into it.
        /// </summary>
        public void setZalneriaChannel(ref zalneria.c_localNodeValueIxvaraControl channel)
        {
            this.zalneriaChannel = channel;
            this.PublishToZalneria();
        }

        /// <summary>
        /// Writes the control's value (a text field's text) into its node value.
        /// </summary>
        private void PublishToZalneria()
        {
            if (this.zalneriaChannel != null)
            {
                this.zalneriaChannel.setValue(this.props.ObjectType == ObjectType.TextField ? (object)this.props.Text : this.props.Value);
            }
        }

        /// <summary>
        /// Rechecks the visibility condition whenever the variable changes, and once now.
        /// </summary>
        public void SetVisibilityVariableListener(SystemVariable variable)
        {
            if (variable == null || this.visibilityVariables.Contains(variable))
            {
                return;
            }
            this.visibilityVariables.Add(variable);
            variable.ValueChangedEvent += new SystemVariable.ValueChanged(VisibilityVariable_ValueChangedEvent);
            this.CheckVisibilityConditions();
        }

        private void VisibilityVariable_ValueChangedEvent(string name, object value)
        {
            this.CheckVisibilityConditions();
        }

        /// <summary>
        /// Each condition value is a variable name or a literal; the control is visible while
        /// the comparison holds.
        /// </summary>
        private void CheckVisibilityConditions()
        {
            if (!this.props.HasConditionsToCheck)
            {
                return;
            }
            string value1 = this.ResolveConditionValue(this.props.VisibilityConditionValue1);
            string value2 = this.ResolveConditionValue(this.props.VisibilityConditionValue2);
            this.Visible = CompareConditionValues(value1, value2, this.props.VisibilityConditionOperator);
        }

        private string ResolveConditionValue(string value)
        {
            if (value == null)
            {
                return "";
            }
            foreach (SystemVariable variable in this.visibilityVariables)
            {
                if (variable.Name == value)
                {
                    return variable.Value == null ? "" : variable.Value.ToString();
                }
            }
            return value;
        }

        /// <summary>
        /// Compares as numbers when both values are numbers, otherwise as text.
        /// </summary>
        private static bool CompareConditionValues(string value1, string value2, IfClauseType op)
        {
            double number1, number2;
            int result;
            if (double.TryParse(value1, out number1) && double.TryParse(value2, out number2))
            {
                result = number1.CompareTo(number2);
            }
            else
            {
                result = string.Compare(value1, value2, StringComparison.Ordinal);
            }
            switch (op)
            {
                case IfClauseType.NotEqual:
                    return result != 0;
                case IfClauseType.Less:
                    return result < 0;
                case IfClauseType.LessOrEqual:
                    return result <= 0;
                case IfClauseType.Greater:
                    return result > 0;
                case IfClauseType.GreaterOrEqual:
                    return result >= 0;
                default:
                    return result == 0;
            }
        }

        #endregion

        #region Playback

        /// <summary>
        /// Shows one media item. Controls that cannot show media only log the request.
        /// </summary>
        public virtual void StartPlaybackIndividual(DSMediaType type, string path, bool Loop, string embedded, bool muteAudio)
        {
            Program.WriteLog("IxvaraControl " + this.props.Name + ": media type " + type + " cannot be shown here");
        }

        /// <summary>
        /// Stops what is shown; alsoStopPlaylist also ends the running playlist.
        /// </summary>
        public virtual void StopPlaybackIndividual(bool alsoStopPlaylist, bool setImageToNull, bool force)
        {
            if (alsoStopPlaylist)
            {
                this.StopPlaylist();
            }
        }

        /// <summary>
        /// Plays the entries of a signage appointment one after another, each for its duration,
        /// in order or shuffled, and again from the start if the appointment loops. Must be
        /// called on the screen's thread.
        /// </summary>
        public void PlayAppointment(DSCurrentAppointment appointment)
        {
            this.StopPlaylist();
            if (appointment == null || appointment.PlaylistEntries == null || appointment.PlaylistEntries.Count == 0)
            {
                return;
            }
            this.playingAppointment = appointment;
            this.playlistOrder = this.OrderPlaylist(appointment);
            this.playlistIndex = -1;
            this.playlistTimer = new System.Windows.Forms.Timer();
            this.playlistTimer.Tick += new EventHandler(playlistTimer_Tick);
            this.PlayNextPlaylistEntry();
        }

        private List<DSPlaylistEntry> OrderPlaylist(DSCurrentAppointment appointment)
        {
            List<DSPlaylistEntry> order = new List<DSPlaylistEntry>(appointment.PlaylistEntries);
            if (appointment.IsRandom)
            {
                for (int i = order.Count - 1; i > 0; i--)
                {
                    int j = this.random.Next(i + 1);
                    DSPlaylistEntry swap = order[i];
                    order[i] = order[j];
                    order[j] = swap;
                }
            }
            else
            {
                order.Sort(delegate(DSPlaylistEntry a, DSPlaylistEntry b) { return a.Ordernumber.CompareTo(b.Ordernumber); });
            }
            return order;
        }

        private void playlistTimer_Tick(object sender, EventArgs e)
        {
            this.playlistTimer.Stop();
            this.PlayNextPlaylistEntry();
        }

        private void PlayNextPlaylistEntry()
        {
            if (this.playingAppointment == null)
            {
                return;
            }
            this.playlistIndex++;
            if (this.playlistIndex >= this.playlistOrder.Count)
            {
                if (!this.playingAppointment.LoopPlaylistEntries)
                {
                    this.StopPlaylist();
                    this.ExecuteEvents(CommandTrigger.AfterMediaPlayback);
                    return;
                }
                this.playlistOrder = this.OrderPlaylist(this.playingAppointment);
                this.playlistIndex = 0;
            }

            DSPlaylistEntry entry = this.playlistOrder[this.playlistIndex];
            DSMediaobject media = entry.MediaObject;
            long duration = entry.DurationInMilliseconds;
            if (media != null)
            {
                string embedded = "";
                switch (media.Type)
                {
                    case DSMediaType.Text: embedded = media.TextobjectText; break;
                    case DSMediaType.RSS: embedded = media.RSSUrl; break;
                    case DSMediaType.Website: embedded = media.WebsiteUrl; break;
                    case DSMediaType.Stream: embedded = media.StreamUrl; break;
                }
                // A medium of no signage database (ID 0, from a folder or M3U/PLS list played by a
                // command) names its file by its full path or address.
                string path = media.ID == 0 ? media.FullName : Program.MySettings.PathDSFiles + media.FolderPath + media.FullName;
                // A single entry that loops with its playlist keeps playing instead of restarting.
                bool loop = entry.LoopMedia || (this.playlistOrder.Count == 1 && this.playingAppointment.LoopPlaylistEntries);
                try
                {
                    this.StartPlaybackIndividual(media.Type, path, loop, embedded, entry.MuteAudio);
                }
                catch (Exception ex)
                {
                    Program.WriteLog("PlayNextPlaylistEntry " + this.props.Name + ": " + ex.Message + "\r\n" + ex.StackTrace);
                }
                if (duration <= 0)
                {
                    duration = (long)media.Duration.TotalMilliseconds;
                }
            }
            else
            {
                // A missing media object is skipped after a short pause.
                duration = 1000;
            }

            // Without a duration the entry stays until the playlist is stopped, unless others
            // follow; then each gets the image duration of the control.
            if (duration <= 0 && this.playlistOrder.Count > 1)
            {
                duration = (this.props is ControlPropertiesMedia) ? ((ControlPropertiesMedia)this.props).ImageDuration : 5000;
            }
            if (duration > 0)
            {
                this.playlistTimer.Interval = (int)Math.Min(Math.Max(duration, 1), int.MaxValue);
                this.playlistTimer.Start();
            }
        }

        private void StopPlaylist()
        {
            this.playingAppointment = null;
            this.playlistOrder = null;
            this.playlistIndex = -1;
            if (this.playlistTimer != null)
            {
                this.playlistTimer.Stop();
                this.playlistTimer.Dispose();
                this.playlistTimer = null;
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }
            if (disposing)
            {
                try
                {
                    this.StopPlaylist();
                    if (this.repeatTimer != null)
                    {
                        this.repeatTimer.Dispose();
                        this.repeatTimer = null;
                    }
                    if (this.updateWebResourceTimer != null)
                    {
                        this.updateWebResourceTimer.Dispose();
                        this.updateWebResourceTimer = null;
                    }
                    foreach (SystemVariable variable in this.visibilityVariables)
                    {
                        variable.ValueChangedEvent -= new SystemVariable.ValueChanged(VisibilityVariable_ValueChangedEvent);
                    }
                    this.visibilityVariables.Clear();
                    this.zalneriaChannel = null;
                }
                catch { }
            }
            this.disposed = true;
        }

        #endregion
    }
}

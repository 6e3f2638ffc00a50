using System;
using System.Collections.Generic;
using System.Threading;

namespace SharedLibrary.Code
{
    /// <summary>
    /// A project timer. While enabled it raises TimerTickedEvent with its name every Interval
    /// milliseconds; the project then runs the timer's commands. Timers start disabled.
    /// </summary>
    [Serializable]
    public class IxvaraTimer
    {
        public delegate void TimerTicked(string name);
        public delegate void StatusChanged(string name, string status);

        [field: NonSerialized]
        public event TimerTicked TimerTickedEvent;
        [field: NonSerialized]
        public event StatusChanged StatusChangedEvent;

        private const string StatusEnabled = "Enabled";
        private const string StatusDisabled = "Disabled";

        protected string name = "";
        protected int interval = 1000;
        protected List<IxvaraCommand> commands = new List<IxvaraCommand>();

        [NonSerialized]
        private Timer timer;
        [NonSerialized]
        private bool enabled;
        [NonSerialized]
        private object sync;

        public IxvaraTimer()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// milliseconds between two ticks (at least 1)
        /// </summary>
        public int Interval
        {
            get { return interval; }
            set
            {
                interval = value;
                lock (Sync)
                {
                    if (enabled && timer != null)
                        timer.Change(Period, Period);
                }
            }
        }

        public List<IxvaraCommand> Commands
        {
            get
            {
                if (commands == null)
                    commands = new List<IxvaraCommand>();
                return commands;
            }
        }

        /// <summary>
        /// "Enabled" or "Disabled"
        /// </summary>
        public string Status
        {
            get { return enabled ? StatusEnabled : StatusDisabled; }
        }

        private object Sync
        {
            get
            {
                if (sync == null)
                    sync = new object();
                return sync;
            }
        }

        private int Period
        {
            get { return Math.Max(1, interval); }
        }

        /// <summary>
        /// starts ticking; the first tick comes one interval after this call
        /// </summary>
        public void Enable()
        {
            lock (Sync)
            {
                if (enabled)
                    return;
                enabled = true;
                if (timer == null)
                    timer = new Timer(OnTimer, null, Period, Period);
                else
                    timer.Change(Period, Period);
            }
            OnStatusChanged();
        }

        /// <summary>
        /// stops ticking
        /// </summary>
        /// <param name="release">true when the project ends: the timer is released and no status
        /// change is reported</param>
        public void Disable(bool release)
        {
            bool wasEnabled;
            lock (Sync)
            {
                wasEnabled = enabled;
                enabled = false;
                if (timer != null)
                {
                    if (release)
                    {
                        timer.Dispose();
                        timer = null;
                    }
                    else
                        timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
            }
            if (wasEnabled && !release)
                OnStatusChanged();
        }

        private void OnTimer(object state)
        {
            if (!enabled)
                return;
            TimerTicked handler = TimerTickedEvent;
            if (handler != null)
                handler(name);
        }

        private void OnStatusChanged()
        {
            StatusChanged handler = StatusChangedEvent;
            if (handler != null)
                handler(name, Status);
        }

        public override string ToString()
        {
            return name;
        }
    }
}

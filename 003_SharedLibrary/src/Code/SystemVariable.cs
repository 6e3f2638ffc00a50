using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace SharedLibrary.Code
{
    /// <summary>
    /// A project variable. Setting another value raises ValueChangedEvent (the project then runs
    /// the variable's commands). With UseValueSource the variable is filled by ValueSourceCommand:
    /// while enabled it raises TimerTickedEvent every ValueSourceInterval milliseconds so the
    /// project runs that command.
    /// </summary>
    [Serializable]
    public class SystemVariable
    {
        public delegate void ValueChanged(string name, object value);
        public delegate void TimerTicked(string name);

        [field: NonSerialized]
        public event ValueChanged ValueChangedEvent;
        [field: NonSerialized]
        public event TimerTicked TimerTickedEvent;

        protected string name = "";
        protected object value = "";
        protected int uniqueID;
        protected List<IxvaraCommand> commands = new List<IxvaraCommand>();
        protected bool useValueSource;
        protected IxvaraCommand valueSourceCommand;
        protected int valueSourceInterval = 1000;

        [NonSerialized]
        private zalneria.c_localNodeValue zalneriaChannel;
        [NonSerialized]
        private Timer timer;
        [NonSerialized]
        private object sync;

        public SystemVariable()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Setting a value whose text differs from the current one raises ValueChangedEvent.
        /// </summary>
        public object Value
        {
            get { return value; }
            set
            {
                object old = this.value;
                this.value = value;
                if (!string.Equals(Convert.ToString(old, CultureInfo.CurrentCulture), Convert.ToString(value, CultureInfo.CurrentCulture)))
                {
                    ValueChanged handler = ValueChangedEvent;
                    if (handler != null)
                        handler(name, value);
                }
            }
        }

        /// <summary>
        /// the value as a whole number (rounded); 0 if it is no number
        /// </summary>
        public int Int
        {
            get
            {
                object v = value;
                if (v == null)
                    return 0;
                if (v is int)
                    return (int)v;
                double d;
                if (double.TryParse(Convert.ToString(v, CultureInfo.CurrentCulture), NumberStyles.Float, CultureInfo.CurrentCulture, out d)
                    || double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    if (d >= int.MaxValue) return int.MaxValue;
                    if (d <= int.MinValue) return int.MinValue;
                    return (int)Math.Round(d);
                }
                return 0;
            }
        }

        public int UniqueID
        {
            get { return uniqueID; }
            set { uniqueID = value; }
        }

        /// <summary>
        /// commands run when the value changes
        /// </summary>
        public List<IxvaraCommand> Commands
        {
            get
            {
                if (commands == null)
                    commands = new List<IxvaraCommand>();
                return commands;
            }
        }

        public bool UseValueSource
        {
            get { return useValueSource; }
            set { useValueSource = value; }
        }

        public IxvaraCommand ValueSourceCommand
        {
            get { return valueSourceCommand; }
            set { valueSourceCommand = value; }
        }

        /// <summary>
        /// The node value this variable is published under; it reads the variable through Value
        /// and Int.
        /// </summary>
        public void setZalneriaChannel(ref zalneria.c_localNodeValue channel)
        {
            this.zalneriaChannel = channel;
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

        /// <summary>
        /// starts polling the value source (if the variable uses one)
        /// </summary>
        public void Enable()
        {
            if (!useValueSource || valueSourceCommand == null)
                return;
            int period = Math.Max(1, valueSourceInterval);
            lock (Sync)
            {
                if (timer == null)
                    timer = new Timer(OnTimer, null, 0, period);
                else
                    timer.Change(0, period);
            }
        }

        /// <summary>
        /// stops polling the value source
        /// </summary>
        public void Disable()
        {
            lock (Sync)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        private void OnTimer(object state)
        {
            TimerTicked handler = TimerTickedEvent;
            if (handler != null)
                handler(name);
        }

        public override string ToString()
        {
            return name;
        }
    }
}

using System;
using System.Collections.Generic;

namespace SharedLibrary.Code.Properties
{
    /// <summary>
    /// Commands that run once at a time of day (Hours:Minutes) on the listed weekdays; Weekdays
    /// holds the day numbers as text, "0" for Sunday to "6" for Saturday.
    /// </summary>
    [Serializable]
    public class ScheduledOperations
    {
        public string Name = "";
        public int Hours;
        public int Minutes;
        public List<string> Weekdays = new List<string>();

        /// <summary>
        /// set while the scheduled minute lasts, so the commands run once in it
        /// </summary>
        [NonSerialized]
        public bool Executed;

        protected List<IxvaraCommand> commands = new List<IxvaraCommand>();

        public List<IxvaraCommand> Commands
        {
            get
            {
                if (commands == null)
                    commands = new List<IxvaraCommand>();
                return commands;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}

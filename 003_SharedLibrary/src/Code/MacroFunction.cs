using System;
using System.Collections.Generic;

namespace SharedLibrary.Code
{
    /// <summary>
    /// A named list of commands that buttons, remote panels and the calendar can run by name or
    /// by remote index.
    /// </summary>
    [Serializable]
    public class MacroFunction
    {
        protected string name = "";
        protected int remoteIndex;
        protected List<IxvaraCommand> commands = new List<IxvaraCommand>();

        public MacroFunction()
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int RemoteIndex
        {
            get { return remoteIndex; }
            set { remoteIndex = value; }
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

        public override string ToString()
        {
            return name;
        }
    }
}

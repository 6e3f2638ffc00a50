/*
 * Holds one remote command row addressed to a slave: its id, command type, parameter string, a
 * use-date flag and an execution time. The constructor copies every argument unchanged.
 */
using System;

namespace priberel.DigitalSignage.Database
{
    /// <summary>
    /// Represents a remote command.
    /// </summary>
    public class DSRemoteControl
    {
        /// <summary>
        /// Only ID is read-only after construction; the other five values have public setters.
        /// </summary>
        private uint id;
        private uint slaveId;
        private RemoteCommandType commandType;
        private string parameters;
        private bool useDate;
        private DateTime executionTime;

        /// <summary>
        /// No argument is checked, so the parameter string may be null.
        /// </summary>
        public DSRemoteControl(uint id, uint slaveId, RemoteCommandType commandType, string parameters, bool useDate, DateTime executionTime)
        {
            this.id = id;
            this.slaveId = slaveId;
            this.commandType = commandType;
            this.parameters = parameters;
            this.useDate = useDate;
            this.executionTime = executionTime;
        }

        public uint ID
        { get { return id; } }
        public uint SlaveID
        { get { return slaveId; } set { slaveId = value; } }
        public RemoteCommandType CommandType
        { get { return commandType; } set { commandType = value; } }
        public string Parameters
        { get { return parameters; } set { parameters = value; } }
        public bool UseDate
        { get { return useDate; } set { useDate = value; } }
        public DateTime ExecutionTime
        { get { return executionTime; } set { executionTime = value; } }
    }
}

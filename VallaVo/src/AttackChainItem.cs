/*
 * Holds one serializable record of a process event: its timestamp, action, PID, path and command
 * line. Only the constructor sets the values, because every property setter is private. The
 * Dispose pair only records that disposal happened.
 */
using System;
using System.Runtime.Serialization;

namespace VallaVo
{
    [DataContract]
    class AttackChainItem
    {
        /// <summary>
        /// Backing fields for the DataMember properties below, which read and write nothing but
        /// these fields.
        /// </summary>
        DateTime _TimeStamp;
        string _Action;
        string _PID;
        string _ProcessPath;
        string _CommandLine;
        /// <summary>
        /// Set once by Dispose(bool) and never cleared, so repeated Dispose calls do nothing.
        /// </summary>
        bool disposed = false;

        /// <summary>
        /// A null string argument is stored as string.Empty, so the string properties never return
        /// null. For example, a null _PID gives PID == "".
        /// </summary>
        internal AttackChainItem(DateTime _TimeStamp, string _Action, string _PID, string _ProcessPath, string _CommandLine)
        {
            this.TimeStamp = _TimeStamp;
            if (_Action != null)
            {
                this.Action = _Action;
            }
            else
            {
                this.Action = string.Empty;
            }
            if (_PID != null)
            {
                this.PID = _PID;
            }
            else
            {
                this.PID = string.Empty;
            }
            if (_ProcessPath != null)
            {
                this.ProcessPath = _ProcessPath;
            }
            else
            {
                this.ProcessPath = string.Empty;
            }

            if (_CommandLine != null)
            {
                this.CommandLine = _CommandLine;
            }
            else
            {
                this.CommandLine = string.Empty;
            }
        }

        [DataMember]
        internal DateTime TimeStamp { get { return this._TimeStamp; } private set { this._TimeStamp = value; } }
        [DataMember]
        internal string Action { get { return this._Action; } private set { this._Action = value; } }
        [DataMember]
        internal string PID { get { return this._PID; } private set { this._PID = value; } }
        [DataMember]
        internal string ProcessPath { get { return this._ProcessPath; } private set { this._ProcessPath = value; } }
        [DataMember]
        internal string CommandLine { get { return this._CommandLine; } private set { this._CommandLine = value; } }

        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                this.disposed = true;
            }
        }
    }
}

using System;

namespace VallaVo
{
    /// <summary>
    /// A process of an attack chain: an allowed process and the parent it was started by.
    /// </summary>
    internal class ProcessNode
    {
        internal string PID { get; }
        internal string ProcessPath { get; }
        internal string CommandLine { get; }
        internal ProcessNode Parent { get; }
        internal DateTime LastSeen { get; private set; }

        internal ProcessNode(string pid, string processPath, string commandLine, ProcessNode parent)
        {
            PID = pid;
            ProcessPath = processPath;
            CommandLine = commandLine;
            Parent = parent;
            LastSeen = DateTime.Now;
        }

        /// <summary>
        /// Marks the node as seen now, so that pruning keeps it.
        /// </summary>
        internal void Touch()
        {
            LastSeen = DateTime.Now;
        }
    }
}

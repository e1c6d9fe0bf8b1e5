using System;
using System.IO;

namespace VallaVo
{
    /// <summary>
    /// The program's own log: one line per entry in VallaVo.log in the data folder.
    /// </summary>
    internal static class Log
    {
        private static readonly object sync = new object();

        internal static void Write(int level, string message)
        {
            try
            {
                lock (sync)
                    File.AppendAllText(Path.Combine(Paths.UtilityPath, "VallaVo.log"), DateTime.Now.ToString("s") + " [" + level + "] " + message + Environment.NewLine);
            }
            catch (IOException)
            {
            }
        }

        internal static void WriteToLog(string message) => Write(2, message);
    }
}

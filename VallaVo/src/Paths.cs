using System;
using System.IO;

namespace VallaVo
{
    /// <summary>
    /// The program's data folder (created when missing) and the SQLite files it holds.
    /// </summary>
    internal static class Paths
    {
        internal static string UtilityPath
        {
            get
            {
                // ALLUSERSPROFILE is used when set, otherwise CommonApplicationData.
                // CreateDirectory does nothing for an existing folder, so every read makes sure
                // the folder exists before a file path is built from it.
                string folder = Path.Combine(Environment.GetEnvironmentVariable("ALLUSERSPROFILE") ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "VallaVo");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        internal static string WhitelistPath => Path.Combine(UtilityPath, "Whitelist.db");
        internal static string CommandLinePath => Path.Combine(UtilityPath, "CommandLine.db");
        internal static string SignersPath => Path.Combine(UtilityPath, "Signers.db");
        internal static string QuarantinePath => Path.Combine(UtilityPath, "Quarantine.db");
    }
}

// Stand-in for the vendor's remote database behind the static class SQL. The trial is always
// expired and no trial can be created; the token balance is 0 and nothing here raises it;
// the verdict caches (one for files, one for command lines), thumbs and signer list are kept for
// real in memory while the program runs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace VallaVo
{
    internal static class SQL
    {
        private static readonly ConcurrentDictionary<Guid, int> tokens = new ConcurrentDictionary<Guid, int>();
        private static readonly ConcurrentDictionary<string, List<Tuple<int, int>>> modelResults = new ConcurrentDictionary<string, List<Tuple<int, int>>>();
        private static readonly ConcurrentDictionary<string, (string, string, string)> malwareDetails = new ConcurrentDictionary<string, (string, string, string)>();
        private static readonly ConcurrentDictionary<string, int> thumbs = new ConcurrentDictionary<string, int>();
        private static readonly ConcurrentDictionary<string, int> verifiedSigners = new ConcurrentDictionary<string, int>();

        private static string FileKey(string sha256, long size) => sha256 + "|" + size;
        private static string CommandLineKey(string commandLine) => commandLine;

        internal static DateTime CheckTrial(string machineName, string machineGuid) => DateTime.MinValue;
        internal static void CreateTrial(string machineName, string machineGuid) { }

        internal static bool CheckOrRegisterUser(Guid machineId, string email, out int currentTokens, out string error)
        {
            currentTokens = tokens.GetOrAdd(machineId, 0);
            error = string.Empty;
            return true;
        }

        internal static bool GetCurrentTokens(Guid machineId, out int currentTokens, out string error)
        {
            bool known = tokens.TryGetValue(machineId, out currentTokens);
            error = known ? string.Empty : "UnregisteredUser";
            return known;
        }

        internal static bool DeductTokens(Guid machineId, int used, out int remaining, out string error)
        {
            remaining = tokens.GetOrAdd(machineId, 0);
            if (remaining < used)
            {
                error = "InsufficientTokens";
                return false;
            }
            remaining = tokens.AddOrUpdate(machineId, 0, (id, balance) => balance - used);
            error = string.Empty;
            return true;
        }

        internal static int IsDigitalSignatureVoodooVerified(string signerName) =>
            signerName != null && verifiedSigners.TryGetValue(signerName, out int verified) ? verified : -1;

        internal static bool IsValidQuadaTecFile(string product, string version, string signed, string sha256) => false;

        internal static List<Tuple<int, int>> GetAllModelResults(string table, string sha256, long size) =>
            modelResults.TryGetValue(FileKey(sha256, size), out var results) ? results.ToList() : new List<Tuple<int, int>>();

        internal static List<Tuple<int, int>> GetAllCommandLineModelResults(string table, string commandLine) =>
            modelResults.TryGetValue(CommandLineKey(commandLine), out var results) ? results.ToList() : new List<Tuple<int, int>>();

        internal static (string, string, string) GetMalwareDetails(string table, string sha256, long size) =>
            malwareDetails.TryGetValue(FileKey(sha256, size), out var details) ? details : (string.Empty, string.Empty, string.Empty);

        internal static (string, string, string) GetCommandLineMalwareDetails(string table, string commandLine) =>
            malwareDetails.TryGetValue(CommandLineKey(commandLine), out var details) ? details : (string.Empty, string.Empty, string.Empty);

        internal static void UpdateThumbs(string table, string sha256, long size, bool up) =>
            thumbs.AddOrUpdate(FileKey(sha256, size), up ? 1 : -1, (key, count) => count + (up ? 1 : -1));

        internal static void AddOrUpdateDalrilinAnalysis(int id, object date, int instructionType, string fileName, string filePath, string sha256, string publisher,
            long size, int scanResult, string comment, int thumbsUp, int thumbsDown, object a, object b, object c, List<Tuple<int, int>> results,
            int d, int e, object malwareType, object malwareName, string report)
        {
            Store(FileKey(sha256, size), results, malwareType, malwareName, report);
        }

        internal static void AddOrUpdateDalrilinCommandLine(bool a, bool b, string commandLine, string arguments, string processPath, string parentProcessPath,
            int c, int d, int e, object f, object g, object h, List<Tuple<int, int>> results, int i, int j, object malwareType, object malwareName, string report)
        {
            Store(CommandLineKey(commandLine), results, malwareType, malwareName, report);
        }

        private static void Store(string key, List<Tuple<int, int>> results, object malwareType, object malwareName, string report)
        {
            modelResults[key] = results.ToList();
            malwareDetails[key] = (malwareType as string ?? string.Empty, malwareName as string ?? string.Empty, report);
        }
    }
}

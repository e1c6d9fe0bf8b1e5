/*
 * Decides whether a new process's command line counts as authorized, returning true on the first
 * rule that matches and false when none does or when any exception occurs. CompareCommandLine
 * lowercases the command line and tries hand-written rules on process path, parent path, signer
 * and argument shape. It then tries three constant tables (exact, substring, prefix), then a
 * similarity engine built from CurrentData's allow list, and last an edit-distance test against
 * the canonical forms of BaseAllowCommandLines. The engine is shared static state, rebuilt lazily
 * by EnsureDedupEngineBuilt after MarkDedupEngineDirty; the canonical list is built once, under
 * its own lock, on first use.
 */
using System;
using System.Text.RegularExpressions;
using System.Linq;

namespace VallaVo
{
    /// <summary>
    /// Provides functionality to determine authorized command lines.
    /// </summary>
    internal class CommandLineHandler
    {
        /// <summary>
        /// Anchored at both ends, so only a python or python3 launch of main.py with numeric thread
        /// and webui-port values and nothing else matches; an extra argument or a doubled space
        /// fails.
        /// </summary>
        private static readonly Regex DalrilinVmPattern = new Regex(@"^python3? main\.py --threads \d+ --webui-port \d+$", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #region --- App-Specific Deduper Config (no full opts class) ---

        /// <summary>
        /// Shared by the engine, by the canonical cache and by the final fallback, so changing a
        /// field changes what all three accept. The final loop uses a literal 0.2 rather than
        /// MaxEditRatio, so changing that field alone leaves the last step as it is.
        /// </summary>
        private static readonly CommandLineDeduper.Options DeduperOpts = new CommandLineDeduper.Options
        {
            TokenSimilarityThreshold = 0.85,
            UseLevenshteinAsTieBreaker = true,
            LevenshteinGate = 0.75,
            MaxEditRatio = 0.20,
            MinCanonicalLengthForApproximateMatching = 14,
            NormalizeIPs = true,
            NormalizeUrls = true
        };

        // Engine refresh controls
        private static volatile CommandLineDeduper.Engine _dedupeEng;
        /// <summary>
        /// Starts true so that the first call builds the engine; volatile so that a reset from
        /// MarkDedupEngineDirty on one thread is seen by readers that take no lock.
        /// </summary>
        private static volatile bool _dedupDirty = true;
        /// <summary>
        /// Serializes rebuilds only; readers take the engine reference without it.
        /// </summary>
        private static readonly object _dedupSync = new object();
        #endregion

        /// <summary>
        /// Guards the one-time build of _allAllowCommandLines.
        /// </summary>
        private static readonly object _allowSync = new object();

        /// <summary>
        /// Compared with Equals against the lowercased command line, so an entry matches only when
        /// the whole line is identical to it.
        /// </summary>
        private static readonly string[] AllowedExactCommandLines = new string[]
        {
            cz.bhv("", 8), cz.bhv("", 0), cz.bhv("", 3), cz.bhv("", 1), cz.bhv("", 8), cz.bhv("", 2), cz.bhv("", 6), cz.bhv("", 4), cz.bhv("", 7), cz.bhv("", 2),
            cz.bhv("", 2), cz.bhv("", 7), cz.bhv("", 6), cz.bhv("", 4), cz.bhv("", 1), cz.bhv("", 2), cz.bhv("", 1), cz.bhv("", 4), cz.bhv("", 7), cz.bhv("", 5),
            cz.bhv("", 4), cz.bhv("", 5), cz.bhv("", 2), cz.bhv("", 0), cz.bhv("", 5), cz.bhv("", 7), cz.bhv("", 0), cz.bhv("", 1), cz.bhv("", 0), cz.bhv("", 3),
            cz.bhv("", 0), cz.bhv("", 8), cz.bhv("", 5), cz.bhv("", 0), cz.bhv("", 1), cz.bhv("", 6), cz.bhv("", 2), cz.bhv("", 5), cz.bhv("", 8), cz.bhv("", 0),
            cz.bhv("", 3), cz.bhv("", 1), cz.bhv("", 5), cz.bhv("", 1), cz.bhv("", 5), cz.bhv("", 8), cz.bhv("", 0), cz.bhv("", 6), cz.bhv("", 2), cz.bhv("", 1),
            cz.bhv("", 1), cz.bhv("", 2), cz.bhv("", 8), cz.bhv("", 6), cz.bhv("", 7), cz.bhv("", 2), cz.bhv("", 6), cz.bhv("", 2), cz.bhv("", 4), cz.bhv("", 1),
            cz.bhv("", 2), cz.bhv("", 4), cz.bhv("", 4), cz.bhv("", 3), cz.bhv("", 1), cz.bhv("", 2), cz.bhv("", 2), cz.bhv("", 6), cz.bhv("", 3), cz.bhv("", 4),
            cz.bhv("", 0), cz.bhv("", 4), cz.bhv("", 4), cz.bhv("", 6), cz.bhv("", 2), cz.bhv("", 3), cz.bhv("", 0), cz.bhv("", 1), cz.bhv("", 4), cz.bhv("", 6),
            cz.bhv("", 6), cz.bhv("", 3), cz.bhv("", 8), cz.bhv("", 7), cz.bhv("", 1), cz.bhv("", 7), cz.bhv("", 0), cz.bhv("", 8), cz.bhv("", 1), cz.bhv("", 7),
        };

        /// <summary>
        /// Any entry that appears anywhere in the lowercased command line accepts it.
        /// </summary>
        private static readonly string[] AllowedCommandLineFragments = new string[]
        {
            cz.bhv("", 8), cz.bhv("", 0), cz.bhv("", 0), cz.bhv("", 7), cz.bhv("", 7), cz.bhv("", 7), cz.bhv("", 5), cz.bhv("", 2), cz.bhv("", 0), cz.bhv("", 2),
            cz.bhv("", 5), cz.bhv("", 2), cz.bhv("", 3), cz.bhv("", 7), cz.bhv("", 1), cz.bhv("", 5), cz.bhv("", 7), cz.bhv("", 1), cz.bhv("", 4), cz.bhv("", 3),
            cz.bhv("", 2),
        };

        /// <summary>
        /// Prefix entries, tested against both the raw line and its quote-stripped form from
        /// NormalizeArgs.
        /// </summary>
        private static readonly string[] FirefoxIgnoreCommandLines = new string[]
        {
            cz.bhv("", 5), cz.bhv("", 6), cz.bhv("", 7), cz.bhv("", 3), cz.bhv("", 8), cz.bhv("", 4), cz.bhv("", 5), cz.bhv("", 1), cz.bhv("", 2), cz.bhv("", 2),
            cz.bhv("", 2), cz.bhv("", 4), cz.bhv("", 4),
        };

        /// <summary>
        /// Never compared directly; these are normalized into AllowCommandLines and used only by
        /// the edit-distance fallback.
        /// </summary>
        private static readonly string[] BaseAllowCommandLines = new string[]
        {
            cz.bhv("", 4), cz.bhv("", 8), cz.bhv("", 4), cz.bhv("", 5), cz.bhv("", 8), cz.bhv("", 3), cz.bhv("", 7), cz.bhv("", 6), cz.bhv("", 0), cz.bhv("", 1),
            cz.bhv("", 0), cz.bhv("", 3),
        };

        /// <summary>
        /// Gets the canonical form of the built-in allowed command lines.
        /// </summary>
        private static string[] AllowCommandLines
        {
            // Double-checked lazy build: it reads the cache without locking, and only when that is
            // null does it lock, check again and build. Entries whose canonical form is empty or
            // whitespace are dropped, so an empty canonical can never be matched. Once built, the
            // list is never rebuilt.
            get
            {
                string[] cached = _allAllowCommandLines;
                if (cached != null) return cached;

                lock (_allowSync)
                {
                    if (_allAllowCommandLines == null)
                    {
                        _allAllowCommandLines = BaseAllowCommandLines
                            .Select(k => CommandLineDeduper.Normalize(k, DeduperOpts).Canonical)
                            .Where(s => !string.IsNullOrWhiteSpace(s))
                            .ToArray();
                    }
                    return _allAllowCommandLines;
                }
            }
        }

        /// <summary>
        /// Null until AllowCommandLines is first read.
        /// </summary>
        static string[] _allAllowCommandLines;

        /// <summary>
        /// Nulling the engine makes CompareCommandLine skip the engine step until the next rebuild,
        /// and the flag makes EnsureDedupEngineBuilt rebuild. No lock is taken, so this can run
        /// during a rebuild; the flag order inside that method covers that case.
        /// </summary>
        internal static void MarkDedupEngineDirty()
        {
            _dedupeEng = null;
            _dedupDirty = true;
        }

        // Ensure the engine exists & is fresh; cheap for single checks, important for batches
        internal static void EnsureDedupEngineBuilt()
        {
            // Fast path: a present engine and a clear flag return without locking.
            try
            {
                var eng = _dedupeEng;
                if (!_dedupDirty && eng != null) return;

                lock (_dedupSync)
                {
                    // Double-check after lock to avoid redundant rebuilds
                    eng = _dedupeEng;
                    if (!_dedupDirty && eng != null) return;
                    // Cleared before the allow list is read, so that a change marked meanwhile rebuilds again.
                    _dedupDirty = false;

                    // Materialize once per rebuild
                    var allow = CurrentData.GetAllowCommandLinesOnly();
                    // With a null or empty allow list the engine stays null. Because the fast path
                    // needs a non-null engine, each later call takes the lock and reads the list
                    // again until it has entries.
                    if (allow == null || allow.Count == 0)
                    {
                        _dedupeEng = null;
                        return;
                    }

                    // The index is built completely before the reference is published, so readers
                    // never see a partly built engine.
                    var newEng = new CommandLineDeduper.Engine(DeduperOpts);
                    newEng.BuildIndex(allow);
                    _dedupeEng = newEng;
                }
            }
            catch (Exception)
            {
                // Setting the flag again makes the next call retry; _dedupeEng keeps whatever
                // value it had before the failure.
                _dedupDirty = true;
            }
        }

        /// <summary>
        /// Compares whether the command line for a process container is authorized.
        /// </summary>
        /// <param name="VC">Process container</param>
        /// <returns>True if authorized command line.</returns>
        internal static bool CompareCommandLine(ProcessContainer VC)
        {
            // Any exception yields false, including the NullReferenceException raised when a rule
            // calls Equals or StartsWith on a null path or signer name.
            try
            {
                ProcessItem newProcess = VC?.newProcess;
                if (newProcess == null) return false;

                string processCommandLine = newProcess.CommandLine?.ToString();
                if (string.IsNullOrEmpty(processCommandLine)) return false;

                // Only this lowercased copy is lowercase; rules that read ProcessPath,
                // ParentProcessPath, SignerName or the parsed Arguments compare the original
                // values case-sensitively.
                processCommandLine = processCommandLine.ToLower();
                // Non-empty lines of one to four characters are accepted without further checks;
                // null or empty lines were already rejected.
                if (processCommandLine.Length < 5) return true;

                /* fast pass for commonly witnessed command lines */
                if (processCommandLine.Contains(cz.bhv("", 2)) && processCommandLine.Contains(cz.bhv("", 3)) && DalrilinVmPattern.IsMatch(processCommandLine) &&
                    CurrentData.IsWebApp(VC.newProcess.ParentProcessPath) == 1) return true;
                // Every rule down to the table loops returns true, so their order only decides
                // which one answers first. A rule that throws ends the method with false before
                // any later rule runs.
                if (VC.newProcess.ProcessPath.StartsWith(cz.bhv("", 0)) && VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 7)) && processCommandLine.Contains(cz.bhv("", 0))) return true;
                // The nested ifs act as one AND; the innermost test also requires a total length
                // of exactly 76 characters.
                if (VC.newProcess.ProcessPath.Equals(cz.bhv("", 8)))
                    if (VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 5)) || VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 0)))
                        if (processCommandLine.StartsWith(cz.bhv("", 5)) && processCommandLine.EndsWith(cz.bhv("", 5)) && processCommandLine.Length == 76) return true;
                if (VC.newProcess.ProcessPath.Equals(cz.bhv("", 0)) && VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 2)) && processCommandLine.StartsWith(cz.bhv("", 6))) return true;
                if (VC.newProcess.ProcessPath.Equals(cz.bhv("", 0)) && VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 1))) return true;
                if (VC.newProcess.ProcessPath.Equals(cz.bhv("", 8)) && VC.newProcess.ParentProcessPath.StartsWith(cz.bhv("", 2))) return true;
                if (VC.newProcess.ProcessName.Equals(cz.bhv("", 2)) && VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 8)) && processCommandLine.StartsWith(cz.bhv("", 7))) return true;
                if (VC.newProcess.ProcessPath.Equals(cz.bhv("", 5)) && VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 7)))
                    if (processCommandLine.StartsWith(cz.bhv("", 0)) || processCommandLine.StartsWith(cz.bhv("", 8)))
                        if (processCommandLine.EndsWith(cz.bhv("", 1))) return true;
                // These rules read the parsed Process and Arguments parts rather than the
                // lowercased line; each Replace removes one substring before the prefix test.
                if (VC.newProcess.CommandLine.Process.ToString().Equals(cz.bhv("", 8)) || VC.newProcess.CommandLine.Process.ToString().Equals(cz.bhv("", 7)))
                    if (VC.newProcess.CommandLine.Arguments.ToString().Replace(cz.bhv("", 7), "").StartsWith(cz.bhv("", 8)) ||
                        VC.newProcess.CommandLine.Arguments.ToString().Replace(cz.bhv("", 1), "").StartsWith(cz.bhv("", 5)) ||
                        VC.newProcess.CommandLine.Arguments.ToString().Replace(cz.bhv("", 0), "").StartsWith(cz.bhv("", 2)) ||
                        VC.newProcess.CommandLine.Arguments.ToString().Replace(cz.bhv("", 3), "").StartsWith(cz.bhv("", 7))) return true;
                if (VC.newProcess.CommandLine.Process.ToString().Equals(cz.bhv("", 4)) && VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 6)))
                    if (VC.newProcess.CommandLine.Arguments.ToString().Replace(cz.bhv("", 0), "").Equals(cz.bhv("", 4)) || VC.newProcess.CommandLine.Arguments.ToString().Equals(cz.bhv("", 8))) return true;
                if (VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 4)) && VC.newProcess.ProcessPath.Equals(cz.bhv("", 8)) && VC.newProcess.CommandLine.Arguments.Equals(cz.bhv("", 5))) return true;
                if (processCommandLine.Contains(cz.bhv("", 3)) && processCommandLine.Contains(cz.bhv("", 4))) return true;

                if (processCommandLine.StartsWith(cz.bhv("", 3)) && processCommandLine.Contains(cz.bhv("", 0))) return true;
                // Needs the parent path, a signer substring and an argument containing the user's
                // local application data path plus a suffix. The last group passes when the
                // process path is one of two constants or when the arguments contain the process's
                // own path.
                if (VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 0)) &&
                    VC.SignerName.Contains(cz.bhv("", 8)) &&
                    VC.newProcess.CommandLine.Arguments.Contains(CurrentData.userLocalApplicationData + cz.bhv("", 5)) &&
                    (VC.newProcess.ProcessPath.Equals(cz.bhv("", 0)) || VC.newProcess.ProcessPath.Equals(cz.bhv("", 7)) ||
                    VC.newProcess.CommandLine.Arguments.Contains(VC.newProcess.ProcessPath))) return true;

                if (VC.newProcess.ProcessPath.Equals(cz.bhv("", 3)) && VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 4)) &&
                    VC.SignerName.Contains(cz.bhv("", 4)) &&
                    processCommandLine.Contains(cz.bhv("", 4))) return true;

                if (VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 3)) && (VC.newProcess.ProcessPath.Equals(cz.bhv("", 0)) || VC.newProcess.ProcessPath.Equals(cz.bhv("", 5)))) return true;

                if (VC.newProcess.ParentProcessPath.EndsWith(cz.bhv("", 0)) && processCommandLine.StartsWith(cz.bhv("", 0)) && processCommandLine.Contains(cz.bhv("", 6))) return true;
                if (VC.newProcess.ProcessPath.Equals(cz.bhv("", 1)) && VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 4)) && processCommandLine.Contains(cz.bhv("", 8))) return true;
                if (VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 0)) && VC.newProcess.ProcessPath.Equals(cz.bhv("", 8)) &&
                    (processCommandLine.Equals(cz.bhv("", 2)) || processCommandLine.Equals(cz.bhv("", 2)) || processCommandLine.Equals(cz.bhv("", 6)) || processCommandLine.Equals(cz.bhv("", 2)) || processCommandLine.Equals(cz.bhv("", 1)) || processCommandLine.Equals(cz.bhv("", 6)) || processCommandLine.Equals(cz.bhv("", 8)) || processCommandLine.Equals(cz.bhv("", 3)) || processCommandLine.Equals(cz.bhv("", 5)) || processCommandLine.Equals(cz.bhv("", 1)) || processCommandLine.Equals(cz.bhv("", 5)) || processCommandLine.Equals(cz.bhv("", 4)) || processCommandLine.Equals(cz.bhv("", 7)) || processCommandLine.Equals(cz.bhv("", 7)))) return true;
                if (VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 7)) && VC.newProcess.ProcessPath.Equals(cz.bhv("", 7)) && processCommandLine.Equals(cz.bhv("", 3))) return true;
                if (VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 0)) && VC.newProcess.ProcessPath.Equals(cz.bhv("", 7)) &&
                    (processCommandLine.Equals(cz.bhv("", 6)) || processCommandLine.Equals(cz.bhv("", 7)))) return true;
                if (VC.newProcess.ParentProcessPath.Equals(cz.bhv("", 7)) && VC.newProcess.ProcessPath.Equals(cz.bhv("", 3)) &&
                    (processCommandLine.Equals(cz.bhv("", 0)) || processCommandLine.Equals(cz.bhv("", 6)) || processCommandLine.Equals(cz.bhv("", 4)))) return true;


                // Passes only when CurrentData.IsProgramFilesProcess is true and
                // IsAWebAppOrVulnerableApp is false for the parent path, and the line starts with
                // one of three prefixes.
                if (!CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ParentProcessPath) &&
                    CurrentData.IsProgramFilesProcess(VC.newProcess.ParentProcessPath) &&
                   (processCommandLine.StartsWith(cz.bhv("", 3)) || processCommandLine.StartsWith(cz.bhv("", 7)) || processCommandLine.StartsWith(cz.bhv("", 6)))
                ) return true;


                if (VC.newProcess.ProcessPath.Equals(cz.bhv("", 7)) && processCommandLine.Contains(cz.bhv("", 1))) return true;

                if (processCommandLine.StartsWith(cz.bhv("", 3)) && processCommandLine.EndsWith(cz.bhv("", 4))) return true;
                if (processCommandLine.StartsWith(cz.bhv("", 3)) && processCommandLine.EndsWith(cz.bhv("", 6))) return true;

                // Tables are scanned in order: exact match, then substring, then prefix.
                string[] exactCmds = AllowedExactCommandLines;
                for (int i = 0; i < exactCmds.Length; i++)
                    if (processCommandLine.Equals(exactCmds[i])) return true;

                string[] fragments = AllowedCommandLineFragments;
                for (int i = 0; i < fragments.Length; i++)
                    if (processCommandLine.Contains(fragments[i])) return true;

                string[] ignoreCommandLines = FirefoxIgnoreCommandLines;
                // NormalizeArgs is recomputed on every iteration, on the same input.
                for (int i = 0; i < ignoreCommandLines.Length; i++)
                    if (processCommandLine.StartsWith(ignoreCommandLines[i]) || NormalizeArgs(processCommandLine).StartsWith(ignoreCommandLines[i])) return true;

                // Runs before the engine reference is read, so a change marked since the last call
                // is rebuilt first.
                EnsureDedupEngineBuilt();

                // Read once into a local, so a concurrent MarkDedupEngineDirty that nulls the
                // field cannot cause a null dereference between the check and the call.
                var dedupeEng = _dedupeEng;
                if (dedupeEng != null)
                {
                    CommandLineDeduper.Normalized _;
                    if (dedupeEng.IsDuplicate(processCommandLine, out _, null))
                        return true;
                }


                // Example: with a canonical form and a cached entry of 50 characters each, the
                // average length is 50, so a distance of 9 gives 0.18 and passes, while 10 gives
                // 0.2 and fails.
                if (processCommandLine.Length > 14)
                {
                    string canonical = CommandLineDeduper.Normalize(processCommandLine, DeduperOpts).Canonical;

                    string[] cachedCmds = AllowCommandLines;
                    for (int i = 0; i < cachedCmds.Length; i++)
                        if (EditRatio(canonical, cachedCmds[i]) < 0.2) return true;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Strips one level of matching double or single quotes and keeps their contents, so "a b"
        /// 'c' becomes a b c; an unmatched quote stays. The IgnoreCase option does not change the
        /// result here.
        /// </summary>
        private static string NormalizeArgs(string s)
        {
            return System.Text.RegularExpressions.Regex.Replace(s, @"""([^""]*)""|'([^']*)'", "$1$2", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Returns distance divided by average length: 0 when both strings are empty, 1.0 when
        /// exactly one is empty or the distance exceeds the band.
        /// </summary>
        private static double EditRatio(string s, string t)
        {
            if (s == null) s = string.Empty;
            if (t == null) t = string.Empty;
            int n = s.Length, m = t.Length;
            if (n == 0 && m == 0) return 0.0;
            if (n == 0 || m == 0) return 1.0;

            double avg = (n + m) / 2.0;
            // The band k is 20 percent of the average length, clamped to 1..80. Up to an average
            // of 400 any distance above k would give a ratio above 0.2 anyway. Beyond that the cap
            // rules: at lengths of 500 each, a distance of 90 would be 0.18, but it exceeds 80, so
            // 1.0 is returned.
            int k = (int)Math.Ceiling(avg * 0.2); 
            if (k < 1) k = 1;
            if (k > 80) k = 80;                    

            int dist = LevenshteinWithin(s, t, k);
            if (dist < 0) return 1.0;
            return dist / avg;
        }

        /// <summary>
        /// Banded Levenshtein distance using two rolling rows; it returns -1 as soon as the
        /// distance is certain to exceed K.
        /// </summary>
        private static int LevenshteinWithin(string s, string t, int K)
        {
            if (s == null) s = string.Empty;
            if (t == null) t = string.Empty;
            int n = s.Length, m = t.Length;

            // Each unit of length difference costs at least one edit, so a difference above K
            // already rules out a match.
            if (Math.Abs(n - m) > K) return -1;

            // Swapping makes the rows the size of the shorter string.
            if (n > m) { var x = s; s = t; t = x; n = s.Length; m = t.Length; }

            int[] prev = new int[n + 1];
            int[] curr = new int[n + 1];
            for (int i = 0; i <= n; i++) prev[i] = i;

            for (int j = 1; j <= m; j++)
            {
                char tj = t[j - 1];
                curr[0] = j;
                int best = curr[0];
                // Only cells with |i - j| <= K are computed; the others hold K + 1, a value above
                // the limit, so neighbours reading them treat them as too far.
                int iLow = Math.Max(1, j - K);
                int iHigh = Math.Min(n, j + K);

                for (int i = 1; i <= iHigh; i++)
                {
                    int val;
                    if (i < iLow)
                    {
                        curr[i] = K + 1; 
                        continue;
                    }
                    int cost = s[i - 1] == tj ? 0 : 1;
                    int del = prev[i] + 1;
                    int ins = curr[i - 1] + 1;
                    int sub = prev[i - 1] + cost;
                    val = del < ins ? del : ins;
                    if (sub < val) val = sub;
                    curr[i] = val;
                    if (val < best) best = val;
                }

                for (int i = iHigh + 1; i <= n; i++) curr[i] = K + 1;

                // Each cell of the next row is at least the minimum of this row, so if every cell
                // here exceeds K the final distance must exceed it too.
                if (best > K) return -1;

                // After the swap prev holds the row just finished, which the next j and the final
                // result read.
                var tmp = prev; prev = curr; curr = tmp;
            }

            // prev[n] is the last computed cell, the full distance between the two strings.
            if (prev[n] > K) return -1;
            return prev[n];
        }
    }
}

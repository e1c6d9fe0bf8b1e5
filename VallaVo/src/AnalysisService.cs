/*
 * Picks a verdict for a file or command line by querying up to three models in turn and merges
 * concurrent identical requests into one scan. AnalyzeWithModelSelectionAsync either runs
 * AnalyzeWithModelSelectionCore directly or shares one lazily started task per CoalesceKey through
 * a static dictionary, which the owning caller empties once its await ends. The core checks the
 * token budget, then calls AnalyzeAsync for models 0, 1 and 2. It returns early when a successful
 * result meets the confidence threshold, otherwise picks the most confident one and may store it
 * through AddToSQLDatabase. AnalyzeAsync first reuses stored scores, then builds prompt lines,
 * sends them through SendToLLM and parses the reply with GetFinalVerdict. Settings read from
 * CurrentData shape both the key and the request.
 */
namespace VallaVo
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using Features;
    using CyberLock.API;

    /// <summary>
    /// Holds only static members; callers enter through AnalyzeWithModelSelectionAsync, and every
    /// other member serves that pipeline or is reused for prompt building, token estimates and
    /// reply parsing.
    /// </summary>
    internal class AnalysisService
    {
        /// <summary>
        /// In-flight coalescing for scans. Concurrent callers with the same analysis parameters share one
        /// underlying scan task. The owner removes the dictionary entry when the task completes.
        /// </summary>
        private static readonly ConcurrentDictionary<CoalesceKey, Lazy<Task<(AnalysisResult Result, int ModelUsed)>>> CoalescedScans =
            new ConcurrentDictionary<CoalesceKey, Lazy<Task<(AnalysisResult Result, int ModelUsed)>>>();

        /// <summary>
        /// Wrapper around the scan pipeline: identical inputs share one completion (thread-safe).
        /// Callers with a notify callback do not participate in coalescing.
        /// </summary>
        internal static async Task<(AnalysisResult Result, int ModelUsed)> AnalyzeWithModelSelectionAsync(
            int instructionType,
            string filePath,
            string fileHash,
            string commandLine,
            string filePublisher,
            long fileSize,
            string parentProcessPath,
            double llmResultThreshold,
            Action<string> notifyCallback = null,
            bool allowInFlightCoalescing = true)
        {
            // The shared task is always built with a null callback, as the factory below shows, so
            // a caller wanting progress messages, or one that opts out, runs a private scan and
            // gets the core's result object back without a copy.
            if (!allowInFlightCoalescing || notifyCallback != null)
            {
                return await AnalyzeWithModelSelectionCore(
                        instructionType,
                        filePath,
                        fileHash,
                        commandLine,
                        filePublisher,
                        fileSize,
                        parentProcessPath,
                        llmResultThreshold,
                        notifyCallback)
                    .ConfigureAwait(false);
            }

            // The key covers every argument plus the extension, a canonical command-line hash and
            // the current skill level, analysis type and verdict type. A settings change while a
            // scan is in flight therefore produces a new key, and the next request starts a
            // separate scan.
            var scanKey = CoalesceKey.Create(
                instructionType,
                filePath,
                fileHash,
                commandLine,
                filePublisher,
                fileSize,
                parentProcessPath,
                llmResultThreshold);

            // ExecutionAndPublication makes the factory run at most once even when several joined
            // callers read Value at the same moment, so one AnalyzeWithModelSelectionCore call
            // serves them all.
            var lazy = new Lazy<Task<(AnalysisResult Result, int ModelUsed)>>(
                () => AnalyzeWithModelSelectionCore(
                    instructionType,
                    filePath,
                    fileHash,
                    commandLine,
                    filePublisher,
                    fileSize,
                    parentProcessPath,
                    llmResultThreshold,
                    notifyCallback: null),
                LazyThreadSafetyMode.ExecutionAndPublication);

            // When an entry already exists, GetOrAdd returns it and the Lazy built above is
            // discarded unused; otherwise this caller's Lazy becomes the shared one.
            var shared = CoalescedScans.GetOrAdd(scanKey, lazy);
            // Only the caller whose own Lazy was stored counts as owner; only the owner keeps
            // token counts and removes the dictionary entry.
            var isOwner = ReferenceEquals(lazy, shared);
            try
            {
                // Every joined caller awaits the same task, so if the core throws, each of them
                // receives the exception, and the owner's finally block still removes the entry.
                var completed = await shared.Value.ConfigureAwait(false);
                // Each caller, the owner included, gets its own copy, so changing the Lines list
                // or token fields of one result leaves the others alone.
                var resultForCaller = CloneResult(completed.Result);

                // Callers joining a shared completion do not report token usage.
                if (!isOwner && resultForCaller != null)
                {
                    // Only the owner's copy keeps the estimates, so across all callers of one
                    // shared scan the request and response counts appear once.
                    resultForCaller.RequestTokens = 0;
                    resultForCaller.ResponseTokens = 0;
                }
                return (resultForCaller, completed.ModelUsed);
            }
            finally
            {
                // Removal happens after the owner's await finishes, whether it succeeded or threw.
                // Callers that already hold the task still finish normally, and a request made
                // after removal starts a fresh scan, so nothing is kept once the flight ends.
                if (isOwner)
                    CoalescedScans.TryRemove(scanKey, out _);
            }
        }

        /// <summary>
        /// Copy for coalesced scans: copies every field and creates a new <see cref="AnalysisResult.Lines"/> list.
        /// </summary>
        private static AnalysisResult CloneResult(AnalysisResult src)
        {
            // A null result passes through as null, which the caller above checks before zeroing
            // token counts.
            if (src == null)
                return null;

            // A shallow copy: strings are immutable, MalwareType and MalwareName stay shared
            // object references, and only Lines gets a new list, which holds the same string
            // items.
            return new AnalysisResult
            {
                FinalScore = src.FinalScore,
                Verdict = src.Verdict,
                Confidence = src.Confidence,
                MalwareType = src.MalwareType,
                MalwareName = src.MalwareName,
                AnalysisReport = src.AnalysisReport,
                FilePublisher = src.FilePublisher,
                AnalysisSuccessful = src.AnalysisSuccessful,
                RequestTokens = src.RequestTokens,
                ResponseTokens = src.ResponseTokens,
                Lines = src.Lines != null ? new List<string>(src.Lines) : null,
                ErrorMessage = src.ErrorMessage
            };
        }

        /// <summary>
        /// Value-equality key for in-flight scans: two keys match only when every field matches,
        /// with strings compared ordinally after null has been turned into the empty string.
        /// </summary>
        private sealed class CoalesceKey : IEquatable<CoalesceKey>
        {
            private readonly int instructionType;
            private readonly string filePath;
            private readonly string fileHash;
            private readonly string commandLine;
            /// <summary>
            /// Filled only for Instr2 requests; other instruction types always carry the empty
            /// string here.
            /// </summary>
            private readonly string canonicalTelemetryHash;
            private readonly string filePublisher;
            private readonly long fileSize;
            private readonly string parentProcessPath;
            private readonly string extension;
            private readonly double llmResultThreshold;
            private readonly int userSkillLevel;
            private readonly int analysisType;
            private readonly int verdictType;

            private CoalesceKey(
                int instructionType,
                string filePath,
                string fileHash,
                string commandLine,
                string canonicalTelemetryHash,
                string filePublisher,
                long fileSize,
                string parentProcessPath,
                string extension,
                double llmResultThreshold,
                int userSkillLevel,
                int analysisType,
                int verdictType)
            {
                this.instructionType = instructionType;
                // Null and empty inputs become the same key value, so a request with a null path
                // and one with "" share a scan. This also keeps
                // StringComparer.Ordinal.GetHashCode, which throws on null, from ever receiving
                // null.
                this.filePath = filePath ?? string.Empty;
                this.fileHash = fileHash ?? string.Empty;
                this.commandLine = commandLine ?? string.Empty;
                this.canonicalTelemetryHash = canonicalTelemetryHash ?? string.Empty;
                this.filePublisher = filePublisher ?? string.Empty;
                this.fileSize = fileSize;
                this.parentProcessPath = parentProcessPath ?? string.Empty;
                this.extension = extension ?? string.Empty;
                this.llmResultThreshold = llmResultThreshold;
                this.userSkillLevel = userSkillLevel;
                this.analysisType = analysisType;
                this.verdictType = verdictType;
            }

            /// <summary>
            /// Computes the derived fields and reads the three CurrentData settings at call time;
            /// AnalyzeAsync reads those settings again later, while the scan runs.
            /// </summary>
            internal static CoalesceKey Create(
                int instructionType,
                string filePath,
                string fileHash,
                string commandLine,
                string filePublisher,
                long fileSize,
                string parentProcessPath,
                double llmResultThreshold)
            {
                var canonicalHash = string.Empty;
                // Only command-line requests get a canonical hash. If the normalizer throws or
                // returns null, the hash is empty, so key creation does not fail at this step.
                // Because the raw command line is compared as well, the hash can only separate
                // keys further; it cannot merge two different command lines.
                if (instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr2)
                {
                    try
                    {
                        var normalized = CommandLineDeduper.Normalize(commandLine);
                        canonicalHash = normalized?.CanonicalHash ?? string.Empty;
                    }
                    catch
                    {
                        canonicalHash = string.Empty;
                    }
                }

                return new CoalesceKey(
                    instructionType,
                    filePath,
                    fileHash,
                    commandLine,
                    canonicalHash,
                    filePublisher,
                    fileSize,
                    parentProcessPath,
                    Path.GetExtension(filePath),
                    llmResultThreshold,
                    CurrentData.UserSkillLevel,
                    CurrentData.AnalysisType,
                    CurrentData.VerdictType);
            }

            /// <summary>
            /// Compares the same thirteen fields that GetHashCode mixes, each with the same
            /// comparer, so keys that are equal always hash alike. The threshold uses
            /// double.Equals, under which two NaN values count as equal.
            /// </summary>
            public bool Equals(CoalesceKey other)
            {
                if (other == null) return false;
                if (ReferenceEquals(this, other)) return true;
                return instructionType == other.instructionType
                       && string.Equals(filePath, other.filePath, StringComparison.Ordinal)
                       && string.Equals(fileHash, other.fileHash, StringComparison.Ordinal)
                       && string.Equals(commandLine, other.commandLine, StringComparison.Ordinal)
                       && string.Equals(canonicalTelemetryHash, other.canonicalTelemetryHash, StringComparison.Ordinal)
                       && string.Equals(filePublisher, other.filePublisher, StringComparison.Ordinal)
                       && fileSize == other.fileSize
                       && string.Equals(parentProcessPath, other.parentProcessPath, StringComparison.Ordinal)
                       && string.Equals(extension, other.extension, StringComparison.Ordinal)
                       && llmResultThreshold.Equals(other.llmResultThreshold)
                       && userSkillLevel == other.userSkillLevel
                       && analysisType == other.analysisType
                       && verdictType == other.verdictType;
            }

            public override bool Equals(object obj) => Equals(obj as CoalesceKey);

            /// <summary>
            /// Classic 17/31 combine; unchecked lets the product wrap around instead of throwing on
            /// overflow. For example, 17 * 31 plus the instruction type's hash starts the chain,
            /// and each later field multiplies the running value by 31 before adding its own hash.
            /// </summary>
            public override int GetHashCode()
            {
                unchecked
                {
                    var hash = 17;
                    hash = hash * 31 + instructionType.GetHashCode();
                    hash = hash * 31 + StringComparer.Ordinal.GetHashCode(filePath);
                    hash = hash * 31 + StringComparer.Ordinal.GetHashCode(fileHash);
                    hash = hash * 31 + StringComparer.Ordinal.GetHashCode(commandLine);
                    hash = hash * 31 + StringComparer.Ordinal.GetHashCode(canonicalTelemetryHash);
                    hash = hash * 31 + StringComparer.Ordinal.GetHashCode(filePublisher);
                    hash = hash * 31 + fileSize.GetHashCode();
                    hash = hash * 31 + StringComparer.Ordinal.GetHashCode(parentProcessPath);
                    hash = hash * 31 + StringComparer.Ordinal.GetHashCode(extension);
                    hash = hash * 31 + llmResultThreshold.GetHashCode();
                    hash = hash * 31 + userSkillLevel.GetHashCode();
                    hash = hash * 31 + analysisType.GetHashCode();
                    hash = hash * 31 + verdictType.GetHashCode();
                    return hash;
                }
            }
        }

        /// <summary>
        /// Tries models 0, 1 and 2 in that order, stopping at the first successful result whose
        /// absolute confidence reaches llmResultThreshold. Otherwise it picks the best successful
        /// result and decides whether to store it. It returns the chosen result with its model
        /// index, or -1 when the token budget blocks every call.
        /// </summary>
        private static async Task<(AnalysisResult Result, int ModelUsed)> AnalyzeWithModelSelectionCore(
            int instructionType,
            string filePath,
            string fileHash,
            string commandLine,
            string filePublisher,
            long fileSize,
            string parentProcessPath,
            double llmResultThreshold,
            Action<string> notifyCallback = null)
        {
            // With fewer than 2500 tokens left, no model is called. The synthetic result has
            // FinalScore -2500, confidence 0 and AnalysisSuccessful false, and its model index is
            // -1.
            if (CurrentData.CurrentTokens < 2500)
            {
                notifyCallback?.Invoke("No more tokens left.");
                return (new AnalysisResult
                    {
                        FinalScore = -2500,
                        Verdict = "benign",
                        Confidence = 0,
                        AnalysisReport = "[analysis skipped - insufficient token budget]",
                        FilePublisher = filePublisher ?? "[analysis skipped]",
                        AnalysisSuccessful = false,
                        ErrorMessage = "Not enough tokens left."
                    }, -1);
            }

            // Gathers one (model index, FinalScore) pair per successful model, in call order, so
            // it can only ever hold the subsets 0, 01, 012, 1, 12, 02 or 2. It goes to the
            // database and drives the storage check below.
            var completedResults = new List<Tuple<int, int>>();
            // Becomes true whenever a model call throws, and from then on no result of this run is
            // written to the database.
            var usedFallback = false;

            /* try fast model first */
            AnalysisResult fastResult = null;
            try
            {
                // Task.Run with an async lambda unwraps to Task<AnalysisResult>, so the await
                // yields the result itself; AnalyzeAsync returns a non-null object whenever it
                // does not throw.
                fastResult = await Task.Run(() => AnalyzeAsync(0, instructionType, filePath, fileHash, commandLine, filePublisher, fileSize, parentProcessPath));

                if (fastResult.AnalysisSuccessful)
                {
                    completedResults.Add(Tuple.Create(0, fastResult.FinalScore));
                    // The threshold is compared with the absolute confidence. For example, with a
                    // threshold of 80, a confidence of 85 ends the run here with model 0, while 70
                    // moves on to model 1.
                    if (Math.Abs(fastResult.Confidence) >= llmResultThreshold)
                    {
                        notifyCallback?.Invoke($"OpenAI 4.1 Nano result: {fastResult.Verdict} with sufficient confidence [{fastResult.Confidence}%]! Let's see if we can get lucky...");
                        if (!usedFallback)
                        {
                            // An early accept stores the result together with a completedResults
                            // list that holds only model 0's entry.
                            AddToSQLDatabase(fastResult, instructionType, completedResults, filePath, fileHash, commandLine, fileSize, parentProcessPath);
                        }
                        else
                        {
                            notifyCallback?.Invoke("No tokens to spare. Let's see if we get lucky...");
                        }
                        return (fastResult, 0);
                    }
                    else
                    {
                        notifyCallback?.Invoke($"Discarding OpenAI 4.1 Nano result: {fastResult.Verdict} with low confidence [{fastResult.Confidence}%] in comparison to threshold [{llmResultThreshold}%].");
                    }
                }
                else
                {
                    notifyCallback?.Invoke("Not able to retrieve OpenAI 4.1 Nano result.");
                }
            }
            catch (Exception ex)
            {
                // A thrown error from model 0 still lets models 1 and 2 run, but it blocks storage
                // for the rest of this call.
                usedFallback = true;
                notifyCallback?.Invoke("Not able to retrieve OpenAI 4.1 Nano result: " + ex.Message + ".");
            }

            // Keeps bestResult non-null for the final checks: it is model 0's result even when
            // unsuccessful, or an empty failed result when model 0 threw.
            AnalysisResult bestResult = fastResult ?? new AnalysisResult
            {
                AnalysisSuccessful = false
            };
            var bestModel = 0;

            /* try fallback model */
            AnalysisResult fallbackResult = null;
            try
            {
                // Model 1 runs whenever model 0 did not end the call above.
                fallbackResult = await Task.Run(() => AnalyzeAsync(1, instructionType, filePath, fileHash, commandLine, filePublisher, fileSize, parentProcessPath));

                if (fallbackResult.AnalysisSuccessful)
                {
                    completedResults.Add(Tuple.Create(1, fallbackResult.FinalScore));
                    // A successful model 1 result becomes the best one even when it falls short of
                    // the threshold.
                    bestResult = fallbackResult;
                    bestModel = 1;
                    if (Math.Abs(fallbackResult.Confidence) >= llmResultThreshold)
                    {
                        notifyCallback?.Invoke($"Sonnet 4.6 result: {fallbackResult.Verdict} with sufficient confidence [{fallbackResult.Confidence}%]! Let's see if we can get lucky...");
                        // Here usedFallback is true when model 0 threw, so a confident model 1
                        // result is returned without being stored.
                        if (!usedFallback)
                        {
                            AddToSQLDatabase(fallbackResult, instructionType, completedResults, filePath, fileHash, commandLine, fileSize, parentProcessPath);
                        }
                        else
                        {
                            notifyCallback?.Invoke("No tokens to spare. Let's see if we get lucky...");
                        }
                        return (fallbackResult, 1);
                    }
                    else
                    {
                        notifyCallback?.Invoke($"Sonnet 4.6 result: {fallbackResult.Confidence}% confidence on {fallbackResult.Verdict} in comparison to threshold [{llmResultThreshold}%]. Discarded unreliable result.");
                    }
                }
                else
                {
                    notifyCallback?.Invoke($"Not able to retrieve Sonnet 4.6 result.");
                }
            }
            catch (Exception ex)
            {
                usedFallback = true;
                notifyCallback?.Invoke("Not able to retrieve Sonnet 4.6 result: " + ex.Message + "!");
            }

            /* try hybrid model */
            AnalysisResult hybridResult = null;
            try
            {
                // Model 2 runs only when neither earlier model ended the call; any successful
                // model 0 or 1 result seen here is below the threshold.
                hybridResult = await Task.Run(() => AnalyzeAsync(2, instructionType, filePath, fileHash, commandLine, filePublisher, fileSize, parentProcessPath));

                if (hybridResult.AnalysisSuccessful)
                {
                    completedResults.Add(Tuple.Create(2, hybridResult.FinalScore));
                    bestResult = hybridResult;
                    bestModel = 2;

                    // Use the most confident of all successful results
                    var results = new List<(double absConfidence, AnalysisResult result, int modelIndex)>();
                    if (fastResult?.AnalysisSuccessful == true)
                        results.Add(((double)Math.Abs(fastResult.Confidence), fastResult, 0));
                    if (fallbackResult?.AnalysisSuccessful == true)
                        results.Add(((double)Math.Abs(fallbackResult.Confidence), fallbackResult, 1));
                    results.Add(((double)Math.Abs(hybridResult.Confidence), hybridResult, 2));

                    var maxAbsConfidence = results.Max(r => r.absConfidence);
                    // Ties on absolute confidence go first to model 1, then to model 0, then to
                    // model 2. For example, with scores of 70 for model 0, 75 for model 1 and 75
                    // for model 2, model 1 wins; with 70, 60 and 65, model 0 wins.
                    var tieOrdered = results
                        .Where(r => r.absConfidence == maxAbsConfidence)
                        .OrderBy(r => r.modelIndex == 1 ? 0 : r.modelIndex == 0 ? 1 : r.modelIndex == 2 ? 2 : 3)
                        .ToList();

                    bestResult = tieOrdered.First().result;
                    bestModel = tieOrdered.First().modelIndex;

                    notifyCallback?.Invoke($"InternetVallaVo result: {hybridResult.Confidence}% confidence on {hybridResult.Verdict}. Best result: {bestResult.Verdict} [{bestResult.Confidence}%] from model {bestModel}.");
                }
                else
                {
                    // Without a successful model 2 result, the choice is by availability rather
                    // than confidence: model 1 first, then model 0.
                    if (fallbackResult?.AnalysisSuccessful == true)
                    {
                        bestResult = fallbackResult;
                        bestModel = 1;
                        notifyCallback?.Invoke($"Using best available result: {bestResult.Verdict} [{bestResult.Confidence}%] from model {bestModel}.");
                    }
                    else if (fastResult?.AnalysisSuccessful == true)
                    {
                        bestResult = fastResult;
                        bestModel = 0;
                        notifyCallback?.Invoke($"Using best available result: {bestResult.Verdict} [{bestResult.Confidence}%] from model {bestModel}.");
                    }
                    else
                    {
                        // When no model succeeded, bestResult stays model 0's failed result or the
                        // empty placeholder, and bestModel stays 0.
                        notifyCallback?.Invoke($"No considerable results could be gathered.");
                    }
                }
            }
            catch (Exception ex)
            {
                // A thrown error from model 2 falls back the same way as an unsuccessful result,
                // but it also blocks storage.
                usedFallback = true;
                notifyCallback?.Invoke("Not able to retrieve InternetVallaVo result: " + ex.Message + "!");

                if (fallbackResult?.AnalysisSuccessful == true)
                {
                    bestResult = fallbackResult;
                    bestModel = 1;
                    notifyCallback?.Invoke($"Using best available result: {bestResult.Verdict} [{bestResult.Confidence}%] from model {bestModel}.");
                }
                else if (fastResult?.AnalysisSuccessful == true)
                {
                    bestResult = fastResult;
                    bestModel = 0;
                    notifyCallback?.Invoke($"Using best available result: {bestResult.Verdict} [{bestResult.Confidence}%] from model {bestModel}.");
                }
                else
                {
                    notifyCallback?.Invoke($"No considerable results could be gathered.");
                }
            }

            // Because && binds tighter than ||, this is true only when the successful models are
            // exactly {0}, {0,1} or {0,1,2}. For example, {0,2} after a failed model 1 gives
            // false, and so does any set without model 0.
            bool isExactDivergence = completedResults.Count == 1 && completedResults.Any(r => r.Item1 == 0) ||
                                     completedResults.Count == 2 && completedResults.Any(r => r.Item1 == 0) && completedResults.Any(r => r.Item1 == 1) ||
                                     completedResults.Count == 3 && completedResults.Any(r => r.Item1 == 0) && completedResults.Any(r => r.Item1 == 1) && completedResults.Any(r => r.Item1 == 2);

            bool diverge = isExactDivergence;

            // Storage needs three things: no model threw, the chosen result succeeded, and the set
            // of successful models matches one of the three allowed sets.
            if (!usedFallback && bestResult.AnalysisSuccessful && diverge)
            {
                AddToSQLDatabase(bestResult, instructionType, completedResults, filePath, fileHash, commandLine, fileSize, parentProcessPath);
                notifyCallback?.Invoke($"Result of model {bestModel} stored. Let's see if we get lucky...");
            }
            else
            {
                // The label checks thrown errors first, then an unsuccessful best result. Any
                // remaining refusal, including a successful result whose set of successful models
                // did not match, is reported as "low confidence".
                string applied_rule = usedFallback ? "divergence" : !bestResult.AnalysisSuccessful ? "inconclusive" : "low confidence";
                notifyCallback?.Invoke($"Due to {applied_rule}, result is not stored. Let's see if we get lucky...");
            }

            // A run in which nothing succeeded still returns model index 0, so callers must check
            // AnalysisSuccessful rather than the index.
            return (bestResult, bestModel);
        }

        /// <summary>
        /// Always returns a non-null result unless reading a text file throws. Failures set
        /// ErrorMessage and leave AnalysisSuccessful false. Stored scores are used before any model
        /// request, and the prompt content depends on the instruction type.
        /// </summary>
        internal static async Task<AnalysisResult> AnalyzeAsync(int model, int instructionType, string filePath, string fileHash, string commandLine, string filePublisher, long fileSize, string parentProcessPath)
        {
            AnalysisResult result = new AnalysisResult();
            result.Lines = new List<string>();
            // DBNull, not null, marks a missing malware type or name, matching the values later
            // passed to the database calls.
            result.MalwareType = DBNull.Value;
            result.MalwareName = DBNull.Value;

            // Applies to every instruction type, so a command-line request also needs its filePath
            // to exist on disk; File.Exists returns false for null or empty paths.
            if (!File.Exists(filePath))
            {
                result.ErrorMessage = $"File does not exist.";
                return result;
            }

            // This check comes before the stored-result lookup, so stored scores are not returned
            // while offline either.
            if (!CurrentData.InternetIsActive)
            {
                result.ErrorMessage = "Internet must be active to perform a full scan.";
                return result;
            }

            // Path.GetExtension keeps the leading dot, which is why the driver check below
            // compares against ".sys".
            var extension = Path.GetExtension(filePath).ToLower();

            var userProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            // string.Replace is ordinal and case-sensitive, so a path whose profile prefix differs
            // in letter case is left unchanged.
            var anonymizedFilePath = filePath.Replace(userProfile, "[user_profile]");

            // fileSize comes from the caller and is not re-read from disk, so a size of zero stops
            // the scan even for command-line requests.
            if (fileSize == 0)
            {
                result.ErrorMessage = "Not enough data to analyze.";
                return result;
            }

            /* If analysis is already on the database */
            if (instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr0 ||
                instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr1)
            {
                // A stored score is a signed confidence for this hash, size and model, where zero
                // means nothing is stored. For example, -87 becomes verdict "benign", confidence
                // 87 and FinalScore -87.
                var llmResult = CurrentData.GetDalrilinLLMResult(
                    CurrentData.DalrilinAnalysisTableName,
                    fileHash,
                    fileSize,
                    model);

                // A zero score falls through to a fresh model analysis below.
                if (llmResult != 0)
                {
                    var (malwareType, malwareName, analysisReport) = SQL.GetMalwareDetails(
                        CurrentData.DalrilinAnalysisTableName,
                        fileHash,
                        fileSize);

                    // File requests use "malware" and "benign"; the command-line branch uses
                    // "malicious" and "trusted".
                    result.Verdict = llmResult > 0 ? "malware" : "benign";
                    result.Confidence = Math.Abs(llmResult);
                    result.AnalysisReport = analysisReport ?? "[analysis report not available]";
                    result.FilePublisher = filePublisher;
                    result.MalwareType = !string.IsNullOrEmpty(malwareType) ? (object)malwareType : DBNull.Value;
                    result.MalwareName = !string.IsNullOrEmpty(malwareName) ? (object)malwareName : DBNull.Value;
                    result.AnalysisSuccessful = true;
                    result.FinalScore = llmResult;

                    return result;
                }
            }
            else if (instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr2)
            {
                string table = CurrentData.DalrilinCommandLinesTableName;

                // The lookup is by the exact command-line text and model index.
                var llmResult = CurrentData.GetDalrilinCommandLineLLMResult(table, commandLine, model);

                if (llmResult != 0)
                {
                    var (malwareType, malwareName, analysisReport) = SQL.GetCommandLineMalwareDetails(
                        table,
                        commandLine);

                    result.Verdict = llmResult > 0 ? "malicious" : "trusted";
                    result.Confidence = Math.Abs(llmResult);
                    result.AnalysisReport = analysisReport ?? "[analysis report not available]";
                    result.FilePublisher = filePublisher;
                    result.MalwareType = !string.IsNullOrEmpty(malwareType) ? (object)malwareType : DBNull.Value;
                    result.MalwareName = !string.IsNullOrEmpty(malwareName) ? (object)malwareName : DBNull.Value;
                    result.AnalysisSuccessful = true;
                    result.FinalScore = llmResult;

                    return result;
                }
            }

            if (instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr2)
            {
                // The command-line prompt is a short header: the anonymized executable path, the
                // parent process path and the command line itself.
                result.Lines.AddRange(new List<string>
                {
                    $"----------------",
                    $"",
                    $"- Anonymized File Path: {anonymizedFilePath}",
                    $"- Parent Process File Path: {parentProcessPath}",
                    $"- Command-line: {commandLine}",
                    $""
                });
            }
            else if (instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr0)
            {
                try
                {
                    // Because && binds tighter than ||, a file that is not a PE is always
                    // rejected, while a PE that fails IsValidExe passes only when its extension is
                    // ".sys".
                    if (!Features.PeFile.IsPEFile(filePath) || !ValidateFile.IsValidExe(filePath) && !extension.Equals($".sys"))
                    {
                        result.ErrorMessage = "PE file failed signature validation.";
                        return result;
                    }

                    // The extractor receives the current skill level, analysis type and verdict
                    // type, and the using block disposes it once its lines have been taken.
                    using (ElneNor PeFileAiAnalysis = new ElneNor(filePath, fileHash, fileSize, CurrentData.UserSkillLevel, CurrentData.AnalysisType, CurrentData.VerdictType))
                    {
                        if (!PeFileAiAnalysis.ExtractionSuccessful)
                        {
                            result.ErrorMessage = "Failed to extract features from PE file.";
                            return result;
                        }
                        // The extractor's list replaces the empty list created at the start, so
                        // later lines are appended to that list.
                        result.Lines = PeFileAiAnalysis.ReturnLines();
                        if (result.Lines.Count == 0)
                        {
                            result.ErrorMessage = "No lines extracted from PE file analysis.";
                            return result;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from validation, extraction or disposal empties the line list
                    // and returns a failed result.
                    result.Lines.Clear();
                    result.ErrorMessage = "Error during PE file analyis: " + ex.Message;
                    return result;
                }
            }
            else if (instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr1)
            {
                // ReadAllText errors are not caught inside this method; they reach the core's
                // catch, which counts them as a model failure.
                var fileContent = File.ReadAllText(filePath);

                // The cut is by characters, not bytes: a 20,000-character file sends only its
                // first 15,000 characters.
                var truncatedContent = fileContent.Length > 15000
                    ? fileContent.Substring(0, 15000)
                    : fileContent;

                result.Lines.AddRange(new List<string>
                {
                    $"----------------",
                    $"",
                    $"- File Path: {anonymizedFilePath}",
                    $"- File Extension: {extension}",
                    $"- File Hash: {fileHash}",
                    string.Format("- File Size: {0:n0} bytes", fileSize),
                    $"",
                    $"----------------",
                    $"",
                    truncatedContent,
                    $"",
                    $"---",
                    $""
                });
            }
            else
            {
                // Any instruction type other than Instr0, Instr1 or Instr2 stops here with a
                // failed result.
                result.ErrorMessage = "This AI model requires Hybrid or Pro License access.";
                return result;
            }

            try
            {
                if (result.Lines.Count > 0)
                {
                    if (instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr0 ||
                        instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr1)
                    {
                        // Only file requests get hidden-file notes and signature lines; if reading
                        // the attributes throws, the catch below records the error and the result
                        // stays unsuccessful.
                        bool isHidden = (File.GetAttributes(filePath) & FileAttributes.Hidden) == FileAttributes.Hidden;
                        bool hasHiddenExtension = CurrentData.IsHiddenExtension(filePath);

                        if (isHidden || hasHiddenExtension)
                        {
                            result.Lines.Add($"-----");
                            result.Lines.Add($"");

                            if (isHidden)
                                result.Lines.Add($"[FYI] Hidden file");
                            if (hasHiddenExtension)
                                result.Lines.Add($"[FYI] Hidden extension");

                            result.Lines.Add($"");
                        }

                        // The returned signature string, "Unknown" or empty string becomes the
                        // publisher; command-line results analysed fresh keep a null
                        // FilePublisher.
                        result.FilePublisher = AddDigitalSignature(filePath, result.Lines);
                    }

                    // The request estimate is the joined prompt's length estimate plus a fixed
                    // estimate for the instructions chosen by type, skill level and verdict type.
                    string content = string.Join($"\n", result.Lines);
                    result.RequestTokens = EstimateTokens(content) + EstimateRequestInstructionTokens(instructionType, CurrentData.UserSkillLevel, CurrentData.VerdictType);
                    // SendToLLM returns a placeholder text instead of throwing on client errors;
                    // that text does not match the verdict pattern, so it parses as "inconclusive"
                    // with confidence 0.
                    string aiResponse = await SendToLLM(model, instructionType, filePath, extension, content);

                    result.ResponseTokens = EstimateTokens(aiResponse);
                    (result.Verdict, result.Confidence, result.MalwareType, result.MalwareName) = GetFinalVerdict(aiResponse);
                    result.AnalysisReport = aiResponse;
                    // Success needs a confidence of at least 50, whatever the caller's threshold.
                    // A reply at 45% therefore comes back unsuccessful even though its report is
                    // kept.
                    result.AnalysisSuccessful = result.Confidence >= 50;

                    // Calculate FinalScore
                    result.FinalScore = string.Equals(result.Verdict, "benign", StringComparison.OrdinalIgnoreCase)
                        ? -result.Confidence
                        : result.Confidence;
                }
            }
            catch (Exception ex)
            {
                // Fields set before the failure, such as RequestTokens, stay on the result, while
                // AnalysisSuccessful stays false.
                result.ErrorMessage = "Error during analysis: " + ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Writes only successful results: file requests go to the analysis table with the profile
        /// prefix replaced by %userprofile%, and command-line requests go to the command-line
        /// table. Every model's score gathered so far is passed along with them.
        /// </summary>
        private static void AddToSQLDatabase(AnalysisResult finalResult, int instructionType, List<Tuple<int, int>> completedResults, string filePath, string fileHash, string commandLine, long fileSize, string parentProcessPath)
        {
            if (finalResult.AnalysisSuccessful)
            {
                if (instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr0 ||
                    instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr1)
                {
                    string fileName = Path.GetFileName(filePath);

                    var anonymizedFilePath = filePath.Replace(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), $"%userprofile%");

                    // Positional arguments whose order must match the parameter list of
                    // SQL.AddOrUpdateDalrilinAnalysis; completedResults carries every successful
                    // model's score, not only the chosen one.
                    SQL.AddOrUpdateDalrilinAnalysis(
                        0,
                        null,
                        instructionType,
                        fileName,
                        anonymizedFilePath,
                        fileHash,
                        finalResult.FilePublisher,
                        fileSize,
                        -1,
                        $"no comment added!",
                        0,
                        0,
                        null,
                        null,
                        null,
                        completedResults,
                        0,
                        0,
                        finalResult.MalwareType,
                        finalResult.MalwareName,
                        finalResult.AnalysisReport);
                }
                else if (instructionType == (int)Variables.DalrilinEDR.InstructionSet.Instr2)
                {
                    // An explicit conversion from the raw command-line string to WinCmd, whose
                    // Arguments are stored next to the full text.
                    var process = (WinCmd)commandLine;

                    SQL.AddOrUpdateDalrilinCommandLine(
                        false,
                        false,
                        commandLine,
                        process.Arguments,
                        filePath,
                        parentProcessPath,
                        0,
                        0,
                        0,
                        null,
                        null,
                        null,
                        completedResults,
                        0,
                        0,
                        finalResult.MalwareType,
                        finalResult.MalwareName,
                        finalResult.AnalysisReport);
                }
            }
        }

        /// <summary>
        /// Estimates roughly 3.9 characters per token, rounded up: 1000 characters give 1000 / 3.9
        /// = 256.4, so 257. A null text throws inside the try, so the method returns -1.
        /// </summary>
        internal static int EstimateTokens(string text)
        {
            try
            {
                return (int)Math.Ceiling((double)text.Length / 3.9);
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// Joins with Environment.NewLine, which is two characters on Windows, so the estimate can
        /// run slightly above that of the "\n"-joined prompt built in AnalyzeAsync.
        /// </summary>
        internal static int EstimateTokens(IEnumerable<string> lines)
        {
            return EstimateTokens(string.Join(Environment.NewLine, lines));
        }

        /// <summary>
        /// Fixed instruction-size estimates. Instr0 gives 750, 1900 or 2400 for the Simple,
        /// Advanced and Expert verdict types at every skill level, and 1900 for any other
        /// combination. Instr1 and Instr2 give 670, 670 or 750, defaulting to 670, and any other
        /// type gives 0; Math.Ceiling on these whole numbers changes nothing.
        /// </summary>
        internal static int EstimateRequestInstructionTokens(int instructionType, int userSkillLevel, int verdictType)
        {
            switch (instructionType)
            {
                case (int)Variables.DalrilinEDR.InstructionSet.Instr0:
                    switch (userSkillLevel)
                    {
                        case (int)Variables.DalrilinEDR.UserSkillLevel.Beginner:
                            switch (verdictType)
                            {
                                case (int)Variables.Dalrilin.VerdictType.Simple:
                                    return (int)Math.Ceiling((double)(750));

                                case (int)Variables.Dalrilin.VerdictType.Advanced:
                                    return (int)Math.Ceiling((double)(1900));

                                case (int)Variables.Dalrilin.VerdictType.Expert:
                                    return (int)Math.Ceiling((double)(2400));
                            }
                            break;

                        case (int)Variables.DalrilinEDR.UserSkillLevel.Intermediate:
                            switch (verdictType)
                            {
                                case (int)Variables.Dalrilin.VerdictType.Simple:
                                    return (int)Math.Ceiling((double)(750));

                                case (int)Variables.Dalrilin.VerdictType.Advanced:
                                    return (int)Math.Ceiling((double)(1900));

                                case (int)Variables.Dalrilin.VerdictType.Expert:
                                    return (int)Math.Ceiling((double)(2400));
                            }
                            break;

                        case (int)Variables.DalrilinEDR.UserSkillLevel.Expert:
                            switch (verdictType)
                            {
                                case (int)Variables.Dalrilin.VerdictType.Simple:
                                    return (int)Math.Ceiling((double)(750));

                                case (int)Variables.Dalrilin.VerdictType.Advanced:
                                    return (int)Math.Ceiling((double)(1900));

                                case (int)Variables.Dalrilin.VerdictType.Expert:
                                    return (int)Math.Ceiling((double)(2400));
                            }
                            break;
                    }
                    return (int)Math.Ceiling((double)(1900));

                case (int)Variables.DalrilinEDR.InstructionSet.Instr1:
                case (int)Variables.DalrilinEDR.InstructionSet.Instr2:
                    switch (userSkillLevel)
                    {
                        case (int)Variables.DalrilinEDR.UserSkillLevel.Beginner:
                            switch (verdictType)
                            {
                                case (int)Variables.Dalrilin.VerdictType.Simple:
                                    return (int)Math.Ceiling((double)(670));

                                case (int)Variables.Dalrilin.VerdictType.Advanced:
                                    return (int)Math.Ceiling((double)(670));

                                case (int)Variables.Dalrilin.VerdictType.Expert:
                                    return (int)Math.Ceiling((double)(750));
                            }
                            break;

                        case (int)Variables.DalrilinEDR.UserSkillLevel.Intermediate:
                            switch (verdictType)
                            {
                                case (int)Variables.Dalrilin.VerdictType.Simple:
                                    return (int)Math.Ceiling((double)(670));

                                case (int)Variables.Dalrilin.VerdictType.Advanced:
                                    return (int)Math.Ceiling((double)(670));

                                case (int)Variables.Dalrilin.VerdictType.Expert:
                                    return (int)Math.Ceiling((double)(750));
                            }
                            break;

                        case (int)Variables.DalrilinEDR.UserSkillLevel.Expert:
                            switch (verdictType)
                            {
                                case (int)Variables.Dalrilin.VerdictType.Simple:
                                    return (int)Math.Ceiling((double)(670));

                                case (int)Variables.Dalrilin.VerdictType.Advanced:
                                    return (int)Math.Ceiling((double)(670));

                                case (int)Variables.Dalrilin.VerdictType.Expert:
                                    return (int)Math.Ceiling((double)(750));
                            }
                            break;
                    }
                    return (int)Math.Ceiling((double)(670));

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Sends one user message with temperature 0 and a limit of 8192 reply tokens, and disposes
        /// the client after each call. Errors thrown by GetResponseAsync are written to the console
        /// and turned into a placeholder reply.
        /// </summary>
        internal static async Task<string> SendToLLM(int Model, int instructionType, string filePath, string extension, string content)
        {
            using (var client = new LLMClient())
            {
                var contentRequest = new LLMRequest
                {
                    ModelId = Model,
                    InstructionType = instructionType,
                    UserSkillLevel = CurrentData.UserSkillLevel,
                    VerdictType = CurrentData.VerdictType,
                    FilePath = filePath,
                    Extension = extension,
                    Messages = new List<Message>
                    {
                        new Message
                        {
                            Role = "user",
                            Content = content
                        }
                    },
                    Temperature = 0,
                    MaxTokens = 8192
                };

                try
                {
                    var response = await client.GetResponseAsync(contentRequest);

                    return response;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("LLM Error: " + ex.Message);

                    return "[analysis failed - error encountered]";
                }
            }
        }

        /// <summary>
        /// Drops empty lines, strips leading dashes, spaces and tabs, then joins the lines with
        /// "@@@" so the pattern can treat line breaks as that marker. The reply must contain
        /// ANALYSISRESULT, then "VERDICT: word (detail)" on the next line and "CONFIDENCELEVEL:
        /// digits" on the line after, followed by at least one more nonempty line. For example,
        /// "ANALYSISRESULT", "- VERDICT: malicious (Trojan)", "- CONFIDENCELEVEL: 92%", "Report"
        /// gives ("malicious", 92, "Trojan", "Trojan").
        /// </summary>
        internal static (string VERDICT, int CONTENT, object MalwareType, object MalwareName) GetFinalVerdict(string input)
        {
            string regex = $"@@@";
            string[] lines = input.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            string cleanedInput = string.Join(regex, lines.Select(line => line.TrimStart('-', ' ', '\t')));

            // The interpolated string turns {{1,3}} into {1,3}, so the confidence can run from one
            // to three digits, up to 999. The parentheses after the verdict are required, but the
            // detail inside them may be empty.
            string pattern = $"ANALYSISRESULT\\s*@@@@*\\s*VERDICT:\\s*([A-Za-z0-9_\\-]+)\\s*\\(\\s*([^\\)]*?)\\s*\\)\\s*@@@@*\\s*CONFIDENCELEVEL:\\s*(\\d{{1,3}})%*\\s*@@@@*\\s*";
            Match match = Regex.Match(cleanedInput, pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);

            if (match.Success)
            {
                string verdict = match.Groups[1].Value.Replace("@@", string.Empty).Trim();
                // Group 3 holds one to three digits only, so int.Parse cannot fail or overflow
                // here.
                int confidence = int.Parse(match.Groups[3].Value);
                object malwareType = DBNull.Value;
                object malwareName = DBNull.Value;

                // Malware fields are filled only for a "malicious" verdict; every other verdict
                // returns DBNull for both.
                if (verdict.Equals("malicious", StringComparison.OrdinalIgnoreCase))
                {
                    if (match.Groups[1].Success)
                    {
                        // The detail may span several reply lines and so contain the "@@@"
                        // markers, which this Replace removes; the text is then cut to 100
                        // characters.
                        string tempMalwareType = match.Groups[2].Value.Trim().Replace("@", "");
                        malwareType = tempMalwareType.Length > 100 ? tempMalwareType.Substring(0, 100) : tempMalwareType;
                    }
                    if (match.Groups[2].Success)
                    {
                        string tempMalwareName = match.Groups[2].Value.Trim().Replace("@", "");
                        malwareName = tempMalwareName.Length > 100 ? tempMalwareName.Substring(0, 100) : tempMalwareName;
                    }
                }

                return (verdict, confidence, malwareType, malwareName);
            }

            // With no match, the result is "inconclusive" at 0, which AnalyzeAsync treats as
            // unsuccessful because 0 is below 50.
            return ("inconclusive", 0, DBNull.Value, DBNull.Value);
        }

        /// <summary>
        /// Appends a signature block to lines and returns the publisher value. That value is empty
        /// for unsignable types, errors or unsigned files, "Unknown" when the signature cannot be
        /// read, and otherwise the raw pipe-separated signature string.
        /// </summary>
        internal static string AddDigitalSignature(string filePath, List<string> lines)
        {
            string result;
            try
            {
                if (!CurrentData.IsSignableFileType(filePath))
                {
                    // File has incompatible extension
                    lines.Add($"[Signature Type: none]");
                    lines.Add($"");
                    lines.Add($"---");
                    result = string.Empty;
                }
                else
                {
                    // File has compatible extension
                    string signature = CSM.Get().GetGUIDigitalSignature(filePath);
                    // A null signature makes this instance Equals call throw, so the catch returns
                    // an empty string and nothing is appended.
                    if (signature.Equals($"Unknown"))
                    {
                        lines.Add($"[Signature Type: unknown]");
                        lines.Add($"");
                        lines.Add($"---");
                        result = "Unknown";
                    }
                    else
                    {
                        string certificate = string.Empty;
                        string subject = string.Empty;
                        string issuer = string.Empty;
                        string trustFlag = string.Empty;

                        // Of the pipe-separated fields, only 0 (certificate), 1 (subject), 3
                        // (trust flag) and 5 (issuer) are used. For example, "C|S|x|1|y|I" reads
                        // as a trusted signature from subject S, issued by I.
                        string[] parts = (string.IsNullOrEmpty(signature) ? Array.Empty<string>() : signature.Split(new char[] { '|' }));
                        if (parts.Length != 0)
                            certificate = parts[0];
                        if (parts.Length > 1)
                            subject = parts[1];
                        if (parts.Length > 3)
                            trustFlag = parts[3];
                        if (parts.Length > 5)
                            issuer = parts[5];

                        // An empty signature string counts as unsigned, and the empty string is
                        // returned as the publisher.
                        if (string.IsNullOrEmpty(signature))
                        {
                            // Unsigned file
                            lines.Add($"[Signature Type: none]");
                            lines.Add($"");
                            lines.Add($"- NOTE: File is NOT digitally signed");
                        }
                        else if (trustFlag.Equals($"1"))
                        {
                            // Trusted signature
                            lines.Add($"[Signature Type: trusted]");
                            lines.Add($"");
                            lines.Add($"- NOTE: File is digitally signed");
                            lines.Add($"- Signature Subject: {subject}");
                            lines.Add($"- Signature Issuer: {issuer}");
                            lines.Add($"- Signature Certificate: {certificate}");
                        }
                        else
                        {
                            // Untrusted signature
                            lines.Add($"[Signature Type: not trusted]");
                            lines.Add($"");
                            lines.Add($"- Signature Status: {trustFlag}");
                            lines.Add($"- Signature Subject: {subject}");
                            lines.Add($"- Signature Issuer: {issuer}");
                            lines.Add($"- Signature Certificate: {certificate}");
                        }

                        result = signature;
                    }
                }
            }
            catch (Exception)
            {
                result = string.Empty;
            }

            return result;
        }

        /// <summary>
        /// A mutable result passed between the analysis steps. MalwareType and MalwareName are
        /// typed as object so they can hold either a string or DBNull.
        /// </summary>
        internal class AnalysisResult
        {
            internal int FinalScore { get; set; }
            internal string Verdict { get; set; }
            internal int Confidence { get; set; }
            internal object MalwareType { get; set; }
            internal object MalwareName { get; set; }
            internal string AnalysisReport { get; set; }
            internal string FilePublisher { get; set; }
            internal bool AnalysisSuccessful { get; set; }
            internal int RequestTokens { get; set; }
            internal int ResponseTokens { get; set; }
            internal List<string> Lines { get; set; }
            internal string ErrorMessage { get; set; }

            // The same values under the names the windows read them by.
            internal string Assessment { get => Verdict; set => Verdict = value; }
            /// <summary>
            /// Aliases without a setter are read-only views; writes must go through the primary
            /// property they return.
            /// </summary>
            internal string PatientZeroVerdict => Verdict;
            internal string Recommendation { get => Verdict; set => Verdict = value; }
            internal int Score { get => FinalScore; set => FinalScore = value; }
            internal int Trust => Confidence;
            internal string Summary { get => AnalysisReport; set => AnalysisReport = value; }
            internal string Details { get => AnalysisReport; set => AnalysisReport = value; }
            internal string ModelSum => AnalysisReport;
            internal object Reasons => MalwareType;
            internal string Process => FilePublisher;
        }
    }
}

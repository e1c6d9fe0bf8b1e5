using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace VallaVo
{
    /// <summary>
    /// CommandLineDeduper - in-process command-line equivalence engine.
    ///
    /// It never permits, blocks, or modifies commands on its own. It only answers:
    ///   "is line B the same thing we saw recently?"
    ///
    /// Canonicalization (ordered):
    ///   1. Lowercase, trim whitespace.
    ///   2. Normalize line breaks, whitespace and escape sequences.
    ///   3. Regex-based rewrites of operators and constant fragments.
    ///   4. Optional normalization of identity ids and IPv4 literals.
    ///   5. Quote-aware tokenization into argv tokens.
    ///   6. Image key = file name of the first token; bucket key = image + sorted flag names.
    ///
    /// Dedup strategy:
    ///   - exact canonical hash  -> definite duplicate (tier 1)
    ///   - bucket key, else image bucket fallback (bounded candidate set)
    ///     with token-set similarity and an ordered-LCS gate
    ///   - bounded edit distance on the canonical lines as a last resort
    ///   Near misses may optionally be logged (observability only; never changes the decision).
    /// </summary>
    internal static class CommandLineDeduper
    {
        #region Regex

        private static readonly Regex _dqWs = new Regex(@"\s+", RegexOptions.Compiled);
        private static readonly Regex _charCast = new Regex(@"\$e=\[char\]\d*(?=;?)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _pointdCc2 = new Regex(@"(?<=point_d\(\$_,)""c2""c""1""""\)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _pointdCc1 = new Regex(@"(?<=point_d\(\$_,)""c1""c""1"",",      RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _pointdC1  = new Regex(@"(?<=point_d\(\$_,)""c1"",(?=\d)",      RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _pointdCc1Comma = new Regex(@"(?<=point_d\(\$_,)""c1""c""1"",",  RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _pointdC12CommaInline = new Regex(@"(?<=point_d\(\$_,)""""c1""c""""1"",", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _eqEparen = new Regex(@"\('\[idx\]'\)", RegexOptions.Compiled);
        private static readonly Regex _eqEvarW = new Regex(@"=\s*\$e='\[idx\]'\s*(?=\$w=function)", RegexOptions.Compiled);
        private static readonly Regex _eqEvarEmptyQ = new Regex(@"=\s*\$e=''", RegexOptions.Compiled);
        private static readonly Regex _flat = new Regex(@"flat\.io/score/([0-9a-f]{8}-)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _urlhaus = new Regex(@"urlhaus\.abuse\.ch/url/(\d+)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _cveId = new Regex(@"CVE-(\d{4})-", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        // IP literals  e.g. 10.0.0.1
        private static readonly Regex _ipv4 = new Regex(@"(\d{1,3}\.){3}\d{1,3}", RegexOptions.Compiled);
        private static readonly Regex _ifParen = new Regex(@"\bif\s*\(", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _closeParen = new Regex(@"\s*\)\s*", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex _eqSpaces = new Regex(@"\s*=\s*", RegexOptions.IgnoreCase | RegexOptions.Compiled);

        #endregion

        #region Options

        internal sealed class Options
        {
            /// <summary>Jaccard similarity of the token sets required to accept a candidate.</summary>
            public double TokenSimilarityThreshold = 0.85;
            /// <summary>Minimum LCS ratio on ORDERED token sequences for a similarity hit.</summary>
            public double OrderedTokenLcsGate = 0.6;
            /// <summary>Upper bound for ordered tokens used when computing ordered LCS (cost guard).</summary>
            public int MaxTokensForOrderedLcs = 128;
            /// <summary>Fall back to a bounded edit distance on the canonical lines when token similarity does not accept.</summary>
            public bool UseLevenshteinAsTieBreaker = true;
            /// <summary>Minimum token-similarity score required before the edit distance is tried.</summary>
            public double LevenshteinGate = 0.75;
            /// <summary>Edit budget as a fraction of the longer canonical line.</summary>
            public double MaxEditRatio = 0.2;
            /// <summary>Hard cap on Levenshtein distance allowed for practical equivalence.</summary>
            public int MaxEditHardCap = 40;
            /// <summary>Normalize IPv4 literals in the canonical line.</summary>
            public bool NormalizeIPs = true;
            /// <summary>Normalize identity ids in the canonical line.</summary>
            public bool NormalizeUrls = true;
            /// <summary>Never attempt approximate matching on canonical lines shorter than this.</summary>
            public int MinCanonicalLengthForApproximateMatching = 14;
            /// <summary>Never accept a DIFFERENT canonical via token similarity for lines shorter than this.</summary>
            public int MinCanonicalLengthForAutoTokenAccept = 20;
            /// <summary>Guard for the image-bucket fallback: if the subset is larger than this, skip it.</summary>
            public int MaxImageBucketFallbackCandidates = 500;
            /// <summary>Hard cap on how many candidates to score (pre-screen by token-count similarity when over).</summary>
            public int MaxCandidatesToScore = 300;
            /// <summary>Lower bound for near-miss diagnostic logging (observability only).</summary>
            public double NearMissLowerBound = 0.7;
        }

        /// <summary>Normalized view of one command line.</summary>
        internal sealed class Normalized
        {
            public string Original;            // as-seen, preserved
            public string Canonical;           // canonical line
            public string BucketKey;           // image + sorted flag-name set
            public string ImageKey;            // file name of the first token (fallback bucket)
            public string[] Tokens;            // ordered argv tokens
            public string CanonicalHash;       // tier-1 key (hash of canonical)
        }

        #endregion

        #region Public API

        /// <summary>
        /// Canonicalizes a single command line to its equivalence key(s).
        /// Does not do any matching - see Engine for bucket matching.
        /// </summary>
        internal static Normalized Normalize(string commandLine, Options opt = null)
        {
            if (opt == null) opt = new Options();
            if (string.IsNullOrWhiteSpace(commandLine))
                return new Normalized { Original = commandLine, Canonical = string.Empty, BucketKey = string.Empty, ImageKey = string.Empty, Tokens = new string[0], CanonicalHash = string.Empty };

            // 1. lowercase, trim
            var c = commandLine.Trim().ToLowerInvariant();

            // 2. line breaks + whitespace normalization
            c = c.Replace("\r\n", "|").Replace("\n", "|");
            c = _dqWs.Replace(c, " ");
            c = NormalizeEscapes(c);
            c = NormalizeOperators(c);

            // 3. constant-fragment rewrites
            c = _charCast.Replace(c, ";");
            c = _pointdCc2.Replace(c, "c2c1&#&#&#\"");
            c = _pointdC12CommaInline.Replace(c, "c1c\"\"1&#&#&#\",");
            c = _pointdCc1.Replace(c, "c1c\"\"1&#&#&#\",");
            c = _pointdCc1Comma.Replace(c, "c1c\"\"1&#&#&#\",");
            c = _pointdC1.Replace(c, "c1&#&#&#\",");
            c = _eqEparen.Replace(c, "(");
            c = _eqEvarW.Replace(c, "=$e=$w=function");
            c = _eqEvarEmptyQ.Replace(c, "=");

            // 4. identity ids and IP literals
            if (c.IndexOf("flat.io", StringComparison.OrdinalIgnoreCase) >= 0 ||
                c.IndexOf("urlhaus", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                c = _flat.Replace(c, "<FLAT>");
            }
            if (opt.NormalizeUrls && c.IndexOf("CVE", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                c = _cveId.Replace(c, "CVE-");
            }
            if (opt.NormalizeIPs && c.IndexOf('.') >= 0)
            {
                c = _ipv4.Replace(c, "<IPv4>");
            }

            // Final whitespace normalization
            c = _dqWs.Replace(c, " ").Trim();

            // 5. tokenize (argv), image and flag-name set
            var tokens = Tokenize(c);  // Quote-aware: quoted strings = single raw token
            var image = ExtractImage(tokens);
            var flags = tokens.Where(IsFlagToken)
                              .Select(FlagName)
                              .Where(k => k.Length > 0)
                              .Distinct()
                              .OrderBy(k => k, StringComparer.Ordinal)
                              .ToArray();
            var bucketKey = image + "|" + string.Join("|", flags);

            return new Normalized
            {
                Original = commandLine,
                Canonical = c,
                BucketKey = bucketKey,
                ImageKey = image,
                Tokens = tokens,
                CanonicalHash = Sha256Hex(c)
            };
        }

        /// <summary>
        /// Tokenizes a canonical command-line segment into ordered argv tokens.
        /// Quote-aware: content inside balanced "..." counts as ONE token
        /// (without the surrounding quotes). Contents inside quotes are NEVER split by spaces.
        /// </summary>
        private static string[] Tokenize(string command)
        {
            if (string.IsNullOrWhiteSpace(command)) return new string[0];
            var tokens = new List<string>(32);
            int i = 0;

            while (i < command.Length)
            {
                while (i < command.Length && char.IsWhiteSpace(command[i])) i++;
                if (i >= command.Length) break;

                string tok;
                if (command[i] == '"')
                {
                    i++;                              // skip opening quote
                    int s = i;
                    while (i < command.Length && command[i] != '"') i++;  // scan to closing quote
                    int len = i - s;
                    tok = len > 0 ? command.Substring(s, len) : string.Empty;
                    if (i < command.Length && command[i] == '"') i++;  // skip closing quote
                    if (!string.IsNullOrEmpty(tok)) tokens.Add(tok);
                }
                else
                {
                    int s = i;
                    while (i < command.Length && !char.IsWhiteSpace(command[i])) i++;
                    int len = i - s;
                    if (len > 0)
                    {
                        string raw = command.Substring(s, len);
                        if (!string.IsNullOrEmpty(raw)) tokens.Add(raw);
                    }
                }
            }
            return tokens.ToArray();
        }

        /// <summary>File name part of the first token, used as the image key.</summary>
        private static string ExtractImage(string[] tokens)
        {
            if (tokens == null || tokens.Length == 0) return string.Empty;
            string first = tokens[0] ?? string.Empty;
            string image = first.Trim();
            int slash = image.LastIndexOf('\\');
            if (slash >= 0 && slash < image.Length - 1) image = image.Substring(slash + 1);
            image = image.TrimEnd('\\');
            return image;
        }

        /// <summary>True for a -flag or /flag token whose name starts with a letter.</summary>
        private static bool IsFlagToken(string token)
        {
            if (string.IsNullOrWhiteSpace(token)) return false;
            string t = token.Trim();
            if (t.Length < 2) return false;
            if (t[0] != '-' && t[0] != '/') return false;
            while (t.Length > 0 && (t[0] == '-' || t[0] == '/')) t = t.Substring(1);
            t = t.Trim().Trim('"', '\'', ',', ';');
            if (t.Length == 0) return false;
            if (!char.IsLetter(t[0])) return false;

            int sep = t.IndexOf(':');
            if (sep < 0) sep = t.IndexOf('=');
            if (sep > 0) t = t.Substring(0, sep);
            t = t.Trim().Trim('"', '\'', ',', ';');
            if (t.Length == 0) return false;

            foreach (char ch in t)
                if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '-')
                    return false;
            return true;
        }

        /// <summary>Flag name without prefix and value, or empty when it is not a plain name.</summary>
        private static string FlagName(string token)
        {
            if (string.IsNullOrEmpty(token)) return string.Empty;
            string t = token.Trim();
            while (t.Length > 0 && (t[0] == '-' || t[0] == '/')) t = t.Substring(1);
            if (t.Length == 0) return string.Empty;

            int sep = t.IndexOf(':');
            if (sep < 0) sep = t.IndexOf('=');
            if (sep > 0) t = t.Substring(0, sep);
            t = t.Trim().Trim('"', '\'', ',', ';');
            if (t.Length == 0) return string.Empty;

            foreach (char ch in t)
                if (!char.IsLetterOrDigit(ch) && ch != '_' && ch != '-')
                    return string.Empty;
            return t;
        }

        private static string Sha256Hex(string text)
        {
            using (var sha = SHA256.Create())
            {
                byte[] data = Encoding.UTF8.GetBytes(text ?? string.Empty);
                byte[] hash = sha.ComputeHash(data);
                var sb = new StringBuilder(hash.Length * 2);
                for (int i = 0; i < hash.Length; i++)
                    sb.Append(hash[i].ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>Jaccard similarity of the two token sets.</summary>
        private static double TokenSimilarity(string[] a, string[] b)
        {
            if (a == null || b == null || (a.Length == 0 && b.Length == 0)) return 1.0;
            if (a.Length == 0 || b.Length == 0) return 0.0;

            var setA = new HashSet<string>(a, StringComparer.Ordinal);
            var setB = new HashSet<string>(b, StringComparer.Ordinal);
            int common = 0;
            foreach (var t in setA)
                if (setB.Contains(t)) common++;
            int union = setA.Count + setB.Count - common;
            if (union <= 0) return 0.0;
            return (double)common / union;
        }

        /// <summary>Longest common subsequence of the ordered tokens, relative to the longer sequence.</summary>
        private static double TokenOrderedLcsRatio(string[] a, string[] b)
        {
            if (a == null || b == null) return 0.0;
            int n = a.Length;
            int m = b.Length;
            if (n == 0 && m == 0) return 1.0;
            if (n == 0 || m == 0) return 0.0;
            if (n > m)
            {
                var tmp = a;
                a = b;
                b = tmp;
                n = a.Length;
                m = b.Length;
            }

            var prev = new int[n + 1];
            var cur = new int[n + 1];
            for (int j = 1; j <= m; j++)
            {
                string bj = b[j - 1];
                for (int i = 1; i <= n; i++)
                {
                    if (a[i - 1] == bj)
                        cur[i] = prev[i - 1] + 1;
                    else
                        cur[i] = prev[i] >= cur[i - 1] ? prev[i] : cur[i - 1];
                }
                var swap = prev;
                prev = cur;
                cur = swap;
            }

            int lcs = prev[n];
            int longest = Math.Max(a.Length, b.Length);
            return longest != 0 ? (double)lcs / longest : 0.0;
        }

        /// <summary>Edit budget for two canonical lines of the given lengths.</summary>
        private static int MaxEditBudget(int lengthA, int lengthB, Options opt)
        {
            int longest = Math.Max(lengthA, lengthB);
            if (longest <= 0) return 0;
            int budget = Math.Min((int)Math.Ceiling(longest * opt.MaxEditRatio), opt.MaxEditHardCap);
            if (longest <= 40) budget = Math.Min(budget, 6);
            return budget;
        }

        /// <summary>Banded Levenshtein distance; -1 when it exceeds <paramref name="maxDistance"/>.</summary>
        private static int BoundedLevenshtein(string a, string b, int maxDistance)
        {
            if (a == null) a = string.Empty;
            if (b == null) b = string.Empty;
            int m = a.Length;
            int n = b.Length;
            if (Math.Abs(m - n) > maxDistance) return -1;
            if (m > n)
            {
                var tmp = a;
                a = b;
                b = tmp;
                m = a.Length;
                n = b.Length;
            }

            var prev = new int[m + 1];
            var cur = new int[m + 1];
            for (int i = 0; i <= m; i++) prev[i] = i;

            for (int j = 1; j <= n; j++)
            {
                char bj = b[j - 1];
                cur[0] = j;
                int rowMin = cur[0];
                int from = Math.Max(1, j - maxDistance);
                int to = Math.Min(m, j + maxDistance);

                for (int i = 1; i < from; i++) cur[i] = maxDistance + 1;
                for (int i = from; i <= to; i++)
                {
                    int cost = a[i - 1] == bj ? 0 : 1;
                    int insert = prev[i] + 1;
                    int delete = cur[i - 1] + 1;
                    int replace = prev[i - 1] + cost;
                    int best = insert;
                    if (delete < best) best = delete;
                    if (replace < best) best = replace;
                    cur[i] = best;
                    if (best < rowMin) rowMin = best;
                }
                for (int i = to + 1; i <= m; i++) cur[i] = maxDistance + 1;

                if (rowMin > maxDistance) return -1;
                var swap = prev;
                prev = cur;
                cur = swap;
            }

            if (prev[m] > maxDistance) return -1;
            return prev[m];
        }

        private static string NormalizeEscapes(string c)
        {
            if (string.IsNullOrEmpty(c)) return c;
            c = c.Replace("\\\\", "|");
            c = c.Replace("\\r", "\\");
            c = c.Replace("\\n", "\\");
            c = c.Replace("\\t", "\\");
            c = c.Replace("\\f", "\\");
            c = c.Replace("\r", "|");
            c = c.Replace("\t", " ");
            return c;
        }

        private static string NormalizeOperators(string c)
        {
            if (string.IsNullOrEmpty(c)) return c;
            c = _ifParen.Replace(c, "if (");
            c = _closeParen.Replace(c, ") ");
            c = _eqSpaces.Replace(c, "=");
            return c;
        }

        /// <summary>
        /// Core dedup engine: indexes known canonical command lines and answers
        /// "is this one of them (or a near-variant)?"
        /// All structures are prebuilt so the IsDuplicate path is read-only.
        /// </summary>
        internal sealed class Engine
        {
            private readonly Options _opt;

            // Replaced wholesale by BuildIndex.
            private Dictionary<string, Normalized> _byHash      = new Dictionary<string, Normalized>(StringComparer.Ordinal);
            private Dictionary<string, List<Normalized>> _byBucket = new Dictionary<string, List<Normalized>>(StringComparer.Ordinal);
            private Dictionary<string, List<Normalized>> _byImage = new Dictionary<string, List<Normalized>>(StringComparer.Ordinal);

            internal Engine(Options opt = null) { _opt = opt ?? new Options(); }

            /// <summary>
            /// Rebuilds the index from a set of command lines.
            /// </summary>
            internal void BuildIndex(IEnumerable<string> commandLines)
            {
                int capacity = commandLines != null && commandLines is ICollection<string> col ? col.Count : 32768;
                var byHash   = new Dictionary<string, Normalized>(capacity, StringComparer.Ordinal);
                var byBucket = new Dictionary<string, List<Normalized>>(capacity / 4, StringComparer.Ordinal);
                var byImage  = new Dictionary<string, List<Normalized>>(256, StringComparer.Ordinal);

                foreach (var cl in commandLines ?? Enumerable.Empty<string>())
                {
                    if (string.IsNullOrWhiteSpace(cl)) continue;
                    var n = Normalize(cl, _opt);
                    if (string.IsNullOrEmpty(n.Canonical)) continue;

                    if (!byHash.ContainsKey(n.CanonicalHash))
                        byHash[n.CanonicalHash] = n;

                    if (!byBucket.TryGetValue(n.BucketKey, out var bucket))
                    {
                        bucket = new List<Normalized>(64);
                        byBucket[n.BucketKey] = bucket;
                    }
                    bucket.Add(n);

                    if (!byImage.TryGetValue(n.ImageKey, out var ib))
                    {
                        ib = new List<Normalized>(128);
                        byImage[n.ImageKey] = ib;
                    }
                    ib.Add(n);
                }

                // Atomic handoff: hot path reads these pointers, never mutates them.
                Interlocked.Exchange(ref _byHash,   byHash);
                Interlocked.Exchange(ref _byBucket, byBucket);
                Interlocked.Exchange(ref _byImage,  byImage);
            }

            /// <summary>
            /// Decides whether <paramref name="commandLine"/> matches a known command line.
            ///
            /// Matching cascade (short-circuits at first hit):
            ///   1. Hash hit                          ⇒ exact duplicate
            ///   2. Bucket-key or image-bucket scoring ⇒ guarded token similarity
            ///   3. Bounded edit distance on canonical lines
            /// </summary>
            internal bool IsDuplicate(string commandLine, out Normalized matched, Action<string> nearMissLogger = null)
            {
                matched = null;
                var n = Normalize(commandLine, _opt);
                if (string.IsNullOrEmpty(n.Canonical)) return false;

                var _byHashSnap        = _byHash;
                var _byBucketSnap      = _byBucket;
                var _byImageSnap       = _byImage;

                // Tier 1 — exact canonical hash.
                if (_byHashSnap.TryGetValue(n.CanonicalHash, out var h))
                {
                    matched = h;
                    return true;
                }

                if (n.Canonical.Length < _opt.MinCanonicalLengthForApproximateMatching) return false;
                bool fromImageBucket = false;

                // Tier 2 — bucket key (image + flag-name set).
                List<Normalized> bucket;
                if (!_byBucketSnap.TryGetValue(n.BucketKey, out bucket) || bucket == null || bucket.Count == 0)
                {
                    // Tier 3 — fallback: same image, different flag set.
                    if (!_byImageSnap.TryGetValue(n.ImageKey, out var imageBucket) || imageBucket == null || imageBucket.Count == 0)
                        return false;

                    if (imageBucket.Count > _opt.MaxImageBucketFallbackCandidates) return false; // unbounded subset → skip
                    bucket = imageBucket;
                    fromImageBucket = true;
                }

                // Token-similarity scoring over a bounded candidate set.
                if (bucket.Count > _opt.MaxCandidatesToScore)
                {
                    bucket = bucket.OrderBy(c => Math.Abs((c.Tokens != null ? c.Tokens.Length : 0) - (n.Tokens != null ? n.Tokens.Length : 0)))
                                   .ThenByDescending(c => c.Tokens != null ? c.Tokens.Length : 0)
                                   .Take(_opt.MaxCandidatesToScore).ToList();
                }

                double bestScore = 0.0;
                Normalized best = null;
                foreach (var cand in bucket)
                {
                    var s = TokenSimilarity(n.Tokens, cand.Tokens);
                    if (s > bestScore) { bestScore = s; best = cand; }
                }
                if (best == null) return false;
                bool accept = bestScore >= _opt.TokenSimilarityThreshold;

                if (accept)
                {
                    // Ordered LCS gate against fragmentation into order-insensitive tokens.
                    if (_opt.OrderedTokenLcsGate > 0.0 && n.Canonical.Length >= _opt.MinCanonicalLengthForAutoTokenAccept && n.Tokens.Length <= _opt.MaxTokensForOrderedLcs && best.Tokens.Length <= _opt.MaxTokensForOrderedLcs)
                    {
                        var ordered = TokenOrderedLcsRatio(n.Tokens, best.Tokens);
                        if (ordered < _opt.OrderedTokenLcsGate) accept = false;
                    }
                    if (accept && n.Canonical.Length >= _opt.MinCanonicalLengthForAutoTokenAccept)
                    {
                        matched = best;
                        return true;
                    }
                }

                // Bounded edit distance on the canonical lines.
                if (_opt.UseLevenshteinAsTieBreaker && bestScore >= _opt.LevenshteinGate)
                {
                    int budget = MaxEditBudget(n.Canonical.Length, best.Canonical.Length, _opt);
                    if (budget > 0 && BoundedLevenshtein(n.Canonical, best.Canonical, budget) >= 0)
                    {
                        matched = best;
                        return true;
                    }
                }

                // Near-miss diagnostic logging (observability only, never affects result).
                if (nearMissLogger != null && bestScore >= _opt.NearMissLowerBound && bestScore < _opt.TokenSimilarityThreshold)
                {
                    nearMissLogger(
                        "slmgr.vbs skip: token-similarity=" + bestScore.ToString("F4") +
                        "," +
                        (fromImageBucket ? "structural" : "innovation") +
                        " (gate>0.6 fail,token<90%)" +
                        "\n          bucket : " + n.BucketKey +
                        "\n          canon A: " + n.Canonical +
                        "\n          canon B: " + best.Canonical);
                }
                return false;
            }
        }

        #endregion
    }
}

/*
 * Normalizes a Windows path string through the explicit conversion (quotes trimmed, known prefixes
 * stripped or rewritten, slash runs collapsed, lowercased) and records whether it was a network
 * path; the implicit conversion and ToString return the stored text.
 */
using System;
using System.Text.RegularExpressions;

namespace VallaVo
{
    class WinPath
    {
        string _path;
        bool _isNetworkPath = false;

        WinPath(string p)
        {
            _path = p;
        }
        internal bool IsNetworkPath
        {
            get { return _isNetworkPath; }
            private set { _isNetworkPath = value; }
        }
        public static implicit operator string(WinPath p)
        {
            // Converting a null WinPath throws NullReferenceException instead of giving null.
            return p._path;
        }
        public static explicit operator WinPath(string p)
        {
            try
            {
                p = p.Trim('"');
                if (p.StartsWith(WinPathPrefixes.path_nt))      p = p.Substring(WinPathPrefixes.path_drive.Length);
                if (p.StartsWith(WinPathPrefixes.path_nt_unc))  p = p.Substring(WinPathPrefixes.path_drive.Length);

                bool localPath = true;
                // Matching against the uppercased text makes this check case-insensitive; on a
                // match, the prefix becomes path_unc and the path is marked as network.
                if (p.ToUpperInvariant().StartsWith(WinPathPrefixes.path_nt_network))
                {
                    p = WinPathPrefixes.path_unc + p.Substring(WinPathPrefixes.path_nt_network.Length);
                    localPath = false;
                }
                p = Regex.Replace(p, WinPathPrefixes.path_multiple_slashes, WinPathPrefixes.path_unc, RegexOptions.IgnoreCase);
                return new WinPath(p.ToLowerInvariant())
                {
                    IsNetworkPath = !localPath,
                };
            }
            catch (Exception)
            {
                // Any exception, including the one a null input raises at Trim, yields null, so
                // callers must check the result.
                return null;
            }
        }
        public override string ToString()
        {
            return _path;
        }
    }
}

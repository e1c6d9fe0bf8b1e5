/*
 * Holds a raw Windows command line and splits it into executable path and arguments the first time
 * either property is read. Instances come from the explicit cast from string, and the implicit
 * cast back to string returns the raw text unchanged. A null command yields null for both parts,
 * and a line the pattern cannot split yields empty values.
 */
using System;
using System.Text.RegularExpressions;

namespace VallaVo
{
    internal class WinCmd
    {
        private WinPath path;
        private string arguments;
        private string cmd;

        private WinCmd(string cmd) { this.cmd = cmd; }
        /// <summary>
        /// If parsing found no path, the field stays null, so every later read parses again and
        /// returns an empty WinPath.
        /// </summary>
        internal WinPath Process { get { if (cmd == null) return null; else if (path == null) GetPathAndArguments(); return path == null ? (WinPath)string.Empty : path; } }
        internal string Arguments { get { if (cmd == null) return null; else if (arguments == null) GetPathAndArguments(); return arguments == null ? (WinPath)string.Empty : arguments; } }
        public static implicit operator string(WinCmd cmd) { return cmd.cmd; }
        public static explicit operator WinCmd(string cmd) { return new WinCmd(cmd); }

        private void GetPathAndArguments()
        {
            try
            {
                // There are two shapes. In the first, a quoted path is followed by optional
                // whitespace-separated arguments: "C:\a b\x.exe" -n gives the path C:\a b\x.exe
                // and the arguments -n. In the second, an unquoted path is followed by arguments
                // only if they start with whitespace and a slash: C:\x.exe /s splits into C:\x.exe
                // and /s, but C:\x.exe -n stays whole as the path.
                Match p = Regex.Match(cmd, @"^\s*(?:""(?<path>[^""]*)""(?<args>\s+.*)?|(?<path>.*?)""?(?<args>\s+\/.*)?)$");
                if (!p.Success)
                    return;

                if (p.Groups["path"].Success)
                    path = (WinPath)p.Groups["path"].Value.Trim(new char[] { '"' }).Trim();

                if (p.Groups["args"].Success)
                    arguments = p.Groups["args"].Value.Trim();
            }
            catch (Exception) { return; }
        }

        public override string ToString() { return cmd; }
    }
}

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
            return p._path;
        }
        public static explicit operator WinPath(string p)
        {
            try
            {
                p = p.Trim('"');
                if (p.StartsWith(qfu.path_nt))      p = p.Substring(qfu.path_drive.Length);
                if (p.StartsWith(qfu.path_nt_unc))  p = p.Substring(qfu.path_drive.Length);

                bool localPath = true;
                if (p.ToUpperInvariant().StartsWith(qfu.path_nt_network))
                {
                    p = qfu.path_unc + p.Substring(qfu.path_nt_network.Length);
                    localPath = false;
                }
                p = Regex.Replace(p, qfu.path_multiple_slashes, qfu.path_unc, RegexOptions.IgnoreCase);
                return new WinPath(p.ToLowerInvariant())
                {
                    IsNetworkPath = !localPath,
                };
            }
            catch (Exception)
            {
                return null;
            }
        }
        public override string ToString()
        {
            return _path;
        }
    }
}

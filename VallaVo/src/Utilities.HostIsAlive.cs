using System;

namespace VallaVo
{
    internal static partial class Utilities
    {
        /// <summary>
        /// Tells whether the host answers an HTTP request within the timeout.
        /// </summary>
        internal static bool HostIsAlive(string url, int timeout)
        {
            try
            {
                using (var client = new MyWebClient(timeout))
                using (client.OpenRead(url))
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

using System;

namespace VallaVo
{
    /// <summary>
    /// A process event as it passes the rules and the prompt, with the facts found about it and its verdict.
    /// </summary>
    public class ProcessContainer : IDisposable
    {
        internal ProcessItem newProcess;
        internal bool allows = false;
        internal string title;
        internal string RuleID = "--";
        internal string SignerName = string.Empty;
        internal string SignerThumbprint = string.Empty;
        internal bool DigitalSignatureValid;
        internal string DigitalSignatureVerified = string.Empty;
        internal int DigitalSignatureVoodooVerified = -1;
        internal string CounterSignerName = string.Empty;
        internal string BlockedFileType = string.Empty;
        internal string ExecutablePath = string.Empty;
        internal bool CanAccessFile;
        internal bool DalrilinFileType;
        internal bool AllowedBySignatureOnlyFileType;
        internal bool InternetIsActive;
        internal bool WebAppIsRunning;
        internal bool IsProcessInCurrentSnapShot;
        internal bool ScanAndAllow;
        internal bool possibleExploit;
        internal bool SuspiciousCommandLine;
        internal bool dropped;

        /// <summary>
        /// Leaves every field readable: callers read the verdict after the rules have disposed the container.
        /// </summary>
        public void Dispose()
        {
        }
    }
}

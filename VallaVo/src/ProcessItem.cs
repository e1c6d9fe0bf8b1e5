using System;
using System.Runtime.Serialization;

namespace VallaVo
{
    [DataContract]
    /// <summary>
    /// THis is the backend storage holder for Processes/files
    /// </summary>
    class ProcessItem : IDisposable
    {
        #region ---Fields---
        private WinPath processPath;
        private WinPath parentProcessPath;
        private bool _disposed;
        #endregion

        #region ---Properties---
        [DataMember]
        internal DateTime TimeStamp { get; private set; }

        [DataMember]
        public string User { get; protected internal set; }

        [DataMember]
        public string Action { get; protected internal set; }

        [DataMember]
        public int FileType { get; protected internal set; }

        [DataMember]
        internal uint ProcessID { get; private set; }

        [DataMember]
        public string ProcessName { get; protected internal set; }

        [DataMember]
        public string ProcessPath
        {
            get => (string)processPath;
            protected internal set
            {
                processPath = (WinPath)value;
                if (!string.IsNullOrEmpty((string)processPath))
                    ProcessName = System.IO.Path.GetFileName((string)processPath);
            }
        }

        [DataMember]
        public string ProcessHash { get; protected internal set; }

        [DataMember]
        public string ProcessPublisher { get; protected internal set; }

        [DataMember]
        public WinCmd CommandLine { get; protected internal set; }

        [DataMember]
        public long FileSize { get; protected internal set; }

        [DataMember]
        internal uint ParentProcessID { get; private set; }

        [DataMember]
        public string ParentProcessName { get; protected internal set; }

        [DataMember]
        public string ParentProcessPath { get => (string)parentProcessPath; protected internal set => parentProcessPath = (WinPath)value; }

        [DataMember]
        public int UserManuallyAllowed { get; protected internal set; }

        [DataMember]
        public int UserFalsePositive { get; protected internal set; }

        [DataMember]
        internal int ScanResult { get; private set; }

        [DataMember]
        public double ElneNorComposite { get; protected internal set; }
        [DataMember]
        public int WhitelistCloudResult { get; protected internal set; }
        [DataMember]
        public int DalrilinLLMResult { get; protected internal set; }
        [DataMember]
        public int FirewallStatus { get; protected internal set; }

        [DataMember]
        internal string ApplicationName { get; private set; }

        [DataMember]
        public int WebApp { get; protected internal set; }
        [DataMember]
        public int UserWebApp { get; protected internal set; }
        [DataMember]
        public int VulnerableApp { get; protected internal set; }
        [DataMember]
        public int UserVulnerableApp { get; protected internal set; }
        #endregion

        #region ---Constructors/Destructors---
        /// <summary>
        /// Instantiates a <see cref="ProcessItem"/> class.
        /// </summary>
        /// <param name="_TimeStamp">The item's change time</param>
        /// <param name="_User">The user account</param>
        /// <param name="_Action">The current action applied</param>
        /// <param name="_FileType">The file type</param>
        /// <param name="_processID">The process id</param>
        /// <param name="_processName">The process name</param>
        /// <param name="_processPath">The process path</param>
        /// <param name="_processHash">The process hash</param>
        /// <param name="_processPublisher">The process publisher</param>
        /// <param name="_commandLine">The process command line</param>
        /// <param name="_fileSize">The file size</param>
        /// <param name="_parentProcessId">The id of the parent process</param>
        /// <param name="_parentProcessName">The parent process's name</param>
        /// <param name="_parentProcessPath">The parent process's path</param>
        /// <param name="_UserManuallyAllowed">The item's inclusion by human analyst</param>
        /// <param name="_UserFalsePositive">The item's exclusion by human analyst</param>
        /// <param name="_scanResult">The malware scan result</param>
        /// <param name="_ElneNorComposite">The machine learning verdict result</param>
        /// <param name="_WhitelistCloudResult">The cloud scan verdict result</param>
        /// <param name="_dalrilinLLMResult">The Dalrilin LLM verdict</param>
        /// <param name="_FirewallStatus">The firewall connection status verdict</param>
        /// <param name="_ApplicationName">The origin app name</param>
        /// <param name="_WebApp">The item's inclusion by automated scan as origin from an App</param>
        /// <param name="_UserWebApp">The item's exclusion by human analyst as origin by an App</param>
        /// <param name="_VulnerableApp">The item's inclusion by automated scan as hijacked by an App</param>
        /// <param name="_UserVulnerableApp">The item's exclusion by human analyst as hijacked by an App</param>
        internal ProcessItem(DateTime _TimeStamp, string _User, string _Action, int _FileType, uint _processID, string _processName, string _processPath, string _processHash,
            string _processPublisher, string _commandLine, long _fileSize, uint _parentProcessId, string _parentProcessName, string _parentProcessPath,
            int _UserManuallyAllowed, int _UserFalsePositive, int _scanResult, double _ElneNorComposite, int _WhitelistCloudResult, int _dalrilinLLMResult, int _FirewallStatus, string _ApplicationName, int _WebApp, int _UserWebApp, int _VulnerableApp,
            int _UserVulnerableApp)
        {
            TimeStamp = _TimeStamp;
            User = _User ?? string.Empty;
            Action = _Action ?? string.Empty;
            FileType = _FileType;
            ProcessID = _processID;
            ProcessName = _processName == null ? string.Empty : _processName.ToLower();
            ProcessPath = _processPath == null ? string.Empty : _processPath.ToLower();
            ProcessHash = _processHash == null ? string.Empty : _processHash.ToLower();
            ProcessPublisher = _processPublisher ?? string.Empty;
            CommandLine = _commandLine == null ? (WinCmd)string.Empty : (WinCmd)_commandLine;
            FileSize = _fileSize;
            ParentProcessID = _parentProcessId;
            ParentProcessName = _parentProcessName == null ? string.Empty : _parentProcessName.ToLower();
            ParentProcessPath = _parentProcessPath == null ? string.Empty : _parentProcessPath.ToLower();
            UserManuallyAllowed = _UserManuallyAllowed;
            UserFalsePositive = _UserFalsePositive;
            ScanResult = _scanResult;
            ElneNorComposite = _ElneNorComposite;
            WhitelistCloudResult = _WhitelistCloudResult;
            DalrilinLLMResult = _dalrilinLLMResult;
            FirewallStatus = _FirewallStatus;
            ApplicationName = _ApplicationName ?? string.Empty;
            WebApp = _WebApp;
            UserWebApp = _UserWebApp;
            VulnerableApp = _VulnerableApp;
            UserVulnerableApp = _UserVulnerableApp;
        }
        #endregion

        #region ---Methods---
        // Dispose() calls Dispose(true)
        /// <summary>
        /// implements the <see cref="IDisposable"/> interface
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Resets this instance
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            _disposed = true;
        }
        #endregion
    }
}

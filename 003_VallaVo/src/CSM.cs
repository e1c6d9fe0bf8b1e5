using System.Diagnostics;
using System.ServiceModel;
using VallaVo.NorriRio;

namespace VallaVo
{
    /// <summary>
    /// The client of the privileged service NorriRio (contract IVallaVo); its endpoint comes from App.config.
    /// </summary>
    internal class CSM
    {
        private static readonly object lock_ = new object();
        private static CSM instance;
        private readonly ChannelFactory<IVallaVo> factory = new ChannelFactory<IVallaVo>("NorriRio.IVallaVo");
        private IVallaVo channel;

        internal static CSM Get()
        {
            lock (lock_)
            {
                if (instance == null)
                    instance = new CSM();
                return instance;
            }
        }

        /// <summary>
        /// The open channel to the service; a faulted one is replaced.
        /// </summary>
        private IVallaVo Channel
        {
            get
            {
                lock (lock_)
                {
                    if (channel == null || ((ICommunicationObject)channel).State != CommunicationState.Opened && ((ICommunicationObject)channel).State != CommunicationState.Created)
                        channel = factory.CreateChannel();
                    return channel;
                }
            }
        }

        internal bool IsDriverInstalled() => Channel.IsDriverInstalled();
        internal bool IsDriverStarted() => Channel.IsDriverStarted();
        internal bool InstallDriver() => Channel.InstallDriver();
        internal bool StartDriverService() => Channel.StartDriverService();
        internal void UserExited(bool exited) => Channel.UserExited(exited);
        internal string GetUserByProcessID(int processId) => Channel.GetUserByProcessID(processId);
        internal void QuarantineFile(string source, string destination) => Channel.QuarantineFile(source, destination);
        internal void RestoreQuarantineFile(string source, string destination) => Channel.RestoreQuarantineFile(source, destination);
        internal object ReadHKLMRegistryValue(string subkey, string value, int valuekind) => Channel.ReadHKLMRegistryValue(subkey, value, valuekind);
        internal bool WriteHKLMRegistryValue(string subkey, string name, object value, int valuekind) => Channel.WriteHKLMRegistryValue(subkey, name, value, valuekind);
        internal bool WriteEventLogEntry(string source, string message, int entrytype, int eventID) => Channel.WriteEventLogEntry(source, message, entrytype, eventID);
        internal bool WriteEventLogEntry(string source, string message, EventLogEntryType entrytype, int eventID) => WriteEventLogEntry(source, message, (int)entrytype, eventID);
        internal bool WriteEventLogEntry(string source, string message) => WriteEventLogEntry(source, message, (int)EventLogEntryType.Error, 100);
        internal string GetApplicationName(string processPath) => Channel.GetApplicationName(processPath);
        internal string GetGUIProcessHash(string processPath) => Channel.GetGUIProcessHash(processPath);
        internal string[] GetProcessPaths() => Channel.GetProcessPaths();
        internal bool HasValidCatalogSignature(string filePath, bool requireMicrosoftSigner = false) => Channel.HasValidCatalogSignature(filePath, requireMicrosoftSigner);
        internal string GetGUIDigitalSignature(string processPath) => Channel.GetGUIDigitalSignature(processPath);
        internal long GetGUIFileSize(string processPath) => Channel.GetGUIFileSize(processPath);
    }
}

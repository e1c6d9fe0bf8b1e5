using System.Diagnostics;
using System;
using System.ServiceModel;
using System.Threading;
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

        /// <summary>
        /// Calls the service outside the caller's synchronization context: Mono's WCF client would wait for
        /// the UI thread that the call itself blocks.
        /// </summary>
        private T Call<T>(Func<IVallaVo, T> call)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            try
            {
                return call(Channel);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        private void Call(Action<IVallaVo> call) => Call(channel => { call(channel); return true; });

        internal bool IsDriverInstalled() => Call(c => c.IsDriverInstalled());
        internal bool IsDriverStarted() => Call(c => c.IsDriverStarted());
        internal bool InstallDriver() => Call(c => c.InstallDriver());
        internal bool StartDriverService() => Call(c => c.StartDriverService());
        internal void UserExited(bool exited) => Call(c => c.UserExited(exited));
        internal string GetUserByProcessID(int processId) => Call(c => c.GetUserByProcessID(processId));
        internal void QuarantineFile(string source, string destination) => Call(c => c.QuarantineFile(source, destination));
        internal void RestoreQuarantineFile(string source, string destination) => Call(c => c.RestoreQuarantineFile(source, destination));
        internal object ReadHKLMRegistryValue(string subkey, string value, int valuekind) => Call(c => c.ReadHKLMRegistryValue(subkey, value, valuekind));
        internal bool WriteHKLMRegistryValue(string subkey, string name, object value, int valuekind) => Call(c => c.WriteHKLMRegistryValue(subkey, name, value, valuekind));
        internal bool WriteEventLogEntry(string source, string message, int entrytype, int eventID) => Call(c => c.WriteEventLogEntry(source, message, entrytype, eventID));
        internal bool WriteEventLogEntry(string source, string message, EventLogEntryType entrytype, int eventID) => WriteEventLogEntry(source, message, (int)entrytype, eventID);
        internal bool WriteEventLogEntry(string source, string message) => WriteEventLogEntry(source, message, (int)EventLogEntryType.Error, 100);
        internal string GetApplicationName(string processPath) => Call(c => c.GetApplicationName(processPath));
        internal string GetGUIProcessHash(string processPath) => Call(c => c.GetGUIProcessHash(processPath));
        internal string[] GetProcessPaths() => Call(c => c.GetProcessPaths());
        internal bool HasValidCatalogSignature(string filePath, bool requireMicrosoftSigner = false) => Call(c => c.HasValidCatalogSignature(filePath, requireMicrosoftSigner));
        internal string GetGUIDigitalSignature(string processPath) => Call(c => c.GetGUIDigitalSignature(processPath));
        internal long GetGUIFileSize(string processPath) => Call(c => c.GetGUIFileSize(processPath));
    }
}

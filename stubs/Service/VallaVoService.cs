// Stand-in for the privileged Windows service NorriRio: registry values through Mono's registry,
// quarantine moves, hashes, sizes, process paths and owners from /proc, and event-log lines
// appended to the log file. The kernel-driver and firewall operations are plain and succeed.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Threading.Tasks;
using Microsoft.Win32;
using VallaVo.NorriRio;

namespace NorriRioService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal class VallaVoService : IVallaVo
    {
        /// <summary>The key of a subkey; a leading hive name picks the hive, otherwise HKLM.</summary>
        private static RegistryKey OpenKey(string subkey, bool write)
        {
            RegistryKey hive = Registry.LocalMachine;
            foreach (var prefix in new[] { ("HKEY_LOCAL_MACHINE\\", Registry.LocalMachine), ("HKEY_CURRENT_USER\\", Registry.CurrentUser) })
            {
                if (subkey.StartsWith(prefix.Item1, StringComparison.OrdinalIgnoreCase))
                {
                    hive = prefix.Item2;
                    subkey = subkey.Substring(prefix.Item1.Length);
                }
            }
            return write ? hive.CreateSubKey(subkey) : hive.OpenSubKey(subkey);
        }

        private static RegistryValueKind Kind(int valuekind) =>
            valuekind == 4 ? RegistryValueKind.DWord : valuekind == 7 ? RegistryValueKind.MultiString : RegistryValueKind.String;

        public object ReadHKLMRegistryValue(string subkey, string value, int valuekind)
        {
            using (var key = OpenKey(subkey, false))
                return key?.GetValue(value);
        }

        public bool WriteHKLMRegistryValue(string subkey, string name, object value, int valuekind)
        {
            try
            {
                using (var key = OpenKey(subkey, true))
                    key.SetValue(name, Kind(valuekind) == RegistryValueKind.DWord ? Convert.ToInt32(value) : value, Kind(valuekind));
                return true;
            }
            catch (Exception ex)
            {
                Program.Log("WriteHKLMRegistryValue " + subkey + "\\" + name + " failed: " + ex.Message);
                return false;
            }
        }

        public bool CreateHKLMRegistryValue(string subkey, string name, object value, int valuekind) => WriteHKLMRegistryValue(subkey, name, value, valuekind);

        public bool CreateHKLMRegistryBinaryValue(string subkey, string name, byte[] value)
        {
            using (var key = OpenKey(subkey, true))
                key.SetValue(name, value, RegistryValueKind.Binary);
            return true;
        }

        public bool DeleteHKLMRegistryValue(string subkey, string name)
        {
            using (var key = OpenKey(subkey, true))
                key.DeleteValue(name, false);
            return true;
        }

        public bool WriteEventLogEntry(string source, string message, int entrytype, int eventID)
        {
            Program.Log("EventLog " + (EventLogEntryType)entrytype + " " + eventID + " " + source + ": " + message);
            return true;
        }

        public void QuarantineFile(string Source, string Destination)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Destination));
            File.Move(Source, Destination);
            Program.Log("Quarantined " + Source + " to " + Destination);
        }

        public void RestoreQuarantineFile(string Source, string Destination)
        {
            File.Move(Source, Destination);
            Program.Log("Restored " + Source + " to " + Destination);
        }

        public string GetUserByProcessID(int processId)
        {
            string uid = File.ReadLines("/proc/" + processId + "/status").First(l => l.StartsWith("Uid:")).Split('\t')[1];
            string user = File.ReadLines("/etc/passwd").Select(l => l.Split(':')).FirstOrDefault(f => f.Length > 2 && f[2] == uid)?[0] ?? uid;
            return Environment.MachineName + "\\" + user;
        }

        public string[] GetProcessPaths() =>
            Directory.GetDirectories("/proc").Select(d => ProcessPath(Path.GetFileName(d))).Where(p => p != null).ToArray();

        /// <summary>The executable of a process, or null.</summary>
        internal static string ProcessPath(string pid)
        {
            var buffer = new byte[4096];
            int length = pid.All(char.IsDigit) ? readlink("/proc/" + pid + "/exe", buffer, buffer.Length) : -1;
            return length > 0 ? System.Text.Encoding.UTF8.GetString(buffer, 0, length) : null;
        }

        [System.Runtime.InteropServices.DllImport("libc", SetLastError = true)]
        private static extern int readlink(string path, byte[] buffer, int size);

        public string GetGUIProcessHash(string processPath)
        {
            using (var stream = File.OpenRead(processPath))
            using (var sha = SHA256.Create())
                return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", "").ToLowerInvariant();
        }

        public long GetGUIFileSize(string processPath) => File.Exists(processPath) ? new FileInfo(processPath).Length : 0;

        public string GetApplicationName(string ProcessPath)
        {
            string product = File.Exists(ProcessPath) ? FileVersionInfo.GetVersionInfo(ProcessPath).ProductName : null;
            return string.IsNullOrEmpty(product) ? Path.GetFileNameWithoutExtension(ProcessPath) : product;
        }

        public string GetGUIDigitalSignature(string processPath) => "Unknown";
        public bool HasValidCatalogSignature(string filePath, bool requireMicrosoftSigner) => false;

        public bool IsDriverInstalled() => true;
        public bool IsDriverStarted() => true;
        public bool InstallDriver() => true;
        public bool StartDriverService() => true;
        public void UserExited(bool Exited) => Program.Log("UserExited " + Exited);
        public void EnableWindowsFirewall(bool Enabled) { }
        public bool CheckAddFirewallRule(string processPath) => true;
        public bool CheckRemoveFirewallRule(string processPath) => true;
        public bool ClearRules() => true;

        public Task<bool> IsDriverInstalledAsync() => Task.FromResult(IsDriverInstalled());
        public Task<bool> IsDriverStartedAsync() => Task.FromResult(IsDriverStarted());
        public Task<bool> InstallDriverAsync() => Task.FromResult(InstallDriver());
        public Task<bool> StartDriverServiceAsync() => Task.FromResult(StartDriverService());
        public Task<string> GetUserByProcessIDAsync(int processId) => Task.FromResult(GetUserByProcessID(processId));
        public Task UserExitedAsync(bool Exited) => Task.Run(() => UserExited(Exited));
        public Task QuarantineFileAsync(string Source, string Destination) => Task.Run(() => QuarantineFile(Source, Destination));
        public Task RestoreQuarantineFileAsync(string Source, string Destination) => Task.Run(() => RestoreQuarantineFile(Source, Destination));
        public Task<object> ReadHKLMRegistryValueAsync(string subkey, string value, int valuekind) => Task.FromResult(ReadHKLMRegistryValue(subkey, value, valuekind));
        public Task<bool> WriteHKLMRegistryValueAsync(string subkey, string name, object value, int valuekind) => Task.FromResult(WriteHKLMRegistryValue(subkey, name, value, valuekind));
        public Task<bool> CreateHKLMRegistryValueAsync(string subkey, string name, object value, int valuekind) => Task.FromResult(CreateHKLMRegistryValue(subkey, name, value, valuekind));
        public Task<bool> CreateHKLMRegistryBinaryValueAsync(string subkey, string name, byte[] value) => Task.FromResult(CreateHKLMRegistryBinaryValue(subkey, name, value));
        public Task<bool> DeleteHKLMRegistryValueAsync(string subkey, string name) => Task.FromResult(DeleteHKLMRegistryValue(subkey, name));
        public Task<bool> WriteEventLogEntryAsync(string source, string message, int entrytype, int eventID) => Task.FromResult(WriteEventLogEntry(source, message, entrytype, eventID));
        public Task EnableWindowsFirewallAsync(bool Enabled) => Task.Run(() => EnableWindowsFirewall(Enabled));
        public Task<bool> CheckAddFirewallRuleAsync(string processPath) => Task.FromResult(CheckAddFirewallRule(processPath));
        public Task<bool> CheckRemoveFirewallRuleAsync(string processPath) => Task.FromResult(CheckRemoveFirewallRule(processPath));
        public Task<bool> ClearRulesAsync() => Task.FromResult(ClearRules());
        public Task<string> GetApplicationNameAsync(string ProcessPath) => Task.FromResult(GetApplicationName(ProcessPath));
        public Task<string> GetGUIProcessHashAsync(string processPath) => Task.FromResult(GetGUIProcessHash(processPath));
        public Task<string[]> GetProcessPathsAsync() => Task.FromResult(GetProcessPaths());
        public Task<bool> HasValidCatalogSignatureAsync(string filePath, bool requireMicrosoftSigner) => Task.FromResult(HasValidCatalogSignature(filePath, requireMicrosoftSigner));
        public Task<string> GetGUIDigitalSignatureAsync(string processPath) => Task.FromResult(GetGUIDigitalSignature(processPath));
        public Task<long> GetGUIFileSizeAsync(string processPath) => Task.FromResult(GetGUIFileSize(processPath));
    }
}

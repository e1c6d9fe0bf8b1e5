using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace VallaVo.Tests
{
    /// <summary>The program's clients against the running stand-in service (test.sh starts it).</summary>
    public class ServiceClientTests
    {
        internal static string ServiceLog => Environment.GetEnvironmentVariable("VALLAVO_LogFile");

        [Fact]
        public void Csm_WritesAndReadsRegistryValuesAndLogsEvents()
        {
            // A fresh key on every run, so runs never read each other's values.
            string key = @"SOFTWARE\VallaVoTests\" + Guid.NewGuid().ToString("N");
            // The last argument is the value kind: 4 for the number, 1 for text.
            Assert.True(CSM.Get().WriteHKLMRegistryValue(key, "Number", 3, 4));
            Assert.True(CSM.Get().WriteHKLMRegistryValue(key, "Text", "abc", 1));
            // A HKEY_CURRENT_USER prefix sends the write to the user hive despite the method name.
            // No prefix, or a HKEY_LOCAL_MACHINE prefix, uses the machine hive.
            Assert.True(CSM.Get().WriteHKLMRegistryValue(@"HKEY_CURRENT_USER\" + key, "Text", "user", 1));

            Assert.Equal(3, CSM.Get().ReadHKLMRegistryValue(key, "Number", 4));
            Assert.Equal("abc", CSM.Get().ReadHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\" + key, "Text", 1));
            Assert.Equal("user", CSM.Get().ReadHKLMRegistryValue(@"HKEY_CURRENT_USER\" + key, "Text", 1));
            // A value that does not exist reads as null rather than throwing.
            Assert.Null(CSM.Get().ReadHKLMRegistryValue(key, "Missing", 1));

            Assert.True(CSM.Get().WriteEventLogEntry("Tests", "event " + key));
            // The service logs the entry as "Error 100" with source and message.
            Assert.Contains(File.ReadAllLines(ServiceLog), l => l.Contains("Error 100 Tests: event " + key));
        }

        [Fact]
        public void Csm_HashesSizesAndQuarantinesFiles()
        {
            string folder = TestFiles.NewFolder();
            string file = Path.Combine(folder, "a.txt");
            File.WriteAllText(file, "abc");

            // The standard SHA-256 digest of the three bytes "abc".
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", CSM.Get().GetGUIProcessHash(file));
            Assert.Equal(3, CSM.Get().GetGUIFileSize(file));
            // The "q" folder does not exist beforehand. Quarantine must create it and take the
            // file away from its path.
            CSM.Get().QuarantineFile(file, Path.Combine(folder, "q", "a.quarantined"));
            Assert.False(File.Exists(file));
            CSM.Get().RestoreQuarantineFile(Path.Combine(folder, "q", "a.quarantined"), file);
            Assert.True(File.Exists(file));
            // The owner comes back as a qualified name ending in a backslash and the user name.
            Assert.EndsWith("\\" + Environment.UserName, CSM.Get().GetUserByProcessID(Process.GetCurrentProcess().Id));
            // The process list must include the mono runtime running these tests.
            Assert.Contains(CSM.Get().GetProcessPaths(), p => p.Contains("mono"));
        }
    }
}

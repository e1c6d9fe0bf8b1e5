using System;
using System.IO;
using System.Linq;
using Xunit;

namespace VallaVo.Tests
{
    public class CoreTests
    {
        /// <summary>Puts a setting back as it was; one that was not there is removed from the registry the service keeps.</summary>
        internal static void Restore(string key, string name, object before, int kind)
        {
            if (before != null)
                CSM.Get().WriteHKLMRegistryValue(key, name, before, kind);
            else
                using (var hive = key.StartsWith(@"HKEY_CURRENT_USER\") ? Microsoft.Win32.Registry.CurrentUser.OpenSubKey(key.Substring(18), true)
                    : Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key.Replace(@"HKEY_LOCAL_MACHINE\", ""), true))
                    hive?.DeleteValue(name, false);
        }

        [Fact]
        public void FileTypeAndPathRules()
        {
            Assert.True(CurrentData.IsScriptExtension(@"c:\users\bob\a.ps1"));
            Assert.False(CurrentData.IsScriptExtension(@"c:\users\bob\a.txt"));
            Assert.True(CurrentData.IsHiddenExtension(@"c:\users\bob\invoice.pdf.exe"));
            Assert.False(CurrentData.IsHiddenExtension(@"c:\users\bob\setup.1.2.exe"));
            Assert.True(CurrentData.IsProgramFilesProcess(@"c:\program files\app\app.exe"));
            Assert.False(CurrentData.IsProgramFilesProcess(@"c:\users\bob\downloads\app.exe"));
            Assert.False(CurrentData.IsProgramFilesProcess(@"c:\users\bob\downloads\program files\app.exe"));
            CurrentData.BuildWebAppsAndVulnerableAppsLists();
            Assert.Equal(-2, CurrentData.IsVulnerableApp(@"c:\windows\system32\reader.exe"));
            Assert.True(CurrentData.IsSuspiciousCommandLine("powershell -EncodedCommand AAAA"));
            Assert.False(CurrentData.IsSuspiciousCommandLine("notepad.exe c:\\a.txt"));
            Assert.True(CurrentData.UsingProductKey("ABCDE-FGHIJ-KLMNO-PQRST-UVWXY"));
            Assert.False(CurrentData.UsingProductKey("someone@example.com"));
        }

        [Fact]
        public void SystemArchitecture_ComesFromTheProcessorIdentifier()
        {
            using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"Hardware\Description\System\CentralProcessor\0"))
            {
                object before = key.GetValue("Identifier");
                try
                {
                    key.SetValue("Identifier", "x86 Family 6 Model 142 Stepping 10");
                    Assert.Equal(1, Utilities.GetSystemArchitecture());
                    key.SetValue("Identifier", "Intel64 Family 6 Model 142 Stepping 10");
                    Assert.Equal(2, Utilities.GetSystemArchitecture());
                }
                finally
                {
                    if (before != null) key.SetValue("Identifier", before); else key.DeleteValue("Identifier", false);
                }
            }
        }

        [Fact]
        public void EmailClientStartingABrowserChildIsRecognised()
        {
            CurrentData.BuildWebAppsAndVulnerableAppsLists();
            var vc = new ProcessContainer { newProcess = TestFiles.Item(@"c:\program files\google\chrome\application\chrome.exe", "", "chrome.exe https://example.com/", @"c:\program files\microsoft office\outlook.exe") };
            vc.newProcess.ParentProcessName = "OUTLOOK.EXE";
            Assert.True(CurrentData.IsParentEmailClientAndChildWebBrowser(vc));
            vc.newProcess.ParentProcessName = "explorer.exe";
            Assert.False(CurrentData.IsParentEmailClientAndChildWebBrowser(vc));
        }

        [Fact]
        public void HandleBlockedFileTypes_RetargetsAScriptNamedInTheCommandLine()
        {
            string script = @"c:\users\bob\downloads\evil.bat";
            var vc = new ProcessContainer { newProcess = TestFiles.Item(@"c:\tools\host.exe", "aa", @"c:\tools\host.exe /c " + script) };

            CurrentData.HandleBlockedFileTypes(vc);

            Assert.Equal(".bat", vc.BlockedFileType);
            Assert.Equal(script, vc.newProcess.ProcessPath);
            Assert.Equal("evil.bat", vc.newProcess.ProcessName);
            Assert.Equal(@"c:\tools\host.exe", vc.newProcess.ParentProcessPath);
            Assert.Equal(string.Empty, vc.newProcess.ProcessHash);
            Assert.Equal(script, vc.title);

            var plain = new ProcessContainer { newProcess = TestFiles.Item(@"c:\tools\host.exe", "aa", @"c:\tools\host.exe /c echo") };
            CurrentData.HandleBlockedFileTypes(plain);
            Assert.Equal(string.Empty, plain.BlockedFileType);
            Assert.Equal(@"c:\tools\host.exe", plain.newProcess.ProcessPath);
        }

        [Fact]
        public void Crypto_HashesFilesWithAnExtensionOnly()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "a.txt");
            File.WriteAllText(file, "abc");
            Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", Crypto.GetSHA256("\"" + file + "\""));
            Assert.Equal(string.Empty, Crypto.GetSHA256(file + ".missing"));
        }

        [Fact]
        public void CompareCommandLine_AllowsLearnedLinesOnly()
        {
            string line = @"c:\tools\updater.exe /silent /channel stable /target c:\tools\app";
            Func<string, ProcessContainer> container = commandLine => new ProcessContainer { newProcess = TestFiles.Item(@"c:\tools\updater.exe", "", commandLine, @"c:\tools\launcher.exe") };

            Storage.InitializeCommandLineFileSchema(Paths.CommandLinePath);
            // The hidden rule texts are placeholders that match no ordinary line.
            Assert.False(CommandLineHandler.CompareCommandLine(container(line)));

            CurrentData.UpdateCommandLine(line, "Allow", @"c:\tools\updater.exe", @"c:\tools\launcher.exe", 0);
            Assert.True(CommandLineHandler.CompareCommandLine(container(line.ToUpperInvariant())));
            Assert.False(CommandLineHandler.CompareCommandLine(container(@"c:\tools\other.exe /delete /all /target c:\windows\system32")));

            // A line that names an excluded word, and one that only contains what a wildcard rule matches, are learned too.
            CurrentData.BuildWebAppsAndVulnerableAppsLists();
            string named = @"c:\tools\updater.exe /run /data", wrapped = @"c:\tools\wrapper.exe c:\tools\updater.exe /silent now";
            CurrentData.UpdateCommandLine(@"c:\tools\updater.exe /silent *", "Allow", @"c:\tools\updater.exe", @"c:\tools\launcher.exe", 0);
            CurrentData.UpdateCommandLine(named, "Allow", @"c:\tools\updater.exe", @"c:\tools\launcher.exe", 0);
            CurrentData.UpdateCommandLine(wrapped, "Allow", @"c:\tools\wrapper.exe", @"c:\tools\launcher.exe", 0);
            var learned = CurrentData._commandlineStorage.GetAllCommandLines().Select(i => i.CommandLine).ToList();
            Assert.Contains(named, learned);
            Assert.Contains(wrapped, learned);
        }
    }
}

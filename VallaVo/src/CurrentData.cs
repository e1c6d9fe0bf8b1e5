/*
 * Holds the process-wide settings, lookup tables and classification helpers used to judge a
 * starting process, an embedded script or a command line. Static fields are set once at type
 * initialisation from the environment, the registry-backed readers and the four local storage
 * objects. BuildWebAppsAndVulnerableAppsLists must run before the web-app and vulnerable-app tests
 * can return anything but a negative answer. HandleBlockedFileTypes uses IsBlockedFileType and the
 * path helpers to rewrite a ProcessContainer so that a script named in a command line becomes the
 * process being judged. The whitelist, command-line and model-result helpers wrap storage and SQL
 * calls, swallow exceptions and return neutral defaults, and every command-line write marks the
 * dedup engine dirty.
 */
using CyberLock.API.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace VallaVo
{
    internal static partial class CurrentData
    {
        /// <summary>
        /// Both thumbprint fields hold the same string, so a comparison against either one gives
        /// the same outcome.
        /// </summary>
        internal static string NewSigThumbprint = @"7F3A9D2C5B8E6FULL6F5E8B2D9C3A7F1E4B6D8A0C5E2F9B7D3A8C6E4F2B9D7A5E";
        internal static string OldSigThumbprint = @"7F3A9D2C5B8E6FULL6F5E8B2D9C3A7F1E4B6D8A0C5E2F9B7D3A8C6E4F2B9D7A5E";
        /// <summary>
        /// Read once when the class is first used, so this is the full path of the running
        /// executable for the life of the process.
        /// </summary>
        internal static string VallaVoPath = Process.GetCurrentProcess().MainModule.FileName;
        /// <summary>
        /// Static field initialisers run in textual order the first time the class is touched; an
        /// exception thrown by any of these calls surfaces as a TypeInitializationException, and
        /// the class is then unusable for the rest of the process.
        /// </summary>
        internal static int SystemArchitecture = Utilities.GetSystemArchitecture();
        internal static string CurrentVersionNumber = Utilities.GetProductVersion();
        internal static string MachineName = Environment.MachineName;
        internal static Guid MachineId = Utilities.GetMachineGUID();
        internal static AccountData AccountInfo = new AccountData();
        internal static DateTime RegExpires;
        internal static string CurrentUser = Environment.UserName;
        /// <summary>
        /// Only the drive part is lowercased: a SystemDrive of "C:" gives "c:\Windows", with the
        /// folder name kept as written.
        /// </summary>
        internal static string WinDrive = Environment.GetEnvironmentVariable("SystemDrive").ToLower() + @"\Windows";
        internal static bool DarkMode = true;

        /// <summary>
        /// Each file-name field must stay above the storage object built from it, because
        /// initialisers run top to bottom and a storage object placed first would receive null.
        /// </summary>
        internal static string _whitelistFileName = Paths.WhitelistPath;
        internal static WhitelistStorage _whitelistStorage = new WhitelistStorage(_whitelistFileName);
        internal static string _commandlineFileName = Paths.CommandLinePath;
        internal static CommandLineStorage _commandlineStorage = new CommandLineStorage(_commandlineFileName);
        internal static string _signersFileName = Paths.SignersPath;
        internal static SignersStorage _signersStorage = new SignersStorage(_signersFileName);
        internal static string _quarantineFileName = Paths.QuarantinePath;
        internal static QuarantineStorage _quarantineStorage = new QuarantineStorage(_quarantineFileName);

        /// <summary>
        /// These defaults equal the fallbacks returned by the matching *Value registry readers
        /// below, so a setting that was never written reads the same whether it comes from the
        /// field or from the registry.
        /// </summary>
        internal static int Assistant = 0;
        internal static int KernelLockdown = 1;
        internal static int EmailClientLinks = 1;
        internal static int UserSkillLevel = 1;
        internal static int AnalysisType = 1;
        internal static int PromptMode = 1;
        internal static int VerdictType = 1;
        internal static int ScheduledScan = 2;

        /// <summary>
        /// The separator is appended before GetFullPath, so the result always ends in a backslash,
        /// for example "...\Quarantine\". A prefix test against it therefore does not match a
        /// sibling folder such as "...\QuarantineOld".
        /// </summary>
        internal static string QuarantinePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(Paths.UtilityPath, @"Quarantine") + System.IO.Path.DirectorySeparatorChar);
        /// <summary>
        /// These require USERPROFILE and ALLUSERSPROFILE to be set; if either is missing, ToLower
        /// is called on null and type initialisation fails.
        /// </summary>
        internal static string userProfile = Environment.GetEnvironmentVariable("USERPROFILE").ToLower();
        internal static string allUsersProfile = Environment.GetEnvironmentVariable("ALLUSERSPROFILE").ToLower();
        internal static string userLocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).ToLower();
        internal static string userProfileAppData = Environment.GetEnvironmentVariable("USERPROFILE").ToLower() + @"\AppData";
        /// <summary>
        /// These three lists stay empty until BuildWebAppsAndVulnerableAppsLists fills them, so
        /// until then IsWebApp returns 0 and the parent/child tests find no list match.
        /// </summary>
        internal static List<string> WebAppsList = new List<string>();
        internal static List<string> VulnerableAppsList = new List<string>();
        internal static List<string> WindowsExludedVulnerableAppsList = new List<string>();
        /// <summary>
        /// Entries are compared with lowercase file names that have their extension removed, so
        /// "tor browser" only matches an executable whose name contains that space. The list also
        /// holds interpreters and launchers such as "python" and "mshta", and every entry is
        /// treated as a web app by the parent/child tests.
        /// </summary>
        private static readonly string[] webApps = new string[] { "chrome", "firefox", "msedge", "iexplore", "safari", "opera", "brave", "vivaldi", "avast", "avastbrowser", "avastsecurebrowser", "epic", "epicprivacybrowser", "torch", "srware", "comodo", "coccoc", "mozilla", "chromium", "blisk", "qqbrowser", "arc", "yandex", "seamonkey", "nightly", "floorp", "waterfox", "pale moon", "librewolf", "midori", "konqueror", "dillo", "maxthon", "360se", "360chrome", "liebao", "naver", "wyzebrowser", "tor browser", "slimjet", "palemoon", "ucbrowser", "exe", "postman", "node", "java", "python", "cscript", "wscript", "wsl", "mstsc", "mshta", "msiexec" };
        /// <summary>
        /// Some names, such as "excel" and "visio", appear twice; List.Contains only tests for
        /// presence, so the duplicates change no result.
        /// </summary>
        private static readonly string[] vulnerableApps = new string[] { "winword", "excel", "powerpnt", "outlook", "msaccess", "onenote", "mspub", "visio", "winproj", "word", "excel", "powerpoint", "access", "publisher", "project", "visio", "onenote", "onedrive", "dropbox", "googledrive", "box", "owa", "onedrive", "sharepoint", "adobe", "acrobat", "acrord32", "aftereffects", "indesign", "midjourney", "bluebeam", "autocad", "slack", "notion", "teams", "photoshop", "openoffice", "libreoffice", "thunderbird", "wordpad", "inkscape", "gimp", "eudora", "lotus", "netscape", "waterfox", "phoenix", "claws", "forte", "opera mail", "zoho", "windows live", "calibre", "icloud", "peachtree", "quickbooks", "winrar", "winzip", "sevenzip", "mspaint", "officesetup", "include", "exclude", "call", "eval", "idisk", "iwork", "bat", "cmd", "ps1", "jse", "psc1" };
        /// <summary>
        /// IsVulnerableApp consults these names only for paths under c:\windows, where a match
        /// returns -2 instead of 1. UpdateCommandLine also uses them, case-insensitively, to skip
        /// recording command lines of processes with these names.
        /// </summary>
        private static readonly string[] windowsExcludedVulnerableApps = new string[] { "best", "starri", "a1news", "advance", "twain", "agent", "digitizing", "bestrace", "healththeareas", "photoelements", "samplin", "gratisstudi", "handdialler", "dynamic", "reader", "dealsonthisbook", "extraction", "secureplay", "tastedia", "backup", "flip", "superhit", "shadowdefence", "pone", "getfullversion", "content", "downlad", "song", "plugins", "ytmp", "databaseprofessional", "samplesong", "thetubedownloader", "login", "delete", "run", "msa0172040", "translator", "permission", "word-mobile", "customactionexpression", "err.exe", "steam api", "video", "kuaizip", "agentp", "downloader", "oresatfinishtwm", "book", "xboxtv", "databaseutilities", "musicpro", "iconstudiopremium1", "build", "t.d.o.t", "ytsong", "otherformats", "movie", "chatting", "tbo", "icethetubedownloader", "vivi", "tube", "tune", "features", "33280", "activate", "driver", "data", "musicedit", "mp3", "supporter", "caster", "photo", "jss", "alk", "converter", "track", "convert", "instaplayer", "databasedeveloper", "music", "uninst", "combination", "name", "game", "speed", "unlocker" };
        private static readonly string[] browserChildProcesses = new string[] { "steam", "epicgameslauncher", "discord", "slack", "whatsapp", "teams", "zoom", "signal", "skype", "gog", "galaxyclient", "uplay", "battlenet", "origin" };
        /// <summary>
        /// These are matched with StringComparer.OrdinalIgnoreCase after the extension is removed,
        /// so "WhatsApp.Root.exe" yields "WhatsApp.Root" and matches despite the mixed case.
        /// </summary>
        private static readonly string[] emailClientProcesses = new string[] { "outlook", "thunderbird", "mailspring", "ms-teams", "Slack", "WhatsApp.Root", "discord", "Webex", "Zoom" };

        /// <summary>
        /// A ConcurrentDictionary lets several threads add, update and prune nodes without a lock;
        /// PruneAttackChainNodes is the only removal path shown.
        /// </summary>
        internal static ConcurrentDictionary<string, ProcessNode> AttackChainNodes = new ConcurrentDictionary<string, ProcessNode>();

        /// <summary>
        /// For example, a node last seen at 10:00 survives any prune that runs before 11:00 and is
        /// removed by the first prune after that.
        /// </summary>
        internal static readonly TimeSpan AttackChainIdleWindow = TimeSpan.FromMinutes(60);

        internal static string CyberLockURL = @"https://www.vendor.example";
        internal static string VallaVoURL = @"www.vendor.example/AI-VallaVo/user-manual/";
        internal static bool InternetIsActive = false;

        internal static string SQLConnectionString = @"<SQL_CONNECTION_STRING>";
        internal static int CommandTimeout = 5;
        internal static string TrialTableName = @"voodoo_trial";
        internal static string QuadaTecProductsTableName = "voodoo_products";
        internal static string DalrilinAnalysisTableName = "dalrilin_analysis";
        internal static string DalrilinCommandLinesTableName = "dalrilin_commandline";
        internal static string SignersVerifiedTableName = "signers_verified";
        /// <summary>
        /// The GetBest* helpers compare the absolute confidence against this value, so both 92 and
        /// -95 count as decisive and 89 does not.
        /// </summary>
        internal static int LLMResultThreshold = 90;
        internal static int LLMResultNegativeThreshold = -70;
        internal static int CurrentTokens = 0;

        internal static int AggressivePostureThreshold = 90;
        internal static int ModeratePostureThreshold = 80;
        internal static int RelaxedPostureThreshold = 70;

        internal static bool WindowsSandboxIsInstalled = false;

        /// <summary>
        /// Lookups that pass no culture use the thread's CurrentUICulture, which SetCulture sets
        /// from the stored language.
        /// </summary>
        internal static ResourceManager RM = new ResourceManager("VallaVo.Languages.Text", Assembly.GetExecutingAssembly());

        /// <summary>
        /// The fragments are lowercase, and the tested command line is lowercased before the
        /// search. The trailing spaces in "-enc " and "iex " mean a command line ending in "| iex"
        /// does not match, while "powershell -enc abc" does.
        /// </summary>
        private static string[] suspiciousCommandLineFragments = new string[] { "-encodedcommand", "-enc ", "frombase64string", "downloadstring", "downloadfile", "invoke-expression", "iex ", "-windowstyle hidden", "bypass" };
        /// <summary>
        /// IsProgramFilesProcess requires a drive colon or the user's profile directly before each
        /// pattern, so a folder that merely contains one of these names deeper in a path does not
        /// count.
        /// </summary>
        private static readonly string[] programFilesPatterns = new string[] { @"\program files\", @"\program files (x86)\", @"\appdata\local\programs\", @"\windowsapps\" };
        /// <summary>
        /// The trailing backslash keeps a prefix test from matching a look-alike folder;
        /// "c:\program files\" does not match "c:\program filesx\tool.exe".
        /// </summary>
        private static readonly string programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLowerInvariant() + @"\";
        private static readonly string programFilesX86Path = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86).ToLowerInvariant() + @"\";
        /// <summary>
        /// These are hard-coded to drive C and lowercase, and IsSystemProcess lowercases the full
        /// path before comparing, so casing in the input does not matter.
        /// </summary>
        private static readonly string[] systemPathPatterns = new string[] { @"c:\windows\", @"c:\program files\windows defender\", @"c:\program files (x86)\windows defender\", @"c:\programdata\microsoft\windows defender\", @"c:\program files\common files\microsoft shared\", @"c:\program files (x86)\common files\microsoft shared\" };
        /// <summary>
        /// With the trailing backslash, "c:\windows\" does not match "c:\windowsapps\...".
        /// </summary>
        private static readonly string systemDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.System).ToLowerInvariant() + @"\";
        private static readonly string windowsDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.Windows).ToLowerInvariant() + @"\";
        /// <summary>
        /// All the extension sets compare case-insensitively and store the leading dot, matching
        /// Path.GetExtension, which returns ".EXE" for "SETUP.EXE".
        /// </summary>
        private static readonly HashSet<string> executableExtensions = new HashSet<string>(new string[] { ".exe", ".com", ".scr", ".msi", ".bat", ".cmd", ".pif", ".cpl" }, StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> scriptExtensions = new HashSet<string>(new string[] { ".ps1", ".psm1", ".psd1", ".bat", ".cmd", ".vbs", ".vbe", ".js", ".jse", ".wsf", ".wsh", ".hta", ".py", ".pyw", ".pl", ".rb", ".sh", ".ahk", ".au3" }, StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The legacy binary Office formats (.doc, .xls, .ppt and their templates) are included
        /// alongside the macro-enabled ones, because both can carry macros.
        /// </summary>
        private static readonly HashSet<string> macroExtensions = new HashSet<string>(new string[] { ".docm", ".dotm", ".xlsm", ".xltm", ".xlam", ".pptm", ".potm", ".ppam", ".ppsm", ".sldm", ".doc", ".dot", ".xls", ".xlt", ".ppt", ".pot" }, StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> signableExtensions = new HashSet<string>(new string[] { ".exe", ".dll", ".sys", ".msi", ".msp", ".cab", ".cat", ".ocx", ".cpl", ".scr", ".ps1", ".psm1", ".psd1", ".vbs", ".js", ".appx", ".msix" }, StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> catSigExtensions = new HashSet<string>(new string[] { ".exe", ".dll", ".sys", ".cat", ".inf", ".mui", ".ocx", ".cpl", ".drv", ".efi", ".winmd", ".tlb" }, StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> parsableCommandLineNames = new HashSet<string>(new string[] { "cmd.exe", "powershell.exe", "pwsh.exe", "wscript.exe", "cscript.exe", "mshta.exe", "rundll32.exe", "regsvr32.exe", "msiexec.exe", "python.exe", "pythonw.exe", "java.exe", "javaw.exe", "node.exe", "wsl.exe", "bash.exe" }, StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> portableExecutableExtensions = new HashSet<string>(new string[] { ".exe", ".dll", ".sys", ".com" }, StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> signatureOnlyExtensions = new HashSet<string>(new string[] { ".msi", ".msp", ".msix", ".appx", ".cab" }, StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> dynamicHashExtensions = new HashSet<string>(new string[] { ".lnk", ".url", ".tmp", ".log", ".ini", ".xml", ".json", ".config", ".dat", ".db" }, StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> blockedExtensions = new HashSet<string>(new string[] { ".exe", ".com", ".scr", ".pif", ".bat", ".cmd", ".ps1", ".psm1", ".vbs", ".vbe", ".js", ".jse", ".wsf", ".wsh", ".hta", ".msi", ".jar", ".py", ".lnk", ".cpl" }, StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The dots are stripped and each name is escaped before joining, giving an alternation
        /// such as "exe|com|scr|..." that both path regexes insert after a literal dot.
        /// </summary>
        private static readonly string blockedExtensionsPattern = string.Join("|", blockedExtensions.Select(ext => Regex.Escape(ext.TrimStart('.'))));
        /// <summary>
        /// Group 1 is the text inside a pair of double quotes that ends in a blocked extension
        /// right before the closing quote; `"C:\a b\x.ps1"` yields `C:\a b\x.ps1`, spaces included.
        /// </summary>
        private static readonly Regex quotedPathRegex = new Regex(@"""([^""]+\.(?:" + blockedExtensionsPattern + @"))""", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Group 1 is a run with no whitespace and no quotes, starting at the line start or after
        /// whitespace, that ends in a blocked extension followed by whitespace or the end. `-File
        /// C:\t\run.bat -x` yields `C:\t\run.bat`, but `C:\t\run.bat&gt;out.txt` does not match
        /// because "&gt;" follows.
        /// </summary>
        private static readonly Regex unquotedPathRegex = new Regex(@"(?:^|\s)([^\s""]+\.(?:" + blockedExtensionsPattern + @"))(?=\s|$)", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// IsHiddenExtension pairs this set with the next one: a name is flagged only when its last
        /// extension is here and the one before it is a document or media extension.
        /// </summary>
        private static readonly HashSet<string> riskyFinalExtensions = new HashSet<string>(new string[] { ".exe", ".scr", ".com", ".pif", ".bat", ".cmd", ".js", ".jse", ".vbs", ".vbe", ".ps1", ".hta", ".lnk", ".msi", ".jar", ".wsf" }, StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> suspiciousInnerExtensions = new HashSet<string>(new string[] { ".pdf", ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".txt", ".rtf", ".csv", ".jpg", ".jpeg", ".png", ".gif", ".mp3", ".mp4", ".zip", ".rar", ".html" }, StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// IsWDACFileType looks up an extension directly, so callers must pass it with the dot,
        /// such as ".dll", not a path.
        /// </summary>
        private static readonly HashSet<string> wdacExtensions = new HashSet<string>(new string[] { ".exe", ".dll", ".sys", ".msi", ".msp", ".mst", ".ocx", ".com", ".scr", ".cpl", ".ps1", ".psm1", ".psd1", ".js", ".vbs", ".bat", ".cmd", ".appx", ".msix" }, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Sets the UI culture on the current thread and as the default for new threads, from the
        /// stored language. The formatting culture stays as the current one only when both the
        /// stored language and the current culture are en-US. For example, a stored "de-DE" sets
        /// both cultures to de-DE, and a stored "en-US" on a fr-FR system switches formatting to
        /// en-US as well.
        /// </summary>
        internal static void SetCulture()
        {
            var uiCulture = LanguageValue();
            // CreateSpecificCulture throws for a name it does not recognise, and nothing here
            // catches that, so a bad stored language string reaches the caller.
            var cultureInfo = CultureInfo.CreateSpecificCulture(uiCulture);
            var currentCultureInfo = CultureInfo.CurrentCulture;
            // In the both-en-US case, the object already in use is kept rather than the newly
            // created one, so the current formatting culture object stays in place.
            if (uiCulture == @"en-US" && currentCultureInfo.Name == @"en-US")
            {
                CultureInfo.DefaultThreadCurrentCulture = currentCultureInfo;
                Thread.CurrentThread.CurrentCulture = currentCultureInfo;
            }
            else
            {
                CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
                Thread.CurrentThread.CurrentCulture = cultureInfo;
            }

            // The UI culture is set in both branches, so resource lookups always follow the stored
            // language even when the formatting culture was kept.
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
        }

        /// <summary>
        /// The comparison is exact and case-sensitive, so only the bare names "explorer" and
        /// "explorer.exe" return true; "Explorer.EXE" or a full path returns false.
        /// </summary>
        internal static bool IsWindowsExplorer(string ProcessPath)
        {
            if (ProcessPath.Equals(@"explorer") || ProcessPath.Equals(@"explorer.exe"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns an int (1 or 0) rather than a bool, and AddItemToWhiteList stores that value as
        /// the item's web-app flag. "C:\Apps\Chrome.exe" is reduced to "chrome" and returns 1; a
        /// null path makes GetFileNameWithoutExtension return null, and ToLower then throws.
        /// </summary>
        internal static int IsWebApp(string ProcessPath)
        {
            if (WebAppsList.Contains(System.IO.Path.GetFileNameWithoutExtension(ProcessPath).ToLower()))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Both conditions must hold: the parent's name, without extension, is an email client in
        /// any casing, and the child passes IsWebApp. For example, parent "OUTLOOK.EXE" and child
        /// "msedge.exe" return true, and parent "outlook" with child "notepad.exe" returns false.
        /// </summary>
        internal static bool IsParentEmailClientAndChildWebBrowser(ProcessContainer VC)
        {
            if (emailClientProcesses.Contains(System.IO.Path.GetFileNameWithoutExtension(VC.newProcess.ParentProcessName), StringComparer.OrdinalIgnoreCase))
            {
                if (IsWebApp(VC.newProcess.ProcessName) == 1)
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool IsSuspiciousCommandLine(string CommandLine)
        {
            for (int i = 0; i < suspiciousCommandLineFragments.Length; i++)
            {
                string chemicalElement = suspiciousCommandLineFragments[i];
                // The whole command line is lowercased again for every fragment, and the first hit
                // returns. "PowerShell -ExecutionPolicy Bypass" returns true on "bypass"; a null
                // command line throws.
                if (CommandLine.ToLower().Contains(chemicalElement))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns 1 for a listed name, and 1 for any other path under lowercase "c:\windows"
        /// unless its name is in the excluded list, which gives -2. Anything else returns 0. For
        /// example, "C:\Tools\excel.exe" gives 1 by name, "c:\windows\system32\notepad.exe" gives 1
        /// by location, and "c:\windows\temp\downloader.exe" gives -2.
        /// </summary>
        internal static int IsVulnerableApp(string ProcessPath)
        {
            if (VulnerableAppsList.Contains(System.IO.Path.GetFileNameWithoutExtension(ProcessPath).ToLower()))
            {
                return 1;
            }
            else if (ProcessPath.StartsWith(@"c:\windows"))
            {
                // The prefix test above is case-sensitive on the path as passed, so
                // "C:\Windows\..." skips this branch and falls through to 0.
                if (WindowsExludedVulnerableAppsList.Contains(System.IO.Path.GetFileNameWithoutExtension(ProcessPath).ToLower()))
                {
                    return -2;
                }
                return 1;

            }

            return 0;
        }

        /// <summary>
        /// Returns true when a listed web app starts a child that is not a web app, when a listed
        /// vulnerable app starts a child that is not a vulnerable app, or when a parent whose name
        /// begins with "explorer" starts anything other than conhost. For example, winword starting
        /// cmd returns true, and chrome starting chrome returns false.
        /// </summary>
        internal static bool IsParentAWebOrVulnerableApp(ProcessItem NewProcess)
        {
            var childModuleName = System.IO.Path.GetFileNameWithoutExtension(NewProcess.ProcessName);
            var parentModuleName = System.IO.Path.GetFileNameWithoutExtension(NewProcess.ParentProcessName);
            // The names here are not lowercased, unlike in IsWebApp, so a parent reported as
            // "Chrome.exe" reduces to "Chrome" and does not match the lowercase list entry.
            if (WebAppsList.Contains(parentModuleName))
            {
                if (WebAppsList.Contains(childModuleName) == false)
                {
                    return true;
                }
            }

            if (VulnerableAppsList.Contains(parentModuleName))
            {
                if (VulnerableAppsList.Contains(childModuleName) == false)
                {
                    return true;
                }
            }

            // This is a raw, case-sensitive prefix test on the parent's name as stored, so
            // "explorer.exe" qualifies and "Explorer.EXE" does not.
            if (NewProcess.ParentProcessName.StartsWith(@"explorer"))
            {
                if (NewProcess.ProcessName.StartsWith(@"conhost") == false)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The same tests as IsParentAWebOrVulnerableApp, except that any parent whose path is a
        /// system location returns true first, and a services parent must start svchost to be
        /// ignored. Explorer needs no separate rule here, because explorer.exe sits in the Windows
        /// folder and is caught by the first test.
        /// </summary>
        internal static bool IsParentAWindowsSystemOrWebAppOrVulnerableApp(ProcessItem NewProcess)
        {
            var childModuleName = System.IO.Path.GetFileNameWithoutExtension(NewProcess.ProcessName);
            var parentModuleName = System.IO.Path.GetFileNameWithoutExtension(NewProcess.ParentProcessName);
            // Because this test comes first, a child of any binary under the System or Windows
            // folders qualifies regardless of the web and vulnerable lists.
            if (IsSystemProcess(NewProcess.ParentProcessPath))
            {
                return true;
            }

            if (WebAppsList.Contains(parentModuleName))
            {
                if (WebAppsList.Contains(childModuleName) == false)
                {
                    return true;
                }
            }

            if (VulnerableAppsList.Contains(parentModuleName))
            {
                if (VulnerableAppsList.Contains(childModuleName) == false)
                {
                    return true;
                }
            }

            // Raw prefix tests on the stored names: "services.exe" starting "svchost.exe" returns
            // false, and starting anything else returns true.
            if (NewProcess.ParentProcessName.StartsWith(@"services"))
            {
                if (NewProcess.ProcessName.StartsWith(@"svchost") == false)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tests the name without extension, as given and without lowercasing, against the web list
        /// and then the vulnerable list. Any exception, such as from a path
        /// GetFileNameWithoutExtension rejects, returns false.
        /// </summary>
        internal static bool IsAWebAppOrVulnerableApp(string ProcessPath)
        {
            try
            {
                var moduleName = System.IO.Path.GetFileNameWithoutExtension(ProcessPath);
                if (WebAppsList.Contains(moduleName))
                {
                    return true;
                }
                else if (VulnerableAppsList.Contains(moduleName))
                {
                    // This compares the whole ProcessPath argument, not its file name, with the
                    // excluded names, so it only takes effect when the caller passes a bare name
                    // such as "reader".
                    if (WindowsExludedVulnerableAppsList.Contains(ProcessPath) == false)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }


        #region Shared functions & methods
        /// <summary>
        /// Each list is cleared before it is refilled, so calling this again resets the lists to
        /// the built-in names without duplicating entries.
        /// </summary>
        internal static void BuildWebAppsAndVulnerableAppsLists()
        {
            WebAppsList.Clear();
            WebAppsList.AddRange(webApps);

            VulnerableAppsList.Clear();
            VulnerableAppsList.AddRange(vulnerableApps);

            WindowsExludedVulnerableAppsList.Clear();
            WindowsExludedVulnerableAppsList.AddRange(windowsExcludedVulnerableApps);
        }

        /// <summary>
        /// Each reader asks for a DWORD under a key constant and a value-name constant, then
        /// pattern-matches the boxed result. Anything that is not an int, including null from a
        /// missing value, yields the same default as the matching field above (0 here, 1 or 2 for
        /// the others).
        /// </summary>
        internal static int AssistantValue()
        {
            object obj = CSM.Get().ReadHKLMRegistryValue(cUserNotifications, sAssistant, (int)Microsoft.Win32.RegistryValueKind.DWord);
            return obj is int assistant ? assistant : 0;
        }

        internal static int UserSkillLevelValue()
        {
            object obj = CSM.Get().ReadHKLMRegistryValue(cInterface, sUserSkillLevel, (int)Microsoft.Win32.RegistryValueKind.DWord);
            return obj is int userskilllevel ? userskilllevel : 1;
        }

        internal static int AnalysisTypeValue()
        {
            object obj = CSM.Get().ReadHKLMRegistryValue(cSecuritySettings, cAnalysisType, (int)Microsoft.Win32.RegistryValueKind.DWord);
            return obj is int analysistype ? analysistype : 1;
        }

        internal static int PromptModeValue()
        {
            object obj = CSM.Get().ReadHKLMRegistryValue(cInterface, cPromptMode, (int)Microsoft.Win32.RegistryValueKind.DWord);
            return obj is int promptmode ? promptmode : 1;
        }

        internal static int VerdictTypeValue()
        {
            object obj = CSM.Get().ReadHKLMRegistryValue(cVerdictTypeKey, cVerdictType, (int)Microsoft.Win32.RegistryValueKind.DWord);
            return obj is int verdicttype ? verdicttype : 1;
        }

        internal static int ScheduledScanValue()
        {
            object obj = CSM.Get().ReadHKLMRegistryValue(cExecutionControl, cScheduledScan, (int)Microsoft.Win32.RegistryValueKind.DWord);
            return obj is int scheduledscan ? scheduledscan : 2;
        }

        /// <summary>
        /// A missing or non-int value reads as true, so a fresh install counts as a first run; a
        /// stored 0 gives false and any other number gives true.
        /// </summary>
        internal static bool FirstRunValue()
        {
            object obj = CSM.Get().ReadHKLMRegistryValue(sUserSettings, cFirstRun, (int)Microsoft.Win32.RegistryValueKind.DWord);
            return obj is int firstrun ? firstrun != 0 : true;
        }

        /// <summary>
        /// A value that is not a string falls back to "en-US", which SetCulture then treats as the
        /// English case.
        /// </summary>
        internal static string LanguageValue()
        {
            return CSM.Get().ReadHKLMRegistryValue(cUILanguageKey, cUILanguage, (int)Microsoft.Win32.RegistryValueKind.String) is string language ? language : "en-US";
        }

        internal static string VersionNumberValue()
        {
            return CSM.Get().ReadHKLMRegistryValue(cExecutionControl, cVersionNumber, (int)Microsoft.Win32.RegistryValueKind.String) is string versionnumber ? versionnumber : @"1.0.0.0";
        }

        internal static int KernelLockdownValue()
        {
            object obj = CSM.Get().ReadHKLMRegistryValue(cExecutionControl, cKernelLockdown, (int)Microsoft.Win32.RegistryValueKind.DWord);
            return obj is int lockdown ? lockdown : 1;
        }

        internal static int EmailClientLinksValue()
        {
            object obj = CSM.Get().ReadHKLMRegistryValue(cExecutionControl, cEmailClientLinks, (int)Microsoft.Win32.RegistryValueKind.DWord);
            return obj is int emailclient ? emailclient : 1;
        }

        /// <summary>
        /// The accepted numbers are the Win32 REG_* type codes, which equal the RegistryValueKind
        /// enum values. The readers above pass (int)RegistryValueKind.DWord, which is 4 and maps
        /// back to DWord. A code with no case, such as 3 for binary data, maps to Unknown.
        /// </summary>
        internal static Microsoft.Win32.RegistryValueKind GetValueKind(int valuekind)
        {
            switch (valuekind)
            {
                case 1:
                    return Microsoft.Win32.RegistryValueKind.String;
                case 2:
                    return Microsoft.Win32.RegistryValueKind.ExpandString;
                case 4:
                    return Microsoft.Win32.RegistryValueKind.DWord;
                case 7:
                    return Microsoft.Win32.RegistryValueKind.MultiString;
                case 11:
                    return Microsoft.Win32.RegistryValueKind.QWord;
                default:
                    return Microsoft.Win32.RegistryValueKind.Unknown;
            }
        }

        /// <summary>
        /// The input is lowercased, and each of the three prefixes is tested in turn. The
        /// ProgramData test is hard-coded to drive C, so "D:\ProgramData\x.exe" passes only if
        /// ALLUSERSPROFILE itself points to drive D.
        /// </summary>
        internal static bool IsProcessInAppDataOrProgramData(string FilePath)
        {
            if (FilePath.ToLower().StartsWith(allUsersProfile))
            {
                return true;
            }
            else if (FilePath.ToLower().StartsWith(userProfileAppData))
            {
                return true;
            }
            else if (FilePath.ToLower().StartsWith(@"c:\programdata"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true only for a lowercase-compared path under c:\windows that does not also
        /// start with the all-users profile, the AppData folder or "c:\program". For example,
        /// "C:\Windows\System32\x.exe" returns true and "d:\windows\x.exe" returns false.
        /// </summary>
        internal static bool IsProcessInSafeUserSpace(string FilePath)
        {
            if (!FilePath.ToLower().StartsWith(@"c:\windows"))
            {
                return false;
            }
            else if (FilePath.ToLower().StartsWith(allUsersProfile) || FilePath.ToLower().StartsWith(userProfileAppData) || FilePath.ToLower().StartsWith(@"c:\program"))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether a process file path resides in a Program Files directory or in a known program folder at the root of a drive or of the user's profile.
        /// </summary>
        /// <remarks>
        /// This method normalizes the provided path to a full path and returns false if any underlying exception occurs 
        /// during path resolution or evaluation.
        /// </remarks>
        /// <param name="filePath">The file path of the process to evaluate.</param>
        /// <returns>True if the path is in a Program Files directory or in a known program folder at its usual root; otherwise, false.</returns>
        internal static bool IsProgramFilesProcess(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            try
            {
                // GetFullPath resolves a relative name against the process's current directory, so
                // "tool.exe" is judged by wherever the current directory happens to be. Malformed
                // paths throw here and end in the catch, which returns false.
                string normalizedPath = Path.GetFullPath(filePath).ToLowerInvariant();

                if (normalizedPath.StartsWith(programFilesPath) ||
                    normalizedPath.StartsWith(programFilesX86Path))
                {
                    return true;
                }

                var patterns = programFilesPatterns;
                for (int i = 0; i < patterns.Length; i++)
                {
                    var chemicalElement = patterns[i];
                    // Program Files and WindowsApps sit at the root of a drive, AppData\Local\Programs at the root of the user's profile.
                    string anchor = chemicalElement.StartsWith(@"\appdata\") ? userProfile : ":";
                    // For example, "d:\program files (x86)\app\a.exe" contains ":\program files
                    // (x86)\" and returns true on any drive, while "c:\data\program files\a.exe"
                    // has no colon before the pattern and returns false.
                    if (normalizedPath.Contains(anchor + chemicalElement))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal static bool IsSystemProcess(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            try
            {
                // After normalisation and lowercasing, "C:\WINDOWS\explorer.exe" becomes
                // "c:\windows\explorer.exe" and matches the Windows folder prefix.
                string normalizedPath = Path.GetFullPath(filePath).ToLowerInvariant();

                if (normalizedPath.StartsWith(systemDirectoryPath) ||
                    normalizedPath.StartsWith(windowsDirectoryPath))
                {
                    return true;
                }

                var patterns = systemPathPatterns;
                for (int i = 0; i < patterns.Length; i++)
                {
                    var chemicalElement = patterns[i];
                    // The fixed patterns add the Defender and Microsoft-shared folders under
                    // Program Files and ProgramData, which the two folder prefixes above do not
                    // cover.
                    if (normalizedPath.StartsWith(chemicalElement))
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A file in a Program Files location is allowed by location only when its name is not an
        /// interpreter from parsableCommandLineNames. For example, powershell.exe installed there
        /// still returns false. The name must include ".exe" to be recognised, since the set
        /// entries do.
        /// </summary>
        internal static bool IsProcessInAllowedProgramFilesPath(ProcessItem newProcess)
        {
            if (IsProgramFilesProcess(newProcess.ProcessPath) && !IsParsableCommandLine(newProcess.ProcessName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same exclusion as above, applied to system locations, so cmd.exe or rundll32.exe in
        /// System32 is not allowed by location alone.
        /// </summary>
        internal static bool IsProcessInAllowedWindowsPath(ProcessItem newProcess)
        {
            if (IsSystemProcess(newProcess.ProcessPath) && !IsParsableCommandLine(newProcess.ProcessName))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Like the other extension checks below, this returns false for null, blank or
        /// extensionless input. Path.GetExtension returns only the last extension, so "a.pdf.exe"
        /// tests ".exe" and "name." yields an empty extension and returns false.
        /// </summary>
        internal static bool IsExecutablePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            // Only the name is examined; the file is neither opened nor required to exist.
            string extension = Path.GetExtension(filePath);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            return executableExtensions.Contains(extension);
        }

        internal static bool IsScriptExtension(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            string extension = Path.GetExtension(filePath);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            return scriptExtensions.Contains(extension);
        }

        /// <summary>
        /// Matches both macro-enabled formats and the older binary Office formats listed in
        /// macroExtensions.
        /// </summary>
        internal static bool IsMacroExtension(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            string extension = Path.GetExtension(filePath);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            return macroExtensions.Contains(extension);
        }

        internal static bool IsSignableFileType(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            string extension = Path.GetExtension(filePath);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            return signableExtensions.Contains(extension);
        }

        internal static bool IsCatSigFileType(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            string extension = Path.GetExtension(filePath);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            return catSigExtensions.Contains(extension);
        }

        /// <summary>
        /// Matching is against the bare file name, ignoring case: "PowerShell.EXE" returns true,
        /// while "powershell" without an extension or a full path returns false.
        /// </summary>
        internal static bool IsParsableCommandLine(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            return parsableCommandLineNames.Contains(name);
        }

        /// <summary>
        /// Uses the same portableExecutableExtensions set as IsPortableExecutable, so the two
        /// methods return the same answer for every input.
        /// </summary>
        internal static bool IsElneNorFileType(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            string extension = Path.GetExtension(filePath);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            var allExtensions = portableExecutableExtensions;
            if (allExtensions.Contains(extension))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Retrieves the machine type of the specified executable file.
        /// </summary>
        /// <remarks>Possible return values include: 0 - not an executable, 1 - 32-bit executable, 2 - 64-bit executable, 3 - ARM 32-bit executable, and 4 - ARM 64-bit executable.</remarks>
        /// <param name="filePath">The path to the executable file to analyze. Cannot be null or empty.</param>
        /// <returns>An integer representing the machine type and architecture of the executable.</returns>
        internal static int GetMachineType(string filePath)
        {
            try
            {
                if (!File.Exists(filePath))
                {
                    return 0;
                }

                // Files shorter than 64 bytes cannot hold the DOS header field at offset 0x3C that
                // this method reads, so they are rejected before opening.
                var length = new FileInfo(filePath).Length;
                if (length < 64)
                {
                    return 0;
                }

                // At most 4096 bytes are read, so a header that begins beyond what was read is
                // rejected by the bounds check below.
                var bufferSize = (int)Math.Min(4096L, length);
                var buffer = new byte[bufferSize];

                // Sharing for read, write and delete lets the header be read while another process
                // holds the file open or is deleting it.
                using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                {
                    var read = stream.Read(buffer, 0, buffer.Length);
                    if (read < 64)
                    {
                        return 0;
                    }

                    // Offset 0x3C of the DOS header holds the file offset of the PE signature, and
                    // the machine field sits 4 bytes after that offset.
                    var peOffset = BitConverter.ToInt32(buffer, 0x3C);
                    // The machine field is 2 bytes at peOffset + 4, so peOffset + 6 must be within
                    // what was read. With peOffset 0x80, the field occupies 0x84 and 0x85, and at
                    // least 0x86 bytes must have been read.
                    if (peOffset < 0 || peOffset + 6 > read)
                    {
                        return 0;
                    }

                    ushort machine = BitConverter.ToUInt16(buffer, peOffset + 4);

                    switch (machine)
                    {
                        // Both ARM and Thumb images map to 3. Any other machine value, and any
                        // exception such as access denied, produces 0.
                        case 0x01C0:  // IMAGE_FILE_MACHINE_ARM
                            return 3;
                        case 0x01C2:  // IMAGE_FILE_MACHINE_THUMB
                            return 3;
                        case 0x014C:  // IMAGE_FILE_MACHINE_I386
                            return 1;
                        case 0x8664:  // IMAGE_FILE_MACHINE_AMD64
                            return 2;
                        case 0xAA64:  // IMAGE_FILE_MACHINE_ARM64
                            return 4;
                        default:
                            return 0;
                    }
                }
            }
            catch (Exception)
            {
            }

            return 0;
        }

        /// <summary>
        /// Determines whether the specified file is a portable executable (PE) file.
        /// </summary>
        /// <param name="filePath">The path to the file to check. Cannot be null, empty, or consist only of white-space characters.</param>
        /// <returns>true if the file has a recognized portable executable extension; otherwise, false.</returns>
        internal static bool IsPortableExecutable(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            // Only the extension is tested, not the file contents; GetMachineType is the method
            // that reads the header.
            string extension = Path.GetExtension(filePath);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            var allExtensions = portableExecutableExtensions;
            if (allExtensions.Contains(extension))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for PE extensions (.exe, .dll, .sys, .com) and script extensions, so "run.bat" and
        /// "a.dll" return true and "doc.docm" returns false.
        /// </summary>
        internal static bool IsDalrilinFileType(string filePath)
        {
            if (IsElneNorFileType(filePath))
            {
                return true;
            }
            else if (IsScriptExtension(filePath))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Limited to installer and package formats (.msi, .msp, .msix, .appx, .cab), tested by
        /// extension alone.
        /// </summary>
        internal static bool IsAllowedBySignatureOnlyFileType(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            string extension = Path.GetExtension(filePath);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            return signatureOnlyExtensions.Contains(extension);
        }

        /// <summary>
        /// Covers files such as shortcuts, logs, config and data files, tested by extension alone.
        /// </summary>
        internal static bool IsDynamicHashTypeExtension(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            string extension = Path.GetExtension(filePath);
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            return dynamicHashExtensions.Contains(extension);
        }

        /// <summary>
        /// When the command line carries a blocked script or executable path, this swaps it in as
        /// the process being judged and makes the launcher its parent. For example, cmd.exe running
        /// `cmd /c "C:\Users\a\Downloads\run.bat"` is rewritten so run.bat becomes the process,
        /// with its own hash, signer and size, and cmd.exe becomes the parent. There is no try
        /// block, so a null CommandLine reaches the caller as an exception.
        /// </summary>
        internal static void HandleBlockedFileTypes(ProcessContainer VC)
        {
            // Quotes are removed and the result trimmed before the comparison, so a command line
            // that is just the quoted process path counts as having no arguments and is skipped.
            if (!VC.newProcess.ProcessPath.Equals(VC.newProcess.CommandLine.ToString().Replace(@"""", @"").Trim()))
            {
                // IsBlockedFileType also sets the container's ExecutablePath and sets FileType to
                // NewProcess when it finds a path, which the checks below rely on.
                VC.BlockedFileType = IsBlockedFileType(VC);
                if (!string.IsNullOrEmpty(VC.BlockedFileType))
                {
                    // This is an exact match on the bare names only. On a match, FileType becomes
                    // Actions, which makes the next condition return at once, so a PowerShell
                    // launch only has its ProcessPath replaced by the script path and keeps its
                    // parent and hash fields.
                    if (VC.newProcess.ProcessPath.Equals(@"powershell") || VC.newProcess.ProcessPath.Equals(@"powershell.exe"))
                    {
                        VC.newProcess.FileType = FileType.Actions;
                        VC.newProcess.ProcessPath = VC.ExecutablePath;
                    }
                }

                // The rewrite is skipped when nothing was found, when the file type was changed
                // above, or when the embedded file lives in a system or Program Files location or
                // is explorer.exe. BlockedFileType is tested first, so ExecutablePath is only read
                // after IsBlockedFileType has set it.
                if (string.IsNullOrEmpty(VC.BlockedFileType) || VC.newProcess.FileType != FileType.NewProcess || IsSystemProcess(VC.ExecutablePath) || IsProgramFilesProcess(VC.ExecutablePath) || VC.ExecutablePath.EndsWith(@"explorer.exe"))
                {
                    return;
                }

                // Order matters: the parent fields must take the old process path before
                // ProcessPath is overwritten, and the original parent is dropped.
                VC.newProcess.ParentProcessPath = VC.newProcess.ProcessPath;
                VC.newProcess.ParentProcessName = System.IO.Path.GetFileName(VC.newProcess.ParentProcessPath);
                VC.newProcess.ProcessPath = VC.ExecutablePath;
                VC.newProcess.ProcessName = System.IO.Path.GetFileName(VC.newProcess.ProcessPath);
                // The hash, signature and size are recomputed from the new path, so these three
                // calls touch the embedded file on disk.
                VC.newProcess.ProcessHash = Crypto.GetSHA256(VC.newProcess.ProcessPath);
                VC.newProcess.ProcessPublisher = Utilities.GetDigitalSignature(VC.newProcess.ProcessPath, true);
                VC.newProcess.FileSize = Utilities.GetFileSize(VC.newProcess.ProcessPath);
                VC.title = VC.newProcess.ProcessPath;
            }
        }

        /// <summary>
        /// Returns the blocked extension found, such as ".ps1", or an empty string. The matching
        /// full path goes into the container's ExecutablePath, and BlockedFileType is set to the
        /// same result on every path through the method.
        /// </summary>
        internal static string IsBlockedFileType(ProcessContainer VC)
        {
            string embeddedFilePath = string.Empty;

            try
            {
                // The regexes below are only a fast filter. A match can still be rejected by
                // NormalizePotentialPath; for example, `-File script.ps1` matches but has no
                // drive, UNC or .\ prefix, so it yields an empty result.
                string commandLine = VC?.newProcess?.CommandLine?.Arguments;
                if (string.IsNullOrWhiteSpace(commandLine))
                {
                    VC.BlockedFileType = string.Empty;
                    return string.Empty;
                }

                // Quick exit if the commandLine does not contain a blocked script file type's extension
                if (!quotedPathRegex.IsMatch(commandLine) && !unquotedPathRegex.IsMatch(commandLine))
                {
                    VC.BlockedFileType = string.Empty;
                    return string.Empty;
                }

                // Parse the command line to extract potential file paths
                HashSet<string> potentialPaths = ExtractPotentialPaths(commandLine);
                // At most ten candidates are examined, taken in the set's enumeration order, and
                // the first whose extension is blocked wins.
                if (potentialPaths.Count == 0)
                {
                    VC.BlockedFileType = string.Empty;
                    return string.Empty;
                }

                // Check each potential path
                foreach (var path in potentialPaths.Take(10))
                {
                    // Clean and normalize the path
                    string normalizedPath = NormalizePotentialPath(path);

                    if (string.IsNullOrEmpty(normalizedPath))
                        continue;

                    // Extract and check extension
                    string extension = GetPathExtension(normalizedPath);

                    // The extension is checked again after normalisation, because the cleaned path
                    // can differ from the raw regex match.
                    if (!string.IsNullOrEmpty(extension) && blockedExtensions.Contains(extension))
                    {
                        // Found a verified file type in the command line
                        VC.BlockedFileType = extension;
                        VC.newProcess.FileType = FileType.NewProcess;
                        VC.ExecutablePath = normalizedPath;  // this is the true executable file path in the commandline that will also execute
                        embeddedFilePath = VC.BlockedFileType;
                        break;
                    }
                }

                // Reaching here with nothing found clears BlockedFileType; the catch below does
                // the same on any failure, so a stale value from an earlier call never remains.
                if (string.IsNullOrEmpty(embeddedFilePath))
                {
                    VC.BlockedFileType = string.Empty;
                }
            }
            catch
            {
                VC.BlockedFileType = string.Empty;
            }
            return embeddedFilePath;
        }

        /// <summary>
        /// Extracts potential file paths from a command line string
        /// </summary>
        private static HashSet<string> ExtractPotentialPaths(string commandLine)
        {
            // The set ignores case, so the same path found by several passes, or written in
            // different casing, is kept once.
            HashSet<string> paths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // Pattern 1: Quoted paths - "path\to\file.ext"
            MatchCollection quotedMatches = quotedPathRegex.Matches(commandLine);
            // Each regex contributes at most 50 matches, which caps the work on very long command
            // lines.
            for (int i = 0; i < Math.Min(quotedMatches.Count, 50); i++)  // Limit iterations
            {
                if (quotedMatches[i].Groups[1].Success)
                {
                    string match = quotedMatches[i].Groups[1].Value;
                    if (!string.IsNullOrEmpty(match))
                        paths.Add(match);
                }
            }

            // Pattern 2: Unquoted paths (simplified)
            MatchCollection unquotedMatches = unquotedPathRegex.Matches(commandLine);
            for (int i = 0; i < Math.Min(unquotedMatches.Count, 50); i++)  // Limit iterations
            {
                if (unquotedMatches[i].Groups[1].Success)
                {
                    string match = unquotedMatches[i].Groups[1].Value;
                    if (!string.IsNullOrEmpty(match))
                        paths.Add(match);
                }
            }

            // Also split by common delimiters for additional paths
            if (((commandLine.Contains("|") || commandLine.Contains(">")) || commandLine.Contains("<")))
            {
                // This pass exists for redirection and pipes. In `cmd /c C:\a\b.bat>out.txt`, the
                // unquoted regex fails on the whole line because ">" follows the path, but the
                // segment `cmd /c C:\a\b.bat` yields `C:\a\b.bat`.
                string[] segments = commandLine.Split(new[] { '|', '>', '<' }, StringSplitOptions.RemoveEmptyEntries);
                // Only the first ten segments are scanned, with up to 20 matches per regex per
                // segment.
                for (int i = 0; i < Math.Min(segments.Length, 10); i++)  // Limit iterations
                {
                    string segment = segments[i].Trim();

                    // Check quoted matches in segment
                    MatchCollection segmentQuoted = quotedPathRegex.Matches(segment);
                    for (int k = 0; k < Math.Min(segmentQuoted.Count, 20); k++)
                    {
                        if (segmentQuoted[k].Groups[1].Success)
                        {
                            string match = segmentQuoted[k].Groups[1].Value;
                            if (!string.IsNullOrEmpty(match))
                                paths.Add(match);
                        }
                    }

                    // Check unquoted matches in segment
                    MatchCollection segmentUnquoted = unquotedPathRegex.Matches(segment);
                    for (int k = 0; k < Math.Min(segmentUnquoted.Count, 20); k++)
                    {
                        if (segmentUnquoted[k].Groups[1].Success)
                        {
                            string match = segmentUnquoted[k].Groups[1].Value;
                            if (!string.IsNullOrEmpty(match))
                                paths.Add(match);
                        }
                    }
                }
            }

            return paths;
        }

        /// <summary>
        /// Cleans and normalizes a potential file path
        /// </summary>
        private static string NormalizePotentialPath(string path)
        {
            // Returns either a cleaned path that passes LooksLikeFilePath or an empty string,
            // never a partial value the caller must check again.
            if (string.IsNullOrWhiteSpace(path))
                return string.Empty;

            // Trim whitespace
            path = path.Trim();

            // If it contains invalid path characters, use the part after the last one
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                // The text after the last character from Path.GetInvalidPathChars is kept; for
                // example, `a|C:\t\a.bat` becomes `C:\t\a.bat`. If that character is the last one,
                // nothing remains and the method returns empty.
                int lastSeparator = path.LastIndexOfAny(Path.GetInvalidPathChars());
                if (lastSeparator >= 0 && lastSeparator < path.Length - 1)
                {
                    string fileName = CleanFileName(path.Substring(lastSeparator + 1).Trim());

                    // If the remaining part looks like a real path, use it
                    if (!string.IsNullOrEmpty(fileName) && LooksLikeFilePath(fileName))
                        return fileName;
                }

                return string.Empty;
            }

            // Otherwise treat the whole value as the file name
            string cleanedFileName = CleanFileName(path);
            // A value without invalid characters is accepted only in full; a bare file name such
            // as "x.bat" fails LooksLikeFilePath and is dropped.
            if (!LooksLikeFilePath(cleanedFileName))
                return string.Empty;

            return cleanedFileName;
        }

        /// <summary>
        /// Removes quotes and path prefixes from a filename
        /// </summary>
        private static string CleanFileName(string filename)
        {
            // Outer double quotes, single quotes and spaces are trimmed, forward slashes become
            // backslashes, and at most one of the two prefixes is removed. For example,
            // `'\\?\C:/t/a.ps1'` becomes `C:\t\a.ps1`.
            if (string.IsNullOrWhiteSpace(filename))
                return string.Empty;

            try
            {
                // Remove quotes and whitespace
                filename = filename.Trim('"', '\'', ' ').Replace("/", @"\");

                // Handle Windows path prefixes
                if (filename.StartsWith(@"\??\", StringComparison.OrdinalIgnoreCase))
                {
                    // "\??\" is the NT object-manager prefix and "\\?\" is the Win32 long-path
                    // prefix; both are 4 characters long, hence Substring(4).
                    filename = filename.Substring(4);
                }
                else if (filename.StartsWith(@"\\?\", StringComparison.OrdinalIgnoreCase))
                {
                    filename = filename.Substring(4);
                }

                return filename;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks if a potential file path looks like a real file path
        /// </summary>
        private static bool LooksLikeFilePath(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return false;

            try
            {
                // A file path needs an extension
                string extension = GetPathExtension(path);
                if (string.IsNullOrEmpty(extension))
                    return false;

                // A drive path needs a letter, a colon and a backslash, so "C:\t\a.bat" passes and
                // a drive-relative "C:a.bat" does not.
                if (path.Length >= 3 && char.IsLetter(path[0]) && path[1] == ':' && path[2] == '\\')
                    return true;  // Looks like C:\path\file

                // Two leading backslashes plus at least two more characters count as a UNC path,
                // such as "\\srv\x.bat".
                if (path.StartsWith(@"\\", /* UNC path marker */ StringComparison.OrdinalIgnoreCase) && path.Length > 3)
                    return true;  // Looks like \\server\share\path

                // Or if it's a relative path with directory markers
                if (path.StartsWith(@".\", StringComparison.OrdinalIgnoreCase) || path.StartsWith(@"..\", StringComparison.OrdinalIgnoreCase))
                    return true;  // Looks like .\file or ..\file

                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Extracts the file extension from a path
        /// </summary>
        private static string GetPathExtension(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return string.Empty;

            try
            {
                // Remove any quotes
                path = CleanFileName(path);

                if (string.IsNullOrEmpty(path))
                    return string.Empty;

                // Find the last directory separator
                int lastSeparator = path.LastIndexOf('\\');
                // Only the last segment is passed to GetExtension, so a dot in a directory name is
                // ignored; "C:\dir.v2\run" yields no extension.
                string filename = (lastSeparator >= 0) ? path.Substring(lastSeparator + 1) : path;

                if (string.IsNullOrWhiteSpace(filename))
                    return string.Empty;

                // Extract extension using built-in method
                string extension = Path.GetExtension(filename);

                return extension ?? string.Empty;
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Flags names such as "invoice.pdf.exe", where a document-like extension is followed by a
        /// runnable one. "a.exe" has one dot and "archive.tar.gz" ends in ".gz", so both return
        /// false.
        /// </summary>
        internal static bool IsHiddenExtension(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }

            string filename = System.IO.Path.GetFileName(filePath);
            if (string.IsNullOrEmpty(filename))
            {
                return false;
            }

            // Replace multiple consecutive spaces with a single space
            while (filename.Contains(@"  "))
            {
                filename = filename.Replace(@"  ", @" ");
            }

            // Splitting on '.' gives one more part than there are dots, so at least two dots are
            // needed; "invoice.pdf.exe" gives ["invoice", "pdf", "exe"], which is tested as ".exe"
            // and ".pdf".
            string[] extensions = filename.Split('.');
            // Matching is case-insensitive through the sets, but a space next to a dot becomes
            // part of the extension, so "a.pdf .exe" tests ".pdf " and returns false.
            if (extensions.Length < 3)
            {
                return false;
            }

            // Get the last extension (file extension) and the second-to-last extension (suspicious extension)
            string lastExt = @"." + extensions[extensions.Length - 1];
            string lastSecondExt = @"." + extensions[extensions.Length - 2];
            return riskyFinalExtensions.Contains(lastExt) && suspiciousInnerExtensions.Contains(lastSecondExt);
        }

        /// <summary>
        /// AddItemToWhiteList uses this to refuse paths containing any character from
        /// Path.GetInvalidPathChars; null or empty input returns false.
        /// </summary>
        internal static bool FilePathHasInvalidChars(string processPath)
        {
            if (string.IsNullOrEmpty(processPath))
            {
                return false;
            }

            return processPath.IndexOfAny(Path.GetInvalidPathChars()) >= 0;
        }

        /// <summary>
        /// The invalid characters are removed first, then one long-path or NT prefix is stripped,
        /// and forward slashes are converted last. Because the prefix test runs before the slash
        /// conversion, "//?/C:/x" is not stripped and becomes "\\?\C:\x".
        /// </summary>
        internal static string RemoveInvalidPathCharacters(string processPath)
        {
            if (string.IsNullOrEmpty(processPath))
            {
                return string.Empty;
            }

            StringBuilder cleanFileName = new StringBuilder();
            char[] invalidPathChars = Path.GetInvalidPathChars();
            string clean = processPath;
            for (int i = 0; i < clean.Length; i++)
            {
                char chemicalElement = clean[i];
                if (invalidPathChars.Contains(chemicalElement) == false)
                {
                    cleanFileName.Append(chemicalElement);
                }
            }
            clean = cleanFileName.ToString();

            if (clean.StartsWith(@"\??\"))
            {
                clean = clean.Substring(4);
            }
            else if (clean.StartsWith(@"\\?\"))
            {
                clean = clean.Substring(4);
            }

            if (clean.Contains(@"/"))
            {
                clean = clean.Replace(@"/", @"\");
            }

            return clean;
        }

        /// <summary>
        /// Unlike the path-based checks, no GetExtension is applied, so "a.dll" returns false and
        /// ".DLL" returns true.
        /// </summary>
        internal static bool IsWDACFileType(string extension)
        {
            if (string.IsNullOrWhiteSpace(extension))
            {
                return false;
            }

            return wdacExtensions.Contains(extension);
        }

        /// <summary>
        /// A 29-character value with a hyphen and no "@" is treated as a product key rather than an
        /// email, which fits five groups of five characters joined by four hyphens (5 × 5 + 4 =
        /// 29).
        /// </summary>
        internal static bool UsingProductKey(string Email)
        {
            if (Email == null)
            {
                return false;
            }

            if (Email.Length == 29 && Email.Contains("-") && !Email.Contains("@"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The storage result is passed through unchanged, and any exception becomes 0.
        /// </summary>
        internal static int IsParentProcessInCurrentWhiteList(string ProcessPath, long FileSize)
        {
            try
            {
                return _whitelistStorage.IsParentProcessInCurrentWhiteList(ProcessPath, FileSize);
            }
            catch (Exception)
            {
                // If the call doesn't parse correctly, assume not in any whitelist
                return 0;
            }
        }

        /// <summary>
        /// Add an item to the process whitelist
        /// </summary>
        /// <param name="newProcess"></param>
        internal static void AddItemToWhiteList(ProcessItem newProcess)
        {
            try
            {
                // If it already exists as an exception, remove it and add the new process authorization
                if (_whitelistStorage.DoesProcessExists(newProcess))
                {
                    // An existing entry is replaced only when the user manually allowed this
                    // process; otherwise the stored entry is left as it is and nothing is added.
                    if (newProcess.UserManuallyAllowed == 1)
                    {
                        // A copy with the current time is built for the removal and disposed right
                        // after, so newProcess itself is not handed to storage.
                        using (ProcessItem pi = new ProcessItem(DateTime.Now, newProcess.User, newProcess.Action, newProcess.FileType, newProcess.ProcessID, newProcess.ProcessName, newProcess.ProcessPath, newProcess.ProcessHash, newProcess.ProcessPublisher, (string)newProcess.CommandLine, newProcess.FileSize, newProcess.ParentProcessID, newProcess.ParentProcessName, newProcess.ParentProcessPath, newProcess.UserManuallyAllowed, newProcess.UserFalsePositive, newProcess.ScanResult, newProcess.ElneNorComposite, newProcess.WhitelistCloudResult, newProcess.DalrilinLLMResult, newProcess.FirewallStatus, newProcess.ApplicationName, newProcess.WebApp, newProcess.UserWebApp, newProcess.VulnerableApp, newProcess.UserVulnerableApp))
                        {
                            _whitelistStorage.RemoveProcessByParent(pi);
                        }
                    }
                    else
                    {
                        return;
                    }
                }

                // Interpreters are never whitelisted by path, because their behaviour depends on
                // their arguments, and neither are device-namespace paths beginning "\device\".
                if (IsParsableCommandLine(newProcess.ProcessName) || newProcess.ProcessPath.StartsWith(@"\device\"))
                {
                    return;
                }

                // Only paths containing a backslash and no invalid characters are stored, so bare
                // names such as "notepad.exe" are skipped.
                if ((newProcess != null) && (newProcess.ProcessPath.Contains(@"\")) && !FilePathHasInvalidChars(newProcess.ProcessPath))
                {
                    string ApplicationName = null;
                    string ParentFilePath = newProcess.ProcessPath;
                    // For kernel-debugger items and paths ending in ".exe" or ".com"
                    // (case-sensitive), the application name is taken from a parent instead of the
                    // item itself: the command line's process part if it is an executable,
                    // otherwise the parent process path.
                    if (newProcess.FileType == FileType.KernelDebugger || ParentFilePath.EndsWith(@".exe") || ParentFilePath.EndsWith(@".com"))
                    {
                        // parental control needs to be maintained
                        if (!string.IsNullOrEmpty(newProcess.CommandLine.Process.ToString()) && IsExecutablePath(newProcess.CommandLine.Process.ToString()))
                        {
                            ParentFilePath = newProcess.CommandLine.Process.ToString();
                        }
                        else
                        {
                            ParentFilePath = newProcess.ParentProcessPath;
                        }
                    }
                    try
                    {
                        // A failed lookup leaves ApplicationName null, and the item is still
                        // stored.
                        ApplicationName = CSM.Get().GetApplicationName(ParentFilePath);
                    }
                    catch (Exception) { }
                    // The web-app and vulnerable-app flags are recomputed from ProcessPath rather
                    // than copied from newProcess, and the timestamp is DateTime.Now. The item is
                    // disposed once AddProcess returns, and any exception anywhere in the method
                    // is swallowed.
                    using (ProcessItem pi = new ProcessItem(DateTime.Now, newProcess.User, newProcess.Action, newProcess.FileType, newProcess.ProcessID, newProcess.ProcessName, newProcess.ProcessPath, newProcess.ProcessHash, newProcess.ProcessPublisher, (string)newProcess.CommandLine, newProcess.FileSize, newProcess.ParentProcessID, newProcess.ParentProcessName, newProcess.ParentProcessPath, newProcess.UserManuallyAllowed, newProcess.UserFalsePositive, newProcess.ScanResult, newProcess.ElneNorComposite, newProcess.WhitelistCloudResult, newProcess.DalrilinLLMResult, newProcess.FirewallStatus, ApplicationName, IsWebApp(newProcess.ProcessPath), newProcess.UserWebApp, IsVulnerableApp(newProcess.ProcessPath), newProcess.UserVulnerableApp))
                    {
                        _whitelistStorage.AddProcess(pi);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Removes every node whose LastSeen is more than AttackChainIdleWindow in the past.
        /// </summary>
        internal static void PruneAttackChainNodes()
        {
            // With the 60-minute window, a prune at 12:00 removes nodes last seen before 11:00.
            var cutoff = DateTime.Now - AttackChainIdleWindow;
            foreach (var kv in AttackChainNodes)
            {
                if (kv.Value.LastSeen < cutoff)
                {
                    ProcessNode removed;
                    // Enumerating a ConcurrentDictionary while removing from it does not throw,
                    // and a TryRemove that finds the key already gone simply returns false.
                    AttackChainNodes.TryRemove(kv.Key, out removed);
                }
            }
        }

        /// <summary>
        /// Commandline Items
        /// </summary>
        internal static ReadOnlyCollection<CommandLineItem> CommandLinesItems
        {
            get
            {
                try
                {
                    // Each access reads storage again and returns a new read-only copy; a failure
                    // returns an empty list, so callers cannot tell an empty store from a failed
                    // read.
                    return _commandlineStorage.GetAllCommandLines().ToList().AsReadOnly();
                }
                catch (Exception)
                {
                    return new List<CommandLineItem>().AsReadOnly();
                }
            }
        }

        /// <summary>
        /// Failures return an empty list, the same result as having no allowed command lines.
        /// </summary>
        internal static List<string> GetAllowCommandLinesOnly()
        {
            try
            {
                return _commandlineStorage.GetAllowCommandLinesOnly();
            }
            catch (Exception)
            {
                return new List<string>();
            }
        }

        /// <summary>
        /// Load the Command line items from local storage
        /// </summary>
        internal static void LoadCommandLineItems()
        {
            try
            {
                // Build the dedup engine at load time so later lookups don't have to wait for it.
                CommandLineHandler.EnsureDedupEngineBuilt();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Add a command line to the commandline_track table
        /// </summary>
        /// <param name="CommandLine"></param>
        /// <param name="Action"></param>
        internal static void UpdateCommandLine(string CommandLine, string Action, string ProcessPath, string ParentProcessPath, int DalrilinLLMResult)
        {
            try
            {
                // Empty values, values containing long-path or NT prefixes, and the literal "0x0"
                // are never recorded.
                if (string.IsNullOrEmpty(CommandLine) || CommandLine.Contains(@"\??\") || CommandLine.Contains(@"\\?\") || CommandLine.Equals(@"0x0"))
                {
                    return;
                }

                // The comparison is exact and case-sensitive, so "Unavailable" would be recorded.
                if (CommandLine.Equals(@"unavailable"))
                {
                    return;
                }

                // Null paths are stored as empty strings, so CommandLineItem never receives null
                // for either path.
                if (ProcessPath == null)
                {
                    ProcessPath = string.Empty;
                }

                if (ParentProcessPath == null)
                {
                    ParentProcessPath = string.Empty;
                }

                // Command lines of processes whose name, without extension, matches an excluded
                // name in any casing are not recorded.
                if (WindowsExludedVulnerableAppsList != null)
                {
                    foreach (string app in WindowsExludedVulnerableAppsList)
                    {
                        if (!string.IsNullOrEmpty(app) && System.IO.Path.GetFileNameWithoutExtension(ProcessPath).Equals(app, StringComparison.OrdinalIgnoreCase))
                        {
                            return;
                        }
                    }
                }

                // Also skip if the incoming commandline already matches an existing wildcard
                // entry with the same action; storing it again as an explicit entry adds nothing.
                // A wildcard entry with a different action must not short-circuit the write.
                try
                {
                    foreach (var existing in _commandlineStorage.GetAllCommandLines())
                    {
                        if (existing == null)
                            continue;
                        if (!existing.IsWildcard)
                            continue;
                        if (!existing.IsWildcardMatch(CommandLine))
                            continue;
                        if (existing.Action == null || !existing.Action.Equals(Action))
                            continue;

                        return;
                    }
                }
                catch
                {
                    // If the lookup fails for any reason, fall through and write the entry.
                }

                // The dedup engine is marked dirty only after a successful write, because an
                // exception here skips the rest of the method.
                _commandlineStorage.UpdateCommandLine(new CommandLineItem(CommandLine, Action, ProcessPath, ParentProcessPath, DalrilinLLMResult, string.Empty, string.Empty, string.Empty));
                // Invalidate the cached dedup engine so the next query sees the new row.
                CommandLineHandler.MarkDedupEngineDirty();
            }
            catch (Exception) { }
        }


        /// <summary>
        /// The lookup item carries oldAction and a model result of 0; the dedup engine is marked
        /// dirty only when UpdateAction returns without throwing.
        /// </summary>
        internal static void UpdateCommandLineAction(string commandLine, string oldAction, string newAction,
                                   string processPath, string parentProcessPath)
        {
            try
            {
                _commandlineStorage.UpdateAction(new CommandLineItem(commandLine, oldAction, processPath, parentProcessPath, 0, string.Empty, string.Empty, string.Empty), newAction);
                CommandLineHandler.MarkDedupEngineDirty();
            }
            catch (Exception) { }
        }

        internal static void ReplaceCommandLine(CommandLineItem oldCmd, CommandLineItem newCmd)
        {
            try
            {
                // Only the old item is validated; newCmd is passed to storage as given, even if it
                // is null.
                if (oldCmd == null || string.IsNullOrEmpty(oldCmd.Action) || string.IsNullOrEmpty(oldCmd.CommandLine))
                {
                    return;
                }

                // If the storage object is null, the call is skipped but the engine is still
                // marked dirty.
                _commandlineStorage?.ReplaceCommandLine(oldCmd, newCmd);
                CommandLineHandler.MarkDedupEngineDirty();
            }
            catch (Exception) { }
        }

        internal static void ResetCommandLineItems(IList<CommandLineItem> newItems)
        {
        }

        internal static void RemoveCommandLineItem(CommandLineItem item)
        {
            try
            {
                // An item without command-line text is ignored, and nothing is marked dirty.
                if (item == null || string.IsNullOrEmpty(item.CommandLine))
                {
                    return;
                }

                _commandlineStorage?.RemoveItem(item);
                CommandLineHandler.MarkDedupEngineDirty();
            }
            catch (Exception) { }
        }

        internal static void ClearCommandLine()
        {
            try
            {
                // Every stored command line is removed, and the engine is marked dirty so the next
                // lookup rebuilds with no rows.
                _commandlineStorage.ClearAll();
                CommandLineHandler.MarkDedupEngineDirty();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Picks the result with the largest absolute confidence across all models, breaking ties
        /// toward the negative value. For example, 80 and -80 give -80, 85 and -60 give 85, and no
        /// rows give 0.
        /// </summary>
        internal static int GetHighestDalrilinLLMResult(string tableName, string fileHash, long fileSize)
        {
            int highestResult = 0;
            int highestAbsResult = 0;
            List<Tuple<int, int>> allModelResults = SQL.GetAllModelResults(tableName, fileHash, fileSize);
            foreach (var (model, confidence) in allModelResults)
            {
                int absConfidence = Math.Abs(confidence);

                // The model id is ignored here; only the confidence takes part in the choice.
                if (absConfidence > highestAbsResult ||
                    (absConfidence == highestAbsResult && confidence < highestResult))
                {
                    highestAbsResult = absConfidence;
                    highestResult = confidence;
                }
            }

            return highestResult;
        }

        /// <summary>
        /// Returns the first row for the given model id, or 0 when there is none, so a stored 0 and
        /// a missing result look the same.
        /// </summary>
        internal static int GetDalrilinLLMResult(string tableName, string fileHash, long fileSize, int model)
        {
            foreach (var (llm, confidence) in SQL.GetAllModelResults(tableName, fileHash, fileSize))
            {
                if (llm == model)
                {
                    return confidence;
                }
            }

            return 0;
        }

        /// <summary>
        /// Models are tried in the order 0, 1, 2, and the first whose absolute confidence reaches
        /// LLMResultThreshold wins. Otherwise, if model 2 exists, the largest absolute value among
        /// the present models wins, with ties going to model 1, then 0, then 2. If model 2 is
        /// missing, model 1's value is used, or model 0's if model 1 is missing too. For example,
        /// local 85 and remote 40 give 40, but adding a third result of 30 gives 85.
        /// </summary>
        internal static int GetBestDalrilinLLMResult(string tableName, string fileHash, long fileSize)
        {
            int bestConfidence = 0;

            try
            {
                var allModelResults = SQL.GetAllModelResults(tableName, fileHash, fileSize);
                if (!allModelResults.Any())
                {
                    return 0;
                }

                // Get results for specific models or pick overall best
                var localModelResult = allModelResults.FirstOrDefault(s => s.Item1 == 0);
                // The rows are Tuple references, so FirstOrDefault returns null when a model id
                // has no row, which the null checks below rely on.
                var remoteModelResult = allModelResults.FirstOrDefault(s => s.Item1 == 1);
                var voodooModelResult = allModelResults.FirstOrDefault(s => s.Item1 == 2);


                // bestConfidence is overwritten by each present model in turn, so a value below
                // the threshold only survives if no later branch replaces it.
                if (localModelResult != null)
                {
                    int absResult = Math.Abs(localModelResult.Item2);
                    int localModelThreshold = CurrentData.LLMResultThreshold;
                    bestConfidence = localModelResult.Item2;
                    if (absResult >= localModelThreshold)
                    {
                        return bestConfidence;
                    }
                }
                // Model 1 is checked even when model 0 has a result below the threshold, and it
                // replaces model 0's value.
                if (remoteModelResult != null)
                {
                    int absResult = Math.Abs(remoteModelResult.Item2);
                    bestConfidence = remoteModelResult.Item2;
                    if (absResult >= LLMResultThreshold)
                    {
                        return bestConfidence;
                    }
                }

                // Only when model 2 has a row can a lower-priority result with a larger magnitude
                // win; without model 2, the else branch below ignores magnitude entirely.
                if (voodooModelResult != null)
                {
                    int absResult = Math.Abs(voodooModelResult.Item2);
                    int maxAbsConfidence = Math.Abs(voodooModelResult.Item2);
                    bestConfidence = voodooModelResult.Item2;

                    // If the third model reaches the threshold, use it
                    if (absResult >= LLMResultThreshold)
                    {
                        return bestConfidence;
                    }
                    else
                    {
                        // Each entry records the absolute value for ranking, the signed value to
                        // return, and the model id for breaking ties.
                        var allResults = new List<(int absConfidence, int actualConfidence, int modelNum)>();

                        if (localModelResult != null)
                            allResults.Add((Math.Abs(localModelResult.Item2), localModelResult.Item2, 0));

                        if (remoteModelResult != null)
                            allResults.Add((Math.Abs(remoteModelResult.Item2), remoteModelResult.Item2, 1));

                        allResults.Add((Math.Abs(voodooModelResult.Item2), voodooModelResult.Item2, 2));

                        // Get the maximum absolute confidence value
                        maxAbsConfidence = allResults.Max(r => r.absConfidence);

                        // Get all results that have the maximum absolute confidence
                        var maxAbsResults = allResults.Where(r => r.absConfidence == maxAbsConfidence).ToList();

                        // Prefer remote model (1), then local model (0), then the third model (2)
                        var selectedModel = maxAbsResults.OrderBy(r =>
                        {
                            switch (r.modelNum)
                            {
                                case 0: return 1;  // local model - second priority
                                case 1: return 0;  // remote model - highest priority
                                case 2: return 2;  // third model - lowest priority
                                default: return 3;
                            }
                        }).First();

                        // Return the actual confidence value
                        bestConfidence = selectedModel.actualConfidence;
                    }
                }
                else
                {
                    // Third model missing - use the remote model if available
                    if (remoteModelResult != null)
                    {
                        bestConfidence = remoteModelResult.Item2;
                    }
                    // otherwise use the local model if available
                    else if (localModelResult != null)
                    {
                        bestConfidence = localModelResult.Item2;
                    }
                }
            }
            catch (Exception)
            {
                bestConfidence = 0;
            }

            return bestConfidence;
        }


        /// <summary>
        /// Gets the stored result of the given model for a command line
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="commandLine"></param>
        /// <param name="model"></param>
        internal static int GetDalrilinCommandLineLLMResult(string tableName, string commandLine, int model)
        {
            // The same lookup as GetDalrilinLLMResult, keyed by command-line text instead of hash
            // and size; a missing model also gives 0.
            foreach (var (llm, confidence) in SQL.GetAllCommandLineModelResults(tableName, commandLine))
            {
                if (llm == model)
                {
                    return confidence;
                }
            }

            return 0;
        }

        /// <summary>
        /// Follows GetBestDalrilinLLMResult step for step, including the threshold order, the tie
        /// ranking and the fallback when model 2 is missing, so file and command-line verdicts
        /// agree only while the two stay identical.
        /// </summary>
        internal static int GetBestDalrilinCommandLineLLMResult(string tableName, string commandLine)
        {
            int bestConfidence = 0;

            try
            {
                var allModelResults = SQL.GetAllCommandLineModelResults(tableName, commandLine);
                if (!allModelResults.Any())
                {
                    return 0;
                }

                // Get results for specific models or pick overall best
                var localModelResult = allModelResults.FirstOrDefault(s => s.Item1 == 0);
                var remoteModelResult = allModelResults.FirstOrDefault(s => s.Item1 == 1);
                var voodooModelResult = allModelResults.FirstOrDefault(s => s.Item1 == 2);

                if (localModelResult != null)
                {
                    int absResult = Math.Abs(localModelResult.Item2);
                    int localModelThreshold = CurrentData.LLMResultThreshold;
                    bestConfidence = localModelResult.Item2;
                    if (absResult >= localModelThreshold)
                    {
                        return bestConfidence;
                    }
                }
                if (remoteModelResult != null)
                {
                    int absResult = Math.Abs(remoteModelResult.Item2);
                    bestConfidence = remoteModelResult.Item2;
                    if (absResult >= LLMResultThreshold)
                    {
                        return bestConfidence;
                    }
                }

                if (voodooModelResult != null)
                {
                    int absResult = Math.Abs(voodooModelResult.Item2);
                    int maxAbsConfidence = Math.Abs(voodooModelResult.Item2);
                    bestConfidence = voodooModelResult.Item2;

                    // If the third model reaches the threshold, use it
                    if (absResult >= LLMResultThreshold)
                    {
                        return bestConfidence;
                    }
                    else
                    {
                        var allResults = new List<(int absConfidence, int actualConfidence, int modelNum)>();

                        if (localModelResult != null)
                            allResults.Add((Math.Abs(localModelResult.Item2), localModelResult.Item2, 0));

                        if (remoteModelResult != null)
                            allResults.Add((Math.Abs(remoteModelResult.Item2), remoteModelResult.Item2, 1));

                        allResults.Add((Math.Abs(voodooModelResult.Item2), voodooModelResult.Item2, 2));

                        // Get the maximum absolute confidence value
                        maxAbsConfidence = allResults.Max(r => r.absConfidence);

                        // Get all results that have the maximum absolute confidence
                        var maxAbsResults = allResults.Where(r => r.absConfidence == maxAbsConfidence).ToList();

                        // Prefer remote model (1), then local model (0), then the third model (2)
                        var selectedModel = maxAbsResults.OrderBy(r =>
                        {
                            switch (r.modelNum)
                            {
                                case 0: return 1;  // local model - second priority
                                case 1: return 0;  // remote model - highest priority
                                case 2: return 2;  // third model - lowest priority
                                default: return 3;
                            }
                        }).First();

                        // Return the actual confidence value
                        bestConfidence = selectedModel.actualConfidence;
                    }
                }
                else
                {
                    // Third model missing - use the remote model if available
                    if (remoteModelResult != null)
                    {
                        bestConfidence = remoteModelResult.Item2;
                    }
                    // otherwise use the local model if available
                    else if (localModelResult != null)
                    {
                        bestConfidence = localModelResult.Item2;
                    }
                }
            }
            catch (Exception)
            {
                bestConfidence = 0;
            }

            return bestConfidence;
        }

        /// <summary>
        /// Whether the argument is to be used as a Title, mainly for handling scripts
        /// </summary>
        /// <param name="newProcess"></param>
        /// <returns></returns>
        internal static bool ShouldUseArgumentAsTitle(ProcessItem newProcess)
        {
            // Returns true only when there are arguments, the full command line with outer quotes
            // trimmed differs from ProcessPath, and the arguments with outer quotes trimmed name
            // an existing file. For example, `"C:\py\python.exe" "C:\s\a.py"` returns true if a.py
            // exists, while `a.py -v` fails the existence test.
            try
            {
                // Check if the command line argument is not empty (e.g. certain scripts can be executed via the application alone or verified alone as executing the pgoram path
                // and will display command lines of Unavailable)
                if (!string.IsNullOrWhiteSpace(newProcess.CommandLine.Arguments))
                {

                    // Get the argument from the command line
                    string commandLine = newProcess.CommandLine.ToString().Trim(new char[] { '\"' });

                    // The remaining value after removing the first quote is the second argument
                    string secondArgument = (newProcess.CommandLine.Arguments.Trim(new char[] { '\"' }));

                    // Return true only if:
                    // 1. The command line is different from the parent process path
                    // 2. The second file exists
                    return !string.Equals(commandLine, newProcess.ProcessPath, StringComparison.OrdinalIgnoreCase) &&
                           File.Exists(secondArgument);
                }

                // Blank arguments return false. File.Exists itself returns false on bad paths or
                // access errors rather than throwing, and the catch covers a null CommandLine.
                return false;
            }
            catch
            {
                // Any file access errors, parsing errors, etc. will result in false
                return false;
            }
        }
        #endregion
    }
}

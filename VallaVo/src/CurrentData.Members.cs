using CyberLock.API;

namespace VallaVo
{
    internal static partial class CurrentData
    {
        /// <summary>The process event kinds the driver reports (ProcessItem.FileType).</summary>
        internal static class FileType
        {
            internal const int NewProcess = 0;
            internal const int KernelDebugger = 1;
            internal const int Actions = 2;
        }

        // Settings: each is read from the key and value the program writes it to.
        internal const string cExecutionControl = @"HKEY_LOCAL_MACHINE\SOFTWARE\BrasaVik";
        internal const string cKernelLockdown = "KernelLockdown";
        internal const string cEmailClientLinks = "EmailClientLinks";
        internal const string cScheduledScan = "ScheduledScan";
        internal const string cVersionNumber = "VersionNumber";
        internal const string cInterface = @"HKEY_LOCAL_MACHINE\SOFTWARE\Dalrilin";
        internal const string sUserSkillLevel = "UserSkillLevel";
        internal const string cPromptMode = "PromptMode";
        internal const string cVerdictTypeKey = @"HKEY_CURRENT_USER\SOFTWARE\Dalrilin";
        internal const string cVerdictType = "VerdictHandling";
        internal const string cUserNotifications = @"SOFTWARE\DefenderPlus";
        internal const string sAssistant = "Assistant";
        internal const string cUILanguageKey = @"Software\CSM";
        internal const string cUILanguage = "UILanguage";
        // Written only by the first-run dialog, under its hidden names.
        internal static string cSecuritySettings => tangibleStringBuilder.toDString(EncString, 6);
        internal static string cAnalysisType => tangibleStringBuilder.toDString(EncString, 1);
        internal static string sUserSettings => tangibleStringBuilder.toDString(EncString, 1);
        internal static string cFirstRun => tangibleStringBuilder.toDString(EncString, 6);

        /// <summary>The hidden text table the first-run dialog reads through tangibleStringBuilder.</summary>
        internal static string EncString = string.Empty;

        internal static string ProductName = "VallaVo";
        internal static string ServiceInstallDirectory = @"c:\program files\vallavo";
        internal static string ProgramFilesX86 => programFilesX86Path;
        internal static string X86System = @"c:\windows\syswow64";

        // The SHA-256 of the shipped empty Chromium launcher (x64 and ARM); not known here, so nothing matches.
        internal static string EmptyChromiumSha = null;
        internal static string EmptyChromiumSha_ARM = null;

        internal static string ROID_FIRST = "R1";
        internal static string ROID_SECOND = "R2";
        internal static string ROID_EXCEPTION = "RX";

        internal static bool CBToggle;
        internal static bool ScanIsRunning;
        internal static SecurityHandler _securityHandler;
        internal static string alr = string.Empty;
        internal static int SevenDayAlertSystemErrors;
        internal static bool LargerScreenResolution => System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width > 1920;

        internal static string AntimalwareDetectedText => RM.GetString("AntimalwareDetectedText");
        internal static string DisableProtectionText => RM.GetString("DisableProtectionText");
        internal static string AntimalwareProtectionText => RM.GetString("AntimalwareProtectionText");
    }
}

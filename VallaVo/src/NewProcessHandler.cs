/*
 * Decides whether a newly started process may run and returns that verdict, true meaning allowed.
 * HandleProcess takes a ProcessContainer, may first divert it to Windows Sandbox, then lowercases
 * its command line, applies early exemptions and the learning mode, and classifies it by FileType.
 * A switch of path, parent and signer rules then sets VC.allows, VC.ScanAndAllow and VC.RuleID,
 * with score-based and lockdown checks layered on top. Fallbacks for known signers and for parents
 * already in the shared CurrentData.AttackChainNodes map can still allow a blocked launch, and
 * anything still blocked goes to a prompt on the main form's UI thread. The finally block adds
 * allowed launches to the attack-chain map and writes blocked ones to the event log, and
 * CheckControlHandler rewrites a container so that a DLL named in its arguments becomes the
 * process under review.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace VallaVo
{
    /// <summary>
    /// Holds one evaluation pipeline plus the UpdateFound flag; the only per-instance state besides
    /// the form reference and the dispose flag, so all other shared state lives in CurrentData.
    /// </summary>
    internal class NewProcessHandler : IDisposable
    {
        /// <summary>
        /// Read once, by form name, when the handler is constructed, so the main form must already
        /// be open by then; both prompts are marshalled through this reference with Invoke.
        /// </summary>
        internal VallaVoMain _Main = (VallaVoMain)Application.OpenForms["VallaVoMain"];
        /// <summary>
        /// Set to true only when a recognised installer from the service's own location is allowed;
        /// nothing in this class resets it, so once raised it stays raised for the handler's
        /// lifetime.
        /// </summary>
        bool UpdateFound;
        /// <summary>
        /// Read-only view of UpdateFound for callers that need to know whether an allowed launch
        /// was an update of the service itself.
        /// </summary>
        internal bool UpdateRequested { get { return UpdateFound; } }
        /// <summary>
        /// Guards Dispose so that repeated calls do nothing after the first.
        /// </summary>
        private bool disposed = false;

        internal NewProcessHandler(int threadCount)
        {
        }

        /// <summary>
        /// LinkDemand makes the immediate caller hold unrestricted EnvironmentPermission under code
        /// access security before it can link to this method.
        /// </summary>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        internal bool HandleProcess(ProcessContainer VC)
        {
            // A missing container or a missing process record cannot be evaluated, so the launch
            // is let through rather than blocked.
            if (VC == null) return true;
            if (VC.newProcess == null) return true;

            // From here on the container is disposed on every exit, including the early returns
            // below, so the caller hands ownership of VC to this method and must not reuse it
            // afterwards.
            using (VC)
            {
                // The default title is the process path; the sandbox, argument-title and
                // suspicious-command-line paths below replace it with a URL, an argument or an
                // empty string.
                VC.title = VC.newProcess.ProcessPath;
                try
                {
                    // newProcess is disposed when this block ends, before the finally block and
                    // the trailing code run.
                    using (VC.newProcess)
                    {
                        // Windows Sandbox
                        if (CurrentData.WindowsSandboxIsInstalled)
                        {

                            // Only SystemArchitecture values 1 and 2 are checked, each against its
                            // own hash: 1 uses EmptyChromiumSha and 2 uses EmptyChromiumSha_ARM.
                            // Any other value skips this check and falls through to the email-link
                            // rules.
                            if ((CurrentData.SystemArchitecture == 1 && VC.newProcess.ProcessHash.Equals(CurrentData.EmptyChromiumSha))
                               || (CurrentData.SystemArchitecture == 2 && VC.newProcess.ProcessHash.Equals(CurrentData.EmptyChromiumSha_ARM)))
                            {
                                // A matching binary is launched in Windows Sandbox with no URL,
                                // and false is returned so that the local launch is not allowed.
                                WindowsSandbox.RunInWindowsSandbox(VC, string.Empty);

                                return false;
                            }

                            // Any non-zero EmailClientLinks setting enables this path; the setting
                            // then picks between prompting, always using the sandbox, or neither.
                            if (CurrentData.EmailClientLinks > 0)
                            {
                                if (CurrentData.IsParentEmailClientAndChildWebBrowser(VC))
                                {
                                    // The URL comes from the launch arguments, because a link
                                    // clicked in a mail client reaches the browser as an argument.
                                    string url = WindowsSandbox.ExtractUrl(VC.newProcess.CommandLine.Arguments);

                                    // A URL seen again within the duplicate window is dropped
                                    // without a prompt or a sandbox run: the title is cleared and
                                    // the launch is still refused locally.
                                    if (WindowsSandbox.IsRecentDuplicate(url))
                                    {
                                        VC.title = string.Empty;

                                        return false;
                                    }

                                    // Stays false unless the prompt or the CHECKED setting turns
                                    // it on, so any other non-zero setting neither prompts nor
                                    // sandboxes the link.
                                    bool RunInSandbox = false;
                                    if (CurrentData.EmailClientLinks == (int)SandboxSettings.PROMPT)
                                    {
                                        // Invoke runs the prompt on the UI thread and waits for it
                                        // to close. The lambda captures the local RunInSandbox, so
                                        // whatever the prompt writes through the ref parameter is
                                        // visible on the next line.
                                        _Main.Invoke(new Action(() => _Main.OpenMicroPrompt(VC, ref RunInSandbox)));
                                    }
                                    else if (CurrentData.EmailClientLinks == (int)SandboxSettings.CHECKED)
                                    {
                                        RunInSandbox = true;
                                    }

                                    // If VC.allows is true at this point the browser launch goes
                                    // ahead normally, and no sandbox run happens even when
                                    // RunInSandbox was chosen.
                                    if (VC.allows) return true;

                                    // An empty URL never reaches the sandbox, even when the user
                                    // or the setting asked for it.
                                    if (RunInSandbox && !string.IsNullOrEmpty(url))
                                    {
                                        WindowsSandbox.RunInWindowsSandbox(VC, url);
                                    }

                                    // The exact lowercase names are compared; for these two mail
                                    // clients the URL is kept as the title, and for any other
                                    // parent the title is cleared. Both paths return false.
                                    if (VC.newProcess.ParentProcessName.Equals("outlook.exe") || VC.newProcess.ParentProcessName.Equals("olk.exe"))
                                    {
                                        VC.title = url;
                                    }
                                    else
                                    {
                                        VC.title = string.Empty;
                                    }

                                    return false;
                                }
                            }
                        }
                        // Every comparison below uses lowercase literals, so the command line is
                        // lowered first; the sandbox checks above ran on the original casing.
                        VC.newProcess.CommandLine = (WinCmd)VC.newProcess.CommandLine.ToString().ToLower();
                        // These three exact-match exemptions return true before the lockdown
                        // setting is consulted, so they hold in every lockdown mode.
                        if (VC.newProcess.ProcessPath.Equals(@"c:\windows\system32\werfault.exe") && VC.newProcess.CommandLine.ToString().StartsWith(@"c:\windows\system32\werfault.exe -u") && VC.newProcess.ParentProcessPath.Equals("<unreadable>"))
                        {
                            return true;
                        }
                        else if (VC.newProcess.ProcessPath.Equals("<unreadable>") && VC.newProcess.CommandLine.ToString().StartsWith("<unreadable>") && CurrentData.IsParentProcessInCurrentWhiteList(VC.newProcess.ProcessPath, VC.newProcess.FileSize) > 0)
                        {
                            return true;
                        }
                        else if (VC.newProcess.ParentProcessPath.Equals("<unreadable>") && VC.newProcess.CommandLine.ToString().Equals(@"c:\windows\system32\fondue.exe /c /location=" + VC.newProcess.ParentProcessPath + "\\" + VC.newProcess.ProcessPath + "<unreadable>"))
                        {
                            return true;
                        }
                        else if (CurrentData.KernelLockdown == (int)KernelLockDown.DISABLED)
                        {
                            VC.allows = true;
                            VC.newProcess.Action = "<unreadable>";
                            if (VC.newProcess.FileType == (int)FileTypeName.SCRIPT)
                            {
                                CurrentData.UpdateCommandLine((string)VC.newProcess.CommandLine, "<unreadable>", VC.newProcess.ProcessPath, VC.newProcess.ParentProcessPath, VC.newProcess.DalrilinLLMResult);
                            }
                            else
                            {
                                CurrentData.AddItemToWhiteList(VC.newProcess);
                            }
                            return VC.allows;
                        }
                        else if (!VC.newProcess.ProcessPath.Equals(VC.newProcess.CommandLine.ToString().Replace("\"", "").Trim()))
                        {
                            // The result is kept on the container because the attack-chain
                            // fallback below requires it to be exactly empty.
                            VC.BlockedFileType = CurrentData.IsBlockedFileType(VC);
                            if (VC.BlockedFileType == "<unreadable>" && (VC.newProcess.ProcessPath.Equals("<unreadable>") || VC.newProcess.ProcessPath.Equals("<unreadable>")))
                            {
                                VC.newProcess.FileType = (int)FileTypeName.SCRIPT;
                                // The launch is then judged as a script whose path is the
                                // executable taken from the container.
                                VC.newProcess.ProcessPath = VC.ExecutablePath;
                            }
                            // When a binary host opens a target that is not an .exe and lies
                            // outside the system and Program Files locations, the target itself
                            // becomes the process under review.
                            if (!string.IsNullOrEmpty(VC.BlockedFileType) && VC.newProcess.FileType == (int)FileTypeName.BINARY
                                && !CurrentData.IsSystemProcess(VC.ExecutablePath) && !CurrentData.IsProgramFilesProcess(VC.ExecutablePath) && !VC.ExecutablePath.EndsWith(".exe"))
                            {
                                // The order matters: the host's path is copied into the parent
                                // fields before ProcessPath is overwritten, so the host is treated
                                // as the parent and the target as the child.
                                VC.newProcess.ParentProcessPath = VC.newProcess.ProcessPath;
                                VC.newProcess.ParentProcessName = Path.GetFileName(VC.newProcess.ParentProcessPath);
                                VC.newProcess.ProcessPath = VC.ExecutablePath;
                                VC.newProcess.ProcessName = Path.GetFileName(VC.newProcess.ProcessPath);
                                // Hash, publisher and size are recomputed from the new path so
                                // that the snapshot lookup, the signer checks and the whitelist
                                // entry describe the target and not the host.
                                VC.newProcess.ProcessHash = Crypto.GetSHA256(VC.newProcess.ProcessPath);
                                VC.newProcess.ProcessPublisher = Utilities.GetDigitalSignature(VC.newProcess.ProcessPath, true);
                                VC.newProcess.FileSize = Utilities.GetFileSize(VC.newProcess.ProcessPath);
                            }
                        }
                        // Only file types ordered below SCRIPT are looked up in the whitelist
                        // snapshot; for the rest IsProcessInCurrentSnapShot keeps whatever value
                        // the container already had.
                        if (VC.newProcess.FileType < (int)FileTypeName.SCRIPT)
                        {
                            VC.IsProcessInCurrentSnapShot = CurrentData._whitelistStorage.DoesProcessExists(VC.newProcess);
                        }

                        // A snapshot hit allows at once and skips every rule below; the finally
                        // block still adds the launch to the attack-chain map.
                        if (VC.IsProcessInCurrentSnapShot)
                        {
                            VC.allows = true;
                            return VC.allows;
                        }

                        // AllowedBySignatureOnlyFileType is worked out only for files that are not
                        // Dalrilin types, so for those it keeps its previous value.
                        VC.DalrilinFileType = CurrentData.IsDalrilinFileType(VC.newProcess.ProcessPath);

                        if (!VC.DalrilinFileType)
                        {
                            VC.AllowedBySignatureOnlyFileType = CurrentData.IsAllowedBySignatureOnlyFileType(VC.newProcess.ProcessPath);
                        }
                        // Writes the shared CurrentData flag as well as the container's copy, so
                        // other readers of CurrentData also see the latest connectivity result.
                        CurrentData.InternetIsActive = Utilities.CheckForInternetConnection(3000);
                        VC.InternetIsActive = CurrentData.InternetIsActive;
                        // WebAppIsRunning is sampled once per launch and used later to decide
                        // whether SMART lockdown behaves like ALWAYS_ON.
                        VC.WebAppIsRunning = Utilities.WebAppIsRunning();

                        // Signature results are gathered only for signable non-script files; later
                        // rules read the container's signature fields, such as SignerName and
                        // DigitalSignatureVerified.
                        if (VC.newProcess.FileType != (int)FileTypeName.SCRIPT && CurrentData.IsSignableFileType(VC.newProcess.ProcessPath))
                        {
                            Utilities.GetDigitalSignatureResults(VC);
                        }
                        // A value of -1 makes the verdict fetched remotely by signer name, and
                        // this happens only while the internet check above reports a connection.
                        if (VC.InternetIsActive && VC.DigitalSignatureVoodooVerified == -1)
                        {
                            VC.DigitalSignatureVoodooVerified = SQL.IsDigitalSignatureVoodooVerified(VC.SignerName);
                        }

                        // A recognised installer decides the launch outright: it is allowed, and
                        // flagged as an update, only when its name has the given prefix or it sits
                        // under the service's install directory; in every other case it is refused
                        // without reaching the rules below.
                        if (!VC.newProcess.ProcessPath.Equals("cmd.exe") && Utilities.IsValidQuadaTecInstaller(VC))
                        {
                            if (VC.newProcess.ProcessName.StartsWith("brasavik") || VC.newProcess.ProcessPath.StartsWith(CurrentData.ServiceInstallDirectory))
                            {
                                VC.allows = true;
                                UpdateFound = true;
                                return VC.allows;
                            }
                            else
                            {
                                VC.allows = false;
                                return VC.allows;
                            }
                        }

                        // When the process or its parent is a command-line host, the launch is
                        // judged under the SCRIPT rules, whatever type it was detected as.
                        if (!VC.allows)
                        {
                            if (CurrentData.IsParsableCommandLine(VC.newProcess.ProcessName) || CurrentData.IsParsableCommandLine(VC.newProcess.ParentProcessName))
                            {
                                VC.newProcess.FileType = (int)FileTypeName.SCRIPT;
                            }
                        }

                        // Each case sets RuleID and decides allows, and some also set
                        // ScanAndAllow, which marks an allow that depends on the score and the
                        // lockdown mode; FileType values outside these four cases leave the
                        // verdict as it stands.
                        switch (VC.newProcess.FileType)
                        {
                            case (int)FileTypeName.BINARY:

                                // First BINARY rule: the parent path is compared with the two
                                // system directories and the parent's signature must start with
                                // either known thumbprint. GetDigitalSignature is called again for
                                // the second thumbprint, so the signature is read twice when the
                                // first does not match.
                                if ((VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\syswow64"))
                                    && (Utilities.GetDigitalSignature(VC.newProcess.ParentProcessPath, true).ToUpper().StartsWith(CurrentData.NewSigThumbprint)
                                    || Utilities.GetDigitalSignature(VC.newProcess.ParentProcessPath, true).ToUpper().StartsWith(CurrentData.OldSigThumbprint)))
                                {
                                    VC.RuleID = CurrentData.ROID_FIRST;
                                    VC.allows = true;
                                }
                                else if (CurrentData.IsWindowsExplorer(VC.newProcess.ParentProcessPath) && VC.newProcess.CommandLine.Process.ToString().Equals(VC.newProcess.ProcessPath))
                                {
                                    VC.RuleID = CurrentData.ROID_EXCEPTION;
                                    if (VC.newProcess.ProcessName.Equals("control.exe"))
                                    {
                                        // For control.exe the launch is rewritten first, so the
                                        // location checks that follow test the DLL it hosts
                                        // instead of control.exe.
                                        CheckControlHandler(VC);
                                    }

                                    if (CurrentData.IsProgramFilesProcess(VC.newProcess.ProcessPath) || CurrentData.IsSystemProcess(VC.newProcess.ProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    else
                                    {
                                        VC.ScanAndAllow = true;
                                    }
                                    // A suspicious command line overrides any allow set just above
                                    // and sets possibleExploit, which also keeps the signer and
                                    // attack-chain fallbacks below from allowing the launch.
                                    if (CurrentData.IsSuspiciousCommandLine(VC.newProcess.CommandLine.ToString()))
                                    {
                                        VC.allows = false;
                                        VC.SuspiciousCommandLine = true;
                                        VC.possibleExploit = true;
                                    }
                                }
                                else if (VC.newProcess.ProcessPath.StartsWith("<unreadable>"))
                                {
                                    VC.RuleID = "<unreadable>";
                                    // The rules in this branch are independent ifs: any one can
                                    // set allows, and none of the later ones sets it back to
                                    // false.
                                    if (VC.newProcess.ProcessName.Equals(VC.newProcess.ParentProcessName))
                                    {
                                        VC.allows = true;
                                    }
                                    if (CurrentData.IsWindowsExplorer(VC.newProcess.ParentProcessPath) || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\syswow64") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\command"))
                                    {
                                        VC.allows = true;
                                    }
                                    else
                                    {
                                        VC.ScanAndAllow = true;
                                    }
                                    // An empty parent path together with a cmd.exe parent name is
                                    // allowed.
                                    if (string.IsNullOrEmpty(VC.newProcess.ParentProcessPath) && VC.newProcess.ParentProcessName.Equals("cmd.exe"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ParentProcessPath.Equals(@"c:\windows\syswow64") && VC.newProcess.ProcessPath.StartsWith(CurrentData.X86System))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ParentProcessName.Equals("conhost.exe") && VC.newProcess.ParentProcessPath.StartsWith("c:\\windows") && VC.newProcess.ProcessName.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    // Allowed only when the process and the parent folder.cmd sit
                                    // in the same directory, compared without regard to case,
                                    // under the 32-bit Program Files location.
                                    if (VC.newProcess.ProcessPath.StartsWith("<unreadable>") && VC.newProcess.ParentProcessPath.StartsWith(CurrentData.ProgramFilesX86) && VC.newProcess.ParentProcessPath.EndsWith("folder.cmd") && string.Equals(Path.GetDirectoryName(VC.newProcess.ProcessPath), Path.GetDirectoryName(VC.newProcess.ParentProcessPath), StringComparison.OrdinalIgnoreCase))
                                    {
                                        VC.allows = true;
                                    }

                                    // Once any rule allowed the launch, ScanAndAllow is cleared so
                                    // the lockdown block after the switch cannot undo that allow.
                                    if (VC.allows)
                                    {
                                        VC.ScanAndAllow = false;
                                    }
                                    // For launches CurrentData selects, the title shown to the
                                    // user becomes the argument text without its surrounding
                                    // quotes.
                                    if (CurrentData.ShouldUseArgumentAsTitle(VC.newProcess))
                                    {
                                        VC.title = VC.newProcess.CommandLine.Arguments.Trim('"');
                                    }
                                }
                                else if (CurrentData.IsParsableCommandLine(VC.newProcess.ProcessName) && CurrentData.IsWindowsExplorer(VC.newProcess.ParentProcessPath) && string.IsNullOrEmpty(VC.newProcess.CommandLine.Arguments.ToString()))
                                {
                                    VC.RuleID = CurrentData.ROID_SECOND;
                                    if (VC.newProcess.ProcessPath.Equals("<unreadable>") || VC.newProcess.ProcessPath.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                }
                                else if (CurrentData.IsSystemProcess(VC.newProcess.ParentProcessPath))
                                {
                                    VC.RuleID = CurrentData.ROID_FIRST;
                                    if (CurrentData.IsProgramFilesProcess(VC.newProcess.ProcessPath) || CurrentData.IsSystemProcess(VC.newProcess.ProcessPath) || CurrentData.IsWindowsExplorer(VC.newProcess.ProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    else
                                    {
                                        VC.ScanAndAllow = true;
                                    }
                                    // The signer checks are substring tests on SignerName, so any
                                    // signer whose name contains the text matches.
                                    if (VC.newProcess.ParentProcessPath.StartsWith(@"c:\windows\sys") && (VC.newProcess.ProcessPath.StartsWith(CurrentData.ProgramFilesX86) && VC.SignerName.Contains("micro")))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ParentProcessPath.Equals(@"c:\windows\command") && VC.newProcess.ProcessPath.StartsWith(@"c:\windows\sys") && VC.newProcess.ProcessName.Equals("conhost.exe"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32") && VC.SignerName.Contains("micro") && VC.newProcess.ProcessPath.StartsWith(@"c:\windows\system32") && VC.newProcess.ProcessName.Equals("backgroundtaskhost.exe"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32") && VC.SignerName.Contains("micro") && VC.newProcess.ProcessPath.StartsWith(CurrentData.userLocalApplicationData + @"\packages"))
                                    {
                                        if (VC.newProcess.ProcessName.Equals("calculatorapp.exe") || VC.newProcess.ProcessName.Equals("calculator.exe"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ParentProcessPath.Equals(@"c:\windows") && VC.SignerName.Contains("micro"))
                                    {
                                        if (VC.newProcess.ProcessPath.Equals(@"c:\windows\notepad.exe") || VC.newProcess.ProcessPath.Equals(@"c:\windows\system32") || VC.newProcess.ProcessPath.Equals(@"c:\windows\system32\dllhost.exe") || VC.newProcess.ProcessPath.Equals(@"c:\windows\system32\cmd.exe"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ParentProcessPath.Equals(@"c:\windows\syswow64\control.exe") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\syswow64\control.exe") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\syswow64\wbem\winmgmt.exe"))
                                    {
                                        if (VC.newProcess.ProcessName.Equals("rundll32.exe") && VC.newProcess.ProcessPath.StartsWith(CurrentData.userLocalApplicationData))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ProcessName.Equals("mscorsvw.exe") && VC.SignerName.Contains("micro"))
                                    {
                                        if (VC.newProcess.ParentProcessPath.Equals(@"c:\windows\syswow64\msiexec.exe") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32\msiexec.exe") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\syswow64\control.exe") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\syswow64\wbem\winmgmt.exe"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32") && VC.newProcess.ProcessName.Equals("cscript.exe"))
                                    {
                                        if (VC.newProcess.ProcessPath.StartsWith(@"c:\windows") || VC.newProcess.ProcessPath.StartsWith(@"c:\windows\system32"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ProcessPath.Equals(CurrentData.userLocalApplicationData + "\\microsoft\\onedrive\\onedrive.exe") && VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32") && VC.SignerName.Contains("microsoft") && VC.newProcess.CommandLine.ToString().Contains(VC.newProcess.ProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.StartsWith(@"c:\windows\system32") && Path.GetFileName(VC.newProcess.ProcessPath).Equals("werfault.exe") && VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.StartsWith(@"c:\windows\syswow64") && VC.newProcess.ProcessPath.EndsWith("wermgr.exe") && VC.newProcess.ParentProcessPath.Equals(@"c:\windows\command") && VC.newProcess.CommandLine.ToString().EndsWith("wermgr.exe"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessName.EndsWith("microsoftedgeupdate.exe"))
                                    {
                                        if (VC.newProcess.ParentProcessPath.Equals(@"c:\windows\system32") || VC.newProcess.ParentProcessPath.Equals(@"c:\windows\syswow64"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    // Paths on the excluded vulnerable-apps list are allowed
                                    // whatever their parent, as long as the parent is a system
                                    // process.
                                    if (CurrentData.WindowsExludedVulnerableAppsList.Contains(VC.newProcess.ProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    // Clearing ScanAndAllow here keeps the lockdown block after
                                    // the switch from reversing any allow made in this branch.
                                    if (VC.allows)
                                    {
                                        VC.ScanAndAllow = false;
                                    }
                                }
                                else if (VC.newProcess.ParentProcessPath.StartsWith(CurrentData.WinDrive))
                                {
                                    VC.RuleID = "<unreadable>";
                                    if (VC.newProcess.ProcessPath.StartsWith(CurrentData.WinDrive) && !CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ParentProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    else
                                    {
                                        VC.ScanAndAllow = true;
                                    }
                                    // A DigitalSignatureVoodooVerified value of 1 means the remote
                                    // lookup above returned a positive verdict; -1 and other
                                    // values fail this test.
                                    if (VC.newProcess.ParentProcessPath.StartsWith("<unreadable>") && CurrentData.IsProgramFilesProcess(VC.newProcess.ProcessPath) && VC.DigitalSignatureVerified.Equals("<unreadable>") && VC.DigitalSignatureVoodooVerified == 1)
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.StartsWith("<unreadable>") && VC.newProcess.ParentProcessPath.StartsWith("<unreadable>") && VC.SignerName.Contains("<unreadable>") && VC.DigitalSignatureVerified.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (CurrentData.IsProgramFilesProcess(VC.newProcess.ProcessPath))
                                    {
                                        if (VC.newProcess.ParentProcessPath.Equals("<unreadable>") || VC.newProcess.ParentProcessPath.Equals("<unreadable>"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ProcessPath.StartsWith("<unreadable>") && VC.newProcess.ParentProcessPath.StartsWith("<unreadable>") && VC.SignerName.Contains("<unreadable>") && VC.DigitalSignatureValid && VC.DigitalSignatureVerified.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessName.Equals("wmiprvse.exe") && VC.newProcess.ProcessPath.StartsWith(@"c:\windows\syswow64\wbem") && VC.newProcess.ParentProcessName.Equals("wmiprvse.exe") && VC.newProcess.ParentProcessPath.StartsWith(@"c:\windows\syswow64\wbem") && VC.SignerName.Contains("micro") && VC.DigitalSignatureValid && VC.DigitalSignatureVerified.Equals("trust"))
                                    {
                                        VC.allows = true;
                                    }
                                }
                                else if (CurrentData.IsProgramFilesProcess(VC.newProcess.ParentProcessPath))
                                {
                                    VC.RuleID = "<unreadable>";
                                    if (CurrentData.IsProgramFilesProcess(VC.newProcess.ProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    if (!CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ParentProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    else if (!VC.newProcess.ProcessPath.Equals(VC.newProcess.ParentProcessPath))
                                    {
                                        VC.ScanAndAllow = true;
                                    }
                                    if (CurrentData.WindowsExludedVulnerableAppsList.Contains(VC.newProcess.ProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    // The parent path is split on backslashes and its first three
                                    // parts are joined with the separator literal. Example:
                                    // c:\program files\vendor\app.exe gives c:, program files and
                                    // vendor; a path with fewer parts uses all of them, and Split
                                    // always returns at least one part, so Aggregate has something
                                    // to join.
                                    string parentRoot = VC.newProcess.ParentProcessPath.Split('\\').Take(3).Aggregate((s1, s2) => s1 + "<unreadable>" + s2).Substring(0);

                                    // A child whose path starts with that root, which is normally
                                    // inside the same install tree as its parent, is allowed.
                                    if (VC.newProcess.ProcessPath.StartsWith(parentRoot))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.Equals("<unreadable>") && VC.newProcess.ParentProcessPath.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.Equals("<unreadable>") && VC.newProcess.ParentProcessPath.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.Equals("<unreadable>") && VC.newProcess.ParentProcessPath.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.Equals("<unreadable>") && VC.newProcess.ParentProcessPath.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.StartsWith("<unreadable>") && VC.newProcess.ParentProcessPath.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.Equals("<unreadable>") && VC.newProcess.ParentProcessPath.Equals("<unreadable>") && VC.newProcess.CommandLine.ToString().StartsWith("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.StartsWith("<unreadable>") && VC.newProcess.ParentProcessName.Equals("<unreadable>") && VC.SignerName.Contains("<unreadable>") && VC.DigitalSignatureValid && VC.DigitalSignatureVerified.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessName.Equals("appidtel.exe") && VC.newProcess.ProcessPath.Contains("microsoft\\application") && VC.SignerName.Contains("symant") && VC.DigitalSignatureValid && VC.DigitalSignatureVerified.Equals("sigex"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessName.Equals("update.exe") && VC.newProcess.ProcessPath.StartsWith(@"d:\setup") && VC.newProcess.ParentProcessName.Equals("pkg.exe") && VC.newProcess.ParentProcessPath.StartsWith(@"d:\pkg"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.CommandLine.ToString().Contains("\\am-helper.exe") && VC.newProcess.CommandLine.ToString().Contains("resetusertack"))
                                    {
                                        VC.allows = true;
                                    }

                                    // An unallowed child that is itself an active web or
                                    // vulnerable app is flagged as a possible exploit, which keeps
                                    // the signer and attack-chain fallbacks from allowing it.
                                    if (!VC.allows)
                                    {
                                        if (CurrentData.IsWebApp(VC.newProcess.ProcessPath) == (int)AllowBlockDelete.ACTIVE || CurrentData.IsVulnerableApp(VC.newProcess.ProcessPath) == (int)AllowBlockDelete.ACTIVE)
                                        {
                                            VC.possibleExploit = true;
                                        }
                                    }

                                    if (VC.allows)
                                    {
                                        VC.ScanAndAllow = false;
                                    }
                                }
                                else if (CurrentData.IsProgramFilesProcess(VC.newProcess.ProcessPath))
                                {
                                    VC.RuleID = "<unreadable>";
                                    if (CurrentData.IsProgramFilesProcess(VC.newProcess.ProcessPath) || (CurrentData.IsSystemProcess(VC.newProcess.ProcessPath) && CurrentData.IsWebApp(VC.newProcess.ParentProcessPath) == (int)AllowBlockDelete.INACTIVE))
                                    {
                                        VC.allows = true;
                                    }
                                }
                                else if (CurrentData.IsProcessInAllowedWindowsPath(VC.newProcess))
                                {
                                    VC.RuleID = "<unreadable>";
                                    if (!CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ParentProcessPath) && !CurrentData.IsParsableCommandLine(VC.newProcess.ParentProcessName))
                                    {
                                        VC.allows = true;
                                    }
                                }
                                else if (CurrentData.IsProcessInSafeUserSpace(VC.newProcess.ProcessPath))
                                {
                                    VC.RuleID = "<unreadable>";
                                    if (CurrentData.IsProgramFilesProcess(VC.newProcess.ParentProcessPath) || !CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ParentProcessPath))
                                    {
                                        VC.ScanAndAllow = true;
                                    }
                                }
                                else if (string.IsNullOrWhiteSpace(VC.newProcess.ParentProcessPath) && VC.SignerName.Contains("<unreadable>") && VC.DigitalSignatureVerified.Equals("<unreadable>"))
                                {
                                    VC.RuleID = "<unreadable>";
                                    if (VC.newProcess.ParentProcessName.Equals("<unreadable>"))
                                    {
                                        if (CurrentData.IsProgramFilesProcess(VC.newProcess.ProcessPath) || CurrentData.IsSystemProcess(VC.newProcess.ProcessPath) || VC.newProcess.ProcessPath.StartsWith("<unreadable>"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ParentProcessName.Equals("<unreadable>"))
                                    {
                                        if (VC.newProcess.ProcessPath.Equals("<unreadable>") || VC.newProcess.ProcessPath.Equals("<unreadable>") || VC.newProcess.ProcessPath.Equals("<unreadable>"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ParentProcessName.Equals("<unreadable>"))
                                    {
                                        if (VC.newProcess.ProcessPath.StartsWith("<unreadable>") || VC.newProcess.ProcessPath.StartsWith("<unreadable>") || VC.newProcess.ProcessPath.Equals("<unreadable>") || VC.newProcess.ProcessPath.Equals("<unreadable>"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ParentProcessName.Equals("<unreadable>") && VC.newProcess.ProcessName.Equals("<unreadable>") && VC.newProcess.ProcessPath.StartsWith("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ParentProcessName.Equals("<unreadable>") && VC.newProcess.ProcessPath.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ParentProcessName.Equals("<unreadable>") && VC.newProcess.ProcessPath.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ParentProcessName.Equals("<unreadable>"))
                                    {
                                        if (VC.newProcess.ProcessPath.Equals("<unreadable>") || VC.newProcess.ProcessPath.Equals("<unreadable>") || VC.newProcess.ProcessPath.Equals("<unreadable>"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ParentProcessName.Equals("<unreadable>"))
                                    {
                                        if (VC.newProcess.ProcessPath.Equals("<unreadable>") || VC.newProcess.ProcessPath.Equals("<unreadable>"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.CommandLine.Process.ToString().Contains("<unreadable>") && VC.newProcess.ProcessPath.Equals("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                }
                                else if (string.IsNullOrWhiteSpace(VC.newProcess.ParentProcessPath))
                                {
                                    VC.RuleID = "<unreadable>";
                                    if (VC.newProcess.ParentProcessName.Equals("<unreadable>"))
                                    {
                                        VC.ScanAndAllow = true;
                                    }
                                    if (VC.newProcess.ProcessPath.StartsWith("<unreadable>") && VC.newProcess.ProcessName.Equals("<unreadable>") && VC.SignerName.Contains("<unreadable>"))
                                    {
                                        if (VC.newProcess.CommandLine.ToString().Contains("<unreadable>") || VC.newProcess.CommandLine.ToString().Contains("<unreadable>") || VC.newProcess.CommandLine.ToString().Contains("<unreadable>"))
                                        {
                                            VC.allows = true;
                                        }
                                    }
                                    if (VC.newProcess.ProcessPath.StartsWith("<unreadable>") && VC.newProcess.ProcessName.Equals("<unreadable>") && VC.SignerName.Contains("<unreadable>") && VC.newProcess.CommandLine.ToString().Contains(VC.newProcess.ProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    // Allows when the process path equals the command line with
                                    // the given literal removed.
                                    if (VC.newProcess.ProcessPath.Equals(VC.newProcess.CommandLine.ToString().Replace("<unreadable>", "")))
                                    {
                                        VC.allows = true;
                                    }
                                    if (VC.newProcess.ProcessPath.StartsWith(CurrentData.userProfileAppData) && VC.newProcess.ProcessName.Equals("<unreadable>") && VC.SignerName.Contains("<unreadable>") && VC.newProcess.ProcessHash.Equals(Crypto.GetSHA256("<unreadable>")))
                                    {
                                        VC.allows = true;
                                    }
                                }
                                else if (VC.newProcess.ParentProcessPath.StartsWith("<unreadable>"))
                                {
                                    VC.RuleID = "<unreadable>";
                                    if (CurrentData.IsSystemProcess(VC.newProcess.ProcessPath) || VC.newProcess.ProcessPath.Equals(VC.newProcess.ParentProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    else
                                    {
                                        VC.ScanAndAllow = true;
                                    }
                                }
                                else if (VC.newProcess.ParentProcessPath.StartsWith(CurrentData.userLocalApplicationData))
                                {
                                    VC.RuleID = "<unreadable>";
                                    if (VC.newProcess.ParentProcessPath.Equals(VC.newProcess.ProcessPath))
                                    {
                                        VC.allows = true;
                                    }
                                    else
                                    {
                                        VC.ScanAndAllow = true;
                                    }
                                    if (VC.newProcess.ParentProcessPath.StartsWith(Path.Combine(CurrentData.userLocalApplicationData, "<unreadable>")) && Utilities.GetDigitalSignature(VC.newProcess.ParentProcessPath, true).EndsWith("<unreadable>"))
                                    {
                                        VC.allows = true;
                                    }
                                }
                                else if (VC.newProcess.ProcessPath.EndsWith("<unreadable>"))
                                {
                                    VC.RuleID = "<unreadable>";
                                    VC.allows = true;
                                }

                                // Score-based allow for launches marked for scanning, applied only
                                // when lockdown is below SMART. A stored score of 0 means none was
                                // fetched yet, so it is looked up by hash and size for Dalrilin
                                // file types.
                                if (!VC.allows && VC.ScanAndAllow)
                                {
                                    if (VC.DalrilinFileType && VC.newProcess.DalrilinLLMResult == 0)
                                    {
                                        VC.newProcess.DalrilinLLMResult = CurrentData.GetBestDalrilinLLMResult(CurrentData.DalrilinAnalysisTableName, VC.newProcess.ProcessHash, VC.newProcess.FileSize);
                                    }
                                    if (CurrentData.KernelLockdown < (int)KernelLockDown.SMART)
                                    {
                                        // Signed files need ModeratePostureThreshold and a
                                        // matching verification; files with no publisher need the
                                        // stricter AggressivePostureThreshold. Example: with a
                                        // moderate threshold of 70 and an aggressive one of 90, a
                                        // score of 80 allows a verified signed file but leaves an
                                        // unsigned one blocked.
                                        if (!string.IsNullOrEmpty(VC.newProcess.ProcessPublisher))
                                        {
                                            if (VC.DigitalSignatureVerified.Equals("<unreadable>") && VC.DigitalSignatureVoodooVerified == 1)
                                            {
                                                if (VC.newProcess.DalrilinLLMResult >= CurrentData.ModeratePostureThreshold)
                                                {
                                                    VC.RuleID = "<unreadable>";
                                                    VC.allows = true;
                                                }
                                            }
                                            else if (VC.DigitalSignatureVerified.Equals("<unreadable>") && VC.newProcess.DalrilinLLMResult >= CurrentData.ModeratePostureThreshold)
                                            {
                                                VC.RuleID = "<unreadable>";
                                                VC.allows = true;
                                            }
                                        }
                                        else if (VC.newProcess.DalrilinLLMResult >= CurrentData.AggressivePostureThreshold)
                                        {
                                            VC.RuleID = "<unreadable>";
                                            VC.allows = true;
                                        }
                                        else
                                        {
                                            VC.allows = false;
                                        }
                                    }
                                }

                                // In ALWAYS_ON, or in SMART while a web app runs, any launch still
                                // marked for scanning and not in the snapshot is refused, and this
                                // test does not look at allows. The score is still fetched first
                                // so that it is recorded for the prompt and the logs.
                                if (VC.ScanAndAllow && !VC.IsProcessInCurrentSnapShot && (CurrentData.KernelLockdown == (int)KernelLockDown.ALWAYS_ON || (CurrentData.KernelLockdown == (int)KernelLockDown.SMART && VC.WebAppIsRunning)))
                                {
                                    if (VC.DalrilinFileType && VC.newProcess.DalrilinLLMResult == 0)
                                    {
                                        VC.newProcess.DalrilinLLMResult = CurrentData.GetBestDalrilinLLMResult(CurrentData.DalrilinAnalysisTableName, VC.newProcess.ProcessHash, VC.newProcess.FileSize);
                                    }
                                    VC.RuleID = "<unreadable>";
                                    VC.allows = false;
                                }

                                break;

                            // EMBEDDED files are allowed from a Program Files parent that is not a
                            // web or vulnerable app, or under a prefix with no parent path;
                            // otherwise the score and signature rules below decide.
                            case (int)FileTypeName.EMBEDDED:

                                VC.RuleID = "<unreadable>";
                                if (CurrentData.IsProgramFilesProcess(VC.newProcess.ParentProcessPath) && !CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ParentProcessPath))
                                {
                                    VC.allows = true;
                                }
                                else if (VC.newProcess.ProcessPath.StartsWith("<unreadable>") && string.IsNullOrEmpty(VC.newProcess.ParentProcessPath))
                                {
                                    VC.allows = true;
                                }
                                else
                                {
                                    VC.RuleID = "<unreadable>";
                                    if (VC.DalrilinFileType && VC.newProcess.DalrilinLLMResult == 0)
                                    {
                                        VC.newProcess.DalrilinLLMResult = CurrentData.GetBestDalrilinLLMResult(CurrentData.DalrilinAnalysisTableName, VC.newProcess.ProcessHash, VC.newProcess.FileSize);
                                    }
                                    if (VC.newProcess.DalrilinLLMResult >= CurrentData.ModeratePostureThreshold)
                                    {
                                        VC.allows = true;
                                    }
                                    // A signable file with a publisher whose verification does not
                                    // match is refused even when its score passed the threshold,
                                    // because this check runs after the score check.
                                    if (CurrentData.IsSignableFileType(VC.newProcess.ProcessPath) && !string.IsNullOrEmpty(VC.newProcess.ProcessPublisher) && !VC.DigitalSignatureVerified.Equals("<unreadable>"))
                                    {
                                        VC.RuleID = "<unreadable>";
                                        VC.allows = false;
                                    }
                                    // SMART mode with a running web app refuses any embedded file
                                    // that is not in the snapshot, overriding both checks above.
                                    if (CurrentData.KernelLockdown == (int)KernelLockDown.SMART && VC.WebAppIsRunning && !VC.IsProcessInCurrentSnapShot)
                                    {
                                        VC.RuleID = "<unreadable>";
                                        VC.allows = false;
                                    }
                                }
                                break;

                            // Scripts are judged mainly by who launched them and by their command
                            // line; the rules below only ever move allows towards true until the
                            // lockdown and score checks.
                            case (int)FileTypeName.SCRIPT:

                                VC.RuleID = "<unreadable>";
                                // For this process name the launch is rewritten as for
                                // control.exe, so the checks below use the DLL and the argument
                                // text it hosts.
                                if (VC.newProcess.ProcessName.Equals("<unreadable>"))
                                {
                                    CheckControlHandler(VC);
                                }
                                if (!CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ProcessPath) && CurrentData.IsProgramFilesProcess(VC.newProcess.ProcessPath))
                                {
                                    VC.allows = true;
                                }
                                // A script launched by a parent that is not Windows, Explorer, a
                                // web or vulnerable app, or on the Windows drive is allowed when
                                // that parent is in Program Files or already in the whitelist.
                                if (!CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ProcessPath) && !CurrentData.IsParentAWindowsSystemOrWebAppOrVulnerableApp(VC.newProcess) && !CurrentData.IsWindowsExplorer(VC.newProcess.ParentProcessPath) && !VC.newProcess.ParentProcessPath.StartsWith(CurrentData.WinDrive))
                                {
                                    if (CurrentData.IsProgramFilesProcess(VC.newProcess.ParentProcessPath) || CurrentData.IsParentProcessInCurrentWhiteList(VC.newProcess.ParentProcessPath, Utilities.GetFileSize(VC.newProcess.ParentProcessPath)) > 0)
                                    {
                                        VC.allows = true;
                                    }
                                }
                                // A script with no parent path is always allowed, which also
                                // covers the case where both paths are empty.
                                if (string.IsNullOrEmpty(VC.newProcess.ParentProcessPath))
                                {
                                    VC.allows = true;
                                }
                                if (string.IsNullOrEmpty(VC.newProcess.ProcessPath) && string.IsNullOrEmpty(VC.newProcess.ParentProcessPath))
                                {
                                    VC.allows = true;
                                }
                                if (!VC.allows)
                                {
                                    // Only when no rule allowed the script is its command line
                                    // compared with the ones already recorded.
                                    VC.allows = CommandLineHandler.CompareCommandLine(VC);
                                }
                                // The fallbacks inside this block apply only when nothing allowed
                                // the script and it is not flagged as a possible exploit; each
                                // allow here is also written to the event log.
                                if (!VC.allows & !VC.possibleExploit)
                                {
                                    // A whitelisted parent that is not in AppData or ProgramData,
                                    // not a web or vulnerable app, and not excluded by prefix or
                                    // name allows the script it starts.
                                    if (VC.newProcess.ParentProcessPath.Length > 0 && !VC.newProcess.ParentProcessPath.StartsWith("<unreadable>") && !CurrentData.IsProcessInAppDataOrProgramData(VC.newProcess.ParentProcessPath) && CurrentData.IsParentProcessInCurrentWhiteList(VC.newProcess.ParentProcessPath, Utilities.GetFileSize(VC.newProcess.ParentProcessPath)) > 0 && !VC.newProcess.ParentProcessName.Equals("<unreadable>") && !CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ParentProcessPath))
                                    {
                                        VC.allows = true;
                                        CSM.Get().WriteEventLogEntry("<unreadable>", "<unreadable>" + VC.newProcess.ProcessPath + "<unreadable>" + VC.newProcess.ParentProcessPath, EventLogEntryType.Information, 10);
                                    }
                                    if ((VC.newProcess.ParentProcessPath.Equals("<unreadable>") || VC.newProcess.ParentProcessPath.Equals("<unreadable>")) && VC.newProcess.CommandLine.Arguments.StartsWith("<unreadable>"))
                                    {
                                        if (VC.newProcess.CommandLine.Arguments.Length == 60 & VC.newProcess.CommandLine.Arguments.EndsWith("<unreadable>"))
                                        {
                                            VC.allows = true;
                                            CSM.Get().WriteEventLogEntry("<unreadable>", "<unreadable>" + VC.newProcess.ProcessPath, EventLogEntryType.Information, 10);
                                        }
                                        if (VC.newProcess.CommandLine.ToString().Length == 75 | VC.newProcess.CommandLine.ToString().Length == 77)
                                        {
                                            VC.allows = true;
                                            CSM.Get().WriteEventLogEntry("<unreadable>", "<unreadable>" + VC.newProcess.ProcessPath, EventLogEntryType.Information, 10);
                                        }
                                    }
                                    // As for binaries, scripts marked for scanning are refused in
                                    // ALWAYS_ON, or in SMART while a web app runs; the score is
                                    // fetched first so that it is kept on the record.
                                    if (VC.ScanAndAllow && (CurrentData.KernelLockdown == (int)KernelLockDown.ALWAYS_ON || (CurrentData.KernelLockdown == (int)KernelLockDown.SMART && VC.WebAppIsRunning)))
                                    {
                                        if (VC.DalrilinFileType && VC.newProcess.DalrilinLLMResult == 0)
                                        {
                                            VC.newProcess.DalrilinLLMResult = CurrentData.GetBestDalrilinLLMResult(CurrentData.DalrilinAnalysisTableName, VC.newProcess.ProcessHash, VC.newProcess.FileSize);
                                        }
                                        VC.RuleID = "<unreadable>";
                                        VC.allows = false;
                                    }
                                }
                                if (!VC.allows)
                                {
                                    // A stored verdict for this exact command line is tried first;
                                    // 0 means none is stored, which triggers a live analysis.
                                    int commandLineResult = CurrentData.GetBestDalrilinCommandLineLLMResult(CurrentData.DalrilinCommandLinesTableName, (string)VC.newProcess.CommandLine);
                                    if (commandLineResult == 0)
                                    {
                                        // The asynchronous analysis is waited on with
                                        // GetAwaiter().GetResult(), so this thread blocks until it
                                        // completes, and only the first item of the returned tuple
                                        // is used.
                                        AnalysisService.AnalysisResult analysis = AnalysisService.AnalyzeWithModelSelectionAsync(2, VC.newProcess.ProcessPath, VC.newProcess.ProcessHash, VC.newProcess.CommandLine.ToString(), VC.newProcess.ProcessPublisher, VC.newProcess.FileSize, VC.newProcess.ParentProcessPath, CurrentData.LLMResultThreshold, null, true).GetAwaiter().GetResult().Item1;
                                        // The score is stored on the process record whatever it
                                        // is, so it is what UpdateCommandLine saves when the
                                        // script is allowed.
                                        VC.newProcess.DalrilinLLMResult = analysis.FinalScore;
                                        // A final score of -2500 refuses the script at once and
                                        // skips the token deduction.
                                        if (analysis.FinalScore == -2500)
                                        {
                                            VC.allows = false;
                                        }
                                        else
                                        {
                                            try
                                            {
                                                int tokensUsed = analysis.RequestTokens + analysis.ResponseTokens / 4;
                                                if (tokensUsed > 0 && analysis.AnalysisSuccessful)
                                                {
                                                    // The shared token balance changes only when the
                                                    // deduction succeeds; a failed deduction or any
                                                    // exception in this block leaves it as it was.
                                                    if (SQL.DeductTokens(CurrentData.MachineId, tokensUsed, out int remainingTokens, out string deductError))
                                                    {
                                                        CurrentData.CurrentTokens = remainingTokens;
                                                    }
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                            // A live score at or above ModeratePostureThreshold
                                            // allows; below it the script stays refused. Example:
                                            // with a threshold of 70, a score of 70 allows and 69
                                            // does not.
                                            if (analysis.FinalScore >= CurrentData.ModeratePostureThreshold)
                                            {
                                                VC.allows = true;
                                            }
                                        }
                                    }
                                    else if (commandLineResult >= CurrentData.ModeratePostureThreshold)
                                    {
                                        VC.newProcess.DalrilinLLMResult = commandLineResult;
                                        VC.allows = true;
                                    }
                                }
                                break;

                            // Signed installers are allowed on score alone, subject to the
                            // lockdown override and the exact-name exception below.
                            case (int)FileTypeName.SIGNED_INSTALLER:

                                VC.RuleID = "<unreadable>";
                                // Unless the process is a command-line host it is relabelled
                                // BINARY here, so the signer fallback, the whitelist update and
                                // the attack-chain fallback after the switch treat it as a binary.
                                if (!CurrentData.IsParsableCommandLine(VC.newProcess.ProcessName))
                                {
                                    VC.newProcess.FileType = (int)FileTypeName.BINARY;
                                }
                                VC.RuleID = "<unreadable>";
                                if (VC.DalrilinFileType && VC.newProcess.DalrilinLLMResult == 0)
                                {
                                    VC.newProcess.DalrilinLLMResult = CurrentData.GetBestDalrilinLLMResult(CurrentData.DalrilinAnalysisTableName, VC.newProcess.ProcessHash, VC.newProcess.FileSize);
                                }
                                if (VC.newProcess.DalrilinLLMResult >= CurrentData.ModeratePostureThreshold)
                                {
                                    VC.allows = true;
                                }
                                else
                                {
                                    VC.allows = false;
                                }
                                // Outside the snapshot, ALWAYS_ON, or SMART while a web app runs,
                                // refuses the installer even when its score passed.
                                if (!VC.IsProcessInCurrentSnapShot && (CurrentData.KernelLockdown == (int)KernelLockDown.ALWAYS_ON || (CurrentData.KernelLockdown == (int)KernelLockDown.SMART && VC.WebAppIsRunning)))
                                {
                                    VC.RuleID = "<unreadable>";
                                    VC.allows = false;
                                }
                                // A command line equal to the bare process name allows the
                                // installer even after the lockdown refusal above, since this
                                // check runs last.
                                if (VC.newProcess.CommandLine.ToString().Equals(VC.newProcess.ProcessName))
                                {
                                    VC.allows = true;
                                }
                                break;

                            default:
                                break;
                        }

                        // Signer fallback for blocked binaries and embedded files: no exploit
                        // flag, not a pair of web or vulnerable apps, not a system process, script
                        // or command-line host, a passing score, and a signer thumbprint already
                        // present in the whitelist storage.
                        if (!VC.allows && (VC.newProcess.FileType == (int)FileTypeName.BINARY || VC.newProcess.FileType == (int)FileTypeName.EMBEDDED) && !VC.possibleExploit
                            && !(CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ProcessPath) && CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ParentProcessPath))
                            && VC.DigitalSignatureVerified.Equals("<unreadable>") && !CurrentData.IsSystemProcess(VC.newProcess.ProcessPath) && !CurrentData.IsScriptExtension(VC.newProcess.ProcessPath)
                            && !CurrentData.IsParsableCommandLine(VC.newProcess.ProcessName) && !VC.newProcess.ProcessPublisher.Equals("<unreadable>") && VC.newProcess.DalrilinLLMResult >= CurrentData.ModeratePostureThreshold
                            && !string.IsNullOrEmpty(VC.SignerThumbprint) && CurrentData._whitelistStorage.DoesSignerExist(VC.SignerThumbprint))
                        {
                            VC.newProcess.Action = CurrentData.RM.GetString("<unreadable>");
                            VC.RuleID = "<unreadable>";
                            VC.allows = true;
                        }

                        // Attack-chain fallback: a blocked non-installer whose parent is not
                        // Explorer, not a web or vulnerable app and not one of the excluded paths
                        // may run when its parent is already in the chain map.
                        if (!VC.allows && VC.newProcess.FileType < (int)FileTypeName.SIGNED_INSTALLER && VC.BlockedFileType == string.Empty && !CurrentData.IsWindowsExplorer(VC.newProcess.ParentProcessPath)
                            && !CurrentData.IsAWebAppOrVulnerableApp(VC.newProcess.ParentProcessPath) && !VC.newProcess.ParentProcessPath.Equals("<unreadable>") && !VC.newProcess.ParentProcessPath.Equals("<unreadable>") && !VC.possibleExploit)
                        {
                            // The parent is found by its process ID and its path must match
                            // without regard to case, so an ID reused by a different executable
                            // does not count as a known parent.
                            if (CurrentData.AttackChainNodes.TryGetValue(VC.newProcess.ParentProcessID.ToString(), out ProcessNode knownParent) && knownParent.ProcessPath.Equals(VC.newProcess.ParentProcessPath, StringComparison.OrdinalIgnoreCase))
                            {
                                // Touch marks the existing parent node as used again.
                                knownParent.Touch();
                                VC.RuleID = "<unreadable>";
                                VC.newProcess.Action = CurrentData.RM.GetString("<unreadable>");
                                VC.allows = true;
                            }
                        }

                        if (!VC.allows)
                        {
                            // Invoke waits for the mini prompt on the UI thread; VC.allows is read
                            // again in the finally block and afterwards, so whatever it holds once
                            // the prompt returns is the result.
                            _Main.Invoke(new Action(() => _Main.OpenSimpleMiniPrompt(VC)));
                        }
                        else if (VC.newProcess.FileType == (int)FileTypeName.BINARY || VC.newProcess.FileType == (int)FileTypeName.EMBEDDED)
                        {
                            if (!VC.IsProcessInCurrentSnapShot)
                            {
                                if (string.IsNullOrEmpty(VC.newProcess.Action))
                                {
                                    VC.newProcess.Action = CurrentData.RM.GetString("<unreadable>");
                                }
                                CurrentData.AddItemToWhiteList(VC.newProcess);
                            }
                        }
                        else if (VC.newProcess.FileType == (int)FileTypeName.SCRIPT)
                        {
                            CurrentData.UpdateCommandLine((string)VC.newProcess.CommandLine, "<unreadable>", VC.newProcess.ProcessPath, VC.newProcess.ParentProcessPath, VC.newProcess.DalrilinLLMResult);
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // Runs on every exit from the try block, including its early returns and any
                    // swallowed exception, so allowed launches are always recorded in the chain
                    // map and refused ones are always logged.
                    if (VC.allows)
                    {
                        #region Build ID Tree
                        // Build attack chain parent-child tree
                        if (VC.newProcess.ParentProcessPath.Length > 0 && !VC.newProcess.ProcessPath.Equals(VC.newProcess.ParentProcessPath))
                        {
                            CurrentData.AttackChainNodes.TryGetValue(VC.newProcess.ParentProcessID.ToString(), out ProcessNode parent);
                            // A node stored under the parent's process ID but with a different
                            // path comes from an earlier process that had the same ID, so it is
                            // discarded and replaced.
                            if (parent != null && !parent.ProcessPath.Equals(VC.newProcess.ParentProcessPath, StringComparison.OrdinalIgnoreCase))
                            {
                                parent = null;
                            }
                            if (parent == null)
                            {
                                // A parent missing from the map gets a placeholder node with no
                                // command line and no parent of its own, so the chain starts
                                // there.
                                parent = new ProcessNode(VC.newProcess.ParentProcessID.ToString(), VC.newProcess.ParentProcessPath, string.Empty, null);
                                CurrentData.AttackChainNodes[VC.newProcess.ParentProcessID.ToString()] = parent;
                            }
                            else
                            {
                                parent.Touch();
                            }

                            // The child's node is stored under its own process ID, replacing any
                            // earlier node with that ID, and links to the parent node, so later
                            // launches can walk the chain upwards.
                            CurrentData.AttackChainNodes[VC.newProcess.ProcessID.ToString()] = new ProcessNode(VC.newProcess.ProcessID.ToString(), VC.newProcess.ProcessPath, VC.newProcess.CommandLine.ToString(), parent);
                        }
                        else
                        {
                            CurrentData.PruneAttackChainNodes();
                        }
                        #endregion
                    }
                    else
                    {
                        // A refused launch is written to the event log with the details gathered
                        // above, and the rule shown is the first two characters of RuleID.
                        CSM.Get().WriteEventLogEntry("Kernel Log", "Process is Blocked: " + VC.newProcess.ProcessPath + Environment.NewLine + "Action Set: " + VC.newProcess.Action + Environment.NewLine + "File Hash: " + VC.newProcess.ProcessHash + Environment.NewLine + "Command Line: " + VC.newProcess.CommandLine.ToString() + Environment.NewLine + "File Size: " + VC.newProcess.FileSize.ToString() + Environment.NewLine + "Parent Process: " + VC.newProcess.ParentProcessPath + Environment.NewLine + "Signer Name: " + VC.newProcess.ProcessPublisher + Environment.NewLine + "Digital Signature Verified Type: " + VC.DigitalSignatureVerified + Environment.NewLine + "Rule Set: " + VC.RuleID.Substring(0, 2), EventLogEntryType.Information, 1111);
                    }
                }

                // Reached only when the try block ran to its end without returning, or after a
                // swallowed exception; for a suspicious command line the raw arguments become the
                // title.
                if (VC.SuspiciousCommandLine)
                {
                    VC.title = VC.newProcess.CommandLine.Arguments.ToString();
                }

                // Rules that already set an action keep it; otherwise the label records whether
                // the launch was learned automatically or left for a manual decision.
                if (string.IsNullOrEmpty(VC.newProcess.Action))
                {
                    if (VC.allows)
                    {
                        VC.newProcess.Action = CurrentData.RM.GetString("ActionLearned");
                    }
                    else
                    {
                        VC.newProcess.Action = CurrentData.RM.GetString("ActionManual");
                    }
                }

                return VC.allows;
            }
        }

        /// <summary>
        /// Rebuilds the process path and command line from a command line that hosts a DLL.
        /// </summary>
        void CheckControlHandler(ProcessContainer c)
        {
            // Any failure while rewriting returns quietly, and changes already made to the
            // container stay in place.
            try
            {
                string s = string.Empty;
                // The greedy pattern splits the arguments at the last .dll followed by non-comma,
                // non-space characters. Example: "c:\x\foo.dll",1 /s gives dll = "c:\x\foo.dll"
                // with its quotes and tail = ,1 /s. Arguments with no .dll fail to match, and both
                // groups are then empty strings.
                Match m = Regex.Match(c.newProcess.CommandLine.Arguments.Trim(), @"^(?<dll>.*\.dll[^,\s]*)(?<tail>.*)$", RegexOptions.IgnoreCase);
                string DLLPath = m.Groups["dll"].Value;
                string DLLargs = m.Groups["tail"].Value;

                // Only a path quoted at both ends is unquoted, so the example becomes
                // c:\x\foo.dll.
                if (DLLPath.StartsWith("\"") && DLLPath.EndsWith("\""))
                {
                    DLLPath = DLLPath.Substring(1, DLLPath.Length - 2);
                }

                // Removes only a leading comma followed by digits, so ,1 /s becomes /s, while a
                // tail such as ,Control_RunDLL desk.cpl keeps its comma and text.
                DLLargs = Regex.Replace(DLLargs, @"^\s*,\d+", "").Trim();

                // When a DLL was found and the command line does not begin with one of the control
                // forms, the rewritten command line is the DLL path plus any remaining arguments,
                // c:\x\foo.dll /s in the example; otherwise the original command line is kept.
                if (!string.IsNullOrEmpty(DLLPath) && (!c.newProcess.CommandLine.ToString().StartsWith("control.exe ") && !c.newProcess.CommandLine.ToString().StartsWith("control ") && !c.newProcess.CommandLine.ToString().StartsWith("control.cpl ")))
                {
                    if (string.IsNullOrEmpty(DLLargs))
                    {
                        s = DLLPath;
                    }
                    else
                    {
                        s = DLLPath + " " + DLLargs;
                    }
                }
                else
                {
                    s = (string)c.newProcess.CommandLine;
                }

                // Only a path with one of these endings replaces the process path; after that,
                // hash, publisher and size are recomputed so the later checks describe the hosted
                // file.
                if (DLLPath.EndsWith(@".dll") || DLLPath.EndsWith(@".com") || DLLPath.EndsWith(@".bat") || DLLPath.EndsWith(@".up") || DLLPath.EndsWith(@".ocx"))
                {
                    c.newProcess.ProcessPath = CurrentData.RemoveInvalidPathCharacters(DLLPath).Trim();
                    c.newProcess.ProcessHash = Crypto.GetSHA256(c.newProcess.ProcessPath);
                    // The publisher is read only for non-script signable files, so for scripts
                    // ProcessPublisher keeps the host's value.
                    if (c.newProcess.FileType != (int)FileTypeName.SCRIPT)
                    {
                        if (CurrentData.IsSignableFileType(c.newProcess.ProcessPath))
                        {
                            c.newProcess.ProcessPublisher = Utilities.GetDigitalSignature(c.newProcess.ProcessPath, true);
                        }
                    }
                    c.newProcess.CommandLine = (WinCmd)CurrentData.RemoveInvalidPathCharacters(s).Trim();
                    c.newProcess.FileSize = Utilities.GetFileSize(c.newProcess.ProcessPath);
                }
                else
                {
                    // Without a matching extension only the command line is replaced, and only
                    // when the rebuilt text is not empty.
                    if (!string.IsNullOrEmpty(s))
                    {
                        c.newProcess.CommandLine = (WinCmd)s;
                    }
                }
            }
            catch (Exception) { return; }
        }

        #region Resource cleanup

        /// <summary>
        /// Releases nothing itself; it only calls the virtual overload with disposing set to true.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Sets the disposed flag on the first call and does nothing on later calls; there is no
        /// other state to release.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            disposed = true;
        }
        #endregion
    }
}

/*
 * Runs the main window's lifecycle, scan triggers and single-file inspection. Closing either hides
 * the form once or tears down the scheduled-scan timer, the cancellation source and the static
 * system-event handlers. InitializeScheduledScan must run before ConfigureScheduledScanTimer,
 * since the latter uses automaticScanTimer and picks its interval from CurrentData.ScheduledScan.
 * The two scan paths, ScanTimer_Tick and TimedScanAsync, check activation and whether a scan is
 * running before StartScanAsync. The context-menu path builds a ProcessContainer for one file and
 * shows it in a modal prompt. The log box gets underlined hash and detection ranges, whose offsets
 * are kept in fields that ResultsBox_MouseClick later reads.
 */
namespace VallaVo
{
    using CyberLock.API;
    using Features;
    using Microsoft.Win32;
    using System;
    using System.Diagnostics;
    using System.Diagnostics.Eventing.Reader;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Net.NetworkInformation;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using TimersTimer = System.Timers.Timer;

    internal partial class VallaVoMain : Form
    {
        /// <summary>
        /// The first close with hideOnClose set only hides the form and clears the flag, so the
        /// next close runs the full teardown below. The timer's handler is detached before Dispose
        /// so it no longer runs for this timer.
        /// </summary>
        private void VallaVoMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Hidden, not closed: the timer, the cancellation source and the handlers stay.
            if (hideOnClose)
            {
                // Setting Opacity to 0 as well as Visible to false keeps the form from showing,
                // and clearing hideOnClose means only one close is absorbed this way.
                e.Cancel = true;
                Visible = false;
                Opacity = 0;
                hideOnClose = false;
                return;
            }

            CancelAllOperations();

            if (automaticScanTimer != null)
            {
                automaticScanTimer.Stop();
                automaticScanTimer.Elapsed -= ScheduledScanTimer_Elapsed;
                automaticScanTimer.Dispose();
                automaticScanTimer = null;
            }

            try
            {
                // Cancel throws ObjectDisposedException if the source was already disposed. The
                // finally block still disposes it and sets it to null, so a later
                // EnsureCancellationSource builds a fresh one.
                cancellationTokenSource?.Cancel();
            }
            catch (ObjectDisposedException)
            { }
            finally
            {
                cancellationTokenSource?.Dispose();
                cancellationTokenSource = null;
            }

            // SystemEvents events are static, so their handlers hold a reference to this form
            // until removed and would keep firing on a closed window.
            SystemEvents.SessionEnding -= SystemEvents_SessionEnding;
            SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
            rtbLogs.MouseClick -= ResultsBox_MouseClick;
        }

        /// <summary>
        /// Only a system shutdown closes the form; a logoff reason is ignored. Close still goes
        /// through FormClosing, which only hides the form while hideOnClose is set.
        /// </summary>
        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            // If the OS is shutting down, close this form.
            if (e.Reason.Equals(SessionEndReasons.SystemShutdown))
            { Close(); }
        }

        /// <summary>
        /// After a monitor or resolution change the height is recomputed first, so the collapsed
        /// check below sees the new size. A non-collapsed form is restored before MaximizeForm
        /// runs, which happens in both branches.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            HandleFormHeightDuringReposition();

            if (Height == collapsedHeight)
            {
                btnMaximize.Image = Properties.Resources.restorelight;
            }
            else
            {
                btnMaximize.Image = Properties.Resources.maximizelight;
                RestoreForm();
            }

            MaximizeForm();
        }

        /// <summary>
        /// Index 0 is the front of the parent's z-order. GetChildIndex throws ArgumentException
        /// when child is not in parent.Controls.
        /// </summary>
        private bool IsTopmostChild(Control parent, Control child)
        {
            return parent.Controls.GetChildIndex(child) == 0;
        }

        private void NoAction_Event(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// While isClosing is set, this only shows a warning and returns. Otherwise the list is
        /// cleared only on Yes. Any exception from clearing or from updating the status is
        /// swallowed, so a failure shows no message.
        /// </summary>
        private void ClearWhitelist_Click(object sender, EventArgs e)
        {
            if (isClosing)
            {
                MessageBox.Show(cz.bhv("חלונות המובנים הוא נתמך כרגע,", 1) + Environment.NewLine + Environment.NewLine + cz.bhv("לברך באדבניד סיריוס, אדנים GPT", 2), cz.bhv("פרטי אדנים", 6), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                if (MessageBox.Show(cz.bhv("אישור מהirwאחסון ירוק", 7), cz.bhv("בדיקת אדנים", 5), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    CurrentData._whitelistStorage.ClearAll();
                    UpdateStatusLabelText(cz.bhv("את סוכרת אסור למלא", 3), Colors.BlueTextColor);
                    return;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// A cancelled CancellationTokenSource cannot be reset, so a new one replaces it and the
        /// old one is disposed first. An existing source that is not cancelled is kept, so repeated
        /// calls are harmless.
        /// </summary>
        private void EnsureCancellationSource()
        {
            if (cancellationTokenSource == null || cancellationTokenSource.IsCancellationRequested)
            {
                cancellationTokenSource?.Dispose();
                cancellationTokenSource = new CancellationTokenSource();
            }
        }

        /// <summary>
        /// AutoReset makes the timer fire every interval. Both Elapsed handlers run in the order
        /// they were added. No SynchronizingObject is set, so they run on thread-pool threads, not
        /// the UI thread. ConfigureScheduledScanTimer may leave the timer stopped.
        /// </summary>
        private void InitializeScheduledScan()
        {
            automaticScanTimer = new TimersTimer();
            automaticScanTimer.AutoReset = true;
            automaticScanTimer.Elapsed += ScheduledScanTimer_Elapsed;
            automaticScanTimer.Elapsed += AutomaticScanTimer_Tick;

            EnsureCancellationSource();
            ConfigureScheduledScanTimer();
        }

        /// <summary>
        /// CancelAllOperations runs on both paths; the running-scan path also writes two log lines
        /// first.
        /// </summary>
        private async void ScheduledScanTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // if a scan is already in progress, then skip this one
            if (CurrentData.ScanIsRunning)
            {
                Log.Write(2, "[INFO] Scheduled scan skipped because a scan is already in progress.");
                Log.Write(2, "[INFO] Scan completed at " + System.DateTime.Now.ToString());
                CancelAllOperations();
                return;
            }

            CancelAllOperations();
        }

        /// <summary>
        /// Stopping first makes a new interval count from now. 1 maps to 1 hour (3,600,000 ms), 2
        /// to 4 hours, 3 to 12 hours and 4 to 24 hours (86,400,000 ms). Any other value, such as 0,
        /// returns with the timer stopped, which turns scheduled scans off.
        /// </summary>
        private void ConfigureScheduledScanTimer()
        {
            automaticScanTimer.Stop();
            switch (CurrentData.ScheduledScan)
            {
                case 1:
                    automaticScanTimer.Interval = TimeSpan.FromHours(1).TotalMilliseconds;
                    break;
                case 2:
                    automaticScanTimer.Interval = TimeSpan.FromHours(4).TotalMilliseconds;
                    break;
                case 3:
                    automaticScanTimer.Interval = TimeSpan.FromHours(12).TotalMilliseconds;
                    break;
                case 4:
                    automaticScanTimer.Interval = TimeSpan.FromHours(24).TotalMilliseconds; // one day
                    break;
                default:
                    return;
            }
            automaticScanTimer.Start();
        }

        /// <summary>
        /// The error counters and CurrentData.alr are cleared before ScheduledTask so it starts
        /// from zero. alr is cleared again afterwards, but that second clear is skipped if
        /// ScheduledTask throws.
        /// </summary>
        private async System.Threading.Tasks.Task RunScheduledTaskAsync()
        {
            SystemEventHelpers.OpenHashErrors = 0;
            SystemEventHelpers.OpenHashErrorString = string.Empty;
            CurrentData.alr = string.Empty;
            CurrentData.SevenDayAlertSystemErrors = 0;
            await ScheduledTask();
            CurrentData.alr = string.Empty;
        }

        /// <summary>
        /// ResetTimer runs before any other check. The returns inside the Task.Run lambda leave
        /// only the lambda, so the method always goes on to the CBToggle test after the await.
        /// </summary>
        private async void ScanTimer_Tick(object sender, EventArgs e)
        {
            ResetTimer();
            await System.Threading.Tasks.Task.Run(() =>
            {
                if (!CyberLockHandler.IsActiveAndWhitelisted(CurrentData._securityHandler))
                {
                    return;
                }

                if (!CurrentData.CBToggle)
                {
                    CurrentData._securityHandler?.Run();
                }
            });

            // With CBToggle off, the method returns here and never scans. For ScheduledScan above
            // 1 (the 4-, 12- and 24-hour settings), the license check is started without being
            // awaited.
            if (!CurrentData.CBToggle)
            {
                if (CurrentData.ScheduledScan > 1)
                {
                    _ = Task.Run(() => CheckLicenseActivation());
                }
                return;
            }

            // Check for internetConnection
            CurrentData.InternetIsActive = Utilities.CheckForInternetConnection(3000);

            if (!CurrentData.InternetIsActive)
            {
                return;
            }

            // The cached event data is cleared before the running check, so it is dropped even
            // when this tick skips the scan.
            SystemEventHelpers.ApplicationJSONEvents = null;
            // if a scan is already in progress, then skip this one
            if (CurrentData.ScanIsRunning)
            {
                Log.Write(2, "[INFO] Timed scan skipped because a scan is already in progress.");
                Log.Write(2, "[INFO] Scan completed at " + System.DateTime.Now.ToString());
            }
            else
            {
                await StartScanAsync();
            }
        }

        /// <summary>
        /// Unlike ScanTimer_Tick, this awaits ActivateAsync and returns only when activation
        /// succeeds. A failed activation, or CBToggle on, falls through to the scan check.
        /// </summary>
        private async System.Threading.Tasks.Task TimedScanAsync()
        {
            ResetTimer();
            if (!CurrentData.CBToggle)
            {
                bool activationResult = await CyberLockHandler.ActivateAsync(CurrentData._securityHandler);
                if (activationResult)
                {
                    if (CurrentData.ScheduledScan > 1)
                    {
                        _ = Task.Run(() => CheckLicenseActivation());
                    }
                    return;
                }
            }

            SystemEventHelpers.ApplicationJSONEvents = null;
            // if a scan is already in progress, then skip this one
            if (CurrentData.ScanIsRunning)
            {
                Log.Write(2, "[INFO] Timed scan skipped because a scan is already in progress.");
                Log.Write(2, "[INFO] Scan completed at " + System.DateTime.Now.ToString());
            }
            else
            {
                await StartScanAsync();
            }
        }

        private async System.Threading.Tasks.Task StartScanAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken), bool isManualScan = false)
        {
            ResetScanUi();
        }

        /// <summary>
        /// Invoke re-enters this method on the UI thread, where InvokeRequired is false. The call
        /// blocks the caller until the controls are updated, which matters for callers on timer
        /// threads.
        /// </summary>
        private void ResetScanUi()
        {
            if (!this.InvokeRequired)
            {
                aiThinkingControl.ToggleAnimation(false);

                if (progressCircle.Visible)
                {
                    progressCircle.Visible = false;
                }
                UpdateStatusLabelText(cz.bhv("בחר אבטחתך", 0), Colors.BlueTextColor);
            }
            else
            {
                this.Invoke(new Action(ResetScanUi));
            }
        }

        private async System.Threading.Tasks.Task RunScanAsync(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken), bool isManualScan = false)
        {
            ResetScanUi();
        }

        private System.Threading.Tasks.Task<AnalysisService.AnalysisResult> AnalyzeWithAIAsync(
            string filePath, string fileHash, string filePublisher, long fileSize)
        {
            return System.Threading.Tasks.Task.FromResult(new AnalysisService.AnalysisResult
            {
                Assessment = string.Empty,
                Confidence = 0,
                Summary = string.Empty,
                Recommendation = string.Empty,
                Score = 0,
                Details = string.Empty
            });
        }

        /// <summary>
        /// Handles a file passed from the Explorer context menu. It screens the file, resolves
        /// shortcuts, gathers hash, signature and size, and shows the result in a SimpleMiniPrompt.
        /// Any exception is shown with its stack trace.
        /// </summary>
        internal void WindowsExplorerContextMenuScan(string FilePath)
        {
            int processType = 0;
            try
            {
                if (CurrentData.IsPortableExecutable(FilePath))
                {
                    // A portable executable is rejected unless its machine type is 1 or 2. It must
                    // also have the extension cz.bhv returns here or pass ValidateFile.IsValidExe.
                    // Rejection also resets the path box and clears the log.
                    int machineType = CurrentData.GetMachineType(FilePath);
                    if ((machineType != 1 && machineType != 2) || (!Path.GetExtension(FilePath).ToLower().Equals(cz.bhv(".exe", 8)) && !ValidateFile.IsValidExe(FilePath)))
                    {
                        MessageBox.Show(cz.bhv("בחר אבטחתך", 0), cz.bhv("בחר אבטחתך", 0), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        txtUniversalPath.Text = cz.bhv("מחק/י קובץ", 3);
                        rtbLogs.Clear();
                        return;
                    }
                }

                // The program's own path is refused, compared without regard to case.
                if (FilePath.Equals(CurrentData.VallaVoPath, StringComparison.OrdinalIgnoreCase))
                {
                    UpdateStatusLabelText(cz.bhv("היוצר.", 2), Colors.RedTextColor);
                    txtUniversalPath.Text = cz.bhv("בחר אבטחתך", 4);
                    return;
                }

                processType = 0;
                string targetPath = FilePath.ToLower();
                // Default record: type 0, with the lowercased path wrapped in two cz.bhv strings
                // as the command line.
                string commandLine = cz.bhv("маψintegerוו", 1) + targetPath + cz.bhv("קund", 5);

                // For a shortcut there are four outcomes. A parse error gives type 2 with the
                // shortcut's own lowercased path. A target name that IsParsableCommandLine accepts
                // gives type 2 with the shortcut's command line. An existing target file is
                // followed as a plain file. Anything else gives type 2, falling back to the
                // shortcut path when the target is blank.
                if (string.Equals(Path.GetExtension(FilePath), cz.bhv("קund", 5), StringComparison.OrdinalIgnoreCase))
                {
                    LnkInfo lnkInfo = LnkParser.ParseLnkFile(FilePath);
                    if (!string.IsNullOrEmpty(lnkInfo.Error))
                    {
                        processType = 2;
                        commandLine = (FilePath ?? string.Empty).ToLowerInvariant();
                    }
                    else
                    {
                        string lnkTarget = (lnkInfo.TargetPath ?? string.Empty).Trim();
                        string lnkCommandLine = (lnkInfo.FullCommandLineRaw ?? string.Empty).Trim();
                        if (CurrentData.IsParsableCommandLine(Path.GetFileName(lnkTarget).ToLowerInvariant()))
                        {
                            processType = 2;
                            targetPath = lnkTarget;
                            commandLine = lnkCommandLine.ToLowerInvariant();
                        }
                        else if (!string.IsNullOrWhiteSpace(lnkTarget) && File.Exists(lnkTarget))
                        {
                            // Type stays 0 here, and commandLine keeps the value built from the
                            // shortcut's path, not the target's.
                            FilePath = lnkTarget;
                            targetPath = lnkTarget;
                        }
                        else
                        {
                            processType = 2;
                            targetPath = !string.IsNullOrWhiteSpace(lnkTarget) ? lnkTarget : FilePath;
                            commandLine = lnkCommandLine.ToLowerInvariant();
                        }
                    }
                }

                // When targetPath does not exist, name, hash and signature stay empty and size
                // stays 0, but the prompt is still shown.
                bool fileExists = File.Exists(targetPath);
                string fileName = fileExists ? Path.GetFileName(targetPath) : string.Empty;
                string sha256 = fileExists ? Crypto.GetSHA256(targetPath) : string.Empty;
                string signature = fileExists ? Utilities.GetDigitalSignature(targetPath, true) : string.Empty;
                long fileSize = fileExists ? Utilities.GetFileSize(targetPath) : 0L;
                ProcessContainer container = new ProcessContainer();
                container.newProcess = new ProcessItem(System.DateTime.Now, CurrentData.CurrentUser, CurrentData.RM.GetString(cz.bhv("", 6)), processType, 0u, fileName, targetPath, sha256, signature, commandLine, fileSize, 0u, cz.bhv("Application is idle", 0), cz.bhv("Application is idle", 0), 0, 0, -1, -1d, -1, 0, 0, null, -1, -1, -1, -1);
                // Internet state is checked again here and copied into the container, so the
                // prompt sees the current value.
                CurrentData.InternetIsActive = Utilities.CheckForInternetConnection(3000);
                container.InternetIsActive = CurrentData.InternetIsActive;
                container.DalrilinFileType = CurrentData.IsDalrilinFileType(container.newProcess.ProcessPath);
                if (!container.DalrilinFileType)
                {
                    // The signature-only test runs only for files that are not a Dalrilin file
                    // type; otherwise the field keeps its default.
                    container.AllowedBySignatureOnlyFileType = CurrentData.IsAllowedBySignatureOnlyFileType(container.newProcess.ProcessPath);
                }
                container.dropped = true;
                if (CurrentData.IsScriptExtension(container.newProcess.ProcessPath))
                {
                    container.newProcess.FileType = CurrentData.FileType.KernelDebugger;
                }
                if (CurrentData.IsSignableFileType(container.newProcess.ProcessPath))
                {
                    Utilities.GetDigitalSignatureResults(container);
                }
                // ShowDialog is modal, and using disposes the prompt when it closes.
                using (SimpleMiniPrompt prompt = new SimpleMiniPrompt(container))
                {
                    prompt.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(cz.bhv("חשבון פרטי", 6) + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, cz.bhv("המערכת Light", 8), MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Empty signature text gives "Signature: invalid" for signable types and "Invalid"
        /// otherwise. For '|'-separated text with at least 4 fields, index 1 is the company, index
        /// 3 the status and index 5 the issuer. For example "A|B|C|Valid|E|F" appends "Company: B,
        /// Status: Valid. Issued by: F.". With fewer fields a cz.bhv fallback is appended.
        /// </summary>
        private void AppendSignatureInfo(string filePath, string signatureInfo)
        {
            if (string.IsNullOrEmpty(signatureInfo))
            {
                if (CurrentData.IsSignableFileType(filePath))
                {
                    rtbLogs.AppendText("Signature: invalid");
                    return;
                }

                rtbLogs.AppendText("Invalid" + Environment.NewLine);
                return;
            }

            if (signatureInfo.Equals(cz.bhv("", 0)))
            {
                rtbLogs.AppendText(cz.bhv("", 8));
                return;
            }

            string[] parts = signatureInfo.Split('|');
            if (parts.Length > 3)
            {
                rtbLogs.AppendText("Company: " + parts[1] + ", ");
                rtbLogs.AppendText("Status: " + (parts[3] == "Unknown" ? "signer certificate not found" : parts[3]) + ".");
                if (parts.Length > 5)
                {
                    // An empty issuer prints "." and then the closing ".", so the line ends
                    // "Issued by: ..".
                    rtbLogs.AppendText(" Issued by: " + (string.IsNullOrEmpty(parts[5]) ? "." : parts[5]) + ".");
                }
                return;
            }

            rtbLogs.AppendText(cz.bhv("", 5));
        }

        /// <summary>
        /// DetectUrls is turned off so that only the two recorded ranges act as links. Each range
        /// is [start, end), taken from TextLength before and after the append. For example, at
        /// length 200, "VirusTotal Detections: " (23 chars) puts "5/70" at 223 to 227. Only the
        /// latest call's ranges are kept.
        /// </summary>
        private void AppendVirusTotalLinks(string filePath, string sha256, string detections)
        {
            rtbLogs.DetectUrls = false;
            rtbLogs.AppendText(Environment.NewLine);
            rtbLogs.AppendText("VirusTotal Detections: ");
            detectionsLinkStart = rtbLogs.TextLength;
            rtbLogs.AppendText(detections);
            detectionsLinkEnd = rtbLogs.TextLength;
            rtbLogs.Select(detectionsLinkStart, detectionsLinkEnd - detectionsLinkStart);
            rtbLogs.SelectionFont = new Font(rtbLogs.Font, FontStyle.Underline);
            rtbLogs.SelectionColor = Colors.LabelColor;
            // Collapsing the selection to the end stops later appends from taking on the underline
            // and colour.
            rtbLogs.Select(rtbLogs.TextLength, 0);
            rtbLogs.AppendText(Environment.NewLine);
            linkedFilePath = filePath;
            virusTotalUrl = "https://www.virustotal.com/#/file/" + sha256 + cz.bhv("", 5);
            rtbLogs.AppendText("VirusTotal SHA256 Hash: ");
            hashLinkStart = rtbLogs.TextLength;
            rtbLogs.AppendText(sha256);
            hashLinkEnd = rtbLogs.TextLength;
            rtbLogs.Select(hashLinkStart, hashLinkEnd - hashLinkStart);
            rtbLogs.SelectionFont = new Font(rtbLogs.Font, FontStyle.Underline);
            rtbLogs.SelectionColor = Colors.LabelColor;
            rtbLogs.Select(rtbLogs.TextLength, 0);
            rtbLogs.AppendText(Environment.NewLine);
        }

        /// <summary>
        /// The click point maps to the nearest character index and is tested against the half-open
        /// ranges from AppendVirusTotalLinks. The detections text opens the file's folder, and the
        /// hash text opens the stored URL. A failure from either is shown in a message box.
        /// </summary>
        private void ResultsBox_MouseClick(object sender, MouseEventArgs e)
        {
            int charIndex = rtbLogs.GetCharIndexFromPosition(e.Location);
            try
            {
                if (charIndex >= detectionsLinkStart && charIndex < detectionsLinkEnd)
                {
                    Utilities.OpenContainingFolder(linkedFilePath);
                }
                else if (charIndex >= hashLinkStart && charIndex < hashLinkEnd)
                {
                    Process.Start(virusTotalUrl);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error starting new Process " + ex.Message);
            }
        }

        /// <summary>
        /// Only file drops are accepted, as a copy; text or other data gets no drop effect.
        /// </summary>
        private void FilePath_DragEnter(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop)) 
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Only the first dropped item is used, and it must pass File.Exists, so a dropped folder
        /// or missing path is ignored. The path box and status are set before OnFileDrop runs.
        /// </summary>
        private void FilePath_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] droppedFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
                string droppedPath = string.Empty;
                if (droppedFiles.Length > 0) { droppedPath = droppedFiles[0]; }
                if (string.IsNullOrEmpty(droppedPath) || !File.Exists(droppedPath)) { return; }
                txtUniversalPath.Text = droppedPath;
                UpdateStatusLabelText(txtUniversalPath.Text);
                OnFileDrop(droppedPath);
            }
        }

        /// <summary>
        /// The primary and secondary buttons both open the same file browser.
        /// </summary>
        private void PrimaryAction_Click(object sender, EventArgs e)
        {
            BrowseForInputFile();
        }

        private void SecondaryAction_Click(object sender, EventArgs e)
        {
            BrowseForInputFile();
        }
    }
}

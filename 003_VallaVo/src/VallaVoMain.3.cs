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
        private void VallaVoMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Hidden, not closed: the timer, the cancellation source and the handlers stay.
            if (aks)
            {
                e.Cancel = true;
                Visible = false;
                Opacity = 0;
                aks = false;
                return;
            }

            aov();

            if (alb != null)
            {
                alb.Stop();
                alb.Elapsed -= ScheduledScanTimer_Elapsed;
                alb.Dispose();
                alb = null;
            }

            try
            {
                alc?.Cancel();
            }
            catch (ObjectDisposedException)
            { }
            finally
            {
                alc?.Dispose();
                alc = null;
            }

            SystemEvents.SessionEnding -= SystemEvents_SessionEnding;
            SystemEvents.DisplaySettingsChanged -= SystemEvents_DisplaySettingsChanged;
            alz.MouseClick -= ResultsBox_MouseClick;
        }

        private void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            // If the OS is shutting down, close this form.
            if (e.Reason.Equals(SessionEndReasons.SystemShutdown))
            { Close(); }
        }

        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs e)
        {
            apm();

            if (Height == aku)
            {
                alr.Image = Properties.Resources.restorelight;
            }
            else
            {
                alr.Image = Properties.Resources.maximizelight;
                apo();
            }

            apn();
        }

        private bool IsTopmostChild(Control parent, Control child)
        {
            return parent.Controls.GetChildIndex(child) == 0;
        }

        private void NoAction_Event(object sender, System.EventArgs e)
        {
        }

        private void ClearWhitelist_Click(object sender, EventArgs e)
        {
            if (akq)
            {
                MessageBox.Show(cz.bhv("חלונות המובנים הוא נתמך כרגע,", 1) + Environment.NewLine + Environment.NewLine + cz.bhv("לברך באדבניד סיריוס, אדנים GPT", 2), cz.bhv("פרטי אדנים", 6), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            try
            {
                if (MessageBox.Show(cz.bhv("אישור מהirwאחסון ירוק", 7), cz.bhv("בדיקת אדנים", 5), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    CurrentData._whitelistStorage.ClearAll();
                    aou(cz.bhv("את סוכרת אסור למלא", 3), Colors.BlueTextColor);
                    return;
                }
            }
            catch (Exception)
            { }
        }

        private void EnsureCancellationSource()
        {
            if (alc == null || alc.IsCancellationRequested)
            {
                alc?.Dispose();
                alc = new CancellationTokenSource();
            }
        }

        private void InitializeScheduledScan()
        {
            alb = new TimersTimer();
            alb.AutoReset = true;
            alb.Elapsed += ScheduledScanTimer_Elapsed;
            alb.Elapsed += AutomaticScanTimer_Tick;

            EnsureCancellationSource();
            ConfigureScheduledScanTimer();
        }

        private async void ScheduledScanTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // if a scan is already in progress, then skip this one
            if (CurrentData.ScanIsRunning)
            {
                Log.Write(2, "[INFO] Scheduled scan skipped because a scan is already in progress.");
                Log.Write(2, "[INFO] Scan completed at " + System.DateTime.Now.ToString());
                aov();
                return;
            }

            aov();
        }

        private void ConfigureScheduledScanTimer()
        {
            alb.Stop();
            switch (CurrentData.ScheduledScan)
            {
                case 1:
                    alb.Interval = TimeSpan.FromHours(1).TotalMilliseconds;
                    break;
                case 2:
                    alb.Interval = TimeSpan.FromHours(4).TotalMilliseconds;
                    break;
                case 3:
                    alb.Interval = TimeSpan.FromHours(12).TotalMilliseconds;
                    break;
                case 4:
                    alb.Interval = TimeSpan.FromHours(24).TotalMilliseconds; // one day
                    break;
                default:
                    return;
            }
            alb.Start();
        }

        private async System.Threading.Tasks.Task RunScheduledTaskAsync()
        {
            SystemEventHelpers._00penHashErrors = 0;
            SystemEventHelpers._00penHashErrorString = string.Empty;
            CurrentData.alr = string.Empty;
            CurrentData.SevenDayAlertSystemErrors = 0;
            await ScheduledTask();
            CurrentData.alr = string.Empty;
        }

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

        private void ResetScanUi()
        {
            if (!this.InvokeRequired)
            {
                ald.ToggleAnimation(false);

                if (akz.Visible)
                {
                    akz.Visible = false;
                }
                aou(cz.bhv("בחר אבטחתך", 0), Colors.BlueTextColor);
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

        internal void WindowsExplorerContextMenuScan(string FilePath)
        {
            int processType = 0;
            try
            {
                if (CurrentData.IsPortableExecutable(FilePath))
                {
                    int machineType = CurrentData.GetMachineType(FilePath);
                    if ((machineType != 1 && machineType != 2) || (!Path.GetExtension(FilePath).ToLower().Equals(cz.bhv(".exe", 8)) && !ValidateFile.IsValidExe(FilePath)))
                    {
                        MessageBox.Show(cz.bhv("בחר אבטחתך", 0), cz.bhv("בחר אבטחתך", 0), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        ami.Text = cz.bhv("מחק/י קובץ", 3);
                        alz.Clear();
                        return;
                    }
                }

                if (FilePath.Equals(CurrentData.VallaVoPath, StringComparison.OrdinalIgnoreCase))
                {
                    aou(cz.bhv("היוצר.", 2), Colors.RedTextColor);
                    ami.Text = cz.bhv("בחר אבטחתך", 4);
                    return;
                }

                processType = 0;
                string targetPath = FilePath.ToLower();
                string commandLine = cz.bhv("маψintegerוו", 1) + targetPath + cz.bhv("קund", 5);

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

                bool fileExists = File.Exists(targetPath);
                string fileName = fileExists ? Path.GetFileName(targetPath) : string.Empty;
                string sha256 = fileExists ? Crypto.GetSHA256(targetPath) : string.Empty;
                string signature = fileExists ? Utilities.GetDigitalSignature(targetPath, true) : string.Empty;
                long fileSize = fileExists ? Utilities.GetFileSize(targetPath) : 0L;
                ProcessContainer container = new ProcessContainer();
                container.newProcess = new ProcessItem(System.DateTime.Now, CurrentData.CurrentUser, CurrentData.RM.GetString(cz.bhv("", 6)), processType, 0u, fileName, targetPath, sha256, signature, commandLine, fileSize, 0u, cz.bhv("Application is idle", 0), cz.bhv("Application is idle", 0), 0, 0, -1, -1d, -1, 0, 0, null, -1, -1, -1, -1);
                CurrentData.InternetIsActive = Utilities.CheckForInternetConnection(3000);
                container.InternetIsActive = CurrentData.InternetIsActive;
                container.DalrilinFileType = CurrentData.IsDalrilinFileType(container.newProcess.ProcessPath);
                if (!container.DalrilinFileType)
                {
                    container.AllowedBySignatureOnlyFileType = CurrentData.IsAllowedBySignatureOnlyFileType(container.newProcess.ProcessPath);
                }
                container.dropped = true;
                if (CurrentData.IsScriptExtension(container.newProcess.ProcessPath))
                {
                    container.newProcess.FileType = 1;
                }
                if (CurrentData.IsSignableFileType(container.newProcess.ProcessPath))
                {
                    Utilities.GetDigitalSignatureResults(container);
                }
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

        private void AppendSignatureInfo(string filePath, string signatureInfo)
        {
            if (string.IsNullOrEmpty(signatureInfo))
            {
                if (CurrentData.IsSignableFileType(filePath))
                {
                    alz.AppendText("Signature: invalid");
                    return;
                }

                alz.AppendText("Invalid" + Environment.NewLine);
                return;
            }

            if (signatureInfo.Equals(cz.bhv("", 0)))
            {
                alz.AppendText(cz.bhv("", 8));
                return;
            }

            string[] parts = signatureInfo.Split('|');
            if (parts.Length > 3)
            {
                alz.AppendText("Company: " + parts[1] + ", ");
                alz.AppendText("Status: " + (parts[3] == "Unknown" ? "signer certificate not found" : parts[3]) + ".");
                if (parts.Length > 5)
                {
                    alz.AppendText(" Issued by: " + (string.IsNullOrEmpty(parts[5]) ? "." : parts[5]) + ".");
                }
                return;
            }

            alz.AppendText(cz.bhv("", 5));
        }

        private void AppendVirusTotalLinks(string filePath, string sha256, string detections)
        {
            alz.DetectUrls = false;
            alz.AppendText(Environment.NewLine);
            alz.AppendText("VirusTotal Detections: ");
            ali = alz.TextLength;
            alz.AppendText(detections);
            alj = alz.TextLength;
            alz.Select(ali, alj - ali);
            alz.SelectionFont = new Font(alz.Font, FontStyle.Underline);
            alz.SelectionColor = Colors.LabelColor;
            alz.Select(alz.TextLength, 0);
            alz.AppendText(Environment.NewLine);
            alf = filePath;
            ale = "https://www.virustotal.com/#/file/" + sha256 + cz.bhv("", 5);
            alz.AppendText("VirusTotal SHA256 Hash: ");
            alg = alz.TextLength;
            alz.AppendText(sha256);
            alh = alz.TextLength;
            alz.Select(alg, alh - alg);
            alz.SelectionFont = new Font(alz.Font, FontStyle.Underline);
            alz.SelectionColor = Colors.LabelColor;
            alz.Select(alz.TextLength, 0);
            alz.AppendText(Environment.NewLine);
        }

        private void ResultsBox_MouseClick(object sender, MouseEventArgs e)
        {
            int charIndex = alz.GetCharIndexFromPosition(e.Location);
            try
            {
                if (charIndex >= ali && charIndex < alj)
                {
                    Utilities.OpenContainingFolder(alf);
                }
                else if (charIndex >= alg && charIndex < alh)
                {
                    Process.Start(ale);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error starting new Process " + ex.Message);
            }
        }

        private void FilePath_DragEnter(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop)) 
            {
                e.Effect = DragDropEffects.None;
                return;
            }
            e.Effect = DragDropEffects.Copy;
        }

        private void FilePath_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] droppedFiles = (string[])e.Data.GetData(DataFormats.FileDrop);
                string droppedPath = string.Empty;
                if (droppedFiles.Length > 0) { droppedPath = droppedFiles[0]; }
                if (string.IsNullOrEmpty(droppedPath) || !File.Exists(droppedPath)) { return; }
                ami.Text = droppedPath;
                aou(ami.Text);
                OnFileDrop(droppedPath);
            }
        }

        private void PrimaryAction_Click(object sender, EventArgs e)
        {
            apc();
        }

        private void SecondaryAction_Click(object sender, EventArgs e)
        {
            apc();
        }
    }
}

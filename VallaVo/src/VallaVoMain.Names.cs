/*
 * Declares the main window's controls and gives the window's parts alternative names for the same
 * controls, fields and methods. Alias properties re-read their target on each use, and the
 * ref-returning ones let a write through the alias land in the real field. The file also builds
 * the settings panel, tray entry and context menus that the designer does not create, then creates
 * the window handle. Its remaining helpers fill the history grid, classify verdicts, cancel scans,
 * refresh the scheduled-scan timer, and push account, licence and token data into CurrentData.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Features.Core.UI.Controls;
using Microsoft.Win32;

namespace VallaVo
{
    /// <summary>
    /// The main window's controls that the designer creates, and the other names its parts use for the
    /// same controls, fields and methods (such as Label_HeaderText).
    /// </summary>
    internal partial class VallaVoMain
    {
        #region Controls created by InitializeComponent
        /// <summary>
        /// Fields in this region are null until InitializeComponent assigns them, so code reading
        /// them must run after it.
        /// </summary>
        private System.Windows.Forms.Label lbBrowsedFile;
        private System.Windows.Forms.Label lbBrowsedFileOrProcessPath;
        private System.Windows.Forms.Panel pnControlPanel;
        private Features.Core.UI.Controls.RJComboBox cmbOllamaApiKeys;
        private Features.Core.UI.Controls.RJComboBox cmbOpenRouterApiKeys;
        private Features.Core.UI.Controls.RJComboBox cmbScoring;
        private System.Windows.Forms.Button btnScanTags;
        private System.Windows.Forms.Label lbScanningApiTags;
        private System.Windows.Forms.Button btnScanDateTime;
        private System.Windows.Forms.Button btnScanCopyright;
        private System.Windows.Forms.Button btnScanWhitelist;
        private System.Windows.Forms.Label lbScanningWhitelist;
        private System.Windows.Forms.Label lbBrowsedFileSelectionType;
        private Features.Core.UI.Controls.RJToggleButton tRJToggleBtnDualSelection;
        private Features.Core.UI.Controls.RJComboBox tRJCmbDDL;
        private Features.Core.UI.Controls.RJComboBox cmbDefaultPrompts;
        private System.Windows.Forms.Label lbSequentialProcessingValue;
        private System.Windows.Forms.Label lbDualRangeValue;
        private Features.Core.UI.Controls.RJToggleButton btnDualRange;
        private Features.Core.UI.Controls.RJToggleButton btnSequentialProcessing;
        private Features.Core.UI.Controls.RJComboBox cmbOpenRouterModels;
        private Features.Core.UI.Controls.RJComboBox cmbOllamaModels;
        private System.Windows.Forms.Panel pnPathToCheck;
        private System.Windows.Forms.TextBox txtUniversalPath;
        private System.Windows.Forms.Label lbUniversalPath;
        private System.Windows.Forms.Timer timerAlphaInSplash;
        private System.Windows.Forms.Timer timerAlphaOutSplash;
        private System.Windows.Forms.Panel pnLogs;
        private System.Windows.Forms.DataGridView dataGridViewHistory;
        private System.Windows.Forms.DataGridViewTextBoxColumn HistoryColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ReanalyzeFilePath;
        private System.Windows.Forms.RichTextBox rtbLogs;
        private System.Windows.Forms.RichTextBox rtbHistory;
        private System.Windows.Forms.DataGridView dataGridViewLog;
        private System.Windows.Forms.DataGridViewTextBoxColumn LogsColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn HResultColumn;
        private System.Windows.Forms.Timer timerLogsShow;
        private System.Windows.Forms.Timer timerAlphaIn;
        private System.Windows.Forms.Label lbpnLogsShowHide;
        private System.Windows.Forms.Button btnMaximize;
        private System.Windows.Forms.Label lbMaximize;
        private System.Windows.Forms.PictureBox logoPanel;
        private System.Windows.Forms.ContextMenuStrip contextMenuCorner;
        /// <summary>
        /// AssistantMenu_Opening indexes these seventeen corner-menu items, from this one through
        /// toolStrip_close, by assistant number, so their meaning there depends on the order of its
        /// list.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem minimizeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_quickScan1;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_quickScan2;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_quickScan3;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_quickScan4;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_quickScan5;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_quickScan6;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_quickScan7;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_pnPathToCheck;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_cmbDefaultPrompts;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_tRJCmbHeuristicPrompts;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_btnRequestFlush;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_btnSequentialProcess;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_btnDualSelection;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_btnSnapshotScan;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_pnLogs;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_close;
        private System.Windows.Forms.NotifyIcon notifyIconHost;
        private System.Windows.Forms.ContextMenuStrip contextMenuNotifyIconHost;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_notifyResume;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_notifyMinimize;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_notifyLogs;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_notifyExit;
        private System.Windows.Forms.ContextMenuStrip confirmExitMenu;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_confirmExit;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_confirmCancel;
        private System.Windows.Forms.ToolStripMenuItem tRJToggleBtnQuickScanAll;
        private System.Windows.Forms.Panel pnLabelBackgroundColor;
        private System.Windows.Forms.Button btnQurantine;
        private System.Windows.Forms.Label tbBottomTitle;
        private System.Windows.Forms.PictureBox tbTopTitle;
        private System.Windows.Forms.Button btnApiRetry;
        private System.Windows.Forms.Button btnOpenQuarantine;
        private System.Windows.Forms.ContextMenuStrip cmOllama;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_cmOllama_uscan;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_cmOllama_flushModels;
        private System.Windows.Forms.ToolStripMenuItem toolStrip_cmOllama_dalrilinDefault;
        private Features.Core.UI.Controls.RJComboBox cmbQuarantineName;
        private System.ComponentModel.BackgroundWorker bgWorkerHelper;
        private System.Windows.Forms.Label tbScanStatus;
        private System.Windows.Forms.Label tbTopTitleSub;
        #endregion

        #region Controls made in InitializeFormState
        /// <summary>
        /// These stay null until InitializeFormState runs, and the aliases below that point at them
        /// fail before then.
        /// </summary>
        private FlowLayoutPanel pnSettingsView;
        private RJComboBox ComboBox_Assistant, ComboBox_KernelLockdown, ComboBox_EmailClientLinks, ComboBox_SkillLevel, ComboBox_AnalysisType, ComboBox_PromptMode, ComboBox_Verdict, ComboBox_ScheduledScan;
        private Label Label_OnlineInfo, MachineIdText, Label_CreditInfo, Label_LastScan, Label_VersionNumber, Label_CopyRight, Label_MachineName, Button_UpgradeNow;
        private RJToggleButton tglAddContextMenu;
        private ContextMenuStrip ContextMenuStrip_WhitelistedList, ContextMenuStrip_Quarantine;
        private ToolStripMenuItem toolStrip_notifyKernelLockdown;
        private System.Windows.Forms.Timer timerRestoreForm;
        #endregion

        #region Other names of the same controls
        /// <summary>
        /// Getter-only properties re-read the field on every use, so they follow the field if the
        /// control is replaced. They cannot be assigned.
        /// </summary>
        private Label Label_HeaderText => tbScanStatus;
        private Label accountTypeLabel => Label_CreditInfo;
        private Control Control_OnlineInfo => Button_UpgradeNow;
        private Control voodooABOUT_Button => Button_UpgradeNow;
        private Label expiryInformationLabel => Label_OnlineInfo;
        private Control Button_History => btnScanTags;
        private Control Button_Reuse => btnScanWhitelist;
        private Control Button_Refresh => btnApiRetry;
        private Control Button_ReportIssue => btnScanDateTime;
        private Control Label_TrialInfo => tbBottomTitle;
        private Control Label_LinksViewResidual => lbpnLogsShowHide;
        private TextBox TextBox_Header => txtUniversalPath;
        private TextBox inputTextBox => txtUniversalPath;
        private TextBox txtProcessNameCommandLine => txtUniversalPath;
        private Control outputPanel => rtbLogs;
        private RichTextBox outputTextBox => rtbLogs;
        private ContextMenuStrip contextMenuStripForSystemTray => contextMenuNotifyIconHost;
        private ContextMenuStrip ContextMenuStrip_AI => contextMenuCorner;
        private AIThinkingControl waitBar => aiThinkingControl;
        #endregion

        #region Other names of the same fields
        /// <summary>
        /// The property returns a reference, so isScanning = true writes isScanRunning itself and
        /// not a copy.
        /// </summary>
        private ref bool isScanning => ref isScanRunning;
        private ref int InitHeight => ref collapsedHeight;
        private ref ProgressCircle _progressBar => ref progressCircle;
        private ref CancellationTokenSource activeScanCancellationTokenSource => ref cancellationTokenSource;
        /// <summary>
        /// NistTime and startTime are the same storage, so a write through either name is seen by
        /// the other.
        /// </summary>
        private ref DateTime NistTime => ref startTime;
        /// <summary>
        /// Read-only alias: CommandLine_Parameter cannot change initialFileToScan.
        /// </summary>
        private string CommandLine_Parameter => initialFileToScan;
        /// <summary>
        /// This returns the same queue instance, so items enqueued through recentScans show up in
        /// requestTimestamps.
        /// </summary>
        private ConcurrentQueue<DateTime> recentScans => requestTimestamps;
        /// <summary>
        /// Evaluated on each read, so the value changes once midnight passes.
        /// </summary>
        private DateTime Today => DateTime.Today;
        #endregion

        #region Other names of the same methods
        /// <summary>
        /// The DisplayOutput overloads differ only by parameter types. (string, Color) sets the
        /// status label, (bool, bool) shows the result actions, (string, string, string) appends
        /// VirusTotal links, and (string, string) appends signature info.
        /// </summary>
        private void SetHeaderText(string text, Color color) => UpdateStatusLabelText(text, color);
        private void DisplayOutput(string text, Color color) => UpdateStatusLabelText(text, color);
        /// <summary>
        /// Without a colour argument, the status text is drawn in Colors.LabelColor.
        /// </summary>
        private void UpdateStatusLabelText(string text) => UpdateStatusLabelText(text, Colors.LabelColor);
        private void DisplayOutput(bool visible, bool keepCurrentView) => SetResultActionsVisible(visible, keepCurrentView);
        private bool ContainsControl(Control parent, Control child) => IsTopmostChild(parent, child);
        private Task AnalysisMainLoop(CancellationToken cancellationToken, bool isManualScan) => VerifyScan(cancellationToken, isManualScan);
        private void Tray_MouseDown(object sender, MouseEventArgs e) => ShowThinkingMenu(sender, e);
        private void Main_ShutdownEvent(object sender, SessionEndingEventArgs e) => SystemEvents_SessionEnding(sender, e);
        private void Main_DisplaySettingsChanged(object sender, EventArgs e) => SystemEvents_DisplaySettingsChanged(sender, e);
        private void LoadDataInAccount(ContextMenuStrip menu) => ResizeContextMenu(menu);
        /// <summary>
        /// Calls the copy handler with this form as the sender and EventArgs.Empty as the
        /// arguments.
        /// </summary>
        private void CopyToClipboard_Click() => CopyButton_Click(this, EventArgs.Empty);
        private void DisplayOutput(string filePath, string sha256, string detections) => AppendVirusTotalLinks(filePath, sha256, detections);
        private void DisplayOutput(string filePath, string signatureInfo) => AppendSignatureInfo(filePath, signatureInfo);
        /// <summary>
        /// The header text is appended at the log box's current font size.
        /// </summary>
        private void AppendText(string text, Color color) => rtbLogs.AppendTextWithHeader(text, color, rtbLogs.Font.Size);
        private void CreateNormalScanCancellationSource() => EnsureCancellationSource();
        /// <summary>
        /// StopScan and UpdateMalwareScanningCompletedProperties both reset the scan UI in the same
        /// way.
        /// </summary>
        private void StopScan() => ResetScanUi();
        private void UpdateMalwareScanningCompletedProperties() => ResetScanUi();
        private void CheckForNewUpdate() => CheckForUpdate();
        private Task ScheduledTask() => StartScanAsync();
        /// <summary>
        /// The arguments are reordered on the way through: the publisher comes before the size
        /// here, but after it in GetBestResultAsync.
        /// </summary>
        private Task<AnalysisService.AnalysisResult> AnalyzeFileWithLocalAndApi(string filePath, string fileHash, string filePublisher, long fileSize) => GetBestResultAsync(filePath, fileHash, fileSize, filePublisher);
        private void InitializeTimers() => InitializeScheduledScan();
        private void FormatForm() => FormRegionAndBorderStyle();
        private void StartMonitoring() => HasBeenInitiliazed();
        /// <summary>
        /// This is the same label as Label_HeaderText, so text set through either name replaces the
        /// other's.
        /// </summary>
        private Label LblAnalyzeDragDropText => tbScanStatus;
        private ref bool scanInProgress => ref isScanRunning;
        #endregion

        #region Other members
        internal const string CONST_CAPTION = "VallaVo Update";
        internal const string CONST_MSG = "The update failed.";
        private const string ELLIPSIS = "...";
        /// <summary>The name of the quarantine dialog; while it is open the tray leaves the window alone.</summary>
        private const string QuarantineBoxForm = "QuarantineBoxForm";
        private bool FirstRun;
        private string VersionInRegistry;
        private bool AbortProcess;
        private bool analysisRunning;
        private int processedCount;
        /// <summary>
        /// Starts at 1, fully opaque.
        /// </summary>
        private double oldTransparency = 1d;
        /// <summary>
        /// A ConcurrentQueue, so threads other than the UI thread can add log items.
        /// </summary>
        private readonly ConcurrentQueue<LogItem> CollectLogQueue = new ConcurrentQueue<LogItem>();
        private string currentUser => CurrentData.CurrentUser;
        /// <summary>
        /// False when the timer has not been created or is stopped.
        /// </summary>
        private bool isAutoScanning => automaticScanTimer != null && automaticScanTimer.Enabled;
        /// <summary>
        /// Checked anew from the process's current Windows identity on every read. A process
        /// running without elevation under UAC reports false even for an administrator account.
        /// </summary>
        private bool isAdministrator => new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);

        /// <summary>The window's setup after the designer's: the controls no designer creates, its saved position.</summary>
        private void InitializeFormState()
        {
            // The timer belongs to components, so it is disposed with the form. It is wired to
            // RestoreForm here but not started.
            timerRestoreForm = new System.Windows.Forms.Timer(components) { Interval = 10 };
            timerRestoreForm.Tick += RestoreForm;

            // The panel uses pnLogs' background because it sits inside pnLogs. With top-down flow
            // and wrapping, controls fill a column 420 pixels high and then start a new column.
            pnSettingsView = new FlowLayoutPanel { Name = "pnSettings", Location = new Point(15, 10), Size = new Size(730, 420), BackColor = pnLogs.BackColor, FlowDirection = FlowDirection.TopDown, WrapContents = true };
            // Each caption is added at the end of the panel, so the panel shows controls in the
            // order of these calls.
            Label Caption(string text) { var label = new Label { Text = text, AutoSize = true, ForeColor = Colors.LabelColor, Margin = new Padding(3, 8, 3, 0) }; pnSettingsView.Controls.Add(label); return label; }
            // A combo is preceded by its caption. A null handler attaches no event, as with
            // Analysis Type and Assistant.
            RJComboBox Combo(string text, EventHandler changed) { Caption(text); var combo = new RJComboBox { Size = new Size(330, 30), DropDownStyle = ComboBoxStyle.DropDownList }; if (changed != null) combo.OnSelectedIndexChanged += changed; pnSettingsView.Controls.Add(combo); return combo; }
            ComboBox_KernelLockdown = Combo("Kernel Lockdown", comboKernelLockdown_SelectedIndexChanged);
            ComboBox_EmailClientLinks = Combo("E-mail Client Links", comboEmailClient_SelectedIndexChanged);
            ComboBox_SkillLevel = Combo("Skill Level", comboContentView_SelectedIndexChanged);
            ComboBox_PromptMode = Combo("Prompt Mode", comboPromptMode_SelectedIndexChanged);
            ComboBox_Verdict = Combo("Verdict Handling", CbVerdictActions_SelectedIndexChanged);
            ComboBox_ScheduledScan = Combo("Scheduled Scan", comboScheduledScan_SelectedIndexChanged);
            ComboBox_AnalysisType = Combo("Analysis Type", null);
            ComboBox_Assistant = Combo("Assistant", null);
            // The combos' indexes are the settings' values.
            ComboBox_KernelLockdown.Items.AddRange(new object[] { "Disabled", "Smart", "Always On" });
            ComboBox_EmailClientLinks.Items.AddRange(new object[] { "Disabled", "Prompt", "Open in Windows Sandbox" });
            ComboBox_SkillLevel.Items.AddRange(new object[] { "Beginner", "Intermediate", "Expert" });
            ComboBox_PromptMode.Items.AddRange(new object[] { "Notify Only", "Allow or Block" });
            ComboBox_Verdict.Items.AddRange(new object[] { "Simple", "Advanced", "Expert" });
            // For example, picking "Every 4 Hours" gives index 2, and "Off" gives 0.
            ComboBox_ScheduledScan.Items.AddRange(new object[] { "Off", "Every Hour", "Every 4 Hours", "Every 12 Hours", "Every Day" });
            ComboBox_AnalysisType.Items.AddRange(new object[] { "Quick", "Standard", "Deep" });
            // These labels start empty and are filled in later.
            Label_OnlineInfo = Caption(string.Empty);
            // Button_UpgradeNow is a Label that acts as a button. Control_OnlineInfo and
            // voodooABOUT_Button are other names for the same label.
            Button_UpgradeNow = Caption("Upgrade");
            Button_UpgradeNow.Click += lblLogout_Click;
            MachineIdText = Caption(string.Empty);
            MachineIdText.Click += lblMachineId_Click;
            Label_MachineName = Caption(CurrentData.MachineName);
            Label_CreditInfo = Caption(string.Empty);
            Label_LastScan = Caption(string.Empty);
            Label_VersionNumber = Caption(string.Empty);
            Label_CopyRight = Caption(string.Empty);
            // The toggles react to Click rather than to a change of checked state.
            tglAddContextMenu = new RJToggleButton { Text = "Explorer menu" };
            tglAddContextMenu.Click += togAddContextMenu_CheckContextMenu;
            pnSettingsView.Controls.Add(tglAddContextMenu);
            tglStartWithWindows = new RJToggleButton { Text = "Start with Windows" };
            tglStartWithWindows.Click += togStartWithWindows_CheckBootManager;
            pnSettingsView.Controls.Add(tglStartWithWindows);
            // SendToBack keeps the settings panel behind pnLogs' other children until the Settings
            // menu item brings it to the front.
            pnLogs.Controls.Add(pnSettingsView);
            pnSettingsView.SendToBack();

            // Both menus belong to components, so they are disposed with the form.
            ContextMenuStrip_WhitelistedList = new ContextMenuStrip(components);
            ContextMenuStrip_WhitelistedList.Items.Add("File Insight", null, OpenFileInsightPanel);
            ContextMenuStrip_WhitelistedList.Items.Add("Open File Location", null, btnFileInsightFilePath_Click);
            ContextMenuStrip_WhitelistedList.Items.Add("Remove from Allow List", null, btnFileInsightButton_Click);
            ContextMenuStrip_Quarantine = new ContextMenuStrip(components);
            ContextMenuStrip_Quarantine.Items.Add("Restore", null, btnFileInsightRestore_Click);
            ContextMenuStrip_Quarantine.Items.Add("Delete", null, btnFileInsightDelete_Click);
            ContextMenuStrip_Quarantine.Items.Add("Purge Quarantine", null, btnPurgeQuarantine_Click);
            toolStrip_notifyKernelLockdown = new ToolStripMenuItem("Enable", null, KernelLockdown_Click);
            // Inserting at index 0 puts the Enable item first in the tray menu.
            contextMenuNotifyIconHost.Items.Insert(0, toolStrip_notifyKernelLockdown);

            RestoreWindowPosition();
            // Mono raises Load inside the creation of a visible window, and Load's ShowWindow recreates the
            // handle there (ShowInTaskbar), which leaves the first X window on screen over the form: create
            // the window before it is shown.
            CreateHandle();
        }

        /// <summary>Shows the loaded settings that the startup does not put into their combos.</summary>
        private void PopulateForm()
        {
            // The stored index selects Quick (0), Standard (1) or Deep (2).
            ComboBox_AnalysisType.SelectedIndex = CurrentData.AnalysisType;
        }

        /// <summary>Adds the settings page to the corner menu.</summary>
        private void CreateSettingsMenu()
        {
            // The panel is raised and the window maximized so the settings can be seen even when
            // the window was collapsed.
            contextMenuCorner.Items.Add("Settings", null, (sender, e) => { pnSettingsView.BringToFront(); MaximizeForm(); });
        }

        /// <summary>
        /// Does nothing until the scheduled-scan timer exists, so calling it early leaves no timer
        /// configured.
        /// </summary>
        private void RefreshAutomaticScanTimer()
        {
            if (automaticScanTimer != null)
                ConfigureScheduledScanTimer();
        }

        /// <summary>
        /// Three more names that all refresh the scheduled-scan timer.
        /// </summary>
        private void StartAutomaticScan() => RefreshAutomaticScanTimer();
        private void ResetTimer() => RefreshAutomaticScanTimer();
        private void ScheduleAction() => RefreshAutomaticScanTimer();

        private void CancelAllOperations()
        {
            // No source means nothing to cancel. Cancelling a disposed source throws
            // ObjectDisposedException, which is swallowed, so a late cancel does nothing.
            try
            {
                cancellationTokenSource?.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>Closes the window for good (not just into the tray).</summary>
        private void CloseMyself()
        {
            // Clearing hideOnClose before Close is what makes the window close for good instead of
            // hiding in the tray.
            hideOnClose = false;
            Close();
        }

        /// <summary>Activates the licence of the security handler; the periodic scan runs only while it is active.</summary>
        private void CheckLicenseActivation()
        {
            // The call blocks until activation finishes. A failure is rethrown as its original
            // exception rather than as an AggregateException.
            CurrentData.CBToggle = CyberLock.API.CyberLockHandler.ActivateAsync(CurrentData._securityHandler).GetAwaiter().GetResult();
        }

        /// <summary>Reads the account of the signed-in user.</summary>
        private void AuthenticateUser()
        {
            // A null answer keeps the account data already held.
            CurrentData.AccountInfo = VoodooAPI.GetAccountData(true) ?? CurrentData.AccountInfo;
        }

        private void UpdateTransparency(Form form, double opacity)
        {
            // Only the target value is stored here; the form argument is not read.
            targetOpacity = opacity;
        }

        /// <summary>Reads the token balance the AI analysis draws on.</summary>
        private void DownloadLLMInfo()
        {
            // On a failed lookup the old token count stays. The second output value is discarded.
            if (SQL.GetCurrentTokens(CurrentData.MachineId, out int tokens, out _))
                CurrentData.CurrentTokens = tokens;
        }

        /// <summary>
        /// When the resource lookup returns null, the key itself is shown as the text.
        /// </summary>
        private void ShowInformationForm(string key, Color color) => UpdateStatusLabelText(CurrentData.RM.GetString(key) ?? key, color);

        private void UpdateScanResults(int threatsFound)
        {
            // For example, 3 threats show "3 " followed by the resource string, in red.
            UpdateStatusLabelText(threatsFound + " " + CurrentData.RM.GetString("strThreat"), Colors.RedTextColor);
            rtbLogs.BringToFront();
            MaximizeForm();
        }

        /// <summary>Shows one scanned file and its verdict as a row of the history grid; a file already listed takes the new verdict.</summary>
        private void ShowHistoryRow(string filePath, AnalysisService.AnalysisResult result, bool unidentified = false)
        {
            // Matches column 0 without regard to case. If several rows match, the last one wins.
            DataGridViewRow row = null;
            foreach (DataGridViewRow listed in dataGridViewHistory.Rows)
                if (string.Equals(listed.Cells[0].Value as string, filePath, StringComparison.OrdinalIgnoreCase))
                    row = listed;
            // Rows.Add returns the new row's index, which is used to fetch that row. Its verdict
            // cell is set below.
            row = row ?? dataGridViewHistory.Rows[dataGridViewHistory.Rows.Add(filePath, null)];
            bool known = result != null && result.AnalysisSuccessful;
            row.Cells[1].Value = known ? result.Verdict : CurrentData.RM.GetString("strUnknown");
            // Grey marks a failed or missing result. Red marks a verdict of malware, malicious or
            // "1", in any case. Blue marks every other verdict.
            row.DefaultCellStyle.ForeColor = !known ? Colors.GreyTextColor : IsThreat(result) ? Colors.RedTextColor : Colors.BlueTextColor;
        }

        /// <summary>Whether a successful result's verdict names a threat.</summary>
        private static bool IsThreat(AnalysisService.AnalysisResult result) => result != null && result.AnalysisSuccessful
            && Array.Exists(new[] { "malware", "malicious", "1" }, threat => threat.Equals(result.Verdict, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// The button and the tray menu item both start the same normal scan.
        /// </summary>
        private async void BtnSnapshotScan_Click(object sender, EventArgs e) => await StartNormalScan();
        private async void ToolStrip_btnSnapshotScan_Click(object sender, EventArgs e) => await StartNormalScan();
        #endregion
    }
}

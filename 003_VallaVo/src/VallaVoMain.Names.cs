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
    /// same controls, fields and methods (obfuscated names such as alx, and variants such as Label_HeaderText).
    /// </summary>
    internal partial class VallaVoMain
    {
        #region Controls created by InitializeComponent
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

        #region Controls the parts use that no designer creates (made in InitializeFormState)
        private FlowLayoutPanel pnSettingsView;
        private RJComboBox ComboBox_Assistant, ComboBox_KernelLockdown, ComboBox_EmailClientLinks, ComboBox_SkillLevel, ComboBox_AnalysisType, ComboBox_PromptMode, ComboBox_Verdict, ComboBox_ScheduledScan;
        private Label Label_OnlineInfo, MachineIdText, Label_CreditInfo, Label_LastScan, Label_VersionNumber, Label_CopyRight, aly, aot;
        private RJToggleButton amd;
        private ContextMenuStrip ams, aoi;
        private ToolStripMenuItem aof;
        private System.Windows.Forms.Timer alw;
        #endregion

        #region Other names of the same controls
        private Label all => tbScanStatus;
        private Label Label_HeaderText => tbScanStatus;
        private Label alm => Label_CreditInfo;
        private Label accountTypeLabel => Label_CreditInfo;
        private Control Control_OnlineInfo => aot;
        private Control voodooABOUT_Button => aot;
        private Control Button_UpgradeNow => aot;
        private Label aos => Label_OnlineInfo;
        private Label expiryInformationLabel => Label_OnlineInfo;
        private Label anv => MachineIdText;
        private Label ano => Label_LastScan;
        private RJComboBox amg => ComboBox_Verdict;
        private RJComboBox amk => ComboBox_ScheduledScan;
        private RJComboBox ans => ComboBox_SkillLevel;
        private RJComboBox aod => ComboBox_KernelLockdown;
        private RJComboBox aoe => ComboBox_EmailClientLinks;
        private RJComboBox aoq => ComboBox_PromptMode;
        private RJToggleButton ame => tglStartWithWindows;
        private Button alo => btnMinimize;
        private Button alp => btnClose;
        private Button alr => btnMaximize;
        private Button ann => btnQurantine;
        private Button anx => btnScanWhitelist;
        private Button any => btnScanDateTime;
        private Button anz => btnScanCopyright;
        private Button aoa => btnApiRetry;
        private Button aoc => btnScanTags;
        private Button aoh => btnOpenQuarantine;
        private Control Button_History => btnScanTags;
        private Control Button_Reuse => btnScanWhitelist;
        private Control Button_Refresh => btnApiRetry;
        private Control Button_ReportIssue => btnScanDateTime;
        private Control Label_TrialInfo => tbBottomTitle;
        private Control Label_LinksViewResidual => lbpnLogsShowHide;
        private Label aob => lbpnLogsShowHide;
        private Control amc => lbUniversalPath;
        private TextBox ami => txtUniversalPath;
        private TextBox TextBox_Header => txtUniversalPath;
        private TextBox inputTextBox => txtUniversalPath;
        private TextBox txtProcessNameCommandLine => txtUniversalPath;
        private Control amj => pnControlPanel;
        private PictureBox aml => logoPanel;
        private Panel alu => pnLogs;
        private Panel panel1 => pnLogs;
        private Control outputPanel => rtbLogs;
        private Control ksysContainer1 => dataGridViewHistory;
        private DataGridView alx => dataGridViewHistory;
        private DataGridView aog => dataGridViewLog;
        private RichTextBox alz => rtbLogs;
        private RichTextBox A_ListBox1 => rtbLogs;
        private RichTextBox outputTextBox => rtbLogs;
        private RichTextBox amr => rtbHistory;
        private NotifyIcon amm => notifyIconHost;
        private ContextMenuStrip amn => contextMenuNotifyIconHost;
        private ContextMenuStrip contextMenuStripForSystemTray => contextMenuNotifyIconHost;
        private ContextMenuStrip ContextMenuStrip_WhitelistedList => ams;
        private ContextMenuStrip ContextMenuStrip_DetectionURLs => aoi;
        private ContextMenuStrip ContextMenuStrip_AI => contextMenuCorner;
        private ToolStripMenuItem amo => toolStrip_notifyMinimize;
        private System.ComponentModel.BackgroundWorker aor => bgWorkerHelper;
        private System.Windows.Forms.Timer als => timerAlphaIn;
        private System.Windows.Forms.Timer alt => timerAlphaOutSplash;
        private System.Windows.Forms.Timer alv => timerLogsShow;
        private System.ComponentModel.IContainer alk => components;
        private AIThinkingControl ald => aiThinkingControl;
        private AIThinkingControl waitBar => aiThinkingControl;
        // The corner menu's items in order; the item of the current assistant is highlighted.
        private ToolStripMenuItem ane => minimizeToolStripMenuItem;
        private ToolStripMenuItem amy => toolStrip_quickScan1;
        private ToolStripMenuItem amz => toolStrip_quickScan2;
        private ToolStripMenuItem ana => toolStrip_quickScan3;
        private ToolStripMenuItem anb => toolStrip_quickScan4;
        private ToolStripMenuItem anc => toolStrip_quickScan5;
        private ToolStripMenuItem anf => toolStrip_quickScan6;
        private ToolStripMenuItem ang => toolStrip_quickScan7;
        private ToolStripMenuItem anh => toolStrip_pnPathToCheck;
        private ToolStripMenuItem ani => toolStrip_cmbDefaultPrompts;
        private ToolStripMenuItem anj => toolStrip_tRJCmbHeuristicPrompts;
        private ToolStripMenuItem ank => toolStrip_btnRequestFlush;
        private ToolStripMenuItem anl => toolStrip_btnSequentialProcess;
        private ToolStripMenuItem anm => toolStrip_btnDualSelection;
        private ToolStripMenuItem anp => toolStrip_btnSnapshotScan;
        private ToolStripMenuItem anq => toolStrip_pnLogs;
        private ToolStripMenuItem anr => toolStrip_close;
        #endregion

        #region Other names of the same fields
        private ref double akj => ref scaleFactor;
        private ref bool akk => ref isDragging;
        private ref int akl => ref dragOffsetX;
        private ref int akm => ref dragOffsetY;
        private ref bool ako => ref isScanCancelled;
        private ref bool FormIsLoaded => ref isScanCancelled;
        private ref bool akq => ref isClosing;
        private ref bool akr => ref settingsLoaded;
        private ref bool aks => ref isAnalyzing;
        private ref bool isScanning => ref isScanRunning;
        private ref int akt => ref expandedHeight;
        private ref int aku => ref collapsedHeight;
        private ref int InitHeight => ref collapsedHeight;
        private ref ProgressCircle akz => ref progressCircle;
        private ref ProgressCircle _progressBar => ref progressCircle;
        private ref System.Timers.Timer alb => ref rateLimitTimer;
        private ref System.Timers.Timer automaticScanTimer => ref rateLimitTimer;
        private ref CancellationTokenSource alc => ref cancellationTokenSource;
        private ref CancellationTokenSource activeScanCancellationTokenSource => ref cancellationTokenSource;
        private ref string ale => ref currentFilePath;
        private ref string alf => ref currentFileHash;
        private ref int alg => ref scannedFilesCount;
        private ref int alh => ref threatsFoundCount;
        private ref int ali => ref cleanFilesCount;
        private ref int alj => ref suspiciousFilesCount;
        private ref DateTime NistTime => ref startTime;
        private string CommandLine_Parameter => initialFileToScan;
        private ConcurrentQueue<DateTime> recentScans => requestTimestamps;
        private DateTime Today => DateTime.Today;
        #endregion

        #region Other names of the same methods
        private void aou(string text, Color color) => UpdateStatusLabelText(text, color);
        private void SetHeaderText(string text, Color color) => UpdateStatusLabelText(text, color);
        private void DisplayOutput(string text, Color color) => UpdateStatusLabelText(text, color);
        private void aou(string text) => UpdateStatusLabelText(text);
        private void UpdateStatusLabelText(string text) => UpdateStatusLabelText(text, Colors.LabelColor);
        private void aou(bool visible, bool keepCurrentView) => SetResultActionsVisible(visible, keepCurrentView);
        private void DisplayOutput(bool visible, bool keepCurrentView) => SetResultActionsVisible(visible, keepCurrentView);
        private void aou(RichTextBox box, string text) => AppendBullet(box, text);
        private bool aou(Control parent, Control child) => IsTopmostChild(parent, child);
        private bool ContainsControl(Control parent, Control child) => IsTopmostChild(parent, child);
        private void aou(Form childForm, int newHeight) => CenterChildForm(childForm, newHeight);
        private Task aou(CancellationToken cancellationToken, bool isManualScan) => VerifyScan(cancellationToken, isManualScan);
        private Task AnalysisMainLoop(CancellationToken cancellationToken, bool isManualScan) => VerifyScan(cancellationToken, isManualScan);
        private void apn() => MaximizeForm();
        private void apo() => RestoreForm();
        private void apm() => HandleFormHeightDuringReposition();
        private void ape() => LoadQuarantineLog();
        private void apc() => BrowseForInputFile();
        private void apl() => CloseMyself();
        private void aov() => CancelAllOperations();
        private void Tray_MouseDown(object sender, MouseEventArgs e) => ShowThinkingMenu(sender, e);
        private void Main_ShutdownEvent(object sender, SessionEndingEventArgs e) => SystemEvents_SessionEnding(sender, e);
        private void Main_DisplaySettingsChanged(object sender, EventArgs e) => SystemEvents_DisplaySettingsChanged(sender, e);
        private void A_ListBox1_MouseClick(object sender, MouseEventArgs e) => ResultsBox_MouseClick(sender, e);
        private void LoadDataInAccount(ContextMenuStrip menu) => ResizeContextMenu(menu);
        private void CopyToClipboard_Click() => CopyButton_Click(this, EventArgs.Empty);
        private void DisplayOutput(string filePath, string sha256, string detections) => AppendVirusTotalLinks(filePath, sha256, detections);
        private void DisplayOutput(string filePath, string signatureInfo) => AppendSignatureInfo(filePath, signatureInfo);
        private void AppendText(string text, Color color) => alz.AppendTextWithHeader(text, color, alz.Font.Size);
        private void CreateNormalScanCancellationSource() => EnsureCancellationSource();
        private void StopScan() => ResetScanUi();
        private void UpdateMalwareScanningCompletedProperties() => ResetScanUi();
        private void CheckForNewUpdate() => CheckForUpdate();
        private Task ScheduledTask() => StartScanAsync();
        private Task<AnalysisService.AnalysisResult> AnalyzeFileWithLocalAndApi(string filePath, string fileHash, string filePublisher, long fileSize) => GetBestResultAsync(filePath, fileHash, fileSize, filePublisher);
        private void InitializeTimers() => InitializeScheduledScan();
        private void FormatForm() => FormRegionAndBorderStyle();
        private void StartMonitoring() => HasBeenInitiliazed();
        private VallaVoMain kmainListView => this;
        private Label LblAnalyzeDragDropText => tbScanStatus;
        private ref bool scanInProgress => ref isScanRunning;
        #endregion

        #region Members the parts use that no file holds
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
        private double oldTransparency = 1d;
        private readonly ConcurrentQueue<LogItem> CollectLogQueue = new ConcurrentQueue<LogItem>();
        private string currentUser => CurrentData.CurrentUser;
        private bool isAutoScanning => alb != null && alb.Enabled;
        private bool isAdministrator => new System.Security.Principal.WindowsPrincipal(System.Security.Principal.WindowsIdentity.GetCurrent()).IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);

        /// <summary>The window's setup after the designer's: the controls no designer creates, its saved position.</summary>
        private void InitializeFormState()
        {
            alw = new System.Windows.Forms.Timer(components) { Interval = 10 };
            alw.Tick += RestoreForm;

            pnSettingsView = new FlowLayoutPanel { Name = "pnSettings", Location = new Point(15, 10), Size = new Size(730, 420), BackColor = pnLogs.BackColor, FlowDirection = FlowDirection.TopDown, WrapContents = true };
            Label Caption(string text) { var label = new Label { Text = text, AutoSize = true, ForeColor = Colors.LabelColor, Margin = new Padding(3, 8, 3, 0) }; pnSettingsView.Controls.Add(label); return label; }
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
            ComboBox_ScheduledScan.Items.AddRange(new object[] { "Off", "Every Hour", "Every 4 Hours", "Every 12 Hours", "Every Day" });
            ComboBox_AnalysisType.Items.AddRange(new object[] { "Quick", "Standard", "Deep" });
            Label_OnlineInfo = Caption(string.Empty);
            aot = Caption("Upgrade");
            aot.Click += lblLogout_Click;
            MachineIdText = Caption(string.Empty);
            MachineIdText.Click += lblMachineId_Click;
            aly = Caption(CurrentData.MachineName);
            Label_CreditInfo = Caption(string.Empty);
            Label_LastScan = Caption(string.Empty);
            Label_VersionNumber = Caption(string.Empty);
            Label_CopyRight = Caption(string.Empty);
            amd = new RJToggleButton { Text = "Explorer menu" };
            amd.Click += togAddContextMenu_CheckContextMenu;
            pnSettingsView.Controls.Add(amd);
            tglStartWithWindows = new RJToggleButton { Text = "Start with Windows" };
            tglStartWithWindows.Click += togStartWithWindows_CheckBootManager;
            pnSettingsView.Controls.Add(tglStartWithWindows);
            pnLogs.Controls.Add(pnSettingsView);
            pnSettingsView.SendToBack();

            ams = new ContextMenuStrip(components);
            ams.Items.Add("File Insight", null, OpenFileInsightPanel);
            ams.Items.Add("Open File Location", null, btnFileInsightFilePath_Click);
            ams.Items.Add("Remove from Allow List", null, btnFileInsightButton_Click);
            aoi = new ContextMenuStrip(components);
            aoi.Items.Add("Restore", null, btnFileInsightRestore_Click);
            aoi.Items.Add("Delete", null, btnFileInsightDelete_Click);
            aoi.Items.Add("Purge Quarantine", null, btnPurgeQuarantine_Click);
            aof = new ToolStripMenuItem("Enable", null, KernelLockdown_Click);
            contextMenuNotifyIconHost.Items.Insert(0, aof);

            RestoreWindowPosition();
            // Mono raises Load inside the creation of a visible window, and Load's ShowWindow recreates the
            // handle there (ShowInTaskbar), which leaves the first X window on screen over the form: create
            // the window before it is shown.
            CreateHandle();
        }

        /// <summary>Shows the loaded settings that the startup does not put into their combos.</summary>
        private void PopulateForm()
        {
            ComboBox_AnalysisType.SelectedIndex = CurrentData.AnalysisType;
        }

        /// <summary>Adds the settings page to the corner menu.</summary>
        private void CreateSettingsMenu()
        {
            contextMenuCorner.Items.Add("Settings", null, (sender, e) => { pnSettingsView.BringToFront(); apn(); });
        }

        private void RefreshAutomaticScanTimer()
        {
            if (alb != null)
                ConfigureScheduledScanTimer();
        }

        private void StartAutomaticScan() => RefreshAutomaticScanTimer();
        private void ResetTimer() => RefreshAutomaticScanTimer();
        private void ScheduleAction() => RefreshAutomaticScanTimer();

        private void CancelAllOperations()
        {
            try
            {
                alc?.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>Closes the window for good (not just into the tray).</summary>
        private void CloseMyself()
        {
            aks = false;
            Close();
        }

        /// <summary>Activates the licence of the security handler; the periodic scan runs only while it is active.</summary>
        private void CheckLicenseActivation()
        {
            CurrentData.CBToggle = CyberLock.API.CyberLockHandler.ActivateAsync(CurrentData._securityHandler).GetAwaiter().GetResult();
        }

        /// <summary>Reads the account of the signed-in user.</summary>
        private void AuthenticateUser()
        {
            CurrentData.AccountInfo = VoodooAPI.GetAccountData(true) ?? CurrentData.AccountInfo;
        }

        private void UpdateTransparency(Form form, double opacity)
        {
            akj = opacity;
        }

        /// <summary>Reads the token balance the AI analysis draws on.</summary>
        private void DownloadLLMInfo()
        {
            if (SQL.GetCurrentTokens(CurrentData.MachineId, out int tokens, out _))
                CurrentData.CurrentTokens = tokens;
        }

        private void ShowInformationForm(string key, Color color) => UpdateStatusLabelText(CurrentData.RM.GetString(key) ?? key, color);

        private void UpdateScanResults(int threatsFound)
        {
            UpdateStatusLabelText(threatsFound + " " + CurrentData.RM.GetString("strThreat"), Colors.RedTextColor);
            alz.BringToFront();
            apn();
        }

        /// <summary>Shows one scanned file and its verdict as a row of the history grid; a file already listed takes the new verdict.</summary>
        private void PaintfileLineXtau3W(string filePath, AnalysisService.AnalysisResult result, bool unidentified = false)
        {
            DataGridViewRow row = null;
            foreach (DataGridViewRow listed in alx.Rows)
                if (string.Equals(listed.Cells[0].Value as string, filePath, StringComparison.OrdinalIgnoreCase))
                    row = listed;
            row = row ?? alx.Rows[alx.Rows.Add(filePath, null)];
            bool known = result != null && result.AnalysisSuccessful;
            row.Cells[1].Value = known ? result.Verdict : CurrentData.RM.GetString("strUnknown");
            row.DefaultCellStyle.ForeColor = !known ? Colors.GreyTextColor : IsThreat(result) ? Colors.RedTextColor : Colors.BlueTextColor;
        }

        /// <summary>Whether a successful result's verdict names a threat.</summary>
        private static bool IsThreat(AnalysisService.AnalysisResult result) => result != null && result.AnalysisSuccessful
            && Array.Exists(new[] { "malware", "malicious", "1" }, threat => threat.Equals(result.Verdict, StringComparison.OrdinalIgnoreCase));

        private async void BtnSnapshotScan_Click(object sender, EventArgs e) => await StartNormalScan();
        private async void ToolStrip_btnSnapshotScan_Click(object sender, EventArgs e) => await StartNormalScan();
        #endregion
    }
}

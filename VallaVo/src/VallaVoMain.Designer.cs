using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VallaVo
{
    partial class VallaVoMain
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VallaVoMain));
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnReanalyze = new System.Windows.Forms.Button();
            this.lbBrowsedFile = new System.Windows.Forms.Label();
            this.lbBrowsedFileOrProcessPath = new System.Windows.Forms.Label();
            this.pnControlPanel = new System.Windows.Forms.Panel();
            this.btnResetWhitelist = new System.Windows.Forms.Button();
            this.cmbOllamaApiKeys = new Features.Core.UI.Controls.RJComboBox();
            this.cmbOpenRouterApiKeys = new Features.Core.UI.Controls.RJComboBox();
            this.cmbScoring = new Features.Core.UI.Controls.RJComboBox();
            this.btnScanTags = new System.Windows.Forms.Button();
            this.lbScanningApiTags = new System.Windows.Forms.Label();
            this.btnScanDateTime = new System.Windows.Forms.Button();
            this.btnScanCopyright = new System.Windows.Forms.Button();
            this.btnScanWhitelist = new System.Windows.Forms.Button();
            this.lbScanningWhitelist = new System.Windows.Forms.Label();
            this.lbBrowsedFileSelectionType = new System.Windows.Forms.Label();
            this.tRJToggleBtnDualSelection = new Features.Core.UI.Controls.RJToggleButton();
            this.tRJCmbDDL = new Features.Core.UI.Controls.RJComboBox();
            this.cmbDefaultPrompts = new Features.Core.UI.Controls.RJComboBox();
            this.btnSnapshotScan = new System.Windows.Forms.Button();
            this.lbSequentialProcessingValue = new System.Windows.Forms.Label();
            this.lbDualRangeValue = new System.Windows.Forms.Label();
            this.btnDualRange = new Features.Core.UI.Controls.RJToggleButton();
            this.btnSequentialProcessing = new Features.Core.UI.Controls.RJToggleButton();
            this.cmbOpenRouterModels = new Features.Core.UI.Controls.RJComboBox();
            this.cmbOllamaModels = new Features.Core.UI.Controls.RJComboBox();
            this.pnPathToCheck = new System.Windows.Forms.Panel();
            this.txtUniversalPath = new System.Windows.Forms.TextBox();
            this.lbUniversalPath = new System.Windows.Forms.Label();
            this.timerAlphaInSplash = new System.Windows.Forms.Timer(this.components);
            this.timerAlphaOutSplash = new System.Windows.Forms.Timer(this.components);
            this.pnLogs = new System.Windows.Forms.Panel();
            this.dataGridViewHistory = new System.Windows.Forms.DataGridView();
            this.HistoryColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ReanalyzeFilePath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rtbLogs = new System.Windows.Forms.RichTextBox();
            this.rtbHistory = new System.Windows.Forms.RichTextBox();
            this.dataGridViewLog = new System.Windows.Forms.DataGridView();
            this.LogsColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.HResultColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.timerLogsShow = new System.Windows.Forms.Timer(this.components);
            this.timerAlphaIn = new System.Windows.Forms.Timer(this.components);
            this.lbpnLogsShowHide = new System.Windows.Forms.Label();
            this.btnMaximize = new System.Windows.Forms.Button();
            this.btnMinimize = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.lbMaximize = new System.Windows.Forms.Label();
            this.logoPanel = new System.Windows.Forms.PictureBox();
            this.contextMenuCorner = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.minimizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_quickScan1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_quickScan2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_quickScan3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_quickScan4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_quickScan5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_quickScan6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_quickScan7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_pnPathToCheck = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_cmbDefaultPrompts = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_tRJCmbHeuristicPrompts = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_btnRequestFlush = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_btnSequentialProcess = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_btnDualSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_btnSnapshotScan = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_pnLogs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_close = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIconHost = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuNotifyIconHost = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStrip_notifyResume = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_notifyMinimize = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_notifyLogs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_notifyExit = new System.Windows.Forms.ToolStripMenuItem();
            this.confirmExitMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStrip_confirmExit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_confirmCancel = new System.Windows.Forms.ToolStripMenuItem();
            this.tRJToggleBtnQuickScanAll = new System.Windows.Forms.ToolStripMenuItem();
            this.pnFileInsight = new System.Windows.Forms.Panel();
            this.pnLabelBackgroundColor = new System.Windows.Forms.Panel();
            this.pbAppIcon = new System.Windows.Forms.PictureBox();
            this.btnFileInsightClose = new System.Windows.Forms.Button();
            this.lbFileInsightScanResult = new System.Windows.Forms.Label();
            this.btnExcludeFile = new System.Windows.Forms.Button();
            this.lbFileInsightFileHashLink = new System.Windows.Forms.Label();
            this.lbFileInsightFilePathLink = new System.Windows.Forms.Label();
            this.lbFileInsightDigitalSignatureVerifiedResult = new System.Windows.Forms.Label();
            this.lbFileInsightFilePublisherResult = new System.Windows.Forms.Label();
            this.lbFileInsightFileHashCopiedToClipboard = new System.Windows.Forms.Label();
            this.lbFileInsightFileSize = new System.Windows.Forms.Label();
            this.lbFileInsightDigitalSignatureVerified = new System.Windows.Forms.Label();
            this.lbFileInsightFilePublisher = new System.Windows.Forms.Label();
            this.lbFileInsightFileHash = new System.Windows.Forms.Label();
            this.lbFileInsightFilePath = new System.Windows.Forms.Label();
            this.lbFileInsightFileName = new System.Windows.Forms.Label();
            this.btnQurantine = new System.Windows.Forms.Button();
            this.tbBottomTitle = new System.Windows.Forms.Label();
            this.tbTopTitle = new System.Windows.Forms.PictureBox();
            this.btnApiRetry = new System.Windows.Forms.Button();
            this.btnOpenQuarantine = new System.Windows.Forms.Button();
            this.cmOllama = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStrip_cmOllama_uscan = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_cmOllama_flushModels = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip_cmOllama_dalrilinDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.cmbQuarantineName = new Features.Core.UI.Controls.RJComboBox();
            this.bgWorkerHelper = new System.ComponentModel.BackgroundWorker();
            this.tbScanStatus = new System.Windows.Forms.Label();
            this.tbTopTitleSub = new System.Windows.Forms.Label();
            this.pnControlPanel.SuspendLayout();
            this.pnPathToCheck.SuspendLayout();
            this.pnLogs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.logoPanel)).BeginInit();
            this.contextMenuCorner.SuspendLayout();
            this.contextMenuNotifyIconHost.SuspendLayout();
            this.confirmExitMenu.SuspendLayout();
            this.pnFileInsight.SuspendLayout();
            this.pnLabelBackgroundColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbAppIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbTopTitle)).BeginInit();
            this.cmOllama.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBrowse
            // 
            this.btnBrowse.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.btnBrowse.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.btnBrowse.FlatAppearance.BorderSize = 0;
            this.btnBrowse.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowse.Font = new System.Drawing.Font("Consolas", 8.25F);
            this.btnBrowse.ForeColor = System.Drawing.Color.White;
            this.btnBrowse.Location = new System.Drawing.Point(645, 15);
            this.btnBrowse.Margin = new System.Windows.Forms.Padding(2);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(100, 22);
            this.btnBrowse.TabIndex = 8;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.UseVisualStyleBackColor = false;
            this.btnBrowse.Click += new System.EventHandler(this.PrimaryAction_Click);
            // 
            // btnReanalyze
            // 
            this.btnReanalyze.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.btnReanalyze.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.btnReanalyze.FlatAppearance.BorderSize = 0;
            this.btnReanalyze.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnReanalyze.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnReanalyze.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnReanalyze.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReanalyze.Font = new System.Drawing.Font("Microsoft Tai Le", 8.25F);
            this.btnReanalyze.ForeColor = System.Drawing.Color.White;
            this.btnReanalyze.Location = new System.Drawing.Point(645, 45);
            this.btnReanalyze.Margin = new System.Windows.Forms.Padding(2);
            this.btnReanalyze.Name = "btnReanalyze";
            this.btnReanalyze.Size = new System.Drawing.Size(100, 22);
            this.btnReanalyze.TabIndex = 109;
            this.btnReanalyze.TabStop = false;
            this.btnReanalyze.Text = "Reanalyze";
            this.btnReanalyze.UseVisualStyleBackColor = false;
            this.btnReanalyze.Visible = false;
            this.btnReanalyze.Click += new System.EventHandler(this.SecondaryAction_Click);
            // 
            // lbBrowsedFile
            // 
            this.lbBrowsedFile.AutoEllipsis = true;
            this.lbBrowsedFile.BackColor = System.Drawing.Color.Transparent;
            this.lbBrowsedFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbBrowsedFile.ForeColor = System.Drawing.Color.White;
            this.lbBrowsedFile.Location = new System.Drawing.Point(125, 175);
            this.lbBrowsedFile.Name = "lbBrowsedFile";
            this.lbBrowsedFile.Size = new System.Drawing.Size(620, 40);
            this.lbBrowsedFile.TabIndex = 111;
            this.lbBrowsedFile.Text = "ⓘ";
            this.lbBrowsedFile.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.lbBrowsedFile.Click += new System.EventHandler(this.ShowInfoPage);
            // 
            // lbBrowsedFileOrProcessPath
            // 
            this.lbBrowsedFileOrProcessPath.AutoSize = true;
            this.lbBrowsedFileOrProcessPath.BackColor = System.Drawing.Color.Transparent;
            this.lbBrowsedFileOrProcessPath.Font = new System.Drawing.Font("Georgia", 9.75F);
            this.lbBrowsedFileOrProcessPath.ForeColor = System.Drawing.Color.White;
            this.lbBrowsedFileOrProcessPath.Location = new System.Drawing.Point(18, 107);
            this.lbBrowsedFileOrProcessPath.Name = "lbBrowsedFileOrProcessPath";
            this.lbBrowsedFileOrProcessPath.Size = new System.Drawing.Size(62, 17);
            this.lbBrowsedFileOrProcessPath.TabIndex = 108;
            this.lbBrowsedFileOrProcessPath.Text = "File Path:";
            // 
            // pnControlPanel
            // 
            this.pnControlPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.pnControlPanel.Controls.Add(this.btnResetWhitelist);
            this.pnControlPanel.Controls.Add(this.cmbOllamaApiKeys);
            this.pnControlPanel.Controls.Add(this.cmbOpenRouterApiKeys);
            this.pnControlPanel.Controls.Add(this.cmbScoring);
            this.pnControlPanel.Controls.Add(this.btnScanTags);
            this.pnControlPanel.Controls.Add(this.lbScanningApiTags);
            this.pnControlPanel.Controls.Add(this.btnScanDateTime);
            this.pnControlPanel.Controls.Add(this.btnScanCopyright);
            this.pnControlPanel.Controls.Add(this.btnScanWhitelist);
            this.pnControlPanel.Controls.Add(this.lbScanningWhitelist);
            this.pnControlPanel.Controls.Add(this.tRJToggleBtnDualSelection);
            this.pnControlPanel.Controls.Add(this.tRJCmbDDL);
            this.pnControlPanel.Controls.Add(this.lbBrowsedFileSelectionType);
            this.pnControlPanel.Controls.Add(this.lbBrowsedFile);
            this.pnControlPanel.Controls.Add(this.btnSnapshotScan);
            this.pnControlPanel.Controls.Add(this.btnReanalyze);
            this.pnControlPanel.Controls.Add(this.btnBrowse);
            this.pnControlPanel.Controls.Add(this.lbDualRangeValue);
            this.pnControlPanel.Controls.Add(this.lbSequentialProcessingValue);
            this.pnControlPanel.Controls.Add(this.btnDualRange);
            this.pnControlPanel.Controls.Add(this.btnSequentialProcessing);
            this.pnControlPanel.Controls.Add(this.cmbDefaultPrompts);
            this.pnControlPanel.Controls.Add(this.lbBrowsedFileOrProcessPath);
            this.pnControlPanel.Controls.Add(this.cmbOpenRouterModels);
            this.pnControlPanel.Controls.Add(this.cmbOllamaModels);
            this.pnControlPanel.Controls.Add(this.pnPathToCheck);
            this.pnControlPanel.Location = new System.Drawing.Point(20, 60);
            this.pnControlPanel.Name = "pnControlPanel";
            this.pnControlPanel.Size = new System.Drawing.Size(760, 230);
            this.pnControlPanel.TabIndex = 138;
            // 
            // btnResetWhitelist
            // 
            this.btnResetWhitelist.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.btnResetWhitelist.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.btnResetWhitelist.FlatAppearance.BorderSize = 0;
            this.btnResetWhitelist.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnResetWhitelist.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnResetWhitelist.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnResetWhitelist.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnResetWhitelist.Font = new System.Drawing.Font("Microsoft Tai Le", 8.25F);
            this.btnResetWhitelist.ForeColor = System.Drawing.Color.White;
            this.btnResetWhitelist.Location = new System.Drawing.Point(645, 75);
            this.btnResetWhitelist.Margin = new System.Windows.Forms.Padding(2);
            this.btnResetWhitelist.Name = "btnResetWhitelist";
            this.btnResetWhitelist.Size = new System.Drawing.Size(100, 22);
            this.btnResetWhitelist.TabIndex = 159;
            this.btnResetWhitelist.Text = "Reset Whitelist";
            this.btnResetWhitelist.UseVisualStyleBackColor = false;
            this.btnResetWhitelist.Click += new System.EventHandler(this.ClearWhitelist_Click);
            // 
            // cmbOllamaApiKeys
            // 
            this.cmbOllamaApiKeys.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOllamaApiKeys.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOllamaApiKeys.BorderSize = 0;
            this.cmbOllamaApiKeys.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cmbOllamaApiKeys.Font = new System.Drawing.Font("Noto Serif Kannada", 9.75F);
            this.cmbOllamaApiKeys.ForeColor = System.Drawing.Color.White;
            this.cmbOllamaApiKeys.IconColor = System.Drawing.Color.White;
            this.cmbOllamaApiKeys.Items.AddRange(new object[] {
            "op:::akey0",
            "op:::akey2",
            "op:::akey1"});
            this.cmbOllamaApiKeys.ListBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOllamaApiKeys.ListTextColor = System.Drawing.Color.White;
            this.cmbOllamaApiKeys.Location = new System.Drawing.Point(340, 75);
            this.cmbOllamaApiKeys.MinimumSize = new System.Drawing.Size(100, 23);
            this.cmbOllamaApiKeys.Name = "cmbOllamaApiKeys";
            this.cmbOllamaApiKeys.Size = new System.Drawing.Size(260, 23);
            this.cmbOllamaApiKeys.TabIndex = 5;
            this.cmbOllamaApiKeys.Texts = "op:::akey2";
            // 
            // cmbOpenRouterApiKeys
            // 
            this.cmbOpenRouterApiKeys.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOpenRouterApiKeys.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOpenRouterApiKeys.BorderSize = 0;
            this.cmbOpenRouterApiKeys.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cmbOpenRouterApiKeys.Font = new System.Drawing.Font("Noto Serif Kannada", 9.75F);
            this.cmbOpenRouterApiKeys.ForeColor = System.Drawing.Color.White;
            this.cmbOpenRouterApiKeys.IconColor = System.Drawing.Color.White;
            this.cmbOpenRouterApiKeys.Items.AddRange(new object[] {
            "op:::akey1",
            "op:::akey2",
            "op:::akey3"});
            this.cmbOpenRouterApiKeys.ListBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOpenRouterApiKeys.ListTextColor = System.Drawing.Color.White;
            this.cmbOpenRouterApiKeys.Location = new System.Drawing.Point(14, 75);
            this.cmbOpenRouterApiKeys.MinimumSize = new System.Drawing.Size(100, 23);
            this.cmbOpenRouterApiKeys.Name = "cmbOpenRouterApiKeys";
            this.cmbOpenRouterApiKeys.Size = new System.Drawing.Size(260, 23);
            this.cmbOpenRouterApiKeys.TabIndex = 3;
            this.cmbOpenRouterApiKeys.Texts = "op:::akey1";
            // 
            // cmbScoring
            // 
            this.cmbScoring.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbScoring.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbScoring.BorderSize = 0;
            this.cmbScoring.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cmbScoring.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.cmbScoring.ForeColor = System.Drawing.Color.White;
            this.cmbScoring.IconColor = System.Drawing.Color.White;
            this.cmbScoring.Items.AddRange(new object[] {
            "scr:::low",
            "scr:::low_med",
            "scr:::med_high",
            "scr:::high"});
            this.cmbScoring.ListBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbScoring.ListTextColor = System.Drawing.Color.White;
            this.cmbScoring.Location = new System.Drawing.Point(14, 45);
            this.cmbScoring.MinimumSize = new System.Drawing.Size(100, 23);
            this.cmbScoring.Name = "cmbScoring";
            this.cmbScoring.Size = new System.Drawing.Size(260, 23);
            this.cmbScoring.TabIndex = 2;
            this.cmbScoring.Texts = "scr:::high";
            // 
            // btnScanTags
            // 
            this.btnScanTags.AutoSize = true;
            this.btnScanTags.BackColor = System.Drawing.Color.Transparent;
            this.btnScanTags.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnScanTags.FlatAppearance.BorderSize = 0;
            this.btnScanTags.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnScanTags.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnScanTags.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScanTags.Image = global::VallaVo.Properties.Resources.scanlight;
            this.btnScanTags.Location = new System.Drawing.Point(95, 194);
            this.btnScanTags.Name = "btnScanTags";
            this.btnScanTags.Size = new System.Drawing.Size(22, 22);
            this.btnScanTags.TabIndex = 158;
            this.btnScanTags.TabStop = false;
            this.btnScanTags.UseVisualStyleBackColor = false;
            this.btnScanTags.Visible = false;
            this.btnScanTags.Click += new System.EventHandler(this.ScanButton_Click);
            this.btnScanTags.MouseEnter += new System.EventHandler(this.SetScanIconGrey);
            this.btnScanTags.MouseLeave += new System.EventHandler(this.SetScanIconLight);
            // 
            // lbScanningApiTags
            // 
            this.lbScanningApiTags.AutoSize = true;
            this.lbScanningApiTags.BackColor = System.Drawing.Color.Transparent;
            this.lbScanningApiTags.Font = new System.Drawing.Font("Palatino Linotype", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbScanningApiTags.ForeColor = System.Drawing.Color.White;
            this.lbScanningApiTags.Location = new System.Drawing.Point(88, 105);
            this.lbScanningApiTags.Name = "lbScanningApiTags";
            this.lbScanningApiTags.Size = new System.Drawing.Size(15, 21);
            this.lbScanningApiTags.TabIndex = 109;
            this.lbScanningApiTags.Text = "ⓘ";
            this.lbScanningApiTags.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lbScanningApiTags.Click += new System.EventHandler(this.ShowGuidePage);
            this.lbScanningApiTags.MouseEnter += new System.EventHandler(this.DimLabel);
            this.lbScanningApiTags.MouseLeave += new System.EventHandler(this.BrightenLabel);
            // 
            // btnScanDateTime
            // 
            this.btnScanDateTime.AutoSize = true;
            this.btnScanDateTime.BackColor = System.Drawing.Color.Transparent;
            this.btnScanDateTime.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnScanDateTime.FlatAppearance.BorderSize = 0;
            this.btnScanDateTime.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnScanDateTime.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnScanDateTime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScanDateTime.Image = global::VallaVo.Properties.Resources.thumbsdownlight;
            this.btnScanDateTime.Location = new System.Drawing.Point(67, 194);
            this.btnScanDateTime.Name = "btnScanDateTime";
            this.btnScanDateTime.Size = new System.Drawing.Size(22, 22);
            this.btnScanDateTime.TabIndex = 156;
            this.btnScanDateTime.TabStop = false;
            this.btnScanDateTime.UseVisualStyleBackColor = false;
            this.btnScanDateTime.Visible = false;
            this.btnScanDateTime.Click += new System.EventHandler(this.ThumbsDownButton_Click);
            this.btnScanDateTime.MouseEnter += new System.EventHandler(this.SetThumbsDownIconGrey);
            this.btnScanDateTime.MouseLeave += new System.EventHandler(this.SetThumbsDownIconLight);
            // 
            // btnScanCopyright
            // 
            this.btnScanCopyright.AutoSize = true;
            this.btnScanCopyright.BackColor = System.Drawing.Color.Transparent;
            this.btnScanCopyright.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnScanCopyright.FlatAppearance.BorderSize = 0;
            this.btnScanCopyright.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnScanCopyright.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnScanCopyright.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScanCopyright.Image = global::VallaVo.Properties.Resources.thumbsuplight;
            this.btnScanCopyright.Location = new System.Drawing.Point(39, 194);
            this.btnScanCopyright.Name = "btnScanCopyright";
            this.btnScanCopyright.Size = new System.Drawing.Size(22, 22);
            this.btnScanCopyright.TabIndex = 155;
            this.btnScanCopyright.TabStop = false;
            this.btnScanCopyright.UseVisualStyleBackColor = false;
            this.btnScanCopyright.Visible = false;
            this.btnScanCopyright.Click += new System.EventHandler(this.ThumbsUpButton_Click);
            this.btnScanCopyright.MouseEnter += new System.EventHandler(this.SetThumbsUpIconGrey);
            this.btnScanCopyright.MouseLeave += new System.EventHandler(this.SetThumbsUpIconLight);
            // 
            // btnScanWhitelist
            // 
            this.btnScanWhitelist.AutoSize = true;
            this.btnScanWhitelist.BackColor = System.Drawing.Color.Transparent;
            this.btnScanWhitelist.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnScanWhitelist.FlatAppearance.BorderSize = 0;
            this.btnScanWhitelist.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnScanWhitelist.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnScanWhitelist.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScanWhitelist.Image = global::VallaVo.Properties.Resources.copylight;
            this.btnScanWhitelist.Location = new System.Drawing.Point(11, 194);
            this.btnScanWhitelist.Name = "btnScanWhitelist";
            this.btnScanWhitelist.Size = new System.Drawing.Size(22, 22);
            this.btnScanWhitelist.TabIndex = 154;
            this.btnScanWhitelist.TabStop = false;
            this.btnScanWhitelist.UseVisualStyleBackColor = false;
            this.btnScanWhitelist.Visible = false;
            this.btnScanWhitelist.Click += new System.EventHandler(this.CopyButton_Click);
            this.btnScanWhitelist.MouseEnter += new System.EventHandler(this.SetCopyIconGrey);
            this.btnScanWhitelist.MouseLeave += new System.EventHandler(this.SetCopyIconLight);
            // 
            // lbScanningWhitelist
            // 
            this.lbScanningWhitelist.AutoSize = true;
            this.lbScanningWhitelist.BackColor = System.Drawing.Color.Transparent;
            this.lbScanningWhitelist.Font = new System.Drawing.Font("Book Antiqua", 12F);
            this.lbScanningWhitelist.ForeColor = System.Drawing.Color.White;
            this.lbScanningWhitelist.Location = new System.Drawing.Point(695, 163);
            this.lbScanningWhitelist.Name = "lbScanningWhitelist";
            this.lbScanningWhitelist.Size = new System.Drawing.Size(152, 21);
            this.lbScanningWhitelist.TabIndex = 153;
            this.lbScanningWhitelist.Text = "WHITELIST CHECK";
            this.lbScanningWhitelist.Visible = false;
            // 
            // lbBrowsedFileSelectionType
            // 
            this.lbBrowsedFileSelectionType.AutoSize = true;
            this.lbBrowsedFileSelectionType.BackColor = System.Drawing.Color.Transparent;
            this.lbBrowsedFileSelectionType.Font = new System.Drawing.Font("Noto Serif Kannada", 9.75F);
            this.lbBrowsedFileSelectionType.ForeColor = System.Drawing.Color.White;
            this.lbBrowsedFileSelectionType.Location = new System.Drawing.Point(18, 137);
            this.lbBrowsedFileSelectionType.Name = "lbBrowsedFileSelectionType";
            this.lbBrowsedFileSelectionType.Size = new System.Drawing.Size(64, 17);
            this.lbBrowsedFileSelectionType.TabIndex = 110;
            this.lbBrowsedFileSelectionType.Text = "Selection";
            // 
            // tRJToggleBtnDualSelection
            // 
            this.tRJToggleBtnDualSelection.AccessibleName = "DualSelection";
            this.tRJToggleBtnDualSelection.Location = new System.Drawing.Point(645, 165);
            this.tRJToggleBtnDualSelection.MinimumSize = new System.Drawing.Size(44, 20);
            this.tRJToggleBtnDualSelection.Name = "tRJToggleBtnDualSelection";
            this.tRJToggleBtnDualSelection.OffBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.tRJToggleBtnDualSelection.OffToggleColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.tRJToggleBtnDualSelection.OnBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(145)))), ((int)(((byte)(255)))));
            this.tRJToggleBtnDualSelection.OnToggleColor = System.Drawing.Color.White;
            this.tRJToggleBtnDualSelection.Size = new System.Drawing.Size(44, 20);
            this.tRJToggleBtnDualSelection.TabIndex = 8;
            this.tRJToggleBtnDualSelection.UseVisualStyleBackColor = true;
            this.tRJToggleBtnDualSelection.Visible = false;
            // 
            // tRJCmbDDL
            // 
            this.tRJCmbDDL.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.tRJCmbDDL.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.tRJCmbDDL.BorderSize = 0;
            this.tRJCmbDDL.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.tRJCmbDDL.Font = new System.Drawing.Font("Palatino Linotype", 9.75F);
            this.tRJCmbDDL.ForeColor = System.Drawing.Color.White;
            this.tRJCmbDDL.IconColor = System.Drawing.Color.White;
            this.tRJCmbDDL.Items.AddRange(new object[] {
            "mdl:::default",
            "mdl:::premium",
            "mdl:::cpu"});
            this.tRJCmbDDL.ListBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.tRJCmbDDL.ListTextColor = System.Drawing.Color.White;
            this.tRJCmbDDL.Location = new System.Drawing.Point(340, 45);
            this.tRJCmbDDL.MinimumSize = new System.Drawing.Size(100, 23);
            this.tRJCmbDDL.Name = "tRJCmbDDL";
            this.tRJCmbDDL.Size = new System.Drawing.Size(260, 23);
            this.tRJCmbDDL.TabIndex = 4;
            this.tRJCmbDDL.Texts = "mdl:::default";
            // 
            // cmbDefaultPrompts
            // 
            this.cmbDefaultPrompts.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbDefaultPrompts.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbDefaultPrompts.BorderSize = 0;
            this.cmbDefaultPrompts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cmbDefaultPrompts.Font = new System.Drawing.Font("Noto Serif Kannada", 9.75F);
            this.cmbDefaultPrompts.ForeColor = System.Drawing.Color.White;
            this.cmbDefaultPrompts.IconColor = System.Drawing.Color.White;
            this.cmbDefaultPrompts.Items.AddRange(new object[] {
            "pr:::dsk",
            "pr:::adw",
            "pr:::tui",
            "pr:::std",
            "pr:::sec_prmpt"});
            this.cmbDefaultPrompts.ListBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbDefaultPrompts.ListTextColor = System.Drawing.Color.White;
            this.cmbDefaultPrompts.Location = new System.Drawing.Point(340, 135);
            this.cmbDefaultPrompts.MinimumSize = new System.Drawing.Size(100, 23);
            this.cmbDefaultPrompts.Name = "cmbDefaultPrompts";
            this.cmbDefaultPrompts.Size = new System.Drawing.Size(260, 23);
            this.cmbDefaultPrompts.TabIndex = 7;
            this.cmbDefaultPrompts.Texts = "pr:::dsk";
            // 
            // btnSnapshotScan
            // 
            this.btnSnapshotScan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.btnSnapshotScan.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.btnSnapshotScan.FlatAppearance.BorderSize = 0;
            this.btnSnapshotScan.FlatAppearance.CheckedBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnSnapshotScan.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnSnapshotScan.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnSnapshotScan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSnapshotScan.Font = new System.Drawing.Font("Microsoft Tai Le", 8.25F);
            this.btnSnapshotScan.ForeColor = System.Drawing.Color.White;
            this.btnSnapshotScan.Location = new System.Drawing.Point(645, 45);
            this.btnSnapshotScan.Margin = new System.Windows.Forms.Padding(2);
            this.btnSnapshotScan.Name = "btnSnapshotScan";
            this.btnSnapshotScan.Size = new System.Drawing.Size(100, 22);
            this.btnSnapshotScan.TabIndex = 9;
            this.btnSnapshotScan.Text = "Scan Snapshot";
            this.btnSnapshotScan.UseVisualStyleBackColor = false;
            this.btnSnapshotScan.Click += new System.EventHandler(this.BtnSnapshotScan_Click);
            // 
            // lbSequentialProcessingValue
            // 
            this.lbSequentialProcessingValue.AutoSize = true;
            this.lbSequentialProcessingValue.BackColor = System.Drawing.Color.Transparent;
            this.lbSequentialProcessingValue.Font = new System.Drawing.Font("Palatino Linotype", 12F);
            this.lbSequentialProcessingValue.ForeColor = System.Drawing.Color.White;
            this.lbSequentialProcessingValue.Location = new System.Drawing.Point(695, 103);
            this.lbSequentialProcessingValue.Name = "lbSequentialProcessingValue";
            this.lbSequentialProcessingValue.Size = new System.Drawing.Size(145, 21);
            this.lbSequentialProcessingValue.TabIndex = 106;
            this.lbSequentialProcessingValue.Text = "SEQUENTIALITY";
            this.lbSequentialProcessingValue.Visible = false;
            // 
            // lbDualRangeValue
            // 
            this.lbDualRangeValue.AutoSize = true;
            this.lbDualRangeValue.BackColor = System.Drawing.Color.Transparent;
            this.lbDualRangeValue.Font = new System.Drawing.Font("Palatino Linotype", 12F);
            this.lbDualRangeValue.ForeColor = System.Drawing.Color.White;
            this.lbDualRangeValue.Location = new System.Drawing.Point(695, 133);
            this.lbDualRangeValue.Name = "lbDualRangeValue";
            this.lbDualRangeValue.Size = new System.Drawing.Size(176, 21);
            this.lbDualRangeValue.TabIndex = 107;
            this.lbDualRangeValue.Text = "[count]";
            this.lbDualRangeValue.Visible = false;
            // 
            // btnDualRange
            // 
            this.btnDualRange.AccessibleName = "DualRange";
            this.btnDualRange.Location = new System.Drawing.Point(645, 135);
            this.btnDualRange.MinimumSize = new System.Drawing.Size(44, 20);
            this.btnDualRange.Name = "btnDualRange";
            this.btnDualRange.OffBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.btnDualRange.OffToggleColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.btnDualRange.OnBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(145)))), ((int)(((byte)(255)))));
            this.btnDualRange.OnToggleColor = System.Drawing.Color.White;
            this.btnDualRange.Size = new System.Drawing.Size(44, 20);
            this.btnDualRange.TabIndex = 7;
            this.btnDualRange.UseVisualStyleBackColor = true;
            this.btnDualRange.Visible = false;
            // 
            // btnSequentialProcessing
            // 
            this.btnSequentialProcessing.AccessibleName = "OneAtATime";
            this.btnSequentialProcessing.Location = new System.Drawing.Point(645, 105);
            this.btnSequentialProcessing.MinimumSize = new System.Drawing.Size(44, 20);
            this.btnSequentialProcessing.Name = "btnSequentialProcessing";
            this.btnSequentialProcessing.OffBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.btnSequentialProcessing.OffToggleColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.btnSequentialProcessing.OnBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(145)))), ((int)(((byte)(255)))));
            this.btnSequentialProcessing.OnToggleColor = System.Drawing.Color.White;
            this.btnSequentialProcessing.Size = new System.Drawing.Size(44, 20);
            this.btnSequentialProcessing.TabIndex = 6;
            this.btnSequentialProcessing.UseVisualStyleBackColor = true;
            this.btnSequentialProcessing.Visible = false;
            // 
            // cmbOpenRouterModels
            // 
            this.cmbOpenRouterModels.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOpenRouterModels.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOpenRouterModels.BorderSize = 0;
            this.cmbOpenRouterModels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cmbOpenRouterModels.Font = new System.Drawing.Font("Noto Serif Kannada", 9.75F);
            this.cmbOpenRouterModels.ForeColor = System.Drawing.Color.White;
            this.cmbOpenRouterModels.IconColor = System.Drawing.Color.White;
            this.cmbOpenRouterModels.Items.AddRange(new object[] {
            "op:::opensource-keyone",
            "op:::opensource-keytwo",
            "op:::opensource-keythree"});
            this.cmbOpenRouterModels.ListBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOpenRouterModels.ListTextColor = System.Drawing.Color.White;
            this.cmbOpenRouterModels.Location = new System.Drawing.Point(340, 105);
            this.cmbOpenRouterModels.MinimumSize = new System.Drawing.Size(100, 23);
            this.cmbOpenRouterModels.Name = "cmbOpenRouterModels";
            this.cmbOpenRouterModels.Size = new System.Drawing.Size(260, 23);
            this.cmbOpenRouterModels.TabIndex = 6;
            this.cmbOpenRouterModels.Texts = "op:::opensource-keyone";
            // 
            // cmbOllamaModels
            // 
            this.cmbOllamaModels.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOllamaModels.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOllamaModels.BorderSize = 0;
            this.cmbOllamaModels.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cmbOllamaModels.Font = new System.Drawing.Font("Noto Serif Kannada", 9.75F);
            this.cmbOllamaModels.ForeColor = System.Drawing.Color.White;
            this.cmbOllamaModels.IconColor = System.Drawing.Color.White;
            this.cmbOllamaModels.Items.AddRange(new object[] {
            "up:::syntus00:latest",
            "up:::syntus00-40-instruct:latest"});
            this.cmbOllamaModels.ListBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbOllamaModels.ListTextColor = System.Drawing.Color.White;
            this.cmbOllamaModels.Location = new System.Drawing.Point(340, 75);
            this.cmbOllamaModels.MinimumSize = new System.Drawing.Size(100, 23);
            this.cmbOllamaModels.Name = "cmbOllamaModels";
            this.cmbOllamaModels.Size = new System.Drawing.Size(260, 23);
            this.cmbOllamaModels.TabIndex = 5;
            this.cmbOllamaModels.Texts = "up:::syntus00:latest";
            this.cmbOllamaModels.Visible = false;
            // 
            // pnPathToCheck
            // 
            this.pnPathToCheck.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.pnPathToCheck.Controls.Add(this.txtUniversalPath);
            this.pnPathToCheck.Location = new System.Drawing.Point(15, 15);
            this.pnPathToCheck.Name = "pnPathToCheck";
            this.pnPathToCheck.Size = new System.Drawing.Size(615, 18);
            this.pnPathToCheck.TabIndex = 0;
            this.pnPathToCheck.TabStop = true;
            // 
            // txtUniversalPath
            // 
            this.txtUniversalPath.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.txtUniversalPath.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUniversalPath.Font = new System.Drawing.Font("Noto Serif Kannada", 9.75F);
            this.txtUniversalPath.ForeColor = System.Drawing.Color.White;
            this.txtUniversalPath.Location = new System.Drawing.Point(6, 0);
            this.txtUniversalPath.Name = "txtUniversalPath";
            this.txtUniversalPath.Size = new System.Drawing.Size(615, 18);
            this.txtUniversalPath.TabIndex = 1;
            this.txtUniversalPath.Text = "please select a drive or a file for analysis...";
            this.txtUniversalPath.DoubleClick += new System.EventHandler(this.HandleFilePathClick);
            this.txtUniversalPath.Enter += new System.EventHandler(this.HandleInputEnter);
            this.txtUniversalPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleFilePathKeyDown);
            // 
            // lbUniversalPath
            // 
            this.lbUniversalPath.AutoSize = true;
            this.lbUniversalPath.BackColor = System.Drawing.Color.Transparent;
            this.lbUniversalPath.Font = new System.Drawing.Font("Palatino Linotype", 9.75F, System.Drawing.FontStyle.Bold);
            this.lbUniversalPath.ForeColor = System.Drawing.Color.White;
            this.lbUniversalPath.Location = new System.Drawing.Point(12, 30);
            this.lbUniversalPath.Name = "lbUniversalPath";
            this.lbUniversalPath.Size = new System.Drawing.Size(55, 17);
            this.lbUniversalPath.TabIndex = 101;
            this.lbUniversalPath.Text = "S-Root:";
            this.lbUniversalPath.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DragHandle2_MouseDoubleClick);
            this.lbUniversalPath.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DragHandle2_MouseDown);
            this.lbUniversalPath.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DragHandle2_MouseMove);
            this.lbUniversalPath.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DragHandle2_MouseUp);
            // 
            // timerAlphaInSplash
            // 
            this.timerAlphaInSplash.Interval = 10;
            this.timerAlphaInSplash.Tick += new System.EventHandler(this.FadeIn);
            // 
            // timerAlphaOutSplash
            // 
            this.timerAlphaOutSplash.Interval = 10;
            this.timerAlphaOutSplash.Tick += new System.EventHandler(this.FadeOut);
            // 
            // pnLogs
            // 
            this.pnLogs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.pnLogs.Controls.Add(this.dataGridViewHistory);
            this.pnLogs.Controls.Add(this.rtbLogs);
            this.pnLogs.Controls.Add(this.rtbHistory);
            this.pnLogs.Controls.Add(this.dataGridViewLog);
            this.pnLogs.Location = new System.Drawing.Point(20, 300);
            this.pnLogs.Name = "pnLogs";
            this.pnLogs.Size = new System.Drawing.Size(760, 445);
            this.pnLogs.TabIndex = 144;
            // 
            // dataGridViewHistory
            // 
            this.dataGridViewHistory.AllowUserToAddRows = false;
            this.dataGridViewHistory.AllowUserToResizeColumns = false;
            this.dataGridViewHistory.AllowUserToResizeRows = false;
            this.dataGridViewHistory.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.dataGridViewHistory.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewHistory.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Tai Le", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewHistory.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridViewHistory.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewHistory.ColumnHeadersVisible = false;
            this.dataGridViewHistory.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.HistoryColumn,
            this.ReanalyzeFilePath});
            this.dataGridViewHistory.EnableHeadersVisualStyles = false;
            this.dataGridViewHistory.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.dataGridViewHistory.Location = new System.Drawing.Point(15, 12);
            this.dataGridViewHistory.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.dataGridViewHistory.MultiSelect = false;
            this.dataGridViewHistory.Name = "dataGridViewHistory";
            this.dataGridViewHistory.ReadOnly = true;
            this.dataGridViewHistory.RowHeadersVisible = false;
            this.dataGridViewHistory.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewHistory.Size = new System.Drawing.Size(730, 420);
            this.dataGridViewHistory.TabIndex = 28;
            this.dataGridViewHistory.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvHistory_CellMouseClick);
            // 
            // HistoryColumn
            // 
            this.HistoryColumn.DataPropertyName = "LogMessage";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Noto Serif Kannada", 9.75F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.White;
            this.HistoryColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.HistoryColumn.FillWeight = 132.4873F;
            this.HistoryColumn.HeaderText = "LogMessage";
            this.HistoryColumn.Name = "HistoryColumn";
            this.HistoryColumn.ReadOnly = true;
            this.HistoryColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.HistoryColumn.Width = 640;
            // 
            // ReanalyzeFilePath
            // 
            this.ReanalyzeFilePath.DataPropertyName = "ReanalyzeFilePath";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopRight;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Palatino Linotype", 9.75F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.White;
            this.ReanalyzeFilePath.DefaultCellStyle = dataGridViewCellStyle3;
            this.ReanalyzeFilePath.FillWeight = 132.4873F;
            this.ReanalyzeFilePath.HeaderText = "ReanalyzeFilePath";
            this.ReanalyzeFilePath.Name = "ReanalyzeFilePath";
            this.ReanalyzeFilePath.ReadOnly = true;
            this.ReanalyzeFilePath.Width = 60;
            // 
            // rtbLogs
            // 
            this.rtbLogs.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.rtbLogs.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbLogs.DetectUrls = false;
            this.rtbLogs.Font = new System.Drawing.Font("Noto Serif Kannada", 9.75F);
            this.rtbLogs.ForeColor = System.Drawing.Color.White;
            this.rtbLogs.Location = new System.Drawing.Point(15, 12);
            this.rtbLogs.Name = "rtbLogs";
            this.rtbLogs.ReadOnly = true;
            this.rtbLogs.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.rtbLogs.Size = new System.Drawing.Size(730, 420);
            this.rtbLogs.TabIndex = 29;
            this.rtbLogs.Text = "";
            // 
            // rtbHistory
            // 
            this.rtbHistory.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.rtbHistory.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            this.rtbHistory.ForeColor = System.Drawing.Color.White;
            this.rtbHistory.Location = new System.Drawing.Point(15, 12);
            this.rtbHistory.Name = "rtbHistory";
            this.rtbHistory.ReadOnly = true;
            this.rtbHistory.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.rtbHistory.Size = new System.Drawing.Size(730, 420);
            this.rtbHistory.TabIndex = 106;
            this.rtbHistory.Text = "";
            // 
            // dataGridViewLog
            // 
            this.dataGridViewLog.AllowUserToAddRows = false;
            this.dataGridViewLog.AllowUserToResizeColumns = false;
            this.dataGridViewLog.AllowUserToResizeRows = false;
            this.dataGridViewLog.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.dataGridViewLog.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridViewLog.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Palatino Linotype", 8.25F);
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewLog.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridViewLog.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewLog.ColumnHeadersVisible = false;
            this.dataGridViewLog.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.LogsColumn,
            this.HResultColumn});
            this.dataGridViewLog.EnableHeadersVisualStyles = false;
            this.dataGridViewLog.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.dataGridViewLog.Location = new System.Drawing.Point(15, 12);
            this.dataGridViewLog.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
            this.dataGridViewLog.MultiSelect = false;
            this.dataGridViewLog.Name = "dataGridViewLog";
            this.dataGridViewLog.ReadOnly = true;
            this.dataGridViewLog.RowHeadersVisible = false;
            this.dataGridViewLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewLog.Size = new System.Drawing.Size(730, 420);
            this.dataGridViewLog.TabIndex = 107;
            this.dataGridViewLog.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.CellMouseClick_dgvKernelLockdownEvents);
            // 
            // LogsColumn
            // 
            this.LogsColumn.DataPropertyName = "LogMessage";
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.TopLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Noto Serif Kannada", 9.75F);
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.White;
            this.LogsColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.LogsColumn.FillWeight = 132.4873F;
            this.LogsColumn.HeaderText = "LogMessage";
            this.LogsColumn.Name = "LogsColumn";
            this.LogsColumn.ReadOnly = true;
            this.LogsColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.LogsColumn.Width = 710;
            // 
            // HResultColumn
            // 
            this.HResultColumn.DataPropertyName = "HResultMessage";
            this.HResultColumn.HeaderText = "HResultMessage";
            this.HResultColumn.Name = "HResultColumn";
            this.HResultColumn.ReadOnly = true;
            this.HResultColumn.Visible = false;
            // 
            // timerLogsShow
            // 
            this.timerLogsShow.Interval = 10;
            this.timerLogsShow.Tick += new System.EventHandler(this.MaximizeForm);
            // 
            // timerAlphaIn
            // 
            this.timerAlphaIn.Interval = 10;
            this.timerAlphaIn.Tick += new System.EventHandler(this.FadeIn);
            // 
            // lbpnLogsShowHide
            // 
            this.lbpnLogsShowHide.AutoSize = true;
            this.lbpnLogsShowHide.BackColor = System.Drawing.Color.Transparent;
            this.lbpnLogsShowHide.Font = new System.Drawing.Font("Microsoft Tai Le", 9.75F, System.Drawing.FontStyle.Bold);
            this.lbpnLogsShowHide.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(121)))), ((int)(((byte)(138)))));
            this.lbpnLogsShowHide.Location = new System.Drawing.Point(619, 760);
            this.lbpnLogsShowHide.Name = "lbpnLogsShowHide";
            this.lbpnLogsShowHide.Size = new System.Drawing.Size(166, 17);
            this.lbpnLogsShowHide.TabIndex = 145;
            this.lbpnLogsShowHide.Text = "Logs ↑";
            this.lbpnLogsShowHide.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lbpnLogsShowHide.Click += new System.EventHandler(this.MaximizeButton_Click);
            this.lbpnLogsShowHide.MouseEnter += new System.EventHandler(this.DimLabel);
            this.lbpnLogsShowHide.MouseLeave += new System.EventHandler(this.BrightenLabel);
            // 
            // btnMaximize
            // 
            this.btnMaximize.BackColor = System.Drawing.Color.Transparent;
            this.btnMaximize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnMaximize.FlatAppearance.BorderSize = 0;
            this.btnMaximize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMaximize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMaximize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMaximize.Image = global::VallaVo.Properties.Resources.maximizelight;
            this.btnMaximize.Location = new System.Drawing.Point(753, 7);
            this.btnMaximize.Name = "btnMaximize";
            this.btnMaximize.Size = new System.Drawing.Size(16, 16);
            this.btnMaximize.TabIndex = 105;
            this.btnMaximize.TabStop = false;
            this.btnMaximize.UseVisualStyleBackColor = false;
            this.btnMaximize.Click += new System.EventHandler(this.MaximizeButton_Click);
            this.btnMaximize.MouseEnter += new System.EventHandler(this.SetMaximizeIconGrey);
            this.btnMaximize.MouseLeave += new System.EventHandler(this.SetMaximizeIconLight);
            // 
            // btnMinimize
            // 
            this.btnMinimize.BackColor = System.Drawing.Color.Transparent;
            this.btnMinimize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnMinimize.FlatAppearance.BorderSize = 0;
            this.btnMinimize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMinimize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMinimize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMinimize.Image = global::VallaVo.Properties.Resources.minimizelight;
            this.btnMinimize.Location = new System.Drawing.Point(731, 7);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(16, 16);
            this.btnMinimize.TabIndex = 104;
            this.btnMinimize.TabStop = false;
            this.btnMinimize.UseVisualStyleBackColor = false;
            this.btnMinimize.Click += new System.EventHandler(this.MinimizeButton_Click);
            this.btnMinimize.MouseEnter += new System.EventHandler(this.SetMinimizeIconGrey);
            this.btnMinimize.MouseLeave += new System.EventHandler(this.SetMinimizeIconLight);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = global::VallaVo.Properties.Resources.closelight;
            this.btnClose.Location = new System.Drawing.Point(775, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(16, 16);
            this.btnClose.TabIndex = 106;
            this.btnClose.TabStop = false;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.CloseButton_Click);
            this.btnClose.MouseEnter += new System.EventHandler(this.SetCloseIconGrey);
            this.btnClose.MouseLeave += new System.EventHandler(this.SetCloseIconLight);
            // 
            // lbMaximize
            // 
            this.lbMaximize.AutoSize = true;
            this.lbMaximize.BackColor = System.Drawing.Color.Transparent;
            this.lbMaximize.Font = new System.Drawing.Font("Times New Roman", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMaximize.ForeColor = System.Drawing.Color.White;
            this.lbMaximize.Location = new System.Drawing.Point(709, 5);
            this.lbMaximize.Name = "lbMaximize";
            this.lbMaximize.Size = new System.Drawing.Size(15, 21);
            this.lbMaximize.TabIndex = 102;
            this.lbMaximize.Text = "≣";
            this.lbMaximize.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lbMaximize.Click += new System.EventHandler(this.MaximizeButton_Click);
            this.lbMaximize.MouseEnter += new System.EventHandler(this.DimLabel);
            this.lbMaximize.MouseLeave += new System.EventHandler(this.BrightenLabel);
            // 
            // logoPanel
            // 
            this.logoPanel.BackColor = System.Drawing.Color.Transparent;
            this.logoPanel.ContextMenuStrip = this.contextMenuCorner;
            this.logoPanel.Image = global::VallaVo.Properties.Resources.logo24;
            this.logoPanel.Location = new System.Drawing.Point(7, 7);
            this.logoPanel.Name = "logoPanel";
            this.logoPanel.Size = new System.Drawing.Size(24, 24);
            this.logoPanel.TabIndex = 208;
            this.logoPanel.TabStop = false;
            this.logoPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DragHandle4_MouseDown);
            this.logoPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DragHandle4_MouseMove);
            this.logoPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DragHandle4_MouseUp);
            // 
            // contextMenuCorner
            // 
            this.contextMenuCorner.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.contextMenuCorner.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.minimizeToolStripMenuItem,
            this.toolStrip_quickScan1,
            this.toolStrip_quickScan2,
            this.toolStrip_quickScan3,
            this.toolStrip_quickScan4,
            this.toolStrip_quickScan5,
            this.toolStrip_quickScan6,
            this.toolStrip_quickScan7,
            this.toolStrip_pnPathToCheck,
            this.toolStrip_cmbDefaultPrompts,
            this.toolStrip_tRJCmbHeuristicPrompts,
            this.toolStrip_btnRequestFlush,
            this.toolStrip_btnSequentialProcess,
            this.toolStrip_btnDualSelection,
            this.toolStrip_btnSnapshotScan,
            this.toolStrip_pnLogs,
            this.toolStrip_close});
            this.contextMenuCorner.Name = "contextMenuStrip1";
            this.contextMenuCorner.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuCorner.ShowImageMargin = false;
            this.contextMenuCorner.Size = new System.Drawing.Size(148, 378);
            this.contextMenuCorner.Opening += new System.ComponentModel.CancelEventHandler(this.AssistantMenu_Opening);
            // 
            // minimizeToolStripMenuItem
            // 
            this.minimizeToolStripMenuItem.BackColor = System.Drawing.Color.Transparent;
            this.minimizeToolStripMenuItem.ForeColor = System.Drawing.Color.White;
            this.minimizeToolStripMenuItem.Name = "minimizeToolStripMenuItem";
            this.minimizeToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.minimizeToolStripMenuItem.Text = "Minimize";
            this.minimizeToolStripMenuItem.Click += new System.EventHandler(this.MinimizeButton_Click);
            // 
            // toolStrip_quickScan1
            // 
            this.toolStrip_quickScan1.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_quickScan1.ForeColor = System.Drawing.Color.White;
            this.toolStrip_quickScan1.Name = "toolStrip_quickScan1";
            this.toolStrip_quickScan1.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_quickScan1.Text = "Account";
            this.toolStrip_quickScan1.Click += new System.EventHandler(this.ChangeUnsupervisedLearningAssistant);
            // 
            // toolStrip_quickScan2
            // 
            this.toolStrip_quickScan2.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_quickScan2.ForeColor = System.Drawing.Color.White;
            this.toolStrip_quickScan2.Name = "toolStrip_quickScan2";
            this.toolStrip_quickScan2.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_quickScan2.Text = "Custom";
            this.toolStrip_quickScan2.Click += new System.EventHandler(this.AssistantMenuItem2_Click);
            // 
            // toolStrip_quickScan3
            // 
            this.toolStrip_quickScan3.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_quickScan3.ForeColor = System.Drawing.Color.White;
            this.toolStrip_quickScan3.Name = "toolStrip_quickScan3";
            this.toolStrip_quickScan3.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_quickScan3.Text = "Developer";
            this.toolStrip_quickScan3.Click += new System.EventHandler(this.AssistantMenuItem3_Click);
            // 
            // toolStrip_quickScan4
            // 
            this.toolStrip_quickScan4.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_quickScan4.ForeColor = System.Drawing.Color.White;
            this.toolStrip_quickScan4.Name = "toolStrip_quickScan4";
            this.toolStrip_quickScan4.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_quickScan4.Text = "CEO Level";
            this.toolStrip_quickScan4.Click += new System.EventHandler(this.AssistantMenuItem4_Click);
            // 
            // toolStrip_quickScan5
            // 
            this.toolStrip_quickScan5.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_quickScan5.ForeColor = System.Drawing.Color.White;
            this.toolStrip_quickScan5.Name = "toolStrip_quickScan5";
            this.toolStrip_quickScan5.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_quickScan5.Text = "Tester";
            this.toolStrip_quickScan5.Click += new System.EventHandler(this.AssistantMenuItem5_Click);
            // 
            // toolStrip_quickScan6
            // 
            this.toolStrip_quickScan6.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_quickScan6.ForeColor = System.Drawing.Color.White;
            this.toolStrip_quickScan6.Name = "toolStrip_quickScan6";
            this.toolStrip_quickScan6.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_quickScan6.Text = "Deployment";
            this.toolStrip_quickScan6.Click += new System.EventHandler(this.AssistantMenuItem6_Click);
            // 
            // toolStrip_quickScan7
            // 
            this.toolStrip_quickScan7.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_quickScan7.ForeColor = System.Drawing.Color.White;
            this.toolStrip_quickScan7.Name = "toolStrip_quickScan7";
            this.toolStrip_quickScan7.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_quickScan7.Text = "Risk Assesment";
            this.toolStrip_quickScan7.Click += new System.EventHandler(this.AssistantMenuItem7_Click);
            // 
            // toolStrip_pnPathToCheck
            // 
            this.toolStrip_pnPathToCheck.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_pnPathToCheck.ForeColor = System.Drawing.Color.White;
            this.toolStrip_pnPathToCheck.Name = "toolStrip_pnPathToCheck";
            this.toolStrip_pnPathToCheck.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_pnPathToCheck.Text = "Drive Path Selection";
            // 
            // toolStrip_cmbDefaultPrompts
            // 
            this.toolStrip_cmbDefaultPrompts.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_cmbDefaultPrompts.ForeColor = System.Drawing.Color.White;
            this.toolStrip_cmbDefaultPrompts.Name = "toolStrip_cmbDefaultPrompts";
            this.toolStrip_cmbDefaultPrompts.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_cmbDefaultPrompts.Text = "Default Prompts";
            // 
            // toolStrip_tRJCmbHeuristicPrompts
            // 
            this.toolStrip_tRJCmbHeuristicPrompts.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_tRJCmbHeuristicPrompts.ForeColor = System.Drawing.Color.White;
            this.toolStrip_tRJCmbHeuristicPrompts.Name = "toolStrip_tRJCmbHeuristicPrompts";
            this.toolStrip_tRJCmbHeuristicPrompts.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_tRJCmbHeuristicPrompts.Text = "Heuristic Prompts";
            // 
            // toolStrip_btnRequestFlush
            // 
            this.toolStrip_btnRequestFlush.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_btnRequestFlush.ForeColor = System.Drawing.Color.White;
            this.toolStrip_btnRequestFlush.Name = "toolStrip_btnRequestFlush";
            this.toolStrip_btnRequestFlush.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_btnRequestFlush.Text = "Request Flush";
            // 
            // toolStrip_btnSequentialProcess
            // 
            this.toolStrip_btnSequentialProcess.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_btnSequentialProcess.ForeColor = System.Drawing.Color.White;
            this.toolStrip_btnSequentialProcess.Name = "toolStrip_btnSequentialProcess";
            this.toolStrip_btnSequentialProcess.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_btnSequentialProcess.Text = "Sequential Processing";
            // 
            // toolStrip_btnDualSelection
            // 
            this.toolStrip_btnDualSelection.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_btnDualSelection.ForeColor = System.Drawing.Color.White;
            this.toolStrip_btnDualSelection.Name = "toolStrip_btnDualSelection";
            this.toolStrip_btnDualSelection.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_btnDualSelection.Text = "File Selection";
            // 
            // toolStrip_btnSnapshotScan
            // 
            this.toolStrip_btnSnapshotScan.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_btnSnapshotScan.ForeColor = System.Drawing.Color.White;
            this.toolStrip_btnSnapshotScan.Name = "toolStrip_btnSnapshotScan";
            this.toolStrip_btnSnapshotScan.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_btnSnapshotScan.Text = "Snapshot Scan";
            this.toolStrip_btnSnapshotScan.Click += new System.EventHandler(this.ToolStrip_btnSnapshotScan_Click);
            // 
            // toolStrip_pnLogs
            // 
            this.toolStrip_pnLogs.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_pnLogs.ForeColor = System.Drawing.Color.White;
            this.toolStrip_pnLogs.Name = "toolStrip_pnLogs";
            this.toolStrip_pnLogs.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_pnLogs.Text = "Hide Logs";
            this.toolStrip_pnLogs.Click += new System.EventHandler(this.MaximizeButton_Click);
            // 
            // toolStrip_close
            // 
            this.toolStrip_close.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_close.ForeColor = System.Drawing.Color.White;
            this.toolStrip_close.Name = "toolStrip_close";
            this.toolStrip_close.Size = new System.Drawing.Size(147, 22);
            this.toolStrip_close.Text = "Close";
            this.toolStrip_close.Click += new System.EventHandler(this.CloseForm_Click);
            // 
            // notifyIconHost
            // 
            this.notifyIconHost.ContextMenuStrip = this.contextMenuNotifyIconHost;
            this.notifyIconHost.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconHost.Icon")));
            this.notifyIconHost.Text = "DalrilinDesktop";
            this.notifyIconHost.Visible = true;
            this.notifyIconHost.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.TrayIcon_MouseClick);
            // 
            // contextMenuNotifyIconHost
            // 
            this.contextMenuNotifyIconHost.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.contextMenuNotifyIconHost.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStrip_notifyResume,
            this.toolStrip_notifyMinimize,
            this.toolStrip_notifyLogs,
            this.toolStrip_notifyExit});
            this.contextMenuNotifyIconHost.Name = "contextMenuStrip1";
            this.contextMenuNotifyIconHost.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuNotifyIconHost.ShowImageMargin = false;
            this.contextMenuNotifyIconHost.Size = new System.Drawing.Size(146, 92);
            this.contextMenuNotifyIconHost.Opening += new System.ComponentModel.CancelEventHandler(this.TrayContextMenu_Opening);
            // 
            // toolStrip_notifyResume
            // 
            this.toolStrip_notifyResume.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_notifyResume.ForeColor = System.Drawing.Color.White;
            this.toolStrip_notifyResume.Name = "toolStrip_notifyResume";
            this.toolStrip_notifyResume.Size = new System.Drawing.Size(145, 22);
            this.toolStrip_notifyResume.Text = "Focus";
            this.toolStrip_notifyResume.Click += new System.EventHandler(this.HideOrRestore_Click);
            // 
            // toolStrip_notifyMinimize
            // 
            this.toolStrip_notifyMinimize.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_notifyMinimize.ForeColor = System.Drawing.Color.White;
            this.toolStrip_notifyMinimize.Name = "toolStrip_notifyMinimize";
            this.toolStrip_notifyMinimize.Size = new System.Drawing.Size(145, 22);
            this.toolStrip_notifyMinimize.Text = "Minimize";
            this.toolStrip_notifyMinimize.Click += new System.EventHandler(this.HideOrRestore_Click);
            // 
            // toolStrip_notifyLogs
            // 
            this.toolStrip_notifyLogs.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_notifyLogs.ForeColor = System.Drawing.Color.White;
            this.toolStrip_notifyLogs.Name = "toolStrip_notifyLogs";
            this.toolStrip_notifyLogs.Size = new System.Drawing.Size(145, 22);
            this.toolStrip_notifyLogs.Text = "Logs";
            this.toolStrip_notifyLogs.Click += new System.EventHandler(this.ShowQuarantineLog);
            // 
            // toolStrip_notifyExit
            // 
            this.toolStrip_notifyExit.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_notifyExit.ForeColor = System.Drawing.Color.White;
            this.toolStrip_notifyExit.Name = "toolStrip_notifyExit";
            this.toolStrip_notifyExit.Size = new System.Drawing.Size(145, 22);
            this.toolStrip_notifyExit.Text = "Exit";
            this.toolStrip_notifyExit.Click += new System.EventHandler(this.ExitDalrilin_Click);
            // 
            // confirmExitMenu
            // 
            this.confirmExitMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.confirmExitMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStrip_confirmExit,
            this.toolStrip_confirmCancel,
            this.tRJToggleBtnQuickScanAll});
            this.confirmExitMenu.Name = "confirmExitMenu";
            this.confirmExitMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.confirmExitMenu.ShowImageMargin = false;
            this.confirmExitMenu.Size = new System.Drawing.Size(128, 70);
            // 
            // toolStrip_confirmExit
            // 
            this.toolStrip_confirmExit.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_confirmExit.ForeColor = System.Drawing.Color.White;
            this.toolStrip_confirmExit.Name = "toolStrip_confirmExit";
            this.toolStrip_confirmExit.Size = new System.Drawing.Size(127, 22);
            this.toolStrip_confirmExit.Text = "Minimize";
            // 
            // toolStrip_confirmCancel
            // 
            this.toolStrip_confirmCancel.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_confirmCancel.ForeColor = System.Drawing.Color.White;
            this.toolStrip_confirmCancel.Name = "toolStrip_confirmCancel";
            this.toolStrip_confirmCancel.Size = new System.Drawing.Size(127, 22);
            this.toolStrip_confirmCancel.Text = "Close";
            // 
            // tRJToggleBtnQuickScanAll
            // 
            this.tRJToggleBtnQuickScanAll.BackColor = System.Drawing.Color.Transparent;
            this.tRJToggleBtnQuickScanAll.ForeColor = System.Drawing.Color.White;
            this.tRJToggleBtnQuickScanAll.Name = "tRJToggleBtnQuickScanAll";
            this.tRJToggleBtnQuickScanAll.Size = new System.Drawing.Size(127, 22);
            this.tRJToggleBtnQuickScanAll.Text = "All Drives";
            // 
            // pnFileInsight
            // 
            this.pnFileInsight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.pnFileInsight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnFileInsight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnFileInsight.Controls.Add(this.pnLabelBackgroundColor);
            this.pnFileInsight.Controls.Add(this.btnExcludeFile);
            this.pnFileInsight.Controls.Add(this.lbFileInsightFileHashLink);
            this.pnFileInsight.Controls.Add(this.lbFileInsightFilePathLink);
            this.pnFileInsight.Controls.Add(this.lbFileInsightDigitalSignatureVerifiedResult);
            this.pnFileInsight.Controls.Add(this.lbFileInsightFilePublisherResult);
            this.pnFileInsight.Controls.Add(this.lbFileInsightFileHashCopiedToClipboard);
            this.pnFileInsight.Controls.Add(this.lbFileInsightFileSize);
            this.pnFileInsight.Controls.Add(this.lbFileInsightDigitalSignatureVerified);
            this.pnFileInsight.Controls.Add(this.lbFileInsightFilePublisher);
            this.pnFileInsight.Controls.Add(this.lbFileInsightFileHash);
            this.pnFileInsight.Controls.Add(this.lbFileInsightFilePath);
            this.pnFileInsight.Controls.Add(this.lbFileInsightFileName);
            this.pnFileInsight.Location = new System.Drawing.Point(135, 245);
            this.pnFileInsight.Name = "pnFileInsight";
            this.pnFileInsight.Size = new System.Drawing.Size(530, 290);
            this.pnFileInsight.TabIndex = 209;
            this.pnFileInsight.Visible = false;
            // 
            // pnLabelBackgroundColor
            // 
            this.pnLabelBackgroundColor.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.pnLabelBackgroundColor.Controls.Add(this.pbAppIcon);
            this.pnLabelBackgroundColor.Controls.Add(this.btnFileInsightClose);
            this.pnLabelBackgroundColor.Controls.Add(this.lbFileInsightScanResult);
            this.pnLabelBackgroundColor.Location = new System.Drawing.Point(0, 0);
            this.pnLabelBackgroundColor.Name = "pnLabelBackgroundColor";
            this.pnLabelBackgroundColor.Size = new System.Drawing.Size(530, 56);
            this.pnLabelBackgroundColor.TabIndex = 141;
            // 
            // pbAppIcon
            // 
            this.pbAppIcon.BackColor = System.Drawing.Color.Transparent;
            this.pbAppIcon.Location = new System.Drawing.Point(24, 12);
            this.pbAppIcon.Name = "pbAppIcon";
            this.pbAppIcon.Size = new System.Drawing.Size(32, 32);
            this.pbAppIcon.TabIndex = 140;
            this.pbAppIcon.TabStop = false;
            // 
            // btnFileInsightClose
            // 
            this.btnFileInsightClose.BackColor = System.Drawing.Color.Transparent;
            this.btnFileInsightClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnFileInsightClose.FlatAppearance.BorderSize = 0;
            this.btnFileInsightClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnFileInsightClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnFileInsightClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFileInsightClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnFileInsightClose.Image = global::VallaVo.Properties.Resources.closelight;
            this.btnFileInsightClose.Location = new System.Drawing.Point(501, 5);
            this.btnFileInsightClose.Name = "btnFileInsightClose";
            this.btnFileInsightClose.Size = new System.Drawing.Size(20, 20);
            this.btnFileInsightClose.TabIndex = 131;
            this.btnFileInsightClose.TabStop = false;
            this.btnFileInsightClose.UseVisualStyleBackColor = false;
            this.btnFileInsightClose.Click += new System.EventHandler(this.btnFileInsightClose_Click);
            this.btnFileInsightClose.MouseEnter += new System.EventHandler(this.btnFileInsightClose_MouseEnter);
            this.btnFileInsightClose.MouseLeave += new System.EventHandler(this.btnFileInsightClose_MouseLeave);
            // 
            // lbFileInsightScanResult
            // 
            this.lbFileInsightScanResult.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightScanResult.Font = new System.Drawing.Font("Tahoma", 15.75F, System.Drawing.FontStyle.Bold);
            this.lbFileInsightScanResult.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            this.lbFileInsightScanResult.Location = new System.Drawing.Point(20, 12);
            this.lbFileInsightScanResult.Name = "lbFileInsightScanResult";
            this.lbFileInsightScanResult.Size = new System.Drawing.Size(490, 30);
            this.lbFileInsightScanResult.TabIndex = 133;
            this.lbFileInsightScanResult.Text = "MALWARE DETECTED";
            this.lbFileInsightScanResult.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnExcludeFile
            // 
            this.btnExcludeFile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.btnExcludeFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnExcludeFile.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(45)))), ((int)(((byte)(55)))), ((int)(((byte)(80)))));
            this.btnExcludeFile.FlatAppearance.BorderSize = 0;
            this.btnExcludeFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnExcludeFile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(69)))), ((int)(((byte)(80)))), ((int)(((byte)(110)))));
            this.btnExcludeFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExcludeFile.Font = new System.Drawing.Font("Book Antiqua", 8.25F);
            this.btnExcludeFile.ForeColor = System.Drawing.Color.White;
            this.btnExcludeFile.Location = new System.Drawing.Point(215, 245);
            this.btnExcludeFile.Name = "btnExcludeFile";
            this.btnExcludeFile.Size = new System.Drawing.Size(100, 25);
            this.btnExcludeFile.TabIndex = 139;
            this.btnExcludeFile.Text = "Exclude File";
            this.btnExcludeFile.UseVisualStyleBackColor = false;
            this.btnExcludeFile.Click += new System.EventHandler(this.btnFileInsightExclude_Click);
            // 
            // lbFileInsightFileHashLink
            // 
            this.lbFileInsightFileHashLink.AutoEllipsis = true;
            this.lbFileInsightFileHashLink.AutoSize = true;
            this.lbFileInsightFileHashLink.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightFileHashLink.Font = new System.Drawing.Font("Noto Serif Kannada", 9F);
            this.lbFileInsightFileHashLink.ForeColor = System.Drawing.Color.White;
            this.lbFileInsightFileHashLink.Location = new System.Drawing.Point(77, 125);
            this.lbFileInsightFileHashLink.MaximumSize = new System.Drawing.Size(433, 15);
            this.lbFileInsightFileHashLink.Name = "lbFileInsightFileHashLink";
            this.lbFileInsightFileHashLink.Size = new System.Drawing.Size(55, 15);
            this.lbFileInsightFileHashLink.TabIndex = 138;
            this.lbFileInsightFileHashLink.Text = "[value]";
            this.lbFileInsightFileHashLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbFileInsightFileHashLink.Click += new System.EventHandler(this.lbFileInsightFileHashLink_Click);
            this.lbFileInsightFileHashLink.MouseEnter += new System.EventHandler(this.lbFileInsightFileHashLink_MouseEnter);
            this.lbFileInsightFileHashLink.MouseLeave += new System.EventHandler(this.lbFileInsightFileHashLink_MouseLeave);
            // 
            // lbFileInsightFilePathLink
            // 
            this.lbFileInsightFilePathLink.AutoEllipsis = true;
            this.lbFileInsightFilePathLink.AutoSize = true;
            this.lbFileInsightFilePathLink.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightFilePathLink.Font = new System.Drawing.Font("Palatino Linotype", 9F);
            this.lbFileInsightFilePathLink.ForeColor = System.Drawing.Color.White;
            this.lbFileInsightFilePathLink.Location = new System.Drawing.Point(75, 95);
            this.lbFileInsightFilePathLink.MaximumSize = new System.Drawing.Size(435, 15);
            this.lbFileInsightFilePathLink.Name = "lbFileInsightFilePathLink";
            this.lbFileInsightFilePathLink.Size = new System.Drawing.Size(52, 15);
            this.lbFileInsightFilePathLink.TabIndex = 137;
            this.lbFileInsightFilePathLink.Text = "[value]";
            this.lbFileInsightFilePathLink.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbFileInsightFilePathLink.Click += new System.EventHandler(this.lbFileInsightFilePathLink_Click);
            this.lbFileInsightFilePathLink.MouseEnter += new System.EventHandler(this.lbFileInsightFilePathLink_MouseEnter);
            this.lbFileInsightFilePathLink.MouseLeave += new System.EventHandler(this.lbFileInsightFilePathLink_MouseLeave);
            // 
            // lbFileInsightDigitalSignatureVerifiedResult
            // 
            this.lbFileInsightDigitalSignatureVerifiedResult.AutoEllipsis = true;
            this.lbFileInsightDigitalSignatureVerifiedResult.AutoSize = true;
            this.lbFileInsightDigitalSignatureVerifiedResult.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightDigitalSignatureVerifiedResult.Font = new System.Drawing.Font("Noto Serif Kannada", 9F);
            this.lbFileInsightDigitalSignatureVerifiedResult.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            this.lbFileInsightDigitalSignatureVerifiedResult.Location = new System.Drawing.Point(159, 215);
            this.lbFileInsightDigitalSignatureVerifiedResult.Name = "lbFileInsightDigitalSignatureVerifiedResult";
            this.lbFileInsightDigitalSignatureVerifiedResult.Size = new System.Drawing.Size(66, 15);
            this.lbFileInsightDigitalSignatureVerifiedResult.TabIndex = 136;
            this.lbFileInsightDigitalSignatureVerifiedResult.Text = "[verifeid]";
            this.lbFileInsightDigitalSignatureVerifiedResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbFileInsightFilePublisherResult
            // 
            this.lbFileInsightFilePublisherResult.AutoEllipsis = true;
            this.lbFileInsightFilePublisherResult.AutoSize = true;
            this.lbFileInsightFilePublisherResult.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightFilePublisherResult.Font = new System.Drawing.Font("Palatino Linotype", 9F);
            this.lbFileInsightFilePublisherResult.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            this.lbFileInsightFilePublisherResult.Location = new System.Drawing.Point(99, 185);
            this.lbFileInsightFilePublisherResult.MaximumSize = new System.Drawing.Size(411, 15);
            this.lbFileInsightFilePublisherResult.Name = "lbFileInsightFilePublisherResult";
            this.lbFileInsightFilePublisherResult.Size = new System.Drawing.Size(66, 15);
            this.lbFileInsightFilePublisherResult.TabIndex = 134;
            this.lbFileInsightFilePublisherResult.Text = "[verifeid]";
            this.lbFileInsightFilePublisherResult.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbFileInsightFileHashCopiedToClipboard
            // 
            this.lbFileInsightFileHashCopiedToClipboard.AutoEllipsis = true;
            this.lbFileInsightFileHashCopiedToClipboard.AutoSize = true;
            this.lbFileInsightFileHashCopiedToClipboard.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightFileHashCopiedToClipboard.Font = new System.Drawing.Font("Microsoft Tai Le", 9F);
            this.lbFileInsightFileHashCopiedToClipboard.ForeColor = System.Drawing.Color.White;
            this.lbFileInsightFileHashCopiedToClipboard.Location = new System.Drawing.Point(354, 258);
            this.lbFileInsightFileHashCopiedToClipboard.MaximumSize = new System.Drawing.Size(490, 15);
            this.lbFileInsightFileHashCopiedToClipboard.Name = "lbFileInsightFileHashCopiedToClipboard";
            this.lbFileInsightFileHashCopiedToClipboard.Size = new System.Drawing.Size(161, 15);
            this.lbFileInsightFileHashCopiedToClipboard.TabIndex = 132;
            this.lbFileInsightFileHashCopiedToClipboard.Text = "[clipboard copied]";
            this.lbFileInsightFileHashCopiedToClipboard.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbFileInsightFileHashCopiedToClipboard.Visible = false;
            // 
            // lbFileInsightFileSize
            // 
            this.lbFileInsightFileSize.AutoEllipsis = true;
            this.lbFileInsightFileSize.AutoSize = true;
            this.lbFileInsightFileSize.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightFileSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lbFileInsightFileSize.ForeColor = System.Drawing.Color.White;
            this.lbFileInsightFileSize.Location = new System.Drawing.Point(20, 155);
            this.lbFileInsightFileSize.MaximumSize = new System.Drawing.Size(490, 15);
            this.lbFileInsightFileSize.MinimumSize = new System.Drawing.Size(490, 15);
            this.lbFileInsightFileSize.Name = "lbFileInsightFileSize";
            this.lbFileInsightFileSize.Size = new System.Drawing.Size(490, 15);
            this.lbFileInsightFileSize.TabIndex = 8;
            this.lbFileInsightFileSize.Text = "[size]";
            this.lbFileInsightFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbFileInsightDigitalSignatureVerified
            // 
            this.lbFileInsightDigitalSignatureVerified.AutoEllipsis = true;
            this.lbFileInsightDigitalSignatureVerified.AutoSize = true;
            this.lbFileInsightDigitalSignatureVerified.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightDigitalSignatureVerified.Font = new System.Drawing.Font("Noto Serif Kannada", 9F);
            this.lbFileInsightDigitalSignatureVerified.ForeColor = System.Drawing.Color.White;
            this.lbFileInsightDigitalSignatureVerified.Location = new System.Drawing.Point(20, 215);
            this.lbFileInsightDigitalSignatureVerified.MaximumSize = new System.Drawing.Size(490, 15);
            this.lbFileInsightDigitalSignatureVerified.Name = "lbFileInsightDigitalSignatureVerified";
            this.lbFileInsightDigitalSignatureVerified.Size = new System.Drawing.Size(139, 15);
            this.lbFileInsightDigitalSignatureVerified.TabIndex = 7;
            this.lbFileInsightDigitalSignatureVerified.Text = "[digital verified]";
            this.lbFileInsightDigitalSignatureVerified.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbFileInsightFilePublisher
            // 
            this.lbFileInsightFilePublisher.AutoEllipsis = true;
            this.lbFileInsightFilePublisher.AutoSize = true;
            this.lbFileInsightFilePublisher.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightFilePublisher.Font = new System.Drawing.Font("Noto Serif Kannada", 9F);
            this.lbFileInsightFilePublisher.ForeColor = System.Drawing.Color.White;
            this.lbFileInsightFilePublisher.Location = new System.Drawing.Point(20, 185);
            this.lbFileInsightFilePublisher.MaximumSize = new System.Drawing.Size(490, 15);
            this.lbFileInsightFilePublisher.Name = "lbFileInsightFilePublisher";
            this.lbFileInsightFilePublisher.Size = new System.Drawing.Size(80, 15);
            this.lbFileInsightFilePublisher.TabIndex = 5;
            this.lbFileInsightFilePublisher.Text = "[publisher]";
            this.lbFileInsightFilePublisher.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbFileInsightFileHash
            // 
            this.lbFileInsightFileHash.AutoEllipsis = true;
            this.lbFileInsightFileHash.AutoSize = true;
            this.lbFileInsightFileHash.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightFileHash.Font = new System.Drawing.Font("Bookman Old Style", 9F);
            this.lbFileInsightFileHash.ForeColor = System.Drawing.Color.White;
            this.lbFileInsightFileHash.Location = new System.Drawing.Point(20, 125);
            this.lbFileInsightFileHash.MaximumSize = new System.Drawing.Size(490, 15);
            this.lbFileInsightFileHash.Name = "lbFileInsightFileHash";
            this.lbFileInsightFileHash.Size = new System.Drawing.Size(58, 15);
            this.lbFileInsightFileHash.TabIndex = 4;
            this.lbFileInsightFileHash.Text = "hash sha-256...";
            this.lbFileInsightFileHash.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbFileInsightFilePath
            // 
            this.lbFileInsightFilePath.AutoEllipsis = true;
            this.lbFileInsightFilePath.AutoSize = true;
            this.lbFileInsightFilePath.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightFilePath.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lbFileInsightFilePath.ForeColor = System.Drawing.Color.White;
            this.lbFileInsightFilePath.Location = new System.Drawing.Point(20, 95);
            this.lbFileInsightFilePath.MaximumSize = new System.Drawing.Size(490, 15);
            this.lbFileInsightFilePath.Name = "lbFileInsightFilePath";
            this.lbFileInsightFilePath.Size = new System.Drawing.Size(55, 15);
            this.lbFileInsightFilePath.TabIndex = 3;
            this.lbFileInsightFilePath.Text = "cpath:...";
            this.lbFileInsightFilePath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbFileInsightFileName
            // 
            this.lbFileInsightFileName.AutoEllipsis = true;
            this.lbFileInsightFileName.AutoSize = true;
            this.lbFileInsightFileName.BackColor = System.Drawing.Color.Transparent;
            this.lbFileInsightFileName.Font = new System.Drawing.Font("Tahoma", 9F);
            this.lbFileInsightFileName.ForeColor = System.Drawing.Color.White;
            this.lbFileInsightFileName.Location = new System.Drawing.Point(20, 65);
            this.lbFileInsightFileName.MaximumSize = new System.Drawing.Size(490, 15);
            this.lbFileInsightFileName.MinimumSize = new System.Drawing.Size(490, 15);
            this.lbFileInsightFileName.Name = "lbFileInsightFileName";
            this.lbFileInsightFileName.Size = new System.Drawing.Size(490, 15);
            this.lbFileInsightFileName.TabIndex = 2;
            this.lbFileInsightFileName.Text = "[value]";
            this.lbFileInsightFileName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnQurantine
            // 
            this.btnQurantine.BackColor = System.Drawing.Color.Transparent;
            this.btnQurantine.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnQurantine.FlatAppearance.BorderSize = 0;
            this.btnQurantine.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnQurantine.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnQurantine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQurantine.Image = global::VallaVo.Properties.Resources.trashlight;
            this.btnQurantine.Location = new System.Drawing.Point(665, 7);
            this.btnQurantine.Name = "btnQurantine";
            this.btnQurantine.Size = new System.Drawing.Size(16, 16);
            this.btnQurantine.TabIndex = 103;
            this.btnQurantine.TabStop = false;
            this.btnQurantine.UseVisualStyleBackColor = false;
            this.btnQurantine.Visible = false;
            this.btnQurantine.MouseEnter += new System.EventHandler(this.SetTrashIconGrey);
            this.btnQurantine.MouseLeave += new System.EventHandler(this.SetTrashIconLight);
            // 
            // tbBottomTitle
            // 
            this.tbBottomTitle.BackColor = System.Drawing.Color.Transparent;
            this.tbBottomTitle.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Bold);
            this.tbBottomTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(121)))), ((int)(((byte)(138)))));
            this.tbBottomTitle.Location = new System.Drawing.Point(16, 770);
            this.tbBottomTitle.Name = "tbBottomTitle";
            this.tbBottomTitle.Size = new System.Drawing.Size(475, 17);
            this.tbBottomTitle.TabIndex = 211;
            this.tbBottomTitle.Text = "RTP: 2026-05-01 04:45:08";
            this.tbBottomTitle.MouseEnter += new System.EventHandler(this.DimLabel);
            this.tbBottomTitle.MouseLeave += new System.EventHandler(this.BrightenLabel);
            // 
            // tbTopTitle
            // 
            this.tbTopTitle.BackColor = System.Drawing.Color.Transparent;
            this.tbTopTitle.ContextMenuStrip = this.contextMenuCorner;
            this.tbTopTitle.Image = global::VallaVo.Properties.Resources.DalrilinLogo;
            this.tbTopTitle.Location = new System.Drawing.Point(36, 9);
            this.tbTopTitle.Name = "tbTopTitle";
            this.tbTopTitle.Size = new System.Drawing.Size(112, 20);
            this.tbTopTitle.TabIndex = 212;
            this.tbTopTitle.TabStop = false;
            this.tbTopTitle.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DragHandle3_MouseDoubleClick);
            this.tbTopTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DragHandle3_MouseDown);
            this.tbTopTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DragHandle3_MouseMove);
            this.tbTopTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DragHandle3_MouseUp);
            // 
            // btnApiRetry
            // 
            this.btnApiRetry.AutoSize = true;
            this.btnApiRetry.BackColor = System.Drawing.Color.Transparent;
            this.btnApiRetry.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnApiRetry.FlatAppearance.BorderSize = 0;
            this.btnApiRetry.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnApiRetry.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnApiRetry.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnApiRetry.Image = global::VallaVo.Properties.Resources.refreshlight;
            this.btnApiRetry.Location = new System.Drawing.Point(515, 17);
            this.btnApiRetry.Name = "btnApiRetry";
            this.btnApiRetry.Size = new System.Drawing.Size(28, 28);
            this.btnApiRetry.TabIndex = 213;
            this.btnApiRetry.TabStop = false;
            this.btnApiRetry.UseVisualStyleBackColor = false;
            this.btnApiRetry.Visible = false;
            this.btnApiRetry.Click += new System.EventHandler(this.RefreshButton_Click);
            this.btnApiRetry.MouseEnter += new System.EventHandler(this.SetRefreshIconGrey);
            this.btnApiRetry.MouseLeave += new System.EventHandler(this.SetRefreshIconLight);
            // 
            // btnOpenQuarantine
            // 
            this.btnOpenQuarantine.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenQuarantine.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnOpenQuarantine.FlatAppearance.BorderSize = 0;
            this.btnOpenQuarantine.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOpenQuarantine.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpenQuarantine.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenQuarantine.Image = global::VallaVo.Properties.Resources.quarantinelight;
            this.btnOpenQuarantine.Location = new System.Drawing.Point(687, 7);
            this.btnOpenQuarantine.Name = "btnOpenQuarantine";
            this.btnOpenQuarantine.Size = new System.Drawing.Size(16, 16);
            this.btnOpenQuarantine.TabIndex = 214;
            this.btnOpenQuarantine.TabStop = false;
            this.btnOpenQuarantine.UseVisualStyleBackColor = false;
            this.btnOpenQuarantine.Visible = false;
            this.btnOpenQuarantine.Click += new System.EventHandler(this.ShowQuarantineLog);
            this.btnOpenQuarantine.MouseEnter += new System.EventHandler(this.SetQuarantineIconGrey);
            this.btnOpenQuarantine.MouseLeave += new System.EventHandler(this.SetQuarantineIconLight);
            // 
            // cmOllama
            // 
            this.cmOllama.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.cmOllama.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStrip_cmOllama_uscan,
            this.toolStrip_cmOllama_flushModels,
            this.toolStrip_cmOllama_dalrilinDefault});
            this.cmOllama.Name = "cmOllama";
            this.cmOllama.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.cmOllama.ShowImageMargin = false;
            this.cmOllama.Size = new System.Drawing.Size(100, 70);
            // 
            // toolStrip_cmOllama_uscan
            // 
            this.toolStrip_cmOllama_uscan.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_cmOllama_uscan.ForeColor = System.Drawing.Color.White;
            this.toolStrip_cmOllama_uscan.Name = "toolStrip_cmOllama_uscan";
            this.toolStrip_cmOllama_uscan.Size = new System.Drawing.Size(99, 22);
            this.toolStrip_cmOllama_uscan.Text = "Autoscan";
            // 
            // toolStrip_cmOllama_flushModels
            // 
            this.toolStrip_cmOllama_flushModels.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_cmOllama_flushModels.ForeColor = System.Drawing.Color.White;
            this.toolStrip_cmOllama_flushModels.Name = "toolStrip_cmOllama_flushModels";
            this.toolStrip_cmOllama_flushModels.Size = new System.Drawing.Size(99, 22);
            this.toolStrip_cmOllama_flushModels.Text = "Reset";
            // 
            // toolStrip_cmOllama_dalrilinDefault
            // 
            this.toolStrip_cmOllama_dalrilinDefault.BackColor = System.Drawing.Color.Transparent;
            this.toolStrip_cmOllama_dalrilinDefault.ForeColor = System.Drawing.Color.White;
            this.toolStrip_cmOllama_dalrilinDefault.Name = "toolStrip_cmOllama_dalrilinDefault";
            this.toolStrip_cmOllama_dalrilinDefault.Size = new System.Drawing.Size(99, 22);
            this.toolStrip_cmOllama_dalrilinDefault.Text = "Default";
            // 
            // cmbQuarantineName
            // 
            this.cmbQuarantineName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.cmbQuarantineName.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbQuarantineName.BorderSize = 0;
            this.cmbQuarantineName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cmbQuarantineName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.cmbQuarantineName.ForeColor = System.Drawing.Color.White;
            this.cmbQuarantineName.IconColor = System.Drawing.Color.White;
            this.cmbQuarantineName.ListBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.cmbQuarantineName.ListTextColor = System.Drawing.Color.White;
            this.cmbQuarantineName.Location = new System.Drawing.Point(259, 20);
            this.cmbQuarantineName.MinimumSize = new System.Drawing.Size(100, 23);
            this.cmbQuarantineName.Name = "cmbQuarantineName";
            this.cmbQuarantineName.Size = new System.Drawing.Size(250, 23);
            this.cmbQuarantineName.TabIndex = 11;
            this.cmbQuarantineName.Texts = "Enter Quarantine Name";
            this.cmbQuarantineName.Visible = false;
            // 
            // bgWorkerHelper
            // 
            this.bgWorkerHelper.WorkerSupportsCancellation = true;
            this.bgWorkerHelper.DoWork += new System.ComponentModel.DoWorkEventHandler(this.OnBackgroundWorkerUpdateCheckDoWork);
            // 
            // tbScanStatus
            // 
            this.tbScanStatus.BackColor = System.Drawing.Color.Transparent;
            this.tbScanStatus.Font = new System.Drawing.Font("Palatino Linotype", 9.75F, System.Drawing.FontStyle.Bold);
            this.tbScanStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(121)))), ((int)(((byte)(138)))));
            this.tbScanStatus.Location = new System.Drawing.Point(16, 750);
            this.tbScanStatus.Name = "tbScanStatus";
            this.tbScanStatus.Size = new System.Drawing.Size(475, 17);
            this.tbScanStatus.TabIndex = 215;
            this.tbScanStatus.Text = "Target Path: CPU(0.00 %) RAM(0.00 % [0.00 MB])";
            this.tbScanStatus.MouseEnter += new System.EventHandler(this.DimLabel);
            this.tbScanStatus.MouseLeave += new System.EventHandler(this.BrightenLabel);
            // 
            // tbTopTitleSub
            // 
            this.tbTopTitleSub.BackColor = System.Drawing.Color.Transparent;
            this.tbTopTitleSub.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.tbTopTitleSub.ForeColor = System.Drawing.Color.White;
            this.tbTopTitleSub.Location = new System.Drawing.Point(16, 758);
            this.tbTopTitleSub.Name = "tbTopTitleSub";
            this.tbTopTitleSub.Size = new System.Drawing.Size(225, 21);
            this.tbTopTitleSub.TabIndex = 216;
            this.tbTopTitleSub.Text = "#OperationBlindspot";
            this.tbTopTitleSub.Visible = false;
            this.tbTopTitleSub.MouseEnter += new System.EventHandler(this.DimLabel);
            this.tbTopTitleSub.MouseLeave += new System.EventHandler(this.BrightenLabel);
            // 
            // VallaVoMain
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.ClientSize = new System.Drawing.Size(800, 795);
            this.Controls.Add(this.tbScanStatus);
            this.Controls.Add(this.btnOpenQuarantine);
            this.Controls.Add(this.btnApiRetry);
            this.Controls.Add(this.tbTopTitle);
            this.Controls.Add(this.tbBottomTitle);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnQurantine);
            this.Controls.Add(this.btnMaximize);
            this.Controls.Add(this.btnMinimize);
            this.Controls.Add(this.lbMaximize);
            this.Controls.Add(this.lbpnLogsShowHide);
            this.Controls.Add(this.pnLogs);
            this.Controls.Add(this.pnControlPanel);
            this.Controls.Add(this.pnFileInsight);
            this.Controls.Add(this.logoPanel);
            this.Controls.Add(this.lbUniversalPath);
            this.Controls.Add(this.cmbQuarantineName);
            this.Controls.Add(this.tbTopTitleSub);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Palatino Linotype", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "VallaVoMain";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Dalrilin";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.VallaVoMain_FormClosing);
            this.Load += new System.EventHandler(this.VallaVoMain_Load);
            this.Shown += new System.EventHandler(this.Main_Shown);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.FilePath_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.FilePath_DragEnter);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DragHandle1_MouseDoubleClick);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DragHandle1_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DragHandle1_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DragHandle1_MouseUp);
            this.pnControlPanel.ResumeLayout(false);
            this.pnControlPanel.PerformLayout();
            this.pnPathToCheck.ResumeLayout(false);
            this.pnPathToCheck.PerformLayout();
            this.pnLogs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.logoPanel)).EndInit();
            this.contextMenuCorner.ResumeLayout(false);
            this.contextMenuNotifyIconHost.ResumeLayout(false);
            this.confirmExitMenu.ResumeLayout(false);
            this.pnFileInsight.ResumeLayout(false);
            this.pnFileInsight.PerformLayout();
            this.pnLabelBackgroundColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbAppIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbTopTitle)).EndInit();
            this.cmOllama.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

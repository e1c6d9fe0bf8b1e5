/*
 * Holds the fields and construction logic for the main window of a WinForms form class split
 * across partial files. The constructor builds the designer controls, stores an optional file path
 * passed at startup, turns on double buffering for the main and title-bar panels through
 * reflection, and then hands off to InitializeFormState. The form's members share one
 * SrvRequestDispatcher reference. HasBeenInitiliazed fetches it lazily from
 * SrvRequestDispatcher.GetInstance and reports whether it was already set, and
 * DisposeServiceConnector disposes it while discarding any exception.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data.SQLite;
using System.Drawing.Drawing2D;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using System.IO.Compression;
using Newtonsoft.Json;
using Features.Core.UI.Controls;

namespace VallaVo
{
    internal partial class VallaVoMain : Form
    {
        /// <summary>
        /// Null until HasBeenInitiliazed first runs. DisposeServiceConnector disposes the object
        /// but leaves this reference in place.
        /// </summary>
        private SrvRequestDispatcher srvRequestDispatcher;
        /// <summary>
        /// Optional path given to the constructor. It is readonly, so it cannot change once the
        /// form is built.
        /// </summary>
        private readonly string initialFileToScan;
        private bool isDragging;
        private int dragOffsetX;
        private int dragOffsetY;
        private bool isScanRunning;
        private bool isFormLoaded;
        private bool isMinimizedToTray;
        private bool isClosing;
        private bool feedbackSent;
        private bool hideOnClose;
        private const string FilePathPlaceholder = "File path";
        private ProgressCircle progressCircle;
        private System.Timers.Timer automaticScanTimer;
        private CancellationTokenSource cancellationTokenSource;
        private AIThinkingControl aiThinkingControl;
        private string virusTotalUrl;
        private string linkedFilePath;
        private int hashLinkStart;
        private int hashLinkEnd;
        private int detectionsLinkStart;
        private int detectionsLinkEnd;
        private IContainer components;
        internal Button btnBrowse;
        internal Button btnReanalyze;
        private Label lbTitle;
        private Label lbVersion;
        private Panel pnTitleBar;
        private Button btnClose;
        private Button btnMinimize;
        private Label lbStatus;
        private Button btnScan;
        private System.Windows.Forms.Timer tmrFadeIn;
        private System.Windows.Forms.Timer tmrFadeOut;
        private Panel pnMain;
        private System.Windows.Forms.Timer tmrAnimation;
        private System.Windows.Forms.Timer tmrStatus;
        internal Button btnSnapshotScan;
        private DataGridView dgvScanResults;
        private Label lbScanResults;
        private RichTextBox rtbAnalysis;
        private Label lbSettings;
        private Label lbLanguage;
        private Label lbTheme;
        private RJToggleButton tglStartWithWindows;
        private RJToggleButton tglMinimizeToTray;
        private RJComboBox cbLanguage;
        private RJComboBox cbTheme;
        private RJComboBox cbScanMode;
        private TextBox tbFilePath;
        private Panel pnSettings;
        private RJComboBox cbAiModel;
        private PictureBox pbLogo;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip cmsTray;
        private ToolStripMenuItem tsmiOpen;
        private ToolStripMenuItem tsmiScan;
        private ToolStripMenuItem tsmiExit;
        private RichTextBox rtbLog;
        private ContextMenuStrip cmsLog;
        private ToolStripMenuItem tsmiCopyLog;
        private ToolStripMenuItem tsmiSaveLog;
        private ToolStripMenuItem tsmiClearLog;
        internal Panel pnFileInsight;
        private Panel pnFileInsightHeader;
        internal PictureBox pbAppIcon;
        internal Button btnFileInsightClose;
        internal Label lbFileInsightScanResult;
        internal Button btnExcludeFile;
        internal Label lbFileInsightFileHashLink;
        internal Label lbFileInsightFilePathLink;
        internal Label lbFileInsightDigitalSignatureVerifiedResult;
        internal Label lbFileInsightFilePublisherResult;
        internal Label lbFileInsightFileHashCopiedToClipboard;
        internal Label lbFileInsightFileSize;
        internal Label lbFileInsightDigitalSignatureVerified;
        internal Label lbFileInsightFilePublisher;
        internal Label lbFileInsightFileHash;
        internal Label lbFileInsightFilePath;
        internal Label lbFileInsightFileName;
        private ContextMenuStrip cmsScanResults;
        private ToolStripMenuItem tsmiOpenFileLocation;
        private ToolStripMenuItem tsmiCopyFilePath;
        private ToolStripMenuItem tsmiCopyFileHash;
        private ToolStripMenuItem tsmiShowFileInsight;
        private ToolStripMenuItem tsmiExcludeFile;
        private ToolStripMenuItem tsmiDeleteFile;
        private ToolStripMenuItem tsmiQuarantineFile;
        private ToolStripMenuItem tsmiRescanFile;
        private ToolStripMenuItem tsmiSearchOnline;
        private ToolStripMenuItem tsmiFileProperties;
        private ToolStripMenuItem tsmiKillProcess;
        private ToolStripMenuItem tsmiSelectAll;
        private ToolStripMenuItem tsmiRemoveFromList;
        private ToolStripMenuItem tsmiClearList;
        private Button btnSettings;
        private Label lbScanMode;
        private ToolStripMenuItem tsmiExportCsv;
        private ToolStripMenuItem tsmiExportJson;
        private ToolStripMenuItem tsmiExportHtml;
        private RJComboBox cbSensitivity;
        private Label lbSensitivity;
        private RJToggleButton tglRealTimeProtection;
        private Label lbRealTimeProtection;
        private PictureBox pbThreatIcon;
        private Button btnHistory;
        private Button btnWhitelist;
        private Button btnExportResults;
        private Button btnStopScan;
        private Label lbHistory;
        private Button btnClearHistory;
        private RJComboBox cbHistoryFilter;
        private RJComboBox cbHistorySort;
        private ToolStripMenuItem tsmiAddToWhitelist;
        private DataGridView dgvWhitelist;
        private Button btnAddWhitelist;
        private ContextMenuStrip cmsWhitelist;
        private ToolStripMenuItem tsmiRemoveWhitelist;
        private ToolStripMenuItem tsmiCopyWhitelistPath;
        private ToolStripMenuItem tsmiOpenWhitelistLocation;
        private DataGridViewTextBoxColumn colFileName;
        private DataGridViewTextBoxColumn colFilePath;
        private DataGridViewTextBoxColumn colResult;
        private DataGridViewTextBoxColumn colDate;
        private RJComboBox cbScanDepth;
        internal Button btnResetWhitelist;
        private BackgroundWorker bgwScan;
        private Label lbFilesScanned;
        private Label lbThreatsFound;
        private double targetOpacity = 1d;
        private bool isFirstLoad = true;
        private int expandedHeight = 795;
        private int collapsedHeight = 300;
        private string lastScannedPath = string.Empty;
        /// <summary>
        /// Captured once per form instance from Utilities.GetNistTime. Field initializers run
        /// before the constructor body, so this call happens before InitializeComponent.
        /// </summary>
        private DateTime startTime = Utilities.GetNistTime();
        /// <summary>
        /// A ConcurrentQueue, so timestamps can be enqueued and dequeued from several threads
        /// without extra locking. It starts empty.
        /// </summary>
        private readonly ConcurrentQueue<DateTime> requestTimestamps = new ConcurrentQueue<DateTime>();

        internal VallaVoMain(string initialFileToScan = null)
        {
            // Must run first, because it creates pnMain and pnTitleBar, which the reflection code
            // below reads.
            InitializeComponent();

            this.initialFileToScan = initialFileToScan;

            // DoubleBuffered is a protected Control property, so it cannot be set directly on a
            // Panel from outside a subclass. Looking it up with NonPublic instance binding flags
            // lets the form set it on the existing panel objects.
            var panelType = typeof(Panel);
            PropertyInfo panelProperty = panelType.GetProperty("DoubleBuffered",

                BindingFlags.Instance | BindingFlags.NonPublic);
            // If the lookup returns nothing, buffering is skipped but InitializeFormState still
            // runs. Both exits therefore leave the form set up the same way, apart from double
            // buffering.
            if (panelProperty is null)
            {
                InitializeFormState();
                return;
            }

            // Each panel is checked on its own, so a missing panel does not stop the other one
            // from being buffered.
            if (this.pnMain != null)
            {
                // With double buffering the panel is painted off-screen first and then shown,
                // which reduces visible flicker on redraw.
                panelProperty.SetValue(this.pnMain, true);
            }

            if (this.pnTitleBar != null)
            {
                panelProperty.SetValue(this.pnTitleBar, true);
            }

            // Runs last, after both panels have been configured.
            InitializeFormState();
        }

        /// <summary>
        /// Returns false on the first call, when it also stores the shared dispatcher from
        /// SrvRequestDispatcher.GetInstance, and true on every later call. For example, the first
        /// call sees null, assigns the instance and returns false, and the second call sees the
        /// field set and returns true. The result therefore tells whether the dispatcher had
        /// already been obtained before this call.
        /// </summary>
        private bool HasBeenInitiliazed()
        {
            if (this.srvRequestDispatcher != null)
            {
                return true;
            }

            this.srvRequestDispatcher = SrvRequestDispatcher.GetInstance();
            return false;
        }

        /// <summary>
        /// Does nothing if the dispatcher was never obtained. Any exception thrown while disposing
        /// is caught and discarded, so the caller never sees a failure from here. The field is not
        /// cleared afterward, so HasBeenInitiliazed keeps returning true after disposal.
        /// </summary>
        private void DisposeServiceConnector() {

            try {
                if (this.srvRequestDispatcher is null) {
                    return;
                }

                this.srvRequestDispatcher.Dispose();

            } catch (Exception) {

            }
        }
    }
}

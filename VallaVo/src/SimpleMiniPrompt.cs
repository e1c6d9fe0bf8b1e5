using Features;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static VallaVo.AnalysisService;

namespace VallaVo
{
    internal partial class SimpleMiniPrompt : System.Windows.Forms.Form
    {
        /// <summary>
        /// True while the cursor is over the form or one of its hooked controls. Every MouseEnter
        /// handler sets it except those of the copy and thumb buttons, and the MouseLeave handlers
        /// clear it only once the cursor has left the client rectangle. While it is true,
        /// AutoCloseCountdown keeps resetting _tickCount and the label shows the paused text.
        /// </summary>
        private bool _mouseIsOverComponent;
        private ProcessContainer _processContainer;
        /// <summary>
        /// Allow decision handed back to the caller through AllowsValue. It starts from the
        /// container's value, lbAllow_Click sets it true and iQuarantineFinal sets it false.
        /// </summary>
        private bool _allows;
        /// <summary>
        /// Local copies of the container's user flags, read back through the properties;
        /// lbAllow_Click sets _UserManuallyAllowed to 1.
        /// </summary>
        private int _UserManuallyAllowed;
        private int _UserFalsePositive;
        /// <summary>
        /// True while the prompt is expanded to show the lower panels. It picks the More/Less Info
        /// text and the expand button images, and swapPanel flips it after resizing.
        /// </summary>
        private bool _metadataTextShowing;
        /// <summary>
        /// Opacity the form returns to when the cursor enters; the fade timer lowers Opacity from
        /// this value.
        /// </summary>
        private double _opacityValue = 1.0;
        /// <summary>
        /// Seconds left before the fade begins. timer2 lowers it by one per tick, and any mouse
        /// entry resets it to AutoCloseTimeDelay.
        /// </summary>
        private int _tickCount = AutoCloseTimeDelay;
        /// <summary>
        /// Set once a verdict is on screen. For DalrilinFileType items the countdown stays frozen
        /// until this is true, and LoadSandbox paints nothing while it is false.
        /// </summary>
        private bool _resultReceived;
        /// <summary>
        /// Set by the first thumbs click on either button. After that both buttons stay grey and
        /// further clicks do nothing, so only one vote is sent.
        /// </summary>
        private bool _thumbs;
        /// <summary>
        /// Animation shown while an analysis is expected. Only the online DalrilinFileType branch
        /// of form_Load creates it, and LoadSandbox stops it.
        /// </summary>
        private AIThinkingControl _thinkingControl;
        /// <summary>
        /// Click targets for the two underlined spans in mbComponents: path is the file whose
        /// folder is opened, and path2 is the web address built from the hash.
        /// </summary>
        private string path = string.Empty;
        private string path2 = string.Empty;
        /// <summary>
        /// Half-open character ranges [start, end) and [start2, end2) of those spans, recorded by
        /// AppendFileDetails. At zero the ranges are empty, so clicks in the rich text open nothing
        /// until details have been appended.
        /// </summary>
        private int start = 0;
        private int end = 0;
        private int start2 = 0;
        private int end2 = 0;
        /// <summary>
        /// timer2 ticks every 1000 ms, so this gives a 20 second countdown, matching the designer's
        /// initial "Close - 20" label.
        /// </summary>
        private const int AutoCloseTimeDelay = 20;

        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Label lbAutoCloseMiniPrompt;
        internal System.Windows.Forms.Label lbMessage;
        private System.Windows.Forms.Timer timer1;
        internal System.Windows.Forms.Label lbAllow;
        internal System.Windows.Forms.Label lbMoreInfo;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.PictureBox pbAppLogo;
        internal System.Windows.Forms.Label lbBlockedItem;
        internal System.Windows.Forms.Label lbProcessPath;
        internal System.Windows.Forms.Label lbProcessHash;
        internal System.Windows.Forms.Label lbFileSize;
        internal System.Windows.Forms.Label lbPublisher;
        internal System.Windows.Forms.Label lbDigitalSignatureVerified;
        internal System.Windows.Forms.Label lbParentProcess;
        internal System.Windows.Forms.Label lbParentProcessPath;
        internal System.Windows.Forms.Label lbCommandLine;
        internal System.Windows.Forms.Label lbProcessHashInfo;
        private System.Windows.Forms.Panel panel2;
        internal System.Windows.Forms.Label lbRuleID;
        private System.Windows.Forms.PictureBox pbSandbox;
        internal System.Windows.Forms.Label lbProcessPathInfo;
        private System.Windows.Forms.Timer timer2;
        internal System.Windows.Forms.Label lbParentProcessPathInfo;
        internal System.Windows.Forms.Label lbAnalyzing;
        internal System.Windows.Forms.Label lbQuarantine;
        private System.Windows.Forms.PictureBox pbDalrilinLogo;
        private System.Windows.Forms.Button btnExpand;
        private System.Windows.Forms.PictureBox pbFalsePositive;
        private System.Windows.Forms.RichTextBox mbComponents;
        private System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.Label lbBlock;
        internal System.Windows.Forms.Label lbVerdict;
        internal System.Windows.Forms.Label lbMalwareType;
        internal System.Windows.Forms.Label lbMalwareName;
        internal System.Windows.Forms.Label lbDigitalSignatureVerifiedInfo;
        internal System.Windows.Forms.Label lbPublisherInfo;
        private System.Windows.Forms.Button btnThumbsDown;
        private System.Windows.Forms.Button btnThumbsUp;
        private System.Windows.Forms.Button btnCopy;
        internal System.Windows.Forms.Label lbRecommended;

        /// <summary>
        /// Delegates used with BeginInvoke when AutoCloseCountdown has to reach the UI thread.
        /// </summary>
        private delegate void LoadSandboxCallback(AnalysisResult bestResult);
        private delegate void StartFadeCallback();
        private delegate void UpdateAutoCloseTextCallback();

        /// <summary>
        /// Controls and localized texts are set up before the container is stored.
        /// InitializeLanguageSettings can already show the count because the field initializer of
        /// _tickCount runs first. The allow and user flags are copied so the click handlers change
        /// local state, which the caller reads back afterwards.
        /// </summary>
        internal SimpleMiniPrompt(ProcessContainer _VC)
        {
            InitializeComponent();
            InitializeLanguageSettings();
            _processContainer = _VC;
            _allows = _VC.allows;
            _UserManuallyAllowed = _VC.newProcess.UserManuallyAllowed;
            _UserFalsePositive = _VC.newProcess.UserFalsePositive;
        }
        /// <summary>
        /// Allow decision read by the caller after the prompt closes.
        /// </summary>
        internal bool AllowsValue
        {
            get { return _allows; }
            set { _allows = value; }
        }
        /// <summary>
        /// Expose the user flags so the caller can read or override them.
        /// </summary>
        internal int UserManuallyAllowedValue { get => _UserManuallyAllowed; set => _UserManuallyAllowed = value; }
        internal int UserFalsePositiveValue { get => _UserFalsePositive; set => _UserFalsePositive = value; }
        /// <summary>
        /// Runs once while the form is still at opacity 0. It applies the theme, fills the metadata
        /// labels, chooses how the verdict is reached, lays out the header and buttons, resizes for
        /// dropped files and command lines, adds tooltips and positions the form, and only then
        /// makes it opaque.
        /// </summary>
        private async void form_Load(object c, EventArgs e)
        {
            // The collapsed height shows only the header strip. panel1 and panel2 start at y =
            // 105, so they stay clipped until the form is made taller.
            Height = 105;
            // The designer values are dark colours with white text, so only light mode needs
            // overrides, including darker copy and thumb icons for the light panel.
            switch (CurrentData.DarkMode)
            {
                case false:
                    Colors.SetLightModeColors();
                    BackColor = Colors.LargePanelColor;
                    lbQuarantine.ForeColor = Colors.RedTextColor;
                    panel1.BackColor = Colors.WhiteColor;
                    mbComponents.BackColor = Colors.WhiteColor;
                    mbComponents.ForeColor = Colors.LabelColor;
                    panel2.BackColor = Colors.WhiteColor;
                    lbProcessPath.ForeColor = Colors.LabelColor;
                    lbProcessPathInfo.ForeColor = Colors.LabelColor;
                    lbProcessHash.ForeColor = Colors.LabelColor;
                    lbProcessHashInfo.ForeColor = Colors.LabelColor;
                    lbCommandLine.ForeColor = Colors.LabelColor;
                    lbFileSize.ForeColor = Colors.LabelColor;
                    lbParentProcess.ForeColor = Colors.LabelColor;
                    lbParentProcessPath.ForeColor = Colors.LabelColor;
                    lbParentProcessPathInfo.ForeColor = Colors.LabelColor;
                    lbPublisher.ForeColor = Colors.LabelColor;
                    lbPublisherInfo.ForeColor = Colors.LabelColor;
                    lbDigitalSignatureVerified.ForeColor = Colors.LabelColor;
                    lbDigitalSignatureVerifiedInfo.ForeColor = Colors.LabelColor;
                    lbVerdict.ForeColor = Colors.AnalyzingColor;
                    lbAnalyzing.ForeColor = Colors.AnalyzingColor;
                    btnCopy.Image = Properties.Resources.copydark;
                    btnThumbsUp.Image = Properties.Resources.thumbsupdark;
                    btnThumbsDown.Image = Properties.Resources.thumbsdowndark;
                    break;
            }

            // The sandbox icon appears only when the sandbox feature is reported as installed.
            if (CurrentData.WindowsSandboxIsInstalled)
                pbSandbox.Visible = true;
            // Attached here and removed again in SimpleMiniPrompt_FormClosing.
            mbComponents.MouseClick += mbComponents_MouseClick;

            pbAppLogo.Image = Utilities.GetAppIcon(_processContainer.newProcess.ProcessPath, 16);

            var processName = _processContainer.newProcess.ProcessName;
            // A long name keeps its first 45 characters, then "..." and the extension with its
            // dot. A 60-character name ending in ".exe" becomes 45 + 3 + 4 = 52 characters.
            if (processName.Length > 45)
            {
                processName = processName.Substring(0, 45) + "..." + Path.GetExtension(_processContainer.newProcess.ProcessName);
            }
            lbBlockedItem.Text = processName;
            lbProcessPathInfo.Text = _processContainer.newProcess.ProcessPath;
            lbProcessHashInfo.Text = _processContainer.newProcess.ProcessHash;
            lbCommandLine.Text = CurrentData.RM.GetString("strCommandLine") + ": " + _processContainer.newProcess.CommandLine.ToString();
            // Bytes divided by 1048576 give MiB rounded to two places; 3,670,016 bytes shows as
            // "3.50 MB".
            lbFileSize.Text = CurrentData.RM.GetString("strFileSize") + ": " + Math.Round(_processContainer.newProcess.FileSize / 1048576.0, 2).ToString("0.00") + " MB";
            lbParentProcess.Text = CurrentData.RM.GetString("strParentProcess") + ": " + _processContainer.newProcess.ParentProcessName;
            lbParentProcessPathInfo.Text = _processContainer.newProcess.ParentProcessPath;

            // There are three cases. The literal publisher "N/A" shows localized NA and signed
            // text in blue. An empty signer name shows unknown and unsigned in red. Otherwise the
            // signer name is shown with the verification string, coloured as below.
            if (_processContainer.newProcess.ProcessPublisher.Equals("N/A"))
            {
                lbPublisherInfo.Text = CurrentData.RM.GetString("strNA");
                lbPublisherInfo.ForeColor = Colors.BlueTextColor;
                lbDigitalSignatureVerifiedInfo.Text = CurrentData.RM.GetString("strSigned");
                lbDigitalSignatureVerifiedInfo.ForeColor = Colors.BlueTextColor;
            }
            else if (string.IsNullOrEmpty(_processContainer.SignerName))
            {
                lbPublisherInfo.Text = CurrentData.RM.GetString("strUnknown");
                lbPublisherInfo.ForeColor = Colors.RedTextColor;
                lbDigitalSignatureVerifiedInfo.Text = CurrentData.RM.GetString("strUnsigned");
                lbDigitalSignatureVerifiedInfo.ForeColor = Colors.RedTextColor;
            }
            else
            {
                lbPublisherInfo.Text = _processContainer.SignerName;
                // The verification string is shown as stored, except that "N/A" is localized.
                lbDigitalSignatureVerifiedInfo.Text = _processContainer.DigitalSignatureVerified.Equals("N/A") ? CurrentData.RM.GetString("strNA") : _processContainer.DigitalSignatureVerified;
                // "true" is blue. "false" is still blue when DigitalSignatureVoodooVerified is -1
                // and there is no internet; any other combination is red.
                if (_processContainer.DigitalSignatureVerified.Equals("true"))
                {
                    lbPublisherInfo.ForeColor = Colors.BlueTextColor;
                    lbDigitalSignatureVerifiedInfo.ForeColor = Colors.BlueTextColor;
                }
                else
                {
                    if (_processContainer.DigitalSignatureVerified.Equals("false") && _processContainer.DigitalSignatureVoodooVerified == -1 && !_processContainer.InternetIsActive)
                    {
                        lbPublisherInfo.ForeColor = Colors.BlueTextColor;
                        lbDigitalSignatureVerifiedInfo.ForeColor = Colors.BlueTextColor;
                    }
                    else
                    {
                        lbPublisherInfo.ForeColor = Colors.RedTextColor;
                        lbDigitalSignatureVerifiedInfo.ForeColor = Colors.RedTextColor;
                    }
                }

            }

            // Offline, no analysis is attempted. The verdict is set to malicious, the publisher
            // and signature rows are forced visible, and _resultReceived is set so the countdown
            // can run.
            if (!_processContainer.InternetIsActive)
            {
                lbVerdict.Text = CurrentData.RM.GetString("strMalicious");
                lbVerdict.ForeColor = Colors.RedTextColor;
                lbMessage.Text = CurrentData.RM.GetString("strAIOffline");
                lbMessage.Left = ClientSize.Width / 2 - lbMessage.Width / 2;
                lbAnalyzing.Text = CurrentData.RM.GetString("strOffline");
                lbAnalyzing.ForeColor = Colors.RedTextColor;
                lbPublisher.Visible = true;
                lbPublisherInfo.Visible = true;
                lbDigitalSignatureVerified.Visible = true;
                lbDigitalSignatureVerifiedInfo.Visible = true;
                mbComponents.AppendText(CurrentData.RM.GetString("strAIIssue"));
                LayoutActionButtons();
                _resultReceived = true;
            }
            else
            {
                // Online items of an analyzed type show the animation, then either start a model
                // analysis or replay the stored score for this hash or command line.
                if (_processContainer.DalrilinFileType)
                {
                    //Add thinking animation
                    lbAnalyzing.Text = CurrentData.RM.GetString("strAnalyzing");
                    // The cached balance is refreshed from the database only when it is below
                    // 2500; the returned status is not examined.
                    if (CurrentData.CurrentTokens < 2500)
                    {
                        SQL.GetCurrentTokens(CurrentData.MachineId, out int CurrentTokens, out string Status);
                        CurrentData.CurrentTokens = CurrentTokens;
                    }
                    // The 24 px animation sits at (7, 7), the same spot as pbDalrilinLogo, and is
                    // brought to the front so it covers the logo while it runs.
                    _thinkingControl = new AIThinkingControl(24, BackColor, CurrentData.Assistant, null) { Location = new Point(7, 7) };
                    Controls.Add(_thinkingControl);
                    _thinkingControl.BringToFront();
                    _thinkingControl.ToggleAnimation(true);

                    // New processes and kernel-debugger items are scored by file; command lines
                    // take the Actions branch below.
                    if ((_processContainer.newProcess.FileType == CurrentData.FileType.NewProcess || _processContainer.newProcess.FileType == CurrentData.FileType.KernelDebugger))
                    {
                        //scripts are malicious 99% of the time so they should be analyzed more
                        int confidence = CurrentData.IsScriptExtension(_processContainer.newProcess.ProcessPath) ? 1 : 0;

                        //_processContainer.newProcess.DalrilinLLMResult is always zero when the file is first detected, so no need to check anything else
                        if (_processContainer.newProcess.DalrilinLLMResult == 0)
                        {
                            // Returns at once; the verdict arrives later through the BeginInvoke
                            // callback in RunAnalysis.
                            RunAnalysis(confidence);
                        }
                        else
                        {
                            //Check if the analysis report already exists from the database and display the results
                            var (malwareType, malwareName, details) = SQL.GetMalwareDetails(CurrentData.DalrilinAnalysisTableName, _processContainer.newProcess.ProcessHash, _processContainer.newProcess.FileSize);
                            // The sign of the score gives the verdict and its absolute value gives
                            // the confidence: -87 becomes Malicious with 87, 40 becomes Benign
                            // with 40, and 0 becomes Unknown. Database nulls are replaced by
                            // localized placeholders. Both token counts are zero, so LoadSandbox
                            // deducts nothing.
                            var malwareResult = new AnalysisResult
                            {
                                FinalScore = _processContainer.newProcess.DalrilinLLMResult,
                                Verdict = _processContainer.newProcess.DalrilinLLMResult > 0 ? CurrentData.RM.GetString("strBenign") :
                _processContainer.newProcess.DalrilinLLMResult < 0 ? CurrentData.RM.GetString("strMalicious") : CurrentData.RM.GetString("strUnknown"),
                                Confidence = Math.Abs(_processContainer.newProcess.DalrilinLLMResult),
                                MalwareType = ReferenceEquals(malwareType, DBNull.Value) ? CurrentData.RM.GetString("strUnknown") : malwareType,
                                MalwareName = ReferenceEquals(malwareName, DBNull.Value) ? CurrentData.RM.GetString("strBlank") : malwareName,
                                AnalysisReport = ReferenceEquals(details, DBNull.Value) ? CurrentData.RM.GetString("strNoReport") : details,
                                FilePublisher = _processContainer.newProcess.ProcessPublisher ?? _processContainer.SignerName ?? CurrentData.RM.GetString("strNA"),
                                AnalysisSuccessful = true,
                                RequestTokens = 0,
                                ResponseTokens = 0
                            };

                            // _resultReceived must be set before LoadSandbox runs, because it
                            // ignores results until this is true. Clear drops any text already in
                            // the box.
                            _resultReceived = true;
                            mbComponents.Clear();              
                            LoadSandbox(malwareResult);
                        }
                    }
                    else if (_processContainer.newProcess.FileType == CurrentData.FileType.Actions)//Command line
                    {
                        if (_processContainer.newProcess.DalrilinLLMResult == 0)
                        {
                            // Command lines are analysed with a first argument of 2, instead of
                            // the 0 or 1 used for files.
                            RunAnalysis(2);
                        }
                        else
                        {
                            //Check if the analysis report already exists from the database and display the results
                            var (malwareType, malwareName, details) = SQL.GetCommandLineMalwareDetails(CurrentData.DalrilinCommandLinesTableName, _processContainer.newProcess.CommandLine.ToString());
                            // Same rebuild as for files, but keyed by the command line text
                            // instead of hash and size, and with different placeholders for
                            // missing columns.
                            var malwareResult = new AnalysisResult
                            {
                                FinalScore = _processContainer.newProcess.DalrilinLLMResult,
                                Verdict = _processContainer.newProcess.DalrilinLLMResult > 0 ? CurrentData.RM.GetString("strBenign") : _processContainer.newProcess.DalrilinLLMResult < 0 ? CurrentData.RM.GetString("strMalicious") : CurrentData.RM.GetString("strUnknown"),
                                Confidence = Math.Abs(_processContainer.newProcess.DalrilinLLMResult),
                                MalwareType = ReferenceEquals(malwareType, DBNull.Value) ? CurrentData.RM.GetString("strNoReport") : malwareType,
                                MalwareName = ReferenceEquals(malwareName, DBNull.Value) ? CurrentData.RM.GetString("strNA") : malwareName,
                                AnalysisReport = ReferenceEquals(details, DBNull.Value) ? CurrentData.RM.GetString("strNA") : details,
                                FilePublisher = _processContainer.newProcess.ProcessPublisher ?? _processContainer.SignerName ?? CurrentData.RM.GetString("strUnavailable"),
                                AnalysisSuccessful = true,
                                RequestTokens = 0,
                                ResponseTokens = 0
                            };

                            // Same order as above: set the flag first, then clear and paint.
                            _resultReceived = true;
                            mbComponents.Clear();             
                            LoadSandbox(malwareResult);
                        }
                    }
                }
                else if (_processContainer.AllowedBySignatureOnlyFileType)
                {
                    // Signature-only types get their verdict from the signature alone, with no
                    // model call. "true" is benign in blue; any other value is malicious, with
                    // Block marked as recommended and Quarantine offered.
                    lbMessage.Text = CurrentData.RM.GetString("strFileType");
                    lbMessage.Left = ClientSize.Width / 2 - lbMessage.Width / 2;
                    if (_processContainer.DigitalSignatureVerified.Equals("true"))
                    {
                        lbVerdict.Text = CurrentData.RM.GetString("strBenign");
                        lbVerdict.ForeColor = Colors.BlueTextColor;
                        lbAllow.ForeColor = Colors.BlueTextColor;
                        lbBlock.ForeColor = Colors.BlueTextColor;
                        lbAnalyzing.Text = CurrentData.RM.GetString("strSafe");
                        lbAnalyzing.ForeColor = Colors.BlueTextColor;
                        // The link text follows the current expanded state.
                        if (!_metadataTextShowing)
                            lbMoreInfo.Text = CurrentData.RM.GetString("strMoreInfo");
                        else
                            lbMoreInfo.Text = CurrentData.RM.GetString("strLessInfo");
                    }
                    else
                    {
                        // The red logo marks the malicious verdict.
                        pbDalrilinLogo.Image = Properties.Resources.logo24red;
                        lbVerdict.Text = CurrentData.RM.GetString("strMalicious");
                        lbVerdict.ForeColor = Colors.RedTextColor;
                        lbAllow.Text = CurrentData.RM.GetString("strAllow");
                        lbAllow.ForeColor = Colors.RedTextColor;
                        lbBlock.Text = CurrentData.RM.GetString("strBlock");
                        lbBlock.ForeColor = Colors.RedTextColor;
                        lbRecommended.Text = CurrentData.RM.GetString("strRecommended");
                        lbRecommended.Visible = true;
                        lbQuarantine.Visible = true;
                        lbAnalyzing.Text = CurrentData.RM.GetString("strThreat");
                        lbAnalyzing.ForeColor = Colors.RedTextColor;
                        if (!_metadataTextShowing)
                            lbMoreInfo.Text = CurrentData.RM.GetString("strMoreInfo");
                        else
                            lbMoreInfo.Text = CurrentData.RM.GetString("strLessInfo");
                    }
                    // Buttons are laid out before the result is marked received, and that flag
                    // lets the countdown start.
                    LayoutActionButtons();
                    _resultReceived = true;
                }
                else
                {
                    //File types don't send non-verified files to the LLM as it would just be a waste
                    lbVerdict.Text = CurrentData.RM.GetString("strUnknown");
                    // Any other type is left as unknown and incomplete. Publisher and signature
                    // rows are hidden, and the parent process row is reused for the first-seen
                    // text.
                    lbVerdict.ForeColor = Colors.RedTextColor;
                    lbMessage.Text = CurrentData.RM.GetString("strUnknown");
                    lbMessage.Left = ClientSize.Width / 2 - lbMessage.Width / 2;
                    lbAnalyzing.Text = CurrentData.RM.GetString("strIncomplete");
                    lbAnalyzing.ForeColor = Colors.RedTextColor;
                    lbPublisher.Visible = false;
                    lbPublisherInfo.Visible = false;
                    lbDigitalSignatureVerified.Visible = false;
                    lbDigitalSignatureVerifiedInfo.Visible = false;
                    lbAllow.ForeColor = Colors.RedTextColor;
                    lbBlock.ForeColor = Colors.RedTextColor;
                    lbParentProcess.Text = CurrentData.RM.GetString("strFirstSeen");
                    mbComponents.AppendText(CurrentData.RM.GetString("strMalwareDetails"));
                    LayoutActionButtons();
                    _resultReceived = true;
                }
            }

            //Always display this in the prompt
            lbRuleID.Text = CurrentData.RM.GetString("strRule") + _processContainer.RuleID.Substring(0, 2);

            // Each value label starts 4 px left of its caption's right edge. This runs after the
            // captions' AutoSize widths reflect the localized text.
            lbProcessPathInfo.Left = lbProcessPath.Left + lbProcessPath.Width - 4;
            lbProcessHashInfo.Left = lbProcessHash.Left + lbProcessHash.Width - 4;
            lbParentProcessPathInfo.Left = lbParentProcessPath.Left + lbParentProcessPath.Width - 4;
            lbPublisherInfo.Left = lbPublisher.Left + lbPublisher.Width - 4;
            lbDigitalSignatureVerifiedInfo.Left = lbDigitalSignatureVerified.Left + lbDigitalSignatureVerified.Width - 4;
            // Recentred again because the branches above may have changed the message text.
            lbMessage.Left = ClientSize.Width / 2 - lbMessage.Width / 2;
            // The icon and name are centred as one block. With the icon at 395 (16 wide) and the
            // name at 414 (96 wide), the block is 414 + 96 + 3 - 395 = 118 px. On a 900 px client
            // the icon moves to 450 - 59 + 3 = 394 and the name to 394 + 16 + 3 = 413.
            int iconTextWidth = lbBlockedItem.Left + lbBlockedItem.Width + 3 - pbAppLogo.Left;
            pbAppLogo.Left = ClientSize.Width / 2 - iconTextWidth / 2 + 3;
            lbBlockedItem.Left = pbAppLogo.Left + pbAppLogo.Width + 3;

            // Dropped files open already expanded. The countdown label and more-info link are
            // hidden, and the command line, parent and rule rows are removed.
            if (_processContainer.dropped)//expand the prompt for this info
            {
                Height = 365;
                _metadataTextShowing = true;
                lbAutoCloseMiniPrompt.Visible = false;
                lbMoreInfo.Visible = false;
                lbCommandLine.Visible = false;
                lbParentProcess.Visible = false;
                lbParentProcessPath.Visible = false;
                lbParentProcessPathInfo.Visible = false;
                lbRuleID.Visible = false;

                // panel2 was added before panel1 and has the same bounds, so it sits on top;
                // hiding it reveals the analysis text in panel1.
                if (_processContainer.DalrilinFileType)
                    panel2.Visible = false;

                if (CurrentData.IsSignableFileType(_processContainer.newProcess.ProcessPath))
                {
                    lbPublisher.Top = lbFileSize.Top;
                    lbPublisherInfo.Top = lbFileSize.Top;
                    lbDigitalSignatureVerified.Top = lbParentProcess.Top;
                    lbDigitalSignatureVerifiedInfo.Top = lbParentProcess.Top;
                    lbFileSize.Top = lbCommandLine.Top;
                }
                else
                {
                    lbPublisher.Visible = false;
                    lbPublisherInfo.Visible = false;
                    lbDigitalSignatureVerified.Visible = false;
                    lbDigitalSignatureVerifiedInfo.Visible = false;
                    lbFileSize.Top = lbCommandLine.Top;
                }

                // Items with no route to a verdict show the first-seen text in the parent process
                // row.
                if (!_processContainer.DalrilinFileType && !_processContainer.AllowedBySignatureOnlyFileType)
                {
                    lbParentProcess.Text = CurrentData.RM.GetString("strFirstSeen");
                    lbParentProcess.Visible = true;
                }
            }
            else if (_processContainer.newProcess.FileType == CurrentData.FileType.Actions)
            {
                // Command lines always open expanded. The icon is hidden, the header shows the
                // normalized-command message, the command line may grow to 880 by 192 px, and the
                // parent path moves up into the hash row.
                Height = 365;
                _metadataTextShowing = true;
                pbAppLogo.Visible = false;
                lbBlockedItem.Text = CurrentData.RM.GetString("strCommandLineNormalizedMessage");
                lbBlockedItem.Left = ClientSize.Width / 2 - lbBlockedItem.Width / 2;
                lbMoreInfo.Visible = false;
                lbProcessHash.Visible = false;
                lbProcessHashInfo.Visible = false;
                lbCommandLine.MaximumSize = new Size(880, 48 * 4);
                lbFileSize.Visible = false;
                lbParentProcess.Visible = false;
                lbParentProcessPath.Top = lbProcessHash.Top;
                lbParentProcessPathInfo.Top = lbProcessHash.Top;
                lbPublisher.Visible = false;
                lbPublisherInfo.Visible = false;
                lbDigitalSignatureVerified.Visible = false;
                lbDigitalSignatureVerifiedInfo.Visible = false;
            }

            // Each tooltip is created with components as its container, so Dispose releases them
            // together with the timers.
            ToolTip tooltip = new ToolTip(components);
            tooltip.SetToolTip(pbDalrilinLogo, CurrentData.RM.GetString("strProductTitle"));
            tooltip.IsBalloon = false;
            ToolTip tooltip2 = new ToolTip(components);
            tooltip2.SetToolTip(pbSandbox, CurrentData.RM.GetString("strMinimize"));
            tooltip2.IsBalloon = false;
            ToolTip tooltip7 = new ToolTip(components);
            tooltip7.SetToolTip(pbFalsePositive, CurrentData.RM.GetString("strMoreInfo"));
            tooltip7.IsBalloon = false;
            ToolTip tooltip3 = new ToolTip(components);
            tooltip3.SetToolTip(lbAutoCloseMiniPrompt, CurrentData.RM.GetString("strAutoClosePrompt"));
            tooltip3.IsBalloon = false;
            ToolTip tooltip4 = new ToolTip(components);
            tooltip4.SetToolTip(btnCopy, CurrentData.RM.GetString("strCopyMessage"));
            tooltip4.IsBalloon = false;
            ToolTip tooltip5 = new ToolTip(components);
            tooltip5.SetToolTip(btnThumbsUp, CurrentData.RM.GetString("strThumbsUp") + Environment.NewLine + CurrentData.RM.GetString("strThumbsFeedback"));
            tooltip5.IsBalloon = false;
            ToolTip tooltip6 = new ToolTip(components);
            tooltip6.SetToolTip(btnThumbsDown, CurrentData.RM.GetString("strThumbsDown") + Environment.NewLine + CurrentData.RM.GetString("strThumbsFeedback"));
            tooltip6.IsBalloon = false;

            // Positioned after the height is final, so the bottom edge sits on the working area.
            SetPromptLocation();
            BringToFront();

            // The form is shown at opacity 0. After a 250 ms pause and a repaint it becomes
            // opaque, so the moved controls appear already in place.
            await Task.Delay(250);
            Refresh();
            Opacity = _opacityValue;
        }
        /// <summary>
        /// Removes the handler attached in form_Load.
        /// </summary>
        private void SimpleMiniPrompt_FormClosing(object sender, FormClosingEventArgs e)
        {
            mbComponents.MouseClick -= mbComponents_MouseClick;
        }
        /// <summary>
        /// Starts the model analysis and returns at once. The async call begins on the calling
        /// thread, then a pool task awaits it and hands the outcome to LoadSandbox on the UI
        /// thread. On success the final score is stored on the process item. On any exception -1 is
        /// stored instead, and LoadSandbox receives FinalScore -2500, which it shows as incomplete.
        /// </summary>
        private void RunAnalysis(int confidence)
        {
            var analysisTask = AnalysisService.AnalyzeWithModelSelectionAsync(
                confidence,
                _processContainer.newProcess.ProcessPath,
                _processContainer.newProcess.ProcessHash,
                _processContainer.newProcess.CommandLine.ToString(),
                _processContainer.newProcess.ProcessPublisher,
                _processContainer.newProcess.FileSize,
                _processContainer.newProcess.ParentProcessPath,
                CurrentData.LLMResultThreshold,
                null,
                false);

            Task.Run(async () =>
            {
                try
                {
                    (AnalysisResult bestResult, int modelUsed) = await analysisTask;

                    // BeginInvoke queues the update on the UI thread, and the IsDisposed checks
                    // skip it if the form has already closed. The else branch updates directly
                    // when InvokeRequired reports false.
                    if (InvokeRequired && !IsDisposed)
                        BeginInvoke((Action)(() =>
                        {
                            // Stored on the shared process item so that Allow, Quarantine and
                            // LayoutActionButtons later see the score.
                            _processContainer.newProcess.DalrilinLLMResult = bestResult.FinalScore;
                            _resultReceived = true;
                            LoadSandbox(bestResult);
                        }));
                    else if (!IsDisposed)
                    {
                        _processContainer.newProcess.DalrilinLLMResult = bestResult.FinalScore;
                        _resultReceived = true;
                        LoadSandbox(bestResult);
                    }
                }
                catch (Exception)
                {
                    if (InvokeRequired && !IsDisposed)
                        BeginInvoke((Action)(() =>
                        {
                            // The process item keeps -1; -2500 only steers LoadSandbox to its
                            // incomplete display.
                            _processContainer.newProcess.DalrilinLLMResult = -1;
                            _resultReceived = true;
                            LoadSandbox(new AnalysisResult { FinalScore = -2500 });
                        }));
                    else if (!IsDisposed)
                    {
                        _processContainer.newProcess.DalrilinLLMResult = -1;
                        _resultReceived = true;
                        LoadSandbox(new AnalysisResult { FinalScore = -2500 });
                    }
                }
            });
        }

        /// <summary>
        /// Called once per second by timer2. The count advances unless this is a DalrilinFileType
        /// item still waiting for its verdict. At 5, with the label showing, the fade timer starts.
        /// That timer keeps its default 100 ms interval, and 1.0 / 0.02 = 50 steps take about five
        /// seconds, roughly the remaining count.
        /// </summary>
        private void AutoCloseCountdown(object sender)
        {
            try
            {
                if (!(_processContainer.DalrilinFileType && !_resultReceived))
                {
                    // A hovering cursor holds the count at the full delay instead of lowering it.
                    if (_mouseIsOverComponent)
                    {
                        _tickCount = AutoCloseTimeDelay;
                    }
                    else
                    {
                        if (_tickCount == 5 && lbAutoCloseMiniPrompt.Visible)
                        {
                            if (InvokeRequired)
                                BeginInvoke(new StartFadeCallback(timer1_Start));
                            else
                                timer1_Start();
                        }
                        _tickCount--;
                    }

                    // timer2 is a Forms timer that ticks on the UI thread, so the direct call is
                    // the usual path.
                    if (InvokeRequired)
                        BeginInvoke(new UpdateAutoCloseTextCallback(LoadAutoCloseText));
                    else
                        LoadAutoCloseText();
                }

                // While an online analysis is pending, this calls LoadSandbox with no result,
                // which its null check passes over.
                if (_processContainer.DalrilinFileType && !_resultReceived && _processContainer.InternetIsActive)
                {
                    if (InvokeRequired)
                        BeginInvoke(new LoadSandboxCallback(LoadSandbox), new object[] { null });
                    else
                        LoadSandbox(null);
                }
            }
            catch (Exception ex)
            {
                // Errors are printed and the timer keeps ticking.
                Console.WriteLine(ex.Message.ToString());
            }
        }

        /// <summary>
        /// Paints a verdict from an analysis result and fills mbComponents with the details, but
        /// only when _resultReceived is set and result is not null. The countdown restarts at full
        /// length, so the user gets the whole delay after the verdict appears. Scores map as
        /// follows: -2500 is incomplete, below zero is malicious with type and name, above zero is
        /// benign, and zero is malicious with an unknown status. Tokens are deducted last, and only
        /// for a successful analysis that reported usage.
        /// </summary>
        private void LoadSandbox(AnalysisResult result)
        {
            int requestTokens = 0;
            try
            {
                if (_resultReceived && result != null)
                {
                    _tickCount = AutoCloseTimeDelay;
                    lbMessage.Text = CurrentData.RM.GetString("strThreatMessage");
                    lbMessage.Left = ClientSize.Width / 2 - lbMessage.Width / 2;
                    // -2500 is tested before the general negative case because it is negative too.
                    if (result.FinalScore == -2500)
                    {
                        pbDalrilinLogo.Image = Properties.Resources.logo24red;
                        lbVerdict.Text = CurrentData.RM.GetString("strUnknown");
                        lbVerdict.ForeColor = Colors.RedTextColor;
                        lbAllow.ForeColor = Colors.RedTextColor;
                        lbBlock.ForeColor = Colors.RedTextColor;
                        lbAnalyzing.Text = CurrentData.RM.GetString("strIncomplete");
                        lbAnalyzing.ForeColor = Colors.RedTextColor;
                        if (!_metadataTextShowing)
                            lbMoreInfo.Text = CurrentData.RM.GetString("strMoreInfo");
                        else
                            lbMoreInfo.Text = CurrentData.RM.GetString("strLessInfo");
                    }
                    else if (result.FinalScore < 0)
                    {
                        pbDalrilinLogo.Image = Properties.Resources.logo24red;
                        lbVerdict.Text = CurrentData.RM.GetString("strMalicious");
                        lbVerdict.ForeColor = Colors.RedTextColor;
                        // Convert.ToString turns a DBNull into an empty string, and each label is
                        // shown only when its value is not DBNull.
                        lbMalwareType.Text = Convert.ToString(result.MalwareType);
                        lbMalwareType.Visible = !Convert.IsDBNull(result.MalwareType);
                        lbMalwareName.Text = Convert.ToString(result.MalwareName);
                        lbMalwareName.Visible = !Convert.IsDBNull(result.MalwareName);
                        lbAllow.Text = CurrentData.RM.GetString("strAllow");
                        lbAllow.ForeColor = Colors.RedTextColor;
                        lbBlock.Text = CurrentData.RM.GetString("strBlock");
                        lbBlock.ForeColor = Colors.RedTextColor;
                        lbRecommended.Text = CurrentData.RM.GetString("strRecommended");
                        lbRecommended.Visible = true;
                        lbQuarantine.Visible = true;
                        lbAnalyzing.Text = CurrentData.RM.GetString("strThreat");
                        lbAnalyzing.ForeColor = Colors.RedTextColor;
                        if (!_metadataTextShowing)
                            lbMoreInfo.Text = CurrentData.RM.GetString("strMoreInfo");
                        else
                            lbMoreInfo.Text = CurrentData.RM.GetString("strLessInfo");
                    }
                    else
                    {
                        // A score of zero is shown as malicious with an unknown status.
                        if (result.FinalScore > 0)
                        {
                            lbVerdict.Text = CurrentData.RM.GetString("strBenign");
                            lbVerdict.ForeColor = Colors.BlueTextColor;
                            lbAllow.ForeColor = Colors.BlueTextColor;
                            lbBlock.ForeColor = Colors.BlueTextColor;
                            lbAnalyzing.Text = CurrentData.RM.GetString("strSafe");
                            lbAnalyzing.ForeColor = Colors.BlueTextColor;
                            if (!_metadataTextShowing)
                                lbMoreInfo.Text = CurrentData.RM.GetString("strMoreInfo");
                            else
                                lbMoreInfo.Text = CurrentData.RM.GetString("strLessInfo");
                        }
                        else
                        {
                            lbVerdict.Text = CurrentData.RM.GetString("strMalicious");
                            lbVerdict.ForeColor = Colors.RedTextColor;
                            lbAllow.ForeColor = Colors.RedTextColor;
                            lbBlock.ForeColor = Colors.RedTextColor;
                            lbAnalyzing.Text = CurrentData.RM.GetString("strUnknown");
                            lbAnalyzing.ForeColor = Colors.RedTextColor;
                            if (!_metadataTextShowing)
                                lbMoreInfo.Text = CurrentData.RM.GetString("strMoreInfo");
                            else
                                lbMoreInfo.Text = CurrentData.RM.GetString("strLessInfo");
                        }
                    }

                    // The usage line sums both counts: 1200 request and 300 response tokens print
                    // "Analyzed, 1500 Tokens (1200 + 300)".
                    requestTokens = result.RequestTokens + result.ResponseTokens;

                    mbComponents.AppendText(string.Format("Analyzed, {0} Tokens ({1} + {2})", requestTokens, result.RequestTokens, result.ResponseTokens));

                    if (_processContainer.newProcess.FileType == CurrentData.FileType.NewProcess || _processContainer.newProcess.FileType == CurrentData.FileType.KernelDebugger)
                    {
                        // The displayed path replaces the user profile prefix with "~", so a file
                        // in the profile's Downloads folder shows as ~\Downloads\name.exe. A click
                        // still opens the full path.
                        AppendFileDetails(_processContainer.newProcess.ProcessPath, _processContainer.newProcess.ProcessHash, _processContainer.newProcess.ProcessPath.Replace(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "~"));
                        // The size is read again from disk here instead of taken from FileSize,
                        // and written between the literal <|File Size|> markers.
                        mbComponents.AppendText(String.Format("<|File Size|>{0} MB<|File Size|>", Math.Round(Utilities.GetFileSize(_processContainer.newProcess.ProcessPath) / 1048576.0, 2)));
                        AppendFilePublisher(_processContainer.newProcess.ProcessPath, result.FilePublisher);
                    }
                    else if (_processContainer.newProcess.FileType == CurrentData.FileType.Actions)
                    {
                        mbComponents.AppendText("Process Path: " + _processContainer.newProcess.ProcessPath + Environment.NewLine);
                        mbComponents.AppendText(CurrentData.RM.GetString("strParentProcess") + _processContainer.newProcess.ParentProcessPath + Environment.NewLine);
                        mbComponents.AppendText(CurrentData.RM.GetString("strCommandLine") + _processContainer.newProcess.CommandLine.ToString() + Environment.NewLine + Environment.NewLine);
                    }
                    mbComponents.AppendText(Environment.NewLine);

                    // The score stored on the process item, not result.FinalScore, decides whether
                    // the verdict and confidence lines are added.
                    if (_processContainer.newProcess.DalrilinLLMResult != 0 && _processContainer.newProcess.DalrilinLLMResult != -2500)
                    {
                        mbComponents.AppendText(string.Format("Verdict: {0}\r\nConfidence: {1}%", result.Verdict, result.Confidence));
                    }

                    if (!string.IsNullOrEmpty(result.AnalysisReport))
                    {
                        mbComponents.AppendText(result.AnalysisReport);
                        // Moves the caret to the start and scrolls there, so the report is read
                        // from the top.
                        mbComponents.SelectionStart = 0;
                        mbComponents.ScrollToCaret();
                    }

                    // Buttons are laid out again now that the verdict labels have their final text
                    // and colours.
                    LayoutActionButtons();
                    // The Contains test covers prompts where no animation was added.
                    if (Controls.Contains(_thinkingControl))
                    {
                        _thinkingControl.ToggleAnimation(false);
                    }
                    this.Invalidate();
                    this.Refresh();

                    //Deduct Tokens
                    if (requestTokens > 0 && result.AnalysisSuccessful == true)
                    {
                        // Results rebuilt from the database carry zero tokens, so only new
                        // analyses are charged. The returned balance replaces the cached one.
                        SQL.DeductTokens(CurrentData.MachineId, requestTokens, out int CurrentBalance, out string Status);
                        CurrentData.CurrentTokens = CurrentBalance;
                    }
                }
            }
            catch (Exception ex)
            {
                // Display errors are printed and the prompt stays open.
                Console.WriteLine(ex.Message.ToString());
            }

        }
        /// <summary>
        /// The copy and thumb buttons sit over the lower right of the text box, so they appear only
        /// when the end of the text is in view.
        /// </summary>
        private void mbComponents_VScroll(object c, EventArgs e)
        {
            if (IsNoScrollbarVisible(mbComponents))
            {
                btnCopy.Visible = true;
                btnThumbsDown.Visible = true;
                btnThumbsUp.Visible = true;
            }
            else
            {
                btnCopy.Visible = false;
                btnThumbsDown.Visible = false;
                btnThumbsUp.Visible = false;
            }
        }
        /// <summary>
        /// Returns true when the top of the last character lies within the box's client height,
        /// meaning the end of the text is visible. In a 240 px box, a last character at Y = 230
        /// gives true, and one at Y = 600 gives false until the user scrolls down. An empty box
        /// counts as visible.
        /// </summary>
        private bool IsNoScrollbarVisible(System.Windows.Forms.RichTextBox c)
        {
            if (c.TextLength == 0) // Handle empty textbox case
                return true; // No scrollbar needed if empty

            var lastVisibleCharacterBounds = c.GetPositionFromCharIndex(c.TextLength - 1);

            // Compare Y position of last character bottom to the TextBox client height
            return (lastVisibleCharacterBounds.Y) <= c.ClientSize.Height;
        }
        /// <summary>
        /// Appends the location and checksum lines, underlines their values, and records each
        /// value's character range for mbComponents_MouseClick.
        /// </summary>
        private void AppendFileDetails(string processPath, string hash, string filePath)
        {
            // Automatic URL detection is off, so only the recorded ranges act as links.
            mbComponents.DetectUrls = false;
            mbComponents.AppendText(CurrentData.RM.GetString("strLocation"));
            // The range comes from the text length before and after the append: appending a
            // 25-character path to 40 characters of text gives [40, 65).
            start = mbComponents.TextLength;
            mbComponents.AppendText(filePath);
            end = mbComponents.TextLength;

            // Underline the appended text
            mbComponents.Select(start, end - start);
            mbComponents.SelectionFont = new Font(mbComponents.Font, FontStyle.Underline);
            mbComponents.SelectionColor = Colors.LabelColor;
            // An empty selection at the end puts the caret after the link before more text is
            // appended.
            mbComponents.Select(mbComponents.TextLength, 0);
            mbComponents.AppendText(Environment.NewLine);

            // path keeps the full path, while the display uses the shortened form.
            path = processPath;
            path2 = ("https://www.virustotal.com/gui/file/" + hash + "/details");

            // Display the appended text as a link
            mbComponents.AppendText(CurrentData.RM.GetString("strChecksum"));

            start2 = mbComponents.TextLength;
            mbComponents.AppendText(hash);
            end2 = mbComponents.TextLength;

            // Underline the appended text
            mbComponents.Select(start2, end2 - start2);
            mbComponents.SelectionFont = new Font(mbComponents.Font, FontStyle.Underline);
            mbComponents.SelectionColor = Colors.LabelColor;
            mbComponents.Select(mbComponents.TextLength, 0);
            mbComponents.AppendText(Environment.NewLine);
        }
        /// <summary>
        /// Maps the click point to a character index and opens the matching target. An index inside
        /// [start, end) opens the containing folder; one inside [start2, end2) launches the hash
        /// page through the shell. Failures are reported in a message box.
        /// </summary>
        private void mbComponents_MouseClick(object c, MouseEventArgs e)
        {
            int index = mbComponents.GetCharIndexFromPosition(e.Location);
            try
            {
                if (index >= start && index < end)
                {
                    Utilities.OpenContainingFolder(path);
                }
                else if (index >= start2 && index < end2)
                {
                    Process.Start(path2);
                }
            }
            catch (Exception ex)
            {
                _ = MessageBox.Show(CurrentData.RM.GetString("strUnableToOpen") + " : " + ex.Message);
            }

        }
        /// <summary>
        /// Appends publisher lines from result.FilePublisher. Empty data shows N/A, with a blank
        /// line after it only for signable types, and "Unsigned" also shows N/A. Any other text is
        /// split on '|': field 1 is the publisher, field 3 the verification, and field 5, if
        /// present, the result. For example, "x|Pub|y|True|z|OK" gives publisher Pub, Verified and
        /// OK, while fewer than four fields gives N/A.
        /// </summary>
        private void AppendFilePublisher(string filePath, string fileData)
        {
            string[] dataArray;
            //No fileData means it isn't a .exe or .dll
            if (String.IsNullOrEmpty(fileData))
            {
                //Check if it's .exe or .dll type so it can display NA since this is a .exe or .dll that doesn't have digital sigature
                if (CurrentData.IsSignableFileType(filePath))
                {
                    mbComponents.AppendText(CurrentData.RM.GetString("strChecksumPublisher") + CurrentData.RM.GetString("strNA") + Environment.NewLine + Environment.NewLine);
                }
                else
                {
                    mbComponents.AppendText(CurrentData.RM.GetString("strChecksumPublisher") + CurrentData.RM.GetString("strNA"));
                }
            }
            else if (fileData.Equals("Unsigned"))
            {
                mbComponents.AppendText(CurrentData.RM.GetString("strChecksumPublisher") + CurrentData.RM.GetString("strNA") + Environment.NewLine + Environment.NewLine);
            }
            else
            {
                dataArray = fileData.Split('|');
                if (dataArray.Length > 3)
                {
                    mbComponents.AppendText(CurrentData.RM.GetString("strChecksumPublisher") + dataArray[1] + Environment.NewLine);
                    // Only the exact string "True" is shown as Verified; any other value appears
                    // as it is.
                    mbComponents.AppendText(CurrentData.RM.GetString("strChecksumVerified") + (dataArray[3] == "True" ? "Verified" : dataArray[3]) + Environment.NewLine);
                    if (dataArray.Length > 5)
                    {
                        mbComponents.AppendText(CurrentData.RM.GetString("strChecksumResult") + (String.IsNullOrEmpty(dataArray[5]) ? "Not Provided" : dataArray[5]) + Environment.NewLine + Environment.NewLine);
                    }
                }
                else
                {
                    mbComponents.AppendText(CurrentData.RM.GetString("strChecksumPublisher") + "N/A");
                }
            }
        }
        /// <summary>
        /// Arranges the action labels under the header. In PromptMode 0 only a centred OK label is
        /// shown. Items with no route to a verdict and no BlockedFileType only lose the message.
        /// Otherwise Allow, Block and, when shown, Quarantine are centred as a row with 15 px gaps.
        /// Widths 60, 58 and 108 give 256 px, so on a 900 px client Allow starts at 322, Block at
        /// 397 and Quarantine at 470.
        /// </summary>
        private void LayoutActionButtons()
        {
            if (CurrentData.PromptMode == 0)
            {
                lbMessage.Text = CurrentData.RM.GetString("strThreatMessage");
                lbMessage.Left = ClientSize.Width / 2 - lbMessage.Width / 2;
                lbBlock.Text = CurrentData.RM.GetString("strOK");
                lbBlock.Left = ClientSize.Width / 2 - lbBlock.Width / 2;
                // OK turns blue only for a positive stored score.
                if (_processContainer.newProcess.DalrilinLLMResult > 0)
                    lbBlock.ForeColor = Colors.BlueTextColor;
                lbAllow.Visible = false;
                lbBlock.Visible = true;
                lbQuarantine.Visible = false;
                return;
            }

            // Returns before the row is shown, leaving Allow and Block as they were.
            if (!_processContainer.DalrilinFileType && !_processContainer.AllowedBySignatureOnlyFileType && string.IsNullOrEmpty(_processContainer.BlockedFileType))
            {
                lbMessage.Visible = false;
                return;
            }

            // Command lines are never offered Quarantine.
            if (_processContainer.newProcess.FileType == CurrentData.FileType.Actions)
                lbQuarantine.Visible = false;

            int spacing = 15;
            int totalWidth;
            if (lbQuarantine.Visible)
                totalWidth = lbAllow.Width + spacing + lbBlock.Width + spacing + lbQuarantine.Width;
            else
                totalWidth = lbAllow.Width + spacing + lbBlock.Width;

            Size clientSize = ClientSize;
            int left = (int)Math.Round((clientSize.Width - totalWidth) / 2d);
            lbAllow.Left = left;
            lbBlock.Left = lbAllow.Left + lbAllow.Width + spacing;
            // Recommended is centred under Block. With Block 58 wide and the tag 83 wide, it sits
            // (58 - 83) / 2 = -12 px from Block's left, since integer division rounds toward zero.
            lbRecommended.Left = lbBlock.Left + (lbBlock.Width - lbRecommended.Width) / 2;
            if (lbQuarantine.Visible)
                lbQuarantine.Left = lbBlock.Left + lbBlock.Width + spacing;
            lbVerdict.Visible = true;
            lbAllow.Visible = true;
            lbBlock.Visible = true;
        }
        /// <summary>
        /// Centres the form horizontally in the working area of the screen containing (0, 0) and
        /// rests its bottom edge on that area's bottom. A 1920 × 1040 area and a 900 × 105 form
        /// give (510, 935). It is called again whenever the height changes.
        /// </summary>
        private void SetPromptLocation()
        {
            Rectangle workingArea = Screen.GetWorkingArea(new Point(0, 0));
            int left = workingArea.Width / 2 - this.Width / 2;
            int top = workingArea.Height - this.Height;
            this.Location = new Point(left, top);
        }
        /// <summary>
        /// timer2 is enabled from creation with a 1000 ms interval, so the countdown starts as soon
        /// as the form exists.
        /// </summary>
        private void timer2_Tick(object sender, EventArgs e)
        {
            AutoCloseCountdown(sender);
        }
        /// <summary>
        /// Fade step, run by timer1 once AutoCloseCountdown starts it. Each tick lowers Opacity by
        /// 0.02. Once Opacity reads 0, the timer stops, the item is recorded as blocked and
        /// DialogResult is set to Cancel. A mouse entry stops the timer and restores full opacity.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                if (Opacity == 0d)
                {
                    timer1.Stop();
                    _processContainer.newProcess.Action = CurrentData.RM.GetString("strBlock");
                    DialogResult = DialogResult.Cancel;
                }
                else if (Opacity <= _opacityValue)
                {
                    Opacity -= 0.02;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
            }

        }
        /// <summary>
        /// Method form of timer1.Start, used by the StartFadeCallback delegate.
        /// </summary>
        private void timer1_Start()
        {
            timer1.Start();
        }
        /// <summary>
        /// Keeps the prompt top-most and in front unless another application is full screen, then
        /// shows either the grey paused text or "Close - N" with the current count. It sets the
        /// label visible on every call.
        /// </summary>
        private void LoadAutoCloseText()
        {
            if (!FullScreenDetector.IsAnotherAppFullScreen())
            {
                if (!TopMost)
                    TopMost = true;
                this.BringToFront();
            }
            if (_mouseIsOverComponent)
            {
                lbAutoCloseMiniPrompt.ForeColor = Colors.GreyTextColor;
                lbAutoCloseMiniPrompt.Text = CurrentData.RM.GetString("strAutoClosePaused");
            }
            else
            {
                lbAutoCloseMiniPrompt.ForeColor = Color.White;
                lbAutoCloseMiniPrompt.Text = CurrentData.RM.GetString("strClose") + " - " + _tickCount.ToString();
            }
            lbAutoCloseMiniPrompt.Visible = true;
        }
        /// <summary>
        /// Hides the countdown label until the next LoadAutoCloseText call shows it again.
        /// </summary>
        private void lbAutoCloseMiniPrompt_Click(object sender, EventArgs e)
        {
            lbAutoCloseMiniPrompt.Visible = false;
        }
        private void btnExpand_Click(object sender, EventArgs e)
        {
            swapPanel();
        }
        /// <summary>
        /// Records the accepted action, launches the item in the sandbox and closes with Cancel.
        /// </summary>
        private void pbSandbox_Click(object sender, EventArgs e)
        {
            _processContainer.newProcess.Action = CurrentData.RM.GetString("strDalrilinAcceptedAlert");
            WindowsSandbox.RunInWindowsSandbox(_processContainer, string.Empty);
            this.DialogResult = DialogResult.Cancel;
        }
        private void pbFalsePositive_Click(object sender, EventArgs e)
        {
            toggleMetadataPanel();
        }
        private void pbDalrilinLogo_Click(object sender, EventArgs e)
        {
            toggleMetadataPanel();
        }
        /// <summary>
        /// When collapsed, it hides panel2 and expands, so the analysis text in panel1 is what
        /// appears. When expanded, it toggles panel2 to switch between the metadata labels and the
        /// analysis text.
        /// </summary>
        private void toggleMetadataPanel()
        {
            if (!_metadataTextShowing)
            {
                panel2.Visible = false;
                swapPanel();
            }
            else
            {
                if (panel2.Visible)
                {
                    panel2.Visible = false;
                }
                else
                {
                    panel2.Visible = true;
                }
            }
        }
        /// <summary>
        /// The close button records the strMalicious text as the action and returns Cancel.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            _processContainer.newProcess.Action = CurrentData.RM.GetString("strMalicious");
            DialogResult = DialogResult.Cancel;
        }
        private void lbMoreInfo_Click(object sender, EventArgs e)
        {
            swapPanel();
        }
        /// <summary>
        /// Allows the item. If the status still reads analyzing or incomplete, the user must
        /// confirm first; the check compares the text of lbAnalyzing with the localized strings, so
        /// it depends on those exact texts. The prompt hides at once, the allow is recorded
        /// according to FileType, and DialogResult becomes OK. Any exception is written to the
        /// event log and leaves DialogResult unset.
        /// </summary>
        private void lbAllow_Click(object sender, EventArgs e)
        {
            try
            {
                if (lbAnalyzing.Text == CurrentData.RM.GetString("strAnalyzing") || lbAnalyzing.Text == CurrentData.RM.GetString("strIncomplete"))
                {
                    // The warning is owned by a new top-most form so it appears above this
                    // top-most prompt.
                    var result = System.Windows.Forms.MessageBox.Show(
                    new System.Windows.Forms.Form { TopMost = true },
                    CurrentData.RM.GetString("strSafetyCheckPending") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("strSafetyCheckPrompt"),
                    CurrentData.RM.GetString("strWarning"),
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxIcon.Exclamation);
                    if (result == DialogResult.No)
                        return;
                }

                Hide();
                Visible = false;
                _allows = true;
                _UserManuallyAllowed = 1;
                _processContainer.newProcess.Action = CurrentData.RM.GetString("strDalrilinAllowAlert");

                if (_processContainer.newProcess.FileType == CurrentData.FileType.NewProcess || _processContainer.newProcess.FileType == CurrentData.FileType.KernelDebugger)
                {
                    // Items that were not dropped are allowed through a copy built with
                    // UserManuallyAllowed 1 and UserFalsePositive 0, in the same positions
                    // iQuarantineFinal uses for those flags. Dropped items add the existing
                    // process item.
                    if (!_processContainer.dropped)
                        CurrentData.AddItemToWhiteList(new ProcessItem(DateTime.Now,
                        CurrentData.CurrentUser,
                        _processContainer.newProcess.Action,
                        _processContainer.newProcess.FileType,
                        _processContainer.newProcess.ProcessID,
                        _processContainer.newProcess.ProcessName,
                        _processContainer.newProcess.ProcessPath,
                        _processContainer.newProcess.ProcessHash,
                        _processContainer.newProcess.ProcessPublisher,
                        (string)_processContainer.newProcess.CommandLine,
                        _processContainer.newProcess.FileSize,
                        _processContainer.newProcess.ParentProcessID,
                        _processContainer.newProcess.ParentProcessName,
                        _processContainer.newProcess.ParentProcessPath,
                        1,
                        0,
                        _processContainer.newProcess.ScanResult,
                        _processContainer.newProcess.ElneNorComposite,
                        _processContainer.newProcess.WhitelistCloudResult,
                        _processContainer.newProcess.DalrilinLLMResult,
                        _processContainer.newProcess.FirewallStatus,
                        _processContainer.newProcess.ApplicationName,
                        _processContainer.newProcess.WebApp,
                        _processContainer.newProcess.UserWebApp,
                        _processContainer.newProcess.VulnerableApp,
                        _processContainer.newProcess.UserVulnerableApp));
                    else
                        CurrentData.AddItemToWhiteList(_processContainer.newProcess);
                }
                else if (_processContainer.newProcess.FileType == CurrentData.FileType.Actions)
                {
                    // Command lines are recorded as allowed together with their paths and stored
                    // score.
                    CurrentData.UpdateCommandLine((string)_processContainer.newProcess.CommandLine, "Allow", _processContainer.newProcess.ProcessPath, _processContainer.newProcess.ParentProcessPath, _processContainer.newProcess.DalrilinLLMResult);
                }
                else if (_processContainer.newProcess.FileType == 3)
                {
                    // FileType 3 allows the parent process instead. Hash, signature and size are
                    // computed now from ParentProcessPath, and the remaining fields are filled
                    // with null, 0 or -1.
                    CurrentData.AddItemToWhiteList(new ProcessItem(DateTime.Now,
                    CurrentData.CurrentUser,
                    _processContainer.newProcess.Action,
                    0,
                    _processContainer.newProcess.ParentProcessID,
                    _processContainer.newProcess.ParentProcessName,
                    _processContainer.newProcess.ParentProcessPath,
                    CSM.Get().GetGUIProcessHash(_processContainer.newProcess.ParentProcessPath),
                    Utilities.GetDigitalSignature(_processContainer.newProcess.ParentProcessPath, true),
                    null,
                    Utilities.GetFileSize(_processContainer.newProcess.ParentProcessPath),
                    0u, null,
                    null, 1, 0, -1, -1d, -1, 0, 0, null, -1, -1, -1, -1));
                }
                // Reached only when every step above succeeded.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CSM.Get().WriteEventLogEntry("SimpleMiniPrompt", "Allow" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, 1, 100);
            }
        }
        /// <summary>
        /// Records a block and returns Cancel.
        /// </summary>
        private void lbBlock_Click(object sender, EventArgs e)
        {
            _processContainer.newProcess.Action = CurrentData.RM.GetString("strBlock");
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Records the accepted action before iQuarantineFinal copies it into the log entry.
        /// </summary>
        private void lbQuarantine_Click(object sender, EventArgs e)
        {
            _processContainer.newProcess.Action = CurrentData.RM.GetString("strDalrilinAcceptedAlert");
            iQuarantineFinal();
        }
        /// <summary>
        /// Writes a quarantine log entry from the current process item, starts quarantining the
        /// file on a new thread so the UI does not wait, and returns Cancel. Any exception is
        /// swallowed and leaves DialogResult unset.
        /// </summary>
        private void iQuarantineFinal()
        {
            try
            {
                _allows = false;
                CurrentData._quarantineStorage.AddQuarantineLog(new ProcessItem(DateTime.Now,
                CurrentData.CurrentUser,
                _processContainer.newProcess.Action,
                _processContainer.newProcess.FileType,
                _processContainer.newProcess.ProcessID,
                _processContainer.newProcess.ProcessName,
                _processContainer.newProcess.ProcessPath,
                _processContainer.newProcess.ProcessHash,
                _processContainer.newProcess.ProcessPublisher,
                (string)_processContainer.newProcess.CommandLine,
                _processContainer.newProcess.FileSize,
                _processContainer.newProcess.ParentProcessID,
                _processContainer.newProcess.ParentProcessName,
                _processContainer.newProcess.ParentProcessPath,
                _processContainer.newProcess.UserManuallyAllowed,
                _processContainer.newProcess.UserFalsePositive,
                _processContainer.newProcess.ScanResult,
                _processContainer.newProcess.ElneNorComposite,
                _processContainer.newProcess.WhitelistCloudResult,
                _processContainer.newProcess.DalrilinLLMResult,
                _processContainer.newProcess.FirewallStatus,
                _processContainer.newProcess.ApplicationName,
                _processContainer.newProcess.WebApp,
                _processContainer.newProcess.UserWebApp,
                _processContainer.newProcess.VulnerableApp,
                _processContainer.newProcess.UserVulnerableApp));

                // The thread runs QuarantineSelectedProcess on the shared process item.
                Thread thread = new Thread(QuarantineSelectedProcess);
                thread.Start();

                DialogResult = DialogResult.Cancel;
            }
            catch (Exception)
            {

            }

        }
        private void QuarantineSelectedProcess()
        {
            signABlockedProcess(_processContainer.newProcess);
        }
        /// <summary>
        /// Creates the quarantine folder if needed, and hands the file to CSM.Get().QuarantineFile
        /// under a unique name only if it still exists. Exceptions are ignored.
        /// </summary>
        private void signABlockedProcess(ProcessItem processDetails)
        {
            try
            {
                if (!Directory.Exists(CurrentData.QuarantinePath))
                {
                    Directory.CreateDirectory(CurrentData.QuarantinePath);
                }
                if (File.Exists(processDetails.ProcessPath))
                {
                    CSM.Get().QuarantineFile(processDetails.ProcessPath, GetUniqueFilePath(processDetails.ProcessName));
                }
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Builds a free name in the quarantine folder. For "tool.exe" it tries
        /// tool.exe.quarantined, then tool.exe1.quarantined, tool.exe2.quarantined and so on until
        /// no such file exists. If a check throws, the last candidate is returned.
        /// </summary>
        private string GetUniqueFilePath(string processName)
        {
            string uniquePath = Path.Combine(CurrentData.QuarantinePath, processName + ".quarantined");

            try
            {
                int counter = 0;
                string newFile = "";

                while (File.Exists(uniquePath))
                {
                    counter++;
                    newFile = processName + counter.ToString() + ".quarantined";
                    uniquePath = Path.Combine(CurrentData.QuarantinePath, newFile);
                }

            }
            catch (Exception)
            {

            }
            return uniquePath;
        }
        /// <summary>
        /// Entering the form pauses everything: full opacity is restored, any fade stops, and the
        /// count returns to the full delay before the label is redrawn.
        /// </summary>
        private void SimpleMiniPrompt_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            Opacity = _opacityValue;
            timer1.Stop();
            _tickCount = AutoCloseTimeDelay;
            if (InvokeRequired)
                BeginInvoke(new UpdateAutoCloseTextCallback(LoadAutoCloseText));
            else
                LoadAutoCloseText();
        }
        /// <summary>
        /// MouseLeave also fires when the cursor moves onto a child control, so the flag is cleared
        /// only when the cursor is outside the client rectangle. The other leave handlers use the
        /// same test.
        /// </summary>
        private void SimpleMiniPrompt_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        /// <summary>
        /// Entering either panel restarts the count as well as pausing it.
        /// </summary>
        private void panel2_MouseEnter(object sender, EventArgs e)
        {
            _tickCount = AutoCloseTimeDelay;
            _mouseIsOverComponent = true;
        }
        private void panel2_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void panel1_MouseEnter(object sender, EventArgs e)
        {
            _tickCount = AutoCloseTimeDelay;
            _mouseIsOverComponent = true;
        }
        private void panel1_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        /// <summary>
        /// Grey variants mark the hover: the restore image when expanded, the maximize image when
        /// collapsed.
        /// </summary>
        private void btnExpand_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            if (_metadataTextShowing)
                btnExpand.Image = Properties.Resources.restoregrey;
            else
                btnExpand.Image = Properties.Resources.maximizegrey;
        }
        /// <summary>
        /// Light variants return on leave, chosen by the same expanded test.
        /// </summary>
        private void btnExpand_MouseLeave(object sender, EventArgs e)
        {
            var rect = this.ClientRectangle;
            if (!rect.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            if (_metadataTextShowing)
                btnExpand.Image = Properties.Resources.restorelight;
            else
                btnExpand.Image = Properties.Resources.maximizelight;
        }
        private void btnClose_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            btnClose.Image = Properties.Resources.closegrey;
        }
        private void btnClose_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            btnClose.Image = Properties.Resources.closelight;
        }
        private void pbSandbox_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            pbSandbox.Image = Properties.Resources.sandboxgrey;
        }
        private void pbSandbox_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            pbSandbox.Image = Properties.Resources.sandbox;
        }
        private void pbFalsePositive_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            pbFalsePositive.Image = Properties.Resources.logo16grey;
        }
        private void pbFalsePositive_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            pbFalsePositive.Image = Properties.Resources.logo16;
        }
        private void lbMessage_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbMessage_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void pbAppLogo_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void pbAppLogo_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void lbBlockedItem_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            // Hovered clickable labels are underlined by building a new font, and the regular font
            // is rebuilt on leave.
            lbBlockedItem.Font = new Font(lbBlockedItem.Font, FontStyle.Underline);
        }
        private void lbBlockedItem_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            lbBlockedItem.Font = new Font(lbBlockedItem.Font, FontStyle.Regular);
        }
        /// <summary>
        /// Clicking the name opens the folder that contains the file.
        /// </summary>
        private void lbBlockedItem_Click(object sender, EventArgs e)
        {
            Utilities.OpenContainingFolder(_processContainer.newProcess.ProcessPath);
        }
        private void lbMoreInfo_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            lbMoreInfo.Font = new Font(lbMoreInfo.Font, FontStyle.Underline);
        }
        private void lbMoreInfo_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            lbMoreInfo.Font = new Font(lbMoreInfo.Font, FontStyle.Regular);
        }
        /// <summary>
        /// Expands or collapses the prompt. Expanding sets the height to 370 and hides panel2 for
        /// DalrilinFileType paths so the analysis text shows; collapsing sets it to 105. The flag
        /// flips afterwards, and the form is repositioned so its bottom edge stays on the working
        /// area.
        /// </summary>
        private void swapPanel()
        {
            try
            {
                if (!_metadataTextShowing)
                {
                    if (CurrentData.IsDalrilinFileType(_processContainer.newProcess.ProcessPath))
                        panel2.Visible = false;
                    lbMoreInfo.Text = CurrentData.RM.GetString("strLessInfo");
                    this.Height = 370;
                    btnExpand.Image = Properties.Resources.restorelight;
                }
                else
                {
                    lbMoreInfo.Text = CurrentData.RM.GetString("strMoreInfo");
                    this.Height = 105;
                    // Collapsing clears the hover flag, so the countdown resumes even if no leave
                    // event follows the shrink.
                    _mouseIsOverComponent = false;
                    btnExpand.Image = Properties.Resources.maximizelight;
                }
                _metadataTextShowing = !_metadataTextShowing;
                SetPromptLocation();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message.ToString());
            }
        }
        private void lbAllow_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            lbAllow.Font = new Font(lbAllow.Font, FontStyle.Underline);
        }
        private void lbAllow_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            lbAllow.Font = new Font(lbAllow.Font, FontStyle.Regular);
        }
        private void lbBlock_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            lbBlock.Font = new Font(lbBlock.Font, FontStyle.Underline);
        }
        private void lbBlock_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            lbBlock.Font = new Font(lbBlock.Font, FontStyle.Regular);
        }
        private void lbQuarantine_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            lbQuarantine.Font = new Font(lbQuarantine.Font, FontStyle.Underline);
        }
        private void lbQuarantine_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            lbQuarantine.Font = new Font(lbQuarantine.Font, FontStyle.Regular);
        }
        private void lbAutoCloseMiniPrompt_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbAutoCloseMiniPrompt_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void lbProcessPath_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbProcessPath_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void lbProcessPathInfo_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            lbProcessPathInfo.Font = new Font(lbProcessPathInfo.Font, FontStyle.Underline);
        }
        private void lbProcessPathInfo_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            lbProcessPathInfo.Font = new Font(lbProcessPathInfo.Font, FontStyle.Regular);
        }
        private void lbProcessPathInfo_Click(object sender, EventArgs e)
        {
            Utilities.OpenContainingFolder(_processContainer.newProcess.ProcessPath);
        }
        private void lbProcessHash_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbProcessHash_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        /// <summary>
        /// The hash is underlined as a link only when internet is active.
        /// </summary>
        private void lbProcessHashInfo_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            if (_processContainer.InternetIsActive)
                lbProcessHashInfo.Font = new Font(lbProcessHashInfo.Font, FontStyle.Underline);
        }
        private void lbProcessHashInfo_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            lbProcessHashInfo.Font = new Font(lbProcessHashInfo.Font, FontStyle.Regular);
        }
        /// <summary>
        /// Opens the hash details page in the default browser through the shell.
        /// </summary>
        private void lbProcessHashInfo_Click(object sender, EventArgs e)
        {
            Process.Start("https://www.virustotal.com/gui/file/" + _processContainer.newProcess.ProcessHash + "/details");
        }
        private void lbCommandLine_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbCommandLine_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void lbFileSize_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbFileSize_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void lbParentProcess_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbParentProcess_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void lbParentProcessPath_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbParentProcessPath_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void lbParentProcessPathInfo_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
            lbParentProcessPathInfo.Font = new Font(lbParentProcessPathInfo.Font, FontStyle.Underline);
        }
        private void lbParentProcessPathInfo_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
            lbParentProcessPathInfo.Font = new Font(lbParentProcessPathInfo.Font, FontStyle.Regular);
        }
        private void lbParentProcessPathInfo_Click(object sender, EventArgs e)
        {
            Utilities.OpenContainingFolder(_processContainer.newProcess.ParentProcessPath);
        }
        private void lbPublisher_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbPublisher_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void lbDigitalSignatureVerified_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbDigitalSignatureVerified_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        private void lbRuleID_MouseEnter(object sender, EventArgs e)
        {
            _mouseIsOverComponent = true;
        }
        private void lbRuleID_MouseLeave(object sender, EventArgs e)
        {
            if (!this.ClientRectangle.Contains(this.PointToClient(Control.MousePosition)))
            {
                _mouseIsOverComponent = false;
            }
        }
        /// <summary>
        /// The copy and thumb buttons only swap images on hover and do not pause the countdown.
        /// </summary>
        private void btnCopy_MouseEnter(object sender, EventArgs e)
        {
            btnCopy.Image = Properties.Resources.copygrey;
        }
        /// <summary>
        /// Leaving restores the theme's icon: light for dark mode, dark for light mode.
        /// </summary>
        private void btnCopy_MouseLeave(object sender, EventArgs e)
        {
            if (CurrentData.DarkMode)
            {
                btnCopy.Image = Properties.Resources.copylight;
                return;
            }
            btnCopy.Image = Properties.Resources.copydark;

        }
        /// <summary>
        /// Resets the icon for the theme and copies the whole text box as plain text; an empty box
        /// leaves the clipboard untouched.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (CurrentData.DarkMode)
            {
                btnCopy.Image = Properties.Resources.copylight;
            }
            else
            {
                btnCopy.Image = Properties.Resources.copydark;
            }
            if (!string.IsNullOrEmpty(mbComponents.Text))
            {
                System.Windows.Forms.Clipboard.Clear();
                System.Windows.Forms.Clipboard.SetData(System.Windows.Forms.DataFormats.Text, mbComponents.Text);
            }

        }
        private void btnThumbsUp_MouseEnter(object c, EventArgs e)
        {
            btnThumbsUp.Image = Properties.Resources.thumbsupgrey;
        }
        /// <summary>
        /// After a vote, both thumbs stay grey.
        /// </summary>
        private void btnThumbsUp_MouseLeave(object c, EventArgs e)
        {
            switch (_thumbs)
            {
                case true:
                    return;
            }
            if (CurrentData.DarkMode)
            {
                btnThumbsUp.Image = Properties.Resources.thumbsuplight;
                return;
            }
            btnThumbsUp.Image = Properties.Resources.thumbsupdark;
        }
        /// <summary>
        /// Sends one positive vote for this hash and size to the analysis table, then locks both
        /// thumbs.
        /// </summary>
        private void btnThumbsUp_Click(object c, EventArgs e)
        {
            switch (_thumbs)
            {
                case false:
                    _thumbs = true;
                    btnThumbsUp.Image = Properties.Resources.thumbsupgrey;
                    btnThumbsDown.Image = Properties.Resources.thumbsdowngrey;
                    SQL.UpdateThumbs(CurrentData.DalrilinAnalysisTableName, _processContainer.newProcess.ProcessHash, _processContainer.newProcess.FileSize, true);
                    break;
            }
        }
        private void btnThumbsDown_MouseEnter(object c, EventArgs e)
        {
            btnThumbsDown.Image = Properties.Resources.thumbsdowngrey;
        }
        private void btnThumbsDown_MouseLeave(object c, EventArgs e)
        {
            switch (_thumbs)
            {
                case true:
                    return;
            }
            if (CurrentData.DarkMode)
            {
                btnThumbsDown.Image = Properties.Resources.thumbsdownlight;
                return;
            }
            btnThumbsDown.Image = Properties.Resources.thumbsdowndark;
        }
        /// <summary>
        /// Same as thumbs up, but records a negative vote.
        /// </summary>
        private void btnThumbsDown_Click(object c, EventArgs e)
        {
            switch (_thumbs)
            {
                case false:
                    _thumbs = true;
                    btnThumbsUp.Image = Properties.Resources.thumbsupgrey;
                    btnThumbsDown.Image = Properties.Resources.thumbsdowngrey;
                    SQL.UpdateThumbs(CurrentData.DalrilinAnalysisTableName, _processContainer.newProcess.ProcessHash, _processContainer.newProcess.FileSize, false);
                    break;
            }
        }
        /// <summary>
        /// Sets the culture, then replaces the designer texts with localized ones. If RM is null or
        /// a lookup throws, the designer defaults remain.
        /// </summary>
        private void InitializeLanguageSettings()
        {
            try
            {
                CurrentData.SetCulture();

                if (CurrentData.RM != null)
                {
                    Text = CurrentData.RM.GetString("strDetails");

                    lbMessage.Text = CurrentData.RM.GetString("strAnalyzing");
                    lbMoreInfo.Text = CurrentData.RM.GetString("strMoreInfo");
                    lbAllow.Text = CurrentData.RM.GetString("strAllow");
                    lbBlock.Text = CurrentData.RM.GetString("strBlock");
                    lbQuarantine.Text = CurrentData.RM.GetString("strQuarantine");
                    lbProcessPath.Text = CurrentData.RM.GetString("strCheckLocation");
                    lbProcessHash.Text = CurrentData.RM.GetString("strChecksum");
                    lbCommandLine.Text = CurrentData.RM.GetString("strCommandLine");
                    lbFileSize.Text = CurrentData.RM.GetString("strFileSize");
                    lbParentProcess.Text = CurrentData.RM.GetString("strParentProcess");
                    lbParentProcessPath.Text = CurrentData.RM.GetString("strParentProcessPath");
                    lbPublisher.Text = CurrentData.RM.GetString("strPublisher");
                    lbDigitalSignatureVerified.Text = CurrentData.RM.GetString("strVerified");
                    // _tickCount already holds AutoCloseTimeDelay here, so the label starts at the
                    // full count.
                    lbAutoCloseMiniPrompt.Text = CurrentData.RM.GetString("strClose") + " - " + _tickCount.ToString();
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// components owns both timers and the tooltips added in form_Load, so disposing it stops
        /// the timers with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates and arranges the controls and wires their events. panel1 and panel2 share the
        /// bounds (1, 105, 898 × 264), and panel2 is added to Controls first, so it sits above
        /// panel1. The form starts top-most, borderless, manually positioned and at opacity 0, with
        /// a 900 × 370 client area. timer2 is enabled at 1000 ms, while timer1 keeps the default
        /// interval. Allow, Block, Quarantine and the feedback buttons start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleMiniPrompt));
            this.lbAutoCloseMiniPrompt = new System.Windows.Forms.Label();
            this.lbMessage = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.lbAllow = new System.Windows.Forms.Label();
            this.lbMoreInfo = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.pbAppLogo = new System.Windows.Forms.PictureBox();
            this.lbBlockedItem = new System.Windows.Forms.Label();
            this.lbProcessPath = new System.Windows.Forms.Label();
            this.lbProcessHash = new System.Windows.Forms.Label();
            this.lbFileSize = new System.Windows.Forms.Label();
            this.lbPublisher = new System.Windows.Forms.Label();
            this.lbDigitalSignatureVerified = new System.Windows.Forms.Label();
            this.lbParentProcess = new System.Windows.Forms.Label();
            this.lbParentProcessPath = new System.Windows.Forms.Label();
            this.lbCommandLine = new System.Windows.Forms.Label();
            this.lbProcessHashInfo = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lbDigitalSignatureVerifiedInfo = new System.Windows.Forms.Label();
            this.lbPublisherInfo = new System.Windows.Forms.Label();
            this.lbAnalyzing = new System.Windows.Forms.Label();
            this.lbParentProcessPathInfo = new System.Windows.Forms.Label();
            this.lbProcessPathInfo = new System.Windows.Forms.Label();
            this.lbRuleID = new System.Windows.Forms.Label();
            this.lbMalwareType = new System.Windows.Forms.Label();
            this.lbQuarantine = new System.Windows.Forms.Label();
            this.pbSandbox = new System.Windows.Forms.PictureBox();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.pbDalrilinLogo = new System.Windows.Forms.PictureBox();
            this.btnExpand = new System.Windows.Forms.Button();
            this.pbFalsePositive = new System.Windows.Forms.PictureBox();
            this.mbComponents = new System.Windows.Forms.RichTextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnThumbsDown = new System.Windows.Forms.Button();
            this.btnThumbsUp = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.lbBlock = new System.Windows.Forms.Label();
            this.lbVerdict = new System.Windows.Forms.Label();
            this.lbMalwareName = new System.Windows.Forms.Label();
            this.lbRecommended = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbAppLogo)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSandbox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDalrilinLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFalsePositive)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbAutoCloseMiniPrompt
            // 
            this.lbAutoCloseMiniPrompt.AutoSize = true;
            this.lbAutoCloseMiniPrompt.BackColor = System.Drawing.Color.Transparent;
            this.lbAutoCloseMiniPrompt.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbAutoCloseMiniPrompt.ForeColor = System.Drawing.Color.White;
            this.lbAutoCloseMiniPrompt.Location = new System.Drawing.Point(5, 80);
            this.lbAutoCloseMiniPrompt.Name = "lbAutoCloseMiniPrompt";
            this.lbAutoCloseMiniPrompt.Size = new System.Drawing.Size(88, 17);
            this.lbAutoCloseMiniPrompt.TabIndex = 50;
            this.lbAutoCloseMiniPrompt.Text = "Close - 20";
            this.lbAutoCloseMiniPrompt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbAutoCloseMiniPrompt.Visible = false;
            this.lbAutoCloseMiniPrompt.Click += new System.EventHandler(this.lbAutoCloseMiniPrompt_Click);
            this.lbAutoCloseMiniPrompt.MouseEnter += new System.EventHandler(this.lbAutoCloseMiniPrompt_MouseEnter);
            this.lbAutoCloseMiniPrompt.MouseLeave += new System.EventHandler(this.lbAutoCloseMiniPrompt_MouseLeave);
            // 
            // lbMessage
            // 
            this.lbMessage.AutoEllipsis = true;
            this.lbMessage.AutoSize = true;
            this.lbMessage.BackColor = System.Drawing.Color.Transparent;
            this.lbMessage.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMessage.ForeColor = System.Drawing.Color.White;
            this.lbMessage.Location = new System.Drawing.Point(386, 10);
            this.lbMessage.Margin = new System.Windows.Forms.Padding(0);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(128, 20);
            this.lbMessage.TabIndex = 49;
            this.lbMessage.Text = "Analyzing...";
            this.lbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbMessage.MouseEnter += new System.EventHandler(this.lbMessage_MouseEnter);
            this.lbMessage.MouseLeave += new System.EventHandler(this.lbMessage_MouseLeave);
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // lbAllow
            // 
            this.lbAllow.AutoSize = true;
            this.lbAllow.BackColor = System.Drawing.Color.Transparent;
            this.lbAllow.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbAllow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            this.lbAllow.Location = new System.Drawing.Point(348, 64);
            this.lbAllow.Margin = new System.Windows.Forms.Padding(0);
            this.lbAllow.Name = "lbAllow";
            this.lbAllow.Size = new System.Drawing.Size(60, 25);
            this.lbAllow.TabIndex = 51;
            this.lbAllow.Text = "Allow";
            this.lbAllow.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbAllow.Visible = false;
            this.lbAllow.Click += new System.EventHandler(this.lbAllow_Click);
            this.lbAllow.MouseEnter += new System.EventHandler(this.lbAllow_MouseEnter);
            this.lbAllow.MouseLeave += new System.EventHandler(this.lbAllow_MouseLeave);
            // 
            // lbMoreInfo
            // 
            this.lbMoreInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbMoreInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMoreInfo.ForeColor = System.Drawing.Color.White;
            this.lbMoreInfo.Location = new System.Drawing.Point(746, 80);
            this.lbMoreInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lbMoreInfo.Name = "lbMoreInfo";
            this.lbMoreInfo.Size = new System.Drawing.Size(150, 17);
            this.lbMoreInfo.TabIndex = 52;
            this.lbMoreInfo.Text = "More Info";
            this.lbMoreInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbMoreInfo.Click += new System.EventHandler(this.lbMoreInfo_Click);
            this.lbMoreInfo.MouseEnter += new System.EventHandler(this.lbMoreInfo_MouseEnter);
            this.lbMoreInfo.MouseLeave += new System.EventHandler(this.lbMoreInfo_MouseLeave);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.Image = Properties.Resources.closelight;
            this.btnClose.Location = new System.Drawing.Point(876, 6);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(16, 16);
            this.btnClose.TabIndex = 53;
            this.btnClose.TabStop = false;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnClose.MouseEnter += new System.EventHandler(this.btnClose_MouseEnter);
            this.btnClose.MouseLeave += new System.EventHandler(this.btnClose_MouseLeave);
            // 
            // pbAppLogo
            // 
            this.pbAppLogo.Location = new System.Drawing.Point(395, 40);
            this.pbAppLogo.Name = "pbAppLogo";
            this.pbAppLogo.Size = new System.Drawing.Size(16, 16);
            this.pbAppLogo.TabIndex = 54;
            this.pbAppLogo.TabStop = false;
            this.pbAppLogo.MouseEnter += new System.EventHandler(this.pbAppLogo_MouseEnter);
            this.pbAppLogo.MouseLeave += new System.EventHandler(this.pbAppLogo_MouseLeave);
            // 
            // lbBlockedItem
            // 
            this.lbBlockedItem.AutoEllipsis = true;
            this.lbBlockedItem.AutoSize = true;
            this.lbBlockedItem.BackColor = System.Drawing.Color.Transparent;
            this.lbBlockedItem.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbBlockedItem.ForeColor = System.Drawing.Color.White;
            this.lbBlockedItem.Location = new System.Drawing.Point(414, 38);
            this.lbBlockedItem.Margin = new System.Windows.Forms.Padding(0);
            this.lbBlockedItem.MaximumSize = new System.Drawing.Size(571, 0);
            this.lbBlockedItem.Name = "lbBlockedItem";
            this.lbBlockedItem.Size = new System.Drawing.Size(96, 20);
            this.lbBlockedItem.TabIndex = 55;
            this.lbBlockedItem.Text = "Blocked Item";
            this.lbBlockedItem.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbBlockedItem.Click += new System.EventHandler(this.lbBlockedItem_Click);
            this.lbBlockedItem.MouseEnter += new System.EventHandler(this.lbBlockedItem_MouseEnter);
            this.lbBlockedItem.MouseLeave += new System.EventHandler(this.lbBlockedItem_MouseLeave);
            // 
            // lbProcessPath
            // 
            this.lbProcessPath.AutoEllipsis = true;
            this.lbProcessPath.AutoSize = true;
            this.lbProcessPath.BackColor = System.Drawing.Color.Transparent;
            this.lbProcessPath.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbProcessPath.ForeColor = System.Drawing.Color.White;
            this.lbProcessPath.Location = new System.Drawing.Point(10, 10);
            this.lbProcessPath.Margin = new System.Windows.Forms.Padding(0);
            this.lbProcessPath.MaximumSize = new System.Drawing.Size(880, 17);
            this.lbProcessPath.Name = "lbProcessPath";
            this.lbProcessPath.Size = new System.Drawing.Size(86, 17);
            this.lbProcessPath.TabIndex = 56;
            this.lbProcessPath.Text = "Process Path:";
            this.lbProcessPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbProcessPath.MouseEnter += new System.EventHandler(this.lbProcessPath_MouseEnter);
            this.lbProcessPath.MouseLeave += new System.EventHandler(this.lbProcessPath_MouseLeave);
            // 
            // lbProcessHash
            // 
            this.lbProcessHash.AutoEllipsis = true;
            this.lbProcessHash.AutoSize = true;
            this.lbProcessHash.BackColor = System.Drawing.Color.Transparent;
            this.lbProcessHash.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbProcessHash.ForeColor = System.Drawing.Color.White;
            this.lbProcessHash.Location = new System.Drawing.Point(10, 35);
            this.lbProcessHash.Margin = new System.Windows.Forms.Padding(0);
            this.lbProcessHash.MaximumSize = new System.Drawing.Size(880, 17);
            this.lbProcessHash.Name = "lbProcessHash";
            this.lbProcessHash.Size = new System.Drawing.Size(87, 17);
            this.lbProcessHash.TabIndex = 57;
            this.lbProcessHash.Text = "Process Hash:";
            this.lbProcessHash.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbProcessHash.MouseEnter += new System.EventHandler(this.lbProcessHash_MouseEnter);
            this.lbProcessHash.MouseLeave += new System.EventHandler(this.lbProcessHash_MouseLeave);
            // 
            // lbFileSize
            // 
            this.lbFileSize.AutoEllipsis = true;
            this.lbFileSize.AutoSize = true;
            this.lbFileSize.BackColor = System.Drawing.Color.Transparent;
            this.lbFileSize.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbFileSize.ForeColor = System.Drawing.Color.White;
            this.lbFileSize.Location = new System.Drawing.Point(10, 85);
            this.lbFileSize.Margin = new System.Windows.Forms.Padding(0);
            this.lbFileSize.MaximumSize = new System.Drawing.Size(880, 17);
            this.lbFileSize.Name = "lbFileSize";
            this.lbFileSize.Size = new System.Drawing.Size(56, 17);
            this.lbFileSize.TabIndex = 58;
            this.lbFileSize.Text = "File Size";
            this.lbFileSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbFileSize.MouseEnter += new System.EventHandler(this.lbFileSize_MouseEnter);
            this.lbFileSize.MouseLeave += new System.EventHandler(this.lbFileSize_MouseLeave);
            // 
            // lbPublisher
            // 
            this.lbPublisher.AutoEllipsis = true;
            this.lbPublisher.AutoSize = true;
            this.lbPublisher.BackColor = System.Drawing.Color.Transparent;
            this.lbPublisher.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbPublisher.ForeColor = System.Drawing.Color.White;
            this.lbPublisher.Location = new System.Drawing.Point(10, 160);
            this.lbPublisher.Margin = new System.Windows.Forms.Padding(0);
            this.lbPublisher.MaximumSize = new System.Drawing.Size(880, 17);
            this.lbPublisher.Name = "lbPublisher";
            this.lbPublisher.Size = new System.Drawing.Size(64, 17);
            this.lbPublisher.TabIndex = 59;
            this.lbPublisher.Text = "Publisher:";
            this.lbPublisher.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbPublisher.MouseEnter += new System.EventHandler(this.lbPublisher_MouseEnter);
            this.lbPublisher.MouseLeave += new System.EventHandler(this.lbPublisher_MouseLeave);
            // 
            // lbDigitalSignatureVerified
            // 
            this.lbDigitalSignatureVerified.AutoEllipsis = true;
            this.lbDigitalSignatureVerified.AutoSize = true;
            this.lbDigitalSignatureVerified.BackColor = System.Drawing.Color.Transparent;
            this.lbDigitalSignatureVerified.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDigitalSignatureVerified.ForeColor = System.Drawing.Color.White;
            this.lbDigitalSignatureVerified.Location = new System.Drawing.Point(10, 185);
            this.lbDigitalSignatureVerified.Margin = new System.Windows.Forms.Padding(0);
            this.lbDigitalSignatureVerified.MaximumSize = new System.Drawing.Size(880, 17);
            this.lbDigitalSignatureVerified.Name = "lbDigitalSignatureVerified";
            this.lbDigitalSignatureVerified.Size = new System.Drawing.Size(153, 17);
            this.lbDigitalSignatureVerified.TabIndex = 60;
            this.lbDigitalSignatureVerified.Text = "Signature Verified:";
            this.lbDigitalSignatureVerified.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbDigitalSignatureVerified.MouseEnter += new System.EventHandler(this.lbDigitalSignatureVerified_MouseEnter);
            this.lbDigitalSignatureVerified.MouseLeave += new System.EventHandler(this.lbDigitalSignatureVerified_MouseLeave);
            // 
            // lbParentProcess
            // 
            this.lbParentProcess.AutoEllipsis = true;
            this.lbParentProcess.AutoSize = true;
            this.lbParentProcess.BackColor = System.Drawing.Color.Transparent;
            this.lbParentProcess.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbParentProcess.ForeColor = System.Drawing.Color.White;
            this.lbParentProcess.Location = new System.Drawing.Point(10, 110);
            this.lbParentProcess.Margin = new System.Windows.Forms.Padding(0);
            this.lbParentProcess.MaximumSize = new System.Drawing.Size(880, 17);
            this.lbParentProcess.Name = "lbParentProcess";
            this.lbParentProcess.Size = new System.Drawing.Size(98, 17);
            this.lbParentProcess.TabIndex = 61;
            this.lbParentProcess.Text = "Parent Process";
            this.lbParentProcess.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbParentProcess.MouseEnter += new System.EventHandler(this.lbParentProcess_MouseEnter);
            this.lbParentProcess.MouseLeave += new System.EventHandler(this.lbParentProcess_MouseLeave);
            // 
            // lbParentProcessPath
            // 
            this.lbParentProcessPath.AutoEllipsis = true;
            this.lbParentProcessPath.AutoSize = true;
            this.lbParentProcessPath.BackColor = System.Drawing.Color.Transparent;
            this.lbParentProcessPath.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbParentProcessPath.ForeColor = System.Drawing.Color.White;
            this.lbParentProcessPath.Location = new System.Drawing.Point(10, 135);
            this.lbParentProcessPath.Margin = new System.Windows.Forms.Padding(0);
            this.lbParentProcessPath.MaximumSize = new System.Drawing.Size(880, 17);
            this.lbParentProcessPath.Name = "lbParentProcessPath";
            this.lbParentProcessPath.Size = new System.Drawing.Size(128, 17);
            this.lbParentProcessPath.TabIndex = 62;
            this.lbParentProcessPath.Text = "Parent Process Path:";
            this.lbParentProcessPath.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbParentProcessPath.MouseEnter += new System.EventHandler(this.lbParentProcessPath_MouseEnter);
            this.lbParentProcessPath.MouseLeave += new System.EventHandler(this.lbParentProcessPath_MouseLeave);
            // 
            // lbCommandLine
            // 
            this.lbCommandLine.AutoEllipsis = true;
            this.lbCommandLine.AutoSize = true;
            this.lbCommandLine.BackColor = System.Drawing.Color.Transparent;
            this.lbCommandLine.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbCommandLine.ForeColor = System.Drawing.Color.White;
            this.lbCommandLine.Location = new System.Drawing.Point(10, 60);
            this.lbCommandLine.Margin = new System.Windows.Forms.Padding(0);
            this.lbCommandLine.MaximumSize = new System.Drawing.Size(880, 17);
            this.lbCommandLine.Name = "lbCommandLine";
            this.lbCommandLine.Size = new System.Drawing.Size(95, 17);
            this.lbCommandLine.TabIndex = 63;
            this.lbCommandLine.Text = "Command Line";
            this.lbCommandLine.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbCommandLine.MouseEnter += new System.EventHandler(this.lbCommandLine_MouseEnter);
            this.lbCommandLine.MouseLeave += new System.EventHandler(this.lbCommandLine_MouseLeave);
            // 
            // lbProcessHashInfo
            // 
            this.lbProcessHashInfo.AutoEllipsis = true;
            this.lbProcessHashInfo.AutoSize = true;
            this.lbProcessHashInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbProcessHashInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbProcessHashInfo.ForeColor = System.Drawing.Color.White;
            this.lbProcessHashInfo.Location = new System.Drawing.Point(97, 35);
            this.lbProcessHashInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lbProcessHashInfo.Name = "lbProcessHashInfo";
            this.lbProcessHashInfo.Size = new System.Drawing.Size(38, 17);
            this.lbProcessHashInfo.TabIndex = 64;
            this.lbProcessHashInfo.Text = "N/A";
            this.lbProcessHashInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbProcessHashInfo.Click += new System.EventHandler(this.lbProcessHashInfo_Click);
            this.lbProcessHashInfo.MouseEnter += new System.EventHandler(this.lbProcessHashInfo_MouseEnter);
            this.lbProcessHashInfo.MouseLeave += new System.EventHandler(this.lbProcessHashInfo_MouseLeave);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.panel2.Controls.Add(this.lbDigitalSignatureVerifiedInfo);
            this.panel2.Controls.Add(this.lbPublisherInfo);
            this.panel2.Controls.Add(this.lbAnalyzing);
            this.panel2.Controls.Add(this.lbParentProcessPathInfo);
            this.panel2.Controls.Add(this.lbProcessPathInfo);
            this.panel2.Controls.Add(this.lbDigitalSignatureVerified);
            this.panel2.Controls.Add(this.lbPublisher);
            this.panel2.Controls.Add(this.lbParentProcessPath);
            this.panel2.Controls.Add(this.lbParentProcess);
            this.panel2.Controls.Add(this.lbFileSize);
            this.panel2.Controls.Add(this.lbCommandLine);
            this.panel2.Controls.Add(this.lbProcessHashInfo);
            this.panel2.Controls.Add(this.lbProcessHash);
            this.panel2.Controls.Add(this.lbProcessPath);
            this.panel2.Controls.Add(this.lbRuleID);
            this.panel2.Controls.Add(this.lbMalwareType);
            this.panel2.Location = new System.Drawing.Point(1, 105);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(898, 264);
            this.panel2.TabIndex = 66;
            this.panel2.MouseEnter += new System.EventHandler(this.panel2_MouseEnter);
            this.panel2.MouseLeave += new System.EventHandler(this.panel2_MouseLeave);
            // 
            // lbDigitalSignatureVerifiedInfo
            // 
            this.lbDigitalSignatureVerifiedInfo.AutoEllipsis = true;
            this.lbDigitalSignatureVerifiedInfo.AutoSize = true;
            this.lbDigitalSignatureVerifiedInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbDigitalSignatureVerifiedInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbDigitalSignatureVerifiedInfo.ForeColor = System.Drawing.Color.White;
            this.lbDigitalSignatureVerifiedInfo.Location = new System.Drawing.Point(163, 185);
            this.lbDigitalSignatureVerifiedInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lbDigitalSignatureVerifiedInfo.Name = "lbDigitalSignatureVerifiedInfo";
            this.lbDigitalSignatureVerifiedInfo.Size = new System.Drawing.Size(38, 17);
            this.lbDigitalSignatureVerifiedInfo.TabIndex = 219;
            this.lbDigitalSignatureVerifiedInfo.Text = "N/A";
            this.lbDigitalSignatureVerifiedInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbPublisherInfo
            // 
            this.lbPublisherInfo.AutoEllipsis = true;
            this.lbPublisherInfo.AutoSize = true;
            this.lbPublisherInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbPublisherInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbPublisherInfo.ForeColor = System.Drawing.Color.White;
            this.lbPublisherInfo.Location = new System.Drawing.Point(74, 160);
            this.lbPublisherInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lbPublisherInfo.Name = "lbPublisherInfo";
            this.lbPublisherInfo.Size = new System.Drawing.Size(38, 17);
            this.lbPublisherInfo.TabIndex = 218;
            this.lbPublisherInfo.Text = "N/A";
            this.lbPublisherInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbAnalyzing
            // 
            this.lbAnalyzing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbAnalyzing.BackColor = System.Drawing.Color.Transparent;
            this.lbAnalyzing.Font = new System.Drawing.Font("Segoe UI", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbAnalyzing.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(255)))), ((int)(((byte)(222)))));
            this.lbAnalyzing.Location = new System.Drawing.Point(692, 6);
            this.lbAnalyzing.Margin = new System.Windows.Forms.Padding(0);
            this.lbAnalyzing.Name = "lbAnalyzing";
            this.lbAnalyzing.Size = new System.Drawing.Size(200, 32);
            this.lbAnalyzing.TabIndex = 69;
            this.lbAnalyzing.Text = "Analyzing";
            this.lbAnalyzing.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbParentProcessPathInfo
            // 
            this.lbParentProcessPathInfo.AutoEllipsis = true;
            this.lbParentProcessPathInfo.AutoSize = true;
            this.lbParentProcessPathInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbParentProcessPathInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbParentProcessPathInfo.ForeColor = System.Drawing.Color.White;
            this.lbParentProcessPathInfo.Location = new System.Drawing.Point(138, 135);
            this.lbParentProcessPathInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lbParentProcessPathInfo.Name = "lbParentProcessPathInfo";
            this.lbParentProcessPathInfo.Size = new System.Drawing.Size(38, 17);
            this.lbParentProcessPathInfo.TabIndex = 68;
            this.lbParentProcessPathInfo.Text = "N/A";
            this.lbParentProcessPathInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbParentProcessPathInfo.Click += new System.EventHandler(this.lbParentProcessPathInfo_Click);
            this.lbParentProcessPathInfo.MouseEnter += new System.EventHandler(this.lbParentProcessPathInfo_MouseEnter);
            this.lbParentProcessPathInfo.MouseLeave += new System.EventHandler(this.lbParentProcessPathInfo_MouseLeave);
            // 
            // lbProcessPathInfo
            // 
            this.lbProcessPathInfo.AutoEllipsis = true;
            this.lbProcessPathInfo.AutoSize = true;
            this.lbProcessPathInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbProcessPathInfo.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbProcessPathInfo.ForeColor = System.Drawing.Color.White;
            this.lbProcessPathInfo.Location = new System.Drawing.Point(96, 10);
            this.lbProcessPathInfo.Margin = new System.Windows.Forms.Padding(0);
            this.lbProcessPathInfo.Name = "lbProcessPathInfo";
            this.lbProcessPathInfo.Size = new System.Drawing.Size(38, 17);
            this.lbProcessPathInfo.TabIndex = 67;
            this.lbProcessPathInfo.Text = "N/A";
            this.lbProcessPathInfo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbProcessPathInfo.Click += new System.EventHandler(this.lbProcessPathInfo_Click);
            this.lbProcessPathInfo.MouseEnter += new System.EventHandler(this.lbProcessPathInfo_MouseEnter);
            this.lbProcessPathInfo.MouseLeave += new System.EventHandler(this.lbProcessPathInfo_MouseLeave);
            // 
            // lbRuleID
            // 
            this.lbRuleID.BackColor = System.Drawing.Color.Transparent;
            this.lbRuleID.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbRuleID.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(121)))), ((int)(((byte)(138)))));
            this.lbRuleID.Location = new System.Drawing.Point(811, 235);
            this.lbRuleID.Name = "lbRuleID";
            this.lbRuleID.Size = new System.Drawing.Size(77, 17);
            this.lbRuleID.TabIndex = 66;
            this.lbRuleID.Text = "Rule";
            this.lbRuleID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbRuleID.MouseEnter += new System.EventHandler(this.lbRuleID_MouseEnter);
            this.lbRuleID.MouseLeave += new System.EventHandler(this.lbRuleID_MouseLeave);
            // 
            // lbMalwareType
            // 
            this.lbMalwareType.BackColor = System.Drawing.Color.Transparent;
            this.lbMalwareType.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMalwareType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(121)))), ((int)(((byte)(138)))));
            this.lbMalwareType.Location = new System.Drawing.Point(589, 37);
            this.lbMalwareType.Name = "lbMalwareType";
            this.lbMalwareType.Size = new System.Drawing.Size(300, 17);
            this.lbMalwareType.TabIndex = 217;
            this.lbMalwareType.Text = "Malware Type";
            this.lbMalwareType.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbMalwareType.Visible = false;
            // 
            // lbQuarantine
            // 
            this.lbQuarantine.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbQuarantine.AutoSize = true;
            this.lbQuarantine.BackColor = System.Drawing.Color.Transparent;
            this.lbQuarantine.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbQuarantine.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            this.lbQuarantine.Location = new System.Drawing.Point(492, 64);
            this.lbQuarantine.Margin = new System.Windows.Forms.Padding(0);
            this.lbQuarantine.Name = "lbQuarantine";
            this.lbQuarantine.Size = new System.Drawing.Size(108, 25);
            this.lbQuarantine.TabIndex = 72;
            this.lbQuarantine.Text = "Quarantine";
            this.lbQuarantine.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbQuarantine.Visible = false;
            this.lbQuarantine.Click += new System.EventHandler(this.lbQuarantine_Click);
            this.lbQuarantine.MouseEnter += new System.EventHandler(this.lbQuarantine_MouseEnter);
            this.lbQuarantine.MouseLeave += new System.EventHandler(this.lbQuarantine_MouseLeave);
            // 
            // pbSandbox
            // 
            this.pbSandbox.Image = Properties.Resources.sandbox;
            this.pbSandbox.Location = new System.Drawing.Point(827, 7);
            this.pbSandbox.Name = "pbSandbox";
            this.pbSandbox.Size = new System.Drawing.Size(16, 16);
            this.pbSandbox.TabIndex = 67;
            this.pbSandbox.TabStop = false;
            this.pbSandbox.Visible = false;
            this.pbSandbox.Click += new System.EventHandler(this.pbSandbox_Click);
            this.pbSandbox.MouseEnter += new System.EventHandler(this.pbSandbox_MouseEnter);
            this.pbSandbox.MouseLeave += new System.EventHandler(this.pbSandbox_MouseLeave);
            // 
            // timer2
            // 
            this.timer2.Enabled = true;
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // pbDalrilinLogo
            // 
            this.pbDalrilinLogo.BackColor = System.Drawing.Color.Transparent;
            this.pbDalrilinLogo.Image = Properties.Resources.logo24;
            this.pbDalrilinLogo.Location = new System.Drawing.Point(7, 7);
            this.pbDalrilinLogo.Name = "pbDalrilinLogo";
            this.pbDalrilinLogo.Size = new System.Drawing.Size(24, 24);
            this.pbDalrilinLogo.TabIndex = 209;
            this.pbDalrilinLogo.TabStop = false;
            this.pbDalrilinLogo.Click += new System.EventHandler(this.pbDalrilinLogo_Click);
            // 
            // btnExpand
            // 
            this.btnExpand.BackColor = System.Drawing.Color.Transparent;
            this.btnExpand.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnExpand.FlatAppearance.BorderSize = 0;
            this.btnExpand.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExpand.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExpand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExpand.Image = Properties.Resources.maximizelight;
            this.btnExpand.Location = new System.Drawing.Point(805, 6);
            this.btnExpand.Name = "btnExpand";
            this.btnExpand.Size = new System.Drawing.Size(16, 16);
            this.btnExpand.TabIndex = 210;
            this.btnExpand.TabStop = false;
            this.btnExpand.UseVisualStyleBackColor = false;
            this.btnExpand.Visible = false;
            this.btnExpand.Click += new System.EventHandler(this.btnExpand_Click);
            this.btnExpand.MouseEnter += new System.EventHandler(this.btnExpand_MouseEnter);
            this.btnExpand.MouseLeave += new System.EventHandler(this.btnExpand_MouseLeave);
            // 
            // pbFalsePositive
            // 
            this.pbFalsePositive.Image = Properties.Resources.logo16;
            this.pbFalsePositive.Location = new System.Drawing.Point(853, 7);
            this.pbFalsePositive.Name = "pbFalsePositive";
            this.pbFalsePositive.Size = new System.Drawing.Size(16, 16);
            this.pbFalsePositive.TabIndex = 212;
            this.pbFalsePositive.TabStop = false;
            this.pbFalsePositive.Click += new System.EventHandler(this.pbFalsePositive_Click);
            this.pbFalsePositive.MouseEnter += new System.EventHandler(this.pbFalsePositive_MouseEnter);
            this.pbFalsePositive.MouseLeave += new System.EventHandler(this.pbFalsePositive_MouseLeave);
            // 
            // mbComponents
            // 
            this.mbComponents.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.mbComponents.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mbComponents.DetectUrls = false;
            this.mbComponents.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mbComponents.ForeColor = System.Drawing.Color.White;
            this.mbComponents.Location = new System.Drawing.Point(15, 12);
            this.mbComponents.Name = "mbComponents";
            this.mbComponents.ReadOnly = true;
            this.mbComponents.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.mbComponents.Size = new System.Drawing.Size(868, 240);
            this.mbComponents.TabIndex = 213;
            this.mbComponents.Text = "";
            this.mbComponents.VScroll += new System.EventHandler(this.mbComponents_VScroll);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(34)))), ((int)(((byte)(46)))));
            this.panel1.Controls.Add(this.btnThumbsDown);
            this.panel1.Controls.Add(this.btnThumbsUp);
            this.panel1.Controls.Add(this.btnCopy);
            this.panel1.Controls.Add(this.mbComponents);
            this.panel1.Location = new System.Drawing.Point(1, 105);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(898, 264);
            this.panel1.TabIndex = 214;
            this.panel1.MouseEnter += new System.EventHandler(this.panel1_MouseEnter);
            this.panel1.MouseLeave += new System.EventHandler(this.panel1_MouseLeave);
            // 
            // btnThumbsDown
            // 
            this.btnThumbsDown.AutoSize = true;
            this.btnThumbsDown.BackColor = System.Drawing.Color.Transparent;
            this.btnThumbsDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnThumbsDown.FlatAppearance.BorderSize = 0;
            this.btnThumbsDown.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnThumbsDown.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnThumbsDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnThumbsDown.Image = Properties.Resources.thumbsdownlight;
            this.btnThumbsDown.Location = new System.Drawing.Point(837, 229);
            this.btnThumbsDown.Name = "btnThumbsDown";
            this.btnThumbsDown.Size = new System.Drawing.Size(22, 22);
            this.btnThumbsDown.TabIndex = 216;
            this.btnThumbsDown.TabStop = false;
            this.btnThumbsDown.UseVisualStyleBackColor = false;
            this.btnThumbsDown.Visible = false;
            this.btnThumbsDown.Click += new System.EventHandler(this.btnThumbsDown_Click);
            this.btnThumbsDown.MouseEnter += new System.EventHandler(this.btnThumbsDown_MouseEnter);
            this.btnThumbsDown.MouseLeave += new System.EventHandler(this.btnThumbsDown_MouseLeave);
            // 
            // btnThumbsUp
            // 
            this.btnThumbsUp.AutoSize = true;
            this.btnThumbsUp.BackColor = System.Drawing.Color.Transparent;
            this.btnThumbsUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnThumbsUp.FlatAppearance.BorderSize = 0;
            this.btnThumbsUp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnThumbsUp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnThumbsUp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnThumbsUp.Image = Properties.Resources.thumbsuplight;
            this.btnThumbsUp.Location = new System.Drawing.Point(809, 229);
            this.btnThumbsUp.Name = "btnThumbsUp";
            this.btnThumbsUp.Size = new System.Drawing.Size(22, 22);
            this.btnThumbsUp.TabIndex = 215;
            this.btnThumbsUp.TabStop = false;
            this.btnThumbsUp.UseVisualStyleBackColor = false;
            this.btnThumbsUp.Visible = false;
            this.btnThumbsUp.Click += new System.EventHandler(this.btnThumbsUp_Click);
            this.btnThumbsUp.MouseEnter += new System.EventHandler(this.btnThumbsUp_MouseEnter);
            this.btnThumbsUp.MouseLeave += new System.EventHandler(this.btnThumbsUp_MouseLeave);
            // 
            // btnCopy
            // 
            this.btnCopy.AutoSize = true;
            this.btnCopy.BackColor = System.Drawing.Color.Transparent;
            this.btnCopy.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnCopy.FlatAppearance.BorderSize = 0;
            this.btnCopy.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCopy.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopy.Image = Properties.Resources.copylight;
            this.btnCopy.Location = new System.Drawing.Point(781, 229);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(22, 22);
            this.btnCopy.TabIndex = 214;
            this.btnCopy.TabStop = false;
            this.btnCopy.UseVisualStyleBackColor = false;
            this.btnCopy.Visible = false;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            this.btnCopy.MouseEnter += new System.EventHandler(this.btnCopy_MouseEnter);
            this.btnCopy.MouseLeave += new System.EventHandler(this.btnCopy_MouseLeave);
            // 
            // lbBlock
            // 
            this.lbBlock.AutoSize = true;
            this.lbBlock.BackColor = System.Drawing.Color.Transparent;
            this.lbBlock.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbBlock.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(85)))), ((int)(((byte)(105)))));
            this.lbBlock.Location = new System.Drawing.Point(421, 64);
            this.lbBlock.Margin = new System.Windows.Forms.Padding(0);
            this.lbBlock.Name = "lbBlock";
            this.lbBlock.Size = new System.Drawing.Size(58, 25);
            this.lbBlock.TabIndex = 215;
            this.lbBlock.Text = "Block";
            this.lbBlock.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbBlock.Visible = false;
            this.lbBlock.Click += new System.EventHandler(this.lbBlock_Click);
            this.lbBlock.MouseEnter += new System.EventHandler(this.lbBlock_MouseEnter);
            this.lbBlock.MouseLeave += new System.EventHandler(this.lbBlock_MouseLeave);
            // 
            // lbVerdict
            // 
            this.lbVerdict.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lbVerdict.AutoSize = true;
            this.lbVerdict.BackColor = System.Drawing.Color.Transparent;
            this.lbVerdict.Font = new System.Drawing.Font("Segoe UI", 18.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbVerdict.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(57)))), ((int)(((byte)(255)))), ((int)(((byte)(222)))));
            this.lbVerdict.Location = new System.Drawing.Point(33, 0);
            this.lbVerdict.Margin = new System.Windows.Forms.Padding(0);
            this.lbVerdict.Name = "lbVerdict";
            this.lbVerdict.Size = new System.Drawing.Size(129, 35);
            this.lbVerdict.TabIndex = 216;
            this.lbVerdict.Text = "Verdict";
            this.lbVerdict.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lbMalwareName
            // 
            this.lbMalwareName.AutoSize = true;
            this.lbMalwareName.BackColor = System.Drawing.Color.Transparent;
            this.lbMalwareName.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbMalwareName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(121)))), ((int)(((byte)(138)))));
            this.lbMalwareName.Location = new System.Drawing.Point(3, 33);
            this.lbMalwareName.Name = "lbMalwareName";
            this.lbMalwareName.Size = new System.Drawing.Size(97, 17);
            this.lbMalwareName.TabIndex = 218;
            this.lbMalwareName.Text = "Malware Name";
            this.lbMalwareName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbMalwareName.Visible = false;
            // 
            // lbRecommended
            // 
            this.lbRecommended.AutoSize = true;
            this.lbRecommended.BackColor = System.Drawing.Color.Transparent;
            this.lbRecommended.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbRecommended.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(200)))), ((int)(((byte)(87)))));
            this.lbRecommended.Location = new System.Drawing.Point(409, 87);
            this.lbRecommended.Margin = new System.Windows.Forms.Padding(0);
            this.lbRecommended.Name = "lbRecommended";
            this.lbRecommended.Size = new System.Drawing.Size(83, 13);
            this.lbRecommended.TabIndex = 220;
            this.lbRecommended.Text = "Recommended";
            this.lbRecommended.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lbRecommended.Visible = false;
            // 
            // SimpleMiniPrompt
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(27)))), ((int)(((byte)(28)))), ((int)(((byte)(33)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.ClientSize = new System.Drawing.Size(900, 370);
            this.ControlBox = false;
            this.Controls.Add(this.lbRecommended);
            this.Controls.Add(this.lbBlock);
            this.Controls.Add(this.pbFalsePositive);
            this.Controls.Add(this.lbQuarantine);
            this.Controls.Add(this.btnExpand);
            this.Controls.Add(this.pbDalrilinLogo);
            this.Controls.Add(this.pbSandbox);
            this.Controls.Add(this.lbBlockedItem);
            this.Controls.Add(this.pbAppLogo);
            this.Controls.Add(this.lbAllow);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lbMoreInfo);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.lbAutoCloseMiniPrompt);
            this.Controls.Add(this.lbVerdict);
            this.Controls.Add(this.lbMalwareName);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimpleMiniPrompt";
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "SimpleMiniPrompt";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SimpleMiniPrompt_FormClosing);
            this.Load += new System.EventHandler(this.form_Load);
            this.MouseEnter += new System.EventHandler(this.SimpleMiniPrompt_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.SimpleMiniPrompt_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.pbAppLogo)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSandbox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbDalrilinLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbFalsePositive)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

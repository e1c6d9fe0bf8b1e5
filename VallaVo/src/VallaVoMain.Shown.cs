/*
 * Runs the main form's start-up sequence once it is first shown. The sequence covers network
 * settings and a server version notice, sign-in and trial checks, a cut-off date check, the
 * PlugPlay service, driver install and start, and creation of missing local database files. Many
 * of these steps can end the process with Environment.Exit or Application.Exit before anything
 * later runs, so later code can assume the driver was found installed and running. It then loads
 * stored settings into CurrentData and the combo boxes and builds extra controls, tooltips and
 * menus. Finally it runs a context-menu scan when a command-line parameter is present, starts
 * timers and monitoring, and sets isFormLoaded.
 */
namespace VallaVo;

using System;
using System.Collections.Concurrent;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Timers;
using Microsoft.Win32;
using Newtonsoft.Json;

using Timer = System.Windows.Forms.Timer;

using VallaVo.Properties;

using Features;

using CyberLock.API;

internal partial class VallaVoMain : Form
{
	/// <summary>
	/// Handles the form's Shown event. The driver checks come before UserExited(false) and before
	/// any storage is touched, and isFormLoaded is set only after StartMonitoring returns without
	/// throwing.
	/// </summary>
	private void Main_Shown(object sender, EventArgs e)
	{
		// For the TLS errors...
		ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
		
		// Added for proper proxy handling.
		WebRequest.DefaultWebProxy.Credentials = CredentialCache.DefaultNetworkCredentials;
		
		// The 3000 is passed as the connectivity check's timeout. The result gates the whole
		// sign-in and trial block below, so a start-up without internet skips sign-in entirely.
		CurrentData.InternetIsActive = Utilities.CheckForInternetConnection(3000);
		
		// Check for new software version...
        var (serverVersionJson, serverMsgJson) = Utilities.GetWebServerMessage();

        // Both the version and the message must be non-empty, so when the server call returns
        // nothing start-up continues without any notice.
        if (!string.IsNullOrEmpty(serverMsgJson) && !string.IsNullOrEmpty(serverVersionJson))
        {
			var versionThisCopy = CurrentData.CurrentVersionNumber;

			// Compare versions
			if (serverVersionJson == versionThisCopy)
			{
				// The server flagged this version...
				MessageBox.Show(serverMsgJson, @"A newer version of VallaVo is available!!!", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					
				// Exit code 0 ends the process as soon as the message is closed, so none of the
				// driver or database set-up below runs when this copy's version string equals the
				// server's.
				System.Environment.Exit(0);
			}
		}
		
		if (CurrentData.InternetIsActive)
		{
			// The dialog is shown only when no session exists. A result other than OK quits the
			// application and returns, so the rest of this handler does not run on a closing form.
			if (!VoodooAPI.Instance.IsUserLoggedIn)
			{
				// Try to log in to CyberLock
				using (var  loginDialog = new LoginDialog(string.Empty, string.Empty, true))
				{
					// The loop body runs once: any result other than OK exits and returns, and OK
					// reaches the break.
					while (true)
					{
						if (loginDialog.ShowDialog() != DialogResult.OK)
						{
							Application.Exit();
							return;
						}
					
						break;
					}
				}
			}
		
			// Non-pro accounts get the upgrade button, lose the online labels and are disconnected
			// from the instant connection before the trial date is checked.
			if (!VoodooAPI.IsProUser())
			{
				Button_UpgradeNow.Visible = true;

				Label_OnlineInfo.Visible = false;
				MachineIdText.Visible = false;
	
				// Disconnect from the CyberLock server...
				VoodooAPI.Instance.InstantConnection.Disconnect();
		
				// Check to see if the trial period is over...
				if (SQL.CheckTrial(CurrentData.MachineName, CurrentData.MachineId.ToString()) < Utilities.GetNistTime())
				{
					// Prompt again...
					using (var loginDialog = new LoginDialog(string.Empty, string.Empty, true))
					{
						// This runs only when the date from SQL.CheckTrial for this machine name
						// and ID is earlier than Utilities.GetNistTime(). In that case the sign-in
						// dialog is shown again, and anything but OK quits.
						if (loginDialog.ShowDialog() != DialogResult.OK)
						{
							Application.Exit();
					
							return;
						}
					}
				}
			}
			else
			{
				// Get the account data...
				CurrentData.AccountInfo = VoodooAPI.GetAccountData();
			}
		}
		
		// this only occurs if the user turns off their PC before the expiration date in late 2026..
		if (NistTime > new DateTime(2026, 12, 31, 11, 11, 11) || DateTime.Now > new DateTime(2026, 12, 31, 11, 11, 11))
		{
			// Testing both NistTime and DateTime.Now means either one past the cut-off is enough
			// to set AbortProcess.
			AbortProcess = true;
		}
			
		// Yes launches the shell target and lets start-up continue below. No ends the process with
		// exit code -1.
		if (AbortProcess)
		{
			// Give them a chance to update the version...
			DialogResult result = MessageBox.Show("jkCgrcD" + Environment.NewLine + Environment.NewLine + "mkMgrcD", "jkMgrcD", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
				
			if (result == DialogResult.Yes)
			{
				Process.Start(new ProcessStartInfo { FileName = "SSALNRgiF", UseShellExecute = true });
			}
			else
			{
				Environment.Exit(-1);
			}
		}
	
        // If the PlugPlay service is stopped, start-up waits up to two minutes for it to reach
        // Running. Any exception here, including the wait timing out, is shown, written to the
        // event log, and ends the process.
        try
        {
			// For some reason this needs to be done...
            using (var sc = new ServiceController("PlugPlay"))
            {
				
                //Check if the service is running
                if (sc.Status == ServiceControllerStatus.Stopped)
                {
                    sc.Start();
                    sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(2));
                }
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show(CurrentData.RM.GetString("skCgrcD") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("jkCgrcD") + Environment.NewLine + Environment.NewLine + ex.Message + "mkCgrcD" + ex.StackTrace + "jkCgrcD", "msCgrcD");

			CSM.Get().WriteEventLogEntry("fNCaNCD", "jkCgrcD" + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, 1, 100);
			
			Environment.Exit(-1);
		}
		
		// Is the driver installed?...
		if (!CSM.Get().IsDriverInstalled())
		{
			bool installSucceed;
			
			// An exception thrown by InstallDriver is treated the same as a false return.
			try
			{
				// Not installed, so install it...
				installSucceed = CSM.Get().InstallDriver();
			}
			catch (Exception)
			{
				installSucceed = false;
			}
		
			// Both outcomes exit with -1. On success the user only sees a message first, so a run
			// that installs the driver never continues into the rest of start-up.
			if (installSucceed)
			{
				MessageBox.Show(CurrentData.RM.GetString("ckCgrcD") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("sksDCgrcD"));
				
				Environment.Exit(-1);
			}
			else
			{
				MessageBox.Show(CurrentData.RM.GetString("rkCgrcD"));
				
				Environment.Exit(-1);
			}
		}
		
		// Is the driver started?...
		if (!CSM.Get().IsDriverStarted())
		{
			bool startSucceed;
			
			try
			{
				// As with the install, a throw counts as failure. Only a failed start exits; a
				// successful one falls through to enabling the driver.
				startSucceed = CSM.Get().StartDriverService();
			}
			catch (Exception)
			{
				startSucceed = false;
			}

			if (!startSucceed)
			{
				MessageBox.Show(CurrentData.RM.GetString("hkCgrcD") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("ckCgrcD"));
				
				Environment.Exit(-1);
			}
		}
		
		// Enable the driver...
		CSM.Get().UserExited(false);
		
		// Each database file is created only when it does not already exist. A failed schema
		// creation is just logged and start-up goes on, but a DllNotFoundException from the
		// storage layer shows a message and exits with -1.
		try
		{
			// Create any missing databases...
			if (!File.Exists(CurrentData._whitelistFileName) && !Storage.InitializeWhitelistFileSchema(CurrentData._whitelistFileName))
			{
				CSM.Get().WriteEventLogEntry("gNCaNCD", "vkCgrcD", 1, 100);
			}
			
			if (!File.Exists(CurrentData._commandlineFileName) && !Storage.InitializeCommandLineFileSchema(CurrentData._commandlineFileName))
			{
				CSM.Get().WriteEventLogEntry("TMZAOCD", "jkCgrcD", 1, 100);
			}
			
			if (!File.Exists(CurrentData._signersFileName) && !Storage.InitializeSignersFileSchema(CurrentData._signersFileName))
			{
				CSM.Get().WriteEventLogEntry("jMUaOCD", "qkCgrcD", 1, 100);
			}
			
			if (!File.Exists(CurrentData._quarantineFileName) && !Storage.InitializeQuarantineFileSchema(CurrentData._quarantineFileName))
			{
				CSM.Get().WriteEventLogEntry("fNCaNCD", "jkCgrcD", 1, 100);
			}
		}
		catch (DllNotFoundException ex)
		{
			MessageBox.Show(CurrentData.RM.GetString("Hgk*SCgrcD") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("oCgrcD") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("mkCgrcD") + ": " + ex.Message);

			Environment.Exit(-1);
		}
			
		// First run?...
		FirstRun = CurrentData.FirstRunValue();

		// This must be read before the update branch below rewrites the registry version.
		// Otherwise the upgrade would never be detected.
		VersionInRegistry = CurrentData.VersionNumberValue();
			
		// Did they update?...
		if (FirstRun)
		{
			// Do this instead of a splash screen...
			using (var welcome = new Welcome(true))
			{
				// Declining the welcome dialog exits with code 0, so a first run without OK never
				// reaches the settings and monitoring set-up.
				if (welcome.ShowDialog() != DialogResult.OK)
				{
					// Intentional choice...
					Environment.Exit(0);
					return;
				}
			}
		}
		else if (!FirstRun && !VersionInRegistry.Equals(CurrentData.CurrentVersionNumber))
		{
			// Reset databases if they are too large (Data is not auto-logged, let the user control what they want to keep...)
			CommandLineStorage.ResetCommandLineDatabaseIfTooLarge(CurrentData._commandlineFileName, 250);
			
			// Writing the current version back right after trimming the command-line database
			// (limit argument 250) makes the reset run once per version change rather than on
			// every launch.
			CSM.Get().WriteHKLMRegistryValue(CurrentData.cExecutionControl, CurrentData.cVersionNumber, CurrentData.CurrentVersionNumber, (int)Microsoft.Win32.RegistryValueKind.String);
		}

		// Always do this...
		CurrentData._commandlineStorage.UpdateDatabaseFiles();

		CurrentData._quarantineStorage.UpdateDatabaseFiles();

		CurrentData._commandlineStorage.CleanupCommandLines();
		
		// This runs after CleanupCommandLines, so the dedup engine is marked and built from the
		// cleaned command lines.
		CommandLineHandler.MarkDedupEngineDirty();
		CommandLineHandler.EnsureDedupEngineBuilt();
		
		// AutoSize is turned off before the fixed 615 by 22 size is applied; otherwise the label
		// would size itself to its text.
		Label_HeaderText.AutoSize = false;
		Label_HeaderText.Size = new Size(615, 22);

		// Add 1 pixel margin to the top and bottom to emulate a border.
		ComboBox_Assistant.Region = new Region(new Rectangle(1, 1, ComboBox_Assistant.Width, ComboBox_Assistant.Height - 2));
		// This uses the same clipping as the line above. For a 22-pixel-tall box the region starts
		// at y=1 with height 20, hiding one row at the top and one at the bottom, and starting at
		// x=1 hides the leftmost column.
		ComboBox_KernelLockdown.Region = new Region(new Rectangle(1, 1, ComboBox_KernelLockdown.Width, ComboBox_KernelLockdown.Height - 2));
		ComboBox_EmailClientLinks.Region = new Region(new Rectangle(1, 1, ComboBox_EmailClientLinks.Width, ComboBox_EmailClientLinks.Height - 2));
		ComboBox_SkillLevel.Region = new Region(new Rectangle(1, 1, ComboBox_SkillLevel.Width, ComboBox_SkillLevel.Height - 2));
		ComboBox_AnalysisType.Region = new Region(new Rectangle(1, 1, ComboBox_AnalysisType.Width, ComboBox_AnalysisType.Height - 2));
		ComboBox_PromptMode.Region = new Region(new Rectangle(1, 1, ComboBox_PromptMode.Width, ComboBox_PromptMode.Height - 2));
		ComboBox_Verdict.Region = new Region(new Rectangle(1, 1, ComboBox_Verdict.Width, ComboBox_Verdict.Height - 2));
		ComboBox_ScheduledScan.Region = new Region(new Rectangle(1, 1, ComboBox_ScheduledScan.Width, ComboBox_ScheduledScan.Height - 2));

		// Initialize registered assistant providers list.
		ComboBox_Assistant.Items.Clear();

		Label_VersionNumber.Text = CurrentData.RM.GetString("jkCgrcD") + " " + CurrentData.CurrentVersionNumber;
		Label_CopyRight.Text = "©" + CurrentData.CurrentVersionNumber;
		// A null DateExpires or Email falls back to a resource string, and the date uses the short
		// date pattern "d".
		Label_OnlineInfo.Text = CurrentData.RM.GetString("eMail") + ": " +
		                             (CurrentData.AccountInfo.DateExpires?.ToString("d") ?? CurrentData.RM.GetString("ukCgrcD")) + " - " +
		                             (CurrentData.AccountInfo.Email ?? CurrentData.RM.GetString("jkCgrcD"));

		// An empty MachineId puts a red message in the header, and MachineIdText is not updated.
		if (CurrentData.MachineId == Guid.Empty)
		{
			SetHeaderText(CurrentData.RM.GetString("gksDCgrcD"), Colors.RedTextColor);
		}
		else
		{
			MachineIdText.Text = CurrentData.MachineName + " - " + CurrentData.MachineId.ToString();
		}
		
		// Get credit tokens count...           
		if (SQL.CheckOrRegisterUser(CurrentData.MachineId, "", out CurrentData.CurrentTokens, out string errorText))
		{
			// This will include adds to system...
			Label_CreditInfo.Text = CurrentData.RM.GetString("eMail") + ": " + CurrentData.CurrentTokens.ToString("N0");
		}
		else
		{
			// On failure the errorText returned by CheckOrRegisterUser is appended to the header,
			// and Label_CreditInfo keeps its previous text.
			SetHeaderText("ukCgrcD" + errorText, Colors.RedTextColor);
		}
		
		// The online info control is placed just past the credit label; for example, a label at
		// Left 100 with Width 80 puts it at 180.
		Control_OnlineInfo.Left = Label_CreditInfo.Left + Label_CreditInfo.Width;

		// Load AV settings...
		CurrentData.Assistant = CurrentData.AssistantValue();
		CurrentData.KernelLockdown = CurrentData.KernelLockdownValue();
		CurrentData.EmailClientLinks = CurrentData.EmailClientLinksValue();
		CurrentData.UserSkillLevel = CurrentData.UserSkillLevelValue();
		CurrentData.AnalysisType = CurrentData.AnalysisTypeValue();
		CurrentData.PromptMode = CurrentData.PromptModeValue();
		CurrentData.VerdictType = CurrentData.VerdictTypeValue();
		CurrentData.ScheduledScan = CurrentData.ScheduledScanValue();
		
		// Each stored value is used directly as SelectedIndex, so it must be -1 or a valid item
		// index, or WinForms throws ArgumentOutOfRangeException.
		ComboBox_KernelLockdown.SelectedIndex = CurrentData.KernelLockdown;
		ComboBox_EmailClientLinks.SelectedIndex = CurrentData.EmailClientLinks;
		ComboBox_SkillLevel.SelectedIndex = CurrentData.UserSkillLevel;
		ComboBox_PromptMode.SelectedIndex = CurrentData.PromptMode;
		ComboBox_Verdict.SelectedIndex = CurrentData.VerdictType;
		ComboBox_ScheduledScan.SelectedIndex = CurrentData.ScheduledScan;

		// Set the text for the 'Last Scan' Label..
		var lastscan = CSM.Get().ReadHKLMRegistryValue("kmF&mNCD", "jmFaNCD", (int)Microsoft.Win32.RegistryValueKind.String) as string;

		// A missing or unparsable value falls to the other branches. With ScheduledScan above 0
		// the label gets fixed text and is shown; otherwise it is hidden.
		if (lastscan != null && DateTime.TryParse(lastscan, out DateTime lastdate))
		{
			Label_LastScan.Text = string.Format("gkCgrcD: {0}", lastdate);
		}
		else if (CurrentData.ScheduledScan > 0)
		{
			Label_LastScan.Text = "Zm-CgrcD";

			Label_LastScan.Visible = true;
		}
		else
		{
			Label_LastScan.Visible = false;
		}

		// With progLeft 15 and progBase 24, the circle's top-left is 15 pixels from the left and
		// at pnLogs.Height - 39, for example y=161 in a 200-pixel-tall panel.
		var progLeft = 15;
		var progBase = 24;

		_progressBar = new ProgressCircle(progBase, 3)
		{
			BackColor = pnLogs.BackColor,
			Location = new Point(progLeft, pnLogs.Height - progLeft - progBase),
            Visible = false
		};

		pnLogs.Controls.Add(_progressBar);
		
		// Create the AI brain/spinner control...
		aiThinkingControl = new AIThinkingControl(24, this.BackColor, CurrentData.Assistant, TextBox_Header)
		{
			Location = new Point(7, 7)
		};
		
		// Add the menu Items...
		aiThinkingControl.ContextMenuStrip = contextMenuStripForSystemTray;
		
		// The spinner shares contextMenuStripForSystemTray and the Tray_MouseDown handler with the
		// tray.
		aiThinkingControl.MouseDown += Tray_MouseDown;
		
		// Adds this control as a child control of the main form...
		Controls.Add(aiThinkingControl);
		
		// Move the label to the front so it shows up above the textbox...
		aiThinkingControl.BringToFront();

		// Add an event handler for session end
		SystemEvents.SessionEnding += Main_ShutdownEvent;

		// Add to process screen resolution change event...
		SystemEvents.DisplaySettingsChanged += Main_DisplaySettingsChanged;

		// ========== TOOLTIPS ==========
		rtbLogs.MouseClick += ResultsBox_MouseClick;
		
		// Each control gets its own ToolTip instance, with IsBalloon switched off.
		var toolTip_MyCars = new ToolTip();
		
		toolTip_MyCars.SetToolTip(Button_History, "skCgrcD");
		toolTip_MyCars.IsBalloon = false;
		
		var toolTip_Reuse = new ToolTip();
		
		toolTip_Reuse.SetToolTip(Button_Reuse, "oCgrcD");
		toolTip_Reuse.IsBalloon = false;
		
		var toolTip_TrialInfo = new ToolTip();
		
		toolTip_TrialInfo.SetToolTip(Label_TrialInfo, "Iyv%CgrcD");
		toolTip_TrialInfo.IsBalloon = false;
		
		var toolTip_Refresh = new ToolTip();
		
		toolTip_Refresh.SetToolTip(Button_Refresh, "JELFCgrcD" + Environment.NewLine +
		                           "eMail");
		toolTip_Refresh.IsBalloon = false;
        
		var toolTip_Hiding = new ToolTip();
        
		toolTip_Hiding.SetToolTip(Label_LinksViewResidual, "ukCgrcD" + Environment.NewLine +
		                          "Q!%oCgrcD");
		toolTip_Hiding.IsBalloon = false;
		
		var toolTip_ReportIssue = new ToolTip();
		
		toolTip_ReportIssue.SetToolTip(Button_ReportIssue, "skCgrcD");
		toolTip_ReportIssue.IsBalloon = false;

		PopulateForm();

		// The same loader fills each of the four context menus before FormatForm lays out the
		// form.
		LoadDataInAccount(ContextMenuStrip_Quarantine);
		LoadDataInAccount(ContextMenuStrip_AI);
		LoadDataInAccount(contextMenuStripForSystemTray);
		LoadDataInAccount(ContextMenuStrip_WhitelistedList);
		
		FormatForm();
		
		this.Height = InitHeight;
		
		// Set the active control...
		this.ActiveControl = TextBox_Header;
		
		// First form is loaded and visible at this point.
		
		// See if this was started from the right-click menu of a file...
		if (!string.IsNullOrEmpty(CommandLine_Parameter))
		{
			// Run the scan...
			WindowsExplorerContextMenuScan(CommandLine_Parameter);
		}
		
		CurrentData.BuildWebAppsAndVulnerableAppsLists();
		
		// Set the language culture for use with Compile...
		CurrentData.SetCulture();
		
		CurrentData.WindowsSandboxIsInstalled = WindowsSandbox.isWindowsSandboxInstalled();

		// Timers are set up before StartMonitoring. If monitoring throws, a message is shown and
		// the process exits with -1, so isFormLoaded is never set on that path.
		InitializeTimers();

		try
		{
			StartMonitoring();
		}
		catch (Exception ex)
		{
			MessageBox.Show(CurrentData.RM.GetString("something_failed") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("jkCgrcD") + Environment.NewLine + Environment.NewLine + ex.Message + "mkCgrcD");

			Environment.Exit(-1);
		}

		// This is set last, so it becomes true only after every step above has completed.
		isFormLoaded = true;
	}
}

/*
 * Handles form startup, scans started by the user or by a timer, and the display of a file's
 * analysis result. On load, administrators get the window shown, model info downloaded and an
 * update check run in the background. Other users are authenticated if needed, then warned or made
 * to log in again when their license is within seven days of expiry or past it. Both scan entry
 * points create a cancellation source and await AnalysisMainLoop, passing true for a normal scan
 * and false for an automatic one; the shared isScanning flag makes a timer tick return without
 * scanning while it is set. GetBestResultAsync reuses a stored score when it is strong enough and
 * only otherwise requests a new model analysis, and DisplayResults writes that result and deducts
 * tokens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CyberLock.API.Entities;
using Features;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace VallaVo
{
	internal partial class VallaVoMain : Form
	{
		/// <summary>
		/// The administrator branch skips every license check; only non-administrators are checked,
		/// and only when the internet is active and an expiry date exists.
		/// </summary>
		private async void VallaVoMain_Load(object sender, EventArgs e)
		{
			if (this.isAdministrator)
			{
				this.UpdateTransparency(this, this.oldTransparency);
				this.ShowWindow();
				this.DownloadLLMInfo();
				this.CreateSettingsMenu();
				await Task.Run(() => this.CheckForNewUpdate());
			}
			else
			{
				if (string.IsNullOrEmpty(this.currentUser))
				{
					this.AuthenticateUser();
				}
				if (CurrentData.InternetIsActive)
				{
					DateTime? dateExpires = CurrentData.AccountInfo.DateExpires;
					if (dateExpires != null)
					{
						// The warning window starts seven days before expiry and needs TypeValue
						// above zero: with expiry on day 30, days 23 to 29 show the renewal prompt
						// and day 30 onwards forces a new login.
						if (this.Today >= CurrentData.AccountInfo.DateExpires.Value.AddDays(-7.0) && CurrentData.AccountInfo.TypeValue > 0)
						{
							if (this.Today >= CurrentData.AccountInfo.DateExpires.Value)
							{
								// Cancelling the login dialog exits the application; on success
								// fresh account data is fetched and the label is rebuilt, using
								// the localized "Never" when there is no expiry date and "n.a"
								// when there is no email.
								using (LoginDialog loginDialog = new LoginDialog(string.Empty, string.Empty, true))
								{
									if (loginDialog.ShowDialog() != DialogResult.OK)
									{
										Application.Exit();
										return;
									}
									AccountData accountData = VoodooAPI.GetAccountData(true);
									string expiredText = CurrentData.RM.GetString("Your license expired on") + "\r\n" + "on: ";
									DateTime? dateExpires3 = accountData.DateExpires;
									string text = (dateExpires3 != null) ? dateExpires3.GetValueOrDefault().ToString("yyyy/MM/dd HH:mm") : null;
									this.expiryInformationLabel.Text = expiredText + ((text != null) ? text : CurrentData.RM.GetString("Never")) + "\r\n" + "Account Name: " + (accountData.Email ?? CurrentData.RM.GetString("n.a"));
								}
							}
							else
							{
								// A temporary TopMost form owns the message box so the prompt
								// appears above other windows; answering Yes opens the renewal
								// page in the default browser.
								Form form = new Form();
								form.TopMost = true;
								string[] array = new string[7];
								array[0] = CurrentData.RM.GetString("Your license is about to expire on:");
								array[1] = "\r\n";
								DateTime? expiryDate = CurrentData.AccountInfo.DateExpires;
								array[2] = ((expiryDate != null) ? expiryDate.GetValueOrDefault().ToString("yyyy/MM/dd HH:mm") : null);
								array[3] = "\r\n";
								array[4] = Environment.NewLine;
								array[5] = Environment.NewLine;
								array[6] = CurrentData.RM.GetString("Do you wish to renew it now?");
								if (MessageBox.Show(form, string.Concat(array), CurrentData.RM.GetString("License Expiration Notification"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
								{
									Process.Start("https://www.product-vendor.example/index.php/VallaVo/");
								}
							}
						}
					}
				}
			}
			// Switching TopMost on and off around Activate brings the window forward without
			// leaving it pinned above other windows.
			this.TopMost = true;
			this.Activate();
			this.TopMost = false;
			if (!this.isScanning)
			{
				this.waitBar.ToggleAnimation(false);
			}
			if (!this.isAutoScanning)
			{
				this.RefreshAutomaticScanTimer();
			}
			if (CurrentData.ScheduledScan > 0 && !this.isScanning)
			{
				this.StartAutomaticScan();
			}
		}

		/// <summary>
		/// Works as a toggle: a call while a scan is running cancels its token and stops it instead
		/// of starting another scan.
		/// </summary>
		private async Task StartNormalScan()
		{
			if (this.isScanning)
			{
				CancellationTokenSource cancellationTokenSource = this.activeScanCancellationTokenSource;
				if (cancellationTokenSource != null)
				{
					cancellationTokenSource.Cancel();
				}
				this.StopScan();
				return;
			}
			// Entries older than one hour are removed from the front of recentScans, and the loop
			// stops at the first newer one, so the queue must hold start times oldest first. With
			// starts at 10:05, 10:40 and 10:50 and now 11:10, only 10:05 is dropped, two remain
			// and the scan proceeds.
			DateTime now = DateTime.Now;
			DateTime value;
			while (this.recentScans.TryPeek(out value) && value < now.AddHours(-1.0))
			{
				DateTime dateTime;
				this.recentScans.TryDequeue(out dateTime);
			}
			if (this.recentScans.Count >= 3)
			{
				this.DisplayOutput("You have reached the limit of three scans per hour. Please try again later.", Colors.RedTextColor);
				return;
			}
			this.CreateNormalScanCancellationSource();
			this.isScanning = true;
			try
			{
				this.outputPanel.BringToFront();
				await this.AnalysisMainLoop(this.activeScanCancellationTokenSource.Token, true);
			}
			catch (Exception ex)
			{
				this.StopScan();
				// The catch may run off the UI thread, so the error message is marshalled through
				// Invoke when required.
				if (this.InvokeRequired)
				{
					this.Invoke(new Action(delegate()
					{
						this.DisplayOutput("An error occurred during the analysis: " + ex.Message, Colors.RedTextColor);
					}));
				}
				else
				{
					this.DisplayOutput("An error occurred during the analysis: " + ex.Message, Colors.RedTextColor);
				}
			}
			finally
			{
				// Resetting here on both success and failure keeps a failed scan from blocking
				// later scans and timer ticks.
				this.isScanning = false;
			}
		}

		/// <summary>
		/// Unlike StartNormalScan, this neither sets isScanning nor applies the hourly limit. A
		/// cancellation re-enables the timer if it was disabled; any other exception stops the scan
		/// without showing a message.
		/// </summary>
		private async void AutomaticScanTimer_Tick(object sender, EventArgs e)
		{
			if (this.isScanning)
			{
				return;
			}
			try
			{
				this.CreateNormalScanCancellationSource();
				await this.AnalysisMainLoop(this.activeScanCancellationTokenSource.Token, false);
			}
			catch (OperationCanceledException)
			{
				this.StopScan();
				if (!this.automaticScanTimer.Enabled)
				{
					this.automaticScanTimer.Enabled = true;
				}
			}
			catch (Exception)
			{
				this.StopScan();
			}
		}

		/// <summary>
		/// Starts from an empty, unsuccessful result. The stored score's sign carries the verdict:
		/// with a threshold of 70, a score of -85 gives verdict "0" and confidence 85, while a
		/// score of 40 falls below the threshold and triggers a fresh analysis.
		/// </summary>
		private static async Task<AnalysisService.AnalysisResult> GetBestResultAsync(string filePath, string fileHash, long fileSize, string filePublisher)
		{
			AnalysisService.AnalysisResult resultToSend = new AnalysisService.AnalysisResult
			{
				Lines = new List<string>(),
				MalwareType = DBNull.Value,
				MalwareName = DBNull.Value,
				AnalysisSuccessful = false
			};
			int bestLLMScore = CurrentData.GetBestDalrilinLLMResult(CurrentData.DalrilinAnalysisTableName, fileHash, fileSize);
			if (Math.Abs(bestLLMScore) >= CurrentData.LLMResultThreshold)
			{
				ValueTuple<string, string, string> malwareDetails = SQL.GetMalwareDetails(CurrentData.DalrilinAnalysisTableName, fileHash, fileSize);
				resultToSend.Verdict = (bestLLMScore > 0) ? "1" : "0";
				resultToSend.Confidence = Math.Abs(bestLLMScore);
				resultToSend.AnalysisReport = (malwareDetails.Item3 ?? "Requested results not available anymore.");
				resultToSend.FilePublisher = filePublisher;
				resultToSend.AnalysisSuccessful = true;
				resultToSend.FinalScore = bestLLMScore;
				return resultToSend;
			}
			// The second tuple element of the fresh analysis is discarded; only the result is
			// returned.
			ValueTuple<AnalysisService.AnalysisResult, int> analysis = await AnalysisService.AnalyzeWithModelSelectionAsync(0, filePath, fileHash, string.Empty, filePublisher, fileSize, string.Empty, CurrentData.LLMResultThreshold, null, true);
			resultToSend = analysis.Item1;
			return resultToSend;
		}

		private void DisplayResult(string message)
		{
			this.outputTextBox.AppendText(message);
		}

		private void DisplayScanError(Exception ex)
		{
			this.DisplayOutput("An error occurred during the analysis: " + ex.Message, Colors.RedTextColor);
			this.waitBar.ToggleAnimation(false);
			this.inputTextBox.Visible = false;
			this.outputTextBox.Focus();
		}

		/// <summary>
		/// An error message takes precedence over the success flag. A "File Hidden" verdict is
		/// shown as Clean, and only a Clean verdict is printed in blue.
		/// </summary>
		private void DisplayResults(string filePath, AnalysisService.AnalysisResult bestResult, int TotalTokens)
		{
			if (!string.IsNullOrEmpty(bestResult.ErrorMessage))
			{
				this.DisplayOutput(bestResult.ErrorMessage, Colors.RedTextColor);
			}
			else if (bestResult.AnalysisSuccessful)
			{
				if (bestResult.Verdict == "File Hidden")
				{
					bestResult.Verdict = "Clean";
				}
				this.DisplayOutput(string.Format("File {0} has been detected as {1}, with a confidence score of {2}.", Path.GetFileName(filePath), bestResult.Verdict, bestResult.Confidence), string.Equals(bestResult.Verdict, "Clean", StringComparison.OrdinalIgnoreCase) ? Colors.BlueTextColor : Colors.RedTextColor);
				this.outputTextBox.AppendText(string.Format("Tokens Balance: {0}, Request Tokens: {1}, Response Tokens: {2}", TotalTokens, bestResult.RequestTokens, bestResult.ResponseTokens));
				this.DisplayOutput(filePath, Crypto.GetSHA256(filePath), filePath.Replace(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "%USERPROFILE%"));
				// Divides by 1,048,576 bytes per MB and rounds to two places, so 5,242,880 bytes
				// prints as 5.
				this.outputTextBox.AppendText(string.Format("File Size: {0} MB", Math.Round(Utilities.GetFileSize(filePath) / 1048576.0, 2)));
				this.DisplayOutput(filePath, bestResult.FilePublisher);
				this.outputTextBox.AppendText(Environment.NewLine);
				this.outputTextBox.AppendText(string.Format("{0} [{1}%]", bestResult.Verdict, bestResult.Confidence));
				this.outputTextBox.AppendText(bestResult.AnalysisReport);
				this.DisplayOutput(true, false);
			}
			else
			{
				this.DisplayOutput("Unable to determine the nature of the file. Skipped.", Colors.RedTextColor);
				this.outputTextBox.AppendText("Unable to determine the nature of the file. Skipped.");
			}
			string str;
			// Tokens are deducted only when TotalTokens is positive and the analysis succeeded.
			// After a successful deduction the label shows the new balance with thousands
			// separators, and the about button is moved to sit right after the resized label.
			if (TotalTokens > 0 && bestResult.AnalysisSuccessful && SQL.DeductTokens(CurrentData.MachineId, TotalTokens, out CurrentData.CurrentTokens, out str))
			{
				this.accountTypeLabel.Text = "Tokens: " + CurrentData.CurrentTokens.ToString("n0");
				this.voodooABOUT_Button.Left = this.accountTypeLabel.Left + this.accountTypeLabel.Width;
			}
			// These steps run for all three outcomes: the animation stops, input is hidden and the
			// output scrolls back to its start.
			this.waitBar.ToggleAnimation(false);
			this.inputTextBox.Visible = false;
			this.outputTextBox.SelectionStart = 0;
			this.outputTextBox.ScrollToCaret();
			this.outputTextBox.Focus();
		}
	}
}

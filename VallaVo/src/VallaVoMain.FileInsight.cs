/*
 * Backs a file details panel and a quarantine view on the main form, and opens the modal prompts
 * that record the user's decision on a process. Row clicks and button handlers read the selected
 * row of dataGridViewHistory or dataGridViewLog: column 0 holds the file path and column 1 holds
 * the scan result or the arguments. OpenFileInsightPanel fills the panel's labels from that path
 * and shows it, and the close and exclude handlers hide it again. The restore, delete and purge
 * handlers change files under CurrentData.QuarantinePath, update _quarantineStorage, and then call
 * LoadQuarantineLog so the grid matches the storage.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using VallaVo.Properties;

namespace VallaVo
{
	internal partial class VallaVoMain : Form
	{
		/// <summary>
		/// Sizes a context menu by hand: AutoSize is turned off, the width is the widest measured
		/// item text plus padding, and the height is the sum of the items' preferred heights. Items
		/// with blank text are skipped for both width and height. For example, at 144 DPI the scale
		/// is 1.5, so a widest text of 200 gives a width of 222 (200 + 22.5, truncated), and three
		/// 22-pixel items give a height of 66 + 6 = 72.
		/// </summary>
		private void ResizeContextMenu(ContextMenuStrip contextMenuStrip1)
		{
			int maxWidth;
			int totalHeight;
			SizeF textSize;
			int itemWidth;
			contextMenuStrip1.AutoSize = false;
			maxWidth = 0;
			totalHeight = 0;
			using (Graphics g = contextMenuStrip1.CreateGraphics())
			{
				// Scales the fixed padding relative to 96 DPI, so the 15 and 4 pixel margins grow
				// on high-DPI displays.
				float scale = g.DpiX / 96f;
				foreach (ToolStripItem item in contextMenuStrip1.Items)
				{
					if (string.IsNullOrWhiteSpace(item.Text))
					{
						continue;
					}
					textSize = TextRenderer.MeasureText(g, item.Text, item.Font);
					itemWidth = (int)textSize.Width;
					if (itemWidth > maxWidth)
					{
						maxWidth = itemWidth;
					}
					totalHeight += item.GetPreferredSize(Size.Empty).Height;
				}
				contextMenuStrip1.Width = (int)((float)maxWidth + 15f * scale);
				contextMenuStrip1.Height = (int)((float)totalHeight + 4f * scale);
			}
		}

		/// <summary>
		/// Keeps the base creation parameters and ORs one extra extended-style bit into them before
		/// the window handle is created.
		/// </summary>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				createParams.ExStyle |= 33554432;
				return createParams;
			}
		}

		/// <summary>
		/// Opens the folder of the file in the first selected history row. Nothing happens when no
		/// row is selected, and a status message is shown when the path is empty or the file no
		/// longer exists.
		/// </summary>
		private void btnFileInsightFilePath_Click(object sender, EventArgs e)
		{
			DataGridView dataGridView = dataGridViewHistory;
			if (dataGridView.SelectedRows.Count > 0)
			{
				string filePath = dataGridView.SelectedRows[0].Cells[0].Value?.ToString();
				if (!string.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath))
				{
					Utilities.OpenContainingFolder(filePath);
				}
				else
				{
					UpdateStatusLabelText("File not found.", Colors.RedTextColor);
				}
			}
		}

		private void btnFileInsightButton_Click(object sender, EventArgs e)
		{
			RemoveSingleWhiteListItem();
		}

		/// <summary>
		/// Asks for confirmation, then removes the selected history entry through
		/// Utilities.ExcludeFile. The grid row is removed only when that call returns true, so the
		/// grid stays in step with the list. A file missing from disk is reported and its row is
		/// kept.
		/// </summary>
		private void RemoveSingleWhiteListItem()
		{
			if (dataGridViewHistory.SelectedRows.Count < 1)
			{
				return;
			}
			DataGridView dataGridView = dataGridViewHistory;
			string filePath = dataGridView.SelectedRows[0].Cells[0].Value?.ToString();
			if (MessageBox.Show("ConfirmWhitelistRemoveSingle" + Environment.NewLine + Environment.NewLine + filePath, "RemoveFromList", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				if (!string.IsNullOrEmpty(filePath) && System.IO.File.Exists(filePath))
				{
					if (Utilities.ExcludeFile(filePath))
					{
						UpdateStatusLabelText(System.IO.Path.GetFileName(filePath) + " successfully removed from Allow list.", Colors.BlueTextColor);
						// SelectedRows[0] is read again here; the user cannot change the selection
						// while the modal box is open, so this is the same row that was confirmed.
						dataGridView.Rows.Remove(dataGridView.SelectedRows[0]);
					}
					else
					{
						UpdateStatusLabelText("Remove from Allow list failed.", Colors.RedTextColor);
					}
				}
				else
				{
					UpdateStatusLabelText("File not found.", Colors.RedTextColor);
				}
			}
		}

		/// <summary>
		/// Fills every panel label from the first selected history row and then shows the panel.
		/// The file icon, hash and size are all read from disk through the path in column 0.
		/// </summary>
		private void OpenFileInsightPanel(object sender, EventArgs e)
		{
			string filePath = dataGridViewHistory.SelectedRows[0].Cells[0].Value?.ToString();
			string scanResult = dataGridViewHistory.SelectedRows[0].Cells[1].Value?.ToString();
			pbAppIcon.Image = Utilities.GetAppIcon(filePath, 32);
			lbFileInsightFileName.Text = "FileNameLabel" + System.IO.Path.GetFileName(filePath);
			lbFileInsightFilePathLink.Text = filePath;
			lbFileInsightFileHashLink.Text = Crypto.GetSHA256(filePath);
			// Converts bytes to MiB rounded to two places; for example, 5,242,880 bytes gives 5.
			lbFileInsightFileSize.Text = "FileSizeLabel" + Math.Round((double)Utilities.GetFileSize(filePath) / 1048576.0, 2).ToString("FileSizeFormatter") + "FileSizeUnit";
			// Only the exact scan result "ScanResultKnownGood" is shown in blue; any other value,
			// including null, is shown in red.
			if (scanResult == "ScanResultKnownGood")
			{
				lbFileInsightScanResult.Text = scanResult;
				lbFileInsightScanResult.ForeColor = Colors.BlueTextColor;
			}
			else
			{
				lbFileInsightScanResult.Text = scanResult;
				lbFileInsightScanResult.ForeColor = Colors.RedTextColor;
			}
			// Defaults the publisher and signature labels to "not applicable" in red. The branches
			// below override them only when a catalog signature or a parsed embedded signature is
			// found.
			lbFileInsightFilePublisherResult.Text = "PublisherResultNotApplicable";
			lbFileInsightDigitalSignatureVerifiedResult.Text = "DigitalSignatureNotApplicable";
			lbFileInsightFilePublisherResult.ForeColor = Colors.RedTextColor;
			lbFileInsightDigitalSignatureVerifiedResult.ForeColor = Colors.RedTextColor;
			// Tries the catalog signature first, and only for file types IsCatSigFileType accepts.
			// If that check fails, the embedded signature string is parsed instead.
			if (CurrentData.IsCatSigFileType(filePath) && CatalogSignatureVerifier.HasValidCatalogSignature(filePath, false))
			{
				lbFileInsightFilePublisherResult.Text = "PublisherResultValid";
				lbFileInsightDigitalSignatureVerifiedResult.Text = "DigitalSignatureValid";
				lbFileInsightFilePublisherResult.ForeColor = Colors.BlueTextColor;
				lbFileInsightDigitalSignatureVerifiedResult.ForeColor = Colors.BlueTextColor;
			}
			else
			{
				string signature = Utilities.GetDigitalSignature(filePath, true);
				// Splits the signature string on '|'. Fields are used only when there are at least
				// four: index 1 becomes the publisher text and index 3 must equal "Valid". For
				// example, "x|Publisher|y|Valid" shows "Publisher" in blue. With three or fewer
				// fields, the defaults set above stay.
				string[] signatureParts = ((!string.IsNullOrEmpty(signature)) ? signature.Split('|') : Array.Empty<string>());
				if (signatureParts.Length > 3)
				{
					if (!string.IsNullOrEmpty(signatureParts[1]))
					{
						lbFileInsightFilePublisherResult.Text = signatureParts[1];
					}
					if (signatureParts[3].Equals("Valid"))
					{
						lbFileInsightDigitalSignatureVerifiedResult.Text = "DigitalSignatureValid";
						lbFileInsightFilePublisherResult.ForeColor = Colors.BlueTextColor;
						lbFileInsightDigitalSignatureVerifiedResult.ForeColor = Colors.BlueTextColor;
					}
					else
					{
						lbFileInsightDigitalSignatureVerifiedResult.Text = "DigitalSignatureInvalid";
						lbFileInsightFilePublisherResult.ForeColor = Colors.RedTextColor;
						lbFileInsightDigitalSignatureVerifiedResult.ForeColor = Colors.RedTextColor;
					}
				}
			}
			pnFileInsight.Visible = true;
			pnFileInsight.BringToFront();
		}

		/// <summary>
		/// Restores the quarantined copy of the selected log entry to its original path, removes
		/// the entry from storage, and reloads the log. Choosing No cancels without changes.
		/// </summary>
		private void btnFileInsightRestore_Click(object sender, EventArgs e)
		{
			string filePath = dataGridViewLog.SelectedRows[0].Cells[0].Value?.ToString();
			if (MessageBox.Show(CurrentData.RM.GetString("RestoreMessageBoxText") + Environment.NewLine + Environment.NewLine + filePath, CurrentData.RM.GetString("RestoreMessageBoxCaption"), MessageBoxButtons.YesNo) == DialogResult.No)
			{
				return;
			}
			try
			{
				string processName = System.IO.Path.GetFileName(filePath);
				string arguments = dataGridViewLog.SelectedRows[0].Cells[1].Value?.ToString();
				// Builds the quarantine name from the file name alone plus ".quarantined". For
				// example, C:\a\app.exe maps to QuarantinePath + "app.exe.quarantined", so
				// QuarantinePath has to end with a separator.
				string quarantinedFilePath = CurrentData.QuarantinePath + System.IO.Path.GetFileName(filePath) + ".quarantined";
				if (System.IO.File.Exists(quarantinedFilePath))
				{
					CSM.Get().RestoreQuarantineFile(quarantinedFilePath, filePath);
				}
				else
				{
					// A missing quarantined copy jumps to the catch block, so the storage entry is
					// kept and the log is not reloaded.
					throw new System.IO.FileNotFoundException(null, quarantinedFilePath);
				}
				// Builds a ProcessItem for RemoveItem that is filled in only with the time, user,
				// a status text, the process name, the path and the arguments; every other field
				// is zero or null.
				CurrentData._quarantineStorage.RemoveItem(new ProcessItem(DateTime.Now, CurrentData.CurrentUser, "Restored", 0, 0u, processName, filePath, arguments, null, null, 0L, 0u, null, null, 0, 0, 0, 0.0, 0, 0, 0, null, 0, 0, 0, 0));
				LoadQuarantineLog();
				MessageBox.Show(CurrentData.RM.GetString("RestoreCompleted") + Environment.NewLine + Environment.NewLine + filePath, CurrentData.RM.GetString("RestoreCompleted"), MessageBoxButtons.OK);
			}
			catch (Exception ex)
			{
				MessageBox.Show("ErrorOccurred: " + ex.Message + Environment.NewLine + ex.StackTrace);
			}
		}

		/// <summary>
		/// Deletes the quarantined copy if it exists, then always removes the storage entry and
		/// reloads the log. Unlike restore, a missing copy does not stop the storage update.
		/// </summary>
		private void btnFileInsightDelete_Click(object sender, EventArgs e)
		{
			string filePath = dataGridViewLog.SelectedRows[0].Cells[0].Value?.ToString();
			if (MessageBox.Show(CurrentData.RM.GetString("DeleteMessageBoxText") + Environment.NewLine + Environment.NewLine + filePath, CurrentData.RM.GetString("DeleteMessageBoxCaption"), MessageBoxButtons.YesNo) == DialogResult.No)
			{
				return;
			}
			try
			{
				string processName = System.IO.Path.GetFileName(filePath);
				string arguments = dataGridViewLog.SelectedRows[0].Cells[1].Value?.ToString();
				string quarantinedFilePath = CurrentData.QuarantinePath + System.IO.Path.GetFileName(filePath) + ".quarantined";
				if (System.IO.File.Exists(quarantinedFilePath))
				{
					System.IO.File.Delete(quarantinedFilePath);
				}
				CurrentData._quarantineStorage.RemoveItem(new ProcessItem(DateTime.Now, CurrentData.CurrentUser, "Restored", 0, 0u, processName, filePath, arguments, null, null, 0L, 0u, null, null, 0, 0, 0, 0.0, 0, 0, 0, null, 0, 0, 0, 0));
				LoadQuarantineLog();
			}
			catch (Exception ex)
			{
				MessageBox.Show("ErrorOccurred " + ex.Message + ": " + ex.StackTrace);
			}
		}

		/// <summary>
		/// Deletes every ".quarantined" file and every "CAD_*" directory anywhere under the
		/// quarantine folder, then clears the storage and reloads the log.
		/// </summary>
		private void btnPurgeQuarantine_Click(object sender, EventArgs e)
		{
			int i;
			if (MessageBox.Show(CurrentData.RM.GetString("PurgeQuarantineMessageBoxText"), CurrentData.RM.GetString("PurgeQuarantineMessageBoxCaption"), MessageBoxButtons.YesNo) == DialogResult.No)
			{
				return;
			}
			if (System.IO.Directory.Exists(CurrentData.QuarantinePath))
			{
				try
				{
					string[] files = System.IO.Directory.GetFiles(CurrentData.QuarantinePath, "*.quarantined", System.IO.SearchOption.AllDirectories);
					for (i = 0; i < files.Length; i++)
					{
						string file = files[i];
						// A failure on one file or directory is written to the console and the
						// loop goes on, so one locked item does not stop the purge.
						try
						{
							System.IO.File.Delete(file);
						}
						catch (Exception ex)
						{
							Console.WriteLine("Error opening file: " + file + "\r\n" + ex.Message);
						}
					}
					files = System.IO.Directory.GetDirectories(CurrentData.QuarantinePath, "CAD_*", System.IO.SearchOption.AllDirectories);
					for (i = 0; i < files.Length; i++)
					{
						string dir = files[i];
						try
						{
							System.IO.Directory.Delete(dir, recursive: true);
						}
						catch (Exception ex2)
						{
							Console.WriteLine("Error deleting directory: " + dir + "\r\n" + ex2.Message);
						}
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show("ErrorOccurred: " + ex.Message);
					// If the directory search itself fails, the method returns before the storage
					// is cleared, so the log still lists the entries.
					return;
				}
			}
			// Reached when the folder does not exist as well, so the storage is cleared even when
			// there is nothing on disk to delete.
			CurrentData._quarantineStorage.ClearAll();
			LoadQuarantineLog();
		}

		private void btnFileInsightClose_MouseEnter(object sender, EventArgs e)
		{
			btnFileInsightClose.Image = Resources.closegrey;
		}

		private void btnFileInsightClose_MouseLeave(object sender, EventArgs e)
		{
			btnFileInsightClose.Image = Resources.closelight;
		}

		/// <summary>
		/// Hides the panel and resets the "copied" notice so it does not show when the panel is
		/// next opened.
		/// </summary>
		private void btnFileInsightClose_Click(object sender, EventArgs e)
		{
			pnFileInsight.SendToBack();
			pnFileInsight.Visible = false;
			lbFileInsightFileHashCopiedToClipboard.Visible = false;
		}

		private void lbFileInsightFilePathLink_MouseEnter(object sender, EventArgs e)
		{
			// Underlines the path on hover only when it is not the "File not found." text.
			if (!lbFileInsightFilePathLink.Text.Contains("File not found."))
			{
				lbFileInsightFilePathLink.Font = new Font(lbFileInsightFilePathLink.Font, FontStyle.Underline);
			}
		}

		private void lbFileInsightFilePathLink_MouseLeave(object sender, EventArgs e)
		{
			lbFileInsightFilePathLink.Font = new Font(lbFileInsightFilePathLink.Font, FontStyle.Regular);
		}

		private void lbFileInsightFilePathLink_Click(object sender, EventArgs e)
		{
			try
			{
				// Reads the path again from the selected history row instead of from the label;
				// any failure, such as having no selected row, is ignored.
				string filePath = dataGridViewHistory.SelectedRows[0].Cells[0].Value?.ToString();
				Utilities.OpenContainingFolder(filePath);
			}
			catch (Exception)
			{
			}
		}

		private void lbFileInsightFileHashLink_MouseEnter(object sender, EventArgs e)
		{
			lbFileInsightFileHashLink.Font = new Font(lbFileInsightFileHashLink.Font, FontStyle.Underline);
		}

		private void lbFileInsightFileHashLink_MouseLeave(object sender, EventArgs e)
		{
			lbFileInsightFileHashLink.Font = new Font(lbFileInsightFileHashLink.Font, FontStyle.Regular);
		}

		private void lbFileInsightFileHashLink_Click(object sender, EventArgs e)
		{
			// Removes line breaks before copying so the clipboard holds the bare hash, then shows
			// the notice and opens the hash's detection page on VirusTotal in the default browser.
			Clipboard.SetText(lbFileInsightFileHashLink.Text.Replace("\r\n", null));
			lbFileInsightFileHashCopiedToClipboard.Visible = true;
			Process.Start("https://www.virustotal.com/gui/file/" + lbFileInsightFileHashLink.Text + "/detection");
		}

		/// <summary>
		/// Closes the panel in the same way as the close button, then runs the same confirmed
		/// removal as the list button.
		/// </summary>
		private void btnFileInsightExclude_Click(object sender, EventArgs e)
		{
			pnFileInsight.SendToBack();
			pnFileInsight.Visible = false;
			lbFileInsightFileHashCopiedToClipboard.Visible = false;
			RemoveSingleWhiteListItem();
		}

		/// <summary>
		/// Returns true if any form in Application.OpenForms is a SimpleMiniPrompt.
		/// </summary>
		internal bool IsSimpleMiniPromptOpen()
		{
			foreach (Form openForm in Application.OpenForms)
			{
				if (openForm is SimpleMiniPrompt)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Shows the prompt modally and copies its three results back into VC after it closes,
		/// while the form is not yet disposed. If an exception occurs, it is swallowed and VC keeps
		/// its earlier values.
		/// </summary>
		internal void OpenSimpleMiniPrompt(ProcessContainer VC)
		{
			try
			{
				using (SimpleMiniPrompt simpleMiniPrompt = new SimpleMiniPrompt(VC))
				{
					simpleMiniPrompt.ShowDialog();
					VC.allows = simpleMiniPrompt.AllowsValue;
					VC.newProcess.UserManuallyAllowed = simpleMiniPrompt.UserManuallyAllowedValue;
					VC.newProcess.UserFalsePositive = simpleMiniPrompt.UserFalsePositiveValue;
					Label_CreditInfo.Text = "TokensReward " + CurrentData.CurrentTokens.ToString("TokensStringFormater");
				}
				// The log is reloaded only when the storage table has rows, because the prompt may
				// have quarantined something.
				if (CurrentData._quarantineStorage.GetQuarantineLogTable().Rows.Count > 0)
				{
					LoadQuarantineLog();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// RunInSandbox is assigned only when the dialog completes without an exception; otherwise
		/// the caller's value is left unchanged.
		/// </summary>
		internal void OpenMicroPrompt(ProcessContainer VC, ref bool RunInSandbox)
		{
			try
			{
				using (MicroPrompt microPrompt = new MicroPrompt(VC))
				{
					microPrompt.ShowDialog();
					VC.allows = microPrompt.allowsValue;
					RunInSandbox = microPrompt.runinsandboxValue;
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Rewrites the history box as a centered banner and header, followed by the left-aligned
		/// body text. Nothing is done once the form is closing.
		/// </summary>
		private void ShowMessageOnAssistant(string assistantHeader, string text)
		{
			if (isClosing)
			{
				return;
			}
			rtbHistory.Clear();
			rtbHistory.SelectionAlignment = HorizontalAlignment.Center;
			RichTextBoxExtensions.AppendTextWithHeader(rtbHistory, "This assistant is now activated.", Colors.GreenColor, 14f);
			rtbHistory.AppendText(Environment.NewLine + Environment.NewLine);
			RichTextBoxExtensions.AppendTextWithHeader(rtbHistory, assistantHeader, Color.White, 16f);
			rtbHistory.AppendText(Environment.NewLine + Environment.NewLine);
			// Resets the selection font, color and alignment before the body text is appended, so
			// the body does not take on the header styling.
			rtbHistory.SelectionFont = rtbHistory.Font;
			rtbHistory.SelectionColor = rtbHistory.ForeColor;
			rtbHistory.SelectionAlignment = HorizontalAlignment.Left;
			rtbHistory.AppendText(text);
			rtbHistory.BringToFront();
			MaximizeForm();
		}

		/// <summary>
		/// Sets the assistant to 0 in memory, in the thinking control and in an HKLM DWORD value,
		/// and then shows the description.
		/// </summary>
		private void ChangeSupervisedLearningAssistant(object sender, EventArgs e)
		{
			CurrentData.Assistant = 0;
			aiThinkingControl.ChangeAssistant(0);
			CSM.Get().WriteHKLMRegistryValue("SOFTWARE\\DefenderPlus", "Assistant", 0, (int)Microsoft.Win32.RegistryValueKind.DWord);
			ShowMessageOnAssistant("Supervised learning assistant", "This assistant prompts you to decide what to do when a process needs to make a change to your system. Any decision you make through this assistant is saved to the main database, and is seen as gospel by Defender Plus later on.");
		}

		/// <summary>
		/// Sets the assistant to 1 in memory and in the control, and writes a different HKLM value
		/// from the one the supervised handler writes.
		/// </summary>
		private void ChangeUnsupervisedLearningAssistant(object sender, EventArgs e)
		{
			CurrentData.Assistant = 1;
			aiThinkingControl.ChangeAssistant(1);
			CSM.Get().WriteHKLMRegistryValue("SOFTWARE\\DefenderPlus\\Miscellaneous", "UnsupervisedAssistant", 1, (int)Microsoft.Win32.RegistryValueKind.DWord);
			ShowMessageOnAssistant("Unsupervised learning assistant", "This prompts you when a process needs to acces a specific folder. You can decide to rule it by giving it a learning purpose. The AI evaluates your decisions based on a reward system that allows you to set all parameters. This assistant runs a learning algorithm on the subjects you give it. This is a university project, and can be used to study AI's adaptability to user defined parameters and it's vertability in the context of a real world problem, such as anti-ransomware.");
		}
	}
}

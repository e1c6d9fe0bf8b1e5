/*
 * Adds the custom title-bar and toolbar behaviour for the main window. Mouse-enter and mouse-leave
 * handlers swap each button between grey and light images, while click handlers switch which panel
 * is on top: the info text, the quarantine log grid, the history grid or the log text. A shared
 * feedbackSent flag controls the thumbs buttons, so a verdict can be rated once per shown result.
 * Four drag handles share BeginDrag, DragWindow and EndDrag through isDragging and the two
 * offsets, and each finished drag or re-centre writes the position to the registry.
 */
using CyberLock.API;
using VallaVo.Properties;
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace VallaVo
{
    internal partial class VallaVoMain : Form
    {
        private void ShowInfoPage(object sender, EventArgs e)
        {
            SetResultActionsVisible(false);
            rtbHistory.Clear();
            rtbHistory.SelectionAlignment = HorizontalAlignment.Left;
            rtbHistory.AppendTextWithHeader(cz.bhv("", 7), Color.White, 12f);
            // After each header, selection font and colour go back to the box defaults so the body
            // text that follows doesn't keep the header's white 12-point styling.
            rtbHistory.SelectionFont = rtbHistory.Font;
            rtbHistory.SelectionColor = rtbHistory.ForeColor;
            rtbHistory.AppendText(cz.bhv("", 1));
            rtbHistory.AppendText(cz.bhv("", 2));
            AppendBullet(rtbHistory, cz.bhv("", 3));
            AppendBullet(rtbHistory, cz.bhv("", 4));
            AppendBullet(rtbHistory, cz.bhv("", 7));
            rtbHistory.AppendText(cz.bhv("", 1));
            rtbHistory.AppendText(cz.bhv("", 2) + Environment.NewLine + cz.bhv("", 6));
            rtbHistory.AppendText(cz.bhv("", 8));
            rtbHistory.AppendText(cz.bhv("", 7));
            rtbHistory.AppendText(cz.bhv("", 2));
            rtbHistory.AppendTextWithHeader(cz.bhv("", 3), Color.White, 12f);
            rtbHistory.SelectionFont = rtbHistory.Font;
            rtbHistory.SelectionColor = rtbHistory.ForeColor;
            rtbHistory.AppendText(cz.bhv("", 4));
            rtbHistory.AppendText(cz.bhv("", 4));
            rtbHistory.AppendText(cz.bhv("", 6));
            rtbHistory.AppendText(cz.bhv("", 8));
            rtbHistory.AppendText(cz.bhv("", 3));
            rtbHistory.AppendText(cz.bhv("", 4));
            rtbHistory.AppendText(cz.bhv("", 1));
            rtbHistory.AppendText(cz.bhv("", 8));
            RichTextBoxExtensions.AppendTextWithHeader(rtbHistory, cz.bhv("", 4), Color.White, 12f);
            rtbHistory.SelectionFont = rtbHistory.Font;
            rtbHistory.SelectionColor = rtbHistory.ForeColor;
            rtbHistory.AppendText(cz.bhv("", 6));
            rtbHistory.AppendText(cz.bhv("", 8));
            rtbHistory.AppendText(cz.bhv("", 0));
            rtbHistory.AppendText(cz.bhv("", 1));
            rtbHistory.AppendText(cz.bhv("", 1));
            // The text box is raised over the other panels and the form expanded so the page is
            // actually visible.
            rtbHistory.BringToFront();
            MaximizeForm();
        }

        private void AppendBullet(RichTextBox box, string text)
        {
            box.SelectionIndent = 20;
            box.SelectionBullet = true;
            box.AppendText(text + cz.bhv("", 3));
            box.SelectionBullet = false;
            box.SelectionIndent = 0;
        }

        private void SetTrashIconGrey(object sender, EventArgs e)
        {
            btnQurantine.Image = Resources.trashgrey;
        }

        private void SetTrashIconLight(object sender, EventArgs e)
        {
            btnQurantine.Image = Resources.trashlight;
        }

        private void SetQuarantineIconGrey(object sender, EventArgs e)
        {
            btnOpenQuarantine.Image = Resources.quarantinegrey;
        }

        private void SetQuarantineIconLight(object sender, EventArgs e)
        {
            btnOpenQuarantine.Image = Resources.quarantinelight;
        }

        private void ShowQuarantineLog(object sender, EventArgs e)
        {
            LoadQuarantineLog();
            dataGridViewLog.BringToFront();
            MaximizeForm();
        }

        private void LoadQuarantineLog()
        {
            DataTable logTable = CurrentData._quarantineStorage.GetQuarantineLogTable();
            dataGridViewLog.Rows.Clear();
            if (dataGridViewLog.Columns.Count < 2)
            {
                dataGridViewLog.Columns.Add(cz.bhv("", 4), cz.bhv("", 4));
                dataGridViewLog.Columns.Add(cz.bhv("", 5), cz.bhv("", 8));
            }
            foreach (DataRow row in logTable.Rows)
            {
                dataGridViewLog.Rows.Add(row[cz.bhv("", 7)].ToString(), row[cz.bhv("", 5)].ToString());
            }
            // The open-quarantine button shows only when the log has at least one entry.
            btnOpenQuarantine.Visible = dataGridViewLog.Rows.Count > 0;
        }

        private void SetMinimizeIconGrey(object sender, EventArgs e)
        {
            btnMinimize.Image = Resources.minimizegrey;
        }

        private void SetMinimizeIconLight(object sender, EventArgs e)
        {
            btnMinimize.Image = Resources.minimizelight;
        }

        private void MinimizeButton_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void SetMaximizeIconGrey(object sender, EventArgs e)
        {
            if (Height != collapsedHeight)
            {
                btnMaximize.Image = Resources.restoregrey;
                return;
            }
            btnMaximize.Image = Resources.maximizegrey;
        }

        private void SetMaximizeIconLight(object sender, EventArgs e)
        {
            if (Height != collapsedHeight)
            {
                btnMaximize.Image = Resources.restorelight;
                return;
            }
            btnMaximize.Image = Resources.maximizelight;
        }

        private void MaximizeButton_Click(object sender, EventArgs e)
        {
            if (Height == collapsedHeight)
            {
                btnMaximize.Image = Resources.restorelight;
                MaximizeForm();
            }
            else
            {
                btnMaximize.Image = Resources.maximizelight;
                RestoreForm();
            }
        }

        private void SetResultActionsVisible(bool visible, bool keepCurrentView = false)
        {
            if (!visible && keepCurrentView && IsTopmostChild(rtbLogs.Parent, rtbLogs))
            {
                return;
            }
            // Hiding the actions marks feedback as sent, which keeps the thumbs icons from
            // lighting up; showing them re-arms feedback for the new result.
            feedbackSent = !visible;
            btnScanWhitelist.Visible = visible;
            btnScanCopyright.Visible = visible;
            btnScanDateTime.Visible = visible;
            // The scan button needs both the visible flag and at least one history row, e.g.
            // visible true with zero rows leaves it hidden.
            btnScanTags.Visible = visible && dataGridViewHistory.Rows.Count > 0;
        }

        private void SetCloseIconGrey(object sender, EventArgs e)
        {
            btnClose.Image = Resources.closegrey;
        }

        private void SetCloseIconLight(object sender, EventArgs e)
        {
            btnClose.Image = Resources.closelight;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            if (isClosing)
            {
                hideOnClose = true;
                Opacity = 0d;
                WindowState = FormWindowState.Minimized;
            }
            else
            {
                CloseMyself();
            }
            // The icon is reset afterwards because the form may stay alive with the cursor no
            // longer over the button.
            btnClose.Image = Resources.closelight;
        }

        private void SetRefreshIconGrey(object sender, EventArgs e)
        {
            btnApiRetry.Image = Resources.refreshgrey;
        }

        private void SetRefreshIconLight(object sender, EventArgs e)
        {
            btnApiRetry.Image = Resources.refreshlight;
        }

        private void RefreshButton_Click(object sender, EventArgs e)
        {
        }

        private void SetCopyIconGrey(object sender, EventArgs e)
        {
            btnScanWhitelist.Image = Resources.copygrey;
        }

        private void SetCopyIconLight(object sender, EventArgs e)
        {
            btnScanWhitelist.Image = Resources.copylight;
        }

        private void CopyButton_Click(object sender, EventArgs e)
        {
            btnScanWhitelist.Image = Resources.copylight;
            if (!string.IsNullOrEmpty(rtbLogs.Text))
            {
                Clipboard.Clear();
                Clipboard.SetData(DataFormats.Text, rtbLogs.Text);
            }
        }

        private void SetThumbsUpIconGrey(object sender, EventArgs e)
        {
            btnScanCopyright.Image = Resources.thumbsupgrey;
        }

        private void SetThumbsUpIconLight(object sender, EventArgs e)
        {
            if (feedbackSent)
            {
                return;
            }
            btnScanCopyright.Image = Resources.thumbsuplight;
        }

        private void ThumbsUpButton_Click(object sender, EventArgs e)
        {
            if (feedbackSent)
            {
                return;
            }
            feedbackSent = true;
            btnScanCopyright.Image = Resources.thumbsupgrey;
            btnScanDateTime.Image = Resources.thumbsdowngrey;
            // The trimmed path text feeds Crypto.GetSHA256 and Utilities.GetFileSize, and the two
            // results identify the record that SQL.UpdateThumbs marks with true here.
            string name = txtUniversalPath.Text.Trim();
            string sha256 = Crypto.GetSHA256(name);
            long fileSize = Utilities.GetFileSize(name);
            SQL.UpdateThumbs(CurrentData.DalrilinAnalysisTableName, sha256, fileSize, true);
            UpdateStatusLabelText(cz.bhv("", 8), Colors.GreenColor);
        }

        private void SetThumbsDownIconGrey(object sender, EventArgs e)
        {
            btnScanDateTime.Image = Resources.thumbsdowngrey;
        }

        private void SetThumbsDownIconLight(object sender, EventArgs e)
        {
            if (feedbackSent)
            {
                return;
            }
            btnScanDateTime.Image = Resources.thumbsdownlight;
        }

        private void ThumbsDownButton_Click(object sender, EventArgs e)
        {
            if (feedbackSent)
            {
                return;
            }
            feedbackSent = true;
            btnScanCopyright.Image = Resources.thumbsupgrey;
            btnScanDateTime.Image = Resources.thumbsdowngrey;
            string name = txtUniversalPath.Text.Trim();
            string sha256 = Crypto.GetSHA256(name);
            long fileSize = Utilities.GetFileSize(name);
            SQL.UpdateThumbs(CurrentData.DalrilinAnalysisTableName, sha256, fileSize, false);
            UpdateStatusLabelText(cz.bhv("", 2), Colors.GreenColor);
        }

        private void SetScanIconGrey(object sender, EventArgs e)
        {
            btnScanTags.Image = Resources.scangrey;
        }

        private void SetScanIconLight(object sender, EventArgs e)
        {
            btnScanTags.Image = Resources.scanlight;
        }

        private void ScanButton_Click(object sender, EventArgs e)
        {
            SetResultActionsVisible(false);
            dataGridViewHistory.BringToFront();
            MaximizeForm();
        }

        private void FocusMainPanel(object sender, EventArgs e)
        {
            pnControlPanel.Focus();
        }

        private void DragHandle1_MouseDown(object sender, MouseEventArgs e)
        {
            BeginDrag();
        }

        private void DragHandle1_MouseMove(object sender, MouseEventArgs e)
        {
            DragWindow();
        }

        private void DragHandle1_MouseUp(object sender, MouseEventArgs e)
        {
            EndDrag();
        }

        private void DragHandle2_MouseDown(object sender, MouseEventArgs e)
        {
            BeginDrag();
        }

        private void DragHandle2_MouseMove(object sender, MouseEventArgs e)
        {
            DragWindow();
        }

        private void DragHandle2_MouseUp(object sender, MouseEventArgs e)
        {
            EndDrag();
        }

        private void DragHandle3_MouseDown(object sender, MouseEventArgs e)
        {
            BeginDrag();
        }

        private void DragHandle3_MouseMove(object sender, MouseEventArgs e)
        {
            DragWindow();
        }

        private void DragHandle3_MouseUp(object sender, MouseEventArgs e)
        {
            EndDrag();
        }

        private void DragHandle4_MouseDown(object sender, MouseEventArgs e)
        {
            BeginDrag();
        }

        private void DragHandle4_MouseMove(object sender, MouseEventArgs e)
        {
            DragWindow();
        }

        private void DragHandle4_MouseUp(object sender, MouseEventArgs e)
        {
            EndDrag();
        }

        private void BeginDrag()
        {
            isDragging = true;
            dragOffsetX = Cursor.Position.X - Left;
            dragOffsetY = Cursor.Position.Y - Top;
        }

        private void DragWindow()
        {
            if (isDragging)
            {
                Top = Cursor.Position.Y - dragOffsetY;
                Left = Cursor.Position.X - dragOffsetX;
            }
        }

        private void EndDrag()
        {
            isDragging = false;
            SaveWindowPosition();
        }

        private void SaveWindowPosition()
        {
            string value = string.Format(cz.bhv("", 6), Left, Top);
            CSM.Get().WriteHKLMRegistryValue(cz.bhv("", 6), cz.bhv("", 8), value, (int)Microsoft.Win32.RegistryValueKind.String);
        }

        private void RestoreWindowPosition()
        {
            if (CSM.Get().ReadHKLMRegistryValue(cz.bhv("", 2), cz.bhv("", 0), (int)Microsoft.Win32.RegistryValueKind.String) is string position && !string.IsNullOrEmpty(position))
            {
                string[] parts = position.Split(',');
                if (parts.Length == 2 && int.TryParse(parts[0], out int left) && int.TryParse(parts[1], out int top))
                {
                    // Manual start position is needed, or the form's start-position setting would
                    // override the restored coordinates.
                    StartPosition = FormStartPosition.Manual;
                    Left = left;
                    Top = top;
                }
            }
        }

        private void DragHandle1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (CurrentData.VerdictType != 0)
            {
                CenterChildForm(this, expandedHeight);
            }
            else
            {
                CenterToScreen();
            }
            SaveWindowPosition();
        }

        private void DragHandle2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (CurrentData.VerdictType != 0)
            {
                CenterChildForm(this, expandedHeight);
            }
            else
            {
                CenterToScreen();
            }
            SaveWindowPosition();
        }

        private void DragHandle3_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (CurrentData.VerdictType != 0)
            {
                CenterChildForm(this, expandedHeight);
            }
            else
            {
                CenterToScreen();
            }
            SaveWindowPosition();
        }

        private void TitleLabel_TextChanged(object sender, EventArgs e)
        {
            if (tbScanStatus.Text.Contains(cz.bhv("", 2)))
            {
                dataGridViewHistory.BringToFront();
                MaximizeForm();
            }
            if (tbScanStatus.Text.Contains(cz.bhv("", 8)))
            {
                rtbLogs.BringToFront();
            }
        }
    }
}

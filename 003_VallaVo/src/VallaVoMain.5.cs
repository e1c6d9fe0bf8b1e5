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
            amr.Clear();
            amr.SelectionAlignment = HorizontalAlignment.Left;
            amr.AppendTextWithHeader(cz.bhv("", 7), Color.White, 12f);
            amr.SelectionFont = amr.Font;
            amr.SelectionColor = amr.ForeColor;
            amr.AppendText(cz.bhv("", 1));
            amr.AppendText(cz.bhv("", 2));
            AppendBullet(amr, cz.bhv("", 3));
            AppendBullet(amr, cz.bhv("", 4));
            AppendBullet(amr, cz.bhv("", 7));
            amr.AppendText(cz.bhv("", 1));
            amr.AppendText(cz.bhv("", 2) + Environment.NewLine + cz.bhv("", 6));
            amr.AppendText(cz.bhv("", 8));
            amr.AppendText(cz.bhv("", 7));
            amr.AppendText(cz.bhv("", 2));
            amr.AppendTextWithHeader(cz.bhv("", 3), Color.White, 12f);
            amr.SelectionFont = amr.Font;
            amr.SelectionColor = amr.ForeColor;
            amr.AppendText(cz.bhv("", 4));
            amr.AppendText(cz.bhv("", 4));
            amr.AppendText(cz.bhv("", 6));
            amr.AppendText(cz.bhv("", 8));
            amr.AppendText(cz.bhv("", 3));
            amr.AppendText(cz.bhv("", 4));
            amr.AppendText(cz.bhv("", 1));
            amr.AppendText(cz.bhv("", 8));
            RichTextBoxExtensions.AppendTextWithHeader(amr, cz.bhv("", 4), Color.White, 12f);
            amr.SelectionFont = amr.Font;
            amr.SelectionColor = amr.ForeColor;
            amr.AppendText(cz.bhv("", 6));
            amr.AppendText(cz.bhv("", 8));
            amr.AppendText(cz.bhv("", 0));
            amr.AppendText(cz.bhv("", 1));
            amr.AppendText(cz.bhv("", 1));
            amr.BringToFront();
            apn();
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
            ann.Image = Resources.trashgrey;
        }

        private void SetTrashIconLight(object sender, EventArgs e)
        {
            ann.Image = Resources.trashlight;
        }

        private void SetQuarantineIconGrey(object sender, EventArgs e)
        {
            aoh.Image = Resources.quarantinegrey;
        }

        private void SetQuarantineIconLight(object sender, EventArgs e)
        {
            aoh.Image = Resources.quarantinelight;
        }

        private void ShowQuarantineLog(object sender, EventArgs e)
        {
            LoadQuarantineLog();
            aog.BringToFront();
            apn();
        }

        private void LoadQuarantineLog()
        {
            DataTable logTable = CurrentData._quarantineStorage.GetQuarantineLogTable();
            aog.Rows.Clear();
            if (aog.Columns.Count < 2)
            {
                aog.Columns.Add(cz.bhv("", 4), cz.bhv("", 4));
                aog.Columns.Add(cz.bhv("", 5), cz.bhv("", 8));
            }
            foreach (DataRow row in logTable.Rows)
            {
                aog.Rows.Add(row[cz.bhv("", 7)].ToString(), row[cz.bhv("", 5)].ToString());
            }
            aoh.Visible = aog.Rows.Count > 0;
        }

        private void SetMinimizeIconGrey(object sender, EventArgs e)
        {
            alo.Image = Resources.minimizegrey;
        }

        private void SetMinimizeIconLight(object sender, EventArgs e)
        {
            alo.Image = Resources.minimizelight;
        }

        private void MinimizeButton_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void SetMaximizeIconGrey(object sender, EventArgs e)
        {
            if (Height != aku)
            {
                alr.Image = Resources.restoregrey;
                return;
            }
            alr.Image = Resources.maximizegrey;
        }

        private void SetMaximizeIconLight(object sender, EventArgs e)
        {
            if (Height != aku)
            {
                alr.Image = Resources.restorelight;
                return;
            }
            alr.Image = Resources.maximizelight;
        }

        private void MaximizeButton_Click(object sender, EventArgs e)
        {
            if (Height == aku)
            {
                alr.Image = Resources.restorelight;
                apn();
            }
            else
            {
                alr.Image = Resources.maximizelight;
                apo();
            }
        }

        private void SetResultActionsVisible(bool visible, bool keepCurrentView = false)
        {
            if (!visible && keepCurrentView && aou(alz.Parent, alz))
            {
                return;
            }
            akr = !visible;
            anx.Visible = visible;
            anz.Visible = visible;
            any.Visible = visible;
            aoc.Visible = visible && alx.Rows.Count > 0;
        }

        private void SetCloseIconGrey(object sender, EventArgs e)
        {
            alp.Image = Resources.closegrey;
        }

        private void SetCloseIconLight(object sender, EventArgs e)
        {
            alp.Image = Resources.closelight;
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            if (akq)
            {
                aks = true;
                Opacity = 0d;
                WindowState = FormWindowState.Minimized;
            }
            else
            {
                apl();
            }
            alp.Image = Resources.closelight;
        }

        private void SetRefreshIconGrey(object sender, EventArgs e)
        {
            aoa.Image = Resources.refreshgrey;
        }

        private void SetRefreshIconLight(object sender, EventArgs e)
        {
            aoa.Image = Resources.refreshlight;
        }

        private void RefreshButton_Click(object sender, EventArgs e)
        {
        }

        private void SetCopyIconGrey(object sender, EventArgs e)
        {
            anx.Image = Resources.copygrey;
        }

        private void SetCopyIconLight(object sender, EventArgs e)
        {
            anx.Image = Resources.copylight;
        }

        private void CopyButton_Click(object sender, EventArgs e)
        {
            anx.Image = Resources.copylight;
            if (!string.IsNullOrEmpty(alz.Text))
            {
                Clipboard.Clear();
                Clipboard.SetData(DataFormats.Text, alz.Text);
            }
        }

        private void SetThumbsUpIconGrey(object sender, EventArgs e)
        {
            anz.Image = Resources.thumbsupgrey;
        }

        private void SetThumbsUpIconLight(object sender, EventArgs e)
        {
            if (akr)
            {
                return;
            }
            anz.Image = Resources.thumbsuplight;
        }

        private void ThumbsUpButton_Click(object sender, EventArgs e)
        {
            string sHA = default(string);
            long fileSize = default(long);
            if (akr)
            {
                return;
            }
            akr = true;
            anz.Image = Resources.thumbsupgrey;
            any.Image = Resources.thumbsdowngrey;
            string name = ami.Text.Trim();
            sHA = Crypto.GetSHA256(name);
            fileSize = Utilities.GetFileSize(name);
            SQL.UpdateThumbs(CurrentData.DalrilinAnalysisTableName, sHA, fileSize, true);
            aou(cz.bhv("", 8), Colors.GreenColor);
        }

        private void SetThumbsDownIconGrey(object sender, EventArgs e)
        {
            any.Image = Resources.thumbsdowngrey;
        }

        private void SetThumbsDownIconLight(object sender, EventArgs e)
        {
            if (akr)
            {
                return;
            }
            any.Image = Resources.thumbsdownlight;
        }

        private void ThumbsDownButton_Click(object sender, EventArgs e)
        {
            string sHA = default(string);
            long fileSize = default(long);
            if (akr)
            {
                return;
            }
            akr = true;
            anz.Image = Resources.thumbsupgrey;
            any.Image = Resources.thumbsdowngrey;
            string name = ami.Text.Trim();
            sHA = Crypto.GetSHA256(name);
            fileSize = Utilities.GetFileSize(name);
            SQL.UpdateThumbs(CurrentData.DalrilinAnalysisTableName, sHA, fileSize, false);
            aou(cz.bhv("", 2), Colors.GreenColor);
        }

        private void SetScanIconGrey(object sender, EventArgs e)
        {
            aoc.Image = Resources.scangrey;
        }

        private void SetScanIconLight(object sender, EventArgs e)
        {
            aoc.Image = Resources.scanlight;
        }

        private void ScanButton_Click(object sender, EventArgs e)
        {
            SetResultActionsVisible(false);
            alx.BringToFront();
            apn();
        }

        private void FocusMainPanel(object sender, EventArgs e)
        {
            amj.Focus();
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
            akk = true;
            akl = Cursor.Position.X - Left;
            akm = Cursor.Position.Y - Top;
        }

        private void DragWindow()
        {
            if (akk)
            {
                Top = Cursor.Position.Y - akm;
                Left = Cursor.Position.X - akl;
            }
        }

        private void EndDrag()
        {
            akk = false;
            SaveWindowPosition();
        }

        private void SaveWindowPosition()
        {
            string value = string.Format(cz.bhv("", 6), Left, Top);
            CSM.Get().WriteHKLMRegistryValue(cz.bhv("", 6), cz.bhv("", 8), value, 1);
        }

        private void RestoreWindowPosition()
        {
            if (CSM.Get().ReadHKLMRegistryValue(cz.bhv("", 2), cz.bhv("", 0), 1) is string text && !string.IsNullOrEmpty(text))
            {
                string[] array = text.Split(',');
                if (array.Length == 2 && int.TryParse(array[0], out int result) && int.TryParse(array[1], out int result2))
                {
                    StartPosition = FormStartPosition.Manual;
                    Left = result;
                    Top = result2;
                }
            }
        }

        private void DragHandle1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (CurrentData.VerdictType != 0)
            {
                aou(this, akt);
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
                aou(this, akt);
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
                aou(this, akt);
            }
            else
            {
                CenterToScreen();
            }
            SaveWindowPosition();
        }

        private void TitleLabel_TextChanged(object sender, EventArgs e)
        {
            if (all.Text.Contains(cz.bhv("", 2)))
            {
                alx.BringToFront();
                apn();
            }
            if (all.Text.Contains(cz.bhv("", 8)))
            {
                alz.BringToFront();
            }
        }
    }
}

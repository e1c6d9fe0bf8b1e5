using Features;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
namespace VallaVo
{
    internal partial class VallaVoMain : Form
    {
        #region FormAttributesAndMethods
        private IEnumerable<Control> GetAll(Control c, Type e)
        {
            return c.Controls.Cast<Control>().SelectMany((Func<Control, IEnumerable<Control>>)((ctrl) => { return GetAll(ctrl, e); })).Concat(c.Controls.Cast<Control>()).Where(k => k.GetType() == e);
        }
        private void FormRegionAndBorderStyle()
        {
            Region = Region.FromHrgn(NativeMethods.CreateRoundRectRgn(0, 0, Width, Height, 15, 15));

            foreach (Panel p in GetAll(this, typeof(Panel)))
            {
                if (p.Name != "pnCommands" && p.Name != "pnFileInsight" && p.Name != "pnSettings")
                {
                    p.Region = Region.FromHrgn(NativeMethods.CreateRoundRectRgn(0, 0, p.Width, p.Height, 15, 15));
                }
            }
        }
        internal void ShowWindow()
        {
            if (!Visible || Opacity < akj - 0.01)
            {
                ShowInTaskbar = true;
                Visible = true;
                WindowState = FormWindowState.Normal;

                Opacity = 0;
                als.Start();

                Activate();
            }
            else
                Activate();
        }

        private void HideWindow()
        {
            if (akq)
            {
                aks = true;

                Opacity = 0;
                WindowState = FormWindowState.Minimized;
                return;
            }

            if (!Visible || Opacity <= 0.01)
            {
                Visible = false;
                Opacity = 0;
                return;
            }

            Opacity = akj;

            if (pnFileInsight != null)
                pnFileInsight.SendToBack();

            pnFileInsight.Visible = false;

            if (alt != null)
                alt.Start();
        }
        private void FadeIn(object sender, EventArgs e)
        {
            if (Opacity >= akj - 0.01)
            {
                Opacity = akj;
                als.Stop();
                return;
            }
            else
                Opacity = Math.Min(akj, Opacity + 0.1);
        }
        private void FadeOut(object sender, EventArgs e)
        {
            if (Opacity <= 0.01)
            {
                Opacity = 0;
                alt.Stop();
                Visible = false;
                ShowInTaskbar = false;
                return;
            }
            else
                Opacity = Math.Max(0, Opacity - 0.1);
        }
        private void HandleFormHeightDuringReposition()
        {
            int scnHeight, ltr;
            System.Drawing.Rectangle screen = Screen.FromControl(this).WorkingArea;

            scnHeight = screen.Height;

            if (akt > scnHeight)
            {
                this.Top = 0;
                ltr = akt - scnHeight;
                akt = scnHeight;


                alu.Height -= ltr;
                alx.Height -= ltr;

                alz.Height -= ltr;
                amr.Height -= ltr;
            }
            else
            {
                akt = 795;

                alu.Height = 445;

                alx.Height = alu.Height - 25;
                alz.Height = alu.Height - 25;

                amr.Height = alu.Height - 25;
            }
        }
        private void MaximizeForm()
        {
            if (alw.Enabled)
                return;

            alv.Stop();

            if (this.Height < akt)
            {
                this.Height = aku;
                alv.Start();
            }
        }
        private void RestoreForm()
        {
            if (alv.Enabled)
                return;

            alw.Stop();

            if (this.Height > aku)
            {
                this.Height = akt;
                alw.Start();
            }
        }
        private void MaximizeForm(object sender, EventArgs e)
        {
            int reqHeight;

            alr.Image = Properties.Resources.restorelight;

            if (this.Height < akt)
            {
                reqHeight = akt - this.Height;

                this.Height += Math.Max(1, reqHeight / 6);

                if (this.Height > akt)
                    this.Height = akt;

                return;
            }

            alv.Stop();

            alr.Image = Properties.Resources.restorelight;

            FormRegionAndBorderStyle();
        }
        private void RestoreForm(object sender, EventArgs e)
        {
            int reqHeight;

            alr.Image = Properties.Resources.maximizelight;

            if (this.Height > aku)
            {
                reqHeight = this.Height - aku;

                this.Height -= Math.Max(1, reqHeight / 6);

                if (this.Height < aku)
                    this.Height = aku;

                return;
            }

            alw.Stop();

            alr.Image = Properties.Resources.maximizelight;
        }
	    #endregion
	    #region AboutForm
        private void CenterChildForm(Form childForm, int newHeight)
        {
            int centerX, centerY;
            System.Drawing.Rectangle screen = Screen.FromControl(childForm).WorkingArea;

            centerX = screen.Left + (screen.Width - childForm.Width) / 2;

            if (screen.Height < newHeight)
                centerY = screen.Top;
            else
                centerY = screen.Top + (screen.Height - newHeight) / 2;

            HandleFormHeightDuringReposition();

            if (this.Height == aku)
            {
                childForm.SetBounds(centerX, centerY, childForm.Width, childForm.Height);
                return;
            }

            childForm.SetBounds(centerX, centerY, childForm.Width, newHeight);
        }
	    #endregion
	    #region OverviewForm
        private void lblAccountInfo_MouseEnter(object sender, EventArgs e)
        {
            aot.Font = new Font(aot.Font, FontStyle.Underline);
        }
        private void lblAccountInfo_MouseLeave(object sender, EventArgs e)
        {
            aot.Font = new Font(aot.Font, FontStyle.Regular);
        }
        private void lblLogout_Click(object sender, EventArgs e)
        {
            if (Utilities.CheckForInternetConnection(3000))
            {
                using (LoginDialog loginDialog = new LoginDialog(string.Empty, string.Empty, false))
                {
                    if (loginDialog.ShowDialog() == DialogResult.OK)
                    {
                        if (VoodooAPI.IsProUser())
                        {
                            aot.Visible = false;
                        }
                        else
                        {
                            aot.Visible = true;
                            aos.Visible = false;
                            anv.Visible = false;

                            VoodooAPI.Instance.InstantConnection.Disconnect();
                            return;
                        }

                        aos.Visible = true;
                        anv.Visible = true;

                        // Refresh account info
                        CurrentData.AccountInfo = VoodooAPI.GetAccountData();
                        aos.Text = $"{CurrentData.RM.GetString("TimeleftLabel")}: {CurrentData.AccountInfo.DateExpires?.ToString("dd/MM/yyyy") ?? CurrentData.RM.GetString("AccountNotActive")} | Email: {CurrentData.AccountInfo.Email ?? CurrentData.RM.GetString("AccountNotActive")}";

                        if (CurrentData.MachineId == Guid.Empty)
                        {
                            anv.Text = CurrentData.RM.GetString("NotActivated");
                        }
                        else
                        {
                            anv.Text = CurrentData.MachineName + " | " + CurrentData.MachineId.ToString();
                        }
                    }
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(CurrentData.RM.GetString("NoInternetConnection"), CurrentData.RM.GetString("NoInternetConnection"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        private void lblManage_MouseEnter(object sender, EventArgs e)
        {
            aos.Font = new Font(aos.Font, FontStyle.Underline);
        }
        private void lblManage_MouseLeave(object sender, EventArgs e)
        {
            aos.Font = new Font(aos.Font, FontStyle.Regular);
        }
        private void lblAccountInfo_Click(object sender, EventArgs e)
        {
            CyberLock.API.Entities.AccountData accountInfo = VoodooAPI.GetAccountData(true);
            aos.Text = $"{CurrentData.RM.GetString("TimeleftLabel")}: {accountInfo.DateExpires?.ToString("dd/MM/yyyy") ?? CurrentData.RM.GetString("AccountNotActive")} | Email: {accountInfo.Email ?? CurrentData.RM.GetString("AccountNotActive")}";
        }
        private void lblMachineId_MouseEnter(object sender, EventArgs e)
        {
            anv.Font = new Font(anv.Font, FontStyle.Underline);
        }
        private void lblMachineId_MouseLeave(object sender, EventArgs e)
        {
            this.anv.Font = new Font(this.anv.Font, FontStyle.Regular);
        }
        private void lblMachineId_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(CurrentData.MachineId.ToString());

            ShowInformationForm("CopiedLabel", Colors.GreenColor);
        }
        private void lblMachineName_MouseEnter(object sender, EventArgs e)
        {
            aly.Font = new Font(aly.Font, FontStyle.Underline);
        }
        private void lblMachineName_MouseLeave(object sender, EventArgs e)
        {
            aly.Font = new Font(aly.Font, FontStyle.Regular);
        }
        private void lblMachineName_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(aly.Text);
            System.Diagnostics.Process.Start("https://app.sentinelhub.example");
            ShowInformationForm("CopiedLabel", Colors.GreenColor);
        }
        private void dgvHistory_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            if (e.ColumnIndex < 0)
            {
                return;
            }

            alx.ClearSelection();
            alx.Rows[e.RowIndex].Selected = true;
            ams.Show((Control)alx, alx.PointToClient(Cursor.Position));
        }
        private void CellMouseClick_dgvKernelLockdownEvents(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            if (e.ColumnIndex < 0)
            {
                return;
            }

            aog.ClearSelection();
            aog.Rows[e.RowIndex].Selected = true;
            aoi.Show((Control)aog, aog.PointToClient(Cursor.Position));
        }
        #endregion
	    #region SettingsForm
        private void TestValue_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void comboKernelLockdown_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ako || aod.SelectedIndex == -1)
                return;

            CurrentData.KernelLockdown = int.Parse(aod.SelectedIndex.ToString());

            if (CurrentData.KernelLockdown == 0)
            {
                amm.Icon = Properties.Resources.logored;

            }
            else
            {
                amm.Icon = Properties.Resources.logo;

                CSM.Get().WriteHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BrasaVik", "KernelLockdown", CurrentData.KernelLockdown, 4);
            }
        }
        private void comboEmailClient_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ako || aoe.SelectedIndex == -1)
                return;

            CurrentData.EmailClientLinks = int.Parse(aoe.SelectedIndex.ToString());
            CSM.Get().WriteHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BrasaVik", "EmailClientLinks", CurrentData.EmailClientLinks, 4);
        }
        private void comboContentView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ako || ans.SelectedIndex == -1)
                return;

            CurrentData.UserSkillLevel = int.Parse(ans.SelectedIndex.ToString());
            CSM.Get().WriteHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Dalrilin", "UserSkillLevel", CurrentData.UserSkillLevel, 4);
        }
        private void comboUserExperience_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void comboPromptMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ako || aoq.SelectedIndex == -1)
                return;

            CurrentData.PromptMode = int.Parse(aoq.SelectedIndex.ToString());
            CSM.Get().WriteHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Dalrilin", "PromptMode", CurrentData.PromptMode, 4);
        }
        private void CbVerdictActions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ako || amg.SelectedIndex == -1)
                return;

            CurrentData.VerdictType = int.Parse(amg.SelectedIndex.ToString());
            CSM.Get().WriteHKLMRegistryValue(@"HKEY_CURRENT_USER\SOFTWARE\Dalrilin", "VerdictHandling", CurrentData.VerdictType, 4);

            if (CurrentData.VerdictType == 0)
                RestoreForm();
        }
        private void comboScheduledScan_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!ako || amk.SelectedIndex == -1)
                return;

            string registryValue = CSM.Get().ReadHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BrasaVik", "ScheduledScanOn", 1) as string;

            DateTime nextScheduledScan;
            if (registryValue != null && DateTime.TryParse(registryValue, out nextScheduledScan))
            {
                ano.Visible = true;
                ano.Text = $"Next scheduled scan at {nextScheduledScan}";
            }
            else
            {
                if (amk.SelectedIndex > 0)
                {
                    ano.Visible = true;
                    ano.Text = $"Run once this is selected";
                }
                else
                {
                    ano.Visible = false;
                }
            }

            CurrentData.ScheduledScan = amk.SelectedIndex;
            CSM.Get().WriteHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BrasaVik", "ScheduledScan", CurrentData.ScheduledScan, 4);

            ScheduleAction();
        }
        private void comboMouseLeave(object sender, EventArgs e)
        {

        }
        private void testValue_CheckedChanged(object sender, EventArgs e)
        {
        }
        private void togStartWithWindows_CheckBootManager(object sender, EventArgs e)
        {
            ToggleBootManager(!ame.Checked);
        }
        private void togStartWithWindows_UncheckBootManager(object sender, EventArgs e)
        {
            ToggleBootManager(!ame.Checked);
        }
        private void ToggleBootManager(bool disable)
        {
            if (disable)
            {
                ame.Checked = false;
                StartupManager.EnableStartup(false);
            }
            else
            {
                ame.Checked = true;
                StartupManager.EnableStartup(true);
            }
        }
        private void togAddContextMenu_CheckContextMenu(object sender, EventArgs e)
        {
            ToggleContextMenu();
        }
        private void togAddContextMenu_UnheckedContextMenu(object sender, EventArgs e)
        {
            ToggleContextMenu();
        }
        private void ToggleContextMenu()
        {
            if (Utilities.WindowsContextMenuItemExists())
            {
                amd.Checked = false;
                Utilities.RemoveWindowsContextMenuItem();
            }
            else
            {
                amd.Checked = true;
                Utilities.AddWindowsContextMenuItem();
            }
        }
        #endregion
	    #region TrayIconActions
        private void TrayIcon_MouseClick(object sender, MouseEventArgs e)
        {
            if (Utilities.IsFormOpen(nameof(QuarantineBoxForm)))
                return;

            if (e.Button == MouseButtons.Left)
                ShowWindow();
        }
        private Point GetTrayContextMenuPosition()
        {
            Point mouse = Cursor.Position;
            Rectangle work = Screen.GetWorkingArea(mouse);

            // Start by centering horizontally on the cursor
            int x = mouse.X - amn.Width / 2;
            int y = mouse.Y;

            // Clamp horizontally
            if (x < work.Left)
                x = work.Left;
            else if (x + amn.Width > work.Right)
                x = work.Right - amn.Width;

            int bottomAllowed = work.Bottom - amn.Height;
            if (y > bottomAllowed)
                y = bottomAllowed;

            // Never let it pop out the top of the screen either
            if (y < work.Top)
                y = work.Top;

            return new Point(x, y);
        }
        private void TrayContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (Utilities.IsFormOpen(nameof(QuarantineBoxForm)))
            {
                e.Cancel = true;
                return;
            }

            aof.Text = CurrentData.KernelLockdown > 0 ? "Disable - ⚠ Work-in-Progress" : "Enable";
            amo.Text = Visible ? "Hide" : "Show";
            Point menuPos = GetTrayContextMenuPosition();
            amn.Show(menuPos);
        }
        private void HideOrRestore_Click(object sender, EventArgs e)
        {
            if (Utilities.IsFormOpen(nameof(QuarantineBoxForm)))
                return;

            if (Visible)
                HideWindow();
            else
                ShowWindow();
        }
        private void KernelLockdown_Click(object sender, EventArgs e)
        {
            var registryValue = CSM.Get().ReadHKLMRegistryValue(@"SOFTWARE\BrasaVik", "KernelLockdown", 4);

            if (aof.Text != "Enable")
            {
                CurrentData.KernelLockdown = 0;

                amm.Icon = Properties.Resources.logored;

                aod.Texts = aod.Items[0].ToString();
            }
            else if (registryValue is int)
            {
                int intValue = (int)registryValue;

                CurrentData.KernelLockdown = intValue;

                amm.Icon = Properties.Resources.logo;

                aod.Texts = aod.Items[intValue].ToString();
            }
        }
        private async void ExitDalrilin_Click(object sender, EventArgs e)
        {
            CancelAllOperations();

            Close();
        }
        private void CloseForm_Click(object sender, EventArgs e)
        {
            Close();
        }

	    #endregion
    }
}

/*
 * Drives the main window's look and motion and handles its overview, settings and tray actions.
 * Showing and hiding fade opacity on timers toward the shared targetOpacity field, and expanding
 * or collapsing animate Height between collapsedHeight and expandedHeight; each pair of starter
 * methods is guarded by the other pair's running timer. Rounded window regions are rebuilt from
 * the current size once an expansion finishes. Settings combo handlers ignore events until
 * isFormLoaded is set, then copy the selected index into CurrentData and write it to the registry
 * as a DWORD. Tray handlers do nothing while a QuarantineBoxForm is open.
 */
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
        /// <summary>
        /// Recursively collects every descendant of c whose runtime type is exactly e, so
        /// subclasses of e are excluded; nested descendants come before c's direct children, and
        /// the query is lazy, so it walks the tree each time it is enumerated.
        /// </summary>
        private IEnumerable<Control> GetAll(Control c, Type e)
        {
            return c.Controls.Cast<Control>().SelectMany((Func<Control, IEnumerable<Control>>)((ctrl) => { return GetAll(ctrl, e); })).Concat(c.Controls.Cast<Control>()).Where(k => k.GetType() == e);
        }
        private void FormRegionAndBorderStyle()
        {
            // Clips the form to a rounded rectangle with 15-pixel corner ellipses; the region is
            // fixed to the current Width and Height, so it has to be rebuilt after any resize.
            Region = Region.FromHrgn(NativeMethods.CreateRoundRectRgn(0, 0, Width, Height, 15, 15));

            foreach (Panel p in GetAll(this, typeof(Panel)))
            {
                // These three panels keep their square shape; every other Panel anywhere in the
                // form is rounded to its own size.
                if (p.Name != "pnCommands" && p.Name != "pnFileInsight" && p.Name != "pnSettings")
                {
                    p.Region = Region.FromHrgn(NativeMethods.CreateRoundRectRgn(0, 0, p.Width, p.Height, 15, 15));
                }
            }
        }
        internal void ShowWindow()
        {
            // A window that is hidden or still below its target opacity, for example at 0.5 of a
            // 0.95 target during a fade, restarts its fade from zero; a fully shown window is only
            // brought to the front.
            if (!Visible || Opacity < targetOpacity - 0.01)
            {
                // The taskbar button is restored here because FadeOut removes it when the window
                // finishes hiding.
                ShowInTaskbar = true;
                Visible = true;
                WindowState = FormWindowState.Normal;

                Opacity = 0;
                timerAlphaIn.Start();

                Activate();
            }
            else
                Activate();
        }

        private void HideWindow()
        {
            // While the form is closing there is no fade: the window is made transparent and
            // minimized at once, and hideOnClose records that this path was taken.
            if (isClosing)
            {
                hideOnClose = true;

                Opacity = 0;
                WindowState = FormWindowState.Minimized;
                return;
            }

            // Already hidden or fully transparent, so hiding just makes that state definite
            // without starting the fade timer.
            if (!Visible || Opacity <= 0.01)
            {
                Visible = false;
                Opacity = 0;
                return;
            }

            // The fade-out always starts from the target opacity, even if a fade-in was partway
            // through.
            Opacity = targetOpacity;

            if (pnFileInsight != null)
                pnFileInsight.SendToBack();

            pnFileInsight.Visible = false;

            if (timerAlphaOutSplash != null)
                timerAlphaOutSplash.Start();
        }
        /// <summary>
        /// Timer tick for fading in: each tick adds 0.1, capped at targetOpacity, and the 0.01
        /// tolerance lets a value just under the target count as reached. With a target of 0.95 the
        /// ticks give 0.1, 0.2 up to 0.9, then 0.95, and the next tick stops the timer.
        /// </summary>
        private void FadeIn(object sender, EventArgs e)
        {
            if (Opacity >= targetOpacity - 0.01)
            {
                Opacity = targetOpacity;
                timerAlphaIn.Stop();
                return;
            }
            else
                Opacity = Math.Min(targetOpacity, Opacity + 0.1);
        }
        /// <summary>
        /// Timer tick for fading out: each tick subtracts 0.1, and once opacity is at or below 0.01
        /// the timer stops and the window is hidden and taken off the taskbar, which ShowWindow
        /// later reverses.
        /// </summary>
        private void FadeOut(object sender, EventArgs e)
        {
            if (Opacity <= 0.01)
            {
                Opacity = 0;
                timerAlphaOutSplash.Stop();
                Visible = false;
                ShowInTaskbar = false;
                return;
            }
            else
                Opacity = Math.Max(0, Opacity - 0.1);
        }
        /// <summary>
        /// Fits the expanded layout to the working area of the screen showing the form. When
        /// expandedHeight is taller than that area the form moves to the top and the excess is cut
        /// from the log panel and its grids and text boxes; otherwise the fixed default heights are
        /// restored. Example: an expandedHeight of 795 on a 740-pixel working area gives an excess
        /// of 55, so pnLogs drops from 445 to 390.
        /// </summary>
        private void HandleFormHeightDuringReposition()
        {
            int scnHeight, ltr;
            System.Drawing.Rectangle screen = Screen.FromControl(this).WorkingArea;

            scnHeight = screen.Height;

            if (expandedHeight > scnHeight)
            {
                this.Top = 0;
                ltr = expandedHeight - scnHeight;
                expandedHeight = scnHeight;


                // The excess is subtracted from the current heights, not from the defaults, so
                // each child shrinks by the same amount as the form.
                pnLogs.Height -= ltr;
                dataGridViewHistory.Height -= ltr;

                rtbLogs.Height -= ltr;
                rtbHistory.Height -= ltr;
            }
            else
            {
                // Default layout: the form expands to 795 and the grid and text boxes sit 25
                // pixels shorter than the 445-pixel log panel.
                expandedHeight = 795;

                pnLogs.Height = 445;

                dataGridViewHistory.Height = pnLogs.Height - 25;
                rtbLogs.Height = pnLogs.Height - 25;

                rtbHistory.Height = pnLogs.Height - 25;
            }
        }
        /// <summary>
        /// Starts the expand animation unless a collapse animation is still running; the form is
        /// set to collapsedHeight first so the tick handler always grows from the collapsed size.
        /// </summary>
        private void MaximizeForm()
        {
            if (timerRestoreForm.Enabled)
                return;

            timerLogsShow.Stop();

            if (this.Height < expandedHeight)
            {
                this.Height = collapsedHeight;
                timerLogsShow.Start();
            }
        }
        /// <summary>
        /// Starts the collapse animation unless an expand is running, mirroring MaximizeForm by
        /// jumping to expandedHeight and letting the timer shrink from there.
        /// </summary>
        private void RestoreForm()
        {
            if (timerLogsShow.Enabled)
                return;

            timerRestoreForm.Stop();

            if (this.Height > collapsedHeight)
            {
                this.Height = expandedHeight;
                timerRestoreForm.Start();
            }
        }
        /// <summary>
        /// Expand tick handler: each tick grows the form by a sixth of the remaining distance, at
        /// least one pixel, so it slows as it nears the target. From 350 to 795 the first step is
        /// 445 / 6 = 74, giving 424, then 371 / 6 = 61, and so on until it clamps at
        /// expandedHeight.
        /// </summary>
        private void MaximizeForm(object sender, EventArgs e)
        {
            int reqHeight;

            btnMaximize.Image = Properties.Resources.restorelight;

            if (this.Height < expandedHeight)
            {
                reqHeight = expandedHeight - this.Height;

                this.Height += Math.Max(1, reqHeight / 6);

                if (this.Height > expandedHeight)
                    this.Height = expandedHeight;

                return;
            }

            // Target reached: the timer stops and the rounded regions are rebuilt for the new
            // size.
            timerLogsShow.Stop();

            btnMaximize.Image = Properties.Resources.restorelight;

            FormRegionAndBorderStyle();
        }
        /// <summary>
        /// Collapse tick handler, the mirror of the expand tick: it shrinks by a sixth of the
        /// remaining distance, at least one pixel, clamps at collapsedHeight, then stops
        /// timerRestoreForm.
        /// </summary>
        private void RestoreForm(object sender, EventArgs e)
        {
            int reqHeight;

            btnMaximize.Image = Properties.Resources.maximizelight;

            if (this.Height > collapsedHeight)
            {
                reqHeight = this.Height - collapsedHeight;

                this.Height -= Math.Max(1, reqHeight / 6);

                if (this.Height < collapsedHeight)
                    this.Height = collapsedHeight;

                return;
            }

            timerRestoreForm.Stop();

            btnMaximize.Image = Properties.Resources.maximizelight;
        }
	    #endregion
	    #region AboutForm
        /// <summary>
        /// Centres childForm horizontally in its screen's working area and vertically for
        /// newHeight, pinning it to the top when newHeight is taller than the area. Example: a
        /// 1040-pixel area at top 0 and a newHeight of 795 give a top of (1040 - 795) / 2 = 122.
        /// </summary>
        private void CenterChildForm(Form childForm, int newHeight)
        {
            int centerX, centerY;
            System.Drawing.Rectangle screen = Screen.FromControl(childForm).WorkingArea;

            centerX = screen.Left + (screen.Width - childForm.Width) / 2;

            if (screen.Height < newHeight)
                centerY = screen.Top;
            else
                centerY = screen.Top + (screen.Height - newHeight) / 2;

            // Adjusts this form's expanded layout for the current screen before comparing its
            // height below.
            HandleFormHeightDuringReposition();

            // While this form is collapsed the child keeps its own height and is only moved;
            // otherwise it also takes newHeight.
            if (this.Height == collapsedHeight)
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
            Button_UpgradeNow.Font = new Font(Button_UpgradeNow.Font, FontStyle.Underline);
        }
        private void lblAccountInfo_MouseLeave(object sender, EventArgs e)
        {
            Button_UpgradeNow.Font = new Font(Button_UpgradeNow.Font, FontStyle.Regular);
        }
        /// <summary>
        /// Needs a connection before opening the login dialog; after a successful login the view
        /// depends on account type. Non-pro accounts hide the account details, show the upgrade
        /// button and drop the instant connection. Pro accounts get their account data and machine
        /// identity refreshed.
        /// </summary>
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
                            Button_UpgradeNow.Visible = false;
                        }
                        else
                        {
                            Button_UpgradeNow.Visible = true;
                            Label_OnlineInfo.Visible = false;
                            MachineIdText.Visible = false;

                            VoodooAPI.Instance.InstantConnection.Disconnect();
                            return;
                        }

                        Label_OnlineInfo.Visible = true;
                        MachineIdText.Visible = true;

                        // Refresh account info
                        CurrentData.AccountInfo = VoodooAPI.GetAccountData();
                        // Expiry is shown as day/month/year, and a missing expiry date or email
                        // each fall back to the localized not-active text.
                        Label_OnlineInfo.Text = $"{CurrentData.RM.GetString("TimeleftLabel")}: {CurrentData.AccountInfo.DateExpires?.ToString("dd/MM/yyyy") ?? CurrentData.RM.GetString("AccountNotActive")} | Email: {CurrentData.AccountInfo.Email ?? CurrentData.RM.GetString("AccountNotActive")}";

                        // An empty GUID means the machine has no activation, so the label shows a
                        // notice instead of the name and id.
                        if (CurrentData.MachineId == Guid.Empty)
                        {
                            MachineIdText.Text = CurrentData.RM.GetString("NotActivated");
                        }
                        else
                        {
                            MachineIdText.Text = CurrentData.MachineName + " | " + CurrentData.MachineId.ToString();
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
            Label_OnlineInfo.Font = new Font(Label_OnlineInfo.Font, FontStyle.Underline);
        }
        private void lblManage_MouseLeave(object sender, EventArgs e)
        {
            Label_OnlineInfo.Font = new Font(Label_OnlineInfo.Font, FontStyle.Regular);
        }
        private void lblAccountInfo_Click(object sender, EventArgs e)
        {
            // Fetches the account data again and updates only the label; CurrentData.AccountInfo
            // keeps the value it had before.
            CyberLock.API.Entities.AccountData accountInfo = VoodooAPI.GetAccountData(true);
            Label_OnlineInfo.Text = $"{CurrentData.RM.GetString("TimeleftLabel")}: {accountInfo.DateExpires?.ToString("dd/MM/yyyy") ?? CurrentData.RM.GetString("AccountNotActive")} | Email: {accountInfo.Email ?? CurrentData.RM.GetString("AccountNotActive")}";
        }
        private void lblMachineId_MouseEnter(object sender, EventArgs e)
        {
            MachineIdText.Font = new Font(MachineIdText.Font, FontStyle.Underline);
        }
        private void lblMachineId_MouseLeave(object sender, EventArgs e)
        {
            this.MachineIdText.Font = new Font(this.MachineIdText.Font, FontStyle.Regular);
        }
        private void lblMachineId_Click(object sender, EventArgs e)
        {
            // The GUID's default string form, with hyphens, is what goes to the clipboard.
            Clipboard.SetText(CurrentData.MachineId.ToString());

            ShowInformationForm("CopiedLabel", Colors.GreenColor);
        }
        private void lblMachineName_MouseEnter(object sender, EventArgs e)
        {
            Label_MachineName.Font = new Font(Label_MachineName.Font, FontStyle.Underline);
        }
        private void lblMachineName_MouseLeave(object sender, EventArgs e)
        {
            Label_MachineName.Font = new Font(Label_MachineName.Font, FontStyle.Regular);
        }
        private void lblMachineName_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(Label_MachineName.Text);
            System.Diagnostics.Process.Start("https://app.sentinelhub.example");
            ShowInformationForm("CopiedLabel", Colors.GreenColor);
        }
        private void dgvHistory_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A row index of -1 is the column header and a column index of -1 is the row header;
            // neither opens the menu.
            if (e.RowIndex < 0)
                return;

            if (e.ColumnIndex < 0)
            {
                return;
            }

            // Only the clicked row stays selected, so the context menu acts on that one row, and
            // the menu opens at the cursor in grid client coordinates.
            dataGridViewHistory.ClearSelection();
            dataGridViewHistory.Rows[e.RowIndex].Selected = true;
            ContextMenuStrip_WhitelistedList.Show((Control)dataGridViewHistory, dataGridViewHistory.PointToClient(Cursor.Position));
        }
        private void CellMouseClick_dgvKernelLockdownEvents(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            if (e.ColumnIndex < 0)
            {
                return;
            }

            dataGridViewLog.ClearSelection();
            dataGridViewLog.Rows[e.RowIndex].Selected = true;
            ContextMenuStrip_Quarantine.Show((Control)dataGridViewLog, dataGridViewLog.PointToClient(Cursor.Position));
        }
        #endregion
	    #region SettingsForm
        private void TestValue_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void comboKernelLockdown_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The guard stops the initial filling of the combo from writing settings, and -1 means
            // nothing is selected.
            if (!isFormLoaded || ComboBox_KernelLockdown.SelectedIndex == -1)
                return;

            // Parsing the string form of SelectedIndex gives back the same integer, so the stored
            // level equals the selected position.
            CurrentData.KernelLockdown = int.Parse(ComboBox_KernelLockdown.SelectedIndex.ToString());

            // Level 0 switches the tray icon to the red variant; any other level restores the
            // normal icon and is written as a DWORD.
            if (CurrentData.KernelLockdown == 0)
            {
                notifyIconHost.Icon = Properties.Resources.logored;

            }
            else
            {
                notifyIconHost.Icon = Properties.Resources.logo;

                CSM.Get().WriteHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BrasaVik", "KernelLockdown", CurrentData.KernelLockdown, (int)Microsoft.Win32.RegistryValueKind.DWord);
            }
        }
        private void comboEmailClient_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isFormLoaded || ComboBox_EmailClientLinks.SelectedIndex == -1)
                return;

            CurrentData.EmailClientLinks = int.Parse(ComboBox_EmailClientLinks.SelectedIndex.ToString());
            CSM.Get().WriteHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BrasaVik", "EmailClientLinks", CurrentData.EmailClientLinks, (int)Microsoft.Win32.RegistryValueKind.DWord);
        }
        private void comboContentView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isFormLoaded || ComboBox_SkillLevel.SelectedIndex == -1)
                return;

            CurrentData.UserSkillLevel = int.Parse(ComboBox_SkillLevel.SelectedIndex.ToString());
            CSM.Get().WriteHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Dalrilin", "UserSkillLevel", CurrentData.UserSkillLevel, (int)Microsoft.Win32.RegistryValueKind.DWord);
        }
        private void comboUserExperience_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        private void comboPromptMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isFormLoaded || ComboBox_PromptMode.SelectedIndex == -1)
                return;

            CurrentData.PromptMode = int.Parse(ComboBox_PromptMode.SelectedIndex.ToString());
            CSM.Get().WriteHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Dalrilin", "PromptMode", CurrentData.PromptMode, (int)Microsoft.Win32.RegistryValueKind.DWord);
        }
        private void CbVerdictActions_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isFormLoaded || ComboBox_Verdict.SelectedIndex == -1)
                return;

            CurrentData.VerdictType = int.Parse(ComboBox_Verdict.SelectedIndex.ToString());
            CSM.Get().WriteHKLMRegistryValue(@"HKEY_CURRENT_USER\SOFTWARE\Dalrilin", "VerdictHandling", CurrentData.VerdictType, (int)Microsoft.Win32.RegistryValueKind.DWord);

            // Verdict option 0 also collapses the window through the guarded collapse animation.
            if (CurrentData.VerdictType == 0)
                RestoreForm();
        }
        private void comboScheduledScan_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!isFormLoaded || ComboBox_ScheduledScan.SelectedIndex == -1)
                return;

            // The next-scan time is read before the new choice is stored and before ScheduleAction
            // runs, so the label reflects the previously saved value.
            string registryValue = CSM.Get().ReadHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BrasaVik", "ScheduledScanOn", (int)Microsoft.Win32.RegistryValueKind.String) as string;

            DateTime nextScheduledScan;
            if (registryValue != null && DateTime.TryParse(registryValue, out nextScheduledScan))
            {
                Label_LastScan.Visible = true;
                Label_LastScan.Text = $"Next scheduled scan at {nextScheduledScan}";
            }
            else
            {
                // Without a readable stored time, any option after the first shows the run-once
                // text and the first option hides the label.
                if (ComboBox_ScheduledScan.SelectedIndex > 0)
                {
                    Label_LastScan.Visible = true;
                    Label_LastScan.Text = $"Run once this is selected";
                }
                else
                {
                    Label_LastScan.Visible = false;
                }
            }

            CurrentData.ScheduledScan = ComboBox_ScheduledScan.SelectedIndex;
            CSM.Get().WriteHKLMRegistryValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\BrasaVik", "ScheduledScan", CurrentData.ScheduledScan, (int)Microsoft.Win32.RegistryValueKind.DWord);

            ScheduleAction();
        }
        private void comboMouseLeave(object sender, EventArgs e)
        {

        }
        private void testValue_CheckedChanged(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Both toggle events pass the inverse of the current check state, and ToggleBootManager
        /// then sets the toggle to match the startup setting it applied.
        /// </summary>
        private void togStartWithWindows_CheckBootManager(object sender, EventArgs e)
        {
            ToggleBootManager(!tglStartWithWindows.Checked);
        }
        private void togStartWithWindows_UncheckBootManager(object sender, EventArgs e)
        {
            ToggleBootManager(!tglStartWithWindows.Checked);
        }
        private void ToggleBootManager(bool disable)
        {
            if (disable)
            {
                tglStartWithWindows.Checked = false;
                StartupManager.EnableStartup(false);
            }
            else
            {
                tglStartWithWindows.Checked = true;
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
        /// <summary>
        /// The decision follows whether the context menu item currently exists in Windows, not the
        /// toggle's state; the item is then flipped and the toggle set to match, so the toggle
        /// always ends up showing the real state.
        /// </summary>
        private void ToggleContextMenu()
        {
            if (Utilities.WindowsContextMenuItemExists())
            {
                tglAddContextMenu.Checked = false;
                Utilities.RemoveWindowsContextMenuItem();
            }
            else
            {
                tglAddContextMenu.Checked = true;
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
        /// <summary>
        /// Places the tray menu centred on the cursor and clamps it inside the working area.
        /// Example: cursor at (1900, 1070), a 200 by 150 menu and a 1920 by 1040 area give x =
        /// 1800, clamped to 1720, and y = 1070, clamped to 890.
        /// </summary>
        private Point GetTrayContextMenuPosition()
        {
            Point mouse = Cursor.Position;
            Rectangle work = Screen.GetWorkingArea(mouse);

            // Start by centering horizontally on the cursor
            int x = mouse.X - contextMenuNotifyIconHost.Width / 2;
            int y = mouse.Y;

            // Clamp horizontally
            if (x < work.Left)
                x = work.Left;
            else if (x + contextMenuNotifyIconHost.Width > work.Right)
                x = work.Right - contextMenuNotifyIconHost.Width;

            // Lowest top edge that keeps the whole menu above the bottom of the working area.
            int bottomAllowed = work.Bottom - contextMenuNotifyIconHost.Height;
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

            // Menu texts are refreshed on each opening; KernelLockdown_Click later uses the
            // "Enable" text to decide which way to switch.
            toolStrip_notifyKernelLockdown.Text = CurrentData.KernelLockdown > 0 ? "Disable - ⚠ Work-in-Progress" : "Enable";
            toolStrip_notifyMinimize.Text = Visible ? "Hide" : "Show";
            Point menuPos = GetTrayContextMenuPosition();
            contextMenuNotifyIconHost.Show(menuPos);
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
            var registryValue = CSM.Get().ReadHKLMRegistryValue(@"SOFTWARE\BrasaVik", "KernelLockdown", (int)Microsoft.Win32.RegistryValueKind.DWord);

            // Any text other than "Enable" means lockdown was on, so it is switched off in memory
            // and the combo shows its first item.
            if (toolStrip_notifyKernelLockdown.Text != "Enable")
            {
                CurrentData.KernelLockdown = 0;

                notifyIconHost.Icon = Properties.Resources.logored;

                ComboBox_KernelLockdown.Texts = ComboBox_KernelLockdown.Items[0].ToString();
            }
            else if (registryValue is int)
            {
                int intValue = (int)registryValue;

                CurrentData.KernelLockdown = intValue;

                notifyIconHost.Icon = Properties.Resources.logo;

                ComboBox_KernelLockdown.Texts = ComboBox_KernelLockdown.Items[intValue].ToString();
            }
        }
        private async void ExitDalrilin_Click(object sender, EventArgs e)
        {
            // Running operations are cancelled before the form is asked to close.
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

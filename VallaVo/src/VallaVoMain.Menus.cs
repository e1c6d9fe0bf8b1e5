/*
 * Handles the main form's context menus, starts a scan with default arguments and refreshes the
 * kernel lockdown setting from the registry. The two mouse handlers open the attached menu only on
 * a left click. The refresh waits ten minutes, reads the VBSEnabled DWORD and, if the value is an
 * integer, applies it on the UI thread.
 */
using System;
using System.ServiceProcess;
using System.ServiceModel;
using System.Windows;
using System.Windows.Forms;
using System.Security.Principal;
using VallaVo.Properties;
using CyberLock.API;

namespace VallaVo
{
    internal partial class VallaVoMain : System.Windows.Forms.Form
    {
        private void ShowThinkingMenu(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            // The menu opens at the click point, since e.Location is relative to the clicked
            // control.
            this.aiThinkingControl.ContextMenuStrip.Show(this.aiThinkingControl, e.Location);
        }

        private void ShowPictureMenu(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            this.logoPanel.ContextMenuStrip.Show(this.logoPanel, e.Location);
        }

        private System.Threading.Tasks.Task RunAutomaticScan()
        {
            // A default token means the automatic scan cannot be cancelled.
            return this.VerifyScan(default(System.Threading.CancellationToken), false);
        }

        private async System.Threading.Tasks.Task RefreshKernelLockdownAsync()
        {
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromMinutes(10));
            object registryValue;

            int kernelLockdownValue;
            registryValue = CSM.Get().ReadHKLMRegistryValue("SYSTEM\\CurrentControlSet\\Control\\CI\\Config", "VBSEnabled", (int)Microsoft.Win32.RegistryValueKind.DWord);

            // A missing value or one of another type leaves the current state as it is.
            if (registryValue is int)
            {
                kernelLockdownValue = (int)registryValue;
                // Invoke is needed because the code after the await may run on a thread other than
                // the UI thread.
                this.Invoke(new Action(() =>
                {
                    CurrentData.KernelLockdown = kernelLockdownValue;
                    this.notifyIconHost.Icon = Resources.logo;
                    // The registry value is used as an index into the combo box items, so a value
                    // of 1 shows the second entry.
                    this.ComboBox_KernelLockdown.Texts = this.ComboBox_KernelLockdown.Items[kernelLockdownValue].ToString();

                }));
            }
        }
    }
}

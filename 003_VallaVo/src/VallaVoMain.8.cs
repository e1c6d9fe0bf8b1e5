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

            this.ald.ContextMenuStrip.Show(this.ald, e.Location);
        }

        private void ShowPictureMenu(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            this.aml.ContextMenuStrip.Show(this.aml, e.Location);
        }

        private System.Threading.Tasks.Task RunAutomaticScan()
        {
            return this.aou(default(System.Threading.CancellationToken), false);
        }

        private async System.Threading.Tasks.Task RefreshKernelLockdownAsync()
        {
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromMinutes(10));
            object registryValue;

            int kernelLockdownValue;
            registryValue = CSM.Get().ReadHKLMRegistryValue("SYSTEM\\CurrentControlSet\\Control\\CI\\Config", "VBSEnabled", 4);

            if (registryValue is int)
            {
                kernelLockdownValue = (int)registryValue;
                this.Invoke(new Action(() =>
                {
                    CurrentData.KernelLockdown = kernelLockdownValue;
                    this.amm.Icon = Resources.logo;
                    this.aod.Texts = this.aod.Items[kernelLockdownValue].ToString();

                }));
            }
        }
    }
}

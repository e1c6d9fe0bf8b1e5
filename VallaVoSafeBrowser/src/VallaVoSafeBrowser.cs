/*
 * Acts as a hidden, one-shot launcher: the form is invisible and kept off the taskbar, and its
 * Load handler does all the work before closing. Inside the sandbox it opens Edge at a search
 * page. Outside it checks for Windows Sandbox and the companion application and prompts the user
 * about whatever is missing.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;

namespace VallaVoSafeBrowser
{
    public partial class VallaVoSafeBrowser : Form
    {
        public VallaVoSafeBrowser()
        {
            InitializeComponent();
        }

		private void VallaVoSafeBrowser_Load(object sender, EventArgs e)
		{
			// String Equals here is an exact, case-sensitive match, so the base directory must
			// carry this casing and the trailing backslash to count as running inside the sandbox.
			if (AppDomain.CurrentDomain.BaseDirectory.Equals(@"C:\Users\WDAGUtilityAccount\Downloads\"))
			{
				// Array.Find returns the first existing path in list order, trying the x86
				// location first, or null when neither exists.
				string browserPath = Array.Find(new string[] {
					@"C:\Program Files (x86)\Microsoft\Edge\Application\msedge.exe",
					@"C:\Program Files\Microsoft\Edge\Application\msedge.exe" }, File.Exists);
				if (browserPath != null)
				{
					// With UseShellExecute false the executable is started directly with the
					// maximize flag and the start page.
					Process.Start(new ProcessStartInfo
					{
						FileName = browserPath,
						Arguments = "--start-maximized https://www.google.com/",
						UseShellExecute = false
					});
				}
				else
				{
					MessageBox.Show("Microsoft Edge wasn't found in this Sandbox session. This is a known Windows Sandbox issue on some builds. Make sure Windows is fully updated, or try disabling/re-enabling the Windows Sandbox feature and rebooting.", "VallaVo Safe Browser", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
			else
			{
				if (!File.Exists(@"C:\Windows\System32\WindowsSandbox.exe"))
				{
					if (MessageBox.Show("To enable the VallaVo Windows Sandbox feature, please ensure virtualization capabilities are enabled in the BIOS and the Windows Sandbox feature is enabled." + Environment.NewLine + Environment.NewLine + "Would you like further instructions on how to enable the VallaVo Windows Sandbox feature?", "VallaVo Windows Sandbox", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
					{
						Process.Start("https://www.freecodecamp.org/news/how-to-enable-sandbox-on-windows/");
					}
				}
				else
				{
					if (File.Exists(@"C:\Program Files\VallaVo\VallaVo.exe"))
					{
						// Any running process with this name counts, so when one already runs no
						// prompt appears.
						if (Process.GetProcessesByName("VallaVo").Length == 0)
						{
							if (MessageBox.Show("VallaVo must be running to start the VallaVo Protected Windows Sandbox." + Environment.NewLine + Environment.NewLine + "Would you like to start VallaVo now?", "VallaVo Windows Sandbox", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
							{
								// Launch failures are swallowed so execution still reaches Close.
								try { Process.Start(@"C:\Program Files\VallaVo\VallaVo.exe"); }
								catch { }
							}
						}
					}
					else
					{
						if (MessageBox.Show("VallaVo must be installed to start the VallaVo Protected Windows Sandbox." + Environment.NewLine + Environment.NewLine + "Would you like to download VallaVo now?", "VallaVo Windows Sandbox", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
						{
							Process.Start("https://www.product-vendor.example/Dalrilin.aspx");
						}
					}
				}
			}
			// Every branch ends here, so the form closes as soon as the Load work finishes.
			Close();
		}
    }
}

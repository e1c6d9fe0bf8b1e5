using System;
using System.Drawing;
using System.Windows.Forms;

namespace VallaVo
{
    /// <summary>
    /// The small prompt for a link opened from an e-mail client: open it as it is, open it in
    /// Windows Sandbox, or block it. Closes by itself as blocked after AutoCloseTimeDelay seconds.
    /// </summary>
    internal partial class MicroPrompt : System.Windows.Forms.Form
    {
        private readonly ProcessContainer _processContainer;
        private int _tickCount = AutoCloseTimeDelay;
        private const int AutoCloseTimeDelay = 20;

        private System.Windows.Forms.Label lbMessage;
        private System.Windows.Forms.Label lbLink;
        internal System.Windows.Forms.Label lbAllow;
        internal System.Windows.Forms.Label lbSandbox;
        internal System.Windows.Forms.Label lbBlock;
        private System.Windows.Forms.Timer timer1;

        internal bool allowsValue;
        internal bool runinsandboxValue;

        internal MicroPrompt(ProcessContainer _VC)
        {
            _processContainer = _VC;
            allowsValue = _VC.allows;
            InitializeComponent();
        }

        private void lbAllow_Click(object sender, EventArgs e)
        {
            allowsValue = true;
            DialogResult = DialogResult.OK;
        }

        private void lbSandbox_Click(object sender, EventArgs e)
        {
            allowsValue = false;
            runinsandboxValue = true;
            DialogResult = DialogResult.OK;
        }

        private void lbBlock_Click(object sender, EventArgs e)
        {
            allowsValue = false;
            DialogResult = DialogResult.Cancel;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (--_tickCount <= 0)
                lbBlock_Click(sender, e);
            else
                lbBlock.Text = CurrentData.RM.GetString("strBlock") + " - " + _tickCount;
        }

        private Label ActionLabel(string text, Color color, int left, EventHandler click)
        {
            var label = new Label { Text = text, ForeColor = color, AutoSize = true, Cursor = Cursors.Hand, Font = new Font("Segoe UI", 10F, FontStyle.Bold), Location = new Point(left, 78) };
            label.Click += click;
            Controls.Add(label);
            return label;
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            BackColor = Colors.LargePanelColor;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            ClientSize = new Size(520, 110);
            Location = new Point((Screen.PrimaryScreen.WorkingArea.Width - Width) / 2, Screen.PrimaryScreen.WorkingArea.Bottom - Height - 10);
            Name = "MicroPrompt";
            Text = CurrentData.RM.GetString("strProductTitle");
            lbMessage = new Label { AutoSize = false, Location = new Point(12, 10), Size = new Size(496, 20), ForeColor = Colors.LabelColor, Font = new Font("Segoe UI", 9.75F) };
            lbMessage.Text = _processContainer.newProcess.ParentProcessName + " -> " + _processContainer.newProcess.ProcessName;
            lbLink = new Label { AutoSize = false, Location = new Point(12, 36), Size = new Size(496, 36), ForeColor = Colors.BlueTextColor, Font = new Font("Segoe UI", 9F) };
            lbLink.Text = WindowsSandbox.ExtractUrl(_processContainer.newProcess.CommandLine.Arguments);
            Controls.Add(lbMessage);
            Controls.Add(lbLink);
            lbAllow = ActionLabel(CurrentData.RM.GetString("strAllow"), Colors.GreenColor, 12, lbAllow_Click);
            lbSandbox = ActionLabel(CurrentData.RM.GetString("strOpenInSandbox"), Colors.BlueTextColor, 140, lbSandbox_Click);
            lbBlock = ActionLabel(CurrentData.RM.GetString("strBlock") + " - " + _tickCount, Colors.RedTextColor, 360, lbBlock_Click);
            lbSandbox.Visible = CurrentData.WindowsSandboxIsInstalled;
            timer1 = new Timer { Interval = 1000, Enabled = true };
            timer1.Tick += timer1_Tick;
            ResumeLayout(false);
            PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                timer1.Dispose();
            base.Dispose(disposing);
        }
    }
}

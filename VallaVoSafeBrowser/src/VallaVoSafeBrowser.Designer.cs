namespace VallaVoSafeBrowser
{
    partial class VallaVoSafeBrowser
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VallaVoSafeBrowser));
            this.SuspendLayout();
            // 
            // VallaVoSafeBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "VallaVoSafeBrowser";
            this.Opacity = 0;
            this.ShowInTaskbar = false;
            this.Text = "VallaVo Safe Browser";
            this.Load += new System.EventHandler(this.VallaVoSafeBrowser_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * Shows a borderless welcome window with rounded corners, in one of two layouts. On first run it
 * shows the license buttons, a skill-level choice and a start-with-Windows toggle; otherwise it
 * shows only the text, with minimize and close buttons. The constructor picks the layout, hides
 * controls and resizes the window before shaping the rounded regions. Load centers the window and
 * reads the startup state, then sets formLoaded, which gates the skill-level handler. Accepting
 * writes the CurrentData settings to HKLM through CSM and returns OK, and declining returns No.
 * The shared mouse handlers let the user drag the frameless window by its background, logos and
 * title labels.
 */
namespace VallaVo
{
    using Features.Core.UI.Controls;
    using Properties;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    internal class Welcome : Form
    {
        /// <summary>
        /// Chooses the layout in the constructor: true keeps every license and settings control,
        /// false hides them and shrinks the window.
        /// </summary>
        private bool FirstRun = true;
        private bool _Drag = false;
        /// <summary>
        /// Stays false until Welcome_Load finishes, so selection changes raised while the form is
        /// built or loaded are not written to the registry.
        /// </summary>
        private bool formLoaded = false;
        /// <summary>
        /// Cursor offset from the window's top-left corner, taken on mouse down and held for the
        /// whole drag so the window does not jump its corner under the cursor.
        /// </summary>
        private int _MouseX = 0;
        private int _MouseY = 0;
        /// <summary>
        /// Null unless designer components are added, which is why Dispose checks it before
        /// disposing.
        /// </summary>
        private IContainer components = null;
        private PictureBox pbLogo;

        private System.Windows.Forms.Label label1;

        private Label label5;
        private Panel panel1;
        private Label label4;
        private PictureBox LeftPicture1;
        private PictureBox RightPicture1;
        private Label label3;

        private Label label2;
        internal Button btnWelcomeEULAYes;
        private Label label10;

        internal Button btnWelcomeEULANo;
        private Label label8;
        private Label label7;
        private RJToggleButton tglStartWithWindows;
        private Button btnClose;

        private Button btnMinimize;
        private Label label6;
        private RJComboBox cmbSkillLevel;
        private PictureBox pictureBox1;
        private Label label9;

        // Methods
        internal Welcome(bool firstRun)
        {
            this.InitializeComponent();
            this.FirstRun = firstRun;
            this.label1.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 7) + CurrentData.CurrentVersionNumber;
            this.label4.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 8) + Environment.NewLine + Environment.NewLine + tangibleStringBuilder.toDString(CurrentData.EncString, 8) + Environment.NewLine + Environment.NewLine + tangibleStringBuilder.toDString(CurrentData.EncString, 3);
            // The rounded region is built from the current Width and Height, so on both paths
            // panel3_Paint runs only after the final size is set.
            if (this.FirstRun)
            {
                this.panel3_Paint();
                return;
            }
            this.btnMinimize.Visible = true;
            this.btnClose.Visible = true;
            this.label9.Visible = false;
            this.cmbSkillLevel.Visible = false;
            this.tglStartWithWindows.Visible = false;
            this.label8.Visible = false;
            this.label5.Visible = false;
            this.btnWelcomeEULAYes.Visible = false;
            this.btnWelcomeEULANo.Visible = false;
            this.label7.Visible = false;
            // Fits the panel to the text plus a 20 px margin, then the window to the panel. For
            // example, label4 at Top 10 and 200 high gives a panel height of 230, and with the
            // panel at Top 95 the window height becomes 95 + 230 + 20 = 345.
            this.panel1.Height = this.label4.Top + this.label4.Height + 20;
            base.Height = this.panel1.Top + this.panel1.Height + 20;
            this.panel3_Paint();
        }

        private void Welcome_Load(object sender, EventArgs e)
        {
            // Clips the top pixel row, the bottom row and the left column from the combo box's
            // drawn area.
            this.cmbSkillLevel.Region = new Region(new Rectangle(1, 1, this.cmbSkillLevel.Width, this.cmbSkillLevel.Height - 2));
            this.btnClose.FlatAppearance.MouseDownBackColor = Colors.SmallPanelColor;
            this.btnClose.FlatAppearance.MouseOverBackColor = Colors.LargePanelColor;
            this.btnMinimize.FlatAppearance.MouseDownBackColor = Colors.SmallPanelColor;
            this.btnMinimize.FlatAppearance.MouseOverBackColor = Colors.LargePanelColor;
            // Centers on the primary screen's working area. For example, a 1920-wide area and this
            // 800-wide form give Left = (1920 - 800) / 2 = 560.
            base.Location = new Point((Screen.PrimaryScreen.WorkingArea.Width - base.Width) / 2, (Screen.PrimaryScreen.WorkingArea.Height - base.Height) / 2);
            this.tglStartWithWindows.Checked = StartupManager.IsStartupEnabled();
            base.BringToFront();
            base.Activate();
            // After bringing the window forward, clears TopMost so it does not stay above other
            // windows.
            base.TopMost = false;
            // Set last, so only selections made after loading reach
            // cmbSkillLevel_SelectedIndexChanged's registry write.
            this.formLoaded = true;
        }

        private void btnMinimize_MouseEnter(object sender, EventArgs e)
        {
            this.btnMinimize.Image = Resources.minimizegrey;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it with that result.
            base.DialogResult = DialogResult.OK;
        }

        private void btnMinimize_MouseLeave(object sender, EventArgs e)
        {
            this.btnMinimize.Image = Resources.minimizelight;
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            base.WindowState = FormWindowState.Minimized;
        }

        private void btnClose_MouseEnter(object sender, EventArgs e)
        {
            this.btnClose.Image = Resources.closegrey;
        }

        private void btnClose_MouseLeave(object sender, EventArgs e)
        {
            this.btnClose.Image = Resources.closelight;
        }

        private void btnWelcomeEULAYes_Click(object sender, EventArgs e)
        {
            // Each write stores a CurrentData setting as a DWORD under HKLM, with the key and
            // value names taken from the shared string table.
            CSM.Get().WriteHKLMRegistryValue(tangibleStringBuilder.toDString(CurrentData.EncString, 8), tangibleStringBuilder.toDString(CurrentData.EncString, 5), CurrentData.Assistant, (int)Microsoft.Win32.RegistryValueKind.DWord);
            CSM.Get().WriteHKLMRegistryValue(tangibleStringBuilder.toDString(CurrentData.EncString, 3), tangibleStringBuilder.toDString(CurrentData.EncString, 4), CurrentData.KernelLockdown, (int)Microsoft.Win32.RegistryValueKind.DWord);
            CSM.Get().WriteHKLMRegistryValue(tangibleStringBuilder.toDString(CurrentData.EncString, 7), tangibleStringBuilder.toDString(CurrentData.EncString, 6), CurrentData.EmailClientLinks, (int)Microsoft.Win32.RegistryValueKind.DWord);
            CSM.Get().WriteHKLMRegistryValue(tangibleStringBuilder.toDString(CurrentData.EncString, 8), tangibleStringBuilder.toDString(CurrentData.EncString, 0), CurrentData.UserSkillLevel, (int)Microsoft.Win32.RegistryValueKind.DWord);
            CSM.Get().WriteHKLMRegistryValue(tangibleStringBuilder.toDString(CurrentData.EncString, 6), tangibleStringBuilder.toDString(CurrentData.EncString, 1), CurrentData.AnalysisType, (int)Microsoft.Win32.RegistryValueKind.DWord);
            CSM.Get().WriteHKLMRegistryValue(tangibleStringBuilder.toDString(CurrentData.EncString, 1), tangibleStringBuilder.toDString(CurrentData.EncString, 8), CurrentData.PromptMode, (int)Microsoft.Win32.RegistryValueKind.DWord);
            CSM.Get().WriteHKLMRegistryValue(tangibleStringBuilder.toDString(CurrentData.EncString, 1), tangibleStringBuilder.toDString(CurrentData.EncString, 7), CurrentData.VerdictType, (int)Microsoft.Win32.RegistryValueKind.DWord);
            CSM.Get().WriteHKLMRegistryValue(tangibleStringBuilder.toDString(CurrentData.EncString, 6), tangibleStringBuilder.toDString(CurrentData.EncString, 2), CurrentData.ScheduledScan, (int)Microsoft.Win32.RegistryValueKind.DWord);
            // Unlike the writes above, this one stores the constant 0 rather than a CurrentData
            // value.
            CSM.Get().WriteHKLMRegistryValue(tangibleStringBuilder.toDString(CurrentData.EncString, 1), tangibleStringBuilder.toDString(CurrentData.EncString, 6), 0, (int)Microsoft.Win32.RegistryValueKind.DWord);
            // Set only after every write returns, so OK reaches the caller once all settings have
            // been written.
            base.DialogResult = DialogResult.OK;
        }

        private void btnWelcomeEULANo_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.No;
        }

        private void label7_MouseEnter(object sender, EventArgs e)
        {
            this.label7.Font = new Font(this.label7.Font, FontStyle.Underline);
        }

        private void label7_MouseLeave(object sender, EventArgs e)
        {
            this.label7.Font = new Font(this.label7.Font, FontStyle.Regular);
        }

        private void label7_Click(object sender, EventArgs e)
        {
            // Process.Start opens the table string with its registered shell handler.
            Process.Start(tangibleStringBuilder.toDString(CurrentData.EncString, 6));
        }

        /// <summary>
        /// A true argument turns startup off and unchecks the toggle; false turns it on and checks
        /// it, so the toggle always ends up matching what StartupManager was told.
        /// </summary>
        private void EnableStartup(bool bActive)
        {
            if (bActive)
            {
                this.tglStartWithWindows.Checked = false;
                StartupManager.EnableStartup(false);
            }
            else
            {
                this.tglStartWithWindows.Checked = true;
                StartupManager.EnableStartup(true);
            }
        }

        private void cmbSkillLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 means no item is selected, and nothing is stored then. Otherwise the
            // index (0 to 2 for the three items) becomes the skill level.
            if (this.formLoaded && (this.cmbSkillLevel.SelectedIndex != -1))
            {
                CurrentData.UserSkillLevel = this.cmbSkillLevel.SelectedIndex;
                CSM.Get().WriteHKLMRegistryValue(tangibleStringBuilder.toDString(CurrentData.EncString, 1), tangibleStringBuilder.toDString(CurrentData.EncString, 7), CurrentData.UserSkillLevel, (int)Microsoft.Win32.RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// Passes the negated state, so a checked toggle enables startup and an unchecked one
        /// disables it.
        /// </summary>
        private void tglStartWithWindows_Click(object sender, EventArgs e)
        {
            this.EnableStartup(!this.tglStartWithWindows.Checked);
        }

        /// <summary>
        /// Clicking label8 passes Checked unchanged, which flips the setting: a checked toggle is
        /// turned off and an unchecked one on.
        /// </summary>
        private void tglStartWithWindows_Click_1(object sender, EventArgs e)
        {
            this.EnableStartup(this.tglStartWithWindows.Checked);
        }

        /// <summary>
        /// Recursively gathers every descendant whose exact runtime type equals type (subclasses do
        /// not match). Each child's descendants come before the direct children in the result.
        /// </summary>
        private IEnumerable<Control> GetAll(Control control, Type type)
        {
            return (from ctrl in control.Controls.Cast<Control>().SelectMany<Control, Control>(ctrl => this.GetAll(ctrl, type)).Concat<Control>(control.Controls.Cast<Control>())
                    where ctrl.GetType() == type
                    select ctrl);
        }

        /// <summary>
        /// Disposes designer components only on an explicit Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every control, hooks up its handlers and adds it to the form or panel1. Layout is
        /// suspended meanwhile so it runs only once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(Welcome));
            this.pbLogo = new PictureBox();
            this.label1 = new Label();
            this.panel1 = new Panel();
            this.label9 = new Label();
            this.cmbSkillLevel = new RJComboBox();
            this.tglStartWithWindows = new RJToggleButton();
            this.LeftPicture1 = new PictureBox();
            this.RightPicture1 = new PictureBox();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label5 = new Label();
            this.btnWelcomeEULAYes = new Button();
            this.label4 = new Label();
            this.btnWelcomeEULANo = new Button();
            this.label8 = new Label();
            this.label7 = new Label();
            this.label10 = new Label();
            this.btnClose = new Button();
            this.btnMinimize = new Button();
            this.pictureBox1 = new PictureBox();
            this.label6 = new Label();
            ((System.ComponentModel.ISupportInitialize)this.pbLogo).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.LeftPicture1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.RightPicture1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).BeginInit();
            base.SuspendLayout();
            this.pbLogo.BackColor = Color.Transparent;
            this.pbLogo.Image = Resources.logo24;
            this.pbLogo.Location = new Point(7, 7);
            this.pbLogo.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 4);
            this.pbLogo.Size = new Size(24, 24);
            this.pbLogo.TabIndex = 212;
            this.pbLogo.TabStop = false;
            this.pbLogo.MouseDown += new MouseEventHandler(this.Welcome_MouseDown);
            this.pbLogo.MouseMove += new MouseEventHandler(this.Welcome_MouseMove);
            this.pbLogo.MouseUp += new MouseEventHandler(this.Welcome_MouseUp);
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 4), 9.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label1.ForeColor = Color.White;
            this.label1.Location = new Point(12, 30);
            this.label1.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 1);
            this.label1.Size = new Size(55, 17);
            this.label1.TabIndex = 210;
            this.label1.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 0);
            this.label1.MouseDown += new MouseEventHandler(this.Welcome_MouseDown);
            this.label1.MouseMove += new MouseEventHandler(this.Welcome_MouseMove);
            this.label1.MouseUp += new MouseEventHandler(this.Welcome_MouseUp);
            this.panel1.BackColor = Color.FromArgb(32, 34, 46);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.cmbSkillLevel);
            this.panel1.Controls.Add(this.tglStartWithWindows);
            this.panel1.Controls.Add(this.LeftPicture1);
            this.panel1.Controls.Add(this.RightPicture1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.btnWelcomeEULAYes);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.btnWelcomeEULANo);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Location = new Point(20, 95);
            this.panel1.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 7);
            this.panel1.Size = new Size(760, 513);
            this.panel1.TabIndex = 213;
            this.label9.AutoSize = true;
            this.label9.BackColor = Color.Transparent;
            this.label9.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 6), 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label9.ForeColor = Color.FromArgb(57, 255, 222);
            this.label9.Location = new Point(250, 275);
            this.label9.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 3);
            this.label9.Size = new Size(259, 25);
            this.label9.TabIndex = 324;
            this.label9.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 4);
            this.cmbSkillLevel.BackColor = Color.FromArgb(27, 28, 33);
            this.cmbSkillLevel.BorderColor = Color.FromArgb(27, 28, 33);
            this.cmbSkillLevel.BorderSize = 0;
            this.cmbSkillLevel.DropDownStyle = ComboBoxStyle.DropDown;
            this.cmbSkillLevel.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 0), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.cmbSkillLevel.ForeColor = Color.White;
            this.cmbSkillLevel.IconColor = Color.White;
            this.cmbSkillLevel.Items.AddRange(new object[] { tangibleStringBuilder.toDString(CurrentData.EncString, 8), tangibleStringBuilder.toDString(CurrentData.EncString, 0), tangibleStringBuilder.toDString(CurrentData.EncString, 3) });
            this.cmbSkillLevel.ListBackColor = Color.FromArgb(27, 28, 33);
            this.cmbSkillLevel.ListTextColor = Color.White;
            this.cmbSkillLevel.Location = new Point(255, 315);
            this.cmbSkillLevel.MinimumSize = new Size(100, 23);
            this.cmbSkillLevel.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 3);
            this.cmbSkillLevel.Size = new Size(250, 23);
            this.cmbSkillLevel.TabIndex = 323;
            this.cmbSkillLevel.Texts = tangibleStringBuilder.toDString(CurrentData.EncString, 4);
            this.cmbSkillLevel.OnSelectedIndexChanged += new EventHandler(this.cmbSkillLevel_SelectedIndexChanged);
            this.tglStartWithWindows.AccessibleName = tangibleStringBuilder.toDString(CurrentData.EncString, 4);
            this.tglStartWithWindows.Location = new Point(283, 355);
            this.tglStartWithWindows.MinimumSize = new Size(44, 20);
            this.tglStartWithWindows.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 0);
            this.tglStartWithWindows.OffBackColor = Color.FromArgb(255, 255, 128);
            this.tglStartWithWindows.OffToggleColor = Color.FromArgb(27, 28, 33);
            this.tglStartWithWindows.OnBackColor = Color.FromArgb(75, 145, 255);
            this.tglStartWithWindows.OnToggleColor = Color.White;
            this.tglStartWithWindows.Size = new Size(44, 20);
            this.tglStartWithWindows.TabIndex = 322;
            this.tglStartWithWindows.UseVisualStyleBackColor = true;
            this.tglStartWithWindows.Visible = false;
            this.tglStartWithWindows.Click += new EventHandler(this.tglStartWithWindows_Click);
            this.LeftPicture1.BorderStyle = BorderStyle.FixedSingle;
            this.LeftPicture1.Location = new Point(494, 280);
            this.LeftPicture1.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 8);
            this.LeftPicture1.Size = new Size(250, 133);
            this.LeftPicture1.TabIndex = 321;
            this.LeftPicture1.TabStop = false;
            this.LeftPicture1.Visible = false;
            this.RightPicture1.BorderStyle = BorderStyle.FixedSingle;
            this.RightPicture1.Location = new Point(494, 140);
            this.RightPicture1.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 2);
            this.RightPicture1.Size = new Size(250, 133);
            this.RightPicture1.TabIndex = 320;
            this.RightPicture1.TabStop = false;
            this.RightPicture1.Visible = false;
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 4), 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label3.ForeColor = Color.White;
            this.label3.Location = new Point(10, 170);
            this.label3.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 0);
            this.label3.Size = new Size(105, 20);
            this.label3.TabIndex = 319;
            this.label3.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 8);
            this.label3.Visible = false;
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 3), 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(10, 310);
            this.label2.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 8);
            this.label2.Size = new Size(105, 20);
            this.label2.TabIndex = 313;
            this.label2.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 7);
            this.label2.Visible = false;
            this.label5.AutoSize = true;
            this.label5.BackColor = Color.Transparent;
            this.label5.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 7), 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label5.ForeColor = Color.White;
            this.label5.Location = new Point(213, 400);
            this.label5.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 1);
            this.label5.Size = new Size(335, 21);
            this.label5.TabIndex = 318;
            this.label5.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 3);
            this.btnWelcomeEULAYes.AutoSize = true;
            this.btnWelcomeEULAYes.BackColor = Color.FromArgb(45, 55, 80);
            this.btnWelcomeEULAYes.FlatAppearance.BorderColor = Color.FromArgb(45, 55, 80);
            this.btnWelcomeEULAYes.FlatAppearance.BorderSize = 0;
            this.btnWelcomeEULAYes.FlatAppearance.CheckedBackColor = Color.FromArgb(69, 80, 110);
            this.btnWelcomeEULAYes.FlatAppearance.MouseDownBackColor = Color.FromArgb(69, 80, 110);
            this.btnWelcomeEULAYes.FlatAppearance.MouseOverBackColor = Color.FromArgb(69, 80, 110);
            this.btnWelcomeEULAYes.FlatStyle = FlatStyle.Flat;
            this.btnWelcomeEULAYes.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 0), 8.25f);
            this.btnWelcomeEULAYes.ForeColor = Color.White;
            this.btnWelcomeEULAYes.Location = new Point(298, 437);
            this.btnWelcomeEULAYes.Margin = new System.Windows.Forms.Padding(2);
            this.btnWelcomeEULAYes.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 2);
            this.btnWelcomeEULAYes.Size = new Size(80, 23);
            this.btnWelcomeEULAYes.TabIndex = 316;
            this.btnWelcomeEULAYes.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 7);
            this.btnWelcomeEULAYes.UseVisualStyleBackColor = false;
            this.btnWelcomeEULAYes.Click += new EventHandler(this.btnWelcomeEULAYes_Click);
            this.label4.AutoSize = true;
            this.label4.BackColor = Color.Transparent;
            this.label4.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 4), 11.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.label4.ForeColor = Color.White;
            this.label4.Location = new Point(10, 10);
            this.label4.MaximumSize = new Size(740, 0);
            this.label4.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 3);
            this.label4.Size = new Size(105, 20);
            this.label4.TabIndex = 312;
            this.label4.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 2);
            this.btnWelcomeEULANo.AutoSize = true;
            this.btnWelcomeEULANo.BackColor = Color.FromArgb(45, 55, 80);
            this.btnWelcomeEULANo.FlatAppearance.BorderColor = Color.FromArgb(45, 55, 80);
            this.btnWelcomeEULANo.FlatAppearance.BorderSize = 0;
            this.btnWelcomeEULANo.FlatAppearance.CheckedBackColor = Color.FromArgb(69, 80, 110);
            this.btnWelcomeEULANo.FlatAppearance.MouseDownBackColor = Color.FromArgb(69, 80, 110);
            this.btnWelcomeEULANo.FlatAppearance.MouseOverBackColor = Color.FromArgb(69, 80, 110);
            this.btnWelcomeEULANo.FlatStyle = FlatStyle.Flat;
            this.btnWelcomeEULANo.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 5), 8.25f);
            this.btnWelcomeEULANo.ForeColor = Color.White;
            this.btnWelcomeEULANo.Location = new Point(382, 437);
            this.btnWelcomeEULANo.Margin = new System.Windows.Forms.Padding(2);
            this.btnWelcomeEULANo.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 8);
            this.btnWelcomeEULANo.Size = new Size(80, 23);
            this.btnWelcomeEULANo.TabIndex = 317;
            this.btnWelcomeEULANo.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 2);
            this.btnWelcomeEULANo.UseVisualStyleBackColor = false;
            this.btnWelcomeEULANo.Click += new EventHandler(this.btnWelcomeEULANo_Click);
            this.label8.AutoSize = true;
            this.label8.BackColor = Color.Transparent;
            this.label8.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 4), 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label8.ForeColor = Color.White;
            this.label8.Location = new Point(333, 353);
            this.label8.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 8);
            this.label8.Size = new Size(151, 21);
            this.label8.TabIndex = 314;
            this.label8.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 1);
            this.label8.Visible = false;
            this.label8.Click += new EventHandler(this.tglStartWithWindows_Click_1);
            this.label7.AutoSize = true;
            this.label7.BackColor = Color.Transparent;
            this.label7.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 8), 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label7.ForeColor = Color.White;
            this.label7.Location = new Point(317, 475);
            this.label7.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 6);
            this.label7.Size = new Size(126, 21);
            this.label7.TabIndex = 315;
            this.label7.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 6);
            this.label7.Click += new EventHandler(this.label7_Click);
            this.label7.MouseEnter += new EventHandler(this.label7_MouseEnter);
            this.label7.MouseLeave += new EventHandler(this.label7_MouseLeave);
            this.label10.AutoSize = true;
            this.label10.BackColor = Color.Transparent;
            this.label10.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 8), 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label10.ForeColor = Color.FromArgb(57, 255, 222);
            this.label10.Location = new Point(296, 60);
            this.label10.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 1);
            this.label10.Size = new Size(206, 25);
            this.label10.TabIndex = 214;
            this.label10.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 6);
            this.label10.MouseDown += new MouseEventHandler(this.Welcome_MouseDown);
            this.label10.MouseMove += new MouseEventHandler(this.Welcome_MouseMove);
            this.label10.MouseUp += new MouseEventHandler(this.Welcome_MouseUp);
            this.btnClose.BackColor = Color.Transparent;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.Image = Resources.closelight;
            this.btnClose.Location = new Point(775, 7);
            this.btnClose.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 2);
            this.btnClose.Size = new Size(16, 16);
            this.btnClose.TabIndex = 217;
            this.btnClose.TabStop = false;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Visible = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.btnClose.MouseEnter += new EventHandler(this.btnClose_MouseEnter);
            this.btnClose.MouseLeave += new EventHandler(this.btnClose_MouseLeave);
            this.btnMinimize.BackColor = Color.Transparent;
            this.btnMinimize.FlatAppearance.BorderSize = 0;
            this.btnMinimize.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnMinimize.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnMinimize.FlatStyle = FlatStyle.Flat;
            this.btnMinimize.Image = Resources.minimizelight;
            this.btnMinimize.Location = new Point(753, 7);
            this.btnMinimize.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 8);
            this.btnMinimize.Size = new Size(16, 16);
            this.btnMinimize.TabIndex = 216;
            this.btnMinimize.TabStop = false;
            this.btnMinimize.UseVisualStyleBackColor = false;
            this.btnMinimize.Visible = false;
            this.btnMinimize.Click += new EventHandler(this.btnMinimize_Click);
            this.btnMinimize.MouseEnter += new EventHandler(this.btnMinimize_MouseEnter);
            this.btnMinimize.MouseLeave += new EventHandler(this.btnMinimize_MouseLeave);
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Image = Resources.DalrilinLogo;
            this.pictureBox1.Location = new Point(36, 9);
            this.pictureBox1.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 6);
            this.pictureBox1.Size = new Size(112, 20);
            this.pictureBox1.TabIndex = 218;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseDown += new MouseEventHandler(this.Welcome_MouseDown);
            this.pictureBox1.MouseMove += new MouseEventHandler(this.Welcome_MouseMove);
            this.pictureBox1.MouseUp += new MouseEventHandler(this.Welcome_MouseUp);
            this.label6.AutoSize = true;
            this.label6.BackColor = Color.Transparent;
            this.label6.Font = new Font(tangibleStringBuilder.toDString(CurrentData.EncString, 1), 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.label6.ForeColor = Color.White;
            this.label6.Location = new Point(626, 475);
            this.label6.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 6);
            this.label6.Size = new Size(120, 21);
            this.label6.TabIndex = 325;
            this.label6.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 1);
            this.label6.TextAlign = ContentAlignment.TopRight;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(27, 28, 33);
            base.ClientSize = new Size(800, 628);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.btnClose);
            base.Controls.Add(this.btnMinimize);
            base.Controls.Add(this.label10);
            base.Controls.Add(this.panel1);
            base.Controls.Add(this.pbLogo);
            base.Controls.Add(this.label1);
            this.DoubleBuffered = true;
            base.FormBorderStyle = FormBorderStyle.None;
            base.Icon = (Icon)manager.GetObject(tangibleStringBuilder.toDString(CurrentData.EncString, 5));
            this.Name = tangibleStringBuilder.toDString(CurrentData.EncString, 0);
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = tangibleStringBuilder.toDString(CurrentData.EncString, 2);
            base.Load += new EventHandler(this.Welcome_Load);
            base.MouseDown += new MouseEventHandler(this.Welcome_MouseDown);
            base.MouseMove += new MouseEventHandler(this.Welcome_MouseMove);
            base.MouseUp += new MouseEventHandler(this.Welcome_MouseUp);
            ((System.ComponentModel.ISupportInitialize)this.pbLogo).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.LeftPicture1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.RightPicture1).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pictureBox1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Gives the window, and every Panel found anywhere in it, a 15 px rounded-corner region
        /// sized to the control at the moment of the call. A later resize therefore needs a fresh
        /// call.
        /// </summary>
        private void panel3_Paint()
        {
            base.Region = Region.FromHrgn(NativeMethods.CreateRoundRectRgn(0, 0, base.Width, base.Height, 15, 15));
            foreach (Control control in this.GetAll(this, typeof(Panel)))
            {
                // Panels named by any of these three table strings keep square corners. panel1's
                // name comes from the same index 7 entry with the same arguments, so panel1 is
                // among them.
                if (((control.Name != tangibleStringBuilder.toDString(CurrentData.EncString, 4)) && (control.Name != tangibleStringBuilder.toDString(CurrentData.EncString, 2))) && (control.Name != tangibleStringBuilder.toDString(CurrentData.EncString, 7)))
                {
                    control.Region = Region.FromHrgn(NativeMethods.CreateRoundRectRgn(0, 0, control.Width, control.Height, 15, 15));
                }
            }
        }

        /// <summary>
        /// Records where inside the window the press landed. For example, with Left 100 and the
        /// cursor at X 130, _MouseX is 30.
        /// </summary>
        private void Welcome_MouseDown(object sender, MouseEventArgs e)
        {
            this._Drag = true;
            this._MouseX = Cursor.Position.X - base.Left;
            this._MouseY = Cursor.Position.Y - base.Top;
        }

        /// <summary>
        /// Keeps that offset fixed: with the cursor moved to X 200, Left becomes 200 - 30 = 170.
        /// </summary>
        private void Welcome_MouseMove(object sender, MouseEventArgs e)
        {
            if (this._Drag)
            {
                base.Top = Cursor.Position.Y - this._MouseY;
                base.Left = Cursor.Position.X - this._MouseX;
            }
        }

        /// <summary>
        /// Ends the drag, so later moves without a press leave the window where it is.
        /// </summary>
        private void Welcome_MouseUp(object sender, MouseEventArgs e)
        {
            this._Drag = false;
        }
    }
}

/*
 * Shows a borderless sign-in form with two panels: the left one signs in a paid account by email
 * and password or by product key, and the right one signs in a free user by email after a
 * per-machine trial check. Both paths check connectivity and validate input. They then disable the
 * buttons while VoodooAPI logs out any current user and logs in, and on success they set
 * DialogResult to OK so the caller can read Username and Password. Captions come from
 * CurrentData.RM through SetCulture, which runs at construction and again when the language list
 * changes. The title labels and the form body share one drag state, so the window can be moved
 * without a border.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Media;
using System.Text;
using System.Windows.Forms;
using CyberLock.API.Entities;
using VallaVo.Properties;

namespace VallaVo
{
    internal class LoginDialog : Form
    {
        private string _Email;

        private string _RegCode;

        /// <summary>
        /// Chooses what the exit button does: false closes straight away, true asks first.
        /// </summary>
        private bool _ShowClosingPrompt;

        /// <summary>
        /// Holds the string returned by the last login call; a non-empty value is handled as a
        /// failed login.
        /// </summary>
        private string Result;

        /// <summary>
        /// Drag state shared by the form and both title labels: DoMove is set on mouse down and
        /// cleared on mouse up, and dX/dY hold the cursor's offset from the form's top-left corner.
        /// </summary>
        private bool DoMove;

        private int dX;

        private int dY;

        private IContainer components;

        internal Panel pnProUser;

        internal TextBox txtProEmail;

        internal TextBox txtProPassword;

        internal Button btnRegisterPro;

        internal Label lbProError;

        internal Label lbPassword;

        internal Label lbEmailPro;

        internal Button btnPurchaseLicense;

        internal Label lbFreeError;

        internal Label lbEmailFree;

        internal Button btnRegisterFree;

        internal TextBox txtFreeEmail;

        internal Button btnExit;

        internal Label lbProRegistration;

        internal Label lbRegistration;

        internal Label lbInstructions;

        internal Panel pnFreeUser;

        internal PictureBox pbFlag;

        internal ComboBox cbbUILanguage;

        /// <summary>
        /// Stays true until a pro login call returns an empty Result; Username and Password read it
        /// to decide which panel's fields to report.
        /// </summary>
        private bool FreeUser = true;

        /// <summary>
        /// SetCulture must run after InitializeComponent because it writes into the controls
        /// created there; run earlier, it would hit null controls and only log the exception.
        /// </summary>
        internal LoginDialog(string _Email, string _RegCode, bool _ShowClosingPrompt)
        {
            InitializeComponent();
            SetCulture();
            this._Email = _Email;
            this._RegCode = _RegCode;
            this._ShowClosingPrompt = _ShowClosingPrompt;
        }

        /// <summary>
        /// The form is created with Opacity 0, so it stays invisible until this handler has sized
        /// it to end 22 pixels below the instructions label and then made it opaque.
        /// </summary>
        private void LoginDialog_Load(object sender, EventArgs e)
        {
            lbInstructions.Text = string.Concat(CurrentData.RM.GetString("dot_Hover"), Environment.NewLine, Environment.NewLine, CurrentData.RM.GetString("uppch_For"));
            base.Height = lbInstructions.Top + lbInstructions.Height + 22;
            base.Opacity = 1.0;
        }

        /// <summary>
        /// Keeps the form on top while a one-shot 250 ms timer runs; the timer then stops and
        /// disposes itself, clicks the pro email box through NativeInput and drops TopMost.
        /// </summary>
        private void LoginDialog_Shown(object sender, EventArgs e)
        {
            TopMost = true;
            Timer timer = new Timer();
            timer.Interval = 250;
            timer.Tick += delegate(object s, EventArgs ev)
            {
                timer.Stop();
                timer.Dispose();
                // The form may have been closed or lost its handle during the delay, so the click
                // is skipped in that case.
                if (!(base.IsDisposed || !base.IsHandleCreated))
                {
                    NativeInput.ClickControl(txtProEmail);
                    TopMost = false;
                }
            };
            timer.Start();
        }

        private void LoginDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// Runs when the free-sign-in button is clicked or Return is pressed in the free email box;
        /// each failure shows a message or error label and leaves the dialog open.
        /// </summary>
        private void RegisterFree()
        {
            try
            {
                if (!Utilities.CheckForInternetConnection(3000))
                {
                    MessageBox.Show(CurrentData.RM.GetString("please_ensure") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("and_run_this"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    lbProError.Text = CurrentData.RM.GetString("oops_invalid");
                    lbProError.Show();
                    txtFreeEmail.Focus();
                }
                else if (string.IsNullOrEmpty(txtFreeEmail.Text))
                {
                    lbFreeError.Text = CurrentData.RM.GetString("you_must_enter_validemail");
                    lbFreeError.Show();
                    txtFreeEmail.Focus();
                }
                else if (!IsValidEmail(txtFreeEmail.Text))
                {
                    lbFreeError.Text = CurrentData.RM.GetString("oops_invalid");
                    lbFreeError.Show();
                    txtFreeEmail.Focus();
                }
                else
                {
                    // CheckTrial's date decides the outcome: one marker date creates a trial and
                    // continues, another asks Yes/No and ends the process on No, a date before the
                    // NIST time shows the expiry prompt and stops, and any other date continues to
                    // login.
                    DateTime dateTime = SQL.CheckTrial(CurrentData.MachineName, CurrentData.MachineId.ToString());

                    if (dateTime == DateTime.Parse("01-01-2001", CultureInfo.InvariantCulture))
                    {
                        SQL.CreateTrial(CurrentData.MachineName, CurrentData.MachineId.ToString());
                    }
                    else if (dateTime == DateTime.Parse("02-02-2002", CultureInfo.InvariantCulture))
                    {
                        if (MessageBox.Show(CurrentData.RM.GetString("this_trial_license") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("from_this_statement"), CurrentData.RM.GetString("please_understand"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                        {
                            // Environment.Exit ends the whole process with code -1, not just this
                            // dialog.
                            Environment.Exit(-1);
                        }
                    }
                    else if (dateTime < Utilities.GetNistTime())
                    {
                        if (MessageBox.Show(CurrentData.RM.GetString("this_machine_reached") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("oops_invalid"), CurrentData.RM.GetString("please_understand"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                        {
                            Process.Start(Strings.UpgradeURL);
                        }
                        // The return skips the login, so the buttons are never disabled on this
                        // path.
                        return;
                    }

                    // From here each failure path calls ResetProgressWheel; the success path
                    // leaves the buttons disabled because setting DialogResult closes the modal
                    // form.
                    SetProgressBarWheel();
                    if (VoodooAPI.Instance.IsUserLoggedIn)
                        VoodooAPI.Instance.Logout();

                    Result = VoodooAPI.LoginFree(txtFreeEmail.Text);
                    if (!string.IsNullOrEmpty(Result))
                    {
                        lbFreeError.Text = CurrentData.RM.GetString("oops_invalid");
                        lbFreeError.Show();
                        txtFreeEmail.Focus();
                        ResetProgressWheel();
                    }
                    else if (VoodooAPI.Instance.IsUserLoggedIn)
                    {
                        lbFreeError.ForeColor = Colors.BlueTextColor;
                        lbFreeError.Text = CurrentData.RM.GetString("utilities_hands_free");
                        lbFreeError.Show();
                        // Setting DialogResult to OK closes the dialog when it was opened with
                        // ShowDialog.
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        ResetProgressWheel();
                        MessageBox.Show(CurrentData.RM.GetString("free_login_failed") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("free_login_check") + " " + txtFreeEmail.Text + " " + CurrentData.RM.GetString("free_login_email") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("free_login_check"), CurrentData.RM.GetString("please_understand"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only written to the event log; the dialog stays open.
                CSM.Get().WriteEventLogEntry("LoginDialog::RegisterFree", "Exception Message: " + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, 1, 100);
            }
        }

        /// <summary>
        /// Returns false on every check or login failure and on any exception; when every check
        /// passes it also sets DialogResult to OK.
        /// </summary>
        private bool RegisterPro()
        {
            try
            {
                if (!Utilities.CheckForInternetConnection(3000))
                {
                    MessageBox.Show(CurrentData.RM.GetString("please_ensure") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("and_run_this"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    lbProError.Text = CurrentData.RM.GetString("uppch_For");
                    lbProError.Show();
                    txtProPassword.Focus();
                    return false;
                }

                if (string.IsNullOrEmpty(txtProEmail.Text))
                {
                    lbProError.Text = CurrentData.RM.GetString("you_must_enter_validemail");
                    lbProError.Show();
                    txtProEmail.Focus();
                    return false;
                }
                // A blank password passes only when UsingProductKey accepts the email field's
                // text; the single & means both operands are always evaluated.
                if (string.IsNullOrEmpty(txtProPassword.Text) & !CurrentData.UsingProductKey(txtProEmail.Text))
                {
                    lbProError.Text = CurrentData.RM.GetString("oops_invalid");
                    lbProError.Show();
                    txtProPassword.Focus();
                    return false;
                }

                SetProgressBarWheel();
                if (VoodooAPI.Instance.IsUserLoggedIn)
                    VoodooAPI.Instance.Logout();

                // A product-key entry is sent with a fixed password string instead of the text box
                // contents, matching TxtProEmail_Leave, which clears and disables the password box
                // for such entries.
                Result = (CurrentData.UsingProductKey(txtProEmail.Text) ? VoodooAPI.LoginPro(txtProEmail.Text, "PRODUCT_KEY_PASSWORD", CurrentData.CyberLockURL) : VoodooAPI.LoginPro(txtProEmail.Text, txtProPassword.Text, CurrentData.CyberLockURL));
                if (!string.IsNullOrEmpty(Result))
                {
                    lbProError.Text = CurrentData.RM.GetString("are_you_sure_you");
                    lbProError.Show();
                    txtProEmail.Focus();
                    MessageBox.Show(CurrentData.RM.GetString("oops_invalid") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("uppch_For"), CurrentData.RM.GetString("please_understand"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    CSM.Get().WriteEventLogEntry("LoginDialog::RegisterPro", "Login Failed: " + Result, 1, 100);
                    ResetProgressWheel();
                    return false;
                }

                // FreeUser is cleared as soon as the login call succeeds, before the expiry and
                // quantity checks, so Username and Password report the pro fields even if a later
                // check fails.
                FreeUser = false;

                AccountData accountData = VoodooAPI.GetAccountData(true);
                DateTime nistTime = Utilities.GetNistTime();
                DateTime? dateExpires = accountData.DateExpires;

                // A null DateExpires skips this check, so an account with no expiry date passes.
                if (dateExpires.HasValue && nistTime > dateExpires.Value)
                {
                    lbProError.Text = CurrentData.RM.GetString("uppch_For");
                    lbProError.Show();
                    txtProEmail.Focus();
                    MessageBox.Show(CurrentData.RM.GetString("oops_invalid") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("your_free_license"), CurrentData.RM.GetString("please_understand"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ResetProgressWheel();
                    return false;
                }

                // Passes when Quantity equals MaxQuantity; for example, 5 of 5 continues, while 6
                // of 5 fails.
                if (accountData.Quantity > accountData.MaxQuantity)
                {
                    lbProError.Text = CurrentData.RM.GetString("are_you_sure_you");
                    lbProError.Show();
                    txtProEmail.Focus();
                    MessageBox.Show(CurrentData.RM.GetString("oops_invalid") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("your_client_machines"), CurrentData.RM.GetString("please_enter_valid"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    ResetProgressWheel();
                    return false;
                }

                if (VoodooAPI.Instance.IsUserLoggedIn)
                {
                    lbProError.ForeColor = Colors.BlueTextColor;
                    lbProError.Text = CurrentData.RM.GetString("rewrite_and_summarize");
                    lbProError.Show();
                    VoodooAPI.RegisterDevice();
                    DialogResult = DialogResult.OK;
                }

                return true;
            }
            catch (Exception ex)
            {
                CSM.Get().WriteEventLogEntry("LoginDialog::RegisterPro", "Exception Message: " + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, 1, 100);
                return false;
            }
        }

        /// <summary>
        /// Disables all four buttons and shows the wait cursor so no second login can start while
        /// one is running; ResetProgressWheel reverses exactly these settings.
        /// </summary>
        private void SetProgressBarWheel()
        {

            btnRegisterFree.Enabled = false;
            btnRegisterPro.Enabled = false;
            btnPurchaseLicense.Enabled = false;
            btnExit.Enabled = false;
            base.Cursor = Cursors.WaitCursor;
        }

        private void ResetProgressWheel()
        {

            btnRegisterFree.Enabled = true;
            btnRegisterPro.Enabled = true;
            btnPurchaseLicense.Enabled = true;
            btnExit.Enabled = true;
            base.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Returns the pro email once a pro login has succeeded, otherwise the free email text.
        /// </summary>
        internal string Username()
        {

            if (!FreeUser)
            {
                return txtProEmail.Text;
            }
            return txtFreeEmail.Text;
        }

        /// <summary>
        /// Returns null for a free user, Strings.ProKeyAccount for a product-key entry, and
        /// otherwise the typed password.
        /// </summary>
        internal string Password()
        {

            if (FreeUser)
            {
                return null;
            }

            if (CurrentData.UsingProductKey(txtProEmail.Text))
            {
                return Strings.ProKeyAccount;
            }

            return txtProPassword.Text;
        }

        /// <summary>
        /// With the prompt enabled, any answer other than Yes deletes SGPTData.dat from the current
        /// working directory and cancels the dialog; Yes leaves the dialog open.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            if (!_ShowClosingPrompt)
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            else
            {
                if (MessageBox.Show(CurrentData.RM.GetString("oops_invalid") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("are_you_sure_you") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("if_you_exist"), CurrentData.RM.GetString("you_havent_entered"), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                {
                    if (File.Exists("SGPTData.dat"))
                    {
                        File.Delete("SGPTData.dat");
                    }
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
        }

        private void btnregisterpro_Click(object sender, EventArgs e)
        {
            RegisterPro();
        }

        /// <summary>
        /// Trimming here means the validation and login calls see the email without surrounding
        /// spaces once focus has left the box.
        /// </summary>
        private void TxtProEmail_Leave(object sender, EventArgs e)
        {

            txtProEmail.Text = txtProEmail.Text.Trim();

            if (CurrentData.UsingProductKey(txtProEmail.Text))
            {
                txtProPassword.Text = null;
                txtProPassword.Enabled = false;
            }
            else
            {
                txtProPassword.Enabled = true;
            }
        }

        private void txtProPassword_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                RegisterPro();
            }
        }

        private void btnRegisterFree_Click(object sender, EventArgs e)
        {
            RegisterFree();
        }

        private void txtFreeEmail_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                RegisterFree();
            }
        }

        private bool IsValidEmail(string email)
        {
            try
            {
                System.Net.Mail.MailAddress x = new System.Net.Mail.MailAddress(email);
                return x.Address.Equals(email);
            }
            catch
            {
                return false;
            }
        }

        private void Btnpurchaselicense_Click(object sender, EventArgs e)
        {
            Process.Start(Strings.UpgradeURL);
        }

        /// <summary>
        /// For example, with the form at Left 100 and the cursor at X 150, dX becomes 50; moving
        /// the cursor to X 200 then puts Left at 150, so the form follows the cursor with no jump.
        /// </summary>
        private void lbRegistration_MouseDown(object sender, MouseEventArgs e)
        {
            DoMove = true;
            dX = Cursor.Position.X - Left;
            dY = Cursor.Position.Y - Top;
        }

        private void lbRegistration_MouseMove(object sender, MouseEventArgs e)
        {
            if (!DoMove)
            {
                return;
            }
            Left = Cursor.Position.X - dX;
            Top = Cursor.Position.Y - dY;
        }

        private void lbRegistration_MouseUp(object sender, MouseEventArgs e)
        {
            DoMove = false;
        }

        /// <summary>
        /// Same drag handling as the other title label, sharing the same DoMove, dX and dY fields.
        /// </summary>
        private void lbProRegistration_MouseDown(object sender, MouseEventArgs e)
        {
            DoMove = true;
            dX = Cursor.Position.X - Left;
            dY = Cursor.Position.Y - Top;
        }

        private void lbProRegistration_MouseMove(object sender, MouseEventArgs e)
        {
            if (!DoMove)
            {
                return;
            }
            Left = Cursor.Position.X - dX;
            Top = Cursor.Position.Y - dY;
        }

        private void lbProRegistration_MouseUp(object sender, MouseEventArgs e)
        {
            DoMove = false;
        }

        /// <summary>
        /// Lets the form be dragged from its bare background as well, since FormBorderStyle.None
        /// removes the title bar.
        /// </summary>
        private void LoginDialog_MouseDown(object sender, MouseEventArgs e)
        {
            DoMove = true;
            dX = Cursor.Position.X - Left;
            dY = Cursor.Position.Y - Top;
        }

        private void LoginDialog_MouseMove(object sender, MouseEventArgs e)
        {
            if (!DoMove)
            {
                return;
            }
            Left = Cursor.Position.X - dX;
            Top = Cursor.Position.Y - dY;
        }

        private void LoginDialog_MouseUp(object sender, MouseEventArgs e)
        {
            DoMove = false;
        }

        /// <summary>
        /// Reassigns each translated caption and recomputes the height, because new text can change
        /// the auto-sized instructions label; if RM is null, the captions are left unchanged.
        /// </summary>
        private void SetCulture()
        {
            try
            {
                CurrentData.SetCulture();
                if (CurrentData.RM != null)
                {
                    btnRegisterPro.Text = CurrentData.RM.GetString("your_VoodooThink_Pro");
                    lbProError.Text = CurrentData.RM.GetString("we_value_your_Privacy");
                    lbPassword.Text = CurrentData.RM.GetString("and_save_you_time");
                    lbEmailPro.Text = CurrentData.RM.GetString("we_value_your_Privacy");
                    btnPurchaseLicense.Text = CurrentData.RM.GetString("and_save_you_time");
                    lbFreeError.Text = CurrentData.RM.GetString("this_free_license");
                    lbEmailFree.Text = CurrentData.RM.GetString("and_save_you_time");
                    btnRegisterFree.Text = CurrentData.RM.GetString("we_value_your_Privacy");
                    lbProRegistration.Text = CurrentData.RM.GetString("this_free_license");
                    lbRegistration.Text = CurrentData.RM.GetString("this_free_license");
                    lbInstructions.Text = CurrentData.RM.GetString("dot_Hover") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("uppch_For");
                    Text = CurrentData.RM.GetString("and_save_you_time");
                    Height = lbInstructions.Top + lbInstructions.Height + 22;
                }
            }
            catch (Exception ex)
            {
                CSM.Get().WriteEventLogEntry("LoginDialog::SetCulture", "Exception Message: " + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, 1, 100);
            }
        }

        /// <summary>
        /// Each case index must match the order of cbbUILanguage.Items; an index without a case
        /// keeps the en-US default name without changing the flag.
        /// </summary>
        private void cbbUILanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbbUILanguage.SelectedIndex == -1)
            {
                return;
            }

            string FlagName = "en-US";

            switch (cbbUILanguage.SelectedIndex)
            {
                case 0:
                    pbFlag.BackgroundImage = Resources.flag_bg_BG;
                    FlagName = "bg-BG";
                    break;
                case 1:
                    pbFlag.BackgroundImage = Resources.flag_zh_CN;
                    FlagName = "zh-CN";
                    break;
                case 2:
                    pbFlag.BackgroundImage = Resources.flag_cs_CZ;
                    FlagName = "cs-CZ";
                    break;
                case 3:
                    pbFlag.BackgroundImage = Resources.flag_da_DK;
                    FlagName = "da-DK";
                    break;
                case 4:
                    pbFlag.BackgroundImage = Resources.flag_nl_NL;
                    FlagName = "nl-NL";
                    break;
                case 5:
                    pbFlag.BackgroundImage = Resources.flag_en_US;
                    FlagName = "en-US";
                    break;
                case 6:
                    pbFlag.BackgroundImage = Resources.flag_et_EE;
                    FlagName = "et-EE";
                    break;
                case 7:
                    pbFlag.BackgroundImage = Resources.flag_fi_FI;
                    FlagName = "fi-FI";
                    break;
                case 8:
                    pbFlag.BackgroundImage = Resources.flag_fr_FR;
                    FlagName = "fr-FR";
                    break;
                case 9:
                    pbFlag.BackgroundImage = Resources.flag_de_DE;
                    FlagName = "de-DE";
                    break;
                case 10:
                    pbFlag.BackgroundImage = Resources.flag_el_GR;
                    FlagName = "el-GR";
                    break;
                case 11:
                    pbFlag.BackgroundImage = Resources.flag_hu_HU;
                    FlagName = "hu-HU";
                    break;
                case 12:
                    pbFlag.BackgroundImage = Resources.flag_it_IT;
                    FlagName = "it-IT";
                    break;
                case 13:
                    pbFlag.BackgroundImage = Resources.flag_ja_JP;
                    FlagName = "ja-JP";
                    break;
                case 14:
                    pbFlag.BackgroundImage = Resources.flag_ko_KR;
                    FlagName = "ko-KR";
                    break;
                case 15:
                    pbFlag.BackgroundImage = Resources.flag_lv_LV;
                    FlagName = "lv-LV";
                    break;
                case 16:
                    pbFlag.BackgroundImage = Resources.flag_lt_LT;
                    FlagName = "lt-LT";
                    break;
                case 17:
                    pbFlag.BackgroundImage = Resources.flag_pl_PL;
                    FlagName = "pl-PL";
                    break;
                case 18:
                    pbFlag.BackgroundImage = Resources.flag_pt_PT;
                    FlagName = "pt-PT";
                    break;
                case 19:
                    pbFlag.BackgroundImage = Resources.flag_pt_BR;
                    FlagName = "pt-BR";
                    break;
                case 20:
                    pbFlag.BackgroundImage = Resources.flag_ro_RO;
                    FlagName = "ro-RO";
                    break;
                case 21:
                    pbFlag.BackgroundImage = Resources.flag_ru_RU;
                    FlagName = "ru-RU";
                    break;
                case 22:
                    pbFlag.BackgroundImage = Resources.flag_sk_SK;
                    FlagName = "sk-SK";
                    break;
                case 23:
                    pbFlag.BackgroundImage = Resources.flag_sl_SI;
                    FlagName = "sl-SI";
                    break;
                case 24:
                    pbFlag.BackgroundImage = Resources.flag_es_ES;
                    FlagName = "es-ES";
                    break;
                case 25:
                    pbFlag.BackgroundImage = Resources.flag_sv_SE;
                    FlagName = "sv-SE";
                    break;
                case 26:
                    pbFlag.BackgroundImage = Resources.flag_tr_TR;
                    FlagName = "tr-TR";
                    break;
                case 27:
                    pbFlag.BackgroundImage = Resources.flag_uk_UA;
                    FlagName = "uk-UA";
                    break;
            }

            // Stores the chosen culture name under HKLM Software\CSM as UILanguage before
            // SetCulture runs, so the captions are rebuilt after the value is written.
            CSM.Get().WriteHKLMRegistryValue("Software\\CSM", "UILanguage", FlagName, 1);

            SetCulture();
        }

        private void LoginDialog_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// Swaps the close button's image on hover and restores it in MouseLeave.
        /// </summary>
        private void btnExit_MouseEnter(object sender, EventArgs e)
        {
            btnExit.BackgroundImage = Resources.closegrey;
        }

        private void btnExit_MouseLeave(object sender, EventArgs e)
        {
            btnExit.BackgroundImage = Resources.closelight;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the pro panel on the left and the free panel on the right, each 273
        /// by 246, with the language list and flag created hidden. The form itself is borderless,
        /// starts at Opacity 0 and is wired to the load, shown and drag handlers.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(LoginDialog));
            pnProUser = new Panel();
            txtProEmail = new TextBox();
            txtProPassword = new TextBox();
            btnRegisterPro = new Button();
            lbProError = new Label();
            lbPassword = new Label();
            lbEmailPro = new Label();
            btnPurchaseLicense = new Button();
            lbFreeError = new Label();
            lbEmailFree = new Label();
            btnRegisterFree = new Button();
            txtFreeEmail = new TextBox();
            btnExit = new Button();
            lbProRegistration = new Label();
            lbRegistration = new Label();
            lbInstructions = new Label();
            pnFreeUser = new Panel();
            pbFlag = new PictureBox();
            cbbUILanguage = new ComboBox();
            pnProUser.SuspendLayout();
            pnFreeUser.SuspendLayout();
            ((ISupportInitialize)pbFlag).BeginInit();
            SuspendLayout();
            // 
            // pnProUser
            // 
            pnProUser.BackColor = Color.FromArgb(32, 34, 46);
            pnProUser.Controls.Add(txtProEmail);
            pnProUser.Controls.Add(txtProPassword);
            pnProUser.Controls.Add(btnRegisterPro);
            pnProUser.Controls.Add(lbProError);
            pnProUser.Controls.Add(lbPassword);
            pnProUser.Controls.Add(lbEmailPro);
            pnProUser.Location = new Point(20, 140);
            pnProUser.Margin = new Padding(2);
            pnProUser.Name = "pnProUser";
            pnProUser.Size = new Size(273, 246);
            pnProUser.TabIndex = 107;
            // 
            // txtProEmail
            // 
            txtProEmail.BackColor = Color.FromArgb(32, 34, 46);
            txtProEmail.BorderStyle = BorderStyle.FixedSingle;
            txtProEmail.Font = new Font(FontFamily.GenericSansSerif, 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtProEmail.ForeColor = Color.White;
            txtProEmail.Location = new Point(16, 36);
            txtProEmail.Name = "txtProEmail";
            txtProEmail.Size = new Size(241, 25);
            txtProEmail.TabIndex = 0;
            txtProEmail.Leave += new EventHandler(TxtProEmail_Leave);
            // 
            // txtProPassword
            // 
            txtProPassword.BackColor = Color.FromArgb(32, 34, 46);
            txtProPassword.BorderStyle = BorderStyle.FixedSingle;
            txtProPassword.Font = new Font(FontFamily.GenericSansSerif, 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtProPassword.ForeColor = Color.White;
            txtProPassword.Location = new Point(16, 96);
            txtProPassword.Name = "txtProPassword";
            txtProPassword.PasswordChar = '*';
            txtProPassword.Size = new Size(241, 25);
            txtProPassword.TabIndex = 1;
            txtProPassword.KeyDown += new KeyEventHandler(txtProPassword_KeyDown);
            // 
            // btnRegisterPro
            // 
            btnRegisterPro.BackColor = Color.FromArgb(45, 55, 80);
            btnRegisterPro.FlatAppearance.BorderColor = Color.FromArgb(45, 55, 80);
            btnRegisterPro.FlatAppearance.BorderSize = 0;
            btnRegisterPro.FlatAppearance.MouseDownBackColor = Color.FromArgb(69, 80, 110);
            btnRegisterPro.FlatAppearance.MouseOverBackColor = Color.FromArgb(69, 80, 110);
            btnRegisterPro.FlatStyle = FlatStyle.Flat;
            btnRegisterPro.Font = new Font(FontFamily.GenericSansSerif, 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnRegisterPro.ForeColor = Color.White;
            btnRegisterPro.Location = new Point(55, 140);
            btnRegisterPro.Name = "btnRegisterPro";
            btnRegisterPro.Size = new Size(162, 40);
            btnRegisterPro.TabIndex = 2;
            btnRegisterPro.Text = string.Empty;
            btnRegisterPro.UseVisualStyleBackColor = false;
            btnRegisterPro.Click += new EventHandler(btnregisterpro_Click);
            // 
            // lbProError
            // 
            lbProError.Font = new Font(FontFamily.GenericSansSerif, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbProError.ForeColor = Color.FromArgb(255, 85, 105);
            lbProError.Location = new Point(13, 203);
            lbProError.Name = "lbProError";
            lbProError.Size = new Size(244, 17);
            lbProError.TabIndex = 103;
            lbProError.Text = string.Empty;
            lbProError.TextAlign = ContentAlignment.TopCenter;
            lbProError.Visible = false;
            // 
            // lbPassword
            // 
            lbPassword.AutoSize = true;
            lbPassword.Font = new Font(FontFamily.GenericSansSerif, 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbPassword.ForeColor = Color.White;
            lbPassword.Location = new Point(16, 80);
            lbPassword.Name = "lbPassword";
            lbPassword.Size = new Size(236, 13);
            lbPassword.TabIndex = 101;
            lbPassword.Text = string.Empty;
            // 
            // lbEmailPro
            // 
            lbEmailPro.AutoSize = true;
            lbEmailPro.Font = new Font(FontFamily.GenericSansSerif, 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbEmailPro.ForeColor = Color.White;
            lbEmailPro.Location = new Point(16, 20);
            lbEmailPro.Name = "lbEmailPro";
            lbEmailPro.Size = new Size(160, 13);
            lbEmailPro.TabIndex = 100;
            lbEmailPro.Text = string.Empty;
            // 
            // btnPurchaseLicense
            // 
            btnPurchaseLicense.BackColor = Color.FromArgb(45, 55, 80);
            btnPurchaseLicense.FlatAppearance.BorderColor = Color.FromArgb(45, 55, 80);
            btnPurchaseLicense.FlatAppearance.BorderSize = 0;
            btnPurchaseLicense.FlatAppearance.MouseDownBackColor = Color.FromArgb(69, 80, 110);
            btnPurchaseLicense.FlatAppearance.MouseOverBackColor = Color.FromArgb(69, 80, 110);
            btnPurchaseLicense.FlatStyle = FlatStyle.Flat;
            btnPurchaseLicense.Font = new Font(FontFamily.GenericSansSerif, 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnPurchaseLicense.ForeColor = Color.White;
            btnPurchaseLicense.Location = new Point(55, 140);
            btnPurchaseLicense.Name = "btnPurchaseLicense";
            btnPurchaseLicense.Size = new Size(162, 40);
            btnPurchaseLicense.TabIndex = 5;
            btnPurchaseLicense.Text = string.Empty;
            btnPurchaseLicense.UseVisualStyleBackColor = false;
            btnPurchaseLicense.Click += new EventHandler(Btnpurchaselicense_Click);
            // 
            // lbFreeError
            // 
            lbFreeError.Font = new Font(FontFamily.GenericSansSerif, 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbFreeError.ForeColor = Color.FromArgb(255, 85, 105);
            lbFreeError.Location = new Point(13, 203);
            lbFreeError.Name = "lbFreeError";
            lbFreeError.Size = new Size(244, 17);
            lbFreeError.TabIndex = 104;
            lbFreeError.Text = string.Empty;
            lbFreeError.TextAlign = ContentAlignment.TopCenter;
            lbFreeError.Visible = false;
            // 
            // lbEmailFree
            // 
            lbEmailFree.AutoSize = true;
            lbEmailFree.Font = new Font(FontFamily.GenericSansSerif, 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbEmailFree.ForeColor = Color.White;
            lbEmailFree.Location = new Point(16, 20);
            lbEmailFree.Name = "lbEmailFree";
            lbEmailFree.Size = new Size(78, 13);
            lbEmailFree.TabIndex = 99;
            lbEmailFree.Text = string.Empty;
            // 
            // btnRegisterFree
            // 
            btnRegisterFree.BackColor = Color.FromArgb(45, 55, 80);
            btnRegisterFree.FlatAppearance.BorderColor = Color.FromArgb(45, 55, 80);
            btnRegisterFree.FlatAppearance.BorderSize = 0;
            btnRegisterFree.FlatAppearance.MouseDownBackColor = Color.FromArgb(69, 80, 110);
            btnRegisterFree.FlatAppearance.MouseOverBackColor = Color.FromArgb(69, 80, 110);
            btnRegisterFree.FlatStyle = FlatStyle.Flat;
            btnRegisterFree.Font = new Font(FontFamily.GenericSansSerif, 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnRegisterFree.ForeColor = Color.White;
            btnRegisterFree.Location = new Point(55, 80);
            btnRegisterFree.Name = "btnRegisterFree";
            btnRegisterFree.Size = new Size(162, 40);
            btnRegisterFree.TabIndex = 4;
            btnRegisterFree.Text = string.Empty;
            btnRegisterFree.UseVisualStyleBackColor = false;
            btnRegisterFree.Click += new EventHandler(btnRegisterFree_Click);
            // 
            // txtFreeEmail
            // 
            txtFreeEmail.BackColor = Color.FromArgb(32, 34, 46);
            txtFreeEmail.BorderStyle = BorderStyle.FixedSingle;
            txtFreeEmail.Font = new Font(FontFamily.GenericSansSerif, 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            txtFreeEmail.ForeColor = Color.White;
            txtFreeEmail.Location = new Point(16, 36);
            txtFreeEmail.Name = "txtFreeEmail";
            txtFreeEmail.Size = new Size(241, 25);
            txtFreeEmail.TabIndex = 3;
            txtFreeEmail.KeyDown += new KeyEventHandler(txtFreeEmail_KeyDown);
            // 
            // btnExit
            // 
            btnExit.BackColor = Color.Transparent;
            btnExit.BackgroundImage = Resources.closelight;
            btnExit.BackgroundImageLayout = ImageLayout.Center;
            btnExit.FlatAppearance.BorderSize = 0;
            btnExit.FlatAppearance.MouseDownBackColor = Color.Transparent;
            btnExit.FlatAppearance.MouseOverBackColor = Color.Transparent;
            btnExit.FlatStyle = FlatStyle.Flat;
            btnExit.Font = new Font(FontFamily.GenericSansSerif, 7.8F, FontStyle.Bold, GraphicsUnit.Point, 0);
            btnExit.Location = new Point(600, 6);
            btnExit.Name = "btnExit";
            btnExit.Size = new Size(20, 20);
            btnExit.TabIndex = 112;
            btnExit.TabStop = false;
            btnExit.UseVisualStyleBackColor = false;
            btnExit.Click += new EventHandler(btnExit_Click);
            btnExit.MouseEnter += new EventHandler(btnExit_MouseEnter);
            btnExit.MouseLeave += new EventHandler(btnExit_MouseLeave);
            // 
            // lbProRegistration
            // 
            lbProRegistration.BackColor = Color.Transparent;
            lbProRegistration.Font = new Font(FontFamily.GenericSansSerif, 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbProRegistration.ForeColor = Color.White;
            lbProRegistration.Location = new Point(20, 60);
            lbProRegistration.Margin = new Padding(0);
            lbProRegistration.Name = "lbProRegistration";
            lbProRegistration.Size = new Size(273, 70);
            lbProRegistration.TabIndex = 110;
            lbProRegistration.Text = string.Empty;
            lbProRegistration.TextAlign = ContentAlignment.MiddleCenter;
            lbProRegistration.MouseDown += new MouseEventHandler(lbProRegistration_MouseDown);
            lbProRegistration.MouseMove += new MouseEventHandler(lbProRegistration_MouseMove);
            lbProRegistration.MouseUp += new MouseEventHandler(lbProRegistration_MouseUp);
            // 
            // lbRegistration
            // 
            lbRegistration.BackColor = Color.Transparent;
            lbRegistration.Font = new Font(FontFamily.GenericSansSerif, 18F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lbRegistration.ForeColor = Color.White;
            lbRegistration.Location = new Point(333, 60);
            lbRegistration.Margin = new Padding(0);
            lbRegistration.Name = "lbRegistration";
            lbRegistration.Size = new Size(273, 70);
            lbRegistration.TabIndex = 109;
            lbRegistration.Text = string.Empty;
            lbRegistration.TextAlign = ContentAlignment.MiddleCenter;
            lbRegistration.MouseDown += new MouseEventHandler(lbRegistration_MouseDown);
            lbRegistration.MouseMove += new MouseEventHandler(lbRegistration_MouseMove);
            lbRegistration.MouseUp += new MouseEventHandler(lbRegistration_MouseUp);
            // 
            // lbInstructions
            // 
            lbInstructions.AutoSize = true;
            lbInstructions.Font = new Font(FontFamily.GenericSansSerif, 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lbInstructions.ForeColor = Color.White;
            lbInstructions.Location = new Point(23, 408);
            lbInstructions.MaximumSize = new Size(583, 0);
            lbInstructions.MinimumSize = new Size(583, 0);
            lbInstructions.Name = "lbInstructions";
            lbInstructions.Size = new Size(583, 20);
            lbInstructions.TabIndex = 111;
            lbInstructions.Text = string.Empty;
            // 
            // pnFreeUser
            // 
            pnFreeUser.BackColor = Color.FromArgb(32, 34, 46);
            pnFreeUser.Controls.Add(btnPurchaseLicense);
            pnFreeUser.Controls.Add(lbFreeError);
            pnFreeUser.Controls.Add(lbEmailFree);
            pnFreeUser.Controls.Add(btnRegisterFree);
            pnFreeUser.Controls.Add(txtFreeEmail);
            pnFreeUser.Location = new Point(333, 140);
            pnFreeUser.Margin = new Padding(2);
            pnFreeUser.Name = "pnFreeUser";
            pnFreeUser.Size = new Size(273, 246);
            pnFreeUser.TabIndex = 108;
            // 
            // pbFlag
            // 
            pbFlag.BackColor = Color.White;
            pbFlag.BackgroundImage = Resources.flag_en_US;
            pbFlag.BackgroundImageLayout = ImageLayout.Stretch;
            pbFlag.BorderStyle = BorderStyle.FixedSingle;
            pbFlag.Location = new Point(393, 16);
            pbFlag.Name = "pbFlag";
            pbFlag.Size = new Size(47, 32);
            pbFlag.SizeMode = PictureBoxSizeMode.AutoSize;
            pbFlag.TabIndex = 179;
            pbFlag.TabStop = false;
            pbFlag.Visible = false;
            // 
            // cbbUILanguage
            // 
            cbbUILanguage.BackColor = Color.FromArgb(32, 34, 46);
            cbbUILanguage.FlatStyle = FlatStyle.Flat;
            cbbUILanguage.Font = new Font(FontFamily.GenericSansSerif, 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            cbbUILanguage.ForeColor = Color.White;
            cbbUILanguage.FormattingEnabled = true;
            cbbUILanguage.Items.AddRange(new object[]
            {
                "bg-BG", "zh-CN", "cs-CZ", "da-DK", "nl-NL", "en-US", "et-EE", "fi-FI", "fr-FR",
                "de-DE", "el-GR", "hu-HU", "it-IT", "ja-JP", "ko-KR", "lv-LV", "lt-LT", "pl-PL",
                "pt-PT", "pt-BR", "ro-RO", "ru-RU", "sk-SK", "sl-SI", "es-ES", "sv-SE", "tr-TR", "uk-UA"
            });
            cbbUILanguage.Location = new Point(188, 15);
            cbbUILanguage.Name = "cbbUILanguage";
            cbbUILanguage.Size = new Size(200, 33);
            cbbUILanguage.TabIndex = 178;
            cbbUILanguage.TabStop = false;
            cbbUILanguage.Text = "en-US";
            cbbUILanguage.Visible = false;
            cbbUILanguage.SelectedIndexChanged += new EventHandler(cbbUILanguage_SelectedIndexChanged);
            // 
            // LoginDialog
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = Color.FromArgb(27, 28, 33);
            ClientSize = new Size(626, 554);
            ControlBox = false;
            Controls.Add(pbFlag);
            Controls.Add(cbbUILanguage);
            Controls.Add(pnProUser);
            Controls.Add(btnExit);
            Controls.Add(lbProRegistration);
            Controls.Add(lbRegistration);
            Controls.Add(lbInstructions);
            Controls.Add(pnFreeUser);
            DoubleBuffered = true;
            ForeColor = SystemColors.Window;
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "LoginDialog";
            Opacity = 0.0;
            StartPosition = FormStartPosition.CenterScreen;
            Text = string.Empty;
            FormClosed += new FormClosedEventHandler(LoginDialog_FormClosed);
            Load += new EventHandler(LoginDialog_Load);
            Shown += new EventHandler(LoginDialog_Shown);
            Paint += new PaintEventHandler(LoginDialog_Paint);
            MouseDown += new MouseEventHandler(LoginDialog_MouseDown);
            MouseMove += new MouseEventHandler(LoginDialog_MouseMove);
            MouseUp += new MouseEventHandler(LoginDialog_MouseUp);
            pnProUser.ResumeLayout(false);
            pnProUser.PerformLayout();
            pnFreeUser.ResumeLayout(false);
            pnFreeUser.PerformLayout();
            ((ISupportInitialize)pbFlag).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

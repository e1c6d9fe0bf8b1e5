using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace VallaVo.Tests
{
    public class DialogTests
    {
        /// <summary>Runs a dialog's handler as a click on it would.</summary>
        internal static void Click(Form form, string handler) =>
            form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });

        private static Control uiThread;

        /// <summary>
        /// Runs the action on the one thread that shows every form of the tests, as the program's UI thread (the test runner's synchronization
        /// context would hold up the service calls; Mono's drawing crashes when two threads draw at once).
        /// </summary>
        internal static void OnUiThread(Action action)
        {
            Exception failure = null;
            UiThread().Invoke(new Action(() => { try { action(); } catch (Exception ex) { failure = ex; } }));
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        internal static Control UiThread()
        {
            lock (typeof(DialogTests))
                if (uiThread == null)
                {
                    var ready = new ManualResetEventSlim();
                    var thread = new Thread(() =>
                    {
                        var control = new Control();
                        IntPtr handle = control.Handle; // Invoke needs it
                        uiThread = control;
                        ready.Set();
                        Application.Run();
                    }) { IsBackground = true };
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    ready.Wait();
                }
            return uiThread;
        }

        /// <summary>Closes each message box the action shows, as a person dismissing it would.</summary>
        internal static void DismissingMessageBoxes(Action action)
        {
            using (var timer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        box.Close();
                };
                timer.Start();
                action();
            }
        }

        private static ProcessContainer Blocked(string path) => new ProcessContainer { newProcess = TestFiles.Item(path, "abc", path, @"c:\windows\explorer.exe", 3) };

        [Fact]
        public void SimpleMiniPrompt_AllowWhitelistsAndBlockRefuses()
        {
            OnUiThread(() =>
            {
                Storage.InitializeWhitelistFileSchema(Paths.WhitelistPath);
                string path = @"c:\users\bob\downloads\tool" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".exe";

                var allowed = Blocked(path);
                using (var prompt = new SimpleMiniPrompt(allowed))
                {
                    Click(prompt, "lbAllow_Click");
                    Assert.True(prompt.AllowsValue);
                    Assert.Equal(1, prompt.UserManuallyAllowedValue);
                    Assert.Equal(DialogResult.OK, prompt.DialogResult);
                }
                Assert.True(CurrentData._whitelistStorage.DoesProcessExists(allowed.newProcess));

                var blocked = Blocked(path + "x");
                using (var prompt = new SimpleMiniPrompt(blocked))
                {
                    prompt.Show();
                    Application.DoEvents();
                    // The texts come from the language resource.
                    Assert.Equal(("Malicious", "Allow", "Block"), (prompt.lbVerdict.Text, prompt.lbAllow.Text, prompt.lbBlock.Text));
                    Click(prompt, "lbBlock_Click");
                    Assert.False(prompt.AllowsValue);
                    Assert.Equal(DialogResult.Cancel, prompt.DialogResult);
                    Assert.Equal("Block", blocked.newProcess.Action);
                }
            });
        }

        [Fact]
        public void SimpleMiniPrompt_ShowsAStoredPositiveVerdictAsBenign()
        {
            OnUiThread(() =>
            {
                var known = Blocked(@"c:\users\bob\downloads\known.exe");
                known.DalrilinFileType = known.InternetIsActive = true;
                known.newProcess.DalrilinLLMResult = 95;
                using (var prompt = new SimpleMiniPrompt(known))
                {
                    prompt.Show();
                    Application.DoEvents();
                    var report = (RichTextBox)typeof(SimpleMiniPrompt).GetField("mbComponents", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(prompt);
                    Assert.Equal("Benign", prompt.lbVerdict.Text);
                    Assert.Contains("Verdict: Benign", report.Text);
                }
            });
        }

        [Fact]
        public void SimpleMiniPrompt_QuarantineMovesTheFileAndLogsIt()
        {
            OnUiThread(() =>
            {
                Storage.InitializeQuarantineFileSchema(Paths.QuarantinePath);
                string path = Path.Combine(TestFiles.NewFolder(), "bad.exe");
                File.WriteAllText(path, "not really a program");

                using (var prompt = new SimpleMiniPrompt(Blocked(path)))
                {
                    Click(prompt, "lbQuarantine_Click");
                    Assert.False(prompt.AllowsValue);
                }
                for (int i = 0; i < 50 && File.Exists(path); i++)
                    Thread.Sleep(100);
                Assert.False(File.Exists(path));
                Assert.True(File.Exists(Path.Combine(CurrentData.QuarantinePath, "bad.exe.quarantined"))); // where restore and purge look
                Assert.Contains(CurrentData._quarantineStorage.GetQuarantineLogTable().Rows.Cast<System.Data.DataRow>(), r => (string)r["ProcessPath"] == path);
            });
        }

        [Fact]
        public void LoginDialog_RefusesAProductKey()
        {
            OnUiThread(() =>
            {
                using (var dialog = new LoginDialog(string.Empty, string.Empty, true))
                {
                    dialog.Show();
                    Application.DoEvents();
                    var key = (TextBox)typeof(LoginDialog).GetField("txtProEmail", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                    key.Text = "ABCDE-FGHIJ-KLMNO-PQRST-UVWXY";
                    DismissingMessageBoxes(() => Click(dialog, "btnregisterpro_Click"));
                    Assert.NotEqual(DialogResult.OK, dialog.DialogResult);
                }
                // Even online, the licence service refuses the key and the account stays free.
                Assert.NotEqual(string.Empty, VoodooAPI.LoginPro("ABCDE-FGHIJ-KLMNO-PQRST-UVWXY", Strings.ProKeyAccount, CurrentData.CyberLockURL));
                Assert.False(VoodooAPI.IsProUser());
            });
        }

        [Fact]
        public void Welcome_AcceptingWritesTheFirstRunSettings()
        {
            OnUiThread(() =>
            {
                object before = CSM.Get().ReadHKLMRegistryValue(CurrentData.sUserSettings, CurrentData.cFirstRun, 4);
                try
                {
                    using (var welcome = new Welcome(true))
                    {
                        welcome.Show();
                        Application.DoEvents();
                        Click(welcome, "btnWelcomeEULAYes_Click");
                        Assert.Equal(DialogResult.OK, welcome.DialogResult);
                    }
                    Assert.False(CurrentData.FirstRunValue());
                }
                finally
                {
                    CoreTests.Restore(CurrentData.sUserSettings, CurrentData.cFirstRun, before, 4);
                }
            });
        }
    }
}

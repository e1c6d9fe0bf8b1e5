using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace VallaVo.Tests
{
    public class MainWindowTests
    {
        private static object Member(VallaVoMain window, string name) =>
            (object)typeof(VallaVoMain).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(window)
            ?? typeof(VallaVoMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);

        [Fact]
        public void SettingsCombo_ChangeIsReadBackByCurrentData()
        {
            DialogTests.OnUiThread(() =>
            {
                object stored = CSM.Get().ReadHKLMRegistryValue(CurrentData.cExecutionControl, CurrentData.cKernelLockdown, 4);
                int before = CurrentData.KernelLockdownValue();
                using (var window = new VallaVoMain())
                {
                    typeof(VallaVoMain).GetField("isScanCancelled", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, true); // settings loaded
                    var combo = (Features.Core.UI.Controls.RJComboBox)Member(window, "ComboBox_KernelLockdown");
                    combo.SelectedIndex = before == 2 ? 1 : 2;
                    Assert.Equal(combo.SelectedIndex, CurrentData.KernelLockdown);
                    Assert.Equal(combo.SelectedIndex, CurrentData.KernelLockdownValue());
                }
                CoreTests.Restore(CurrentData.cExecutionControl, CurrentData.cKernelLockdown, stored, 4);
            });
        }

        [Fact]
        public void Close_WhileBusyHidesInsteadOfExiting()
        {
            DialogTests.OnUiThread(() =>
            {
                using (var window = new VallaVoMain())
                {
                    var busy = typeof(VallaVoMain).GetField("isClosing", BindingFlags.NonPublic | BindingFlags.Instance);
                    busy.SetValue(window, true);
                    DialogTests.Click(window, "CloseButton_Click");
                    var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                    typeof(VallaVoMain).GetMethod("VallaVoMain_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { window, closing });
                    Assert.True(closing.Cancel);
                    Assert.Equal(0d, window.Opacity);

                    busy.SetValue(window, false);
                    closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                    typeof(VallaVoMain).GetMethod("VallaVoMain_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { window, closing });
                    Assert.False(closing.Cancel);
                }
            });
        }

        [Fact]
        public void DragEnd_SavesThePositionThroughTheHiddenFormat()
        {
            // The saved position is string.Format over a hidden format string: it must not throw.
            DialogTests.OnUiThread(() =>
            {
                using (var window = new VallaVoMain())
                    typeof(VallaVoMain).GetMethod("EndDrag", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
            });
        }

        internal static void Until(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                Thread.Sleep(100);
            Assert.True(condition());
        }

        [Fact]
        public void SecondInstancePipe_HandsOnAFileToScanAndShowsTheWindow()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "notes.txt");
            File.WriteAllText(file, "text");
            Func<string, object[], object> program = (name, args) => typeof(Program).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            string scanned = null;
            RealTimeTests.WithMainWindow(form =>
            {
                if (form is SimpleMiniPrompt prompt)
                {
                    scanned = ((ProcessContainer)typeof(SimpleMiniPrompt).GetField("_processContainer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(prompt)).newProcess.ProcessPath;
                    prompt.Close();
                }
            }, window =>
            {
                program("StartPipeServer", new object[] { window });
                program("SendFilePathToFirstInstance", new object[] { file });
                Until(() => scanned != null);
                Assert.Equal(file, scanned, ignoreCase: true);

                // Mono's pipe drops a line that arrives while the last connection is being closed: the line is sent until the window shows.
                window.Invoke(new Action(window.Hide));
                Until(() =>
                {
                    program("SendShowWindowToFirstInstance", null);
                    Thread.Sleep(500);
                    return (bool)window.Invoke(new Func<bool>(() => window.Visible));
                });
            });
        }
    }
}

using System;
using System.Reflection;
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
    }
}

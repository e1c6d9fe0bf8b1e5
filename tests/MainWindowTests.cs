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
        /// <summary>
        /// Looks up a non-public property first, then a field of the same name. A property whose
        /// value is null also falls through to the field lookup, and a name that is neither throws.
        /// </summary>
        private static object Member(VallaVoMain window, string name) =>
            (object)typeof(VallaVoMain).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(window)
            ?? typeof(VallaVoMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);

        [Fact]
        public void SettingsCombo_ChangeIsReadBackByCurrentData()
        {
            DialogTests.OnUiThread(() =>
            {
                // The registry value is saved before the combo writes to it, so it can be put back
                // afterwards with the same value kind, 4.
                object stored = CSM.Get().ReadHKLMRegistryValue(CurrentData.cExecutionControl, CurrentData.cKernelLockdown, 4);
                int before = CurrentData.KernelLockdownValue();
                using (var window = new VallaVoMain())
                {
                    // The form is never shown, so the loaded flag is set by hand. The selection
                    // change is then handled as one made after loading.
                    typeof(VallaVoMain).GetField("isFormLoaded", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(window, true);
                    var combo = (Features.Core.UI.Controls.RJComboBox)Member(window, "ComboBox_KernelLockdown");
                    // Picks an index other than the current setting, so the assignment is always a
                    // real change.
                    combo.SelectedIndex = before == 2 ? 1 : 2;
                    // Both the cached setting and the value read back from the registry must
                    // follow the combo.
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
                    // While closing is in progress, a close must hide the window rather than end
                    // it.
                    var busy = typeof(VallaVoMain).GetField("isClosing", BindingFlags.NonPublic | BindingFlags.Instance);
                    busy.SetValue(window, true);
                    DialogTests.Click(window, "CloseButton_Click");
                    var closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                    typeof(VallaVoMain).GetMethod("VallaVoMain_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { window, closing });
                    // The close is cancelled and the window made fully transparent.
                    Assert.True(closing.Cancel);
                    Assert.Equal(0d, window.Opacity);

                    // Once it is no longer busy, the same close goes through.
                    busy.SetValue(window, false);
                    closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
                    typeof(VallaVoMain).GetMethod("VallaVoMain_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { window, closing });
                    Assert.False(closing.Cancel);
                }
            });
        }

        [Fact]
        public void StartWithWindowsToggle_UncheckingRemovesTheStartupEntry()
        {
            DialogTests.OnUiThread(() =>
            {
                // Opens the current user's Run key, or creates it if absent.
                using (var run = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                using (var window = new VallaVoMain())
                {
                    var toggle = (CheckBox)Member(window, "tglStartWithWindows");
                    run.SetValue("VallaVo", "VallaVo.exe");
                    toggle.Checked = false; // as the person's click left it
                    // The handler runs with the box already unchecked and must delete the startup
                    // value.
                    DialogTests.Click(window, "togStartWithWindows_UncheckBootManager");
                    Assert.False(toggle.Checked);
                    Assert.Null(run.GetValue("VallaVo"));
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

        /// <summary>Starts a scan in the running main window and waits for the scan's own offline message (no network here).</summary>
        private static void ExpectOfflineScanMessage(Action<VallaVoMain> start)
        {
            bool shown = false;
            RealTimeTests.WithMainWindow(form =>
            {
                // Only the scan's offline message box is matched, by its title.
                if (form.GetType().Name == "MessageBoxForm" && form.Text == Misc.GetAtString(AtStringConstants.HardcodedString, 10))
                {
                    shown = true;
                    // Closing the box lets the scan finish; until then `shown` is the only signal
                    // the test gets.
                    form.Close();
                }
            }, window =>
            {
                start(window);
                Until(() => shown);
            });
        }

        [Fact]
        public void SnapshotScanButton_RunsTheScan() =>
            ExpectOfflineScanMessage(window => window.BeginInvoke(new Action(window.btnSnapshotScan.PerformClick)));

        [Fact]
        public void ScheduledScanTimer_RunsTheScan()
        {
            System.Timers.Timer schedule = null;
            VallaVoMain window = null;
            ExpectOfflineScanMessage(main =>
            {
                window = main;
                schedule = (System.Timers.Timer)typeof(VallaVoMain).GetField("automaticScanTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(main);
                // Makes the timer fire once after 100 ms, so the scheduled scan starts at once and
                // only once.
                schedule.AutoReset = false;
                schedule.Interval = 100;
                schedule.Start();
            });
            // Puts the timer back to repeating and reapplies the program's own schedule, so later
            // tests see the usual timer.
            schedule.Stop();
            schedule.AutoReset = true;
            typeof(VallaVoMain).GetMethod("ConfigureScheduledScanTimer", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, null);
        }

        [Fact]
        public void DroppedFile_OfAnUnsupportedTypeIsRefused()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "notes.txt");
            File.WriteAllText(file, "text");
            DialogTests.OnUiThread(() =>
            {
                using (var window = new VallaVoMain())
                {
                    // A file drop carrying one path, offered and allowed as a copy.
                    var drop = new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy);
                    typeof(VallaVoMain).GetMethod("FilePath_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { window, drop });
                    Assert.Contains("File type not supported", ((RichTextBox)Member(window, "rtbLogs")).Text);
                }
            });
        }

        [Fact]
        public void HistoryGrid_ListsEachScannedFileOnceByVerdictAndOpensItsInsight()
        {
            string file = Path.Combine(TestFiles.NewFolder(), "tool.exe");
            File.WriteAllText(file, "not really a program");
            DialogTests.OnUiThread(() =>
            {
                using (var window = new VallaVoMain())
                {
                    var grid = (DataGridView)Member(window, "dataGridViewHistory");
                    // Reading Handle creates the grid's window handle.
                    Assert.NotEqual(IntPtr.Zero, grid.Handle); // on screen, as when a person clicks a row
                    Action<string, AnalysisService.AnalysisResult> scanned = (path, result) =>
                        typeof(VallaVoMain).GetMethod("ShowHistoryRow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { path, result, false });

                    // As VerifyScan reports a file: first without a result, then with it.
                    scanned(file, null);
                    // A file reported before it has a result shows as "Unknown".
                    Assert.Equal("Unknown", grid.Rows[0].Cells[1].Value);
                    scanned(file, new AnalysisService.AnalysisResult { Verdict = "Legit", Confidence = 100, FinalScore = 100, AnalysisSuccessful = true });
                    scanned(@"c:\users\bob\evil.exe", new AnalysisService.AnalysisResult { Verdict = "malware", Confidence = 95, FinalScore = 95, AnalysisSuccessful = true });
                    // The second report for the same file updated its row, so two files give two
                    // rows.
                    Assert.Equal(2, grid.Rows.Count);
                    // The verdict picks the row colour: blue for "Legit", red for "malware".
                    Assert.Equal(("Legit", Colors.BlueTextColor), (grid.Rows[0].Cells[1].Value, grid.Rows[0].DefaultCellStyle.ForeColor));
                    Assert.Equal(Colors.RedTextColor, grid.Rows[1].DefaultCellStyle.ForeColor);

                    // A click on the row opens its menu; its first item is the file insight.
                    typeof(VallaVoMain).GetMethod("dgvHistory_CellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(window, new object[] { grid, new DataGridViewCellMouseEventArgs(0, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
                    ((ContextMenuStrip)Member(window, "ContextMenuStrip_WhitelistedList")).Items[0].PerformClick();
                    // The insight shows the clicked row's file name and its SHA-256 as the hash
                    // link text.
                    Assert.EndsWith("tool.exe", ((Label)Member(window, "lbFileInsightFileName")).Text);
                    Assert.Equal(Crypto.GetSHA256(file), ((Label)Member(window, "lbFileInsightFileHashLink")).Text);
                }
            });
        }

        /// <summary>
        /// Polls up to 200 times, 100 ms apart, about 20 seconds. The last check runs after the
        /// final sleep, so a condition met at the very end still passes.
        /// </summary>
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
            // Calls private static methods of Program by name.
            Func<string, object[], object> program = (name, args) => typeof(Program).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            string scanned = null;
            RealTimeTests.WithMainWindow(form =>
            {
                if (form is SimpleMiniPrompt prompt)
                {
                    // The prompt's process container holds the path it was handed, read here to
                    // confirm what the pipe delivered.
                    scanned = ((ProcessContainer)typeof(SimpleMiniPrompt).GetField("_processContainer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(prompt)).newProcess.ProcessPath;
                    prompt.Close();
                }
            }, window =>
            {
                program("StartPipeServer", new object[] { window });
                program("SendFilePathToFirstInstance", new object[] { file });
                Until(() => scanned != null);
                // Paths are compared without regard to case.
                Assert.Equal(file, scanned, ignoreCase: true);

                // Mono's pipe drops a line that arrives while the last connection is being closed: the line is sent until the window shows.
                window.Invoke(new Action(window.Hide));
                Until(() =>
                {
                    program("SendShowWindowToFirstInstance", null);
                    // Gives the first instance time to act before its visibility is checked.
                    Thread.Sleep(500);
                    return (bool)window.Invoke(new Func<bool>(() => window.Visible));
                });
            });
        }
    }
}

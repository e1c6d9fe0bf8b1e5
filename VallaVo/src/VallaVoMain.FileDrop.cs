/*
 * Handles a file dropped onto the main form by running a chain of checks and then starting an
 * asynchronous analysis of the file through AnalysisService. While an analysis is running, further
 * drops are ignored because the analysisRunning flag is already set. Each failed check writes a
 * red message and returns before the flag is set, and some checks also reset the label and the
 * command-line box. A shortcut is resolved first: its target either replaces the path or turns the
 * drop into a command-line analysis. The result is queued to CollectLogQueue and displayed on the
 * UI thread, and a RichTextBox extension appends bold, coloured header lines.
 */
using Features;
using System;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Windows.Forms;

namespace VallaVo
{
    internal partial class VallaVoMain : Form
    {
        private delegate void UpdateDataGridAction(ProcessContainer VC);

        private async void OnFileDrop(string filePath)
        {
            if (!analysisRunning)
            {
                int machineType;

                // Only portable executables face this check, and only machine types 1 through 4
                // are accepted. The file must also either end in .exe (in any case) or pass
                // ValidateFile.IsValidExe; any other file goes straight to the file-type check.
                if (CurrentData.IsPortableExecutable(filePath))
                {
                    machineType = CurrentData.GetMachineType(filePath);
                    if (!((machineType == 1 || machineType == 2 || machineType == 3 || machineType == 4) && (Path.GetExtension(filePath).ToLower().Equals(".exe") || ValidateFile.IsValidExe(filePath))))
                    {
                        AppendText("File was modified and cannot be analyzed\r\nRestart Example GPT and try again", Colors.RedTextColor);
                        LblAnalyzeDragDropText.Text = "Error";
                        txtProcessNameCommandLine.Clear();
                        return;
                    }
                }

                if (!CurrentData.IsDalrilinFileType(filePath) && // *.lnk bypasses this check
                    !string.Equals(Path.GetExtension(filePath), ".lnk", StringComparison.OrdinalIgnoreCase))
                {
                    AppendText("File type not supported\r\nUse .exe only", Colors.RedTextColor);
                    LblAnalyzeDragDropText.Text = "Invalid file type";
                    txtProcessNameCommandLine.Clear();
                    return;
                }

                // The comparison ignores case, so a path that differs from VallaVoPath only in
                // letter case is still refused.
                if (filePath.Equals(CurrentData.VallaVoPath, StringComparison.OrdinalIgnoreCase))
                {
                    AppendText("Can not analyze self", Colors.RedTextColor);
                    LblAnalyzeDragDropText.Text = "Error";
                    txtProcessNameCommandLine.Clear();
                    return;
                }

                // The connectivity result is stored in CurrentData rather than a local, so other
                // code that reads InternetIsActive sees the latest probe.
                CurrentData.InternetIsActive = Utilities.CheckForInternetConnection(3000);

                if (!CurrentData.InternetIsActive)
                {
                    AppendText("A connection to OpenAI could not be established", Colors.RedTextColor);
                    LblAnalyzeDragDropText.Text = "Standing by...";
                    txtProcessNameCommandLine.Clear();
                    return;
                }

                // The remote balance is fetched only when the cached count is below 2500, so a
                // larger cached balance skips the database lookup. An unregistered machine is
                // registered on the spot and given the balance that registration returns, and any
                // other lookup failure ends the drop.
                if (CurrentData.CurrentTokens < 2500)
                {
                    if (!SQL.GetCurrentTokens(CurrentData.MachineId, out var tokens, out var error))
                    {
                        // UnregisteredUser = no entry or not found in remote Tokens table
                        if (error.Contains("UnregisteredUser"))
                        {
                            if (SQL.CheckOrRegisterUser(CurrentData.MachineId, string.Empty, out tokens, out error))
                                CurrentData.CurrentTokens = tokens;
                            else
                            {
                                AppendText($"Your account was not found on the system!{error}", Colors.RedTextColor);
                                return;
                            }
                        }
                        else // connection problem etc
                        {
                            AppendText($"Your account was not found on the system! {error}", Colors.RedTextColor);
                            return;
                        }
                    }
                    else
                        CurrentData.CurrentTokens = tokens;
                }

                // The balance is checked again after the refresh. For example, a cached 1000
                // refreshed to 3000 goes on, while a refresh to 2000 stops here.
                if (CurrentData.CurrentTokens < 2500)
                {
                    AppendText($"Not enough tokens!{(Environment.NewLine)}UnregisteredUser", Colors.RedTextColor);
                    return;
                }

                // The flag is set only after every check has passed, so the early returns above
                // leave it false. The finally block clears it however the analysis ends.
                analysisRunning = true;
                AppendText("Processing " + Path.GetFileName(filePath), Colors.GreenColor);

                try
                {
                    Invoke(new MethodInvoker(() => txtProcessNameCommandLine.Text = filePath));

                    // When VerdictType is above zero, the clipboard copy runs before the new
                    // analysis starts.
                    if (CurrentData.VerdictType > 0)
                        CopyToClipboard_Click();

                    Action<string> progress = message => AppendText(message, Colors.GreenColor);

                    // fileType is 1 for a script extension and 0 otherwise, and the shortcut
                    // branch below sets it to 2 for command-line analysis.
                    int fileType = CurrentData.IsScriptExtension(filePath) ? 1 : 0;
                    string cmd = "" + filePath + "";
                    string sha256 = string.Empty;

                    // A shortcut can take one of three routes: a parse error, an interpreter
                    // target analysed by its command line, or an existing target file analysed in
                    // place of the shortcut.
                    if (string.Equals(Path.GetExtension(filePath), ".lnk", StringComparison.OrdinalIgnoreCase))
                    {
                        var info = LnkParser.ParseLnkFile(filePath);

                        if (!string.IsNullOrEmpty(info.Error))
                        {
                            // When the shortcut cannot be parsed, its own lowercased path is sent
                            // as the command line with fileType 2.
                            cmd = (filePath ?? string.Empty).ToLowerInvariant();
                            fileType = 2;
                        }
                        else
                        {
                            string t = (info.TargetPath ?? string.Empty).Trim();
                            string a = (info.FullCommandLineRaw ?? string.Empty).Trim(); // full command line

                            string exe = t;

                            bool exeLooksValid = CurrentData.IsParsableCommandLine(Path.GetFileName(exe).ToLowerInvariant());

                            if (exeLooksValid)
                            {
                                // target is a command interpreter: analyze its command line
                                cmd = (a ?? string.Empty).ToLowerInvariant();
                                fileType = 2;
                            }
                            else if (!string.IsNullOrWhiteSpace(exe) && File.Exists(exe))
                            {
                                // When the target exists and is not a parsable interpreter, it
                                // replaces filePath, so the hash, signature, size and displayed
                                // name all come from the target. cmd still holds the shortcut's
                                // own path.
                                filePath = exe;
                            }
                            else
                            {
                                // When the target is empty or missing, the shortcut's raw command
                                // line is analysed instead of a file.
                                cmd = (a ?? string.Empty).ToLowerInvariant();
                                fileType = 2;
                            }
                        }
                    }

                    // normal file
                    sha256 = Crypto.GetSHA256(filePath);
                    // The hash, signature and size are taken from filePath, which stays the .lnk
                    // itself in both command-line branches.
                    string authenticode = Utilities.GetDigitalSignature(filePath, true);

                    long fileSize = Utilities.GetFileSize(filePath);

                    // The "filedrop" tag, the LLM threshold and the progress callback go to the
                    // analysis, and each progress message appears as green text while the await is
                    // pending.
                    var (result, op_num) = await AnalysisService.AnalyzeWithModelSelectionAsync(fileType, filePath, sha256, cmd, authenticode, fileSize, "filedrop", CurrentData.LLMResultThreshold, progress, true);

                    var bestResult = result;

                    // For example, 1200 request tokens and 300 response tokens give 1500 total
                    // tokens, which is logged and displayed.
                    int TotalTokens = bestResult.RequestTokens + bestResult.ResponseTokens;

                    // The log entry and the display happen in one Invoke, so both run on the UI
                    // thread in that order. Process is "N/A" because a dropped file has no running
                    // process.
                    Invoke(new MethodInvoker(() =>
                    {
                        CollectLogQueue.Enqueue(new LogItem
                        {
                            Time = DateTime.Now.ToString("MM/dd/yy HH:mm:ss"),
                            Trust = bestResult.Trust,
                            Process = "N/A",
                            PatientZeroVerdict = bestResult.PatientZeroVerdict,
                            AppProcess = bestResult.Process,
                            Reasons = bestResult.Reasons,
                            TotalTokens = TotalTokens,
                            ModelSum = bestResult.ModelSum
                        });
                        DisplayResults(filePath, bestResult, TotalTokens);
                    }));
                }
                catch (Exception ex)
                {
                    // Any failure from resolving, hashing or analysis is shown only as its message
                    // in red.
                    Invoke(new MethodInvoker(() =>
                    {
                        AppendText($"{ex.Message}", Colors.RedTextColor);
                    }));
                }
                finally
                {
                    analysisRunning = false;
                }
            }
        }
    }
    internal static class RichTextBoxExtensions
    {
        /// <summary>
        /// Moving the caret to the end with a zero-length selection makes the font and colour apply
        /// only to the text appended next.
        /// </summary>
        internal static void AppendTextWithHeader(this RichTextBox box, string text, Color color, float fontSize)
        {
            // Record where we start inserting
            box.SelectionStart = box.TextLength;
            box.SelectionLength = 0;

            // A new bold font is built from the box's own font family at the requested size.
            box.SelectionFont = new Font(box.Font.FontFamily, fontSize, FontStyle.Bold);
            box.SelectionColor = color;

            box.AppendText(text + System.Environment.NewLine);

            // The box's default font and colour are restored so that text appended later is not
            // bold or coloured.
            box.SelectionFont = box.Font;
            box.SelectionColor = box.ForeColor;
        }
    }
}

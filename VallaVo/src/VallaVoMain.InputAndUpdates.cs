/*
 * Handles the main form's input path box, its status line, a text-size and credit-price estimate,
 * and the self-update flow. The user picks a file through a dialog or by typing and pressing
 * Enter, and the path is echoed to the status line, where over-long runs of text are shortened. An
 * update check starts a background worker when an update is indicated. The worker downloads the
 * update, launches it and ends this process, or offers Abort, Retry or Ignore when the download
 * fails.
 */
using CyberLock.API;
using Features;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace VallaVo
{
    internal partial class VallaVoMain : Form
    {
        #region Methods

        private void BrowseForInputFile()
        {
            // Filled only from the dialog, so a cancelled dialog leaves the text box and status
            // line untouched.
            string filePath = String.Empty;

            string initialDirectory = Misc.TEXT_EMPTY;
            // The dialog starts in the folder of the typed path when the file or its folder
            // exists; otherwise the initial directory stays at Misc.TEXT_EMPTY.
            if (!String.IsNullOrEmpty(this.txtUniversalPath.Text))
            {
                // if the filepath is valid, set initial directory to its directory
                if (File.Exists(this.txtUniversalPath.Text))
                {
                    initialDirectory = Path.GetDirectoryName(this.txtUniversalPath.Text);
                }
                // if the file doesn't exist, but the directory does, use that
                else if (Directory.Exists(Path.GetDirectoryName(this.txtUniversalPath.Text)))
                {
                    initialDirectory= Path.GetDirectoryName(this.txtUniversalPath.Text);
                }
            }

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = CurrentData.RM.GetString("OPEN_DLG_TITLE");
                ofd.Filter = CurrentData.RM.GetString("OPEN_DLG_FILTER");

                ofd.InitialDirectory = initialDirectory;

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    filePath = ofd.FileName;

                    if (!String.IsNullOrEmpty(filePath) && File.Exists(filePath))
                    {
                        string ext = Path.GetExtension(filePath).ToLower();
                        // Accepted files are the types that CurrentData recognises plus the text
                        // extension, compared case-insensitively. A rejected file leaves the
                        // current path in place and only shows a red status.
                        if (!CurrentData.IsElneNorFileType(filePath) && !CurrentData.IsScriptExtension(filePath) &&
                            !String.Equals(Path.GetExtension(filePath), Misc.TEXT_EXTENSION, StringComparison.OrdinalIgnoreCase))
                        {
                            this.UpdateStatusLabelText(CurrentData.RM.GetString("OPEN_DLG_FILE_TYPE"), Colors.RedTextColor);
                            return;
                        }

                        this.txtUniversalPath.Text = filePath;
                        this.UpdateStatusLabelText(this.txtUniversalPath.Text);
                    }
                    else
                    {
                        this.UpdateStatusLabelText(CurrentData.RM.GetString("FILE_DOES_NOT_EXIST"), Colors.RedTextColor);
                    }
                }
            }
        }

        private void HandleFilePathClick(object sender, EventArgs e)
        {
            // Clicking clears the drag-and-drop placeholder so the user can type. Any other text
            // is left as it is.
            if (this.txtUniversalPath.Text.Equals(Misc.DRAG_FILE_PLACEHOLDER_TEXT))
            {
                this.txtUniversalPath.Text = String.Empty;
            }
        }

        private void HandleFilePathKeyDown(object sender, KeyEventArgs e)
        {
            // The first key pressed over the placeholder only clears it and returns. Because
            // SuppressKeyPress is not set here, that key still reaches the text box.
            if (this.txtUniversalPath.Text.Equals(Misc.DRAG_FILE_PLACEHOLDER_TEXT))
            {
                this.txtUniversalPath.Text = String.Empty;
                return;
            }

            if (e.KeyCode == Keys.Enter)
            {
                // Suppressing the key keeps the single-line box from handling Enter itself. The
                // typed path is then echoed to the status line.
                e.SuppressKeyPress = true;
                this.UpdateStatusLabelText(this.txtUniversalPath.Text);
            }
        }

        private void UpdateStatusLabelText(string text, Color color)
        {
            this.tbScanStatus.Text = text;
            this.tbScanStatus.ForeColor = color;
            int maxLength = 50;

            // The pattern finds the first run of 50 or more word characters, hyphens or spaces.
            // Only that first run is shortened, and the text before and after it is kept
            // unchanged.
            Regex regex = new Regex(@"[\w- ]{" + maxLength + ",}");
            Match match = regex.Match(text);

            if (match.Success)
            {
                try
                {
                    string longString = match.Value;
                    // The class contains no dot or path separator, so the matched run has no
                    // extension. The split therefore leaves the whole run as the file name.
                    string fileName = Path.GetFileNameWithoutExtension(longString);
                    string extension = Path.GetExtension(longString);

                    string prefix = text.Substring(0, match.Index);
                    string suffix = text.Substring(match.Index + match.Value.Length);

                    // For example, a 60-character run becomes its first 45 characters followed by
                    // ELLIPSIS. A run of 50 to 45 characters cannot occur, so every match longer
                    // than 45 is cut.
                    if (fileName.Length > 45)
                    {
                        fileName = fileName.Substring(0, 45) + ELLIPSIS;
                    }

                    text = prefix + fileName + (String.IsNullOrEmpty(extension) ? String.Empty : extension) + suffix;
                    this.tbScanStatus.Text = text;
                }
                catch (ArgumentException)
                {
                    // The text has not yet been reassigned at this point, so the label keeps the
                    // full, unshortened text.
                    this.tbScanStatus.Text = text;
                }
            }

            this.tbScanStatus.Visible = true;
        } // UpdateStatusLabelText

        #endregion Methods

        #region Methods (VallaVoDataCount)

        private int GetStringTokenCount(string input)
        {
            try
            {
                // Estimates one token per 3.9 characters and rounds up. For example, 10 characters
                // give 10 / 3.9 ≈ 2.56, which rounds to 3, and an empty string gives 0. A null
                // input throws on Length, and the catch returns -1 instead.
                int tokens = (int)Math.Ceiling(input.Length / 3.9);
                return tokens;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        private int GetStringTokenCount(IEnumerable<string> lines)
        {
            // The newline characters placed between lines count toward the length, so the estimate
            // is slightly higher than the sum of the separate lines.
            string text = String.Join(Environment.NewLine, lines);
            return GetStringTokenCount(text);
        }

        private int GetCreditPrice(int model, int quality, int size)
        {
            int price;

            // Model 0 maps sizes 0, 1 and 2 to 750, 1900 and 2400, and any other size to 1900.
            // Model 1 maps them to 670, 670 and 750, and any other size to 670. Any other model
            // returns 0.
            switch (model)
            {
                case 0:
                    switch (size)
                    {
                        case 0:
                            price = 750;
                            break;
                        case 1:
                            price = 1900;
                            break;
                        case 2:
                            price = 2400;
                            break;
                        default:
                            price = 1900;
                            break;
                    }
                    break;
                case 1:
                    switch (size)
                    {
                        case 0:
                            price = 670;
                            break;
                        case 1:
                            price = 670;
                            break;
                        case 2:
                            price = 750;
                            break;
                        default:
                            price = 670;
                            break;
                    }
                    break;
                default:
                    return 0;
            }

            return price;
        }

        #endregion Methods (VallaVoDataCount)

        #region Methods (UpdateManager)

        private void CheckForUpdate()
        {
            try
            {
                // The background check starts only when the returned value's length exceeds 2. Any
                // exception, whether from the check or from starting the worker, is swallowed so
                // that startup continues.
                if (Utilities.CheckForUpdate().Length > 2)
                {
                    this.BackgroundWorkerUpdateCheckHandler();
                }
            }
            catch (Exception)
            {
                // Do nothing - fail silently
            }
        }

        internal void BackgroundWorkerUpdateCheckHandler()
        { 
            // RunWorkerAsync throws InvalidOperationException while the worker is running, so a
            // second request during a check is dropped.
            if (this.bgWorkerHelper.IsBusy)
            {
                return;
            }

            this.bgWorkerHelper.RunWorkerAsync(); 
        } // BackgroundWorkerUpdateCheckHandler

        private void OnBackgroundWorkerUpdateCheckDoWork(object sender, DoWorkEventArgs e)
        { 
            // Runs on the worker thread, which is why CheckForAppUpdate reaches the form through
            // Invoke before it exits.
            this.CheckForAppUpdate(true); 
        } // OnBackgroundWorkerUpdateCheckDoWork

        private void CheckForAppUpdate(bool forceSilent)
        {
            try
            {
                DialogResult dialogResult = DialogResult.Retry;
                // Each pass creates and disposes a fresh downloader. The loop repeats only when
                // the user chooses Retry after a failed download.
                while (dialogResult == DialogResult.Retry)
                {
                    using (UpdateDownloader fileDownloader = new UpdateDownloader())
                    {
                        string downloadFilepath = null;
                        if (forceSilent)
                        {
                            // In silent mode, any exception from EndDownload leaves the path null.
                            // That null sends the flow to the same error dialog as a failed
                            // interactive download.
                            fileDownloader.BeginDownload();

                            try
                            {
                                downloadFilepath = fileDownloader.EndDownload();
                            }
                            catch (Exception)
                            {
                                // The update failure will be handled with the null check below
                            }
                        }
                        else
                        {
                            downloadFilepath = fileDownloader.Download();
                        }

                        // Let's check if I can actually do that - notify on fail
                        if (downloadFilepath == null)
                        {
                            dialogResult = MessageBox.Show(CurrentData.RM.GetString("UPD_ERROR_1") + Environment.NewLine + Environment.NewLine +
                                                            CurrentData.RM.GetString("UPD_ERROR_2") + Environment.NewLine + CurrentData.RM.GetString("UPD_ERROR_3") + Environment.NewLine + CurrentData.RM.GetString("UPD_ERROR_4"),
                                                            CurrentData.RM.GetString("UPD_ERROR_CAPTION"),
                                                            MessageBoxButtons.AbortRetryIgnore,
                                                            MessageBoxIcon.Error,
                                                            MessageBoxDefaultButton.Button1);

                            if (dialogResult == DialogResult.Abort)
                            {
                                // The tray icon is hidden first so that it is not left in the tray
                                // when Environment.Exit ends the process.
                                if (this.notifyIconHost.Visible)
                                {
                                    this.notifyIconHost.Visible = false;
                                }

                                // CloseMyself is marshalled to the UI thread with Invoke because
                                // this code runs on the worker thread. The process then exits with
                                // -1, and the code after it in the loop never runs.
                                this.Invoke(new Action(this.CloseMyself));
                                Environment.Exit(-1);
                            }
                            else if (dialogResult == DialogResult.Ignore)
                            {
                                return;
                            }
                            else if (dialogResult == DialogResult.Retry)
                            {
                                continue;
                            }
                            
                        }
                        else
                        {
                            // Fire that process
                            Process p = new Process();
                            // The downloaded file is started with the update argument. This
                            // process then closes and exits so that it is no longer running while
                            // the update proceeds.
                            p.StartInfo = new ProcessStartInfo(downloadFilepath)
                            {
                                Arguments = Misc.TEXT_ARG_UPDATE
                            };
                            p.Start();

                            if (this.notifyIconHost.Visible)
                            {
                                this.notifyIconHost.Visible = false;
                            }

                            this.Invoke(new Action(this.CloseMyself));
                            Environment.Exit(-1);
                        }
                        
                    }
                } // while loop
            }
            catch (Exception ex)
            {
                // Every exception in the update flow, including one thrown by Process.Start, ends
                // up here and is written to the event log with its message and stack trace.
                CSM.Get().WriteEventLogEntry(VallaVoMain.CONST_CAPTION, VallaVoMain.CONST_MSG + Environment.NewLine + ex.Message + Environment.NewLine + ex.StackTrace, 1, 100);
            }
        } // CheckForAppUpdate

        #endregion Methods (UpdateManager)


        #region Methods (TrayContextMenu)


        private void HandleInputEnter(object sender, EventArgs e)
        {
            // The path label turns white while the input has focus and returns to medium grey when
            // focus leaves.
            this.lbUniversalPath.ForeColor = Color.White;
        }

        private void HandleInputLeave(object sender, EventArgs e)
        {
            this.lbUniversalPath.ForeColor = Colors.MediumGreyColor;
        }

        #endregion Methods (TrayContextMenu)
    }
}

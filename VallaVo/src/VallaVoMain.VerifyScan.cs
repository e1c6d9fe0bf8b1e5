/*
 * Scans the files behind running processes and reports a verdict for each one in the form's
 * history grid. VerifyScan first checks for an internet connection, then takes process paths from
 * CSM and drops missing and excluded files. It removes duplicates and orders the rest, then
 * handles each file in one of two ways. For system and program-files processes whose signature
 * checks pass, it builds a "Legit" result directly. Every other file is awaited through
 * AnalyzeFileWithLocalAndApi. All UI work is marshalled through Invoke, and
 * PluginApiManager_PluginPublishedData applies the same signature shortcut to single paths
 * published by a plugin.
 */
using Features;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Threading.Tasks;
using static VallaVo.Utilities;
using Logger = VallaVo.Log;

namespace VallaVo
{
    internal partial class VallaVoMain : Form
    {
        private async Task VerifyScan(CancellationToken cancellationToken, bool isManualScan = false)
        {
            VallaVoMain mainForm = this;
            // Counted outside the try so the finally block can still report threats found before a
            // cancellation or an error ended the loop.
            int threatsFound = 0;

            try
            {
                CurrentData.InternetIsActive = Utilities.CheckForInternetConnection(3000);

                // With no connection a warning box is shown on the UI thread and the scan returns
                // before touching any file. The finally block still runs, with threatsFound at 0,
                // so no results prompt appears.
                if (!CurrentData.InternetIsActive)
                {
                    mainForm.Invoke(new MethodInvoker(delegate ()
                    {
                        MessageBox.Show(
                            Misc.GetAtString(AtStringConstants.HardcodedString, 13), 
                            Misc.GetAtString(AtStringConstants.HardcodedString, 10), 
                            MessageBoxButtons.OK, 
                            MessageBoxIcon.Warning);
                    }));
                    return;
                }
                mainForm.Invoke(new MethodInvoker(delegate ()
                {
                    if (CurrentData.LargerScreenResolution)
                    {
                        return;
                    }
                }));
                var processPaths = CSM.Get().GetProcessPaths().ToList();
                CancellationToken token = cancellationToken;
                token.ThrowIfCancellationRequested();
                // Exclusions are normalised with GetFullPath and lower-casing, and the set
                // compares ignoring case, so "C:\App\X.EXE" and "c:\app\x.exe" match the same
                // entry.
                var excludedPaths = new HashSet<string>(
                    Utilities.GetExcludedFiles().Select(p => Path.GetFullPath(p).ToLower()),
                    StringComparer.OrdinalIgnoreCase
                );
                var uniquePaths = new List<string>();
                foreach (string path in processPaths)
                {
                    token.ThrowIfCancellationRequested();
                    // Empty paths and files no longer on disk are skipped silently. A path that
                    // GetFullPath rejects throws outside the per-file try, which ends the whole
                    // scan through the outer catch.
                    if (string.IsNullOrEmpty(path) || !File.Exists(path))
                        continue;

                    string normalized = Path.GetFullPath(path).ToLower();

                    if (!excludedPaths.Contains(normalized))
                    {
                        // The original spelling is kept, not the lower-cased form, so rows show
                        // the path as the process reported it.
                        uniquePaths.Add(path);
                    }
                }
                // Distinct keeps the first of case-variant duplicates. The OrderBy key is false
                // for paths under the Windows folder, and false sorts before true, so
                // "C:\Windows\a.exe" comes ahead of "C:\Tools\b.exe". Ties are then sorted
                // alphabetically ignoring case.
                processPaths = uniquePaths
                    .Distinct(StringComparer.OrdinalIgnoreCase)
                    .OrderBy(path => !path.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.Windows), StringComparison.OrdinalIgnoreCase))
                    .ThenBy(path => path, StringComparer.OrdinalIgnoreCase)
                    .ToList();

                int processedCount = 0;
                foreach (string filePath in processPaths)
                {
                    token.ThrowIfCancellationRequested();
                    processedCount++;
                    // Paths starting with this configured prefix are skipped without a history
                    // row.
                    if (filePath.StartsWith(AtStringConstants.HardcodedString.GetValue(8)))
                        continue;

                    mainForm.Invoke(new MethodInvoker(delegate ()
                    {
                        // The row is shown with no result while the file is analysed. It is shown
                        // again with the verdict once analysis ends, or again with null if it
                        // fails.
                        mainForm.ShowHistoryRow(filePath, null, false);
                    }));
                    try
                    {

                        bool finalResult = false;
                        AnalysisService.AnalysisResult fixedAnalysisResult;
                        // Only system and program-files processes may skip the full analysis, and
                        // only if one of the checks below passes.
                        if (CurrentData.IsSystemProcess(filePath) || CurrentData.IsProgramFilesProcess(filePath))
                        {
                            // A valid catalog signature on a catalog-signed file type is enough on
                            // its own. The field checks below can only turn the result to true,
                            // never back to false.
                            finalResult = CurrentData.IsCatSigFileType(filePath) && CSM.Get().HasValidCatalogSignature(filePath, false);
                            string digitalSigs = CSM.Get().GetGUIDigitalSignature(filePath);
                            // The signature string is pipe-separated. An empty string gives an
                            // empty array, so the Length check below stops any indexing.
                            string[] digsig = string.IsNullOrEmpty(digitalSigs) ? Array.Empty<string>() : digitalSigs.Split('|');

                            if (CurrentData.IsSystemProcess(filePath))
                            {
                                // System processes need more than five fields, field 3 equal to
                                // "TRUE", field 1 equal to one of the three listed names, and
                                // field 5 equal to the listed name.
                                if (digsig.Length > 5 && digsig[3].Equals("TRUE") && (digsig[1].Equals("Microsoft Corporation") || digsig[1].Equals("Microsoft Windows") || digsig[1].Equals("Microsoft Windows Hardware Compatibility Publisher")) && digsig[5].Equals("Microsoft Corporation"))
                                    finalResult = true;
                            }
                            else if (CurrentData.IsProgramFilesProcess(filePath))
                            {
                                // Program-files processes need field 3 "TRUE", field 4 "VALID",
                                // and non-empty fields 1 and 5, whatever the names are.
                                if (digsig.Length > 5 && digsig[3].Equals("TRUE") && digsig[4].Equals("VALID") && !string.IsNullOrEmpty(digsig[1]) && !string.IsNullOrEmpty(digsig[5]))
                                    finalResult = true;
                            }
                        }

                        if (finalResult)
                        {
                            // The report text picks its second line by file type. Catalog-signed
                            // types say "Returned From The Database", others say "Returned From
                            // The Safelist".
                            fixedAnalysisResult = new AnalysisService.AnalysisResult()
                            {
                                Verdict = "Legit",
                                Confidence = 100,
                                AnalysisReport = Path.GetFileName(filePath) + " Is Digitally Signed With A Catalog Certificate" + Environment.NewLine + (CurrentData.IsCatSigFileType(filePath) ? "Returned From The Database" : "Returned From The Safelist"),
                                FilePublisher = CSM.Get().GetGUIDigitalSignature(filePath),
                                AnalysisSuccessful = true,
                                FinalScore = 100,
                                Lines = new List<string>(),
                                MalwareType = DBNull.Value,
                                MalwareName = DBNull.Value
                            };
                        }
                        else
                        {
                            string processHash = CSM.Get().GetGUIProcessHash(filePath);
                            string digSig = Utilities.GetDigitalSignature(filePath, true);
                            long fileSize = Utilities.GetFileSize(filePath);
                            // The hash, signature and size are gathered first because the analysis
                            // call takes all three.
                            fixedAnalysisResult = await mainForm.AnalyzeFileWithLocalAndApi(filePath, processHash, digSig, fileSize);
                        }
                        // Only results that IsThreat accepts add to the count that decides the
                        // end-of-scan prompt.
                        if (IsThreat(fixedAnalysisResult))
                            threatsFound++;
                        mainForm.Invoke(new MethodInvoker(delegate ()
                        {
                            mainForm.ShowHistoryRow(filePath, fixedAnalysisResult, false);
                        }));
                    }
                    catch (Exception)
                    {
                        // Any failure for one file leaves its row without a result and moves on,
                        // so one bad file does not stop the scan.
                        mainForm.Invoke(new MethodInvoker(delegate ()
                        {
                            mainForm.ShowHistoryRow(filePath, null, false);
                        }));
                        continue;
                    }
                }
                mainForm.Invoke(new MethodInvoker(delegate ()
                {
                    if (CurrentData.LargerScreenResolution)
                    {
                        return;
                    }
                }));
            }
            catch (OperationCanceledException) { }
            catch (Exception ex)
            {
                // Cancellation is swallowed above. Any other exception is shown to the user before
                // the finally block runs.
                mainForm.Invoke(new MethodInvoker(delegate () { mainForm.DisplayScanError(ex); }));
            }
            finally
            {
                bool showScanResults = threatsFound > 0;
                // The prompt needs a visible form, at least one threat, and ContainsControl to
                // report false for the grid within its own parent.
                if (mainForm.Visible && showScanResults && !ContainsControl(dataGridViewHistory.Parent, dataGridViewHistory))
                {
                    mainForm.Invoke(new MethodInvoker(delegate ()
                    {
                        // Any answer other than No returns from the delegate with showScanResults
                        // still true. Only No clears it, which suppresses UpdateScanResults below.
                        if (MessageBox.Show(string.Concat(CurrentData.AntimalwareDetectedText, Environment.NewLine, Environment.NewLine, CurrentData.DisableProtectionText), CurrentData.AntimalwareProtectionText, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.No) return; showScanResults = false;
                    }));
                }
                // Completion properties are updated only while the scanInProgress flag is set, and
                // this happens even after cancellation or an error.
                if (mainForm.scanInProgress) mainForm.Invoke(new MethodInvoker(delegate () { mainForm.UpdateMalwareScanningCompletedProperties(); }));
                if (showScanResults) mainForm.Invoke(new MethodInvoker(delegate () { mainForm.UpdateScanResults(threatsFound); }));
            }
        }


        /// <summary>
        /// Handles one path published by a plugin. Being async void, it relies on its own catch,
        /// which shows an empty row for the file on any failure.
        /// </summary>
        private async void PluginApiManager_PluginPublishedData(string filePath)
        {
            try
            {
                // Increments the form's processedCount field, not the local counter inside
                // VerifyScan.
                int currentCount = this.processedCount;
                int newCount = currentCount + 1;
                this.processedCount = newCount;
                this.Invoke(new MethodInvoker(delegate ()
                {
                    if (CurrentData.LargerScreenResolution)
                    {
                        return;
                    }
                }));


                bool isValidSignatureResult = false;
                if (CurrentData.IsSystemProcess(filePath) || CurrentData.IsProgramFilesProcess(filePath))
                {
                    // Same signature shortcut as in VerifyScan, but here the system and
                    // program-files checks are two separate ifs, so a path matching both tests is
                    // checked by both.
                    isValidSignatureResult = CurrentData.IsCatSigFileType(filePath) && CSM.Get().HasValidCatalogSignature(filePath);

                    string digitalSigs = CSM.Get().GetGUIDigitalSignature(filePath);
                    string[] digitalSigns = string.IsNullOrEmpty(digitalSigs) ? Array.Empty<string>() : digitalSigs.Split('|');

                    if (CurrentData.IsSystemProcess(filePath))
                    {
                        if (digitalSigns.Length > 5 && digitalSigns[3].Equals("TRUE") && (digitalSigns[1].Equals("Microsoft Corporation") || digitalSigns[1].Equals("Microsoft Windows") || digitalSigns[1].Equals("Microsoft Windows Hardware Compatibility Publisher")) && digitalSigns[5].Equals("Microsoft Corporation"))
                            isValidSignatureResult = true;
                    }

                    if (CurrentData.IsProgramFilesProcess(filePath))
                    {
                        if (digitalSigns.Length > 5 && digitalSigns[3].Equals("TRUE") && digitalSigns[4].Equals("VALID") && !string.IsNullOrEmpty(digitalSigns[1]) && !string.IsNullOrEmpty(digitalSigns[5]))
                            isValidSignatureResult = true;
                    }

                    if (isValidSignatureResult)
                    {
                        AnalysisService.AnalysisResult notDetectedAnalysisResult = new AnalysisService.AnalysisResult()
                        {
                            Verdict = "Legit",
                            Confidence = 100,
                            AnalysisReport = Path.GetFileName(filePath) + " Is Digitally Signed With A Catalog Certificate" + Environment.NewLine + "Signed By A Trusted Publisher Which Is Not In The Database",
                            FilePublisher = CSM.Get().GetGUIDigitalSignature(filePath),
                            AnalysisSuccessful = true,
                            FinalScore = 100,
                            Lines = new List<string>(),
                            MalwareType = DBNull.Value,
                            MalwareName = DBNull.Value
                        };
                        this.Invoke(new MethodInvoker(delegate ()
                        {
                            // The trusted result is shown with true as the third argument, and the
                            // method returns without calling the analysis service.
                            ShowHistoryRow(filePath, notDetectedAnalysisResult, true);
                        }));
                        return;
                    }
                }

                string processHash2 = CSM.Get().GetGUIProcessHash(filePath);
                // Unlike the scan loop, the signature is fetched here without the extra true
                // argument.
                string processDigSig = Utilities.GetDigitalSignature(filePath);
                long processFileSize = Utilities.GetFileSize(filePath);

                var processResult = await AnalyzeFileWithLocalAndApi(filePath, processHash2, processDigSig, processFileSize);
                if (processResult != null)
                {
                    // API successfully processed the file - update UI accordingly
                    this.Invoke(new MethodInvoker(delegate ()
                    {
                        ShowHistoryRow(filePath, processResult);
                    }));
                    return;
                }
                else
                {
                    // File wasn't processed (either duplicate or API failed) - mark as unidentified
                    try
                    {
                        this.Invoke(new MethodInvoker(delegate ()
                        {
                            // Add to listview as unidentified
                            ShowHistoryRow(filePath, null, false);
                        }));

                        // Log the reason for no analysis
                        string logMessage = string.Format("No Analysis Performed For File '{0}' - File might be duplicate pending in scanning or File is Duplicate File of Pendings", filePath);
                        // The null case is logged with the file path after the unidentified row is
                        // shown. A failure in either step is ignored by the empty catch.
                        Logger.WriteToLog(logMessage);
                    }
                    catch
                    {
                        // Silent fallback
                    }
                    return;

                }
            }
            catch (Exception)
            {
                // Reached when hashing, signature reading or analysis throws. The file stays
                // listed, without a verdict.
                this.Invoke(new MethodInvoker(delegate ()
                {
                    ShowHistoryRow(filePath, null, false);
                }));
            }
        }
    }
}

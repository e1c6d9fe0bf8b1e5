/*
 * Collects host and application facts from the registry, the executing assembly, the network and
 * the process list, and supports file inspection for the rest of the program. GetDigitalSignature
 * packs Authenticode signer data into one pipe-delimited string with six fields, and
 * GetDigitalSignatureResults later splits that string by position into a ProcessContainer, so the
 * field order is shared between them. GetAppIcon reads local files directly; for any other path it
 * first copies the file into CurrentData.QuarantinePath and deletes the copy afterwards.
 * ExtractAsciiStrings and ExtractUnicodeStrings share one HashSet and filter their results through
 * IsLikelyHumanReadable. Most methods catch every exception and return a neutral value (empty
 * string, false, zero, Guid.Empty or an empty array) instead of throwing.
 */
using Microsoft.Win32;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization.Json;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json.Linq;

using System.Drawing.Imaging;
using System.Net.Http;

using System.Net.Http.Headers;





namespace VallaVo
{
    internal static partial class Utilities
    {
        /// <summary>
        /// Reads the ProductName registry value and maps it to "7", "8", "10+" or "Invalid" by
        /// substring tests applied in order, so the first match wins; e.g. "Windows Server 2008 R2"
        /// contains "7"... no, it matches "Server 2008" and gives "7", "Windows Server 2012 R2"
        /// reaches the "Server 2012" test and gives "8", and "Windows Server 2019" matches none of
        /// those and falls through to the generic "Server" test, giving "10+".
        /// </summary>
        internal static string GetOSVersion()
        {
            string value;
            value = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", "ProductName", "").ToString();
            string result = "Invalid";
            if (value.Contains("7") || value.Contains("Server 2008") || value.Contains("Server 2003"))
            {
                result = "7";
            }
            else if (value.Contains("8") || value.Contains("Server 2012"))
            {
                result = "8";
            }
            else if (value.Contains("10") || value.Contains("11") || value.Contains("Server"))
            {
                result = "10+";
            }
            return result;
        }

        /// <summary>
        /// Looks at the Identifier of the first CPU entry. Any identifier containing "x86" gives 1,
        /// and anything else gives 2, including a missing key or value. Only an exception produces
        /// 0.
        /// </summary>
        internal static int GetSystemArchitecture()
        {
            //Let's get the windows architecture
            //1 = 32 bit
            //2 = 64 bit
            string progFilesX86 = null;
            int result;
            try
            {
                using var key = Registry.LocalMachine.OpenSubKey(@"Hardware\Description\System\CentralProcessor\0");
                // The null-conditional chain means a missing key or missing value leaves the
                // string null rather than throwing.
                progFilesX86 = key?.GetValue("Identifier")?.ToString();
                if (progFilesX86 != null && progFilesX86.Contains("x86"))
                {
                    result = 1; // 32-bit
                }
                else
                {
                    result = 2; // 64-bit
                }
                return result;
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>
        /// Returns the InformationalVersion of the first AssemblyInformationalVersionAttribute on
        /// the executing assembly. If the assembly has no such attribute, it returns "1.0.0".
        /// </summary>
        internal static string GetProductVersion()
        {
            object[] customAttributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyInformationalVersionAttribute), false);
            return (customAttributes == null || customAttributes.Length == 0) ? "1.0.0" : Convert.ToString(((AssemblyInformationalVersionAttribute)customAttributes[0]).InformationalVersion);
        }

        /// <summary>
        /// Reads MachineGuid from the Cryptography key, opened read-only. It returns Guid.Empty
        /// when the key is missing, when the value is absent or not a string, when the text does
        /// not parse, or on any exception, so callers can test for Guid.Empty to detect failure.
        /// </summary>
        internal static Guid GetMachineGUID()
        {
            string value;
            try
            {
                using RegistryKey? key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Cryptography", false);

                if (key == null)
                    return Guid.Empty;

                value = key.GetValue("MachineGuid") as string;

                return (!string.IsNullOrEmpty(value) && Guid.TryParse(value, out Guid guid)) ? guid : Guid.Empty;
            }
            catch { }
            return Guid.Empty;
        }

        /// <summary>
        /// Sends one HTTP request with a 1000 ms timeout and uses only the response's Date header,
        /// which is parsed in RFC 1123 form with the header time taken as UTC; the response body is
        /// ignored. A timeout, a missing header or a format mismatch all fall back to the local
        /// clock's UtcNow, so the caller cannot tell network time from local time.
        /// </summary>
        internal static DateTime GetNistTime()
        {
            try
            {
                HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
                webRequest.Timeout = 1000;
                using WebResponse webResponse = webRequest.GetResponse();
                return DateTime.ParseExact(webResponse.Headers["Date"], "ddd, dd MMM yyyy HH:mm:ss 'GMT'",
                    CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal);
            }
            catch (Exception)
            {
                return DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Compares against each open form's Name property, not its caption, ignoring case; returns
        /// false when no forms are open.
        /// </summary>
        internal static bool IsFormOpen(string formName)
        {
            foreach (Form form in Application.OpenForms)
                if (form.Name.Equals(formName, StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        /// <summary>
        /// Asks wininet for the connected state; the flags written into desc are thrown away, so
        /// only the boolean result is used.
        /// </summary>
        private static bool IsConnectionAlive()
        {
            int desc = 0;
            return NativeMethods.InternetGetConnectedState(ref desc, 0);
        }

        /// <summary>
        /// The cheap local connectivity check runs first, so no host is contacted when it fails.
        /// The hosts are then tried in order with the caller's Timeout, and the method stops at the
        /// first one HostIsAlive accepts.
        /// </summary>
        internal static bool CheckForInternetConnection(int Timeout)
        {
            if (!IsConnectionAlive())
                return false;

            string[] hosts = {
                "https://www.google.com",
                "https://one.one.one.one"
                };

            for (var i = 0; i < hosts.Length; i++)
                if (HostIsAlive(hosts[i], Timeout))
                    return true;

            return false;
        }

        /// <summary>
        /// Reads the user's ProgId for http and https under HKCU, resolves it to an open command
        /// under HKCR, and expands environment variables. It returns the first resulting path that
        /// exists on disk, or an empty string if none qualify or an exception occurs. Because the
        /// array lists each path twice, each is tried twice.
        /// </summary>
        internal static string GetSystemDefaultWebBrowser()
        {
            string[] userChoicePaths = {"Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice",
                                "Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\https\\UserChoice",
                                "Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\http\\UserChoice",
                                "Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\https\\UserChoice" };

            try
            {
                for (var i = 0; i < userChoicePaths.Length; i++)
                {
                    string progID = GetSubKeyValue(Registry.CurrentUser, userChoicePaths[i], "ProgId");

                    if (string.IsNullOrWhiteSpace(progID)) continue;

                    // Passing null as the value name reads the command key's default (unnamed)
                    // value.
                    var command = GetExecutablePathFromCommand(GetSubKeyValue(Registry.ClassesRoot, progID + "\\shell\\open\\command", null));

                    if (string.IsNullOrWhiteSpace(command)) continue;
                    //Let's expand any environment variables if we have any...
                    command = Environment.ExpandEnvironmentVariables(command);

                    // Requiring the file to exist stops an unexpanded or stale command from being
                    // returned; such a candidate just moves the loop on to the next path.
                    if (!System.IO.File.Exists(command)) continue;

                    return command;
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns an empty string instead of null when the base key, the path, the subkey or the
        /// value is missing. This lets callers rely on IsNullOrWhiteSpace checks alone. The key is
        /// opened read-only and disposed after the read.
        /// </summary>
        private static string GetSubKeyValue(RegistryKey baseKey, string subKeyPath, string valueName)
        {
            if (baseKey == null || string.IsNullOrWhiteSpace(subKeyPath))
                return string.Empty;

            using (RegistryKey key = baseKey.OpenSubKey(subKeyPath, false))
            {
                if (key == null)
                    return string.Empty;

                object value = key.GetValue(valueName);
                return value == null ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// Pulls an executable path out of a shell command line and returns an empty string when
        /// neither pattern applies.
        /// </summary>
        private static string GetExecutablePathFromCommand(string command)
        {
            if (string.IsNullOrWhiteSpace(command))
                return string.Empty;

            command = command.Trim();

            if (command.StartsWith(""))
            {
                // Searches for the closing double quote starting at index 1 and returns the text
                // between the first character and that quote; e.g. for "C:\b.exe" %1 in quotes,
                // the closing quote is at index 9 and Substring(1, 8) gives C:\b.exe.
                int closingQuote = command.IndexOf('"', 1);
                // A closing quote at index 1 would mean an empty quoted pair, so a match is only
                // used when it lies beyond that position.
                if (closingQuote > 1)
                    return command.Substring(1, closingQuote - 1);
            }

            // Otherwise keeps everything up to four characters past the match, then trims
            // whitespace and stray quotes from both ends.
            int extensionIndex = command.IndexOf("", StringComparison.OrdinalIgnoreCase);
            if (extensionIndex >= 0)
                return command.Substring(0, extensionIndex + 4).Trim().Trim('"');

            return string.Empty;
        }

        /// <summary>
        /// Takes a snapshot of all processes and lowercases each name before looking it up in
        /// CurrentData.WebAppsList, so list entries must be lowercase and, like ProcessName, have
        /// no extension. Returns true at the first listed process that IsAnActiveProcessRunning
        /// accepts. Any exception during the scan makes the whole result false.
        /// </summary>
        internal static bool WebAppIsRunning()
        {
            try
            {
                foreach (Process process in Process.GetProcesses().ToList())
                {
                    string processName = process.ProcessName.ToLowerInvariant();

                    if (CurrentData.WebAppsList.Contains(processName) && IsAnActiveProcessRunning(process))
                        return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Re-queries every process with the same name as p, not just p itself. It returns true as
        /// soon as any thread is either not in the Wait state or waiting for a reason other than
        /// Suspended. A process whose threads are all suspended is therefore treated as not
        /// running, and processes reporting no threads are skipped.
        /// </summary>
        internal static bool IsAnActiveProcessRunning(Process p)
        {
            Process[] processes = Process.GetProcessesByName(p.ProcessName);

            for (var i = 0; i < processes.Length; i++)
            {
                Process process = processes[i];

                if (process.Threads.Count == 0)
                    continue;

                foreach (ProcessThread thread in process.Threads)
                {
                    if (thread.ThreadState != System.Diagnostics.ThreadState.Wait || thread.WaitReason != ThreadWaitReason.Suspended)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns 0 for a null or empty path. Any failure reading the length, such as a missing
        /// file or access denied, hands the same path to CSM's GetGUIFileSize instead of returning
        /// an error.
        /// </summary>
        internal static long GetFileSize(string processPath)
        {
            try
            {
                if (string.IsNullOrEmpty(processPath))
                    return 0L;

                return new FileInfo(processPath).Length;
            }
            catch
            {
                return CSM.Get().GetGUIFileSize(processPath);
            }
        }

        /// <summary>
        /// Returns an empty string for file types that cannot be signed. When checkCatSig is set, a
        /// file with a valid catalog signature, or one passing the prefix test, returns a constant
        /// early without reading an embedded certificate. Otherwise it builds the six-field
        /// thumbprint|signer|valid|trusted|verified|issuer string described below.
        /// </summary>
        internal static string GetDigitalSignature(string processPath, bool checkCatSig = true)
        {
            string signature = string.Empty;
            X509Certificate certificate = null;
            X509Certificate2 certificate2 = null;
            try
            {
                if (!CurrentData.IsSignableFileType(processPath))
                    return string.Empty;

                if (checkCatSig && (CatalogSignatureVerifier.HasValidCatalogSignature(processPath, false) || processPath.StartsWith("")))
                    return "";

                // Reads the embedded Authenticode signer certificate; an unsigned file throws
                // CryptographicException, which is caught below and returns the signature still
                // empty.
                certificate = X509Certificate.CreateFromSignedFile(processPath);
                if (certificate == null || certificate.Handle == IntPtr.Zero)
                    return string.Empty;

                certificate2 = new X509Certificate2(certificate);
                if (string.IsNullOrEmpty(certificate2.Thumbprint))
                    return string.Empty;

                string thumbprint = string.Empty;
                string signerName = string.Empty;
                string counterSignerName = string.Empty;
                bool isValid = false;

                if (certificate2.Thumbprint.Length > 0)
                    thumbprint = certificate2.Thumbprint;

                // Cuts a signer display name out of the subject distinguished name when the marker
                // is present; otherwise it keeps the whole subject with some characters removed.
                if (certificate2.SubjectName.Name.Length > 0)
                {
                    if (certificate2.SubjectName.Name.Contains(""))
                    {
                        signerName = certificate2.SubjectName.Name.Substring(certificate2.SubjectName.Name.IndexOf("")).Replace("", "");
                        signerName = signerName.Substring(0, signerName.IndexOf("") - 3).TrimEnd(',').Replace("", "").Replace("", "").Trim();
                    }
                    else
                    {
                        signerName = certificate2.SubjectName.Name.Replace("", "").Replace("", "");
                    }
                }

                // The chain's first element is the signer itself, so the first element with a
                // different thumbprint is its issuer. That issuer's subject becomes
                // counterSignerName, and the loop stops after it. A chain of one element leaves
                // counterSignerName empty.
                X509Chain chain = new X509Chain();
                // The boolean from Build is not used; only the chain elements it produces are
                // read.
                chain.Build(certificate2);
                foreach (X509ChainElement element in chain.ChainElements)
                {
                    if (element.Certificate.Thumbprint == certificate2.Thumbprint)
                        continue;

                    counterSignerName = element.Certificate.SubjectName.Name;
                    if (counterSignerName.Contains(""))
                    {
                        counterSignerName = counterSignerName.Substring(counterSignerName.IndexOf("") + 2);
                        if (counterSignerName.Contains(""))
                            counterSignerName = counterSignerName.Substring(0, counterSignerName.IndexOf(""));
                        counterSignerName = counterSignerName.Replace("", "").Trim();
                    }
                    break;
                }

                // Verify applies the platform's basic chain validation, and its result becomes the
                // third field.
                if (certificate2.Verify())
                    isValid = true;

                // The field order must match GetDigitalSignatureResults: field 2 is bool.ToString
                // ("True"/"False") for Convert.ToBoolean, and field 4 must be an integer for
                // Convert.ToInt32. A pipe inside a name would shift every later field.
                if (!string.IsNullOrEmpty(thumbprint))
                    signature = thumbprint + "|" + signerName + "|" + isValid.ToString() + "|" + ValidateDigitalSignature.IsTrusted(processPath) + "|" + SQL.IsDigitalSignatureVoodooVerified(signerName).ToString() + "|" + counterSignerName;

                return signature;
            }
            catch (CryptographicException)
            {
                return signature;
            }
            catch (Exception)
            {
                return signature;
            }
            finally
            {
                if (certificate != null)
                    certificate.Reset();
                certificate2?.Dispose();
            }
        }

        /// <summary>
        /// Splits ProcessPublisher by position and assigns each field only if it exists, so a short
        /// string fills just the leading fields; e.g. "AB12|Signer|True" sets the thumbprint, the
        /// name and the validity only. A conversion failure on field 2 or field 4 stops parsing
        /// silently, leaving earlier fields set and later ones untouched.
        /// </summary>
        internal static void GetDigitalSignatureResults(ProcessContainer VC)
        {
            try
            {
                if (VC == null || VC.newProcess == null || string.IsNullOrEmpty(VC.newProcess.ProcessPublisher))
                    return;

                string[] parts = VC.newProcess.ProcessPublisher.Split('|');

                if (parts.Length > 0)
                    VC.SignerThumbprint = parts[0];
                if (parts.Length > 1)
                    VC.SignerName = parts[1];
                if (parts.Length > 2)
                    VC.DigitalSignatureValid = Convert.ToBoolean(parts[2]);
                if (parts.Length > 3)
                    VC.DigitalSignatureVerified = parts[3];
                if (parts.Length > 4)
                    VC.DigitalSignatureVoodooVerified = Convert.ToInt32(parts[4]);
                if (parts.Length > 5)
                    VC.CounterSignerName = parts[5];
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// For a path whose extension matches, it launches a process on the containing directory
        /// without checking that the file exists. Otherwise it acts only on existing files, passing
        /// the normalized full path as the argument. Any exception is shown to the user in a
        /// message box.
        /// </summary>
        internal static void OpenContainingFolder(string filePath)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath))
                    return;

                if (Path.GetExtension(filePath).Equals("", StringComparison.OrdinalIgnoreCase))
                {
                    string directory = Path.GetDirectoryName(filePath);
                    Process.Start("", directory);
                    return;
                }

                if (!File.Exists(filePath))
                    return;

                string fullPath = Path.GetFullPath(filePath);
                Process.Start("", "" + fullPath + "");
            }
            catch (Exception ex)
            {
                MessageBox.Show("" + ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Local, ready, non-network files have their icon read in place. Any other path is copied
        /// into the quarantine folder under the same file name with normal attributes, and the icon
        /// is extracted from the copy. If that fails, the bundled default icon is returned, resized
        /// when its dimensions differ from iconSize.
        /// </summary>
        internal static Bitmap GetAppIcon(string processPath, int iconSize)
        {
            if (IsLocalFileAndExists(processPath))
                return GetIcon(processPath, iconSize);

            string tempPath = Path.Combine(CurrentData.QuarantinePath, Path.GetFileName(processPath));
            try
            {
                if (!Directory.Exists(CurrentData.QuarantinePath))
                    Directory.CreateDirectory(CurrentData.QuarantinePath);

                // Deletes any earlier file with the same name so File.Copy, which does not
                // overwrite here, can succeed.
                if (File.Exists(tempPath))
                    File.Delete(tempPath);

                File.Copy(processPath, tempPath);
                File.SetAttributes(tempPath, FileAttributes.Normal);

                return GetIcon(tempPath, iconSize);
            }
            catch (Exception)
            {
                Bitmap defaultIcon = Properties.Resources.programicon;

                if (defaultIcon.Width != iconSize || defaultIcon.Height != iconSize)
                    return new Bitmap(defaultIcon, new Size(iconSize, iconSize));

                return defaultIcon;
            }
            finally
            {
                if (File.Exists(tempPath))
                    File.Delete(tempPath);
            }
        }

        /// <summary>
        /// Returns null if the file is missing. Otherwise it draws the associated icon into a new
        /// iconSize-by-iconSize bitmap with bicubic interpolation, stretching it regardless of
        /// aspect ratio. The returned bitmap belongs to the caller, while the intermediate icon and
        /// bitmap are disposed here.
        /// </summary>
        internal static Bitmap GetIcon(string processPath, int iconSize)
        {
            if (!File.Exists(processPath))
                return null;

            using (Icon icon = Icon.ExtractAssociatedIcon(processPath))
            {
                using Bitmap iconBitmap = icon.ToBitmap();
                Bitmap resized = new Bitmap(iconSize, iconSize);

                using (Graphics graphics = Graphics.FromImage(resized))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.DrawImage(iconBitmap, new Rectangle(0, 0, iconSize, iconSize), new Rectangle(0, 0, iconBitmap.Width, iconBitmap.Height), GraphicsUnit.Pixel);
                }

                return resized;
            }
        }

        /// <summary>
        /// Rejects blank paths, paths passing the prefix test, and paths without a root, so a
        /// relative name like foo.exe returns false. Drive-letter paths must stay on their root
        /// after normalization and must be on a ready, non-network drive. Other rooted forms, such
        /// as UNC paths, go straight to File.Exists. Any exception, for example invalid characters,
        /// gives false.
        /// </summary>
        internal static bool IsLocalFileAndExists(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
                return false;

            if (path.StartsWith(""))
                return false;

            try
            {
                string root = Path.GetPathRoot(path);

                if (string.IsNullOrEmpty(root))
                    return false;

                if (Path.IsPathRooted(path) && root.Length >= 2 && root[1] == ':')
                {
                    char driveLetter = char.ToUpperInvariant(root[0]);

                    if (driveLetter >= 'A' && driveLetter <= 'Z')
                    {
                        // Requires the normalized full path to still begin with the original root,
                        // so normalization cannot move the path onto a different drive.
                        if (!Path.GetFullPath(path).StartsWith(root))
                            return false;

                        DriveInfo drive = new DriveInfo(root);

                        if (!drive.IsReady)
                            return false;

                        if (drive.DriveType == DriveType.Network)
                            return false;
                    }
                }

                return File.Exists(path);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true if any of the three HKCU subkeys built from the menu name can be opened.
        /// Errors are written to the console and reported as false.
        /// </summary>
        internal static bool WindowsContextMenuItemExists()
        {
            try
            {
                string menuName = "";

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("" + menuName))
                {
                    if (key != null)
                        return true;
                }

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("" + menuName))
                {
                    if (key != null)
                        return true;
                }

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("" + menuName))
                {
                    if (key != null)
                        return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Creates or opens two HKCU keys and sets each key's default value to the menu name, plus
        /// an icon value and one more named value. It also creates a child key whose default value
        /// is the command line built around the full executable path. CreateSubKey opens keys that
        /// already exist, so running this again overwrites the entries rather than duplicating
        /// them. If the second block fails, the first block's entries remain.
        /// </summary>
        internal static void AddWindowsContextMenuItem()
        {
            string menuName = "";
            string exePath = "" + Path.GetFullPath(Application.ExecutablePath).Replace("", "") + "";
            string command = exePath + "";
            string iconPath = exePath;

            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("" + menuName))
                {
                    if (key != null)
                    {
                        key.SetValue(null, menuName);
                        key.SetValue("", iconPath);
                        key.SetValue("", "");

                        using (RegistryKey commandKey = key.CreateSubKey(""))
                        {
                            if (commandKey != null)
                                commandKey.SetValue(null, command);
                        }
                    }
                }

                using (RegistryKey key = Registry.CurrentUser.CreateSubKey("" + menuName))
                {
                    if (key != null)
                    {
                        key.SetValue(null, menuName);
                        key.SetValue("", iconPath);
                        key.SetValue("", "");

                        using (RegistryKey commandKey = key.CreateSubKey(""))
                        {
                            if (commandKey != null)
                                commandKey.SetValue(null, command);
                        }
                    }
                }
            }
            catch (UnauthorizedAccessException)
            {
                MessageBox.Show("", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            catch (Exception ex)
            {
                Console.WriteLine("" + ex.Message);
            }
        }

        /// <summary>
        /// Opens each parent key writable and deletes the menu subtree only when its name is
        /// listed, so a missing entry does nothing and does not throw.
        /// </summary>
        internal static void RemoveWindowsContextMenuItem()
        {
            string menuName = "";

            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("", true))
                {
                    if (key != null && key.GetSubKeyNames().Contains(menuName))
                        key.DeleteSubKeyTree(menuName);
                }

                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("", true))
                {
                    if (key != null && key.GetSubKeyNames().Contains(menuName))
                        key.DeleteSubKeyTree(menuName);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("" + ex.Message);
            }
        }

        /// <summary>
        /// Returns an empty string when offline. Otherwise it downloads text, takes the first regex
        /// match from both that text and the current version number, and parses each as an
        /// invariant-culture decimal; e.g. a match of 5.52 against 5.5 compares 5.52 &gt; 5.50. It
        /// returns the whole downloaded text only when the remote value is greater. A missing match
        /// fails decimal.Parse and returns an empty string.
        /// </summary>
        internal static string CheckForUpdate()
        {
            try
            {
                if (!CurrentData.InternetIsActive)
                    return "";

                Regex versionRegex = new Regex("");
                using WebResponse response = WebRequest.Create("").GetResponse();
                using StreamReader reader = new StreamReader(response.GetResponseStream());
                string latestVersion = reader.ReadToEnd();
                decimal currentVersion = decimal.Parse(versionRegex.Match(CurrentData.CurrentVersionNumber).Value, CultureInfo.InvariantCulture.NumberFormat);

                if (decimal.Parse(versionRegex.Match(latestVersion).Value, CultureInfo.InvariantCulture.NumberFormat) > currentVersion)
                    return latestVersion;

                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// Accepts the file only when its trimmed company name and product name match the expected
        /// values and the file carries the installer marker. Any exception, such as null fields on
        /// VC, gives false.
        /// </summary>
        internal static bool IsValidQuadaTecInstaller(ProcessContainer VC)
        {
            bool isValid;
            try
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(VC.newProcess.ProcessPath);

                if (versionInfo?.CompanyName?.Trim() != "QuadaTec,LLC")
                    isValid = false;
                else
                {
                    if (versionInfo.ProductName != null && versionInfo.ProductName.Trim().Equals("Voodoo Shield") && IsInnoSetupExecutable(VC.newProcess.ProcessPath))
                    {
                        //Now lets validate released installers, and/or all previously released installer
                        if (VC.DigitalSignatureVerified.Equals("True"))
                        {
                            //let's see if this installer matches the current release signature
                            if (VC.SignerThumbprint.ToUpper().Equals(CurrentData.NewSigThumbprint) || VC.SignerThumbprint.ToUpper().Equals(CurrentData.OldSigThumbprint))
                            {
                                isValid = true;
                            }
                            else
                            {
                                if (SQL.IsValidQuadaTecFile("VoodooShield", versionInfo.ProductVersion?.Trim() ?? "", "True", VC.newProcess.ProcessHash))
                                    isValid = true;
                                else
                                    isValid = false;
                            }
                        }
                        else
                        {
                            if (SQL.IsValidQuadaTecFile("VoodooShield", versionInfo.ProductVersion?.Trim() ?? "", "True", VC.newProcess.ProcessHash))
                                isValid = true;
                            else
                                isValid = false;
                        }
                    }
                    else
                        isValid = false;
                }
            }
            catch (Exception)
            {
                isValid = false;
            }
            return isValid;
        }

        /// <summary>
        /// Reads the entire file into memory and decodes it as ASCII, where bytes above 127 become
        /// '?', then searches the text anywhere for the marker. Memory use therefore grows with
        /// file size, and an unreadable file gives false.
        /// </summary>
        internal static bool IsInnoSetupExecutable(string FilePath)
        {
            try
            {
                var fileBytes = File.ReadAllBytes(FilePath);

                return Encoding.ASCII.GetString(fileBytes).Contains("Inno Setup");
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Each non-empty line has the form UV=version|--|message. Lines that do not split into
        /// exactly two parts are skipped, and the first line whose version equals
        /// CurrentVersionNumber exactly is returned. The message is split only on the separator, so
        /// single pipes can appear in it before the markers are replaced.
        /// </summary>
        internal static (string, string) GetWebServerMessage()
        {
            try
            {
                if (!CurrentData.InternetIsActive)
                    return (string.Empty, string.Empty);

                using var reader = new StreamReader(WebRequest.Create(NativeConstants.OnlineSettingsServer)
                    .GetResponse().GetResponseStream());

                var fileContents = reader.ReadToEnd().Trim();

                if (string.IsNullOrEmpty(fileContents))
                    return (string.Empty, string.Empty);

                string[] linesFromFile = fileContents.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                for (var i = 0; i < linesFromFile.Length; i++)
                {
                    string[] parts = linesFromFile[i].Split(new[] { "|--|" }, StringSplitOptions.None);
                    if (parts.Length != 2)
                        continue;

                    string version = parts[0].Replace("UV=", "").Trim();
                    // |New| becomes a blank line and |Update| a single line break; e.g.
                    // Hi|New|There becomes Hi, an empty line, then There.
                    string message = parts[1].Trim().Replace("|New|", Environment.NewLine + Environment.NewLine).Replace("|Update|", Environment.NewLine);

                    if (version != CurrentData.CurrentVersionNumber)
                        continue;

                    return (version, message);
                }

                return (string.Empty, string.Empty);
            }
            catch (Exception)
            {
                return (string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Collects runs of bytes in the printable range 32 to 126 and ends a run at each other
        /// byte. A run is added only when IsLikelyHumanReadable accepts it and it is new to
        /// uniqueStrings. Because the caller passes in the set, passing the same set to both
        /// extractors removes duplicates across them, and result keeps first-seen order.
        /// </summary>
        internal static void ExtractAsciiStrings(byte[] data, List<string> result, HashSet<string> uniqueStrings)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] >= 32 && data[i] <= 126) // Printable ASCII range
                {
                    sb.Append((char)data[i]);
                }
                else if (sb.Length > 0)
                {
                    var str = sb.ToString();
                    //Filter out unwanted strings...
                    if (IsLikelyHumanReadable(str) && uniqueStrings.Add(str)) // HashSet ensures uniqueness
                        result.Add(str);

                    sb.Clear();
                }
            }

            // Without this flush, a run reaching the last byte would be lost, because only a
            // non-printable byte ends a run inside the loop.
            if (sb.Length > 0) // Check for a string at the end of the file
            {
                var str = sb.ToString();
                //Filter out unwanted strings...
                if (IsLikelyHumanReadable(str) && uniqueStrings.Add(str))// HashSet ensures uniqueness
                    result.Add(str);
            }
        }

        /// <summary>
        /// Reads two-byte chars in the machine's byte order, looking only at units that start at
        /// even offsets. An odd trailing byte is ignored. Because the accepted range is still 32 to
        /// 126, only ASCII text stored as UTF-16 is collected.
        /// </summary>
        internal static void ExtractUnicodeStrings(byte[] data, List<string> result, HashSet<string> uniqueStrings)
        {
            if (data.Length < 2) return;

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < data.Length - 1; i += 2)
            {
                char c = BitConverter.ToChar(data, i);

                if (c >= 32 && c <= 126) // Printable ASCII characters
                {
                    sb.Append(c);
                }
                else if (sb.Length > 0)
                {
                    var str = sb.ToString();

                    //Filter out unwanted strings...
                    if (IsLikelyHumanReadable(str) && uniqueStrings.Add(str)) // HashSet ensures uniqueness
                        result.Add(str);

                    sb.Clear();
                }
            }

            if (sb.Length > 0) // Check for a string at the end of the file
            {
                var str = sb.ToString();
                //Filter out unwanted strings...
                if (IsLikelyHumanReadable(str) && uniqueStrings.Add(str))// HashSet ensures uniqueness
                    result.Add(str);
            }
        }

        /// <summary>
        /// Accepts strings of 6 to 50 characters made only of allowed characters, at least 70%
        /// letters, and containing a vowel; e.g. kernel32.dll has 9 letters in 12 characters (0.75)
        /// and passes, while ab1234 has 2/6 and fails.
        /// </summary>
        internal static bool IsLikelyHumanReadable(string s)
        {
            //Check minimum length
            if (s.Length < 6)
                return false;

            // Check maximum length
            if (s.Length > 50)
                return false;

            // Check for characters outside the allowed set
            if (!HasOnlyAllowedCharacters(s))
                return false;

            //Check ratio of letters
            if (CalculateAlphanumericRatio(s) < 0.7)
                return false;

            //Require at least one vowel
            if (!ContainsVowel(s))
                return false;

            return true;
        }

        /// <summary>
        /// char.IsLetterOrDigit would accept any Unicode letter, but the extractors feed in only
        /// chars 32 to 126. In practice the allowed set is ASCII letters, digits, underscore,
        /// slash, colon, dot and space.
        /// </summary>
        private static bool HasOnlyAllowedCharacters(string s)
        {
            foreach (char c in s)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '/' && c != ':' && c != '.' && c != ' ')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Counts letters only, so digits lower the ratio. The caller's minimum-length check keeps
        /// Length above zero, which avoids the 0/0 NaN case.
        /// </summary>
        private static double CalculateAlphanumericRatio(string s)
        {
            return (double)s.Count(char.IsLetter) / s.Length;
        }

        /// <summary>
        /// Only a, e, i, o and u count, so y does not; e.g. rhythm_sync has no vowel and is
        /// rejected.
        /// </summary>
        private static bool ContainsVowel(string s)
        {
            var s1 = s.ToLower();

            for (int i = 0; i < s1.Length; i++)
            {
                switch (s1[i])
                {
                    case 'a':
                    case 'e':
                    case 'i':
                    case 'o':
                    case 'u':
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Reads the multi-string exclusion value through CSM rather than the registry API
        /// directly. Any result that is not a string array, or any exception, gives an empty array,
        /// so callers never receive null.
        /// </summary>
        internal static string[] GetExcludedFiles()
        {
            try
            {
                if (CSM.Get().ReadHKLMRegistryValue("", "", (int)RegistryValueKind.MultiString) is string[] ExcludedFilesArray)
                    return ExcludedFilesArray;

                return Array.Empty<string>();
            }
            catch (Exception)
            {
                return Array.Empty<string>();
            }
        }

        /// <summary>
        /// Normalizes the candidate with GetFullPath and lowercases it, then compares it to each
        /// stored entry normalized the same way. If a match exists, it returns true without
        /// writing. Otherwise it appends the lowercased path, e.g. C:\Tools\A.EXE becomes
        /// c:\tools\a.exe, and writes the whole list back through CSM, returning CSM's result. A
        /// stored entry that GetFullPath cannot parse throws, and the method returns false.
        /// </summary>
        internal static bool ExcludeFile(string filePath)
        {
            try
            {
                List<string> ExcludedFiles = new();

                var arr = CSM.Get().ReadHKLMRegistryValue("", "", (int)RegistryValueKind.MultiString) as string[];
                if (arr != null)
                    ExcludedFiles.AddRange(arr);

                filePath = Path.GetFullPath(filePath).ToLower();

                if (ExcludedFiles.Any(p => Path.GetFullPath(p).ToLower() == filePath))
                    return true;

                ExcludedFiles.Add(filePath);

                return CSM.Get().WriteHKLMRegistryValue("", "", ExcludedFiles.ToArray(), (int)RegistryValueKind.MultiString);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}

/*
 * Runs either a copied program or a URL inside Windows Sandbox. RunInWindowsSandbox empties the
 * shared host folder C:/Sandbox, keeping only the GPT.py helper. It then writes Config.wsb, which
 * maps that folder and sets a logon command, copies the program into the folder when no URL is
 * given, and hands the .wsb file to the shell to open. ExtractUrl pulls an http or https URL out
 * of a command line. IsRecentDuplicate suppresses a repeated URL within five seconds, using the
 * lastUrl fields, which are the only state shared between calls and are guarded by a lock.
 */
using System;

using System.IO;
using System.Security;
using System.Text;

namespace VallaVo
{
    internal class WindowsSandbox
    {
        /// <summary>
        /// Holds the URL most recently accepted by IsRecentDuplicate; lastUrlTime holds when it was
        /// accepted, in UTC.
        /// </summary>
        private static string lastUrl = string.Empty;
        private static DateTime lastUrlTime = DateTime.MinValue;
        private static readonly object lastUrlLock = new object();
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        /// <summary>
        /// The path is rebuilt from Paths.UtilityPath on every read.
        /// </summary>
        private static string ConfigPath => Path.Combine(Paths.UtilityPath, "Config.wsb");

        internal static bool isWindowsSandboxInstalled()
        {
            if (!File.Exists(@"C:\\Windows\\System32\\WindowsSandbox.exe"))
                return false;

            return true;
        }
        internal static void RunInWindowsSandbox(ProcessContainer VC, string URL)
        {
            // Relies on the cached CurrentData flag rather than calling isWindowsSandboxInstalled.
            // If the sandbox is missing, it offers to open Optional Features and returns without
            // launching anything.
            if (!CurrentData.WindowsSandboxIsInstalled)
            {
                if (System.Windows.Forms.MessageBox.Show(CurrentData.RM.GetString("WindowsSandboxIsntInstalled") + Environment.NewLine + Environment.NewLine + CurrentData.RM.GetString("GoToOptionalFeaturesPage"), CurrentData.RM.GetString("WindowsSandboxIsntInstalled"), System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes)
                    System.Diagnostics.Process.Start("OptionalFeatures.exe");

                return;
            }

            // This folder has to match the HostFolder and the C:\Sandbox command prefix written by
            // WriteWSBX.
            string folder = @"C:/Sandbox/";

            if (Directory.Exists(folder))
            {
                DirectoryInfo directory = new DirectoryInfo(folder);

                FileInfo[] files = directory.GetFiles();

                // The read-only flag is cleared first, because deleting a read-only file fails.
                // Per-file errors are ignored so that one locked file does not stop the launch,
                // and subfolders are left in place.
                for (int i = 0; i < files.Length; i++)
                {
                    FileInfo file = files[i];
                    if (file.Name.Equals("GPT.py", StringComparison.OrdinalIgnoreCase))
                        continue; // the helper script that opens a URL inside the sandbox
                    try
                    {
                        FileInfo fileInfo = new FileInfo(file.FullName);
                        if (fileInfo.IsReadOnly == true)
                        {
                            fileInfo.IsReadOnly = false;
                        }
                        file.Delete();
                    }
                    catch (System.Exception)
                    {

                    }
                }
            }
            else
            {
                Directory.CreateDirectory(folder);
            }

            // The config is written before anything is copied; if writing fails, nothing is copied
            // or started.
            if (!WriteWSBX(VC, URL))
                return;

            // Only the program mode copies a file. URL mode relies on GPT.py already sitting in
            // the folder.
            if (string.IsNullOrEmpty(URL))
            {
                // The copy overwrites any earlier file of the same name. An exception from
                // File.Copy is not caught here and reaches the caller.
                File.Copy(VC.newProcess.ProcessPath, folder + VC.newProcess.ProcessName, true);

                // make file executable after copying
                string fileName = folder + VC.newProcess.ProcessName;
                EnableExecuteBit(fileName);
            }

            try
            {
                // Opening the .wsb path depends on the shell's file association, and any error
                // from starting it is swallowed.
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                {
                    FileName = ConfigPath,
                });
            }
            catch (System.Exception)
            {

            }

            return;
        }
        /// <summary>
        /// Returns true only when the same URL, ignoring case, was accepted less than five seconds
        /// ago. A duplicate does not refresh the timestamp: a URL seen at t=0 returns false and is
        /// stored, at t=3 it returns true, and at t=6 it returns false and is stored again. A
        /// different URL replaces the stored one.
        /// </summary>
        internal static bool IsRecentDuplicate(string url)
        {
            try
            {
                if (string.IsNullOrEmpty(url))
                    return false;

                lock (lastUrlLock)
                {
                    if (url.Equals(lastUrl, StringComparison.OrdinalIgnoreCase))
                    {
                        TimeSpan diff = DateTime.UtcNow - lastUrlTime;
                        if (diff.TotalSeconds < 5)
                            return true;
                    }

                    lastUrl = url;
                    lastUrlTime = DateTime.UtcNow;
                }

                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        internal static string ExtractUrl(string arguments)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(arguments))
                    return string.Empty;

                int customUrlIndex = arguments.IndexOf("CustomURLroni7afo", StringComparison.OrdinalIgnoreCase);
                if (customUrlIndex >= 0)
                {
                    string candidate = CleanToken(arguments.Substring(customUrlIndex));
                    int questionIndex = candidate.IndexOf('?');
                    if (questionIndex >= 0)
                    {
                        string[] pairs = candidate.Substring(questionIndex + 1).Split('&');
                        for (int i = 0; i < pairs.Length; i++)
                        {
                            string pair = pairs[i];
                            int equalsIndex = pair.IndexOf('=');
                            // equalsIndex > 0 skips pairs with an empty name; the first url pair
                            // that decodes to a web address wins.
                            if (equalsIndex > 0 && pair.Substring(0, equalsIndex).Equals("url", StringComparison.OrdinalIgnoreCase))
                            {
                                string decoded = Uri.UnescapeDataString(pair.Substring(equalsIndex + 1));
                                if (IsHttpUrl(decoded))
                                    return decoded;
                            }
                        }
                    }

                    string oldStylePath = candidate.Substring("CustomURLroni7afo".Length).TrimStart('/');
                    if (IsHttpUrl(oldStylePath))
                        return oldStylePath;

                    // When the marker is present but yields no web address, the method returns
                    // empty and does not fall through to the plain http search.
                    return string.Empty;
                }

                int httpIndex = arguments.IndexOf("http://", StringComparison.OrdinalIgnoreCase);
                if (httpIndex < 0)
                    httpIndex = arguments.IndexOf("https://", StringComparison.OrdinalIgnoreCase);

                if (httpIndex >= 0)
                {
                    string url = CleanToken(arguments.Substring(httpIndex));
                    return IsHttpUrl(url) ? url : string.Empty;
                }

                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Cuts the token at the first space, tab or double quote, so trailing arguments and
        /// closing quotes are dropped.
        /// </summary>
        private static string CleanToken(string value)
        {
            int end = value.IndexOfAny(new[] { ' ', '\t', '"' });
            return (end >= 0 ? value.Substring(0, end) : value).Trim();
        }
        /// <summary>
        /// Accepts only absolute URIs whose scheme is http or https; file and other schemes are
        /// rejected.
        /// </summary>
        private static bool IsHttpUrl(string value)
        {
            return Uri.TryCreate(value, UriKind.Absolute, out var uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
        // .wsb Custom URl
        private static bool WriteWSBX(ProcessContainer VC, string customURL)
        {
            // Deletes and recreates the config, then appends the XML: vGPU on, networking off, and
            // C:\Sandbox mapped writable. The logon command runs either the copied program or
            // GPT.py with the URL. SecurityElement.Escape turns XML special characters such as &
            // into entities. Any IO error returns false.
            try
            {
                string filename = ConfigPath;
                // If file found, delete it    
                if (File.Exists(filename))
                    File.Delete(filename);
                if (!File.Exists(filename))
                {
                    // Create a file to write to.
                    File.Create(filename).Close();
                }

                // Open the file to write from.
                using (StreamWriter sw = File.AppendText(filename))
                {
                    sw.WriteLine("<Configuration>");
                    sw.WriteLine(" <vGPU>Enable</vGPU>");
                    sw.WriteLine(" <Networking>Disable</Networking>");
                    sw.WriteLine(" <MappedFolders>");
                    sw.WriteLine(" <MappedFolder>");
                    sw.WriteLine(" <HostFolder>C:\\Sandbox</HostFolder>");
                    sw.WriteLine(" <ReadOnly>false</ReadOnly>");
                    sw.WriteLine(" </MappedFolder>");
                    sw.WriteLine(" </MappedFolders>");
                    sw.WriteLine();
                    sw.WriteLine();
                    if (string.IsNullOrEmpty(customURL))              // default gui
                    {
                        sw.WriteLine(@"<LogonCommand><Command>C:\Sandbox\" + SecurityElement.Escape(VC.newProcess.ProcessName) + @"</Command></LogonCommand>");
                    }
                    else
                    {
                        sw.WriteLine(@"<LogonCommand><Command>C:\Sandbox\" + @"GPT.py " + SecurityElement.Escape(customURL) + @"</Command></LogonCommand>");
                    }
                    sw.WriteLine();
                    sw.WriteLine("</Configuration>");
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        } // called from runinsandbox

        // makes file executable.
        private static void EnableExecuteBit(string fileName)
        {
            // Walks the file's NTFS streams and deletes every one whose reported name differs from
            // ":$DATA", by appending the stream name to the path.
            try
            {
                IntPtr h = NativeMethods.FindFirstStreamW(fileName, IntPtr.Zero, out NativeMethods.WIN32_FIND_STREAM_DATA sd, 0);
                if (h == INVALID_HANDLE_VALUE)
                    return;

                do
                {
                    if (sd.StreamName != ":$DATA")
                        NativeMethods.DeleteFile(fileName + sd.StreamName);
                } while (NativeMethods.FindNextStreamW(h, out sd));
                // Reached after FindNextStreamW reports no more streams; it releases the search
                // handle.
                NativeMethods.FindClose(h);
            }
            catch (Exception)
            {
            }
        }
    }
}

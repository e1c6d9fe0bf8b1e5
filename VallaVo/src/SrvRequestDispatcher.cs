/*
 * Receives process-creation callbacks from a driver communication service, decides whether each
 * new process may run and sends that verdict back through the same client. One shared instance,
 * built by GetInstance, creates a NewProcessHandler and connects a duplex client whose callbacks
 * enter OnProcessCreation. OnProcessCreation queues HandleProcess on the thread pool.
 * HandleProcess fills a ProcessContainer, adds a hash, publisher and size when the driver sent no
 * hash, and applies checks on file existence, user and blocked file type. It asks the handler for
 * a verdict only when lockdown is on and no earlier step allowed the process. CompleteProcess
 * reports each verdict at most once per HandleProcess call; after a denial, KillProcess tries to
 * close a matching window.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Security.Permissions;

namespace VallaVo
{
    /// <summary>
    /// Callbacks may run at the same time and do not wait for a synchronization context, so
    /// HandleProcess can run on several pool threads at once.
    /// </summary>
    [CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class SrvRequestDispatcher : DriverCommService.IDriverCommunicationServiceCallback, IDisposable
    {
        /// <summary>
        /// Used only by GetInstance, to keep two threads from each creating an instance.
        /// </summary>
        static object lock_ = new object();
        /// <summary>
        /// Thread count used by the parameterless GetInstance. It goes both to NewProcessHandler
        /// and to Connect.
        /// </summary>
        private const int MAX_THREADS_ALLOWED = 10;
        private const int AVG_CALCULATION_ROUNDS = 16;
        private DriverCommService.DriverCommunicationServiceClient DriverCommClient;
        private bool disposed;
        private NewProcessHandler processHandler;
        /// <summary>
        /// These three SIDs are the only accounts that IsSystem treats as system accounts.
        /// </summary>
        private static readonly SecurityIdentifier LocalSystemSId = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
        private static readonly SecurityIdentifier LocalServiceSId = new SecurityIdentifier(WellKnownSidType.LocalServiceSid, null);
        private static readonly SecurityIdentifier NetworkServiceSId = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null);
        /// <summary>
        /// Cleared by Dispose(true), so a later GetInstance builds and connects a new instance.
        /// </summary>
        private static SrvRequestDispatcher readonlyInstance;

        /// <summary>
        /// The handler is created before Connect, so processHandler is already set when the first
        /// callback can arrive after the client connects.
        /// </summary>
        private SrvRequestDispatcher(int threads)
        {
            processHandler = new NewProcessHandler(threads);
            DriverCommClient = new DriverCommService.DriverCommunicationServiceClient(new InstanceContext(this));
            DriverCommClient.Connect(threads);
        }

        public static SrvRequestDispatcher GetInstance() { return GetInstance(MAX_THREADS_ALLOWED); }
        /// <summary>
        /// Double-checked creation: the unlocked test skips the lock once the instance exists. The
        /// threads argument matters only on the call that creates the instance; later calls return
        /// the existing one whatever they pass.
        /// </summary>
        public static SrvRequestDispatcher GetInstance(int threads)
        {
            if (readonlyInstance == null)
            {
                lock (lock_)
                {
                    if (readonlyInstance == null)
                    {
                        readonlyInstance = new SrvRequestDispatcher(threads);
                    }
                }
            }
            return readonlyInstance;
        }

        /// <summary>
        /// Returns to the service at once. The context becomes the work-item state that
        /// HandleProcess casts back.
        /// </summary>
        public void OnProcessCreation(DriverCommService.ProcessCreationCtx ctx) { ThreadPool.QueueUserWorkItem(HandleProcess, ctx); }

        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public void HandleProcess(object state)
        {
            // ctxAllowed is the verdict, ctxAllowedProcessed records that a verdict was decided,
            // and actionProcessed records that it was sent. If an exception occurs before any
            // decision, the catch turns the verdict into a denial. The finally sends the verdict
            // if nothing was sent yet.
            bool ctxAllowed = false;
            bool actionProcessed = false;
            bool ctxAllowedProcessed = false;
            // If state is not a ProcessCreationCtx, ctx is null: no work is done and the finally
            // sends nothing.
            DriverCommService.ProcessCreationCtx ctx = state as DriverCommService.ProcessCreationCtx;
            string processTitle = string.Empty;

            try
            {
                if (ctx != null)
                {
                    ProcessContainer item = new ProcessContainer();
                    // The native "\??\" prefix and trailing spaces are removed from the path, so
                    // File.Exists, hashing and the path checks below see an ordinary file path.
                    item.newProcess = new ProcessItem(DateTime.Now, CurrentData.CurrentUser, string.Empty, ctx.Info.FileType, ctx.Info.ProcessID, ctx.Info.ProcessName,
                        ctx.Info.ProcessPath.Replace(@"\??\", "").TrimEnd(' '), ctx.Info.ProcessHash, ctx.Info.ProcessPublisher, ctx.Info.CommandLine,
                        ctx.Info.FileSize, ctx.Info.ParentProcessID, ctx.Info.ParentProcessName, ctx.Info.ParentProcessPath, 0, 0, -1, -1, -1, 0, 0, string.Empty, -1, -1, -1, -1);
                    // Errors in the lockdown check, hashing, signature or size lookup are
                    // swallowed, and the decision goes on with whatever fields were filled.
                    try
                    {
                        // If the switch is off, get no process digital signature and no SHA
                        if (CurrentData.KernelLockdown == 0)
                        {
                            // Allow if System Lockdown Disabled 
                            ctxAllowed = true;
                            // Marked as decided before sending, so an exception from here on
                            // cannot turn this allow into a deny.
                            ctxAllowedProcessed = true;
                            CompleteProcess(ctx, ctxAllowed, ref actionProcessed);

                            // The update check runs only after the verdict has been sent; the exit
                            // then ends the whole process.
                            if (processHandler.UpdateRequested)
                            {
                                Environment.Exit(-1);
                            }
                            return;
                        }
                        else if (string.IsNullOrEmpty(item.newProcess.ProcessHash) && !string.IsNullOrEmpty(item.newProcess.ProcessPath) && item.newProcess.FileType != CurrentData.FileType.Actions)
                        {          // No SHA sent by driver, calculate it 
                            // Reached only when lockdown is on, the driver sent no hash, a path
                            // exists and the type is not Actions.
                            item.newProcess.ProcessHash = Crypto.GetSHA256(item.newProcess.ProcessPath);

                            if (CurrentData.IsSignableFileType(item.newProcess.ProcessPath))
                            {      // Get digital signature
                                item.newProcess.ProcessPublisher = Utilities.GetDigitalSignature(item.newProcess.ProcessPath, true);
                            }

                            item.newProcess.FileSize = Utilities.GetFileSize(item.newProcess.ProcessPath);
                        }
                    }
                    catch { }

                    CurrentData.HandleBlockedFileTypes(item);

                    // Missing file: for NewProcess and KernelDebugger, whitelisted processes or
                    // those in allowed paths are allowed at once. Otherwise the handler is
                    // consulted only for the current user or a system account. Types ordered after
                    // KernelDebugger always get CanAccessFile.
                    if (!File.Exists(item.newProcess.ProcessPath))
                    {
                        if (item.newProcess.FileType == CurrentData.FileType.NewProcess || item.newProcess.FileType == CurrentData.FileType.KernelDebugger)
                        {
                            if (CurrentData._whitelistStorage.DoesProcessExists(item.newProcess) || CurrentData.IsProcessInAllowedWindowsPath(item.newProcess) || CurrentData.IsProcessInAllowedProgramFilesPath(item.newProcess))
                            {
                                item.newProcess.Action = CurrentData.RM.GetString("Task_Terminating_Because_File_Is_Gone");
                                item.allows = true;
                            }
                            else
                            {
                                item.newProcess.User = CSM.Get().GetUserByProcessID((int)item.newProcess.ProcessID).Split('\\').Last();  // get rid of the computer name

                                if (item.newProcess.User.Equals(CurrentData.CurrentUser, StringComparison.OrdinalIgnoreCase) || IsSystem(item.newProcess.User))
                                {
                                    item.CanAccessFile = true;
                                }
                                else
                                {
                                    item.newProcess.Action = CurrentData.RM.GetString("Task_Terminating_Because_File_Is_Gone_SYSTEM_PROCESS");
                                }

                                item.DalrilinFileType = CurrentData.IsDalrilinFileType(item.newProcess.ProcessPath);
                                if (item.DalrilinFileType)
                                {
                                    item.newProcess.DalrilinLLMResult = CurrentData.GetBestDalrilinLLMResult(CurrentData.DalrilinAnalysisTableName, item.newProcess.ProcessHash, item.newProcess.FileSize);
                                }
                            }
                        }
                        else if (item.newProcess.FileType > CurrentData.FileType.KernelDebugger)
                        {
                            item.CanAccessFile = true;
                        }
                    }
                    else if (item.newProcess.FileType == CurrentData.FileType.Actions)
                    {
                        item.newProcess.User = CSM.Get().GetUserByProcessID((int)item.newProcess.ProcessID).Split('\\').Last();  // get rid of the computer name

                        if (item.newProcess.User.Equals(CurrentData.CurrentUser, StringComparison.OrdinalIgnoreCase) || IsSystem(item.newProcess.User))
                        {
                            item.CanAccessFile = true;
                        }
                        else
                        {
                            item.allows = CommandLineHandler.CompareCommandLine(item);
                            item.newProcess.User = item.newProcess.User.Split('\\').Last();  // get rid of the computer name
                            if (item.allows)
                            {
                                item.newProcess.Action = @"\qave\allows";
                            }
                            else
                            {
                                item.newProcess.Action = "Task_Terminating_Reason_Normal";
                            }

                            CurrentData.UpdateCommandLine(item.newProcess.CommandLine, item.newProcess.Action, item.newProcess.ProcessPath, item.newProcess.ParentProcessPath, item.newProcess.DalrilinLLMResult);
                        }
                    }
                    else if (item.newProcess.ProcessPath.Equals(@"\qave\ignore"))
                    {
                        item.newProcess.User = CSM.Get().GetUserByProcessID((int)item.newProcess.ProcessID).Split('\\').Last();  // get rid of the computer name

                        if (!(item.newProcess.User.Equals(CurrentData.CurrentUser, StringComparison.OrdinalIgnoreCase) || IsSystem(item.newProcess.User)))
                        {
                            item.allows = true;
                            item.CanAccessFile = true;
                        }
                    }
                    else
                    {
                        item.CanAccessFile = true;
                    }

                    // When a blocked file type was set and the owner is the current user or a
                    // system account, an existing file goes to the handler and a missing file is
                    // allowed.
                    if (!string.IsNullOrEmpty(item.BlockedFileType))
                    {
                        item.newProcess.User = CSM.Get().GetUserByProcessID((int)item.newProcess.ProcessID).Split('\\').Last();  // get rid of the computer name

                        if (item.newProcess.User.Equals(CurrentData.CurrentUser, StringComparison.OrdinalIgnoreCase) || IsSystem(item.newProcess.User))
                        {
                            if (File.Exists(item.newProcess.ProcessPath))
                            {
                                item.CanAccessFile = true;
                            }
                            else
                            {
                                item.allows = true;
                            }
                        }
                    }

                    // The handler decides only when lockdown is on, nothing has allowed the item
                    // yet and CanAccessFile is true. For example, lockdown 1, allows false and
                    // CanAccessFile true calls processHandler.HandleProcess. Lockdown on without
                    // file access, a handler exception, or any other combination allows the
                    // process.
                    if (ctx.Info != null && !item.allows && CurrentData.KernelLockdown > 0)
                    {
                        try
                        {
                            if (item.CanAccessFile)
                            {
                                item.allows = processHandler.HandleProcess(item);
                            }
                            else
                            {
                                item.allows = true;
                            }
                        }
                        catch (Exception)
                        {
                            item.allows = true;
                        }
                    }
                    else
                    {
                        item.allows = true;
                    }


                    // The title picked here is used only to find a window to close after a denial.
                    // On the blocked path it is the command line with "/c" and "x1" removed and
                    // then trimmed, so "/c foo x1" gives "foo".
                    if (ctx.Info.CommandLine.Equals("ps") || ctx.Info.CommandLine.Equals("x1"))
                    {
                        item.title = "x1";
                    }
                    else if (ctx.Info.ProcessPath.Equals(@"\qave\blocked"))
                    {
                        item.title = ctx.Info.CommandLine.Replace("/c", "").Replace("x1", "").Trim();
                    }

                    ctxAllowed = item.allows;
                    ctxAllowedProcessed = true;
                    processTitle = item.title;
                    CompleteProcess(ctx, ctxAllowed, ref actionProcessed);

                    if (processHandler.UpdateRequested)
                    {
                        Environment.Exit(-1);
                    }

                    // Runs only after the verdict has been sent, and only for a denied process
                    // that has a title.
                    if (!ctxAllowed && !string.IsNullOrEmpty(processTitle))
                    {
                        KillProcess(processTitle);
                    }
                }
            }
            catch (Exception ex)
            {
                // Messages containing "Already completed" are not printed; any other error goes to
                // the console.
                if (!ex.Message.Contains("Already completed"))
                {
                    Console.WriteLine("HandleProcess: {0}", ex.Message);
                }

                // An exception before a verdict was decided leads to a denial. A verdict that was
                // already decided is kept.
                if (!ctxAllowedProcessed)
                {
                    ctxAllowed = false;
                    ctxAllowedProcessed = true;
                }
            }
            finally
            {
                // Sends the stored verdict when nothing was sent, for example after an exception
                // thrown before CompleteProcess.
                if (ctx != null && !actionProcessed)
                {
                    CompleteProcess(ctx, ctxAllowedProcessed && ctxAllowed, ref actionProcessed);
                }
            }
        }

        /// <summary>
        /// actionProcessed is set before the service call, so a call that throws is logged and not
        /// retried by the caller's finally. When the instance is disposed or the client is null,
        /// nothing is sent and actionProcessed stays false.
        /// </summary>
        private void CompleteProcess(DriverCommService.ProcessCreationCtx ctx, bool allows, ref bool actionProcessed)
        {
            if (!actionProcessed)
            {
                if (ctx != null && disposed != true)
                {
                    if (DriverCommClient != null)
                    {
                        actionProcessed = true;
                        try
                        {
                            DriverCommClient.CompleteProcess(ctx.Id, allows);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Process client operation failed with: {0}", ex.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Translates the trimmed account name to a SID and returns true only for LocalSystem,
        /// LocalService or NetworkService. An empty name, an unmapped name or a system error
        /// returns false. Callers pass the name with the domain part removed.
        /// </summary>
        static bool IsSystem(string user)
        {
            if (string.IsNullOrWhiteSpace(user))
            {
                return false;
            }

            try
            {
                SecurityIdentifier userSId = (SecurityIdentifier)new NTAccount(user.Trim()).Translate(typeof(SecurityIdentifier));

                return userSId == LocalSystemSId ||
                       userSId == LocalServiceSId ||
                       userSId == NetworkServiceSId;
            }
            catch (IdentityNotMappedException)
            {
                return false;
            }
            catch (SystemException)
            {
                return false;
            }
        }

        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        private bool IsPidAlive(uint pid)
        {
            uint TemPid = pid;
            return Process.GetProcesses().Any(x => x.Id == (int)TemPid);
        }
        /// <summary>
        /// Polls up to maxAttempts times, delayMs apart; the defaults give 500 rounds of 10 ms.
        /// Each round tries the exact title, then "Administrator: " plus the title unless the title
        /// starts with "cmd". It then tries windows of class "cmd.exe" whose text contains
        /// "cmd.exe" or "Administrator: cmd.exe". The first window found gets the message and the
        /// loop stops.
        /// </summary>
        private void KillProcess(string processTitle, int maxAttempts = 500, int delayMs = 10)
        {
            IntPtr hWnd = IntPtr.Zero;
            for (int i = 0; i < maxAttempts; i++)
            {
                if (!string.IsNullOrWhiteSpace(processTitle))
                {
                    hWnd = NativeMethods.FindWindow(null, (processTitle));

                    if (hWnd == IntPtr.Zero && !processTitle.StartsWith("cmd", StringComparison.Ordinal))
                    {
                        hWnd = NativeMethods.FindWindow(null, "Administrator: " + processTitle);
                    }
                }
                if (hWnd != IntPtr.Zero)
                {
                    NativeMethods.SendMessage(hWnd, 0x0010, IntPtr.Zero, IntPtr.Zero);
                    break;
                }

                hWnd = FindWindowByCaption("cmd.exe", "cmd.exe");
                if (hWnd != IntPtr.Zero)
                {
                    NativeMethods.SendMessage(hWnd, 0x0010, IntPtr.Zero, IntPtr.Zero);
                    break;
                }

                hWnd = FindWindowByCaption("cmd.exe", "Administrator: cmd.exe");
                if (hWnd != IntPtr.Zero)
                {
                    NativeMethods.SendMessage(hWnd, 0x0010, IntPtr.Zero, IntPtr.Zero);
                    break;
                }

                Thread.Sleep(delayMs);
            }
        }
        /// <summary>
        /// Walks top-level windows of the given class through FindWindowEx, each search starting
        /// after the previous match. It returns the first window whose text contains ZeroLevel,
        /// ignoring case, or IntPtr.Zero when none matches.
        /// </summary>
        private IntPtr FindWindowByCaption(string caption, string ZeroLevel)
        {
            IntPtr lastWnd = IntPtr.Zero;
            while ((lastWnd = NativeMethods.FindWindowEx(IntPtr.Zero, lastWnd, caption, null)) != IntPtr.Zero)
            {
                // The buffer holds at most 255 characters of window text, so a match must lie
                // within that prefix.
                StringBuilder sb = new StringBuilder(256);
                NativeMethods.GetWindowText(lastWnd, sb, sb.Capacity);

                if (sb.ToString().IndexOf(ZeroLevel, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return lastWnd;
                }
            }

            return IntPtr.Zero;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A managed dispose disposes the handler, disconnects the client only while it is Opened,
        /// closes the client and clears the shared instance. Setting disposed makes later
        /// CompleteProcess calls send nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (processHandler != null)
                    {
                        processHandler.Dispose();
                    }
                    if ((DriverCommClient != null) && (DriverCommClient.State == CommunicationState.Opened))
                    {
                        DriverCommClient.Disconnect();
                    }
                    if (DriverCommClient != null)
                    {
                        DriverCommClient.Close();
                    }

                    readonlyInstance = null;
                }

                disposed = true;
            }
        }

        /// <summary>
        /// The finalizer path only sets disposed and leaves the handler and client untouched.
        /// </summary>
        ~SrvRequestDispatcher()
        {
            Dispose(false);
        }
    }
}

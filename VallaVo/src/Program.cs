/*
 * Lets only one copy of the program run and forwards requests to it. Main takes a named mutex and
 * parses the arguments before deciding anything, so both paths get the same file path and
 * showWindow flag. The first instance installs an assembly resolver and exception handlers,
 * creates the form, starts a named-pipe server and runs the form. A later instance only sends its
 * file path and/or show command over that pipe and exits. Pipe messages are single lines, one per
 * connection.
 */
using System;
using System.IO;
using System.Reflection;
using System.IO.Pipes;
using System.Windows.Forms;
using System.Threading;

namespace VallaVo
{
static partial class Program
{
    private const string SingleInstanceEvent = "VallaVo_SingleInstance_2F8A7B9C-3D4E-4F5A-9B6C-7D8E9F0A1B2C";
    private const string PipeName = "VallaVo_Pipe_2F8A7B9C";
    private const string ShowWindowCommand = "SHOW_WINDOW";
    private static bool showWindow = false;

    [STAThread]
    static void Main(string[] args)
{
    bool isFirstInstance;

    // isFirstInstance is true only when this call created the mutex; the mutex stays held for the
    // whole using block, which spans Application.Run.
    using (System.Threading.Mutex mtx = new System.Threading.Mutex(true, cz.bhv(398856965), out isFirstInstance))
    {
        // if this process got the core mutex then it is the first founding process
        string filePath = ProcessCommandLineArgs(args);

        if (isFirstInstance)
        {
            // load embedded assemblies manually
            LoadEmbeddedDLLAssemblies();

            // initialise application
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);
            // Exception handling is set up before the form is created, because the form is the
            // first control this method creates.
            Application.SetUnhandledExceptionMode(System.Windows.Forms.UnhandledExceptionMode.CatchException);
            
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            // The form must exist before the pipe server starts, since the server hands each
            // message to it through Invoke.
            var mainForm = new VallaVoMain(filePath);

            // start named pipe server in new thread to be ready for other instances opening
            StartPipeServer(mainForm);

            // run the main application form
            Application.Run(mainForm);
        }
        else
        {
            // this is the secondary instance - connection was made to the existing instance
            if (!string.IsNullOrEmpty(filePath))
                SendFilePathToFirstInstance(filePath);

            // A file path and the show command go over two separate connections, in that order.
            if (showWindow)
                SendShowWindowToFirstInstance();
        }
    }
}

/// <summary>
/// Process the command line arguments. Extract file path (if any), validate existance of it and set global showWindow flag.
/// </summary>
/// <param name="args"></param>
/// <returns></returns>
private static string ProcessCommandLineArgs(string[] args)
{
    // Stays null when no file switch is given or its file does not exist.
    string sanitisedFilePath = null;

    for (int i = 0; i < args.Length; i++)
    {
        if (args[i].Equals(cz.bhv(-1362614207), StringComparison.OrdinalIgnoreCase))
        {
            showWindow = true;
        }
        else if (args[i].Equals(cz.bhv(398856965), StringComparison.OrdinalIgnoreCase) && (i + 1) < args.Length)  // if file switch and not yet reached last argument
        {
            // The value is the next argument; the bounds check keeps a trailing switch from
            // reading past the array. With several file switches, the last one naming an existing
            // file wins, so "switch, a.exe" where a.exe exists returns a.exe.
            var filePath = args[i + 1].Trim();

            if (File.Exists(filePath))
            {
                sanitisedFilePath = filePath;
            }
            else
            {
                // A missing file only shows a message; any earlier valid path is kept.
                MessageBox.Show(cz.bhv(-809010056) + filePath, cz.bhv(1549835890), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }
    }

    return sanitisedFilePath;
}

private static void StartPipeServer(VallaVoMain mainForm)
{
    // Each pass creates a fresh server allowing one instance, serves one client, reads one line,
    // then loops for the next.
    Thread pipeThread = new Thread(() =>
    {
        while (true)
        {
            try
            {
                using (var pipeServer = new NamedPipeServerStream(cz.bhv(843491994), PipeDirection.In, 
                    1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                {
                    pipeServer.WaitForConnection();
                    using (var streamReader = new StreamReader(pipeServer))
                    {
                        string message = streamReader.ReadLine();

                        // process the message accoridng to the message
                        if (!string.IsNullOrEmpty(message))
                        {
                            // Invoke runs on the UI thread and blocks this thread until it
                            // finishes. Text that is neither the show command nor an existing file
                            // is ignored.
                            mainForm.Invoke(new Action(() =>
                            {
                                if (message == cz.bhv(-1362614207))
                                {
                                    mainForm.ShowWindow();
                                }
                                else if (File.Exists(message))  // if not ShowWindow, then maybe it's a file
                                {
                                    mainForm.WindowsExplorerContextMenuScan(message);
                                }
                            }));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failed connection is written to the console and the loop opens a new pipe.
                Console.WriteLine(cz.bhv(-1183067212) + ex.Message);
            }
        }
    });

    // As a background thread it does not keep the process alive after the form closes.
    pipeThread.IsBackground = true;
    pipeThread.Start();
}

/// <summary>
/// Hands a file to scan to the running instance through its pipe.
/// </summary>
private static void SendFilePathToFirstInstance(string filePath)
{
    SendToFirstInstance(filePath);
}

/// <summary>
/// Asks the running instance to show its window.
/// </summary>
private static void SendShowWindowToFirstInstance()
{
    SendToFirstInstance(cz.bhv(-1362614207));
}

private static void SendToFirstInstance(string message)
{
    try
    {
        using (var pipeClient = new NamedPipeClientStream(".", cz.bhv(843491994), PipeDirection.Out))
        {
            // Connect waits at most 5000 ms; a timeout is caught below. Disposing the writer
            // flushes the line.
            pipeClient.Connect(5000);
            using (var streamWriter = new StreamWriter(pipeClient))
                streamWriter.WriteLine(message);
        }
    }
    catch (Exception ex)
    {
        Console.WriteLine(cz.bhv(-1183067212) + ex.Message);
    }
}

private static void LoadEmbeddedDLLAssemblies()
{
    // The resolver runs only when normal loading fails. It builds a manifest resource name from
    // the simple assembly name and returns null when no such resource exists, so the load still
    // fails.
    AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
    {
        var assemblyName = new AssemblyName(args.Name).Name;
        var resourceName = cz.bhv(398856965) + assemblyName + cz.bhv(-809010056);

        using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
        {
            if (stream == null)
            {
                Console.WriteLine(cz.bhv(398856965) + resourceName);
                return null;
            }

            var assemblyData = new byte[stream.Length];
            stream.Read(assemblyData, 0, assemblyData.Length);
            return Assembly.Load(assemblyData);
        }
    };
}

private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
{
    // Both handlers log the exception message and stack trace through the same event-log call.
    CSM.Get().WriteEventLogEntry("EventLog", cz.bhv(934008009) + Environment.NewLine + e.Exception.Message + Environment.NewLine + e.Exception.StackTrace, 1, 100);
}

private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
{
    CSM.Get().WriteEventLogEntry("EventLog", cz.bhv(144690220) + Environment.NewLine + (e.ExceptionObject as Exception).Message + Environment.NewLine + (e.ExceptionObject as Exception).StackTrace, 1, 100);
}
}
}

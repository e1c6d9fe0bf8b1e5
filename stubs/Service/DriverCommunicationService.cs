// Stand-in for the kernel driver's communication service. It polls /proc for new processes whose
// executable or an argument lies under the watch folder, reports each to every connected client
// through OnProcessCreation, and prints the CompleteProcess verdict that comes back.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using VallaVo.DriverCommService;

namespace NorriRioService
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal class DriverCommunicationService : IDriverCommunicationService
    {
        private readonly string watchFolder;
        private readonly ConcurrentDictionary<IDriverCommunicationServiceCallback, bool> clients = new ConcurrentDictionary<IDriverCommunicationServiceCallback, bool>();
        private readonly ConcurrentDictionary<long, string> pending = new ConcurrentDictionary<long, string>();
        private long nextId;

        internal DriverCommunicationService(string watchFolder)
        {
            this.watchFolder = Path.GetFullPath(watchFolder).TrimEnd('/') + "/";
        }

        public void Connect(int threads)
        {
            clients[OperationContext.Current.GetCallbackChannel<IDriverCommunicationServiceCallback>()] = true;
            Program.Log("Client connected");
        }

        public void Disconnect()
        {
            clients.TryRemove(OperationContext.Current.GetCallbackChannel<IDriverCommunicationServiceCallback>(), out _);
            Program.Log("Client disconnected");
        }

        public void CompleteProcess(long id, bool allow)
        {
            pending.TryRemove(id, out string path);
            Program.Log("CompleteProcess " + id + " " + (allow ? "allow" : "block") + " " + path);
        }

        /// <summary>Polls /proc for new processes until the program ends; a forked process counts once it has run its new program.</summary>
        internal void Watch()
        {
            var seen = new Dictionary<string, string>();
            bool first = true;
            while (true)
            {
                foreach (string pid in Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(p => p.All(char.IsDigit)))
                {
                    ProcessInfo info = Describe(pid);
                    string program = info == null ? null : info.ProcessPath + " " + info.CommandLine;
                    if (program == null || (seen.TryGetValue(pid, out string known) && known == program))
                        continue;
                    seen[pid] = program;
                    if (!first && (info.ProcessPath.StartsWith(watchFolder) || info.CommandLine.Split(' ').Any(a => a.Trim('"').StartsWith(watchFolder))))
                        Report(info);
                }
                first = false;
                Thread.Sleep(100);
            }
        }

        private void Report(ProcessInfo info)
        {
            var ctx = new ProcessCreationCtx { Id = Interlocked.Increment(ref nextId), Info = info };
            pending[ctx.Id] = info.ProcessPath;
            Program.Log("OnProcessCreation " + ctx.Id + " pid " + info.ProcessID + " " + info.CommandLine);
            foreach (var client in clients.Keys)
            {
                try { client.OnProcessCreation(ctx); }
                catch (Exception ex)
                {
                    clients.TryRemove(client, out _);
                    Program.Log("Client dropped: " + ex.Message);
                }
            }
        }

        /// <summary>The process as the driver describes it, or null when it has already ended.</summary>
        private static ProcessInfo Describe(string pid)
        {
            try
            {
                string path = VallaVoService.ProcessPath(pid);
                // As on Windows, the program's path leads the command line in quotes.
                string[] argv = File.ReadAllText("/proc/" + pid + "/cmdline").Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                string commandLine = argv.Length == 0 ? string.Empty : "\"" + argv[0] + "\"" + string.Concat(argv.Skip(1).Select(a => " " + a));
                string stat = File.ReadAllText("/proc/" + pid + "/stat");
                string parent = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1];
                string parentPath = VallaVoService.ProcessPath(parent) ?? string.Empty;
                if (path == null)
                    return null;
                return new ProcessInfo
                {
                    FileType = 0,
                    ProcessID = uint.Parse(pid),
                    ProcessName = Path.GetFileName(path),
                    ProcessPath = path,
                    ProcessHash = string.Empty,
                    ProcessPublisher = string.Empty,
                    CommandLine = commandLine,
                    FileSize = new FileInfo(path).Length,
                    ParentProcessID = uint.Parse(parent),
                    ParentProcessName = Path.GetFileName(parentPath),
                    ParentProcessPath = parentPath,
                };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}

// Stand-in for the privileged Windows service NorriRio (contract IVallaVo) and for the kernel
// driver's communication service (duplex contract IDriverCommunicationService). One console
// program hosts both with WCF on this machine. See README.md, "Stand-ins".
using System;
using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using VallaVo.DriverCommService;
using VallaVo.NorriRio;

namespace NorriRioService
{
    internal static class Program
    {
        private static readonly object logLock = new object();

        internal static string Setting(string name) =>
            Environment.GetEnvironmentVariable("VALLAVO_" + name) ?? ConfigurationManager.AppSettings[name];

        /// <summary>Prints a line and appends it to the log file.</summary>
        internal static void Log(string line)
        {
            lock (logLock)
            {
                Console.WriteLine(line);
                File.AppendAllText(Setting("LogFile"), DateTime.Now.ToString("s") + " " + line + Environment.NewLine);
            }
        }

        private static void Main()
        {
            // Windows keeps the machine's identity in its registry; Mono's registry starts without it.
            using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Cryptography"))
                if (key.GetValue("MachineGuid") == null)
                    key.SetValue("MachineGuid", (Guid.TryParse(File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "", out Guid id) ? id : Guid.NewGuid()).ToString());
            Directory.CreateDirectory(Setting("WatchFolder"));
            var driver = new DriverCommunicationService(Setting("WatchFolder"));
            using (var norriRio = new ServiceHost(typeof(VallaVoService)))
            using (var driverHost = new ServiceHost(driver))
            {
                norriRio.AddServiceEndpoint(typeof(IVallaVo), new CustomBinding(new TextMessageEncodingBindingElement(), new HttpTransportBindingElement { KeepAliveEnabled = false }), Setting("NorriRioAddress"));
                driverHost.AddServiceEndpoint(typeof(IDriverCommunicationService), new NetTcpBinding(SecurityMode.None), Setting("DriverCommAddress"));
                norriRio.Open();
                driverHost.Open();
                Log("Listening on " + Setting("NorriRioAddress") + " and " + Setting("DriverCommAddress") + ", watching " + Setting("WatchFolder"));
                driver.Watch();
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}

// Stand-in for the System.ServiceProcess assembly off Windows, where Mono's ServiceController
// throws NotImplementedException. There is no service control manager here: every named service
// reports itself as running.
using System;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7,
    }

    public class ServiceController : IDisposable
    {
        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; }
        public ServiceControllerStatus Status { get; private set; } = ServiceControllerStatus.Running;

        public void Start() => Status = ServiceControllerStatus.Running;
        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout) { }
        public void Dispose() { }
    }
}

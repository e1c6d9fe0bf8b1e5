namespace VallaVo.DriverCommService {
    
    
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessInfo", Namespace="http://schemas.datacontract.org/2004/07/DriverCommService")]
    public partial class ProcessInfo {
        
        /// <summary>
        /// Member names must match the service's data contract. A member missing on either side
        /// deserializes to its default value rather than failing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int FileType { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint ProcessID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProcessName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProcessPath { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProcessHash { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProcessPublisher { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CommandLine { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long FileSize { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public uint ParentProcessID { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ParentProcessName { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ParentProcessPath { get; set; }
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Name="ProcessCreationCtx", Namespace="http://schemas.datacontract.org/2004/07/DriverCommService")]
    public partial class ProcessCreationCtx {
        
        /// <summary>
        /// This is a long, like the id parameter of CompleteProcess, which takes it together with
        /// the allow flag.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public long Id { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ProcessInfo Info { get; set; }
    }
    
    /// <summary>
    /// The service calls back through IDriverCommunicationServiceCallback, so the client has to be
    /// built with an InstanceContext that wraps an implementation of it.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DriverCommService.IDriverCommunicationService", CallbackContract=typeof(IDriverCommunicationServiceCallback))]
    public interface IDriverCommunicationService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDriverCommunicationService/Connect", ReplyAction="http://tempuri.org/IDriverCommunicationService/ConnectResponse")]
        void Connect(int threads);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDriverCommunicationService/CompleteProcess", ReplyAction="http://tempuri.org/IDriverCommunicationService/CompleteProcessResponse")]
        void CompleteProcess(long id, bool allow);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IDriverCommunicationService/Disconnect", ReplyAction="http://tempuri.org/IDriverCommunicationService/DisconnectResponse")]
        void Disconnect();
    }
    
    public interface IDriverCommunicationServiceCallback {
        
        /// <summary>
        /// One-way, so the service does not wait for a reply here. The decision goes back
        /// separately through CompleteProcess.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="http://tempuri.org/IDriverCommunicationService/OnProcessCreation")]
        void OnProcessCreation(ProcessCreationCtx ctx);
    }
    
    public partial class DriverCommunicationServiceClient : System.ServiceModel.DuplexClientBase<IDriverCommunicationService>, IDriverCommunicationService {
        
        /// <summary>
        /// callbackInstance is the object that OnProcessCreation calls are delivered to.
        /// </summary>
        public DriverCommunicationServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public void Connect(int threads) {
            // Each call goes over the duplex channel. Once that channel has faulted, these calls
            // throw rather than return.
            base.Channel.Connect(threads);
        }
        
        public void CompleteProcess(long id, bool allow) {
            base.Channel.CompleteProcess(id, allow);
        }
        
        public void Disconnect() {
            base.Channel.Disconnect();
        }
    }
}

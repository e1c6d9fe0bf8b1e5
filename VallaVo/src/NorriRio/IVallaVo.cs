namespace VallaVo.NorriRio {


    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="NorriRio.IVallaVo")]
    public interface IVallaVo {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/IsDriverInstalled", ReplyAction="http://tempuri.org/IVallaVo/IsDriverInstalledResponse")]
        bool IsDriverInstalled();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/IsDriverInstalled", ReplyAction="http://tempuri.org/IVallaVo/IsDriverInstalledResponse")]
        System.Threading.Tasks.Task<bool> IsDriverInstalledAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/IsDriverStarted", ReplyAction="http://tempuri.org/IVallaVo/IsDriverStartedResponse")]
        bool IsDriverStarted();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/IsDriverStarted", ReplyAction="http://tempuri.org/IVallaVo/IsDriverStartedResponse")]
        System.Threading.Tasks.Task<bool> IsDriverStartedAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/InstallDriver", ReplyAction="http://tempuri.org/IVallaVo/InstallDriverResponse")]
        bool InstallDriver();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/InstallDriver", ReplyAction="http://tempuri.org/IVallaVo/InstallDriverResponse")]
        System.Threading.Tasks.Task<bool> InstallDriverAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/StartDriverService", ReplyAction="http://tempuri.org/IVallaVo/StartDriverServiceResponse")]
        bool StartDriverService();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/StartDriverService", ReplyAction="http://tempuri.org/IVallaVo/StartDriverServiceResponse")]
        System.Threading.Tasks.Task<bool> StartDriverServiceAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetUserByProcessID", ReplyAction="http://tempuri.org/IVallaVo/GetUserByProcessIDResponse")]
        string GetUserByProcessID(int processId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetUserByProcessID", ReplyAction="http://tempuri.org/IVallaVo/GetUserByProcessIDResponse")]
        System.Threading.Tasks.Task<string> GetUserByProcessIDAsync(int processId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/UserExited", ReplyAction="http://tempuri.org/IVallaVo/UserExitedResponse")]
        void UserExited(bool Exited);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/UserExited", ReplyAction="http://tempuri.org/IVallaVo/UserExitedResponse")]
        System.Threading.Tasks.Task UserExitedAsync(bool Exited);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/QuarantineFile", ReplyAction="http://tempuri.org/IVallaVo/QuarantineFileResponse")]
        void QuarantineFile(string Source, string Destination);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/QuarantineFile", ReplyAction="http://tempuri.org/IVallaVo/QuarantineFileResponse")]
        System.Threading.Tasks.Task QuarantineFileAsync(string Source, string Destination);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/RestoreQuarantineFile", ReplyAction="http://tempuri.org/IVallaVo/RestoreQuarantineFileResponse")]
        void RestoreQuarantineFile(string Source, string Destination);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/RestoreQuarantineFile", ReplyAction="http://tempuri.org/IVallaVo/RestoreQuarantineFileResponse")]
        System.Threading.Tasks.Task RestoreQuarantineFileAsync(string Source, string Destination);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/ReadHKLMRegistryValue", ReplyAction="http://tempuri.org/IVallaVo/ReadHKLMRegistryValueResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(string[]))]
        object ReadHKLMRegistryValue(string subkey, string value, int valuekind);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/ReadHKLMRegistryValue", ReplyAction="http://tempuri.org/IVallaVo/ReadHKLMRegistryValueResponse")]
        System.Threading.Tasks.Task<object> ReadHKLMRegistryValueAsync(string subkey, string value, int valuekind);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/WriteHKLMRegistryValue", ReplyAction="http://tempuri.org/IVallaVo/WriteHKLMRegistryValueResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(string[]))]
        bool WriteHKLMRegistryValue(string subkey, string name, object value, int valuekind);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/WriteHKLMRegistryValue", ReplyAction="http://tempuri.org/IVallaVo/WriteHKLMRegistryValueResponse")]
        System.Threading.Tasks.Task<bool> WriteHKLMRegistryValueAsync(string subkey, string name, object value, int valuekind);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/CreateHKLMRegistryValue", ReplyAction="http://tempuri.org/IVallaVo/CreateHKLMRegistryValueResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(string[]))]
        bool CreateHKLMRegistryValue(string subkey, string name, object value, int valuekind);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/CreateHKLMRegistryValue", ReplyAction="http://tempuri.org/IVallaVo/CreateHKLMRegistryValueResponse")]
        System.Threading.Tasks.Task<bool> CreateHKLMRegistryValueAsync(string subkey, string name, object value, int valuekind);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/CreateHKLMRegistryBinaryValue", ReplyAction="http://tempuri.org/IVallaVo/CreateHKLMRegistryBinaryValueResponse")]
        bool CreateHKLMRegistryBinaryValue(string subkey, string name, byte[] value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/CreateHKLMRegistryBinaryValue", ReplyAction="http://tempuri.org/IVallaVo/CreateHKLMRegistryBinaryValueResponse")]
        System.Threading.Tasks.Task<bool> CreateHKLMRegistryBinaryValueAsync(string subkey, string name, byte[] value);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/DeleteHKLMRegistryValue", ReplyAction="http://tempuri.org/IVallaVo/DeleteHKLMRegistryValueResponse")]
        bool DeleteHKLMRegistryValue(string subkey, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/DeleteHKLMRegistryValue", ReplyAction="http://tempuri.org/IVallaVo/DeleteHKLMRegistryValueResponse")]
        System.Threading.Tasks.Task<bool> DeleteHKLMRegistryValueAsync(string subkey, string name);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/WriteEventLogEntry", ReplyAction="http://tempuri.org/IVallaVo/WriteEventLogEntryResponse")]
        bool WriteEventLogEntry(string source, string message, int entrytype, int eventID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/WriteEventLogEntry", ReplyAction="http://tempuri.org/IVallaVo/WriteEventLogEntryResponse")]
        System.Threading.Tasks.Task<bool> WriteEventLogEntryAsync(string source, string message, int entrytype, int eventID);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/EnableWindowsFirewall", ReplyAction="http://tempuri.org/IVallaVo/EnableWindowsFirewallResponse")]
        void EnableWindowsFirewall(bool Enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/EnableWindowsFirewall", ReplyAction="http://tempuri.org/IVallaVo/EnableWindowsFirewallResponse")]
        System.Threading.Tasks.Task EnableWindowsFirewallAsync(bool Enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/CheckAddFirewallRule", ReplyAction="http://tempuri.org/IVallaVo/CheckAddFirewallRuleResponse")]
        bool CheckAddFirewallRule(string processPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/CheckAddFirewallRule", ReplyAction="http://tempuri.org/IVallaVo/CheckAddFirewallRuleResponse")]
        System.Threading.Tasks.Task<bool> CheckAddFirewallRuleAsync(string processPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/CheckRemoveFirewallRule", ReplyAction="http://tempuri.org/IVallaVo/CheckRemoveFirewallRuleResponse")]
        bool CheckRemoveFirewallRule(string processPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/CheckRemoveFirewallRule", ReplyAction="http://tempuri.org/IVallaVo/CheckRemoveFirewallRuleResponse")]
        System.Threading.Tasks.Task<bool> CheckRemoveFirewallRuleAsync(string processPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/ClearRules", ReplyAction="http://tempuri.org/IVallaVo/ClearRulesResponse")]
        bool ClearRules();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/ClearRules", ReplyAction="http://tempuri.org/IVallaVo/ClearRulesResponse")]
        System.Threading.Tasks.Task<bool> ClearRulesAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetApplicationName", ReplyAction="http://tempuri.org/IVallaVo/GetApplicationNameResponse")]
        string GetApplicationName(string ProcessPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetApplicationName", ReplyAction="http://tempuri.org/IVallaVo/GetApplicationNameResponse")]
        System.Threading.Tasks.Task<string> GetApplicationNameAsync(string ProcessPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetGUIProcessHash", ReplyAction="http://tempuri.org/IVallaVo/GetGUIProcessHashResponse")]
        string GetGUIProcessHash(string processPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetGUIProcessHash", ReplyAction="http://tempuri.org/IVallaVo/GetGUIProcessHashResponse")]
        System.Threading.Tasks.Task<string> GetGUIProcessHashAsync(string processPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetProcessPaths", ReplyAction="http://tempuri.org/IVallaVo/GetProcessPathsResponse")]
        string[] GetProcessPaths();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetProcessPaths", ReplyAction="http://tempuri.org/IVallaVo/GetProcessPathsResponse")]
        System.Threading.Tasks.Task<string[]> GetProcessPathsAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/HasValidCatalogSignature", ReplyAction="http://tempuri.org/IVallaVo/HasValidCatalogSignatureResponse")]
        bool HasValidCatalogSignature(string filePath, bool requireMicrosoftSigner);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/HasValidCatalogSignature", ReplyAction="http://tempuri.org/IVallaVo/HasValidCatalogSignatureResponse")]
        System.Threading.Tasks.Task<bool> HasValidCatalogSignatureAsync(string filePath, bool requireMicrosoftSigner);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetGUIDigitalSignature", ReplyAction="http://tempuri.org/IVallaVo/GetGUIDigitalSignatureResponse")]
        string GetGUIDigitalSignature(string processPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetGUIDigitalSignature", ReplyAction="http://tempuri.org/IVallaVo/GetGUIDigitalSignatureResponse")]
        System.Threading.Tasks.Task<string> GetGUIDigitalSignatureAsync(string processPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetGUIFileSize", ReplyAction="http://tempuri.org/IVallaVo/GetGUIFileSizeResponse")]
        long GetGUIFileSize(string processPath);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IVallaVo/GetGUIFileSize", ReplyAction="http://tempuri.org/IVallaVo/GetGUIFileSizeResponse")]
        System.Threading.Tasks.Task<long> GetGUIFileSizeAsync(string processPath);
    }
   
}

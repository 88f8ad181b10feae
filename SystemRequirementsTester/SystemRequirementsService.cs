namespace SystemRequirementsTester {
    
    public enum ErrorStatus : int {
        
        None = 0,
        
        VersionOutOfDate = 1,
        
        Throttled = 2,
        
        UnkownServerError = 3,
        
        InvalidData = 4,
        
        BrowserOpenFailed = 5,
        
        WebServiceNotAvailable = 6,
        
        UnkownWebserviceError = 7,
    }
}

namespace SystemRequirementsTester.SystemRequirementsService {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://brarelio.com/SystemRequirementsService/2013/07", ConfigurationName="SystemRequirementsService.SystemRequirementsService")]
    public interface SystemRequirementsService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://brarelio.com/SystemRequirementsService/2013/07/SystemRequirementsService/UploadS" +
            "ystemInformation", ReplyAction="http://brarelio.com/SystemRequirementsService/2013/07/SystemRequirementsService/UploadS" +
            "ystemInformationResponse")]
        UploadResult UploadSystemInformation(SystemInfo systemInfo);
    }
}

namespace SystemRequirementsTester.SystemRequirementsService {
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://brarelio.com/SystemRequirementsService/2013/07")]
    public class SystemInfo {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string OperatingSystem { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool Is64BitOperatingSystem { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ProcessorCount { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public ulong TotalPhysicalMemory { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ClrVersion { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ApplicationVersion { get; set; }
    }
    
    public enum UploadStatus : int {
        
        Success = 0,
        
        VersionOutOfDate = 1,
        
        Throttled = 2,
        
        ServerError = 3,
        
        InvalidData = 4,
    }
    
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://brarelio.com/SystemRequirementsService/2013/07")]
    public class UploadResult {
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public UploadStatus Status { get; set; }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Permalink { get; set; }
    }
}

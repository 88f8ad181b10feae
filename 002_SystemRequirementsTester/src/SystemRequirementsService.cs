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

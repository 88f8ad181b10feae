using System.Configuration;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;

namespace SystemRequirementsTester.Service
{
    /// <summary>
    /// Calls the web service through the SystemRequirementsService contract, at the endpoint that
    /// App.config names for it.
    /// </summary>
    internal class SystemRequirementsWebService
    {
        public SystemRequirementsService.UploadResult UploadSystemInformation(SystemRequirementsService.SystemInfo systemInfo)
        {
            // The endpoint is found here by the contract's configuration name: Mono's own lookup
            // loads every type of this program, which fails where WPF is missing.
            var contract = ContractDescription.GetContract(typeof(SystemRequirementsService.SystemRequirementsService)).ConfigurationName;
            var endpoint = ((ClientSection)ConfigurationManager.GetSection("system.serviceModel/client")).Endpoints
                .Cast<ChannelEndpointElement>().First(e => e.Contract == contract);

            var factory = new ChannelFactory<SystemRequirementsService.SystemRequirementsService>(new BasicHttpBinding(), new EndpointAddress(endpoint.Address));
            try
            {
                var result = factory.CreateChannel().UploadSystemInformation(systemInfo);
                // Closing the factory closes the channel it created.
                factory.Close();
                return result;
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }
    }
}

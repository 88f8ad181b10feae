// Stand-in for the system requirements web service that the tester uploads to, which cannot be had
// here. It serves the tester's own SystemRequirementsService contract over BasicHttpBinding on the
// address of the tester's App.config (a port given as the first argument overrides its port), keeps
// each valid upload in memory and serves it as XML on a permalink page on the next port.
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Threading;
using SystemRequirementsTester.SystemRequirementsService;

namespace SystemRequirementsServiceStub
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class StandInService : SystemRequirementsService, IDisposable
    {
        private readonly ConcurrentDictionary<string, SystemInfo> _uploads = new ConcurrentDictionary<string, SystemInfo>();
        private readonly HttpListener _pages = new HttpListener();
        private readonly ServiceHost _host;
        private readonly Uri _pagesAddress;

        public StandInService(string[] args)
        {
            var client = (ClientSection)ConfigurationManager.GetSection("system.serviceModel/client");
            var address = new UriBuilder(client.Endpoints[0].Address);
            if (args.Length > 0)
            {
                address.Port = int.Parse(args[0]);
            }

            // The service host holds its port alone, so the pages take the next one.
            _pagesAddress = new UriBuilder("http", address.Host, address.Port + 1, "/permalink/").Uri;
            _pages.Prefixes.Add(_pagesAddress.AbsoluteUri);
            _pages.Start();
            _pages.BeginGetContext(ServePage, null);

            _host = new ServiceHost(this, address.Uri);
            _host.AddServiceEndpoint(typeof(SystemRequirementsService), new BasicHttpBinding(), "");
            _host.Open();
            Console.WriteLine("Serving {0}, permalinks under {1}", address.Uri, _pagesAddress);
        }

        public static void Main(string[] args)
        {
            using (new StandInService(args))
            {
                Thread.Sleep(Timeout.Infinite);
            }
        }

        /// <summary>
        /// Answers InvalidData when a value that the tester always fills is missing; otherwise
        /// keeps the upload and answers its permalink.
        /// </summary>
        public UploadResult UploadSystemInformation(SystemInfo systemInfo)
        {
            if (systemInfo == null || string.IsNullOrEmpty(systemInfo.OperatingSystem) ||
                systemInfo.ProcessorCount <= 0 || systemInfo.TotalPhysicalMemory == 0)
            {
                return new UploadResult { Status = UploadStatus.InvalidData };
            }

            var id = Guid.NewGuid().ToString("N");
            _uploads[id] = systemInfo;
            return new UploadResult { Status = UploadStatus.Success, Permalink = _pagesAddress + id };
        }

        private void ServePage(IAsyncResult asyncResult)
        {
            HttpListenerContext context;
            try
            {
                context = _pages.EndGetContext(asyncResult);
            }
            catch (Exception)
            {
                // The listener was closed.
                return;
            }
            _pages.BeginGetContext(ServePage, null);

            SystemInfo systemInfo;
            if (_uploads.TryGetValue(context.Request.Url.Segments.Last(), out systemInfo))
            {
                context.Response.ContentType = "text/xml";
                new DataContractSerializer(typeof(SystemInfo)).WriteObject(context.Response.OutputStream, systemInfo);
            }
            else
            {
                context.Response.StatusCode = 404;
            }
            context.Response.Close();
        }

        public void Dispose()
        {
            _host.Close();
            _pages.Close();
        }
    }
}

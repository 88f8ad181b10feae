/*
 * Tests the tester's parts: the machine values that SystemInfoGatherer reports, the mapping of
 * every UploadStatus onto ErrorStatus, language switching through CultureSelectorViewModel, and a
 * complete upload through SystemRequirementsWebService to a StandInService on the address from
 * App.config. The culture test resets the static Resources.Culture in finally, so later tests see
 * the default language.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.ServiceModel;
using SystemRequirementsServiceStub;
using SystemRequirementsTester;
using SystemRequirementsTester.Properties;
using SystemRequirementsTester.Service;
using SystemRequirementsTester.SystemInfo;
using SystemRequirementsTester.SystemRequirementsService;
using Xunit;

namespace Tests
{
    public class TesterTests
    {
        [Fact]
        public void GetInfoGivesThisMachinesValues()
        {
            var info = SystemInfoGatherer.GetInfo();

            Assert.Equal(Environment.OSVersion.VersionString, info.OperatingSystem);
            Assert.Equal(Environment.Is64BitOperatingSystem, info.Is64BitOperatingSystem);
            Assert.Equal(Environment.ProcessorCount, info.ProcessorCount);
            // 1 << 20 is 1,048,576 bytes, so the reported memory must exceed one mebibyte.
            Assert.True(info.TotalPhysicalMemory > 1 << 20);
            Assert.Equal(Environment.Version.ToString(), info.ClrVersion);
            Assert.Equal("1.0.0.0", info.ApplicationVersion);
        }

        [Fact]
        public void EachUploadStatusMapsOntoAnErrorStatus()
        {
            Assert.Equal(ErrorStatus.None, UploadStatus.Success.ToErrorStatus());
            Assert.Equal(ErrorStatus.VersionOutOfDate, UploadStatus.VersionOutOfDate.ToErrorStatus());
            Assert.Equal(ErrorStatus.Throttled, UploadStatus.Throttled.ToErrorStatus());
            // ServerError has no case of its own and falls to the default branch.
            Assert.Equal(ErrorStatus.UnkownServerError, UploadStatus.ServerError.ToErrorStatus());
            Assert.Equal(ErrorStatus.InvalidData, UploadStatus.InvalidData.ToErrorStatus());
        }

        [Fact]
        public void ChoosingALanguageGivesEveryTextInIt()
        {
            var selector = new CultureSelectorViewModel();
            var raised = new List<string>();
            selector.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);
            // The resource names are read from the ResourceNames constants, and the count guards
            // against a name added without the test seeing it.
            var names = typeof(Resources.ResourceNames).GetFields().Select(f => (string)f.GetValue(null)).ToList();
            Assert.Equal(23, names.Count);
            try
            {
                Assert.Equal(9, selector.Cultures.Count);
                foreach (CultureInfo culture in selector.Cultures.Keys)
                {
                    // Setting SelectedCulture sets Resources.Culture, so the generated properties
                    // below return texts in that language and the view model raises its change
                    // notice.
                    selector.SelectedCulture = culture;
                    Assert.Equal("SelectedCulture", raised.Last());

                    // Only the language's own file, without falling back to the neutral one.
                    var own = Resources.ResourceManager.GetResourceSet(culture, true, false);
                    foreach (string name in names)
                    {
                        // Every name must be present in the language's own file and equal what the
                        // property returns.
                        Assert.NotNull(own.GetString(name));
                        Assert.Equal(own.GetString(name), typeof(Resources).GetProperty(name).GetValue(null));
                    }
                    // The opening_browser_extra text keeps its {0} placeholder in every language.
                    Assert.Contains("{0}", Resources.opening_browser_extra);
                }
            }
            finally
            {
                // Resources.Culture is static, so it is reset for the tests that follow.
                Resources.Culture = null;
            }
        }

        [Fact]
        public void UploadReachesTheStandInService()
        {
            var webService = new SystemRequirementsWebService();
            var info = SystemInfoGatherer.GetInfo();

            // With nothing listening at the configured address, the upload throws
            // EndpointNotFoundException.
            Assert.Throws<EndpointNotFoundException>(() => webService.UploadSystemInformation(info));

            // The service listens on the App.config address, and disposing it closes both the host
            // and the permalink pages.
            using (new StandInService(new string[0]))
            {
                var result = webService.UploadSystemInformation(info);
                Assert.Equal(ErrorStatus.None, result.Status.ToErrorStatus());
                Assert.StartsWith("http://127.0.0.1:", result.Permalink);
                // The permalink page serves the stored upload as XML, with an element for each
                // data member.
                Assert.Contains("<OperatingSystem>" + info.OperatingSystem + "</OperatingSystem>", new WebClient().DownloadString(result.Permalink));

                // An empty operating system string is one of the values the service rejects as
                // InvalidData.
                info.OperatingSystem = "";
                Assert.Equal(ErrorStatus.InvalidData, webService.UploadSystemInformation(info).Status.ToErrorStatus());
            }
        }
    }
}

using ECGFilterManager;
using ECGFilterManager.Interfaces;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Interop.CaseAndDeviceFile;
using ObroRo.Interop.LifenetInterfaceDefs;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// ECG filter management (041): whether an episode is filtered with a filter's version. Listing
    /// the filters and refiltering create the filters through COM activation, which Mono cannot do.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class EcgFilterManagerTests
    {
        [Fact]
        public void AnEpisodeCountsAsFilteredOnlyWithTheFilterAndVersionThatMadeIt()
        {
            const string filterId = "5A4D1B07-6C2E-4E43-9F1B-0D8E2C3B4A11";
            DeviceEpisodeClass episode = CprTestData.ImpedanceEpisode(ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE, "LP15", CprTestData.Impedance(4, 0, 0, 100));
            episode.Report().FilteredReports.AddTemplate(filterId, "Noise filter", "2.1");
            IReportEntity report = CprTestData.NewReport(ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE, episode);
            IEcgFilterManager manager = EcgFilterManagerFactory.Create();

            Assert.True(manager.IsDeviceEpisodeFiltered(report, filterId, "2.1"));
            Assert.False(manager.IsDeviceEpisodeFiltered(report, filterId, "2.0"));
            Assert.False(manager.IsDeviceEpisodeFiltered(report, "0F2E7C49-2B1A-4B6D-8A7E-5C9D1E3F6A20", "2.1"));
        }
    }
}

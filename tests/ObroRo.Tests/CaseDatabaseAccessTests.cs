/*
 * Checks which cases CPRSummaryCriteriaChecker selects, using statistics objects built by
 * Forwarding instead of cases read from a database. The constructor registers the standard
 * services so that configuration lookups return the application's CPR ranges, and Dispose puts the
 * default services back for the other tests. The shared xUnit collection keeps these tests from
 * running in parallel with other tests that change the same service registry.
 */
using System;
using System.Collections.Generic;
using ObroRo.CodeStatDataAccess.Reporting;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Enumerations;
using Xunit;
using ApplicationContext = ObroRo.LifeNetSettings.Abstract.ApplicationContext;

namespace ObroRo.Tests
{
    /// <summary>
    /// Case database access (043) without a database server (the database tests start the stand-in): the CPR
    /// summary selection, which cases' CPR statistics meet the configured ranges.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class CaseDatabaseAccessTests : IDisposable
    {
        public CaseDatabaseAccessTests()
        {
            // xUnit makes a new class instance per test, so this registration runs before every
            // test.
            new StandardCodeStatServices("Case Review", string.Empty, ApplicationContext.CodeStat).RegisterAll();
        }

        public void Dispose()
        {
            // Restores the default services so later tests in the collection do not see this
            // registration.
            new DefaultServices().RegisterAll();
        }

        /// <summary>A case's CPR statistics: the compression rate and the CPR ratio (the checker reads no other).</summary>
        private static ICPRStatisticsEntity Statistics(double compressionRate, double cprRatio)
        {
            // Forwarding is given no target, only answers keyed by accessor method name, so just
            // these two property getters return values.
            return Forwarding.Create<ICPRStatisticsEntity>(null, new Dictionary<string, object> { { "get_CompressionRate", compressionRate }, { "get_CPRRatio", cprRatio } });
        }

        [Fact]
        public void CprSummaryCriteriaSelectCasesByTheConfiguredRanges()
        {
            var cpr = ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration;
            // The rate at its maximum and the ratio at its minimum are expected to match, so both
            // range ends count as inside.
            var inRange = Statistics(cpr.CompressionRateMax, cpr.CPRRatioMin);
            var tooFast = Statistics(cpr.CompressionRateMax + 1, cpr.CPRRatioMin);
            // A NaN rate is expected to fail the criteria just as an out-of-range rate does.
            var noRate = Statistics(double.NaN, cpr.CPRRatioMin);
            const StatisticsToEvaluate rateAndRatio = StatisticsToEvaluate.CompressionRate | StatisticsToEvaluate.CPRRatio;

            var matching = new CPRSummaryCriteriaChecker(new CPRSummaryCriteria { CaseFilter = CPRSummaryCaseFilter.MatchCriteria, StatisticsToEvaluate = rateAndRatio });
            Assert.True(matching.IsMatch(inRange));
            Assert.False(matching.IsMatch(tooFast));
            Assert.False(matching.IsMatch(noRate));

            // DoNotMatchCriteria inverts the result case by case, so the NaN case is taken here.
            var notMatching = new CPRSummaryCriteriaChecker(new CPRSummaryCriteria { CaseFilter = CPRSummaryCaseFilter.DoNotMatchCriteria, StatisticsToEvaluate = rateAndRatio });
            Assert.False(notMatching.IsMatch(inRange));
            Assert.True(notMatching.IsMatch(tooFast));
            // A case without a rate is selected by the inverted filter.
            Assert.True(notMatching.IsMatch(noRate));

            // The default criteria take every case, whatever its statistics.
            Assert.True(new CPRSummaryCriteriaChecker(new CPRSummaryCriteria()).IsMatch(tooFast));
        }
    }
}

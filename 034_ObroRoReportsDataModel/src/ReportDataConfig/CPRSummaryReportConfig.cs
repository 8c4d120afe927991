/*
 * Builds the layout configuration for a CPR summary report from the report criteria, CPR and
 * TrueCPR analysis settings, and measurement units. The constructor creates the table
 * configuration, decides landscape orientation from the visible column and gauge counts, and
 * encodes the SAC thresholds into a parameter string. Gauge configurations are not stored;
 * GetGaugeConfiguration builds a new one on each call from the saved settings.
 */
using System;
using System.Text;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.CPRAnalysis.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Measurement.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportDataConfig {
    public class CPRSummaryReportConfig : ICPRSummaryReportConfiguration {
        private readonly ICprConfigurationSettings _cprConfiguration;

        private readonly ITrueCprConfigurationSettings _trueCprConfiguration;

        private readonly IMeasurementUnits _measurementUnits;

        internal CPRSummaryReportConfig( ICPRSummaryCriteria criteria , ICprAnalysisSettings cprAnalysisSettings , IMeasurementUnits measurementUnits ) {
            _measurementUnits = measurementUnits;
            _cprConfiguration = cprAnalysisSettings.CprConfiguration;
            _trueCprConfiguration = cprAnalysisSettings.TrueCprConfiguration;
            TablesConfiguration = new CPRSummaryTableConfig( _cprConfiguration , _trueCprConfiguration );
            // More than 7 visible table columns means landscape; only otherwise do the gauges
            // decide below, so 6 columns with 9 visible gauges is landscape while 6 columns with 8
            // gauges stays portrait.
            IsReportLandscaped = TablesConfiguration.VisibleColumnCount > 7;

            int visibleGaugeCount = 0;
            // GetGaugeConfiguration reads the settings fields assigned above, so this loop must
            // stay after those assignments.
            foreach ( GaugeType gaugeType in Enum.GetValues( typeof( GaugeType ) ) ) {
                if ( GetGaugeConfiguration( gaugeType ).IsVisible ) {
                    visibleGaugeCount++;
                }
            }
            if ( !IsReportLandscaped ) {
                IsReportLandscaped = visibleGaugeCount > 8;
            }

            SatatisticalParameter = BuildStatisticalParameter( cprAnalysisSettings.SacSettings );
            Criteria = criteria;
        }

        private static string BuildStatisticalParameter( ISacSettings sacSettings ) {
            var builder = new StringBuilder( );
            // Each threshold is scaled by 100 and padded to four digits, and the count to two;
            // e.g. 0.5, 2 and 1.25 with 3 compressions give 0050-0200-0125-03, and values beyond
            // the padding width simply print more digits.
            builder.Append( ( sacSettings.CPRPauseThresholdSec * 100d ).ToString( "0000" ) );
            builder.Append( "-" );
            builder.Append( ( sacSettings.CompressionPauseThresholdSec * 100d ).ToString( "0000" ) );
            builder.Append( "-" );
            builder.Append( ( sacSettings.MinimumTimeInterval * 100d ).ToString( "0000" ) );
            builder.Append( "-" );
            builder.Append( sacSettings.MinimumCompressions.ToString( "00" ) );
            return builder.ToString( );
        }

        public ICPRSummaryGaugeConfiguration GetGaugeConfiguration( GaugeType gaugeType ) {
            return new CPRSummaryGaugeConfig( gaugeType , _cprConfiguration , _trueCprConfiguration , _measurementUnits );
        }

        public ICPRSummaryTableConfiguration TablesConfiguration { get; private set; }

        public string SatatisticalParameter { get; private set; }

        public ICPRSummaryCriteria Criteria { get; private set; }

        public bool IsReportLandscaped { get; private set; }
    }
}

/*
 * Holds CPR summary report data: the statistics passed in, the same statistics regrouped by device
 * model, and a report configuration built from the criteria and application-wide settings. The
 * constructor copies the input into a private list, groups it by DeviceModel into one
 * DeviceCPRStatisticsEntity per model, then reads CPR analysis settings and measurement units from
 * the configuration service. The base SummaryReportData keeps the filter, organization, database
 * and case counts, and Summary hands back this instance typed as that summary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.LifeNetSettings.ConfigurationBag.FeatureSpecific.Abstract;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportData {
    public class CPRSummaryReportData : SummaryReportData , ICPRSummaryReportData {
        private readonly ICPRSummaryReportConfiguration _cprSummaryReportConfiguration;

        private readonly List<IReportCPRStatisticsEntity> _byReportsStatistics = new List<IReportCPRStatisticsEntity>( );

        private readonly List<IDeviceCPRStatisticsEntity> _byDeviceStatistics = new List<IDeviceCPRStatisticsEntity>( );

        public CPRSummaryReportData( IEnumerable<IReportCPRStatisticsEntity> statistics , ICaseFilter caseFilter , ICPRSummaryCriteria criteria , string organizationName , string databaseName , int totalDatabaseCaseCount , int selectedCaseCount , int needsAssistanceCaseCount )
            : base( caseFilter , organizationName , databaseName , totalDatabaseCaseCount , selectedCaseCount , needsAssistanceCaseCount ) {
            // Null statistics throws; an empty sequence is accepted and leaves both lists empty.
            if ( statistics == null ) {
                throw new ArgumentNullException( "statistics" );
            }
            _byReportsStatistics.AddRange( statistics );

            // Grouping runs when the foreach enumerates it; e.g. entries with models A, A, B give
            // two device rows, the first built from two Statistics values.
            var byDevice = _byReportsStatistics
                .GroupBy( item => item.DeviceModel )
                .Select( g => new { DeviceModel = g.Key , Statistics = g.Select( x => x.Statistics ) } );
            foreach ( var deviceGroup in byDevice ) {
                _byDeviceStatistics.Add( new DeviceCPRStatisticsEntity( deviceGroup.DeviceModel , deviceGroup.Statistics ) );
            }

            // Settings are looked up through the service locator during construction, so the
            // configuration service must be available before this object is created.
            IFeatureSpecificSettings settings = ApplicationWideServices.Lookup<IConfigurationService>( ).Configuration.FeatureSpecificSettings;
            _cprSummaryReportConfiguration = new CPRSummaryReportConfig( criteria , settings.CPRAnalysisSettings , settings.MeasurementUnits );
        }

        public IEnumerable<IReportCPRStatisticsEntity> ByReportsStatistics {
            get { return _byReportsStatistics; }
        }

        public IEnumerable<IDeviceCPRStatisticsEntity> ByDeviceStatistics {
            get { return _byDeviceStatistics; }
        }

        public ICPRSummaryReportConfiguration ReportConfiguration {
            get { return _cprSummaryReportConfiguration; }
        }

        public ISummaryReportData Summary {
            get { return this; }
        }
    }
}

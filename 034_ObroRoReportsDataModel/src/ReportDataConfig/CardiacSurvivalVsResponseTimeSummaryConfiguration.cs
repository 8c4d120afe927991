/*
 * Immutable settings for the cardiac survival versus response time summary: the start and end
 * points of the measured interval, the survival endpoint and the case storage type. The
 * constructor sets every value once, and they are read through
 * ICardiacSurvivalVsResponseTimeSummaryConfiguration.
 */
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;

namespace ObroRo.ReportsDataModel.ReportDataConfig
{
    internal class CardiacSurvivalVsResponseTimeSummaryConfiguration : ICardiacSurvivalVsResponseTimeSummaryConfiguration
    {
        public CardiacSurvivalVsResponseTimeSummaryConfiguration(ResponseTimePoint startPoint, ResponseTimePoint endPoint, SurvivedTo survivedTo, CaseStorageType storageType)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
            SurivedTo = survivedTo;
            StorageType = storageType;
        }

        public ResponseTimePoint StartPoint {get; private set;}
        public ResponseTimePoint EndPoint {get; private set;}
        public SurvivedTo SurivedTo {get; private set;}
        public CaseStorageType StorageType {get; private set;}
    }
}

using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.ReportsDataModel.ReportData
{
    /// <summary>
    /// Preparing a data for a 'Cardiac Survival vs. Response Time' report.
    /// </summary>
    public class CardiacSurvivalVsResponseTimeReportData : SummaryReportData, ICardiacSurvivalVsResponseTimeReportData
    {
        #region Constants

        /// <summary>
        /// One band per whole minute from 1 to 15, plus band 16, which also holds every response
        /// time of 16 minutes or more.
        /// </summary>
        private const int IntervalsNumber = 16;
        #endregion // Constants

        #region Fields

        private readonly List<CardiacSurvivalVsResponseTimeEntity> _completeData;
        private readonly List<ICardiacSurvivalVsResponseTimeIncompleteCaseEntity> _incompleteCases =
            new List<ICardiacSurvivalVsResponseTimeIncompleteCaseEntity>();

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CardiacSurvivalVsResponseTimeReportData"/> class.
        /// </summary>
        /// <param name="caseFilter">The case filter.</param>
        /// <param name="organizationName">Name of the organization.</param>
        /// <param name="databaseName">Name of the database.</param>
        /// <param name="totalDatabaseCaseCount">The total database case count.</param>
        /// <param name="selectedCaseCount">The selected case count.</param>
        /// <param name="needsAssistanceCaseCount">The needs assistance case count.</param>
        /// <param name="survivedTo">Determines outcome of the cardiac survival.</param>
        /// <param name="startPoint">Determines the start point (Call received, Arrive dispatch site, Arrive patient, First CPR, etc.).</param>
        /// <param name="endPoint">Determines the end point (Call received, Arrive dispatch site, Arrive patient, First CPR, etc.).</param>
        /// <param name="storageType">Who entered the normalized data on the Admission tab (LifeNet, Hospital, NEMSIS, etc.)</param>
        public CardiacSurvivalVsResponseTimeReportData(ICaseFilter caseFilter, string organizationName,
            string databaseName, int totalDatabaseCaseCount, int selectedCaseCount,
            int needsAssistanceCaseCount, SurvivedTo survivedTo, ResponseTimePoint startPoint,
            ResponseTimePoint endPoint, Interop.LifenetInterfaceDefs.CaseStorageType storageType)
            : base(
            caseFilter, organizationName, databaseName, totalDatabaseCaseCount, selectedCaseCount, needsAssistanceCaseCount)
        {
            Configuration = new CardiacSurvivalVsResponseTimeSummaryConfiguration(startPoint, endPoint, survivedTo, storageType);
            // All 16 bands are created up front, so bands with no cases still appear in the report
            // with zero counts.
            _completeData = CreateCompleteData();
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// The list holds exactly one entity per interval number from 1 to 16, which the Single
        /// lookup in AddCompleteDataRecord depends on.
        /// </summary>
        private static List<CardiacSurvivalVsResponseTimeEntity> CreateCompleteData()
        {
            var completeData = new List<CardiacSurvivalVsResponseTimeEntity>(IntervalsNumber);
            for (int i = 0; i < IntervalsNumber; i++)
            {
                completeData.Add(new CardiacSurvivalVsResponseTimeEntity(i + 1));
            }
            return completeData;
        }

        /// <summary>
        /// Adds the data record.
        /// </summary>
        /// <param name="dataRecord">The data record.</param>
        public void AddDataRecord(IDataRecord dataRecord)
        {
            // DateTime.MinValue stands for a null column, so a stored value equal to MinValue is
            // also treated as missing.
            var startPointDate = dataRecord["StartPoint"].GetNullableDataField<DateTime>(DateTime.MinValue);
            var endPointDate = dataRecord["EndPoint"].GetNullableDataField<DateTime>(DateTime.MinValue);
            var survived = GetOutcome(dataRecord);

            // A case missing either time or the outcome is counted in no band; the flags record
            // which of the three parts were present.
            if (startPointDate == DateTime.MinValue || endPointDate == DateTime.MinValue || !survived.HasValue)
            {
                _incompleteCases.Add(new CardiacSurvivalVsResponseTimeIncompleteCaseEntity(
                    startPointDate != DateTime.MinValue, endPointDate != DateTime.MinValue,
                    survived.HasValue, dataRecord));
                return;
            }

            AddCompleteDataRecord(startPointDate, endPointDate, survived.Value, dataRecord);
        }

        /// <summary>
        /// Expects both dates to be real values and the outcome to be known; AddDataRecord filters
        /// out everything else.
        /// </summary>
        internal void AddCompleteDataRecord(DateTime startPointDate, DateTime endPointDate, bool survived, IDataRecord dataRecord)
        {
            // An end before the start is listed as incomplete with both points marked invalid.
            // Equal times are accepted.
            if (startPointDate > endPointDate)
            {
                _incompleteCases.Add(new CardiacSurvivalVsResponseTimeIncompleteCaseEntity(false, false, dataRecord));
                return;
            }

            // Partial minutes round up, so 4 min 10 s becomes 5. Zero elapsed time is moved into
            // band 1 below.
            double minutes = Math.Round(Math.Ceiling((endPointDate - startPointDate).TotalMinutes));
            if (minutes == 0)
                minutes = 1;

            // The Cardiac Survival vs. Response time report has a maximum of 16 minutes for an interval.  
            // Any response time that is greater than 16 minutes goes into the "Greater than 16 minutes" category.
            if (minutes >= IntervalsNumber)
                minutes = IntervalsNumber;

            // After clamping, minutes is a whole number from 1 to 16, so exactly one band matches.
            CardiacSurvivalVsResponseTimeEntity caseItem =
                _completeData.Single(it => it.IntervalNumber == minutes);
            // SurvivedCount never exceeds CaseCount, because both are incremented only here.
            caseItem.CaseCount++;
            if (survived)
                caseItem.SurvivedCount++;
        }

        /// <summary>
        /// Returns null when the outcome for the configured survival point is unknown; the case is
        /// then listed as incomplete.
        /// </summary>
        private bool? GetOutcome(IDataRecord dataRecord)
        {
            switch (Configuration.SurivedTo)
            {
                // A known SurvivedToED value decides the outcome, and values other than Yes or No
                // leave it unknown. Only when it is Unknown does admission Yes count as survived;
                // this branch never returns false.
                case SurvivedTo.ArriveDestination:
                    // 1st way
                    var survivedToED = dataRecord["SurvivedToED"].GetNullableDataField<OutcomeSurvivedToED>(OutcomeSurvivedToED.Unspecified);
                    if (survivedToED != OutcomeSurvivedToED.Unspecified)
                    {
                        if (survivedToED == OutcomeSurvivedToED.Yes)
                            return true;
                        if (survivedToED == OutcomeSurvivedToED.No)
                            return false;
                        return null;
                    }

                    // 2nd way
                    var survivedToAdmission = dataRecord["SurvivedToAdmission"]
                        .GetNullableDataField<OutcomeSurvivedToAdmission>(OutcomeSurvivedToAdmission.Unknown);
                    if (survivedToAdmission == OutcomeSurvivedToAdmission.Yes)
                        return true;
                    break;
                // For storage other than LifeNet, only admission Yes or No decides the outcome.
                case SurvivedTo.Admitted:

                    var admission = dataRecord["SurvivedToAdmission"]
                        .GetNullableDataField<OutcomeSurvivedToAdmission>(OutcomeSurvivedToAdmission.Unknown);

                    // (LifeNet/EMT-CARE OR (Hospital OR NEMSIS) AND (HOSP_RETURNED_TO_LIFE == YES OR ADMIT_ALIVE == YES)) == YES
                    if (Configuration.StorageType != Interop.LifenetInterfaceDefs.CaseStorageType.LifeNet)
                    {
                        if (admission == OutcomeSurvivedToAdmission.Yes || admission == OutcomeSurvivedToAdmission.No)
                            return admission == OutcomeSurvivedToAdmission.Yes;
                    }
                    else
                    {
                        // For LifeNet storage, TransportedToICU counts as survived, and values other than Yes,
                        // No or TransportedToICU leave the outcome unknown.
                        if (admission == OutcomeSurvivedToAdmission.Yes || admission == OutcomeSurvivedToAdmission.No 
                            || admission == OutcomeSurvivedToAdmission.TransportedToICU)
                        {
                            if (admission == OutcomeSurvivedToAdmission.Yes || admission == OutcomeSurvivedToAdmission.TransportedToICU)
                                return true;
                            if (admission == OutcomeSurvivedToAdmission.No)
                            {
                                survivedToED = dataRecord["SurvivedToED"]
                                    .GetNullableDataField<OutcomeSurvivedToED>(OutcomeSurvivedToED.Unspecified);

                                return (survivedToED == OutcomeSurvivedToED.No);
                            }

                            return false;
                        }
                    }
                    break;
                // Any known discharge value decides the outcome, and only Yes counts as survived.
                case SurvivedTo.DischargedFromHospital:
                    var survivedToDischarge = dataRecord["SurvivedToDischarge"]
                        .GetNullableDataField<OutcomeSurvivedToDischarge>(OutcomeSurvivedToDischarge.Unknown);
                    if (survivedToDischarge != OutcomeSurvivedToDischarge.Unknown)
                        return survivedToDischarge == OutcomeSurvivedToDischarge.Yes;
                    break;
                // Covers OneYear and any other SurvivedTo value.
                default:
                    var survivedToOneYear = dataRecord["SurvivedToOneYear"]
                        .GetNullableDataField<OutcomeSurvivedToOneYear>(OutcomeSurvivedToOneYear.Unknown);
                    if (survivedToOneYear != OutcomeSurvivedToOneYear.Unknown)
                        return survivedToOneYear == OutcomeSurvivedToOneYear.Yes;
                    break;
            }
            return null;
        }

        #endregion // Methods

        #region Properties

        /// <summary>
        /// Gets the cardiac survival vs response time entity.
        /// </summary>
        /// <value>
        /// The cardiac survival vs response time entity.
        /// </value>
        public IEnumerable<ICardiacSurvivalVsResponseTimeEntity> CardiacSurvivalVsResponseTimeEntity
        {
            get 
            { 
                // Returns the live list, so callers see counts that later records change.
                return _completeData; 
            }
        }

        /// <summary>
        /// Gets the incomplete cases.
        /// </summary>
        /// <value>
        /// The incomplete cases.
        /// </value>
        public IEnumerable<ICardiacSurvivalVsResponseTimeIncompleteCaseEntity> IncompleteCases
        {
            get
            {
                // The read-only wrapper stops callers from adding entries but still reflects cases
                // added afterwards.
                return _incompleteCases.AsReadOnly();
            }
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        public ICardiacSurvivalVsResponseTimeSummaryConfiguration Configuration { get; private set; }

        #endregion // Properties
    }
}

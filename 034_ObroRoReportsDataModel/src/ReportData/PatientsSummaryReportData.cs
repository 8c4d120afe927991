/*
 * Gathers patient counts by age, race and gender for a patients summary report. Callers first Add
 * one entity per key, and each Add rejects null and duplicate keys. Then they call
 * CompleteDistribution, which fills in missing age ranges and genders with default entities, sorts
 * those two lists and computes AgeStatistic from the completed age list. The race list is never
 * filled in or sorted, so it keeps insertion order. The three hidden flags only shape the report
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.ReportsDataModel.Entities;
using ObroRo.ReportsDataModel.Entities.Abstract;
using ObroRo.ReportsDataModel.Enumerations;
using ObroRo.ReportsDataModel.ReportData.Abstract;
using ObroRo.ReportsDataModel.ReportDataConfig;
using ObroRo.ReportsDataModel.ReportDataConfig.Abstract;
using ObroRo.ReportsDataModel.Resources;

namespace ObroRo.ReportsDataModel.ReportData
{
    // Specialized report data for Patients Summary Report
    public class PatientsSummaryReportData : SummaryReportData, IPatientsSummaryReportData
    {
        /// <summary>
        /// The distribution properties return these lists themselves, so references obtained
        /// earlier also see later Add and CompleteDistribution changes.
        /// </summary>
        private readonly List<IPatientsByAgeEntity> _patientByAgeDistribution = new List<IPatientsByAgeEntity>();
        private readonly List<IPatientsByRaceEntity> _patientByRaceDistribution = new List<IPatientsByRaceEntity>();
        private readonly List<IPatientsByGenderEntity> _patientByGenderDistribution = new List<IPatientsByGenderEntity>();

        #region Public Interface
        /*
         * Constructor
         */
        public PatientsSummaryReportData(bool isRaceHidden, bool isAgeHidden, bool isGenderHidden, ICaseFilter caseFilter, string organizationName, string databaseName, int totalDatabaseCaseCount, int selectedCaseCount, int needsAssistanceCaseCount)
            : base(caseFilter, organizationName, databaseName, totalDatabaseCaseCount, selectedCaseCount, needsAssistanceCaseCount)
        {
            // The constructor receives race, age, gender, but the configuration takes age, race,
            // gender; the arguments are passed in the order it expects.
            ReportConfiguration = new PatientSummaryReportConfiguration(isAgeHidden, isRaceHidden, isGenderHidden);
        }
        #endregion

        #region Implement IPatientsSummaryReportData
        public IEnumerable<IPatientsByAgeEntity> PatientsByAgeDistribution
        {
            get { return _patientByAgeDistribution; }
        }

        public IEnumerable<IPatientsByRaceEntity> PatientsByRaceDistribution
        {
            get { return _patientByRaceDistribution; }
        }

        public IEnumerable<IPatientsByGenderEntity> PatientsByGenderDistribution
        {
            get { return _patientByGenderDistribution; }
        }

        public void CompleteDistribution()
        {
            // Complete patient by age, and sort the result afterwards
            var defaultedPatientByAges = new List<IPatientsByAgeEntity>();
            // Each AgeRange value with no entry gets a default entity built from the range alone.
            // New entries collect in a separate list and are appended after the loop, so the
            // Exists check sees only entries added through Add.
            var ageRanges = Enum.GetValues(typeof(AgeRange));
            for (int i = 0; i != ageRanges.Length; ++i)
            {
                var ageRange = (AgeRange)ageRanges.GetValue(i);
                if (!_patientByAgeDistribution.Exists(entity => entity.AgeRange == ageRange))
                {
                    defaultedPatientByAges.Add(new PatientsByAgeEntity(ageRange));
                }
            }
            _patientByAgeDistribution.AddRange(defaultedPatientByAges);
            // Sorting uses each entity's own CompareTo, so the final order is set by the entity
            // type, not by enum order.
            _patientByAgeDistribution.Sort((lhs, rhs) => lhs.CompareTo(rhs));

            // Complete patient by gender, and sort the result afterwards
            var defaultedPatientByGenders = new List<IPatientsByGenderEntity>();
            var genders = Enum.GetValues(typeof(PatientGender));
            for (int i = 0; i != genders.Length; ++i)
            {
                var gender = (PatientGender)genders.GetValue(i);

                // Count the "Not Available" gender option as unknown
                if (gender == PatientGender.Unspecified)
                {
                    gender = PatientGender.Unknown;
                }

                if (!_patientByGenderDistribution.Exists(entity => entity.Gender == gender) &&
                    !defaultedPatientByGenders.Exists(entity => entity.Gender == gender))
                {
                    defaultedPatientByGenders.Add(new PatientsByGenderEntity(gender));
                }
            }
            _patientByGenderDistribution.AddRange(defaultedPatientByGenders);
            _patientByGenderDistribution.Sort((lhs, rhs) => lhs.CompareTo(rhs));

            // Runs after filling and sorting, so the statistic sees every age range. A second call
            // adds nothing, because all ranges and genders already exist, and it only rebuilds the
            // statistic.
            AgeStatistic = new PatientByAgeStatisticEntity(_patientByAgeDistribution);
        }

        /// <summary>
        /// Each age range may appear at most once; a duplicate throws ArgumentException with the
        /// range in the message. After CompleteDistribution every range exists, so any later age
        /// Add throws.
        /// </summary>
        public void Add(IPatientsByAgeEntity patientsByAgeEntity)
        {
            if (patientsByAgeEntity == null)
            {
                throw new ArgumentNullException("patientsByAgeEntity");
            }

            if (_patientByAgeDistribution.FirstOrDefault(item => item.AgeRange == patientsByAgeEntity.AgeRange) != null)
            {
                throw new ArgumentException(string.Format(NonLocalizableStrings.PatiensByAgeDistributionExists, patientsByAgeEntity.AgeRange), "patientsByAgeEntity");
            }

            _patientByAgeDistribution.Add(patientsByAgeEntity);
        }

        /// <summary>
        /// Same null and duplicate rules keyed by Race; CompleteDistribution never touches this
        /// list.
        /// </summary>
        public void Add(IPatientsByRaceEntity patientsByRaceEntity)
        {
            if (patientsByRaceEntity == null)
            {
                throw new ArgumentNullException("patientsByRaceEntity");
            }

            if (_patientByRaceDistribution.FirstOrDefault(item => item.Race == patientsByRaceEntity.Race) != null)
            {
                throw new ArgumentException(string.Format(NonLocalizableStrings.PatiensByRaceDistributionExists, patientsByRaceEntity.Race), "patientsByRaceEntity");
            }

            _patientByRaceDistribution.Add(patientsByRaceEntity);
        }

        /// <summary>
        /// Same rules keyed by Gender. After CompleteDistribution, adding any gender already
        /// defaulted, including Unknown, throws.
        /// </summary>
        public void Add(IPatientsByGenderEntity patientsByGenderEntity)
        {
            if (patientsByGenderEntity == null)
            {
                throw new ArgumentNullException("patientsByGenderEntity");
            }

            if (_patientByGenderDistribution.FirstOrDefault(item => item.Gender == patientsByGenderEntity.Gender) != null)
            {
                throw new ArgumentException(string.Format(NonLocalizableStrings.PatiensByGenderDistributionExists, patientsByGenderEntity.Gender), "patientsByGenderEntity");
            }

            _patientByGenderDistribution.Add(patientsByGenderEntity);
        }

        public IPatientSummaryReportConfiguration ReportConfiguration { get; private set; }
        /// <summary>
        /// Stays null until CompleteDistribution is called.
        /// </summary>
        public IPatientByAgeStatisticEntity AgeStatistic { get; private set; }
        #endregion
    }
}

/*
 * Flattens one patient entity into the strings and flags a patient summary report binds to. The
 * personal identifying fields (name parts, street lines, national id, phone) are copied only when
 * the application-wide case report settings enable showing the patient; otherwise those properties
 * stay null. Age, birth date, address region fields, race and sex are always copied. For six
 * address and demographic fields, the constructor also reads field definitions from the patient's
 * repository session configuration, giving each one a configured label and a visibility flag.
 */
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.ReportsDataModel.Entities.Abstract;

namespace ObroRo.ReportsDataModel.Entities
{
    internal class PatientSummaryReportEntity : IPatientSummaryReportEntity
    {
        internal PatientSummaryReportEntity(IPatientEntity patientEntity)
        {
            // The configuration service is looked up through the application-wide service locator
            // on every construction, so whatever configuration is registered at that moment
            // decides which fields are filled.
            var sessionConfiguration = ApplicationWideServices.Lookup<IConfigurationService>().Configuration;

            if (sessionConfiguration.FeatureSpecificSettings.CaseReportSettings.ShowPatient)
            {
                AddressFirst = patientEntity.Address.Line1;
                AddressSecond = patientEntity.Address.Line2;
                SSID = patientEntity.NationalId;
                PhoneNumber = patientEntity.PhoneNumber;
                PatientLastName = patientEntity.Name.LastName;
                PatientFirstName = patientEntity.Name.FirstName;
                PatientMiddleName = patientEntity.Name.MiddleName;
            }

            var age = patientEntity.EffectiveAge;
            // The value and the localized unit are joined with no separator; for example, an
            // AgeValue of 5 and a unit text U give "5U".
            PatientAge = string.Format("{0}{1}", age.AgeValue, age.Units.ToLocalizedString());
            BirthDate = CSDateTimeToDateStringConverter.Convert(patientEntity.BirthDate);

            // City through county are copied regardless of ShowPatient, unlike the street lines
            // above.
            City = patientEntity.Address.City;
            State = patientEntity.Address.StateOrProvince;
            PostalCode = patientEntity.Address.PostalCode;
            Country = patientEntity.Address.Country;
            County = patientEntity.Address.CountyOrRegion;

            // Race is copied as stored, while sex goes through localization.
            Race = patientEntity.Race;

            Sex = patientEntity.Gender.ToLocalizedString();

            // Each predefined field definition yields the report label and a visibility flag that
            // is the inverse of IsHidden; the value above is filled whether or not the field is
            // hidden.
            var cityFieldDefinition = patientEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.City);
            CityLabel = cityFieldDefinition.Label;
            IsCityVisible = !cityFieldDefinition.IsHidden;

            var raceFieldDefinition = patientEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.Race);
            RaceLabel = raceFieldDefinition.Label;
            IsRaceVisible = !raceFieldDefinition.IsHidden;

            var stateFieldDefinition = patientEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.StateOrProvince);
            StateLabel = stateFieldDefinition.Label;
            IsStateVisible = !stateFieldDefinition.IsHidden;

            var postalCodeFieldDefinition = patientEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.PostalCode);
            PostalCodeLabel = postalCodeFieldDefinition.Label;
            IsPostalCodeVisible = !postalCodeFieldDefinition.IsHidden;

            var countryFieldDefinition = patientEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.Country);
            CountryLabel = countryFieldDefinition.Label;
            IsCountryVisible = !countryFieldDefinition.IsHidden;

            // County uses the CountyOrRegion definition, matching the County value taken from the
            // same address property.
            var countyFieldDefinition = patientEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField.CountyOrRegion);
            CountyLabel = countyFieldDefinition.Label;
            IsCountyVisible = !countyFieldDefinition.IsHidden;
        }

        /// <summary>
        /// All properties are set only in the constructor; labels and visibility flags come from
        /// configuration, and the remaining strings come from the patient.
        /// </summary>
        public string PatientLastName { get; private set; }
        public string PatientFirstName { get; private set; }
        public string PatientMiddleName { get; private set; }
        public string PatientAge { get; private set; }
        public string BirthDate { get; private set; }
        public string SSID { get; private set; }
        public string PhoneNumber { get; private set; }
        public string AddressFirst { get; private set; }
        public string AddressSecond { get; private set; }
        public string City { get; private set; }
        public string State { get; private set; }
        public string PostalCode { get; private set; }
        public string Country { get; private set; }
        public string County { get; private set; }
        public string Race { get; private set; }
        public string Sex { get; private set; }
        public string CityLabel { get; private set; }
        public string StateLabel { get; private set; }
        public string PostalCodeLabel { get; private set; }
        public string RaceLabel { get; private set; }
        public bool IsCityVisible { get; private set; }
        public bool IsStateVisible { get; private set; }
        public bool IsPostalCodeVisible { get; private set; }
        public bool IsRaceVisible { get; private set; }
        public string CountryLabel { get; private set; }
        public bool IsCountryVisible { get; private set; }
        public string CountyLabel { get; private set; }
        public bool IsCountyVisible { get; private set; }
    }
}

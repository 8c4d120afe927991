using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.Common.Presentation.Core;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
    /// <summary>
    /// Encapsulates the patient demographic information such as name, gender and birth date, custom text fields
    /// and displays them in the data entry UI.
    /// </summary>
    public sealed class PatientDataEntryViewModel : BaseDataEntryViewModel
    {
        /// <summary>
        /// Bounds both a birth date's distance before the case start and an age given in years. It
        /// is also inserted into the error message.
        /// </summary>
        private const int MaxAgeYears = 150;

        #region Private members

        private readonly IPatientEntity _patientEntity;

        /// <summary>
        /// The list order is the order shown in the UI. It must hold every unit EffectiveAge can
        /// report, or the AgeUnit getter throws.
        /// </summary>
        private readonly IList<EnumLocalizer<AgeUnits>> _ageUnitsValues = new List<EnumLocalizer<AgeUnits>>
        {
            new EnumLocalizer<AgeUnits>(AgeUnits.Unspecified, AgeUnits.Unspecified.ToLocalizedString()),
            new EnumLocalizer<AgeUnits>(AgeUnits.Years, AgeUnits.Years.ToLocalizedString()),
            new EnumLocalizer<AgeUnits>(AgeUnits.Months, AgeUnits.Months.ToLocalizedString()),
            new EnumLocalizer<AgeUnits>(AgeUnits.Weeks, AgeUnits.Weeks.ToLocalizedString()),
            new EnumLocalizer<AgeUnits>(AgeUnits.Days, AgeUnits.Days.ToLocalizedString()),
            new EnumLocalizer<AgeUnits>(AgeUnits.Hours, AgeUnits.Hours.ToLocalizedString())
        };

        /// <summary>
        /// This must hold every PatientGender value the entity can hold, or the Gender getter
        /// throws.
        /// </summary>
        private readonly IList<EnumLocalizer<PatientGender>> _genderValues = new List<EnumLocalizer<PatientGender>>
        {
            new EnumLocalizer<PatientGender>(PatientGender.Unknown, PatientGender.Unknown.ToLocalizedString()),
            new EnumLocalizer<PatientGender>(PatientGender.Unspecified, PatientGender.Unspecified.ToLocalizedString()),
            new EnumLocalizer<PatientGender>(PatientGender.Female, PatientGender.Female.ToLocalizedString()),
            new EnumLocalizer<PatientGender>(PatientGender.Male, PatientGender.Male.ToLocalizedString())
        };
        #endregion

        /// <summary>
        /// patientEntity is dereferenced in the base call, so null fails with
        /// NullReferenceException before the body runs.
        /// </summary>
        public PatientDataEntryViewModel(IPatientEntity patientEntity)
            : base(patientEntity.RepositorySession.ConfigurationAccessor, new[] {
                   DataEntryField.Country, 
                   DataEntryField.PatientAddressLine1, 
                   DataEntryField.PatientAddressLine2, 
                   DataEntryField.CountyOrRegion, 
                   DataEntryField.City, 
                   DataEntryField.StateOrProvince },
                   patientEntity.GetCustomField(CustomPatientField.Field1), 
                   patientEntity.GetCustomField(CustomPatientField.Field2), 
                   patientEntity.GetCustomField(CustomPatientField.Field3))
        {
            DisplayName = LocalizableCaseViewStrings.DataEntryPatientSection;

            _patientEntity = patientEntity;

            var config = _patientEntity.RepositorySession.ConfigurationAccessor;
            // These follow the same order as CustomField1 to CustomField3 passed to the base.
            CustomDataEntryFieldMetadata = new List<DataEntryFieldMetadata>
            {
                new CustomDataEntryFieldMetadata(config, DataEntryField.CustomPatientField1),
                new CustomDataEntryFieldMetadata(config, DataEntryField.CustomPatientField2),
                new CustomDataEntryFieldMetadata(config, DataEntryField.CustomPatientField3)
            };
        }

        #region Bindable properties

        public string FirstName
        {
            get { return _patientEntity.Name.FirstName; }
            set
            {
                // Equal values return early so no change notification is raised. The other plain
                // setters follow the same rule.
                if (value == _patientEntity.Name.FirstName)
                    return;
                _patientEntity.Name.FirstName = value;
                NotifyPropertyChanged("FirstName");
            }
        }

        public string LastName
        {
            get { return _patientEntity.Name.LastName; }
            set
            {
                if (value == _patientEntity.Name.LastName)
                    return;
                _patientEntity.Name.LastName = value;
                NotifyPropertyChanged("LastName");
            }
        }

        public string MiddleName
        {
            get { return _patientEntity.Name.MiddleName; }
            set
            {
                if (value == _patientEntity.Name.MiddleName)
                    return;
                _patientEntity.Name.MiddleName = value;
                NotifyPropertyChanged("MiddleName");
            }
        }

        public string AddressLine1
        {
            get { return _patientEntity.Address.Line1; }
            set
            {
                if (value == _patientEntity.Address.Line1)
                    return;
                _patientEntity.Address.Line1 = value;
                NotifyPropertyChanged("AddressLine1");
            }
        }

        public string AddressLine2
        {
            get { return _patientEntity.Address.Line2; }
            set
            {
                if (value == _patientEntity.Address.Line2)
                    return;
                _patientEntity.Address.Line2 = value;
                NotifyPropertyChanged("AddressLine2");
            }
        }

        public string Country
        {
            get { return _patientEntity.Address.Country; }
            set
            {
                if (value == _patientEntity.Address.Country)
                    return;
                _patientEntity.Address.Country = value;
                NotifyPropertyChanged("Country");
            }
        }

        public string County
        {
            get { return _patientEntity.Address.CountyOrRegion; }
            set
            {
                if (value == _patientEntity.Address.CountyOrRegion)
                    return;
                _patientEntity.Address.CountyOrRegion = value;
                NotifyPropertyChanged("County");
            }
        }

        public string City
        {
            get { return _patientEntity.Address.City; }
            set
            {
                if (value == _patientEntity.Address.City)
                    return;
                _patientEntity.Address.City = value;
                NotifyPropertyChanged("City");
            }
        }

        public string Phone
        {
            get { return _patientEntity.PhoneNumber; }
            set
            {
                if (value == _patientEntity.PhoneNumber)
                    return;
                _patientEntity.PhoneNumber = value;
                NotifyPropertyChanged("Phone");
            }
        }

        public string PostalCode
        {
            get { return _patientEntity.Address.PostalCode; }
            set
            {
                if (value == _patientEntity.Address.PostalCode)
                    return;
                _patientEntity.Address.PostalCode = value;
                NotifyPropertyChanged("PostalCode");
            }
        }

        public string State
        {
            get { return _patientEntity.Address.StateOrProvince; }
            set
            {
                if (value == _patientEntity.Address.StateOrProvince)
                    return;
                _patientEntity.Address.StateOrProvince = value;
                NotifyPropertyChanged("State");
            }
        }

        public IEnumerable<EnumLocalizer<AgeUnits>> AgeUnitsValues { get { return _ageUnitsValues; } }

        public EnumLocalizer<AgeUnits> AgeUnit
        {
            get
            {
                // The getter reads EffectiveAge while both setters compare against and write
                // CustomAge, so the unit shown can differ from the stored custom unit. First()
                // throws if the effective unit has no entry in _ageUnitsValues.
                return _ageUnitsValues.Where(g => g.Value == _patientEntity.EffectiveAge.Units).First();
            }

            set
            {
                // Checked for null reference is in the addition to probably unnecessary equality comparison - sometimes when the patient does not
                //   have custom age data ListBox is still set to Unknown, yet value == null.
                if (value != null && _patientEntity.CustomAge.Units == value.Value)
                    return;

                // A null selection or Unknown drops the custom number as well as the unit, so no
                // age value is kept under an Unknown unit.
                if (value == null || value.Value == AgeUnits.Unspecified)
                {
                    _patientEntity.CustomAge = new PatientAge
                    {
                        Units = AgeUnits.Unspecified,
                        AgeValue = new ComNullableInt(null)
                    };
                    NotifyPropertyChanged("AgeValue");
                }
                else
                {
                    // A known unit keeps the current custom number, so 3 Month becomes 3 Year
                    // rather than being converted.
                    _patientEntity.CustomAge = new PatientAge
                    {
                        Units = value.Value,
                        AgeValue = _patientEntity.CustomAge.AgeValue
                    };
                }
                
                NotifyPropertyChanged("AgeUnit");
                NotifyPropertyChanged("IsAgeValueEnabled");
                NotifyPropertyChanged("AgeValue");
            }
        }

        public ComNullableInt AgeValue
        {
            get
            {
                return _patientEntity.EffectiveAge.AgeValue;
            }
            set
            {
                if (value == _patientEntity.CustomAge.AgeValue)
                    return;

                // The unit is copied from CustomAge, not from the displayed EffectiveAge.
                _patientEntity.CustomAge = new PatientAge
                {
                    Units = _patientEntity.CustomAge.Units,
                    AgeValue = value
                };
                NotifyPropertyChanged("AgeValue");
            }
        }

        public IEnumerable<EnumLocalizer<PatientGender>> GenderValues { get { return _genderValues; } }

        public EnumLocalizer<PatientGender> Gender
        {
            get
            {
                return _genderValues.Where(g => g.Value == _patientEntity.Gender).First();
            }

            set
            {
                // Checked for null reference is in the addition to probably unnecessary equality comparison - sometimes when the patient does not
                //   have gender data ListBox is still set to Unknown, yet value == null.
                if (value != null && _patientEntity.Gender == value.Value)
                    return;

                // A null selection from the list box is stored as Unknown.
                _patientEntity.Gender = value == null ? PatientGender.Unknown : value.Value;
                NotifyPropertyChanged("Gender");
            }
        }

        public string Race
        {
            get { return _patientEntity.Race; }
            set
            {
                if (value == _patientEntity.Race)
                    return;
                _patientEntity.Race = value;
                NotifyPropertyChanged("Race");
            }
        }

        public string SSID
        {
            get { return _patientEntity.NationalId; }
            set
            {
                if (value == _patientEntity.NationalId)
                    return;
                _patientEntity.NationalId = value;
                NotifyPropertyChanged("SSID");
            }
        }

        public DateTime? BirthDate {
            get
            {
                return _patientEntity.BirthDate;
            }
            set
            {
                if (value == (DateTime?)_patientEntity.BirthDate)
                    return;

                _patientEntity.BirthDate = new ComNullableDateTime(value);
                // Any birth date change, including clearing it, discards the custom age. The
                // notifications that follow make the bound age controls re-read their state, since
                // IsAgeEnabled depends on BirthDate.
                _patientEntity.CustomAge = new PatientAge { AgeValue = null, Units = ObroRo.CodeStatDataModel.Entities.Enumerations.AgeUnits.Unspecified };
                NotifyPropertyChanged("BirthDate");
                NotifyPropertyChanged("IsAgeEnabled");
                NotifyPropertyChanged("AgeValue");
                NotifyPropertyChanged("IsAgeValueEnabled");
                NotifyPropertyChanged("AgeUnit");
            }
        }

        /// <summary>
        /// Checks whether age (unit and value) can be modified. If the start time is set to defined value, age can be
        /// changed only if the birth date is not specified, since auto-calculated age takes precedence over the manually
        /// specified age. When the birth date is specified, the age fields are disabled, since they ignored by the algorithm.
        /// <remarks>
        /// We need to check the case start time because of scenario when the device supplies birth date, since that would
        /// prevent age from being manually modified, making auto-calculation impossible.
        /// </remarks>
        /// </summary>
        /// <value>
        /// This endpoint is bound to the "IsEnabled" property.
        /// </value>
        public bool IsAgeEnabled
        {
            get
            {
                // Without an adjusted case start time, age is always editable. With one, it is
                // editable only while no birth date is set.
                return _patientEntity.ParentCase.GetAdjustedStartTime().HasValue ? !_patientEntity.BirthDate.HasValue : true;
            }
        }

        public bool IsAgeValueEnabled
        {
            // This is based on the effective unit, the same one the AgeUnit getter returns.
            get { return AgeUnit.Value != AgeUnits.Unspecified; }
        }

        #endregion

        #region Validation

        /// <summary>
        /// Validates that patient birth date and validates that this date is not too distant in the past (150 years, set by constants).
        /// </summary>
        /// <returns>Error string that contains appropriate error message if patient birth date is invalid.</returns>
        private string ValidateBirthDate()
        {
            string error = null;

            ComNullableDateTime birthDate = _patientEntity.BirthDate;
            if (birthDate.HasValue)
            {
                ComNullableDateTime caseStartDate = _patientEntity.ParentCase.GetAdjustedStartTime();
                if (caseStartDate.HasValue)
                {
                    // A birth after the start fails. A birth exactly MaxAgeYears before the start
                    // passes, and one a day earlier fails.
                    if (caseStartDate.Value < birthDate.Value)
                    {
                        error = LocalizableCaseViewStrings.IncorrectBirthDate;
                    }
                    else if (birthDate.Value < caseStartDate.Value.AddYears(-MaxAgeYears))
                    {
                        error = string.Format(LocalizableCaseViewStrings.BirthDateIsTooOld, MaxAgeYears);
                    }
                }
                else
                {
                    // Birth date has no meaning if there is no start time so just validating range.
                    error = ValidateDateTimeRange(birthDate.Value);
                }
            }

            return string.IsNullOrEmpty(error) ?
                ValidationSucceeded(CSS.ToolBox.ReflectionHelper.GetPropertyName<PatientDataEntryViewModel, DateTime?>(this, x => x.BirthDate))
                : ValidationFailed(CSS.ToolBox.ReflectionHelper.GetPropertyName<PatientDataEntryViewModel, DateTime?>(this, x => x.BirthDate), error);
        }

        /// <summary>
        /// Validates that if both Age and Units are set, age is not too old. (Or if Units is unknown, ignores Age).
        /// </summary>
        /// <returns>Error string that contains appropriate error message if patient age is invalid.</returns>
        private string ValidateAge()
        {
            // Age is checked only while it is editable and the unit is known. Only Year values are
            // capped, so 151 Year fails while 151 Month passes. The birth date message is reused
            // for this error.
            if (IsAgeEnabled && IsAgeValueEnabled)
            {
                ComNullableInt age = AgeValue;
                if (age.HasValue && (AgeUnit.Value == AgeUnits.Years))
                {
                    // While it is technically possible to allow any ages (even "327 hours"), UI must pressure user to calculate birth date correctly,
                    //   that's why age in years is limited to some arbitrary value - 150 years.
                    if (AgeValue.Value > MaxAgeYears)
                    {
                        return ValidationFailed(CSS.ToolBox.ReflectionHelper.GetPropertyName<PatientDataEntryViewModel, ComNullableInt>(this, x => x.AgeValue),
                                                string.Format(LocalizableCaseViewStrings.BirthDateIsTooOld, MaxAgeYears));
                    }
                }
            }

            return ValidationSucceeded(CSS.ToolBox.ReflectionHelper.GetPropertyName<PatientDataEntryViewModel, ComNullableInt>(this, x => x.AgeValue));
        }

        /// <summary>
        /// This only raises notifications and changes nothing on the entity, so bindings re-read
        /// age and birth date after something else has changed it.
        /// </summary>
        public void RefreshAge()
        {
            NotifyPropertyChanged("AgeValue");
            NotifyPropertyChanged("AgeUnit");
            NotifyPropertyChanged("BirthDate");
        }

        #endregion

        /// <summary>
        /// Validates the corresponding property. Based on http://msdn.microsoft.com/en-us/library/ff604998%28v=vs.95%29.aspx
        /// We need to implement IDataErrorInfo since IInterceptedObject have two effectively conflicting interfaces which clash in the case
        /// of different class members having same names but different validators.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // The case labels are string literals and must match the property names exactly.
                switch (columnName)
                {
                    case "BirthDate":
                        return ValidateBirthDate();
                    // Age errors are reported on "AgeValue" only. "AgeUnit" has no case here and
                    // falls through to the base indexer.
                    case "AgeValue":
                        // Age has two UI representations - "Age" and "Age Unit", however "age value",
                        //   which is actually an "AgeValue" property defines underlying value while AgeUnit is just a marker.
                        return ValidateAge();

                    default:
                        return base[columnName];
                }
            }
        }
    }
}

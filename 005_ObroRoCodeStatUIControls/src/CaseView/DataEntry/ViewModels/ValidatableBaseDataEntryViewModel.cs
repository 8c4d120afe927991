/*
 * Supplies data-entry forms with field metadata read from configuration, plus a base view model
 * that validates three custom fields and paired date/time pickers. DataEntryFieldMetadata reads
 * the label, visibility and selection items of a predefined field from configuration on every
 * access. CustomDataEntryFieldMetadata reads label and visibility from the custom field definition
 * and caches its allowed values. BaseDataEntryViewModel answers the column-name indexer by
 * validating a property and storing its error text, empty on success, in
 * DictionaryOfValidatedFields. CanSave reads that shared dictionary, so it reflects only
 * properties that have been validated at least once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObroRo.CodeStat.Presentation;
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.Resources;
using Constants = ObroRo.CodeStat.Presentation.Constants;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
    public class DataEntryFieldMetadata
    {
        public DataEntryFieldMetadata(IConfigurationAccessor configurationAccessor, DataEntryField dataEntryField)
        {
            ConfigurationAccessor = configurationAccessor;
            DataEntryField = dataEntryField;
        }

        protected IConfigurationAccessor ConfigurationAccessor { get; private set; }
        protected DataEntryField DataEntryField { get; private set; }

        /// <summary>
        /// Each getter looks up the field definition again rather than caching it, so these values
        /// follow the configuration as it is at the moment of reading.
        /// </summary>
        public virtual string Label { get { return ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField).Label; } }
        public virtual bool IsVisible { get { return !ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField).IsHidden; } }

        public virtual IEnumerable<string> PredefinedItems
        {
            get
            {
                // Items are sorted by display text before the blank entry is added, so configured
                // items "B", "A" come out as "", "A", "B", with the blank always first.
                var itemList = ConfigurationAccessor.GetPredefinedFieldDefinition(DataEntryField).GetSelectionItemList().Cast<ISelectionItemEntity>().OrderBy(item => item.Text).Select(item => item.Text).ToList();
                itemList.Insert(0, string.Empty);
                return itemList.AsEnumerable();
            }
        }
    }

    public class CustomDataEntryFieldMetadata : DataEntryFieldMetadata
    {
        private readonly string[] _predefinedItems;

        public CustomDataEntryFieldMetadata(IConfigurationAccessor configurationAccessor, DataEntryField dataEntryField)
            : base(configurationAccessor, dataEntryField)
        {
            // Allowed values are read once here, unlike Label and IsVisible, which re-read the
            // definition on each access.
            _predefinedItems = ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField).ValueValidator.AllowedValues;
        }

        public override string Label
        {
            get { return ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField).Label; }
        }

        public override bool IsVisible
        {
            get { return !ConfigurationAccessor.GetCustomFieldDefinition(DataEntryField).IsHidden; }
        }

        public override IEnumerable<string> PredefinedItems
        {
            // Unlike the base list, there is no leading blank entry, and the result is null when
            // the validator has no allowed values.
            get { return _predefinedItems; }
        }

        public bool AllowsCustomInput
        {
            // Only null counts as free input; an empty allowed-values array gives false.
            get { return _predefinedItems == null; }
        }
    }

    public abstract class BaseDataEntryViewModel : ViewModelBase
    {
        private readonly ICustomFieldValue _customField1;
        private readonly ICustomFieldValue _customField2;
        private readonly ICustomFieldValue _customField3;
        /// <summary>
        /// Maps a property name to its last error text; an empty string means that property passed
        /// its last validation.
        /// </summary>
        protected Dictionary<string, string> DictionaryOfValidatedFields;

        /// <summary>
        /// Starts true, so the view shows a valid state until CanSave is first called.
        /// </summary>
        private bool _lastValidationResult = true;

        protected BaseDataEntryViewModel(
            IConfigurationAccessor configurationAccessor,
            IEnumerable<DataEntryField> dataEntryFields,
            ICustomFieldValue customField1, ICustomFieldValue customField2, ICustomFieldValue customField3)
        {
            // The custom field getters and validation dereference these objects without further
            // checks, so null is rejected up front.
            if (customField1 == null)
            {
                throw new ArgumentNullException("customField1");
            }
            if (customField2 == null)
            {
                throw new ArgumentNullException("customField2");
            }
            if (customField3 == null)
            {
                throw new ArgumentNullException("customField3");
            }
            _customField1 = customField1;
            _customField2 = customField2;
            _customField3 = customField3;
            DataEntryFieldMetadata = new Dictionary<DataEntryField, DataEntryFieldMetadata>();
            // Dictionary.Add throws if dataEntryFields contains the same field twice; every entry
            // gets base (predefined) metadata, and CustomDataEntryFieldMetadata is left unset
            // here.
            foreach (var dataEntryField in dataEntryFields)
            {
                DataEntryFieldMetadata.Add(dataEntryField, new DataEntryFieldMetadata(configurationAccessor, dataEntryField));
            }
            DictionaryOfValidatedFields = new Dictionary<string, string>();
        }

        public IDictionary<DataEntryField, DataEntryFieldMetadata> DataEntryFieldMetadata { get; protected set; }
        public IList<DataEntryFieldMetadata> CustomDataEntryFieldMetadata { get; protected set; }

        public string CustomField1
        {
            get { return _customField1.Value; }
            set { SetCustomField("CustomField1", _customField1, value); }
        }

        public string CustomField2
        {
            get { return _customField2.Value; }
            set { SetCustomField("CustomField2", _customField2, value); }
        }

        public string CustomField3
        {
            get { return _customField3.Value; }
            set { SetCustomField("CustomField3", _customField3, value); }
        }

        public bool AreChangesAllowed { get; set; }

        public bool LastValidationResult
        {
            get { return _lastValidationResult; }
            protected set { ChangeValueProperty("LastValidationResult", ref _lastValidationResult, value); }
        }

        protected void SetCustomField(string propertyName, ICustomFieldValue customField, string localizedValue)
        {
            // Returning early on an equal value (ordinal string comparison) avoids a change
            // notification, and with it a revalidation, when nothing changed.
            if (customField.Value == localizedValue)
            {
                return;
            }
            customField.Value = localizedValue;
            NotifyPropertyChanged(propertyName);
        }

        protected string ValidateCustomField(string propertyName, ICustomFieldValue customField)
        {
            // Success records an empty error; on failure the message is chosen by data type and
            // formatted with an example of a valid value taken from the same validator.
            if (customField.FieldDefinition.ValueValidator.ValidateValue(customField.Value))
            {
                return ValidationSucceeded(propertyName);
            }

            string exampleValue = customField.FieldDefinition.ValueValidator.GetValidValueExample();

            switch (customField.FieldDefinition.DataType)
            {
                case CustomFieldDataType.DateTime:
                    return ValidationFailed(propertyName, LocalizableStrings.InvalidDataExpectingDateDataTypeFormatString, exampleValue);

                case CustomFieldDataType.DecimalNumber:
                    return ValidationFailed(propertyName, LocalizableStrings.InvalidDataExpectingDoubleDataTypeFormatString, exampleValue);

                case CustomFieldDataType.IntegerNumber:
                    return ValidationFailed(propertyName, LocalizableStrings.InvalidDataExpectingIntDataTypeFormatString, exampleValue);

                case CustomFieldDataType.YesNo:
                    return ValidationFailed(propertyName, LocalizableStrings.InvalidDataExpectingYesNoDataTypeFormatString, exampleValue);

                case CustomFieldDataType.Text:
                // Text and any unlisted data type share the generic invalid-value message.
                default:
                    return ValidationFailed(propertyName, LocalizableStrings.InvalidCustomFieldValueFormatString, exampleValue);
            }
        }

        public bool CanSave() 
        {
            // True only if every recorded error is empty; an empty dictionary gives true, so
            // fields never validated through the indexer don't block saving.
            LastValidationResult = DictionaryOfValidatedFields.All(validatedField => string.IsNullOrEmpty(validatedField.Value));
            return LastValidationResult;
        }

        protected string ValidationFailed(string propertyName, string errorText)
        {
            UpdateDictionaryOfValidatedFields(propertyName, errorText);
            // Reads the stored text back, which is the errorText just written.
            return DictionaryOfValidatedFields[propertyName];
        }

        protected string ValidationFailed(string propertyName, string errorFormatString, params object[] parameters)
        {
            // The format string's placeholders must match the supplied parameters, or
            // string.Format throws.
            var errorText = string.Format(errorFormatString, parameters);
            return ValidationFailed(propertyName, errorText);        
        }

        protected string ValidationSucceeded(string propertyName)
        {
            UpdateDictionaryOfValidatedFields(propertyName, string.Empty);
            return DictionaryOfValidatedFields[propertyName];
        }

        private void UpdateDictionaryOfValidatedFields(string propertyName, string propertyValue)
        {
            DictionaryOfValidatedFields[propertyName] = propertyValue;
        }

        /// <summary>
        /// Every lookup records its result, so CanSave sees the latest outcome per property; column
        /// names other than the three custom fields always pass but still get an empty entry.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                if (columnName == "CustomField1")
                {
                    return ValidateCustomField(columnName, _customField1);
                }
                if (columnName == "CustomField2")
                {
                    return ValidateCustomField(columnName, _customField2);
                }
                if (columnName == "CustomField3")
                {
                    return ValidateCustomField(columnName, _customField3);
                }
                return ValidationSucceeded(columnName);
            }
        }

        protected string VerifyDate(DateTime? date, DateTime? time, string verifiedColumnName, string timePickerToNotify)
        {
            // Cases: no date but a time gives a date-required error; neither value clears any
            // stale error on the time picker; a date without a time passes here; with both
            // present, the combined value must be in range.
            if (!date.HasValue)
            {
                if (time.HasValue)
                {
                    return ValidationFailed(verifiedColumnName, LocalizableCaseViewStrings.DataEntryDateHasToBeEntered);
                }

                // The time picker is cleared and notified only when it holds a non-empty error,
                // which avoids notifications when there is nothing to clear.
                if (DictionaryOfValidatedFields.ContainsKey(timePickerToNotify) && !String.IsNullOrEmpty(DictionaryOfValidatedFields[timePickerToNotify]))
                {
                    DictionaryOfValidatedFields[timePickerToNotify] = string.Empty;//time validation is dependent on date
                    NotifyPropertyChanged(timePickerToNotify);
                }
                return ValidationSucceeded(verifiedColumnName);
            }

            if (!time.HasValue)
            {
                // The date itself is valid here; notifying the time picker lets its own validation
                // report the missing time.
                NotifyPropertyChanged(timePickerToNotify);
            }
            else
            {
                // Takes the calendar day from the date picker and the time of day from the time
                // picker, so any date component in time is ignored.
                string error = ValidateDateTimeRange(date.Value.Date + time.Value.TimeOfDay);
                if (!String.IsNullOrEmpty(error))
                {
                    return ValidationFailed(verifiedColumnName, error);
                }
            }

            return ValidationSucceeded(verifiedColumnName);
        }

        protected static string ValidateDateTimeRange(DateTime dateTime)
        {
            // The bounds are inclusive; values equal to MinUIDateTime or MaxUIDateTime pass.
            if (dateTime < Constants.MinUIDateTime || dateTime > Constants.MaxUIDateTime)
            {
                // Both bounds are formatted with the same converter, so the message shows them in
                // the UI's date format.
                string minDate = CSDateTimeToDateStringConverter.Convert(Constants.MinUIDateTime);
                string maxDate = CSDateTimeToDateStringConverter.Convert(Constants.MaxUIDateTime);
                return String.Format(LocalizableSharedStrings.DateTimeIsOutOfRangeValidationErrorFormatString,
                    minDate,
                    maxDate);
            }
            // Null rather than an empty string means in range; callers test with IsNullOrEmpty, so
            // either works.
            return null;
        }

        protected string VerifyTime(DateTime? time, DateTime? date, string verifiedColumnName, string datePickerToNotify)
        {
            // Mirrors VerifyDate: a time without a date is valid here, a date without a time is an
            // error, and when neither is set any stale error on the date picker is cleared.
            if (!time.HasValue)
            {
                if (date.HasValue)
                {
                    return ValidationFailed(verifiedColumnName, LocalizableCaseViewStrings.DataEntryTimeHasToBeEntered);
                }

                if (DictionaryOfValidatedFields.ContainsKey(datePickerToNotify) && (!String.IsNullOrEmpty(DictionaryOfValidatedFields[datePickerToNotify])))
                {
                    DictionaryOfValidatedFields[datePickerToNotify] = string.Empty;//date validation is dependent on time
                    NotifyPropertyChanged(datePickerToNotify);
                }
                return ValidationSucceeded(verifiedColumnName);
            }

            // No range check happens here; notifying the date picker lets its binding query its
            // error again, and VerifyDate then checks the combined date and time against the
            // allowed range.
            NotifyPropertyChanged(datePickerToNotify);
            return ValidationSucceeded(verifiedColumnName);
        }
    }
}

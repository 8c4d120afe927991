/*
 * Holds the care outcome values of a case, exposed to COM, together with its custom outcome
 * fields. Both constructors build one CustomFieldValue for each CustomOutcomeField other than
 * Unspecified. The record-reading constructor then fills the enum fields and custom values
 * straight from an IDataRecord. Public setters send every change through ChangePrimaryProperty,
 * while loading writes the backing fields directly. CreateCopy rebuilds the outcome under another
 * case, copies the enum values and only the compatible custom values, then marks the copy dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using System.Runtime.InteropServices;

namespace ObroRo.CodeStatDataModel.Entities
{
    /// <summary>
    /// Holds the common care outcome information for a case.
    /// </summary>
    [ProgId("RS10v1CsDataModel.OutcomeEntity")]
    [Guid("D8A24B16-CB07-410D-80A4-FFC0C4C76533")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(IOutcomeEntity))]
    [ComVisible(true)]
    public class OutcomeEntity : WritableEntity, IOutcomeEntity
    {
        #region Construction


        public OutcomeEntity(ICaseEntity parentCase)
            : base(parentCase.EntityTreeManager)
        {
            ParentCase = parentCase;
            // Builds the custom field slots, so GetCustomField works even on a new outcome with
            // nothing loaded.
            _customFields = CreateCustomFields();
        }


        public OutcomeEntity(ICaseEntity parentCase, IDataRecord dataRecord)
            : this(parentCase)
        {
            // The chained constructor has already run by the time of this check, so a null record
            // throws only after the custom fields were built.
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }
            //load
            _cpcAtDischarge = DataFieldHelper.GetNullableDataField(dataRecord["CPCAtDischarge"], OutcomePerformanceCategory.Unspecified);
            // Each enum column is read with its Unspecified member passed to the helper as the
            // fallback value; results go into the backing fields, bypassing ChangePrimaryProperty.
            _opcAtDischarge = DataFieldHelper.GetNullableDataField(dataRecord["OPCAtDischarge"], OutcomePerformanceCategory.Unspecified);

            _survivedToOneYear = DataFieldHelper.GetNullableDataField(dataRecord["SurvivedToOneYear"], OutcomeSurvivedToOneYear.Unspecified);
            _survivedToDischarge = DataFieldHelper.GetNullableDataField(dataRecord["SurvivedToDischarge"], OutcomeSurvivedToDischarge.Unspecified);
            _survivedToAdmission = DataFieldHelper.GetNullableDataField(dataRecord["SurvivedToAdmission"], OutcomeSurvivedToAdmission.Unspecified);
            _survivedToED = DataFieldHelper.GetNullableDataField(dataRecord["SurvivedToED"], OutcomeSurvivedToED.Unspecified);

            // Replaces the dictionary built by the chained constructor with a new one before the
            // stored custom values are written into it.
            _customFields = CreateCustomFields();

            //load
            _customFields[CustomOutcomeField.Field1].SetValueWithoutMarkingChanged(DataFieldHelper.GetNullableDataField(dataRecord["CustomField1"], string.Empty));
            // Column CustomField2 feeds key Field2, and likewise for the other two; string.Empty
            // is the fallback passed for each custom column.
            _customFields[CustomOutcomeField.Field2].SetValueWithoutMarkingChanged(DataFieldHelper.GetNullableDataField(dataRecord["CustomField2"], string.Empty));
            _customFields[CustomOutcomeField.Field3].SetValueWithoutMarkingChanged(DataFieldHelper.GetNullableDataField(dataRecord["CustomField3"], string.Empty));
        }

        private Dictionary<CustomOutcomeField, CustomFieldValue> CreateCustomFields()
        {
            // Every CustomOutcomeField except Unspecified becomes a key, and its definition is
            // looked up by the mapped DataEntryField; for example, Field2 maps to
            // CustomOutcomeField2, and any other value maps to DataEntryField.None.
            return Enum.GetValues(typeof(CustomOutcomeField)).Cast<CustomOutcomeField>()
                                 .Where(f => f != CustomOutcomeField.Unspecified)
                                 .Select(f => new { f, v = new CustomFieldValue(this, RepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(f.ToDataEntryFieldId())) })
                                 .Select(b => new { FiledId = b.f, Value = b.v }).ToDictionary(p => p.FiledId, p => p.Value);
        }

        /// <summary>
        /// Returns a new outcome equal to this outcome in the parentCase Session.  The new outcome 
        /// will have the same properties as this one with the parentCase set.
        /// </summary>
        /// <param name="parentCaseForCopy"> parent for the copy </param>
        /// <returns> a copy of this. </returns>
        public IOutcomeEntity CreateCopy(ICaseEntity parentCaseForCopy)
        {
            // The object initializer assigns through the public setters, so each value goes
            // through ChangePrimaryProperty on the new instance.
            var outcomeForCopy = new OutcomeEntity(parentCaseForCopy)
            {
                CPCAtDischarge = CPCAtDischarge,
                OPCAtDischarge = OPCAtDischarge,
                SurvivedToOneYear = SurvivedToOneYear,
                SurvivedToDischarge = SurvivedToDischarge,
                SurvivedToAdmission = SurvivedToAdmission,
                SurvivedToED = SurvivedToED
            };

            foreach (var customField in _customFields)
            {
                var customFieldValue = customField.Value;
                var customFieldValueForCopy = outcomeForCopy.GetCustomField(customField.Key);
                // A custom value is copied only when the copy's own field definition is compatible
                // with the source definition; otherwise the copy keeps its freshly created value.
                if (customFieldValueForCopy.FieldDefinition.IsCompatible(customFieldValue.FieldDefinition))
                {
                    customFieldValueForCopy.Value = customFieldValue.Value;
                }
            }

            // Marks the copy dirty explicitly, whatever values the setters above received.
            outcomeForCopy.MarkAsDirty();

            return outcomeForCopy;
        }

        #endregion

        #region Data

        public ICaseEntity ParentCase { get; private set; }

        private OutcomePerformanceCategory _cpcAtDischarge;

        public OutcomePerformanceCategory CPCAtDischarge
        {
            get { return _cpcAtDischarge; }
            // Writes go through ChangePrimaryProperty with a reference to the backing field; the
            // other five outcome properties follow the same pattern.
            set { this.ChangePrimaryProperty(ref _cpcAtDischarge, value); }
        }

        private OutcomePerformanceCategory _opcAtDischarge;

        public OutcomePerformanceCategory OPCAtDischarge
        {
            get { return _opcAtDischarge; }
            set { this.ChangePrimaryProperty(ref _opcAtDischarge, value); }
        }

        private OutcomeSurvivedToOneYear _survivedToOneYear;

        public OutcomeSurvivedToOneYear SurvivedToOneYear
        {
            get { return _survivedToOneYear; }
            set { this.ChangePrimaryProperty(ref _survivedToOneYear, value); }
        }

        private OutcomeSurvivedToDischarge _survivedToDischarge;

        public OutcomeSurvivedToDischarge SurvivedToDischarge
        {
            get { return _survivedToDischarge; }
            set { this.ChangePrimaryProperty(ref _survivedToDischarge, value); }
        }

        private OutcomeSurvivedToAdmission _survivedToAdmission;

        public OutcomeSurvivedToAdmission SurvivedToAdmission
        {
            get { return _survivedToAdmission; }
            set { this.ChangePrimaryProperty(ref _survivedToAdmission, value); }
        }

        private OutcomeSurvivedToED _survivedToED;

        public OutcomeSurvivedToED SurvivedToED
        {
            get { return _survivedToED; }
            set { this.ChangePrimaryProperty(ref _survivedToED, value); }
        }


        /// <summary>
        /// Keyed by every CustomOutcomeField except Unspecified; only the reference is readonly,
        /// and both constructors assign it.
        /// </summary>
        private readonly Dictionary<CustomOutcomeField, CustomFieldValue> _customFields;

        public ICustomFieldValue GetCustomField(CustomOutcomeField fieldId)
        {
            // Uses the dictionary indexer, so passing CustomOutcomeField.Unspecified, which has no
            // entry, throws KeyNotFoundException.
            return _customFields[fieldId];
        }

        #endregion

    }
}

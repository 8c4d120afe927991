/*
 * Holds the cardiac details of a case as a COM-visible entity. It can be created empty, loaded
 * from a data record, or copied onto another case. There are eleven standard fields, all routed
 * through ChangePrimaryProperty on set. Custom fields are kept in a dictionary with one
 * CustomFieldValue per CustomCardiacField member other than Unspecified. Each value is bound to
 * the field definition that the session's configuration accessor returns for it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils;
using System.Runtime.InteropServices;
using System.Linq;

namespace ObroRo.CodeStatDataModel.Entities
{
    [ComVisible(true)]
    [ProgId("RS10v1CsDataModel.CardiacEntity")]
    [Guid("BCE3414E-EA69-48D8-9C83-61A7A451C75B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ICardiacEntity))]
    public class CardiacEntity : WritableEntity, ICardiacEntity
    {
        /// <summary>
        /// String fields start empty rather than null, and enum fields start at their default value
        /// until loaded or set.
        /// </summary>
        private string _initialRhythm = string.Empty;
        private string _typeOfIntervention = string.Empty;
        private string _arrestWitnessedBy = string.Empty;
        private CardiacPossibleMI _possibleMI;
        private CardiacConfirmedMI _confirmedMI;
        private CardiacSTElevation _stElevation;
        private CardiacROSC _rosc;
        private CardiacBystanderCPR _bystanderCPR;
        private CardiacResuscitationAttempted _resuscitationAttempted;
        private CardiacEtiologyFlag _etiologyFlag;
        private CardiacConfirmedArrest _confirmedArrest;
        /// <summary>
        /// Keyed by CustomCardiacField and filled by CreateCustomFields; it is never replaced after
        /// construction.
        /// </summary>
        private readonly Dictionary<CustomCardiacField, CustomFieldValue> _customFields;

        /// <summary>
        /// The entity joins the case's entity tree through the base constructor. The custom field
        /// slots are created immediately, so GetCustomField works even on a new, empty entity.
        /// </summary>
        public CardiacEntity(ICaseEntity parentCase) : base(parentCase.EntityTreeManager)
        {
            ParentCase = parentCase;

            _customFields = CreateCustomFields();
        }

        public CardiacEntity(ICaseEntity parentCase, IDataRecord dataRecord)
            : this(parentCase)
        {
            if (dataRecord == null)
            {
                throw new ArgumentNullException("dataRecord");
            }
            
            // Each column read passes a default: empty string for text and Unspecified for enums.
            _initialRhythm = dataRecord["InitialRhythm"].GetNullableDataField(string.Empty);
            _typeOfIntervention = dataRecord["TypeOfIntervention"].GetNullableDataField(string.Empty);
            _arrestWitnessedBy = dataRecord["ArrestWitnessedBy"].GetNullableDataField(string.Empty);
            _possibleMI = dataRecord["PossibleMI"].GetNullableDataField(CardiacPossibleMI.Unspecified);
            _confirmedMI = dataRecord["ConfirmedMI"].GetNullableDataField(CardiacConfirmedMI.Unspecified);
            _stElevation = dataRecord["STElevation"].GetNullableDataField(CardiacSTElevation.Unspecified);
            _rosc = dataRecord["ROSC"].GetNullableDataField(CardiacROSC.Unspecified);
            _bystanderCPR = dataRecord["BystanderCPR"].GetNullableDataField(CardiacBystanderCPR.Unspecified);
            _resuscitationAttempted = dataRecord["ResuscitationAttempted"].GetNullableDataField(CardiacResuscitationAttempted.Unspecified);
            _etiologyFlag = dataRecord["EtiologyFlag"].GetNullableDataField(CardiacEtiologyFlag.Unspecified);
            _confirmedArrest = dataRecord["ConfirmedArrest"].GetNullableDataField(CardiacConfirmedArrest.Unspecified);

            // Builds a fresh set of custom field values, which the stored values below are loaded
            // into.
            _customFields = CreateCustomFields();

            // SetValueWithoutMarkingChanged is used for loading stored values, as opposed to
            // assigning through the Value property as CreateCopy does.
            _customFields[CustomCardiacField.Field1].SetValueWithoutMarkingChanged(
                dataRecord["CustomField1"].GetNullableDataField(string.Empty));

            _customFields[CustomCardiacField.Field2].SetValueWithoutMarkingChanged(
                dataRecord["CustomField2"].GetNullableDataField(string.Empty));

            _customFields[CustomCardiacField.Field3].SetValueWithoutMarkingChanged(
                dataRecord["CustomField3"].GetNullableDataField(string.Empty));
        }

        /// <summary>
        /// Enumerates CustomCardiacField, drops Unspecified, and pairs each remaining member with a
        /// CustomFieldValue. Each value's definition is looked up through ToDataEntryFieldId. For
        /// Field2, that means the definition for DataEntryField.CustomCardiacField2.
        /// </summary>
        private Dictionary<CustomCardiacField, CustomFieldValue> CreateCustomFields()
        {
            var customFields = Enum.GetValues(typeof(CustomCardiacField))
                .Cast<CustomCardiacField>()
                .Where(f => f != CustomCardiacField.Unspecified)
                .Select(f => new { f, v = new CustomFieldValue(this, RepositorySession.ConfigurationAccessor.GetCustomFieldDefinition(f.ToDataEntryFieldId()))})
                .Select(b => new { FiledId = b.f, b.v })
                .ToDictionary(p => p.FiledId, p => p.v);

            return customFields;
        }

        /// <summary>
        /// Standard fields are copied through their setters. The copy has its own custom field
        /// values, bound to definitions from the target case's session.
        /// </summary>
        public ICardiacEntity CreateCopy(ICaseEntity parentCaseForCopy)
        {
            var cardiacCopy = new CardiacEntity(parentCaseForCopy)
            {
                InitialRhythm = InitialRhythm,
                TypeOfIntervention = TypeOfIntervention,
                ArrestWitnessedBy = ArrestWitnessedBy,
                PossibleMI = PossibleMI,
                ConfirmedMI = ConfirmedMI,
                STElevation = STElevation,
                ROSC = ROSC,
                BystanderCPR = BystanderCPR,
                ResuscitationAttempted = ResuscitationAttempted,
                EtiologyFlag = EtiologyFlag,
                ConfirmedArrest = ConfirmedArrest
            };

            foreach (var customFieldPair in _customFields)
            {
                var sourceCustomValue = customFieldPair.Value;

                var copyTargetValue = cardiacCopy.GetCustomField(customFieldPair.Key);

                // A value is copied only when the target definition is compatible with the source
                // definition. Otherwise the copy keeps the freshly created value for that field.
                if (copyTargetValue.FieldDefinition.IsCompatible(sourceCustomValue.FieldDefinition))
                {
                    copyTargetValue.Value = sourceCustomValue.Value;
                }
            }

            // Called after all fields are assigned, on the new copy only; this entity is left as
            // it was.
            cardiacCopy.MarkAsDirty();

            return cardiacCopy;
        }

        /// <summary>
        /// Set once in the constructor; it is the case passed in, including for copies.
        /// </summary>
        public ICaseEntity ParentCase { get; private set; }

        /// <inheritdoc />
        public string InitialRhythm
        {
            get
            {
                return _initialRhythm;
            }
            set
            {
                ChangePrimaryProperty(ref _initialRhythm, value);
            }
        }

        /// <inheritdoc />
        public string TypeOfIntervention
        {
            get
            {
                return _typeOfIntervention;
            }
            set
            {
                ChangePrimaryProperty(ref _typeOfIntervention, value);
            }
        }

        /// <inheritdoc />
        public string ArrestWitnessedBy
        {
            get { return _arrestWitnessedBy; }
            set
            {
                ChangePrimaryProperty(ref _arrestWitnessedBy, value);
            }
        }

        /// <inheritdoc />
        public CardiacPossibleMI PossibleMI
        {
            get { return _possibleMI; }
            set { ChangePrimaryProperty(ref _possibleMI, value); }
        }

        /// <inheritdoc />
        public CardiacConfirmedMI ConfirmedMI
        {
            get { return _confirmedMI; }
            set { ChangePrimaryProperty(ref _confirmedMI, value); }
        }

        /// <inheritdoc />
        public CardiacSTElevation STElevation
        {
            get { return _stElevation; }
            set { ChangePrimaryProperty(ref _stElevation, value); }
        }

        /// <inheritdoc />
        public CardiacROSC ROSC
        {
            get { return _rosc; }
            set { ChangePrimaryProperty(ref _rosc, value); }
        }

        /// <inheritdoc />
        public CardiacBystanderCPR BystanderCPR
        {
            get { return _bystanderCPR; }
            set { ChangePrimaryProperty(ref _bystanderCPR, value); }
        }

        /// <inheritdoc />
        public CardiacResuscitationAttempted ResuscitationAttempted
        {
            get { return _resuscitationAttempted; }
            set { ChangePrimaryProperty(ref _resuscitationAttempted, value); }
        }

        /// <inheritdoc />
        public CardiacEtiologyFlag EtiologyFlag
        {
            get { return _etiologyFlag; }
            set { ChangePrimaryProperty(ref _etiologyFlag, value); }
        }

        /// <inheritdoc />
        public CardiacConfirmedArrest ConfirmedArrest
        {
            get { return _confirmedArrest; }
            set { ChangePrimaryProperty(ref _confirmedArrest, value); }
        }

        /// <inheritdoc />
        public ICustomFieldValue GetCustomField(CustomCardiacField fieldId)
        {
            return _customFields[fieldId];
        }
    }
}

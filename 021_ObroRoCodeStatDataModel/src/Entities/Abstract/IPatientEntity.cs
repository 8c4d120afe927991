/*
 * Declares the COM contract for the patient attached to a case. It holds identifiers, gender, age,
 * birth date, race, phone number, a name entity and an address entity. Age appears twice:
 * CustomAge is settable, while EffectiveAge is calculated and has only a getter. Values outside
 * these properties are reached through GetCustomField, keyed by CustomPatientField. ParentCase is
 * read-only, so CreateCopy receives the case that owns the copy.
 */
using System;
using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    [Guid("0A51AACA-79CB-4C1D-B1DD-98F8DC939F1E")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPatientEntity : IWritableEntity
    {
        IPatientEntity CreateCopy(ICaseEntity parentCaseForCopy);

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICaseEntity ParentCase { get; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.PatientUserEnteredId)]
        string UserEnteredPatientId { get; set; }

        /// <summary>
        /// Name is a separate IPersonNameEntity marked PartialEntity, and Address a separate
        /// IAddressEntity marked ChildEntity. Both are replaced as whole objects through their
        /// setters.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.PartialEntity)]
        IPersonNameEntity Name { get; set; }

        [LabeledField(FieldLabel.PatientGender)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        PatientGender Gender { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        PatientAge CustomAge { get; set; }

        [EntityProperty(EntityPropertyCategory.Calculated)]
        PatientAge EffectiveAge { get; }


        [EntityProperty(EntityPropertyCategory.Primary)]
        ComNullableDateTime BirthDate { get; set; }

        /// <summary>
        /// Race is bound to the Race selection list with AllowOnlyValuesFromSelectionItemList, and
        /// it is tied to a DataEntryField rather than to a LabeledField label.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.Race)]
        [BoundToSelectionItemList(typeof (ISelectionItemEntity), SelectionItemCategory.Race, 
            Utils.Attributes.AllowedValues.AllowOnlyValuesFromSelectionItemList)]
        string Race { get; set; }

        [LabeledField(FieldLabel.PatientNationalId)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        string NationalId { get; set; }

        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.PatientPhoneNumber)]
        string PhoneNumber { get; set; }

        ICustomFieldValue GetCustomField(CustomPatientField fieldId);

        [EntityProperty(EntityPropertyCategory.ChildEntity)]
        IAddressEntity Address { get; set; }
    }
}

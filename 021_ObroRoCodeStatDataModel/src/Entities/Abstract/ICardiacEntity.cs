using System;
using System.Runtime.InteropServices;

using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Attributes;

namespace ObroRo.CodeStatDataModel.Entities.Abstract
{
    /// <summary>
    /// Represents the Cardiac data entity.
    /// </summary>
    [ComVisible(true), Guid("d0f9a833-aebf-43cd-bca1-e130a6c40f8e"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICardiacEntity : IWritableEntity
    {
        /// <summary>
        /// Creates a new <see cref="ICardiacEntity"/> instance as a copy of this <see cref="ICardiacEntity"/>,
        /// without copying the reference to parent case and without setting the returned instance as parent of this instance,
        /// i.e. the copy is fully detached.
        /// </summary>
        /// <param name="parentCaseForCopy">
        /// The parent important for the copy.
        /// </param>
        /// <returns>
        /// New <see cref="ICardiacEntity"/> instance as a copy of this <see cref="ICardiacEntity"/>,
        /// but without the parent case instance, i.e. returned instance is fully detached.
        /// </returns>
        ICardiacEntity CreateCopy(ICaseEntity parentCaseForCopy);

        /// <summary>
        /// Gets the case entity that this cardiac entity belongs to.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICaseEntity ParentCase { get; }

        /// <summary>
        /// Gets or sets the initial rhythm selection item ID.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.InitialRhythm)]
        [BoundToSelectionItemList(typeof(ISelectionItemEntity), SelectionItemCategory.InitialRhythm, AllowedValues.AllowOnlyValuesFromSelectionItemList)]
        string InitialRhythm { get; set; }

        /// <summary>
        /// Gets or sets the type of intervention selection item ID.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.TypeOfIntervention)]
        [BoundToSelectionItemList(typeof(ISelectionItemEntity), SelectionItemCategory.TypeOfIntervention, AllowedValues.AllowOnlyValuesFromSelectionItemList)]
        string TypeOfIntervention { get; set; }

        /// <summary>
        /// Gets or set the arrest witnessed by selection item ID.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [HasFieldDefinition(DataEntryField.ArrestWitnessedBy)]
        [BoundToSelectionItemList(typeof(ISelectionItemEntity), SelectionItemCategory.ArrestWitnessedBy, AllowedValues.AllowOnlyValuesFromSelectionItemList)]
        string ArrestWitnessedBy { get; set; }

        /// <summary>
        /// Gets or sets the enumeration value defining whether the case was confirmed as a patient
        /// with a possible MI.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.CardiacPossibleMI)]
        CardiacPossibleMI PossibleMI { get; set; }

        /// <summary>
        /// Gets or sets the enumeration value defining whether the case was confirmed as a patient
        /// with the MI.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.CardiacConfirmedMI)]
        CardiacConfirmedMI ConfirmedMI { get; set; }

        /// <summary>
        /// Gets or sets the enumeration value defining whether the case had an ST elevation.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.CardiacSTElevation)]
        CardiacSTElevation STElevation { get; set; }

        /// <summary>
        /// Gets or sets the enumeration value defining whether the case was confirmed as ROSC.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.CardiacROSC)]
        CardiacROSC ROSC { get; set; }

        /// <summary>
        /// Gets or sets the enumeration value defining whether the case was CPR'd by a bystander.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.CardiacBystanderCPR)]
        CardiacBystanderCPR BystanderCPR { get; set; }

        /// <summary>
        /// Gets or sets the enumeration value defining whether resuscitation was attempted for the case.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.CardiacResuscitationAttempted)]
        CardiacResuscitationAttempted ResuscitationAttempted { get; set; }

        /// <summary>
        /// Gets or sets the etiology of the cardiac arrest case.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.CardiacEtiologyFlag)]
        CardiacEtiologyFlag EtiologyFlag { get; set; }

        /// <summary>
        /// Gets or sets the severity of the cardiac arrest case.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [LabeledField(FieldLabel.CardiacConfirmedArrest)]
        CardiacConfirmedArrest ConfirmedArrest { get; set; }

        /// <summary>
        /// Gets the custom field.
        /// </summary>
        /// <param name="fieldId">
        /// The field ID to retrieve (only the fields prefixed "CardiacCustomField" are valid).
        /// </param>
        /// <returns>
        /// Value of the custom field.
        /// </returns>
        ICustomFieldValue GetCustomField(CustomCardiacField fieldId);
    }
}

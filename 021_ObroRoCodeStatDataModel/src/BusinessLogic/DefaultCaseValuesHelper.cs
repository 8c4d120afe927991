/*
 * Fills a new case with configured default values without overwriting anything already entered.
 * FillCase maps each section interface (patient, address, incident, outcome, cardiac) to the
 * matching sub-entity of the case. It reads the defaults of the predefined fields from
 * configuration and uses reflection to find the attributed properties that have a default. It
 * writes each default only into a property that is still empty. It then puts two defaults into
 * case events and finally fills the four custom fields of each section from their own definitions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStatDataModel.BusinessLogic
{
    public static class DefaultCaseValuesHelper
    {
        public static void FillCase(ICaseEntity newCase)
        {
            // The map below reads newCase.Patient.Address, so Patient must also be non-null.
            if (newCase == null) throw new ArgumentNullException("newCase");

            // Keys are interface types, so reflection only sees properties declared on these
            // interfaces; GetProperties on an interface does not return members of interfaces it
            // extends.
            var caseEntitiesMap = new Dictionary<Type, IEntity>
            {
                {typeof (IPatientEntity), newCase.Patient},
                {typeof (IAddressEntity), newCase.Patient.Address},
                {typeof (IIncidentEntity), newCase.Incident},
                {typeof (IOutcomeEntity), newCase.Outcome},
                {typeof (ICardiacEntity), newCase.Cardiac}
            };

            // Holds only predefined fields whose definition has a default selection item, keyed by
            // field and valued with that item's Text.
            Dictionary<DataEntryField, string> defaultValues = GetPredefinedDefaultValues(newCase.RepositorySession);

            var fieldDefinitionAttributeType = typeof (HasFieldDefinitionAttribute);
            // Pairs each interface type with each of its properties that carry
            // HasFieldDefinitionAttribute and keeps a pair only if its FieldId has a default. The
            // target object is looked up through the same map, so a property on IAddressEntity is
            // written on newCase.Patient.Address.
            List<DataEntryTarget> dataEntryTargets =
                caseEntitiesMap.Keys.SelectMany(
                    type =>
                        type.GetProperties().Where(pInfo => Attribute.IsDefined(pInfo, fieldDefinitionAttributeType)),
                    (type, propertyInfo) => new {type, propertyInfo})
                    .Select(
                        b => new {b, attribute = Attribute.GetCustomAttribute(b.propertyInfo, fieldDefinitionAttributeType) as HasFieldDefinitionAttribute})
                    .Where(b => defaultValues.ContainsKey(b.attribute.FieldId))
                    .Select(
                        b =>
                            new DataEntryTarget
                            {
                                FieldId = b.attribute.FieldId,
                                Property = b.b.propertyInfo,
                                Target = caseEntitiesMap[b.b.type],
                                DefaultValue = defaultValues[b.attribute.FieldId]
                            }).ToList();

            // With no defaults the target list is already empty and both event calls would do
            // nothing, so this check only skips work; custom fields are still filled below.
            if (defaultValues.Count != 0)
            {
                // Each target is a struct copied into the lambda, which is harmless because
                // ApplyDefaultValue only reads its own fields.
                dataEntryTargets.ForEach(t => t.ApplyDefaultValue());

                // The destination default is stored as the destination value of the sending-status
                // event, not as an entity property.
                FillEventBasedField(newCase, defaultValues, DataEntryField.Destination, EventType.EVENT_STATUS_SENDING,
                    EventValue.EV_EVENT_DESTINATION);
                // The transport vehicle default goes into the ambulance number value of the
                // transport-status event.
                FillEventBasedField(newCase, defaultValues, DataEntryField.TransportVehicle, EventType.EVENT_STATUS_TRANSPORT,
                    EventValue.EV_AMBULANCE_NUMBER);
            }

            // Runs even when no predefined default exists, because custom field defaults come from
            // separate definitions.
            FillCustomFields(newCase);
        }

        /// <summary>
        /// Walks every DataEntryField value and asks configuration only about predefined ones. Each
        /// predefined field must have a definition, since its result is dereferenced without a
        /// check.
        /// </summary>
        private static Dictionary<DataEntryField, string> GetPredefinedDefaultValues(IRepositorySession repositorySession)
        {
            Dictionary<DataEntryField, string> result = new Dictionary<DataEntryField, string>();
            foreach (DataEntryField field in Enum.GetValues(typeof(DataEntryField)).Cast<DataEntryField>())
            {
                if (field.IsPredefinedField())
                {
                    ISelectionItemEntity defaultSelItem = repositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(field).GetDefaultSelectionItem();
                    if (defaultSelItem != null)
                    {
                        result.Add(field, defaultSelItem.Text);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Does nothing unless the field has a default. Otherwise it takes the first event of the
        /// given type, or creates one, then gets or creates the value of the given type. A case
        /// that lacks the event therefore gains one whenever this default is configured. The
        /// default is written only into an empty value string.
        /// </summary>
        private static void FillEventBasedField(ICaseEntity caseEntity, Dictionary<DataEntryField, string> defaultValues, DataEntryField fieldId, EventType eventType,
                                                EventValue valueType)
        {
            if (defaultValues.ContainsKey(fieldId))
            {
                ICaseEventEntity caseEvent = (caseEntity.Events.FirstOrDefault(e => e.Type == eventType) ?? caseEntity.Events.CreateNew(eventType));
                IEventValueEntity eventValue = caseEvent.Values.GetByTypeOrCreateNew(valueType);

                if (string.IsNullOrEmpty(eventValue.ValueString))
                {
                    eventValue.ValueString = defaultValues[fieldId];
                }
            }
        }

        /// <summary>
        /// Fills three custom fields for each of four sections: patient, response (held on
        /// Incident), cardiac and outcome.
        /// </summary>
        private static void FillCustomFields(ICaseEntity newCase)
        {
            FillPatientCustomField(newCase, CustomPatientField.Field1);
            FillPatientCustomField(newCase, CustomPatientField.Field2);
            FillPatientCustomField(newCase, CustomPatientField.Field3);

            FillResponseCustomField(newCase, CustomResponseField.Field1);
            FillResponseCustomField(newCase, CustomResponseField.Field2);
            FillResponseCustomField(newCase, CustomResponseField.Field3);

            FillCardiacCustomField(newCase, CustomCardiacField.Field1);
            FillCardiacCustomField(newCase, CustomCardiacField.Field2);
            FillCardiacCustomField(newCase, CustomCardiacField.Field3);

            FillOutcomeCustomField(newCase, CustomOutcomeField.Field1);
            FillOutcomeCustomField(newCase, CustomOutcomeField.Field2);
            FillOutcomeCustomField(newCase, CustomOutcomeField.Field3);
        }

        private static void FillPatientCustomField(ICaseEntity newCase, CustomPatientField customPatientField)
        {
            FillCustomField(newCase.RepositorySession, newCase.Patient.GetCustomField(customPatientField), customPatientField.ToDataEntryFieldId());
        }

        private static void FillResponseCustomField(ICaseEntity newCase, CustomResponseField customResponseField)
        {
            // Response custom fields live on the Incident entity.
            FillCustomField(newCase.RepositorySession, newCase.Incident.GetCustomField(customResponseField), customResponseField.ToDataEntryFieldId());
        }

        private static void FillCardiacCustomField(ICaseEntity newCase, CustomCardiacField customCardiacField)
        {
            FillCustomField(newCase.RepositorySession, newCase.Cardiac.GetCustomField(customCardiacField), customCardiacField.ToDataEntryFieldId());
        }

        private static void FillOutcomeCustomField(ICaseEntity newCase, CustomOutcomeField customOutcomeField)
        {
            FillCustomField(newCase.RepositorySession, newCase.Outcome.GetCustomField(customOutcomeField), customOutcomeField.ToDataEntryFieldId());
        }

        /// <summary>
        /// Replaces only a null or empty value. The default comes from the custom field definition
        /// for the DataEntryField that the section-specific enum maps to.
        /// </summary>
        private static void FillCustomField(IRepositorySession repositorySession, ICustomFieldValue customFieldValue, DataEntryField fieldId)
        {
            if (string.IsNullOrEmpty(customFieldValue.Value))
            {
                customFieldValue.Value = repositorySession.ConfigurationAccessor.GetCustomFieldDefinition(fieldId).DefaultValue;
            }
        }

        /// <summary>
        /// Ties one reflected property to the object it belongs to and to the default text for its
        /// field.
        /// </summary>
        internal struct DataEntryTarget
        {
            public DataEntryField FieldId { get; set; }
            public PropertyInfo Property { get; set; }
            public IEntity Target { get; set; }
            public string DefaultValue { get; set; }

            public void ApplyDefaultValue()
            {
                // The cast requires the attributed property to be a string; a property of another
                // type would throw InvalidCastException here. Null and empty both count as unset.
                if (string.IsNullOrEmpty((string) Property.GetValue(Target, null)))
                {
                    Property.SetValue(Target, DefaultValue, null);
                }
            }
        }
    }
}

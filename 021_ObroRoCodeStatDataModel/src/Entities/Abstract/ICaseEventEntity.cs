/*
 * Declares the COM-visible contract for one event recorded in a case. It covers the event's type,
 * device and adjusted times, note, waveform flag and provider, along with nested value and vital
 * lists. Events link to reports through ReportBindings, and several members query those links or
 * the event's CPR meaning. A family of typed getters reads single values keyed by EventValue, with
 * a default supplied by the caller.
 */
using System;

using ObroRo.Interop.LifenetInterfaceDefs;

using System.Runtime.InteropServices;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Structures;
using ObroRo.CodeStatDataModel.Utils;

using ObroRo.CodeStatDataModel.Utils.Attributes;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Templates.Abstract;

namespace ObroRo.CodeStatDataModel.Entities.Abstract {

    [Guid("26699772-9A12-4BC0-824C-D43BF3EF0F15")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaseEventEntity : IWritableEntity, IWritableEntityEvents, IEntityWithId
    {

        ICaseEventEntity CreateCopy(ICaseEntity parentCaseForCopy);

        /// <summary>
        /// Type has no setter on this interface; the event list's CreateNew and
        /// CreateNewReportBound take an EventType as an argument instead.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        EventType Type { get; }

        [LabeledField(FieldLabel.CaseEventDeviceTime)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        ComNullableDateTime DeviceTime { get; set; }
        
        [EntityProperty(EntityPropertyCategory.Primary)]
        Int32 DeviceEventId { get; set; }
        
        [EntityProperty(EntityPropertyCategory.Calculated)]
        ComNullableDateTime AdjustedTime { get; set; }

        [LabeledField(FieldLabel.CaseEventIncludeWaveform)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        Boolean IncludeWaveform { get; set; }

        [LabeledField(FieldLabel.CaseEventNote)]
        [EntityProperty(EntityPropertyCategory.Primary)]
        String Note { get; set; }

        [EntityCollectionProperty(typeof(IEventValueEntity))]
        IEventValueList Values { get; set; }

        [EntityCollectionProperty(typeof(IEventVitalEntity))]
        IEventVitalList Vitals { get; set; }

        /// <summary>
        /// Stored as a ReferencingEntityId tagged ReferencingId, not as an
        /// IDevicePatientRecordEntity; FindOwningDevicePatientRecord is the member that returns an
        /// entity.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.ReferencingId)]
        ReferencingEntityId DevicePatientRecordId { get; set; }

        bool IsPrimaryEventOfReport(IReportEntity report);

        bool IsBoundToReport(IReportEntity report);

        /// <summary>
        /// ProviderId is bound to the IEventProviderEntity selection list with the
        /// AllowAnyValuesAndAutoAddToSelectionItemList setting, and it also carries a configurable
        /// label.
        /// </summary>
        [EntityProperty(EntityPropertyCategory.Primary)]
        [BoundToSelectionItemList(
            typeof(IEventProviderEntity),
            SelectionItemCategory.None,
            AllowedValues.AllowAnyValuesAndAutoAddToSelectionItemList
        )]
        [LabeledField(FieldLabel.CaseEventProviderId)]
        String ProviderId { get; set; }

        /// <summary>
        /// The collection attribute names ReferencingEntityId as the element type, so the bindings
        /// hold report ids rather than report entities.
        /// </summary>
        [EntityCollectionProperty(typeof(ReferencingEntityId))]
        IReportBindingList ReportBindings { get; set; }

        IReportEntity GetSingleBoundReport();

        String GetLabel();

        String GetLabelExtension();
        
        String GetFullSingleLineLabel();

        [EntityProperty(EntityPropertyCategory.Template)]
        IEventEntityTemplate Template { get; }

        [EntityProperty(EntityPropertyCategory.ParentEntity)]
        ICaseEntity ParentCase { get; }

        /// <summary>
        /// GetCPRMeaning, CanDisableCPRMeaning and DisableCPRMeaning belong together;
        /// DisableCPRMeaning takes a Boolean, so a single call both sets and clears the disabled
        /// state.
        /// </summary>
        EventCPRMeaning GetCPRMeaning();

        Boolean CanDisableCPRMeaning();

        IDevicePatientRecordEntity FindOwningDevicePatientRecord();

        void DisableCPRMeaning(Boolean disable);

        /// <summary>
        /// The value getters differ only in their return type; GetFormattedEventVitalOrDefault
        /// below reads vitals, though its key is also typed EventValue.
        /// </summary>
        String GetStringEventValueOrDefault(
            EventValue valueType,
            String defaultValue
        );

        Boolean GetBooleanEventValueOrDefault(
            EventValue valueType,
            Boolean defaultValue
        );

        Int32 GetInt32EventValueOrDefault(
            EventValue valueType,
            Int32 defaultValue
        );

        String GetFormattedEventValueOrDefault(
            EventValue valueType,
            String defaultValue
        );

        String GetFormattedEventVitalOrDefault(
            EventValue vitalType,
            String defaultValue
        );

        [EntityProperty(EntityPropertyCategory.Calculated)]
        bool IsHidden { get; }
    }
}

/*
 * Holds editable copies of a case event's fields and a map of pending value edits, then writes
 * them back to the data model. The constructor snapshots the event, field view models push value
 * edits through ModifyEventValue, and UpdateEvent applies everything inside one editing scope.
 * When the type was changed, UpdateEvent first replaces the event with a new one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.EventEdit
{
    public class EventEditor
    {
        private readonly ICaseEventEntity _caseEvent;   
        /// <summary>
        /// Pending value edits keyed by value type; a later edit of the same type replaces the
        /// earlier one, and nothing here reaches the event until UpdateEvent.
        /// </summary>
        private readonly Dictionary<EventValue, IConvertible> _eventValues;

        public EventEditor(ICaseEventEntity caseEvent)
        {
            _caseEvent = caseEvent;        
            _eventValues = new Dictionary<EventValue, IConvertible>();

            EventType = caseEvent.Type;
            DateString = CSDateTimeToDateStringConverter.Convert(caseEvent.AdjustedTime);
            TimeString = CSDateTimeToTimeStringConverter.Convert(caseEvent.AdjustedTime);
            ProviderId = caseEvent.ProviderId;
            Note = caseEvent.Note;
            IncludeWaveform = _caseEvent.IncludeWaveform;
            DisableCPRAnnotation = _caseEvent.GetCPRMeaning() == EventCPRMeaning.Disabled;
        }


        public ICaseEventEntity OriginalEvent
        {
            get { return _caseEvent; }
        }

        public string DateString { get; private set; }

        public string TimeString { get; private set; }

        public string ProviderId { get; set; }

        public string Note { get; set; }

        public EventType EventType { get; set; }

        public bool IncludeWaveform { get; set; }

        public bool DisableCPRAnnotation { get; set; }

        public bool IsEventEditable
        {
            get
            {
                return CheckIsEventEditable(_caseEvent);
            }
        }

        /// <summary>
        /// Editable means one of four categories: Medication, Procedure, CPRAnnotation or
        /// UserAnnotation; any other category returns false.
        /// </summary>
        private static bool CheckIsEventEditable(ICaseEventEntity caseEvent)
        {
            EventCategory category = caseEvent.Template.Category;
            return ((category == EventCategory.Medication) ||
                ((category == EventCategory.Procedure) ||
                ((category == EventCategory.CPRAnnotation) || 
                (category == EventCategory.UserAnnotation))));              
        }

        public void ClearEventValues()
        {
            _eventValues.Clear();
        }

        public void ModifyEventValue(EventValue valueType, IConvertible newValue)
        {
            _eventValues[valueType] = newValue;
        }

        public bool CanUpdateEvent()
        {
            return EventType != Interop.LifenetInterfaceDefs.EventType.Unknown;
        }

        public ICaseEventEntity UpdateEvent()
        {
            if (!CanUpdateEvent())
            {
                throw new InvalidOperationException();
            }

            // A changed type is not applied in place: a new event of the chosen type is created in
            // the same case and the original is deleted, so the result may differ from
            // OriginalEvent.
            bool isNewEvent = EventType != _caseEvent.Type;
            ICaseEventEntity eventToUpdate = isNewEvent ?
                _caseEvent.ParentCase.Events.CreateNew(EventType) : _caseEvent;

            if (isNewEvent)
            {
                _caseEvent.ParentCase.Events.Delete(_caseEvent);
            }            

            // Field, value, waveform and CPR settings are applied within one editing scope,
            // disposed when the block ends; the create and delete above happen before it opens.
            using (eventToUpdate.EntityTreeManager.StartEditing()) 
            {
                SetEventFields(eventToUpdate, isNewEvent);
                // Value edits are skipped for device events and for categories outside the
                // editable set, even when field view models recorded them.
                if (!eventToUpdate.Template.IsDeviceEvent && CheckIsEventEditable(eventToUpdate))
                {
                    SetEventValues(eventToUpdate);
                }
                eventToUpdate.IncludeWaveform = IncludeWaveform;
                // The CPR flag is only written when the event reports it can disable its CPR
                // meaning; otherwise the checkbox value is ignored.
                if (eventToUpdate.CanDisableCPRMeaning())
                {
                    eventToUpdate.DisableCPRMeaning(DisableCPRAnnotation);
                }
            }

            return eventToUpdate;
        }

        private void SetEventFields(ICaseEventEntity eventToUpdate, bool isNewEvent)
        {
            if (isNewEvent)
            {
                // A replacement event takes the original's device time, patient record id and
                // report bindings, none of which this editor exposes for editing.
                eventToUpdate.DeviceTime = _caseEvent.DeviceTime;
                eventToUpdate.DevicePatientRecordId = _caseEvent.DevicePatientRecordId;
                eventToUpdate.ReportBindings = _caseEvent.ReportBindings;
            } 
            else if (eventToUpdate.Type == Interop.LifenetInterfaceDefs.EventType.NotBiphasic)
            {
                // For a NotBiphasic event kept in place, a changed compressor value deletes the
                // stored force, breath and shock values; "A" stored against "B" edited triggers
                // this, equal strings do not.
                string compressor = eventToUpdate.GetStringEventValueOrDefault(EventValue.CprCompressorInProgress, string.Empty);
                IConvertible compressorEdit;
                if (_eventValues.TryGetValue(EventValue.CprCompressorInProgress, out compressorEdit) &&
                    compressor != ConvertEventValue<string>(compressorEdit))
                {
                    ClearCprSpecificValues(eventToUpdate);
                }
            }

            // Surrounding whitespace is dropped, and an empty result skips the provider lookup and
            // stores an empty id.
            string providerid = ProviderId.Trim();
            if (!string.IsNullOrEmpty(providerid))
            {
                IConfigurationAccessor configuration = eventToUpdate.RepositorySession.ConfigurationAccessor;
                // The providers are synchronized before the lookup, so it sees the stored list,
                // and after it, so that a provider it created is stored.
                configuration.SynchronizeProviders(SynchronizationOptions.Default);
                // The id returned by the provider list replaces the typed text, so the event
                // stores the id of a matched or newly created provider.
                providerid = configuration.EventProviders.GetExistingOrCreateNew(ProviderId).ProviderId;
                configuration.SynchronizeProviders(SynchronizationOptions.Default);
            }
            eventToUpdate.ProviderId = providerid;
            ProviderId = providerid;

            eventToUpdate.Note = Note;
        }

        private void SetEventValues(ICaseEventEntity eventToUpdate)
        {      
            foreach (KeyValuePair<EventValue, IConvertible> kvp in _eventValues)
            {
                // Edits for value types the target template does not list are skipped, for example
                // ones recorded for the previous type after a type change.
                if (eventToUpdate.Template.Values.Contains(kvp.Key))
                {
                    IEventValueEntity eventValue = eventToUpdate.Values.GetByTypeOrCreateNew(kvp.Key);
                    // NotBiphasic events accept only the compressor value, stored as text; any
                    // other edited value for that type is dropped.
                    if (eventToUpdate.Type == Interop.LifenetInterfaceDefs.EventType.NotBiphasic)
                    {
                        if (kvp.Key == EventValue.CprCompressorInProgress)
                        {
                            eventValue.ValueString = kvp.Value.ToString();                            
                        }
                    }
                    else
                    {
                        // Each edit is converted to the value's data type with the current
                        // culture; an edit "12" for an Int32 value becomes 12.0, and an unknown
                        // data type throws.
                        switch (eventValue.Template.DataType)
                        {
                            case EventValueDataType.Boolean:
                                eventValue.ValueBoolean = ConvertEventValue<bool>(kvp.Value);
                                break;

                            case EventValueDataType.String:
                                eventValue.ValueString = ConvertEventValue<string>(kvp.Value);
                                break;

                            case EventValueDataType.Int32:
                                eventValue.ValueInt32InConfiguredUnits = ConvertEventValue<double>(kvp.Value);
                                break;

                            default:
                                throw new InvalidOperationException();
                        }
                    }
                }
            }
        }

        private static void ClearCprSpecificValues(ICaseEventEntity caseEvent)
        {
            if (caseEvent.Type != Interop.LifenetInterfaceDefs.EventType.NotBiphasic)
            {
                return;
            }

            DeleteEventValue(caseEvent, EventValue.CprForceValue);
            DeleteEventValue(caseEvent, EventValue.CprAtleastOneBreath);
            DeleteEventValue(caseEvent, EventValue.CprAtleastOneShockFor3m);
        }

        private static void DeleteEventValue(ICaseEventEntity caseEvent, EventValue eventValue)
        {
            IEventValueEntity entity = caseEvent.Values.ByType(eventValue);
            if (entity != null)
            {
                caseEvent.Values.Delete(entity);
            }
        }

        /// <summary>
        /// Uses IConvertible.ToType with the current culture, so "True" becomes true for bool, and
        /// text that does not fit the target type throws.
        /// </summary>
        private static T ConvertEventValue<T>(IConvertible value) where T : IConvertible
        {
            return (T)value.ToType(typeof(T), CultureInfo.CurrentCulture);
        }
    }
}

/*
 * Keeps one numbered responder's data for an incident in step with the incident model, for a data
 * entry view. Vehicle, type and dispatch status are read from and written to a responder entity
 * found by responder number. The three times are read from and written to the incident's event
 * list, filtered by that number. Each setter first updates its field and then calls
 * SynchronizeResponderEntity, which creates the responder entity once any value is present and
 * deletes it once every value is empty. When the incident events change, the times are re-read and
 * a change is announced for each of them. Vehicle validation text comes from whoever handles
 * CheckVehicleIdValue.
 */
using System;
using System.Collections.Generic;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CSS.ToolBox;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
    /// <summary>
    /// ViewModel to manage a view showing responder information.
    /// </summary>
    public class ResponderViewModel : ViewModelBase
    {
        private readonly IIncidentEntity _incidentEntity;
        private readonly ResponderNumber m_responderNumber;
        /// <summary>
        /// Null when the incident has no responder with this number; it is created and deleted as
        /// values are filled in and cleared.
        /// </summary>
        private IResponderEntity _responderEntity;

        /// <summary>
        /// Starts empty and stays empty when no responder entity exists at construction.
        /// </summary>
        private string _vehicleId = string.Empty;
        private string _type = string.Empty;
        private string _dispatchStatus = string.Empty;
        /// <summary>
        /// These three times are never stored on the responder entity; UpdateEventTimes reads them
        /// from the incident events.
        /// </summary>
        private DateTime? _dispatchTime;
        private DateTime? _arriveScene;
        private DateTime? _arrivePatient;
        /// <summary>
        /// Read from the configuration once, at construction; later configuration changes are not
        /// picked up.
        /// </summary>
        private readonly string _defaultVehicle;
        private readonly string _defaultType;
        private readonly string _defaultDispatchStatus;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="incidentEntity">IIncidentEntity contains data about the responder.</param>
        /// <param name="responderNumber">The number of the responder.</param>
        /// <param name="title">Label to display for this section.</param>
        public ResponderViewModel(IIncidentEntity incidentEntity, ResponderNumber responderNumber, string title)
        {
            _incidentEntity = incidentEntity;
            m_responderNumber = responderNumber;
            // May return null, so every later write to the entity is guarded.
            _responderEntity = _incidentEntity.Responders.ByNumber(responderNumber);
            Title = title;

            var configurationAccessor = _incidentEntity.RepositorySession.ConfigurationAccessor;
            DataEntryFieldMetadata = new Dictionary<DataEntryField, DataEntryFieldMetadata>
            {
                {DataEntryField.ResponseVehicle, new DataEntryFieldMetadata(configurationAccessor,DataEntryField.ResponseVehicle )},
                {DataEntryField.ResponderType, new DataEntryFieldMetadata(configurationAccessor,DataEntryField.ResponderType)},
                {DataEntryField.StatusAtDispatch, new DataEntryFieldMetadata(configurationAccessor,DataEntryField.StatusAtDispatch)},

            };
            if (_responderEntity != null)
            {
                _vehicleId = _responderEntity.Vehicle;
                _type = _responderEntity.ResponderType;
                _dispatchStatus = _responderEntity.StatusAtDispatch;
            }
            UpdateEventTimes();
            // Subscribed only after the first time read, so the fields hold current values before
            // any change notice arrives; the weak handler is tied to this instance.
            _incidentEntity.IncidentEvents.Changed += new EventHandler<ChangedEventArgs>(IncidentEventsOnChanged).AsWeakHandler(this);
            _defaultVehicle = GetFieldDefaultValue(DataEntryField.ResponseVehicle);
            _defaultType = GetFieldDefaultValue(DataEntryField.ResponderType);
            _defaultDispatchStatus = GetFieldDefaultValue(DataEntryField.StatusAtDispatch);
        }

        /// <summary>
        /// Gets the data entry field metadata.
        /// </summary>
        /// <value>The data entry field metadata.</value>
        public IDictionary<DataEntryField, DataEntryFieldMetadata> DataEntryFieldMetadata { get; private set; }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; private set; }

        /// <summary>
        /// Gets or sets the vehicle id.
        /// </summary>
        /// <value>The vehicle id.</value>
        [DependsOnProperty("ArriveScene")]
        [DependsOnProperty("ArrivePatient")]
        [DependsOnProperty("DispatchTime")]
        [DependsOnProperty("DispatchStatus")]
        [DependsOnProperty("Type")]
        public string VehicleId
        {
            get { return _vehicleId; }
            set
            {
                // The body runs only when the value really changed. The field is set before
                // syncing, so IsEmpty already sees the new value. Example: with all values empty
                // and no entity, setting "A" makes IsEmpty false, so an entity is created and then
                // receives "A". Clearing the last value deletes the entity, and the write is
                // skipped.
                if (ChangeRefProperty("VehicleId", ref _vehicleId, value))
                {
                    SynchronizeResponderEntity();
                    if (_responderEntity != null)
                    {
                        _responderEntity.Vehicle = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
            get { return _type; }
            set
            {
                if (ChangeRefProperty("Type", ref _type, value))
                {
                    SynchronizeResponderEntity();
                    if (_responderEntity != null)
                    {
                        _responderEntity.ResponderType = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the status at dispatch.
        /// </summary>
        /// <value>The status at dispatch.</value>
        public string DispatchStatus
        {
            get { return _dispatchStatus; }
            set
            {
                if (ChangeRefProperty("DispatchStatus", ref _dispatchStatus, value))
                {
                    SynchronizeResponderEntity();
                    if (_responderEntity != null)
                    {
                        _responderEntity.StatusAtDispatch = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the dispatch time.
        /// </summary>
        /// <value>The dispatch time.</value>
        public DateTime? DispatchTime
        {
            get { return _dispatchTime; }
            set
            {
                if (ChangeNullableProperty("DispatchTime", ref _dispatchTime, value))
                {
                    SynchronizeResponderEntity();
                    // The time goes to the incident event of this type for this responder number,
                    // not to the responder entity, so a set value comes back through the event
                    // list.
                    var evTime = DateTimeHelper.ConvertTimeToDateTime(_incidentEntity.ParentCase, _dispatchTime);
                    DateTimeHelper.SetDateTime(evTime, _incidentEntity.IncidentEvents, EventType.EVENT_TYPE_INCIDENT_DISPATCH, m_responderNumber);
                }
            }
        }

        /// <summary>
        /// Gets the arrive scene.
        /// </summary>
        /// <value>The arrive scene.</value>
        public DateTime? ArriveScene
        {
            get { return _arriveScene; }
            set
            {
                if (ChangeNullableProperty("ArriveScene", ref _arriveScene, value))
                {
                    SynchronizeResponderEntity();
                    var evTime = DateTimeHelper.ConvertTimeToDateTime(_incidentEntity.ParentCase, _arriveScene);
                    DateTimeHelper.SetDateTime(evTime, _incidentEntity.IncidentEvents, EventType.EVENT_TYPE_INCIDENT_AT_SCENE, m_responderNumber);
                }
            }
        }

        /// <summary>
        /// Gets the arrive patient.
        /// </summary>
        /// <value>The arrive patient.</value>
        public DateTime? ArrivePatient
        {
            get { return _arrivePatient; }
            set
            {
                if (ChangeNullableProperty("ArrivePatient", ref _arrivePatient, value))
                {
                    SynchronizeResponderEntity();
                    var evTime = DateTimeHelper.ConvertTimeToDateTime(_incidentEntity.ParentCase, _arrivePatient);
                    DateTimeHelper.SetDateTime(evTime, _incidentEntity.IncidentEvents, EventType.EVENT_TYPE_INCIDENT_AT_PATIENT, m_responderNumber);
                }
            }
        }

        /// <summary>
        /// Returns the default value for the VehicleId field defined in the configuration
        /// </summary>
        public string DefaultVehicle
        {
            get { return _defaultVehicle; }
        }

        /// <summary>
        /// Returns the default value for the Type field defined in the configuration
        /// </summary>
        public string DefaultType
        {
            get { return _defaultType; }
        }

        /// <summary>
        ///  Returns the default value for the DispatchCode field defined in the configuration
        /// </summary>
        public string DefaultDispatchStatus
        {
            get { return _defaultDispatchStatus; }
        }

        /// <summary>
        /// Supplies the error text for VehicleId. With several handlers, only the last one's return
        /// value is used.
        /// </summary>
        public event Func<object, EventArgs, string> CheckVehicleIdValue;

        private string OnCheckVehicleIdValuesEvent()
        {
            var handler = CheckVehicleIdValue;
            if (handler != null)
            {
                return handler(this, EventArgs.Empty);
            }
            // A handler must be attached before the view asks for VehicleId errors, or this
            // throws.
            throw new NullReferenceException();
        }

        /// <summary>
        /// Column error lookup: only VehicleId is checked, through the event; every other column
        /// returns null, meaning no error.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "VehicleId": return OnCheckVehicleIdValuesEvent();
                }
                return null;
            }
        }


        /// <summary>
        /// Fields are refreshed directly rather than through the setters, so nothing is written
        /// back to the events. The final sync then creates or deletes the entity if the new times
        /// change whether the responder is empty.
        /// </summary>
        private void IncidentEventsOnChanged(object sender, ChangedEventArgs e)
        {
            UpdateEventTimes();
            NotifyPropertyChanged("DispatchTime");
            NotifyPropertyChanged("ArriveScene");
            NotifyPropertyChanged("ArrivePatient");
            SynchronizeResponderEntity();
        }

        private void UpdateEventTimes()
        {
            // Each call filters the incident events again by responder number and takes the time
            // for one event type; a missing event gives null.
            _dispatchTime = _incidentEntity.IncidentEvents.SelectByResponderNumber(m_responderNumber).GetEventDateTime(EventType.EVENT_TYPE_INCIDENT_DISPATCH);
            _arriveScene = _incidentEntity.IncidentEvents.SelectByResponderNumber(m_responderNumber).GetEventDateTime(EventType.EVENT_TYPE_INCIDENT_AT_SCENE);
            _arrivePatient = _incidentEntity.IncidentEvents.SelectByResponderNumber(m_responderNumber).GetEventDateTime(EventType.EVENT_TYPE_INCIDENT_AT_PATIENT);
        }

        /// <summary>
        /// Announces a VehicleId change without changing the stored value, so bindings re-read it.
        /// </summary>
        internal void NotifyVehicleIdChanged()
        {
            NotifyPropertyChanged("VehicleId");
        }

        /// <summary>
        /// Reads through the properties. Null and "" both count as empty; any one time or text
        /// makes the responder non-empty.
        /// </summary>
        public bool IsEmpty()
        {
            return string.IsNullOrEmpty(VehicleId)
                && string.IsNullOrEmpty(Type)
                && string.IsNullOrEmpty(DispatchStatus)
                && DispatchTime == null
                && ArriveScene == null
                && ArrivePatient == null;
        }

        private void SynchronizeResponderEntity()
        {
            // When neither branch applies, the entity already matches the values and nothing
            // changes.
            if (IsEmpty() && _responderEntity != null)
            {
                _incidentEntity.Responders.Delete(_responderEntity);
                _responderEntity = null;
            }
            else if (!IsEmpty() && _responderEntity == null)
            {
                _responderEntity = _incidentEntity.Responders.CreateNew(m_responderNumber);
            }
        }

        private string GetFieldDefaultValue(DataEntryField field)
        {
            var itemEntity = _incidentEntity.RepositorySession.ConfigurationAccessor.GetPredefinedFieldDefinition(field).GetDefaultSelectionItem();

            // Gives "" when the field has no default selection item, so the default properties
            // never return null.
            return itemEntity == null ? string.Empty : itemEntity.Text;
        }

    }
}

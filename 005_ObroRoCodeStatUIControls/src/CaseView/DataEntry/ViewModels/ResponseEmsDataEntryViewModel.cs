/*
 * Backs an EMS response data-entry form with the incident's parent case events, exposing transport
 * vehicle and destination text plus depart-scene and arrive-destination times. Vehicle and depart
 * time live on the PatientTransported_50001 event, and destination and arrival time live on
 * PatientTransported_50002. The string properties read and write event values directly. The two
 * times are cached in fields, which the setters write through to the events and UpdateEventTimes
 * refills. A weak Changed handler on the case events reloads the cache and notifies both times, so
 * edits made elsewhere reach bound views.
 */
using System;
using System.Linq;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CSS.ToolBox;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
    internal sealed class ResponseEmsDataEntryViewModel : ResponseDataEntryViewModel
    {
        /// <summary>
        /// Cached copies of the two event times; setters write through to the events and
        /// UpdateEventTimes refills them.
        /// </summary>
        private DateTime? _departSceneTime;
        private DateTime? _arriveDestinationTime;

        #region ctor

        public ResponseEmsDataEntryViewModel(IIncidentEntity incidentEntity)
            : base(incidentEntity)
        {
            DisplayName = LocalizableCaseViewStrings.DataEntryResponseSection;
            // Fill the cache before any binding reads the time properties.
            UpdateEventTimes();
            // Weak Event Handle so the VM can be GarbageCollected
            IncidentEntity.ParentCase.Events.Changed += new EventHandler<ChangedEventArgs>(Events_OnChanged).AsWeakHandler(this);
        }

        #endregion

        #region Viewmodel Properties

        public string TransportVehicle
        {
            get
            {
                // Yields String.Empty when the case has no such event value.
                return IncidentEntity.ParentCase.Events.GetStringEventValueOrDefault(EventType.PatientTransported_50001, EventValue.TransportVehicle, String.Empty);
            }
            set
            {
                using (IncidentEntity.EntityTreeManager.StartEditing())
                {
                    // Reuses the first event of this type or creates one, so the first assignment
                    // adds the event and value before the comparison below.
                    var transportedEvt = IncidentEntity.ParentCase.Events.FirstOrDefault(e => e.Type == EventType.PatientTransported_50001) ?? IncidentEntity.ParentCase.Events.CreateNew(EventType.PatientTransported_50001);
                    var vehicleVal = transportedEvt.Values.GetByTypeOrCreateNew(EventValue.TransportVehicle);

                    // Notify only on a real change to the stored string.
                    if (vehicleVal.ValueString != value)
                    {
                        vehicleVal.ValueString = value;
                        NotifyPropertyChanged("TransportVehicle");
                    }
                }
            }
        }

        public string Destination
        {
            get
            {
                return IncidentEntity.ParentCase.Events.GetStringEventValueOrDefault(EventType.PatientTransported_50002, EventValue.TransportDest, String.Empty);
            }
            set
            {
                using (IncidentEntity.EntityTreeManager.StartEditing())
                {
                    var arrivedDestEvt = IncidentEntity.ParentCase.Events.FirstOrDefault(e => e.Type == EventType.PatientTransported_50002) ?? IncidentEntity.ParentCase.Events.CreateNew(EventType.PatientTransported_50002);
                    var destinationVal = arrivedDestEvt.Values.GetByTypeOrCreateNew(EventValue.TransportDest);
                    if (destinationVal.ValueString != value)
                    {
                        destinationVal.ValueString = value;
                        NotifyPropertyChanged("Destination");
                    }
                }
            }
        }

        public DateTime? DepartSceneTime
        {
            get
            {
                return _departSceneTime;
            }
            set
            {
                // The event is written only when ChangeNullableProperty returns true, after the
                // field already holds the new value.
                if (ChangeNullableProperty("DepartSceneTime", ref _departSceneTime, value))
                {
                    var convertedDateTime = DateTimeHelper.ConvertTimeToDateTime(IncidentEntity.ParentCase, _departSceneTime);
                    convertedDateTime.SetDateTime(IncidentEntity.ParentCase.Events, EventType.PatientTransported_50001);
                }
            }
        }

        public DateTime? ArriveDestinationTime
        {
            get
            {
                return _arriveDestinationTime;
            }
            set
            {
                if (ChangeNullableProperty("ArriveDestinationTime", ref _arriveDestinationTime, value))
                {
                    var convertedDateTime = DateTimeHelper.ConvertTimeToDateTime(IncidentEntity.ParentCase, _arriveDestinationTime);
                    convertedDateTime.SetDateTime(IncidentEntity.ParentCase.Events, EventType.PatientTransported_50002);
                }
            }
        }

        #endregion

        /// <summary>
        /// Refills the fields directly rather than through the setters, so nothing is written back,
        /// and notifies both times whatever changed.
        /// </summary>
        private void Events_OnChanged(object sender, ChangedEventArgs e)
        {
            UpdateEventTimes();
            NotifyPropertyChanged("DepartSceneTime");
            NotifyPropertyChanged("ArriveDestinationTime");
        }

        private void UpdateEventTimes()
        {
            _departSceneTime = IncidentEntity.ParentCase.Events.GetEventDateTime(EventType.PatientTransported_50001);
            _arriveDestinationTime = IncidentEntity.ParentCase.Events.GetEventDateTime(EventType.PatientTransported_50002);
        }

        protected override void UpdateDateOfAllRelatedTimeControls()
        {
            // Assigning through the setters converts each time against the parent case and stores
            // it on its event when it changed; each responder's ArrivePatient is handled the same
            // way before the base class runs.
            DepartSceneTime = DateTimeHelper.ConvertTimeToDateTime(IncidentEntity.ParentCase, DepartSceneTime);
            ArriveDestinationTime = DateTimeHelper.ConvertTimeToDateTime(IncidentEntity.ParentCase, ArriveDestinationTime);
            foreach (var responderVm in Responders)
            {
                responderVm.ArrivePatient = DateTimeHelper.ConvertTimeToDateTime(IncidentEntity.ParentCase, responderVm.ArrivePatient);
            }

            base.UpdateDateOfAllRelatedTimeControls();
        }
    }
}

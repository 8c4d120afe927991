/*
 * Abstract view model for the response section of case data entry. It hands the base class the
 * configuration accessor, the list of fields to show and the incident's three custom response
 * fields, then builds four responder view models and metadata for the custom fields. Call date and
 * call time are cached in two fields, both loaded from the incident's CallReceived event. Setting
 * either one writes the pair back through DateTimeHelper, re-dates the responders' dispatch and
 * arrival times, and raises CallDateTimeChanged. Responder vehicle ids are checked for duplicates
 * through the indexer, which CheckVehicleIdValue drives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using ObroRo.CSS.ToolBox;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Events;

namespace ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels
{
    public abstract class ResponseDataEntryViewModel : BaseDataEntryViewModel
    {
        /// <summary>
        /// incidentEntity must not be null and must already have a repository session, because its
        /// configuration accessor and custom fields are read while the base constructor arguments
        /// are evaluated, before this body runs.
        /// </summary>
        protected ResponseDataEntryViewModel(IIncidentEntity incidentEntity)
            : base(incidentEntity.RepositorySession.ConfigurationAccessor,
                /* remark: new order of fields as set by client
                 * 1. CallDate
                 * 2. CallTime
                 * 3. IncidentType
                 * 4. GeographicCode
                 * 5. Location = IncidentLocationDescription
                 * 6. LocationInsideFacility
                 * 7. Custom1
                 * 8. Custom2
                 * 9. Custom3
                 */

                new[]
                {
                    DataEntryField.CallDate,
                    DataEntryField.CallTime,
                    DataEntryField.IncidentType,
                    DataEntryField.IncidentGeographicCode,
                    DataEntryField.IncidentLocationType,
                    DataEntryField.LocationInsideFacility,
                    DataEntryField.CustomResponseField1,
                    DataEntryField.CustomResponseField2,
                    DataEntryField.CustomResponseField3,
                },

                incidentEntity.GetCustomField(CustomResponseField.Field1),
                incidentEntity.GetCustomField(CustomResponseField.Field2),
                incidentEntity.GetCustomField(CustomResponseField.Field3))
        {
            IncidentEntity = incidentEntity;

            // remark: ResponderViewModels will be also reloaded and saved during BaseDataEntryView::SaveCaseChangesToEntity()

            Responders = new ObservableCollection<ResponderViewModel>
            {
                new ResponderViewModel(IncidentEntity, ResponderNumber.Responder1,
                    LocalizableCaseViewStrings.Responder1),

                new ResponderViewModel(IncidentEntity, ResponderNumber.Responder2,
                    LocalizableCaseViewStrings.Responder2),

                new ResponderViewModel(IncidentEntity, ResponderNumber.Responder3,
                    LocalizableCaseViewStrings.Responder3),

                new ResponderViewModel(IncidentEntity, ResponderNumber.Responder4,
                    LocalizableCaseViewStrings.Responder4),
            };

            // because the procedure to check VehicleId is complex I will check handling only
            // one and then ask others to re-check VehicleId by raising field change

            foreach (var responder in Responders)
            {
                // The handler casts the sender to ResponderViewModel, so each responder must raise
                // this event with itself as the sender.
                responder.CheckVehicleIdValue +=
                    (sender, e) => CheckVehicleIdValue((ResponderViewModel)sender);
            }

            IConfigurationAccessor configurationAccessor = IncidentEntity.RepositorySession.ConfigurationAccessor;

            // Three metadata entries for the custom response fields, all built from the same
            // configuration accessor the base class receives.
            CustomDataEntryFieldMetadata = new List<DataEntryFieldMetadata>
            {
                new CustomDataEntryFieldMetadata(configurationAccessor, DataEntryField.CustomResponseField1),
                new CustomDataEntryFieldMetadata(configurationAccessor, DataEntryField.CustomResponseField2),
                new CustomDataEntryFieldMetadata(configurationAccessor, DataEntryField.CustomResponseField3),
            };

            // The cache is filled before subscribing, so the first values come from the stored
            // event rather than from a later change notification.
            UpdateEventTimes();
            IncidentEntity.IncidentEvents.Changed += new EventHandler<ChangedEventArgs>(IncidentEvents_OnChanged)
                .AsWeakHandler(this);
        }

        #region CallDateTimeChanged

        /// <summary>
        /// Raised when <see cref="CallDate"/> or <see cref="CallTime"/> has been changed.
        /// </summary>
        public event EventHandler CallDateTimeChanged;

        // remark: delayed controls validation depends on raising this event (CodedIncidentEventInfoViewModel)

        private void InvokeCallDateTimeChanged()
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler handler = CallDateTimeChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion CallDateTimeChanged

        #region Responders

        /// <summary>
        /// Gets collection of responders.
        /// </summary>
        public ObservableCollection<ResponderViewModel> Responders
        {
            get;
            private set;
        }

        #endregion Responders

        #region IncidentEntity (protected)

        protected IIncidentEntity IncidentEntity
        {
            get;
            private set;
        }

        #endregion IncidentEntity (protected)

        #region GeographicCode

        /// <summary>
        /// The same rule holds here and in LocationType, IncidentType and LocationInsideFacility:
        /// an equal value returns early, so neither the entity is written nor PropertyChanged
        /// raised. Comparison is the ordinal string ==, so a case-only change still counts as a
        /// change.
        /// </summary>
        public string GeographicCode
        {
            get
            {
                return IncidentEntity.IncidentGeographicCode;
            }

            set
            {
                if (value == IncidentEntity.IncidentGeographicCode)
                    return;

                IncidentEntity.IncidentGeographicCode = value;
                NotifyPropertyChanged("GeographicCode");
            }
        }

        #endregion GeographicCode

        #region LocationType

        public string LocationType
        {
            get
            {
                return IncidentEntity.IncidentLocationType;
            }

            set
            {
                if (value == IncidentEntity.IncidentLocationType)
                    return;

                IncidentEntity.IncidentLocationType = value;
                NotifyPropertyChanged("LocationType");
            }
        }

        #endregion LocationType

        #region IncidentType

        public string IncidentType
        {
            get
            {
                return IncidentEntity.IncidentType;
            }

            set
            {
                if (value == IncidentEntity.IncidentType)
                    return;

                IncidentEntity.IncidentType = value;
                NotifyPropertyChanged("IncidentType");
            }
        }

        #endregion IncidentType

        #region LocationInsideFacility

        public string LocationInsideFacility
        {
            get
            {
                return IncidentEntity.LocationInsideFacility;
            }

            set
            {
                if (value == IncidentEntity.LocationInsideFacility)
                    return;

                IncidentEntity.LocationInsideFacility = value;
                NotifyPropertyChanged("LocationInsideFacility");
            }
        }

        #endregion

        #region CallDate/CallTime

        private DateTime? _callDate;

        public DateTime? CallDate
        {
            get
            {
                return _callDate;
            }

            set
            {
                // The remaining steps run only when ChangeNullableProperty reports a change. The
                // event is written with the current _callTime as well, so setting the date alone
                // keeps the stored time. If that write raises IncidentEvents.Changed, the handler
                // reloads both cache fields from the stored event. Responder times are re-dated
                // before CallDateTimeChanged fires, so its listeners see updated values.
                if (ChangeNullableProperty("CallDate", ref _callDate, value))
                {
                    // remark: null is allowed

                    DateTimeHelper.SetDateTime(
                        _callDate, _callTime, IncidentEntity.IncidentEvents,
                        EventType.CallReceived, ResponderNumber.Unspecified);

                    UpdateDateOfAllRelatedTimeControls();
                    InvokeCallDateTimeChanged();
                }
            }
        }

        private DateTime? _callTime;

        public DateTime? CallTime
        {
            get
            {
                return _callTime;
            }

            set
            {
                // Mirrors CallDate: the pair is written together with the current _callDate, then
                // responder times are re-dated and CallDateTimeChanged is raised.
                if (ChangeNullableProperty("CallTime", ref _callTime, value))
                {
                    // remark: null is allowed

                    DateTimeHelper.SetDateTime(
                        _callDate, _callTime, IncidentEntity.IncidentEvents,
                        EventType.CallReceived, ResponderNumber.Unspecified);

                    UpdateDateOfAllRelatedTimeControls();
                    InvokeCallDateTimeChanged();
                }
            }
        }

        #endregion CallDate/CallTime

        #region IDataErrorInfo Members

        /// <summary>
        /// Gets the error message for the property with the given name.
        /// </summary>
        /// <param name="columnName">Column name to be validated</param>
        /// <returns>Error if input is bad.</returns>

        public override string this[string columnName]
        {
            get
            {
                // This branch relies on _currentResponderToNotify having been set by
                // CheckVehicleIdValue just before. The result is keyed to that responder's Title,
                // not to the name passed in.
                if (columnName == "VehicleId")
                {
                    // remark: handle only vehicle ids

                    string sender = _currentResponderToNotify.Title;
                    // A failure needs the current responder to be non-empty and some other
                    // non-empty responder to have an equal VehicleId. Example: Responder1 and
                    // Responder3 both hold "A12" and both are non-empty, so each fails when
                    // checked. If Responder3 is empty, both pass.
                    if (!_currentResponderToNotify.IsEmpty() && Responders.Any(responderViewModel =>
                        responderViewModel != _currentResponderToNotify &&
                        responderViewModel.VehicleId == _currentResponderToNotify.VehicleId &&
                        !responderViewModel.IsEmpty()))
                    {
                        return ValidationFailed(sender, LocalizableCaseViewStrings.RespondersVehicleIdIsDuplicated);
                    }

                    return ValidationSucceeded(sender);
                }

                // Date and time are validated as a pair, each check receiving the partner value
                // and name. Any other column falls through to the base indexer.
                if (columnName == "CallDate")
                    return VerifyDate(CallDate, CallTime, columnName, "CallTime");

                if (columnName == "CallTime")
                    return VerifyTime(CallTime, CallDate, columnName, "CallDate");

                return base[columnName];
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Changes to stored events bypass the setters, so the cache is reloaded and both
        /// properties are announced here.
        /// </summary>
        private void IncidentEvents_OnChanged(object sender, ChangedEventArgs e)
        {
            UpdateEventTimes();
            NotifyPropertyChanged("CallDate");
            NotifyPropertyChanged("CallTime");
        }

        private void UpdateEventTimes()
        {
            // Both fields receive the same DateTime? value. The date part and the time part are
            // read from whichever property the view binds.
            _callDate = _callTime = IncidentEntity.IncidentEvents.GetEventDateTime(EventType.CallReceived);
        }

        /// <summary>
        /// Updates times of all controls that are affected by notifying BE panel about change of CallDate/CallTime.
        /// </summary>

        protected virtual void UpdateDateOfAllRelatedTimeControls()
        {
            // Each responder's DispatchTime and ArriveScene are passed through
            // ConvertTimeToDateTime with the parent case and assigned back through the properties.
            // Derived classes may override to re-date more controls.
            foreach (ResponderViewModel responderViewModel in Responders)
            {
                responderViewModel.DispatchTime = DateTimeHelper.ConvertTimeToDateTime(
                    IncidentEntity.ParentCase, responderViewModel.DispatchTime);
                responderViewModel.ArriveScene = DateTimeHelper.ConvertTimeToDateTime(
                    IncidentEntity.ParentCase, responderViewModel.ArriveScene);
            }
        }

        private string CheckVehicleIdValue(ResponderViewModel responderViewModel)
        {
            // A null list means no notification round is running. If NotifyVehicleIdChanged leads
            // a responder back into this method, the nested call finds the list set, skips the
            // loop and only validates that responder. This prevents endless recursion. Iterating
            // over a ToList snapshot keeps the loop independent of changes to Responders.
            if (_respondersToNotify == null)
            {
                _respondersToNotify = Responders.ToList();

                foreach (ResponderViewModel responder in _respondersToNotify)
                {
                    responder.NotifyVehicleIdChanged();
                }

                _respondersToNotify = null;
            }

            // Set after the loop because nested calls overwrite it. The final check therefore
            // concerns the responder that started the round.
            _currentResponderToNotify = responderViewModel;
            return this["VehicleId"];
        }

        private List<ResponderViewModel> _respondersToNotify;
        private ResponderViewModel _currentResponderToNotify;

        #endregion
    }
}

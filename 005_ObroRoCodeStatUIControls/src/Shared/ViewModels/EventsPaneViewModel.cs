using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    /// <summary>Handles the view models for each individual event and tracks the events selected by the user.</summary>
    public class EventsPaneViewModel : ChildAsyncViewModel
    {
        #region Fields
        /// <summary>The view models for each event in the case.</summary>
        private readonly OrderedObservableCollection<EventSummaryViewModel, DateTime> _eventViewModels;

        /// <summary>Read only collection of event view models.</summary>
        private readonly ReadOnlyObservableCollection<EventSummaryViewModel> _eventViewModelsReadOnly;

        /// <summary>The view models for each event currently selected by the user.</summary>
        private readonly ObservableCollectionEx<EventSummaryViewModel> _selectedEvents;
        
        /// <summary>Provides the source data for <see cref="_eventViewModels"/>.</summary>
        private readonly CaseDataAccessor _caseAccessor;

        /// <summary>Provides the source data for <see cref="_eventViewModels"/>.</summary>
        private readonly ICaseEventList _caseEventList;

        /// <summary>Provides the source data for <see cref="_eventViewModels"/>.</summary>
        private readonly IIncidentEventList _incidentEventList;

        /// <summary><see langword="true" /> if <see cref="_selectedEvents"/> should allow more than one item to be selected at a time; otherwise <see langword="false" />.</summary>
        private readonly bool _allowMultipleSelection;

        /// <summary>The report that contains/owns the selected event.</summary>
        private IReportEntity _selectedReport;

        /// <summary>The set of events within the selected report.</summary>
        private IReportEventSetEx _reportEventSet;

        /// <summary>The event that acts as the case's time zero.</summary>
        private EventSummaryViewModel _timeZeroEvent;

        /// <summary>Handles executing the command to set time zero to the currently selected event.</summary>
        private DelegateCommand _setTimeZeroOnSelectedEventCommand;

        /// <summary>Handles executing the command to delete the currently selected event.</summary>
        private DelegateCommand _deleteSelectedEventCommand;

        /// <summary>Handles executing the command to edit the currently selected event.</summary>
        private DelegateCommand _editSelectedEventCommand;

        /// <summary>Handles executing the command to add/edit/delete the CPR pause reason for the selected event.</summary>
        private DelegateCommand _setCPRPauseReasonForSelectedEventCommand;

        /// <summary>Handles the <see cref="SelectionChanged"/> event.</summary>
        private EventHandler _selectionChanged;
        #endregion Fields

        #region Constructors
        /// <summary>Initializes a new instance of the <see cref="EventsPaneViewModel"/> class.</summary>
        /// <param name="rootContext">Provides services that are provided by the hosting application or service including notifying when an event in the central monitor is updated.</param>
        /// <param name="caseAccessor">Provides access to the <see cref="CaseDataAccessor.CaseEntity"/> whose events are represented by this instance.</param>
        /// <param name="allowMultipleSelection"><see langword="true" /> to allow the user to select multiple events; otherwise, <see langword="false" />.</param>
        /// <exception cref="ArgumentNullException"><paramref name="caseAccessor" /> is <see langword="null" />.</exception>
        public EventsPaneViewModel(IRootContext rootContext, CaseDataAccessor caseAccessor, bool allowMultipleSelection)
            : base(rootContext)
        {
            if (caseAccessor == null)
                throw new ArgumentNullException("caseAccessor");
            _caseAccessor = caseAccessor;
            _caseEventList = _caseAccessor.CaseEntity.Events;
            _incidentEventList = _caseAccessor.CaseEntity.Incident.IncidentEvents;
            _allowMultipleSelection = allowMultipleSelection;
            
            // Sort the events by time
            _eventViewModels = new OrderedObservableCollection<EventSummaryViewModel, DateTime>(
                    vm => vm.AdjustedEventTime ?? DateTime.MaxValue,        // Sorted by adjusted event time
                    ReflectionHelper.GetPropertyName((EventSummaryViewModel x) => x.AdjustedEventTime));      // Only move the event when the adjusted event time changes
            _eventViewModelsReadOnly = new ReadOnlyObservableCollection<EventSummaryViewModel>(_eventViewModels);
            _selectedEvents = new ObservableCollectionEx<EventSummaryViewModel>();

            // These handlers are attached before the initial load so that each loaded view model
            // also passes through EventViewModels_OnCollectionChanged. At that point no report or
            // time zero is set, and _reportEventSet is null, so every loaded event starts out
            // active.
            _eventViewModels.CollectionChanged += EventViewModels_OnCollectionChanged;
            _eventViewModels.CollectionReset += EventViewModels_OnCollectionReset;
            // Every change to the selection, including each step of Clear followed by Add, is
            // forwarded as SelectionChanged.
            _selectedEvents.CollectionChanged += (s, e) => InvokeSelectionChanged();


            // Add the initial set of events.
            using (_eventViewModels.SuppressSorting())
            {
                // Load all of the case events into the list.
                foreach (ICaseEventEntity caseEvent in _caseEventList)
                    AddCaseEventToList(caseEvent);

                // Load all of the incident events into the list.
                foreach (IIncidentEventEntity incidentEvent in _incidentEventList)
                    _eventViewModels.Add(new IncidentEventSummaryViewModel(incidentEvent));
            }

            // Monitor both event lists for changes.
            _caseEventList.ItemAdded += CaseEventList_OnItemAdded;
            // From here on, both entity lists drive additions to and removals from the view-model
            // list.
            _caseEventList.ItemDeleted += CaseEventList_OnItemDeleted;
            _incidentEventList.ItemAdded += IncidentEventList_OnItemAdded;
            _incidentEventList.ItemDeleted += IncidentEventList_OnItemDeleted;

            // Set the initial selected time zero
            IEnumerable<CaseEventSummaryViewModel> caseEvents = _eventViewModels.OfType<CaseEventSummaryViewModel>();
            IEnumerable<IncidentEventSummaryViewModel> incidentEvents = _eventViewModels.OfType<IncidentEventSummaryViewModel>();
            // Time zero is picked in priority order: the first incident event of type Level1Case,
            // else the first case event of type LifewebManualTime0, else the first entry in the
            // list. With no events at all, time0 is null and every view model is given a null time
            // zero.
            EventSummaryViewModel time0 = incidentEvents.Where(vm => vm.EventEntity.Type == EventCodes.Level1Case).DefaultIfEmpty(caseEvents.Where(vm => vm.EventEntity.Type == EventCodes.LifewebManualTime0).DefaultIfEmpty(_eventViewModels.FirstOrDefault()).First()).First();
            SetTimeZeroEvent(time0);
        }
        #endregion Constructors

        #region Event handlers
        /// <summary>Updates the list of events as events are added to the case.</summary>
        private void CaseEventList_OnItemAdded(object sender, ItemAddedEventArgs<ICaseEventEntity> e)
        {
            AddCaseEventToList(e.AddedItem);
        }

        /// <summary>Updates the list of events as events are removed from the case.</summary>
        private void CaseEventList_OnItemDeleted(object sender, ItemDeletedEventArgs<ICaseEventEntity> e)
        {
            RemoveEventFromList(e.DeletedItem);
        }

        /// <summary>Updates the list of events as events are added to the case.</summary>
        private void IncidentEventList_OnItemAdded(object sender, ItemAddedEventArgs<IIncidentEventEntity> e)
        {
            _eventViewModels.Add(new IncidentEventSummaryViewModel(e.AddedItem));
        }

        /// <summary>Updates the list of events as events are removed from the case.</summary>
        private void IncidentEventList_OnItemDeleted(object sender, ItemDeletedEventArgs<IIncidentEventEntity> e)
        {
            RemoveEventFromList(e.DeletedItem);
        }
        #endregion Event handlers

        #region Private methods
        /// <summary>Adds an <see cref="EventSummaryViewModel"/> to <see cref="_eventViewModels"/> that represents <paramref name="caseEvent"/>.</summary>
        /// <param name="caseEvent">The item to add.</param>
        private void AddCaseEventToList(ICaseEventEntity caseEvent)
        {
            // Hidden case events are never listed, whether loaded at start or added later.
            // Incident events are added without this filter.
            if (!caseEvent.IsHidden)
                _eventViewModels.Add(new CaseEventSummaryViewModel(caseEvent));
        }

        private void InvokeSelectionChanged()
        {
            // The handler is copied to a local, so an unsubscribe between the null check and the
            // call cannot leave a null delegate to invoke.
            EventHandler handler = _selectionChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void SetTimeZeroEvent(EventSummaryViewModel newTimeZeroEvent)
        {
            // The new time zero is pushed to every listed view model. View models added later
            // receive it in EventViewModels_OnCollectionChanged.
            _timeZeroEvent = newTimeZeroEvent;
            foreach (EventSummaryViewModel evtVm in _eventViewModels)
                evtVm.SetTimeZeroEvent(_timeZeroEvent);
        }

        private bool CanSetTimeZeroOnSelectedEvent()
        {
            // Time zero must be an event with an adjusted time. Events without one sort last,
            // using DateTime.MaxValue.
            return _selectedEvents.Count == 1 && _selectedEvents[0].AdjustedEventTime.HasValue;
        }

        /// <summary>Removes <paramref name="eventToRemove" /> from the event list.</summary>
        /// <param name="eventToRemove">The item to remove.</param>
        private void RemoveEventFromList(IWritableEntity eventToRemove)
        {
            // View models are matched by reference to the entity. SingleOrDefault throws if two
            // view models share one entity. A null result, such as for a hidden case event that
            // was never listed, leaves the list unchanged.
            EventSummaryViewModel eventVmToRemove = _eventViewModels.Where(vm => ReferenceEquals(vm.EventEntity, eventToRemove)).SingleOrDefault();
            using (_eventViewModels.SuppressSorting())
            {
                if (eventVmToRemove != null)
                {
                    _eventViewModels.Remove(eventVmToRemove);
                }
            }
        }

        /// <summary>Handles peforming tasks (such as pointing event view models to the selected event entity's report) when items in <see cref="CaseEntityViewModel.ChildCaseEvents"/> change.</summary>
        /// <param name="sender">The event's sender.</param>
        /// <param name="e">Event arguments.</param>
        private void EventViewModels_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // When an item is removed from our list, also remove it from the selection
                IEnumerable<EventSummaryViewModel> removedEvents = e.OldItems.Cast<EventSummaryViewModel>().Except(e.NewItems != null ? e.NewItems.Cast<EventSummaryViewModel>() : Enumerable.Empty<EventSummaryViewModel>());
                _selectedEvents.RemoveRange(removedEvents);
            }
            // New items take on the current report, time zero and activity flag, so an event added
            // later matches the ones already listed.
            if (e.NewItems != null)
            {
                foreach (EventSummaryViewModel newVmEvent in e.NewItems)
                {
                    newVmEvent.SetSelectedReport(_selectedReport);
                    newVmEvent.SetTimeZeroEvent(_timeZeroEvent);
                    UpdateEventActivityFlag(newVmEvent);
                }
            }
        }

        /// <summary>Handles peforming tasks (such as pointing event view models to the selected event entity's report) when items in <see cref="CaseEntityViewModel.ChildCaseEvents"/> are reset.</summary>
        /// <param name="sender">The event's sender.</param>
        /// <param name="e">Event arguments.</param>
        private void EventViewModels_OnCollectionReset(object sender, CollectionResetEventArgs e)
        {
            // A reset is handled as a Replace from the old items to the new ones. Items present in
            // both stay selected, and every new item gets the current report, time zero and
            // activity flag again.
            EventViewModels_OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, e.NewItems, e.OldItems));
        }
        #endregion Private methods

        #region ViewModelBase overrides
        /// <summary>Releases the resources used by this instance.</summary>
        /// <param name="disposing">True, if called from Dispose method</param>
        protected override void Dispose(bool disposing)
        {
            // A second Dispose does nothing.
            if (IsDisposed)
                return;
            try
            {
                if (disposing)
                {
                    if (_caseEventList != null)
                    {
                        _caseEventList.ItemAdded -= CaseEventList_OnItemAdded;
                        _caseEventList.ItemDeleted -= CaseEventList_OnItemDeleted;
                    }
                    if (_incidentEventList != null)
                    {
                        _incidentEventList.ItemAdded -= IncidentEventList_OnItemAdded;
                        _incidentEventList.ItemDeleted -= IncidentEventList_OnItemDeleted;
                    }

                    // This instance creates the event view models, so it disposes them.
                    foreach (EventSummaryViewModel event_summary in _eventViewModels)
                        event_summary.Dispose();
                    // Handlers are detached here, so the report event set stops calling into a
                    // disposed instance.
                    if (_reportEventSet != null)
                    {
                        _reportEventSet.EventActivityChanged -= ReportEventSet_OnEventActivityChanged;
                        _reportEventSet.ItemAdded -= ReportEventSetItemAdded;
                    }
                }
            }
            finally
            {
                // The base class is disposed even if detaching handlers or disposing view models
                // throws.
                base.Dispose(disposing);
            }
        }
        #endregion ViewModelBase overrides

        #region IEventsPanelViewModel methods
        /// <summary>Command that sets time zero to the currently selected event.</summary>
        /// <remarks>Can only be executed when <see cref="SelectedEvents"/> contains a single event.</remarks>
        public ICommand SetTimeZeroOnSelectedEventCommand
        {
            get
            {
                // The command is created on first access, and the same instance is returned from
                // then on.
                return _setTimeZeroOnSelectedEventCommand ??
                       (_setTimeZeroOnSelectedEventCommand = new DelegateCommand(() => HandleExceptions(SetTimeZeroOnSelectedEvent), CanSetTimeZeroOnSelectedEvent));
            }
        }

        private void SetTimeZeroOnSelectedEvent()
        {
            // The command's CanExecute result can be stale by the time the command runs, so the
            // condition is checked again. A failure throws, and the exception is passed to
            // HandleExceptions.
            if (!CanSetTimeZeroOnSelectedEvent())
                throw new InvalidOperationException();

            SetTimeZeroEvent(_selectedEvents.Single());
        }

        /// <summary>Gets a value indicating if the event editing controls should be read-only.</summary>
        /// <value><see langword="true" /> if the event editing controls should be read-only; otherwise <see langword="false" />.</value>
        public bool IsReadOnlyMode
        {
            // Read-only whenever the entity tree is not open as writable.
            get { return !_caseEventList.EntityTreeManager.IsOpenAsWritable; }
        }

        /// <summary>Gets a value indicating if a single editable CPR event is selected.</summary>
        /// <value><see langword="true" /> if a single editable CPR event is selected; otherwise <see langword="false" />.</value>
        public bool IsSingleEditableStopCPREventSelected
        {
            get
            {
                // Only case events can qualify. Incident events, and case events whose template is
                // a device event, never allow a pause reason.
                ICaseEventEntity selectedEvent = (_selectedEvents.Count == 1 ? _selectedEvents[0].EventEntity : null) as ICaseEventEntity;
                return selectedEvent != null && selectedEvent.GetCPRMeaning() == EventCPRMeaning.Stop && !selectedEvent.Template.IsDeviceEvent;
            }
        }

        public ReadOnlyObservableCollection<EventSummaryViewModel> EventViewModels
        {
            get { return _eventViewModelsReadOnly; }
        }

        /// <summary>The view models for each event currently selected by the user.</summary>
        public ObservableCollectionEx<EventSummaryViewModel> SelectedEvents
        {
            get { return _selectedEvents; }
        }

        /// <summary>Gets a value indicating if the user may select more than one event at a time.</summary>
        public bool AllowMultipleSelection
        {
            get { return _allowMultipleSelection; }
        }

        /// <summary>Command that deletes the currently selected event.</summary>
        /// <remarks>Can only be executed when <see cref="SelectedEvents"/> contains a single event, and <see cref="EventSummaryViewModel.CanDelete"/> is true.</remarks>
        public ICommand DeleteSelectedEventCommand
        {
            get
            {
                return _deleteSelectedEventCommand ??
                       (_deleteSelectedEventCommand = new DelegateCommand(() => HandleExceptions(DeleteSelectedEventWithConfirmation), CanDeleteSelectedEvent));
            }
        }

        private void DeleteSelectedEventWithConfirmation()
        {
            if (!CanDeleteSelectedEvent())
                throw new InvalidOperationException();

            EventSummaryViewModel curEvent = _selectedEvents.Single();
            // The event is deleted only on Yes. This method never removes the view model itself;
            // entries leave the list only through the ItemDeleted handlers.
            MessageBoxResult result = OnRequestDisplay(String.Format(LocalizableSharedStrings.EventListEventDeletingConfirmationFormatString, curEvent.Label), MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
            if (result == MessageBoxResult.Yes)
            {
                curEvent.DeleteEvent(_caseAccessor);
            }
        }

        private bool CanDeleteSelectedEvent()
        {
            // Deleting requires a writable case, no running async tasks, no blocking popup and
            // exactly one selected event whose view model allows deletion.
            return !IsReadOnlyMode && !AsyncTaskManager.HasRunningTasks && !RootContext.HasBlockingPopup && _selectedEvents.Count == 1 && _selectedEvents[0].CanDelete;
            
        }

        /// <summary>Command that edits the currently selected event.</summary>
        /// <remarks>Can only be executed when <see cref="SelectedEvents"/> contains a single event.</remarks>
        public ICommand EditSelectedEventCommand
        {
            get { return _editSelectedEventCommand ?? (_editSelectedEventCommand = new DelegateCommand(() => HandleExceptions(EditSelectedEvent), CanEditSelectedEvent)); }
        }

        private void EditSelectedEvent()
        {
            if (!CanEditSelectedEvent())
                throw new InvalidOperationException();
            // The edit view model is hosted in its own popup root context, which is what gets
            // queued as the blocking popup.
            PopupRootContextViewModel popupRootContainer = new PopupRootContextViewModel();
            EventEditViewModel eventEditVM = EventEditViewModel.ForExistingEvent(popupRootContainer, _caseAccessor, (ICaseEventEntity)_selectedEvents.Single().EventEntity);
            popupRootContainer.PopupViewModel = eventEditVM;
            // Finished is attached before the popup is queued. It removes the container and
            // disposes the edit view model.
            eventEditVM.Finished += (s, e) =>
            {
                RootContext.RemoveBlockingPopupViewModel(popupRootContainer);
                eventEditVM.Dispose();
            };
            RootContext.EnqueueBlockingPopupViewModel(popupRootContainer);
        }

        private bool CanEditSelectedEvent()
        {
            // Editing needs exactly one selected event, and it must be a case event, because the
            // selected entity is cast to ICaseEventEntity.
            return !AsyncTaskManager.HasRunningTasks && !RootContext.HasBlockingPopup && _selectedEvents.Count == 1 && _selectedEvents[0].EventEntity is ICaseEventEntity;
        }

        /// <summary>Command that adds/edits/deletes the CPR pause reason for the currently selected stop CPR event.</summary>
        /// <remarks>Can only be executed when <see cref="IsSingleEditableStopCPREventSelected"/> is <see langword="true" />.</remarks>
        public ICommand SetCPRPauseReasonForSelectedEventCommand
        {
            get
            {
                return _setCPRPauseReasonForSelectedEventCommand ??
                       (_setCPRPauseReasonForSelectedEventCommand = new DelegateCommand(() => HandleExceptions(SetCPRPauseReasonForSelectedEvent),  CanSetCPRPauseReasonForSelectedEvent));
            }
        }

        private void SetCPRPauseReasonForSelectedEvent()
        {
            if (!CanSetCPRPauseReasonForSelectedEvent())
                throw new InvalidOperationException();

            ICaseEventEntity stopCPREvent = (ICaseEventEntity)_selectedEvents.Single().EventEntity;
            ReasonForCPRPauseBlockingPopupViewModel popup = new ReasonForCPRPauseBlockingPopupViewModel(RootContext, stopCPREvent);
            // The popup is removed from the root context when it reports Finished.
            popup.Finished += (s, e) => RootContext.RemoveBlockingPopupViewModel(popup);
            RootContext.EnqueueBlockingPopupViewModel(popup);
        }

        private bool CanSetCPRPauseReasonForSelectedEvent()
        {
            // This repeats the delete preconditions, except that the selected event must be a
            // single non-device stop-CPR case event.
            return !IsReadOnlyMode && !AsyncTaskManager.HasRunningTasks && !RootContext.HasBlockingPopup && IsSingleEditableStopCPREventSelected;
        }

        /// <summary>Event that is fired when the selected event changes.</summary>
        /// <remarks>
        ///     Since the selected event may change when <see cref="ReportEntityViewModel.AsyncTaskManager"/> is executing tasks, parents should not query <see cref="SelectedEvents"/> until all async tasks have completed.
        ///     Please see the <see cref="ISupportAsyncTaskManagement"/> documentation for more information.
        /// </remarks>
        public event EventHandler SelectionChanged
        {
            add { _selectionChanged += value; }
            remove { _selectionChanged -= value; }
        }

        public EventSummaryViewModel TimeZeroEvent
        {
            get { return _timeZeroEvent; }
        }
        #endregion

        /// <summary>Selects the item in <see cref="EventViewModels"/> that corresponds to <paramref name="eventEntity"/>.</summary>
        /// <param name="eventEntity">The new item that should be/become <see cref="SelectedEvents"/>.</param>
        public void SelectSingleEvent(ICaseEventEntity eventEntity)
        {
            // First throws InvalidOperationException when no listed view model wraps eventEntity,
            // for example when the entity is a hidden case event.
            SelectSingleEvent(_eventViewModels.First(vm => ReferenceEquals(vm.EventEntity, eventEntity)));
        }

        /// <summary>Selects <paramref name="eventVm"/>.</summary>
        /// <param name="eventVm">The new item that should be/become <see cref="SelectedEvents"/>.</param>
        public void SelectSingleEvent(EventSummaryViewModel eventVm)
        {
            // Clear and Add each raise CollectionChanged, so SelectionChanged fires twice. Between
            // the two calls, listeners see an empty selection.
            _selectedEvents.Clear();
            _selectedEvents.Add(eventVm);
        }

        /// <summary>
        /// Point the collection of event VMs to the view model's current <see cref="CaseEntityViewModel.SelectedReport"/>.
        /// </summary>
        /// <param name="selectedReport">The report that contains/owns the selected event.</param>
        public void SetSelectedReport(IReportEntity selectedReport)
        {
            _selectedReport = selectedReport;

            foreach (EventSummaryViewModel evtVm in _eventViewModels)
            {
                evtVm.SetSelectedReport(_selectedReport);
            }
            // The report is pushed to every view model before the event set changes, and the
            // activity flags are then recomputed against the new set.
            SetReportEventSet(_caseAccessor.GetReportEventSet(selectedReport));
        }

        /// <summary>Sets the set of events within the selected report.</summary>
        /// <param name="reportEventSet">The set of events within the selected report or <see langword="null" /> to indicate none.</param>
        private void SetReportEventSet(IReportEventSetEx reportEventSet)
        {
            // The same set is not subscribed to twice. Activity flags are not recomputed in that
            // case either.
            if (ReferenceEquals(reportEventSet, _reportEventSet))
                return;

            // Handlers are detached from the old set first, so it stops updating flags on this
            // list once another set replaces it.
            if (_reportEventSet != null)
            {
                _reportEventSet.EventActivityChanged -= ReportEventSet_OnEventActivityChanged;
                _reportEventSet.ItemAdded -= ReportEventSetItemAdded;
            }
            _reportEventSet = reportEventSet;
            if (_reportEventSet != null)
            {
                reportEventSet.EventActivityChanged += ReportEventSet_OnEventActivityChanged;
                _reportEventSet.ItemAdded += ReportEventSetItemAdded;
            }
            foreach (EventSummaryViewModel evtVm in _eventViewModels)
            {
                UpdateEventActivityFlag(evtVm);
            }
        }

        /// <summary>Handles the <see cref="ReportEventSet.ItemAdded"/> event of <see cref="_reportEventSet"/>.</summary>
        private void ReportEventSetItemAdded(object sender, ItemAddedEventArgs<ICaseEventEntity> e)
        {
            // This handler matches with Equals, whereas removal and selection compare by
            // reference. Only the first matching view model is updated.
            EventSummaryViewModel existingEvent = _eventViewModels.FirstOrDefault(eventVM => eventVM.EventEntity.Equals(e.AddedItem));
            if (existingEvent != null)
                existingEvent.IsActive = _reportEventSet.IsActive(e.AddedItem);
        }

        /// <summary>Handles the <see cref="ReportEventSet.EventActivityChanged"/> event of <see cref="_reportEventSet"/>.</summary>
        private void ReportEventSet_OnEventActivityChanged(object sender, EventActivityChangedEventArgs e)
        {
            // Join pairs each view model with every equal entity in AffectedEvents. A repeated
            // entity updates the same view model more than once, and the result is the same.
            IEnumerable<EventSummaryViewModel> updatedEvents = _eventViewModels.Join(e.AffectedEvents, eventVM => eventVM.EventEntity, eventEntity => eventEntity, (eventVM, eventEntity) => eventVM);
            foreach (EventSummaryViewModel evtVm in updatedEvents)
            {
                UpdateEventActivityFlag(evtVm);
            }
        }

        /// <summary>Updates the <see cref="EventSummaryViewModel.IsActive"/> value of <paramref name="eventVM"/> based on whether it is active or inactive in the associated report.</summary>
        private void UpdateEventActivityFlag(EventSummaryViewModel eventVM)
        {
            // With no report event set, every event counts as active.
            if (_reportEventSet == null)
            {
                eventVM.IsActive = true;
                return;
            }
            // Currently there's no way to tell if an incident event is active or inactive; they'll always be shown.
            ICaseEventEntity eventEntity = eventVM.EventEntity as ICaseEventEntity;
            // Only case events that belong to the report's event set can be inactive. Incident
            // events, and case events outside the set, are always shown as active.
            eventVM.IsActive = eventEntity == null || !_reportEventSet.Contains(eventEntity) || _reportEventSet.IsActive(eventEntity);
        }
    }
}

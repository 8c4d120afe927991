/*
 * Backs a blocking popup for creating a new case from a patient id, an incident id and a start
 * date and time entered separately. The indexer validates the combined date and time and records
 * the result in a flag that the Ok command checks along with the two ids. On Ok, a background task
 * creates the case through the repository session, records a resuscitation-start event at the
 * chosen time, fills in default values and saves. Its completion callback then raises Accepted
 * with the new case's persistent id. Cancel raises Canceled, and both commands and TryClose are
 * blocked while a task runs.
 */
using System;
using System.Windows.Input;

using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;

using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Converters;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;

using ObroRo.CodeStatDataAccess.Abstract;

using ObroRo.CSS.ToolBox;
using ObroRo.CodeStat.Presentation;
using ObroRo.Common.Presentation;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.BusinessLogic;

using ObroRo.Interop.LifenetInterfaceDefs;

using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Structures;
using Constants = ObroRo.CodeStat.Presentation.Constants;

namespace ObroRo.CodeStat.UI.Controls.CaseView.NewCaseCreation.ViewModels
{
    public class NewCaseCreationViewModel : AsyncViewModel, IBlockingPopup
    {
        private DelegateCommand _cancelCommand;
        private DelegateCommand _acceptChangesCommand;

        private readonly IDatabaseRepositorySession _repositorySession;

        /// <summary>
        /// The date and the time are stored separately because they are edited separately. Only the
        /// date part of the first and the time of day of the second are used.
        /// </summary>
        private DateTime? _caseStartDateOnly;
        private DateTime? _caseStartTimeOnly;

        private string _patientId;
        private string _incidentId;
        /// <summary>
        /// Written only by the indexer, so it stays false, and Ok stays disabled, until a date or
        /// time column has been validated.
        /// </summary>
        private bool _isDateTimeValid = false;

        public NewCaseCreationViewModel(IDatabaseRepositorySession repositorySession)
            : base(null)
        {
            DisplayName = LocalizableCaseViewStrings.NewCaseFormTitle;

            // Both defaults to the current moment. CaseStartTimeOnly keeps the full value, but
            // only its time of day is used.
            CaseStartDateOnly = DateTime.Now.Date;
            CaseStartTimeOnly = DateTime.Now;

            _repositorySession = repositorySession;
        }

        #region Commands

        /// <summary>
        /// Created on first access. The action is wrapped in HandleExceptions, and CanCancel
        /// controls whether the command is enabled.
        /// </summary>
        public ICommand CancelCommand { get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() => HandleExceptions(RequestCancel), CanCancel)); } }

        private bool CanCancel()
        {
            return !AsyncTaskManager.HasRunningTasks;
        }

        private void RequestCancel()
        {
            // The command may be executed without its CanExecute being checked first, so the
            // precondition is checked again here.
            if (!CanCancel())
                throw new InvalidOperationException();

            InvokeCanceled();
        }

        public ICommand OkCommand { get { return _acceptChangesCommand ?? (_acceptChangesCommand = new DelegateCommand(() => HandleExceptions(AcceptChanges), CanAcceptChanges)); } }

        private bool CanAcceptChanges()
        {
            // Requires that no task is running, that both ids are non-empty, that date and time
            // are set, and that the last indexer validation passed.
            return !AsyncTaskManager.HasRunningTasks 
                && !string.IsNullOrEmpty(PatientId)
                && !string.IsNullOrEmpty(IncidentId)
                && CaseStartDateOnly != null
                && CaseStartTimeOnly != null
                && _isDateTimeValid;
        }

        private void AcceptChanges()
        {
            if (!CanAcceptChanges())
                throw new InvalidOperationException();

            InvokeAccepted();
        }

        #endregion

        #region Entity properties

        [DependsOnProperty("CaseStartTimeOnly")]
        public DateTime? CaseStartDateOnly
        {
            get { return _caseStartDateOnly; }
            set
            {
                ChangeNullableProperty("CaseStartDateOnly", ref _caseStartDateOnly, value);
            }
        }
        
        [DependsOnProperty("CaseStartDateOnly")]
        public DateTime? CaseStartTimeOnly
        {
            get { return _caseStartTimeOnly; }
            set { ChangeNullableProperty("CaseStartTimeOnly", ref _caseStartTimeOnly, value); }
        }
        
        [DependsOnProperty("CaseStartTimeOnly")]
        [DependsOnProperty("CaseStartDateOnly")]
        public DateTime? CaseStartDateTime
        {
            get
            {
                var dateOnly = CaseStartDateOnly;
                var timeOnly = CaseStartTimeOnly;

                // Combines the two parts. For example, a date value at midnight plus a time value
                // at 14:30 gives that date at 14:30.
                if (dateOnly != null && timeOnly != null)
                    return dateOnly.Value.Date + timeOnly.Value.TimeOfDay;

                // If either part is missing there is no start time, and the indexer then reports
                // the empty-value error.
                return default(DateTime?);
            }
        }
        
        public string PatientId
        {
            get { return _patientId; }
            set { ChangeRefProperty("PatientId", ref _patientId, value); }
        }
        
        public string IncidentId
        {
            get { return _incidentId; }
            set { ChangeRefProperty("IncidentId", ref _incidentId, value); }
        }

        /// <summary>
        /// Returns a validation message for a property name, or null when it is valid. It also sets
        /// _isDateTimeValid as a side effect, and CanAcceptChanges depends on that flag.
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // Only the three date and time properties are checked. Other names return null
                // without touching the flag.
                if (columnName == this.GetPropertyName(x => x.CaseStartDateOnly) || columnName == this.GetPropertyName(x => x.CaseStartTimeOnly) || columnName == this.GetPropertyName(x => x.CaseStartDateTime))
                {
                    var dateTime = CaseStartDateTime;
                    if (dateTime == null)
                    {
                        _isDateTimeValid = false;
                        return string.Format(LocalizableSharedStrings.DateTimeIsEmptyValidationError);
                    }

                    // The bounds are inclusive: a value exactly equal to MinUIDateTime or
                    // MaxUIDateTime passes.
                    if (dateTime < Constants.MinUIDateTime || dateTime > Constants.MaxUIDateTime)
                    {
                        _isDateTimeValid = false;
                        return string.Format(
                            LocalizableSharedStrings.DateTimeIsOutOfRangeValidationErrorFormatString,
                            CSDateTimeToDateStringConverter.Convert(Constants.MinUIDateTime),
                            CSDateTimeToDateStringConverter.Convert(Constants.MaxUIDateTime));
                    }
                    _isDateTimeValid = true;
                }
                return null;
            }
        }

        #endregion

        #region Events

        public event EventHandler Canceled;

        private void InvokeCanceled()
        {
            // Copying the delegate to a local first keeps a handler that unsubscribes between the
            // null check and the call from causing a null invocation.
            var canceled = Canceled;
            if (canceled != null)
                canceled(this, EventArgs.Empty);
        }
        
        public event EventHandler<NewCaseCreatedEventArgs> Accepted;

        private void InvokeAccepted()
        {
            // The first delegate does the creation and saving and returns the new case id. The
            // second delegate receives that id and raises Accepted.
            AsyncTaskManager.RunAsyncTask(() =>
            {
                EntityId caseId;

                // The new case object is disposed after saving. Only its id is kept.
                using (var @case = _repositorySession.CreateNewCase())
                {
                    // All field changes happen inside one editing scope, which is closed before
                    // SaveCase runs.
                    using (@case.EntityTreeManager.StartEditing())
                    {
                        var caseDateTime = CaseStartDateTime;

                        // The start time is read again inside the task and may have changed after
                        // Ok was pressed, so a missing value stops the creation.
                        if (!caseDateTime.HasValue)
                            throw new InvalidOperationException();

                        var incidentEvent = @case.Incident.IncidentEvents.CreateNew(EventType.CCPResuscitationStart);
                        incidentEvent.DateTime = caseDateTime.Value;

                        @case.Incident.UserEnteredIncidentId = IncidentId;
                        @case.Patient.UserEnteredPatientId = PatientId;

                        DefaultCaseValuesHelper.FillCase(@case);
                    }
                    _repositorySession.CaseDataAccessor.SaveCase(@case, false);
                    // The id is read after SaveCase and passed on as the task's result.
                    caseId = @case.Id;
                }

                return caseId;
            }, caseId =>
            {
                var accepted = Accepted;

                if (accepted != null)
                    accepted(this, new NewCaseCreatedEventArgs(caseId.Persistent));

            });
        }

        public void PopupActivated()
        {
        }

        #endregion

        /// <summary>
        /// Closing works like Cancel. While a task such as the save is running, nothing happens and
        /// false is returned.
        /// </summary>
        public bool TryClose()
        {
            if (CanCancel())
            {
                RequestCancel();
                return true;
            }
            return false;
        }
    }
}

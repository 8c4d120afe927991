/*
 * Runs a small blocking popup over one case. It starts from the case's current initial rhythm,
 * offers the configured label and predefined values for that field, and lets the user pick one. OK
 * writes the pick into the case's cardiac data inside an editing scope, while Cancel and TryClose
 * leave the case as it is. Either way Finished is raised and the view model is marked finished,
 * after which none of the three does anything more. All three are also blocked while the root
 * context has async tasks running.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseView.DataEntry.ViewModels;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.CaseView.Common.ViewModels
{
    /// <summary>
    /// Blocking popup that asks for the case's initial rhythm after an initial rhythm annotation.
    /// The choices are the predefined initial rhythm items. OK writes the choice to the case's
    /// cardiac data and Cancel leaves it unchanged. Both raise Finished once.
    /// </summary>
    public class InitialRhythmAnnotationViewModel : ChildAsyncViewModel, IBlockingPopup
    {
        private readonly ICaseEntity _caseEntity;
        private readonly DataEntryFieldMetadata _initialRhythmMetadata;
        private string _selectedInitialRhythm;
        /// <summary>
        /// Set once Finished has been raised; CanFinish then stays false.
        /// </summary>
        private bool _isFinished;
        private DelegateCommand _okCommand;
        private DelegateCommand _cancelCommand;

        public InitialRhythmAnnotationViewModel(IRootContext rootContext, ICaseEntity caseEntity)
            : base(rootContext)
        {
            if (caseEntity == null)
                throw new ArgumentNullException("caseEntity");

            DisplayName = LocalizableCaseViewStrings.InitialRhythmAnnotationViewTitle;

            _caseEntity = caseEntity;
            // Field metadata read from the session's configuration supplies both Label and
            // InitialRhythmValues.
            _initialRhythmMetadata = new DataEntryFieldMetadata(caseEntity.RepositorySession.ConfigurationAccessor, DataEntryField.InitialRhythm);
            _selectedInitialRhythm = caseEntity.Cardiac.InitialRhythm;
        }

        public event EventHandler Finished;

        private void InvokeFinished()
        {
            var handler = Finished;
            if (handler != null)
                handler(this, EventArgs.Empty);

            _isFinished = true;
        }

        public string Label
        {
            get { return _initialRhythmMetadata.Label; }
        }

        public IEnumerable<string> InitialRhythmValues
        {
            get { return _initialRhythmMetadata.PredefinedItems; }
        }

        public string SelectedInitialRhythm
        {
            get { return _selectedInitialRhythm; }
            set { ChangeRefProperty("SelectedInitialRhythm", ref _selectedInitialRhythm, value); }
        }

        public ICommand OkCommand
        {
            // Each command is built on first use and kept; its action runs through
            // HandleExceptions and is enabled by CanFinish.
            get { return _okCommand ?? (_okCommand = new DelegateCommand(() => HandleExceptions(ExecuteOk), CanFinish)); }
        }

        public ICommand CancelCommand
        {
            get { return _cancelCommand ?? (_cancelCommand = new DelegateCommand(() => HandleExceptions(ExecuteCancel), CanFinish)); }
        }

        private bool CanFinish()
        {
            // True only before finishing and while no async task of the root context is running.
            return !_isFinished && !RootContext.AsyncTaskManager.HasRunningTasks;
        }

        private void ExecuteOk()
        {
            // The check repeats CanFinish, so a call when finished or busy throws instead of
            // writing.
            if (!CanFinish())
                throw new InvalidOperationException();

            // The change is made inside the editing scope, which ends when the using block is
            // left, also on an exception.
            using (_caseEntity.EntityTreeManager.StartEditing())
            {
                // A null pick is written as an empty string.
                _caseEntity.Cardiac.InitialRhythm = _selectedInitialRhythm ?? string.Empty;
            }

            InvokeFinished();
        }

        private void ExecuteCancel()
        {
            if (!CanFinish())
                throw new InvalidOperationException();

            InvokeFinished();
        }

        void IBlockingPopup.PopupActivated()
        {
        }

        /// <summary>
        /// Closing counts as Cancel when finishing is allowed; otherwise false is returned and the
        /// popup stays open.
        /// </summary>
        public bool TryClose()
        {
            if (CanFinish())
            {
                ExecuteCancel();
                return true;
            }
            return false;
        }
    }
}

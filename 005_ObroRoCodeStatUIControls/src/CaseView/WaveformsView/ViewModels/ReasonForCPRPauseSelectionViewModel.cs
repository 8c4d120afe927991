/*
 * Edit model for the reason a CPR pause occurred on one case event. The constructor synchronizes
 * the ReasonCPRStopped selection list, wraps it as auto-complete suggestions, and loads the
 * event's current reason, which is empty when none is set. The reason is edited in memory and
 * written back to the event only when UpdateAssociatedTargetEvent is called.
 */
using System;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.ConfigurationEntities.Enumerations;
using ObroRo.CSS.CPRControls.AutoSuggestion;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Interop.LifenetInterfaceDefs;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class ReasonForCPRPauseSelectionViewModel : ViewModelBase
    {
        private readonly SuggestionList _autoCompleteList;
        private readonly ICaseEventEntity _targetEvent;
        private string _cprPauseReason;

        public ReasonForCPRPauseSelectionViewModel(ICaseEventEntity targetEvent)
        {
            if (targetEvent == null)
            {
                throw new ArgumentNullException("targetEvent");
            }

            _targetEvent = targetEvent;

            // Synchronization runs before GetSelectionItemList, so the suggestions come from the
            // synchronized list.
            targetEvent.RepositorySession.ConfigurationAccessor.SynchronizeSelectionItemList(
                SelectionItemCategory.ReasonCPRStopped,
                SynchronizationOptions.Default);
            _autoCompleteList = new SuggestionList(targetEvent.RepositorySession.ConfigurationAccessor.GetSelectionItemList(
                SelectionItemCategory.ReasonCPRStopped));

            _cprPauseReason = _targetEvent.GetStringEventValueOrDefault(EventValue.ReasonForPauseCPR, string.Empty);
        }

        public string CPRPauseReason
        {
            get
            {
                return _cprPauseReason;
            }

            set
            {
                ChangeRefProperty("CPRPauseReason", ref _cprPauseReason, value);
            }
        }

        public ISuggestionList AutoCompleteList
        {
            get
            {
                return _autoCompleteList;
            }
        }

        public void UpdateAssociatedTargetEvent()
        {
            using (_targetEvent.EntityTreeManager.StartEditing())
            {
                // Writes inside an editing scope and creates the ReasonForPauseCPR value if the
                // event has none; a null reason is stored as an empty string.
                _targetEvent.Values.GetByTypeOrCreateNew(EventValue.ReasonForPauseCPR).ValueString = _cprPauseReason ?? string.Empty;
            }
        }
    }
}

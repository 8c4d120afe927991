/*
 * Popup option list that lets the user record a CPR start or stop annotation at a chosen waveform
 * time. Activate stores the time and shows the list. Selecting either option passes that time and
 * the option's EventCPRMeaning to WaveformAnnotationHelper.CreateCPRAnnotation. Deactivation
 * clears the stored time, so a selection made while inactive throws InvalidOperationException
 * instead of annotating a stale position.
 */
using System;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
using ObroRo.Common.Presentation.MVVMCore;
using System.Diagnostics.CodeAnalysis;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    public class CPRBoundaryEventTypeSelectionViewModel : OptionSelectionViewModel
    {
        private readonly WaveformAnnotationHelper _waveformAnnotationHelper;
        /// <summary>
        /// Set by Activate and cleared on deactivation; null means no position is pending.
        /// </summary>
        private DateTime? _positionForCprBoundaryEvent;

        public CPRBoundaryEventTypeSelectionViewModel(IRootContext rootContext, WaveformAnnotationHelper waveformAnnotationHelper)
            : base(rootContext, LocalizableCaseViewStrings.ContinuousContainerCPRBoundaryEventSelectionTitle)
        {
            if (waveformAnnotationHelper == null)
            {
                throw new ArgumentNullException("waveformAnnotationHelper");
            }

            _waveformAnnotationHelper = waveformAnnotationHelper;

            // Each option's label is the localized text of its EventCPRMeaning, and its Selected
            // handler captures that meaning.
            var startCPRWithControlStatement = new OptionSelectionOptionViewModel(RootContext,
                                                                                 EventCPRMeaning.Start
                                                                                     .ToLocalizedString());
            startCPRWithControlStatement.Selected += (s, e) => CreateStopCprBoundaryEvent(EventCPRMeaning.Start);

            Options.Add(startCPRWithControlStatement);

            var stopCPRControlStatement = new OptionSelectionOptionViewModel(RootContext,
                                                                             EventCPRMeaning.Stop
                                                                                 .ToLocalizedString());
            stopCPRControlStatement.Selected += (s, e) => CreateStopCprBoundaryEvent(EventCPRMeaning.Stop);

            Options.Add(stopCPRControlStatement);
        }

        private void CreateStopCprBoundaryEvent(EventCPRMeaning eventCPRMeaning)
        {
            // Guards against a selection that arrives with no pending position from Activate.
            if(!_positionForCprBoundaryEvent.HasValue)
            {
                throw new InvalidOperationException();
            }

            _waveformAnnotationHelper.CreateCPRAnnotation(_positionForCprBoundaryEvent.Value, eventCPRMeaning);
        }

        public void Activate(DateTime eventPosition)
        {
            _positionForCprBoundaryEvent = eventPosition;
            // The position is stored before IsActive is set, so it is already in place when
            // activation takes effect.
            IsActive = true;
        }

        protected override void OnIsActiveChanged(bool newValue)
        {
            if(!newValue)
            {
                // Clearing here ties the stored position's lifetime to the popup being shown.
                _positionForCprBoundaryEvent = null;
            }

            base.OnIsActiveChanged(newValue);
        }
    }
}

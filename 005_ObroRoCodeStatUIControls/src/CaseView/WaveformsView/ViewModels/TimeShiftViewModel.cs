/*
 * Lets the user shift a report's device-to-adjusted time offset left or right by a selectable
 * step. Two DelegateCommands wrap ShiftLeft and ShiftRight, and CanShiftLeft and CanShiftRight
 * decide whether each may run. Shift writes a user time adjustment onto the report's parent device
 * patient record. CanShift checks that the moved span stays within the UI date limits and, when a
 * primary report is given, within the merge gap of that report's span. The chosen step is exposed
 * as TimeStep and as TimeStepIndex, and the index is tied to the settings bag.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.Common.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;

namespace ObroRo.CodeStat.UI.Controls.CaseView.WaveformsView.ViewModels
{
    /// <summary>
    /// This ViewModel isn't based on ViewModelCore because it is owned by CaseIndependentViewModel
    /// rather than being a true first-class citizen in its own right.
    /// </summary>
    public class TimeShiftViewModel : ChildAsyncViewModel
    {
        private readonly IReportEntity _report;
        /// <summary>
        /// May be null; in that case only the UI date limits constrain shifting.
        /// </summary>
        private readonly IReportEntity _primaryReport;
        private readonly UIPropertyBag _uiSettings;

        private readonly ReadOnlyObservableCollection<EnumLocalizer<TimeSpan>> _timeStepOptions;
        private EnumLocalizer<TimeSpan> _timeStep;
        private readonly DelegateCommand _shiftLeftCommand;
        private readonly DelegateCommand _shiftRightCommand;

        public TimeShiftViewModel(IRootContext rootContext, string label, IReportEntity report, IReportEntity primaryReport, UIPropertyBag uiSettings)
            : base(rootContext)
        {
            if (report == null)
            {
                throw new ArgumentNullException("report");
            }

            if (uiSettings == null)
            {
                throw new ArgumentNullException("uiSettings");
            }

            DisplayName = label ?? string.Empty;
            _report = report;
            _primaryReport = primaryReport;
            _uiSettings = uiSettings;

            // HandleExceptions wraps the execute actions, and the can-execute predicates are the
            // same checks that ShiftLeft and ShiftRight repeat before acting.
            _shiftLeftCommand = new DelegateCommand(() => HandleExceptions(ShiftLeft), CanShiftLeft);
            _shiftRightCommand = new DelegateCommand(() => HandleExceptions(ShiftRight), CanShiftRight);

            // Fixed step choices in ascending order; their positions are what TimeStepIndex reads
            // and writes.
            _timeStepOptions = new ReadOnlyObservableCollection<EnumLocalizer<TimeSpan>>(new ObservableCollection<EnumLocalizer<TimeSpan>> 
            { 
                new EnumLocalizer<TimeSpan>(TimeSpan.FromSeconds(0.1), string.Format(LocalizableSharedStrings.SecondsFormatString, 0.1)),
                new EnumLocalizer<TimeSpan>(TimeSpan.FromSeconds(1), string.Format(LocalizableSharedStrings.SecondsFormatString, 1)),
                new EnumLocalizer<TimeSpan>(TimeSpan.FromSeconds(10), string.Format(LocalizableSharedStrings.SecondsFormatString, 10)),
                new EnumLocalizer<TimeSpan>(TimeSpan.FromMinutes(1), string.Format(LocalizableSharedStrings.MinutesFormatString, 1)),
                new EnumLocalizer<TimeSpan>(TimeSpan.FromMinutes(10), string.Format(LocalizableSharedStrings.MinutesFormatString, 10))
            });

            // Bound after the options exist, because TimeStepIndex indexes into _timeStepOptions.
            // TimeStepIndex is marked BoundWithUIPropertyBag with default "1", which is the
            // 1-second entry.
            _uiSettings.Bind(this, true);
        }

        private void ShiftLeft()
        {
            // The check is repeated here so a direct call cannot move the record past the limits.
            if (!CanShiftLeft())
            {
                throw new InvalidOperationException();
            }

            Shift(-_timeStep.Value);
        }

        private void ShiftRight()
        {
            if (!CanShiftRight())
            {
                throw new InvalidOperationException();
            }

            Shift(_timeStep.Value);
        }

        private bool CanShiftLeft()
        {
            // The field is read once into a local so the null check and the value use the same
            // instance. Until a step is chosen, neither command can execute.
            var timeStep = _timeStep;
            return timeStep != null && CanShift(-timeStep.Value);
        }

        private bool CanShiftRight()
        {
            var timeStep = _timeStep;
            return timeStep != null && CanShift(timeStep.Value);
        }

        /// <summary>
        /// The new adjustment is the current actual one plus the offset in days. For example, 0.5
        /// days plus a 1-minute step gives 0.5 + 1/1440 ≈ 0.500694. Marking the type as User
        /// records which adjustment applies.
        /// </summary>
        private void Shift(TimeSpan offset)
        {
            IDevicePatientRecordEntity dpr = _report.ParentDevicePatientRecord;
            dpr.UserTimeAdjustmentInDays = dpr.ActualTimeAdjustmentInDays + offset.TotalDays;
            dpr.TimeAdjustmentType = TimeAdjustmentType.User;
        }

        /// <summary>
        /// Computes where the record would start and end after the shift, then checks only the
        /// bound in the direction of travel. Moving right requires the end to stay below
        /// MaxUIDateTime and the new start to precede the primary's end plus
        /// MaxGapBetweenMergedReports. Moving left requires the start to stay after MinUIDateTime
        /// and the new end to follow the primary's start minus that gap. A zero offset takes the
        /// left-shift branch.
        /// </summary>
        private bool CanShift(TimeSpan offset)
        {
            IDevicePatientRecordEntity dpr1 = _report.ParentDevicePatientRecord;
            IDevicePatientRecordEntity dpr2 = _primaryReport == null ? null : _primaryReport.ParentDevicePatientRecord;
            DateTime start = TimeHelper.DeviceToAdjusted(dpr1.PowerOnDeviceTime, dpr1.ActualTimeAdjustmentInDays + offset.TotalDays);
            DateTime end = start + TimeSpan.FromDays(dpr1.DurationInDays);

            if (offset > TimeSpan.Zero)
            {
                return end < Presentation.Constants.MaxUIDateTime && (dpr2 == null || dpr2.PowerOnAdjustedTime.AddDays(dpr2.DurationInDays).Add(CodeStatDataModel.Constants.MaxGapBetweenMergedReports) > start);
            }
            else
            {
                return start > Presentation.Constants.MinUIDateTime && (dpr2 == null || dpr2.PowerOnAdjustedTime.Subtract(CodeStatDataModel.Constants.MaxGapBetweenMergedReports) < end);
            }
        }

        public ICommand ShiftLeftCommand { get { return _shiftLeftCommand; } }
        public ICommand ShiftRightCommand { get { return _shiftRightCommand; } }

        public ReadOnlyObservableCollection<EnumLocalizer<TimeSpan>> TimeStepOptions { get { return _timeStepOptions; } }

        public EnumLocalizer<TimeSpan> TimeStep
        {
            get
            {
                return _timeStep;
            }

            set
            {
                // A null selection, such as a cleared combo box, is ignored, so a chosen step is
                // never reset to null.
                if (value == null)
                {
                    return;
                }

                ChangeRefProperty("TimeStep", ref _timeStep, value);
            }
        }

        [DependsOnProperty("TimeStep")]
        [BoundWithUIPropertyBag(DefaultValue = "1")]
        public int TimeStepIndex
        {
            // Returns -1 while no step is set, because IndexOf finds nothing.
            get { return _timeStepOptions.IndexOf(_timeStep); }
            set
            {
                // Negative indices are ignored; an index past the last option throws from the
                // collection indexer.
                if (value >= 0)
                {
                    TimeStep = _timeStepOptions[value];
                }
            }
        }
    }
}

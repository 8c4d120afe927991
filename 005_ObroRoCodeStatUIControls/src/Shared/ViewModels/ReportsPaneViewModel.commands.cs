/*
 * Holds the commands of the reports pane: viewing the device configuration, setting time
 * adjustment, merging two reports and deleting one report. Each command is created lazily on first
 * access and pairs an action with a can-execute check. The checks look at the current selection,
 * read-only mode, running async tasks and blocking popups. Each action repeats its own check and
 * throws InvalidOperationException if it no longer holds. Popups are queued on the root context,
 * and each removes itself when its close or finished event fires. Merge and delete edit the shared
 * report and selection collections, so the main class's collection handlers run as a side effect.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ObroRo.CodeStat.CprAnalysis;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.MVVMCore;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    public partial class ReportsPaneViewModel
    {
        DelegateCommand _viewDeviceConfigurationCommand;
        DelegateCommand<TimeAdjustmentType> _setTimeAdjustmentTypeCommand;
        DelegateCommand _mergeReportsCommand;
        DelegateCommand _deleteReportCommand;

        public ICommand ViewDeviceConfigurationCommand
        {
            // Built once and cached in the field, so the UI keeps getting the same command
            // instance.
            get { return _viewDeviceConfigurationCommand ?? (_viewDeviceConfigurationCommand = new DelegateCommand(() => HandleExceptions(ViewDeviceConfiguration), CanViewDeviceConfiguration)); }
        }

        bool CanViewDeviceConfiguration()
        {
            // Needs exactly one selected report, no running async task and no blocking popup
            // already shown.
            return !AsyncTaskManager.HasRunningTasks && !RootContext.HasBlockingPopup && _selectedReports.Count == 1;
        }

        void ViewDeviceConfiguration()
        {
            // The check runs again here, because the selection or popup state may have changed
            // since the UI last queried CanExecute.
            if (!CanViewDeviceConfiguration())
                throw new InvalidOperationException();

            var closablePopup = new ClosablePopupContainerViewModel(RootContext, LocalizableSharedStrings.PopupWindowTitleDeviceConfiguration, new DeviceConfigurationViewModel(RootContext, _selectedReports.Single().ReportEntity));
            // The handler takes the popup out of the root context's blocking queue, so closing it
            // unblocks the other commands.
            closablePopup.CloseRequested += (s, e) => RootContext.RemoveBlockingPopupViewModel(closablePopup);
            RootContext.EnqueueBlockingPopupViewModel(closablePopup);
        }

        public ICommand SetTimeAdjustmentTypeCommand
        {
            get { return _setTimeAdjustmentTypeCommand ?? (_setTimeAdjustmentTypeCommand = new DelegateCommand<TimeAdjustmentType>(ta => HandleExceptions(() => SetTimeAdjustmentType(ta)), CanSetTimeAdjustmentType)); }
        }

        bool CanSetTimeAdjustmentType(TimeAdjustmentType timeAdjustmentType)
        {
            // Same rules as viewing the configuration, plus it is refused in read-only mode, since
            // this changes the report.
            return !_isReadOnlyMode && !AsyncTaskManager.HasRunningTasks && !RootContext.HasBlockingPopup && _selectedReports.Count == 1;
        }

        void SetTimeAdjustmentType(TimeAdjustmentType timeAdjustmentType)
        {
            if (!CanSetTimeAdjustmentType(timeAdjustmentType))
                throw new InvalidOperationException();

            var report = _selectedReports.Single().ReportEntity;

            switch (timeAdjustmentType)
            {
                // None and System need no user input: the report is adjusted at once with an
                // amount of zero.
                case TimeAdjustmentType.None:
                case TimeAdjustmentType.System:
                    report.AdjustTime(timeAdjustmentType, 0);
                    break;
                case TimeAdjustmentType.User:
                    // User adjustment needs a value from the user, so a blocking popup is opened
                    // and removed again when it finishes.
                    var timeAdjustmentPopup = new UserTimeAdjustmentViewModel(report);
                    timeAdjustmentPopup.Finished += (s, e) => RootContext.RemoveBlockingPopupViewModel(timeAdjustmentPopup);
                    RootContext.EnqueueBlockingPopupViewModel(timeAdjustmentPopup);
                    break;
                default:
                    // Any other enum value is rejected rather than ignored.
                    throw new ArgumentOutOfRangeException("timeAdjustmentType");
            }
        }

        public ICommand MergeReportsCommand
        {
            get { return _mergeReportsCommand ?? (_mergeReportsCommand = new DelegateCommand(() => HandleExceptions(MergeReports), CanMergeReports)); }
        }

        bool CanMergeReports()
        {
            if (_isReadOnlyMode)
                return false;

            // Merging is allowed only when exactly two reports are selected and ReportMergeHelper
            // accepts that pair in that order. For example, one or three selected reports returns
            // false before the helper is asked.
            var reports = _selectedReports.Select(vm => vm.ReportEntity).ToArray();

            if (reports.Length != 2)
                return false;

            return ReportMergeHelper.CanReportsBeMerged(reports[0], reports[1]);
        }

        void MergeReports()
        {
            if (!CanMergeReports())
                throw new InvalidOperationException();

            // The order of the selection decides which report is passed first to the merge helper.
            var reportViewModels = _selectedReports.ToArray();
            var mergedReport = ReportMergeHelper.MergeReports(reportViewModels[0].ReportEntity, reportViewModels[1].ReportEntity);
            // CPR data is recalculated on the new merged report before a view model is built for
            // it.
            CprAlgorithm.RecalculateCPRData(mergedReport, 1, false, false, true, true, false);
            var mergedReportViewModel = new ReportSummaryViewModel(mergedReport);
            // The merged report goes right after the selected REPORT_TYPE_CONTINUOUS_COMPLETE report, or after the
            // second one if the first is not REPORT_TYPE_CONTINUOUS_COMPLETE. For example, a REPORT_TYPE_CONTINUOUS_COMPLETE at index 3
            // puts the merged report at 4.
            var indexOfInsertion = _reportViewModels.IndexOf(reportViewModels[0].ReportEntity.Type == Interop.LifenetInterfaceDefs.ReportType.REPORT_TYPE_CONTINUOUS_COMPLETE ? reportViewModels[0] : reportViewModels[1]) + 1;
            _reportViewModels.Insert(indexOfInsertion, mergedReportViewModel);
            // The selection is replaced by the merged report alone, which fires the selection
            // handlers and refreshes the time adjustment flags.
            _selectedReports.Clear();
            _selectedReports.Add(mergedReportViewModel);
        }

        public ICommand DeleteReportCommand
        {
            get { return _deleteReportCommand ?? (_deleteReportCommand = new DelegateCommand(() => HandleExceptions(DeleteReport), CanDeleteReport)); }
        }

        bool CanDeleteReport()
        {
            if (_isReadOnlyMode)
                return false;

            // Take(2) is enough to tell one selected report from several without projecting the
            // whole selection. Only a single selected combined report can be deleted.
            var reports = _selectedReports.Select(vm => vm.ReportEntity).Take(2).ToArray();

            if (reports.Length != 1)
                return false;

            return reports[0].IsCombinedReport;
        }

        void DeleteReport()
        {
            if (!CanDeleteReport())
                throw new InvalidOperationException();

            var reportViewModel = _selectedReports.Single();
            var report = reportViewModel.ReportEntity;
            // Nothing is deleted unless the user answers Yes to the prompt.
            var messageBoxResult = OnRequestDisplay(LocalizableSharedStrings.ReportListReportDeletePrompt, MessageBoxButton.YesNo, MessageBoxImage.Question);

            if (messageBoxResult != MessageBoxResult.Yes)
                return;

            // The report is removed from its parent record's report list before any view state
            // changes.
            report.ParentDevicePatientRecord.Reports.Delete(report);
            // Clearing the selection first keeps the report from staying selected. Removing its
            // view model then runs the collection handler, which disposes that view model.
            _selectedReports.Clear();
            _reportViewModels.Remove(reportViewModel);
            // The first remaining report becomes the new single selection.
            _selectedReports.Add(_reportViewModels[0]);
        }
    }
}

/*
 * View model for a pane that lists the reports of a set of device patient records and tracks which
 * of them are selected. Update fills the list from the records, keeps drawable reports, and keeps
 * printable ones only if print-only reports are included. It also subscribes to the record list's
 * change event. Removing report view models from the list deselects and disposes them through the
 * collection handlers. Each change of selection refreshes three cached time adjustment flags and
 * raises SelectionChanged. Dispose unsubscribes and clears both collections, which disposes every
 * report view model still listed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using ObroRo.CodeStat.CprAnalysis;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.Presentation.Popups.ViewModels;
using ObroRo.CodeStat.UI.Controls.Shared.Resources;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.BusinessLogic;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CSS.ToolBox.Collections;

namespace ObroRo.CodeStat.UI.Controls.Shared.ViewModels
{
    public partial class ReportsPaneViewModel : ChildAsyncViewModel
    {
        IDevicePatientRecordList _dprList;
        /// <summary>
        /// Owned list of report view models; any item removed from it is disposed by the collection
        /// handlers.
        /// </summary>
        readonly ObservableCollectionEx<ReportSummaryViewModel> _reportViewModels;
        /// <summary>
        /// Read-only wrapper over the report list, handed out to the view so it cannot change the
        /// list directly.
        /// </summary>
        readonly ReadOnlyObservableCollection<ReportSummaryViewModel> _reportViewModelsReadOnly;
        readonly ObservableCollectionEx<ReportSummaryViewModel> _selectedReports;
        readonly bool _includePrintOnlyReports;
        readonly bool _isReadOnlyMode;
        /// <summary>
        /// These three flags are cached copies of the single selected report's time adjustment
        /// type; at most one of them is true.
        /// </summary>
        bool _isNoTimeAdjustmentUsedForSelectedReport;
        bool _isSystemTimeAdjustmentUsedForSelectedReport;
        bool _isUserTimeAdjustmentUsedForSelectedReport;

        public ReportsPaneViewModel(IRootContext rootContext, IDevicePatientRecordList dprList, bool includePrintOnlyReports, bool isReadOnlyMode) : base(rootContext)
        {
            _includePrintOnlyReports = includePrintOnlyReports;
            _isReadOnlyMode = isReadOnlyMode;
            _reportViewModels = new ObservableCollectionEx<ReportSummaryViewModel>();
            _reportViewModels.CollectionChanged += ReportViewModels_OnCollectionChanged;
            _reportViewModels.CollectionReset += ReportViewModels_OnCollectionReset;
            _reportViewModelsReadOnly = new ReadOnlyObservableCollection<ReportSummaryViewModel>(_reportViewModels);
            _selectedReports = new ObservableCollectionEx<ReportSummaryViewModel>();
            _selectedReports.CollectionChanged += SelectedReportsCollectionChanged;
            // Handlers are attached before Update runs, so the first fill already goes through
            // them.
            Update(dprList);
        }

        void ReportViewModels_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Adds carry no old items; only removed or replaced items need cleanup.
            if (e.OldItems == null)
                return;

            foreach (ReportSummaryViewModel viewModel in e.OldItems)
            {
                // A removed view model must leave the selection before it is disposed, so no
                // disposed item stays selected.
                _selectedReports.Remove(viewModel);
                viewModel.Dispose();
            }
        }

        void ReportViewModels_OnCollectionReset(object sender, CollectionResetEventArgs e)
        {
            // The reset's new and old items are passed on as a Replace change, so old items
            // reported by a reset get the same deselect-and-dispose handling.
            ReportViewModels_OnCollectionChanged(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, e.NewItems, e.OldItems));
        }

        void SelectedReportsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateTimeAdjustmentInfo();
            InvokeSelectionChanged();
        }

        void UpdateTimeAdjustmentInfo()
        {
            if (_selectedReports.Count == 1)
            {
                // The type is read from the report's parent record, not from the report itself.
                // With zero or several selected reports, all three flags are false.
                TimeAdjustmentType timeAdjustmentType = _selectedReports[0].ReportEntity.ParentDevicePatientRecord.TimeAdjustmentType;
                _isNoTimeAdjustmentUsedForSelectedReport = timeAdjustmentType == TimeAdjustmentType.None;
                _isSystemTimeAdjustmentUsedForSelectedReport = timeAdjustmentType == TimeAdjustmentType.System;
                _isUserTimeAdjustmentUsedForSelectedReport = timeAdjustmentType == TimeAdjustmentType.User;
            }
            else
            {
                _isNoTimeAdjustmentUsedForSelectedReport = false;
                _isSystemTimeAdjustmentUsedForSelectedReport = false;
                _isUserTimeAdjustmentUsedForSelectedReport = false;
            }

            // All three notifications are raised on every call, even when no flag changed.
            NotifyPropertyChanged("IsNoTimeAdjustmentUsedForSelectedReport");
            NotifyPropertyChanged("IsSystemTimeAdjustmentUsedForSelectedReport");
            NotifyPropertyChanged("IsUserTimeAdjustmentUsedForSelectedReport");
        }

        public void Update(IDevicePatientRecordList dprList)
        {
            if (dprList == null)
                throw new ArgumentNullException("dprList");

            // The handler is detached from the previous list, so a list replaced by a new one no
            // longer triggers refreshes here.
            if (_dprList != null)
                _dprList.Changed -= DPRListChanged;

            _dprList = dprList;
            _dprList.Changed += DPRListChanged;
            // The selection is cleared before the list, so the removal handlers find nothing left
            // to deselect.
            _selectedReports.Clear();
            _reportViewModels.Clear();

            dprList
                .SelectMany(dpr => dpr.Reports, (dpr, report) => new { dpr, report })
                .Where(a => _includePrintOnlyReports && a.report.Type.IsPrintable() || a.report.Type.IsDrawable())
                .Select(a => new ReportSummaryViewModel(a.report)).ToList().ForEach(reportSummary => { _reportViewModels.Add(reportSummary); });
        }

        void DPRListChanged(object sender, ChangedEventArgs e)
        {
            // A change in the record list can change the parent record's time adjustment type, so
            // the cached flags are read again.
            UpdateTimeAdjustmentInfo();
        }

        protected override void Dispose(bool disposing)
        {
            // A second call does nothing, so the handlers are not detached and the collections not
            // cleared twice.
            if (IsDisposed)
                return;

            try
            {
                if (disposing)
                {
                    if (_dprList != null)
                        _dprList.Changed -= DPRListChanged;

                    _selectedReports.Clear();
                    _reportViewModels.Clear();
                }
            }
            finally
            {
                // The base class is disposed even if the cleanup above throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Raised when the view model's selection changes.
        /// </summary>
        public event EventHandler SelectionChanged;

        void InvokeSelectionChanged()
        {
            // The handler is copied to a local first, so a subscriber leaving between the null
            // check and the call cannot cause a null call.
            EventHandler handler = SelectionChanged;

            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void SelectSingleReport(IReportEntity reportEntity)
        {
            _selectedReports.Clear();
            // The report is found by reference identity; First throws InvalidOperationException if
            // no listed view model wraps this entity.
            _selectedReports.Add(_reportViewModels.First(vm => ReferenceEquals(vm.ReportEntity, reportEntity)));
        }
    }
}

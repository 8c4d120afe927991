using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseView.Resources;
using ObroRo.CodeStatDataModel.Abstract;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Events;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.Interop.LifenetInterfaceDefs;
using System.Windows.Data;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels
{
    /// <summary>
    /// ViewModel for the CPR results.
    /// </summary>
    public class CPRViewModel : CasePresentationViewModel
    {
        private readonly ObservableCollection<CPRReportViewModel> _reports;
        private readonly ReadOnlyObservableCollection<CPRReportViewModel> _readOnlyReports;
        private readonly ICollectionView _readOnlyReportsView;

        private CPRReportViewModel _selectedReport;
        private readonly bool _canShowCPRDials;
        private bool _showCPRDials;
        private bool _suppressPatientInfo;

        private readonly UIPropertyBag _uiSettings;

        #region Constructors

        /// <summary>
        /// Constructor for the <see cref="CPRViewModel"/> class.
        /// </summary>
        /// <param name="rootContext">
        /// The instance of the <see cref="IRootContext"/> implementation.
        /// </param>
        /// <param name="caseAccessor">
        /// The instance of the <see cref="CaseDataAccessor"/> class.
        /// </param>
        /// <param name="uiSettings">
        /// The UI settings node.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="rootContext"/> is null.
        /// If <paramref name="caseAccessor"/> is null.
        /// If <paramref name="uiSettings"/> is null.
        /// </exception>
        public CPRViewModel(
            IRootContext rootContext, 
            CaseDataAccessor caseAccessor, 
            UIPropertyBag uiSettings) : base(rootContext, caseAccessor)
        {
            // Registered before the try so the catch can dispose this instance; Dispose reports
            // the disposal.
            DebugHelper.TrackInstanceCreated(this);

            // If any step fails, Dispose unhooks whatever event handlers were attached so far, and
            // the exception is rethrown.
            try
            {
                if (uiSettings == null)
                {
                    throw new ArgumentNullException("uiSettings");
                }

                _uiSettings = uiSettings;

                // Read once per instance; a later configuration change does not update
                // CanShowCPRDials.
                _canShowCPRDials =
                    ApplicationWideServices.Lookup<IConfigurationService>().Configuration.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.SectionGaugesVisible;

                DisplayName = LocalizableCaseViewStrings.CaseViewTabCPR;

                _reports = new ObservableCollection<CPRReportViewModel>();
                // At construction only reports with CPR data are wrapped. Which of these are shown
                // is decided later by the view filter.
                foreach (IDevicePatientRecordEntity deviceRecordEntity in CaseAccessor.CaseEntity.DevicePatientRecords)
                {
                    foreach (IReportEntity reportEntity in deviceRecordEntity.Reports)
                    {
                        if (reportEntity.HasCPRData)
                        {
                            AddReport(reportEntity);
                        }
                    }
                    // Keep track of any reports that are added or deleted later.
                    deviceRecordEntity.Reports.ItemAdded += Reports_OnItemAdded;
                    deviceRecordEntity.Reports.ItemDeleted += Reports_OnItemDeleted;
                    deviceRecordEntity.Changed += DevicePatientRecord_OnChanged;
                }
                // Reports exposes every wrapped report. The filtered default view below decides
                // which ones are visible.
                _readOnlyReports = new ReadOnlyObservableCollection<CPRReportViewModel>(_reports);
                _readOnlyReportsView = CollectionViewSource.GetDefaultView(_readOnlyReports);
                // The default view is shared by every binding to Reports, so this filter applies
                // to all of them. HasCPRReport is a separate test from HasCPRData.
                _readOnlyReportsView.Filter = vm => ((CPRReportViewModel)vm).ReportEntity.HasCPRReport;

                // The view has to exist first, because RefreshSelectedReport refreshes it and
                // reads from it.
                RefreshVisibility();
                RefreshSelectedReport();

                // Bind the properties after all constructor initialization is complete.
                _uiSettings.Bind(this, true);
            }
            catch
            {
                DebugHelper.LogExceptions(Dispose);
                throw;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the UI configuration manager.
        /// </summary>
        public UIPropertyBag UISettings
        {
            get { return _uiSettings; }
        }

        /// <summary>
        /// Gets whether the CPR dials can be displayed.
        /// </summary>
        public bool CanShowCPRDials
        {
            get
            {
                return _canShowCPRDials;
            }
        }

        /// <summary>
        /// Gets or sets whether the CPR dials should be shown.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue="false")]
        public bool ShowCPRDials
        {
            get
            {
                return _showCPRDials;
            }
            set
            {
                // Only a real change is pushed down, and it reaches every wrapped report,
                // including ones the filter hides.
                if (ChangeValueProperty("ShowCPRDials", ref _showCPRDials, value))
                {
                    foreach (CPRReportViewModel reportViewModel in _reports)
                    {
                        reportViewModel.ShowCPRDials = _showCPRDials;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the patient's info should be suppressed in the generated reports.
        /// </summary>
        [BoundWithUIPropertyBag(DefaultValue="false")]
        public bool SuppressPatientInfo
        {
            get
            {
                return _suppressPatientInfo;
            }
            set
            {
                if (ChangeValueProperty("SuppressPatientInfo", ref _suppressPatientInfo, value))
                {
                    foreach (CPRReportViewModel reportViewModel in _reports)
                    {
                        reportViewModel.SuppressPatientInfo = _suppressPatientInfo;
                    }
                }
            }
        }

        /// <summary>
        /// The selected report.
        /// </summary>
        public CPRReportViewModel SelectedReport
        {
            get
            {
                return _selectedReport;
            }
            set
            {
                // The old selection is captured before the swap so its pending edits can be
                // written back once the selection moves. A first selection from null has nothing
                // to apply.
                CPRReportViewModel changedReport = _selectedReport;
                if (ChangeRefProperty("SelectedReport", ref _selectedReport, value) && (changedReport != null))
                {
                    // Update the attribute values from the controls to the entities.
                    changedReport.ApplyChanges();
                }
            }
        }

        /// <summary>
        /// Gets the reports to display.
        /// </summary>
        public ReadOnlyObservableCollection<CPRReportViewModel> Reports
        {
            get { return _readOnlyReports; }
        }

        void DevicePatientRecord_OnChanged(Object sender, ChangedEventArgs e)
        {
            // Refresh the visibility of the Report View dependent on availability of the report
            RefreshVisibility();
            RefreshSelectedReport();
        }

        void Reports_OnItemDeleted(Object sender, ItemDeletedEventArgs<IReportEntity> e)
        {
            // One view model per entity is expected. SingleOrDefault throws if two wrap the same
            // entity. A deleted report that was never wrapped is ignored.
            var reportVm = _reports.Where(cprReportVm => cprReportVm.ReportEntity == e.DeletedItem).SingleOrDefault();
            if (reportVm == null)
            {
                return;
            }
            // The view model is removed first, so the selection check below treats it as gone.
            // That check may then apply its changes as the previous selection, and only after that
            // is it disposed.
            _reports.Remove(reportVm);

            RefreshSelectedReport();

            reportVm.Dispose();
        }

        void Reports_OnItemAdded(Object sender, ItemAddedEventArgs<IReportEntity> e)
        {
            AddReport(e.AddedItem);
        }

        /// <summary>
        /// Take the current case and figure out if it has a CPR Report
        /// </summary>
        private void RefreshVisibility()
        {
            IsVisible = CaseAccessor.CaseEntity.HasCPRReport;
        }

        /// <summary>
        /// Ensures that a report with CPR data is selected.
        /// </summary>
        private void RefreshSelectedReport()
        {
            // HasCPRReport can change without any collection notification, so the filter is
            // evaluated again explicitly.
            _readOnlyReportsView.Refresh();

            // The selection is replaced if it is empty, no longer has a report, or has been
            // removed or hidden.
            if (_selectedReport == null || !_selectedReport.ReportEntity.HasCPRReport || !_readOnlyReportsView.Contains(_selectedReport))
            {
                // Select the first visible report view model.
                // The selected report view model is bound to the GUI.
                SelectedReport = _readOnlyReportsView.Cast<CPRReportViewModel>().FirstOrDefault();
            }
        }
        
        private void AddReport(IReportEntity report)
        {
            var configurationService = ApplicationWideServices.Lookup<IConfigurationService>();
            IProductConfiguration prodConfig = configurationService.Configuration;
            var reportType = prodConfig.FeatureSpecificSettings.CPRAnalysisSettings.CprConfiguration.DefaultCPRReportType;
            CPRReportViewModel reportVM;
            // Every type other than TrueCPR gets the Lifepak view model.
            if (report.Type == ReportType.REPORT_TYPE_TRUE_CPR)
            {
                reportVM = new TrueCPRReportViewModel(RootContext, CaseAccessor, report, _uiSettings, reportType);
            }
            else
            {
                reportVM = new LifepakCPRReportViewModel(RootContext, CaseAccessor, report, _uiSettings, reportType);
            }
            // A report added later picks up the current dial and suppression settings.
            reportVM.ShowCPRDials = _showCPRDials;
            reportVM.SuppressPatientInfo = _suppressPatientInfo;
            _reports.Add(reportVM);
        }

        #endregion

        #region Public Methods

        public override void ApplyChanges()
        {
            CPRReportViewModel cprReportViewModel = _selectedReport;
            if (cprReportViewModel != null)
            {
                cprReportViewModel.ApplyChanges();
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Disposes of resources used by the class.
        /// </summary>
        /// <param name="disposing">
        /// 'true' if managed resources should be disposed, 'false' otherwise.
        /// </param>
        protected override void Dispose(Boolean disposing)
        {
            // Repeated calls do nothing.
            if (IsDisposed)
            {
                return;
            }
            try
            {
                if (disposing)
                {
                    // The fields can still be null when Dispose runs from a failed constructor.
                    if (_reports != null)
                    {
                        foreach (CPRReportViewModel cprReportVM in _reports)
                        {
                            cprReportVM.Dispose();
                        }
                    }
                    // Handlers are removed from the device records present now. The same
                    // collection was used to attach them.
                    if (CaseAccessor != null)
                    {
                        foreach (IDevicePatientRecordEntity dprEntity in CaseAccessor.CaseEntity.DevicePatientRecords)
                        {
                            dprEntity.Reports.ItemAdded -= Reports_OnItemAdded;
                            dprEntity.Reports.ItemDeleted -= Reports_OnItemDeleted;
                            dprEntity.Changed -= DevicePatientRecord_OnChanged;
                        }
                    }

                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                // The base is disposed even if cleanup here throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Marks loading as finished immediately.
        /// </summary>
        protected override void LoadAsync()
        {
            // The data already sits in the case entity, so there is nothing to load.
            SetLoadingFinished( false, null);
        }

        #endregion
    }
}

/*
 * Hosts a CPR view ActiveX control inside WPF and keeps it in step with a
 * CPRViewContainerViewModel data context. Subclasses supply the host, the ActiveX control and the
 * ICPRView through overrides; the base versions return null, so nothing loads until a subclass
 * provides them. OnLoaded and DataContextChanged both lead to LoadReportIfAvailable, which acts
 * only once the control is loaded and a host, view model, report and view all exist. The last
 * loaded report is kept so a repeat call with the same entity only reapplies the dial and
 * read-only flags. Colour scheme changes on the view model push the product configuration to the
 * view again and refresh it.
 */
using System;
using AxObroRo.Interop.LifeNetCPRView;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.WindowsFormsHosting;
using ObroRo.Interop.LifeNetCPRView;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;
using System.Windows;
using System.Windows.Forms;
using AxHost = System.Windows.Forms.AxHost;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView
{
    /// <summary>
    /// Base class for CPRView controls.
    /// </summary>
    public class CPRViewContainerControl : ActiveXContainerControl
    {
        /// <summary>
        /// Holds the report last passed to LoadReport, compared by reference to avoid reloading the
        /// same entity and passed on when navigation is requested.
        /// </summary>
        private IReportEntity _loadedReport;

        protected CPRViewContainerControl()
        {
            // Subscribed in the constructor so a data context assigned before loading still wires
            // up colour scheme handling.
            DataContextChanged += OnDataContextChanged;
        }

        /// <summary>
        /// Gets the view model.
        /// </summary>
        /// <value>The view model.</value>
        protected CPRViewContainerViewModel ViewModel
        {
            // Null when the data context is another type, which LoadReportIfAvailable treats as
            // nothing to show.
            get { return DataContext as CPRViewContainerViewModel; }
        }

        protected override void OnLoaded(object sender, RoutedEventArgs e)
        {
            base.OnLoaded(sender, e);
            // Covers a data context set before loading, when LoadReportIfAvailable returned early
            // because IsLoaded was false.
            LoadReportIfAvailable();
        }

        /// <summary>
        /// Gets the <see cref="FreezableWindowsFormsHost"/> that hosts
        /// the CPRViewer ActiveX control.
        /// </summary>
        /// <returns>A <see cref="FreezableWindowsFormsHost"/> or
        /// <see langword="null"/> if no host is configured for the control.</returns>
        protected override FreezableWindowsFormsHost GetActiveXHost()
        {
            return null;
        }
        
        /// <summary>
        /// Gets the CPRViewer ActiveX control
        /// </summary>
        /// <returns>A <see cref="AxHost"/> or <see langword="null"/> if
        /// no ActiveX control is configured for the control.</returns>
        protected override AxHost GetActiveXControl()
        {
            return null;
        }

        /// <summary>
        /// Initialize the ActiveX control as required.
        /// </summary>
        protected sealed override void InitializeActiveX()
        {
            // Only refreshes the view, and does nothing when no view is supplied.
            ICPRView cprView = GetCPRView();
            if (cprView != null)
            {
                cprView.Refresh();
            }
        }

        protected virtual ICPRView GetCPRView()
        {
            return null;
        }

        /// <summary>
        /// Handles the displayed report changes.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Assigning the same object again needs no rewiring or reload.
            if (ReferenceEquals(e.OldValue, e.NewValue))
            {
                return;
            }

            var oldDataContext = e.OldValue as ViewerContainerViewModel;
            if (oldDataContext != null)
            {
                oldDataContext.ColorSchemeChanged -= CPRViewContainerControl_OnColorSchemeChanged;
                // Detaches from the previous view model and stops its animation so its events no
                // longer reach this control.
                oldDataContext.StopAnimation();
            }

            var newDataContext = e.NewValue as ViewerContainerViewModel;
            if (newDataContext != null)
            {
                newDataContext.ColorSchemeChanged += CPRViewContainerControl_OnColorSchemeChanged;
            }

            // Creating the ActiveX control first lets GetCPRView return a live view for the load
            // that follows.
            ForceActiveXControlCreation();
            LoadReportIfAvailable();
        }

        private void CPRViewContainerControl_OnColorSchemeChanged(object sender, System.EventArgs e)
        {
            AxHost activeXControl = GetActiveXControl();
            // Skips the update until the control is loaded and an ActiveX control exists.
            if (IsLoaded && activeXControl != null)
            {
                ICPRView cprView = GetCPRView();
                UpdateConfiguration(cprView);
            }
        }

        /// <summary>
        /// Pushes feature settings and the active colour scheme only when the view implements
        /// IConfigurableViewer; InitializeActiveX then refreshes it in either case.
        /// </summary>
        private void UpdateConfiguration(ICPRView cprView)
        {
            var cprConfig = cprView as IConfigurableViewer;
            if (cprConfig != null)
            {
                IProductConfiguration configuration =
                    ApplicationWideServices.Lookup<IConfigurationService>().Configuration;

                cprConfig.SetConfiguration(configuration.FeatureSpecificSettings);
                cprConfig.SetColorScheme(configuration.FeatureSpecificSettings.DisplayColorSchemasConfig.ActiveScheme);
            }

            InitializeActiveX();
        }

        private void LoadReportIfAvailable()
        {
            FreezableWindowsFormsHost viewerHost = GetActiveXHost();
            CPRViewContainerViewModel viewModel = ViewModel;

            // Any missing piece makes the call a no-op; it runs again on the next load or data
            // context change.
            if (!IsLoaded || viewerHost == null || viewModel == null)
            {
                return;
            }

            IReportEntity reportEntity = viewModel.ReportEntity;
            if (reportEntity == null)
            {
                return;
            }

            ICPRView cprView = GetCPRView();
            if (cprView == null)
            {
                return;
            }
            
            // no need to refresh display when we re-load the same graph
            cprView.SuspendLayout();
            try
            {
                // Example: switching from report A to B collapses the host, unloads A, configures
                // the view, loads B and records B; a second call with B skips straight to setting
                // the flags.
                if (!ReferenceEquals(reportEntity, _loadedReport))
                {
                    //Hide graph so it's not refreshed while we load constituent data
                    viewerHost.Visibility = Visibility.Collapsed;

                    UnloadReport();
                    UpdateConfiguration(cprView);
                    LoadReport(reportEntity);
                    _loadedReport = reportEntity;
                }

                // Dial visibility and read-only state are reapplied on every call, since they can
                // change while the report stays the same.
                cprView.DialBoxVisible = ViewModel.ShowCPRDials;
                // Read-only whenever the report's entity tree is not open for writing.
                cprView.ReadOnly = !reportEntity.EntityTreeManager.IsOpenAsWritable;
            }
            finally
            {
                // Resumes layout even if loading throws.
                cprView.ResumeLayout();
            }

            // Runs after layout resumes and makes the host visible again after the collapse above.
            cprView.Refresh();
            viewerHost.Visibility = Visibility.Visible;
        }
        
        protected virtual void LoadReport(IReportEntity report)
        {
            // A report without CPR data leaves the view as it is and the error text unchanged.
            if (!report.HasCPRData)
            {
                return;
            }

            ICPRView cprView = GetCPRView();
            if (cprView == null)
            {
                return;
            }

            cprView.HeaderVisible = true;

            cprView.LoadReport(report);
            CPRAlgorithmResult algorithmResult = cprView.CPRAlgorithmResult;
            // Succeeded clears the error text; any other result shows its localized message.
            ViewModel.SetErrorText(algorithmResult == CPRAlgorithmResult.Succeeded
                ? null
                : algorithmResult.ToLocalizedErrorMessage());
        }

        protected sealed override void CopyContentToClipboard()
        {
            // The base copy runs first, then the view copies its own content.
            base.CopyContentToClipboard();
            ICPRView cprView = GetCPRView();
            
            if (cprView != null)
            {
                cprView.Copy();
            }
        }

        /// <summary>
        /// Empty hook called before each new report is loaded, for subclasses to release the
        /// previous one.
        /// </summary>
        protected virtual void UnloadReport()
        {
        }

        protected void OnNavigateRequest(object sender, _ICPRViewContainerEvents_OnNavigateEvent e)
        {
            // Sends the currently loaded report with the device date from the event; the view
            // model raises NavigateToContinuousReportRequest.
            ViewModel.NavigateToContinuousReport(_loadedReport, e.deviceDate);
        }

        protected override void RedrawContent()
        {
            GetCPRView().Refresh();
        }

        protected void OnShowCPRDialChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                // A null new value is ignored; otherwise the boolean is written straight to the
                // view.
                GetCPRView().DialBoxVisible = (bool)e.NewValue;
            }
        }

        protected void OnSuppressPatientInfoChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Bind through AxHost does not work for reasons
            // that are not known.  When bound through AxHost,
            // the PowerOnSuppressed property always returns 0,
            // so we ignore the AxHost and set it on the CPRView.
            if (e.NewValue != null)
            {
                GetCPRView().PowerOnSuppressed = (bool)e.NewValue;
            }
        }

        protected void OnApplyChangesSignalSet(object sender, System.EventArgs e)
        {
            // Asks the view to validate its pending edits when the apply-changes signal fires.
            GetCPRView().Validate();
        }
    }
}

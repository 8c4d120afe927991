using System;
using System.Collections.ObjectModel;
using ObroRo.CSS.ToolBox.DebugUtils;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.CodeStat.UI.Controls.BusinessLogic;
using ObroRo.CodeStat.UI.Controls.CaseView;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.Common.Presentation.UISettings;
using ObroRo.Interop.LifenetInterfaceDefs;
using ObroRo.LifeNetSettings.ConfigurationBag.Abstract;

namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels
{
    /// <summary>
    /// Base class for all CPR Views
    /// </summary>
    public abstract class CPRViewContainerViewModel : ViewerContainerViewModel
    {
        private bool _showCPRDials;
        private bool _suppressPatientInfo;
        private readonly CPRReportViewModel _parent;
        private readonly Signal _applyChangesSignal;

        /// <summary>
        /// If any step fails, the object already set up by the base constructor is disposed, with
        /// errors from Dispose only logged, and the original exception is rethrown.
        /// </summary>
        protected CPRViewContainerViewModel(CPRReportViewModel parent, IRootContext rootContext,
            CaseDataAccessor caseAccessor, IReportEntity reportEntity, UIPropertyBag uiSettings, CPRReportType reportType)
            : base(rootContext, caseAccessor, reportEntity, uiSettings)
        {
            try
            {
                if (parent == null)
                {
                    throw new ArgumentNullException("parent");
                }
                _parent = parent;
                _applyChangesSignal = new Signal();
                SetContainerType(reportType);
            }
            catch
            {
                DebugHelper.LogExceptions(Dispose);
                throw;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show or hide 
        /// both CPR dials 
        /// </summary>
        /// <value>
        /// <c>true</c> if the dials are to be displayed; otherwise, <c>false</c>.
        /// </value>
        public bool ShowCPRDials
        {
            get { return _showCPRDials; }
            set
            {
                // An unchanged value raises no notification, so the view's dial handler runs only
                // on a real change.
                if (value == _showCPRDials)
                {
                    return;
                }

                _showCPRDials = value;
                NotifyPropertyChanged("ShowCPRDials");
            }
        }

        /// <summary>
        /// Gets or sets whether display of device serial number and time
        /// should be suppressed.
        /// </summary>
        public bool SuppressPatientInfo
        {
            get { return _suppressPatientInfo; }
            set
            {
                // An unchanged value raises no notification, so the patient-info handler runs only
                // on a real change.
                if (value == _suppressPatientInfo)
                {
                    return;
                }

                _suppressPatientInfo = value;
                NotifyPropertyChanged("SuppressPatientInfo");
            }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public CPRReportType Type { get; private set; }
        
        /// <summary>
        /// The collection belongs to the parent, so every view of the same parent shows the same
        /// menu items.
        /// </summary>
        public ReadOnlyObservableCollection<CprReportContextMenuItemViewModel> ViewOptionMenuItems
        {
            get { return _parent.ViewOptionMenuItems; }
        }

        /// <summary>
        /// Gets an instance of <see cref="Signal"/> used to issue
        /// unaffected by binding in progress notification.
        /// </summary>
        public Signal ApplyChangesSignal
        {
            get { return _applyChangesSignal; }
        }

        /// <summary>
        /// Occurs when view requests that another continuous report be opened.
        /// </summary>
        public event EventHandler<NavigateToContinuousReportEventArgs> NavigateToContinuousReportRequest;

        private void InvokeNavigateToContinuousReport(NavigateToContinuousReportEventArgs e)
        {
            // Copying the delegate first keeps a handler removed after the null check from causing
            // a null call.
            EventHandler<NavigateToContinuousReportEventArgs> handlers = NavigateToContinuousReportRequest;
            if (handlers != null)
            {
                handlers(this, e);
            }
        }

        /// <summary>
        /// Internal so the container control can report analysis errors.
        /// </summary>
        internal void SetErrorText(string errorText)
        {
            ErrorText = errorText;
        }

        /// <summary>
        /// Sets the container type.
        /// </summary>
        /// <param name="containerType">Type of the container.</param>
        private void SetContainerType(CPRReportType containerType)
        {
            Type = containerType;
            // The display name always follows the report type; Type is set only here.
            DisplayName = Type.ToLocalizedString();
        }

        internal void NavigateToContinuousReport(IReportEntity reportEntity, DateTime deviceTime)
        {
            // deviceTime is the device time taken from the chart's navigate event.
            InvokeNavigateToContinuousReport(new NavigateToContinuousReportEventArgs(reportEntity, deviceTime));
        }

        /// <summary>
        /// Notifies the associated CPR View that changes to its properties
        /// can be committed.
        /// </summary>
        public void ApplyChanges()
        {
            // The view's ApplyChangesTrigger reacts to this signal by validating the chart.
            _applyChangesSignal.Set();
        }
    }
}

/*
 * Abstract view model for a CPR report that offers several alternative views of one report entity
 * and tracks which one is selected. A subclass calls SetViewOptions once to supply the view
 * containers, which also builds one context-menu item per view. Each menu item shares a select
 * command that looks up the view by type and assigns SelectedView, and that setter then updates
 * the menu check marks. The ShowCPRDials and SuppressPatientInfo flags are pushed down to every
 * container, ApplyChanges forwards only to the selected view, and Dispose releases the summary and
 * all containers.
 */
namespace ObroRo.CodeStat.UI.Controls.CaseView.CPRView.ViewModels
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using ObroRo.Common.Presentation.MVVMCore;
    using ObroRo.CodeStat.Presentation.Core;
    using ObroRo.CodeStat.UI.Controls.Shared.ViewModels;
    using ObroRo.CodeStatDataModel.Entities.Abstract;
    using ObroRo.CSS.ToolBox.DebugUtils;
    using codeStat = ObroRo.Interop.LifenetInterfaceDefs;

    public abstract class CPRReportViewModel : ViewModelBase
    {
        private bool _showCPRDials;

        private bool _suppressPatientInfo;

        private CPRViewContainerViewModel _selectedViewModel;

        private readonly ReportSummaryViewModel _reportSummary;

        private readonly DelegateCommand<codeStat.CPRReportType> _selectViewCommand;

        protected CPRReportViewModel(IRootContext rootContext, IReportEntity reportEntity)
        {
            DebugHelper.TrackInstanceCreated(this);
            try
            {
                if (rootContext == null)
                {
                    throw new System.ArgumentNullException("rootContext");
                }
                if (reportEntity == null)
                {
                    throw new System.ArgumentNullException("reportEntity");
                }

                this.RootContext = rootContext;

                this._reportSummary = new ReportSummaryViewModel(reportEntity);
                this.ReportEntity = reportEntity;

                // The command is created here but only handed out to menu items in SetViewOptions.
                this._selectViewCommand = new DelegateCommand<codeStat.CPRReportType>(this.SelectView);
            }
            catch
            {
                // If validation or setup fails, the partly built instance is disposed through
                // DebugHelper.LogExceptions before the original exception is rethrown.
                DebugHelper.LogExceptions(this.Dispose);
                throw;
            }
        }

        protected IRootContext RootContext { get; set; }

        /// <summary>
        /// Gets the report summary
        /// </summary>
        public ReportSummaryViewModel ReportSummary { get { return this._reportSummary; } }

        public IReportEntity ReportEntity { get; private set; }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls return here, so the summary and containers are disposed at most once.
            if (this.IsDisposed)
            {
                return;
            }

            try
            {
                if (disposing)
                {
                    // dispose the ReportSummaryViewModel
                    if (this._reportSummary != null)
                    {
                        this._reportSummary.Dispose();
                    }

                    // dispose the CPRViewContainerViewModels
                    if (this.ViewOptions != null)
                    {
                        foreach (var cprViewContainerViewModel in this.ViewOptions)
                        {
                            cprViewContainerViewModel.Dispose();
                        }
                    }
                    DebugHelper.TrackInstanceDisposed(this);
                }
            }
            finally
            {
                // Runs in finally, so base cleanup still happens if a child's Dispose throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Whether the selected View is the TrueCPR Report
        /// </summary>
        [DependsOnProperty("SelectedView")]
        public bool IsTrueCPRReport { get { return this.SelectedView.Type == codeStat.CPRReportType.TrueCPR; } }

        /// <summary>
        /// A read only collection of all the CprViewContainerViewModels.
        /// The views available for this report.
        /// </summary>
        public ReadOnlyObservableCollection<CPRViewContainerViewModel> ViewOptions { get; private set; }

        /// <summary>
        /// A read only collection of the menu items for the context menu
        /// </summary>
        public ReadOnlyObservableCollection<CprReportContextMenuItemViewModel> ViewOptionMenuItems
        {
            get;
            private set;
        }

        /// <summary>
        /// Selects the view of the given CPR report type.
        /// </summary>
        /// <param name="containerType">
        /// The CPR Report type.
        /// </param>
        protected void SelectView(codeStat.CPRReportType containerType)
        {
            // Single throws unless exactly one view has the requested type, so each type must
            // appear once in ViewOptions.
            this.SelectedView = this.ViewOptions.Single(it => it.Type == containerType);
        }

        public CPRViewContainerViewModel SelectedView
        {
            get
            {
                return this._selectedViewModel;
            }
            set
            {
                // Compares references, so assigning the view that is already selected neither
                // notifies nor touches the menu.
                if (this._selectedViewModel != value)
                {
                    this._selectedViewModel = value;
                    this.NotifyPropertyChanged("SelectedView");
                    // Expects SetViewOptions to have run and a non-null value, since it walks the
                    // menu items and reads the new view's Type. Exactly the matching item ends up
                    // checked; for example, choosing TrueCPR unchecks every other item.
                    foreach (var contextMenu in this.ViewOptionMenuItems) {
                        contextMenu.Checked = contextMenu.CommandParameter == this._selectedViewModel.Type;
                    }
                }
            }
        }

        public bool ShowCPRDials
        {
            get
            {
                return this._showCPRDials;
            }
            set
            {
                // Unchanged values return early, so containers are not updated and no notification
                // is raised.
                if (value == this._showCPRDials)
                {
                    return;
                }

                this._showCPRDials = value;
                // Containers receive the new flag before listeners are notified.
                this.SetShowCPRDials(this._showCPRDials);
                this.NotifyPropertyChanged("ShowCPRDials");
            }
        }

        public bool SuppressPatientInfo
        {
            get
            {
                return this._suppressPatientInfo;
            }
            set
            {
                if (value == this._suppressPatientInfo)
                {
                    return;
                }

                this._suppressPatientInfo = value;
                this.SetSuppressPatientInfo(this._suppressPatientInfo);
                this.NotifyPropertyChanged("SuppressPatientInfo");
            }
        }

        private void SetSuppressPatientInfo(bool isSuppress)
        {
            // Walks ViewOptions, so setting either flag before SetViewOptions has run would hit a
            // null collection.
            foreach (var cprViewContainerViewModel in this.ViewOptions)
            {
                cprViewContainerViewModel.SuppressPatientInfo = isSuppress;
            }
        }

        private void SetShowCPRDials(bool isShow)
        {
            foreach (var cprViewContainerViewModel in this.ViewOptions)
            {
                cprViewContainerViewModel.ShowCPRDials = isShow;
            }
        }

        protected void SetViewOptions(ObservableCollection<CPRViewContainerViewModel> containerViewModels)
        {
            // One-shot: a second call throws, so the set of views and the menu stay fixed for this
            // instance.
            if (ViewOptions != null)
            {
                throw new System.InvalidOperationException();
            }

            // Wraps the caller's collection rather than copying it, so later changes to it show
            // through ViewOptions.
            this.ViewOptions = new ReadOnlyObservableCollection<CPRViewContainerViewModel>(containerViewModels);

            // The menu items are a snapshot taken now, one per view, each with the shared command
            // and the view's type as its parameter. No view is selected here.
            this.ViewOptionMenuItems =
                new ReadOnlyObservableCollection<CprReportContextMenuItemViewModel>(
                    new ObservableCollection<CprReportContextMenuItemViewModel>(
                        this.ViewOptions.Select(x => new CprReportContextMenuItemViewModel(this._selectViewCommand, x.Type))));
        }

        /// <summary>
        /// Applies the changes made by the user interactions to the ReportEntities.
        /// Must be called before saving.
        /// </summary>
        public void ApplyChanges()
        {
            // Only the selected view applies its changes. Nothing happens when no view is
            // selected.
            var selectedView = this._selectedViewModel;
            if (selectedView != null)
            {
                selectedView.ApplyChanges();
            }
        }
    }
}

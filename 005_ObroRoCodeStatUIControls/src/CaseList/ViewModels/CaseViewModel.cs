using System;
using System.Linq.Expressions;
using ObroRo.CodeStat.Presentation.Core;
using ObroRo.Common.Presentation.MVVMCore;
using ObroRo.CodeStatDataModel;
using ObroRo.CodeStatDataModel.Entities.Abstract;
using ObroRo.CodeStatDataModel.Entities.Enumerations;

namespace ObroRo.CodeStat.UI.Controls.CaseList.ViewModels
{
    /// <summary>Represents a case in the database -- or, conceptually, what it would look like if it
    /// was in the database -- containing information about the case.</summary>
    /// <seealso cref="ICaseSummaryEntity" />
    public class CaseViewModel : ChildAsyncViewModel
    {
        /// <summary>
        /// Used here only to ask whether the repository is writable when computing the lock state.
        /// </summary>
        private readonly IRepositorySession _repositorySession;
        /// <summary>
        /// Replaced through CaseSummaryEntity. The delegated properties read it on every call, so
        /// they always reflect the latest summary.
        /// </summary>
        private ICaseSummaryEntity _summary;
        /// <summary>
        /// Non-null exactly while IsDetailedViewSelected is true. Only that setter creates or
        /// disposes it.
        /// </summary>
        private CaseDetailsViewModel _detailsViewModel;
        private Boolean _isDetailedViewSelected;

        /// <summary>Raised when the <see cref="IsDetailedViewSelected"/> property is changed.</summary>
        public event EventHandler IsDetailedViewSelectedChanged;

        private void InvokeIsDetailedViewSelectedChanged()
        {
            // Copied to a local so a handler removed between the null check and the call cannot
            // cause a null invocation.
            var handler = IsDetailedViewSelectedChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>Constructs a new <see cref="CaseViewModel"/>.</summary>
        /// <param name="rootContext">The root application context containing application-level state.</param>
        /// <param name="repositorySession">The repository session instance from which this case was obtained.</param>
        /// <param name="summary">The summary entity containing information about the case.</param>
        /// <exception cref="ArgumentNullException">If <paramref name="rootContext"/> is null (<c>Nothing</c>
        /// in Visual Basic), <paramref name="repositorySession"/> is null or <paramref name="summary"/> is null.</exception>
        public CaseViewModel(IRootContext rootContext, IRepositorySession repositorySession, ICaseSummaryEntity summary)
            : base(rootContext)
        {
            if (repositorySession == null)
                throw new ArgumentNullException("repositorySession");
            if (summary == null)
                throw new ArgumentNullException("summary");

            _repositorySession = repositorySession;
            _summary = summary;
        }

        /// <summary>Releases the unmanaged resources used by this view model and optionally releases the managed resources.</summary>
        /// <param name="disposing">Whether or not managed resources should be disposed.</param>
        protected override void Dispose(Boolean disposing)
        {
            // A repeated Dispose returns here, so the details view model is never disposed twice.
            if (IsDisposed)
                return;

            // The finally block ensures the base cleanup still runs if disposing the details view
            // model throws.
            try
            {
                if (disposing)
                {
                    // Hides the detailed view and disposes of the detailed view view model, if the
                    // detailed view was selected.
                    IsDetailedViewSelected = false;
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>Gets the string representation of this instance.</summary>
        /// <returns>The last name of the patient associated with the case.</returns>
        public override String ToString()
        {
            // Reads the current summary, so the result follows any later replacement of
            // CaseSummaryEntity.
            return _summary.PatientLastName;
        }

        /// <summary>Shows information about the case in a detailed view.</summary>
        /// <param name="appearance">Indicates the appearance of the detailed view.</param>
        public void ShowDetails(CaseDetailsAppearance appearance)
        {
            // Selection comes first so the details view model exists before its panes are set. For
            // an appearance that is not a detailed view, the details view model is disposed and
            // cleared, and no pane is touched.
            IsDetailedViewSelected = appearance.IsDetailedView();
            CaseDetailsViewModel detailsViewModel = DetailsViewModel;
            if (detailsViewModel == null)
                return;

            // Panes are only expanded here, never collapsed. An already open pane stays open, and
            // an appearance not listed below leaves all panes as they are.
            switch (appearance)
            {
                case CaseDetailsAppearance.ShowDetailsWithExpandedReportsPane:
                    detailsViewModel.IsReportsPaneExpanded = true;
                    break;
                case CaseDetailsAppearance.ShowDetailsWithExpandedCommentsPane:
                    detailsViewModel.IsCommentsPaneExpanded = true;
                    break;
                case CaseDetailsAppearance.ShowDetailsWithExpandedAttachmentsPane:
                    detailsViewModel.IsAttachmentsPaneExpanded = true;
                    break;
                case CaseDetailsAppearance.ShowDetailsWithAllPanesExpanded:
                    detailsViewModel.IsReportsPaneExpanded = true;
                    detailsViewModel.IsCommentsPaneExpanded = true;
                    detailsViewModel.IsAttachmentsPaneExpanded = true;
                    break;
            }
        }

        /// <summary>Gets or sets the underlying case summary entity.</summary>
        /// <exception cref="ObjectDisposedException" accessor="set">If this instance has already been disposed.</exception>
        public ICaseSummaryEntity CaseSummaryEntity
        {
            get { return _summary; }
            // An open details view model keeps the summary it was built with. Replacing the
            // summary here does not rebuild it.
            set { ChangeRefProperty("CaseSummaryEntity", ref _summary, value); }
        }

        /// <summary>Gets or sets a value indicating whether a detailed view is selected for this case.</summary>
        public Boolean IsDetailedViewSelected
        {
            get { return _isDetailedViewSelected; }
            set
            {
                // Returns early when the value is unchanged. Setting false twice therefore never
                // disposes a null details view model, and setting true twice never builds a second
                // one.
                if (!ChangeValueProperty("IsDetailedViewSelected", ref _isDetailedViewSelected, value))
                    return;

                if (_isDetailedViewSelected)
                    DetailsViewModel = new CaseDetailsViewModel(RootContext, _summary);
                else
                {
                    // Disposed before the reference is dropped, since nothing else in this class
                    // keeps it.
                    DetailsViewModel.Dispose();
                    DetailsViewModel = null;
                }

                // Raised after DetailsViewModel is updated, so handlers see the new instance, or
                // null.
                InvokeIsDetailedViewSelectedChanged();
            }
        }

        /// <summary>Gets the view model for the detailed view.</summary>
        public CaseDetailsViewModel DetailsViewModel
        {
            get { return _detailsViewModel; }
            // Private setter, so only IsDetailedViewSelected creates or clears the details view
            // model.
            private set { ChangeRefProperty("DetailsViewModel", ref _detailsViewModel, value); }
        }

        #region Delegated properties
        //
        // The properties in this region delegate their implementation to the corresponding properties on
        // the ICaseSummaryEntity interface. When the CaseSummaryEntity property is changed, all
        // corresponding properties in this VM are marked as changed.
        //

        /// <summary>Gets the last name of the patient associated with this case.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public String PatientLastName
        {
            get { return _summary.PatientLastName; }
        }

        /// <summary>Gets the first name of the patient associated with this case.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public String PatientFirstName
        {
            get { return _summary.PatientFirstName; }
        }

        /// <summary>Gets the middle name of the patient associated with this case.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public String PatientMiddleName
        {
            get { return _summary.PatientMiddleName; }
        }

        /// <summary>Gets the id assigned to the patient by the user.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public String UserEnteredPatientId
        {
            get { return _summary.UserEnteredPatientId; }
        }

        /// <summary>Gets the incident id assigned to the patient by the user.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public String UserEnteredIncidentId
        {
            get { return _summary.UserEnteredIncidentId; }
        }

        /// <summary>Gets the start time of the case.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public DateTime? AdjustedStartTime
        {
            get { return _summary.AdjustedStartTime; }
        }

        /// <summary>Gets the device model associated with the case.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public DeviceModel DeviceModel
        {
            get { return _summary.DeviceModel; }
        }

        /// <summary>Gets the device model string associated with the case.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public String DeviceModelString
        {
            get { return _summary.DeviceModelString; }
        }

        /// <summary>Gets the device id associated with the case.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public String DeviceId
        {
            get { return _summary.DeviceId; }
        }

        /// <summary>Gets a value indicating whether the case contains attachments.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public Boolean HasAttachments
        {
            get { return _summary.HasAttachments; }
        }

        /// <summary>Gets a value indicating whether the case contains audio.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public Boolean HasAudio
        {
            get { return _summary.HasAudio; }
        }

        /// <summary>Gets a value indicating whether the case contains CPR data.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public Boolean IsCPR
        {
            get { return _summary.IsCPR; }
        }

        /// <summary>Gets the deletion/completion status of the case.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public CaseStatus Status
        {
            get { return _summary.Status; }
        }

        /// <summary>Gets a value indicating whether the case is flagged as needing assistance.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public Boolean NeedsAssistance
        {
            get { return _summary.NeedsAssistance; }
        }

        /// <summary>Gets the deletion/completion status string of the case.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public String StatusString
        {
            get { return _summary.StatusString; }
        }

        /// <summary>Gets the case notes associated with the case.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public String Notes
        {
            get { return _summary.Notes; }
        }

        /// <summary>Gets a value indicating whether this case has a CPR report associated with it.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public Boolean HasCPRReport
        {
            get { return _summary.HasCPRReport; }
        }

        /// <summary>Gets a value indicating whether this case is locked (read-only) due to some user having opened it.</summary>
        [DependsOnProperty("CaseSummaryEntity")]
        public Boolean IsReadOnlyDueToLock
        {
            get
            {
                // Reported as locked only when the repository is writable and some user holds the
                // lock. On a read-only repository, a held lock reads as false. Change notification
                // follows only CaseSummaryEntity, so a change in writability alone raises none.
                return _repositorySession.IsRepositoryWritable() && _summary.LockingUserId != null;
            }
        }
        #endregion
    }
}
